// Values of Define for the guild: a guild holds at most 30 members (cl_GuildInfo.m_GuildMemberInfo).
public static partial class Define
{
    public const int MAX_GUILD_MEMBER_COUNT = 30;
}
