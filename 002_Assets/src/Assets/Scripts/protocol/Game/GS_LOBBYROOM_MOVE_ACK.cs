/*
 * Holds one result code for a lobby-room move reply; it starts at -1, and OnAcquire restores -1.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_LOBBYROOM_MOVE_ACK : global::Core.Memory.IPoolable
	{
		public int i32Result = -1;

		public GS_LOBBYROOM_MOVE_ACK()
		{
		}

		public void OnAcquire()
		{
			this.i32Result = -1;
		}

		public void OnRelease()
		{
		}
	}
}
