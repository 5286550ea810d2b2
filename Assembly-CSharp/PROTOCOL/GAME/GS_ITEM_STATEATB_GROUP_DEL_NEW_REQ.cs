/*
 * Poolable request with a position type and two arrays of 100 longs, item IDs and item uniques;
 * OnAcquire zeroes the type and clears both arrays in full, so unused entries are 0.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ : global::Core.Memory.IPoolable
    {
        public short i16ItemPosType;
        public long[] i64ItemID = new long[100];
        public long[] i64ItemUnique = new long[100];

        public void OnAcquire()
        {
            i16ItemPosType = 0;
            System.Array.Clear(i64ItemID, 0, i64ItemID.Length);
            System.Array.Clear(i64ItemUnique, 0, i64ItemUnique.Length);
        }

        public void OnRelease()
        {
        }
    }
}
