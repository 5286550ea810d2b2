/*
 * Pooled reply to a package reward claim, holding an added value, result code, package type info
 * and the reward item. OnAcquire sets the result to -1 and the value to 0, and resets both nested
 * objects in place.
 */
using System;
using Teldetec.COMMON;
using Core.Memory;
using UnityEngine;

namespace PROTOCOL.GAME
{
    public class GS_PACKAGE_REWARD_GET_ACK : Core.Memory.IPoolable
    {
        public long i64AddValue;
        public int i32Result = -1;
        public Teldetec.COMMON.PACKAGE_TYPE_INFO PackageTypeInfo = new Teldetec.COMMON.PACKAGE_TYPE_INFO();
        public cl_ITEM_DATA RewardItem = new cl_ITEM_DATA();

        public GS_PACKAGE_REWARD_GET_ACK()
        {
        }

        public void OnAcquire()
        {
            this.i32Result = -1;
            this.i64AddValue = 0;
            this.PackageTypeInfo.OnAcquire();
            this.RewardItem.OnAcquire();
        }

        public void OnRelease()
        {
        }
    }
}
