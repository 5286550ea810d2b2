using Teldetec.COMMON;
using UnityEngine;

/// <summary>
/// The list of items a hero can wear in one slot ("WearableItemList_dlg"): the form around the sliding item list
/// (UIWearableItemList_Dlg), as UIHeroManagement_WearableItemList is around its own list. Tapping outside closes
/// it (a list opened on the left) or slides it out first (on the right).
/// </summary>
public class UIWearableItemList : UIForm
{
	private UIWearableItemList_Dlg _dlgItemList = null;
	private UIButton _btnOuterArea;

	private UIWearableItemList_Dlg.ePanelPosition _ePanelPosition;
	private bool _isMoving = false;

	public override void BindUIControls()
	{
		BindControl(ref _btnOuterArea, "Btn_OuterArea");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnOuterArea, new EventDelegate.Callback(BtnClick_OuterArea));
	}

	public override void Init()
	{
		if (_dlgItemList == null)
			_dlgItemList = new UIWearableItemList_Dlg();

		_dlgItemList.BindControls(this);
		_dlgItemList.CallbackHide = new UIWearableItemList_Dlg.DelegateCallbackHide(Close);
		_dlgItemList.CallbackShow = new UIWearableItemList_Dlg.DelegateCallbackHide(ResetMoving);
	}

	public void ResetMoving()
	{
		_isMoving = false;
	}

	public void BtnClick_OuterArea()
	{
		if (_isMoving)
			return;
		Hide();
	}

	// Shows the items that the hero can wear in the slot; true when there is at least one.
	public bool SetItemList(clHeroInfo heroinfo, eEQUIPITEM_POSTYPE equipItemPosType, UIWearableItemList_Dlg.ePanelPosition panelPosition = UIWearableItemList_Dlg.ePanelPosition.ePosLeft)
	{
		_ePanelPosition = panelPosition;
		Open();
		return _dlgItemList.SetItemList(heroinfo, equipItemPosType, panelPosition);
	}

	public override void Open()
	{
		base.Open();
		_dlgItemList.Show();
		_dlgItemList.Initialize();
		ResetMoving();
	}

	public override void Close()
	{
		base.Close();
		_dlgItemList.DeleteChild();
		_isMoving = false;
	}

	public override void Hide()
	{
		if (_ePanelPosition == UIWearableItemList_Dlg.ePanelPosition.ePosLeft)
		{
			Close();
		}
		else
		{
			_dlgItemList.Hide();
			_isMoving = true;
		}
	}
}
