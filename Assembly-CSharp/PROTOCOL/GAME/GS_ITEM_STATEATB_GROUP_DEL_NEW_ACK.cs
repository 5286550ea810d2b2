/*
 * Poolable answer with result codes, a position type, an item type and four fixed arrays for
 * position type, slot, item ID and state value. OnAcquire zeroes the scalars and clears every
 * array element.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_ITEM_STATEATB_GROUP_DEL_NEW_ACK : global::Core.Memory.IPoolable
    {
        public int i32Result;
        public int i32SubResult;
        public short i16ItemPosType;
        public short i16ItemType;
        /// <summary>
        /// All four arrays are 100 long; OnAcquire clears each over its full Length, so resizing
        /// one needs no change there.
        /// </summary>
        public short[] i16PosType = new short[100];
        public short[] i16ItemPos = new short[100];
        public long[] i64ItemID = new long[100];
        public long[] i64StateAtb = new long[100];

        public void OnAcquire()
        {
            i32Result = 0;
            i32SubResult = 0;
            i16ItemPosType = 0;
            i16ItemType = 0;
            System.Array.Clear(i16PosType, 0, i16PosType.Length);
            System.Array.Clear(i16ItemPos, 0, i16ItemPos.Length);
            System.Array.Clear(i64ItemID, 0, i64ItemID.Length);
            System.Array.Clear(i64StateAtb, 0, i64StateAtb.Length);
        }

        public void OnRelease()
        {
        }
    }
}
