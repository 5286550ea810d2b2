/*
 * Adds a short battle result to SUB_PACKET; it starts at -1, and OnAcquire puts it back to -1.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_BATTLE_RESULT_NFY : SUB_PACKET, global::Core.Memory.IPoolable
	{
		public short i16BattleResult = -1;

		public GS_BATTLE_RESULT_NFY()
		{
		}

		public void OnAcquire()
		{
			this.i16BattleResult = -1;
		}

		public void OnRelease()
		{
		}
	}
}
