/// <summary>The columns of the table's file, in file order.</summary>
public partial class NrTableItem_Option_Type
{
	public enum eCOLUMN
	{
		eType,
		eApplylimitType,
		eApplylimitCharUnique,
		eType_Text,
		eType_Name,
		eMAX
	}
}
