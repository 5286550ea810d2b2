/*
 * Pooled request for AI practice PvP matching that sends only a user ID, which is reset to 0 on
 * acquire.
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
using Teldetec.ibc;

//==============================================================
namespace PROTOCOL.GAME
{
    public class GS_AI_PVP_PRACTICE_BATTLE_MATCHING_REQ : Core.Memory.IPoolable
    {
        /// <summary>
        /// The field has no initializer, so a newly constructed instance also starts at 0, the same
        /// value OnAcquire sets.
        /// </summary>
        public long UserID;

        public GS_AI_PVP_PRACTICE_BATTLE_MATCHING_REQ()
        {
        }

        public void OnAcquire()
        {
            UserID = 0;
        }

        public void OnRelease()
        {
        }
    }
}
