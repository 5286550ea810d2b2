/*
 * Popup form of actions for one user. It binds its label and buttons and stores a target user ID
 * set by SetSubMenu (by name) or SetUserMenu (by ID). Each action button is reported through the
 * ClickMenu delegate. The hero-view button instead sends a detail request packet itself and
 * records the target ID before closing.
 */
using UnityEngine;
using foundation;

public class UIChattingSubMenu : UIForm 
{
	UILabel _labelUserName;

	UIButton _btnUserDetail;
	UIButton _btnSendWhisper;
	UIButton _btnSendPost;
	UIButton _btnAddFriend;
	UIButton _btnHeroView;
	UIButton _btnBG;

	public delegate void DelegateClickMenu(long i64UserID, eChattingSubMenu eMenu);
	DelegateClickMenu _clickMenu;
	public DelegateClickMenu ClickMenu { set { _clickMenu = value; } }

	/// <summary>
	/// Stays 0 when no actor matched the name, and is still passed on button clicks.
	/// </summary>
	long _i64UserID = 0;

	public override void BindUIControls()
	{
		BindControl(ref _labelUserName, "Label_UserName");

		BindControl(ref _btnUserDetail, "Button_UserDetail");
		BindControl(ref _btnSendWhisper, "Button_SendWhisper");
		BindControl(ref _btnSendPost, "Button_SendPost");
		BindControl(ref _btnAddFriend, "Button_AddFriend");
		BindControl(ref _btnHeroView, "Button_HeroView");
		BindControl(ref _btnBG, "Outer_BG");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnUserDetail, BtnClick_UserDetail);
		BindEvent(_btnSendWhisper, BtnClick_SendWhisper);
		BindEvent(_btnSendPost, BtnClick_SendPost);
		BindEvent(_btnAddFriend, BtnClick_AddFriend);
		BindEvent(_btnHeroView, BtnClick_HeroView);
		BindEvent(_btnBG, BtnClick_BG);
	}

	public override void Open()
	{
		base.Open();
		// Requests the UI touch sound each time the menu opens.
		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	public void BtnClick_UserDetail()
	{
		if( _clickMenu != null )
			_clickMenu(_i64UserID, eChattingSubMenu.eUserDetail);
	}

	public void BtnClick_SendWhisper()
	{
		if( _clickMenu != null )
			_clickMenu(_i64UserID, eChattingSubMenu.eSendWhisper);
	}

	public void BtnClick_SendPost()
	{
		if( _clickMenu != null )
			_clickMenu(_i64UserID, eChattingSubMenu.eSendPost);
	}

	public void BtnClick_AddFriend()
	{
		if( _clickMenu != null )
			_clickMenu(_i64UserID, eChattingSubMenu.eAddFriend);
	}

	public void BtnClick_HeroView()
	{
		// Pooled packet: acquired, filled, sent, then released back to the pool.
		PROTOCOL.GAME.GS_OTHER_USER_DETAIL_INFO_REQ kPacket =
			Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_OTHER_USER_DETAIL_INFO_REQ>();

		kPacket.i64TargetUserID = _i64UserID;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_OTHER_USER_DETAIL_INFO_REQ, kPacket);
		Core.Memory.ObjectPools.Release(kPacket);

		NrTSingleton<UIHeroManagement_Manager>.Instance.TargetUserID = _i64UserID;
		
		Close();
	}

	public void BtnClick_BG()
	{
		Close();
	}
	
	public void Initialize()
	{
		// Clears the delegate, so ClickMenu must be set again after each Initialize. Detail and
		// whisper buttons start disabled, post and friend enabled.
		_clickMenu = null;
		
		// Setting User Menu
		_labelUserName.text = string.Empty;
		_btnUserDetail.isEnabled = false;
		_btnSendWhisper.isEnabled = false;
		_btnSendPost.isEnabled = true;
		_btnAddFriend.isEnabled = true;
	}
	
	public void SetSubMenu(string strUserName)
	{
		_labelUserName.text = MelreLix.StringBuilder.StringFormat("[FBC432]" + strUserName);

		// Linear search over all actors by exact name; the first match wins.
		Actor actor = ActorManager.Instance.GetAllActorList().Find(each => each.PlayData.UserName == strUserName);
		_i64UserID = actor != null ? actor.UserID : 0;
	}

	public void SetUserMenu(long i64UserID)
	{
		Initialize();
		_i64UserID = i64UserID;

		Actor actor = ActorManager.Instance.GetActor_UserID(_i64UserID);
		if (actor != null)
		{
			// The name is shown without the color tag that SetSubMenu adds. An unknown ID leaves
			// the label empty from Initialize.
			_labelUserName.text = actor.PlayData.UserName;
		}
	}
}
