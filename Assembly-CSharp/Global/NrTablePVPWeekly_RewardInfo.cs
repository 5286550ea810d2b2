/// <summary>The weekly PvP reward of one battle rank: an item and its count.</summary>
public class NrTablePVPWeekly_RewardInfo
{
	public int i32PvPBattleRank;
	public int i32Item_unique;
	public long i64Item_num;
}
