/*
 * Pooled reply to a user detail init request, holding a user ID, a force-init value and a result
 * code that resets to -1 on acquire. The result note gives 0 for normal and 1 for disconnect, so
 * -1 marks a reply that has not been filled yet.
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
    public class GS_USER_DETAIL_INIT_ACK : Core.Memory.IPoolable
    {
        public long i64UserID;
        public long byForceInit;
        public int i32Result = -1; //0: normal, 1: disconnect
        public GS_USER_DETAIL_INIT_ACK()
        {
        }

        public void OnAcquire()
        {
            i64UserID = 0;
            byForceInit = 0;
            i32Result = -1;
        }

        public void OnRelease()
        {

        }
    }
}
