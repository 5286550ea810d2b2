/*
 * Holds a battle id, an actor id and a forced flag as a poolable object. OnAcquire sets the actor
 * id to 0, although its initializer is -1.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_STAY_REQ : IPoolable
    {
        public long Battleunique;
        public long Unique = -1;
        public bool isForced;

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = 0;
            isForced = false;
        }

        public void OnRelease()
        {

        }
    }
}
