/*
 * Adds i64Battleunique and i64BattleWaitTime, both 64-bit, to SUB_PACKET. OnAcquire zeroes both,
 * and OnRelease does nothing.
 */
using System;
using PROTOCOL;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_BATTLE_USER_STATE_NFY : SUB_PACKET, IPoolable
    {
        public Int64 i64Battleunique;
        public Int64 i64BattleWaitTime;

        public BS_BATTLE_USER_STATE_NFY()
        {
        }

        public void OnAcquire()
        {
            i64Battleunique = 0;
            i64BattleWaitTime = 0;
        }

        public void OnRelease()
        {
        }
    }
}
