/*
 * Carries the lobby id for a lobby-room move request; OnAcquire sets it back to 0.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_LOBBYROOM_MOVE_REQ : global::Core.Memory.IPoolable
	{
		public long LobbyUnique;

		public GS_LOBBYROOM_MOVE_REQ()
		{
		}

		public void OnAcquire()
		{
			this.LobbyUnique = 0L;
		}

		public void OnRelease()
		{
		}
	}
}
