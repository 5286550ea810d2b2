/*
 * Holds one result code for cancelling PvP matching; it starts at -1, and OnAcquire restores -1.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_PVP_MATCHING_CANCEL_ACK : global::Core.Memory.IPoolable
	{
		public int result = -1;

		public GS_PVP_MATCHING_CANCEL_ACK()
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
