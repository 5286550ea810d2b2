/*
 * Holds the reply to a single-item sale: a result, one sell-item record and the current money;
 * OnAcquire sets the result to -1, the money to 0 and resets the record with InIt.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_ITEM_SELL_ACK : global::Core.Memory.IPoolable
	{
		public int result = -1;

		public global::Teldetec.COMMON.clSELLITEM_DATA SellItem = new global::Teldetec.COMMON.clSELLITEM_DATA();

		public long CurrentMoney;

		public GS_ITEM_SELL_ACK()
		{
		}

		public void OnAcquire()
		{
			this.result = -1;
			this.CurrentMoney = 0L;
			this.SellItem.InIt();
		}

		public void OnRelease()
		{
		}
	}
}
