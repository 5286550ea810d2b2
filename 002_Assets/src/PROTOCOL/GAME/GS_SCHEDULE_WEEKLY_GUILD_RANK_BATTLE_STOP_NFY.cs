/*
 * Pooled notification of the weekly guild rank battle schedule stop state, holding a start time
 * and a stop flag byte; both reset to 0 on acquire.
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
    public class GS_SCHEDULE_WEEKLY_GUILD_RANK_BATTLE_STOP_NFY : Core.Memory.IPoolable
    {
        public long GuildBattleStartTime;
        /// <summary>
        /// The stop flag is a byte rather than a bool, and 0 is its reset value.
        /// </summary>
        public byte byIsSTOP;

        public GS_SCHEDULE_WEEKLY_GUILD_RANK_BATTLE_STOP_NFY()
        {
        }

        public void OnAcquire()
        {
            this.GuildBattleStartTime = 0;
            this.byIsSTOP = 0;
        }

        public void OnRelease()
        {

        }
    }
}
