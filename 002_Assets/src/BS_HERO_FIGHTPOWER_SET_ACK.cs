/*
 * Holds a hero ID, i32FightPower and an i32Result. OnAcquire zeroes the first two and puts the
 * result at -1, matching its initializer.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_HERO_FIGHTPOWER_SET_ACK : IPoolable
    {
        public long i64HeroID;
        public int i32FightPower;
        public int i32Result = -1;

        public BS_HERO_FIGHTPOWER_SET_ACK()
        {
        }

        public void OnAcquire()
        {
            i64HeroID = 0;
            i32FightPower = 0;
            i32Result = -1;
        }

        public void OnRelease()
        {
        }
    }
}
