/*
 * Poolable packet with no payload; both pool hooks are empty.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GM_SHOW_PACKET_ACK : global::Core.Memory.IPoolable
    {
        public void OnAcquire()
        {
        }

        public void OnRelease()
        {
        }
    }
}
