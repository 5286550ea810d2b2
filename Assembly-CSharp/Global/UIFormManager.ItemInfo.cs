using Teldetec.COMMON;

public partial class UIFormManager
{
	/// <summary>Opens the item explanation popup on one item (a reward's, a drop's): its unique and count.</summary>
	public void ShowItemInfoDetail(ITEM item)
	{
		if (item == null)
			return;
		UIItemExplain explain = OpenUIForm<UIItemExplain>("Item_Explain", TsLoadRequest.LoadType.None, ROOT_2D);
		if (explain != null)
			explain.SetItemInfoByItemUnique(item.i32ItemUnique, item.i64ItemNum);
	}

	/// <summary>The same on the item of a clicked inventory slot (UIInventory_Item.Click).</summary>
	public void ShowItemInfoDetail(UIInventory_Item slot)
	{
		if (slot != null)
			ShowItemInfoDetail(slot.Item);
	}
}
