/*
 * Carries a single-item sale request: the item id, its unique value and the count to sell;
 * OnAcquire sets all three to 0.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_ITEM_SELL_REQ : global::Core.Memory.IPoolable
	{
		public long i64ItemID;

		public int i32ItemUnique;

		public long i64ItemSellNum;

		public GS_ITEM_SELL_REQ()
		{
		}

		public void OnAcquire()
		{
			this.i64ItemID = 0L;
			this.i32ItemUnique = 0;
			this.i64ItemSellNum = 0L;
		}

		public void OnRelease()
		{
		}
	}
}
