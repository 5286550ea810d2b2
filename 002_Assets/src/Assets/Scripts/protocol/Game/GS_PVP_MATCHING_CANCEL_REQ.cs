/*
 * Carries one int param for a PvP matching cancel request; OnAcquire sets it back to 0.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_PVP_MATCHING_CANCEL_REQ : global::Core.Memory.IPoolable
	{
		public int param;

		public GS_PVP_MATCHING_CANCEL_REQ()
		{
		}

		public void OnAcquire()
		{
			this.param = 0;
		}

		public void OnRelease()
		{
		}
	}
}
