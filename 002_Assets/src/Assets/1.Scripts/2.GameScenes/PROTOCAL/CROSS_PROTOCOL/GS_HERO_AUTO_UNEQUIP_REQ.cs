using Core.Memory;

namespace PROTOCOL.GAME {
    /// <summary>
    /// Unequip request naming one hero, zeroed on acquire.
    /// </summary>
    public class GS_HERO_AUTO_UNEQUIP_REQ : IPoolable {
        public long i64HeroID;    

        public GS_HERO_AUTO_UNEQUIP_REQ() {}
    
        public void OnAcquire()
        {
            i64HeroID = 0;
        }

        public void OnRelease() { }
    }
}
