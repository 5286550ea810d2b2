/*
 * Carries a lobby character id, a lobby id and an animation type byte; OnAcquire sets all three to
 * 0.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_LOBBYCHAR_ANI_REQ : global::Core.Memory.IPoolable
	{
		public long CharUnique;

		public long LobbyUnique;

		public byte AniType;

		public GS_LOBBYCHAR_ANI_REQ()
		{
		}

		public void OnAcquire()
		{
			this.CharUnique = 0L;
			this.LobbyUnique = 0L;
			this.AniType = 0;
		}

		public void OnRelease()
		{
		}
	}
}
