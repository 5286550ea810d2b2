/*
 * Holds a raid-cancel result that is 0 when built and -1 after OnAcquire.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_RAIDCANCEL_ACK : global::Core.Memory.IPoolable
	{
		public int result;

		public GS_RAIDCANCEL_ACK()
		{
		}

		public void OnAcquire()
		{
			this.result = -1;
		}

		public void OnRelease()
		{
		}
	}
}
