/*
 * Pairs a character id with a lobby id for a stay request; OnAcquire sets both to 0.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_LOBBYCHAR_STAY_REQ : global::Core.Memory.IPoolable
	{
		public long CharUnique;

		public long LobbyUnique;

		public GS_LOBBYCHAR_STAY_REQ()
		{
		}

		public void OnAcquire()
		{
			this.CharUnique = 0L;
			this.LobbyUnique = 0L;
		}

		public void OnRelease()
		{
		}
	}
}
