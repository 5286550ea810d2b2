/*
 * Pooled reply to splitting an item stack, holding the result and sub result, the consumed item
 * and gold entries, and the new item entry. OnAcquire resets the three entries in place, then sets
 * the result to -1 and the sub result to 0.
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
    public class GS_ITEM_SPLIT_ACK : Core.Memory.IPoolable
    {
        public int i32SubResult;

        public cl_ITEM_DATA _NeedItemData = new cl_ITEM_DATA();
        public cl_ITEM_DATA _NeedGoldItemData = new cl_ITEM_DATA();
        public cl_ITEM_DATA _NewItemData = new cl_ITEM_DATA();

        public int i32Result = -1;
                                                           
        public GS_ITEM_SPLIT_ACK()
        {               
        }

        public void OnAcquire()
        {
            _NeedItemData.OnAcquire();
            _NeedGoldItemData.OnAcquire();
            _NewItemData.OnAcquire();
            i32Result = -1;
            i32SubResult = 0;
        }
        public void OnRelease()
        {
            
        }
    }
}
