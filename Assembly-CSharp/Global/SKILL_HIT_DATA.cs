using Teldetec.COMMON;

/// <summary>One skill blow that an animation's hit event (HIT4) lands: who struck (Unique) whom (TargetUnique)
/// with which skill, the damage and the target's HP after it.</summary>
public class SKILL_HIT_DATA
{
	public long Unique;
	public long TargetUnique;
	public long SkillUnique;
	public double Damage;
	public double HP;
	public HitType hitType = HitType.ATTACK;
}
