/*
 * Carries a raid-room join request: map, floor and difficulty ids, the client's current time tick,
 * a party-type byte and a raid id; OnAcquire sets all six to 0.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_ADDRAIDBATTLEROOM_REQ : global::Core.Memory.IPoolable
	{
		public int BattleMapID;

		public int FloorID;

		public int DifficultyLevel;

		public long ClientNowTimeTick;

		public byte byRaidPartyType;

		public long RaidUnique;

		public GS_ADDRAIDBATTLEROOM_REQ()
		{
		}

		public void OnAcquire()
		{
			this.BattleMapID = 0;
			this.FloorID = 0;
			this.DifficultyLevel = 0;
			this.ClientNowTimeTick = 0L;
			this.byRaidPartyType = 0;
			this.RaidUnique = 0L;
		}

		public void OnRelease()
		{
		}
	}
}
