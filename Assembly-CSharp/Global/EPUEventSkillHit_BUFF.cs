using Teldetec.COMMON;

/// <summary>A buff or debuff skill lands on a character: the ability changes the battle server sent (attack, defence,
/// speeds, critical, evade, hit, aggro, dot damage, model size, pose) are put in one of its buff slots for the apply
/// time, and it keeps the HP the server sent.</summary>
public class EPUEventSkillHit_BUFF : EPUEvent
{
	public long Unique;
	public long AttackUnique;
	public long SkillUnique;
	public Skill.Base BaseData;
	public HitType hitType;
	public double HP;
	public byte EffectProgress;
	public byte Pose;
	public bool ApplyBnD;

	public void Set(long unique, long attackUnique, long skillUnique, Skill.Base baseData, byte type, double hp, byte effectProgress, byte pose, bool applyBnD)
	{
		Unique = unique;
		AttackUnique = attackUnique;
		SkillUnique = skillUnique;
		BaseData = baseData;
		hitType = (HitType)type;
		HP = hp;
		EffectProgress = effectProgress;
		Pose = pose;
		ApplyBnD = applyBnD;
	}

	public override void Action()
	{
		Actor target = ActorManager.Instance.GetActor(Unique);
		if (target == null || target.PlayData.isDie() || BaseData == null)
			return;
		Actor attacker = ActorManager.Instance.GetActor(AttackUnique);

		Play_Data.Base bnd = target.PlayData.GetEqualUniqueBnD(SkillUnique);
		if (bnd != null)
		{
			// the same skill again: its time starts over
			bnd.fApplyTime = BaseData._fApplyTime;
			bnd.BnD_Time.Set(BaseData._fApplyTime);
			bnd.BnD_Time.Play();
		}
		else
		{
			bnd = target.PlayData.GetEmptyBnD();
			if (bnd != null)
			{
				bnd.siSkillUnique = SkillUnique;
				bnd.TargetActor = attacker != null ? attacker : target;
				bnd.fApplyTime = BaseData._fApplyTime;
				bnd.fAttack_Min = BaseData._fAttack_Min;
				bnd.fAttack_Max = BaseData._fAttack_Max;
				bnd.fAttackSpeed = BaseData._fAttackSpeed;
				bnd.fP_Defense = BaseData._fP_Defense;
				bnd.fM_Defense = BaseData._fM_Defense;
				bnd.fMoveSpeed = BaseData._fMoveSpeed;
				bnd.fP_Critical = BaseData._fP_Critical;
				bnd.fM_Critical = BaseData._fM_Critical;
				bnd.fP_EvadeRate = BaseData._fP_EvadeRate;
				bnd.fP_HitRate = BaseData._fP_HitRate;
				bnd.fAggro = BaseData._fAggro;
				bnd.fDotDamage = BaseData._fDotDamage;
				// a buff that does not change the model size keeps it (size 1)
				bnd.fModelSize = BaseData._fModelSize > 0f ? BaseData._fModelSize : 1f;
				bnd.eHitType = hitType;
				bnd.ePose = (Teldetec.COMMON.Pose)Pose;
				bnd.bApplyBnD = ApplyBnD;
				target.PlayData.ApplyAbilitySingle(bnd);
			}
		}

		if (!ApplyBnD && attacker != null && attacker.SkillMgr != null)
		{
			Skill skill = attacker.SkillMgr.GetSkillByUnique(SkillUnique);
			if (skill != null)
				skill.ApplyBuffEffect((eBuffEffect_Progress)EffectProgress, target);
		}

		if (target.MonoSPU != null)
			target.MonoSPU.SetHP(true, HP, hitType);
	}
}
