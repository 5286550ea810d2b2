/*
 * Poolable answer with a result code, a party unique and an OutUserID; OnAcquire zeroes all three.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAIDPARTY_OUT_ACK : global::Core.Memory.IPoolable
    {
        public int result;
        public long i64Unique;
        public long OutUserID;

        public void OnAcquire()
        {
            result = 0;
            i64Unique = 0;
            OutUserID = 0;
        }

        public void OnRelease()
        {
        }
    }
}
