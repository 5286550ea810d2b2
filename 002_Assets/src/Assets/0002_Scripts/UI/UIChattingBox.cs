/*
 * Shows a five-tab chat panel that slides in and out, keeps every tab's messages in its own queue,
 * and sends typed text to the game server as a chat packet. SetControls binds the controls, then
 * SetEvents wires the handlers and calls _init, which creates the per-tab lists and queues and
 * loads the per-user display switches from PlayerPrefs. Incoming messages go through
 * AddChattingMessage: each is always queued, and it is appended to the grid right away only when
 * that grid is active. A tab change runs SetChattingType, which marks the tab as pending in
 * _eChattingTabType. UpdateScrollView then consumes that mark and rebuilds the tab's grid from its
 * queue through _setChattingList, which also hides system messages that are switched off.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using foundation;
using Protocol;
using Core.Memory;


#region SERVER GS5
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
#endregion

/// <summary>
/// Chat panel built on CMovePanel, which supplies the moving root (_trMovePanel), its show and hide
/// positions and the base Show, Hide and Close.
/// </summary>
public class UIChattingBox : CMovePanel
{
	#region 내부 타입
	/// <summary>
	/// Stored in PlayerPrefs for the two system-message switches. Because NONE is the default that
	/// GetInt returns for a missing key, it means no value has been saved yet.
	/// </summary>
	public enum eTOGGLE_STATE
	{
		/// <summary>
		/// 정의되지 않음
		/// </summary>
		NONE = 0,
		/// <summary>
		/// 사용하지 않음
		/// </summary>
		NOT_USE = 1,
		/// <summary>
		/// 사용
		/// </summary>
		USE = 2,
	}
	/// <summary>
	/// 시스템 메세지일 경우 해당 시스템 메세지 타입
	/// </summary>
	public enum eSYSTEM_CHAT_TYPE
	{
		/// <summary>
		/// 없음
		/// </summary>
		NONE = 0,
		/// <summary>
		/// AddChattingMessage changes a GM message's info to the system tab type, blanks its user
		/// name and prefixes a table text. The info is still queued under the tab that was passed
		/// in.
		/// </summary>
		GM = 1,
		/// <summary>
		/// 길드제작지원 아이템경험치
		/// </summary>
		GUILD_SUPPORT = 2,
		/// <summary>
		/// 아이템 획득
		/// </summary>
		ITEM_GET = 3,
		/// <summary>
		/// Used only as an upper bound marker; no message is created with it in this class.
		/// </summary>
		MAX = 4,
	}
	/// <summary>
	/// Raised by BtnClick_Close, so the owner of the panel decides how closing happens.
	/// </summary>
	public delegate void DelegateClick();
	/// <summary>
	/// Raised on each tab change before any visuals change; while it is unset, tab clicks change no
	/// visuals.
	/// </summary>
	public delegate void DelegateChattingType(Define.eChattingTabType chatType);
	#endregion

	#region VARIABLE

	/// <summary>
	/// Key prefixes only. _init appends the user name, so each character keeps its own switch
	/// values.
	/// </summary>
	private const string strKey_IsGuildSupport = "CHATTING_ISGUILDSUPPORT";
	/// <summary>
	/// 아이템 획득시 표시
	/// </summary>
	private const string strKey_IsItemGet = "CHATTING_ISITEMGET";
	/// <summary>
	/// 스크롤뷰에 표시할 채팅 총 갯수(전체)
	/// </summary>
	public const int CHAT_MAX_COUNT_NORMAL = 100;
	/// <summary>
	/// 스크롤뷰에 표시할 채팅 총 갯수(전체를 제외한 나머지 탭들..)
	/// </summary>
	public const int CHAT_MAX_COUNT = 50;
	/// <summary>
	/// Full PlayerPrefs keys, built in _init; the toggle handlers write to these.
	/// </summary>
	private string strKey_Result_IsGuildSupport = string.Empty;
	private string strKey_Result_IsItemGet  = string.Empty;
	/// <summary>
	/// 채팅 탭 빽
	/// </summary>
	private Transform _trPanel;
	/// <summary>
	/// Background sprite; clicking it runs BtnClick_Close.
	/// </summary>
	private UIButton _btnBackArea;
	/// <summary>
	/// 시스템 탭에서만 보이는 표시 설정 영역.
	/// </summary>
	private Transform _trSystemMessage;
	/// <summary>
	/// 길드 제작 지원 / 아이템경험치 획득 보기 여부 on off스위치
	/// </summary>
	private UIButton _btnIsViewItemMakeSuport;
	private UIButton _btnIsViewItemGet;
	/// <summary>
	/// 길드 제작 지원 / 아이템 경험치 보기
	/// </summary>
	private UIToggle _tgIsViewItemMakeSupport;
	/// <summary>
	/// 아이템 획득 보기
	/// </summary>
	private UIToggle _tgIsViewItemGet;

	/// <summary>
	/// 채팅 탭들
	/// </summary>
	private UIButton[]	_btnChatting = new UIButton[5];
	/// <summary>
	/// Tab labels, passed with the selected index to User.SetToggleLabel so the chosen tab's font
	/// can differ.
	/// </summary>
	private UILabel[] _lbChatting = new UILabel[5];
	private UIInput _inputChattingMessage;
	private UIButton _btnSendMessage;
	/// <summary>
	/// 채팅 탭 스크롤
	/// </summary>
	private ScrollGrid.CustomGrid[] _gridChatMessage = new ScrollGrid.CustomGrid[5];
	/// <summary>
	/// Per-tab containers. SetActiveGridTab moves them between _vecOrigin and _vecHide and never
	/// deactivates them.
	/// </summary>
	private Transform[] _trChatTab = new Transform[5];
	/// <summary>
	/// Per-tab scroll views. The z of each clip region (its width) becomes a message's sizeX.
	/// </summary>
	private UIScrollViewEx[] _scrollviewChattingView = new UIScrollViewEx[5];
	private UIScrollBar _scrollbarChattingView;
	
	//2019.08.21 길드제작지원 언어지원 기능
	private UIButton m_btShowChatGuildMakeItemSupport;
	/// <summary>
	/// Exactly one of these two sprites is active, mirroring
	/// User.Instance.ShowChatGuildMakeItemSupport.
	/// </summary>
	private UISprite m_spShowChatGuildMakeItemSupport;
	private UISprite m_spHideChatGuildMakeItemSupport;

	/// <summary>
	/// 각 탭에서 보여지는 채팅 리스트..
	/// 개수나..
	/// </summary>
	private List<object>[]	m_ListChattingObject = new List<object>[5];
	/// <summary>
	/// Pooled message views used by AddNormalTab. _count holds each tab's next slot to recycle, and
	/// _maxName holds a running number used for object names.
	/// </summary>
	private List<UIChattingMessage>[]	_listChatting = new List<UIChattingMessage>[5];
	private int[] _maxName = new int[5];
	private int[] _count = new int[5];

	/// <summary>
	/// Tab last applied through SetChannelName. Show restores it, GetChatType maps it to the packet
	/// chat type, and OnSendMessage echoes under it.
	/// </summary>
	private Define.eChattingTabType _eChattingType;
	/// <summary>
	/// 채팅메세지 관련 변수
	/// </summary>
	private GameObject m_goChatting;

	private DelegateClick _clickClose;
	private DelegateChattingType _clickChattingType;
	private bool _isShow;
	private bool _isInit;
	/// <summary>
	/// 각 탭의 메세지들을 들고 있는 Queue.. 최대 개수는 CHAT_MAX_COUNT_NORMAL, CHAT_MAX_COUNT
	/// </summary>
	private Dictionary<Define.eChattingTabType, Queue<UIChattingMessage.clChattingMessageInfo>> _dicChattingQueue = new Dictionary<Define.eChattingTabType, Queue<UIChattingMessage.clChattingMessageInfo>>();
	private bool _isViewItemMakeSuport = true;
	private bool _isViewItemGet = true;
	/// <summary>
	/// Pending-refresh marker. eMax_Tab means nothing is pending. SetActiveGridTab sets it, and
	/// UpdateScrollView consumes it and resets it.
	/// </summary>
	private Define.eChattingTabType _eChattingTabType = Define.eChattingTabType.eMax_Tab;
	/// <summary>
	/// Shown tab container position; _vecHide parks the others 5000 units up so they leave view
	/// while staying active.
	/// </summary>
	private Vector3	_vecOrigin = new Vector3(0.0f, 0.0f, 0.0f);
	private Vector3	_vecHide = new Vector3(0.0f,5000.0f ,0.0f);
	/// <summary>
	/// Last tab SetChattingType applied. Show, Hide and Close reset it to eMax_Tab so the next
	/// SetChattingType is not skipped by its same-tab check.
	/// </summary>
	private Define.eChattingTabType _eSelectedTabType = Define.eChattingTabType.eMax_Tab;

	#endregion VARIABLE

	#region PROPERTY
	public DelegateClick ClickClose
	{
		set { _clickClose = value; }
	}

	public DelegateChattingType ClickChattingType
	{
		set { _clickChattingType = value; }
	}

	public bool IsShow
	{
		get { return _isShow; }
		set { _isShow = value; }
	}

	/// <summary>
	/// True while a tab refresh is pending for UpdateScrollView.
	/// </summary>
	public bool IsUpdate
	{
		get { return _eChattingTabType == Define.eChattingTabType.eMax_Tab ? false : true ; }
	}

	#endregion PROPERTY

	#region CONTROLS
	/// <summary>
	/// Binds every control by name once; later calls return at once because _isInit is set at the
	/// end of _init, which this method reaches through SetEvents.
	/// </summary>
	public void SetControls(UIForm uiForm)
	{
		if (_isInit)
		{
			return;
		}

		uiForm.BindControl<Transform>(ref _trMovePanel, "DLG_Chatting");
		uiForm.BindControl<UIButton>(_trMovePanel, ref _btnBackArea, "SpriteBG", 0);

		// 탭별 컨트롤.
		for (int i = 0; i < (int)Define.eChattingTabType.eMax_Tab; i++)
		{
			// Names are one-based with two digits, for example i = 0 binds "Button_Tab01" and
			// "Grid_Tab01". The loop bound eMax_Tab must not exceed the arrays' length of 5.
			int tabNumber = i + 1;
			uiForm.BindControl<UIButton>(_trMovePanel, ref _btnChatting[i], string.Format("Button_Tab{0:00}", tabNumber), 0);
			uiForm.BindControl<UILabel>(_trMovePanel, ref _lbChatting[i], string.Format("Label_Tab{0:00}", tabNumber), 0);
			uiForm.BindControl<ScrollGrid.CustomGrid>(_trMovePanel, ref _gridChatMessage[i], string.Format("Grid_Tab{0:00}", tabNumber), 0);
			uiForm.BindControl<Transform>(_trMovePanel, ref _trChatTab[i], string.Format("Input_Tab{0:00}", tabNumber), 0);
		}

		uiForm.BindControl<UIInput>(_trMovePanel, ref _inputChattingMessage, "Label_InputChat", 0);
		uiForm.BindControl<UIButton>(_trMovePanel, ref _btnSendMessage, "Btn_SendMessage", 0);

		for (int i = 0; i < (int)Define.eChattingTabType.eMax_Tab; i++)
		{
			uiForm.BindControl<UIScrollViewEx>(_trMovePanel, ref _scrollviewChattingView[i], string.Format("Scroll View_ChatView_{0:00}", i + 1), 0);
		}

		uiForm.BindControl<Transform>(_trMovePanel, ref _trSystemMessage, "System_Check", 0);
		uiForm.BindControl<UIToggle>(_trMovePanel, ref _tgIsViewItemMakeSupport, "Btn_GuildProduce", 0);
		uiForm.BindControl<UIToggle>(_trMovePanel, ref _tgIsViewItemGet, "btn_Equipment", 0);
		uiForm.BindControl<UIScrollBar>(_trMovePanel, ref _scrollbarChattingView, "Scroll Bar_ChatView", 0);
		uiForm.BindControl<UIButton>(_trMovePanel, ref m_btShowChatGuildMakeItemSupport, "Btn_Show_NotShow", 0);
		// These sprites are searched under the show/hide button, so that button must be bound
		// first.
		uiForm.BindControl<UISprite>(m_btShowChatGuildMakeItemSupport.transform, ref m_spShowChatGuildMakeItemSupport, "Sprite_Show", 0);
		uiForm.BindControl<UISprite>(m_btShowChatGuildMakeItemSupport.transform, ref m_spHideChatGuildMakeItemSupport, "Sprite_NotShow", 0);

		SetEvents(uiForm);
	}

	/// <summary>
	/// Connects buttons and toggles to handlers, then finishes setup in _init.
	/// </summary>
	private void SetEvents(UIForm uiForm)
	{
		uiForm.BindEvent(_btnBackArea, new EventDelegate.Callback(BtnClick_Close));
		// Each tab button is indexed by its tab enum value, which assumes the tab order in Define
		// matches the "_TabNN" numbering.
		uiForm.BindEvent(_btnChatting[(int)Define.eChattingTabType.eNormal_Tab], new EventDelegate.Callback(SetChattingTypeNormal));
		uiForm.BindEvent(_btnChatting[(int)Define.eChattingTabType.eWhisper_Tab], new EventDelegate.Callback(SetChattingTypeWhisper));
		uiForm.BindEvent(_btnChatting[(int)Define.eChattingTabType.eTown_Tab], new EventDelegate.Callback(SetChattingTypeTown));
		uiForm.BindEvent(_btnChatting[(int)Define.eChattingTabType.eGuild_Tab], new EventDelegate.Callback(SetChattingTypeGuild));
		uiForm.BindEvent(_btnChatting[(int)Define.eChattingTabType.eSystem_Tab], new EventDelegate.Callback(SetChattingTypeSystem));
		uiForm.BindEvent(_btnSendMessage, new EventDelegate.Callback(btn_SendMessage));
		uiForm.BindEvent(m_btShowChatGuildMakeItemSupport, new EventDelegate.Callback(OnClick_ShowChatGuildMakeItemSupport));
		uiForm.BindEvent(_tgIsViewItemMakeSupport, new EventDelegate.Callback(_setViewItemMakeSupport));
		uiForm.BindEvent(_tgIsViewItemGet, new EventDelegate.Callback(_setViewItemGet));

		_init();
	}

	/// <summary>
	/// Sets the slide positions, loads the message prefab, creates per-tab storage and restores the
	/// two system-message switches.
	/// </summary>
	private void _init()
	{
		// 이동 위치 설정.
		_vBasePos = _trMovePanel.localPosition;
		// The base position is 650.63 units below where the panel sits in the scene, and the
		// target is that scene position, giving the travel distance for the show and hide tweens.
		_vBasePos.y -= 650.63f;
		_vTargerPos = _trMovePanel.localPosition;
		SetShowHideMethod(UITweener.Method.EaseOut, UITweener.Method.EaseIn);

		_inputChattingMessage.defaultText = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1812");
		m_goChatting = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/ChattingMessage") as GameObject;

		for (int i = 0; i < (int)Define.eChattingTabType.eMax_Tab; i++)
		{
			m_ListChattingObject[i] = new List<object>();
		}

		// The ContainsKey check keeps an existing queue, along with its messages, if this method
		// runs again.
		for (int i = 0; i < (int)Define.eChattingTabType.eMax_Tab; i++)
		{
			if (!_dicChattingQueue.ContainsKey((Define.eChattingTabType)i))
			{
				_dicChattingQueue[(Define.eChattingTabType)i] = new Queue<UIChattingMessage.clChattingMessageInfo>(CHAT_MAX_COUNT_NORMAL);
			}
		}

		_isInit = true;

		// 유저별 표시 설정 키.
		strKey_Result_IsGuildSupport = string.Format("{0}{1}", strKey_IsGuildSupport, User.Instance.Name);
		strKey_Result_IsItemGet = string.Format("{0}{1}", strKey_IsItemGet, User.Instance.Name);

		// A missing key yields NONE (0). It is treated as a first run and saved as USE, so both
		// switches start on.
		int guildSupportState = PlayerPrefs.GetInt(strKey_Result_IsGuildSupport, (int)eTOGGLE_STATE.NONE);
		if (guildSupportState <= (int)eTOGGLE_STATE.NONE)
		{
			PlayerPrefs.SetInt(strKey_Result_IsGuildSupport, (int)eTOGGLE_STATE.USE);
			guildSupportState = (int)eTOGGLE_STATE.USE;
		}

		int itemGetState = PlayerPrefs.GetInt(strKey_Result_IsItemGet, (int)eTOGGLE_STATE.NONE);
		if (itemGetState <= (int)eTOGGLE_STATE.NONE)
		{
			PlayerPrefs.SetInt(strKey_Result_IsItemGet, (int)eTOGGLE_STATE.USE);
			itemGetState = (int)eTOGGLE_STATE.USE;
		}

		_tgIsViewItemMakeSupport.value = guildSupportState == (int)eTOGGLE_STATE.USE;
		_tgIsViewItemGet.value = itemGetState == (int)eTOGGLE_STATE.USE;
	}

	protected override void _Callback_MoveShow()
	{
		base._Callback_MoveShow();
	}

	/// <summary>
	/// Runs once per visible period, guarded by _isShow. It also registers the companion chat
	/// window as a popup, hides lobby side UI and opens the title bar, whose back button closes
	/// this panel.
	/// </summary>
	public override void Show()
	{
		if (_isShow)
		{
			return;
		}

		_isShow = true;
		base.Show();
		// Cleared so that SetChattingType(_eChattingType) below re-applies even when the tab is
		// unchanged.
		_eSelectedTabType = Define.eChattingTabType.eMax_Tab;

		UIChattingWindow uiChat = UIFormManager.Instance.FindUIForm<UIChattingWindow>("Lobby_Community_Chatting");
		if (uiChat != null)
		{
			UIFormManager.Instance.AddUIPopupList(uiChat, true);
			uiChat.OnShow();
		}

		// Hides the hero info and left menu while chatting; Hide turns them back on.
		UILobbyMain uiLobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None);
		uiLobbyMain.ShowHeroInfo(false);
		uiLobbyMain.SetLeftMenu(false);

		UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1451"), new UIPanelTitle.ClickDelegateBack(BtnClick_Close), string.Empty, string.Empty, UIPanelTitle.eNotifyTransformePosition.eLeft);

		// 길드가 없으면 길드 탭 비활성화.
		if (User.Instance.GetGuildID() <= 0)
		{
			_btnChatting[(int)Define.eChattingTabType.eGuild_Tab].isEnabled = false;
		}
		else
		{
			_btnChatting[(int)Define.eChattingTabType.eGuild_Tab].isEnabled = true;
		}

		// Reopens the last used tab, which also marks it pending for UpdateScrollView.
		SetChattingType(_eChattingType);
		SetShowChatGuildMakeItemSupport();
	}

	/// <summary>
	/// Reverses Show. The lobby side UI is restored only when the scenario select screen is missing
	/// or inactive, so it isn't drawn over that screen.
	/// </summary>
	public override void Hide()
	{
		if (!_isShow)
		{
			return;
		}

		_isShow = false;
		base.Hide();
		_eSelectedTabType = Define.eChattingTabType.eMax_Tab;

		UIChattingWindow uiChat = UIFormManager.Instance.FindUIForm<UIChattingWindow>("Lobby_Community_Chatting");
		if (uiChat != null)
		{
			UIFormManager.Instance.RemoveListUIPopup(uiChat);
			UILobby.Instance.StartBlurSizeDown();
		}

		UIBattleScenarioSelect uiScenarioSelect = UIFormManager.Instance.FindUIForm<UIBattleScenarioSelect>("Battle_Scenario_Select");
		if (uiScenarioSelect == null || !uiScenarioSelect.gameObject.activeInHierarchy)
		{
			UILobbyMain uiLobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None);
			uiLobbyMain.ShowHeroInfo(true);
			uiLobbyMain.SetLeftMenu(true);
		}

		UILobby.Instance.StartBlurSizeDown();
	}

	/// <summary>
	/// Overrides the base hide callback to deactivate the moving root's GameObject; the base
	/// version is not called.
	/// </summary>
	protected override void _Callback_MoveHide()
	{
		NGUITools.SetActive(_trMovePanel.gameObject, false);
	}
	#endregion CONTROLS

	#region MONObehaviour
	private void Start()
	{
	}
	#endregion
	
	#region Method
	/// <summary>
	/// Rebuilds the tab marked by SetActiveGridTab, if any, then clears the mark so the rebuild
	/// happens once per tab change.
	/// </summary>
	public void UpdateScrollView()
	{
		if (_eChattingTabType == Define.eChattingTabType.eMax_Tab)
		{
			return;
		}

		_setChattingList(_eChattingTabType);

		_eChattingTabType = Define.eChattingTabType.eMax_Tab;
	}

	/// <summary>
	/// 유니티 문법대로 자동으로 호출되는 가장 첫번째 Start함수가 기존에 데이터가 넘어가서..NGUIScrollView의 height와 width가0인상태로 초기화되는 것을 방지
	/// </summary>
	public void ManualStart()
	{
		// Empties every grid. The removal uses the backing list's Count before it is cleared, and
		// then Init re-binds the grid to the now empty list. Requires _init to have created
		// m_ListChattingObject.
		for (int i = 0; i < (int)Define.eChattingTabType.eMax_Tab; i++)
		{
			if (_gridChatMessage[i] != null)
			{
				_gridChatMessage[i].RemoveRange(0, m_ListChattingObject[i].Count);
			}
			List<object> listObject = new List<object>();
			m_ListChattingObject[i].Clear();
			
			if (_gridChatMessage[i] != null)
			{
				_gridChatMessage[i].Init(m_ListChattingObject[i], m_goChatting);
				// listObject is always empty here, so nothing is inserted and the view is centred
				// on index 0.
				_gridChatMessage[i].InsertRange(0, listObject);
				
				_gridChatMessage[i].CenterOnTarget(listObject.Count, true);
			}
		}
	}

	/// <summary>
	/// For each tab whose pooled list exists, deactivates the first 100 (normal tab) or 50 (other
	/// tabs) grid children and repositions the grid.
	/// </summary>
	public void OnDestroy()
	{
		for (int i = 0; i < (int)Define.eChattingTabType.eMax_Tab; i++)
		{
			int count = 0;
			if (i == (int)Define.eChattingTabType.eNormal_Tab)
			{
				count = CHAT_MAX_COUNT_NORMAL;
			}
			else
			{
				count = CHAT_MAX_COUNT;
			}

			if (_listChatting[i] != null)
			{
				for (int j = 0; j < count; j++)
				{
					if (_gridChatMessage[i].transform.GetChild(j) != null)
					{
						NGUITools.SetActive(_gridChatMessage[i].transform.GetChild(j).gameObject, false);
					}
				}
				_gridChatMessage[i].Reposition();
			}
		}
	}

	/// <summary>
	/// Adds OnChange to the input's change list; each call adds one more delegate.
	/// </summary>
	public void Initialize()
	{
		_inputChattingMessage.onChange.Add(new EventDelegate(OnChange));

		// 스위치 초기화.
		_isViewItemMakeSuport = true;
		_isViewItemGet = true;
	}

	/// <summary>
	/// Shows or hides the panel at once, without the tween. Hiding clears _isShow so the next Show
	/// is not skipped. Showing does not set _isShow.
	/// </summary>
	public void SetActive(bool bValue)
	{
		NGUITools.SetActive(_trMovePanel.gameObject, bValue);
		if (bValue)
		{
			UIChattingWindow uiChat = UIFormManager.Instance.FindUIForm<UIChattingWindow>("Lobby_Community_Chatting");

			if (uiChat != null && uiChat.Visible)
			{
				UIFormManager.Instance.AddUIPopupList(uiChat, true);
			}
		}
		
		if (!bValue)
		{
			_isShow = false;
		}
	}

	/// <summary>
	/// Does nothing when no close delegate was assigned.
	/// </summary>
	public void BtnClick_Close()
	{
		if (_clickClose != null)
		{
			_clickClose();
		}
	}

	private void btn_SendMessage()
	{
		OnSendMessage();
	}
	
	private void SetChattingTypeNormal()
	{
		SetChattingType(Define.eChattingTabType.eNormal_Tab);
	}

	private void SetChattingTypeWhisper()
	{
		SetChattingType(Define.eChattingTabType.eWhisper_Tab);
	}

	private void SetChattingTypeTown()
	{
		SetChattingType(Define.eChattingTabType.eTown_Tab);
	}

	private void SetChattingTypeGuild()
	{
		SetChattingType(Define.eChattingTabType.eGuild_Tab);
	}

	private void SetChattingTypeSystem()
	{
		SetChattingType(Define.eChattingTabType.eSystem_Tab);
	}

	/// <summary>
	/// Skips a repeat of the selected tab. When _clickChattingType is set, it updates the button
	/// sprites, labels, visible grid and current chat type. _eSelectedTabType is updated even
	/// without the delegate.
	/// </summary>
	private void SetChattingType(Define.eChattingTabType type)
	{
		// 이전 버튼과 같으면 탭 변경하지 않음.
		if (_eSelectedTabType == type)
		{
			return;
		}

		if (_clickChattingType != null)
		{
			_clickChattingType(type);

			// 버튼 색상 변경.
			SetButtonChattingType(_btnChatting[(int)type]);

			// 버튼 폰트 변경.
			User.Instance.SetToggleLabel(null, _lbChatting, (int)type);
		
			// 내용물 변경.
			SetActiveGridTab(type);

			// 채팅 방 이름 설정.
			SetChannelName(type);
		}

		_eSelectedTabType = type;
	}

	/// <summary>
	/// 버튼 선택 표시.
	/// </summary>
	/// <param name="uiButton"></param>
	private void SetButtonChattingType(UIButton uiButton)
	{
		for (int i = 0; i < _btnChatting.Length; i++)
		{
			var oInfo = _btnChatting[i];

			if (oInfo != uiButton)
			{
				oInfo.normalSprite = "Win_B_BasicTab_n";
			}
			else
			{
				oInfo.normalSprite = "Win_B_BasicTab_s";
			}
		}
	}

	private void RepositionChatMessage(Define.eChattingTabType eType)
	{
		_gridChatMessage[(int)eType].Reposition();
	}

	/// <summary>
	/// 메세지가 리스트 몇개 들어가는 곳을 활성화 그 외 것은 비활성화 시킴.
	/// </summary>
	/// <param name="eType"></param>
	private void SetActiveGridTab(Define.eChattingTabType eType)
	{
		for (int i = 0; i < _trChatTab.Length; i++)
		{
			if (i == (int)eType)
			{
				_trChatTab[(int)eType].transform.localPosition = _vecOrigin;
			}
			else
			{
				_trChatTab[i].transform.localPosition = _vecHide;
			}
		}

		if (eType == Define.eChattingTabType.eSystem_Tab)
		{
			_trSystemMessage.gameObject.SetActive(true);
			_inputChattingMessage.gameObject.SetActive(false);
			_btnSendMessage.isEnabled = false;
		}
		else
		{
			_trSystemMessage.gameObject.SetActive(false);
			_inputChattingMessage.gameObject.SetActive(true);
			_btnSendMessage.isEnabled = true;
		}

		// 설정.
		_eChattingTabType = eType;
	}

	/// <summary>
	/// Rebuilds a tab's grid from its whole queue. System messages are dropped when their switch is
	/// off, and every shown entry is marked isActive so AddChattingMessage won't append it again.
	/// </summary>
	private void _setChattingList(Define.eChattingTabType eType)
	{
		List<object> listObject = new List<object>();
		int updateStartIndex = 0;
		bool isHaveInsert = false;
		if (_dicChattingQueue.ContainsKey(eType))
		{
			UIChattingMessage.clChattingMessageInfo[] queueArray = _dicChattingQueue[eType].ToArray();
			for (int index = 0; index < queueArray.Length; index++)
			{
				if (eType == Define.eChattingTabType.eSystem_Tab)
				{
					// Only ITEM_GET and GUILD_SUPPORT are filtered; GM, NONE and warning entries
					// always pass.
					if ((!_tgIsViewItemGet.value && queueArray[index].eSystemChatType == eSYSTEM_CHAT_TYPE.ITEM_GET)
						|| (!_tgIsViewItemMakeSupport.value && queueArray[index].eSystemChatType == eSYSTEM_CHAT_TYPE.GUILD_SUPPORT))
					{
						continue;
					}
				}
				listObject.Add(queueArray[index]);
				queueArray[index].isActive = true;
				isHaveInsert = true;
			}
			
			// Counts the entries that were filtered out. For example, with 5 queued and 2 hidden
			// item messages this is 3 kept, so 5 - 3 = 2 and the view centres on index 2 + 3 = 5,
			// the queue length.
			updateStartIndex = queueArray.Length - listObject.Count;
		}
		// If nothing passes the filter, the grid is emptied and the view is updated, so turning a
		// switch off can clear the tab.
		if (listObject.Count <= 0)
		{
			if (_gridChatMessage[(int)eType] != null)
			{
				_gridChatMessage[(int)eType].RemoveRange(0, m_ListChattingObject[(int)eType].Count);
			}
			_gridChatMessage[(int)eType].CenterOnTarget(updateStartIndex + listObject.Count, true);
			_scrollviewChattingView[(int)eType].UpdatePosition();
			return;
		}
		// isHaveInsert is true whenever listObject has items, so at this point the grid is always
		// rebuilt: old items are removed, then the grid is re-bound and refilled from index 0.
		if (isHaveInsert)
		{
			if (_gridChatMessage[(int)eType] != null)
			{
				_gridChatMessage[(int)eType].RemoveRange(0, m_ListChattingObject[(int)eType].Count);
			}
			if (_gridChatMessage[(int)eType] != null)
			{
				_gridChatMessage[(int)eType].Init(m_ListChattingObject[(int)eType], m_goChatting);
				_gridChatMessage[(int)eType].InsertRange(0, listObject);
				
				_gridChatMessage[(int)eType].CenterOnTarget(updateStartIndex + listObject.Count, true);
			}
			_scrollviewChattingView[(int)eType].UpdatePosition();
		}
	}

	/// <summary>
	/// Records the tab as the current chat type, repositions its grid and resets its scroll view.
	/// </summary>
	private void SetChannelName(Define.eChattingTabType eType)
	{
		_eChattingType = eType;

		RepositionChatMessage(eType);
		_scrollviewChattingView[(int)eType].ResetPosition();
	}

	/// <summary>
	/// 채팅 전송에 성공했을 경우 호출.
	/// </summary>
	/// <param name="chatType">채팅 형태.</param>
	public void AddListChattingCount(Define.eChattingTabType chatType)
	{
		int count = _listChatting[(int)chatType].Count;

		_count[(int)chatType]++;
		if (_count[(int)chatType] >= count)
		{
			_count[(int)chatType] = 0;
		}
	}

	/// <summary>
	/// 각 탭에 Queue로 채팅 메세지 저장.. 현재 활성화 되어있다면 스크롤뷰에 업뎃
	/// </summary>
	/// <param name="eType"></param>
	/// <param name="userName"></param>
	/// <param name="chatMessage"></param>
	/// <param name="eSystemChatType"></param>
	public void AddChattingMessage(Define.eChattingTabType eType, string userName, string chatMessage, eSYSTEM_CHAT_TYPE eSystemChatType = eSYSTEM_CHAT_TYPE.NONE)
	{
		UIChattingMessage.clChattingMessageInfo chatInfo = new UIChattingMessage.clChattingMessageInfo();
		chatInfo.eChattingType = eType;

		// A string argument isn't IFormattable, so this format leaves the user name unchanged.
		chatInfo.strUserName = string.Format("{0:00000}", userName);
		chatInfo.strMessage = chatMessage;
		// The scroll view's clip width is stored so the message view can size itself to its tab.
		chatInfo.sizeX = _scrollviewChattingView[(int)eType].panel.finalClipRegion.z;
		chatInfo.eSystemChatType = eSystemChatType;

		if (eSystemChatType == eSYSTEM_CHAT_TYPE.GM)
		{
			chatInfo.eChattingType = Define.eChattingTabType.eSystem_Tab;
			chatInfo.strUserName = string.Empty;
			chatInfo.strMessage = string.Format("({0}) {1}", foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("2559"), chatMessage);
		}

		// The entry stays in the queue even when the grid is inactive. It keeps isActive false
		// until a rebuild or a later append picks it up.
		if (_dicChattingQueue.ContainsKey(eType)) _dicChattingQueue[eType].Enqueue(chatInfo);
		
		if (!_gridChatMessage[(int)eType].gameObject.activeInHierarchy)
		{
			return;
		}
		List<object> listObject = new List<object>();
		int updateStartIndex = 0;
		if (_dicChattingQueue.ContainsKey(eType))
		{
			UIChattingMessage.clChattingMessageInfo[] queueArray = _dicChattingQueue[eType].ToArray();
			for (int index = 0; index < queueArray.Length; index++)
			{
				if (queueArray[index].isActive)
				{
					continue;
				}
				
				if (eType == Define.eChattingTabType.eSystem_Tab)
				{
					if ((!_tgIsViewItemGet.value && queueArray[index].eSystemChatType == eSYSTEM_CHAT_TYPE.ITEM_GET)
						|| (!_tgIsViewItemMakeSupport.value && queueArray[index].eSystemChatType == eSYSTEM_CHAT_TYPE.GUILD_SUPPORT))
					{
						continue;
					}
				}
				listObject.Add(queueArray[index]);
				queueArray[index].isActive = true;
			}
			// New items are inserted after the grid's current items, and the view is centred on
			// the end of the new run.
			updateStartIndex = m_ListChattingObject[(int)eType].Count;
		}
		if (listObject.Count <= 0)
		{
			return;
		}
		if (_gridChatMessage[(int)eType] != null)
		{
			_gridChatMessage[(int)eType].Init(m_ListChattingObject[(int)eType], m_goChatting);
			_gridChatMessage[(int)eType].InsertRange(updateStartIndex, listObject);
			
			_gridChatMessage[(int)eType].CenterOnTarget(updateStartIndex + listObject.Count, true);
		}
		_scrollviewChattingView[(int)eType].UpdatePosition();
	}

	/// <summary>
	/// Reuses pooled message views for the normal tab. It fills unused grid children until 100 are
	/// in use, then overwrites the views in rotation, so the oldest slot is reused.
	/// </summary>
	public void AddNormalTab(Define.eChattingTabType eType, string userName, string chatMessage)
	{
		if (_listChatting[(int)Define.eChattingTabType.eNormal_Tab] == null)
		{
			TsLog.LogError("_listChatting[{0}] is null", Define.eChattingTabType.eNormal_Tab.ToString());
			return;
		}

		int count = _listChatting[(int)Define.eChattingTabType.eNormal_Tab].Count;

		// 보여줄 최대 메세지 갯수를 넘으면..
		if (count >= CHAT_MAX_COUNT_NORMAL)
		{
			// Guards the slot index before indexing, in case it reached 100.
			if (_count[(int)Define.eChattingTabType.eNormal_Tab] >= CHAT_MAX_COUNT_NORMAL)
			{
				_count[(int)Define.eChattingTabType.eNormal_Tab] = 0;
			}

			// 메세지 재활용함.
			_listChatting[(int)Define.eChattingTabType.eNormal_Tab][_count[(int)Define.eChattingTabType.eNormal_Tab]].SetChattingMessage(eType, userName, chatMessage, _scrollviewChattingView[(int)eType].panel.finalClipRegion.z);
			// Names the recycled view with a five-digit running number, for example _maxName 100
			// gives "00101".
			_listChatting[(int)Define.eChattingTabType.eNormal_Tab][_count[(int)Define.eChattingTabType.eNormal_Tab]].gameObject.name = string.Format("{0:00000}", (_maxName[(int)Define.eChattingTabType.eNormal_Tab] + 1));
			NGUITools.SetActive(_listChatting[(int)Define.eChattingTabType.eNormal_Tab][_count[(int)Define.eChattingTabType.eNormal_Tab]].gameObject, true);

			_maxName[(int)Define.eChattingTabType.eNormal_Tab]++;

			AddListChattingCount(Define.eChattingTabType.eNormal_Tab);
		}
		else
		{
			// Before the pool is full, the next view must already exist as the grid child at index
			// count; otherwise the message is not shown.
			int childCount = _gridChatMessage[(int)Define.eChattingTabType.eNormal_Tab].transform.childCount;
			if (count < childCount)
			{
				GameObject chatObj = _gridChatMessage[(int)Define.eChattingTabType.eNormal_Tab].transform.GetChild(count).gameObject;
				if (chatObj != null)
				{
					UIChattingMessage chatMessageObj = chatObj.GetComponent<UIChattingMessage>();
					if (chatMessageObj != null)
					{
						chatMessageObj.SetChattingMessage(eType, userName, chatMessage, _scrollviewChattingView[(int)eType].panel.finalClipRegion.z);
						NGUITools.SetActive(chatMessageObj.gameObject, true);

						_listChatting[(int)Define.eChattingTabType.eNormal_Tab].Add(chatMessageObj);
					}
				}
			}
		}
	}

	/// <summary>
	/// Queues a separate warning info for every tab, so each tab tracks its own isActive, and
	/// appends it to each tab's grid that is active.
	/// </summary>
	public void AddWarningMessage(string strWarningMessage)
	{
		for (int iTabIndex = 0; iTabIndex < (int)Define.eChattingTabType.eMax_Tab; iTabIndex++)
		{
			UIChattingMessage.clChattingMessageInfo chatInfo = new UIChattingMessage.clChattingMessageInfo();
			chatInfo.isWarningMessage = true;
			chatInfo.strMessage = strWarningMessage;
			chatInfo.sizeX = _scrollviewChattingView[iTabIndex].panel.finalClipRegion.z;
			// The width is taken from each tab's own scroll view.
			if (_dicChattingQueue.ContainsKey((Define.eChattingTabType)iTabIndex)) _dicChattingQueue[(Define.eChattingTabType)iTabIndex].Enqueue(chatInfo);

			if (!_gridChatMessage[iTabIndex].gameObject.activeInHierarchy)
			{
				continue;
			}
			List<object> listObject = new List<object>();
			int updateStartIndex = 0;
			if (_dicChattingQueue.ContainsKey((Define.eChattingTabType)iTabIndex))
			{
				UIChattingMessage.clChattingMessageInfo[] queueArray = _dicChattingQueue[(Define.eChattingTabType)iTabIndex].ToArray();
				for (int index = 0; index < queueArray.Length; index++)
				{
					if (queueArray[index].isActive)
					{
						continue;
					}
					listObject.Add(queueArray[index]);
					queueArray[index].isActive = true;
				}
				updateStartIndex = m_ListChattingObject[iTabIndex].Count;
			}
			if (listObject.Count <= 0)
			{
				return;
			}
			if (_gridChatMessage[iTabIndex] != null)
			{
				_gridChatMessage[iTabIndex].InsertRange(updateStartIndex, listObject);
				
				_gridChatMessage[iTabIndex].CenterOnTarget(updateStartIndex + listObject.Count, true);
			}
			_scrollviewChattingView[iTabIndex].UpdatePosition();
		}
	}

	/// <summary>
	/// Submits from the input only on mobile; in the editor, OnChange handles the Return key.
	/// </summary>
	public void OnSubmit()
	{
		if (TsPlatform.IsMobile)
		{
			OnSendMessage();
		}
	}

	public void OnChange()
	{
		// GetKeyDown is true only in the frame Return is pressed, so a change event in that frame
		// sends once.
		if (TsPlatform.IsEditor && Input.GetKeyDown(KeyCode.Return))
		{
			OnSendMessage();
		}
	}

	/// <summary>
	/// Maps the current tab to the packet chat type; the town tab uses the lobby-room type, and any
	/// other value falls back to normal chat.
	/// </summary>
	Define.eChat_Type GetChatType()
	{
		switch (_eChattingType)
		{
			case Define.eChattingTabType.eNormal_Tab: return Define.eChat_Type.eNOMAL_CHAT;
			case Define.eChattingTabType.eWhisper_Tab: return Define.eChat_Type.eWHISPER_CHAT;
			case Define.eChattingTabType.eTown_Tab: return Define.eChat_Type.eLOBBY_ROOM_CHAT;
			case Define.eChattingTabType.eSystem_Tab: return Define.eChat_Type.eSYSTEM_CHAT;
			case Define.eChattingTabType.eGuild_Tab: return Define.eChat_Type.eGUILD_CHAT;
			default: return Define.eChat_Type.eNOMAL_CHAT;
		}
	}

	/// <summary>
	/// Sends the input text as a GS_CHAT_REQ and clears the input on every path. A GM command skips
	/// both the block check and word filtering.
	/// </summary>
	public void OnSendMessage()
	{
		// change line 입력 제거
		string strMessage = _inputChattingMessage.value.Replace("\n", string.Empty);

		if (strMessage.Equals(string.Empty) || strMessage.Equals("\n"))
		{
			_inputChattingMessage.value = string.Empty;
			return;
		}

		Boolean bGMCommand = foundation.NrTSingleton<TableGMCommand>.Instance.IsGMCommand(strMessage);

		// 붉은 점이면 출력 안됨.
		if (User.Instance.IsBlockCheck() && !bGMCommand)
		{
			// A blocked user gets a warning, and nothing is sent or echoed.
			foundation.NrTSingleton<NrChattingManager>.Instance.SetWarningMessage(88, 0);
		}
		else// 블럭이 아닐때 메세지 출력 콜
		{
			if (!bGMCommand)
			{
				strMessage = NrTSingleton<TableFiltering_Word>.Instance.CheckFilteringMessage(strMessage);
			}

            // The request comes from an object pool, is filled with the chat type, the message
            // text and the lobby unique value, sent, then released back to the pool.
            GS_CHAT_REQ req = ObjectPools.Acquire<GS_CHAT_REQ>();
            req.ChatType = (short)GetChatType();
            TKMarshal.StringChar(strMessage, ref req.CHAT);
            req.unique = User.Instance.LobbyUnique;
            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CHAT_REQ, req);
            ObjectPools.Release(req);

            // Echoes the message locally except for system chat and text starting with '/', which
            // are treated as commands the server answers itself.
            if (req.ChatType != (short)Define.eChat_Type.eSYSTEM_CHAT && strMessage.ToCharArray()[0].Equals('/') == false)//서버에 커맨드 응답 안올것을 예상함
            {
                foundation.NrTSingleton<NrChattingManager>.Instance.SetChattingMessage(_eChattingType, User.Instance.Name, strMessage);
            }
        }
		
		_inputChattingMessage.value = string.Empty;
	}

	/// <summary>
	/// Also resets the shown flag and selected tab so the next Show and tab change both run in
	/// full.
	/// </summary>
	public override void Close()
	{
		base.Close();
		_isShow = false;
		_eSelectedTabType = Define.eChattingTabType.eMax_Tab;
	}

	#region 길드 제작 지원~ 획득 채팅 관련
	/// <summary>
	/// 길드 제작 지원, 아이템 획득 보기
	/// </summary>
	private void OnClick_ShowChatGuildMakeItemSupport()
	{
		User.Instance.ShowChatGuildMakeItemSupport = !User.Instance.ShowChatGuildMakeItemSupport;
		SetShowChatGuildMakeItemSupport();
	}

	/// <summary>
	/// 길드 제작 지원 보기
	/// </summary>
	private void _setViewItemMakeSupport()
	{
		int saveValue = _tgIsViewItemMakeSupport.value ? (int)eTOGGLE_STATE.USE : (int)eTOGGLE_STATE.NOT_USE;
		PlayerPrefs.SetInt(strKey_Result_IsGuildSupport, saveValue);
		_setChattingList(Define.eChattingTabType.eSystem_Tab);

	}

	/// <summary>
	/// 아이템 획득 보기
	/// </summary>
	private void _setViewItemGet()
	{
		int saveValue = _tgIsViewItemGet.value ? (int)eTOGGLE_STATE.USE : (int)eTOGGLE_STATE.NOT_USE;
		PlayerPrefs.SetInt(strKey_Result_IsItemGet, saveValue);
		_setChattingList(Define.eChattingTabType.eSystem_Tab);
	}
	//2019.08.21 길드제작지원 언어지원 기능
	public void SetShowChatGuildMakeItemSupport()
	{
		if(User.Instance.ShowChatGuildMakeItemSupport)
		{
			m_spShowChatGuildMakeItemSupport.gameObject.SetActive(true);
			m_spHideChatGuildMakeItemSupport.gameObject.SetActive(false);
		}
		else
		{
			m_spShowChatGuildMakeItemSupport.gameObject.SetActive(false);
			m_spHideChatGuildMakeItemSupport.gameObject.SetActive(true);
		}
	}
	#endregion

	/// <summary>
	/// This get the chatting information for local message.
	/// </summary>
	/// <returns>The chatting message.</returns>
	/// <param name="eType">E type.</param>
	public Queue<UIChattingMessage.clChattingMessageInfo> GetChattingMessage(Define.eChattingTabType eType)
	{
		if (_dicChattingQueue.ContainsKey(eType))
			return _dicChattingQueue[eType];
		else
			return null;
	}

	#endregion Method
}
