/*
 * Carries an item-use request: the serial number, the item unique value, the number to use and the
 * inventory slot; OnAcquire sets all four to 0.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_ITEM_USE_REQ : global::Core.Memory.IPoolable
	{
		public long UseItemSerialNumber;

		public long UseItemUnique;

		public int ItemUseNum;

		public short ItemInvSlot;

		public GS_ITEM_USE_REQ()
		{
		}

		public void OnAcquire()
		{
			this.UseItemSerialNumber = 0L;
			this.UseItemUnique = 0L;
			this.ItemUseNum = 0;
			this.ItemInvSlot = 0;
		}

		public void OnRelease()
		{
		}
	}
}
