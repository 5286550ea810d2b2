/*
 * Holds a single UserState, which OnAcquire sets to 0.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_USER_BATTLEROOM_WAIT_TIME_OUT_NFY : IPoolable
    {
        public int UserState;

        public BS_USER_BATTLEROOM_WAIT_TIME_OUT_NFY()
        {
        }

        public void OnAcquire()
        {
            UserState = 0;
        }

        public void OnRelease()
        {
        }
    }
}
