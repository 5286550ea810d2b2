/*
 * Poolable answer with a result, a party unique and a one-byte state, all reset to 0 by OnAcquire.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAID_PARTY_USER_STATE_CHANGE_ACK : global::Core.Memory.IPoolable
    {
        public int result;
        public long PartyUnique;
        public byte state;

        public void OnAcquire()
        {
            result = 0;
            PartyUnique = 0;
            state = 0;
        }

        public void OnRelease()
        {
        }
    }
}
