/*
 * Pooled reply to an OTP key request, holding the auth platform type and a fixed 36-char key
 * buffer that OnAcquire passes by reference to COMMON_Type.InItChar.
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
    public class GS_OTP_KEY_GET_ACK : Core.Memory.IPoolable
    {
        /// <summary>
        /// This has the same name and type as the request's platform byte.
        /// </summary>
        public byte AuthPlatformType;
        public char[] OTPKEY = new char[36];

        public GS_OTP_KEY_GET_ACK()
        {
        }

        public void OnAcquire()
        {
            AuthPlatformType = 0;
            Teldetec.COMMON.COMMON_Type.InItChar(ref OTPKEY);
        }
        public void OnRelease()
        {
            
        }
    }
}
