/*
 * Loads the battle map wall rows once, keyed by wall index. Get returns the row for an index, or
 * null.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The walls of the battle maps (ndt/map/wall_pos_info) by the wall index.</summary>
public class TableWallPosInfo : NrTSingleton<TableWallPosInfo>
{
	bool _isLoaded = false;
	Dictionary<int, NrTableWallPosInfo> _dicTable = new Dictionary<int, NrTableWallPosInfo>();

	private TableWallPosInfo()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableWallPosInfo kTable = new NrTableWallPosInfo();
			kTable.SetData(row);
			// When a wall index repeats, its first row is kept.
			if (!_dicTable.ContainsKey(kTable.i32WallIndex))
				_dicTable.Add(kTable.i32WallIndex, kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
			CommonParse(dr);

		// This is set even when the read fails, so there is no retry and Get then returns null for
		// every wall.
		_isLoaded = true;
	}

	public NrTableWallPosInfo Get(int i32WallIndex)
	{
		NrTableWallPosInfo kTable;
		return _dicTable.TryGetValue(i32WallIndex, out kTable) ? kTable : null;
	}
}
