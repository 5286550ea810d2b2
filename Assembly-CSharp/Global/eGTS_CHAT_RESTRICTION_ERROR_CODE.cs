/// <summary>Why the chat server refused a chat line. 88: the account is barred from chatting for a while
/// (the chat box reports it itself when User.IsBlockCheck() holds).</summary>
public enum eGTS_CHAT_RESTRICTION_ERROR_CODE
{
	eGTS_CHAT_RESTRICTION_ERROR_CODE_NONE = 0,
	eGTS_CHAT_RESTRICTION_ERROR_CODE_ACCOUNT = 88,
}
