using Teldetec.COMMON;

/// <summary>One daily reward step of a guild content: after so many battles of the day, these items.</summary>
public class NrTableGuildContentsReward
{
	public eONEDAY_BATTLE_TYPE eBattleType;
	public byte byRewardIndex;
	public eONEDAY_REWARD_INDEX eRewardATB;
	public int i32Chanllenge_Cnt;
	public int[] i32item_unique = new int[0];
	public long[] i64Item_num = new long[0];
}
