using UnityEngine;

/// <summary>A character walks into range of a skill it is to use (its move-to-skill state takes the point).</summary>
public class EPUEventMoveToSkill : EPUEvent
{
	public long Unique;
	public short SkillIndex;
	public Vector3 Position;

	public void Set(long unique, short skillIndex, float x, float y, float z)
	{
		Unique = unique;
		SkillIndex = skillIndex;
		Position = new Vector3(x, y, z);
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(Unique);
		// A dead actor drops the event. SkillIndex goes on to the move state as the server sent
		// it.
		if (actor == null || actor.MonoSPU == null || actor.PlayData.isDie())
			return;
		actor.MonoSPU.ChangeState(actor.MonoSPU.spuMoveSkill, Position, SkillIndex);
	}
}
