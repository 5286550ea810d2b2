namespace Teldetec.COMMON
{
    /// <summary>One tab of the user's bag (normal, equipment, costume): a fixed number of slots, each holding one
    /// item (an empty slot holds an item with no unique). An item sits in the slot of its i16ItemPos.</summary>
    public class CInvenTap
    {
        public ITEM[] m_Items;

        public CInvenTap(int i32MaxSlot)
        {
            m_Items = new ITEM[i32MaxSlot > 0 ? i32MaxSlot : 0];
            for (int i = 0; i < m_Items.Length; ++i)
                m_Items[i] = new ITEM();
        }

        public void Init()
        {
            for (int i = 0; i < m_Items.Length; ++i)
                m_Items[i].Init();
        }

        public int GetMaxItemSlotNum()
        {
            return m_Items.Length;
        }

        public void SetItem(ITEM _Item)
        {
            if (_Item == null || _Item.i16ItemPos < 0 || _Item.i16ItemPos >= m_Items.Length)
                return;
            m_Items[_Item.i16ItemPos].AddItem(_Item);
        }
    }
}
