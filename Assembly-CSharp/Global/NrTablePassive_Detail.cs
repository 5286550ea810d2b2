/*
 * Fills one passive skill grade from a table row. The fixed part, columns 0 to 26, is looked up by
 * eCOLUMN member. The five effects follow from column 27 as triples of type, value and rise. The
 * constructor gives every effect slot an instance before SetData reads into its fields.
 */
using Teldetec.COMMON;
using ValtaNix;

/// <summary>A row of passive_detail: a passive skill's numbers at one grade (key siSkillUnique, siGrade): the
/// stats it gives with their rise a skill level, the main and sub condition it waits for, and up to five
/// effects (type, value, rise a level) after the conditions.</summary>
public class NrTablePassive_Detail
{
	public const int EFFECT_COUNT = 5;

	/// <summary>
	/// Members run 0 to 27, and eEffectInfo names only the first effect column, with the rest
	/// counted on from it. A member added after it would take 28, a column the effects already use.
	/// </summary>
	public enum eCOLUMN
	{
		eSkillUnique,
		eGrade,
		eDurationTime,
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
		eP_HitRate,
		eInc_P_HitRate,
		eP_EvadeRate,
		eInc_P_EvadeRate,
		eP_Critical,
		eInc_P_Critical,
		eM_Critical,
		eInc_M_Critical,
		eMainCondition_Type,
		eMainCondition_Value,
		eMainCondition_Inc,
		eSubCondition_Type,
		eSubCondition_Value,
		eSubCondition_Inc,
		eEffectInfo,
	}

	public short siSkillUnique;
	public byte siGrade;
	public float fDurationTime;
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
	public float fP_HitRate;
	public float fInc_P_HitRate;
	public float fP_EvadeRate;
	public float fInc_P_EvadeRate;
	public float fP_Critical;
	public float fInc_P_Critical;
	public float fM_Critical;
	public float fInc_M_Critical;
	/// <summary>
	/// The two condition types are read straight into the enum. Each has a value and a per-level
	/// rise after it: the main condition at columns 21 to 23, the sub condition at 24 to 26.
	/// </summary>
	public PassiveConditionType byMainCondition_Type = PassiveConditionType.NONE;
	public float fMainCondition_Value;
	public float fMainCondition_Inc;
	public PassiveConditionType bySubCondition_Type = PassiveConditionType.NONE;
	public float fSubCondition_Value;
	public float fSubCondition_Inc;
	public cl_PASSIVE_EFFECT_INFO[] effectInfo = new cl_PASSIVE_EFFECT_INFO[EFFECT_COUNT];

	public NrTablePassive_Detail()
	{
		// SetData writes into each element's fields by ref, so every slot gets its own instance
		// here.
		for (int i = 0; i < EFFECT_COUNT; ++i)
			effectInfo[i] = new cl_PASSIVE_EFFECT_INFO();
	}

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn((int)eCOLUMN.eSkillUnique, ref siSkillUnique);
		row.GetColumn((int)eCOLUMN.eGrade, ref siGrade);
		row.GetColumn((int)eCOLUMN.eDurationTime, ref fDurationTime);
		// Columns 3 to 20 pair each stat with its rise, stat first: fAttack at 3 with fInc_Attack
		// at 4, up to fM_Critical at 19 with fInc_M_Critical at 20.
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
		row.GetColumn((int)eCOLUMN.eP_HitRate, ref fP_HitRate);
		row.GetColumn((int)eCOLUMN.eInc_P_HitRate, ref fInc_P_HitRate);
		row.GetColumn((int)eCOLUMN.eP_EvadeRate, ref fP_EvadeRate);
		row.GetColumn((int)eCOLUMN.eInc_P_EvadeRate, ref fInc_P_EvadeRate);
		row.GetColumn((int)eCOLUMN.eP_Critical, ref fP_Critical);
		row.GetColumn((int)eCOLUMN.eInc_P_Critical, ref fInc_P_Critical);
		row.GetColumn((int)eCOLUMN.eM_Critical, ref fM_Critical);
		row.GetColumn((int)eCOLUMN.eInc_M_Critical, ref fInc_M_Critical);
		row.GetColumn((int)eCOLUMN.eMainCondition_Type, ref byMainCondition_Type);
		row.GetColumn((int)eCOLUMN.eMainCondition_Value, ref fMainCondition_Value);
		row.GetColumn((int)eCOLUMN.eMainCondition_Inc, ref fMainCondition_Inc);
		row.GetColumn((int)eCOLUMN.eSubCondition_Type, ref bySubCondition_Type);
		row.GetColumn((int)eCOLUMN.eSubCondition_Value, ref fSubCondition_Value);
		row.GetColumn((int)eCOLUMN.eSubCondition_Inc, ref fSubCondition_Inc);

		// Effect i occupies columns 27 + 3i to 29 + 3i. Effect 0 reads 27, 28 and 29, and effect 4
		// reads 39, 40 and 41, the last column read.
		int col = (int)eCOLUMN.eEffectInfo;
		for (int i = 0; i < EFFECT_COUNT; ++i)
		{
			row.GetColumn(col++, ref effectInfo[i].byType);
			row.GetColumn(col++, ref effectInfo[i].fValue);
			row.GetColumn(col++, ref effectInfo[i].fInc);
		}
	}
}
