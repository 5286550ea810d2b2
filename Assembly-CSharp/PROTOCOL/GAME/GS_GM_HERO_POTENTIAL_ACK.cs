/*
 * Pooled answer with a result, a hero ID and a potential value; OnAcquire zeroes all three so a
 * reused object starts empty.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GM_HERO_POTENTIAL_ACK : global::Core.Memory.IPoolable
    {
        public int i32Result;
        public long i64HeroID;
        public int i32Potential;

        public void OnAcquire()
        {
            i32Result = 0;
            i64HeroID = 0;
            i32Potential = 0;
        }

        public void OnRelease()
        {
        }
    }
}
