/// <summary>The columns of the table's file, in file order.</summary>
public partial class NrTableItem_Production
{
	public enum eCOLUMN
	{
		eItemUnique,
		eMakeGroup,
		eMakeItemUnique,
		eMakeTime,
		eRatio,
		eSkillType,
		eSkillType_Text,
		eSkillType_Name,
		eMAX
	}
}
