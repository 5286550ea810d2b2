/// <summary>The columns of item_store_tap_info, in file order.</summary>
public enum eTable_StoreTabInfo
{
	Tap,
	Open,
	Tap_Image,
	Tap_Tooltip_TextGroup,
	Tap_Tooltip_TextKey,
	MAX
}
