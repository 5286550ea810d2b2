/*
 * Poolable request naming a hero by ID and a tier index; OnAcquire zeroes both before reuse.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_HERO_CONSTELLATION_TIER_UP_REQ : global::Core.Memory.IPoolable
    {
        public long HeroID;
        public short TierIndex;

        public void OnAcquire()
        {
            HeroID = 0;
            TierIndex = 0;
        }

        public void OnRelease()
        {
        }
    }
}
