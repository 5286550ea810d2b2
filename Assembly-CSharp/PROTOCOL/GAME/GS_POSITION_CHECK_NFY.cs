/*
 * Poolable notice for one unique with three x/z pairs (plain, Target and Change) and no y
 * component. OnAcquire zeroes all seven fields.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_POSITION_CHECK_NFY : global::Core.Memory.IPoolable
    {
        public long Unique;
        public float x;
        public float z;
        public float TargetX;
        public float TargetZ;
        public float ChangeX;
        public float ChangeZ;

        public void OnAcquire()
        {
            Unique = 0;
            x = 0f;
            z = 0f;
            TargetX = 0f;
            TargetZ = 0f;
            ChangeX = 0f;
            ChangeZ = 0f;
        }

        public void OnRelease()
        {
        }
    }
}
