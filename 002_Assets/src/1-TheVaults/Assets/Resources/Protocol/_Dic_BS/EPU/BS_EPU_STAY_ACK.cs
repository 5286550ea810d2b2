/*
 * Holds an actor id and a forced flag as a poolable object; they reset to -1 and false.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_STAY_ACK : IPoolable
    {
        public long Unique = -1;
        public bool IsForced;

        public void OnAcquire()
        {
            Unique = -1;
            IsForced = false;
        }

        public void OnRelease()
        {

        }
    }
}
