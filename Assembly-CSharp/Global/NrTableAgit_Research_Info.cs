using foundation;
using ValtaNix;

/// <summary>One research of an agit building (ndt/agit/agit_research_info): its unique, the value it gives (a slot
/// count, a rate of time or cost, ...), how long it takes and the text of its name.</summary>
public class NrTableAgit_Research_Info
{
	public short i16Research = 0;
	public float fValue = 0f;
	public long i64ResearchTimeSecond = 0;
	public string strTextGroupType = string.Empty;
	public string strTextNameKey = string.Empty;

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, ref i16Research);
		row.GetColumn(i++, ref fValue);
		row.GetColumn(i++, ref i64ResearchTimeSecond);
		row.GetColumn(i++, ref strTextGroupType);
		row.GetColumn(i++, ref strTextNameKey);
	}

	/// <summary>The research's name for the given building level (its text's @level@ replaced).</summary>
	public string GetResearchText(byte byLevel)
	{
		string strText = NrTSingleton<TableText>.Instance.GetText(strTextGroupType, strTextNameKey);
		return strText.Replace("@level@", byLevel.ToString());
	}
}
