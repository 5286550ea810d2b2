using UnityEngine;

/// <summary>A character uses one of its skills at a point or a target, with the animation (and root motion) the
/// battle server chose: its skill state takes it.</summary>
public class EPUEventSkill : EPUEvent
{
	public long Unique;
	public short SkillIndex;
	public Vector3 Position;
	public long TargetUnique;
	public bool LeaderSkill;
	public byte Animation;
	public byte RootMotionMoveType;
	public Vector3 RootMotionEndPos;

	public void Set(long unique, short skillIndex, Vector3 position, long targetUnique, bool leaderSkill, byte animation, byte rootMotionMoveType, Vector3 rootMotionEndPos)
	{
		Unique = unique;
		SkillIndex = skillIndex;
		Position = position;
		TargetUnique = targetUnique;
		LeaderSkill = leaderSkill;
		Animation = animation;
		RootMotionMoveType = rootMotionMoveType;
		RootMotionEndPos = rootMotionEndPos;
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(Unique);
		if (actor == null || actor.MonoSPU == null || actor.PlayData.isDie())
			return;
		if (actor.SkillMgr == null || actor.SkillMgr.GetSkillByIndex(SkillIndex) == null)
			return;
		actor.MonoSPU.ChangeState(actor.MonoSPU.spuSkill, SkillIndex, Position.x, Position.y, Position.z, TargetUnique, LeaderSkill,
			(int)Animation, RootMotionMoveType, RootMotionEndPos);
	}
}
