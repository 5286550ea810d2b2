/*
 * Pooled notification that rank battles have stopped, carrying two rank battle state entries plus
 * a separate guild rank battle state of the same type. The constructor creates the two array
 * entries, and OnAcquire resets all three objects in place.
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
    public class GS_RANK_BATTLE_STOP_NFY : Core.Memory.IPoolable
    {        
        /// <summary>
        /// The array has exactly two entries, and the loop bound 2 must match this size.
        /// </summary>
        public Teldetec.COMMON.clRankBattleState[] RankBattleState = new Teldetec.COMMON.clRankBattleState[2] ;
        public Teldetec.COMMON.clRankBattleState GuildRankBattleState = new Teldetec.COMMON.clRankBattleState();
        public GS_RANK_BATTLE_STOP_NFY()
        {
            for (int i = 0; i < 2; i++)
            {
                RankBattleState[i] = new Teldetec.COMMON.clRankBattleState();
            }
        }

        public void OnAcquire()
        {
            for (int i = 0; i < 2; i++)
            {
                RankBattleState[i].OnAcquire();
            }
            GuildRankBattleState.OnAcquire();
        }

        public void OnRelease()
        {

        }
    }
}
