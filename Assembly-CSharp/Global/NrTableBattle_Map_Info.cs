/*
 * Holds one battle_map_info row; SetData reads each field at the position its eCOLUMN member
 * gives.
 */
using Teldetec.COMMON;
using ValtaNix;

/// <summary>A row of battle_map_info: one battle map (key ScenarioID, MapID).</summary>
public class NrTableBattle_Map_Info
{
	/// <summary>
	/// Members are numbered from 0 in the table's column order, so eScenarioID is column 0 and
	/// eEffect_Bundle_Key column 6.
	/// </summary>
	public enum eCOLUMN
	{
		eScenarioID,
		eMapID,
		eMapType,
		eMapName,
		eText_key,
		eMap_Bundle_Path,
		eEffect_Bundle_Key,
	}

	public int ScenarioID;
	public int MapID;
	public eBATTLE_MAPTYPE eMapType = eBATTLE_MAPTYPE.scenario;
	public string strMapName = string.Empty;
	public string Text_key = string.Empty;
	public string Map_Bundle_Path = string.Empty;
	public string Efffect_Bundle_Key = string.Empty;

	/// <summary>
	/// Because every read names its column, reordering these calls changes nothing.
	/// </summary>
	public void SetData(NDataReader.Row row)
	{
		row.GetColumn((int)eCOLUMN.eScenarioID, ref ScenarioID);
		row.GetColumn((int)eCOLUMN.eMapID, ref MapID);
		row.GetColumn((int)eCOLUMN.eMapType, ref eMapType);
		row.GetColumn((int)eCOLUMN.eMapName, ref strMapName);
		row.GetColumn((int)eCOLUMN.eText_key, ref Text_key);
		row.GetColumn((int)eCOLUMN.eMap_Bundle_Path, ref Map_Bundle_Path);
		row.GetColumn((int)eCOLUMN.eEffect_Bundle_Key, ref Efffect_Bundle_Key);
	}
}
