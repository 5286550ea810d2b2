/*
 * Holds attacker and target ids, double damage and HP, a hit type, a skill id and a 3D position as
 * a poolable object.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;

    public class BS_EPU_SKILL_HIT_ACK : IPoolable
    {
        public long Unique = -1;
        public long TargetUnique = -1;
        public double Damage;
        public byte byHitType;
        public double HP;
        public long SkillUnique;
        public float x;
        public float y;
        public float z;

        public void OnAcquire()
        {
            // The two actor ids reset to -1, while SkillUnique resets to 0.
            Unique = -1;
            TargetUnique = -1;
            Damage = 0;
            byHitType = 0;
            HP = 0;
            SkillUnique = 0;
            x = 0;
            y = 0;
            z = 0;
        }

        public void OnRelease()
        {
        }
    }
}
