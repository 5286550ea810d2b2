/*
 * Holds one battle_skill_detail row, a skill's values at one grade. SetData reads every field at
 * the position its eCOLUMN member names, so the enum order must match the table's column order
 * while the order of the calls does not. Most values come in pairs, a base value and an Inc_ value
 * in the next column; SetData only stores them. The last three columns fill the x, y and z of
 * vGrid_Size.
 */
using Teldetec.COMMON;
using UnityEngine;
using ValtaNix;

/// <summary>A row of battle_skill_detail: a skill's numbers at one grade (key siSkillUnique, siGrade).</summary>
public class NrTableBattle_Skill_Detail
{
	/// <summary>
	/// Members are numbered from 0 in order, so eSkillUnique is column 0, eDamage column 9 and
	/// eGrid_Size_Z column 89, 90 columns in all; inserting a member moves every column after it.
	/// </summary>
	public enum eCOLUMN
	{
		eSkillUnique,
		eGrade,
		eDamageCount,
		eMultiShot_Count,
		/// <summary>
		/// Columns 4 to 7 describe the summon: its type, unique, count and lifetime.
		/// </summary>
		eSummonType,
		eSummonUnique,
		eSummonCount,
		eSummonLifeTime,
		/// <summary>
		/// Column 8 is read into a Pose enum.
		/// </summary>
		ePose,
		/// <summary>
		/// Columns 9 to 12 are two base and Inc_ pairs, damage and damage_p_atk.
		/// </summary>
		eDamage,
		eInc_Damage,
		edamage_p_atk,
		eInc_damage_p_atk,
		/// <summary>
		/// Columns 13 and 14 are single values between the pairs.
		/// </summary>
		eApplyTime,
		eDotInterval,
		/// <summary>
		/// Columns 15 to 22 are four more pairs: dot damage, dot heal, heal and aggro.
		/// </summary>
		eDotDamage,
		eInc_DotDamage,
		eDotHeal,
		eInc_DotHeal,
		eHeal,
		eInc_Heal,
		eAggro,
		eInc_Aggro,
		/// <summary>
		/// Columns 23 to 34, from the area scale to the multishot angle, are single values with no
		/// Inc_ partner.
		/// </summary>
		eAreaScale,
		eAspectRation,
		eRange,
		/// <summary>
		/// The cool time is column 26 and the casting time column 27; the cool time reduction
		/// further down is a separate pair at 63 and 64.
		/// </summary>
		eCoolTime,
		eCastingTime,
		eInterval,
		eHitTime,
		eBullet_Range,
		eBullet_Speed,
		eGrid_ApplyTime,
		eModel_Size,
		eMultiShot_Angle,
		/// <summary>
		/// From column 35 to column 86 every value is a base followed by its Inc_ column, 26 pairs
		/// in all.
		/// </summary>
		eStateProblem_Rate,
		eInc_StateProblem_Rate,
		eAttack,
		eInc_Attack,
		eAttackSpeed,
		eInc_AttackSpeed,
		eP_Defense,
		eInc_P_Defense,
		eM_Defense,
		eInc_M_Defense,
		eMoveSpeed,
		eInc_MoveSpeed,
		eP_Critical,
		eInc_P_Critical,
		eM_Critical,
		eInc_M_Critical,
		eP_EvadeRate,
		eInc_P_EvadeRate,
		eP_HitRate,
		eInc_P_HitRate,
		eAddDamage,
		eInc_AddDamage,
		eReduceHitDamage,
		eInc_ReduceHitDamage,
		eAddPhyCriDamage,
		eInc_AddPhyCriDamage,
		eAddSkillCriDamage,
		eInc_AddSkillCriDamage,
		eReduceCoolTime,
		eInc_ReduceCoolTime,
		eAddPhyHPDrain,
		eInc_AddPhyHPDrain,
		eAddSkillHPDrain,
		eInc_AddSkillHPDrain,
		eReducePhyCriHitChance,
		eInc_ReducePhyCriHitChance,
		eReduceSkillCriHitChance,
		eInc_ReduceSkillCriHitChance,
		eIgnorePhyDefDamage,
		eInc_IgnorePhyDefDamage,
		eIgnoreSkillDefDamage,
		eInc_IgnoreSkillDefDamage,
		eHPRegen,
		eInc_HPRegen,
		eReflectPhyDamage,
		eInc_ReflectPhyDamage,
		eReflectSkillDamage,
		eInc_ReflectSkillDamage,
		eReduceProblem,
		eInc_ReduceProblem,
		eReduceProblemTime,
		eInc_ReduceProblemTime,
		/// <summary>
		/// The grid size is split over columns 87 to 89 and read into one Vector3.
		/// </summary>
		eGrid_Size_X,
		eGrid_Size_Y,
		eGrid_Size_Z,
	}

	/// <summary>
	/// With siGrade, the key of the row.
	/// </summary>
	public short siSkillUnique;
	/// <summary>
	/// A byte, so grades run from 0 to 255.
	/// </summary>
	public byte siGrade;
	public int siDamageCount;
	public int siMultiShot_Count;
	/// <summary>
	/// Read from column 4 as an enum; NONE is only the initializer.
	/// </summary>
	public eSummonType eSummonType = eSummonType.NONE;
	public int siSummonUnique;
	public int siSummonCount;
	/// <summary>
	/// A float, unlike the int summon fields around it.
	/// </summary>
	public float siSummonLifeTime;
	/// <summary>
	/// Read from column 8; Pose.Base is only the initializer.
	/// </summary>
	public Pose ePose = Pose.Base;
	public float fDamage;
	/// <summary>
	/// Read from column 10, right after fDamage.
	/// </summary>
	public float fInc_Damage;
	public float damage_p_atk;
	public float fInc_damage_p_atk;
	/// <summary>
	/// Read from column 13 as a single value.
	/// </summary>
	public float fApplyTime;
	public float fDotInterval;
	public float fDotDamage;
	public float fInc_DotDamage;
	public float fDotHeal;
	public float fInc_DotHeal;
	public float fHeal;
	public float fInc_Heal;
	public float fAggro;
	public float fInc_Aggro;
	/// <summary>
	/// Read from column 23, the first of the single values that have no Inc_ column.
	/// </summary>
	public float fAreaScale;
	public float fAspectRation;
	public float fRange;
	public float fCoolTime;
	public float fCastingTime;
	public float fInterval;
	public float fHitTime;
	public float fBullet_Range;
	public float fBullet_Speed;
	public float fGrid_ApplyTime;
	public float fModel_Size;
	public float fMultiShot_Angle;
	/// <summary>
	/// Read from column 35, where the run of 26 base and Inc_ pairs begins.
	/// </summary>
	public float fStateProblem_Rate;
	public float fInc_StateProblem_Rate;
	/// <summary>
	/// The attack pair is columns 37 and 38, the attack speed pair 39 and 40.
	/// </summary>
	public float fAttack;
	public float fInc_Attack;
	public float fAttackSpeed;
	public float fInc_AttackSpeed;
	public float fP_Defense;
	public float fInc_P_Defense;
	public float fM_Defense;
	public float fInc_M_Defense;
	public float fMoveSpeed;
	public float fInc_MoveSpeed;
	public float fP_Critical;
	public float fInc_P_Critical;
	public float fM_Critical;
	public float fInc_M_Critical;
	public float fP_EvadeRate;
	public float fInc_P_EvadeRate;
	public float fP_HitRate;
	public float fInc_P_HitRate;
	public float fAddDamage;
	public float fInc_AddDamage;
	public float fReduceHitDamage;
	public float fInc_ReduceHitDamage;
	public float fAddPhyCriDamage;
	public float fInc_AddPhyCriDamage;
	public float fAddSkillCriDamage;
	public float fInc_AddSkillCriDamage;
	/// <summary>
	/// Columns 63 and 64; separate from fCoolTime, which is column 26.
	/// </summary>
	public float fReduceCoolTime;
	public float fInc_ReduceCoolTime;
	public float fAddPhyHPDrain;
	public float fInc_AddPhyHPDrain;
	public float fAddSkillHPDrain;
	public float fInc_AddSkillHPDrain;
	public float fReducePhyCriHitChance;
	public float fInc_ReducePhyCriHitChance;
	public float fReduceSkillCriHitChance;
	public float fInc_ReduceSkillCriHitChance;
	public float fIgnorePhyDefDamage;
	public float fInc_IgnorePhyDefDamage;
	public float fIgnoreSkillDefDamage;
	public float fInc_IgnoreSkillDefDamage;
	public float fHPRegen;
	public float fInc_HPRegen;
	public float fReflectPhyDamage;
	public float fInc_ReflectPhyDamage;
	public float fReflectSkillDamage;
	public float fInc_ReflectSkillDamage;
	public float fReduceProblem;
	public float fInc_ReduceProblem;
	/// <summary>
	/// The last pair, columns 85 and 86.
	/// </summary>
	public float fReduceProblemTime;
	public float fInc_ReduceProblemTime;
	/// <summary>
	/// Starts at zero; its components come from the last three columns.
	/// </summary>
	public Vector3 vGrid_Size = Vector3.zero;

	/// <summary>
	/// Every read names its column through eCOLUMN rather than a running index, so moving a call
	/// does not change what it reads; only the enum order does.
	/// </summary>
	public void SetData(NDataReader.Row row)
	{
		// Columns 0 and 1 hold the row's key, the skill unique and the grade.
		row.GetColumn((int)eCOLUMN.eSkillUnique, ref siSkillUnique);
		row.GetColumn((int)eCOLUMN.eGrade, ref siGrade);
		row.GetColumn((int)eCOLUMN.eDamageCount, ref siDamageCount);
		row.GetColumn((int)eCOLUMN.eMultiShot_Count, ref siMultiShot_Count);
		// The enum columns are read straight into their enum fields.
		row.GetColumn((int)eCOLUMN.eSummonType, ref eSummonType);
		row.GetColumn((int)eCOLUMN.eSummonUnique, ref siSummonUnique);
		row.GetColumn((int)eCOLUMN.eSummonCount, ref siSummonCount);
		row.GetColumn((int)eCOLUMN.eSummonLifeTime, ref siSummonLifeTime);
		// Column 8 goes straight into the Pose field.
		row.GetColumn((int)eCOLUMN.ePose, ref ePose);
		row.GetColumn((int)eCOLUMN.eDamage, ref fDamage);
		row.GetColumn((int)eCOLUMN.eInc_Damage, ref fInc_Damage);
		row.GetColumn((int)eCOLUMN.edamage_p_atk, ref damage_p_atk);
		row.GetColumn((int)eCOLUMN.eInc_damage_p_atk, ref fInc_damage_p_atk);
		row.GetColumn((int)eCOLUMN.eApplyTime, ref fApplyTime);
		row.GetColumn((int)eCOLUMN.eDotInterval, ref fDotInterval);
		row.GetColumn((int)eCOLUMN.eDotDamage, ref fDotDamage);
		row.GetColumn((int)eCOLUMN.eInc_DotDamage, ref fInc_DotDamage);
		row.GetColumn((int)eCOLUMN.eDotHeal, ref fDotHeal);
		row.GetColumn((int)eCOLUMN.eInc_DotHeal, ref fInc_DotHeal);
		row.GetColumn((int)eCOLUMN.eHeal, ref fHeal);
		row.GetColumn((int)eCOLUMN.eInc_Heal, ref fInc_Heal);
		row.GetColumn((int)eCOLUMN.eAggro, ref fAggro);
		row.GetColumn((int)eCOLUMN.eInc_Aggro, ref fInc_Aggro);
		row.GetColumn((int)eCOLUMN.eAreaScale, ref fAreaScale);
		row.GetColumn((int)eCOLUMN.eAspectRation, ref fAspectRation);
		row.GetColumn((int)eCOLUMN.eRange, ref fRange);
		// Cool time and casting time are single columns, not pairs.
		row.GetColumn((int)eCOLUMN.eCoolTime, ref fCoolTime);
		row.GetColumn((int)eCOLUMN.eCastingTime, ref fCastingTime);
		row.GetColumn((int)eCOLUMN.eInterval, ref fInterval);
		row.GetColumn((int)eCOLUMN.eHitTime, ref fHitTime);
		row.GetColumn((int)eCOLUMN.eBullet_Range, ref fBullet_Range);
		row.GetColumn((int)eCOLUMN.eBullet_Speed, ref fBullet_Speed);
		row.GetColumn((int)eCOLUMN.eGrid_ApplyTime, ref fGrid_ApplyTime);
		row.GetColumn((int)eCOLUMN.eModel_Size, ref fModel_Size);
		row.GetColumn((int)eCOLUMN.eMultiShot_Angle, ref fMultiShot_Angle);
		// The pairs begin here and run to column 86 without a break.
		row.GetColumn((int)eCOLUMN.eStateProblem_Rate, ref fStateProblem_Rate);
		row.GetColumn((int)eCOLUMN.eInc_StateProblem_Rate, ref fInc_StateProblem_Rate);
		row.GetColumn((int)eCOLUMN.eAttack, ref fAttack);
		row.GetColumn((int)eCOLUMN.eInc_Attack, ref fInc_Attack);
		row.GetColumn((int)eCOLUMN.eAttackSpeed, ref fAttackSpeed);
		row.GetColumn((int)eCOLUMN.eInc_AttackSpeed, ref fInc_AttackSpeed);
		row.GetColumn((int)eCOLUMN.eP_Defense, ref fP_Defense);
		row.GetColumn((int)eCOLUMN.eInc_P_Defense, ref fInc_P_Defense);
		row.GetColumn((int)eCOLUMN.eM_Defense, ref fM_Defense);
		row.GetColumn((int)eCOLUMN.eInc_M_Defense, ref fInc_M_Defense);
		row.GetColumn((int)eCOLUMN.eMoveSpeed, ref fMoveSpeed);
		row.GetColumn((int)eCOLUMN.eInc_MoveSpeed, ref fInc_MoveSpeed);
		row.GetColumn((int)eCOLUMN.eP_Critical, ref fP_Critical);
		row.GetColumn((int)eCOLUMN.eInc_P_Critical, ref fInc_P_Critical);
		row.GetColumn((int)eCOLUMN.eM_Critical, ref fM_Critical);
		row.GetColumn((int)eCOLUMN.eInc_M_Critical, ref fInc_M_Critical);
		row.GetColumn((int)eCOLUMN.eP_EvadeRate, ref fP_EvadeRate);
		row.GetColumn((int)eCOLUMN.eInc_P_EvadeRate, ref fInc_P_EvadeRate);
		row.GetColumn((int)eCOLUMN.eP_HitRate, ref fP_HitRate);
		row.GetColumn((int)eCOLUMN.eInc_P_HitRate, ref fInc_P_HitRate);
		row.GetColumn((int)eCOLUMN.eAddDamage, ref fAddDamage);
		row.GetColumn((int)eCOLUMN.eInc_AddDamage, ref fInc_AddDamage);
		row.GetColumn((int)eCOLUMN.eReduceHitDamage, ref fReduceHitDamage);
		row.GetColumn((int)eCOLUMN.eInc_ReduceHitDamage, ref fInc_ReduceHitDamage);
		row.GetColumn((int)eCOLUMN.eAddPhyCriDamage, ref fAddPhyCriDamage);
		row.GetColumn((int)eCOLUMN.eInc_AddPhyCriDamage, ref fInc_AddPhyCriDamage);
		row.GetColumn((int)eCOLUMN.eAddSkillCriDamage, ref fAddSkillCriDamage);
		row.GetColumn((int)eCOLUMN.eInc_AddSkillCriDamage, ref fInc_AddSkillCriDamage);
		row.GetColumn((int)eCOLUMN.eReduceCoolTime, ref fReduceCoolTime);
		row.GetColumn((int)eCOLUMN.eInc_ReduceCoolTime, ref fInc_ReduceCoolTime);
		row.GetColumn((int)eCOLUMN.eAddPhyHPDrain, ref fAddPhyHPDrain);
		row.GetColumn((int)eCOLUMN.eInc_AddPhyHPDrain, ref fInc_AddPhyHPDrain);
		row.GetColumn((int)eCOLUMN.eAddSkillHPDrain, ref fAddSkillHPDrain);
		row.GetColumn((int)eCOLUMN.eInc_AddSkillHPDrain, ref fInc_AddSkillHPDrain);
		row.GetColumn((int)eCOLUMN.eReducePhyCriHitChance, ref fReducePhyCriHitChance);
		row.GetColumn((int)eCOLUMN.eInc_ReducePhyCriHitChance, ref fInc_ReducePhyCriHitChance);
		row.GetColumn((int)eCOLUMN.eReduceSkillCriHitChance, ref fReduceSkillCriHitChance);
		row.GetColumn((int)eCOLUMN.eInc_ReduceSkillCriHitChance, ref fInc_ReduceSkillCriHitChance);
		row.GetColumn((int)eCOLUMN.eIgnorePhyDefDamage, ref fIgnorePhyDefDamage);
		row.GetColumn((int)eCOLUMN.eInc_IgnorePhyDefDamage, ref fInc_IgnorePhyDefDamage);
		row.GetColumn((int)eCOLUMN.eIgnoreSkillDefDamage, ref fIgnoreSkillDefDamage);
		row.GetColumn((int)eCOLUMN.eInc_IgnoreSkillDefDamage, ref fInc_IgnoreSkillDefDamage);
		row.GetColumn((int)eCOLUMN.eHPRegen, ref fHPRegen);
		row.GetColumn((int)eCOLUMN.eInc_HPRegen, ref fInc_HPRegen);
		row.GetColumn((int)eCOLUMN.eReflectPhyDamage, ref fReflectPhyDamage);
		row.GetColumn((int)eCOLUMN.eInc_ReflectPhyDamage, ref fInc_ReflectPhyDamage);
		row.GetColumn((int)eCOLUMN.eReflectSkillDamage, ref fReflectSkillDamage);
		row.GetColumn((int)eCOLUMN.eInc_ReflectSkillDamage, ref fInc_ReflectSkillDamage);
		row.GetColumn((int)eCOLUMN.eReduceProblem, ref fReduceProblem);
		row.GetColumn((int)eCOLUMN.eInc_ReduceProblem, ref fInc_ReduceProblem);
		row.GetColumn((int)eCOLUMN.eReduceProblemTime, ref fReduceProblemTime);
		row.GetColumn((int)eCOLUMN.eInc_ReduceProblemTime, ref fInc_ReduceProblemTime);
		// Vector3 is a struct held in a field, so ref vGrid_Size.x writes into this object's own
		// vector; columns 87, 88 and 89 holding 2, 1 and 3 give (2, 1, 3).
		row.GetColumn((int)eCOLUMN.eGrid_Size_X, ref vGrid_Size.x);
		row.GetColumn((int)eCOLUMN.eGrid_Size_Y, ref vGrid_Size.y);
		row.GetColumn((int)eCOLUMN.eGrid_Size_Z, ref vGrid_Size.z);
	}
}
