/*
 * Carries a lobby character change request: the lobby id, the character id and the character kind;
 * OnAcquire sets all three to 0.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_LOBBYCHAR_CHANGE_REQ : global::Core.Memory.IPoolable
	{
		public long i64LobbyUnique;

		public long i64CharUnique;

		public int i32CharKind;

		public GS_LOBBYCHAR_CHANGE_REQ()
		{
		}

		public void OnAcquire()
		{
			this.i64LobbyUnique = 0L;
			this.i64CharUnique = 0L;
			this.i32CharKind = 0;
		}

		public void OnRelease()
		{
		}
	}
}
