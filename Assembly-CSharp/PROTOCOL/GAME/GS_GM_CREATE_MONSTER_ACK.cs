/*
 * Pooled answer with a character kind and a 16-bit level, both set to zero by OnAcquire.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GM_CREATE_MONSTER_ACK : global::Core.Memory.IPoolable
    {
        public int i32CharKind;
        public short i16Level;

        public void OnAcquire()
        {
            i32CharKind = 0;
            i16Level = 0;
        }

        public void OnRelease()
        {
        }
    }
}
