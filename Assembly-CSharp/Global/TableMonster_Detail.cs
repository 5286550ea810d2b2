/*
 * Holds monster stat rows under one long key built from type, grade and level, plus the highest
 * level seen for each monster type. Add updates both maps together, so a row added after loading
 * can also raise that type's max level.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The monsters' stats (ndt/monster_detail), by monster type, grade and level.</summary>
public class TableMonster_Detail : NrTSingleton<TableMonster_Detail>
{
	bool _isLoaded = false;
	Dictionary<long, NrTableMonster_Detail> _dicTable = new Dictionary<long, NrTableMonster_Detail>();
	Dictionary<int, short> _dicMaxLevel = new Dictionary<int, short>();

	private TableMonster_Detail()
	{
	}

	static long Key(int mon_typeid, int grade, int level)
	{
		// Type 12, grade 3, level 40 gives (12*1000+3)*100000+40 = 1200300040. Keys stay distinct
		// while grade is below 1000 and level below 100000.
		return ((long)mon_typeid * 1000 + grade) * 100000 + level;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableMonster_Detail kTable = new NrTableMonster_Detail();
			kTable.SetData(row);
			Add(kTable);
		}
	}

	public void Add(NrTableMonster_Detail kTable)
	{
		// A row with the same type, grade and level as an earlier one replaces it.
		_dicTable[Key(kTable.mon_typeid, kTable.grade, kTable.level)] = kTable;
		short maxLevel;
		// The max is set when the type has not been seen yet or when this row's level is higher.
		if (!_dicMaxLevel.TryGetValue(kTable.mon_typeid, out maxLevel) || maxLevel < kTable.level)
			_dicMaxLevel[kTable.mon_typeid] = kTable.level;
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")))
			CommonParse(dr);

		_isLoaded = true;
	}

	public NrTableMonster_Detail Get(int mon_typeid, byte grade, short level)
	{
		NrTableMonster_Detail kTable;
		if (_dicTable.TryGetValue(Key(mon_typeid, grade, level), out kTable))
			return kTable;
		return null;
	}

	/// <summary>
	/// Returns 0 for a monster type with no rows, or before LoadTXT has run.
	/// </summary>
	public short GetMaxMonsterLevelByMonsterTypeID(int mon_typeid)
	{
		short maxLevel;
		if (_dicMaxLevel.TryGetValue(mon_typeid, out maxLevel))
			return maxLevel;
		return 0;
	}
}
