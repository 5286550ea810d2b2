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

public class cl_GuildWar_Defense	
{
    public long         i64GuildID                                                  = 0;
    public byte         byPosIndex                                                  = 0;
	public Int64        i64UserID		                                            = 0;

	public Int64        i64AttackUserID                                             = 0;

	public char[]		strName	                                                    = new char[21];

    public Int64[]      i64HeroID                                                   = new Int64[2+4+1];
    public int[]        i32CharKind                                                 = new int[2+4+1];
    public int[]        i32FightPower                                               = new int[2+4+1];

    public cl_GuildWar_Battle_Result[]  _GuildWar_Battle_Result                      = new cl_GuildWar_Battle_Result[2];       

	public cl_GuildWar_Defense()
	{
		for (int i = 0; i < (2+4+1); ++i)
		{
            i64HeroID[i]                                                            = 0;
            i32CharKind[i]                                                          = 0;
            i32FightPower[i]                                                        = 0;
		}
		
		for (int i = 0; i < 2; ++i)
		{
			_GuildWar_Battle_Result[i]                                              = new cl_GuildWar_Battle_Result();
		}
    }
	
	public void Init()
	{
        byPosIndex                                                                  = 0;
		i64UserID			                                                        = 0;
		COMMON_Type.InItChar(ref strName);
		for (int i = 0; i < (2+4+1); ++i)
		{
			i64HeroID[i]                                                            = 0;
			i32CharKind[i]                                                          = 0;
			i32FightPower[i]                                                        = 0;
		}
			
		for (int i = 0; i < 2; ++i)
		{
            _GuildWar_Battle_Result[i].Init();
		}
        
        i64AttackUserID                                                             = 0;
	}

	/*override*/
	public void Add( cl_GuildWar_Defense _GuildWar_Defense )
	{
        i64GuildID                                                                  = _GuildWar_Defense.i64GuildID;
        byPosIndex                                                                  = _GuildWar_Defense.byPosIndex;
		i64UserID			                                                        = _GuildWar_Defense.i64UserID;
        TKString.CharChar(_GuildWar_Defense.strName, ref strName);
		for (int i = 0; i < (2+4+1); ++i)
		{
			i64HeroID[i]                                                            = _GuildWar_Defense.i64HeroID[i];
			i32CharKind[i]                                                          = _GuildWar_Defense.i32CharKind[i];
			i32FightPower[i]                                                        = _GuildWar_Defense.i32FightPower[i];
		}
			
		for (int i = 0; i < 2; ++i)
		{
            _GuildWar_Battle_Result[i].Add(_GuildWar_Defense._GuildWar_Battle_Result[i]);
		}
        
        i64AttackUserID                                                             = _GuildWar_Defense.i64AttackUserID;
	}

    public Int64 GetFightPower()
	{
		Int64 i64FightPower = 0;
		for (int i = 0; i < (2+4+1); ++i)
		{
			i64FightPower = i64FightPower + (Int64) i32FightPower[i];
		}
	
		return i64FightPower;
	}
}
