// Guild chatting: one line of the guild chat list (the guild camp form fills it from the chatting manager).
public partial class UIGuild_Chatting
{
    public class GuildChattingInfo
    {
        public string _strChatting;
        public string _strUserName;
    }
}
