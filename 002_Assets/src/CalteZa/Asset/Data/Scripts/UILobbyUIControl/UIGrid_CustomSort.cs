/*
 * Orders grid children by three underscore-separated fields in their object names: a text field
 * and two integer fields. SetSortType stores the chosen ordering, and the overridden Sort reads it
 * on each call to pick one of six comparers, or the inherited SortByName for any other value. Each
 * comparer checks the fields in a fixed priority and returns at the first difference, or 0 when
 * all fields match.
 */
using System;
using UnityEngine;

public class UIGrid_CustomSort : UIGrid
{
    private Char_Define.eMaterialSortType _SortType;

	public UIGrid_CustomSort()
	{
	}

	/// <summary>
	/// Returns -1 when a is larger, so bigger values sort first; branching instead of returning a -
	/// b cannot overflow near int limits.
	/// </summary>
	private static int _CompareIntagerDESC(int a, int b)
    {
        if (a > b) return -1;
        if (a < b) return 1;
        return 0;
    }
    
	/// <summary>
	/// Mirror of the descending helper: smaller values sort first.
	/// </summary>
	private static int _CompareIntagerASC(int a, int b)
	{
		if (a > b) return 1;
		if (a < b) return -1;
		return 0;
	}
    
    // 일반 전사 정렬
    protected static int	SortByCOMMON_SOLDIERLIST (Transform a, Transform b)
	{
		// Expects names like Knight_5_30. The text field is ascending by string.Compare, then the
		// second and third fields are descending, and int.Parse throws if either is not a number.
		string[] aNameSplite = a.gameObject.name.Split ('_');
		string[] bNameSplite = b.gameObject.name.Split ('_');
		
		// Names without exactly three parts compare as equal (0).
		if (aNameSplite.Length == 3)
		{
			int		compare;
			compare = string.Compare (aNameSplite[0], bNameSplite[0]);	if (compare != 0)	return compare;
			int A = int.Parse (aNameSplite[1]);
			int B = int.Parse (bNameSplite[1]);
			compare = _CompareIntagerDESC (A, B);						if (compare != 0)	return compare;
			A = int.Parse (aNameSplite[2]);
			B = int.Parse (bNameSplite[2]);
			compare = _CompareIntagerDESC (A, B);						if (compare != 0)	return compare;
		}
		
		return 0;
	}

    protected static int	SortByNAME (Transform a, Transform b)
    {
		// Same field priority and directions as SortByCOMMON_SOLDIERLIST, so both produce the same
		// order.
		string[] aNameSplite = a.gameObject.name.Split ('_');
		string[] bNameSplite = b.gameObject.name.Split ('_');
		
		if (aNameSplite.Length == 3)
		{
			int		compare;
			compare = string.Compare (aNameSplite[0], bNameSplite[0]);	if (compare != 0)	return compare;
			int A = int.Parse (aNameSplite[1]);
			int B = int.Parse (bNameSplite[1]);
			compare = _CompareIntagerDESC (A, B);						if (compare != 0)	return compare;
			A = int.Parse (aNameSplite[2]);
			B = int.Parse (bNameSplite[2]);
			compare = _CompareIntagerDESC (A, B);						if (compare != 0)	return compare;
		}
		
		return 0;
    }

    protected static int	SortByLEVEL_HIGH (Transform a, Transform b)
    {
		// Priority is reversed: third field descending, then second, then text. For Knight_5_30 vs
		// Archer_3_40, 40 > 30 puts Archer_3_40 first.
		string[] aNameSplite = a.gameObject.name.Split ('_');
		string[] bNameSplite = b.gameObject.name.Split ('_');
		
		if (aNameSplite.Length == 3)
		{
			int		compare;
			int A = int.Parse (aNameSplite[2]);
			int B = int.Parse (bNameSplite[2]);
			compare = _CompareIntagerDESC (A, B);						if (compare != 0)	return compare;
			A = int.Parse (aNameSplite[1]);
			B = int.Parse (bNameSplite[1]);
			compare = _CompareIntagerDESC (A, B);						if (compare != 0)	return compare;
			compare = string.Compare (aNameSplite[0], bNameSplite[0]);	if (compare != 0)	return compare;
		}
		
		return 0;
    }

    protected static int	SortByLEVEL_LOW (Transform a, Transform b)
    {
		// Same field order as SortByLEVEL_HIGH but ascending: 30 < 40 puts Knight_5_30 before
		// Archer_3_40.
		string[] aNameSplite = a.gameObject.name.Split ('_');
		string[] bNameSplite = b.gameObject.name.Split ('_');
		
		if (aNameSplite.Length == 3)
		{
			int		compare;
			int A = int.Parse (aNameSplite[2]);
			int B = int.Parse (bNameSplite[2]);
			compare = _CompareIntagerASC (A, B);						if (compare != 0)	return compare;
			A = int.Parse (aNameSplite[1]);
			B = int.Parse (bNameSplite[1]);
			compare = _CompareIntagerASC (A, B);						if (compare != 0)	return compare;
			compare = string.Compare (aNameSplite[0], bNameSplite[0]);	if (compare != 0)	return compare;
		}
		
		return 0;
    }

    protected static int	SortByGARDE_HIGH (Transform a, Transform b)
    {
		// Second field descending, then third, then text: 5 > 3 puts Knight_5_30 first even though
		// its third field is smaller.
		string[] aNameSplite = a.gameObject.name.Split ('_');
		string[] bNameSplite = b.gameObject.name.Split ('_');
		
		if (aNameSplite.Length == 3)
		{
			int		compare;
			int A = int.Parse (aNameSplite[1]);
			int B = int.Parse (bNameSplite[1]);
			compare = _CompareIntagerDESC (A, B);						if (compare != 0)	return compare;
			A = int.Parse (aNameSplite[2]);
			B = int.Parse (bNameSplite[2]);
			compare = _CompareIntagerDESC (A, B);						if (compare != 0)	return compare;
			compare = string.Compare (aNameSplite[0], bNameSplite[0]);	if (compare != 0)	return compare;
		}
		
		return 0;
    }

    protected static int	SortByGRADE_LOW (Transform a, Transform b)
    {
		// Ascending form of SortByGARDE_HIGH: Archer_3_40 comes before Knight_5_30 because 3 < 5.
		string[] aNameSplite = a.gameObject.name.Split ('_');
		string[] bNameSplite = b.gameObject.name.Split ('_');
		
		if (aNameSplite.Length == 3)
		{
			int		compare;
			int A = int.Parse (aNameSplite[1]);
			int B = int.Parse (bNameSplite[1]);
			compare = _CompareIntagerASC (A, B);						if (compare != 0)	return compare;
			A = int.Parse (aNameSplite[2]);
			B = int.Parse (bNameSplite[2]);
			compare = _CompareIntagerASC (A, B);						if (compare != 0)	return compare;
			compare = string.Compare (aNameSplite[0], bNameSplite[0]);	if (compare != 0)	return compare;
		}
		
		return 0;
    }

    protected override void Sort(BetterList<Transform> list)
    {
		switch( _SortType )
		{
		case Char_Define.eMaterialSortType.NAME:				list.Sort(SortByNAME);					break;
		case Char_Define.eMaterialSortType.LEVEL_HIGH:			list.Sort(SortByLEVEL_HIGH);			break;
		case Char_Define.eMaterialSortType.LEVEL_LOW:			list.Sort(SortByLEVEL_LOW);				break;
		case Char_Define.eMaterialSortType.GARDE_HIGH:			list.Sort(SortByGARDE_HIGH);			break;
		case Char_Define.eMaterialSortType.GRADE_LOW:			list.Sort(SortByGRADE_LOW);				break;
		case Char_Define.eMaterialSortType.COMMON_SOLDIERLIST:	list.Sort(SortByCOMMON_SOLDIERLIST);	break;
		default:												list.Sort(SortByName);					break;
		}
		
	}


    /// <summary>
    /// Only stores the choice; the new order appears the next time the grid calls Sort.
    /// </summary>
    public void SetSortType(Char_Define.eMaterialSortType sortType)
    {
        _SortType = sortType;
    }
}
