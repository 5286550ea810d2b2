/*
 * Adds to SUB_PACKET a raid battle creation notice: a map index, a battle id and a random map
 * value; OnAcquire zeroes all three.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_RAIDBATTLE_CREATE_NFY : SUB_PACKET, global::Core.Memory.IPoolable
	{
		public short Mapindex;

		public long i64Battleunique;

		public int randomMap;

		public GS_RAIDBATTLE_CREATE_NFY()
		{
		}

		public void OnAcquire()
		{
			this.Mapindex = 0;
			this.i64Battleunique = 0L;
			this.randomMap = 0;
		}

		public void OnRelease()
		{
		}
	}
}
