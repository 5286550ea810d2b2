/*
 * Pooled notification carrying one zone index, which OnAcquire sets back to zero before reuse.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_BATTLE_WALLPOS_STATE_NFY : global::Core.Memory.IPoolable
    {
        public int i32ZoneIndex;

        public void OnAcquire()
        {
            i32ZoneIndex = 0;
        }

        public void OnRelease()
        {
        }
    }
}
