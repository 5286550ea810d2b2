/*
 * Poolable request naming a hero by ID with a potential count and a star dust count; OnAcquire
 * zeroes all three before reuse.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_HERO_CONSTELLATION_POTENTIAL_REQ : global::Core.Memory.IPoolable
    {
        public long HeroID;
        public int UsePotentialCount;
        public long UseStarDustCount;

        public void OnAcquire()
        {
            HeroID = 0;
            UsePotentialCount = 0;
            UseStarDustCount = 0;
        }

        public void OnRelease()
        {
        }
    }
}
