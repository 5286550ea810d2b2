using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Reply to using an experience book: hero, position pair, item count and ID, item data, fight
    /// power, result codes and the count, level and experience after use. OnAcquire restores -1
    /// defaults and zeroes the rest.
    /// </summary>
    public class GS_ITEM_USE_EXP_BOOK_ACK : IPoolable
    {
        public long i64HeroID;
        public short i16PosType = -1; 
        public short i16ItemPos = -1;
        public long i64ItemNum;
        public long i64ItemID;
        public cl_ITEM_DATA _ItemData = new cl_ITEM_DATA();
        public int i32Result = -1;
        public int i32FightPower;
        public int i32SubResult;
        /// <summary>
        /// After-use values are reset to 0 with the others on acquire.
        /// </summary>
        public long i64ItemNum_After;
        public short i16Level_After;
        public long i64Exp_After;

        public GS_ITEM_USE_EXP_BOOK_ACK() {} 
    
        public void OnAcquire()
        {
            i64HeroID = 0;
            i16PosType = -1;
            i16ItemPos = -1;
            i64ItemNum = 0;
            i64ItemID = 0;
            i32FightPower = 0;
            // Item record is reset in place, not replaced.
            _ItemData.OnAcquire();
            i32Result = -1;
            i32SubResult = 0;
            i64ItemNum_After = 0;
            i16Level_After = 0;
            i64Exp_After = 0;
        }

        public void OnRelease() { }
    }
}
