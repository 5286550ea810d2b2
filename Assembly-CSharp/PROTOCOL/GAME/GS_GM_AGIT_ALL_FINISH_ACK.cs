/*
 * Pooled answer with a result and i64CompleteTime, both set back to zero by OnAcquire before
 * reuse.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GM_AGIT_ALL_FINISH_ACK : global::Core.Memory.IPoolable
    {
        public int i32Result;
        public long i64CompleteTime;

        public void OnAcquire()
        {
            i32Result = 0;
            i64CompleteTime = 0;
        }

        public void OnRelease()
        {
        }
    }
}
