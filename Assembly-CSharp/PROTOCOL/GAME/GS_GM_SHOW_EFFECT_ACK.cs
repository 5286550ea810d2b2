/*
 * Poolable packet with one int, i32Show, which OnAcquire resets to 0.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GM_SHOW_EFFECT_ACK : global::Core.Memory.IPoolable
    {
        public int i32Show;

        public void OnAcquire()
        {
            i32Show = 0;
        }

        public void OnRelease()
        {
        }
    }
}
