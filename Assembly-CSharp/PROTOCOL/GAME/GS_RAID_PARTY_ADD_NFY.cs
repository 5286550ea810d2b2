/*
 * Poolable notice with a party unique and one member record; OnAcquire zeroes the unique but keeps
 * the member object created with the packet.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAID_PARTY_ADD_NFY : global::Core.Memory.IPoolable
    {
        public long Unique;
        public cl_RAIDPARTY_MEMBER_DATA RaidUserData = new cl_RAIDPARTY_MEMBER_DATA();

        public void OnAcquire()
        {
            Unique = 0;
        }

        public void OnRelease()
        {
        }
    }
}
