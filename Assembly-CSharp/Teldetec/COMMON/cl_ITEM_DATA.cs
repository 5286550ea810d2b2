using System;

namespace Teldetec.COMMON
{
    // An item as the game server reports it in a packet: the item itself and how it came (added or taken,
    // through the mail with its type, sender and message, and the inventory slot of a rune).
    public class cl_ITEM_DATA : Core.Memory.IPoolable
    {
        public ITEM clItem = new ITEM();
        public bool bItemAdd = false;
        public Int16 i16MailType = -1;
        public long i64MailLimitTime = 0;
        public long i64MailSendTime = 0;
        public int i32SenderIndex = 0;
        public int i32MessageIndex = 0;
        public Int16 ItemIvnSlot = 0;

        public cl_ITEM_DATA()
        {
        }

        public void OnAcquire()
        {
            clItem.OnAcquire();
            bItemAdd = false;
            i16MailType = -1;
            i64MailLimitTime = 0;
            i64MailSendTime = 0;
            i32SenderIndex = 0;
            i32MessageIndex = 0;
            ItemIvnSlot = 0;
        }

        public void OnRelease()
        {
        }

        public void Add(cl_ITEM_DATA _ITEM_DATA)
        {
            clItem.AddItem(_ITEM_DATA.clItem);
            bItemAdd = _ITEM_DATA.bItemAdd;
            i16MailType = _ITEM_DATA.i16MailType;
            i64MailLimitTime = _ITEM_DATA.i64MailLimitTime;
            i64MailSendTime = _ITEM_DATA.i64MailSendTime;
            i32SenderIndex = _ITEM_DATA.i32SenderIndex;
            i32MessageIndex = _ITEM_DATA.i32MessageIndex;
            ItemIvnSlot = _ITEM_DATA.ItemIvnSlot;
        }
    }
}
