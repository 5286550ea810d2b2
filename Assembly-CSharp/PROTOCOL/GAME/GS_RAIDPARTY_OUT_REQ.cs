/*
 * Poolable request with a party unique, a user ID and that user's name in a fixed 21-char buffer;
 * OnAcquire zeroes both IDs and clears every char.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAIDPARTY_OUT_REQ : global::Core.Memory.IPoolable
    {
        public long i64Unique;
        public long OutUserID;
        public char[] OutUserName = new char[21];

        public void OnAcquire()
        {
            i64Unique = 0;
            OutUserID = 0;
            System.Array.Clear(OutUserName, 0, OutUserName.Length);
        }

        public void OnRelease()
        {
        }
    }
}
