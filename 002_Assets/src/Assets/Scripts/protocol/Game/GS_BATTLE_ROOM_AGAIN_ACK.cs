/*
 * Stores the reply to a repeat-battle request: a battle id, the scenario, map, floor and
 * difficulty, and a result code; OnAcquire sets the result to -1 and every other field to 0.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_BATTLE_ROOM_AGAIN_ACK : global::Core.Memory.IPoolable
	{
		public long i64Battleunique;

		public int ScenarioID;

		public int BattleMapID;

		public int FloorUnique;

		public short DifficultyLevel;

		public int i32result = -1;

		public GS_BATTLE_ROOM_AGAIN_ACK()
		{
		}

		public void OnAcquire()
		{
			this.i32result = -1;
			this.i64Battleunique = 0L;
			this.ScenarioID = 0;
			this.BattleMapID = 0;
			this.FloorUnique = 0;
			this.DifficultyLevel = 0;
		}

		public void OnRelease()
		{
		}
	}
}
