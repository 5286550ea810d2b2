/*
 * Holds an actor id, a 3D position and a reserve flag as a poolable object. OnAcquire resets the
 * id to -1 and the rest to zero or false.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_EPU_MOVETOPOS_ACK : IPoolable
    {
        public long Unique = -1;
        public float x;
        public float y;
        public float z;
        public bool bReserve;

        public void OnAcquire()
        {
            Unique = -1;
            x = 0;
            y = 0;
            z = 0;
            bReserve = false;
        }

        public void OnRelease()
        {

        }
    }
}
