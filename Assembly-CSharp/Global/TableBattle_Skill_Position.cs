/*
 * Reads the skill position table once into a dictionary keyed by skill unique and grade, combined
 * into one long, and answers lookups from it. LoadTXT opens the file, CommonParse fills the
 * dictionary from the "[Table]" section, and Get builds the same key to find a row or returns
 * null.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The skill positions (ndt/battle_skill_position), by skill unique and grade.</summary>
public class TableBattle_Skill_Position : NrTSingleton<TableBattle_Skill_Position>
{
	bool _isLoaded = false;
	Dictionary<long, NrTableBattle_Skill_Position> _dicTable = new Dictionary<long, NrTableBattle_Skill_Position>();

	private TableBattle_Skill_Position()
	{
	}

	static long Key(long siSkillUnique, int siGrade)
	{
		// Packs both values into one key: skill 12 at grade 3 gives 12003, so grades 0 to 999 stay
		// distinct within a skill.
		return siSkillUnique * 1000 + siGrade;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableBattle_Skill_Position kTable = new NrTableBattle_Skill_Position();
			kTable.SetData(row);
			long key = Key(kTable.siSkillUnique, kTable.siGrade);
			// The first row for a key wins; later rows with the same skill and grade are dropped.
			if (!_dicTable.ContainsKey(key))
				_dicTable.Add(key, kTable);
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

	public NrTableBattle_Skill_Position Get(long siSkillUnique, int siGrade)
	{
		NrTableBattle_Skill_Position kTable;
		if (_dicTable.TryGetValue(Key(siSkillUnique, siGrade), out kTable))
			return kTable;
		return null;
	}
}
