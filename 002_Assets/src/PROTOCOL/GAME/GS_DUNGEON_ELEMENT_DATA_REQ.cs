/*
 * Pooled request for dungeon element data carrying one int parameter, which the field's note ties
 * to a mission table number; the parameter resets to 0 on acquire.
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
    public class GS_DUNGEON_ELEMENT_DATA_REQ : Core.Memory.IPoolable
    {        
        public int param; //(Nrtable_Mission.no)
                                                     
        public GS_DUNGEON_ELEMENT_DATA_REQ()
        {
                                 
        }

        public void OnAcquire()
        {            
            param = 0;
        }
        public void OnRelease()
        {
            
        }
    }
}
