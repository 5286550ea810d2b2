/*
 * Pooled rank reward check notification with a rank type and a reward check code, both reset to 0;
 * it has the same fields as the guild variant.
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

namespace PROTOCOL.GAME
{
    public class GS_RANK_REWARDCHECK_GET_NFY : Core.Memory.IPoolable
    {
        public int RankType;
        public int RewardCheck;

        public GS_RANK_REWARDCHECK_GET_NFY()
        {
        }

        public void OnAcquire()
        {
            this.RankType = 0;
            this.RewardCheck = 0;
        }

        public void OnRelease()
        {
        }
    }
}
