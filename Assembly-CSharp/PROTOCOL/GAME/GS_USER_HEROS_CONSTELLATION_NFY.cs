using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_USER_HEROS_CONSTELLATION_NFY : SUB_PACKET, global::Core.Memory.IPoolable
    {
        public clHeroConstellation LeaderConstellation = new clHeroConstellation();

        public void OnAcquire()
        {
        }

        public void OnRelease()
        {
        }
    }
}
