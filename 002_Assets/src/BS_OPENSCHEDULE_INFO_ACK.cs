/*
 * Adds only an i32Result to SUB_PACKET. It starts at -1, and OnAcquire sets it back to -1.
 */
using PROTOCOL;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_OPENSCHEDULE_INFO_ACK : SUB_PACKET, IPoolable
    {
        public int i32Result = -1;

        public BS_OPENSCHEDULE_INFO_ACK()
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
