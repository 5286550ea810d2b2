using System;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using ePACKET_ID = PROTOCOL.GAME.ID.ePACKET_ID;

/// <summary>
/// The player's day raid tickets: how many are left and when the next one comes back
/// (an update time of 0 means the tickets are full).
/// </summary>
public class CUserDayRaidManager
{
    private UserDayRaidData m_Data = new UserDayRaidData();

    public void SetData(UserDayRaidData Data)
    {
        m_Data.Set(Data);
    }

    public UserDayRaidData GetData()
    {
        return m_Data;
    }

    /// <summary>When the refill time has come, asks the server for the new count; true when it asked.</summary>
    public bool DayRaidDataCheck()
    {
        if (m_Data.DayRaidUpdateTime == 0)
        {
            return false;
        }
        if (m_Data.DayRaidUpdateTime > COMMON_Type.GetCorrectTimeTicks())
        {
            return false;
        }

        GS_USER_DAYRAIDCNT_REQ tSendData = Core.Memory.ObjectPools.Acquire<GS_USER_DAYRAIDCNT_REQ>();
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_USER_DAYRAIDCNT_REQ, tSendData);
        Core.Memory.ObjectPools.Release(tSendData);
        return true;
    }
}
