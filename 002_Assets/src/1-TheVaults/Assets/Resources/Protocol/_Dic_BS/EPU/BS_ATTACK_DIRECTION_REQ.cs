/*
 * Holds a battle id, an actor id, an x/z direction with no y component, and a touch flag as a
 * poolable object.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_ATTACK_DIRECTION_REQ : IPoolable
    {
        public long Battleunique;
        public long Unique = -1;
        public float x;
        public float z;
        public bool isTouch;

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = -1;
            x = 0;
            z = 0;
            isTouch = false;
		}

        public void OnRelease()
        {

        }
    }
}
