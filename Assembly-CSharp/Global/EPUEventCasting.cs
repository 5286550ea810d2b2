using UnityEngine;

/// <summary>A character starts casting a skill aimed at a point (its casting state; the skill follows when it ends).</summary>
public class EPUEventCasting : EPUEvent
{
	public long Unique;
	public short SkillIndex;
	public bool LeaderSkill;
	public Vector3 Position;

	public void Set(long unique, short skillIndex, bool leaderSkill, float x, float y, float z)
	{
		Unique = unique;
		SkillIndex = skillIndex;
		LeaderSkill = leaderSkill;
		Position = new Vector3(x, y, z);
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(Unique);
		if (actor == null || actor.MonoSPU == null || actor.PlayData.isDie())
			return;
		if (actor.SkillMgr == null || actor.SkillMgr.GetSkillByIndex(SkillIndex) == null)
			return;
		actor.MonoSPU.ChangeState(actor.MonoSPU.spuCasting, SkillIndex, LeaderSkill, Position);
	}
}
