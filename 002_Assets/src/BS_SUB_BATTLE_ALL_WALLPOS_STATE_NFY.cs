/*
 * Holds a single i32WallIndex, which OnAcquire sets to 0.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_SUB_BATTLE_ALL_WALLPOS_STATE_NFY : IPoolable
    {
        public int i32WallIndex;

        public BS_SUB_BATTLE_ALL_WALLPOS_STATE_NFY()
        {
        }

        public void OnAcquire()
        {
            i32WallIndex = 0;
        }

        public void OnRelease()
        {
        }
    }
}
