using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.COMMON;

/// <summary>
/// The end of an item set change at the smithy ("Smithy_Item_Set_Change_Finish"): the item before and after the
/// change (_ResultItem). The player keeps the new set or takes the old one back; either answer goes to the server
/// as GS_ITEM_SET_CHANGE_REVERT_REQ (byRevert 1 takes it back), whose answer closes the form.
/// </summary>
public class UISmithy_SetChange_Finish : UIForm
{
	private UILabel _lbStartItem;
	private UILabel _lbResultItem;
	private UIButton _btnKeep;
	private UIButton _btnRevert;

	private ITEM _resultItem;

	public override void BindUIControls()
	{
		BindControl(ref _lbStartItem, "Label_StartItem");
		BindControl(ref _lbResultItem, "Label_ResultItem");
		BindControl(ref _btnKeep, "Button_Keep");
		BindControl(ref _btnRevert, "Button_Revert");
	}

	public override void BindUIEvents()
	{
		if (_btnKeep != null)
			BindEvent(_btnKeep, new EventDelegate.Callback(Click_Keep));
		if (_btnRevert != null)
			BindEvent(_btnRevert, new EventDelegate.Callback(Click_Revert));
	}

	public void _ResultItem(ITEM startItem, ITEM resultItem)
	{
		_resultItem = resultItem;
		if (_lbStartItem != null)
			_lbStartItem.text = _ItemName(startItem);
		if (_lbResultItem != null)
			_lbResultItem.text = _ItemName(resultItem);
	}

	public void Click_Keep()
	{
		_SendRevert(0);
	}

	public void Click_Revert()
	{
		_SendRevert(1);
	}

	private void _SendRevert(byte byRevert)
	{
		if (_resultItem == null)
		{
			Close();
			return;
		}
		GS_ITEM_SET_CHANGE_REVERT_REQ packet = new GS_ITEM_SET_CHANGE_REVERT_REQ();
		packet.i16PosType = _resultItem.i16PosType;
		packet.i16ItemPos = _resultItem.i16ItemPos;
		packet.i64ItemID = _resultItem.i64ItemID;
		packet.byRevert = byRevert;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_SET_CHANGE_REVERT_REQ, packet);
	}

	private static string _ItemName(ITEM item)
	{
		if (item == null)
			return string.Empty;
		ITEM_INFO info = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(item.i32ItemUnique);
		return info != null ? info.strName : item.i32ItemUnique.ToString();
	}
}
