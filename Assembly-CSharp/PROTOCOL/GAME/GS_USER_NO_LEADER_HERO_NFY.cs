/*
 * Poolable packet with no payload; both pool hooks are empty.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_USER_NO_LEADER_HERO_NFY : global::Core.Memory.IPoolable
    {
        public void OnAcquire()
        {
        }

        public void OnRelease()
        {
        }
    }
}
