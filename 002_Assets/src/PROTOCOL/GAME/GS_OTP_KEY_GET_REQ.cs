/*
 * Pooled OTP key request carrying just the auth platform type byte, reset to 0 on acquire; the
 * reply type carries the same byte plus a key buffer.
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
    public class GS_OTP_KEY_GET_REQ : Core.Memory.IPoolable
    {
        public byte AuthPlatformType;

        public GS_OTP_KEY_GET_REQ()
        {
        }

        public void OnAcquire()
        {
            AuthPlatformType = 0;
        }
        public void OnRelease()
        {
            
        }
    }
}
