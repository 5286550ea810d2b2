/*
 * Pooled request to level up a combination skill, carrying only the skill index; the matching
 * reply type has the same index field.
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
    public class GS_COMBINATION_SKILL_LEVEL_UP_REQ : Core.Memory.IPoolable
    {
        public short i16CombinationSkillIndex;  //required combinationskill.no.

        public GS_COMBINATION_SKILL_LEVEL_UP_REQ()
        {
        }

        public void OnAcquire()
        {
            // The field has no initializer, so both construction and acquire leave it at 0.
            i16CombinationSkillIndex = 0;
        }
        public void OnRelease()
        {

        }
    }
}
