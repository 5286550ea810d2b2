/*
 * Holds a chat reply with a chat type, a result and a 21-char user name; OnAcquire zeroes the
 * type, sets the result to -1 and fills the name with '\0'.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_CHAT_ACK : global::Core.Memory.IPoolable
	{
		public short ChatType;

		public int result = -1;

		public char[] UserName = new char[21];

		public GS_CHAT_ACK()
		{
		}

		public void OnAcquire()
		{
			this.ChatType = 0;
			this.result = -1;
			for (int i = 0; i < 21; i++)
			{
				this.UserName[i] = '\0';
			}
		}

		public void OnRelease()
		{
		}
	}
}
