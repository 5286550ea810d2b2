/*
 * Loads the level-up placement rows once, keyed by level. Get returns the row for a level, or null
 * when there is none.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>What a level-up places (ndt/levelup_placement) by the level.</summary>
public class TableLevel_Placement : NrTSingleton<TableLevel_Placement>
{
	bool _isLoaded = false;
	Dictionary<int, NrTableLevel_Placement> _dicTable = new Dictionary<int, NrTableLevel_Placement>();

	private TableLevel_Placement()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableLevel_Placement kTable = new NrTableLevel_Placement();
			kTable.SetData(row);
			// When a level appears twice, its first row is kept.
			if (!_dicTable.ContainsKey(kTable.i32Level))
				_dicTable.Add(kTable.i32Level, kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
			CommonParse(dr);

		// The table is marked loaded whether or not the read succeeded, so a second call never
		// retries.
		_isLoaded = true;
	}

	public NrTableLevel_Placement Get(int i32Level)
	{
		NrTableLevel_Placement kTable;
		return _dicTable.TryGetValue(i32Level, out kTable) ? kTable : null;
	}
}
