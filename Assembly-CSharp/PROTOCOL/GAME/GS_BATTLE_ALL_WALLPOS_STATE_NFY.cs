/*
 * Pooled notification that declares no fields beyond what SUB_PACKET gives; both pool hooks do
 * nothing.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_BATTLE_ALL_WALLPOS_STATE_NFY : SUB_PACKET, global::Core.Memory.IPoolable
    {
        public void OnAcquire()
        {
        }

        public void OnRelease()
        {
        }
    }
}
