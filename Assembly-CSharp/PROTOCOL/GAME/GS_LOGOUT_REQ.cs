/*
 * Poolable request with one int, param, which OnAcquire resets to 0.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_LOGOUT_REQ : global::Core.Memory.IPoolable
    {
        public int param;

        public void OnAcquire()
        {
            param = 0;
        }

        public void OnRelease()
        {
        }
    }
}
