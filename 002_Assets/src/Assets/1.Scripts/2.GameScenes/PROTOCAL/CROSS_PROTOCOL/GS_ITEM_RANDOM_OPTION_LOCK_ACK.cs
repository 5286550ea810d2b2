using Core.Memory;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Reply to locking one random option: hero, position pair, option index, state value, item ID
    /// and result codes. OnAcquire restores -1 defaults and zeroes the rest.
    /// </summary>
    public class GS_ITEM_RANDOM_OPTION_LOCK_ACK : IPoolable
    {
        public long i64HeroID;
        public short i16PosType = -1; 
        public short i16ItemPos = -1;
        public byte byRandomOptionIndex;
        /// <summary>
        /// Reset to 0 like the other numbers.
        /// </summary>
        public long i64StateAtb;
        public long i64ItemID;
        public int i32Result = -1;
        public int i32SubResult;

        public GS_ITEM_RANDOM_OPTION_LOCK_ACK() {}
    
        public void OnAcquire()
        {
            i64HeroID = 0;
            i16PosType = -1;
            i16ItemPos = -1;
            byRandomOptionIndex = 0;
            i64StateAtb = 0;
            i64ItemID = 0;
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease() { }
    }
}
