/*
 * Reply to a guild membership application. It holds the target and previous guild IDs, result
 * codes, a fixed 20-char guild name and an applicant info record. OnAcquire restores the codes to
 * -1 and 0, zeroes the IDs, fills the name with '\0' and resets the record in place.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GUILD_MEMBER_APPLICANT_ACK : IPoolable
    {
        public long i64GuildID;
        public int i32Result = -1;          // 결과값
        public int i32SubResult;            // 서브 결과값
        public long i64PreGuildID;          // 기존에 가입신청 한 길드 ID
        public char[] strGuildName = new char[20];        // 길드 이름
        public cl_GuildApplicantInfo _GuildApplicantInfo = new cl_GuildApplicantInfo();

        public void OnAcquire()
        {
            i64GuildID = 0;
            i32Result = -1;
            i32SubResult = 0;
            i64PreGuildID = 0;

            // The bound 20 matches the strGuildName size, so resizing the array means changing
            // this loop too.
            for (int i = 0; i < 20; i++)
            {
                this.strGuildName[i] = '\0';
            }

            _GuildApplicantInfo.OnAcquire();
        }

        public void OnRelease()
        {
        }
    }
}
