/*
 * Pairs a lobby character id with an animation type byte; OnAcquire sets both back to 0.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_LOBBYCHAR_ANI_ACK : global::Core.Memory.IPoolable
	{
		public long CharUnique;

		public byte AniType;

		public GS_LOBBYCHAR_ANI_ACK()
		{
		}

		public void OnAcquire()
		{
			this.CharUnique = 0L;
			this.AniType = 0;
		}

		public void OnRelease()
		{
		}
	}
}
