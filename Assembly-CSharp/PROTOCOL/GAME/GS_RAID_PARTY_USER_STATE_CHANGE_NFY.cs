/*
 * Poolable notice pairing a party unique and a user ID with a one-byte state; OnAcquire zeroes all
 * three.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAID_PARTY_USER_STATE_CHANGE_NFY : global::Core.Memory.IPoolable
    {
        public long PartyUnique;
        public long UserID;
        public byte state;

        public void OnAcquire()
        {
            PartyUnique = 0;
            UserID = 0;
            state = 0;
        }

        public void OnRelease()
        {
        }
    }
}
