/*
 * Poolable notice pairing a 64-bit unique with an x, y, z position; OnAcquire zeroes all four
 * fields.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_MOVINGATTACK_NFY : global::Core.Memory.IPoolable
    {
        public long i64Unique;
        public float x;
        public float y;
        public float z;

        public void OnAcquire()
        {
            i64Unique = 0;
            x = 0f;
            y = 0f;
            z = 0f;
        }

        public void OnRelease()
        {
        }
    }
}
