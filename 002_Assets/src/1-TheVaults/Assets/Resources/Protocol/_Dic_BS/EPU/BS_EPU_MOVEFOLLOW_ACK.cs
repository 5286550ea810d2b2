/*
 * Holds a follower id and a target id as a poolable object; both reset to -1.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_MOVEFOLLOW_ACK : IPoolable
    {
        public long Unique = -1;
        public long TargetUnique = -1;

        public void OnAcquire()
        {
            Unique = -1;
            TargetUnique = -1;
        }

        public void OnRelease()
        {

        }
    }
}
