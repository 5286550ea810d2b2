/*
 * Gathers a PvP battle room's reload state: map, room and guild types, start and pause times, a
 * scenario ID and three per-user item records. The constructor builds the three records once.
 * OnAcquire resets every scalar and calls Init on each record. GuildBattleType starts at -1, both
 * on construction and after a reset.
 */
using System;
using Teldetec.COMMON;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_PVP_BATTLE_ROOM_RE_LOAD_NFY : IPoolable
    {
        public  int BattleMapID;
        public Int64 i64Battleunique;
        public byte byBattleRoomType;
        public int GuildBattleType = -1;
        /// <summary>
        /// Fixed at three slots. The literal 3 in both loops below must match this size.
        /// </summary>
        public Teldetec.COMMON.clBATTLEROOM_USER_USE_ITEM[] BattleRoomUserUseItem = new clBATTLEROOM_USER_USE_ITEM[3];
        public Int64 i64PvPBattleStartTime;
        public Int64 i64PauseTime;
        public int i32ScenarioID;

        public BS_PVP_BATTLE_ROOM_RE_LOAD_NFY()
        {
            // Fills every slot so that OnAcquire can call Init on each one without a null check.
            for (int i = 0; i < 3; ++i)
            {
                BattleRoomUserUseItem[i] = new Teldetec.COMMON.clBATTLEROOM_USER_USE_ITEM();
            }
        }

        public void OnAcquire()
        {
            BattleMapID = 0;
            i64Battleunique = 0;
            byBattleRoomType = 0;
            i64PauseTime = 0;
            i32ScenarioID = 0;
            i64PvPBattleStartTime = 0;
            GuildBattleType = -1;

            // This resets the existing records in place. The array keeps the same element
            // references across reuse.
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
