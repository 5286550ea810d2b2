/*
 * Joins a mail's header, attached item and text into one poolable object whose three parts are
 * created once and then overwritten. SetInfo copies another mail part by part, Initialize zeroes
 * all three parts, and OnAcquire calls Initialize so a pooled mail starts empty.
 */
using System;

namespace Teldetec.COMMON
{
    /// <summary>One mail of the mail box: its head (sender, kind, time), the item it carries and its text.</summary>
    public class clMailInfo : Core.Memory.IPoolable
    {
        public clMAIL_BASE_DATA BaseData = new clMAIL_BASE_DATA();
        public clMAIL_ITEM_DATA ItemData = new clMAIL_ITEM_DATA();
        public clMAIL_MESSAGE_DATA MessageData = new clMAIL_MESSAGE_DATA();

        public void Initialize()
        {
            BaseData.Initialize();
            ItemData.Initialize();
            MessageData.Initialize();
        }

        public void SetInfo(clMailInfo info)
        {
            // A null source leaves this mail unchanged, as a null part does in SetInfo_Item and
            // SetInfo_Message.
            if (info == null)
                return;
            BaseData.Set(info.BaseData);
            SetInfo_Item(info.ItemData);
            SetInfo_Message(info.MessageData);
        }

        public void SetInfo_Item(clMAIL_ITEM_DATA itemData)
        {
            if (itemData == null)
                return;
            ItemData.MailID = itemData.MailID;
            ItemData.ItemUnique = itemData.ItemUnique;
            ItemData.ItemNum = itemData.ItemNum;
            ItemData.ItemRank = itemData.ItemRank;
        }

        public void SetInfo_Message(clMAIL_MESSAGE_DATA messageData)
        {
            if (messageData == null)
                return;
            MessageData.MailID = messageData.MailID;
            // The text is copied through TKMarshal.CharChar with the field passed by ref, as the
            // sender name is in clMAIL_BASE_DATA.Set.
            TKMarshal.CharChar(messageData.Message, ref MessageData.Message);
        }

        public void OnAcquire()
        {
            Initialize();
        }

        public void OnRelease()
        {
        }
    }
}
