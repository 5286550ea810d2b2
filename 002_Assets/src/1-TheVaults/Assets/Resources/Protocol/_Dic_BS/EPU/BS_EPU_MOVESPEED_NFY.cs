/*
 * Holds actor and target ids, a dash on/off byte, a move speed and a 3D position as a poolable
 * object.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_MOVESPEED_NFY : IPoolable
    {
        public long Unique = -1;
        public long TargetUnique = -1;
        public byte DashOnOff;
        public float MoveSpeed;
        public float x;
        public float y;
        public float z;

        public void OnAcquire()
        {
            // Only the two ids reset to -1; the dash byte, speed and coordinates reset to 0.
            Unique = -1;
            TargetUnique = -1;
            DashOnOff = 0;
            MoveSpeed = 0;
            x = 0;
            y = 0;
            z = 0;
        }

        public void OnRelease()
        {

        }
    }
}
