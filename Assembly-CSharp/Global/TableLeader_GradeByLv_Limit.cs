/*
 * Loads the leader grade rows once into a map keyed by grade. GetLeaderGradeByGrade returns the
 * row for a grade, or null for a grade missing from the table or before LoadTXT has run.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The leader hero's grade-up needs (ndt/char/LeaderHeroGrade), by grade.</summary>
public class TableLeader_GradeByLv_Limit : NrTSingleton<TableLeader_GradeByLv_Limit>
{
	bool _isLoaded = false;
	Dictionary<byte, NrTableLeader_GradeByLv> _dicTable = new Dictionary<byte, NrTableLeader_GradeByLv>();

	private TableLeader_GradeByLv_Limit()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableLeader_GradeByLv kTable = new NrTableLeader_GradeByLv();
			kTable.SetData(row);
			// When several rows share a grade, the first one read is kept.
			if (!_dicTable.ContainsKey(kTable.byGrade))
				_dicTable.Add(kTable.byGrade, kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		dr.UseFileNameEncryption = true;
		// The file path is the root, then the path in lower case, then ".ndt". If reading fails,
		// nothing is parsed but the table still counts as loaded.
		if (dr.LoadFrom(dr.GetFileString(strRootPath + filepath.ToLower() + ".ndt")))
			CommonParse(dr);

		_isLoaded = true;
	}

	public NrTableLeader_GradeByLv GetLeaderGradeByGrade(byte byGrade)
	{
		NrTableLeader_GradeByLv kTable;
		if (_dicTable.TryGetValue(byGrade, out kTable))
			return kTable;
		return null;
	}
}
