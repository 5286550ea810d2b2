/*
 * Loads the detail stat rows once into two collections that hold the same row objects: a
 * dictionary by stat enum for Get, and a list in file order for GetListAlI.
 */
using System.Collections.Generic;
using Teldetec.COMMON;
using ValtaNix;
using foundation;

/// <summary>The detail stats of a hero (ndt/char/detailstat_info): their text and the fight power each point is worth.</summary>
public class TableDetatilStat_Info : NrTSingleton<TableDetatilStat_Info>
{
	bool _isLoaded = false;
	Dictionary<eHERO_DETAIL_STAT, NrTableDetatilStat_Info> _dicTable = new Dictionary<eHERO_DETAIL_STAT, NrTableDetatilStat_Info>();
	List<NrTableDetatilStat_Info> _listTable = new List<NrTableDetatilStat_Info>();

	private TableDetatilStat_Info()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableDetatilStat_Info kTable = new NrTableDetatilStat_Info();
			kTable.SetData(row);
			// A repeated stat is skipped before either collection is touched, so the list and the
			// dictionary always hold the same rows.
			if (_dicTable.ContainsKey(kTable.eHeroDetailStat))
				continue;
			_dicTable.Add(kTable.eHeroDetailStat, kTable);
			_listTable.Add(kTable);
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

	public NrTableDetatilStat_Info Get(eHERO_DETAIL_STAT eStat)
	{
		NrTableDetatilStat_Info kTable;
		if (_dicTable.TryGetValue(eStat, out kTable))
			return kTable;
		return null;
	}

	public List<NrTableDetatilStat_Info> GetListAlI()
	{
		// Returns the stored list itself, so a caller that changes it changes the table.
		return _listTable;
	}
}
