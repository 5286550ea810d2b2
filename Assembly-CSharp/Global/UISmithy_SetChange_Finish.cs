using UnityEngine;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.COMMON;

/// <summary>The set change result ("Smithy_Item_Set_Change_Finish"): the item before and after the change. The player
/// keeps the new set or goes back to the old one; either choice goes to the server (GS_ITEM_SET_CHANGE_REVERT_REQ,
/// byRevert 1 to go back), whose answer puts the item in the inventory and closes this form.</summary>
public class UISmithy_SetChange_Finish : UIForm
{
	private UILabel _lbStartItem = null;
	private UILabel _lbResultItem = null;
	private UIButton _btnKeep = null;
	private UIButton _btnRevert = null;

	private ITEM _clStartItem = new ITEM();
	private ITEM _clResultItem = new ITEM();

	public ITEM StartItem { get { return _clStartItem; } }
	public ITEM ResultItem { get { return _clResultItem; } }

	public override void BindUIControls()
	{
		BindControl(ref _lbStartItem, "Label_Item_Before");
		BindControl(ref _lbResultItem, "Label_Item_After");
		BindControl(ref _btnKeep, "Btn_OK");
		BindControl(ref _btnRevert, "Btn_Revert");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnKeep, BtnClick_Keep);
		BindEvent(_btnRevert, BtnClick_Revert);
	}

	public void _ResultItem(ITEM startItem, ITEM resultItem)
	{
		_clStartItem.AddItem(startItem);
		_clResultItem.AddItem(resultItem);
		_SetItemName(_clStartItem, _lbStartItem);
		_SetItemName(_clResultItem, _lbResultItem);
	}

	private void _SetItemName(ITEM item, UILabel label)
	{
		ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(item.i32ItemUnique);
		if (itemInfo != null && label != null)
			User.Instance.SetItemName(itemInfo, item, label);
	}

	public void BtnClick_Keep()
	{
		_SendRevert(0);
	}

	public void BtnClick_Revert()
	{
		_SendRevert(1);
	}

	private void _SendRevert(byte byRevert)
	{
		if (User.Instance.IsSendPacket(ePACKET_ID.GS_ITEM_SET_CHANGE_REVERT_REQ, true) == false)
			return;

		GS_ITEM_SET_CHANGE_REVERT_REQ req = Core.Memory.ObjectPools.Acquire<GS_ITEM_SET_CHANGE_REVERT_REQ>();
		req.i16PosType = _clResultItem.i16PosType;
		req.i16ItemPos = _clResultItem.i16ItemPos;
		req.i64ItemID = _clResultItem.i64ItemID;
		req.byRevert = byRevert;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_SET_CHANGE_REVERT_REQ, req);
		Core.Memory.ObjectPools.Release(req);
		User.Instance.SetSendPacket(ePACKET_ID.GS_ITEM_SET_CHANGE_REVERT_REQ, 1f);
	}

	public override void CallbackClose()
	{
		BtnClick_Keep();
	}
}
