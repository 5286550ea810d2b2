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

public class cl_GuildWar_State : Core.Memory.IPoolable
{
	
    public Int16    i16WarID;
    public Int16    i16State;
    public Int64    i64JoinStartTime;
    public Int64    i64JoinEndTime;
    public Int64    i64WarStartTime;
    public Int64    i64WarEndTime;
    public Int16    i16MapIndex;

    public cl_GuildWar_State()
    {
    }

	public void Init()
	{
        i16WarID            = 0;
        i16State            = 0;
        i64JoinStartTime    = 0;
        i64JoinEndTime      = 0;
        i64WarStartTime     = 0;
        i64WarEndTime       = 0;
        i16MapIndex         = 0;
	}
	
	/*override*/ 
	public void OnAcquire()
	{
		Init();
	}
	
	/*override*/ 
	public void OnRelease()
	{
	}
	
	/*override*/
	public void Add(cl_GuildWar_State _GuildWar_State)
	{
        i16WarID            = _GuildWar_State.i16WarID;
        i16State            = _GuildWar_State.i16State;
        i64JoinStartTime    = _GuildWar_State.i64JoinStartTime;
        i64JoinEndTime      = _GuildWar_State.i64JoinEndTime;
        i64WarStartTime     = _GuildWar_State.i64WarStartTime;
        i64WarEndTime       = _GuildWar_State.i64WarEndTime;
        i16MapIndex         = _GuildWar_State.i16MapIndex;
	}
}
