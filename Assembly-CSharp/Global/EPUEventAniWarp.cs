using UnityEngine;

/// <summary>A character warps to a point while it plays the animation the server names.</summary>
public class EPUEventAniWarp : EPUEvent
{
	public long Unique;
	public int Num;
	public Vector3 Position;
	public sbyte Animation;

	public void Set(long unique, int num, Vector3 position, sbyte animation)
	{
		Unique = unique;
		Num = num;
		Position = position;
		Animation = animation;
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(Unique);
		if (actor == null || actor.MonoSPU == null || actor.PlayData.isDie())
			return;
		actor.MonoSPU.ChangeState(actor.MonoSPU.spuAniWarp, Animation, Position);
	}
}
