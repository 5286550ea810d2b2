/*
 * Pooled guild PvP match query request carrying only the battle type, whose note gives 0 and 1 as
 * the two values; OnAcquire resets it to 0.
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
    public class GS_GUILD_PVP_MATCH_GET_REQ : Core.Memory.IPoolable
    {
        public int i32GuildBattleType;  //(0=수성 1=공성)    

        public GS_GUILD_PVP_MATCH_GET_REQ()
        {
        }

        public void OnAcquire()
        {
            i32GuildBattleType = 0;
        }

        public void OnRelease()
        {
        }
    }
}
