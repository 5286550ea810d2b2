/*
 * Pairs a 64-bit unique with an x, y, z float position. OnAcquire puts all four fields at 0.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_MOVINGATTACK_NFY : IPoolable
    {
        public long i64Unique;
        public float x;
        public float y;
        public float z;


        public BS_MOVINGATTACK_NFY()
        {
        }

        public void OnAcquire()
        {
            i64Unique = 0;
            x = 0.0f;
            y = 0.0f;
            z = 0.0f;
        }

        public void OnRelease()
        {
        }
    }
}
