using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Reply to rerolling an item's random options: hero, slot, item ID, three option records, an
    /// item data record, the changed item, result codes and fight power. Nested objects are
    /// allocated once and OnAcquire resets each in place.
    /// </summary>
    public class GS_ITEM_RANDOM_OPTION_CHANGE_ACK : IPoolable
    {
        public long i64HeroID;
        public short i16PosType = -1; 
        public short i16ItemPos = -1;
        public long i64ItemID;
        /// <summary>
        /// Three option slots created by the constructor loop.
        /// </summary>
        public cl_ITEM_OPTION[] _ItemOption = new cl_ITEM_OPTION[3];
        public cl_ITEM_DATA _ItemData = new cl_ITEM_DATA();
        public ITEM m_ItemRandomOptionChange = new ITEM();
        public int i32Result = -1;
        public int i32FightPower;
        public int i32SubResult;

        public GS_ITEM_RANDOM_OPTION_CHANGE_ACK() {
            for (int i = 0; i < 3; i++)
                _ItemOption[i] = new cl_ITEM_OPTION();
        }
    
        public void OnAcquire()
        {
            i64HeroID = 0;
            i16PosType = -1;
            i16ItemPos = -1;
            i64ItemID = 0;
            // Relies on all three slots being non-null from construction.
            for (int i = 0; i < 3; i++)
                _ItemOption[i].OnAcquire();
            _ItemData.OnAcquire();
            i32FightPower = 0;
            m_ItemRandomOptionChange.OnAcquire();
            // Result back to -1, as initialised.
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease() { }
    }
}
