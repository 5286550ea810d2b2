/*
 * Guild-join reply. It carries the acting and target user IDs, result codes, the guild's base,
 * member and history records, an updated registration date and a join type. OnAcquire zeroes the
 * IDs, date and type, and restores the codes to -1 and 0. It resets the three records without
 * replacing them, so any reference held to one of them stays the same object.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GUILD_MEMBER_JOIN_ACK : IPoolable
    {
        public long i64UserID;
        public long i64TargetUserID;        // 가입을 할 사용자
        public int i32Result = -1;          // 결과값
        public int i32SubResult;            // 서브 결과값
        public cl_GuildBaseInfo _GuildBaseInfo = new cl_GuildBaseInfo();
        public cl_GuildMemberInfo _GuildMemberInfo = new cl_GuildMemberInfo();
        public cl_GuildHistoryInfo _GuildHistoryInfo = new cl_GuildHistoryInfo();
        public long i64RegDate_Update = 0;      // 가입일 갱신
        public short i16GuildJoinType;          // 신규 or 승인

        public void OnAcquire()
        {
            i64UserID		= 0;
            i64TargetUserID	= 0;
            i32Result		= -1;
            i32SubResult	= 0;
            // Each nested record resets itself through its own OnAcquire, in place.
            _GuildBaseInfo.OnAcquire();
            _GuildMemberInfo.OnAcquire();
            _GuildHistoryInfo.OnAcquire();
            i64RegDate_Update = 0;
            i16GuildJoinType = 0;
        }

        public void OnRelease()
        {
        }
    }
}
