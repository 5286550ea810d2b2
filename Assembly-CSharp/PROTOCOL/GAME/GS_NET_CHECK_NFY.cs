/*
 * Poolable notice holding the server's tick count, which OnAcquire resets to 0.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_NET_CHECK_NFY : global::Core.Memory.IPoolable
    {
        public long serverTicks;

        public void OnAcquire()
        {
            serverTicks = 0;
        }

        public void OnRelease()
        {
        }
    }
}
