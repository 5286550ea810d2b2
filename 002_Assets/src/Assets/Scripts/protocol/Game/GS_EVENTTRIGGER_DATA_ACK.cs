/*
 * Adds to SUB_PACKET an event-trigger result, an event-trigger data object, five reward-type slots
 * and a user sub-data pair.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_EVENTTRIGGER_DATA_ACK : SUB_PACKET, global::Core.Memory.IPoolable
	{
		public int result;

		public global::Teldetec.COMMON.clEVENTTRIGGER_DATA data = new global::Teldetec.COMMON.clEVENTTRIGGER_DATA();

		public int[] RewardType = new int[5];

		public short i16UserSubDataType;

		public long i64UserSubDataValue;

		public GS_EVENTTRIGGER_DATA_ACK()
		{
		}

		public void OnAcquire()
		{
			// result has no initializer, so a newly built instance holds 0 until OnAcquire sets it
			// to -1.
			this.result = -1;
			this.data.Init();
			for (int i = 0; i < 5; i++)
			{
				this.RewardType[i] = 0;
			}
			this.i16UserSubDataType = 0;
			this.i64UserSubDataValue = 0L;
		}

		public void OnRelease()
		{
		}
	}
}
