/*
 * Loads the agit building upgrade rows once through MonoPatch.Helper_TxtToGameData and looks them
 * up by building type and level. MakeKey folds both into one int key. The first row for a key is
 * kept, and a missing pair gives null.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The agit building levels (ndt/agit/agit_building_upgrade) by building type and level.</summary>
public class TableAgit_Building_Upgrade : NrTSingleton<TableAgit_Building_Upgrade>
{
	bool _isLoaded = false;
	Dictionary<int, NrTableAgit_Building_Upgrade_Info> _dicTable = new Dictionary<int, NrTableAgit_Building_Upgrade_Info>();

	private TableAgit_Building_Upgrade()
	{
	}

	/// <summary>
	/// Type sits in bits 8 to 15 and level in bits 0 to 7, so each byte pair gets its own key. For
	/// example, type 3 and level 10 give 768 + 10 = 778.
	/// </summary>
	static int MakeKey(byte byBuildingType, byte byLevel)
	{
		return (byBuildingType << 8) | byLevel;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableAgit_Building_Upgrade_Info kTable = new NrTableAgit_Building_Upgrade_Info();
			kTable.SetData(row);
			// The same MakeKey is used for lookups, so stored and requested keys always agree.
			int key = MakeKey(kTable.byBuildingType, kTable.byLevel);
			if (!_dicTable.ContainsKey(key))
				_dicTable.Add(key, kTable);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
			CommonParse(dr);

		// Set even when the file cannot be read, so a failed load is never retried.
		_isLoaded = true;
	}

	public NrTableAgit_Building_Upgrade_Info GetAgit_Building_Upgrade_Info(byte byBuildingType, byte byLevel)
	{
		NrTableAgit_Building_Upgrade_Info kTable;
		return _dicTable.TryGetValue(MakeKey(byBuildingType, byLevel), out kTable) ? kTable : null;
	}
}
