/*
 * Pairs a character unique with an fHP value held as a double. OnAcquire zeroes both, and
 * OnRelease does nothing.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.BATTLE
{
    public class BS_BATTLE_SYNCHRO_HP_NFY : IPoolable
    {
        public long i64CharUnique;
        public double fHP;

        public BS_BATTLE_SYNCHRO_HP_NFY()
        {

        }

        public void OnAcquire()
        {
            i64CharUnique = 0;
            fHP = 0;
        }

        public void OnRelease()
        {
        }
    }
}
