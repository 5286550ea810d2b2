/*
 * Carries a PvP join request: a battle type byte, a player count byte and the client's current
 * time tick; OnAcquire zeroes all three.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_PVP_BATTLE_ADDUSER_REQ : global::Core.Memory.IPoolable
	{
		public byte byBattleType;

		public byte byPalyerNum;

		public long ClientNowTimeTick;

		public GS_PVP_BATTLE_ADDUSER_REQ()
		{
		}

		public void OnAcquire()
		{
			this.byBattleType = 0;
			this.byPalyerNum = 0;
			this.ClientNowTimeTick = 0L;
		}

		public void OnRelease()
		{
		}
	}
}
