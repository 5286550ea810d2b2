/*
 * Carries a repeat-battle request: a battle id, the scenario, map, floor and difficulty, a
 * single-play byte, and the auto-skill and repeat-battle flags; OnAcquire zeroes the numbers and
 * sets both flags to false.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_BATTLE_ROOM_AGAIN_REQ : global::Core.Memory.IPoolable
	{
		public long Battleunique;

		public int ScenarioID;

		public int BattleMapID;

		public int FloorUnique;

		public short DifficultyLevel;

		public byte IsSingle;

		public bool bAutoSkill;

		public bool bRepeatBattle;

		public GS_BATTLE_ROOM_AGAIN_REQ()
		{
		}

		public void OnAcquire()
		{
			this.Battleunique = 0L;
			this.ScenarioID = 0;
			this.BattleMapID = 0;
			this.FloorUnique = 0;
			this.DifficultyLevel = 0;
			this.IsSingle = 0;
			this.bAutoSkill = false;
			this.bRepeatBattle = false;
		}

		public void OnRelease()
		{
		}
	}
}
