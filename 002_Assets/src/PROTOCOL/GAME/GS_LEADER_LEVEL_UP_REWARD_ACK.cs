/*
 * Pooled reply to claiming leader level-up rewards, holding ten reward item slots, the levels
 * before and after, action power and a result code. The constructor creates the ten item slots,
 * and OnAcquire resets them in place.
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
    public class GS_LEADER_LEVEL_UP_REWARD_ACK : Core.Memory.IPoolable
    {
        /// <summary>
		/// 보상아이템 정보(자물쇠 리스트 참고)
		/// </summary>
        public cl_ITEM_DATA[] _ItemDataReward = new cl_ITEM_DATA[10];
        public short i16Level_Before = 1; //레벨업전 현재레벨
        /// <summary>
        /// Per the note, the reward range comes from After minus Before; both reset to 1, so a
        /// reset instance gives 1 - 1 = 0 levels of rewards.
        /// </summary>
        public short i16Level_After = 1; //레벨업후 레벨(이후레벨에서 이전레벨을 빼서 레벨업 보상 정보를 가져옴.)
        public ACTIONPOWER _ActionPower = new ACTIONPOWER();
        public int i32Result = -1;       
       
        public GS_LEADER_LEVEL_UP_REWARD_ACK()
        {
            for (int i = 0; i < 10; i++)
            {
                _ItemDataReward[i] = new cl_ITEM_DATA();
            }
        }

        public void OnAcquire()
        {            
            for (int i = 0; i < 10; i++)
            {
                _ItemDataReward[i].OnAcquire();
            }

            i16Level_Before = (short)1;
            i16Level_After = (short)1;
            _ActionPower.OnAcquire();

            i32Result = -1;
        }

        public void OnRelease()
        {
            
        }
    }
}
