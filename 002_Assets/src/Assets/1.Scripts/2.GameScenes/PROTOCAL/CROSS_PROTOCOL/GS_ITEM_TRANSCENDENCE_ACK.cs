using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Reply to item transcendence: hero, position pair, evolution group, item ID, two needed
    /// items, a gold cost item, the new item, fight power, a sub-data type and value, and result
    /// codes. Nested records are allocated once, the two needed items by the constructor loop, and
    /// OnAcquire resets them in place while returning positions and result to -1.
    /// </summary>
    public class GS_ITEM_TRANSCENDENCE_ACK : IPoolable
    {
        public long i64HeroID;
        public short i16PosType = -1; 
        public short i16ItemPos = -1;
        public short i16MakeEvolutionGroup;
        public long i64ItemID;
        /// <summary>
        /// Two slots, both filled in the constructor before any reset.
        /// </summary>
        public cl_ITEM_DATA[] _ItemData_Need = new cl_ITEM_DATA[2];
        public cl_ITEM_DATA _ItemData_NeedGold = new cl_ITEM_DATA(); 
        public ITEM _Item_New = new ITEM();
        public int i32Result = -1;
        public int i32FightPower;
        /// <summary>
        /// Type byte and value travel together; both return to 0.
        /// </summary>
        public byte byItemSubDataType;
        public long i64ItemSubDataValue;
        public int i32SubResult;

        public GS_ITEM_TRANSCENDENCE_ACK() {
            for (int i = 0; i < 2; i++)
                _ItemData_Need[i] = new cl_ITEM_DATA();
        }
    
        public void OnAcquire()
        {
            i64HeroID = 0;
            i16PosType = -1;
            i16ItemPos = -1;
            i16MakeEvolutionGroup = 0;
            i64ItemID = 0;
            for (int i = 0; i < 2; i++)
                _ItemData_Need[i].OnAcquire();
            _ItemData_NeedGold.OnAcquire();
            _Item_New.OnAcquire();
            i32FightPower = 0;
            byItemSubDataType = 0;
            i64ItemSubDataValue = 0;
            // Result back to -1, as initialised.
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease() { }
    }
}
