/// <summary>A character dies as the battle server says; a boss is the battle's fallen boss; a monster that drops an item adds to the battle's drop count.</summary>
public class EPUEventDie : EPUEvent
{
	public long Unique;
	public short DropItemType;
	public long DropItemNum;
	public bool ForceDie;

	public void Set(long unique, short dropItemType, long dropItemNum, bool forceDie)
	{
		Unique = unique;
		DropItemType = dropItemType;
		DropItemNum = dropItemNum;
		ForceDie = forceDie;
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(Unique);
		// An actor already in its death state is left alone. A repeated notice neither restarts
		// its death nor counts its drop again.
		if (actor == null || actor.MonoSPU == null || actor.MonoSPU.StateID == MonoSPU.eStateID.DIE)
			return;
		// ForceDie sets HP to 0, so the actor reads as dead even if its HP was above 0.
		if (ForceDie)
			actor.PlayData.SetHP(0.0);
		actor.MonoSPU.ChangeState(actor.MonoSPU.spuDie);
		if (actor.PlayData.CharInfo.eEnemyKind >= Teldetec.COMMON.eEnemyKind.Boss && UIBattle.Instance != null)
			UIBattle.Instance.BossActor = actor;    // the fallen boss, whose finish the raid's end plays (as a single battle's boss sets it)
		// Only a positive type and count is a drop. Each death adds one to the count, whatever
		// DropItemNum is.
		if (DropItemType > 0 && DropItemNum > 0 && UIBattle.Instance != null)
			UIBattle.Instance.AddDropItemCount();
	}
}
