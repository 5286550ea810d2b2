/*
 * Reply to item awakening: hero, slot, levels before and after, success, stamp, fight power, three
 * cost items and the resulting item. OnAcquire resets each nested item through its own OnAcquire
 * and returns positions and result to -1.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME {
    public class GS_ITEM_AWAKE_ACK : IPoolable
    {
        public long i64HeroID;
        public byte byAwakeLevel;
        public byte bySuccess;
        public int i32FightPower;
        public byte byStamp;
        public byte byAwakeLevel_After;
        public int i32SubResult;
        /// <summary>
        /// Both position fields default to -1, which OnAcquire restores.
        /// </summary>
        public short i16PosType = -1; 
        public short i16ItemPos = -1;

        /// <summary>
        /// Three separate cost records, each allocated once and reset in place.
        /// </summary>
        public cl_ITEM_DATA _ItemData_Need = new cl_ITEM_DATA();
        public cl_ITEM_DATA _ItemData_NeedGold = new cl_ITEM_DATA();
        public cl_ITEM_DATA _ItemData_NeedStamp = new cl_ITEM_DATA();
        public int i32Result = -1;
        public ITEM _Item = new ITEM();

        public GS_ITEM_AWAKE_ACK() {}
    
        public void OnAcquire()
        {
            i64HeroID = 0;
            i16PosType = -1;
            i16ItemPos = -1;
            
            _ItemData_Need.OnAcquire();
            _ItemData_NeedGold.OnAcquire();
            _ItemData_NeedStamp.OnAcquire();

            byAwakeLevel = 0;
            bySuccess = 0;
            i32FightPower = 0;
            byStamp = 0;
            byAwakeLevel_After = 0;
            i32Result = -1;
            i32SubResult = 0;
            // Resulting item is reset last, after the numbers.
            _Item.OnAcquire();
        }

        public void OnRelease() { }
    }
}
