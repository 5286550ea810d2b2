/*
 * Pairs a character unique with a skill unique. OnAcquire sets both to 0, and OnRelease does
 * nothing.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_BATTLE_PROBLEM_TAG_NFY : IPoolable
    {
        public long i64CharUnique;
        public long i64SkillUnique;

        public BS_BATTLE_PROBLEM_TAG_NFY()
        {
        }

        public void OnAcquire()
        {
            i64CharUnique = 0;
            i64SkillUnique = 0;
        }

        public void OnRelease()
        {
        }
    }
}
