/*
 * Carries one int param for a raid-cancel request; OnAcquire sets it to 0.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_RAIDCANCEL_REQ : global::Core.Memory.IPoolable
	{
		public int param;

		public GS_RAIDCANCEL_REQ()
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
