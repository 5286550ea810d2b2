/*
 * Pooled answer built on SUB_PACKET with one result field of its own, which OnAcquire sets back to
 * zero.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_BUY_GOLD_INFO_ACK : SUB_PACKET, global::Core.Memory.IPoolable
    {
        public int i32Result;

        public void OnAcquire()
        {
            i32Result = 0;
        }

        public void OnRelease()
        {
        }
    }
}
