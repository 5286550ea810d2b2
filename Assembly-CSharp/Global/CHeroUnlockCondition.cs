/*
 * Holds unlock condition rows in the order they are added and looks one up by its leading
 * parameters. Each GetHero_Unlock_Condition overload passes its values to _Find, which returns the
 * first row whose parameters agree.
 */
using System.Collections.Generic;

/// <summary>The hero unlock conditions of one kind; finds the one whose leading parameters are the given values.</summary>
public class CHeroUnlockCondition
{
	List<NrTableHero_Unlock_Condition> _listCondition = new List<NrTableHero_Unlock_Condition>();

	public int Count { get { return _listCondition.Count; } }

	public void Add(NrTableHero_Unlock_Condition kCondition)
	{
		_listCondition.Add(kCondition);
	}

	NrTableHero_Unlock_Condition _Find(params long[] i64Params)
	{
		for (int i = 0; i < _listCondition.Count; ++i)
		{
			NrTableHero_Unlock_Condition kCondition = _listCondition[i];
			bool bMatch = true;
			// Only positions that both the query and the row have are compared: query (5, 7)
			// matches a row {5, 7, 9} and also a row {5}, and a row with no parameters matches any
			// query.
			for (int j = 0; j < i64Params.Length && j < kCondition.i64Param.Length; ++j)
			{
				if (kCondition.i64Param[j] != i64Params[j])
				{
					bMatch = false;
					break;
				}
			}
			if (bMatch)
				return kCondition;
		}
		// No row matched, or none were added.
		return null;
	}

	public NrTableHero_Unlock_Condition GetHero_Unlock_Condition(long i64Param1)
	{
		return _Find(i64Param1);
	}

	public NrTableHero_Unlock_Condition GetHero_Unlock_Condition(long i64Param1, long i64Param2)
	{
		return _Find(i64Param1, i64Param2);
	}

	public NrTableHero_Unlock_Condition GetHero_Unlock_Condition(long i64Param1, long i64Param2, long i64Param3)
	{
		return _Find(i64Param1, i64Param2, i64Param3);
	}

	public NrTableHero_Unlock_Condition GetHero_Unlock_Condition(long i64Param1, long i64Param2, long i64Param3, long i64Param4)
	{
		return _Find(i64Param1, i64Param2, i64Param3, i64Param4);
	}

	public NrTableHero_Unlock_Condition GetHero_Unlock_Condition(long i64Param1, long i64Param2, long i64Param3, long i64Param4, long i64Param5)
	{
		return _Find(i64Param1, i64Param2, i64Param3, i64Param4, i64Param5);
	}
}
