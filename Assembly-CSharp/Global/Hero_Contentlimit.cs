using System.Collections.Generic;
using foundation;
using PROTOCOL;
using Teldetec.COMMON;

/// <summary>The hero contents that open with the leader's level or a cleared scenario stage (GS_HERO_CONTENTLIMIT_INFO_ACK).
/// CheckContentLimit answers true while the content is still closed; GetString is the text telling how it opens.</summary>
public partial class Hero_Contentlimit : NrTSingleton<Hero_Contentlimit>
{
	Dictionary<eHEROCONTENTLIMIT, HeroContentLimitInfo> _dicLimit = new Dictionary<eHEROCONTENTLIMIT, HeroContentLimitInfo>();

	private Hero_Contentlimit()
	{
	}

	public void Clear()
	{
		_dicLimit.Clear();
	}

	public void AddContentLimitInfo(int iIndex, HeroContentLimitInfo kInfo)
	{
		if (kInfo == null)
			return;
		_dicLimit[(eHEROCONTENTLIMIT)kInfo.i32ContentLimit] = kInfo;
	}

	public bool CheckContentLimit(eHEROCONTENTLIMIT eLimit, int iLevel, int iScenarioID, int iMapID, int iFloorID, int iDifficulty)
	{
		HeroContentLimitInfo kInfo;
		if (!_dicLimit.TryGetValue(eLimit, out kInfo))
			return false;

		switch ((eHEROCONTENTLIMIT_TYPE)kInfo.byLimitType)
		{
			case eHEROCONTENTLIMIT_TYPE.LEVEL:
				return iLevel < kInfo.i32LimitLevel;
			case eHEROCONTENTLIMIT_TYPE.SENARIO:
				return IsBefore(iScenarioID, iMapID, iFloorID, iDifficulty, kInfo);
			case eHEROCONTENTLIMIT_TYPE.READY:
			case eHEROCONTENTLIMIT_TYPE.EVENT:
				return true;
			default:
				return false;
		}
	}

	// the stage reached is before the stage that opens the content
	static bool IsBefore(int iScenarioID, int iMapID, int iFloorID, int iDifficulty, HeroContentLimitInfo kInfo)
	{
		if (iDifficulty != kInfo.i32Difficulty)
			return iDifficulty < kInfo.i32Difficulty;
		if (iScenarioID != kInfo.i32ScenarioID)
			return iScenarioID < kInfo.i32ScenarioID;
		if (iMapID != kInfo.i32MapID)
			return iMapID < kInfo.i32MapID;
		return iFloorID < kInfo.i32FloorID;
	}

	public string GetString(eHEROCONTENTLIMIT eLimit)
	{
		HeroContentLimitInfo kInfo;
		if (!_dicLimit.TryGetValue(eLimit, out kInfo))
			return string.Empty;
		return NrTSingleton<TableText>.Instance.GetTextByUnlockCondition(kInfo.i32TextUnique.ToString());
	}
}
