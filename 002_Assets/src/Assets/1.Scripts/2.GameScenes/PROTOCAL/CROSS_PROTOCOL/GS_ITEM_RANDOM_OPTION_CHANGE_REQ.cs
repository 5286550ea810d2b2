using Core.Memory;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Random option change request: hero, position pair and item ID; OnAcquire restores -1
    /// positions and zeroes the others.
    /// </summary>
    public class GS_ITEM_RANDOM_OPTION_CHANGE_REQ : IPoolable
    {
        public long i64HeroID;
        public short i16PosType = -1; 
        public short i16ItemPos = -1;
        public long i64ItemID;

        public GS_ITEM_RANDOM_OPTION_CHANGE_REQ() {}
    
        public void OnAcquire()
        {
            i64HeroID = 0;
            i16PosType = -1;
            i16ItemPos = -1;
            i64ItemID = 0;
        }

        public void OnRelease() { }
    }
}
