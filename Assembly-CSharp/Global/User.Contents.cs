using System;
using System.Collections.Generic;
using System.Text;
using Teldetec.COMMON;
using foundation;

// The part of the player that holds the state of his contents: expeditions, attendance, events, action power,
// the roulette, the free pass, guild make support and the hero unlocks.
public partial class User
{
    public EXPEDITION_INFO m_ExpeditionInfo = new EXPEDITION_INFO();
    public EXPEDITION_DATA m_ExpeditionData_Now = new EXPEDITION_DATA();
    public EXPEDITION_DATA[] m_ExpeditionData = CreateArray<EXPEDITION_DATA>(4);

    public ATTENDANCE_DATA[] m_AttendanceData = CreateArray<ATTENDANCE_DATA>(10);
    private ATTENDANCE_REWARD m_AttendanceReward = new ATTENDANCE_REWARD();
    private EVENT_DETAIL_DATA[] m_EventDetailData = CreateArray<EVENT_DETAIL_DATA>(50);

    private ACTIONPOWER[] m_ActionPower = CreateArray<ACTIONPOWER>((int)eACTIONPOWER_TYPE.MAX);
    /// <summary>When each action power was last counted up on the client (0: just set by the server).</summary>
    public long[] LastUpdateActionPowerTime = new long[(int)eACTIONPOWER_TYPE.MAX];

    private clROULETTE_DATA m_RouletteData = new clROULETTE_DATA();
    private List<GUILD_MAKE_SUPPORT_INFO> m_ListGuildMakeSupportInfo = new List<GUILD_MAKE_SUPPORT_INFO>();
    private StringBuilder m_sb = new StringBuilder();

    private bool _UsingFreePass = false;
    public bool UsingFreePass { get { return _UsingFreePass; } }

    /// <summary>The most action power of a kind the player holds before it stops counting up.</summary>
    public int GetActionPowerBaseValue(eACTIONPOWER_TYPE eActionPowerType)
    {
        eCommonConstantType eConstant = eActionPowerType == eACTIONPOWER_TYPE.SKILLPOINT ? eCommonConstantType.SKILLPOINT_BASE_VALUE : eCommonConstantType.ACTIONPOW_BASE_VALUE;
        return NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eConstant);
    }

    // ---- hero unlocks ----------------------------------------------------------------------------------------------
    /// <summary>The hero of the unlock was given already: its bit is set in the user sub data of the hero unlocks.</summary>
    public bool IsHeroUnlockComplete(short i16UnlockUnique)
    {
        if (i16UnlockUnique <= 0)
        {
            return false;
        }
        int i32Bit = i16UnlockUnique - 1;
        int i32Data = i32Bit / 64;
        if (i32Data >= 10)
        {
            return false;
        }
        long i64Value = GetUserSubDataValue((eUSERSUBDATA_TYPE)((int)eUSERSUBDATA_TYPE.HERO_UNLOCK_INFO_0 + i32Data));
        return (i64Value & (1L << (i32Bit % 64))) != 0;
    }

    /// <summary>Every condition of the unlock has reached its value.</summary>
    public bool CheckHeroUnlockContidion(NrTableHero_Unlock_Info unlockInfo)
    {
        if (unlockInfo == null)
        {
            return false;
        }
        for (int i = 0; i < unlockInfo.i16ConditionUnique.Length; ++i)
        {
            if (unlockInfo.i16ConditionUnique[i] <= 0)
            {
                continue;
            }
            if (IsHeroUnlockConditionComplete(unlockInfo.i16ConditionUnique[i], unlockInfo.i64ConditionValue[i]) > 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Runs every second once the user info came (NrUpdaeProcessor): each action power below its most counts up one point
    /// when its update time has come, and its next update time is set one update interval later.
    /// </summary>
    public void Action()
    {
        long i64Now = COMMON_Type.GetCorrectTimeTicks();
        for (int i = 0; i < m_ActionPower.Length; ++i)
        {
            ACTIONPOWER actionPower = m_ActionPower[i];
            if (actionPower.i64UpdateTime <= 0 || actionPower.i64UpdateTime > i64Now)
            {
                continue;
            }
            int i32Base = GetActionPowerBaseValue((eACTIONPOWER_TYPE)i);
            if (actionPower.i32ActionPower >= i32Base)
            {
                continue;
            }
            eCommonConstantType eMinute = (eACTIONPOWER_TYPE)i == eACTIONPOWER_TYPE.SKILLPOINT ? eCommonConstantType.SKILLPOINT_UPDATE_MINUTE : eCommonConstantType.ACTIONPOW_UPDATE_MINUTE;
            long i64Interval = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eMinute) * TimeSpan.TicksPerMinute;
            actionPower.i32ActionPower += 1;
            actionPower.i64UpdateTime = (actionPower.i32ActionPower < i32Base && i64Interval > 0) ? actionPower.i64UpdateTime + i64Interval : 0;
            LastUpdateActionPowerTime[i] = i64Now;
        }
    }

    /// <summary>The server tells how far a hero unlock condition has come.</summary>
    public void AddHeroUnlockCondition(clHERO_UNLOCK_CONDITION _Condition)
    {
        SetHeroUnlockCondition(_Condition.i16ConditionUnique, _Condition.i64Value);
    }
}
