/// <summary>A character plays its animation motion (its motion state).</summary>
public class EPUEventAniMotion : EPUEvent
{
	public long Unique;

	public void Set(long unique)
	{
		Unique = unique;
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(Unique);
		if (actor == null || actor.MonoSPU == null || actor.PlayData.isDie())
			return;
		actor.MonoSPU.ChangeState(actor.MonoSPU.spuAniMotion);
	}
}
