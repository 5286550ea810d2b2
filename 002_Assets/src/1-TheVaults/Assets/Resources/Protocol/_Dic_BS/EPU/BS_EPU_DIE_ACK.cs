/*
 * Holds an actor id, a dropped item type and count, and a forced-death flag as a poolable object.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_DIE_ACK : IPoolable
    {
        public long Unique = -1;
        public short DropItemType;
        public long DropItemNum;
        public bool ForceDie;

        public void OnAcquire()
        {
            // Unique resets to -1; the drop fields and the flag reset to 0 and false.
            Unique = -1;
            DropItemNum = 0;
            DropItemType = 0;
            ForceDie = false;
        }

        public void OnRelease()
        {

        }
    }

}
