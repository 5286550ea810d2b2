/*
 * Holds the reply to leaving a battle room: the battle id and a user sub-data type and value, all
 * set to 0 by OnAcquire.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_BATTLE_ROOM_OUT_ACK : global::Core.Memory.IPoolable
	{
		public long Battleunique;

		public short i16UserSubDataType;

		public long i64UserSubDataValue;

		public GS_BATTLE_ROOM_OUT_ACK()
		{
		}

		public void OnAcquire()
		{
			this.Battleunique = 0L;
			this.i16UserSubDataType = 0;
			this.i64UserSubDataValue = 0L;
		}

		public void OnRelease()
		{
		}
	}
}
