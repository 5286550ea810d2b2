using System.Collections.Generic;
using foundation;
using PROTOCOL;
using Teldetec.COMMON;

/// <summary>The contents that the servers have closed for this user (GS_CONTENTLIMIT_INFO_ACK / BS_CONTENTLIMIT_INFO_ACK):
/// the lobby asks it before opening the shop, mail, channels, achievements, the challenge building and so on.</summary>
public class ContentLimit : NrTSingleton<ContentLimit>
{
	Dictionary<eCONTENTLIMIT, ContentLimitInfo> _dicLimit = new Dictionary<eCONTENTLIMIT, ContentLimitInfo>();

	private ContentLimit()
	{
	}

	public void Clear()
	{
		_dicLimit.Clear();
	}

	public void AddContentLimitInfo(ContentLimitInfo kInfo)
	{
		if (kInfo == null)
			return;
		_dicLimit[(eCONTENTLIMIT)kInfo.i32ContentLimit] = kInfo;
	}

	bool IsLimit(eCONTENTLIMIT eLimit)
	{
		ContentLimitInfo kInfo;
		return _dicLimit.TryGetValue(eLimit, out kInfo) && kInfo.byLimit != 0;
	}

	public bool IsRuneLimit() { return IsLimit(eCONTENTLIMIT.RUNE); }
	public bool IsHeroUnlockLimit() { return IsLimit(eCONTENTLIMIT.HEROUNLOCK); }
	public bool IsBarracksLimit() { return IsLimit(eCONTENTLIMIT.BARRACKS); }
	public bool IsLimitShop_Normal() { return IsLimit(eCONTENTLIMIT.SHOP); }
	public bool IsLimitChannelMove() { return IsLimit(eCONTENTLIMIT.CHANNELMOVE); }
	public bool IsLimitPub() { return IsLimit(eCONTENTLIMIT.PUB); }
	public bool IsLimitMail() { return IsLimit(eCONTENTLIMIT.MAIL); }
	public bool IsLimitAchivement() { return IsLimit(eCONTENTLIMIT.ACHIEVEMENT); }
	public bool IsLimitItemExchange() { return IsLimit(eCONTENTLIMIT.ITEMEXCHANGE); }

	// PVP and the raids are the contents of the challenge building
	public bool IsLimitPVP() { return IsLimit(eCONTENTLIMIT.CHALLENGE); }
	public bool IsLimitWorldRaid() { return IsLimit(eCONTENTLIMIT.CHALLENGE); }
	public bool IsLimitDayRaid() { return IsLimit(eCONTENTLIMIT.CHALLENGE); }

	public int GetScenarioScenarioLimitValue()
	{
		ContentLimitInfo kInfo;
		if (_dicLimit.TryGetValue(eCONTENTLIMIT.SCENARIO, out kInfo))
			return kInfo.i32ScenarioLimitValue;
		return 0;
	}

	public int GetScenarioBattleMapLimitValue()
	{
		ContentLimitInfo kInfo;
		if (_dicLimit.TryGetValue(eCONTENTLIMIT.SCENARIO, out kInfo))
			return kInfo.i32BattleMapLimitValue;
		return 0;
	}
}
