/*
 * Passive skill data: a skill record with a value field and an fInc_ field for each combat stat,
 * plus main and sub conditions (type, value, increment), a target type, an array of effect entries
 * and an apply flag. OnAcquire puts a skill in its reset state: level 1, every number 0, both
 * conditions NONE, target MYSELF, the apply flag false and a freshly allocated effect array. Add
 * overwrites one skill with another's values, copying the numbers by value but sharing the effect
 * array.
 */
using UnityEngine;

namespace Teldetec.COMMON
{
    /// <summary>
    /// Effect entry with no reset method; its fields keep C# defaults until written.
    /// </summary>
    public class cl_PASSIVE_EFFECT_INFO
    {
        public byte byType;                 // PassiveEffectType
        public float fValue;                  // effect value
        public float fInc;
    }

    public class cl_PASSIVE_SKILL
    {
        //unique
        public long i64Unique;
        public int i32Grade;
        /// <summary>
        /// Level is 1 on construction and after OnAcquire, while grade and unique reset to 0.
        /// </summary>
        public int i32Level = 1;

        //apply time
        public float fApplyTime;

        //attack
        public float fAttack;
        /// <summary>
        /// Every stat from attack to magic critical is a value/fInc_ pair. OnAcquire zeroes both
        /// halves and Add copies both, so a new stat needs a line in each method.
        /// </summary>
        public float fInc_Attack;

        //p_defense
        public float fP_Defense;
        public float fInc_P_Defense;

        //m_defense
        public float fM_Defense;
        public float fInc_M_Defense;

        //attack_speed
        public float fAttackSpeed;
        public float fInc_AttackSpeed;

        //move_speed
        public float fMoveSpeed;
        public float fInc_MoveSpeed;

        //p_hit_rate
        public float fP_HitRate;
        public float fInc_P_HitRate;

        //p_evade_rate
        public float fP_EvadeRate;
        public float fInc_P_EvadeRate;

        //p_critical
        public float fP_Critical;
        public float fInc_P_Critical;

        //m_critical
        public float fM_Critical;
        public float fInc_M_Critical;

        //논리/시스템적
        //main condition
        public PassiveConditionType byMainCondition_Type;
        public float fMainCondition_Value;
        /// <summary>
        /// Main and sub conditions each have a type, a value and an increment, reset to NONE, 0 and
        /// 0.
        /// </summary>
        public float fMainCondition_Inc;

        //sub condition
        public PassiveConditionType bySubCondition_Type;
        public float fSubCondition_Value;
        public float fSubCondition_Inc;

        //target(기술사용자 위치적 기준)
        public PassiveTargetType byTargetType;

        //효과 정보(이펙트 + 최대 4개 종류)
        public cl_PASSIVE_EFFECT_INFO[] PassiveEffectInfo;

        //처리
        public bool bCheckApply;

        /// <summary>
        /// Must run before the effect array is used: the field has no initializer, so it is null on
        /// a new object.
        /// </summary>
        public void OnAcquire()
        {
            i64Unique = 0;
            i32Grade = 0;
            i32Level = 1;

            fApplyTime = 0f;

            fAttack = 0f;
            fInc_Attack = 0f;

            fP_Defense = 0f;
            fInc_P_Defense = 0f;

            fM_Defense = 0f;
            fInc_M_Defense = 0f;

            fAttackSpeed = 0f;
            fInc_AttackSpeed = 0f;

            fMoveSpeed = 0f;
            fInc_MoveSpeed = 0f;

            fP_HitRate = 0f;
            fInc_P_HitRate = 0f;

            fP_EvadeRate = 0f;
            fInc_P_EvadeRate = 0f;

            fP_Critical = 0f;
            fInc_P_Critical = 0f;

            fM_Critical = 0f;
            fInc_M_Critical = 0f;

            byMainCondition_Type = PassiveConditionType.NONE;
            fMainCondition_Value = 0f;
            fMainCondition_Inc = 0f;

            bySubCondition_Type = PassiveConditionType.NONE;
            fSubCondition_Value = 0f;
            fSubCondition_Inc = 0f;

            byTargetType = PassiveTargetType.MYSELF;
            // Allocates a new five-slot array each time. The slots start null and nothing here
            // fills them, and any earlier array is dropped rather than cleared.
            PassiveEffectInfo = new cl_PASSIVE_EFFECT_INFO[5];

            bCheckApply = false;
        }

        public void OnRelease()
        {
            
        }
        /// <summary>
        /// Scalars and enum values are copied by value, but PassiveEffectInfo is assigned by
        /// reference. Afterwards both skills hold one shared array, and entries written through
        /// either are seen by both. A later OnAcquire on either skill gives it a new array and ends
        /// the sharing. The source must be non-null.
        /// </summary>
        public void Add(cl_PASSIVE_SKILL _DB_PASSIVE_SKILL)
        {
            this.i64Unique = _DB_PASSIVE_SKILL.i64Unique;
            this.i32Grade = _DB_PASSIVE_SKILL.i32Grade;
            this.i32Level = _DB_PASSIVE_SKILL.i32Level;

            this.fApplyTime = _DB_PASSIVE_SKILL.fApplyTime;

            this.fAttack = _DB_PASSIVE_SKILL.fAttack;
            this.fInc_Attack = _DB_PASSIVE_SKILL.fInc_Attack;

            this.fP_Defense = _DB_PASSIVE_SKILL.fP_Defense;
            this.fInc_P_Defense = _DB_PASSIVE_SKILL.fInc_P_Defense;

            this.fM_Defense = _DB_PASSIVE_SKILL.fM_Defense;
            this.fInc_M_Defense = _DB_PASSIVE_SKILL.fInc_M_Defense;

            this.fAttackSpeed = _DB_PASSIVE_SKILL.fAttackSpeed;
            this.fInc_AttackSpeed = _DB_PASSIVE_SKILL.fInc_AttackSpeed;

            this.fMoveSpeed = _DB_PASSIVE_SKILL.fMoveSpeed;
            this.fInc_MoveSpeed = _DB_PASSIVE_SKILL.fInc_MoveSpeed;

            this.fP_HitRate = _DB_PASSIVE_SKILL.fP_HitRate;
            this.fInc_P_HitRate = _DB_PASSIVE_SKILL.fInc_P_HitRate;

            this.fP_EvadeRate = _DB_PASSIVE_SKILL.fP_EvadeRate;
            this.fInc_P_EvadeRate = _DB_PASSIVE_SKILL.fInc_P_EvadeRate;

            this.fP_Critical = _DB_PASSIVE_SKILL.fP_Critical;
            this.fInc_P_Critical = _DB_PASSIVE_SKILL.fInc_P_Critical;

            this.fM_Critical = _DB_PASSIVE_SKILL.fM_Critical;
            this.fInc_M_Critical = _DB_PASSIVE_SKILL.fInc_M_Critical;

            this.byMainCondition_Type = _DB_PASSIVE_SKILL.byMainCondition_Type;
            this.fMainCondition_Value = _DB_PASSIVE_SKILL.fMainCondition_Value;
            this.fMainCondition_Inc = _DB_PASSIVE_SKILL.fMainCondition_Inc;


            this.bySubCondition_Type = _DB_PASSIVE_SKILL.bySubCondition_Type;
            this.fSubCondition_Value = _DB_PASSIVE_SKILL.fSubCondition_Value;
            this.fSubCondition_Inc = _DB_PASSIVE_SKILL.fSubCondition_Inc;

            this.byTargetType = _DB_PASSIVE_SKILL.byTargetType;
            this.PassiveEffectInfo = _DB_PASSIVE_SKILL.PassiveEffectInfo;
            this.bCheckApply = _DB_PASSIVE_SKILL.bCheckApply;
        }
    }
}
