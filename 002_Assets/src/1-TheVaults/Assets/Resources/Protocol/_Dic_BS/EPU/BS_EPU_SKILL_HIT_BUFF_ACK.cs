/*
 * Holds one buff application as a poolable object: target, attacker and skill ids, an apply time,
 * a set of stat values, damage-over-time damage with a hit type and HP, a progress byte, a model
 * size, a pose byte and a flag. OnAcquire resets every field in place.
 */
namespace PROTOCOL.BATTLE
{
    using Core.Memory;
    using UnityEngine;

    public class BS_EPU_SKILL_HIT_BUFF_ACK : IPoolable
    {
        public long Unique = -1;
        public long AttackUnique = -1;
        public long SkillUnique = -1;

        /// <summary>
        /// The stat fields from ApplyTime to Aggro are all floats and all reset to 0.
        /// </summary>
        public float ApplyTime;
        public float Attack_Min;
        public float Attack_Max;
        public float AttackSpeed;
        public float P_Defense;
        public float M_Defense;
        public float MoveSpeed;
        public float P_Critical;
        public float M_Critical;
        public float P_EvadeRate;
        public float P_HitRate;
        public float Aggro;
        public double dotDamage;
        public byte hitType;
        public double HP;
        public byte effectProgress;

        /// <summary>
        /// ModelSize resets to 1.0, not 0; besides the three ids at -1, it is the only field with a
        /// nonzero reset value.
        /// </summary>
        public float ModelSize = 1.0f;
        public byte pose = 0;
        public bool bApplyBnD = false;

        public void OnAcquire()
        {
            // The three ids reset to -1, matching their initializers.
            Unique = -1;
            AttackUnique = -1;
            SkillUnique = -1;

            ApplyTime = 0;
            Attack_Min = 0;
            Attack_Max = 0;
            AttackSpeed = 0;
            P_Defense = 0;
            M_Defense = 0;
            MoveSpeed = 0;
            P_Critical = 0;
            M_Critical = 0;
            P_EvadeRate = 0;
            P_HitRate = 0;
            Aggro = 0;
            dotDamage = 0.0f;
            hitType = 0;
            HP = 0.0f;
            effectProgress = 0;

            ModelSize = 1.0f;

            pose = 0;
            bApplyBnD = false;
        }

        public void OnRelease()
        {

        }
    }
}
