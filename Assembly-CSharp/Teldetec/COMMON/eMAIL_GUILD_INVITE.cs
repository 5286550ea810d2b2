namespace Teldetec.COMMON
{
    /// <summary>The mail message (TableMail_Message) that a guild's invite mail shows: mail text 118, "join @GUILDNAME@".</summary>
    public enum eMAIL_GUILD_INVITE
    {
        MAIL_GUILD_INVITE_MESSAGE_INDEX = 118,
    }
}
