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


public class cl_Guild_Defense_Info
{
	private long										m_i64GuildID						= 0;

	public cl_GuildWar_Defense[] 						m_GuildWarDefense					= new cl_GuildWar_Defense[40];

    public cl_Guild_Defense_Info()
    {
        for(int i = 0; i < 40; ++i)
        {
            m_GuildWarDefense[i] = new cl_GuildWar_Defense();
        }
    }

    public void SetGuildID(long i64GuildID)
    {
        m_i64GuildID = i64GuildID;
    }

    public long GetGuildID()
    {
        return m_i64GuildID;
    }

    public void Init()
    {
        for(int i = 0; i < 40; ++i)
        {
            m_GuildWarDefense[i].Init();
        }
        
        m_i64GuildID = 0;
    }

    public void Add_Defense_Info(cl_GuildWar_Defense _GuildWar_Defense)
    {
        if(0 > _GuildWar_Defense.byPosIndex || _GuildWar_Defense.byPosIndex > 40)
            return;

        if(_GuildWar_Defense.byPosIndex-1 >= 0)
            m_GuildWarDefense[_GuildWar_Defense.byPosIndex-1].Add(_GuildWar_Defense);
    }

    public void Set_Defense_Info(Int64 i64GuildID, Int64 i64UserID, byte byPosIndex)
    {
        if(0 >= byPosIndex || byPosIndex > 40)
            return;

        m_GuildWarDefense[byPosIndex-1].i64GuildID = i64GuildID;
        m_GuildWarDefense[byPosIndex-1].i64UserID  = i64UserID;
        m_GuildWarDefense[byPosIndex-1].byPosIndex = byPosIndex;
    }

    public cl_GuildWar_Defense Get_Defense_Info(byte byPosIndex)
    {
        if(0 >= byPosIndex || byPosIndex > 40)
            return null;

        return m_GuildWarDefense[byPosIndex-1];
    }
}
