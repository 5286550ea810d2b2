using Teldetec.COMMON;

// The part of the player that holds his runes: those in the rune inventory and those set in his rune pages.
public partial class User
{
    public CRuneInventory RuneInventory = new CRuneInventory();

    /// <summary>The summoner skill values that the runes of the page in use add up to, by skill code.</summary>
    private float[] m_fSummonerSkillValue = new float[(int)COMMON_Type.eSummonerSkillCode.COUNT];

    /// <summary>How many rune pages the player has (the low 16 bits of the rune page sub data; at least one).</summary>
    public short GetMaxRunePageCount()
    {
        short i16Count = (short)(GetUserSubDataValue(eUSERSUBDATA_TYPE.RUNE_PAGE_INFO) & 0xFFFF);
        return i16Count > 0 ? i16Count : (short)1;
    }

    /// <summary>The rune page in use (the next 16 bits of the rune page sub data).</summary>
    public short GetCurUseRunePageIndex()
    {
        return (short)((GetUserSubDataValue(eUSERSUBDATA_TYPE.RUNE_PAGE_INFO) >> 16) & 0xFFFF);
    }

    /// <summary>Adds up the summoner skill values of the runes set in the page in use.</summary>
    public void SetSummonerSkillByRuneEquipInfo()
    {
        for (int k = 0; k < m_fSummonerSkillValue.Length; ++k)
        {
            m_fSummonerSkillValue[k] = 0f;
        }
        short i16PageIndex = GetCurUseRunePageIndex();
        for (int i = 0; i < (int)COMMON_Type.eRUNETYPE.COUNT; ++i)
        {
            clRUNE_EQUIP_INFO[] arrEquipInfo = RuneInventory.GetRuneEquipInfo(i16PageIndex, (COMMON_Type.eRUNETYPE)i);
            for (int j = 0; arrEquipInfo != null && j < arrEquipInfo.Length; ++j)
            {
                clRUNE_EQUIP_INFO equipInfo = arrEquipInfo[j];
                if (equipInfo.i32RuneUnique <= 0)
                {
                    continue;
                }
                NrTableRune_Info runeInfo = foundation.NrTSingleton<TableRune_Info>.Instance.GetRuneInfo(equipInfo.i32RuneUnique);
                if (runeInfo == null || runeInfo.eSkillCode < 0 || runeInfo.eSkillCode >= COMMON_Type.eSummonerSkillCode.COUNT)
                {
                    continue;
                }
                m_fSummonerSkillValue[(int)runeInfo.eSkillCode] += runeInfo.fParam[0];
            }
        }
    }

    public float GetSummonerSkillValue(COMMON_Type.eSummonerSkillCode eSkillCode)
    {
        return m_fSummonerSkillValue[(int)eSkillCode];
    }
}
