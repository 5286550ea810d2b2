using ValtaNix;

/// <summary>One level of an agit resource building (wood, iron, crystal): how long one production takes, how much it
/// yields and how much the building keeps at most before it is taken.</summary>
public class NrTableAgit_Building_Production
{
	public byte byBuildingType = 0;
	public byte byLevel = 0;
	public int i32ProductionSec = 0;
	public long i64ProductionNum = 0;
	public long i64MaxKeepNum = 0;

	public virtual void SetData(NDataReader.Row row)
	{
		int i = 0;
		// Columns are read in file order: type, level, seconds, yield, cap.
		row.GetColumn(i++, ref byBuildingType);
		row.GetColumn(i++, ref byLevel);
		row.GetColumn(i++, ref i32ProductionSec);
		row.GetColumn(i++, ref i64ProductionNum);
		row.GetColumn(i++, ref i64MaxKeepNum);
	}

	/// <summary>What timeSec seconds since the last take produced: whole production periods (shortened by the mining
	/// research) times the yield (raised by the relic research), at most what the building keeps.</summary>
	public long GetProductionNum(long timeSec, float researchRelic, float researchMining)
	{
		// No time or a period of 0 or less yields nothing, which also keeps the division below
		// from dividing by zero.
		if (timeSec <= 0 || i32ProductionSec <= 0)
			return 0;

		// Only whole periods count. 250 s at mining 1.2 over 100 s periods is 300 / 100 = 3
		// periods.
		long periods = (long)(timeSec * researchMining / i32ProductionSec);
		// 3 periods of 50 with relic 1.1 give 165, truncated toward zero.
		long produced = (long)(periods * i64ProductionNum * researchRelic);
		// A cap of 0 or less means no cap.
		if (i64MaxKeepNum > 0 && produced > i64MaxKeepNum)
			produced = i64MaxKeepNum;
		return produced;
	}
}
