/*
 * Carries a raid user's state byte, a nested member-data object and a guild battle type; OnAcquire
 * zeroes the state, restores GuildBattleType to -1 and resets MemberData through its own
 * OnAcquire.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_BATTLERAIDUSER_STATE_NFY : global::Core.Memory.IPoolable
	{
		public byte RaidUserState;

		public global::Teldetec.COMMON.cl_RAIDPARTY_MEMBER_DATA MemberData = new global::Teldetec.COMMON.cl_RAIDPARTY_MEMBER_DATA();

		public int GuildBattleType = -1;

		public GS_BATTLERAIDUSER_STATE_NFY()
		{
		}

		public void OnAcquire()
		{
			this.RaidUserState = 0;
			this.GuildBattleType = -1;
			this.MemberData.OnAcquire();
		}

		public void OnRelease()
		{
		}
	}
}
