/// <summary>A skill shot the battle server moves is done: its effect is taken away.</summary>
public class EPUEventSkillBulletRemove : EPUEvent
{
	public long Unique;

	public void Set(long unique)
	{
		Unique = unique;
	}

	public override void Action()
	{
		SFXEffect effect;
		if (!EPUEventSkillBulletCreate.Bullets.TryGetValue(Unique, out effect))
			return;
		EPUEventSkillBulletCreate.Bullets.Remove(Unique);
		if (effect != null)
			effect.Delete();
	}
}
