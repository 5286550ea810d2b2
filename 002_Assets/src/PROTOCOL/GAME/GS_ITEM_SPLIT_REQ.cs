/*
 * Pooled request to split an item stack at a given position type and position, along with the
 * count to split off; all three reset to 0 on acquire.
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
    public class GS_ITEM_SPLIT_REQ : Core.Memory.IPoolable
    {
        public short i16PosType;     //(소모, 재료 등등)
        public short i16ItemPos;     //인벤토리(클라측 빈곳 index), 장비=슬롯
        /// <summary>
        /// 0 is the reset value, so a request sent without setting this count asks to split
        /// nothing.
        /// </summary>
        public long i64ItemNum;      //분할하고자 하는 수량
                                     
        public GS_ITEM_SPLIT_REQ()
        {
                                 
        }

        public void OnAcquire()
        {
            i16PosType = 0;
            i16ItemPos = 0;
            i64ItemNum = 0;
        }
        public void OnRelease()
        {
            
        }
    }
}
