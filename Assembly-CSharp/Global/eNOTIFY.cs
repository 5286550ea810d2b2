/// <summary>Keys of the "notify" text table that the item use answer names (a hero ticket used while the heroes
/// are at the most the player may hold).</summary>
public enum eNOTIFY
{
	AVAILABLE_HERO_MAX_POSSESION = 408,
}
