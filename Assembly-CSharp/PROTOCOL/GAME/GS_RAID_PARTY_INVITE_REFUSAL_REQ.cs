/*
 * Poolable request with a party unique and a response result code, both reset to 0 by OnAcquire.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_RAID_PARTY_INVITE_REFUSAL_REQ : global::Core.Memory.IPoolable
    {
        public long PartyUnique;
        public int PartyResResult;

        public void OnAcquire()
        {
            PartyUnique = 0;
            PartyResResult = 0;
        }

        public void OnRelease()
        {
        }
    }
}
