/*
 * Guild application request with a guild ID and a byForce flag byte. OnAcquire zeroes both.
 */
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_GUILD_MEMBER_APPLICANT_REQ : IPoolable
    {
        public long i64GuildID;
        public byte byForce;

        public void OnAcquire()
        {
            i64GuildID = 0;
            byForce = 0;
        }

        public void OnRelease()
        {
        }
    }
}
