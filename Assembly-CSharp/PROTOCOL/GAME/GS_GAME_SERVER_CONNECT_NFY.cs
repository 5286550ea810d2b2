/*
 * Pooled notification carrying two single-byte values, byKey1_recv and byKey2_recv, both set back
 * to zero by OnAcquire.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GAME_SERVER_CONNECT_NFY : global::Core.Memory.IPoolable
    {
        public byte byKey1_recv;
        public byte byKey2_recv;

        public void OnAcquire()
        {
            byKey1_recv = 0;
            byKey2_recv = 0;
        }

        public void OnRelease()
        {
        }
    }
}
