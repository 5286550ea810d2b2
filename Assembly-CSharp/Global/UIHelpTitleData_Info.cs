using Teldetec.COMMON;

/// <summary>One line of the help's title list: the entry it opens, main or sub title, and its shown title.</summary>
public struct UIHelpTitleData_Info
{
	public int nUniqueIdx;
	public eHELP_TYPE HelpType;
	public string strTitle;
	public UIHelpInfoList HelpInfoList;	// the row that shows it
}
