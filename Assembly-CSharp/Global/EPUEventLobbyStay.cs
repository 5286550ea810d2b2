/// <summary>A lobby character stops where it stands: the lobby stay state takes it.</summary>
public class EPUEventLobbyStay : EPUEvent
{
	public long CharUnique;

	public void Set(long charUnique)
	{
		CharUnique = charUnique;
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(CharUnique);
		if (actor == null || actor.MonoSPU_LOBBY == null)
			return;
		actor.MonoSPU_LOBBY.ChangeState(actor.MonoSPU_LOBBY.spuStay);
	}
}
