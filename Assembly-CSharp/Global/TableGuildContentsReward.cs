/*
 * Loads the guild daily reward steps once and groups the rows by battle type into lists kept in
 * file order. It answers count, flag, step and maximum-battle queries per type. Every query goes
 * through _List, so a battle type with no rows acts as empty: a count of 0, the NONE flag, no step
 * and a maximum of 0.
 */
using System.Collections.Generic;
using ValtaNix;
using Teldetec.COMMON;

/// <summary>
/// The daily rewards of the guild contents (ndt/battle/guild_contents_reward). Columns: battle type
/// (eONEDAY_BATTLE_TYPE name), reward step (1, 2, ...), battles needed, item uniques and item counts (';' separated).
/// A step's flag (eONEDAY_REWARD_INDEX) is the bit of its number, as COMMON_Type.GetOneDayRewardByIndex gives it.
/// </summary>
public class TableGuildContentsReward : foundation.NrTSingleton<TableGuildContentsReward>
{
	private bool _isLoaded = false;
	private Dictionary<eONEDAY_BATTLE_TYPE, List<NrTableGuildContentsReward>> _dicReward = new Dictionary<eONEDAY_BATTLE_TYPE, List<NrTableGuildContentsReward>>();

	private TableGuildContentsReward() {}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded == true)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr) && dr.BeginSection("[Table]"))
		{
			foreach (NDataReader.Row row in dr)
			{
				NrTableGuildContentsReward info = new NrTableGuildContentsReward();
				// Rows whose battle type column cannot be read are skipped.
				if (!row.GetColumn(0, ref info.eBattleType))
					continue;
				row.GetColumn(1, ref info.byRewardIndex);
				// The flag is derived right after the step number is read, so it always follows
				// that column's value.
				info.eRewardATB = (eONEDAY_REWARD_INDEX)COMMON_Type.GetOneDayRewardByIndex(info.byRewardIndex);
				row.GetColumn(2, ref info.i32Chanllenge_Cnt);
				string strTemp = string.Empty;
				if (row.GetColumn(3, ref strTemp))
				{
					string[] parts = strTemp.Split(';');
					// The array has one slot per ';' piece, and a piece that does not parse leaves
					// its slot at 0, so "101;x;103" gives {101, 0, 103}.
					info.i32item_unique = new int[parts.Length];
					for (int i = 0; i < parts.Length; ++i)
						int.TryParse(parts[i].Trim(), out info.i32item_unique[i]);
				}
				strTemp = string.Empty;
				if (row.GetColumn(4, ref strTemp))
				{
					string[] parts = strTemp.Split(';');
					// Counts pair with item uniques by position, but the two arrays are sized
					// separately, so their lengths match only when both columns hold the same
					// number of pieces.
					info.i64Item_num = new long[parts.Length];
					for (int i = 0; i < parts.Length; ++i)
						long.TryParse(parts[i].Trim(), out info.i64Item_num[i]);
				}

				// Each type's list keeps its rows in file order, and GetGuildOneDay_RewardATB
				// indexes into that order.
				List<NrTableGuildContentsReward> list;
				if (!_dicReward.TryGetValue(info.eBattleType, out list))
				{
					list = new List<NrTableGuildContentsReward>();
					_dicReward.Add(info.eBattleType, list);
				}
				list.Add(info);
			}
		}

		_isLoaded = true;
	}

	List<NrTableGuildContentsReward> _List(eONEDAY_BATTLE_TYPE eBattleType)
	{
		List<NrTableGuildContentsReward> list;
		if (_dicReward.TryGetValue(eBattleType, out list))
			return list;
		return null;
	}

	public int GetGuildOneDay_RewardCount(eONEDAY_BATTLE_TYPE eBattleType)
	{
		List<NrTableGuildContentsReward> list = _List(eBattleType);
		return list == null ? 0 : list.Count;
	}

	/// <summary>The flag of the battle type's i-th reward step (0-based), NONE past the last.</summary>
	public eONEDAY_REWARD_INDEX GetGuildOneDay_RewardATB(eONEDAY_BATTLE_TYPE eBattleType, int index)
	{
		List<NrTableGuildContentsReward> list = _List(eBattleType);
		if (list == null || index < 0 || index >= list.Count)
			return eONEDAY_REWARD_INDEX.eONEDAY_REWARD_NONE;
		return list[index].eRewardATB;
	}

	public NrTableGuildContentsReward GetGuildOneDay_RewardInfoByAtb(eONEDAY_BATTLE_TYPE eBattleType, int i32RewardATB)
	{
		List<NrTableGuildContentsReward> list = _List(eBattleType);
		if (list == null)
			return null;
		for (int i = 0; i < list.Count; ++i)
		{
			// The first step in file order whose flag equals the given value is returned; null
			// comes back when none matches.
			if ((int)list[i].eRewardATB == i32RewardATB)
				return list[i];
		}
		return null;
	}

	/// <summary>The battles of the day that earn the last reward step of the type.</summary>
	public int GetMaxWinByBattleType(eONEDAY_BATTLE_TYPE eBattleType)
	{
		List<NrTableGuildContentsReward> list = _List(eBattleType);
		// This scans every step for the largest number of battles needed rather than reading the
		// last row, so steps needing 3, 10 and 5 give 10.
		int max = 0;
		if (list != null)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i].i32Chanllenge_Cnt > max)
					max = list[i].i32Chanllenge_Cnt;
			}
		}
		return max;
	}
}
