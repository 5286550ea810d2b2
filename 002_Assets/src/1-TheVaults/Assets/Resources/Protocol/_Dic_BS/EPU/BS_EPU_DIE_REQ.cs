/*
 * Holds only an actor id as a poolable object; it starts at -1 and is reset to -1.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_DIE_REQ : IPoolable
    {
        public long Unique = -1;

        public void OnAcquire()
        {
            Unique = -1;
        }

        public void OnRelease()
        {

        }
    }
}
