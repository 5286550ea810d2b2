/*
 * Adds to SUB_PACKET the reply to joining a PvP battle: a result, a PvP time tick, a hero kind, an
 * id, the battle type, the ally side, a player count, and client and server time ticks.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_PVP_BATTLE_ADDUSER_ACK : SUB_PACKET, global::Core.Memory.IPoolable
	{
		public int result = -1;

		public long PvPTimeTick;

		public int HeroKind;

		public long i64Unique;

		public int BattleType;

		public int UserBattleAlly;

		public byte byPlayerNum;

		public long ClientNowTimeTick;

		public long ServerTimeTick;

		public GS_PVP_BATTLE_ADDUSER_ACK()
		{
		}

		public void OnAcquire()
		{
			// The result returns to -1 like its initializer, while the eight other fields return
			// to 0.
			this.result = -1;
			this.PvPTimeTick = 0L;
			this.HeroKind = 0;
			this.i64Unique = 0L;
			this.BattleType = 0;
			this.UserBattleAlly = 0;
			this.byPlayerNum = 0;
			this.ClientNowTimeTick = 0L;
			this.ServerTimeTick = 0L;
		}

		public void OnRelease()
		{
		}
	}
}
