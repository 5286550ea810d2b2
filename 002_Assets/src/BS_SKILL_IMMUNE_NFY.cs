/*
 * Holds a character unique, a skill unique and an ImmuneType. OnAcquire zeroes all three.
 */
using System;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_SKILL_IMMUNE_NFY : IPoolable
    {
        public Int64 i64CharUnique;
        public Int64 i64SkillUnique;
        public int ImmuneType;

        public BS_SKILL_IMMUNE_NFY()
        {
        }

        public void OnAcquire()
        {
            i64CharUnique = 0;
            i64SkillUnique = 0;
            ImmuneType = 0;
        }

        public void OnRelease()
        {
        }
    }
}
