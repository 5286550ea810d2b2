/*
 * Holds an actor id, a number, a 3D position and an animation value as a poolable object.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_EPU_ANI_WARP_NFY : IPoolable
    {
        public long Unique = -1;
        public int num = -1;
        public float x = -1;
        public float y = -1;
        public float z = -1;
        public sbyte animation;

        /// <summary>
        /// Every field resets to -1 here, including the coordinates; only animation, an sbyte,
        /// resets to 0.
        /// </summary>
        public void OnAcquire()
        {
            Unique = -1;
            num = -1;
            x = -1;
            y = -1;
            z = -1;
            animation = 0;
        }

        public void OnRelease()
        {

        }
    }
}
