/*
 * Poolable answer with a hero's constellation values: result codes, tier index and count, level,
 * potential totals, fight power and a constellation array. The constructor fills the array once,
 * and OnAcquire resets only the scalar fields.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_HERO_CONSTELLATION_TIER_UP_ACK : global::Core.Memory.IPoolable
    {
        public int Result;
        public int SubResult;
        public long HeroID;
        public short TierIndex;
        public short TierCount;
        public byte ConstellationLv;
        public long TotalUsePotential;
        public int CurPotential;
        public int FightPower;
        /// <summary>
        /// One slot per index below eLEADER_SKILL_INDEX.MAX; this class never resizes or replaces
        /// the array.
        /// </summary>
        public clHeroConstellation[] LeaderConstellation = new clHeroConstellation[(int)eLEADER_SKILL_INDEX.MAX];

        public GS_HERO_CONSTELLATION_TIER_UP_ACK()
        {
            // Fills every slot so that no element starts null; the loop follows Length, so a
            // change to the enum's MAX needs no change here.
            for (int i = 0; i < LeaderConstellation.Length; i++) LeaderConstellation[i] = new clHeroConstellation();
        }

        public void OnAcquire()
        {
            Result = 0;
            SubResult = 0;
            HeroID = 0;
            TierIndex = 0;
            TierCount = 0;
            ConstellationLv = 0;
            TotalUsePotential = 0;
            CurPotential = 0;
            FightPower = 0;
        }

        public void OnRelease()
        {
        }
    }
}
