/*
 * Stores the reply to a raid-room join: a result, seven hero-info slots, map, floor and difficulty
 * ids, three time ticks, a user limit, a single-raid byte, a guild battle type and a raid id.
 */
using System;
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
	public class GS_ADDRAIDBATTLEROOM_ACK : SUB_PACKET, global::Core.Memory.IPoolable
	{
		public int result = -1;

		public clHeroInfo[] HeroInfo = new clHeroInfo[7];

		public int BattleMapID;

		public int FloorID;

		public int DifficultyLevel;

		public long RaidTimeTick;

		public long ServerNowTimeTick;

		public long ClientNowTimeTick;

		public byte byMaxUserNum;

		public byte bySingleRaid;

		public int GuildBattleType;

		public long RaidUnique;

		public GS_ADDRAIDBATTLEROOM_ACK()
		{
			// All seven clHeroInfo objects are created here, so OnAcquire can call Init on each
			// slot without a null check.
			for (int i = 0; i < 7; i++)
			{
				this.HeroInfo[i] = new clHeroInfo();
			}
		}

		public void OnAcquire()
		{
			this.result = -1;
			this.BattleMapID = 0;
			this.FloorID = 0;
			this.RaidTimeTick = 0L;
			this.ServerNowTimeTick = 0L;
			this.ClientNowTimeTick = 0L;
			this.byMaxUserNum = 0;
			this.bySingleRaid = 0;
			// GuildBattleType is set to -1 here, while a newly built instance starts it at 0.
			this.GuildBattleType = -1;
			this.RaidUnique = 0L;
			for (int i = 0; i < 7; i++)
			{
				this.HeroInfo[i].Init();
			}
		}

		public void OnRelease()
		{
		}
	}
}
