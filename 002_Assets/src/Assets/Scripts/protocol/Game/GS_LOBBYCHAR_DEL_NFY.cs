/*
 * Pairs the lobby id with the lobby user id of a lobby character removal; OnAcquire zeroes both.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_LOBBYCHAR_DEL_NFY : global::Core.Memory.IPoolable
	{
		public long LobbyUnique;

		public long LobbyUserID;

		public GS_LOBBYCHAR_DEL_NFY()
		{
		}

		public void OnAcquire()
		{
			this.LobbyUnique = 0L;
			this.LobbyUserID = 0L;
		}

		public void OnRelease()
		{
		}
	}
}
