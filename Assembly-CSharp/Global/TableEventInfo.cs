/*
 * Loads the event rows once into two collections that hold the same objects: a list in file order
 * for GetByIndex, and a dictionary by episode number for GetByEpisode.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The in-game events (ndt/eventinfo): one row an episode, in table order and by episode number.</summary>
public class TableEventInfo : NrTSingleton<TableEventInfo>
{
	bool _isLoaded = false;
	List<NrTableEventInfo> _listTable = new List<NrTableEventInfo>();
	Dictionary<int, NrTableEventInfo> _dicTable = new Dictionary<int, NrTableEventInfo>();

	private TableEventInfo()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableEventInfo kTable = new NrTableEventInfo();
			kTable.SetData(row);
			// A duplicate episode number is skipped for both collections, so each list position
			// holds a distinct episode.
			if (_dicTable.ContainsKey(kTable.EpisodeNumber))
				continue;

			_dicTable.Add(kTable.EpisodeNumber, kTable);
			_listTable.Add(kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
			CommonParse(dr);

		_isLoaded = true;
	}

	// How many episodes the table holds (GetByIndex takes 0 to this - 1).
	public int GetMaxEpisode()
	{
		return _listTable.Count;
	}

	public NrTableEventInfo GetByIndex(int index)
	{
		// Out-of-range indexes, including any index on an empty table, return null instead of
		// throwing.
		if (index < 0 || index >= _listTable.Count)
			return null;
		return _listTable[index];
	}

	public NrTableEventInfo GetByEpisode(int episode)
	{
		NrTableEventInfo kTable;
		return _dicTable.TryGetValue(episode, out kTable) ? kTable : null;
	}
}
