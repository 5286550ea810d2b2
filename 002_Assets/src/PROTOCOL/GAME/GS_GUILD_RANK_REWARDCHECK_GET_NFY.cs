/*
 * Pooled notification of the guild ranking reward state, holding a rank type and a reward check
 * code; both reset to 0 on acquire.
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
    /// <summary>
    /// 연맹 랭킹 보상 수령 상황
    /// </summary>
    public class GS_GUILD_RANK_REWARDCHECK_GET_NFY : Core.Memory.IPoolable
    {
        public int RankType; //NRTable_Ranking_Reward.rank_type
        /// <summary>
        /// 0 is the reset value and, by the field's note, also means no reward, so a reset instance
        /// reads as "no reward".
        /// </summary>
        public int RewardCheck; //최종보상타입(0=없음/1=재참여포상/2=주간포상/3=연간포상)        

        public GS_GUILD_RANK_REWARDCHECK_GET_NFY()
        {
        }

        public void OnAcquire()
        {
            RankType = 0;
            RewardCheck = 0;
        }

        public void OnRelease()
        {

        }
    }
}
