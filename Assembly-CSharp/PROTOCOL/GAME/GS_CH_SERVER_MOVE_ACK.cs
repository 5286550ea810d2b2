/*
 * Pooled answer with a result, CHID, an address in a fixed 32-char array and a port; OnAcquire
 * zeroes the numbers and clears every char of IP.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_CH_SERVER_MOVE_ACK : global::Core.Memory.IPoolable
    {
        public int result;
        public int CHID;
        public char[] IP = new char[32];
        public int Port;

        public void OnAcquire()
        {
            result = 0;
            CHID = 0;
            System.Array.Clear(IP, 0, IP.Length);
            Port = 0;
        }

        public void OnRelease()
        {
        }
    }
}
