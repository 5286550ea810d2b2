/*
 * Pairs a character unique with a skill unique, both Int64. OnAcquire zeroes both.
 */
using System;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_PVP_BATTLE_PROBLEM_TAG_NFY : IPoolable
    {
        public Int64 i64CharUnique;
        public Int64 i64SkillUnique;

        public BS_PVP_BATTLE_PROBLEM_TAG_NFY()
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
