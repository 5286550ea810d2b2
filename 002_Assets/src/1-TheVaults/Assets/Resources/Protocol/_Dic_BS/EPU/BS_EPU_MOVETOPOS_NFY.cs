/*
 * Holds an actor id and a 3D position as a poolable object; OnAcquire resets the id to -1 and the
 * coordinates to 0.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_MOVETOPOS_NFY : IPoolable
    {        
        public long Unique = -1;   
        public float x;
        public float y;
        public float z;

        public void OnAcquire()
        {          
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
