/*
 * Poolable answer with result and sub-result codes, a hero ID, a character kind, current
 * potential, fight power and a heart count; OnAcquire zeroes all seven fields so a reused instance
 * starts empty.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_HERO_CONSTELLATION_TIER_UP_INIT_ACK : global::Core.Memory.IPoolable
    {
        public int Result;
        public int SubResult;
        public long i64HeroID;
        public int i32CharKind;
        public int i32CurPotential;
        public int i32FightPower;
        public long i64CurHearts;

        public void OnAcquire()
        {
            Result = 0;
            SubResult = 0;
            i64HeroID = 0;
            i32CharKind = 0;
            i32CurPotential = 0;
            i32FightPower = 0;
            i64CurHearts = 0;
        }

        public void OnRelease()
        {
        }
    }
}
