/// <summary>A character follows another (its follow state chases the target).</summary>
public class EPUEventMoveFollow : EPUEvent
{
	public long Unique;
	public long TargetUnique;

	public void Set(long unique, long targetUnique)
	{
		Unique = unique;
		TargetUnique = targetUnique;
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(Unique);
		// A missing follower, one with no MonoSPU or a dead one is ignored.
		if (actor == null || actor.MonoSPU == null || actor.PlayData.isDie())
			return;
		// The target must exist as well; if it is gone, the follower keeps its current state
		// instead of chasing a missing unique.
		if (ActorManager.Instance.GetActor(TargetUnique) == null)
			return;
		actor.MonoSPU.ChangeState(actor.MonoSPU.spuMoveFollow, TargetUnique);
	}
}
