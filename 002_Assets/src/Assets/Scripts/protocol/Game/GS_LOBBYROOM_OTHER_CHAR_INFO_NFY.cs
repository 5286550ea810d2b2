/*
 * Holds another user's lobby character: ids, a kind, an x, y, z position, levels, grade, an
 * equipment data object, two show flags and a 20-char name.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_LOBBYROOM_OTHER_CHAR_INFO_NFY : global::Core.Memory.IPoolable
	{
		public long uid;

		public long LobbyUnique;

		public long LobbyCharUnique;

		public int Kind;

		public float x;

		public float y;

		public float z;

		public short UserLevel;

		public global::Teldetec.COMMON.clCHAR_EQUIPITEM_DATA Char_EquipItemData = new global::Teldetec.COMMON.clCHAR_EQUIPITEM_DATA();

		public short Level;

		public int Grade;

		/// <summary>
		/// IsShowCap and IsShowDress start as true, and OnAcquire sets them back to true, not
		/// false.
		/// </summary>
		public bool IsShowCap = true;

		public bool IsShowDress = true;

		public char[] NAME = new char[20];

		public GS_LOBBYROOM_OTHER_CHAR_INFO_NFY()
		{
		}

		public void OnAcquire()
		{
			this.uid = 0L;
			this.LobbyUnique = 0L;
			this.LobbyCharUnique = 0L;
			this.Kind = 0;
			float num;
			this.z = (num = 0f);
			float num2;
			this.y = (num2 = num);
			this.x = num2;
			this.UserLevel = 0;
			this.Level = 0;
			this.Grade = 0;
			this.IsShowCap = true;
			this.IsShowDress = true;
			for (int i = 0; i < 20; i++)
			{
				this.NAME[i] = '\0';
			}
			// The equipment data object is kept across reuse and reset through its own OnAcquire
			// after the name buffer is cleared.
			this.Char_EquipItemData.OnAcquire();
		}

		public void OnRelease()
		{
		}
	}
}
