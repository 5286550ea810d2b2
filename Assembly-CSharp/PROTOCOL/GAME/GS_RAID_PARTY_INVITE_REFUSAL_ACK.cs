/*
 * Poolable answer with a result, a party unique, an inviting user's ID and that user's name in a
 * fixed 21-char buffer; OnAcquire zeroes the numbers and clears the whole name.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAID_PARTY_INVITE_REFUSAL_ACK : global::Core.Memory.IPoolable
    {
        public int result;
        public long PartyUnique;
        public long PartyInviteUserID;
        public char[] PartyInviteName = new char[21];

        public void OnAcquire()
        {
            result = 0;
            PartyUnique = 0;
            PartyInviteUserID = 0;
            System.Array.Clear(PartyInviteName, 0, PartyInviteName.Length);
        }

        public void OnRelease()
        {
        }
    }
}
