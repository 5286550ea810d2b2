/*
 * Carries a battle-room creation request: the scenario, map, floor and difficulty, a single-play
 * byte, and the auto-skill and repeat-battle flags; OnAcquire clears the flags and then zeroes the
 * rest, and that order has no effect.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_BATTLE_ROOM_CREATE_REQ : global::Core.Memory.IPoolable
	{
		public int ScenarioID;

		public int BattleMapID;

		public int FloorUnique;

		public short DifficultyLevel;

		public byte IsSingle;

		public bool bAutoSkill;

		public bool bRepeatBattle;

		public GS_BATTLE_ROOM_CREATE_REQ()
		{
		}

		public void OnAcquire()
		{
			this.bAutoSkill = false;
			this.bRepeatBattle = false;
			this.ScenarioID = 0;
			this.BattleMapID = 0;
			this.FloorUnique = 0;
			this.DifficultyLevel = 0;
			this.IsSingle = 0;
		}

		public void OnRelease()
		{
		}
	}
}
