/*
 * Stores the reply to a battle-room creation: a battle id, the scenario, map, floor and
 * difficulty, a result, a random map index and three used-item records.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_BATTLE_ROOM_CREATE_ACK : global::Core.Memory.IPoolable
	{
		public long i64Battleunique;

		public int ScenarioID;

		public int BattleMapID;

		public int FloorUnique;

		public short DifficultyLevel;

		public int i32result = -1;

		public global::Teldetec.COMMON.clBATTLEROOM_USER_USE_ITEM[] BattleRoomUserUseItem = new global::Teldetec.COMMON.clBATTLEROOM_USER_USE_ITEM[3];

		public int i32RandomMapIndex;

		public GS_BATTLE_ROOM_CREATE_ACK()
		{
			// The three clBATTLEROOM_USER_USE_ITEM records are built here once, and OnAcquire only
			// resets them in place with Init.
			for (int i = 0; i < 3; i++)
			{
				this.BattleRoomUserUseItem[i] = new global::Teldetec.COMMON.clBATTLEROOM_USER_USE_ITEM();
			}
		}

		public void OnAcquire()
		{
			this.i32result = -1;
			this.i64Battleunique = 0L;
			this.ScenarioID = 0;
			this.BattleMapID = 0;
			this.FloorUnique = 0;
			this.DifficultyLevel = 0;
			this.i32RandomMapIndex = 0;
			for (int i = 0; i < 3; i++)
			{
				this.BattleRoomUserUseItem[i].Init();
			}
		}

		public void OnRelease()
		{
		}
	}
}
