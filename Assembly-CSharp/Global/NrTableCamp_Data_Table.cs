using Teldetec.COMMON;
using ValtaNix;

/// <summary>One grade of the training camp (ndt/camp_data_table): the exp a training hero gains each minute, the
/// most it gains and the longest training, and what the upgrade to this grade asks (leader level, item and count).</summary>
public class NrTableCamp_Data_Table
{
	public const long INTERVAL_SEC = 60;

	public int i32Grade = 0;
	public long i64Time_Interval_Exp = 0;
	public long i64Max_Exp = 0;
	public long i64MaxTimeSec = 0;
	public short i16UpgradeLeaderLevel = 0;
	public int i32UpgradeItemUnique = 0;
	public long i64UpgradeItemNum = 0;

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, ref i32Grade);
		row.GetColumn(i++, ref i64Time_Interval_Exp);
		row.GetColumn(i++, ref i64Max_Exp);
		row.GetColumn(i++, ref i64MaxTimeSec);
		row.GetColumn(i++, ref i16UpgradeLeaderLevel);
		row.GetColumn(i++, ref i32UpgradeItemUnique);
		row.GetColumn(i++, ref i64UpgradeItemNum);
	}

	/// <summary>The exp of a training that has run this many seconds: each full minute gives the interval exp,
	/// up to the most of this grade.</summary>
	public long GetAddExp(long i64TrainingSec)
	{
		if (i64TrainingSec <= 0)
			return 0;
		if (i64TrainingSec > i64MaxTimeSec)
			i64TrainingSec = i64MaxTimeSec;
		long i64Exp = (i64TrainingSec / INTERVAL_SEC) * i64Time_Interval_Exp;
		return i64Exp > i64Max_Exp ? i64Max_Exp : i64Exp;
	}

	/// <summary>Whether a training started at this time (server seconds) has run its longest.</summary>
	public bool IsCampComplete(long i64StartTimeSec)
	{
		return COMMON_Type.GetCorrectTimeSec() - i64StartTimeSec >= i64MaxTimeSec;
	}
}
