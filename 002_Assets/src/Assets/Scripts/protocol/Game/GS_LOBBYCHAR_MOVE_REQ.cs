/*
 * Carries a lobby character move request: character and lobby ids plus an x, y, z position.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_LOBBYCHAR_MOVE_REQ : global::Core.Memory.IPoolable
	{
		public long CharUnique;

		public long LobbyUnique;

		public float x;

		public float y;

		public float z;

		public GS_LOBBYCHAR_MOVE_REQ()
		{
		}

		public void OnAcquire()
		{
			this.CharUnique = 0L;
			this.LobbyUnique = 0L;
			// The chained assignments pass the 0f given to z on to y and then to x, so all three
			// coordinates are reset.
			float num;
			this.z = (num = 0f);
			float num2;
			this.y = (num2 = num);
			this.x = num2;
		}

		public void OnRelease()
		{
		}
	}
}
