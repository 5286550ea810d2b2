/*
 * Carries a notice about equipment a user obtained: the user id, a place type, an item id and a
 * 21-char name; OnAcquire zeroes the numbers and the name buffer.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_GET_EQUIPMENT_CHAT_NFY : global::Core.Memory.IPoolable
	{
		public long UserID;

		public short PlaceType;

		public int itemUnique;

		public char[] UserName = new char[21];

		public GS_GET_EQUIPMENT_CHAT_NFY()
		{
		}

		public void OnAcquire()
		{
			this.UserID = 0L;
			this.PlaceType = 0;
			this.itemUnique = 0;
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
