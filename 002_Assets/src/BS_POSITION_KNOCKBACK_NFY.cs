/*
 * Pairs a character unique with an x, y, z float position. OnAcquire zeroes all four fields.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_POSITION_KNOCKBACK_NFY : IPoolable
    {
        public long CharUnique;
        public float x;
        public float y;
        public float z;

        public BS_POSITION_KNOCKBACK_NFY()
        {

        }

        public void OnAcquire()
        {
            CharUnique = 0;
            x = 0.0f;
            y = 0.0f;
            z = 0.0f;
        }

        public void OnRelease()
        {
        }
    }
}
