/// <summary>The grades of an equipment item (cl_Item.byItemGrade); the ancient grade is the one that transcends.</summary>
public enum eEQUIPMENT_GRADE
{
	EQU_ANCIENT = 7,
}
