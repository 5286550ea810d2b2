/*
 * Pooled reply to using a coupon, with the result, the granted item unique and count, and the
 * coupon's limits on creation date, end date and level range.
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
    public class GS_COUPON_USE_ACK : Core.Memory.IPoolable
    {
        public int i32Result; //result values.
        public int i32ItemUnique; //아이템유니크
        public long i64ItemNum; //아이템수량
        public long i64CouponLimit_CreateCharacter_Date; //쿠폰 제한 유저 생성일 기준.
        public long i64CouponLimit_EndDate; //쿠폰사용 종료일
        public int i32CouponLImit_LevelStart; //사용제한 레벨 시작
        public int i32CouponLImit_LevelEnd; //사용제한 레벨 종료

        public GS_COUPON_USE_ACK()
        {
        }

        public void OnAcquire()
        {
            // The result resets to 0 here, unlike the -1 that many result fields in these messages
            // reset to, so 0 cannot serve as an unset marker for this type.
            i32Result = 0;
            i32ItemUnique = 0;
            i64ItemNum = 0;
            i64CouponLimit_CreateCharacter_Date = 0;
            i64CouponLimit_EndDate = 0;
            i32CouponLImit_LevelStart =0;
            i32CouponLImit_LevelEnd=0;
        }
        public void OnRelease()
        {
            
        }
    }
}
