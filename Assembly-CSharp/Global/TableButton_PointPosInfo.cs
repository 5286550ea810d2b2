/*
 * Loads the map point button rows once through MonoPatch.Helper_TxtToGameData and indexes them by
 * button index. Get returns null for an index the table lacks.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The point buttons of the battle map (ndt/map/battle_point_button_pos) by the button index.</summary>
public class TableButton_PointPosInfo : NrTSingleton<TableButton_PointPosInfo>
{
	bool _isLoaded = false;
	Dictionary<int, NrTableButton_PointPosInfo> _dicTable = new Dictionary<int, NrTableButton_PointPosInfo>();

	private TableButton_PointPosInfo()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableButton_PointPosInfo kTable = new NrTableButton_PointPosInfo();
			kTable.SetData(row);
			if (!_dicTable.ContainsKey(kTable.i32Index))
				_dicTable.Add(kTable.i32Index, kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		// Parsing runs only when the helper reports success. Either way _isLoaded is set below, so
		// a failed read leaves the table empty for good.
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
			CommonParse(dr);

		_isLoaded = true;
	}

	public NrTableButton_PointPosInfo Get(int i32Index)
	{
		NrTableButton_PointPosInfo kTable;
		return _dicTable.TryGetValue(i32Index, out kTable) ? kTable : null;
	}
}
