using UnityEngine;
using Teldetec.Framework.Stage;
using Core.Memory;
using Teldetec.Framework;
using System;
using System.Xml.Serialization;


using Teldetec.COMMON;

#if USED_EDATA

using EDATA;
#endif

public class GuildWarManager : foundation.NrTSingleton<GuildWarManager> {

    private GuildWarManager()
    {
        for(int i = 0; i < 5; ++i)
        {
            m_GuildWar_State[i] = new cl_GuildWar_State();
        }
    }

	public bool Initialize() 
	{
		return true;
	}

    public void InitGuildWarInfo()
	{
        for(int i = 0; i < 5; ++i)
        {
            m_GuildWar_State[i].Init();
        }
	}
	
    public void InitGuildDefenseInfo()
    {
        m_Guild_Defense_Info.Init();
    }
	
	public void AddGuildWarState(cl_GuildWar_State _GuildWar_State)
	{
        for(int i = 0; i < 5; ++i)
        {
            if(m_GuildWar_State[i].i16WarID == _GuildWar_State.i16WarID)
            {
                m_GuildWar_State[i].Add(_GuildWar_State);
                return;
            }
        }

        for(int i = 0; i < 5; ++i)
        {
            if(m_GuildWar_State[i].i16WarID <= 0)
            {
                m_GuildWar_State[i].Add(_GuildWar_State);
                break;
            }
        }
	}
	
	public void DeleteGuildWarState(Int16 i16WarID)
	{
        for(int i = 0; i < 5; ++i)
        {
            if(m_GuildWar_State[i].i16WarID == i16WarID)
            {
                m_GuildWar_State[i].Init();
                break;
            }
        }
	}
	
    public Int16 GetGuildWarIDByIndex(Int32 i32Index)
    {
        if(0 > i32Index || i32Index >= 5)
            return 0;

        return m_GuildWar_State[i32Index].i16WarID;
    }

    public Int16 GetGuildWarStateByIndex(Int32 i32Index)
    {
        if(0 > i32Index || i32Index >= 5)
            return (Int16)0;

        return m_GuildWar_State[i32Index].i16State;
    }

    public cl_GuildWar_State GetGuildWarState(Int32 i32Index)
    {
        if(0 > i32Index || i32Index >= 5)
            return null;

        return m_GuildWar_State[i32Index];
    }

    public void Add_Defense_Info(cl_GuildWar_Defense _GuildWar_Defense)
    {
        m_Guild_Defense_Info.Add_Defense_Info(_GuildWar_Defense);
    }

    public cl_Guild_Defense_Info GetGuild_Defense_Info()
    {
        return m_Guild_Defense_Info;
    }

    public byte GetHeroSlotNumByUserID(Int64 UserID, Int64 HeroID)
    {
        byte byHeroNum = 0;

        for(int i = 0; i < m_Guild_Defense_Info.m_GuildWarDefense.Length; ++i)
        {
            if(m_Guild_Defense_Info.m_GuildWarDefense[i].i64UserID == UserID)
            {
                for(byte HeroIdx = 0; HeroIdx < m_Guild_Defense_Info.m_GuildWarDefense[i].i64HeroID.Length; ++HeroIdx)
                {
                    if(HeroID == m_Guild_Defense_Info.m_GuildWarDefense[i].i64HeroID[HeroIdx])
                    {
                        byHeroNum = (byte)(HeroIdx+1);
                    }
                }
            }
        }

        return byHeroNum;
    }

    private cl_GuildWar_State[] m_GuildWar_State = new cl_GuildWar_State[5];
    private cl_Guild_Defense_Info m_Guild_Defense_Info = new cl_Guild_Defense_Info();
}
