/*
 * Reads the weekly reward rows once, straight from their columns, into a map keyed by battle rank.
 * Get returns the reward for a rank, or null.
 */
using System.Collections.Generic;
using ValtaNix;

/// <summary>The weekly PvP rewards (ndt/battle/pvp/PvPweekly_Reward), keyed by PvP battle rank.
/// Columns: battle rank, item unique, item count.</summary>
public class TablePVPWeekly_RewardInfo : foundation.NrTSingleton<TablePVPWeekly_RewardInfo>
{
	private bool _isLoaded = false;
	private Dictionary<int, NrTablePVPWeekly_RewardInfo> _dicReward = new Dictionary<int, NrTablePVPWeekly_RewardInfo>();

	private TablePVPWeekly_RewardInfo() {}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded == true)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr) && dr.BeginSection("[Table]"))
		{
			foreach (NDataReader.Row row in dr)
			{
				NrTablePVPWeekly_RewardInfo info = new NrTablePVPWeekly_RewardInfo();
				// A row whose rank column cannot be read is skipped. The two item columns are read
				// without a check and keep their defaults if they are missing.
				if (!row.GetColumn(0, ref info.i32PvPBattleRank))
					continue;
				row.GetColumn(1, ref info.i32Item_unique);
				row.GetColumn(2, ref info.i64Item_num);
				// This writes through the indexer, so a rank listed twice keeps its last row.
				_dicReward[info.i32PvPBattleRank] = info;
			}
		}

		_isLoaded = true;
	}

	public NrTablePVPWeekly_RewardInfo Get(int i32PvPBattleRank)
	{
		NrTablePVPWeekly_RewardInfo info;
		if (_dicReward.TryGetValue(i32PvPBattleRank, out info))
			return info;
		return null;
	}
}
