/*
 * Gathers a battle room's reload state: result, map, floor, difficulty, room and guild types, a
 * start time, and three per-user item records. The constructor fills the item array once.
 * OnAcquire resets every scalar and calls Init on each existing record, so the array and its
 * elements are reused rather than rebuilt. Result and i32GuildBattleType start at -1, both on
 * construction and after a reset.
 */
using System;
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.BATTLE
{
    public class BS_BATTLE_ROOM_RE_LOAD_NFY : IPoolable
    {
        public int Result = -1;
        public int BattleMapID;
        public int FloorUnique;
        public short DifficultyLevel;
        public Int64 i64Battleunique;
        public int i32RandomMapIndex;
        public byte byBattleRoomType;
        public int i32GuildBattleType = -1;
        /// <summary>
        /// The array always has exactly three slots. The loops in the constructor and in OnAcquire
        /// use the literal 3 as well, so all three places have to change together.
        /// </summary>
        public Teldetec.COMMON.clBATTLEROOM_USER_USE_ITEM[] BattleRoomUserUseItem = new clBATTLEROOM_USER_USE_ITEM[3];
        public Int64 StatBattleTime;

        public BS_BATTLE_ROOM_RE_LOAD_NFY()
        {
            // Every slot is filled here, so OnAcquire can call Init on each element without a null
            // check.
            for( int i = 0 ; i < 3 ; ++i)
            {
                BattleRoomUserUseItem[i] = new Teldetec.COMMON.clBATTLEROOM_USER_USE_ITEM();
            }
        }

        public void OnAcquire()
        {
            Result = -1;
            BattleMapID = 0;
            FloorUnique = 0;
            DifficultyLevel = 0;
            i64Battleunique = 0;
            i32RandomMapIndex = 0;
            byBattleRoomType = 0;
            i32GuildBattleType = -1;
            StatBattleTime = 0;

            // This resets the records the constructor created. It makes no new ones, so the
            // references held in the array stay the same across reuse.
            for (int i = 0; i < 3; ++i)
            {
                BattleRoomUserUseItem[i].Init();
            }
        }

        public void OnRelease()
        {
        }
    };
}
