/*
 * Pooled reply to decomposing an equipped item. It holds the hero ID, fight power change, result
 * and sub result, the consumed item and gold entries, two new item entries and an awakening item
 * entry. The constructor creates the two new-item slots, and OnAcquire resets every item entry in
 * place and sets the result to -1.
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
    public class GS_ITEM_EQUIP_DECOMPOSITION_ACK : Core.Memory.IPoolable
    {        
        public long i64HeroID;
        public int i32FightPower; //3수치 변경으로 인한 파워변동
        
        public int i32SubResult;
        public cl_ITEM_DATA _NeedItemData = new cl_ITEM_DATA();
        public cl_ITEM_DATA _NeedGoldItemData = new cl_ITEM_DATA();
        public cl_ITEM_DATA[] _NewItemData = new cl_ITEM_DATA[2];
        public cl_ITEM_DATA _AwakeItemData = new cl_ITEM_DATA();

        public int i32Result = -1;
                                                           
        public GS_ITEM_EQUIP_DECOMPOSITION_ACK()
        {               
            // The new-item array holds exactly two entries; both loops use the literal 2, which
            // must match the array size.
            for(int i=0;i < 2 ;i++)
            {
                _NewItemData[i] = new cl_ITEM_DATA();
            }
        }

        public void OnAcquire()
        {
            i64HeroID = 0;
            _NeedItemData.OnAcquire();
            _NeedGoldItemData.OnAcquire();
            
            for(int i=0;i < 2 ;i++)
            {
                _NewItemData[i].OnAcquire();
            }
            
            i32FightPower = 0;
            _AwakeItemData.OnAcquire();
            i32Result = -1;
            i32SubResult = 0;
        }
        public void OnRelease()
        {
            
        }
    }
}
