using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The battle maps (ndt/map/battle_map_info), by scenario and map id.</summary>
public class TableBattle_Map_Info : NrTSingleton<TableBattle_Map_Info>
{
	bool _isLoaded = false;
	Dictionary<long, Dictionary<long, NrTableBattle_Map_Info>> _dicTable = new Dictionary<long, Dictionary<long, NrTableBattle_Map_Info>>();

	private TableBattle_Map_Info()
	{
	}

	public bool Initialize()
	{
		return true;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableBattle_Map_Info kTable = new NrTableBattle_Map_Info();
			kTable.SetData(row);
			Dictionary<long, NrTableBattle_Map_Info> dicSub;
			if (!_dicTable.TryGetValue(kTable.ScenarioID, out dicSub))
			{
				dicSub = new Dictionary<long, NrTableBattle_Map_Info>();
				_dicTable.Add(kTable.ScenarioID, dicSub);
			}
			if (dicSub.ContainsKey(kTable.MapID))
				continue;
			dicSub.Add(kTable.MapID, kTable);
			if (kTable.eMapType == Teldetec.COMMON.eBATTLE_MAPTYPE.worldraid)
				tableWorldMapID_List.Add(kTable.MapID);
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

	public NrTableBattle_Map_Info Get(long ScenarioID, long MapID)
	{
		Dictionary<long, NrTableBattle_Map_Info> dicSub;
		NrTableBattle_Map_Info kTable;
		if (_dicTable.TryGetValue(ScenarioID, out dicSub) && dicSub.TryGetValue(MapID, out kTable))
			return kTable;
		return null;
	}

	/// <summary>The map ids of the world raid maps.</summary>
	public List<int> tableWorldMapID_List = new List<int>();

	/// <summary>The scene (bundle) of a map; empty when the map is not in the table.</summary>
	public string GetBattleMapSceneName(long ScenarioID, long MapID)
	{
		NrTableBattle_Map_Info kTable = Get(ScenarioID, MapID);
		if (kTable == null)
			return string.Empty;
		return System.IO.Path.GetFileNameWithoutExtension(kTable.Map_Bundle_Path);
	}

	/// <summary>The map's name in the player's language (text group "map_info"), else the name in the table.</summary>
	public string GetBattleMapName(long ScenarioID, long MapID)
	{
		NrTableBattle_Map_Info kTable = Get(ScenarioID, MapID);
		if (kTable == null)
			return string.Empty;
		return NTextManager.Instance.GetText("map_info", kTable.Text_key, kTable.strMapName);
	}
}
