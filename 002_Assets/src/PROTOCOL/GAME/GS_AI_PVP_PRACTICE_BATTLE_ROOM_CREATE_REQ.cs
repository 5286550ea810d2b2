/*
 * Pooled request to create an AI practice PvP battle room, carrying the client's current tick; the
 * reply type has a field with the same name.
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

namespace PROTOCOL.GAME
{
    public class GS_AI_PVP_PRACTICE_BATTLE_ROOM_CREATE_REQ : Core.Memory.IPoolable
    {
        public long ClientNowTimeTick;

        public GS_AI_PVP_PRACTICE_BATTLE_ROOM_CREATE_REQ()
        {
        }

        public void OnAcquire()
        {
            ClientNowTimeTick = 0;
        }

        public void OnRelease()
        {
        }
    }
    
}
