/*
 * Holds a battle id, an actor id and a 3D position as a poolable object. OnAcquire resets the
 * actor id to -1 and the rest to 0.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_MOVETO_REQ : IPoolable
    {
        public long Battleunique;
        public long Unique = -1;
        public float x;
        public float y;
        public float z;

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = -1;
            x = 0;
            y = 0;
            z = 0;
        }

        public void OnRelease()
        {

        }
    }
}
