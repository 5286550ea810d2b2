/*
 * Pooled request to change the auth platform, with a target platform type plus fixed 256-char ID
 * and 40-char PW buffers; OnAcquire passes both buffers by reference to COMMON_Type.InItChar.
 */
using Teldetec.COMMON;
using Core.Memory;
using System;
using UnityEngine;

namespace PROTOCOL.GAME
{
    public class GS_AUTHPLATFORM_CHANGE_REQ : Core.Memory.IPoolable
    {
        public byte byAuthPlatformType_Target;

        public char[] ID = new char[256];

        public char[] PW = new char[40];

        public GS_AUTHPLATFORM_CHANGE_REQ()
        {
        }

        public void OnAcquire()
        {
            byAuthPlatformType_Target = 0;
            COMMON_Type.InItChar(ref this.ID);
            COMMON_Type.InItChar(ref this.PW);
        }

        public void OnRelease()
        {
        }
    }
}
