/*
 * Loads the skill camera rows once and looks them up by hero char unique and skill index. _Key
 * packs the two into one long key. CommonParse keeps the first row for each pair, and Get returns
 * null for a pair with no row.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The skill camera moves (ndt/battle_skillcamera_info), by hero and skill.</summary>
public class TableBattle_SkillCamera_Info : NrTSingleton<TableBattle_SkillCamera_Info>
{
	bool _isLoaded = false;
	Dictionary<long, NrTableBattle_SkillCamera_Info> _dicTable = new Dictionary<long, NrTableBattle_SkillCamera_Info>();

	private TableBattle_SkillCamera_Info()
	{
	}

	static long _Key(int i32CharUnique, short i16SkillIndex)
	{
		// The char unique fills the bits above 16 and the skill index fills the low 16 bits.
		// Casting to ushort first keeps a negative index from sign-extending over the char unique.
		// For example, char 1001 and skill 3 give 1001 * 65536 + 3 = 65601539.
		return ((long)i32CharUnique << 16) | (ushort)i16SkillIndex;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableBattle_SkillCamera_Info kTable = new NrTableBattle_SkillCamera_Info();
			kTable.SetData(row);
			long key = _Key(kTable.i32CharUnique, kTable.i16SkillIndex);
			if (!_dicTable.ContainsKey(key))
				_dicTable.Add(key, kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		// the same reading as MonoPatch.Helper_TxtToGameData: <root><path in lower case>.ndt
		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")))
			CommonParse(dr);

		// Set even when LoadFrom fails, so the load is not retried.
		_isLoaded = true;
	}

	public NrTableBattle_SkillCamera_Info Get(int i32CharUnique, short i16SkillIndex)
	{
		NrTableBattle_SkillCamera_Info info;
		if (_dicTable.TryGetValue(_Key(i32CharUnique, i16SkillIndex), out info))
			return info;
		return null;
	}
}
