/*
 * Poolable SUB_PACKET notice holding one constellation per index below eLEADER_SKILL_INDEX.MAX;
 * the constructor fills each slot once and OnAcquire resets nothing.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_USER_HEROS_CONSTELLATION_NFY : SUB_PACKET, global::Core.Memory.IPoolable
    {
        public clHeroConstellation[] LeaderConstellation = new clHeroConstellation[(int)eLEADER_SKILL_INDEX.MAX];

        public GS_USER_HEROS_CONSTELLATION_NFY()
        {
            for (int i = 0; i < LeaderConstellation.Length; i++) LeaderConstellation[i] = new clHeroConstellation();
        }

        public void OnAcquire()
        {
        }

        public void OnRelease()
        {
        }
    }
}
