/// <summary>The columns of the table's file, in file order.</summary>
public partial class NrTableItem_Option_Change
{
	public enum eCOLUMN
	{
		eGrade,
		eEnhanceItem,
		eCost_DeriginItemNum_1,
		eCost_DeriginItemNum_2,
		eCost_DeriginItemNum_3,
		eMAX
	}
}
