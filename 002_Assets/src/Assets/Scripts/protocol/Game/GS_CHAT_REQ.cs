/*
 * Carries a chat request: the chat type, a unique value, a 21-char target name and a 101-char
 * message; OnAcquire zeroes the numbers and writes '\0' into every slot of both buffers.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_CHAT_REQ : global::Core.Memory.IPoolable
	{
		public short ChatType;

		public long unique;

		public char[] TargetName = new char[21];

		public char[] CHAT = new char[101];

		public GS_CHAT_REQ()
		{
		}

		public void OnAcquire()
		{
			this.ChatType = 0;
			this.unique = 0L;
			for (int i = 0; i < 21; i++)
			{
				this.TargetName[i] = '\0';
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
