using ValtaNix;

/// <summary>The reward for playing a scenario battle again and again (ndt/item/battle_repeat_reward_info): the
/// repeat group, how many plays earn it, and up to four reward items (unique and count).</summary>
public class NrTableBattle_Repeat_Reward_Info
{
	public const int MAX_REWARD = 4;

	public short i16Repeat_Group_Index = 0;
	public short i16Need_Repeat_Num = 0;
	public int[] i32Reward_Item_Unique = new int[MAX_REWARD];
	public long[] i64Reward_Item_Value = new long[MAX_REWARD];

	public void SetData(NDataReader.Row row)
	{
		int column = 0;
		row.GetColumn(column++, ref i16Repeat_Group_Index);
		row.GetColumn(column++, ref i16Need_Repeat_Num);
		for (int i = 0; i < MAX_REWARD; i++)
		{
			row.GetColumn(column++, ref i32Reward_Item_Unique[i]);
			row.GetColumn(column++, ref i64Reward_Item_Value[i]);
		}
	}
}
