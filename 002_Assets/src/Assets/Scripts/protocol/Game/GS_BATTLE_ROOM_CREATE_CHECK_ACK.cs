/*
 * Holds the reply to a battle-room creation check: the scenario, map, floor and difficulty, plus a
 * result; OnAcquire zeroes the ids and returns the result to -1.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_BATTLE_ROOM_CREATE_CHECK_ACK : global::Core.Memory.IPoolable
	{
		public int ScenarioID;

		public int BattleMapID;

		public int FloorUnique;

		public short DifficultyLevel;

		public int i32result = -1;

		public GS_BATTLE_ROOM_CREATE_CHECK_ACK()
		{
		}

		public void OnAcquire()
		{
			this.ScenarioID = 0;
			this.BattleMapID = 0;
			this.FloorUnique = 0;
			this.DifficultyLevel = 0;
			this.i32result = -1;
		}

		public void OnRelease()
		{
		}
	}
}
