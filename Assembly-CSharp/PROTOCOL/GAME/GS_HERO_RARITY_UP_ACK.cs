/*
 * Poolable answer with a result code, a hero ID and that hero's rarity, potential and fight power;
 * OnAcquire zeroes all five fields.
 */
using Teldetec.COMMON;

namespace PROTOCOL.GAME
{
    public class GS_HERO_RARITY_UP_ACK : global::Core.Memory.IPoolable
    {
        public int Result;
        public long HeroID;
        public byte CurRarity;
        public int CurPotential;
        public int FightPower;

        public void OnAcquire()
        {
            Result = 0;
            HeroID = 0;
            CurRarity = 0;
            CurPotential = 0;
            FightPower = 0;
        }

        public void OnRelease()
        {
        }
    }
}
