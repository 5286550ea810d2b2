using Core.Memory;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Reply to automatic unequipping with result, hero ID and sub-result; OnAcquire restores -1
    /// and zeroes.
    /// </summary>
    public class GS_HERO_AUTO_UNEQUIP_ACK : IPoolable
    {
        public int i32Result = -1;		//1>Net_lib\Common\ENUM_DEFINE.h
        public long i64HeroID = 0;
        public int i32SubResult;		//	1>Client\Client\SQL.h
        

        public GS_HERO_AUTO_UNEQUIP_ACK() {}
    
        public void OnAcquire()
        {
            // Hero ID goes back to 0, the same as its initializer.
            i64HeroID = 0;
            i32Result = -1;
            i32SubResult = 0;
        }

        public void OnRelease() { }
    }
}
