/*
 * Holds the reply to entering one's own lobby room: user, lobby and lobby-character ids, a kind,
 * an x, y, z position, user level and exp, level, grade, a guild id and a 20-char name.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_LOBBYROOM_MYIN_ACK : global::Core.Memory.IPoolable
	{
		public long Uid;

		public long LobbyUnique;

		public long LobbyCharUnique;

		public int Kind;

		public float x;

		public float y;

		public float z;

		public short UserLevel;

		public long UserExp;

		public short level;

		public int Grade;

		public long LobbyGuildID;

		public char[] NAME = new char[20];

		public GS_LOBBYROOM_MYIN_ACK()
		{
		}

		public void OnAcquire()
		{
			this.Uid = 0L;
			this.LobbyUnique = 0L;
			this.LobbyCharUnique = 0L;
			this.Kind = 0;
			// 0f goes into z and is then chained into y and x, so the whole position is reset at
			// once.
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
			this.LobbyGuildID = 0L;
		}

		public void OnRelease()
		{
		}
	}
}
