using UnityEngine;

// Guild chatting: one line of the guild chat list (the guild camp form fills it from the chatting manager), the
// grid handing each row its data through SetGridData({ index, GuildChattingInfo }): the name and the line.
public partial class UIGuild_Chatting : MonoBehaviour
{
    public class GuildChattingInfo
    {
        public string _strChatting;
        public string _strUserName;
    }

    [SerializeField] UILabel _labelUserName;
    [SerializeField] UILabel _labelMessage;

    public void SetGridData(object[] obj)
    {
        GuildChattingInfo info = obj[1] as GuildChattingInfo;

        if (info == null)
            return;

        _labelUserName.text = info._strUserName == string.Empty ? string.Empty : MelreLix.StringBuilder.StringFormat("[{0}]", info._strUserName);
        _labelMessage.text = info._strChatting;
    }
}
