/*
 * Poolable request with a party unique, a state and a byStartNow byte; state is a short here but a
 * byte in the matching answer and notice. OnAcquire zeroes all three.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAID_PARTY_USER_STATE_CHANGE_REQ : global::Core.Memory.IPoolable
    {
        public long PartyUnique;
        public short state;
        public byte byStartNow;

        public void OnAcquire()
        {
            PartyUnique = 0;
            state = 0;
            byStartNow = 0;
        }

        public void OnRelease()
        {
        }
    }
}
