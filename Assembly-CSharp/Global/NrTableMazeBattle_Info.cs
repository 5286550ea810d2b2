using ValtaNix;
using Teldetec.COMMON;

/// <summary>One floor of the maze battle (ndt/battle/maze_battle/maze_battle_info): its battle, the leader level it
/// needs, how it is cleared (with the condition's numbers, e.g. the time limit) and its first and repeat rewards.</summary>
public class NrTableMazeBattle_Info
{
	public int i32FloorID = 0;
	public short i16BattleIndex = 0;
	public short i16LeaderLevelLimit = 0;
	public eCLEARCONDITION eClearCondition = eCLEARCONDITION.NONE;
	public long[] i64Param = new long[3];
	public int i32RewardItemUnique = 0;
	public long i64RewardItemNum = 0;
	public int i32RepeatRewardItemUnique = 0;
	public long i64RepeatRewardItemNum = 0;

	public void SetData(NDataReader.Row row)
	{
		int col = 0;
		row.GetColumn(col++, ref i32FloorID);
		row.GetColumn(col++, ref i16BattleIndex);
		row.GetColumn(col++, ref i16LeaderLevelLimit);
		row.GetColumn(col++, ref eClearCondition);
		for (int i = 0; i < i64Param.Length; ++i)
			row.GetColumn(col++, ref i64Param[i]);
		row.GetColumn(col++, ref i32RewardItemUnique);
		row.GetColumn(col++, ref i64RewardItemNum);
		row.GetColumn(col++, ref i32RepeatRewardItemUnique);
		row.GetColumn(col++, ref i64RepeatRewardItemNum);
	}
}
