namespace Teldetec.COMMON
{
    /// <summary>One tab of the item inventory (equipment, materials, etc.): a fixed number of slots, an item in each
    /// (an empty slot holds an item with unique 0).</summary>
    public class CInvenTap
    {
        public ITEM[] m_Items;

        public CInvenTap(int i32MaxSlot)
        {
            m_Items = new ITEM[i32MaxSlot];
            for (int i = 0; i < i32MaxSlot; ++i)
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

        /// <summary>Puts the item into its slot (its i16ItemPos).</summary>
        public bool SetItem(ITEM _Item)
        {
            if (_Item == null || _Item.i16ItemPos < 0 || _Item.i16ItemPos >= m_Items.Length)
                return false;
            m_Items[_Item.i16ItemPos].Init();
            m_Items[_Item.i16ItemPos].AddItem(_Item);
            return true;
        }
    }
}
