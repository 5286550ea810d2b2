/*
 * Holds a single raid start time tick; OnAcquire sets it to 0.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_RAIDSTARTREADY_NFY : global::Core.Memory.IPoolable
	{
		public long RaidStartTimeTick;

		public GS_RAIDSTARTREADY_NFY()
		{
		}

		public void OnAcquire()
		{
			this.RaidStartTimeTick = 0L;
		}

		public void OnRelease()
		{
		}
	}
}
