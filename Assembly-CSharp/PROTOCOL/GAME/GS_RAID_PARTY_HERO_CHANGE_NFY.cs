/*
 * Poolable notice with a party unique and one member record; OnAcquire zeroes only the unique,
 * keeping the MemberData instance created with the packet.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAID_PARTY_HERO_CHANGE_NFY : global::Core.Memory.IPoolable
    {
        public long PartyUnique;
        public cl_RAIDPARTY_MEMBER_DATA MemberData = new cl_RAIDPARTY_MEMBER_DATA();

        public void OnAcquire()
        {
            PartyUnique = 0;
        }

        public void OnRelease()
        {
        }
    }
}
