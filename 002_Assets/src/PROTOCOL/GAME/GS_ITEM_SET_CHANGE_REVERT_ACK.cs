/*
 * Pooled reply to reverting a set change, holding a revert flag, item unique, position, hero ID,
 * fight power change, result codes and the item after the operation. Unlike the set change reply,
 * it carries no origin item or consumed entries. OnAcquire resets the item in place, sets the
 * result to -1 and sets everything else to 0.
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
    public class GS_ITEM_SET_CHANGE_REVERT_ACK : Core.Memory.IPoolable
    {        
        /// <summary>
        /// This byte shares its name with the request's byRevert and resets to 0.
        /// </summary>
        public byte byRevert;
        public int i32ItemUnique;
        public short i16PosType;
        public short i16ItemPos;        
        public long i64HeroID;
        public int i32FightPower; //3수치 변경으로 인한 파워변동
                                
        public int i32SubResult;

        public Teldetec.COMMON.ITEM _Item_Change = new Teldetec.COMMON.ITEM(); //변경후

        public int i32Result = -1;
                                                           
        public GS_ITEM_SET_CHANGE_REVERT_ACK()
        {               
        }

        public void OnAcquire()
        {
            byRevert = 0;
            i32ItemUnique = 0;
            i16PosType = 0;
            i16ItemPos = 0;
            i64HeroID = 0;
            i32FightPower = 0;
            _Item_Change.OnAcquire();
            i32Result = -1;
            i32SubResult = 0;
        }
        public void OnRelease()
        {
            
        }
    }
}
