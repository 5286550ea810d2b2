/*
 * Poolable packet deriving from SUB_PACKET with no fields of its own.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_USER_HEROS_INFO_NFY : SUB_PACKET, global::Core.Memory.IPoolable
    {
        public void OnAcquire()
        {
        }

        public void OnRelease()
        {
        }
    }
}
