/*
 * Loads the skill code rows once and looks them up by skill code unique. LoadTXT reads root plus
 * lower-cased path plus ".ndt", with file name encryption on. CommonParse keeps the first row for
 * each unique. Get returns null for a unique with no row.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The skill codes (ndt/battle_skill_code), by skill code unique.</summary>
public class TableBattle_Skill_Code : NrTSingleton<TableBattle_Skill_Code>
{
	bool _isLoaded = false;
	Dictionary<long, NrTableBattle_Skill_Code> _dicTable = new Dictionary<long, NrTableBattle_Skill_Code>();

	private TableBattle_Skill_Code()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableBattle_Skill_Code kTable = new NrTableBattle_Skill_Code();
			kTable.SetData(row);
			if (!_dicTable.ContainsKey(kTable.siBattleSkillCodeUnique))
				_dicTable.Add(kTable.siBattleSkillCodeUnique, kTable);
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

		// Set even when LoadFrom fails, so later calls do nothing.
		_isLoaded = true;
	}

	public NrTableBattle_Skill_Code Get(long siBattleSkillCodeUnique)
	{
		NrTableBattle_Skill_Code kTable;
		if (_dicTable.TryGetValue(siBattleSkillCodeUnique, out kTable))
			return kTable;
		return null;
	}
}
