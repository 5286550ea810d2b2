using Teldetec.COMMON;

/// <summary>A skill shot hits a character: it takes the skill's damage and keeps the HP the battle server sent.</summary>
public class EPUEventSkillBulletHit : EPUEvent
{
	public long SkillKind;
	public long SkillBulletUnique;
	public long ActorUnique;
	public long TargetUnique;
	public double Damage;
	public HitType hitType;
	public double HP;

	public void Set(long skillKind, long skillBulletUnique, long actorUnique, long targetUnique, double damage, byte type, double hp)
	{
		SkillKind = skillKind;
		SkillBulletUnique = skillBulletUnique;
		ActorUnique = actorUnique;
		TargetUnique = targetUnique;
		Damage = damage;
		hitType = (HitType)type;
		HP = hp;
	}

	public override void Action()
	{
		Actor target = ActorManager.Instance.GetActor(TargetUnique);
		if (target == null || target.MonoSPU == null || target.PlayData.isDie())
			return;
		target.MonoSPU.SetSKillHit(ActorUnique, SkillKind, Damage, hitType);
		target.MonoSPU.SetHP(true, HP, hitType);
	}
}
