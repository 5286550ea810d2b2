/// <summary>The columns of item_store_progressive, in file order.</summary>
public enum eTable_Store_Progressive
{
	Store_Index,
	Buy_Count,
	Item_Num,
	MAX
}
