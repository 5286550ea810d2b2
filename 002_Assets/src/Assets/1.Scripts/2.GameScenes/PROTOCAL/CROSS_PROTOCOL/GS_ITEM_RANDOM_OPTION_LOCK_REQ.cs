using Core.Memory;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Lock request: hero, position pair and option index. OnAcquire restores positions to -1 and
    /// the others to 0.
    /// </summary>
    public class GS_ITEM_RANDOM_OPTION_LOCK_REQ : IPoolable
    {
        public long i64HeroID;
        public short i16PosType = -1; 
        public short i16ItemPos = -1;
        public byte byRandomOptionIndex;

        public GS_ITEM_RANDOM_OPTION_LOCK_REQ() {}
    
        public void OnAcquire()
        {
            i64HeroID = 0;
            i16PosType = -1;
            i16ItemPos = -1;
            byRandomOptionIndex = 0;
        }

        public void OnRelease() { }
    }
}
