/*
 * Carries the id of the user whose lobby character info is requested; OnAcquire sets it to 0.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_LOBBYROOM_OTHER_CHAR_INFO_REQ : global::Core.Memory.IPoolable
	{
		public long i64UserID;

		public GS_LOBBYROOM_OTHER_CHAR_INFO_REQ()
		{
		}

		public void OnAcquire()
		{
			this.i64UserID = 0L;
		}

		public void OnRelease()
		{
		}
	}
}
