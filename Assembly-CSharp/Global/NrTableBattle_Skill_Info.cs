/*
 * Holds one skill row: SetData copies each column, found by its eCOLUMN value, into the matching
 * field. The query methods answer from those fields: a bit test on the erase attributes, a
 * non-zero test on the range flag, and groupings of skill types for dash and summon. Until SetData
 * runs, the fields keep their initial values, so queries on a fresh object see those.
 */
using Teldetec.COMMON;
using ValtaNix;

/// <summary>A row of battle_skill_info: what a skill is (key siSkillUnique).</summary>
public class NrTableBattle_Skill_Info
{
	/// <summary>
	/// Each member's integer value is the column index passed to GetColumn, from eSkillUnique = 0
	/// to eCameraShakeRot = 19, so inserting or moving a member shifts every read after it.
	/// </summary>
	public enum eCOLUMN
	{
		eSkillUnique,
		eTextKey,
		eTextKey_Explain,
		eSkillIconName,
		eSkillType,
		eSkillUseType,
		eProjectorType,
		eTargetType,
		eDashType,
		eSkillTarget,
		eDamageType,
		eBattleSkillCodeUnique,
		eSkillAiType,
		eNotifySkill_Type,
		eNotifySkill_Key,
		eBlackOutProbAbility,
		eEraseAtb,
		eCheckRange,
		eCameraShakePower,
		eCameraShakeRot,
	}

	public short siSkillUnique;
	public string siTextKey = string.Empty;
	public string siTextKey_Explain = string.Empty;
	public string strSkillIconName = string.Empty;
	public SkillType eSkillType = SkillType.DAMAGE;
	public SkillUseType eSkillUseType = SkillUseType.HERO_ACTIVE;
	public ProjectorType eProjectorType = ProjectorType.NONE;
	public TargetType eTargetType;
	public DashType eDashType = DashType.HERO;
	public SKILL_TARGET eSkillTarget = SKILL_TARGET.none;
	public eDAMAGE_TYPE eDamageType;
	public int siBattleSkillCodeUnique;
	public AIPatternType strSkillAiType;
	public string strNotifySkill_Type = "none";
	public string strNotifySkill_Key = "0";
	public float BlackOutProbAbility;
	public long i64EraseAtb;
	public byte byCheckRange;
	public CameraShake.eShakingPower eCameraShakePower = CameraShake.eShakingPower.NONE;
	public CameraShake.eShakeRot eCameraShakeRot = CameraShake.eShakeRot.Rot_Z;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn((int)eCOLUMN.eSkillUnique, ref siSkillUnique);
		row.GetColumn((int)eCOLUMN.eTextKey, ref siTextKey);
		row.GetColumn((int)eCOLUMN.eTextKey_Explain, ref siTextKey_Explain);
		row.GetColumn((int)eCOLUMN.eSkillIconName, ref strSkillIconName);
		row.GetColumn((int)eCOLUMN.eSkillType, ref eSkillType);
		row.GetColumn((int)eCOLUMN.eSkillUseType, ref eSkillUseType);
		row.GetColumn((int)eCOLUMN.eProjectorType, ref eProjectorType);
		row.GetColumn((int)eCOLUMN.eTargetType, ref eTargetType);
		row.GetColumn((int)eCOLUMN.eDashType, ref eDashType);
		row.GetColumn((int)eCOLUMN.eSkillTarget, ref eSkillTarget);
		row.GetColumn((int)eCOLUMN.eDamageType, ref eDamageType);
		row.GetColumn((int)eCOLUMN.eBattleSkillCodeUnique, ref siBattleSkillCodeUnique);
		row.GetColumn((int)eCOLUMN.eSkillAiType, ref strSkillAiType);
		row.GetColumn((int)eCOLUMN.eNotifySkill_Type, ref strNotifySkill_Type);
		row.GetColumn((int)eCOLUMN.eNotifySkill_Key, ref strNotifySkill_Key);
		row.GetColumn((int)eCOLUMN.eBlackOutProbAbility, ref BlackOutProbAbility);
		row.GetColumn((int)eCOLUMN.eEraseAtb, ref i64EraseAtb);
		row.GetColumn((int)eCOLUMN.eCheckRange, ref byCheckRange);
		row.GetColumn((int)eCOLUMN.eCameraShakePower, ref eCameraShakePower);
		row.GetColumn((int)eCOLUMN.eCameraShakeRot, ref eCameraShakeRot);
	}

	/// <summary>The skill erases the given problem attribute (SKILL_PROBLEM_ATB bits).</summary>
	public bool IsEraseAtb(long i64Atb)
	{
		// True when the two masks share any bit. With i64EraseAtb = 6 (bits 2 and 4), i64Atb = 2
		// gives 6 & 2 = 2, so true, while i64Atb = 1 gives 0, so false; an argument of 0 is always
		// false.
		return (i64EraseAtb & i64Atb) != 0;
	}

	/// <summary>The target must be within the skill's range before it is used.</summary>
	public bool IsCheckRange()
	{
		// Any non-zero byte counts as set, so 1 and 255 both turn the check on.
		return byCheckRange != 0;
	}

	public bool IsDashSkill()
	{
		// Three skill types count as dashes; any other type, DAMAGE included, does not.
		return eSkillType == SkillType.DASH || eSkillType == SkillType.DASH_BULLET || eSkillType == SkillType.DAMAGE_DASH;
	}

	public bool IsSummonType()
	{
		// Two skill types count as summons here.
		return eSkillType == SkillType.SUMMON || eSkillType == SkillType.SUMMON_NDTPos;
	}
}
