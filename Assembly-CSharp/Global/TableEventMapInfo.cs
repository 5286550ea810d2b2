/*
 * Loads the event map rows once through MonoPatch.Helper_TxtToGameData and indexes them by map id.
 * Get returns the row or null.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The event cut-scene maps (ndt/event/eventmapinfo) by map id.</summary>
public class TableEventMapInfo : NrTSingleton<TableEventMapInfo>
{
	bool _isLoaded = false;
	Dictionary<int, NrTableEventMapInfo> _dicTable = new Dictionary<int, NrTableEventMapInfo>();

	private TableEventMapInfo()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableEventMapInfo kTable = new NrTableEventMapInfo();
			kTable.SetData(row);
			// Keeps the first row for each map id.
			if (!_dicTable.ContainsKey(kTable.MapID))
				_dicTable.Add(kTable.MapID, kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
			CommonParse(dr);

		// Set whether or not the read succeeded, so later LoadTXT calls return at once.
		_isLoaded = true;
	}

	public NrTableEventMapInfo Get(int mapindex)
	{
		NrTableEventMapInfo kTable;
		return _dicTable.TryGetValue(mapindex, out kTable) ? kTable : null;
	}
}
