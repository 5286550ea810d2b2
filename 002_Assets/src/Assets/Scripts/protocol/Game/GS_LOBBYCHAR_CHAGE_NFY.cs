/*
 * Pairs a character id with a lobby id for a lobby character notice; OnAcquire zeroes both.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_LOBBYCHAR_CHAGE_NFY : global::Core.Memory.IPoolable
	{
		public long CharUnique;

		public long LobbyUnique;

		public GS_LOBBYCHAR_CHAGE_NFY()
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
