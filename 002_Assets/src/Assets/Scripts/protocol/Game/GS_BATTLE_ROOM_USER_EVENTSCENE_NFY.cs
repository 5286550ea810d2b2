/*
 * Carries a notice about a user's event scene in a battle room: user and room ids, user and battle
 * scene bytes, the scenario, floor, map and difficulty, and a 21-char name buffer.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_BATTLE_ROOM_USER_EVENTSCENE_NFY : global::Core.Memory.IPoolable
	{
		public long UserID;

		public long BattleRoomUnique;

		public byte byUserEventScene;

		public byte byBattleEventScene;

		public int ScenarioID;

		public int FloorUnique;

		public int BattleMapID;

		public short DifficultyLevel;

		public char[] UserName = new char[21];

		public GS_BATTLE_ROOM_USER_EVENTSCENE_NFY()
		{
		}

		public void OnAcquire()
		{
			this.UserID = 0L;
			this.BattleRoomUnique = 0L;
			this.byUserEventScene = 0;
			this.byBattleEventScene = 0;
			this.ScenarioID = 0;
			this.FloorUnique = 0;
			this.BattleMapID = 0;
			this.DifficultyLevel = 0;
			// All 21 name slots are overwritten with '\0', so no characters from an earlier name
			// remain.
			for (int i = 0; i < 21; i++)
			{
				this.UserName[i] = '\0';
			}
		}

		public void OnRelease()
		{
		}
	}
}
