/*
 * Pooled notification sent when a raid battle finishes. It carries the result, account level and
 * level-up flag, battle result, phase index, per-character finish data for seven slots, twenty
 * paired condition unique/value entries, one user sub-data pair and two guild make-item entries.
 * The constructor allocates the seven character entries and the two item entries, and OnAcquire
 * resets the scalars and arrays.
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
    public class GS_BATTLE_FINISH_RAID_NFY : SUB_PACKET, Core.Memory.IPoolable
    {
        public int iResult = -1;

        public int UserLevel; //전투후 계정 레벨
        public bool IsUserLevelUp; //전투후 계정 레벨이 올라갔는지 여부

        public int BattleResult;

        public int PhaseIndex;
        public Teldetec.COMMON.clGS_CHAR_BATTLE_FINISH_DATA [] CharBattleFinishData = new Teldetec.COMMON.clGS_CHAR_BATTLE_FINISH_DATA [7];
        /// <summary>
        /// i16ConditionUnique and i64ConditionValue are parallel arrays: index i of one pairs with
        /// index i of the other, and both are cleared in the same loop.
        /// </summary>
        public short[] i16ConditionUnique = new short[20];
        public long[] i64ConditionValue = new long[20];

        public short i16UserSubDataType;
        public long i64UserSubDataValue;

        public cl_GuildMakeItemData[] _GuildMakeItemData = new cl_GuildMakeItemData[2];		//Legend/Guild 생성아이템

        public GS_BATTLE_FINISH_RAID_NFY()
        {
            for (int i = 0; i < 7; ++i)
            {
                CharBattleFinishData[i] = new Teldetec.COMMON.clGS_CHAR_BATTLE_FINISH_DATA();
            }
            for (byte i = 0; i < 2; ++i)
            {
                _GuildMakeItemData[i] = new cl_GuildMakeItemData();
            }
        }

        public void OnAcquire()
        {
            iResult = -1;

            UserLevel = 0;
            IsUserLevelUp = false;

            BattleResult = 0;

            PhaseIndex = 0;

            // The character entries are replaced with new objects on each acquire rather than
            // reset in place, so a reference taken during an earlier use keeps its old data.
            for (int i = 0; i < 7; ++i)
            {
                CharBattleFinishData[i] = new Teldetec.COMMON.clGS_CHAR_BATTLE_FINISH_DATA();
            }

            for (int i = 0; i < 20; i++)
            {
                i16ConditionUnique[i] = 0;
                i64ConditionValue[i] = 0;
            }

            i16UserSubDataType = 0;
            i64UserSubDataValue = 0;

            for (byte i = 0; i < 2; ++i)
            {
                _GuildMakeItemData[i].OnAcquire();
            }
        }
        
        public void OnRelease()
        {
           
        }
    }
}
