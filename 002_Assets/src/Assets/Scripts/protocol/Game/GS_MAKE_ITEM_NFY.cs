/*
 * Adds an item-making result to SUB_PACKET; it starts at -1, and OnAcquire restores -1.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_MAKE_ITEM_NFY : SUB_PACKET, global::Core.Memory.IPoolable
	{
		public int iResult = -1;

		public GS_MAKE_ITEM_NFY()
		{
		}

		public void OnAcquire()
		{
			this.iResult = -1;
		}

		public void OnRelease()
		{
		}
	}
}
