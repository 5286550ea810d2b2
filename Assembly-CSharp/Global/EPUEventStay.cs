/// <summary>A character stops where it stands; a forced stop also breaks off a dash.</summary>
public class EPUEventStay : EPUEvent
{
	public long Unique;
	public bool IsForced;

	public void Set(long unique, bool isForced)
	{
		Unique = unique;
		IsForced = isForced;
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(Unique);
		if (actor == null || actor.MonoSPU == null || actor.PlayData.isDie())
			return;
		if (IsForced)
			actor.m_bReserve = false;
		actor.MonoSPU.ChangeState(actor.MonoSPU.spuStay);
	}
}
