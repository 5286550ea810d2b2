/*
 * Defines pooled message classes for per-actor actions in PvP battles. The fields carry actor
 * identifiers, target identifiers, positions, animation numbers, damage, HP and buff amounts. Each
 * class implements Core.Memory.IPoolable: OnAcquire resets the fields, and OnRelease is empty.
 * Most classes identify the acting actor by Unique and, where present, the other actor by
 * TargetUnique, both starting at -1. BS_PVP_EPU_USE_SKILL_HIT_REQ and
 * BS_PVP_EPU_SKILLBULLET_REMOVE_NFY use 0 for Unique instead. Most REQ classes also carry a battle
 * identifier, whose capitalization varies between classes, while most ACK and NFY classes leave it
 * out.
 */
using System;
using Teldetec.COMMON;


namespace PROTOCOL.BATTLE
{
    /// <summary>
    /// Unique resets to -1, but BattleUnique resets to 0. The two fields therefore use different
    /// reset values.
    /// </summary>
    public class BS_PVP_EPU_NONE_REQ : Core.Memory.IPoolable
    {
        public long BattleUnique;
        public long Unique = -1;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
            BattleUnique = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Carries only the actor identifier, with -1 as its start and reset value.
    /// </summary>
    public class BS_PVP_EPU_NONE_ACK : Core.Memory.IPoolable
    {
        public long Unique = -1;


        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
        }

        public void OnRelease()
        {


        }

        #endregion
    }



    /// <summary>
    /// isForced is set to false twice: by its initializer for a new object and by OnAcquire for a
    /// reused one.
    /// </summary>
    public class BS_PVP_EPU_STAY_REQ : Core.Memory.IPoolable
    {
        public long Battleunique;
        public long Unique = -1;
        public bool isForced = false;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = -1;
            isForced = false;
        }

        public void OnRelease()
        {


        }

        #endregion
    }


    /// <summary>
    /// Has the same fields as BS_PVP_EPU_STAY_REQ, minus the battle identifier.
    /// </summary>
    public class BS_PVP_EPU_STAY_ACK : Core.Memory.IPoolable
    {
        public long Unique = -1;
        public bool isForced = false;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
            isForced = false;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Carries only the actor identifier, which resets to -1.
    /// </summary>
    public class BS_PVP_EPU_ANI_MOTION_ACK : Core.Memory.IPoolable
    {
        public long Unique = -1;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
        }

        public void OnRelease()
        {


        }

        #endregion
    }



    /// <summary>
    /// Has the same fields as BS_PVP_ACTOR_POS_CHECK_ACK, including the battle identifier, with a
    /// full x, y, z position.
    /// </summary>
    public class BS_PVP_ACTOR_POS_CHECK_REQ : Core.Memory.IPoolable
    {

        public long Battleunique;
        public long Unique = -1;
        public float x;
        public float y;
        public float z;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = -1;
            x = 0;
            y = 0;
            z = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }


    /// <summary>
    /// Keeps the battle identifier, unlike most ACK classes in this file. All five fields reset the
    /// same way as in the REQ class.
    /// </summary>
    public class BS_PVP_ACTOR_POS_CHECK_ACK : Core.Memory.IPoolable
    {

        public long Battleunique;
        public long Unique = -1;
        public float x;
        public float y;
        public float z;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = -1;
            x = 0;
            y = 0;
            z = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Its layout matches BS_PVP_EPU_MOVETOPOS_REQ field for field. The two types differ only in
    /// name.
    /// </summary>
    public class BS_PVP_EPU_MOVETO_REQ : Core.Memory.IPoolable
    {
        public long Battleunique;
        public long Unique = -1;
        public float x;
        public float y;
        public float z;


        #region IPoolable 멤버

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = -1;
            x = 0;
            y = 0;
            z = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Has the REQ fields minus the battle identifier. It has no bReserve flag, unlike the
    /// MOVETOPOS ACK and NFY classes.
    /// </summary>
    public class BS_PVP_EPU_MOVETO_ACK : Core.Memory.IPoolable
    {
        public long Unique = -1;
        public float x;
        public float y;
        public float z;


        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
            x = 0;
            y = 0;
            z = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }


    public class BS_PVP_EPU_MOVETOPOS_REQ : Core.Memory.IPoolable
    {
        public long Battleunique;
        public long Unique = -1;
        public float x;
        public float y;
        public float z;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = -1;
            x = 0;
            y = 0;
            z = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Adds a bReserve flag to the position. BS_PVP_EPU_MOVETOPOS_NFY has exactly the same fields.
    /// </summary>
    public class BS_PVP_EPU_MOVETOPOS_ACK : Core.Memory.IPoolable
    {
        public long Unique = -1;
        public float x;
        public float y;
        public float z;
        public bool bReserve;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
            x = 0;
            y = 0;
            z = 0;
            bReserve = false;
        }

        public void OnRelease()
        {


        }

        #endregion
    }


    /// <summary>
    /// Has the same fields and reset as BS_PVP_EPU_MOVETOPOS_ACK, declared as a separate type.
    /// </summary>
    public class BS_PVP_EPU_MOVETOPOS_NFY : Core.Memory.IPoolable
    {
        public long Unique = -1;
        public float x;
        public float y;
        public float z;
        public bool bReserve;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
            x = 0;
            y = 0;
            z = 0;
            bReserve = false;
        }

        public void OnRelease()
        {

        }

        #endregion
    }

    public class BS_PVP_EPU_USE_SKILL_HIT_REQ : Core.Memory.IPoolable
    {
        public long Battleunique;
        /// <summary>
        /// Unlike most classes here, Unique starts and resets at 0 rather than -1. Index is a
        /// 16-bit value.
        /// </summary>
        public long Unique = 0;
		public short Index;

		#region IPoolable 멤버

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = 0;
			Index = 0;
        }

        public void OnRelease()
        {
            

        }

        #endregion
    }

    
    /// <summary>
    /// Both the actor and the followed target start at -1. The battle identifier starts at 0.
    /// </summary>
    public class BS_PVP_EPU_MOVEFOLLOW_REQ : Core.Memory.IPoolable
    {
        public long Battleunique;
        public long Unique = -1;
        public long TargetUnique = -1;


        #region IPoolable 멤버

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = -1;
            TargetUnique = -1;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Has the REQ fields minus the battle identifier, with both identifiers resetting to -1.
    /// </summary>
    public class BS_PVP_EPU_MOVEFOLLOW_ACK : Core.Memory.IPoolable
    {
        public long Unique = -1;
        public long TargetUnique = -1;


        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
            TargetUnique = -1;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Holds only x and z, with no y component, plus a touch flag. All of them reset to 0 or false.
    /// </summary>
    public class BS_PVP_ATTACK_DIRECTION_REQ : Core.Memory.IPoolable
    {

        public long Battleunique;
        public long Unique = -1;
        public float x;
        public float z;
        public bool isTouch;


        #region IPoolable 멤버

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = -1;
            x = 0;
            z = 0;
            isTouch = false;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Pairs a reserve flag with an x, z position. All fields reset to 0 or false, except Unique,
    /// which resets to -1.
    /// </summary>
    public class BS_PVP_ATTACK_RESERVATION_REQ : Core.Memory.IPoolable
    {
        public long Battleunique;
        public long Unique = -1;
        public bool IsReserveAttack;
        public float x;
        public float z;


        #region IPoolable 멤버

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = -1;
            IsReserveAttack = false;
            x = 0;
            z = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }
    /// <summary>
    /// Names both attacker and target, starting at -1, with an x, z position and a move flag.
    /// </summary>
    public class BS_PVP_EPU_ATTACK_REQ : Core.Memory.IPoolable
    {

        public long Battleunique;
        public long Unique = -1;
        public long TargetUnique = -1;
        public float x;
        public float z;
        public bool isMove;


        #region IPoolable 멤버

        public void OnAcquire()
        {
            Battleunique = 0;
            Unique = -1;
            TargetUnique = -1;
            x = 0;
            z = 0;
            isMove = false;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Adds a forward direction on x and z and a byte animation number to the attack data. All
    /// reset to 0, except the two identifiers, which reset to -1.
    /// </summary>
    public class BS_PVP_EPU_ATTACK_ACK : Core.Memory.IPoolable
    {
        public long Unique = -1;
        public long TargetUnique = -1;
        public float x;
        public float z;
        public float forward_x;
        public float forward_z;
        public byte AniNum;


        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
            TargetUnique = -1;
            x = 0;
            z = 0;
            forward_x = 0;
            forward_z = 0;
            AniNum = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    public class BS_PVP_EPU_ATTACK_STAY_NFY : Core.Memory.IPoolable
    {
        public long Unique = -1;
        /// <summary>
        /// Signed byte, so negative values fit. It resets to 0.
        /// </summary>
        public sbyte animation;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
            animation = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Holds only the actor identifier, with no battle identifier.
    /// </summary>
    public class BS_PVP_EPU_DIE_REQ : Core.Memory.IPoolable
    {
        public long Unique = -1;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    public class BS_PVP_EPU_DIE_ACK : Core.Memory.IPoolable
    {
        public long Unique = -1;
        /// <summary>
        /// ForceDie is false both from its initializer and after OnAcquire.
        /// </summary>
        public bool ForceDie = false;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
            ForceDie = false;
        }

        public void OnRelease()
        {


        }

        #endregion
    }



    /// <summary>
    /// Has the same data as BS_PVP_EPU_SKILL_DAMAGE_HIT_NFY, but its hit type field is named
    /// byhitType instead of HitType. SkillUnique resets to 0 here.
    /// </summary>
    public class BS_PVP_EPU_SKILL_HIT_ACK : Core.Memory.IPoolable
    {
        public long Unique = -1;
        public long TargetUnique = -1;
        public float Damage;
        public byte byhitType;
        public float HP;
        public long SkillUnique;

        public float x;
        public float y;
        public float z;

        public bool isEnvironment = false;
        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
            TargetUnique = -1;
            Damage = 0;
            byhitType = 0;
            HP = 0;
            SkillUnique = 0;

            x = 0;
            y = 0;
            z = 0;

            isEnvironment = false;
        }

        public void OnRelease()
        {


        }

        #endregion
    }

    /// <summary>
    /// Carries the buff's per-stat amounts and its apply time. Identifiers here, including
    /// SkillUnique, reset to -1, unlike the 0 used in BS_PVP_EPU_SKILL_HIT_ACK.
    /// </summary>
    public class BS_PVP_EPU_SKILL_HIT_BUFF_ACK : Core.Memory.IPoolable
    {
        public long Unique = -1;
        public long AttackUnique = -1;
        public long SkillUnique = -1;
        public float ApplyTime;

        public float Damage;
        public float Attack_Min;	            // 최소 공격력 증가량
        public float Attack_Max;	            // 최대 공격력 증가량
        public float AttackSpeed;	            // 공격 속도 배율 증가량
        public float P_Defense;	            // 물리 방어력 증가량
        public float M_Defense;	            // 마법 방어력 증가량
        public float MoveSpeed;	            // 이동속도 증가량
        public float P_Critical;	            // 물리 크리티컬 비율 증가량
        public float M_Critical;	            // 마법 크리티컬 비율 증가량
        public float P_EvadeRate;	            // 물리 회피율 증가량
        public float P_HitRate;	            // 물리 명중률 증가량
        public float Aggro;		            // 어그로 증가량
        public float dotDamage;	            // 도트뎀 증가량

        public byte hitType = 0;                       // 데미지 타입
        public float HP;
        /// <summary>
        /// Starts at 1 rather than 0, unlike every other numeric field in this class. OnAcquire
        /// must keep restoring 1f, or a reused instance would carry a size of 0.
        /// </summary>
        public float ModelSize = 1f;

        public byte effectProgress = 0;               // 버프 이상 형태인지 아닌지를 체크해줌
        public byte pose = 0;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
            AttackUnique = -1;
            SkillUnique = -1;
            ApplyTime = 0;
            Damage = 0;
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
            dotDamage = 0;

            hitType = 0;
            HP = 0;
            ModelSize = 1f;

            effectProgress = 0;
            pose = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }


    /// <summary>
    /// Has the same fields as BS_PVP_EPU_SKILL_HIT_ACK with the same resets. Only the name of the
    /// hit type field differs.
    /// </summary>
    public class BS_PVP_EPU_SKILL_DAMAGE_HIT_NFY : Core.Memory.IPoolable
    {
        public long Unique = -1;
        public long TargetUnique = -1;
        public float Damage;
        public byte HitType;
        public float HP;
        public long SkillUnique;
        public float x;
        public float y;
        public float z;

        public bool isEnvironment = false;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
            TargetUnique = -1;
            Damage = 0;
            HitType = 0;
            HP = 0;
            SkillUnique = 0;

            x = 0;
            y = 0;
            z = 0;

            isEnvironment = false;
        }

        public void OnRelease()
        {


        }

        #endregion
    }


    /// <summary>
    /// Unique has no initializer and resets to 0, not -1.
    /// </summary>
    public class BS_PVP_EPU_SKILLBULLET_REMOVE_NFY : Core.Memory.IPoolable
    {
        public long Unique;

        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = 0;
        }

        public void OnRelease()
        {

        }

        #endregion
    }

    /// <summary>
    /// Carries hit damage, remaining HP, an x, z position and an animation byte. Both identifiers
    /// reset to -1.
    /// </summary>
    public class BS_PVP_EPU_HIT_NFY : Core.Memory.IPoolable
    {
        public long Unique = -1;
        public long TargetUnique = -1;
        public float Damage;
        public byte hitType;
        public float HP;
        public float x;
        public float z;
        public byte AniNum;


        #region IPoolable 멤버

        public void OnAcquire()
        {
            Unique = -1;
            TargetUnique = -1;
            Damage = 0;
            hitType = 0;
            HP = 0;
            x = 0;
            z = 0;
            AniNum = 0;
        }

        public void OnRelease()
        {


        }

        #endregion
    }
}
