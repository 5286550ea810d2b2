/*
 * Friend window form that hands nearly all of its work to one UIFriendDlg instance. Init creates
 * that dialog once and binds it to this form's controls. Open shows the dialog and marks the
 * user's current content as Friend. The per-frame update, the close callback and every public call
 * are forwarded to the dialog when it exists. The help button opens a separate help form. Init
 * must run before Open, because Open calls Show on the dialog without a null check.
 */
using UnityEngine;
using Teldetec.COMMON;
using foundation;

public class UIFriend : UIForm
{
    #region Control
    UIFriendDlg _tFriendDlg;
    #endregion

    UIButton _btnHelpInfo;

    public UIFriend()
    {
    }

    public override void BindUIControls()
    {
        BindControl(ref _btnHelpInfo, "Btn_HelpInfo");
    }

    public override void BindUIEvents()
    {
		BindEvent(_btnHelpInfo, BtnClick_HelpInfo);
    }

    public override void Init()
    {
		// The null check keeps an existing dialog across repeated Init calls, but the dialog's
		// Init and BindControls still run on every call.
		if(_tFriendDlg == null)	_tFriendDlg = new UIFriendDlg();
        _tFriendDlg.Init();
		_tFriendDlg.BindControls(this);
    }

    public override void Open()
    {
        base.Open();

        _tFriendDlg.Show();

        User.Instance.ContentsType = Define.eContentsType.Friend;
    }

    public override void UpdateForm()
    {
		// These null guards let the forwards below run before Init without throwing; each one does
		// nothing until the dialog exists.
		if(_tFriendDlg != null)	_tFriendDlg.Update();
    }

    public override void CallbackClose()
    {
		if(_tFriendDlg != null)	_tFriendDlg.BtnClick_Close();
    }
	
	private void _BtnClick_Close()
	{
        // 채팅 UI 해제
        NrTSingleton<NrChattingManager>.Instance.InitChattingUI();

        // Restores the content type saved as the background one, which undoes the Friend value set
        // in Open.
        User.Instance.ContentsType = User.Instance.BackGroundContentsType;

        Close();
	}

    #region External Function
	public void DeleteFriendInfo(long friendid, Teldetec.COMMON.eFRIEND_STATE state, string name)
	{
		if(_tFriendDlg != null)	_tFriendDlg.DeleteFriendInfo(friendid, state, name);
	}
	public void AddFriendInfo(UIFriendListItem.FriendItemInfo updateinfo)
	{
		if(_tFriendDlg != null)	_tFriendDlg.AddFriendInfo(updateinfo);
	}
    public void ShowRecommandList()
    {
		if(_tFriendDlg != null)	_tFriendDlg.ShowRecommandList();
    }
    public void ShowFindList(Teldetec.COMMON.cl_GS_FriendInfo findinfo)
    {
		if(_tFriendDlg != null)	_tFriendDlg.ShowFindList(findinfo);
    }
    public void UpdateFriendPointButton()
    {
		if(_tFriendDlg != null)	_tFriendDlg.UpdateFriendPointButton();
    }
    #endregion

	#region button event
    void BtnClick_HelpInfo()
    {
        UIHelpInfo uIHelpInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");

        if( uIHelpInfo != null )
        {
            uIHelpInfo.OpenHelpInfo(402, false);
        }
    }
    #endregion
}
