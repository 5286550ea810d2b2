/*
 * Holds one hero's ID together with a character ability record and an item ability record.
 * OnAcquire zeroes the ID and reinitializes both records in place, so they are never reallocated.
 */
using Teldetec.COMMON;
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class BATTLESTATE_SUB_PACKET : IPoolable
    {
        public long i64HeroID;
        public clCHAR_ABILITY CharAbility = new clCHAR_ABILITY();
        public ITEM_ABILITY ItemAbility = new ITEM_ABILITY();

        public void OnAcquire()
        {
            this.i64HeroID = 0;
            CharAbility.Initialize();
            ItemAbility.Initialize();
        }

        public void OnRelease()
        {
        }
    }
};
