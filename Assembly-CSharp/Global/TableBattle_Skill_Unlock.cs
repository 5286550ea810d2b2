/*
 * Loads the skill unlock table once and indexes its rows by character kind. GetBattleSkillUnlock
 * returns the row for a kind, or null when the table has no such row or the load failed.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The grades that unlock each character's skills (ndt/battle_skill_unlock), by character kind.</summary>
public class TableBattle_Skill_Unlock : NrTSingleton<TableBattle_Skill_Unlock>
{
	bool _isLoaded = false;
	Dictionary<int, NrTableBattle_Skill_Unlock> _dicTable = new Dictionary<int, NrTableBattle_Skill_Unlock>();

	private TableBattle_Skill_Unlock()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableBattle_Skill_Unlock kTable = new NrTableBattle_Skill_Unlock();
			kTable.SetData(row);
			// Keeps the first row for each char kind and skips any later duplicate.
			if (!_dicTable.ContainsKey(kTable.i32CharKind))
				_dicTable.Add(kTable.i32CharKind, kTable);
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

		// Set even when the file or its "[Table]" section is missing, so a failed load is not
		// retried and lookups return null.
		_isLoaded = true;
	}

	public NrTableBattle_Skill_Unlock GetBattleSkillUnlock(int i32CharKind)
	{
		NrTableBattle_Skill_Unlock info;
		if (_dicTable.TryGetValue(i32CharKind, out info))
			return info;
		return null;
	}
}
