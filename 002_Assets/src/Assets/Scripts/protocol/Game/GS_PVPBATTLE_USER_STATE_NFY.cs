/*
 * Carries a PvP user state notice: the added user id, a state byte, a hero kind, a battle team and
 * a 21-char name; OnAcquire zeroes the numbers and fills the name with '\0'.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_PVPBATTLE_USER_STATE_NFY : global::Core.Memory.IPoolable
	{
		public long AddUserID;

		public byte PvPUserState;

		public int HeroKind;

		public int UserBattleTeam;

		public char[] UserName = new char[21];

		public GS_PVPBATTLE_USER_STATE_NFY()
		{
		}

		public void OnAcquire()
		{
			this.AddUserID = 0L;
			this.PvPUserState = 0;
			this.HeroKind = 0;
			this.UserBattleTeam = 0;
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
