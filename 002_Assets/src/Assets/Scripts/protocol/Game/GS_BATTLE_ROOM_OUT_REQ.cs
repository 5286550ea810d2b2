/*
 * Carries a leave-battle-room request: a battle id, the room type, an auto-battle value, a total
 * kill count, three used items with their counts, and thirty kill-monster records.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_BATTLE_ROOM_OUT_REQ : global::Core.Memory.IPoolable
	{
		public long Battleunique;

		public byte byBattleRoomType;

		public int LogbIsAutoBattle;

		public long i64TotalKillCount;

		public long[] UseItemUnique = new long[3];

		public long[] i64UseItemNum = new long[3];

		public global::Teldetec.COMMON.CKILL_MONSTER_INFO[] KillMonsterInfo = new global::Teldetec.COMMON.CKILL_MONSTER_INFO[30];

		public GS_BATTLE_ROOM_OUT_REQ()
		{
		}

		public void OnAcquire()
		{
			this.Battleunique = 0L;
			this.byBattleRoomType = 0;
			this.LogbIsAutoBattle = 0;
			// A single loop zeroes the same index in both three-slot arrays, so the two arrays
			// must keep the same length.
			for (int i = 0; i < 3; i++)
			{
				this.UseItemUnique[i] = 0L;
				this.i64UseItemNum[i] = 0L;
			}
			this.i64TotalKillCount = 0L;
			// Any KillMonsterInfo slot still null is filled before Init runs, so after OnAcquire
			// all thirty slots hold objects.
			for (int j = 0; j < 30; j++)
			{
				if ((object)this.KillMonsterInfo[j] == null)
				{
					this.KillMonsterInfo[j] = new global::Teldetec.COMMON.CKILL_MONSTER_INFO();
				}
				this.KillMonsterInfo[j].Init();
			}
		}

		public void OnRelease()
		{
		}
	}
}
