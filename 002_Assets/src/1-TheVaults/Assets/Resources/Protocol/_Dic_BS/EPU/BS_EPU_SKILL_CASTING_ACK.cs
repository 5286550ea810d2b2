/*
 * Holds a caster id, a short skill index, a leader flag and a 3D position as a poolable object.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_EPU_SKILL_CASTING_ACK : IPoolable
    {
        public long Unique = -1;
        public short SkillIndex;
        public bool LeaderSkill;
        public float x;
        public float y;
        public float z;

        public void OnAcquire()
        {
            // Only Unique resets to -1; the other fields reset to 0 or false.
            Unique = -1;
            this.SkillIndex = 0;
            this.LeaderSkill = false;
            x = 0;
            y = 0;
            z = 0;
        }

        public void OnRelease()
        {
        }
    }

}
