/// <summary>The columns of the table's file, in file order.</summary>
public partial class NrTableItem_OptionGroup
{
	public enum eCOLUMN
	{
		eOptionGroupUnique,
		eOption_Type,
		eProbability,
		eMinValue,
		eMaxValue,
		eMAX
	}
}
