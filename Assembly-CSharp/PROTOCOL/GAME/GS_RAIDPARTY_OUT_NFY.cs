/*
 * Poolable notice with a result, a party unique, a user ID and that user's name.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAIDPARTY_OUT_NFY : global::Core.Memory.IPoolable
    {
        public int result;
        public long i64Unique;
        public long OutUserID;
        /// <summary>
        /// The name buffer holds 21 chars; OnAcquire clears it to all '\0', so a shorter name
        /// leaves the tail zeroed.
        /// </summary>
        public char[] OutUserName = new char[21];

        public void OnAcquire()
        {
            result = 0;
            i64Unique = 0;
            OutUserID = 0;
            System.Array.Clear(OutUserName, 0, OutUserName.Length);
        }

        public void OnRelease()
        {
        }
    }
}
