/*
 * Adds only a 64-bit BattleRoomUnique to SUB_PACKET. OnAcquire sets it to 0.
 */
using System;
using Teldetec.COMMON;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_RE_BATTLE_ROOM_ACTOR_CHECK_ACK : SUB_PACKET, IPoolable
    {
        public Int64 BattleRoomUnique;

        public BS_RE_BATTLE_ROOM_ACTOR_CHECK_ACK()
        {
        }

        public void OnAcquire()
        {
            BattleRoomUnique = 0;
        }

        public void OnRelease()
        {
        }
    }
}
