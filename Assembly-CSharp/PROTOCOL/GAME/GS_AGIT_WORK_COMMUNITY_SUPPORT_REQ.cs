/*
 * Pooled request carrying one index, which OnAcquire sets back to zero before reuse.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_AGIT_WORK_COMMUNITY_SUPPORT_REQ : global::Core.Memory.IPoolable
    {
        public int i32Index;

        public void OnAcquire()
        {
            i32Index = 0;
        }

        public void OnRelease()
        {
        }
    }
}
