/*
 * Adds one ushort SSNID to SUB_PACKET; OnAcquire sets it back to 0.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_BATTLE_HERO_CREATE_NFY : SUB_PACKET, global::Core.Memory.IPoolable
	{
		public ushort SSNID;

		public GS_BATTLE_HERO_CREATE_NFY()
		{
		}

		public void OnAcquire()
		{
			this.SSNID = 0;
		}

		public void OnRelease()
		{
		}
	}
}
