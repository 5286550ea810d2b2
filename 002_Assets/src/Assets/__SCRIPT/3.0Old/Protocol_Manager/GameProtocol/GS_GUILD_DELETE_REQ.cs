/*
 * Guild-delete request carrying only the guild ID. OnAcquire zeroes it.
 */
using Core.Memory;

namespace PROTOCOL.GAME
{
    public class GS_GUILD_DELETE_REQ : IPoolable
    {
        public long i64GuildId;

        public void OnAcquire()
        {
            i64GuildId = 0;
        }

        public void OnRelease()
        {
        }
    }
}
