/// <summary>A character is put out of every state (it neither moves nor acts until the next event).</summary>
public class EPUEventNone : EPUEvent
{
	public long Unique;

	public void Set(long unique)
	{
		Unique = unique;
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(Unique);
		if (actor == null || actor.MonoSPU == null)
			return;
		actor.MonoSPU.ChangeState(actor.MonoSPU.spuNone);
	}
}
