/// <summary>The columns of item_store_banner, in file order.</summary>
public enum eTable_StoreBanner
{
	Unique,
	IsOpen,
	ImagePath,
	Target_ItemIndex,
	Open_Date,
	Close_Date,
	MAX
}
