/*
 * Request to cancel a guild application, carrying only the guild ID. OnAcquire zeroes it.
 */
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_GUILD_MEMBER_APPLICANT_CANCEL_REQ : IPoolable
    {
        public long i64GuildID;

        public void OnAcquire()
        {
            this.i64GuildID = 0;
        }

        public void OnRelease()
        {
        }
    }
}
