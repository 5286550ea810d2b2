/*
 * Poolable request naming a party, a user to invite by ID and a name in a fixed 21-char buffer;
 * OnAcquire zeroes both IDs and clears the buffer.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAID_PARTY_INVITE_REQ : global::Core.Memory.IPoolable
    {
        public long PartyUnique;
        public long InviteUserID;
        public char[] name = new char[21];

        public void OnAcquire()
        {
            PartyUnique = 0;
            InviteUserID = 0;
            System.Array.Clear(name, 0, name.Length);
        }

        public void OnRelease()
        {
        }
    }
}
