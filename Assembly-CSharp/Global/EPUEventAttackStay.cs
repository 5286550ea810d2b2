using UnityEngine;

/// <summary>A character holds its attack pose (the server's animation, and where a root motion ends).</summary>
public class EPUEventAttackStay : EPUEvent
{
	public long Unique;
	public sbyte Animation;
	public byte EndType;
	public Vector3 EndPos;

	public void Set(long unique, sbyte animation, byte endType, Vector3 endPos)
	{
		Unique = unique;
		Animation = animation;
		EndType = endType;
		EndPos = endPos;
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(Unique);
		if (actor == null || actor.MonoSPU == null || actor.PlayData.isDie())
			return;
		actor.MonoSPU.ChangeState(actor.MonoSPU.spuAttackStay, Animation, EndType, EndPos);
	}
}
