/*
 * Holds an actor id, an animation value, and an end type with a 3D end position as a poolable
 * object.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_ATTACK_STAY_NFY : IPoolable
    {
        public long Unique = -1;
        public sbyte animation;

        public byte endType;
        public float endPos_x;
        public float endPos_y;
        public float endPos_z;

        public void OnAcquire()
        {
            // Only Unique resets to -1; the animation and all end-state fields reset to 0.
            Unique = -1;
            this.animation = 0;

            this.endType = 0;
            this.endPos_x = 0;
            this.endPos_y = 0;
            this.endPos_z = 0;
        }

        public void OnRelease()
        {

        }
    }
}
