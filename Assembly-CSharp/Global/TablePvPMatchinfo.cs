/*
 * Loads the PvP rematch rows once, keyed by index. Get returns the row for an index, or null.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The PvP rematch rules (ndt/battle/pvp/pvprematchinfo) by the index.</summary>
public class TablePvPMatchinfo : NrTSingleton<TablePvPMatchinfo>
{
	bool _isLoaded = false;
	Dictionary<int, NrTablePvPMatchinfo> _dicTable = new Dictionary<int, NrTablePvPMatchinfo>();

	private TablePvPMatchinfo()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTablePvPMatchinfo kTable = new NrTablePvPMatchinfo();
			kTable.SetData(row);
			// When an index repeats, its first row is kept.
			if (!_dicTable.ContainsKey(kTable.i32Index))
				_dicTable.Add(kTable.i32Index, kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
			CommonParse(dr);

		// This is set even when the read fails, so the file is not read again and Get then returns
		// null.
		_isLoaded = true;
	}

	public NrTablePvPMatchinfo Get(int i32Index)
	{
		NrTablePvPMatchinfo kTable;
		return _dicTable.TryGetValue(i32Index, out kTable) ? kTable : null;
	}
}
