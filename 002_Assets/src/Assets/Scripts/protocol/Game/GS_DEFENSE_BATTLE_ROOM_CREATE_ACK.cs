/*
 * Holds the reply to a defense battle-room creation: a battle id, a result and a random map index;
 * OnAcquire sets the result to -1 and the rest to 0.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_DEFENSE_BATTLE_ROOM_CREATE_ACK : global::Core.Memory.IPoolable
	{
		public long i64Battleunique;

		public int i32result = -1;

		public int i32RandomMapIndex;

		public GS_DEFENSE_BATTLE_ROOM_CREATE_ACK()
		{
		}

		public void OnAcquire()
		{
			this.i32result = -1;
			this.i64Battleunique = 0L;
			this.i32RandomMapIndex = 0;
		}

		public void OnRelease()
		{
		}
	}
}
