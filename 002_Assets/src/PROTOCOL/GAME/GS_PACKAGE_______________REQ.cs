/*
 * Pooled package reward claim request with a user ID and a package type; the type defaults to 3
 * both at construction and on acquire.
 */
using System;
using Teldetec.COMMON;
using Core.Memory;
using UnityEngine;

namespace PROTOCOL.GAME
{
    public class GS_PACKAGE_REWARD_GET_REQ : Core.Memory.IPoolable
    {
        public long i64UserID;
        public short i16PackageType = (short) 3;

        public GS_PACKAGE_REWARD_GET_REQ()
        {
        }

        public void OnAcquire()
        {
            this.i64UserID = 0;
            this.i16PackageType = (short) 3;
        }

        public void OnRelease()
        {
        }
    }
}
