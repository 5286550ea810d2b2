/*
 * Pooled answer carrying a result, an index, two user IDs and a count; OnAcquire zeroes all five
 * fields so a reused object starts empty.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_AGIT_WORK_COMMUNITY_SUPPORT_ACK : global::Core.Memory.IPoolable
    {
        public int i32Result;
        public int i32Index;
        public long i64UserID;
        public long i64AgitWorkCommunity_UserID;
        public int i32WorkID_Count;

        public void OnAcquire()
        {
            i32Result = 0;
            i32Index = 0;
            i64UserID = 0;
            i64AgitWorkCommunity_UserID = 0;
            i32WorkID_Count = 0;
        }

        public void OnRelease()
        {
        }
    }
}
