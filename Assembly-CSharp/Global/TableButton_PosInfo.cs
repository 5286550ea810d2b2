/*
 * Loads the stage button rows once and files each under its scenario and episode, packed into one
 * long by MakeKey. Get reuses MakeKey to look a button up.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

/// <summary>The stage buttons of the adventure map (ndt/map/battle_button_pos) by scenario and episode.</summary>
public class TableButton_PosInfo : NrTSingleton<TableButton_PosInfo>
{
	bool _isLoaded = false;
	Dictionary<long, NrTableButton_PosInfo> _dicTable = new Dictionary<long, NrTableButton_PosInfo>();

	private TableButton_PosInfo()
	{
	}

	static long MakeKey(int scenarioID, int episode)
	{
		// Scenario goes in the high 32 bits and episode, as unsigned, in the low 32: scenario 3,
		// episode 4 gives 3 × 2^32 + 4 = 12884901892.
		return ((long)scenarioID << 32) | (uint)episode;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableButton_PosInfo kTable = new NrTableButton_PosInfo();
			kTable.SetData(row);
			long key = MakeKey(kTable.ScenarioID, kTable.Episode);
			// Only the first row for a scenario and episode pair is stored.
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

		_isLoaded = true;
	}

	public NrTableButton_PosInfo Get(int scenarioID, int episode)
	{
		NrTableButton_PosInfo kTable;
		return _dicTable.TryGetValue(MakeKey(scenarioID, episode), out kTable) ? kTable : null;
	}
}
