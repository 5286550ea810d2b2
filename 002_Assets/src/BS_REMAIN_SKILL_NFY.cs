/*
 * Holds a character unique, a 16-bit skill index and a 64-bit CoolTime. OnAcquire zeroes all
 * three.
 */
using System;
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_REMAIN_SKILL_NFY : IPoolable
    {
        public Int64 i64CharUnique;
        public Int16 i16SkillIndex;
        public Int64 CoolTime;

        public BS_REMAIN_SKILL_NFY()
        {

        }

        public void OnAcquire()
        {
            i64CharUnique = 0;
            i16SkillIndex = 0;
            CoolTime = 0;
        }

        public void OnRelease()
        {
        }

    }
}
