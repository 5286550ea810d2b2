using Core.Memory;

/// <summary>One member of a raid party and his vote on starting the raid now, a sub-packet of
/// GS_RAID_VOTE_ACK / GS_RAID_VOTE_RESULT_ACK shown by UIRaid_Battle_Start_Vote.</summary>
public class User_Raid_Vote : IPoolable
{
	public long _i64UserID = 0;
	public char[] userName = new char[21];
	public byte _byVote = 0;

	public void OnAcquire()
	{
		_i64UserID = 0;
		userName = new char[21];
		_byVote = 0;
	}

	public void OnRelease()
	{
	}
}
