/*
 * Pooled reply to a dungeon element data request, with a result code and an element data array.
 * The array has one slot, and both the constructor and OnAcquire loop up to the literal 1, so
 * growing the array means changing both loop bounds together.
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
    public class GS_DUNGEON_ELEMENT_DATA_ACK : Core.Memory.IPoolable
    {
        
        public int result;

        public Teldetec.COMMON.clDUNGEON_ELEMENT_DATA[] clElementData = new Teldetec.COMMON.clDUNGEON_ELEMENT_DATA[1];
        public GS_DUNGEON_ELEMENT_DATA_ACK()
        {
            for (int i = 0; i < 1; i++)
            {
                clElementData[i] = new Teldetec.COMMON.clDUNGEON_ELEMENT_DATA();
            }
        }

        public void OnAcquire()
        {
            result = -1;
            for (int i = 0; i < 1; i++)
            {
                clElementData[i].OnAcquire();
            }
        }
        public void OnRelease()
        {
            
        }
    }
}
