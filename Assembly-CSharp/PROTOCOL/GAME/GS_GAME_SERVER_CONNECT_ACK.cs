/*
 * Pooled answer with one Result value, which OnAcquire sets back to zero.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GAME_SERVER_CONNECT_ACK : global::Core.Memory.IPoolable
    {
        public int Result;

        public void OnAcquire()
        {
            Result = 0;
        }

        public void OnRelease()
        {
        }
    }
}
