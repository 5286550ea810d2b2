using System.Collections.Generic;
using Teldetec.COMMON;

/// <summary>
/// The reward window ("ItemReward_View") that lists what a battle, mail, achievement, package or dismantle gave:
/// the receive path adds each item (AddItemList), then ShowItemList shows them; closing it with the OK button
/// empties the list and calls the callback given (next popup, package action).
/// </summary>
public class UIItemReward_View : UIForm
{
	private List<ITEM> _listItem = new List<ITEM>();
	private List<short> _listMailType = new List<short>();
	private bool _bPostItem = false;
	private COMMON_Type.OnCloseCallback _onClose = null;
	private UILabel _lbTitle;
	private UILabel _lbItemList;
	private UIButton _btnOk;

	public override void BindUIControls()
	{
		BindControl(ref _lbTitle, "Label_Title");
		BindControl(ref _lbItemList, "Label_ItemList");
		BindControl(ref _btnOk, "Btn_Ok");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnOk, BtnClick_Ok);
	}

	/// <summary>Adds a rewarded item; i16MailType is the mail it came by (-1: straight into the inventory).</summary>
	public void AddItemList(ITEM item, short i16MailType = -1)
	{
		if (item == null)
			return;
		_listItem.Add(item);
		_listMailType.Add(i16MailType);
	}

	public int GetItemCount()
	{
		return _listItem.Count;
	}

	public void SetTitle(string strTitle)
	{
		if (_lbTitle != null)
			_lbTitle.text = strTitle;
	}

	public void SetCloseCallback(COMMON_Type.OnCloseCallback onClose)
	{
		_onClose = onClose;
	}

	/// <summary>Shows the items added; bPostItem: they went to the mailbox.</summary>
	public void ShowItemList(bool bPostItem = false, COMMON_Type.OnCloseCallback onClose = null)
	{
		_bPostItem = bPostItem;
		if (onClose != null)
			_onClose = onClose;
		if (!Visible)
			Open();
		UpdateWindow();
	}

	/// <summary>Shows the list when a preceding direction (package effect, message box) ends.</summary>
	public void ShowItemList_Callback()
	{
		ShowItemList(false);
	}

	/// <summary>The same, as the OK of a message box.</summary>
	public void ShowItemList_Callback(UnityEngine.GameObject go)
	{
		ShowItemList(false);
	}

	public void UpdateWindow()
	{
		if (_lbItemList == null)
			return;
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		for (int i = 0; i < _listItem.Count; ++i)
		{
			if (i > 0)
				sb.Append('\n');
			sb.Append(_listItem[i].i32ItemUnique).Append(" x").Append(_listItem[i].i64ItemNum);
		}
		_lbItemList.text = sb.ToString();
	}

	public void BtnClick_Ok()
	{
		COMMON_Type.OnCloseCallback onClose = _onClose;
		_onClose = null;
		_listItem.Clear();
		_listMailType.Clear();
		Close();
		if (onClose != null)
			onClose();
	}
}
