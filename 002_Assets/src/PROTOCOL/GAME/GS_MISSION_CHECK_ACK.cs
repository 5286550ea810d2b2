/*
 * Pooled reply to a mission check, holding only a result code that is -1 after each acquire;
 * because the field has no initializer, a freshly constructed instance holds 0 until it is
 * acquired.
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
    public class GS_MISSION_CHECK_ACK : Core.Memory.IPoolable
    {
        public int result;

        public GS_MISSION_CHECK_ACK()
        {
        }

        public void OnAcquire()
        {
            result = -1;
        }

        public void OnRelease()
        {
            
        }
    }
}
