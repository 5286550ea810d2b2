/*
 * Poolable request locating one item by hero ID, item ID, item unique, position type and slot;
 * OnAcquire zeroes all five, so a reused request names no item.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_ITEM_INSCRIPTION_REQ : global::Core.Memory.IPoolable
    {
        public long i64HeroID;
        public long i64ItemID;
        public int i32ItemUnique;
        public short i16PosType;
        public short i16ItemPos;

        public void OnAcquire()
        {
            i64HeroID = 0;
            i64ItemID = 0;
            i32ItemUnique = 0;
            i16PosType = 0;
            i16ItemPos = 0;
        }

        public void OnRelease()
        {
        }
    }
}
