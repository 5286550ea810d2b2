/*
 * Pairs a character unique with a RegenHP amount. OnAcquire zeroes both, and OnRelease does
 * nothing.
 */
using System;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_BATTLE_ADDHP_REGEN_NFY : IPoolable
    {
        public Int64 i64CharUnique;
        public int RegenHP;

        public BS_BATTLE_ADDHP_REGEN_NFY()
        {

        }

        public void OnAcquire()
        {
            i64CharUnique = 0;
            RegenHP = 0;

        }

        public void OnRelease()
        {
        }
    }
}
