/*
 * Poolable answer holding one tick count, which OnAcquire resets to 0.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_NET_CHECK_ACK : global::Core.Memory.IPoolable
    {
        public long Ticks;

        public void OnAcquire()
        {
            Ticks = 0;
        }

        public void OnRelease()
        {
        }
    }
}
