/*
 * Groups craftable items by make group and picks one by weighted random draw. On each add, the
 * weights in a group are summed in load order and the running total is stamped on the row. A draw
 * then rolls a value from 0 to the total and returns the first row whose running sum reaches the
 * roll. Duplicate item uniques within a group are rejected and logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using foundation;

public class NrTableItem_Make_Group
{
	public int		i32ItemUnique;
	public short	i16MakeGroup;
	public int		i32MakeProbability;
	/// <summary>
	/// Not read from the table; set by `Item_Make_Group.Add` to the total weight of this row and
	/// every earlier row in its group.
	/// </summary>
	public int		i32SumMakeProbability;
	public NrTableItem_Make_Group()
    {
	}

	public void SetData( ValtaNix.NDataReader.Row row )
	{
		row.GetColumn( 0, out i32ItemUnique );
		row.GetColumn( 2, ref i16MakeGroup );
		row.GetColumn( 3, out i32MakeProbability );
	}
}

public class Item_Make_Group
{
	public Item_Make_Group()
    {
        
    }

	/// <summary>
	/// Total of all weights accepted into this group so far; it is the upper bound of the random
	/// roll.
	/// </summary>
	int m_i32MakeProbability = 0;

    List<NrTableItem_Make_Group> m_ListItem_Make_Group = new List<NrTableItem_Make_Group>();
    /// <summary>
    /// Rejects a row whose item unique is already in the group. Otherwise it adds the weight to the
    /// total before stamping it, so with weights 30, 50 and 20 the rows get sums 30, 80 and 100.
    /// </summary>
    public bool Add(NrTableItem_Make_Group _Item_Make_Group)
    {
		int i32Count = m_ListItem_Make_Group.Count;

        for (int i = 0; i < i32Count; ++i)
        {
            if (m_ListItem_Make_Group[i].i32ItemUnique == _Item_Make_Group.i32ItemUnique)
            {
                return false;
            }
        }
        m_i32MakeProbability += _Item_Make_Group.i32MakeProbability;
        _Item_Make_Group.i32SumMakeProbability = m_i32MakeProbability;
        m_ListItem_Make_Group.Add(_Item_Make_Group);

        return true;
    }
    /// <summary>
    /// Weighted pick: with sums 30, 80 and 100, a roll of 45 skips the first row (30 &lt; 45) and
    /// returns the second. An empty group returns null.
    /// </summary>
    public NrTableItem_Make_Group GetItem_Make_Group()
    {
		int i32Rand = NrTSingleton<Teldetec.COMMON.clRandom>.Instance.GetRandomMin_Max(0, m_i32MakeProbability);

		int i32Count = m_ListItem_Make_Group.Count;

        for (int i = 0; i < i32Count; ++i)
        {
            if (m_ListItem_Make_Group[i].i32SumMakeProbability >= i32Rand)
            {
                return m_ListItem_Make_Group[i];
            }
        }

        return null;
    }
	/// <summary>
	/// Deterministic alternative: returns the first row in load order, or null when the group is
	/// empty.
	/// </summary>
	public NrTableItem_Make_Group GetFirstItem_Make_Group()
	{
		if(m_ListItem_Make_Group.Count <= 0)
			return null;

		return m_ListItem_Make_Group[0];
	}
}

public class TableItem_Make_Group : NrTSingleton<TableItem_Make_Group>
{

	private Dictionary<short, Item_Make_Group> m_DicItem_Make_Group = new Dictionary<short, Item_Make_Group>();

    private TableItem_Make_Group()
	{

	}

	bool _isLoaded = false;
	private void CommonParse(ValtaNix.NDataReader dr)
	{
		if( dr.BeginSection( "[Table]" ) == false )
			return;

		foreach (ValtaNix.NDataReader.Row row in dr)
		{
			NrTableItem_Make_Group Item_Make_Group = new NrTableItem_Make_Group();
			Item_Make_Group.SetData(row);

			if (false == m_DicItem_Make_Group.ContainsKey(Item_Make_Group.i16MakeGroup))
			{
				Item_Make_Group pItemMakeGroup = new Item_Make_Group();
				m_DicItem_Make_Group.Add(Item_Make_Group.i16MakeGroup, pItemMakeGroup);
			}

			// Duplicates are logged and dropped; their weight is not added to the group total.
			if (false == m_DicItem_Make_Group[Item_Make_Group.i16MakeGroup].Add(Item_Make_Group))
			{
				string strLog = "TableItem_Make_Group Overlap MakeGroup : " + Item_Make_Group.i16MakeGroup + " ItemUnique : " + Item_Make_Group.i32ItemUnique;
				Debug.LogError(strLog);
			}
			else
			{

			}
		}
	}
	public void LoadTXT(string strRootPath, string filepath)
	{
		if(_isLoaded)
			return;

		ValtaNix.NDataReader dr = new ValtaNix.NDataReader();

		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
		{
			CommonParse(dr);
		}

		_isLoaded = true;
	}
	public NrTableItem_Make_Group GetItem_Make_Group(short i16MakeGroup)
	{
		if (!m_DicItem_Make_Group.ContainsKey(i16MakeGroup))
		{
			return null;
		}

		return m_DicItem_Make_Group[i16MakeGroup].GetItem_Make_Group();
	}
	public NrTableItem_Make_Group GetFirstItem_Make_Group(short i16MakeGroup)
	{
		if (!m_DicItem_Make_Group.ContainsKey(i16MakeGroup))
		{
			return null;
		}

		return m_DicItem_Make_Group[i16MakeGroup].GetFirstItem_Make_Group();
	}
}
