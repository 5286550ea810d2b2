using ValtaNix;

/// <summary>One daily challenge reward (ndt/battle/raid/challenge_reward): its reward index (from 1), the phase that
/// must be reached for it and the item given (unique and count).</summary>
public class NrTableChallenge_Reward
{
	public int i32RewardIndex = 0;
	public int i32ChallengePhase = 0;
	public int i32ItemUnique = 0;
	public short i16ItemNum = 0;

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, ref i32RewardIndex);
		row.GetColumn(i++, ref i32ChallengePhase);
		row.GetColumn(i++, ref i32ItemUnique);
		row.GetColumn(i++, ref i16ItemNum);
	}
}
