/*
 * Drives the raid stage selection screen. It binds seven weekday buttons, textures, title labels
 * and map effects into arrays indexed by System.DayOfWeek, plus one world raid button and one
 * world effect. Init loads the background from an asset bundle and sets the effects' render queue.
 * Open calls Initialize to hide the buttons and effects, then switches the lobby into raid state
 * and marks the user as inside a building. The world raid button looks up boss data for
 * _iWorldUnique and opens the level select form with it, while CloseRemove destroys the 3D map
 * objects and restores the lobby camera and main UI.
 */
using System.Collections.Generic;
using UnityEngine;
using Teldetec;
using foundation;

public class UIRaid_StageSelect : UIForm
{
	private UITexture _textureBG = null;
	private UIButton	_btnWorldRaid = null;
	private UILabel		_labelTitleWorld = null;
	private UITexture	_textureBtnWorld = null;
	private UIAnchor	_anchorCenter = null;
	/// <summary>
	/// World raid id passed to the boss table and to the level select form; Initialize resets it to
	/// 0 on every Open.
	/// </summary>
	private int			_iWorldUnique = 0;

	private SFXEffect	_effectForStage = null;

	private Transform _trEffectWorld = null;

	/// <summary>
	/// Each array is sized from the DayOfWeek name count, which is 7. Slot 0 is Sunday and slots 1
	/// to 6 are Monday to Saturday, matching the DayOfWeek values.
	/// </summary>
	private UIButton[]	_btnDayRaid		= new UIButton[System.Enum.GetNames(typeof(System.DayOfWeek)).Length];
	private UILabel[]	_labelTitleRaid = new UILabel[System.Enum.GetNames(typeof(System.DayOfWeek)).Length];
	private UITexture[]	_textureBtnDay	= new UITexture[System.Enum.GetNames(typeof(System.DayOfWeek)).Length];

	/// <summary>
	/// Holds the 3D map objects that Initialize and CloseRemove destroy and that SetActive3DMonster
	/// toggles. Those loops destroy the objects but do not clear the list, so later loops still see
	/// the destroyed entries.
	/// </summary>
	private List<GameObject>	_list_go3DDayMap	= new List<GameObject>();

	private Transform[] _trEffect = new Transform[System.Enum.GetNames(typeof(System.DayOfWeek)).Length];



	#region implemented abstract members of UIForm

	public override void BindUIControls()
	{
		BindControl<UITexture>(ref _textureBG, "Texture_StageImg");

		BindControl<UIAnchor>(ref _anchorCenter, "Anchor_Center");

		// Monday to Saturday bind to slots 1 to 6 and Sunday to slot 0, so each index equals its
		// DayOfWeek value. Init and Initialize later walk every slot, so each name must find its
		// control.
		BindControl<UIButton>(ref _btnDayRaid[1], "Btn_Day_Mon");
		BindControl<UIButton>(ref _btnDayRaid[2], "Btn_Day_Tue");
		BindControl<UIButton>(ref _btnDayRaid[3], "Btn_Day_Wed");
		BindControl<UIButton>(ref _btnDayRaid[4], "Btn_Day_Thu");
		BindControl<UIButton>(ref _btnDayRaid[5], "Btn_Day_Fri");
		BindControl<UIButton>(ref _btnDayRaid[6], "Btn_Day_Sat");
		BindControl<UIButton>(ref _btnDayRaid[0], "Btn_Day_Sun");

		BindControl<UITexture>(ref _textureBtnWorld, "Texture_World");

		BindControl<UITexture>(ref _textureBtnDay[1], "Texture_Day_Mon");
		BindControl<UITexture>(ref _textureBtnDay[2], "Texture_Day_Tue");
		BindControl<UITexture>(ref _textureBtnDay[3], "Texture_Day_Wed");
		BindControl<UITexture>(ref _textureBtnDay[4], "Texture_Day_Thu");
		BindControl<UITexture>(ref _textureBtnDay[5], "Texture_Day_Fri");
		BindControl<UITexture>(ref _textureBtnDay[6], "Texture_Day_Sat");
		BindControl<UITexture>(ref _textureBtnDay[0], "Texture_Day_Sun");

		BindControl<UILabel>(ref _labelTitleRaid[1], "Label_Raid_Title_Mon");
		BindControl<UILabel>(ref _labelTitleRaid[2], "Label_Raid_Title_Tue");
		BindControl<UILabel>(ref _labelTitleRaid[3], "Label_Raid_Title_Wed");
		BindControl<UILabel>(ref _labelTitleRaid[4], "Label_Raid_Title_Thu");
		BindControl<UILabel>(ref _labelTitleRaid[5], "Label_Raid_Title_Fri");
		BindControl<UILabel>(ref _labelTitleRaid[6], "Label_Raid_Title_Sat");
		BindControl<UILabel>(ref _labelTitleRaid[0], "Label_Raid_Title_Sun");

		BindControl<UILabel>(ref _labelTitleWorld, "Label_Raid_Title_World");

		BindControl<Transform>(ref _trEffect[1],	"fx_ui_map_001");
		BindControl<Transform>(ref _trEffect[2],	"fx_ui_map_002");
		BindControl<Transform>(ref _trEffect[3],	"fx_ui_map_003");
		BindControl<Transform>(ref _trEffect[4],	"fx_ui_map_004");
		BindControl<Transform>(ref _trEffect[5],	"fx_ui_map_005");
		BindControl<Transform>(ref _trEffect[6],	"fx_ui_map_006");
		// The seventh effect goes to slot 0 because Sunday is DayOfWeek 0; fx_ui_map_008 below is
		// the separate world effect.
		BindControl<Transform>(ref _trEffect[0],	"fx_ui_map_007");

		BindControl<Transform>(ref _trEffectWorld, "fx_ui_map_008");

		BindControl<UIButton>(ref _btnWorldRaid, "Btn_World");
	}

	public override void BindUIEvents()
	{
		// Handlers are bound by slot, so slot 1 calls the Monday handler and slot 0 the Sunday
		// one.
		BindEvent(_btnDayRaid[1], new EventDelegate.Callback(BtnClick_EnterRaidMonday));
		BindEvent(_btnDayRaid[2], new EventDelegate.Callback(BtnClick_EnterRaidTuesday));
		BindEvent(_btnDayRaid[3], new EventDelegate.Callback(BtnClick_EnterRaidWednesday));
		BindEvent(_btnDayRaid[4], new EventDelegate.Callback(BtnClick_EnterRaidThursday));
		BindEvent(_btnDayRaid[5], new EventDelegate.Callback(BtnClick_EnterRaidFriday));
		BindEvent(_btnDayRaid[6], new EventDelegate.Callback(BtnClick_EnterRaidSaturday));
		BindEvent(_btnDayRaid[0], new EventDelegate.Callback(BtnClick_EnterRaidSunday));

		BindEvent(_btnWorldRaid, new EventDelegate.Callback(BtnClick_EnterWorldRaid));
	}

	/// <summary>
	/// 초기화를 할때
	/// </summary>
	public override void Init()
	{
		// Builds the prefix, then texture_raid_stagebg, then the platform postfix, then
		// .assetbundle. With a postfix P, the path is
		// bundle/ui_image/bg/texture_raid_stagebgP.assetbundle.
		string TextureBGName = MelreLix.StringBuilder.StringFormat("{0}texture_raid_stagebg{1}.assetbundle", "bundle/ui_image/bg/", TsPlatform.GetPlatformPostfix());

		Texture2D _BG_2D = MelreLix.ScreenUtility.GetTextureAtFile(TextureBGName, _textureBG);
		// If the bundle yields no texture, the widget keeps whatever texture it already had.
		if (null != _BG_2D)
		{
			_textureBG.mainTexture = _BG_2D;
		} // if (null != _BG_2D)


		// Every weekday effect, and then the world effect, gets the same render queue value. A
		// null slot throws here.
		for (int i = 0; i < _trEffect.Length; i++)
		{
			Transform trEffect = _trEffect[i];
			MelreLix.ShaderUtility.SetRenderQueue<Renderer>(trEffect.gameObject, 3003);
		}

		MelreLix.ShaderUtility.SetRenderQueue<Renderer>(_trEffectWorld.gameObject, 3003);
	} // Init()

	/// <summary>
	/// Override this function to open the form.
	/// </summary>
	public override void Open()
	{
		base.Open();

		// Initialize runs on every open, so the screen starts with all day buttons, the world
		// button and all effects hidden, and with _iWorldUnique at 0.
		Initialize();

		// 로비에 있는 UI들은 보이지 않게
		NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby, null, null);

		// Turns the lobby main camera off; CloseRemove turns it back on.
		UILobby.Instance.SetMainCamera(false);

		// The user info form may not be found, so the raid action power display is set only when
		// it exists.
		UILobbyUserInfo uilobbyuserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
		if (null != uilobbyuserInfo)
		{
			uilobbyuserInfo.SetActionPower(Teldetec.COMMON.eACTIONPOWER_TYPE.RAID, true);
		} // if(null != uilobbyuserInfo)

		UILobbyMain lobbyMainUI = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)");
		// The player location is switched only when the main lobby form exists and is visible.
		if (null != lobbyMainUI &&
			true == lobbyMainUI.Visible)
		{
			lobbyMainUI.SwitchUI_PlayerLocation(Teldetec.COMMON.ePlayerLocation.Location_Raid);
		} // if(null != lobbyMainUI && true == lobbyMainUI.Visible)

		// Set here and cleared again by BtnClick_ClosePanel.
		User.Instance.IsEnterBuilding = true;
	} // Open()

	public override void Close()
	{
		base.Close();

		// 컨텐츠의 종류를 리셋해줍니다.
		User.Instance.ContentsType = Define.eContentsType.None;

		// After the base close, reopens the contents notification form under the 2D UI root and
		// shows the guild produce info.
		UIFormManager.Instance.OpenUIForm<UIContentsNotification>("ContentsNotification", TsLoadRequest.LoadType.None, "UI Root (2D)");

		User.Instance.ShowGuildProduceInfo();
	} // Close()

	#endregion

	public void CloseRemove()
	{
		// Tears down the 3D map objects and restores the lobby state that Open changed: main
		// camera on, lobby main UI on and the chat UI reinitialised.
		for (int i = 0; i < _list_go3DDayMap.Count; ++i)
		{
			Destroy(_list_go3DDayMap[i]);
		}

		NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby, null, null);

		UILobby.Instance.SetMainCamera(true);
		UILobby.Instance.SetUILobbyMain(true);

		NrTSingleton<NrChattingManager>.Instance.InitChattingUI();
	} // CloseRemove()

	/// <summary>
	/// 초기화
	/// </summary>
	public void Initialize()
	{
		_iWorldUnique = 0;

		for (int i = 0; i < _list_go3DDayMap.Count; ++i)
		{
			Destroy(_list_go3DDayMap[i]);
		}

		// Assumes every slot was bound in BindUIControls; a missing button or effect throws
		// NullReferenceException on .gameObject.
		for (int i = 0; i < _btnDayRaid.Length; i++)
		{
			UIButton day = _btnDayRaid[i];
			NGUITools.SetActive(day.gameObject, false);
		}

		NGUITools.SetActive(_btnWorldRaid.gameObject, false);

		for (int i = 0; i < _trEffect.Length; i++)
		{
			Transform day = _trEffect[i];
			NGUITools.SetActive(day.gameObject, false);
		}

		NGUITools.SetActive(_trEffectWorld.gameObject, false);
	} // Initialize()

	public void SetOpenRaidStage(Teldetec.COMMON.RaidMapOpenType raidmapType, int raidUnique)
	{
	} // SetOpenRaidStage()

	public void SendReqOpenStage(bool isNewOpen = false)
	{
		if (isNewOpen == true)// true 면 현재 open 상태안에서 컨텐츠 전환을 한 경우입니다.
		{
			// Pushes a new title with interface text 1007 whose back button runs
			// BtnClick_ClosePanel.
			UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetText("interface", "1007"),
												new UIPanelTitle.ClickDelegateBack(this.BtnClick_ClosePanel),
												gameObject.name,
												string.Empty,
												UIPanelTitle.eNotifyTransformePosition.eLeft);
		} // if(isNewOpen == true)

		// The request is sent whatever the flag is, and it always asks for the world raid map
		// type.
		User.Instance.Send_GS_RAIDMAPOPEN_REQ(Teldetec.COMMON.RaidMapOpenType.eRaidWorldType);
	} // SendReqOpenStage()

	public override void CallbackClose()
	{
		// Routes the manager's close callback through the same path as the title back button.
		BtnClick_ClosePanel();
	} // CallbackClose()

	#region UIButton Callback functions

	// 종료(Close) 버튼 눌렀을 시
	private void BtnClick_ClosePanel()
	{
		// Steps the title stack back, then clears the content type and the building flag that Open
		// and the world raid click set.
		UIFormManager.Instance.MoveBackTitle();

		User.Instance.ContentsType = Define.eContentsType.None;
		User.Instance.IsEnterBuilding = false;

		User.Instance.ShowQuestComplete();
	} // BtnClick_ClosePanel()

	// 월요일 버튼 눌렀을 시
	private void BtnClick_EnterRaidMonday()
	{
	} // BtnClick_EnterRaidMonday()

	// 화요일 버튼 눌렀을 시
	private void BtnClick_EnterRaidTuesday()
	{
	} // BtnClick_EnterRaidTuesday()

	// 수요일 버튼 눌렀을 시
	private void BtnClick_EnterRaidWednesday()
	{
	} // BtnClick_EnterRaidWednesday()

	// 목요일 버튼 눌렀을 시
	private void BtnClick_EnterRaidThursday()
	{
	} // BtnClick_EnterRaidThursday()

	// 금요일 버튼 눌렀을 시
	private void BtnClick_EnterRaidFriday()
	{
	} // BtnClick_EnterRaidFriday()

	// 토요일 버튼 눌렀을 시
	private void BtnClick_EnterRaidSaturday()
	{
	} // BtnClick_EnterRaidSaturday()

	// 일요일 버튼 눌렀을 시
	private void BtnClick_EnterRaidSunday()
	{
	} // BtnClick_EnterRaidSunday()

	// 월드레이드 버튼 눌렀을 시
	private void BtnClick_EnterWorldRaid()
	{
		User.Instance.ContentsType = Define.eContentsType.Challenge_Raid_World;

		// Looks up boss info for the current world id with both further keys fixed at 1. The level
		// select form opens only when an entry exists; otherwise the click only changes
		// ContentsType.
		NrTableRaid_Boss_Info bossInfo = NrTSingleton<TableRaid_Boss_Info>.Instance.Get(_iWorldUnique, 1, 1);
		if (bossInfo != null)
		{
			_LevelSelect(_iWorldUnique);
		}
	} // BtnClick_EnterWorldRaid()
	#endregion

	#region Custom Fucntion

	// Level Select 화면 출력
	private void _LevelSelect(int BattleMapID)
	{
		// OpenUIForm may return null, so the map id is passed only to a form that actually opened.
		UIRaid_StageLevelSelect levelSelectUI = UIFormManager.Instance.OpenUIForm<UIRaid_StageLevelSelect>("Battle_Raid_Enter_Select");
		if (null != levelSelectUI)
		{
			levelSelectUI.SetMapID(BattleMapID);
		}
	} // _LevelSelect()

	public void SetActiveAnchor(bool bValue)
	{
		// Shows or hides the whole center anchor together with its children.
		NGUITools.SetActive(_anchorCenter.gameObject, bValue);
	} // SetActiveAnchor()

	public void SetActive3DMonster(bool bValue)
	{
		for (int i = 0; i < _list_go3DDayMap.Count; ++i)
		{
			// The null check also skips entries Unity has destroyed, because destroyed objects
			// compare equal to null.
			if (null != _list_go3DDayMap[i])
			{
				_list_go3DDayMap[i].SetActive(bValue);
			}
		}
	} // SetActive3DMonster()

	#endregion 
} // public class UIRaid_StageSelect : UIForm
