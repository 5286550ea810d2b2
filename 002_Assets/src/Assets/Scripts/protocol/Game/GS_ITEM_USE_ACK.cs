/*
 * Holds the reply to an item use: a result, a ticket serial number, the item counts before, used
 * and current, the item id and inventory slot, a hero-info object with its slot, and a user
 * sub-data pair.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_ITEM_USE_ACK : global::Core.Memory.IPoolable
	{
		public int result = -1;

		public long TicketItemSerialNumber;

		public long i64BeforeItemNum;

		public long i64UseItemNum;

		public long i64CurrentItemNum;

		public long ItemUnique;

		public short ItemInvSlot;

		public global::Teldetec.COMMON.clHeroInfo heroData = new global::Teldetec.COMMON.clHeroInfo();

		public short HeroInvSlot;

		public short i16UserSubDataType;

		public long i64UserSubDataValue;

		public GS_ITEM_USE_ACK()
		{
		}

		public void OnAcquire()
		{
			this.result = -1;
			this.TicketItemSerialNumber = 0L;
			this.i64BeforeItemNum = 0L;
			this.i64UseItemNum = 0L;
			this.i64CurrentItemNum = 0L;
			this.ItemUnique = 0L;
			this.ItemInvSlot = 0;
			this.HeroInvSlot = 0;
			// heroData is kept across reuse and reset in place with Init, while the scalars are
			// overwritten directly.
			this.heroData.Init();
			this.i16UserSubDataType = 0;
			this.i64UserSubDataValue = 0L;
		}

		public void OnRelease()
		{
		}
	}
}
