/*
 * Pooled request with one count, which OnAcquire sets back to zero before each reuse.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_AGIT_WORK_COMMUNITY_GET_REQ : global::Core.Memory.IPoolable
    {
        public int i32Count;

        public void OnAcquire()
        {
            i32Count = 0;
        }

        public void OnRelease()
        {
        }
    }
}
