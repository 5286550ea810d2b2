/*
 * Reply to cancelling a guild application, with a user ID and result codes. OnAcquire restores 0,
 * -1 and 0.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GUILD_MEMBER_APPLICANT_CANCEL_ACK : IPoolable
    {
        public long i64UserID;
        public int i32Result = -1;          // 결과값
        public int i32SubResult;            // 서브 결과값

        public void OnAcquire()
        {
            i64UserID = 0;
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease()
        {
        }
    }
}
