using PROTOCOL.GAME;

/// <summary>Send packets that the client fills again and again, kept made once instead of taken from the pool:
/// each read gives the packet cleared.</summary>
public static class NkSendPacketMemoryUtility
{
	static GS_MAIL_SEND_REQ _mailSend = new GS_MAIL_SEND_REQ();

	public static GS_MAIL_SEND_REQ MailSend
	{
		get
		{
			_mailSend.OnAcquire();
			return _mailSend;
		}
	}
}
