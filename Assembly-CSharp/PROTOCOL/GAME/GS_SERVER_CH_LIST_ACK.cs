/*
 * Poolable packet deriving from SUB_PACKET that declares no fields of its own.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_SERVER_CH_LIST_ACK : SUB_PACKET, global::Core.Memory.IPoolable
    {
        public void OnAcquire()
        {
        }

        public void OnRelease()
        {
        }
    }
}
