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

public class cl_GuildWar_Battle_Result
{	
	public Int64    i64GuildID              = 0;
	public Int64    i64UserID               = 0;
    public byte     byPosIndex              = 0;
	//----------------------------------------------
	// 해당 전투가 끝났는지 여부 0 => 끝, 1~7 => 해당 전투가 끝난 후 다음 순번
	//----------------------------------------------
	public byte     byBattleResult          = 0;
	public char[]	strName                 = new char[21];
    public Int64    i64BattleStartTimeTicks = 0;

    public cl_GuildWar_Battle_Result()
    {
    }

	public void	Init()
	{
		i64GuildID				= 0;
		i64UserID				= 0;
		COMMON_Type.InItChar(ref strName);
        byPosIndex              = 0;
		byBattleResult			= 0;
        i64BattleStartTimeTicks = 0;
	}

	/*override*/
	public void Add( cl_GuildWar_Battle_Result _GuildWar_Battle_Result )
	{
		i64GuildID				= _GuildWar_Battle_Result.i64GuildID;
		i64UserID				= _GuildWar_Battle_Result.i64UserID;
        TKString.CharChar(_GuildWar_Battle_Result.strName, ref strName);
        byPosIndex              = _GuildWar_Battle_Result.byPosIndex;
		byBattleResult			= _GuildWar_Battle_Result.byBattleResult;
        i64BattleStartTimeTicks = _GuildWar_Battle_Result.i64BattleStartTimeTicks;
	}

}
