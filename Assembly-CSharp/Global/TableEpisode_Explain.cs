/*
 * Reads the episode rows once and files each under a string key built from scenario, battle map
 * and floor. Get rebuilds that key to find the row or return null.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The episodes of the scenarios (ndt/episode_explain) by scenario, battle map and floor.</summary>
public class TableEpisode_Explain : NrTSingleton<TableEpisode_Explain>
{
	bool _isLoaded = false;
	Dictionary<string, NrTableEpisode_Explain> _dicTable = new Dictionary<string, NrTableEpisode_Explain>();

	private TableEpisode_Explain()
	{
	}

	static string Key(int i32ScenarioID, int i32BattleMapID, int i32Floor)
	{
		// Scenario 3, map 10, floor 2 gives "3_10_2". The underscores keep 1, 12, 3 and 11, 2, 3
		// apart as "1_12_3" and "11_2_3".
		return i32ScenarioID + "_" + i32BattleMapID + "_" + i32Floor;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableEpisode_Explain kTable = new NrTableEpisode_Explain();
			kTable.SetData(row);
			string key = Key(kTable.ScenarioID, kTable.BattleMapID, kTable.Floor);
			// The first row per key wins.
			if (!_dicTable.ContainsKey(key))
				_dicTable.Add(key, kTable);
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

	public NrTableEpisode_Explain Get(int i32ScenarioID, int i32BattleMapID, int i32Floor)
	{
		NrTableEpisode_Explain kTable;
		return _dicTable.TryGetValue(Key(i32ScenarioID, i32BattleMapID, i32Floor), out kTable) ? kTable : null;
	}
}
