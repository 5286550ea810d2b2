/*
 * Loads the skill rows once and looks them up by skill unique. LoadTXT reads the encrypted-name
 * ".ndt" file and passes it to CommonParse. CommonParse keeps only the first row for each unique.
 * Get returns null for a unique with no row.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The skills (ndt/battle_skill_info), by skill unique.</summary>
public class TableBattle_Skill_Info : NrTSingleton<TableBattle_Skill_Info>
{
	bool _isLoaded = false;
	Dictionary<long, NrTableBattle_Skill_Info> _dicTable = new Dictionary<long, NrTableBattle_Skill_Info>();

	private TableBattle_Skill_Info()
	{
	}

	/// <summary>
	/// Does no work and always returns true; the rows are filled only by LoadTXT.
	/// </summary>
	public bool Initialize()
	{
		return true;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableBattle_Skill_Info kTable = new NrTableBattle_Skill_Info();
			kTable.SetData(row);
			if (!_dicTable.ContainsKey(kTable.siSkillUnique))
				_dicTable.Add(kTable.siSkillUnique, kTable);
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

	public NrTableBattle_Skill_Info Get(long siSkillUnique)
	{
		NrTableBattle_Skill_Info kTable;
		if (_dicTable.TryGetValue(siSkillUnique, out kTable))
			return kTable;
		return null;
	}
}
