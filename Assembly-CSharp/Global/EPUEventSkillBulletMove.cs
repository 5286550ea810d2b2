/// <summary>A skill shot the battle server moves reaches its next point.</summary>
public class EPUEventSkillBulletMove : EPUEvent
{
	public long Unique;
	public float x;
	public float z;

	public void Set(long unique, float posX, float posZ)
	{
		Unique = unique;
		x = posX;
		z = posZ;
	}

	public override void Action()
	{
		SFXEffect effect;
		if (!EPUEventSkillBulletCreate.Bullets.TryGetValue(Unique, out effect) || effect == null)
			return;
		UnityEngine.Vector3 pos = effect.Position;
		effect.Position = new UnityEngine.Vector3(x, pos.y, z);
	}
}
