using Teldetec.COMMON;
using UnityEngine;

/// <summary>A skill hits: the target takes the skill's damage the battle server reckoned (with the skill's hit
/// effect) and keeps the HP it sent.</summary>
public class EPUEventSkillHit : EPUEvent
{
	public long Unique;
	public long TargetUnique;
	public double Damage;
	public HitType hitType;
	public double HP;
	public long SkillUnique;
	public Vector3 Position;

	public void Set(long unique, long targetUnique, double damage, byte type, double hp, long skillUnique, Vector3 position)
	{
		Unique = unique;
		TargetUnique = targetUnique;
		Damage = damage;
		hitType = (HitType)type;
		HP = hp;
		SkillUnique = skillUnique;
		Position = position;
	}

	public override void Action()
	{
		Actor target = ActorManager.Instance.GetActor(TargetUnique);
		if (target == null || target.MonoSPU == null || target.PlayData.isDie())
			return;
		target.MonoSPU.SetSKillHit(Unique, SkillUnique, Damage, hitType);
		target.MonoSPU.SetHP(true, HP, hitType);
	}
}
