/*
 * Guild-join request carrying only the target user ID. OnAcquire zeroes it.
 */
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_GUILD_MEMBER_JOIN_REQ : IPoolable
    {
        public long i64TargetUserID;

        public void OnAcquire()
        {
            i64TargetUserID = 0;
        }

        public void OnRelease()
        {
        }
    }
}
