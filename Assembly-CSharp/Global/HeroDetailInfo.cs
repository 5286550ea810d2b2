using Teldetec.COMMON;

/// <summary>A hero's detail stats as a screen shows them: the abilities of its equipped items and its own
/// abilities for its level, grade and rarity (the hero inventory fills both, GetHero_Ability).</summary>
public class HeroDetailInfo : Core.Memory.IPoolable
{
	public ITEM_ABILITY ItemAbility = new ITEM_ABILITY();
	public clCHAR_ABILITY CharAbility = new clCHAR_ABILITY();

	public void OnAcquire()
	{
		ItemAbility.Initialize();
		CharAbility.Initialize();
	}

	public void OnRelease()
	{
	}
}
