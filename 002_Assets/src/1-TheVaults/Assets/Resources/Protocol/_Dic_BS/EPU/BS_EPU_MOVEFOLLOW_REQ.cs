/*
 * Holds a battle id, a follower id and a target id as a poolable object. OnAcquire resets the
 * battle id to 0 and both actor ids to -1.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_MOVEFOLLOW_REQ : IPoolable
    {
        public long Battleunique;
        public long Unique = -1;
        public long TargetUnique = -1;

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = -1;
            TargetUnique = -1;
        }

        public void OnRelease()
        {
        }
    }

}
