/*
 * Poolable answer with result and sub-result codes, a hero ID, a current potential count and a
 * needed-item record. OnAcquire zeroes the four numbers but keeps the ItemData_Need instance
 * created with the packet.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_HERO_CONSTELLATION_POTENTIAL_ACK : global::Core.Memory.IPoolable
    {
        public int Result;
        public int SubResult;
        public long HeroID;
        public int CurPotentialCount;
        public cl_ITEM_DATA ItemData_Need = new cl_ITEM_DATA();

        public void OnAcquire()
        {
            Result = 0;
            SubResult = 0;
            HeroID = 0;
            CurPotentialCount = 0;
        }

        public void OnRelease()
        {
        }
    }
}
