/*
 * Holds an i16UnlockUnique and an i64HeroID. OnAcquire sets both to 0, and OnRelease does nothing.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.BATTLE
{
    public class BS_HERO_UNLOCK_SET_REQ : IPoolable
    {
        public short i16UnlockUnique;
        public long i64HeroID;

        public BS_HERO_UNLOCK_SET_REQ()
        {
        }

        public void OnAcquire()
        {
            i16UnlockUnique = 0;
            i64HeroID = 0;
        }

        public void OnRelease()
        {
        }
    }
}
