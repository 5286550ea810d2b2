/*
 * Pooled reply to an auth platform change, holding a result code that resets to -1 and a platform
 * type byte that resets to 0.
 */
using System;
using Teldetec.COMMON;
using Core.Memory;
using UnityEngine;

namespace PROTOCOL.GAME
{
    public class GS_AUTHPLATFORM_CHANGE_ACK : Core.Memory.IPoolable
    {
        public int result;
        public byte byAuthPlatfromType;

        public GS_AUTHPLATFORM_CHANGE_ACK()
        {
        }

        public void OnAcquire()
        {
            result = -1;
            byAuthPlatfromType = 0;
        }

        public void OnRelease()
        {
        }
    }
}
