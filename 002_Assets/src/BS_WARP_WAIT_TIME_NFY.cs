/*
 * Holds a single WARP_WAIT_TIME_Sec value, which OnAcquire sets to 0.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_WARP_WAIT_TIME_NFY : IPoolable
    {
        public int WARP_WAIT_TIME_Sec;

        public BS_WARP_WAIT_TIME_NFY()
        {

        }

        public void OnAcquire()
        {
            WARP_WAIT_TIME_Sec = 0;
        }

        public void OnRelease()
        {
        }
    }
}
