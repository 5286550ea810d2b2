/*
 * Holds the reply to a multi-item sale: a result, thirty sell-item records, the current money and
 * a content value.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_ITEMS_SELL_ACK : global::Core.Memory.IPoolable
	{
		public int result = -1;

		public global::Teldetec.COMMON.clSELLITEM_DATA[] SellItemData = new global::Teldetec.COMMON.clSELLITEM_DATA[30];

		public long CurrentMoney;

		public short i16Content;

		public GS_ITEMS_SELL_ACK()
		{
			// The thirty records are built once here; OnAcquire then resets each one through its
			// own OnAcquire instead of replacing it.
			for (int i = 0; i < 30; i++)
			{
				this.SellItemData[i] = new global::Teldetec.COMMON.clSELLITEM_DATA();
			}
		}

		public void OnAcquire()
		{
			this.result = -1;
			this.CurrentMoney = 0L;
			for (int i = 0; i < 30; i++)
			{
				this.SellItemData[i].OnAcquire();
			}
			this.i16Content = 0;
		}

		public void OnRelease()
		{
		}
	}
}
