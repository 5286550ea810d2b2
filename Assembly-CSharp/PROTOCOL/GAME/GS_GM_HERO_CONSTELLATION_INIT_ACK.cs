/*
 * Pooled answer with a result, hero ID, character kind, constellation level, tier index and a
 * clHeroConstellation created once; OnAcquire zeroes the five plain fields but leaves
 * LeaderConstellation as its last use left it.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_GM_HERO_CONSTELLATION_INIT_ACK : global::Core.Memory.IPoolable
    {
        public int i32Result;
        public long i64HeroID;
        public int i32CharKind;
        public byte byConstellationLv;
        public short i16TierIndex;
        public clHeroConstellation LeaderConstellation = new clHeroConstellation();

        public void OnAcquire()
        {
            i32Result = 0;
            i64HeroID = 0;
            i32CharKind = 0;
            byConstellationLv = 0;
            i16TierIndex = 0;
        }

        public void OnRelease()
        {
        }
    }
}
