/*
 * Carries a chat notice: the sender id, chat type, a 21-char name and a 101-char message;
 * OnAcquire zeroes the numbers and fills both buffers with '\0', so no earlier text remains.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_CHAT_NFY : global::Core.Memory.IPoolable
	{
		public long UserID;

		public short ChatType;

		public char[] UserName = new char[21];

		public char[] CHAT = new char[101];

		public GS_CHAT_NFY()
		{
		}

		public void OnAcquire()
		{
			this.UserID = 0L;
			this.ChatType = 0;
			for (int i = 0; i < 21; i++)
			{
				this.UserName[i] = '\0';
			}
			for (int j = 0; j < 101; j++)
			{
				this.CHAT[j] = '\0';
			}
		}

		public void OnRelease()
		{
		}
	}
}
