/// <summary>Character kinds that the battle code names: S_SUMMON is the kind of the summoned stand-in that a skill
/// leaves behind (it is not a target that a dying target's effects collect). The table gives no such kind by
/// default, so no character matches it unless the data names it.</summary>
public static class Kind
{
	public const int S_SUMMON = -1;
}
