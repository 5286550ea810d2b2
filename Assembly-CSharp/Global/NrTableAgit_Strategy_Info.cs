using ValtaNix;

/// <summary>One level of an agit strategy (ndt/agit/agit_strategy_info): the strategy option it raises, its level,
/// the value it adds to that option and how long its research takes.</summary>
public class NrTableAgit_Strategy_Info
{
	public byte byAgitStrategyOption = 0;
	public byte byLevel = 0;
	public float fValue = 0f;
	public long i64ResearchTimeSecond = 0;

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, ref byAgitStrategyOption);
		row.GetColumn(i++, ref byLevel);
		row.GetColumn(i++, ref fValue);
		row.GetColumn(i++, ref i64ResearchTimeSecond);
	}
}
