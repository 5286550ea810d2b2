using Teldetec.COMMON;
using ValtaNix;

/// <summary>One entry of the help (ndt/help_info): a main title or a sub title under it (same sort number), with the
/// text of its title and of its explanation. nMainEndPos/nSubEndPos are set on a main title when the table is
/// arranged: where its sub titles start and end in the help list.</summary>
public class NrTableHelp_Info
{
	public int nUniqueIdx = 0;
	public eHELP_TYPE HelpType = eHELP_TYPE.MAIN;
	public int nSort = 0;
	public string strTitleGroup = string.Empty;
	public string strTitleKey = string.Empty;
	public string strExplainGroup = string.Empty;
	public string strExplainKey = string.Empty;

	public int nMainEndPos = 0;
	public int nSubEndPos = 0;

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		int iHelpType = 0;
		row.GetColumn(i++, ref nUniqueIdx);
		row.GetColumn(i++, ref iHelpType);
		row.GetColumn(i++, ref nSort);
		row.GetColumn(i++, ref strTitleGroup);
		row.GetColumn(i++, ref strTitleKey);
		row.GetColumn(i++, ref strExplainGroup);
		row.GetColumn(i++, ref strExplainKey);
		HelpType = (eHELP_TYPE)iHelpType;
	}
}
