/*
 * Poolable notice holding one wall index, which OnAcquire resets to 0.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_SUB_BATTLE_ALL_WALLPOS_STATE_NFY : global::Core.Memory.IPoolable
    {
        public int i32WallIndex;

        public void OnAcquire()
        {
            i32WallIndex = 0;
        }

        public void OnRelease()
        {
        }
    }
}
