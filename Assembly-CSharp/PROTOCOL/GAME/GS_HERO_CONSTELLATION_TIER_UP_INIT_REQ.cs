/*
 * Poolable request naming one hero by ID, which OnAcquire sets back to 0.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_HERO_CONSTELLATION_TIER_UP_INIT_REQ : global::Core.Memory.IPoolable
    {
        public long HeroID;

        public void OnAcquire()
        {
            HeroID = 0;
        }

        public void OnRelease()
        {
        }
    }
}
