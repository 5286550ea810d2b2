/*
 * Pooled reply to an AI practice PvP matching request, carrying a result code, match kind and
 * level, the opponent's account name and user ID, two costume visibility flags and the AI
 * opponent's hero data. OnAcquire resets every one of these fields, and it resets the nested hero
 * data through that object's own OnAcquire rather than replacing it.
 */
using UnityEngine;
using System;
using Core.Memory;
using Teldetec.Framework.Stage;
using Teldetec.MasterData;
using Teldetec.COMMON;
using PROTOCOL;
using STAGE.STAGEMANAGER;
using OPTION.OPTIONMANAGER;
using Teldetec.ibc;

//==============================================================
namespace PROTOCOL.GAME
{
    public class GS_AI_PVP_PRACTICE_BATTLE_MATCHING_ACK : Core.Memory.IPoolable
    {
        public int i32Result = -1;
        public int Kind; //PVP종류
        public short Level; //매칭된 영웅
        public bool IsShowCostumCap; 		
        public bool IsShowCostumDress; 	
        public long UserID;

        public char[] MatchUserName = new char[21]; //상대계정이름								
        public Teldetec.COMMON.AI_HERO_DATA AI_ENEMY_HERO_DATA = new Teldetec.COMMON.AI_HERO_DATA(); //상대 영웅 정보

        public GS_AI_PVP_PRACTICE_BATTLE_MATCHING_ACK()
        {
        }

        public void OnAcquire()
        {
            i32Result = -1;

            Kind = 0;
            Level = 0;

			// Both costume flags reset to true, not false, so an instance that is never filled
			// defaults to showing cap and dress.
			IsShowCostumCap = true;
			IsShowCostumDress = true;

            UserID = 0;

            Teldetec.COMMON.COMMON_Type.InItChar(ref MatchUserName);

            AI_ENEMY_HERO_DATA.OnAcquire();
        }

        public void OnRelease()
        {
        }
    }
}
