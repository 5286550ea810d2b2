/*
 * Holds caster, target and skill ids, a short skill index, an effect flag and a 3D position as a
 * poolable object.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_EPU_SKILL_EFFECT_ACK : IPoolable
    {
        public long Unique = -1;
        public long TargetUnique = -1;
        public long SkillUnique = -1;
        public short i16SkillIndex;
        public bool UseEffect;
        public float x;
        public float y;
        public float z;

        public void OnAcquire()
        {
            // All three ids reset to -1, SkillUnique included; the index, flag and position reset
            // to 0 or false.
            Unique = -1;
            TargetUnique = -1;
            SkillUnique = -1;

            this.i16SkillIndex = 0;
            UseEffect = false;
            x = 0;
            y = 0;
            z = 0;
        }

        public void OnRelease()
        {

        }
    }
}
