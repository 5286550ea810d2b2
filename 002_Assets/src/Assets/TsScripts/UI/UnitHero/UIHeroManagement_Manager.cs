/*
 * Drives the hero-management screens of the lobby as one singleton that owns every hero-management
 * form, the shared view camera, and which screen is showing. _init loads the forms once and wraps
 * most of them in CCWindowTool slots indexed by eHEROMANAGEMENT_UI_TYPE. Each screen change goes
 * through OpenManagementMenu, which moves the camera, sets the back-button title, shows the 3D
 * model, sets zoom and drag, and closes every other visible slot, in that order. The back and
 * close handlers call OpenManagementMenu again or undo the global render state that InitManager
 * changed (fog, shadows, camera clear flags, audio listener position). Team-edit entry can be
 * deferred behind a transition effect whose animation event finishes the switch.
 */
using PROTOCOL;
using PROTOCOL.GAME;
using Teldetec.COMMON;
using Core.Memory;

/// <summary>
/// Reached through the NrTSingleton base; the private constructor keeps every caller on that shared
/// instance, so all fields below are shared state across all callers.
/// </summary>
public class UIHeroManagement_Manager : foundation.NrTSingleton<UIHeroManagement_Manager>
{
	//====================================================================================
	//====================================================================================
	
	private bool									_isInit;										// 초기화 등록
	/// <summary>
	/// True once the leader's weapon was really changed while the change-weapon menu was open;
	/// _onBackSubMenu_ChangeWeapon reverts the weapon when this is still false on exit.
	/// </summary>
	private bool									_isChangeLeaderWeapon;							// 리더 무기 변경 결과
	/// <summary>
	/// While true, neither _finishCameraMove nor the centre camera move in _setCamera touches the
	/// entrance form's drag flag, so the weapon-change view keeps its own drag setting.
	/// </summary>
	private bool									_isOpenChangeLeaderWeapon;						// 리더 무기 변경 열린 상태
	/// <summary>
	/// Records that the lobby user-info form was closed by _AnimationEventFunc, so
	/// _onClose_TeamEdit can reopen it when team edit closes.
	/// </summary>
	private bool									_isOpenUserInfo;

	/// <summary>
	/// Default camera local position; InitViewCamera starts from it and _setCamera resets to it
	/// before each rotate-around move.
	/// </summary>
	private readonly UnityEngine.Vector3			CAMERA_LOCALPOSITION_BASE = new UnityEngine.Vector3(48.71111f, 37.425f, -129.139f);
	/// <summary>
	/// Used instead of the base position, with a -5 degree X tilt, when a lobby or guild PVP
	/// battle-match form is active during InitViewCamera.
	/// </summary>
	private readonly UnityEngine.Vector3			CAMERA_LOCALPOSITION_PVP_MATCH = new UnityEngine.Vector3(48.7111f, 37.775f, -131.1333f);

	/// <summary>
	/// The two evolution positions differ only in Y (37.59444 against 38.88581), so
	/// SetCameraForEvolution_Move raises or lowers the camera without changing X or Z.
	/// </summary>
	private readonly UnityEngine.Vector3			CAMERA_LOCALPOSITION_HEROEVOLUTION_BASE = new UnityEngine.Vector3(48.71111f, 37.59444f, -128.4407f);
	private readonly UnityEngine.Vector3			CAMERA_LOCALPOSITION_HEROEVOLUTION_UP = new UnityEngine.Vector3(48.71111f, 38.88581f, -128.4407f);
	
	/// <summary>
	/// Duration passed to every rotate-around camera move except the two employ-detail positions in
	/// SetCameraMove.
	/// </summary>
	private readonly float							fCameraMoveTime = 0.30f;
	/// <summary>
	/// Longer duration used by SetCameraMove for the employ-detail and employ-detail view positions
	/// only.
	/// </summary>
	private readonly float							fCameraMoveTime_DetailView = 0.50f;

	//====================================================================================
	public					enum					eHEROMANAGEMENT_CAMERA_POSITION 
	{
		eHEROMANAGEMENT_MAIN					= 0,																		// 장군 관리에 진입했을때 카메라 이동
		eHEROMANAGEMENT_HEROINFO				,																			// 장군 상세정보로 정도로 진입했을때
		eHEROMANAGEMENT_HEROSKILL				,																			// 장군 스킬목록
		eHEROMANAGEMENT_HEROEMPLOY_DETAIL		,																			// 신병 뽑기
		eHEROMANAGEMENT_HEROEMPLOY_DETAIL_DETAILVIEW,																		// 신병 뽑기 연출
		eHEROMANAGEMENT_CENTER,																								// 장군 상세정보 중앙
	};

	//====================================================================================
	
	public					enum					eHEROMANAGEMENT_UI_TYPE
	{
		/// <summary>
		/// Value -1 never equals a window slot index, so opening the main type leaves no slot open
		/// and closes every visible one in _openUIMenu.
		/// </summary>
		eMANAGEMENT_MAIN						= -1,																		// 메인 타입. 장군 화면에 진입시,
		eMANAGEMENT_HEROINFO					= 0,																		// 장군정보
		eMANAGEMENT_HEROLIST					,																			// 장군 목록
		eMANAGEMENT_HEROEMPLOY					,																			// 진입 등용메뉴
		eMANAGEMENT_PICTORIALBOOK				,																			// 장군도감
		eMANAGEMENT_HEROEMPLOY_DETAIL			,																			// 등용 내부 풀 화면
		eMANAGEMENT_EVOLVE						,																			// 승급 메뉴
		eMANAGEMENT_HEROLIST_HEROSKILL			,																			// 장군 스킬 목록
		eMANAGEMENT_HEROSKILL					,																			// 장군 스킬
		eMANAGEMENT_TEAMEDIT					,																			// 팀 편성
		eMANAGEMENT_HEROEXPBOOK					,																			// 숙련 지침서
		eMANAGEMENT_HEROLIST_CONSTELLATION		,																			// 장군 성좌 목록
		eMANAGEMENT_CONSTELLATION				,																			// 성좌
		/// <summary>
		/// eMAX sizes _uiWindowTool at 12 slots (indices 0 to 11); the two members after it, 13 and
		/// 14, have no slot and are handled by explicit branches instead.
		/// </summary>
		eMAX,
		eMANAGMENT_HEROINFO_TEAMEDIT				,																		// 조합메뉴
		eMANAGEMENT_CENTER,																									// 중앙 무기변경
	};

	//====================================================================================
	
	public					enum					eHEROMANAGEMENT_SUBMENU_TYPE
	{
		eSUBMENU_PROMOTION						= 0,																		// 승급
		eSUBMENU_SKILL_MANAGER					,																			// 스킬관리
		eSUBMENU_DETAILVIEW						,																			// 상세보기
		eSUBMENU_EVALUATE						,																			// 평가보기
		eSUBMENU_CHANGE_WEAPON					,																			// 무기변경
		eMAX
	};

	//====================================================================================

	public									eHEROMANAGEMENT_UI_TYPE			UIType						{ get { return _eUIType; } }
	/// <summary>
	/// Write-only; OpenManagementMenu and OpenOhterUserInfo clear it at their end, so a true value
	/// survives only until the next open.
	/// </summary>
	public									bool							IsShortCutEnter				{ set { _IsShortCutEnter = value; } }
	/// <summary>
	/// Write-only flag passed to the hero list before it opens; it is reset to true at the end of
	/// each open, so a false value applies to one open only.
	/// </summary>
	public									bool							IsNewSoldierCard_Flag		{ set { _isNewSoldierCard_Flag = value; } }

	//====================================================================================

	private					UIHeroManagement_Main							_uiEntranceMain;
	private					UIHeroManagement_HeroInfo						_uiHeroInfo;
	private					UIHeroManagement_HeroList						_uiHeroList;
	private					UIHeroManagement_HeroHire						_uiHeroHire;
	private					UIHeroManagement_HeroEmployInfo_Renew			_uiHeroEmployDetailInfo;
	private					UIHeroManagement_Evolve							_uiHeroEvolve;
	private					UIHeroManagement_HeroSkill						_uiHeroSkill;
	private					UIHeroManagement_HeroSkillList					_uiHeroSkillList;
	private					UIHeroManagement_ExpBook						_uiHeroExpBook;
	private					UIHeroManagement_ConstellationList				_uiConstellationList;
	private					UIHeroManagement_Constellation					_uiConstellation;

	/// <summary>
	/// Hero serial of the selected hero; 0 means none selected, and then the leader is shown and
	/// described in hero info.
	/// </summary>
	private					long											_i64ClickHeroID;

	/// <summary>
	/// Screen last passed to OpenManagementMenu; OpenManagementMenu_ThroughHeroList and
	/// OpenEmployMenu act only for certain values of it.
	/// </summary>
	private					eHEROMANAGEMENT_UI_TYPE							_eUIType;
	/// <summary>
	/// One window wrapper per slot index 0 to eMAX-1; _init fills null entries, so calling Init and
	/// then reinitialising reuses the existing wrappers.
	/// </summary>
	private					CCWindowTool[]									_uiWindowTool = new CCWindowTool[(int)eHEROMANAGEMENT_UI_TYPE.eMAX];
	/// <summary>
	/// Holds the view camera's clear flags from before they were forced to SolidColor, so _onClose
	/// can put them back.
	/// </summary>
	private					UnityEngine.CameraClearFlags					eCameraClearFlag = UnityEngine.CameraClearFlags.Depth;
	private					bool											_IsShortCutEnter = false;
	private					bool											_isNewSoldierCard_Flag = true;
	public 					long											TargetUserID = 0;
	/// <summary>
	/// True while the team-edit transition effect plays; IsBackButton returns its inverse so back
	/// input is refused until _AnimationEventFunc clears it.
	/// </summary>
	private					bool											_isViewTransration = false;
	/// <summary>
	/// Set when team edit was already open as hero info was entered from it; it picks which close
	/// handler the title's back button gets and is cleared once that title is built.
	/// </summary>
	private					bool											_isCloseTeamEdit;

	//====================================================================================

	private UIHeroManagement_Manager()
	{

	}

	//====================================================================================
        
    public
    void Init()
    {
        // Only marks the manager uninitialised; the next call that checks _isInit runs _init again
        // and reloads the forms.
        _isInit = false;
    }
    
    /// <summary>
    /// Loads every form under "UI Root (2D)" without a load request type, fills missing window
    /// wrappers first, then binds each wrapper to its form. The slots must exist before the Init
    /// calls below, and _isInit is set last so a partial run is retried.
    /// </summary>
    private
    void _init()
    {
		_uiEntranceMain					= UIFormManager.Instance.GetUIForm<UIHeroManagement_Main>			("HeroManagement_Main",					"UI Root (2D)", TsLoadRequest.LoadType.None);
		
		for( int i = 0; i < _uiWindowTool.Length; i++ )
		{
			if( _uiWindowTool[i] == null )
				_uiWindowTool[i] = new CCWindowTool();
		}
		
		_uiWindowTool[ (int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO]				.Init( UIFormManager.Instance.GetUIForm<UIHeroManagement_HeroInfo>			("HeroDetailInfo_dlg_4",				"UI Root (2D)", TsLoadRequest.LoadType.None) );
		_uiHeroInfo					= _uiWindowTool[ (int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO]				.GetUIForm() as UIHeroManagement_HeroInfo;
		
		_uiWindowTool[ (int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST]				.Init( UIFormManager.Instance.GetUIForm<UIHeroManagement_HeroList>			("HeroManagement_HeroList",				"UI Root (2D)", TsLoadRequest.LoadType.None) );
		_uiHeroList					= _uiWindowTool[ (int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST]				.GetUIForm() as UIHeroManagement_HeroList;
		
		_uiWindowTool[ (int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY]				.Init( UIFormManager.Instance.GetUIForm<UIHeroManagement_HeroHire>			("HeroManagement_HeroHire",				"UI Root (2D)", TsLoadRequest.LoadType.None) );
		_uiHeroHire					= _uiWindowTool[ (int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY]			.GetUIForm() as UIHeroManagement_HeroHire;
		
		_uiWindowTool[ (int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY_DETAIL]		.Init( UIFormManager.Instance.GetUIForm<UIHeroManagement_HeroEmployInfo_Renew>	("HeroManagement_EmployInfo_Renew",		"UI Root (2D)", TsLoadRequest.LoadType.None) );
		_uiHeroEmployDetailInfo		= _uiWindowTool[ (int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY_DETAIL]	.GetUIForm() as UIHeroManagement_HeroEmployInfo_Renew;
		
		_uiWindowTool[ (int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_EVOLVE]					.Init( UIFormManager.Instance.GetUIForm<UIHeroManagement_Evolve>			("HeroManagement_Evolve",				"UI Root (2D)", TsLoadRequest.LoadType.None) );
		_uiHeroEvolve				= _uiWindowTool[ (int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_EVOLVE]				.GetUIForm() as UIHeroManagement_Evolve;

		_uiWindowTool[ (int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST_HEROSKILL]		.Init( UIFormManager.Instance.GetUIForm<UIHeroManagement_HeroSkillList>	("HeroManagement_HeroList_Skill",	"UI Root (2D)", TsLoadRequest.LoadType.None) );
		// This field is fetched again by form name instead of through the wrapper's GetUIForm, as
		// are the skill, exp book and constellation fields below.
		_uiHeroSkillList			= UIFormManager.Instance.GetUIForm<UIHeroManagement_HeroSkillList>				("HeroManagement_HeroList_Skill",		"UI Root (2D)", TsLoadRequest.LoadType.None);

		_uiWindowTool[ (int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROSKILL]				.Init( UIFormManager.Instance.GetUIForm<UIHeroManagement_HeroSkill>			("HeroManagement_HeroSkill",			"UI Root (2D)", TsLoadRequest.LoadType.None) );
		_uiHeroSkill				= UIFormManager.Instance.GetUIForm<UIHeroManagement_HeroSkill>					("HeroManagement_HeroSkill",			"UI Root (2D)", TsLoadRequest.LoadType.None);

		// The team-edit form has no field of its own; it is reached through its slot or by name
		// lookup in the close handlers.
		_uiWindowTool[ (int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_TEAMEDIT]				.Init( UIFormManager.Instance.GetUIForm<UIHeroManagement_TeamEdit>			("HeroManagement_TeamEdit",				"UI Root (2D)", TsLoadRequest.LoadType.None) );

		_uiWindowTool[ (int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEXPBOOK ]			.Init( UIFormManager.Instance.GetUIForm<UIHeroManagement_ExpBook>			( "HeroManagement_EXPBook",				"UI Root (2D)", TsLoadRequest.LoadType.None ) );
		_uiHeroExpBook				= UIFormManager.Instance.GetUIForm<UIHeroManagement_ExpBook>					( "HeroManagement_EXPBook",				"UI Root (2D)", TsLoadRequest.LoadType.None );

		_uiWindowTool[ (int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST_CONSTELLATION ].Init( UIFormManager.Instance.GetUIForm<UIHeroManagement_ConstellationList>	( "HeroManagement_HeroList_Constellation",	"UI Root (2D)", TsLoadRequest.LoadType.None ) );
		_uiConstellationList		= UIFormManager.Instance.GetUIForm<UIHeroManagement_ConstellationList>			( "HeroManagement_HeroList_Constellation",	"UI Root (2D)", TsLoadRequest.LoadType.None );

		_uiWindowTool[ (int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_CONSTELLATION ]			.Init( UIFormManager.Instance.GetUIForm<UIHeroManagement_Constellation>		( "HeroManagement_Constellation",	"UI Root (2D)", TsLoadRequest.LoadType.None ) );
		_uiConstellation		= UIFormManager.Instance.GetUIForm<UIHeroManagement_Constellation>				( "HeroManagement_Constellation",	"UI Root (2D)", TsLoadRequest.LoadType.None );

		_isInit						= true;
    }

	/// <summary>
	/// Entry setup for the hero-management view: forms load on first use, the view camera is turned
	/// on and placed, the lobby's main camera is turned off, and fog and lobby shadows are switched
	/// off. _onClose reverses the fog and shadow changes.
	/// </summary>
	public
	void InitManager()
	{
		if( !_isInit )
			_init();
		
		foundation.NrTSingleton<ViewUIManager>.Instance.SetPostHeroManagement();
		
		foundation.NrTSingleton<ViewUIManager>.Instance.SetEnable_Camera( true );
		
		InitViewCamera();

		if( UILobby.Instance != null )
		{
			UILobby.Instance.SetMainCamera( false );
		}

		// 장군 관리 화면에서는 포그 비활성
		UnityEngine.RenderSettings.fog = false;

		// 장군 관리 화면에서는 그림자 비활성
		foundation.NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow( QualityManager.eShadow.HERO_MANAGEMENT, true );
		foundation.NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow( QualityManager.eShadow.LOBBY, false );
	}

	/// <summary>
	/// Places the view camera for the entrance form's viewport. If the entrance form is inactive it
	/// is activated and deactivated once before its viewport transforms are read.
	/// </summary>
	public
	void InitViewCamera()
	{
		// 화면 확인 없이 바로 뜨는 경우
		if( !_uiEntranceMain.gameObject.activeInHierarchy )
		{
			_uiEntranceMain.gameObject.SetActive(true);
			_uiEntranceMain.gameObject.SetActive(false);
		}

		UnityEngine.Transform		TEMP_ViewportTopLeft		= _uiEntranceMain.ViewportTopLeft;
		UnityEngine.Transform		TEMP_ViewportBottomRight	= _uiEntranceMain.ViewportBottomRight;

		UnityEngine.Vector3 localPosition = CAMERA_LOCALPOSITION_BASE;
		UnityEngine.Vector3 eulerAngles = UnityEngine.Vector3.zero;

		// Both PVP checks give the same position and tilt, so either active match form is enough
		// to pick the PVP framing.
		UIPVP_LobbyBattleMatch pvpLogyyMatch = UIFormManager.Instance.FindUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch");
		if( pvpLogyyMatch != null && pvpLogyyMatch.isActiveAndEnabled == true )
		{
			localPosition = CAMERA_LOCALPOSITION_PVP_MATCH;
			eulerAngles.x = -5.0f;
		}

		UIPVP_GuildBattleMatch pvpGuildMatch = UIFormManager.Instance.FindUIForm<UIPVP_GuildBattleMatch>("Guild_PVP_BattleMatch");
		if( pvpGuildMatch != null && pvpGuildMatch.isActiveAndEnabled == true )
		{
			localPosition = CAMERA_LOCALPOSITION_PVP_MATCH;
			eulerAngles.x = -5.0f;
		}

		// The position and angle are applied before the viewport and field of view are set.
		foundation.NrTSingleton<ViewUIManager>.Instance.SetCamera( localPosition, eulerAngles );
		
		foundation.NrTSingleton<ViewUIManager>.Instance.SetViewPort( TEMP_ViewportTopLeft, TEMP_ViewportBottomRight );
		
		foundation.NrTSingleton<ViewUIManager>.Instance.SetFOV( 30.0f );
		
		// Saves the current clear flags only when they are not already SolidColor, so a second
		// call cannot overwrite the saved original with SolidColor; the background is then forced
		// to opaque black.
		if( foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags != UnityEngine.CameraClearFlags.SolidColor )
		{
			eCameraClearFlag = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags;
			
			foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags		= UnityEngine.CameraClearFlags.SolidColor;
			foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.backgroundColor	= new UnityEngine.Color( 0.0f, 0.0f, 0.0f, 1.0f );
		}	
	}

	/// <summary>
	/// Pre-initialisation that runs without opening anything; only the employ type does work here,
	/// by initialising the hire form ahead of its open.
	/// </summary>
	public
	void InitManagementMenu( eHEROMANAGEMENT_UI_TYPE eUIType )
	{
		if( !_isInit )
			_init();
		
		switch( eUIType )
		{
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY:	_uiHeroHire.Initialize();	break;	// 신병모집 선행 초기화
		}
	}
	
	/// <summary>
	/// Central screen switch. Example: opening HEROLIST with isOpen false moves the camera and
	/// updates model, menu, zoom and drag, but keeps the current title because _setBackButton is
	/// skipped; back handlers use this so the title stack already popped by MoveBackTitle is not
	/// pushed again.
	/// </summary>
	public
	void OpenManagementMenu( eHEROMANAGEMENT_UI_TYPE eUIType, bool isCameraMove = true, bool isOpen = true )
	{
		if( !_isInit )
			_init();
	
		_eUIType = eUIType;

		// Returning to the main screen also ends any pending transition state, so back input is
		// accepted again.
		if( _eUIType == eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_MAIN )
		{
			_isViewTransration = false;
		}
		
		_setCamera( eUIType, isCameraMove );
		
		if( isOpen == true )
		{
			// isOpen only controls whether a new title with its back handler is pushed; all other
			// steps run either way.
			_setBackButton( eUIType );
		}
		
		_set3DModel( eUIType );
		
		_setEntranceMenu( eUIType );
		
		_setUseZoomState( eUIType );
		
		_setUseDragState( eUIType );
		
		_openUIMenu( eUIType );
		
		// Same save-once rule as in InitViewCamera, repeated because a screen may be opened
		// without InitViewCamera having run.
		if( foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags != UnityEngine.CameraClearFlags.SolidColor )
		{
			eCameraClearFlag = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags;
			
			foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags		= UnityEngine.CameraClearFlags.SolidColor;
			foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.backgroundColor	= new UnityEngine.Color( 0.0f, 0.0f, 0.0f, 1.0f );
		}
		
		// Both one-shot flags are consumed by this open; callers must set them again before the
		// next open.
		_isNewSoldierCard_Flag = true;
		_IsShortCutEnter = false;
	}

	/// <summary>
	/// Reopens another user's hero info from data the hero-info form already holds, then pushes a
	/// title whose back button calls the protocol handler for closing that view.
	/// </summary>
	public
	void OpenOtherUserInfo_ReOpen()
	{
		OpenOhterUserInfo( _uiHeroInfo.GetOtherUserInfo() );
		_uiEntranceMain.SetViewLeader3DModel( true );

		// 좌측 상단 타이틀 출력. 이전 화면으로 닫기 기능 없음
		UIFormManager.Instance.OpenNewTitle
		(
			TableText.Instance.GetTextByInterface("1176")
			,	new UIPanelTitle.ClickDelegateBack(PROTOCOL.NrReceiveGame.UIClose_OHTER_USER_DETAIL)
			,	string.Empty
			,	string.Empty
			,	UIPanelTitle.eNotifyTransformePosition.eLeft
		);
	}

	/// <summary>
	/// Shows another user's hero in the hero-info screen without the full OpenManagementMenu path:
	/// the camera, menu, zoom and drag steps run for HEROINFO, but no title is pushed and other
	/// visible slots are not closed.
	/// </summary>
	public
	void OpenOhterUserInfo( OTHER_USER_DETAIL_DATA userData )
	{
		// 첫씬 이후 상대 유저를 로드후 m_Map_Char가 비활성화 된다
		if( User.Instance.Map_Char != null )
			User.Instance.Map_Char.SetActive( true );
		// The character-view light probe is switched in before the model is shown.
		LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Char_View);

		eHEROMANAGEMENT_UI_TYPE			TEMP_eHeroManagement_UI_Type	= eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO;
		
		if( !_isInit )
			_init();

		InitViewCamera();

		_eUIType = TEMP_eHeroManagement_UI_Type;
		_setCamera( TEMP_eHeroManagement_UI_Type, true );
		_setEntranceMenu( TEMP_eHeroManagement_UI_Type );
		_setUseZoomState( TEMP_eHeroManagement_UI_Type );
		_setUseDragState( TEMP_eHeroManagement_UI_Type );

		if( _uiHeroInfo != null )
		{
			// Opens the hero-info slot directly, then passes the other user's data to the form.
			_uiWindowTool[ (int)TEMP_eHeroManagement_UI_Type].Open();
			
			_uiHeroInfo.SetOhterUserInfo( userData );
		}

		UILobbyContent_Achievement TEMP_uiLobbyContentAchievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
		if( TEMP_uiLobbyContentAchievement != null )
			TEMP_uiLobbyContentAchievement.SetLeftMenu(false);

		if( UILobby.Instance != null )
		{
			UILobby.Instance.SetMainCamera( false );
		}
		
		// Same save-once clear-flag rule as OpenManagementMenu.
		if( foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags != UnityEngine.CameraClearFlags.SolidColor )
		{
			eCameraClearFlag = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags;
			
			foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags		= UnityEngine.CameraClearFlags.SolidColor;
			foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.backgroundColor	= new UnityEngine.Color( 0.0f, 0.0f, 0.0f, 1.0f );
		}

		_isNewSoldierCard_Flag = true;
		_IsShortCutEnter = false;
	}
		
	/// <summary>
	/// Forwards one of the other user's heroes to the hero-info form; SetOhterHeroList is called
	/// after the heroes are added.
	/// </summary>
	public
	void AddOhterHeroList( clHeroInfo heroInfo, clCHAR_EQUIPITEM_DATA equipData, clHeroConstellation heroConstellation )
	{
		if( _uiHeroInfo != null )
		{
			_uiHeroInfo.AddOhterHeroList( heroInfo, equipData, heroConstellation );
		}
	}
		
	public
	void SetOhterHeroList()
	{
		if( _uiHeroInfo != null )
		{
			_uiHeroInfo.SetOhterHeroList();
		}
	}

	/// <summary>
	/// Drag is turned off before the move and turned back on by _finishCameraMove when it ends. The
	/// HEROSKILL and CENTER positions start no move here, so for them drag stays off.
	/// </summary>
	public
	void SetCameraMove( eHEROMANAGEMENT_CAMERA_POSITION eCameraPosition )
	{
		_uiEntranceMain.IsUseDrag = false;
		
		switch( eCameraPosition )
		{
		case eHEROMANAGEMENT_CAMERA_POSITION.eHEROMANAGEMENT_MAIN:
		case eHEROMANAGEMENT_CAMERA_POSITION.eHEROMANAGEMENT_HEROINFO:
			foundation.NrTSingleton<ViewUIManager>.Instance.SetCameraMove_UseRotateAround( eCameraPosition, fCameraMoveTime, new EventDelegate( new EventDelegate.Callback( _finishCameraMove ) ) );
			break;
		case eHEROMANAGEMENT_CAMERA_POSITION.eHEROMANAGEMENT_HEROEMPLOY_DETAIL:
		case eHEROMANAGEMENT_CAMERA_POSITION.eHEROMANAGEMENT_HEROEMPLOY_DETAIL_DETAILVIEW:
			foundation.NrTSingleton<ViewUIManager>.Instance.SetCameraMove_UseRotateAround( eCameraPosition, fCameraMoveTime_DetailView, new EventDelegate( new EventDelegate.Callback( _finishCameraMove ) ) );
			break;
		}
	}

	#region				Private

	/// <summary>
	/// Returns at once when isCameraMove is false, leaving camera and drag as they were. Otherwise
	/// it resets to the base position, enables the camera, and rotates to the target for the
	/// screen; screens not listed keep the base position and their drag setting.
	/// </summary>
	private
	void _setCamera( eHEROMANAGEMENT_UI_TYPE eUIType, bool isCameraMove )
	{
		if( !isCameraMove )
			return;

		foundation.NrTSingleton<ViewUIManager>.Instance.SetCamera( CAMERA_LOCALPOSITION_BASE, UnityEngine.Vector3.zero );
		foundation.NrTSingleton<ViewUIManager>.Instance.SetEnable_Camera( true );

		switch( eUIType )
		{
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_MAIN:
		// Team edit shares the main camera position.
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_TEAMEDIT:
			_uiEntranceMain.IsUseDrag = false;
			foundation.NrTSingleton<ViewUIManager>.Instance.SetCameraMove_UseRotateAround(eHEROMANAGEMENT_CAMERA_POSITION.eHEROMANAGEMENT_MAIN, fCameraMoveTime, new EventDelegate(new EventDelegate.Callback(_finishCameraMove)) );
			break;
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST_CONSTELLATION:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_CONSTELLATION:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGMENT_HEROINFO_TEAMEDIT:
			_uiEntranceMain.IsUseDrag = false;
			foundation.NrTSingleton<ViewUIManager>.Instance.SetCameraMove_UseRotateAround(eHEROMANAGEMENT_CAMERA_POSITION.eHEROMANAGEMENT_HEROINFO, fCameraMoveTime, new EventDelegate(new EventDelegate.Callback(_finishCameraMove)) );
			break;
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROSKILL:
			_uiEntranceMain.IsUseDrag = false;
			foundation.NrTSingleton<ViewUIManager>.Instance.SetCameraMove_UseRotateAround(eHEROMANAGEMENT_CAMERA_POSITION.eHEROMANAGEMENT_HEROSKILL, fCameraMoveTime, new EventDelegate(new EventDelegate.Callback(_finishCameraMove)) );
			break;
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY_DETAIL:
			_uiEntranceMain.IsUseDrag = false;
			foundation.NrTSingleton<ViewUIManager>.Instance.SetCameraMove_UseRotateAround(eHEROMANAGEMENT_CAMERA_POSITION.eHEROMANAGEMENT_HEROEMPLOY_DETAIL, fCameraMoveTime, new EventDelegate( new EventDelegate.Callback(_finishCameraMove)) );
			break;
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_CENTER:
			// During weapon change the drag flag is left as it is so the leader model stays
			// draggable.
			if( !_isOpenChangeLeaderWeapon )
			{
				_uiEntranceMain.IsUseDrag = false;
			}
			foundation.NrTSingleton<ViewUIManager>.Instance.SetCameraMove_UseRotateAround(eHEROMANAGEMENT_CAMERA_POSITION.eHEROMANAGEMENT_CENTER, fCameraMoveTime, new EventDelegate(new EventDelegate.Callback(_finishCameraMove)) );
			break;
		}
	}
	
	/// <summary>
	/// Callback at the end of each rotate-around move; it re-enables drag unless the weapon-change
	/// menu is open.
	/// </summary>
	private
	void _finishCameraMove()
	{
		if( !_isOpenChangeLeaderWeapon )
		{
			_uiEntranceMain.IsUseDrag = true;
		}
	}
	
	private
	void _setActiveSubMenu( eHEROMANAGEMENT_UI_TYPE eUIType )
	{
	}
	
	/// <summary>
	/// Pushes the top-left title for the screen, picking its text ID and back handler; screens not
	/// listed push no title.
	/// </summary>
	private
	void _setBackButton( eHEROMANAGEMENT_UI_TYPE eUIType )
	{
		switch( eUIType )
		{
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO:
			{
				// 좌측 상단 타이틀 출력. 백 상속
				UIFormManager.Instance.OpenNewTitle
					(
						TableText.Instance.GetTextByInterface("811")
						,	new UIPanelTitle.ClickDelegateBack(_onBackHeroList)
						,	string.Empty
						,	string.Empty
						,	UIPanelTitle.eNotifyTransformePosition.eLeft
					);
			}
			break;
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST:
			{
				// 좌측 상단 타이틀 출력. 백 상속
				UIFormManager.Instance.OpenNewTitle
					(
					TableText.Instance.GetTextByInterface("777")
					,	new UIPanelTitle.ClickDelegateBack(_onClose)
					,	string.Empty
					,	string.Empty
					,	UIPanelTitle.eNotifyTransformePosition.eLeft
					);
			}
			break;
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST_HEROSKILL:
			{
				UIFormManager.Instance.OpenNewTitle
					(
					TableText.Instance.GetTextByInterface("946")
					,	new UIPanelTitle.ClickDelegateBack(_onBack)
					,	string.Empty
					,	string.Empty
					,	UIPanelTitle.eNotifyTransformePosition.eLeft
					);
			}
			break;
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY:
			{
				UIFormManager.Instance.OpenNewTitle
					(
					TableText.Instance.GetTextByInterface("542")
					,	new UIPanelTitle.ClickDelegateBack(_onBack)
					,	string.Empty
					,	string.Empty
					,	UIPanelTitle.eNotifyTransformePosition.eLeft
					);
			}
			break;
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY_DETAIL:
			{
				UIFormManager.Instance.OpenNewTitle
					(
					TableText.Instance.GetTextByInterface("813")
					,	new UIPanelTitle.ClickDelegateBack(_onBackHeroEmploy)
					,	string.Empty
					,	string.Empty
					,	UIPanelTitle.eNotifyTransformePosition.eLeft
					);
			}
			break;
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_MAIN:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_PICTORIALBOOK:
			{
				UIFormManager.Instance.OpenNewTitle
				(
					 TableText.Instance.GetTextByInterface("133")
					, new UIPanelTitle.ClickDelegateBack(_onClose)
					,	string.Empty
					,	string.Empty
					,	UIPanelTitle.eNotifyTransformePosition.eLeft
				);
			}
			break;
		case eHEROMANAGEMENT_UI_TYPE.eMANAGMENT_HEROINFO_TEAMEDIT:
			{
				// The back handler depends on where hero info was entered from: _onClose_TeamEdit
				// when team edit was not open, _onClose_TeamEdit2 when it was. The leader and
				// other heroes differ only in title text.
				if( !_isCloseTeamEdit )
				{
					if( User.Instance.HerosInvetory.IsLeader(  _i64ClickHeroID ) == true )				// 내 주장이라면
					{
						// 좌측 상단 타이틀 출력. 백 상속
						UIFormManager.Instance.OpenNewTitle
						(
							TableText.Instance.GetTextByInterface("180")
							,	new UIPanelTitle.ClickDelegateBack(_onClose_TeamEdit)
							,	string.Empty
							,	string.Empty
							,	UIPanelTitle.eNotifyTransformePosition.eLeft
						);
					}
					else
					{
						// 좌측 상단 타이틀 출력. 백 상속
						UIFormManager.Instance.OpenNewTitle
						(
							TableText.Instance.GetTextByInterface("811")
							,	new UIPanelTitle.ClickDelegateBack(_onClose_TeamEdit)
							,	string.Empty
							,	string.Empty
							,	UIPanelTitle.eNotifyTransformePosition.eLeft
						);
					}
				}
				else
				{
					if( User.Instance.HerosInvetory.IsLeader(  _i64ClickHeroID ) == true )				// 내 주장이라면
					{
						// 좌측 상단 타이틀 출력. 백 상속
						UIFormManager.Instance.OpenNewTitle
						(
							TableText.Instance.GetTextByInterface("180")
							,	new UIPanelTitle.ClickDelegateBack(_onClose_TeamEdit2)
							,	string.Empty
							,	string.Empty
							,	UIPanelTitle.eNotifyTransformePosition.eLeft
						);
					}
					else
					{
						// 좌측 상단 타이틀 출력. 백 상속
						UIFormManager.Instance.OpenNewTitle
						(
							TableText.Instance.GetTextByInterface("811")
							,	new UIPanelTitle.ClickDelegateBack(_onClose_TeamEdit2)
							,	string.Empty
							,	string.Empty
							,	UIPanelTitle.eNotifyTransformePosition.eLeft
						);
					}
				}

				// Cleared after use so a later team-edit entry starts from the not-open case
				// unless OpenManagementMenu_ForTeamEdit sets it again.
				_isCloseTeamEdit = false;
			}
			break;
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROSKILL:
			{
				// 좌측 상단 타이틀 출력.
				UIFormManager.Instance.OpenNewTitle
					(
					TableText.Instance.GetTextByInterface("946")
					,	new UIPanelTitle.ClickDelegateBack(_onBackHeroSkill)
					,	string.Empty
					,	string.Empty
					,	UIPanelTitle.eNotifyTransformePosition.eLeft
					);
			}
			break;
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_TEAMEDIT:
			{
				// 뒤로가기
				UIFormManager.Instance.OpenNewTitle
				(
					TableText.Instance.GetTextByInterface("1010")
					,	new UIPanelTitle.ClickDelegateBack(_onBack)		// 팀편성 화면으로
					,	string.Empty
					,	string.Empty
					,	UIPanelTitle.eNotifyTransformePosition.eLeft
				);
			}
			break;
		// Exp book back goes through _onBackShortCut, which decides between closing everything and
		// returning to the hero list.
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEXPBOOK :
			{
				// 뒤로가기
				UIFormManager.Instance.OpenNewTitle
				(
					TableText.Instance.GetTextByInterface("1264")
					,	new UIPanelTitle.ClickDelegateBack(_onBackShortCut)		// 팀편성 화면으로
					,	string.Empty
					,	string.Empty
					,	UIPanelTitle.eNotifyTransformePosition.eLeft
					);
			}
			break;
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST_CONSTELLATION:
			{
				// 좌측 상단 타이틀 출력. 백 상속
				UIFormManager.Instance.OpenNewTitle
				(
					TableText.Instance.GetTextByInterface("2462")
					,	new UIPanelTitle.ClickDelegateBack(_onBack)
					,	string.Empty
					,	string.Empty
					,	UIPanelTitle.eNotifyTransformePosition.eLeft
				);
			}
			break;
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_CONSTELLATION :
			{
				UIFormManager.Instance.OpenNewTitle
				(
					TableText.Instance.GetTextByInterface("2462")
					,	new UIPanelTitle.ClickDelegateBack(_onBackConstellation)
					,	string.Empty
					,	string.Empty
					,	UIPanelTitle.eNotifyTransformePosition.eLeft
					);
			}
			break;
		}
	}

	/// <summary>
	/// Shows the leader model for screens built around a hero only when no hero is selected
	/// (_i64ClickHeroID is 0), and hides it for list and hire screens. The constellation and centre
	/// types are not listed and leave the model as it is.
	/// </summary>
	private
	void _set3DModel( eHEROMANAGEMENT_UI_TYPE eUIType )
	{
		switch( eUIType )
		{
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_MAIN:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROSKILL:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_TEAMEDIT:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGMENT_HEROINFO_TEAMEDIT:
			// A selected hero keeps whatever model the caller already loaded, such as the soldier
			// model set up by OpenManagementMenu_ThroughHeroList.
			if( _i64ClickHeroID == 0 )
				_uiEntranceMain.SetViewLeader3DModel( true );
			break;

		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_PICTORIALBOOK:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY_DETAIL:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEXPBOOK:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST_CONSTELLATION:
			_uiEntranceMain.SetViewLeader3DModel( false );
			break;
		}
	}

	/// <summary>
	/// The entrance menu stays visible for the main screen and the three list screens and is hidden
	/// for detail screens; the selected button is set for every type.
	/// </summary>
	private
	void _setEntranceMenu( eHEROMANAGEMENT_UI_TYPE eUIType )
	{
		switch( eUIType )
		{
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_MAIN:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST_HEROSKILL:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST_CONSTELLATION:
			_uiEntranceMain.SetActiveEntranceMenu( true );
			break;
		
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_PICTORIALBOOK:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY_DETAIL:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROSKILL:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_TEAMEDIT:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEXPBOOK:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_CONSTELLATION:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGMENT_HEROINFO_TEAMEDIT:
			_uiEntranceMain.SetActiveEntranceMenu( false );
			break;
		}

		_uiEntranceMain.SetSelectButton( eUIType );
	}
	
	/// <summary>
	/// HEROLIST_HEROSKILL and CENTER are not listed, so zoom keeps its previous setting for them.
	/// </summary>
	private
	void _setUseZoomState( eHEROMANAGEMENT_UI_TYPE eUIType )
	{
		switch( eUIType )
		{
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_MAIN:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_PICTORIALBOOK:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY_DETAIL:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROSKILL:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_TEAMEDIT:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGMENT_HEROINFO_TEAMEDIT:
			SetUseZoomState( true );
			break;
		
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEXPBOOK:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST_CONSTELLATION:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_CONSTELLATION:
			SetUseZoomState( false );
			break;
		}
	}

	/// <summary>
	/// The two branches use different switches: list screens clear the entrance form's IsUseDrag,
	/// while detail screens call SetActiveDrag on the main form. Types not listed change neither.
	/// </summary>
	private
	void _setUseDragState( eHEROMANAGEMENT_UI_TYPE eUIType )
	{
		switch( eUIType )
		{
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_CONSTELLATION:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST:
			SetUseDragState( false );
			break;
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROSKILL:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_TEAMEDIT:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGMENT_HEROINFO_TEAMEDIT:
		case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO:
			SetMainActiveDrag(true);
			break;
		}
	}

	/// <summary>
	/// Opens the slot whose index equals eUIType and closes every other slot whose form is visible.
	/// Example: HEROSKILL is index 7, so slot 7 gets the selected hero and opens while a visible
	/// slot 1 (hero list) closes; MAIN (-1) matches nothing, so every visible slot closes.
	/// </summary>
	private
	void _openUIMenu( eHEROMANAGEMENT_UI_TYPE eUIType )
	{
		for( int i = 0; i < _uiWindowTool.Length; i++ )
		{
			if( i == (int)eUIType )
			{
				switch( eUIType )
				{
				case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST:
				case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEXPBOOK:
					// The exp book shares the hero-list form state setup; both list variants also
					// trigger the quest-complete display.
					_uiHeroList.SetHeroListState( UIHeroManagement_HeroList.eHERO_LIST_STATE.HEROLIST );
					_uiHeroList.SetNewSoldierCardFlag( _isNewSoldierCard_Flag );
					User.Instance.ShowQuestComplete();
					break;
				case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST_HEROSKILL:
					_uiHeroList.SetHeroListState( UIHeroManagement_HeroList.eHERO_LIST_STATE.HEROSKILL );
					_uiHeroList.SetNewSoldierCardFlag( _isNewSoldierCard_Flag );
					User.Instance.ShowQuestComplete();
					break;
				case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST_CONSTELLATION :
					_uiHeroList.SetHeroListState( UIHeroManagement_HeroList.eHERO_LIST_STATE.HEROLIST );
					_uiHeroList.SetNewSoldierCardFlag( _isNewSoldierCard_Flag );
					User.Instance.ShowQuestComplete();
					break;
				case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROSKILL:
					// The selected hero is passed to the form before the slot opens, so the form
					// shows that hero when it appears.
					_uiHeroSkill.SetHero( _i64ClickHeroID );
					break;
				case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_CONSTELLATION:
					_uiConstellation.SetHeroInfo( _i64ClickHeroID );
					break;
				}

				// 신병모집은 여기서 열지 않음
				if( eUIType != eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY )
				{
					_uiWindowTool[ i ].Open();
				}

				switch( eUIType )
				{
				case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO:
					_onOpenHeroInfo();
					break;
				case eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY:
					_onOpenHeroEmploy();
					break;
				}
			}
			else if( _uiWindowTool[i] != null )
			{
				UIForm uiForm = _uiWindowTool[ i ].GetUIForm();
				if( uiForm == null )
					continue;
				
				if( !_uiWindowTool[i].GetUIForm().Visible )
					continue;

				_uiWindowTool[ i ].Close();
			}
		}

		// These three screens sit on top of the entrance form, so it is opened if hidden.
		if( eUIType == eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_MAIN
            || eUIType == eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST
			|| eUIType == eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEXPBOOK )
		{
			if( !_uiEntranceMain.Visible )
				_uiEntranceMain.Open();
		}

		// Index 13 has no slot, so the loop above closed every visible slot including hero info;
		// hero info is reopened here and filled for the selected hero.
		if ( eUIType == eHEROMANAGEMENT_UI_TYPE.eMANAGMENT_HEROINFO_TEAMEDIT )
		{
			_uiWindowTool[ (int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO ].Open();
			_onOpenHeroInfo_TeamEdit();
		}
	}

	//--------------------------------------------------------------------------------------
	public bool isOpenWindow()
	{
		// True as soon as any slot's form is visible; slots without a form count as closed.
		for( int i = 0; i < _uiWindowTool.Length; i++ )
		{
			if( _uiWindowTool[i] != null )
			{
				UIForm uiForm = _uiWindowTool[ i ].GetUIForm();
				if( uiForm == null )
					continue;
				
				if( !_uiWindowTool[i].GetUIForm().Visible )
					continue;

				// 창이 열려있는 경우 바로 리턴.
				return true;
			}
		}
		return false;
	}
	//--------------------------------------------------------------------------------------

	public
	void OpenSubMenu( eHEROMANAGEMENT_SUBMENU_TYPE	eSubMenuType )
	{
		// 승급/스킬.
		switch( eSubMenuType )
		{
		// Opens a sub-screen from hero info. Promotion and skill management open their form, give
		// it the selected hero, close hero info and push a title whose back returns to hero info.
		// Detail view and weapon change move the camera to the centre instead. The evaluate type
		// does nothing.
		case eHEROMANAGEMENT_SUBMENU_TYPE.eSUBMENU_PROMOTION:
			{
				// Promotion needs a selected hero; with 0 it logs an error and opens nothing.
				if( _i64ClickHeroID == 0 )
				{
					UnityEngine.Debug.LogError( "OpenSubMenu _i64ClickHeroID == 0" );
					return;
				}
				
				UIHeroManagement_Evolve		TEMP_UI_Evolution = UIFormManager.Instance.OpenUIForm<UIHeroManagement_Evolve>( "HeroManagement_Evolve", TsLoadRequest.LoadType.None, "UI Root (2D)" );
				if( TEMP_UI_Evolution != null )
				{
					TEMP_UI_Evolution.SetHero( _i64ClickHeroID );
				
					_uiHeroInfo.Close();
					
					// 좌측 상단 타이틀 출력. 이전 화면으로 닫기 기능
					UIFormManager.Instance.OpenNewTitle
						(
							TableText.Instance.GetTextByInterface("818")
							,	new UIPanelTitle.ClickDelegateBack(_onBackSubMenu_Promotion)
							,	string.Empty
							,	string.Empty
							,	UIPanelTitle.eNotifyTransformePosition.eLeft
						);
				}
			}
			break;
		case eHEROMANAGEMENT_SUBMENU_TYPE.eSUBMENU_SKILL_MANAGER:
			{
				UIHeroManagement_HeroSkill		TEMP_UI_HeroSkill_Main = UIFormManager.Instance.OpenUIForm<UIHeroManagement_HeroSkill>( "HeroManagement_HeroSkill", TsLoadRequest.LoadType.None, "UI Root (2D)" );
				if( TEMP_UI_HeroSkill_Main != null )
				{
					TEMP_UI_HeroSkill_Main.SetHero( _i64ClickHeroID );
					
					_uiHeroInfo.Close();
					
					// 좌측 상단 타이틀 출력. 이전 화면으로 닫기 기능
					UIFormManager.Instance.OpenNewTitle
						(
							TableText.Instance.GetTextByInterface("946")
							,	new UIPanelTitle.ClickDelegateBack(_onBackSubMenu_Promotion)
							,	string.Empty
							,	string.Empty
							,	UIPanelTitle.eNotifyTransformePosition.eLeft
						);
				}
			}
			break;
		case eHEROMANAGEMENT_SUBMENU_TYPE.eSUBMENU_DETAILVIEW:
			{
				// 뷰 자체가 중앙 카메라를 타고 있어서, 카메라 이동 처리.
				_setCamera( eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_CENTER, true );
				
				if ( _uiHeroInfo.Visible )
					_uiHeroInfo.Close();
				
				// 좌측 상단 타이틀 출력. 이전 화면으로 닫기 기능
				UIFormManager.Instance.OpenNewTitle
					(
						TableText.Instance.GetTextByInterface("1006")
						,	new UIPanelTitle.ClickDelegateBack(_onBackSubMenu_DetailView)
						,	string.Empty
						,	string.Empty
						,	UIPanelTitle.eNotifyTransformePosition.eLeft
					);
			}
			break;
		case eHEROMANAGEMENT_SUBMENU_TYPE.eSUBMENU_EVALUATE:
			{
			}
			break;
		case eHEROMANAGEMENT_SUBMENU_TYPE.eSUBMENU_CHANGE_WEAPON:
			{
				// The changed flag is reset and the open flag set before the camera move, so
				// _setCamera's centre branch already sees the weapon menu as open.
				_isChangeLeaderWeapon = false;
				_isOpenChangeLeaderWeapon = true;

				_setCamera( eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_CENTER, true );
				
				if ( _uiHeroInfo.Visible )
					_uiHeroInfo.Close();

				// BackClick Button이 false인 상태 메뉴가 떠 있으면 닫히지 않기 때문에 비활성 시켜줌
				_uiEntranceMain.OpenHeroSelectMunu();

				// 좌측 상단 타이틀 출력. 이전 화면으로 닫기 기능
				UIFormManager.Instance.OpenNewTitle
					(
						TableText.Instance.GetTextByInterface("1861")		// 무기 변기 기능 타이틀 메시지. ex) 장비변경
						,	new UIPanelTitle.ClickDelegateBack(_onBackSubMenu_ChangeWeapon)
						,	string.Empty
						,	string.Empty
						,	UIPanelTitle.eNotifyTransformePosition.eLeft
					);
			}
			break;
		}
	}
	
	/// <summary>
	/// Leaves promotion or skill management: pops the title, reopens hero info without pushing a
	/// title, closes the evolution cut scene and resumes the entrance form's held animation.
	/// </summary>
	public
	void _onBackSubMenu_Promotion()
	{
		UIFormManager.Instance.MoveBackTitle();
		
		OpenManagementMenu( eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO, true, false );

		UIFormManager.Instance.CloseUIForm<UICutScene_HeroEvolution>("Lobby_Direct_HeroEvolution");

		// 승급연출이 끝나고 홀드 시킨 애니메이션대로 진행
		if( _uiEntranceMain != null )
		{
			_uiEntranceMain.SetAniStay();
		}
	}

	public
	void _onBackSubMenu_DetailView()
	{
		UIFormManager.Instance.MoveBackTitle();
		
		OpenManagementMenu( eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO, true, false );
	}

	public
	void _onBackSubMenu_ChangeWeapon()
	{
		// The hero-select menu may refuse to close; then BackClick is reset on the title so the
		// back button works again, and the weapon screen stays open.
		UIHeroSelect_Menu		heroSelectMainMenu = UIFormManager.Instance.FindUIForm<UIHeroSelect_Menu>( "Hero_Select_Menu" );

		// 장군 관리 함수에서 뒤로가기 처리
		if( heroSelectMainMenu != null && heroSelectMainMenu.gameObject.activeInHierarchy == true )
		{
			bool isClose = heroSelectMainMenu.GetCloseUIForm();

			if( isClose == false )
			{
				// BackClick 처리 해주면, 다시 백버튼 입력받을 수 있음.
				UIPanelTitle panelTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>( "Lobby_EquipChange_2_MainTitle2" );
				if( panelTitle != null )
					panelTitle.BackClick = false;

				return;
			}
		}
		
		UIFormManager.Instance.MoveBackTitle();
		
		OpenManagementMenu( eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO, true, false );

		// 나가기전 다른 무기를 선택하지 않고 나가면 원래 장착하고 있던 무기로 되돌림.
		if( !_isChangeLeaderWeapon )
        {
			_uiEntranceMain.RevertWeapon();
        }

		// Cleared only after the camera move in OpenManagementMenu, so that move still leaves drag
		// alone.
		_isOpenChangeLeaderWeapon = false;
		
		UIFormManager.Instance.CloseUIForm<UIHeroSelect_Menu>( "Hero_Select_Menu" );
	}

	/// <summary>
	/// Forwards to the entrance form, setting the leader-load flag before adding the look-at
	/// target.
	/// </summary>
	public
	void AddHeadLookAt( UnityEngine.GameObject targetModel, COMMON_Type.eHERO_VIEW_SIZE eHeroViewSize, bool leaderLoad )
	{
		if( _uiEntranceMain != null )
		{
			_uiEntranceMain.SetLeaderCharLoad( leaderLoad );
			_uiEntranceMain.AddHeadLookAt( targetModel, eHeroViewSize );
		}
	}

	public
	void RefreshHeadLookAt(bool isLeader)
	{
		if( _uiEntranceMain != null )
		{
			_uiEntranceMain.RefreshHeadLookAt(isLeader);
		}	
	}

	public
	void SetHeroEquipInfo( long	i64HeroID )
	{
		_uiHeroInfo.SetHeroEquipInfo( i64HeroID );
	}

	/// <summary>
	/// Returns to the lobby main form at the lobby location, then runs the full close.
	/// </summary>
	public
	void _onClose_Lobby()
	{
		UILobbyMain			uiLobbyMain = UIFormManager.Instance.FindUIForm<UILobbyMain>( "Lobby_Main3" );
		if( uiLobbyMain != null )
		{
			uiLobbyMain.Open();
			uiLobbyMain.SwitchUI_PlayerLocation( Teldetec.COMMON.ePlayerLocation.Location_Lobby );
		}
		
		_onClose();
    }

	/// <summary>
	/// Leaves the skill screen first so its models and selection are cleared, then closes the whole
	/// view.
	/// </summary>
	public
	void _onClose_ForEnterShop()
	{
		_onBackHeroSkill();
		_onClose();
	}
	
	/// <summary>
	/// Full close of hero management. Title pop, selection reset and hero-info close always run.
	/// While team edit is visible it stops there unless the item detail popup is also visible;
	/// otherwise it restores fog, post shader, shadows, camera clear flags and audio listener
	/// position, and closes all forms.
	/// </summary>
	public
	void _onClose()
	{
		// 팀에서 제외 버튼이 나와있는 상태라면
		UIHeroManagement_HeroInfo	heroInfo = UIFormManager.Instance.GetUIForm<UIHeroManagement_HeroInfo>( "HeroDetailInfo_dlg_4",		"UI Root (2D)", TsLoadRequest.LoadType.None );
		if( heroInfo != null )
		{
			heroInfo.TeamOutButtonHide();
		}

		UIFormManager.Instance.MoveBackTitle();
		
		// Clearing the selection means the next hero-info open shows the leader unless a hero is
		// selected again.
		_i64ClickHeroID = 0;

		_uiHeroInfo.Close();

		UIHeroManagement_TeamEdit		TEMP_uiHeroManagementTeamEdit = UIFormManager.Instance.FindUIForm<UIHeroManagement_TeamEdit>( "HeroManagement_TeamEdit" );
		if( TEMP_uiHeroManagementTeamEdit != null && TEMP_uiHeroManagementTeamEdit.gameObject.activeInHierarchy == true )
		{
			// 팀 편성 중에는 장비 상세 보기창이 열려 있을 때만 이어서 닫기 처리.
			UIItemDetailViewManager itemDetailView = UIFormManager.Instance.FindUIForm<UIItemDetailViewManager>( "Popup_ItemDetailView" );
			if( !( itemDetailView != null && itemDetailView.gameObject.activeSelf == true ) )
			{
				return;
			}
		}

		// 장군 관리 소집으로 진입했을때는 포그 활성.
		UnityEngine.RenderSettings.fog = true;
		foundation.NrTSingleton<ViewUIManager>.Instance.EnablePostShader();
		
		if( UILobby.Instance != null )
		{
			// 일단 여기서 세팅
			UILobby.Instance.BuildingInfo = null;
		}
		
		_uiEntranceMain.Close();

		_uiHeroList.Close();

		_uiHeroSkillList.Close();

		_uiHeroSkill.Close();

		_uiHeroExpBook.Close();

		_uiConstellationList.Close();

		_uiWindowTool[(int)eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_TEAMEDIT].Close();

		// 장군 관리 화면에서는 그림자 복구
		foundation.NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow( QualityManager.eShadow.HERO_MANAGEMENT, false );
		foundation.NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow( QualityManager.eShadow.LOBBY, true );
		
		// Restores the saved flags only when they are still SolidColor, so flags changed elsewhere
		// in the meantime are kept.
		if( foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags == UnityEngine.CameraClearFlags.SolidColor )
		{
			foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags = eCameraClearFlag;
		}

		// 장군 관리 화면에서는 오디오리스너 위치 옮김. 복구
		if( TsAudioManager.Instance.CurrentAudioListener != null )
		{
			TsAudioManager.Instance.CurrentAudioListener.transform.localPosition			= UnityEngine.Vector3.zero;
		}

		//피오 장군 업데이트
		if( UIBattlePVP.Instance != null )
		{
			// In guild PVP, the guild camp UI is reopened in its closed-off form when the
			// challenge lobby is not visible.
			if( User.Instance.IsBattleGuildPVP() == true )
			{
				UILobbyChallenge uiLobbyChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
				if( !( uiLobbyChallenge != null && uiLobbyChallenge.Visible ) )
				{
					UnityEngine.Debug.LogError("if( !(uiLobbyChallenge != null && uiLobbyChallenge.Visible) )");
					UIBattlePVP.Instance.OpenGuildCampUI(false);
				}
				
			}
		}
    }

	/// <summary>
	/// Close path for another user's hero info. It shares the fog, form-closing and audio steps
	/// with _onClose, but does not change shadows, camera clear flags, the skill or constellation
	/// forms or the team-edit slot, and it turns main drag off.
	/// </summary>
	public
	void onClose_OhterUserInfo()
	{
		UIFormManager.Instance.MoveBackTitle();
		
		_i64ClickHeroID = 0;

		_uiHeroInfo.Close();
		
		// 장군 관리 소집으로 진입했을때는 포그 활성.
		UnityEngine.RenderSettings.fog = true;
		foundation.NrTSingleton<ViewUIManager>.Instance.EnablePostShader();
		
		if( UILobby.Instance != null )
		{
			// 일단 여기서 세팅
			UILobby.Instance.BuildingInfo = null;
		}
		
		_uiEntranceMain.Close();
		
		_uiHeroList.Close();

		_uiHeroSkillList.Close();

		_uiHeroExpBook.Close();

		SetMainActiveDrag( false );

		if( TsAudioManager.Instance.CurrentAudioListener != null )
		{
			TsAudioManager.Instance.CurrentAudioListener.transform.localPosition			= UnityEngine.Vector3.zero;
		}
	}

	/// <summary>
	/// Returns to the hero list, pushing a new title. If the exp book is visible its selected hero
	/// is cleared first, and the contents type is reset after the switch.
	/// </summary>
	public
	void _onBack()
	{
		UIFormManager.Instance.MoveBackTitle();

		UIHeroManagement_ExpBook expBook = UIFormManager.Instance.FindUIForm<UIHeroManagement_ExpBook>( "HeroManagement_EXPBook" );
		if( expBook != null )
		{
			if( expBook.Visible == true )
			{
				expBook.SelectedHeroID = 0;
			}
		}

		SetMainActiveDrag( false );

		OpenManagementMenu( eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST, true, true );

		User.Instance.ContentsType = Define.eContentsType.None;
	}

	//-------------------------------------------------------------------------------------
	public void CallBackClose()
	{
		// Refuses back input while the team-edit transition plays, resetting BackClick so the
		// button can be pressed again later; otherwise it hands the back action to the form
		// manager.
		bool close	= IsBackButton();

		if( close == false )
		{
			// BackClick 처리 해주면, 다시 백버튼 입력받을 수 있음.
			UIPanelTitle panelTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>( "Lobby_EquipChange_2_MainTitle2" );
			if( panelTitle != null )
				panelTitle.BackClick = false;

			return;
		}

		UIFormManager.Instance.BtnClick_Back();	
	}
	//-------------------------------------------------------------------------------------

	public
	void RefreshItemInfo( long i64ItemID, long i64StateAtb )
	{
		if( _uiHeroInfo != null )
		{
			if( _uiHeroInfo.gameObject.activeInHierarchy == true)
			{
				_uiHeroInfo.RefreshItemInfo( i64ItemID, i64StateAtb );
			}
		}
	}

	public
	void BtnChangeWeaponEnable( bool bEnable )
	{
		if( _uiHeroInfo != null )
		{
			_uiHeroInfo.ChangeWeaponEnable( bEnable );
		}
	}

	public
	void SetChangeLeaderWeapon( bool changeWeapon )
	{
		_isChangeLeaderWeapon = changeWeapon;
	}

	/// <summary>
	/// A character-kind change counts as a confirmed weapon change, so leaving the weapon menu does
	/// not revert it.
	/// </summary>
	public
	void SetHeroInfoChange_CharKind( int charKind, string weaponFilePath )
	{
		_isChangeLeaderWeapon = true;

		if( _uiEntranceMain != null )
		{
			// 나가지도 않고, 장비 착용 DB. 포탈 타고 이동할때, 모델 바뀜.
			_uiEntranceMain.ChangeCharKind( charKind, weaponFilePath );
		}
    }

	/// <summary>
	/// Updates the hero-info equipment slot for any hero, and updates the live model only for the
	/// leader. The model changes for slots up to and including WEAPON, and for BACKBOARD and
	/// ANTIQUE.
	/// </summary>
	public
	void 	SetHeroInfoChange_HeroInfo( long i64HeroID, bool	isCostumeEquipped, short	itemPos )
	{
		// 나가기 전 변경사항을 userinfo ui에도 변경시켜준다
		if( _uiHeroInfo != null)
		{
			_uiHeroInfo.SetChangeEquipItemInfo(itemPos);		
		}

		// 리더 : 무기변경
		if( _uiEntranceMain != null )
		{
			if( User.Instance.HerosInvetory.IsLeader( i64HeroID ) == true )		// 내 주장이라면
			{
				if( itemPos <= (int)clCHAR_EQUIPITEM_DATA.eENUM.WEAPON
					|| itemPos == (int)clCHAR_EQUIPITEM_DATA.eENUM.BACKBOARD
					|| itemPos == (int)clCHAR_EQUIPITEM_DATA.eENUM.ANTIQUE )
				{
					clCHAR_EQUIPITEM_DATA	equipData = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID( i64HeroID );
					
					if( equipData != null )
					{
						// 나가지도 않고, 장비 착용 DB. 포탈 타고 이동할때, 모델 바뀜.
						_uiEntranceMain.ChangePart( equipData, isCostumeEquipped, itemPos );
					}
				}
			}
		}
	}

	public
	void SetViewLeader3DModel( bool isActive )
	{
		_uiEntranceMain.SetViewLeader3DModel( isActive );
	}

	public
	void SetViewSoldier3DModel( bool isActive )
	{
		_uiEntranceMain.SetViewSoldier3DModel( isActive );
	}

	/// <summary>
	/// Opens hero info for a card tapped in the hero list; calls from any screen other than hero
	/// list, hero info or team edit are ignored. The leader reuses the leader model, and other
	/// heroes load a soldier model by the card's character kind before opening, with the menu-open
	/// sound requested at the end.
	/// </summary>
	public
	void OpenManagementMenu_ThroughHeroList( UISoldierCard uiSoldierCard )
	{
		if( _eUIType == eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST 	||
			_eUIType == eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO	||
			_eUIType == eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_TEAMEDIT )
		{
			if( !_isInit )
				_init();
				
			_i64ClickHeroID = uiSoldierCard.HeroSerialNumber;

			if( User.Instance.HerosInvetory.IsLeader( _i64ClickHeroID ) == true )	// 자신의 부대장
			{
				_uiEntranceMain.SetViewLeader3DModel( true );
				_uiEntranceMain.SetViewSoldier3DModel( false );
			}
			else																	// 부대 장군
			{
				_uiEntranceMain.LoadSoldierModel( uiSoldierCard.CharKind );

				_uiEntranceMain.SetViewLeader3DModel( false );
				_uiEntranceMain.SetViewSoldier3DModel( true );
			}

			OpenManagementMenu( eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROINFO, true, true );

			TsAudioManager.Container.RequestAudioClip
			(
				"UI_SFX"
				, "MENU"
				, "MID-OPEN"
				, new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay)
			);
		}
	}

	/// <summary>
	/// With equipment data the other user's hero is loaded as a leader model using that equipment
	/// and the progress dialog is hidden; without it a soldier model of that kind is shown.
	/// </summary>
	public
	void	OhterUser3DModel( int kind, clCHAR_EQUIPITEM_DATA equipData  )
	{
		// 어떤 캐릭인지 모르니 같은 말,무기를 쓰게 해줌
		if( equipData != null  )
		{
			TsPlatform.Operator.ShowCircleProgreesDlg(false);

			_uiEntranceMain.LoadLeaderModel( kind, false, equipData );
			_uiEntranceMain.SetViewLeader3DModel( true );
			_uiEntranceMain.SetViewSoldier3DModel( false );
		}
		else
		{
			_uiEntranceMain.LoadSoldierModel( kind );
			_uiEntranceMain.SetViewLeader3DModel( false );
			_uiEntranceMain.SetViewSoldier3DModel( true );
		}

		TsAudioManager.Container.RequestAudioClip
		(
			"UI_SFX"
			, "MENU"
			, "MID-OPEN"
			, new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay)
		);
	}

	/// <summary>
	/// Selects the hero and loads the matching model, leader kind for the leader and hero kind
	/// otherwise, then opens the skill screen with camera move and title.
	/// </summary>
	public
	void OpenManagementMenu_ThroughHeroSkill( long i64ClickHeroID )
	{
		if( !_isInit )
			_init();
				
		_i64ClickHeroID = i64ClickHeroID;

		if( User.Instance.HerosInvetory.IsLeader( _i64ClickHeroID ) == true )	// 자신의 부대장
		{
			_uiEntranceMain.LoadLeaderModel( User.Instance.GetLeaderKind(), true, null );
			_uiEntranceMain.SetViewLeader3DModel( true );
			_uiEntranceMain.SetViewSoldier3DModel( false );
		}
		else																	// 부대 장군
		{
			clHeroInfo	heroInfo = new clHeroInfo();

			heroInfo.Set( User.Instance.HerosInvetory.GetHeroInfoByID( _i64ClickHeroID ) );

			if( heroInfo != null )
			{
				_uiEntranceMain.LoadSoldierModel( heroInfo.Kind );

				_uiEntranceMain.SetViewLeader3DModel( false );
				_uiEntranceMain.SetViewSoldier3DModel( true );
			}
		}

		OpenManagementMenu( eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROSKILL, true, true );

		TsAudioManager.Container.RequestAudioClip
		(
			"UI_SFX"
			, "MENU"
			, "MID-OPEN"
			, new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay)
		);		
    }

	//--------------------------------------------------------------------------------------

	// 정보조각 화면 전환 처리
	public
	void OpenManagementMenu_Constellation( long i64ClickHeroID )
	{
		// Both 3D models are hidden and the screen opens without a camera move, so the camera
		// stays where it was.
		if( !_isInit )
			_init();
				
		_i64ClickHeroID = i64ClickHeroID;
		
		clHeroInfo	heroInfo = new clHeroInfo();

		heroInfo.Set( User.Instance.HerosInvetory.GetHeroInfoByID( _i64ClickHeroID ) );

		if( heroInfo != null )
		{
			_uiEntranceMain.SetViewLeader3DModel( false );
			_uiEntranceMain.SetViewSoldier3DModel( false );
		}

		OpenManagementMenu( eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_CONSTELLATION, false, true );
		
		TsAudioManager.Container.RequestAudioClip
		(
			"UI_SFX"
			, "MENU"
			, "MID-OPEN"
			, new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay)
			);		
	}

	//--------------------------------------------------------------------------------------

	private
	void _onBackHeroList()
	{
		// Returns to the hero list without pushing a title. The selection is cleared only after
		// the switch, so the hero-list open still sees the old hero ID.
		UIFormManager.Instance.MoveBackTitle();

		_uiEntranceMain.SetViewSoldier3DModel( false );

		SetMainActiveDrag( false );

		User.Instance.ContentsType = Define.eContentsType.None;

		OpenManagementMenu( eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST, true, false );
		
		_i64ClickHeroID = 0;
	}

	private
	void _onBackHeroSkill()
	{
		// Hides both models before returning to the skill list, which has no model of its own.
		UIFormManager.Instance.MoveBackTitle();

		_uiEntranceMain.SetViewSoldier3DModel( false );
		_uiEntranceMain.SetViewLeader3DModel( false );

		SetMainActiveDrag( false );

		OpenManagementMenu( eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST_HEROSKILL, true, false );
		
		_i64ClickHeroID = 0;
	}

	private
	void _onBackConstellation()
	{
		// Returns to the constellation list with neither camera move nor title push.
		UIFormManager.Instance.MoveBackTitle();

		_uiEntranceMain.SetViewSoldier3DModel( false );
		_uiEntranceMain.SetViewLeader3DModel( false );

		SetMainActiveDrag( false );

		OpenManagementMenu( eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROLIST_CONSTELLATION, false, false );

		_i64ClickHeroID = 0;
	}

	private
	void _onBackShortCut()
	{	
		// Exp book back. It is refused while the result effect plays, with BackClick reset so back
		// can be retried. Otherwise it closes the whole view when _IsShortCutEnter is true and
		// returns to the hero list when it is false; since OpenManagementMenu clears that flag,
		// true here means it was set after the last open.
		UIHeroManagement_ExpBook expBook = UIFormManager.Instance.FindUIForm<UIHeroManagement_ExpBook>( "HeroManagement_EXPBook" );
		if( expBook == null )
		{
			return;
		}

		//이펙트중엔 닫기를 막는다
		if( expBook.IsResultEffect() )
		{
			// BackClick 처리 해주면, 다시 백버튼 입력받을 수 있음.
			UIPanelTitle panelTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>( "Lobby_EquipChange_2_MainTitle2" );
			if( panelTitle != null )
				panelTitle.BackClick = false;
				
			return;			
		}

		if( _IsShortCutEnter )
		{
			_onClose();
		}
		else
		{
			_onBack();
		}
	}

	/// <summary>
	/// Thin setter for the entrance form's zoom flag, used by _setUseZoomState.
	/// </summary>
	public
	void SetUseZoomState( bool isUseZoom )
	{
		_uiEntranceMain.IsUseZoom = isUseZoom;
	}

	public
	void SetUseDragState( bool isUseDrag )
	{
		_uiEntranceMain.IsUseDrag = isUseDrag;
	}
	
	//====================================================================================
	public
	void _onBackHeroEmploy()
	{
		// Returns from employ detail to the employ screen without pushing a title.
		UIFormManager.Instance.MoveBackTitle();
		
		OpenManagementMenu( eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY, true, false );
	}

	/// <summary>
	/// A positive ID loads that hero from the inventory; 0 or less falls back to the leader's info.
	/// </summary>
	private
	void _onOpenHeroInfo()
	{
		if( _uiHeroInfo != null )
		{
			if( _i64ClickHeroID > 0 )
			{
				_uiHeroInfo.SetHeroInfo( User.Instance.HerosInvetory.GetHeroInfoByID(_i64ClickHeroID) );
			}
			else
			{
				_uiHeroInfo.SetHeroInfo( User.Instance.GetLeaderHeroInfo() );
			}
		}
	}
	
	private
	void _onOpenHeroInfo_TeamEdit()
	{
		if( _uiHeroInfo != null )
		{
			if( _i64ClickHeroID > 0 )
			{
				_uiHeroInfo.SetHeroInfo( User.Instance.HerosInvetory.GetHeroInfoByID(_i64ClickHeroID) );
			}
			else
			{
				_uiHeroInfo.SetHeroInfo( User.Instance.GetLeaderHeroInfo() );
			}
		}
	}
	
	/// <summary>
	/// When the hero-unlock limit is not reached, an unlock-info request is sent using a pooled
	/// packet that is released after sending, and the hire form is opened. At the limit nothing
	/// opens.
	/// </summary>
	private
	void _onOpenHeroEmploy()
	{
		// 0은 오픈가능
		if( false == foundation.NrTSingleton<ContentLimit>.Instance.IsHeroUnlockLimit() )
		{
			GS_HEROUNLOCK_INFO_REQ req = ObjectPools.Acquire<GS_HEROUNLOCK_INFO_REQ>();
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_HEROUNLOCK_INFO_REQ, req);
			ObjectPools.Release(req);

			_uiHeroHire.Open();
		}
	}
	
	/// <summary>
	/// Only acts when the current screen is employ; it reopens the hire form and runs its
	/// type-click handler.
	/// </summary>
	public
	void OpenEmployMenu()
	{
		if( UIType == eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY )
		{
			_uiHeroHire.Open();
			_uiHeroHire._onClickType();
		}
	}
	
	/// <summary>
	/// The detail screen opens first; the unlock ID and victory-motion flag are then passed to the
	/// already-open form.
	/// </summary>
	public
	void OpenManagementMenu_EmployDetailInfo( int i32UnlockUnique, bool isVictoryMotion, bool isCameraMove, bool isOpen )
	{
		OpenManagementMenu( eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY_DETAIL, isCameraMove, isOpen );
		
		_uiHeroEmployDetailInfo.SetHeroUnlockUnique( i32UnlockUnique, isVictoryMotion );
	}

	public
	void SetHeroVictoryMotion_InEmployDetailInfo()
	{
		_uiHeroEmployDetailInfo.SetHeroVictoryMotion();
	}

	public
	void SetEmploy( int i32BeforeCharKind, short i16UnlockUnique, byte byGrade, int i32Kind, bool heroGet )
	{
		if( _uiHeroEmployDetailInfo != null )
		{
			_uiHeroEmployDetailInfo.SetEmploy( i32BeforeCharKind, i16UnlockUnique, byGrade, i32Kind, heroGet );
		}
	}
	
	/// <summary>
	/// Shows the detail form, then, when the unlock ID is found in the table (cast to short), sets
	/// it on the form and shows a notice naming the character for 2.5 with a 0 delay. The hire list
	/// is refreshed whether or not the lookup succeeded.
	/// </summary>
	public
	void UpdateMenu_EmployDetailInfo( int i32UnlockUnique )
	{
		if( _uiHeroEmployDetailInfo != null )
		{
			_uiHeroEmployDetailInfo.Show();
			
			_uiHeroEmployDetailInfo.SetOpenCloseMove( true );
			
			NrTableHero_Unlock_Info	tableHeroUnlockInfo = TableHero_Unlock_Info.Instance.GetHeroUnlockInfo( (short)i32UnlockUnique );
			
			if( tableHeroUnlockInfo != null )
			{
				_uiHeroEmployDetailInfo.SetHeroUnlockUnique( i32UnlockUnique
																	, false );

				NrTableCharInfo			tableCharinfo = TableCharInfo.Instance.Get( tableHeroUnlockInfo.i32CharKind );
				if( tableCharinfo != null )
				{
					string	strNotifyMessage		= string.Empty;

					foundation.NrTSingleton<TextParser>.Instance.ReplaceParam
					(
					ref strNotifyMessage,
						TableText.Instance.GetTextByNotify("69"),				// {name}님께서 등장하셨습니다.
						"name",													// {name}
						tableCharinfo.strName
					);

					UIFormManager.Instance.OpenNotify( strNotifyMessage, 2.5f, 0.0f );
				}
			}
			
			_uiHeroHire.SetEmployInfo();
		}	
	}
	
	public
	UnityEngine.Vector3			GetScrollCenterPosition_EmployList()
	{
		return _uiHeroHire.GetScrollCenterPosition();
	}
	
	public
	UnityEngine.GameObject		GetCenterObject_EmployList()
	{
		return _uiHeroHire.GetCenterObjectInScroll();
	}
	//====================================================================================
	// 전투팀 조합 연출 처리

	private
	void _EffectCallback( SFXEffect sfxEffect )
	{
		// Setup callback for the transition effect: it is parented under its base object, scale
		// and positions reset, put on the VIEW_UI layer and given render queue 3310. Its animation
		// event is wired to _AnimationEventFunc, which performs the actual screen switch.
		sfxEffect.transform.parent			= sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale		= UnityEngine.Vector3.one;
		sfxEffect.transform.localPosition	= UnityEngine.Vector3.zero;
		sfxEffect.transform.position		= UnityEngine.Vector3.zero;
		sfxEffect.gameObject.layer			= (int)UnityEngine.TsLayer.VIEW_UI;

		MelreLix.ShaderUtility.SetRenderQueue<UnityEngine.Renderer>( sfxEffect.gameObject, 3310 );

		// FX_UI_VIEWTRANSITION와 하이라키 구조 체크 필수
		EffectDirectAnimationEventFunction		directAnimation = sfxEffect.gameObject.GetComponentInChildren<EffectDirectAnimationEventFunction>();
		if( directAnimation != null )
		{
			directAnimation.InitFunc( new EffectDirectAnimationEventFunc_Multi( _AnimationEventFunc ) );
		}
	}

	/// <summary>
	/// Finishes team-edit entry at the effect's event; the event type is not used. It reruns
	/// InitManager, loads the selected hero's model, hides team edit and the lobby user info, hides
	/// chat, opens hero info for team edit and ends the transition so back input works again.
	/// </summary>
	private
	void _AnimationEventFunc( EffectDirectAnimationEventFunction.EventType eventType )
	{
		UIHeroManagement_Manager.Instance.InitManager();

		if( !_isInit )
			_init();

		clHeroInfo		TEMP_heroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(_i64ClickHeroID);
		// With no hero found for the selection it logs and returns before the switch, and
		// _isViewTransration is not cleared on this path.
		if( TEMP_heroInfo == null )
		{
			UnityEngine.Debug.LogError( "heroInfo == null. return. " );
			return;
		}

		// 연출 시점 캐릭터 모델 변경
		if( User.Instance.HerosInvetory.IsLeader( _i64ClickHeroID ) ==true  )	// 자신의 부대장
		{
			_uiEntranceMain.LoadLeaderModel( User.Instance.GetLeaderKind(), true, null );

			_uiEntranceMain.SetViewLeader3DModel( true );
		}
		else																	// 부대 장군
		{
			_uiEntranceMain.LoadSoldierModel( TEMP_heroInfo.Kind );

			_uiEntranceMain.SetViewSoldier3DModel( true );
		}

		// 미컐 연출을 위해 기존의 UI를 일부 닫는다
		UIBattleTeamEdit2		TEMP_uiBattleTeamEdit2 = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");

		if( TEMP_uiBattleTeamEdit2 != null && TEMP_uiBattleTeamEdit2.Visible == true )
		{
			TEMP_uiBattleTeamEdit2.Hide();
		}

		_isOpenUserInfo = false;

		UILobbyUserInfo		TEMP_uiLobbyUserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");

		if( TEMP_uiLobbyUserInfo != null && TEMP_uiLobbyUserInfo.gameObject.activeInHierarchy == true )
		{
			// 뷰포트에 의해서 Hide처리가 안돼서 일단 Clase.
			TEMP_uiLobbyUserInfo.Close();
			// Remembered so that leaving team edit through _onClose_TeamEdit can reopen the
			// user-info form.
			_isOpenUserInfo = true;
		}

		// 채팅 UI Hide
		foundation.NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI( false );
		
		OpenManagementMenu( eHEROMANAGEMENT_UI_TYPE.eMANAGMENT_HEROINFO_TEAMEDIT, true, true );

		LightProbeSwitcher.Instance.SwitchProbe( LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Char_View );

		_isViewTransration = false;
	}

	// 전투팀 편성 UI 연출 처리 중에는 백버튼 동작 금지
	//--------------------------------------------------------------------------------------
	public bool IsBackButton()
	{
		// 전투팀 편성 UI 연출 초기화 처리 중에는 백버튼 동작 금지
		return !_isViewTransration;
	}
	//--------------------------------------------------------------------------------------

	public
	void OpenManagementMenu_ForTeamEdit( long i64HeroID )
	{
		// 첫씬 이후 activeSelf가 false가 되서 다시 표현해준다
		if( User.Instance.Map_Char != null )
			User.Instance.Map_Char.SetActive( true );

		// The hero is selected before any effect, and whether team edit is already open decides
		// the back handler later built by _setBackButton.
		_i64ClickHeroID = i64HeroID;
		
		_isCloseTeamEdit = false;
		
		UIHeroManagement_TeamEdit		TEMP_uiTeamEdit = UIFormManager.Instance.FindUIForm<UIHeroManagement_TeamEdit>("HeroManagement_TeamEdit");
		if( TEMP_uiTeamEdit != null && TEMP_uiTeamEdit.gameObject.activeInHierarchy == true )
		{
			_isCloseTeamEdit = true;
		}

		// 장비 관리 화면에서는 그림자 비활성
		foundation.NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow( QualityManager.eShadow.LOBBY, false );
		foundation.NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow( QualityManager.eShadow.HERO_MANAGEMENT, true );
		
		// UI 연출 효과
		UINotifyMessage						TEMP_UINotifyMessageFX = UIFormManager.Instance.GetUIForm<UINotifyMessage>("NOTIFY", "UI Root (2D)", TsLoadRequest.LoadType.None);
		// With the notify form available, the transition effect plays and the switch waits for its
		// event; without it the switch runs at once with the Direct1 event type.
		if( TEMP_UINotifyMessageFX != null )
		{
			if( TEMP_UINotifyMessageFX.Visible == false )
				TEMP_UINotifyMessageFX.Open();
			
			SFXEffect.BaseData					baseData = EffectUtility.MakeEffectBaseData( TEMP_UINotifyMessageFX.UIObject, "FX_UI_VIEWTRANSITION" );
			SFXEffect							effect = EffectManager.Instance.CreateEffect( baseData, new SFXEffect.CallBack( _EffectCallback ) );

			effect.transform.localScale	= UnityEngine.Vector3.one;

			// Back input is refused from here until _AnimationEventFunc or a return to the main
			// screen clears this flag.
			_isViewTransration = true;

			TsAudioManager.Instance.AudioContainer.RequestAudioClip
			(
				"UI_SFX"
				, "SCENE-CHANGE"
				, "LEAVES"
				, true
				, new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay)
			);	
		}
		else
		{
			_AnimationEventFunc( EffectDirectAnimationEventFunction.EventType.Direct1 );
		}
	}

	/// <summary>
	/// Returns from hero info to the team edit that was already open: shows the team-edit forms
	/// again, moves the camera to the main position, closes other slots, pops the title, shows the
	/// leader and clears the selection.
	/// </summary>
	private
	void _onClose_TeamEdit2()
	{
		UIBattleTeamEdit2		TEMP_uiBattleTeamEdit2 = UIFormManager.Instance.GetUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2", "UI Root (2D)", TsLoadRequest.LoadType.None);
		
		if( TEMP_uiBattleTeamEdit2 != null )
		{
			TEMP_uiBattleTeamEdit2.Show();
		}
		
		_setCamera(eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_TEAMEDIT, true);

		// _openUIMenu is called directly instead of OpenManagementMenu, so no new title is pushed
		// and _eUIType is not changed.
		_openUIMenu( eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_TEAMEDIT );

		UIFormManager.Instance.MoveBackTitle();

		UIHeroManagement_TeamEdit		TEMP_uiTeamEdit = UIFormManager.Instance.FindUIForm<UIHeroManagement_TeamEdit>("HeroManagement_TeamEdit");
		if( TEMP_uiTeamEdit != null && TEMP_uiTeamEdit.gameObject.activeInHierarchy == true )
		{
			TEMP_uiTeamEdit.Show();
		}
		
		_uiEntranceMain.SetViewLeader3DModel( true );
		_i64ClickHeroID = 0;
	}
	
	/// <summary>
	/// Leaves hero info entered from a closed team edit: it runs the full close, restores lobby
	/// shadows, turns main drag off and shows the battle team-edit form again. Nothing happens when
	/// that form cannot be obtained.
	/// </summary>
	private
	void _onClose_TeamEdit()
	{
		UIBattleTeamEdit2		TEMP_uiBattleTeamEdit2 = UIFormManager.Instance.GetUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2", "UI Root (2D)", TsLoadRequest.LoadType.None);
		
		if( TEMP_uiBattleTeamEdit2 != null )
		{
			_onClose();
			
			if( UILobby.Instance != null )
			{
				UILobby.Instance.SetUILobbyMain( false );
			}
			
			UIBattleStageSelect		TEMP_uiBattleStageSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>( "Lobby_Bat_StageSelect" );
			if( TEMP_uiBattleStageSelect != null && TEMP_uiBattleStageSelect.gameObject.activeInHierarchy == true )
			{
				foundation.NrTSingleton<NrChattingManager>.Instance.ManualStart();
			}
			
			// 장군 관리 화면에서는 그림자 비활성
			foundation.NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow( QualityManager.eShadow.HERO_MANAGEMENT, false );
			foundation.NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow( QualityManager.eShadow.LOBBY, true );
			
			SetMainActiveDrag( false );

			// 업적 화면 적용 하지 않음. 수정 필요할 시 조건 걸고 수정
			if( InHouse.Framework.StageSystem.GetCurrentStageID() != 8 )
			{
				UILobbyContent_Achievement		TEMP_uiLobbyContentAchievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
				if( TEMP_uiLobbyContentAchievement != null )
				{
					TEMP_uiLobbyContentAchievement.SetLeftMenu( false );
				}
			}

			// PVP에서 상대유저New 버튼 눌러서 장군정보로 들어왔을때는
			// 팀편성을 닫았을때 상대 유저 정보창을 다시 열어줌
			if( _isOpenUserInfo )
			{
				UILobbyUserInfo		TEMP_uiLobbyUserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
				if( TEMP_uiLobbyUserInfo != null )
				{
					TEMP_uiLobbyUserInfo.Open_ThroughHeroManager();
				}
			}
			
			TEMP_uiBattleTeamEdit2.Show();
		}
	}

	/// <summary>
	/// Opens the battle team edit and moves the selected hero into it.
	/// </summary>
	public
	void OnClose_AndGoTeamEdit()
	{
		UIBattleTeamEdit		TEMP_uiBattleTeamEdit = UIFormManager.Instance.OpenUIForm<UIBattleTeamEdit>( "Lobby_Bat_TeamEdit_Dlg", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		if( TEMP_uiBattleTeamEdit != null )
		{
			// The ID is copied before _onClose, because _onClose resets _i64ClickHeroID to 0.
			long		heroID = _i64ClickHeroID;

			_onClose();
			TEMP_uiBattleTeamEdit.InitTeamEdit_ForTeamEdit( 0, -1, -1, -1, true, TEMP_uiBattleTeamEdit.eBattleType, TEMP_uiBattleTeamEdit._eStateTeamEditPanel, true );
			TEMP_uiBattleTeamEdit.SetChangePosition( heroID );

			LightProbeSwitcher.Instance.SwitchProbe( LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_TeamEdit );
		}
	}

	public
	void OnClose_AndGoTeamEditDirect()
	{
		UIBattleTeamEdit		TEMP_uiBattleTeamEdit = UIFormManager.Instance.OpenUIForm<UIBattleTeamEdit>( "Lobby_Bat_TeamEdit_Dlg", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		if( TEMP_uiBattleTeamEdit != null )
		{
			long		heroID = _i64ClickHeroID;

			_onClose();

			// Guild raid uses the raid team-edit setup; other battle types place the hero through
			// the direct slot when ChangeDirectSlot is positive and through the normal position
			// otherwise.
			if( TEMP_uiBattleTeamEdit.eBattleType == Teldetec.COMMON.eBattleRoomType.GUILDRAID )
			{
				TEMP_uiBattleTeamEdit.InitTeamEdit_ForRaidTeamEdit( true, TEMP_uiBattleTeamEdit._eStateTeamEditPanel );
				TEMP_uiBattleTeamEdit.SetRaidTeamEdit( heroID );
			}
			else
			{
				TEMP_uiBattleTeamEdit.InitTeamEdit_ForTeamEdit( 0, 0, 0, 0, true, TEMP_uiBattleTeamEdit.eBattleType, TEMP_uiBattleTeamEdit._eStateTeamEditPanel, true );

				// 다이렉트 보상 슬롯이 별도 처리 등장.
				if( TEMP_uiBattleTeamEdit.ChangeDirectSlot > 0 )
				{
					TEMP_uiBattleTeamEdit.SetChangePositionDirect( heroID );
				}
				else
				{
					TEMP_uiBattleTeamEdit.SetChangePosition( heroID );
				}
			}

			LightProbeSwitcher.Instance.SwitchProbe( LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_TeamEdit );
		}
	}

	/// <summary>
	/// Removes the selected hero from a team. Guild raid only resets the raid edit; other types
	/// send the team with that hero's slot set to 0 and reopen team edit.
	/// </summary>
	public
	void OnHeroMemberCancel()
	{
		UIBattleTeamEdit		TEMP_uiBattleTeamEdit = UIFormManager.Instance.OpenUIForm<UIBattleTeamEdit>( "Lobby_Bat_TeamEdit_Dlg", TsLoadRequest.LoadType.None, "UI Root (2D)" );

		if( TEMP_uiBattleTeamEdit.eBattleType == Teldetec.COMMON.eBattleRoomType.GUILDRAID )
		{
			_onClose();
			TEMP_uiBattleTeamEdit.InitTeamEdit_ForRaidTeamEdit( false, TEMP_uiBattleTeamEdit._eStateTeamEditPanel );
			TEMP_uiBattleTeamEdit.SetRaidTeamEdit( 0 );
		}
		else
		{
			// Unmatched battle types fall back to guild PVP state, the same state used for guild
			// auto and PVP guild rooms.
			eBattleStateType		battleStateType = eBattleStateType.eBattleStateType_GuildPVPBattle;
			
			if( TEMP_uiBattleTeamEdit.eBattleType == eBattleRoomType.eROOM_GUILD_AUTO)
			{
				battleStateType = eBattleStateType.eBattleStateType_GuildPVPBattle;
			}
			else if( TEMP_uiBattleTeamEdit.eBattleType == eBattleRoomType.eROOM_LEAGUE )
			{
				battleStateType = eBattleStateType.League;
			}
			else if( TEMP_uiBattleTeamEdit.eBattleType == eBattleRoomType.eBattleRoomType_PVP_GUILD )
			{
				battleStateType = eBattleStateType.eBattleStateType_GuildPVPBattle;
			}
			else if( TEMP_uiBattleTeamEdit.eBattleType == eBattleRoomType.eROOM_CHALLENGE)
			{
				battleStateType = eBattleStateType.CHALLENGE;
			}
			
			cl_BATTLESTATE_HERO		TEMP_clBattleState_Hero = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO( battleStateType );
			if( TEMP_clBattleState_Hero != null )
			{
				User.clBattleState_Info	TEMP_clBattleStateInfo = new User.clBattleState_Info();

				TEMP_clBattleStateInfo.i32BattleStateType = (int)battleStateType;

				// Copies every team position and zeroes any that hold the selected hero. Example:
				// heroes [5, 7, 9] with 7 selected send [5, 0, 9].
				for( int i = 0; i < (int)eTEAMMER_POSITION.MAX; i++ )
				{
					if( _i64ClickHeroID == TEMP_clBattleState_Hero.i64HeroID[i] )
					{
						TEMP_clBattleStateInfo.arrI64HeroID[i] = 0;
					}
					else
					{
						TEMP_clBattleStateInfo.arrI64HeroID[i] = TEMP_clBattleState_Hero.i64HeroID[i];
					}
				}
				
				User.Instance.Send_GS_BATTLESTATE_HERO_REQ( TEMP_clBattleStateInfo );
			}

			// The close runs after the request is sent, whether or not a battle state was found.
			_onClose();
			TEMP_uiBattleTeamEdit.InitTeamEdit_ForTeamEdit( 0, -1, -1, -1, false, TEMP_uiBattleTeamEdit.eBattleType, TEMP_uiBattleTeamEdit._eStateTeamEditPanel, true );

			LightProbeSwitcher.Instance.SwitchProbe( LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_TeamEdit );
		}
	}

	/// <summary>
	/// Evolution plays only when the evolve form is active; the camera and hero rotation are set
	/// before the form receives the evolution data.
	/// </summary>
	public
	void SetEvolution( int i32BeforeCharKind, byte byGrade, int i32Kind, UICutScene_HeroEmploy.eEnterPath enterPath )
	{
		if( _uiHeroEvolve != null && _uiHeroEvolve.gameObject.activeSelf == true )
		{
			SetCameraForEvolution();
			SetHeroRotationForEvolution();
			_uiHeroEvolve.SetEvolution( i32BeforeCharKind, byGrade, i32Kind, enterPath );
		}
	}
	
	public
	void CheckHeroEvolutionModel()
	{
		// The evolve form's character kind is copied to the entrance form before the model check,
		// so the check uses the evolved kind.
		_uiEntranceMain.CharKind = _uiHeroEvolve.CharKind;
		_uiEntranceMain.CheckHeroEvolutionModel();
	}

	public
	void SetHeroEvolutionMotion()
	{
		_uiEntranceMain.CharKind = _uiHeroEvolve.CharKind;
		_uiEntranceMain.SetCharacterAnimation( Char_Define.eCharAnimationType.Victory1 );
	}
	
	public
	void UpdateHeroEvolution()
	{
		if( _uiEntranceMain != null )
		{
			_uiEntranceMain.UpdateHeroEvolution();
		}
	}

	public
	void SetEvolutionHero( long nHeroID )
	{
		if( _uiHeroEvolve != null )
		{
			_uiHeroEvolve.SetHero( nHeroID );
		}
	}
	//====================================================================================
	
	public
	void SetCameraForEvolution()
	{
		foundation.NrTSingleton<ViewUIManager>.Instance.SetCamera( CAMERA_LOCALPOSITION_HEROEVOLUTION_BASE
																	, UnityEngine.Vector3.zero );
	}

	/// <summary>
	/// Moves straight between the two evolution heights with no animation.
	/// </summary>
	public
	void SetCameraForEvolution_Move( bool isUp )
	{
		if( isUp )
		{
			foundation.NrTSingleton<ViewUIManager>.Instance.SetCamera( CAMERA_LOCALPOSITION_HEROEVOLUTION_UP
																		, UnityEngine.Vector3.zero );
		}
		else
		{
			foundation.NrTSingleton<ViewUIManager>.Instance.SetCamera( CAMERA_LOCALPOSITION_HEROEVOLUTION_BASE
																		, UnityEngine.Vector3.zero );
		}
	}


	public
	void SetHeroRotationForEvolution()
	{
		_uiEntranceMain.InitSoldierRotation();
	}

	public
	void SetCameraShake()
	{
		// The shake component is added to the view camera on first use and reused afterward.
		CameraShake		cameraShake = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.GetComponent<CameraShake>();
		if( cameraShake == null )
		{
			cameraShake = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.gameObject.AddComponent<CameraShake>();
		}

		if( cameraShake != null )
		{
			cameraShake.Shaking( CameraShake.eShakingPower.HIGH, false, CameraShake.eShakeRot.Rot_X, 1 );
		}
	}

	public
	UnityEngine.Transform			GetSoldierTransform()
	{
		return	_uiEntranceMain.GetSoldierTransform();
	}
	
	public 
	void SetActiveBackButton( bool isActive )
	{
	}

	//==========================================================================
	//==========================================================================
	public
	void RefreshHeroInfo( PROTOCOL.GAME.GS_HERO_UNLOCK_SET_ACK ack )
	{
		// The hire form is refreshed on every acknowledgement; the evolve form gets the hero only
		// when the acknowledged ID is positive.
		if( _uiHeroHire != null )
			_uiHeroHire.RefreshHeroInfo();

		if( _uiHeroEvolve != null )
		{
			if( ack.i64HeroID > 0 )
			{
				_uiHeroEvolve.SetHero( ack.i64HeroID );
			}
		}
	}

	public
	void SetMainShow( bool bShow )
	{
		_uiEntranceMain.SetActiveMain( bShow );
	}

	/// <summary>
	/// Turns dragging of the main view on or off through the entrance form's SetActiveDrag, which
	/// is separate from its IsUseDrag flag.
	/// </summary>
	public
	void SetMainActiveDrag( bool bShow )
	{
		_uiEntranceMain.SetActiveDrag( bShow );
	}

	#endregion
	
}
