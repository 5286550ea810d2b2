/// <summary>A hero's grade (its stars), 1 to 6.</summary>
public enum eGrade
{
	GRADE_NONE = 0,
	GRADE_1,
	GRADE_2,
	GRADE_3,
	GRADE_4,
	GRADE_5,
	GRADE_6,
}
