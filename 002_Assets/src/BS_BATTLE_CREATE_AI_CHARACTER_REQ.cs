/*
 * Carries i64BattleUnique, i32Kind1, i32Kind2 and i32Level as plain values. OnAcquire zeroes all
 * four, and OnRelease does nothing.
 */
using Core.Memory;
using Teldetec.COMMON;

namespace PROTOCOL.BATTLE
{
    public class BS_BATTLE_CREATE_AI_CHARACTER_REQ : IPoolable
    {
        public long i64BattleUnique;
        public int i32Kind1;
        public int i32Kind2;
        public int i32Level;

        public BS_BATTLE_CREATE_AI_CHARACTER_REQ()
        {
        }

        public void OnAcquire()
        {
            i64BattleUnique = 0;
            i32Kind1 = 0;
            i32Kind2 = 0;
            i32Level = 0;
        }

        public void OnRelease()
        {
        }
    }
}
