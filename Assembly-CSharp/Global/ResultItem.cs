/// <summary>Item uniques of the results that are not items but counters shown in the lobby (the PvP points
/// shown in the user info bar).</summary>
public static class ResultItem
{
	public const int ResultItem_PVPPoint = 5;
}
