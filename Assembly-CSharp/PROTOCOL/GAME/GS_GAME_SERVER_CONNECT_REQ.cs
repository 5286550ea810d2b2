/*
 * Pooled request holding a fixed 37-char AUTHKEY array; OnAcquire clears every char of it before
 * reuse.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GAME_SERVER_CONNECT_REQ : global::Core.Memory.IPoolable
    {
        public char[] AUTHKEY = new char[37];

        public void OnAcquire()
        {
            System.Array.Clear(AUTHKEY, 0, AUTHKEY.Length);
        }

        public void OnRelease()
        {
        }
    }
}
