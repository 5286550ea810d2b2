/*
 * Poolable answer holding one result code, which OnAcquire resets to 0.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_PARTY_AI_SLOT_CHANGE_ACK : global::Core.Memory.IPoolable
    {
        public int result;

        public void OnAcquire()
        {
            result = 0;
        }

        public void OnRelease()
        {
        }
    }
}
