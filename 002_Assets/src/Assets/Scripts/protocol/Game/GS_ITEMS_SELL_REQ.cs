/*
 * Carries a multi-item sale request as two thirty-slot arrays of item ids and item unique values
 * plus a content value; OnAcquire zeroes both arrays and the content.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_ITEMS_SELL_REQ : global::Core.Memory.IPoolable
	{
		public long[] i64ItemID = new long[30];

		public int[] i32ItemUnique = new int[30];

		public short i16Content;

		public GS_ITEMS_SELL_REQ()
		{
		}

		public void OnAcquire()
		{
			for (int i = 0; i < 30; i++)
			{
				this.i64ItemID[i] = 0L;
			}
			for (int j = 0; j < 30; j++)
			{
				this.i32ItemUnique[j] = 0;
			}
			this.i16Content = 0;
		}

		public void OnRelease()
		{
		}
	}
}
