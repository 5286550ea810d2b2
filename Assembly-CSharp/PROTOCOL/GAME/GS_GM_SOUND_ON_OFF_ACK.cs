/*
 * Poolable packet with one byte, byOn, which OnAcquire resets to 0.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GM_SOUND_ON_OFF_ACK : global::Core.Memory.IPoolable
    {
        public byte byOn;

        public void OnAcquire()
        {
            byOn = 0;
        }

        public void OnRelease()
        {
        }
    }
}
