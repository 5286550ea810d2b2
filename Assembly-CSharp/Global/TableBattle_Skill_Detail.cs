/*
 * Loads each skill's per-grade rows once into a two-level dictionary, with skill unique outside
 * and grade inside. A skill's inner dictionary is created when its first row arrives. Get needs
 * both the skill and the grade to be present and otherwise returns null.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The skills' numbers by grade (ndt/battle_skill_detail), by skill unique and grade.</summary>
public class TableBattle_Skill_Detail : NrTSingleton<TableBattle_Skill_Detail>
{
	bool _isLoaded = false;
	Dictionary<long, Dictionary<long, NrTableBattle_Skill_Detail>> _dicTable = new Dictionary<long, Dictionary<long, NrTableBattle_Skill_Detail>>();

	private TableBattle_Skill_Detail()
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
			NrTableBattle_Skill_Detail kTable = new NrTableBattle_Skill_Detail();
			kTable.SetData(row);
			Dictionary<long, NrTableBattle_Skill_Detail> dicSub;
			if (!_dicTable.TryGetValue(kTable.siSkillUnique, out dicSub))
			{
				dicSub = new Dictionary<long, NrTableBattle_Skill_Detail>();
				_dicTable.Add(kTable.siSkillUnique, dicSub);
			}
			// A repeated grade under the same skill is dropped, so the first row for that grade
			// wins.
			if (!dicSub.ContainsKey(kTable.siGrade))
				dicSub.Add(kTable.siGrade, kTable);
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

		// Set even when LoadFrom fails, so the load is never retried.
		_isLoaded = true;
	}

	public NrTableBattle_Skill_Detail Get(long siSkillUnique, long siGrade)
	{
		Dictionary<long, NrTableBattle_Skill_Detail> dicSub;
		NrTableBattle_Skill_Detail kTable;
		if (_dicTable.TryGetValue(siSkillUnique, out dicSub) && dicSub.TryGetValue(siGrade, out kTable))
			return kTable;
		// Returns null both for an unknown skill and for a known skill without this grade.
		return null;
	}
}
