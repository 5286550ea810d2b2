/*
 * Carries a defense battle-room creation request: the scenario, map, floor and difficulty, plus a
 * defense stage id; OnAcquire sets all five to 0.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_DEFENSE_BATTLE_ROOM_CREATE_REQ : global::Core.Memory.IPoolable
	{
		public int ScenarioID;

		public int BattleMapID;

		public int FloorUnique;

		public short DifficultyLevel;

		public int i32DefenseStageUnique;

		public GS_DEFENSE_BATTLE_ROOM_CREATE_REQ()
		{
		}

		public void OnAcquire()
		{
			this.ScenarioID = 0;
			this.BattleMapID = 0;
			this.FloorUnique = 0;
			this.DifficultyLevel = 0;
			this.i32DefenseStageUnique = 0;
		}

		public void OnRelease()
		{
		}
	}
}
