/*
 * Holds the reply to a lobby character change: user, lobby and character ids, a character kind, an
 * x, y, z position, user level and exp, level, grade, and a 20-char name buffer.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_LOBBYCHAR_CHANGE_ACK : global::Core.Memory.IPoolable
	{
		public long i64UserID;

		public long i64LobbyUnique;

		public long i64CharUnique;

		public int i32CharKind;

		public float x;

		public float y;

		public float z;

		public short UserLevel;

		public long UserExp;

		public int level;

		public int Grade;

		public char[] NAME = new char[20];

		public GS_LOBBYCHAR_CHANGE_ACK()
		{
		}

		public void OnAcquire()
		{
			this.i64UserID = 0L;
			this.i64LobbyUnique = 0L;
			this.i64CharUnique = 0L;
			this.i32CharKind = 0;
			// The chained assignment sets z to 0f, copies that value into y and then y's value
			// into x, so all three end at 0f.
			float num;
			this.z = (num = 0f);
			float num2;
			this.y = (num2 = num);
			this.x = num2;
			this.UserLevel = 0;
			this.UserExp = 0L;
			this.level = 0;
			this.Grade = 0;
			for (int i = 0; i < 20; i++)
			{
				this.NAME[i] = '\0';
			}
		}

		public void OnRelease()
		{
		}
	}
}
