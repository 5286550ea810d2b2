/// <summary>
/// The limits of a hero's constellation (skill tree): how many parent tiers a tier links to (the skill tree table's
/// LinkedTier_Parent columns), the tier ID of an empty link, and how many tiers a hero has (clHeroConstellation.byTierCount).
/// </summary>
public static class NrConstellationHelper
{
    public const int MAX_CONSTELLATION_LINK_COUNT = 10;
    public const short CONSTELLATION_ID_INVAILD = -1;
    public const int MAX_CONSTELLATION_HERO_COUNT = 19;
}
