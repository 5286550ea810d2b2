/*
 * Holds a hero ID, i64AfterExp and an i32Result. OnAcquire zeroes the two longs and puts the
 * result back at -1.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_HERO_EXP_SET_ACK : IPoolable
    {
        public long i64HeroID;
        public long i64AfterExp;
        public int i32Result = -1;

        public BS_HERO_EXP_SET_ACK()
        {

        }

        public void OnAcquire()
        {
            i64AfterExp = 0;
            i64HeroID = 0;
            i32Result = -1;
        }

        public void OnRelease()
        {
        }
    }
}
