/// <summary>The columns of the table's file, in file order.</summary>
public partial class NrTableItem_Pack
{
	public enum eCOLUMN
	{
		eId,
		eITEM_CATEGORY,
		eName_Text,
		eName,
		eTagItem,
		eDescript_Text,
		eDescript,
		eFile,
		eCategory,
		eGroupCode,
		eMAX
	}
}
