/*
 * Pooled request with WID, CHID, Lobbyunique and a fixed 37-char AUTHKEY array; OnAcquire zeroes
 * the numbers and clears every char of the key before reuse.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_CH_SERVER_MOVE_REQ : global::Core.Memory.IPoolable
    {
        public int WID;
        public int CHID;
        public long Lobbyunique;
        public char[] AUTHKEY = new char[37];

        public void OnAcquire()
        {
            WID = 0;
            CHID = 0;
            Lobbyunique = 0;
            System.Array.Clear(AUTHKEY, 0, AUTHKEY.Length);
        }

        public void OnRelease()
        {
        }
    }
}
