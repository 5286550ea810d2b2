/*
 * Holds a single PvP start time tick; OnAcquire sets it to 0.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_PVPSTARTREADY_NFY : global::Core.Memory.IPoolable
	{
		public long PvPStartTimeTick;

		public GS_PVPSTARTREADY_NFY()
		{
		}

		public void OnAcquire()
		{
			this.PvPStartTimeTick = 0L;
		}

		public void OnRelease()
		{
		}
	}
}
