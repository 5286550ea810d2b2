using UnityEngine;

/// <summary>A character's skill lays a field on the ground at a point (the battle's field skills show it).</summary>
public class EPUEventFieldSkillCreate : EPUEvent
{
	public long Unique;
	public long ActorUnique;
	public long SkillKind;
	public Vector3 Position;

	public void Set(long unique, long actorUnique, long skillKind, float x, float y, float z)
	{
		Unique = unique;
		ActorUnique = actorUnique;
		SkillKind = skillKind;
		Position = new Vector3(x, y, z);
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(ActorUnique);
		if (actor == null)
			return;
		CBattleManager.Instance.FieldSkillCreate(actor, SkillKind, Position, 0, 0, false, 0);
	}
}
