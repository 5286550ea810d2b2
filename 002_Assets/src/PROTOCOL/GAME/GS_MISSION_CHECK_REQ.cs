/*
 * Pooled mission check request carrying a single short mission type, reset to 0 on acquire; the
 * reply carries only a result.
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
    public class GS_MISSION_CHECK_REQ : Core.Memory.IPoolable
    {        
        public short MissionType;

        public GS_MISSION_CHECK_REQ()
        {
        }

        public void OnAcquire()
        {
            MissionType = 0;
        }

        public void OnRelease()
        {

        }
    }
}
