/*
 * Holds a fixed array of 60 user IDs; OnAcquire zeroes every entry so a pooled object reused keeps
 * none from its previous use.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_AGIT_WORK_COMMUNITY_GET_ACK : global::Core.Memory.IPoolable
    {
        public long[] i64AgitWorkCommunity_UserID = new long[60];

        public void OnAcquire()
        {
            System.Array.Clear(i64AgitWorkCommunity_UserID, 0, i64AgitWorkCommunity_UserID.Length);
        }

        public void OnRelease()
        {
        }
    }
}
