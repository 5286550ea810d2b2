using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The monsters' abilities (ndt/monster_detail), by monster type, grade and level.</summary>
public class TableMonster_Detail : NrTSingleton<TableMonster_Detail>
{
	bool _isLoaded = false;
	Dictionary<long, NrTableMonster_Detail> _dicTable = new Dictionary<long, NrTableMonster_Detail>();
	Dictionary<int, short> _dicMaxLevel = new Dictionary<int, short>();

	private TableMonster_Detail()
	{
	}

	static long MakeKey(int mon_typeid, byte byGrade, short siLevel)
	{
		return ((long)mon_typeid << 24) | ((long)byGrade << 16) | (ushort)siLevel;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableMonster_Detail kTable = new NrTableMonster_Detail();
			kTable.SetData(row);
			long key = MakeKey(kTable.mon_typeid, kTable.byGrade, kTable.siLevel);
			if (!_dicTable.ContainsKey(key))
				_dicTable.Add(key, kTable);

			short maxLevel;
			if (!_dicMaxLevel.TryGetValue(kTable.mon_typeid, out maxLevel) || maxLevel < kTable.siLevel)
				_dicMaxLevel[kTable.mon_typeid] = kTable.siLevel;
		}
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

	public NrTableMonster_Detail Get(int mon_typeid, byte byGrade, short siLevel)
	{
		NrTableMonster_Detail kTable;
		if (_dicTable.TryGetValue(MakeKey(mon_typeid, byGrade, siLevel), out kTable))
			return kTable;
		return null;
	}

	/// <summary>The highest level that the table holds for the monster type (0 where it holds none).</summary>
	public short GetMaxMonsterLevelByMonsterTypeID(int mon_typeid)
	{
		short maxLevel;
		if (_dicMaxLevel.TryGetValue(mon_typeid, out maxLevel))
			return maxLevel;
		return 0;
	}
}
