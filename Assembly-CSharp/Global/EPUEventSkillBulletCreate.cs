using System.Collections.Generic;
using UnityEngine;

/// <summary>A skill shot the battle server moves itself: it is created here with the skill's bullet effect at its
/// start point, moved by EPUEventSkillBulletMove and taken away by EPUEventSkillBulletRemove (by its unique).</summary>
public class EPUEventSkillBulletCreate : EPUEvent
{
	/// <summary>The shots in flight, by the unique the server gave them.</summary>
	public static Dictionary<long, SFXEffect> Bullets = new Dictionary<long, SFXEffect>();

	public long Unique;
	public long ActorUnique;
	public long SkillKind;
	public int SkillLevel;
	public Vector3 Destination;
	public Vector3 Start;
	public byte HitType;
	public byte TargetType;

	public void Set(long unique, long actorUnique, long skillKind, int skillLevel, float desX, float desZ, float startX, float startZ, byte hitType, byte targetType)
	{
		Unique = unique;
		ActorUnique = actorUnique;
		SkillKind = skillKind;
		SkillLevel = skillLevel;
		Destination = new Vector3(desX, 0f, desZ);
		Start = new Vector3(startX, 0f, startZ);
		HitType = hitType;
		TargetType = targetType;
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(ActorUnique);
		if (actor == null || actor.SkillMgr == null || Bullets.ContainsKey(Unique))
			return;
		Skill skill = actor.SkillMgr.GetSkillByUnique(SkillKind);
		if (skill == null || skill.Skill_Code == null || skill.Skill_Code.BulletEffect == "0" || skill.Skill_Code.BulletEffect == string.Empty)
			return;

		SFXEffect effect = EffectManager.Instance.GetEffectPool(skill.Skill_Code.BulletEffect, 0f, true);
		if (effect == null)
			return;
		Vector3 start = new Vector3(Start.x, actor.Position.y, Start.z);
		effect.Position = start;
		Vector3 dir = new Vector3(Destination.x, actor.Position.y, Destination.z) - start;
		if (dir != Vector3.zero)
			effect.transform.forward = dir.normalized;
		Bullets[Unique] = effect;
	}

	/// <summary>Takes every shot away (a battle that ends).</summary>
	public static void ClearAll()
	{
		foreach (SFXEffect effect in Bullets.Values)
		{
			if (effect != null)
				effect.Delete();
		}
		Bullets.Clear();
	}
}
