/*
 * Holds attacker and target ids, float damage and HP, a hit type, a skill id and a 3D position as
 * a poolable object.
 */
using Core.Memory;

namespace PROTOCOL.BATTLE
{
    public class BS_EPU_SKILL_DAMAGE_HIT_NFY : IPoolable
    {
        public long Unique = -1;
        public long TargetUnique = -1;
        public float Damage;
        public byte HitType;
        public float HP;

        public long SkillUnique = 0;
        /// <summary>
        /// The coordinates have explicit 0 initializers, matching what OnAcquire sets them back to.
        /// </summary>
        public float x = 0;
        public float y = 0;
        public float z = 0;

        public void OnAcquire()
        {
            // Only the two actor ids reset to -1; SkillUnique resets to 0.
            Unique = -1;
            TargetUnique = -1;
            Damage = 0;
            HitType = 0;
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
