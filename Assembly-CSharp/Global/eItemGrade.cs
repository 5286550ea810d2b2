/// <summary>The high grades of an item (cl_Item.byItemGrade, 1..9) that a random box card glows for:
/// from grade 7 (the ancient grade, ITEM_HIGH_GRADE of the random box) up.</summary>
public enum eItemGrade
{
	MASTER = 7,
	ELITE = 8,
	UNIQUE = 9,
	LEGENDARY = 10,
}
