// The menu that opens on a name in the chat: add as friend, send mail, whisper, see the user's details.
public enum eChattingSubMenu
{
    eAddFriend = 0,
    eSendPost,
    eSendWhisper,
    eUserDetail,
}
