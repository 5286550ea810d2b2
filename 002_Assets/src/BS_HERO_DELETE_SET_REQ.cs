/*
 * Holds only i64HeroID, which OnAcquire sets to 0.
 */
using PROTOCOL;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_HERO_DELETE_SET_REQ : IPoolable
    {
        public long i64HeroID;

        public BS_HERO_DELETE_SET_REQ()
        {
        }

        public void OnAcquire()
        {
            i64HeroID = 0;
        }

        public void OnRelease()
        {
        }
    }
}
