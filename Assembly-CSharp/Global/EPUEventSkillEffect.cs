using UnityEngine;

/// <summary>A character's skill shows its use effect at a point (when the battle server says it is to be shown).</summary>
public class EPUEventSkillEffect : EPUEvent
{
	public long Unique;
	public long TargetUnique;
	public long SkillUnique;
	public short SkillIndex;
	public bool UseEffect;
	public Vector3 Position;

	public void Set(long unique, long targetUnique, long skillUnique, short skillIndex, bool useEffect, float x, float y, float z)
	{
		Unique = unique;
		TargetUnique = targetUnique;
		SkillUnique = skillUnique;
		SkillIndex = skillIndex;
		UseEffect = useEffect;
		Position = new Vector3(x, y, z);
	}

	public override void Action()
	{
		if (!UseEffect)
			return;
		Actor actor = ActorManager.Instance.GetActor(Unique);
		if (actor == null || actor.SkillMgr == null)
			return;
		Skill skill = actor.SkillMgr.GetSkillByIndex(SkillIndex);
		if (skill == null)
			skill = actor.SkillMgr.GetSkillByUnique(SkillUnique);
		if (skill != null)
			skill.UseEffect(Position);
	}
}
