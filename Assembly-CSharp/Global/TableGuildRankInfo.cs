/*
 * Loads the guild ranking grades once into a map keyed by ranking unique and answers the count and
 * single-grade lookups. The loaded flag is set even when the file fails to load, so a failed first
 * load is not retried.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The guild ranking grades (ndt/guild/guild_ranking_info) by ranking unique.</summary>
public class TableGuildRankInfo : NrTSingleton<TableGuildRankInfo>
{
	bool _isLoaded = false;
	Dictionary<int, NrTableGuildRank> _dicTable = new Dictionary<int, NrTableGuildRank>();

	private TableGuildRankInfo()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableGuildRank kTable = new NrTableGuildRank();
			kTable.SetData(row);
			// The first row with a given ranking unique is kept, and later duplicates are ignored,
			// so they do not count in GetRankCount.
			if (!_dicTable.ContainsKey(kTable.i32RankingUnique))
				_dicTable.Add(kTable.i32RankingUnique, kTable);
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

	public int GetRankCount()
	{
		return _dicTable.Count;
	}

	public NrTableGuildRank GetRankInfo(int i32RankingUnique)
	{
		NrTableGuildRank kTable;
		return _dicTable.TryGetValue(i32RankingUnique, out kTable) ? kTable : null;
	}
}
