/*
 * Adds only an i32Result to SUB_PACKET. It starts at -1, and OnAcquire sets it back to -1.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.BATTLE
{
    public class BS_HERO_UNLOCK_CONDITION_GET_ACK : SUB_PACKET, IPoolable
    {
        public int i32Result = -1;

        public BS_HERO_UNLOCK_CONDITION_GET_ACK()
        {
        }

        public void OnAcquire()
        {
            i32Result = -1;
        }

        public void OnRelease()
        {
        }
    }
}
