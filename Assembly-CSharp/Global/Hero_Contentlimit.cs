using System.Collections.Generic;
using foundation;
using Teldetec.COMMON;

/// <summary>What opens each content (eHEROCONTENTLIMIT), as the server sends it (GS_HERO_CONTENTLIMIT_INFO_ACK).
/// CheckContentLimit answers true while the content is still closed: with the user's leader level and scenario
/// position it checks the condition itself, without them it takes the server's word for this user.
/// A content the server did not name is open.</summary>
public class Hero_Contentlimit : NrTSingleton<Hero_Contentlimit>
{
    private List<HeroContentLimitInfo> m_listInfo = new List<HeroContentLimitInfo>();

    private Hero_Contentlimit()
    {
    }

    public void Clear()
    {
        m_listInfo.Clear();
    }

    public void AddContentLimitInfo(int i32Index, HeroContentLimitInfo kInfo)
    {
        if (kInfo == null)
            return;
        while (m_listInfo.Count <= i32Index)
            m_listInfo.Add(null);
        m_listInfo[i32Index] = kInfo;
    }

    private HeroContentLimitInfo Find(eHEROCONTENTLIMIT eType)
    {
        for (int i = 0; i < m_listInfo.Count; ++i)
        {
            if (m_listInfo[i] != null && m_listInfo[i].i32ContentType == (int)eType)
                return m_listInfo[i];
        }
        return null;
    }

    public bool CheckContentLimit(eHEROCONTENTLIMIT eType)
    {
        HeroContentLimitInfo kInfo = Find(eType);
        return kInfo != null && kInfo.byLimit != 0;
    }

    public bool CheckContentLimit(eHEROCONTENTLIMIT eType, int i32LeaderLevel, int i32ScenarioID, int i32MapID, int i32FloorID, int i32DifficultyLevel)
    {
        HeroContentLimitInfo kInfo = Find(eType);
        if (kInfo == null)
            return false;

        switch ((eHEROCONTENTLIMIT_TYPE)kInfo.byLimitType)
        {
            case eHEROCONTENTLIMIT_TYPE.LEVEL:
                return i32LeaderLevel < kInfo.i32LimitLevel;
            case eHEROCONTENTLIMIT_TYPE.SENARIO:
                if (i32DifficultyLevel != kInfo.i32DifficultyLevel)
                    return i32DifficultyLevel < kInfo.i32DifficultyLevel;
                if (i32ScenarioID != kInfo.i32ScenarioID)
                    return i32ScenarioID < kInfo.i32ScenarioID;
                if (i32MapID != kInfo.i32MapID)
                    return i32MapID < kInfo.i32MapID;
                return i32FloorID < kInfo.i32FloorID;
            case eHEROCONTENTLIMIT_TYPE.READY:
                return true;
            default:
                return kInfo.byLimit != 0;
        }
    }

    // The notify text shown while the content is closed.
    public string GetString(eHEROCONTENTLIMIT eType)
    {
        HeroContentLimitInfo kInfo = Find(eType);
        if (kInfo == null)
            return string.Empty;
        return NrTSingleton<TableText>.Instance.GetTextByNotify(kInfo.i32TextKey.ToString());
    }
}
