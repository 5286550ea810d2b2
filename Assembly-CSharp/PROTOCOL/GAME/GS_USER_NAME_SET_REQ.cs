/*
 * Poolable request with a leader kind and a name in a fixed 21-char buffer; OnAcquire zeroes the
 * kind and clears every char.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_USER_NAME_SET_REQ : global::Core.Memory.IPoolable
    {
        public int LeaderKind;
        public char[] Name = new char[21];

        public void OnAcquire()
        {
            LeaderKind = 0;
            System.Array.Clear(Name, 0, Name.Length);
        }

        public void OnRelease()
        {
        }
    }
}
