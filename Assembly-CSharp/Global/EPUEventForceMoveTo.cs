using UnityEngine;

/// <summary>A character is moved to a point whatever it does (knocked, pulled): its forced move state takes the point.</summary>
public class EPUEventForceMoveTo : EPUEvent
{
	public long Unique;
	public Vector3 Position;

	public void Set(long unique, float x, float y, float z)
	{
		Unique = unique;
		Position = new Vector3(x, y, z);
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(Unique);
		if (actor == null || actor.MonoSPU == null || actor.PlayData.isDie())
			return;
		actor.MonoSPU.ChangeState(actor.MonoSPU.spuForceMoveTo, Position);
	}
}
