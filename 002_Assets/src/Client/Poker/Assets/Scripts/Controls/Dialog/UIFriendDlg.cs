/*
 * Drives the lobby friend panel: four lists (friends, find results, accept and request), each
 * shown in its own grid, switched by tab toggles and slid in and out through the CMovePanel base.
 * Init must run before BindControls, because binding looks up children by the names Init stores;
 * Open then hands each grid its list. Changes from User.Instance.FriendManager arrive through
 * AddFriendInfo, DeleteFriendInfo, ShowRecommandList and ShowFindList. A list that is not on
 * screen is only marked dirty in _IsUpdateList and is rebuilt from the manager when its tab is
 * shown, while rebuilds of the current tab wait for the next Update through _isShow_ListItem.
 */
using UnityEngine;
using System.Collections.Generic;
using InHouse.Framework;
using foundation;
using ScrollGrid;

public class UIFriendDlg : CMovePanel
{
	#region UIComponents

	/// <summary>
	/// Root transform of each list page, indexed by eFriendListType; _SetActiveList moves these
	/// sideways to show one page at a time.
	/// </summary>
	Transform[]	 _trFriendList	= new Transform[(int)Define.eFriendListType.FRIEND_LIST_MAX];
	CustomGrid[] _gridFriend	= new CustomGrid[(int)Define.eFriendListType.FRIEND_LIST_MAX];

	UIButton _btnSendPoint_All			= null;
	/// <summary>
	/// Placeholder shown in place of _btnSendPoint_All when UpdateFriendPointButton finds nothing
	/// to send.
	/// </summary>
	Transform _trSendPoint_All_Default	= null;
	UIButton _btnReceivePoint_All			= null;
	Transform _trReceivePoint_All_Default	= null;
	UIButton _btnFriend_Find				= null;
	UIButton _btnRecommand_Refresh			= null;
	UIButton _btnRoulette					= null;
	UIButton _btnBackArea					= null;
	UIAnchor _anchorCenter					= null;

	/// <summary>
	/// Per-tab notice markers, found under each tab toggle and switched by _SetNewNotify.
	/// </summary>
	Transform[] _trNewNotify			= new Transform[4];
	UILabel[] _labelExplain				= new UILabel[4];

	UILabel _labelCount					= null;

	string _strExplain_FriendList		= string.Empty;

	UIToggle[]	_tabFriend				= new UIToggle[4];
	UILabel[]	_lbFriend				= new UILabel[4];

	UIInput _inputFindName				= null;
	UIButton _btnFilterOption			= null;
	UILabel _labelFilterOption			= null;
	Transform _trFilterOption			= null;
	UIButton _btnFilterOption_Close		= null;
	UIToggle[] _tabFilterOption			= new UIToggle[3];
	UIButton _btnSortDirection			= null;
	UILabel _labelSortDirection			= null;
	#endregion

	#region VARIABLES

	/// <summary>
	/// Per-type item lists, indexed by eFriendListType; Open hands each one to its grid, and
	/// _SetFriendCount and DeleteFriendInfo read them back.
	/// </summary>
	List<object>[] _listFriend= new List<object>[(int)Define.eFriendListType.FRIEND_LIST_MAX];
	GameObject _objListItem	= null;

	string[] _strTypeListName	= new string[4];

	string[] _strToggleName		= new string[4];

	/// <summary>
	/// Tab whose list is on screen; add and delete events for any other type only set a dirty flag.
	/// </summary>
	Define.eFriendListType _NowListType = Define.eFriendListType.FRIEND_LIST_FRIEND;

	// 임시 추천리스트 요청 플래그. - 테스트 사용 가능
	bool _IsRequestRecommandList = false;
	/// <summary>
	/// X offset used to push inactive list pages away; set to 5000 in BindControls.
	/// </summary>
	float _fHidePosition = 0;
	/// <summary>
	/// X offset of the visible page, taken from the friend page's bound position so every page
	/// lines up with it.
	/// </summary>
	float _fShowPosition = 0;
	/// <summary>
	/// Dirty flag per list type; _SetFriendList rebuilds only when it is set and clears it only
	/// after a rebuild succeeds.
	/// </summary>
	bool[] _IsUpdateList = new bool[(int)Define.eFriendListType.FRIEND_LIST_MAX];

	/// <summary>
	/// Passed to Check_GetRecommandList; it is dropped to false only while switching to the find
	/// tab triggers an automatic request.
	/// </summary>
	bool _isShowRecommandNotify = true;
	bool _isShow			= false;

	/// <summary>
	/// Asks Update to rebuild and recount the current tab on the next frame.
	/// </summary>
	bool _isShow_ListItem	= false;
	/// <summary>
	/// Set once ShowFindList has shown a single search result, so reopening the find tab rebuilds
	/// the page from the manager.
	/// </summary>
	bool _isShowFindList	= false;

	/// <summary>
	/// Chooses where the hide callback goes next: true opens the inn through the lobby main form,
	/// false returns to chat and the friend page.
	/// </summary>
	bool _isEnterRoulette = false;

	#endregion

	public UIFriendDlg()
	{
	}

	#region ======================================== UI_BasicFuncions ========================================

	/// <summary>
	/// Loads the row prefab and fills the name tables that BindControls uses to find each page and
	/// tab, so it has to run first. Index 0 to 3 of _strTypeListName must follow the
	/// eFriendListType order used everywhere else.
	/// </summary>
	public void Init()
	{
		_objListItem = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/FriendsList") as GameObject;
		Debug.Assert(_objListItem != null);

		_listFriend[0] = new List<object>();
		_listFriend[1] = new List<object>();
		_listFriend[2] = new List<object>();
		_listFriend[3] = new List<object>();

		_strTypeListName[0] = "Friend_List";
		_strTypeListName[1] = "Friend_Search_List";
		_strTypeListName[2] = "Friend_Accept_List";
		_strTypeListName[3] = "Friend_Request_List";

		_strToggleName[(int)Define.eFriendListType.FRIEND_LIST_FRIEND] = "Btn_Friend";
		_strToggleName[(int)Define.eFriendListType.FRIEND_LIST_FIND] = "Btn_FriendSearch";
		_strToggleName[(int)Define.eFriendListType.FRIEND_LIST_ACCEPT] = "Btn_Accept";
		_strToggleName[(int)Define.eFriendListType.FRIEND_LIST_REQUEST] = "Btn_Request";

		// Ease-out when sliding in and ease-in when sliding out.
		SetShowHideMethod(UITweener.Method.EaseOut, UITweener.Method.EaseIn);
	}

	/// <summary>
	/// Guarded by _isShow, so a second Show while visible neither reopens the lists nor restarts
	/// the move.
	/// </summary>
	public override void Show()
	{
		if (_isShow == true)
			return;
		_isShow = true;

		Open();

		base.Show();
	}

	/// <summary>
	/// Marks every list dirty so each page is rebuilt from the manager the first time it is viewed,
	/// clears and recenters the grids, and starts on the friend tab.
	/// </summary>
	public void Open()
	{
		_IsUpdateList[(int)Define.eFriendListType.FRIEND_LIST_FRIEND] = true;
		_IsUpdateList[(int)Define.eFriendListType.FRIEND_LIST_FIND] = true;
		_IsUpdateList[(int)Define.eFriendListType.FRIEND_LIST_ACCEPT] = true;
		_IsUpdateList[(int)Define.eFriendListType.FRIEND_LIST_REQUEST] = true;

		for(int i = 0; i < (int)Define.eFriendListType.FRIEND_LIST_MAX; i++)
		{
			// Refreshes each tab's notice marker from the manager before the lists are filled.
			_SetNewNotify((Define.eFriendListType)i);
			
			_gridFriend[i].Init(_listFriend[i], _objListItem);
			_gridFriend[i].CenterOnTarget(0, true);
		}
		_NowListType = Define.eFriendListType.FRIEND_LIST_FRIEND;
		// When the friend tab is already on, its handler is called here to fill the page;
		// otherwise only the tab labels are set for the friend index.
		if (_tabFriend[(int)_NowListType].value == true)
			_Tab_FriendList();
		else
			User.Instance.SetToggleLabel(_tabFriend, _lbFriend, (int)_NowListType);

		User.Instance.IsEnterBuilding = true;

		// The new-friend check time is stamped on open and again in Close.
		User.Instance.FriendManager.UpdateNewFriendCheckTime();

		if (User.Instance.eCurrentLocation == Teldetec.COMMON.ePlayerLocation.INDOOR)
		{
			if (StageSystem.GetCurrentStageID() == 8)
				UILobby.Instance.SetUILobbyMain(true);
		}
		else
			User.Instance.ShowQuestComplete();

		// Sets the title bar with BtnClick_Close as its back action, so the title's back button
		// closes this panel the same way the background does.
		UIFormManager.Instance.OpenNewTitle(
			NrTSingleton<TableText>.Instance.GetTextByInterface("197"),
			new UIPanelTitle.ClickDelegateBack(BtnClick_Close),
			string.Empty, string.Empty);

		UILobbyMain lm = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
		if (lm != null)
			lm.ShowHeroInfo(false);

		_btnRoulette.gameObject.SetActive(true);

		UILobbyUserInfo search = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
		if (search != null)
		{
			search.Open();
			search.SwitchUI_Friend(true, false);
		}

		if(User.Instance.IsEnterBuilding == true)
			MelreLix.ShaderUtility.EnabledBlur(false);
		else
			MelreLix.ShaderUtility.EnabledBlur(true);

		_isEnterRoulette = false;
	}

	
	/// <summary>
	/// Applies deferred rebuilds once per frame. Because _SetFriendList returns at once on a clean
	/// list, only the count label changes unless a dirty flag was also set.
	/// </summary>
	public void Update()
	{
		if (_isShow_ListItem == true)
		{
			_SetFriendList(_NowListType);
			_SetFriendCount(_NowListType);
			_isShow_ListItem = false;
		}
	}

	protected override void _Callback_MoveShow()
	{
		base._Callback_MoveShow();
	}

	/// <summary>
	/// Runs after the slide-out finishes, so the next form is chosen only once this panel is fully
	/// off screen.
	/// </summary>
	protected override void _Callback_MoveHide()
	{
		base._Callback_MoveHide();

		// 밑에서 다시 나오는 타이밍 문제로, 나올 때 UI를 꺼준다.
		UIFormManager.Instance.CloseUIForm<UIFriend>("Lobby_Community_FriendsList");

		if(_isEnterRoulette == true)
		{
			// NOTE : 친구 UI가 아닌 다른 UI로 넘어간다면!?
			UILobbyMain lm = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
			if(lm != null)
				lm.BtnClick_OpenInn();
		}
		else
		{
			// Chat UI is reset only when neither the challenge form nor the guild camp form is
			// active.
			bool isChannel = true;
			UILobbyChallenge ch =  UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
			if (ch != null && ch.gameObject.activeSelf == true)
				isChannel = false;

			UIIndoorGuildCamp gc = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
			if (gc != null && gc.gameObject.activeInHierarchy == true)
				isChannel = false;

			if (isChannel == true)
				NrTSingleton<NrChattingManager>.Instance.InitChattingUI(); 

			// Returns the friend page to the show position so the next open starts there.
			_SetActiveList(Define.eFriendListType.FRIEND_LIST_FRIEND);
		}
	}

	/// <summary>
	/// Guarded like Show; Close does the state cleanup and base.Hide starts the slide-out, whose
	/// end runs _Callback_MoveHide.
	/// </summary>
	public override void Hide()
	{
		if (_isShow == false)
			return;
		_isShow = false;

		Close();

		UILobby.Instance.StartBlurSizeDown();
		
		base.Hide();
	}

	/// <summary>
	/// Empties every grid so stale rows are gone on the next open, restores the lobby widgets Open
	/// hid, and resets building and content state.
	/// </summary>
	public override void Close()
	{
		base.Close();
		for(int i = 0; i < (int)Define.eFriendListType.FRIEND_LIST_MAX; i++)
			_gridFriend[i].RemoveRange(0, _listFriend[i].Count);

		User.Instance.ShowQuestComplete();
		User.Instance.FriendManager.UpdateNewFriendCheckTime();

		_isShow = false;

		UILobbyMain lm = (UILobbyMain)UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3");
		lm.ShowHeroInfo(true);
		lm.UpdateFriendNotify();

		UILobbyUserInfo search = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
		if (search != null)
		{
			search.SwitchUI_Friend(false, true);
		}
		UIIndoorInn inn = UIFormManager.Instance.FindUIForm<UIIndoorInn>("Lobby_InDoor_Inn");
		// When the inn is visible it returns to its main state and keeps IsEnterBuilding;
		// otherwise the flag is cleared here.
		if (inn != null && inn.Visible == true)
		{// 버튼에 갈때 클로즈 내부에서 처리
			inn.SetPubState(UIIndoorInn.ePubState.eMain);
			if (search != null)
				search.Close();
		}
		else
			User.Instance.IsEnterBuilding = false;

		User.Instance.ContentsType = User.Instance.BackGroundContentsType;

		UILobbyChallenge ch =  UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
		if (ch != null && ch.gameObject.activeSelf == true)
			UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");

		UIBattleStageSelect st = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
		if (st != null && st.gameObject.activeSelf == true)
		{
			if (lm != null)
				lm.SetBottomRightMenu(true);
		}
		UIIndoorGuildCamp gc = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
		if(gc != null && gc.gameObject.activeSelf == true)
		{
			UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");
			UILobbyContent_Achievement searchContract = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
			if(searchContract != null)
				searchContract.SetLeftMenu(true);
		}
	}

	/// <summary>
	/// Finds every widget by name under the form. Pages whose transform is missing get no grid or
	/// labels, and controls under them stay null. It ends by wiring events through BindUIEvents.
	/// </summary>
	public void BindControls(UIForm form)
	{
		form.BindControl<Transform>(ref _trMovePanel, "Lobby_Community_FriendsList");

		form.BindControl<UIButton>(ref _btnBackArea, "SpriteBG");

		// Page i is looked up by _strTypeListName[i], so the array order must match
		// eFriendListType.
		for (int i = 0; i < _trFriendList.Length; i++)
		{
			form.BindControl<Transform>(ref _trFriendList[i], _strTypeListName[i]);

			if (_trFriendList[i] != null)
			{
				form.BindControl<CustomGrid>(_trFriendList[i], ref _gridFriend[i], "Grid");
				form.BindControl<UILabel>(_trFriendList[i], ref _labelExplain[i], "Label_Explain");
			}
		}

		//Friend : 친구 남은 리스트
		if (_labelExplain[(int)Define.eFriendListType.FRIEND_LIST_FRIEND] != null)
		{
			_strExplain_FriendList = NrTSingleton<TableText>.Instance.GetTextByInterface("352");

			int iRemoveNeedLevel = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(Teldetec.COMMON.eCommonConstantType.FRIEND_DAILY_DELETE);
			_strExplain_FriendList = _strExplain_FriendList.Replace("@removefriend@", iRemoveNeedLevel.ToString());
		}

		if (_trFriendList[(int)Define.eFriendListType.FRIEND_LIST_FRIEND] != null)
		{
			form.BindControl<UIButton>(_trFriendList[(int)Define.eFriendListType.FRIEND_LIST_FRIEND],
				ref _btnSendPoint_All, "Btn_Friend_AllGiveYou");
			form.BindControl<Transform>(_trFriendList[(int)Define.eFriendListType.FRIEND_LIST_FRIEND],
				ref _trSendPoint_All_Default, "Btn_Friend_AllGiveYouDefault");
			form.BindControl<UIButton>(_trFriendList[(int)Define.eFriendListType.FRIEND_LIST_FRIEND],
				ref _btnReceivePoint_All, "Btn_Friend_AllGiveMe");
			form.BindControl<Transform>(_trFriendList[(int)Define.eFriendListType.FRIEND_LIST_FRIEND],
				ref _trReceivePoint_All_Default, "Btn_Friend_AllGiveMeDefault");
		}

		if (_trFriendList[(int)Define.eFriendListType.FRIEND_LIST_FIND] != null)
		{
			form.BindControl<UIButton>(_trFriendList[(int)Define.eFriendListType.FRIEND_LIST_FIND],
				ref _btnFriend_Find, "Btn_Magnifier");

			form.BindControl<UIButton>(_trFriendList[(int)Define.eFriendListType.FRIEND_LIST_FIND],
				ref _btnRecommand_Refresh, "Btn_Friend_Renew");

			form.BindControl<UIInput>(_trFriendList[(int)Define.eFriendListType.FRIEND_LIST_FIND],
				ref _inputFindName, "SerchFriends");
		}

		form.BindControl<UIButton>(_trMovePanel, ref _btnRoulette, "Btn_Friend_GoRullet");

		//Toggle - Tab
		Transform trListFrame = null;
		form.BindControl<Transform>(ref trListFrame, "ListFrame");
		if (trListFrame != null)
		{
			for (int i = 0; i < _tabFriend.Length; i++)
			{
				form.BindControl<UIToggle>(ref _tabFriend[i], _strToggleName[i]);

				if (_tabFriend[i] != null)
				{
					form.BindControl<Transform>(_tabFriend[i].transform, ref _trNewNotify[i], "Sprite_Notice");
					form.BindControl<UILabel>(_tabFriend[i].transform, ref _lbFriend[i], "Label_Btn");
				}
			}
		}

		form.BindControl<UILabel>(ref _labelCount, "Label_FriendNum");

		if (_trFriendList[(int)Define.eFriendListType.FRIEND_LIST_FRIEND] != null)
		{
			// Every page is shown at the friend page's X, and hidden ones are parked at X 5000.
			_fShowPosition = _trFriendList[(int)Define.eFriendListType.FRIEND_LIST_FRIEND].localPosition.x;
			_fHidePosition = 5000f;
		}
		// The slide starts 650.63 units below the bound panel position and ends at that position.
		_vBasePos = _trMovePanel.localPosition;
		_vBasePos.y -= 650.63f;
		_vTargerPos = _trMovePanel.localPosition;

		form.BindControl<UIButton>(ref _btnFilterOption, "Btn_Order");
		form.BindControl<UILabel>(ref _labelFilterOption, "Label_Order");
		form.BindControl<Transform>(ref _trFilterOption, "Filter_Option");
		form.BindControl<UIButton>(_trFilterOption, ref _btnFilterOption_Close, "Sprite_Slot");
		_btnFilterOption.gameObject.SetActive(true);
		// The sort option popup starts closed and opens only from _btnFilterOption.
		_trFilterOption.gameObject.SetActive(false);

		form.BindControl<UIToggle>(ref _tabFilterOption[(int)Teldetec.COMMON.eFriendSortType.SORT_NAME], "Btn_Name");
		form.BindControl<UIToggle>(ref _tabFilterOption[(int)Teldetec.COMMON.eFriendSortType.SORT_LOGIN_DATE], "Btn_Day");
		form.BindControl<UIToggle>(ref _tabFilterOption[(int)Teldetec.COMMON.eFriendSortType.SORT_POWER], "Btn_FightingPower");

		// Pre-selects the sort toggle that matches the manager's saved sort type.
		_tabFilterOption[(int)User.Instance.FriendManager.FriendSortType].value = true;

		form.BindControl<UIButton>(ref _btnSortDirection, "Btn_UpOrDown");
		form.BindControl<UILabel>(ref _labelSortDirection, "Label_UpOrDown");
		_btnSortDirection.gameObject.SetActive(true);

		BindUIEvents(form);
	}

	/// <summary>
	/// Connects buttons and toggles to handlers. The background area and the title back button both
	/// use BtnClick_Close.
	/// </summary>
	public void BindUIEvents(UIForm form)
	{
		form.BindEvent(_btnSendPoint_All, new EventDelegate.Callback(_BtnClick_SendPoint_All));
		form.BindEvent(_btnReceivePoint_All, new EventDelegate.Callback(_BtnClick_ReceivePoint_All));
		form.BindEvent(_btnFriend_Find, new EventDelegate.Callback(_BtnClick_FriendFind));
		form.BindEvent(_btnRecommand_Refresh, new EventDelegate.Callback(_BtnClick_FriendRecommand));

		form.BindEvent(_btnRoulette, new EventDelegate.Callback(_BtnClick_Roulette));

		form.BindEvent(_btnBackArea, new EventDelegate.Callback(BtnClick_Close));

		//Toggle - Tab
		form.BindEvent(_tabFriend[(int)Define.eFriendListType.FRIEND_LIST_FRIEND], new EventDelegate.Callback(_Tab_FriendList));
		form.BindEvent(_tabFriend[(int)Define.eFriendListType.FRIEND_LIST_FIND], new EventDelegate.Callback(_Tab_FriendSearchList));
		form.BindEvent(_tabFriend[(int)Define.eFriendListType.FRIEND_LIST_ACCEPT], new EventDelegate.Callback(_Tab_FriendAcceptList));
		form.BindEvent(_tabFriend[(int)Define.eFriendListType.FRIEND_LIST_REQUEST], new EventDelegate.Callback(_Tab_FriendRequestList));

		form.BindEvent(_btnFilterOption, new EventDelegate.Callback(_BtnClick_FilterOption));
		form.BindEvent(_btnFilterOption_Close, new EventDelegate.Callback(_BtnClick_FilterClose));
		form.BindEvent(_tabFilterOption[(int)Teldetec.COMMON.eFriendSortType.SORT_NAME], 
			new EventDelegate.Callback(_Tab_FriendSortByName));
		form.BindEvent(_tabFilterOption[(int)Teldetec.COMMON.eFriendSortType.SORT_LOGIN_DATE], 
			new EventDelegate.Callback(_Tab_FriendSortByLoginDate));
		form.BindEvent(_tabFilterOption[(int)Teldetec.COMMON.eFriendSortType.SORT_POWER], 
			new EventDelegate.Callback(_Tab_FriendSortByPower));
		form.BindEvent(_btnSortDirection, new EventDelegate.Callback(_BtnClick_SortDirection));
	}

	#endregion

	#region ======================================== FriendListArea ========================================

		/// <summary>
		/// Rebuilds one grid from the manager's list for that type, only when its dirty flag is
		/// set. Find entries with LeaderLevel 0 are skipped and the rest get their FriendListItem
		/// cleared; other types skip entries with FriendID 0. If the manager returns null, the grid
		/// stays empty and the flag stays set, so the next call tries again.
		/// </summary>
		void _SetFriendList(Define.eFriendListType type)
		{
			if (!_IsUpdateList[(int)type])
				return;
			// Clears the grid before the manager list is read, so a null result still leaves the
			// page empty.
			_gridFriend[(int)type].RemoveRange(0, _listFriend[(int)type].Count);

			List<UIFriendListItem.FriendItemInfo> listInfo;
			List<object> list = new List<object>();

			listInfo = User.Instance.FriendManager.GetFriendListByType(type);
			if (listInfo == null)
				return;
			
			for (int i = 0; i < listInfo.Count; i++)
			{
				if (type == Define.eFriendListType.FRIEND_LIST_FIND)
				{
					if (listInfo[i].FriendInfo.LeaderLevel == 0)
						continue;
					
					listInfo[i].FriendListItem = null;					
				}
				else
				{
					if (listInfo[i].FriendID == 0)
                        continue;
				}
				list.Add(listInfo[i]);				
			}
			
			_gridFriend[(int)type].InsertRange(0, list);		
			// Scrolls back to the first row after each rebuild.
			_gridFriend[(int)type].CenterOnTarget(0, true);

			_IsUpdateList[(int)type] = false;
		}

	/// <summary>
	/// Removes one row for a friend whose state changed. A state with no list (FRIEND_LIST_MAX) is
	/// ignored, and a list that is not on screen is only marked dirty. A friendid of 0 matches by
	/// name instead of ID, and only the first match is removed.
	/// </summary>
	public void DeleteFriendInfo(long friendid, Teldetec.COMMON.eFRIEND_STATE state, string name)
	{
		Define.eFriendListType type = User.Instance.FriendManager.GetFriendListTypeByFriendState(state);
		if (type == Define.eFriendListType.FRIEND_LIST_MAX)
			return;

		if (type != _NowListType)
		{
			_IsUpdateList[(int)type] = true;
			return;
		}

		int iCount = 0;
		UIFriendListItem.FriendItemInfo info = null;
		
		iCount = _listFriend[(int)type].Count;
		for (int i = 0; i < iCount; i++)
		{
			info = (UIFriendListItem.FriendItemInfo)_listFriend[(int)type][i];
			if(friendid == 0)
			{// 대표적으로 검색 센 구분을 해줌
				if (name.CompareTo(info.FriendName) == 0)
				{
					_gridFriend[(int)type].RemoveRange(i, 1);
					break;
				}
			}
			else
			{
				if (info.FriendInfo.FriendID == friendid)
				{
					_gridFriend[(int)type].RemoveRange(i, 1);
					break;
				}
			}
		}

		_SetFriendCount(type);

		// An emptied find page refills itself: with no friends in state NONE a new recommand list
		// is requested, otherwise the page is rebuilt from the manager at once.
		if (type == Define.eFriendListType.FRIEND_LIST_FIND &&
			_listFriend[(int)type].Count == 0)
		{
			if (User.Instance.FriendManager.GetFriendCount(Teldetec.COMMON.eFRIEND_STATE.eFRIEND_STATE_NONE) == 0)
				_BtnClick_FriendRecommand();
			else
			{
				_IsUpdateList[(int)Define.eFriendListType.FRIEND_LIST_FIND] = true;
				_SetFriendList(Define.eFriendListType.FRIEND_LIST_FIND); 
			}
		}
	}	

	/// <summary>
	/// Queues a rebuild for a newly added friend. The target list comes from the friend's state; an
	/// ID already on the current page is logged and ignored, and a list that is not on screen is
	/// only marked dirty.
	/// </summary>
	public void AddFriendInfo(UIFriendListItem.FriendItemInfo updateinfo)
	{
		Define.eFriendListType type = 
			User.Instance.FriendManager.GetFriendListTypeByFriendState(
				(Teldetec.COMMON.eFRIEND_STATE)updateinfo.FriendInfo.FriendState);

		if (type != _NowListType)
		{
			_IsUpdateList[(int)type] = true;
			return;
		}

		UIFriendListItem.FriendItemInfo info = null;
		int iCount = _listFriend[(int)type].Count;
		for (int i = 0; i < iCount; i++)
		{
			info = (UIFriendListItem.FriendItemInfo)_listFriend[(int)type][i];
			if (info.FriendID == updateinfo.FriendID)
			{
				Debug.LogError("AddFriendInfo - 이미 등록>.");
				return;
			}
		}
		// The rebuild runs in the next Update, not here.
		_isShow_ListItem = true;
		_IsUpdateList[(int)type] = true;
	}

	/// <summary>
	/// Called when a recommand list has arrived. It rebuilds and recounts the current tab at once,
	/// then clears the pending flag so _Tab_Common may fill the find page again.
	/// </summary>
	public void ShowRecommandList()
	{
		_IsUpdateList[(int)_NowListType] = true;
		_SetFriendList(_NowListType);
		_SetFriendCount(_NowListType);

		_IsRequestRecommandList = false;
	}

	/// <summary>
	/// Replaces the find page with a single row built from the search reply, bypassing the
	/// manager's list and the dirty flags.
	/// </summary>
	public void ShowFindList(Teldetec.COMMON.cl_GS_FriendInfo findinfo)
	{
		_gridFriend[(int)Define.eFriendListType.FRIEND_LIST_FIND].RemoveRange(0, _listFriend[(int)Define.eFriendListType.FRIEND_LIST_FIND].Count);
		
		UIFriendListItem.FriendItemInfo info = new UIFriendListItem.FriendItemInfo();
		info.Set(findinfo);
		List<object> list = new List<object>();
		list.Add(info);
		
		_gridFriend[(int)Define.eFriendListType.FRIEND_LIST_FIND].InsertRange(0, list);
		_gridFriend[(int)Define.eFriendListType.FRIEND_LIST_FIND].CenterOnTarget(0, true);
		_isShowFindList = true;
	}


	#endregion

	#region ======================================== Visual ========================================

	#region FriendCount

	void _SetFriendCount(Define.eFriendListType type)
	{
		int iMaxCount = 0;
		int iCount = 0;
		string strLabel = string.Empty;

		if (type == Define.eFriendListType.FRIEND_LIST_FRIEND)
		{
			iMaxCount = (int)NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(Teldetec.COMMON.eCommonConstantType.FRIEND_COUNT_LIMIT).Value;
			strLabel =  NrTSingleton<TableText>.Instance.GetTextByInterface("2377");
		}
		else if (type == Define.eFriendListType.FRIEND_LIST_FIND)
		{
			iMaxCount = (int)NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(Teldetec.COMMON.eCommonConstantType.FRIEND_RECOMMAND_LIMIT).Value;
		}
		else if (type == Define.eFriendListType.FRIEND_LIST_ACCEPT)
		{
			iMaxCount = (int)NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(Teldetec.COMMON.eCommonConstantType.FRIEND_ACCEPT_LIMIT).Value;
			strLabel = NrTSingleton<TableText>.Instance.GetTextByInterface("2378");
		}
		else if (type == Define.eFriendListType.FRIEND_LIST_REQUEST)
		{
			iMaxCount = (int)NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(Teldetec.COMMON.eCommonConstantType.FRIEND_REQUEST_LIMIT).Value;
			strLabel = NrTSingleton<TableText>.Instance.GetTextByInterface("2379");
		}

		iCount = _listFriend[(int)type].Count;
		if (strLabel != null)
		{
			strLabel = strLabel.Replace("@num@", iCount.ToString());
			strLabel = strLabel.Replace("@max@", iMaxCount.ToString());
			_labelCount.text = strLabel;
		}
	}

	/// <summary>
	/// Shows one page by moving it to _fShowPosition and every other page to _fHidePosition; only X
	/// changes.
	/// </summary>
	void _SetActiveList(Define.eFriendListType friendtype)
	{
		Vector3 tempPosition = Vector3.zero;
		for(int i = 0; i < _trFriendList.Length; i++)
		{
			tempPosition = _trFriendList[i].localPosition;
			if (i == (int)friendtype)
				tempPosition.x = _fShowPosition;
			else
				tempPosition.x = _fHidePosition;
			_trFriendList[i].localPosition = tempPosition;
		}
	}
	#endregion

	#region NewNotify


	void _SetNewNotify(Define.eFriendListType type)
	{	
		if(User.Instance.FriendManager.GetNewFriendNotify(type))
		{
			_trNewNotify[(int)type].gameObject.SetActive(true);
		}
		else
		{
			_trNewNotify[(int)type].gameObject.SetActive(false);
		}
	}

	#endregion

	#endregion

	#region ======================================== BtnClick_Events ========================================
	
	/// <summary>
	/// Does nothing when already hidden. Otherwise it steps the title back before Hide starts the
	/// slide-out.
	/// </summary>
	public void BtnClick_Close()
	{
		if (_isShow == false)
			return;

		UIFormManager.Instance.MoveBackTitle();
		Hide();
	}

	/// <summary>
	/// ID 0 with the second argument true covers every friend in one request; the receive button
	/// below is sent the same way.
	/// </summary>
	void _BtnClick_SendPoint_All()
	{
		User.Instance.FriendManager.Send_Friend_Send_Point(0, true);
	}

	void _BtnClick_ReceivePoint_All()
	{
		User.Instance.FriendManager.Send_Friend_Receive_Point(0, true);
	}

	/// <summary>
	/// Requests a recommand list only when the manager's check and send both succeed. In that case
	/// the find page is emptied and the pending flag is set until ShowRecommandList arrives.
	/// </summary>
	void _BtnClick_FriendRecommand()
	{
		if (User.Instance.FriendManager.Check_GetRecommandList(_isShowRecommandNotify) == false)
		{
			return;
		}

		if (User.Instance.FriendManager.Send_GetRecommandList() == false)
		{
			return;
		}

		_gridFriend[(int)Define.eFriendListType.FRIEND_LIST_FIND].RemoveRange(0, _listFriend[(int)Define.eFriendListType.FRIEND_LIST_FIND].Count);

		_IsRequestRecommandList = true;
	}

	/// <summary>
	/// The flag must be set before closing, because _Callback_MoveHide reads it after the slide-out
	/// to open the inn.
	/// </summary>
	void _BtnClick_Roulette()
	{
		_isEnterRoulette = true;

		BtnClick_Close();
	}

	/// <summary>
	/// Searching for the player's own name and an empty field both fail the same way, with result
	/// 248 and the fail sound, before any request is sent.
	/// </summary>
	void _BtnClick_FriendFind()
	{
		string str = _inputFindName.value;
		if (str.CompareTo(User.Instance.Name) == 0)
		{
			User.Instance.FriendManager.SetRequestResult(248);
			TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			return;
		}

		if (string.IsNullOrEmpty(str) == true)
		{
			User.Instance.FriendManager.SetRequestResult(248);
			TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			return;
		}

		User.Instance.FriendManager.Send_FriendFind(str);
	}

	#endregion

	#region Tab Method

	/// <summary>
	/// For each of receive and send, shows the active button when the manager allows the bulk
	/// action and the placeholder otherwise.
	/// </summary>
	public void UpdateFriendPointButton()
	{
		if (User.Instance.FriendManager.IsAllReceivePoint() == true)
		{
			_btnReceivePoint_All.gameObject.SetActive(true);
			_trReceivePoint_All_Default.gameObject.SetActive(false);
		}
		else
		{
			_btnReceivePoint_All.gameObject.SetActive(false);
			_trReceivePoint_All_Default.gameObject.SetActive(true);
		}

		if (User.Instance.FriendManager.IsAllSendPoint() == true)
		{
			_btnSendPoint_All.gameObject.SetActive(true);
			_trSendPoint_All_Default.gameObject.SetActive(false);
		}
		else
		{
			_btnSendPoint_All.gameObject.SetActive(false);
			_trSendPoint_All_Default.gameObject.SetActive(true);
		}
	}

	#region Tab Event

	void _All_Tab_NoSelectColor()
	{
		for (int i = 0; i < 4; i++)
		{
			if (i != (int)_NowListType)
			{
				_lbFriend[i].color = Teldetec.COMMON.COMMON_Type.COLOR_TAP_NOSELECT;
			}
		}
	}

	/// <summary>
	/// Shared tail of every tab handler: labels the tabs, moves the chosen page on screen, queues a
	/// rebuild for the next Update and clears that tab's new marker. While a recommand request is
	/// pending on the find tab it stops after the page move, so the half-filled list is not drawn.
	/// </summary>
	void _Tab_Common()
	{
		User.Instance.SetToggleLabel(_tabFriend, _lbFriend, (int)_NowListType);
		_SetActiveList(_NowListType);

		if (_NowListType == Define.eFriendListType.FRIEND_LIST_FIND &&
			_IsRequestRecommandList == true)
			return;

		_isShow_ListItem = true;

		User.Instance.FriendManager.SetNewFriendNotify(_NowListType, false);
		_SetNewNotify(_NowListType);
	}

	/// <summary>
	/// Each tab handler returns when its toggle reports false, because toggle changes also fire on
	/// the tab being turned off.
	/// </summary>
	void _Tab_FriendList()
	{
		if (_tabFriend[(int)Define.eFriendListType.FRIEND_LIST_FRIEND].value == false)
			return;

		_NowListType = Define.eFriendListType.FRIEND_LIST_FRIEND;

		if (_labelExplain[(int)Define.eFriendListType.FRIEND_LIST_FRIEND] != null)
			_labelExplain[(int)Define.eFriendListType.FRIEND_LIST_FRIEND].text = _strExplain_FriendList;

		_labelCount.gameObject.SetActive(true);
		UpdateFriendPointButton();

		_Tab_Common();
	}

	/// <summary>
	/// Switching to the find tab requests a recommand list with notices muted, then turns notices
	/// back on. If no request went out and a search result had been shown, the page is rebuilt from
	/// the manager instead.
	/// </summary>
	void _Tab_FriendSearchList()
	{
		if (_tabFriend[(int)Define.eFriendListType.FRIEND_LIST_FIND].value == false)
			return;

		_NowListType = Define.eFriendListType.FRIEND_LIST_FIND;
		
		_isShowRecommandNotify = false;
		_BtnClick_FriendRecommand();
		_isShowRecommandNotify = true;
		if (_IsRequestRecommandList == false && _isShowFindList == true)
		{
			_IsUpdateList[(int)Define.eFriendListType.FRIEND_LIST_FIND] = true;
			_isShow_ListItem = true;
		}
		// The search field is cleared and its label reset to the default text on every visit.
		_inputFindName.value = string.Empty;
		_inputFindName.label.text = _inputFindName.defaultText;
		
		_labelCount.gameObject.SetActive(false);

		_Tab_Common();
	}
	
	void _Tab_FriendAcceptList()
	{
		if (_tabFriend[(int)Define.eFriendListType.FRIEND_LIST_ACCEPT].value == false)
			return;

		_NowListType = Define.eFriendListType.FRIEND_LIST_ACCEPT;
		
		_labelCount.gameObject.SetActive(true);

		_Tab_Common();
	}

	void _Tab_FriendRequestList()
	{
		if (_tabFriend[(int)Define.eFriendListType.FRIEND_LIST_REQUEST].value == false)
			return;

		_NowListType = Define.eFriendListType.FRIEND_LIST_REQUEST;

		_labelCount.gameObject.SetActive(true);

		_Tab_Common();
	}
	#endregion

	#endregion

	#region FriendListOption

	/// <summary>
	/// Each sort handler skips when the type is already selected or its toggle is turning off. It
	/// then stores the type in the manager, rebuilds only the current page at once (other pages
	/// keep their old order until they are dirtied), updates the order label and closes the popup.
	/// </summary>
	void _Tab_FriendSortByName()
	{
		if (User.Instance.FriendManager.FriendSortType == 
			Teldetec.COMMON.eFriendSortType.SORT_NAME)
			return;
		if (_tabFilterOption[(int)Teldetec.COMMON.eFriendSortType.SORT_NAME].value == false)
			return;

		User.Instance.FriendManager.FriendSortType = 
			Teldetec.COMMON.eFriendSortType.SORT_NAME;

		_IsUpdateList[(int)_NowListType] = true;

		_labelFilterOption.text = NrTSingleton<TableText>.Instance.GetTextByInterface("497");

		_SetFriendList(_NowListType);

		_BtnClick_FilterClose();
	}

	void _Tab_FriendSortByLoginDate()
	{
		if (User.Instance.FriendManager.FriendSortType == 
			Teldetec.COMMON.eFriendSortType.SORT_LOGIN_DATE)
			return;
		if (_tabFilterOption[(int)Teldetec.COMMON.eFriendSortType.SORT_LOGIN_DATE].value == false)
			return;

		User.Instance.FriendManager.FriendSortType = 
			Teldetec.COMMON.eFriendSortType.SORT_LOGIN_DATE;

		_IsUpdateList[(int)_NowListType] = true;

		_labelFilterOption.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2368");

		_SetFriendList(_NowListType);

		_BtnClick_FilterClose();
	}

	void _Tab_FriendSortByPower()
	{
		if (User.Instance.FriendManager.FriendSortType == 
			Teldetec.COMMON.eFriendSortType.SORT_POWER)
			return;
		if (_tabFilterOption[(int)Teldetec.COMMON.eFriendSortType.SORT_POWER].value == false)
			return;

		User.Instance.FriendManager.FriendSortType = 
			Teldetec.COMMON.eFriendSortType.SORT_POWER;

		_IsUpdateList[(int)_NowListType] = true;

		_labelFilterOption.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1286");

		_SetFriendList(_NowListType);

		_BtnClick_FilterClose();
	}

	void _BtnClick_FilterOption()
	{
		_trFilterOption.gameObject.SetActive(true);
	}

	void _BtnClick_FilterClose()
	{
		_trFilterOption.gameObject.SetActive(false);
	}

	/// <summary>
	/// Flips the manager's sort direction and its label text, then rebuilds the current page in the
	/// new order.
	/// </summary>
	void _BtnClick_SortDirection()
	{
		if (User.Instance.FriendManager.SortDirection == true)
		{
			User.Instance.FriendManager.SortDirection = false;
			_labelSortDirection.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1881");
		}
		else
		{
			User.Instance.FriendManager.SortDirection = true;
			_labelSortDirection.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1880");
		}
		_IsUpdateList[(int)_NowListType] = true;
		_SetFriendList(_NowListType);
	}

	#endregion

}
