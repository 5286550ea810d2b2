using ValtaNix;

/// <summary>One guild ranking grade (ndt/guild/guild_ranking_info): the rank or top percent it reaches and its weekly reward.</summary>
public class NrTableGuildRank
{
	public int i32RankingUnique = 0;
	public int i32RankingRank = 0;      // last rank of the grade; 0: the grade is reached by percent
	public int i32RankingPercent = 0;
	public int i32RewardHearts = 0;
	public int i32RewardGold = 0;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref i32RankingUnique);
		row.GetColumn(1, ref i32RankingRank);
		row.GetColumn(2, ref i32RankingPercent);
		row.GetColumn(3, ref i32RewardHearts);
		row.GetColumn(4, ref i32RewardGold);
	}
}
