/*
 * Pooled reply to a combination skill level-up, holding the skill index, hero ID, an item data
 * block, action power, fight power, one user sub-data pair, and main and sub result codes.
 * OnAcquire resets the nested objects through their own OnAcquire, sets the result to -1 and sets
 * the sub result to 0.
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
    public class GS_COMBINATION_SKILL_LEVEL_UP_ACK : Core.Memory.IPoolable
    {
        public short i16CombinationSkillIndex;    //required combinationskill.no.
        public long i64HeroID;
        public cl_ITEM_DATA _clItem = new cl_ITEM_DATA();

        public ACTIONPOWER _ActionPower = new ACTIONPOWER();

        public int i32FightPower = 0;

        public short i16UserSubDataType;
        public long i64UserSubDataValue;
        /// <summary>
        /// -1 marks an unset result; the sub result starts at 0 instead.
        /// </summary>
        public int i32Result = -1;
        public int i32SubResult = 0;

        public GS_COMBINATION_SKILL_LEVEL_UP_ACK()
        {   
        }

        public void OnAcquire()
        {
            i16CombinationSkillIndex = 0;
            i64HeroID = 0;
            _clItem.OnAcquire();

            _ActionPower.OnAcquire();

            i32FightPower = 0;

            i16UserSubDataType = 0;
            i64UserSubDataValue = 0;
            i32Result = -1;
            i32SubResult = 0;
        }
        public void OnRelease()
        {
            
        }
    }
}
