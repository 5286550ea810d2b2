/*
 * Pooled coupon use request that holds the coupon number in a fixed 32-char buffer, passed by
 * reference to COMMON_Type.InItChar on each acquire; a code longer than 32 characters cannot be
 * stored.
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
    public class GS_COUPON_USE_REQ : Core.Memory.IPoolable
    {
        public char[] Coupon_Number = new char[32];

        public GS_COUPON_USE_REQ()
        {
        }

        public void OnAcquire()
        {
            Teldetec.COMMON.COMMON_Type.InItChar(ref Coupon_Number);
        }
        public void OnRelease()
        {
            
        }
    }
}
