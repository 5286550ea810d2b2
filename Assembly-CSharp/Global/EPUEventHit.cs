using Teldetec.COMMON;

/// <summary>A normal attack hits: the target takes the damage the battle server reckoned and keeps the HP it sent.</summary>
public class EPUEventHit : EPUEvent
{
	public long Unique;
	public long TargetUnique;
	public double Damage;
	public HitType hitType;
	public double HP;
	public float x;
	public float z;
	public byte AniNum;

	public void Set(long unique, long targetUnique, double damage, byte type, double hp, float posX, float posZ, byte aniNum)
	{
		Unique = unique;
		TargetUnique = targetUnique;
		Damage = damage;
		hitType = (HitType)type;
		HP = hp;
		x = posX;
		z = posZ;
		AniNum = aniNum;
	}

	public override void Action()
	{
		Actor target = ActorManager.Instance.GetActor(TargetUnique);
		if (target == null || target.MonoSPU == null || target.PlayData.isDie())
			return;
		target.MonoSPU.SetDamage(Unique, Damage, hitType);
		target.MonoSPU.SetHP(true, HP, hitType);
	}
}
