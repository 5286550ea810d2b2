/*
 * Holds one battle_info stage row. SetData reads the columns at the positions eCOLUMN gives,
 * splits the ';'-separated drop item and zone wall texts into lists, and reads the three rank
 * times. GetRankPoint then checks a clear time against those times to give 3, 2, 1 or 0 rank
 * points.
 */
using System.Collections.Generic;
using Teldetec.COMMON;
using ValtaNix;

/// <summary>A row of battle_info: one stage (key ScenarioID, MapID, FloorID, Difficulty_level).</summary>
public class NrTableBattleInfo
{
	public const int MAX_RANK = 3;

	/// <summary>
	/// Each member's value is its column's position in the row, counted from 0; inserting a member
	/// shifts every column after it.
	/// </summary>
	public enum eCOLUMN
	{
		eIndex,
		eScenarioID,
		eMapID,
		eFloorID,
		eDifficulty_level,
		eAreaID,
		eScenarioType,
		eStageBossType,
		eStageSpecialize,
		eStageElementType,
		eRepeat_Group_Index,
		eProduction,
		eMapName,
		eWaveFilePath,
		eMon_Level,
		eNeedWill,
		eNeedBattlePower,
		eRecommend_Battlepower,
		eReward_Gold,
		eReward_exp,
		eDropItemList,
		eZone_Wall_list,
		eRankTime1,
		eRankTime2,
		eRankTime3,
	}

	public short i16Index;
	public short i16NextIndex;
	public short i16PrevIndex;
	public int ScenarioID;
	public int MapID;
	public int FloorID;
	public short Difficulty_level;
	public int AreaID;
	public eScenarioType eScenarioType = eScenarioType.NONE;
	public eStageBossType StageBossType = eStageBossType.none;
	public eStage_Specialize StageSpecialize = eStage_Specialize.NONE;
	public eElementType eStageElementType = eElementType.NONE;
	public short i16Repeat_Group_Index;
	public short i16Production;
	public string strMapName = string.Empty;
	public string WaveFilePath = string.Empty;
	public int i32Mon_Level;
	public int i32NeedWill;
	public int i32NeedBattlePower;
	public int i32Recommend_Battlepower;
	public long Reward_Gorld;
	public long Reward_exp;
	public List<long> DropItemList = new List<long>();
	public List<int> Zone_Wall_list = new List<int>();
	/// <summary>Clear time in seconds at or under which the stage gives 3, 2 and 1 rank points.</summary>
	public long[] i64RankTime = new long[MAX_RANK];
	/// <summary>Boss appear scene of the stage (none in the shipped table: no effect, boss where it stands).</summary>
	public string strBossHitEffect = "NONE";
	public short i16BossAppearBGEffect;
	public short i16BossAppearEffectCnt;
	public UnityEngine.Vector3 vPosition = UnityEngine.Vector3.zero;
	public UnityEngine.Vector3 vRotation = UnityEngine.Vector3.zero;

	public void SetData(NDataReader.Row row)
	{
		string strTemp = string.Empty;
		row.GetColumn((int)eCOLUMN.eIndex, ref i16Index);
		row.GetColumn((int)eCOLUMN.eScenarioID, ref ScenarioID);
		row.GetColumn((int)eCOLUMN.eMapID, ref MapID);
		row.GetColumn((int)eCOLUMN.eFloorID, ref FloorID);
		row.GetColumn((int)eCOLUMN.eDifficulty_level, ref Difficulty_level);
		row.GetColumn((int)eCOLUMN.eAreaID, ref AreaID);
		row.GetColumn((int)eCOLUMN.eScenarioType, ref eScenarioType);
		row.GetColumn((int)eCOLUMN.eStageBossType, ref StageBossType);
		row.GetColumn((int)eCOLUMN.eStageSpecialize, ref StageSpecialize);
		row.GetColumn((int)eCOLUMN.eStageElementType, ref eStageElementType);
		row.GetColumn((int)eCOLUMN.eRepeat_Group_Index, ref i16Repeat_Group_Index);
		row.GetColumn((int)eCOLUMN.eProduction, ref i16Production);
		row.GetColumn((int)eCOLUMN.eMapName, ref strMapName);
		row.GetColumn((int)eCOLUMN.eWaveFilePath, ref WaveFilePath);
		row.GetColumn((int)eCOLUMN.eMon_Level, ref i32Mon_Level);
		row.GetColumn((int)eCOLUMN.eNeedWill, ref i32NeedWill);
		row.GetColumn((int)eCOLUMN.eNeedBattlePower, ref i32NeedBattlePower);
		row.GetColumn((int)eCOLUMN.eRecommend_Battlepower, ref i32Recommend_Battlepower);
		row.GetColumn((int)eCOLUMN.eReward_Gold, ref Reward_Gorld);
		row.GetColumn((int)eCOLUMN.eReward_exp, ref Reward_exp);
		// The list is filled only when GetColumn returns true; otherwise it stays empty.
		if (row.GetColumn((int)eCOLUMN.eDropItemList, ref strTemp))
		{
			foreach (string part in strTemp.Split(';'))
			{
				long value;
				// Parts that fail to parse or are not above zero are dropped: "101; 0;x;205" gives
				// [101, 205], and an empty text gives an empty list.
				if (long.TryParse(part.Trim(), out value) && value > 0)
					DropItemList.Add(value);
			}
		}
		if (row.GetColumn((int)eCOLUMN.eZone_Wall_list, ref strTemp))
		{
			foreach (string part in strTemp.Split(';'))
			{
				// The wall list keeps the same rule with int values.
				int value;
				if (int.TryParse(part.Trim(), out value) && value > 0)
					Zone_Wall_list.Add(value);
			}
		}
		// The three rank time columns are consecutive, so eRankTime1 + i reaches eRankTime2 at i =
		// 1 and eRankTime3 at i = 2.
		for (int i = 0; i < MAX_RANK; ++i)
			row.GetColumn((int)eCOLUMN.eRankTime1 + i, ref i64RankTime[i]);
	}

	/// <summary>Rank points for a clear time: 3 within the first limit, 2 within the second, 1 within the third, else 0.</summary>
	public int GetRankPoint(long i64ClearTimeSec)
	{
		// Limits are tried from the first, so the first one met gives the most points, and a limit
		// of 0 or less is skipped. With limits 60, 90 and 120, a clear in 75 fails 60, meets 90
		// and gets 3 - 1 = 2; a clear in 130 gets 0.
		for (int i = 0; i < MAX_RANK; ++i)
		{
			if (i64RankTime[i] > 0 && i64ClearTimeSec <= i64RankTime[i])
				return MAX_RANK - i;
		}
		// Also the result when no limit is above zero.
		return 0;
	}
}
