using System.Collections.Generic;
using foundation;
using Teldetec.COMMON;

/// <summary>The contents that the server has closed for this user (GS_/BS_CONTENTLIMIT_INFO_ACK): the lobby, the
/// challenge tab and the team edit ask it before they open a content. A content the server did not name is open.</summary>
public class ContentLimit : NrTSingleton<ContentLimit>
{
    private Dictionary<eCONTENTLIMIT, ContentLimitInfo> m_dicLimit = new Dictionary<eCONTENTLIMIT, ContentLimitInfo>();

    private ContentLimit()
    {
    }

    public void Clear()
    {
        m_dicLimit.Clear();
    }

    public void AddContentLimitInfo(ContentLimitInfo kInfo)
    {
        if (kInfo == null)
            return;
        m_dicLimit[(eCONTENTLIMIT)kInfo.i32ContentType] = kInfo;
    }

    private bool IsLimit(eCONTENTLIMIT eType)
    {
        ContentLimitInfo kInfo;
        return m_dicLimit.TryGetValue(eType, out kInfo) && kInfo.byLimit != 0;
    }

    public bool IsLimitAchivement() { return IsLimit(eCONTENTLIMIT.ACHIEVEMENT); }
    public bool IsLimitShop_Normal() { return IsLimit(eCONTENTLIMIT.SHOP); }
    public bool IsBarracksLimit() { return IsLimit(eCONTENTLIMIT.BARRACKS); }
    public bool IsLimitChannelMove() { return IsLimit(eCONTENTLIMIT.CHANNELMOVE); }
    public bool IsLimitPub() { return IsLimit(eCONTENTLIMIT.PUB); }
    public bool IsRuneLimit() { return IsLimit(eCONTENTLIMIT.RUNE); }
    public bool IsHeroUnlockLimit() { return IsLimit(eCONTENTLIMIT.HEROUNLOCK); }
    public bool IsAbuseLimit() { return IsLimit(eCONTENTLIMIT.ABUSE); }
    public bool IsLimitMail() { return IsLimit(eCONTENTLIMIT.MAIL); }
    public bool IsLimitItemExchange() { return IsLimit(eCONTENTLIMIT.ITEMEXCHANGE); }

    // PvP, the world raid and the day raid sit in the challenge tab: the server closes them with it.
    public bool IsLimitPVP() { return IsLimit(eCONTENTLIMIT.CHALLENGE); }
    public bool IsLimitWorldRaid() { return IsLimit(eCONTENTLIMIT.CHALLENGE); }
    public bool IsLimitDayRaid() { return IsLimit(eCONTENTLIMIT.CHALLENGE); }

    // The scenario contents open up to a scenario and a battle map (0: no bound).
    public int GetScenarioScenarioLimitValue()
    {
        ContentLimitInfo kInfo;
        return IsLimit(eCONTENTLIMIT.SCENARIO) && m_dicLimit.TryGetValue(eCONTENTLIMIT.SCENARIO, out kInfo) ? kInfo.i32Value1 : 0;
    }

    public int GetScenarioBattleMapLimitValue()
    {
        ContentLimitInfo kInfo;
        return IsLimit(eCONTENTLIMIT.SCENARIO) && m_dicLimit.TryGetValue(eCONTENTLIMIT.SCENARIO, out kInfo) ? kInfo.i32Value2 : 0;
    }
}
