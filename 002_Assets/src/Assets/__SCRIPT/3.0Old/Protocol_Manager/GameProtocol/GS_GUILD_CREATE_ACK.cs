/*
 * Guild-creation reply. It holds result and sub-result codes, the guild's base info, the creator's
 * member info, and the money left after the charge. OnAcquire restores -1 and 0 for the codes,
 * resets both nested records in place and zeroes the money.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GUILD_CREATE_ACK : IPoolable
    {
        public int i32Result = -1;
        /// <summary>
        /// -0 is simply 0 for an int, so the sub-result starts at zero.
        /// </summary>
        public int i32SubResult = -0;
        public cl_GuildBaseInfo _GuildBaseInfo = new cl_GuildBaseInfo();
        public cl_GuildMemberInfo _GuildMemberInfo = new cl_GuildMemberInfo();
        public long i64AfterMoney = 0;      // 적용 후 금액

        public void OnAcquire()
        {
            i32Result = -1;
            i32SubResult = -0;

            _GuildBaseInfo.OnAcquire();
            _GuildMemberInfo.OnAcquire();

            i64AfterMoney = 0;
        }

        public void OnRelease()
        {
        }
    }
}
