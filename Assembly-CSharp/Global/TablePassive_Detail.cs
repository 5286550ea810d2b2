/*
 * Holds passive skill rows in two levels: each skill unique maps to a map from grade to row. Get
 * needs both keys present and returns null when either the skill or its grade is missing.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The passive skills' numbers by grade (ndt/passive_detail), by skill unique and grade.</summary>
public class TablePassive_Detail : NrTSingleton<TablePassive_Detail>
{
	bool _isLoaded = false;
	Dictionary<long, Dictionary<long, NrTablePassive_Detail>> _dicTable = new Dictionary<long, Dictionary<long, NrTablePassive_Detail>>();

	private TablePassive_Detail()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTablePassive_Detail kTable = new NrTablePassive_Detail();
			kTable.SetData(row);
			Dictionary<long, NrTablePassive_Detail> dicSub;
			// The first row of a skill creates that skill's grade map.
			if (!_dicTable.TryGetValue(kTable.siSkillUnique, out dicSub))
			{
				dicSub = new Dictionary<long, NrTablePassive_Detail>();
				_dicTable.Add(kTable.siSkillUnique, dicSub);
			}
			// When a skill and grade pair repeats, its first row is kept.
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

		_isLoaded = true;
	}

	public NrTablePassive_Detail Get(long siSkillUnique, long siGrade)
	{
		Dictionary<long, NrTablePassive_Detail> dicSub;
		NrTablePassive_Detail kTable;
		// Both lookups must succeed. The && stops before the grade lookup when the skill is
		// unknown.
		if (_dicTable.TryGetValue(siSkillUnique, out dicSub) && dicSub.TryGetValue(siGrade, out kTable))
			return kTable;
		return null;
	}
}
