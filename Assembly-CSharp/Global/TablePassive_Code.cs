/*
 * Loads the passive code rows once, keyed by skill unique. Get returns the row for a skill, or
 * null.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The passive skill codes (ndt/passive/passive_code) by skill unique.</summary>
public class TablePassive_Code : NrTSingleton<TablePassive_Code>
{
	bool _isLoaded = false;
	Dictionary<long, NrTablePassive_Code> _dicTable = new Dictionary<long, NrTablePassive_Code>();

	private TablePassive_Code()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTablePassive_Code kTable = new NrTablePassive_Code();
			kTable.SetData(row);
			// When a skill unique repeats, its first row is kept.
			if (!_dicTable.ContainsKey(kTable.SkillUnique))
				_dicTable.Add(kTable.SkillUnique, kTable);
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

		// This is set even when the read fails, so there is no retry and Get then returns null for
		// every skill.
		_isLoaded = true;
	}

	public NrTablePassive_Code Get(long i64SkillUnique)
	{
		NrTablePassive_Code kTable;
		return _dicTable.TryGetValue(i64SkillUnique, out kTable) ? kTable : null;
	}
}
