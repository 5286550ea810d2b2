/*
 * Carries a BattleUnique and BattleType on top of SUB_PACKET. OnAcquire zeroes both fields, and
 * OnRelease does nothing.
 */
using System;
using PROTOCOL;
using Teldetec.COMMON;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_ALL_REMAIN_SKILL_NFY : SUB_PACKET, IPoolable
    {
        public Int64 BattleUnique;
        public int BattleType;

        public BS_ALL_REMAIN_SKILL_NFY()
        {
        }
        public void OnAcquire()
        {
            BattleUnique = 0;
            BattleType = 0;
        }

        public void OnRelease()
        {
        }
    }
}
