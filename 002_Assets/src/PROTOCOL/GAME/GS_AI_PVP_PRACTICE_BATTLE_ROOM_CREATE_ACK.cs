/*
 * Pooled reply to creating an AI practice PvP battle room, holding a result, hero kind, room
 * unique ID, battle type, ally side, player count and three tick values. OnAcquire zeroes
 * everything except the result, which goes back to -1.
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

//==============================================================
namespace PROTOCOL.GAME
{
    public class GS_AI_PVP_PRACTICE_BATTLE_ROOM_CREATE_ACK : Core.Memory.IPoolable
    {
        public long PvPTimeTick;
        public int HeroKind;

        public long i64Unique;
        public int BattleType;
        /// <summary>
        /// This field is spelled i32result in lower case, unlike the i32Result used by other
        /// replies here, so callers must use this exact spelling.
        /// </summary>
        public int i32result = -1;
        public int UserBattleAlly; //user battle alignment.
        public byte byPlayerNum;

        public long ClientNowTimeTick;
        public long ServerTimeTick;

        public GS_AI_PVP_PRACTICE_BATTLE_ROOM_CREATE_ACK()
        {
        }

        public void OnAcquire()
        {
            i32result = -1;

            PvPTimeTick = 0;
            HeroKind = 0;
            i64Unique = 0;
            BattleType = 0;
            UserBattleAlly = 0; //default. no ally.
            byPlayerNum = 0;
            ClientNowTimeTick = 0;
            ServerTimeTick = 0;
        }

        public void OnRelease()
        {
        }
    }
}
