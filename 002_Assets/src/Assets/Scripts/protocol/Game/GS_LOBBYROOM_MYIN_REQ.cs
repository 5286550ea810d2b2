/*
 * Carries one flag for a lobby-room entry request; OnAcquire clears it to false.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_LOBBYROOM_MYIN_REQ : global::Core.Memory.IPoolable
	{
		public bool bGoGuildAgit;

		public GS_LOBBYROOM_MYIN_REQ()
		{
		}

		public void OnAcquire()
		{
			this.bGoGuildAgit = false;
		}

		public void OnRelease()
		{
		}
	}
}
