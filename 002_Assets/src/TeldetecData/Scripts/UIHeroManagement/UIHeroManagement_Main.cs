/*
 * Shows a 3D hero model on the hero-management screen and lets the user spin it by dragging, tilt
 * the camera around its head, and zoom with a pinch or the mouse wheel. The model is one of three
 * things: the player's live leader actor, a part-assembled copy of the leader, or a soldier model
 * instanced from a downloaded asset bundle. Open hides the lobby UI and loads the leader. Close
 * destroys the loaded models, puts the live actor back where it was and restores whichever lobby
 * menus fit the forms that are still active. Every load ends in _SetFinishLoadChar and
 * AddHeadLookAt, which rebind the shared fields _rotaionModel, _targetHead and _modelAnimator and
 * schedule _SettingTargetHead, one of the places that turns on _isUpdate so drag and zoom respond.
 * Evolution playback runs CheckHeroEvolutionModel, then SetCharacterAnimation, then the timer
 * polled by UpdateHeroEvolution, which returns the model to its stay animation.
 */
using UnityEngine;

using foundation;
using InHouse.Framework;
using Teldetec.Framework.Stage;
using MelreLix;
using Teldetec.Memory;
using Teldetec.COMMON;

/// <summary>
/// Each lifecycle override calls its base first and then does its own work, so base form state is
/// ready before the entrance menu, camera and models are touched.
/// </summary>
public class UIHeroManagement_Main : UIForm
{
    public UIHeroManagement_Main()
    {}

    /// <summary>
    /// Holds the full bundle path last requested by _LoadMeshModel. CheckHeroEvolutionModel tests
    /// whether it contains a kind's model path; a plain path "p" becomes
    /// "p_mobile&lt;suffix&gt;.assetbundle", which still contains "p", so that model is reused
    /// instead of being downloaded again.
    /// </summary>
    private string _soldierModelPath = string.Empty;

    /// <summary>
    /// Serves both as the degrees per vertical drag step in OnDrag and as the mouse-wheel
    /// multiplier in _UpdateZoomIn_editor, so changing it affects both.
    /// </summary>
    private const float CAMERA_ANGLE = 2f;   // 회전각도 2도
    /// <summary>
    /// Pitch limits are tested before each 2-degree step is applied, so the pitch can pass a limit
    /// by up to one step; for example, 44 degrees is allowed to rotate up and ends at 46.
    /// </summary>
    private const float CAMERA_UP_LIMIT_ANGLE = 45f;
    private const float CAMERA_DOWN_LIMIT_ANGLE = -5f;

    /// <summary>
    /// Shown and hidden spots differ only in x. Models are hidden by moving them sideways rather
    /// than deactivating them, so their animators and components keep running.
    /// </summary>
    private readonly Vector3 CHAR_POSITION_SHOW = new Vector3(48.691f, 36.37f, -122.6f);
    private readonly Vector3 CHAR_POSITION_HIDE = new Vector3(0.0f, 36.37f, -122.6f);

    /// <summary>
    /// Read-only accessors for the viewport corner transforms that BindUIControls binds from child
    /// objects named viewportTopLeft and viewportBottomRight.
    /// </summary>
    public Transform ViewportTopLeft { get { return _viewportTopLeft; } }
    private Transform _viewportTopLeft;
    public Transform ViewportBottomRight { get { return _viewportBottomRight; } }
    private Transform _viewportBottomRight;

    //  RTT 용 터치 처리
    private UIHeroManagement_DragDelegate _TouchDrag;
    /// <summary>
    /// Created once in Init. SetActiveEntranceMenu and SetSelectButton dereference it without a
    /// check, so they need Init to have run.
    /// </summary>
    private UIHeroManagement_EntranceMenu _uiEntranceMenu;

    /// <summary>
    /// The leader copy exists only when the displayed leader is not the live actor. Close destroys
    /// both objects, and LoadSoldierModel destroys the soldier before each new load.
    /// </summary>
    private GameObject _goLeader3DModel = null;
    private GameObject _goSoldier3DModel = null;
    
    //  회전을 시키려는 대상. (기본적으로는 Male or Female 을 회전시키는데 Cursor Area 에서는 face 나 Hair 를 회전시킬 수가 있다.)
    private Transform _rotaionModel = null;

    //  시점을 두려는 대상. 높이에 제약이 걸리면.. 정확한 것은 아니다.
    private Transform _targetHead = null;

    /// <summary>
    /// Animator of the model most recently bound by AddHeadLookAt or _SetViewLeader3DModel.
    /// Part-change clips, evolution clips, the stay crossfade for leaders and RevertWeapon all play
    /// on it.
    /// </summary>
    private Animator _modelAnimator = null;
    /// <summary>
    /// Caches the leader's animator after the first successful head-bone lookup. Open clears it so
    /// the next displayed leader is searched again.
    /// </summary>
    private Animator _saveLeaderAnimator = null;

    /// <summary>
    /// True when the displayed leader is the live in-world actor rather than a copy. It decides
    /// which object is shown, faced and moved, and whether Close restores the actor's transform.
    /// </summary>
    private bool _isMyChar = false;
    /// <summary>
    /// Vector3.zero also means "not yet captured": LoadLeaderModel saves the actor's transform only
    /// while this is zero, and Close resets it to zero after restoring the actor.
    /// </summary>
    private Vector3 _vLeaderCharOriPos = Vector3.zero;      // 원래 캐릭터 포지션 (인게임으로 돌아갈때 포지션 다시 넣어준다.)
    private Vector3 _vLeaderCharOriRot = Vector3.zero;      // 원래 캐릭터 포지션 (인게임으로 돌아갈때 포지션 다시 넣어준다.)

    /// <summary>
    /// World-space snapshot of the head bone plus 0.18 on y. It does not follow the animation
    /// afterwards, and it is the pivot for vertical camera rotation and the target of zooming.
    /// </summary>
    private Vector3 _vTargetHead = Vector3.zero;
    private Vector3 _vSaveHead = Vector3.zero;

    /// <summary>
    /// ActorPartLoad on the leader copy. ChangeCharKind, OpenHeroSelectMunu and RevertWeapon use it
    /// when the live actor is not the one shown.
    /// </summary>
    private ActorPartLoad _partLoad;

	/// <summary>
	/// Camera-to-head distance range for zooming. _SettingTargetHead resets the minimum to 1.5 for
	/// the SMALL view size and to 3.1 otherwise, and _DoZoomIn also uses the minimum as the cap on
	/// each inward step.
	/// </summary>
	private float _fMaxZoom = 5.83f;
    private float _fMinZoom = 1.5f;
    private bool  _bZoomInUse = false;        // 줌인 두 손가락 조작 기억되고 있는지
    /// <summary>
    /// Finger spacing from the previous pinch frame. Each pinch frame zooms by the change against
    /// it and then overwrites it.
    /// </summary>
    private float _fFingerDistance = 0;        // 핑거 와의 간격

    /// <summary>
    /// Comes from the character table on each load. It selects the minimum zoom and the neck bend
    /// limit (40 degrees for SMALL, 30 for the rest).
    /// </summary>
    private COMMON_Type.eHERO_VIEW_SIZE _eHeroViewSize = COMMON_Type.eHERO_VIEW_SIZE.SMALL;

    //  Update 돌리느냐 마느냐...
    private bool _isUpdate = false;
    /// <summary>
    /// These flags mark which model is meant to be visible and are also set by the view setters,
    /// not only by loads. CallbackClose refuses to finish while either one is true.
    /// </summary>
    private bool _isSoldierCharLoad = false;
	private bool _isLeaderCharLoad = false;

    /// <summary>
    /// UpdateForm needs both flags to zoom, and OnDrag needs _isUseDrag to rotate. Open forces zoom
    /// on.
    /// </summary>
    private bool _isUseDrag = true;
    private bool _isUseZoom = false;

    /// <summary>
    /// Kind passed to the last load call. The download callback reads it when the bundle arrives,
    /// not when it is requested, to look up the model's scale.
    /// </summary>
    private int _i32Kind = 0;
    /// <summary>
    /// Set before an evolution load so the download callback plays Victory1 on the new model. The
    /// callback clears it afterwards.
    /// </summary>
    private bool _isEvolution = false;

    private Char_Define.eCharAnimationType _charAnimationType = Char_Define.eCharAnimationType.Stay1;
    /// <summary>
    /// Set only through the CharKind setter. Zero makes _setAniStay do nothing.
    /// </summary>
    private int _i32CharKind = 0;

    /// <summary>
    /// Started by SetCharacterAnimation with the clip length plus 0.5 s. UpdateHeroEvolution polls
    /// it to switch back to the stay clip.
    /// </summary>
    private MelreLix.TimesUtility.CDelayTime _tAniTime = new MelreLix.TimesUtility.CDelayTime();

    public bool GetSoldierCharLoad()
	{
		return _isSoldierCharLoad;
	}

	public void SetLeaderCharLoad(bool leader)
	{
		_isLeaderCharLoad = leader;
	}

    /// <summary>
    /// Write-only switches used by callers to gate drag and zoom.
    /// </summary>
    public bool IsUseDrag { set { _isUseDrag = value; } }
    public bool IsUseZoom { set { _isUseZoom = value; } }

    // UI 컨트롤들을 바인딩한다.
    public override void BindUIControls()
    {
        base.BindUIControls();
        // Looks up child controls by name after the base binding. The "touch" child must carry the
        // drag delegate, because SetActiveMain and SetActiveDrag use _TouchDrag without a null
        // check.
        this.BindControl(ref _viewportTopLeft, "viewportTopLeft");
        this.BindControl(ref _viewportBottomRight, "viewportBottomRight");
        this.BindControl(ref _TouchDrag, "touch");
    }

    // UI 이벤트를 바인딩한다.
    public override void BindUIEvents()
    {
        base.BindUIEvents();

        // Routes drag deltas from the touch area into OnDrag. If the control is missing, rotation
        // and camera tilt never run.
        if (null != _TouchDrag)
            _TouchDrag.OnTouchDrag = OnDrag;
    }

    // UI가 사용하는 리소스들을 초기화 한다. 최초 한번만 실행
    public override void Init()
    {
        base.Init();

        // Guards against building a second entrance menu if Init is called again.
        if (null == _uiEntranceMenu)
        {
            _uiEntranceMenu = new UIHeroManagement_EntranceMenu();
            _uiEntranceMenu.Init(this);
        }
    }

    // 오픈되면서 초기화해야 할 것들
    public override void Open()
    {
        base.Open();

        if (null != _uiEntranceMenu)
        {
            _uiEntranceMenu.Open();
        }

        // Close switches back to the default probe.
        LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Char_View);

        NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);    //  다른 캐릭터들도 Chat 표시가 되지 않도록 한다.

        // 로비 끄자
        UILobby.Instance.SetUILobbyMain(false);

        // Drag and zoom stay off until _SettingTargetHead or SetActiveMain/SetActiveDrag turn them
        // back on once a model is bound.
        _isUpdate = false;
        _isUseZoom = true;
        // Clearing the cache makes _SetViewLeader3DModel search the head bone and animator of this
        // session's model.
        _saveLeaderAnimator = null;
        // Passing true takes the early-return path of LoadLeaderModel: nothing is downloaded, and
        // the live actor's transform is saved and a head look-at is set up on it.
        LoadLeaderModel(User.Instance.GetLeaderKind(), true);
        // Starts with the leader at the hidden spot: this also stops its lobby walking, disables
        // navigation and plays Stay1, ready for a later call with true to show it.
        SetViewLeader3DModel(false);

        _fFingerDistance = 0;

        // Close sets the content type back to None.
        User.Instance.ContentsType = Define.eContentsType.HeroManagement_Employ;
        NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.Employ, false);
        User.Instance.HideGuildProduceInfo();
    }

    /////////////////////////////////////////////

    public override void Close()
    {
        base.Close();

        if (null != _uiEntranceMenu)
            _uiEntranceMenu.Close();

        // Models this form instanced are destroyed. The live leader actor is never destroyed here;
        // the block below restores it instead.
        if (_goLeader3DModel != null) { Destroy(_goLeader3DModel); _goLeader3DModel = null; }
        if (_goSoldier3DModel != null) { Destroy(_goSoldier3DModel); _goSoldier3DModel = null; }

        // Undoes everything SetViewLeader3DModel and LoadLeaderModel did to the live actor, then
        // clears the saved transform so the next Open captures it again.
        if (_isMyChar)
        {
            // 원래 포지션으로 복귀 시킨다.
            Actor myChar = ActorManager.Instance.GetLeaderActor();
            if (null != myChar)
            {
                // 로비일때는 로비 캐릭 신호 다시 보낸다.
                myChar.Position = _vLeaderCharOriPos;
                // The rotation was saved as Euler angles and is rebuilt from them here.
                myChar.transform.rotation = Quaternion.Euler(_vLeaderCharOriRot);

                if (StageSystem.GetCurrentStageID() == (int)Stage.eSTAGELIST.Lobby)
                {
                    // Re-enables the social animations that SetViewLeader3DModel blocked in the
                    // lobby.
                    myChar.MonoSPU_LOBBY.StopSocialAni = false;
                }

                // Navigation and the default grid were switched off while the actor was on display
                // and are restored here.
                myChar.navMeshAgent.enabled = true;

                myChar.PlayData.SetDefaultGrid(true);

                HeadLookAtController headLookAt = myChar.Root3DGameObject.GetComponent<HeadLookAtController>();
                if (null != headLookAt)
                {
                    // Turns off the look-at that LoadLeaderModel enabled or added, so the head
                    // stops tracking the view camera.
                    headLookAt.enabled = false;
                }

                if (null != _modelAnimator)
                {
                    // AddHeadLookAt set AlwaysAnimate; this returns the animator to culling
                    // transform updates while off screen.
                    _modelAnimator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
                }
            }

            _vLeaderCharOriPos = Vector3.zero;
            _vLeaderCharOriRot = Vector3.zero;

            _isMyChar = false;
        }

        // Dropping the rotation target stops a late drag from turning an object that is no longer
        // on display.
        _rotaionModel = null;

        LightProbeSwitcher.Instance.SwitchDefaultProbe();

        NrTSingleton<ViewUIManager>.Instance.SetEnable_Camera(false);

        if(null != UILobby.Instance)
        {
            UILobby.Instance.SetMainCamera(true);
        }
        NrTSingleton<ViewUIManager>.Instance.InitFOV();

        // The rest of Close decides which lobby menus to restore from whichever forms are still
        // active. isEnterBuilding records that a building or stage screen is open, and in the
        // Lobby stage this keeps the lobby main UI hidden.
        UIBattleStageSelect uiBattleStageSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
        UILobbyMain uiLobbyMain = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
        bool isEnterBuilding = false;
        if (UILobby.Instance != null)
        {
            if (uiBattleStageSelect != null && uiBattleStageSelect.gameObject.activeSelf == true)
            {
                if (uiLobbyMain != null)
                {
                    UIBattleTeamEdit2 editTeam = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
                    
                    // A team-edit form that exists but is hidden switches the lobby to the hero
                    // location. If the form does not exist at all, only the left menu below is
                    // restored.
                    if(editTeam != null && editTeam.gameObject.activeSelf == false)
                    {
                        uiLobbyMain.SwitchUI_PlayerLocation(ePlayerLocation.location_Hero);
                    }

                    if (editTeam == null || editTeam.gameObject.activeInHierarchy == false)
                    {
                        uiLobbyMain.SetLeftMenu(true);
                    }
                }
                
                isEnterBuilding = true;
            }

            UILobbyChallenge lobbyChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
            // The challenge screen counts as being inside a building. Its left menu comes back
            // unless one of the four entry forms checked below is active.
            if (lobbyChallenge != null && lobbyChallenge.gameObject.activeSelf == true)
            {
                isEnterBuilding = true;

                bool isLeftMenu = true;

                UIEnterBattle_Raid uiEnterBattleRaid = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
                
                if(uiEnterBattleRaid != null && uiEnterBattleRaid.gameObject.activeInHierarchy == true)
                {
                    isLeftMenu = false;
                }

                UIPVP_LobbyMain pvpLobbymain = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
                if(pvpLobbymain != null && pvpLobbymain.gameObject.activeInHierarchy == true)
                {
                    isLeftMenu = false;
                }

                UIDepravityTemplePopup uiDepravityTemplePopup = UIFormManager.Instance.FindUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");
                if(uiDepravityTemplePopup != null && uiDepravityTemplePopup.gameObject.activeInHierarchy == true)
                {
                    isLeftMenu = false;
                }

                UIEnterBattle_MazeBattle uiEnterBattleMaze = UIFormManager.Instance.FindUIForm<UIEnterBattle_MazeBattle>("Maze_Battle_EnterInfo");
                if(uiEnterBattleMaze != null && uiEnterBattleMaze.gameObject.activeInHierarchy == true)
                {
                    isLeftMenu = false;
                }

                if (uiLobbyMain != null && isLeftMenu == true)
                {
                    uiLobbyMain.SetLeftMenu(true);
                }
            }

            UIIndoorGuildCamp indoorGuildCamp = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
            if (indoorGuildCamp != null && indoorGuildCamp.gameObject.activeSelf == true)
            {
                isEnterBuilding = true;
            }

            UIIndoorInn indoorTavern = UIFormManager.Instance.FindUIForm<UIIndoorInn>("Lobby_InDoor_Inn");
            if (indoorTavern != null && indoorTavern.gameObject.activeSelf == true)
            {
                isEnterBuilding = true;
            }
            
            // While the guild camp is showing, the conquest UI is closed and the achievement
            // content's left menu is restored.
            if(User.Instance.IsShowGuildCamp)
            {
                UIBattle.Instance.OpenGuildConqurUI(false);

                UILobbyContent_Achievement uiLobbyContent = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                if (null != uiLobbyContent)
                {
                    uiLobbyContent.SetLeftMenu(true);
                }
            }
        }
        else
        {
            // Without the lobby singleton the main lobby form may not exist yet, so it is created
            // through GetUIForm when FindUIForm returns null.
            User.Instance.ShowQuestComplete();

            if (uiBattleStageSelect != null && uiBattleStageSelect.gameObject.activeSelf == true)
            {
                if(uiLobbyMain == null)
                {
                    uiLobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)");
                }

                if (uiLobbyMain != null)
                {
                    UIBattleTeamEdit2 editTeam = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
                    
                    if(editTeam != null && editTeam.gameObject.activeSelf == false)
                    {
                        uiLobbyMain.SwitchUI_PlayerLocation(ePlayerLocation.location_Hero);
                    }
                }

                isEnterBuilding = true;
            }
        }

        RenderSettings.fog = true;

        User.Instance.ContentsType = Define.eContentsType.None;
        User.Instance.EnterLobbyState = Define.eBuildingType.BuildingTypeMAX;

        // Only the Lobby stage records isEnterBuilding and may reopen the lobby main UI. Other
        // stages go through isResult below.
        if (StageSystem.GetCurrentStageID() == (int)Stage.eSTAGELIST.Lobby)
        {
            User.Instance.IsEnterBuilding = isEnterBuilding;

            if (isEnterBuilding == false)
            {
                UILobby.Instance.SetUILobbyMain(true);
            }

            User.Instance.ShowGuildProduceInfo();
        }
        else
        {
            // isResult decides whether the achievement content's left menu is restored. The raid
            // and PVP checks come after the stage-select and challenge checks and override them to
            // false, so their order matters.
            bool isResult = false;
            if (uiBattleStageSelect != null && uiBattleStageSelect.gameObject.activeSelf == true)
            {
                isResult = true;

                // Outside guild battles, the user info form is reopened and the chat notice is
                // shown. During a guild battle, both the user info form and stage selection are
                // closed instead.
                if (User.Instance.GuildBattleType == eGuildBattleType.NON_GUILD_BATTLE)
                {
                    if (uiLobbyMain != null)
                    {
                        uiLobbyMain.SwitchUI_PlayerLocation(ePlayerLocation.location_Hero);
                    }

                    UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo", TsLoadRequest.LoadType.None, "UI Root (2D)");

                    NrTSingleton<NrChattingManager>.Instance.SetActiveChattingNotice(true);
                }
                else
                {
                    UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");
                    UIFormManager.Instance.CloseUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
                }
            }

            UILobbyChallenge lobbyChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
            if (lobbyChallenge != null && lobbyChallenge.gameObject.activeSelf == true)
            {
                isResult = true;
            }

            UIEnterBattle_Raid uiEnterBattleRaid = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
            if(uiEnterBattleRaid != null && uiEnterBattleRaid.gameObject.activeInHierarchy == true)
            {
                isResult = false;
            }

            UIPVP_LobbyMain pvpLobbymain = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
            if(pvpLobbymain != null && pvpLobbymain.gameObject.activeInHierarchy == true)
            {
                isResult = false;
            }

            if (isResult == true)
            {
                UILobbyContent_Achievement uiLobbyCont = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                if (null != uiLobbyCont)
                {
                    uiLobbyCont.SetLeftMenu(true);

                    // Opens the achievement form if it exists but is inactive, so its left menu is
                    // visible.
                    if (!uiLobbyCont.gameObject.activeInHierarchy)
                        UIFormManager.Instance.OpenUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement", TsLoadRequest.LoadType.None, "UI Root (2D)");
                }
            }
        }
    }

    /// <summary>
    /// When it returns early, Closing is left unchanged and the manager is not notified. Both flags
    /// are also set by the view setters, so a model that is merely shown blocks closing too.
    /// </summary>
    public override void CallbackClose()
    {
        // 로딩이 끝날때까지 닫기를 유보한다.
        if (_isLeaderCharLoad == true || _isSoldierCharLoad == true)
            return;

        base.Closing = false;
        NrTSingleton<UIHeroManagement_Manager>.Instance.CallBackClose();
    }

    //  Entrance Meunu 를 활성화한다...... 가림이 필요할 경우 사용하고 있습니다......
    public void SetActiveEntranceMenu(bool isActive)
    {
        // Uses the immediate show and hide of the entrance menu, so Init must have created it.
        if (isActive == true)
            _uiEntranceMenu.ShowDirect();
        else
            _uiEntranceMenu.HideDirect();
    }
    
    //  어떤 모드에 있는데.. 이부분을 통해서 입력을 해준다.... 이건 외부에서도 사용하고 있군.... 
    public void SetSelectButton(UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE eUIType)
    {
         _uiEntranceMenu.SetSelectButton(eUIType);
    }

    // 본판 / 강화 / 진화 등에 들어갔을 때
    public void SetViewLeader3DModel(bool isActive)
    {
		// Also sets the leader flag that CallbackClose and _PartLoadCallBack read.
		_isLeaderCharLoad = isActive;

        if (true == _isMyChar)
        {
            Actor myChar = ActorManager.Instance.GetLeaderActor();
            if (null != myChar)
            {
                // In the Lobby stage, an actor whose nav agent is still on may be walking.
                // Clearing its path stack and forcing the stay state stops it before it is
                // displayed.
                if ((int)Stage.eSTAGELIST.Lobby == StageSystem.GetCurrentStageID())
                {
                    if (true == myChar.navMeshAgent.enabled)
                    {
                        myChar.navGridAgent.GridAgent.pathStack.Clear();
                        myChar.MonoSPU_LOBBY.ChangeState(myChar.MonoSPU_LOBBY.spuStay, false);
                    }

                    // Social animations stay blocked until Close clears this.
                    myChar.MonoSPU_LOBBY.StopSocialAni = true;
                }

                if (false == myChar.gameObject.activeInHierarchy)
                {
                    myChar.gameObject.SetActive(true);
                }

                // The actor is moved directly while on display, so navigation and the default grid
                // are switched off here and restored in Close.
                myChar.navMeshAgent.enabled = false;
                myChar.PlayData.SetDefaultGrid(false);

				// Every call puts the live actor into its Stay1 state, whether it is being shown
				// or hidden.
				string state = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Stay1);
                myChar.animator.Play(state);

				_SetViewLeader3DModel(myChar.gameObject, isActive);

            }
        }
        else
        {
			// For the copy, a null model is fine because _SetViewLeader3DModel skips the model
			// work when it gets null.
			_SetViewLeader3DModel(_goLeader3DModel, isActive);
        }
    }

	/// <summary>
	/// Places the model at the shown or hidden spot. Only when showing does it bind the model as
	/// the rotation target, face it toward the camera (yaw 180) and hide any soldier. Whatever the
	/// arguments, it ends by making sure the live leader actor is active.
	/// </summary>
	private void _SetViewLeader3DModel(GameObject go3DModel, bool isActive)
	{
		if( null != go3DModel )
		{
			go3DModel.transform.position = isActive ? CHAR_POSITION_SHOW : CHAR_POSITION_HIDE;

			// 정면으로 보여질 때만 Head LookAt 을 껐다 켜줄 수가 있겠다.
			if (isActive)
			{
				if (!go3DModel.activeInHierarchy)
				{
					go3DModel.SetActive(true);
				}

				// The head bone is searched only while no animator is cached. The head point and
				// the animator are stored together, and only when the bone "Bone001 Head" is
				// found, so a model without that bone leaves _modelAnimator null.
				if( null == _saveLeaderAnimator )
				{
					Transform headTransform = MelreLix.ScreenUtility.GetChild(go3DModel.transform, "Bone001 Head");
					if (null != headTransform)
					{
						_vTargetHead = headTransform.position;
						_vTargetHead.y += 0.18f;
						_saveLeaderAnimator = go3DModel.GetComponentInChildren<Animator>();
					}
				}

				_modelAnimator = _saveLeaderAnimator;
				_rotaionModel = go3DModel.transform;
				// Resets the yaw so each showing starts face-on, whatever the user dragged it to
				// before.
				_rotaionModel.transform.localRotation = Quaternion.Euler(0, 180, 0);

				// Soldier 가 켜져있는 것이 있다면 Soldier 를 꺼주어야만 한다.
				if (null != User.Instance.Map_Char)
				{
					SetViewSoldier3DModel(false);
				}

				if (true == _isMyChar)
				{
					if (null != TsAudioManager.Instance.CurrentAudioListener)
					{
						TsAudioManager.Instance.CurrentAudioListener.transform.localPosition = Vector3.zero;
					}
				}
			}
		}

        // Runs even when go3DModel is null or the call hides it, so the live actor is always left
        // active.
        Actor leaderActor = ActorManager.Instance.GetLeaderActor();
        if (null != leaderActor)
        {
            if (false == leaderActor.gameObject.activeInHierarchy)
            {
                leaderActor.gameObject.SetActive(true);
            }
        }
	}

    // 솔져일 때.
    public void SetViewSoldier3DModel(bool isActive)
    {
        // The flag is set even before a soldier model exists. A download that finishes after a
        // false call does not instance the model.
        _isSoldierCharLoad = isActive;
        if (_goSoldier3DModel != null)
        {
            _goSoldier3DModel.transform.position = _isSoldierCharLoad ? CHAR_POSITION_SHOW : CHAR_POSITION_HIDE;

            if (_isSoldierCharLoad == true)
            {
                // Hiding leaves _rotaionModel pointing at whatever it was.
                _rotaionModel = _goSoldier3DModel.transform;
            }
        }
    }

    // 특정 캐릭터 소환!!
    public void LoadSoldierModel(int kind)
    {      
        // The old soldier is destroyed before the table lookup, so an unknown kind leaves no
        // soldier at all and only logs an error.
        if (_goSoldier3DModel != null)
        {
            Destroy(_goSoldier3DModel);
            _goSoldier3DModel = null;
        }

        NrTableCharInfo _CharInfo = NrTSingleton<TableCharInfo>.Instance.Get(kind);
        if (_CharInfo == null)
        {
            UnityEngine.Debug.LogError(StringBuilder.StringFormat("LoadSoldierModel _CharInfo == null : {0}", kind));
            return;
        }

        // Raising the soldier flag and lowering the leader flag is what lets
        // _CompleteDownloadCallback instance the model when the bundle arrives.
        _i32Kind = kind;
        _isSoldierCharLoad = true;
		_isLeaderCharLoad = false;

        if (null != TsAudioManager.Instance.CurrentAudioListener)
        {
            TsAudioManager.Instance.CurrentAudioListener.transform.position = CHAR_POSITION_SHOW;
        }

        _eHeroViewSize = _CharInfo.eHeroViewSize;

        // The progress dialog is dismissed in _SetFinishLoadChar once the model is set up.
        TsPlatform.Operator.ShowCircleProgreesDlg(false);

        _LoadMeshModel(kind);
    }

    // Leader 일때.
    public void LoadLeaderModel(int kind, bool isMyChar, clCHAR_EQUIPITEM_DATA equipData = null)
    {
        // An unknown kind logs and returns before any flag or field changes.
        NrTableCharInfo _CharInfo = NrTSingleton<TableCharInfo>.Instance.Get(kind);
        if (_CharInfo == null)
        {
            UnityEngine.Debug.LogError(StringBuilder.StringFormat("LoadLeaderModel _CharInfo == null : {0}", kind));
            return;
        }

        _i32Kind = kind;
        _isLeaderCharLoad = true;
        _isSoldierCharLoad = false;

        _eHeroViewSize = _CharInfo.eHeroViewSize;
        _isMyChar = isMyChar;

        // The early-return path skips loading: a copy that already exists is reused, and the live
        // actor needs no load at all.
        if (null != _goLeader3DModel || true == isMyChar)
        {
            TsPlatform.Operator.DismissCircleProgreesDlg();

			if (true == isMyChar)
			{
				// Captures the live actor's transform only once per session (zero means not
				// captured), so repeated loads do not overwrite the spot Close restores.
				if (_vLeaderCharOriPos == Vector3.zero)
					{
						Actor myChar = ActorManager.Instance.GetLeaderActor();
						if (null != myChar)
						{
							_vLeaderCharOriPos = myChar.Position;
                            _vLeaderCharOriRot = myChar.transform.rotation.eulerAngles;

							// An existing look-at is re-enabled. Otherwise AddHeadLookAt adds the
							// setup and rebinds _rotaionModel and _modelAnimator to the live
							// actor.
							HeadLookAtController headLookAt = myChar.Root3DGameObject.GetComponent<HeadLookAtController>();
							if( null != headLookAt )
							{
								headLookAt.enabled = true;
							}
							else
							{
								AddHeadLookAt(myChar.Root3DGameObject, _eHeroViewSize);
							}

							// Deactivating and reactivating makes Unity run OnDisable and then
							// OnEnable on the actor's components.
							myChar.gameObject.SetActive(false);
							myChar.gameObject.SetActive(true);
						}
					}
			}

			if (null != TsAudioManager.Instance.CurrentAudioListener)
			{
				TsAudioManager.Instance.CurrentAudioListener.transform.localPosition = Vector3.zero;
			}

            return;
        }

        // The weapon-change button stays disabled until _PartLoadCallBack finishes assembling the
        // copy.
        if (isMyChar == true)
        {
            NrTSingleton<UIHeroManagement_Manager>.Instance.BtnChangeWeaponEnable(false);
        }

        if (null != TsAudioManager.Instance.CurrentAudioListener)
        {
            TsAudioManager.Instance.CurrentAudioListener.transform.position = CHAR_POSITION_SHOW;
        }

        // Leader kinds are assembled from parts by ActorPartLoad on a new empty root. Other kinds
        // go through the single-bundle path used for soldiers.
        bool result = _CharInfo.IsLeader();
        
        if (result == true)
        {
            _goLeader3DModel = new GameObject();
            _partLoad = _goLeader3DModel.AddComponent<ActorPartLoad>();        
            // The callback's second argument is ignored; only the assembled root matters.
            _partLoad.OnCallback += (GameObject root, System.Object obj) => {

                _PartLoadCallBack(root);
            };

            // With no equipment passed in, the copy wears the current leader hero's equipment.
            if (equipData == null)
            {
                equipData = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(User.Instance.GetLeaderHeroID());
            }
            _partLoad.LoadLobbyChar(kind, true, isMyChar, equipData);
        }
        else
        {
            _LoadMeshModel(kind);
        }
    }

    /// <summary>
    /// Runs when part assembly completes. It places the copy according to the leader flag as it is
    /// now, which may have changed during loading. Finishing with isLeader true clears the soldier
    /// flag, and on the employ screen the copy is hidden again straight away.
    /// </summary>
    private void _PartLoadCallBack(GameObject rootPart)
    {
        _goLeader3DModel.transform.position = _isLeaderCharLoad ? CHAR_POSITION_SHOW : CHAR_POSITION_HIDE;
        _goLeader3DModel.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
        _SetFinishLoadChar(_goLeader3DModel, true);

        if (NrTSingleton<UIHeroManagement_Manager>.Instance.UIType == UIHeroManagement_Manager.eHEROMANAGEMENT_UI_TYPE.eMANAGEMENT_HEROEMPLOY)
        {
            SetViewLeader3DModel(false);
        }

        if(_isMyChar == true)
        {
            NrTSingleton<UIHeroManagement_Manager>.Instance.BtnChangeWeaponEnable(true);
        }
    }

    private void _LoadMeshModel(int kind)
    {
        // Builds the bundle name from the table's model path, for example "m" becomes "m_mobile" +
        // platform suffix + ".assetbundle". The bundle entry is looked up or created by that name,
        // then downloaded with _CompleteDownloadCallback as the callback.
        string _aBPath = NrTSingleton<TableCharInfo>.Instance.Get(kind).szModelpath;
        _aBPath = StringBuilder.StringFormat("{0}_mobile{1}.assetbundle",
                                                _aBPath,
                                                TsPlatform.GetPlatformfixByLeader());
        _soldierModelPath = _aBPath;
        TsBundle.WWWItem ndaatFile = TsBundle.Holder.TryGetOrCreateBundle(_aBPath, TsBundle.Option.defaultStackName);
        ndaatFile.SetCallback(_CompleteDownloadCallback, null);
        ndaatFile.SetItemType(TsBundle.ItemType.GAMEOBJECT);
        TsImmortal.bundleService.RequestDownloadCoroutine(ndaatFile, TsBundle.DownGroup.TYPE0, true);
    }

    /// <summary>
    /// Instances the model only if the bundle's asset can be accessed and the soldier flag is still
    /// true. A leader load or a hide call during the download leaves nothing instanced.
    /// </summary>
    private void _CompleteDownloadCallback(TsBundle.IDownloadedItem wItem, System.Object obj)
    {
        //  회전을 시키가 전에 이걸 로딩해준다...........
        if (wItem.canAccessAssetBundle == true)
        {
            if (_isSoldierCharLoad == true)
            {
                GameObject go3DModel = Instantiate(wItem.mainAsset) as GameObject;
                if (null != go3DModel)
                {
                    go3DModel.transform.position = _isSoldierCharLoad ? CHAR_POSITION_SHOW : CHAR_POSITION_HIDE;
                    // Scale is multiplied by the table value for the current _i32Kind; for
                    // example, a prefab scale of 1 with fScale 1.2 gives 1.2.
                    go3DModel.transform.localScale = go3DModel.transform.localScale * NrTSingleton<TableCharInfo>.Instance.Get(_i32Kind).fScale;
                    go3DModel.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
                    _SetFinishLoadChar(go3DModel, false);
                    _goSoldier3DModel = go3DModel;
                }
            }
        }

        // The evolution clip is requested even when nothing was instanced, and the flag is cleared
        // either way.
        if (_isEvolution == true)
        {
            SetCharacterAnimation(Char_Define.eCharAnimationType.Victory1);
        }

        _isEvolution = false;
    }

    /// <summary>
    /// Shared finishing step for both load paths. It dismisses the progress dialog, binds the head
    /// look-at and animator, lifts fake shadows by 0.01, applies the hero-management shader
    /// settings (plus the editor-only ones), and for leaders clears the soldier flag.
    /// </summary>
    private void _SetFinishLoadChar(GameObject model, bool isLeader = true)
    {
        TsPlatform.Operator.DismissCircleProgreesDlg();
        AddHeadLookAt(model, _eHeroViewSize);

        FakeShadowMesh[] _fakeMeshArr = model.GetComponentsInChildren<FakeShadowMesh>();
        for (int i = 0; i < _fakeMeshArr.Length; ++i)
        {
            _fakeMeshArr[i].SetShadowHeightOffset(0.01f);
        }

        if (TsPlatform.IsEditor)
        {
            ShaderUtility.SetShaderSetting<Renderer>(model);
        }

        ShaderUtility.SetShaderProperty_InHeroManagement(model);

        if (isLeader == true)
        {
            _isSoldierCharLoad = false;
        }
    }

    //  두부 추가.. 
    public void AddHeadLookAt(GameObject targetModel, COMMON_Type.eHERO_VIEW_SIZE eHeroViewSize)
    {
        // Rebinds the head bone, the animator and the rotation root to targetModel. _targetHead
        // may end up null, and then zoom and tilt stay off because UpdateForm and OnDrag check it.
        _eHeroViewSize = eHeroViewSize;

        _targetHead = MelreLix.ScreenUtility.GetChild(targetModel.transform, "Bone001 Head");

        // The animator is searched in children. Stay1 plays with AlwaysAnimate until
        // _SettingTargetHead switches culling back.
        Animator animator = MelreLix.ResourcesUtility.GetChildComponent<Animator>(targetModel);
        if (animator != null)
        {
            Char_Define.eCharAnimationType eAniType = Char_Define.eCharAnimationType.Stay1;
            string state = ActorManager.Instance.GetCharAniType(eAniType);
            _modelAnimator = animator;
            _modelAnimator.Play(state);
            _modelAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        }

        // NGUI 의 Panel Update 와 꼬이므로 지연시켜줌
        base.Invoke("_SettingTargetHead", 0.1f );

        // 회전축을 캐릭터의 Root Node 로 맞춘다.
        _rotaionModel = targetModel.transform;
    }

    /// <summary>
    /// Rebinds only this form's own models with the stored view size. When the live actor is shown,
    /// the leader case does nothing because no copy exists.
    /// </summary>
    public void RefreshHeadLookAt(bool isLeader)
    {
        if (true == isLeader)
        {
            if (null != _goLeader3DModel)
            {
                AddHeadLookAt(_goLeader3DModel, _eHeroViewSize);
            }
        }
        else
        {
            if (null != _goSoldier3DModel)
            {
                AddHeadLookAt(_goSoldier3DModel, _eHeroViewSize);
            }
        }
    }

    /// <summary>
    /// Meant to be polled. When the timer set by SetCharacterAnimation elapses, it stops the timer
    /// and crossfades to the stay clip; a 2.0 s clip returns to stay after 2.5 s.
    /// </summary>
    public void UpdateHeroEvolution()
    {
        if (_tAniTime.CheckTime())
        {
            _tAniTime.Stop();
            _setAniStay();
        }
    }

    //   업데이트...
    public override void UpdateForm()
    {
        
        // Pins a visible soldier to the shown spot every frame, even while the gates below are
        // closed.
        if (_goSoldier3DModel != null && _isSoldierCharLoad == true)
        {
            _goSoldier3DModel.transform.position = CHAR_POSITION_SHOW;
        }

        if (_isUpdate == false)
            return;

        if (_isUseDrag == false)
            return;

        if (_isUseZoom == false)
            return;

        if (null == _targetHead)
            return;

        // The editor zooms with the mouse wheel and devices with a two-finger pinch. Any frame
        // with fewer than two touches resets the pinch, so the next pinch takes a fresh baseline
        // instead of jumping.
        if (true == TsPlatform.IsEditor)
        {
            _UpdateZoomIn_editor();
        }
        else if (Input.touchCount >= 2)
        {
            _UpdateZoomIn_Modile();
        }
        else
        {
            _bZoomInUse = false;
        }
    }

    // 두손가락 사용 처리 - 모바일
    private void _UpdateZoomIn_Modile()
    {
        // The first pinch frame only records the spacing. Later frames zoom by the change times
        // 0.01; spreading from 300 to 340 pixels gives 0.4 toward the head.
        if( !_bZoomInUse )
        {
            _bZoomInUse = true;
            _fFingerDistance = Vector3.Distance(Input.touches[0].position, Input.touches[1].position);
        }
        else
        {
            float fDistance = Vector3.Distance(Input.touches[0].position, Input.touches[1].position);
            float zoomVal = (fDistance - _fFingerDistance) * 0.01f;

            _DoZoomIn(zoomVal);

            // 핑거의 간격을 최신화한다.
            _fFingerDistance = fDistance;
        }
    }

    // 마우스 휠 조작 처리 - 에디터
    private void _UpdateZoomIn_editor()
    {
        // Scales the wheel axis by CAMERA_ANGLE; a wheel value of 0.1 zooms 0.2 toward the head.
        float scrollWheel = Input.GetAxis("Mouse ScrollWheel");
        if (scrollWheel != 0)
        {
            float zoomVal = scrollWheel * CAMERA_ANGLE;
            _DoZoomIn(zoomVal);
        }
    }

    // Zoom In Out 실제 처리
    private void _DoZoomIn(float zoomVal)
    {
        // Caps each inward step at the minimum distance (1.5 gives at most 1.5 per call). Outward
        // steps are not capped here.
        if (zoomVal >= _fMinZoom)
        {
            zoomVal = _fMinZoom;
        }
        
        Transform cameraTransform = NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform;
        
        // A positive value moves the camera toward the stored head point. Only the camera's
        // position changes, never its rotation.
        Vector3 dirVector = _vTargetHead - cameraTransform.position;
        dirVector.Normalize();

        Vector3 pushVector = dirVector * zoomVal;
        
        // The camera is always placed back on the line through the head point, at the clamped
        // distance. From 4.0 with a step of 0.4 it lands at 3.6. From 1.6 with 0.4 the result of
        // 1.2 is raised to 1.5. From 5.7 with -0.3 the result of 6.0 is lowered to 5.83.
        float distance = Vector3.Distance(_vTargetHead, cameraTransform.position + pushVector);
        if (distance <= _fMinZoom )
        {
            pushVector = dirVector * -_fMinZoom;

            cameraTransform.position = _vTargetHead + pushVector;
            distance = _fMinZoom;
        }
        else if (distance >= _fMaxZoom)
        {
            pushVector = dirVector * -_fMaxZoom;

            cameraTransform.position = _vTargetHead + pushVector;
            distance = _fMaxZoom;
        }
        else
        {
            pushVector = dirVector * -distance;

            cameraTransform.position = _vTargetHead + pushVector;
        }
    }

    // 드래그 터치
    public void OnDrag(Vector2 delta )
    {
        // Dragging is ignored until the view has been enabled. On devices it is also ignored
        // during a pinch, so zoom and rotation do not fight.
        if (_isUpdate == false)
            return;

        if (false == TsPlatform.IsEditor )
        {
            if (Input.touchCount >= 2)
                return;
        }

        if (_isUseDrag == false)
        {
            return;
        }

        // Horizontal drag turns the model by -0.2 degrees per pixel of delta.x (-0.5 × 0.4), so 10
        // pixels to the right gives -2 degrees. Multiplying on the left turns the model about its
        // parent's up axis.
        if (null != _rotaionModel)
        {
            // 캐릭터를 돌릴 때는 항상 NoEvent.. 
            UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;

            float iRoate = 0.4f;

            _rotaionModel.transform.localRotation = Quaternion.Euler(0, (-0.5f * delta.x * iRoate), 0) * _rotaionModel.transform.localRotation;
        }

        // Vertical movements of 3 pixels or less are ignored, so mostly horizontal drags do not
        // tilt the camera.
        if (Mathf.Abs(delta.y) > 3)
        {
            if (null != _targetHead)
            {
                // Zoom 처리시 항상 head 방향으로 조절하기 때문에 상관 없지만
                // 방향을 역으로 두는게 좀 더 자연스러운 연출이 아닐까 하고..
                Transform cameraTransform = NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform;

                // Pitch is read from the Euler x angle and wrapped from 0..360 into a signed
                // range, so 350 becomes -10 and can be compared with the -5 and 45 limits.
                float rotationY = cameraTransform.rotation.eulerAngles.x;

                //  델타 내린경우
                bool bDelta_Down = (delta.y < 0) ? true : false;

                if (rotationY > 180)
                {
                    rotationY = rotationY - 360.0f;
                }

                bool bRotateAble_Up = false;
                if (bDelta_Down == true)        // delta down should be to rotate up
                    bRotateAble_Up = (rotationY <= CAMERA_UP_LIMIT_ANGLE);
                else
                    bRotateAble_Up = (rotationY >= CAMERA_DOWN_LIMIT_ANGLE);

                // Each permitted step turns the camera 2 degrees about the world x axis through
                // the head point, positive for a downward drag and negative for an upward one.
                if (bRotateAble_Up == true)
                {
                    float angle = CAMERA_ANGLE;
                    angle = bDelta_Down ? angle : angle * -1;

                    cameraTransform.RotateAround(_vTargetHead, Vector3.right, angle);
                }
            }
        }
    }

    //  파츠 변경함.
    public void ChangePart(clCHAR_EQUIPITEM_DATA itemData, bool isCostumeEquipped, short itemPos)
    {
        // Always changes parts on the live leader actor's part loader, whether or not it is the
        // model on display. _FinishSwitchPartLoad plays the reaction clip when the change
        // completes.
        Actor macroInfo = ActorManager.Instance.GetLeaderActor();
        if (macroInfo != null && macroInfo.partLoad != null)
        {

            macroInfo.partLoad.ChangePart(itemData, itemPos, true, isCostumeEquipped, _FinishSwitchPartLoad);

        }
    }

    //  파츠 변경이 끝난 후 호출된다.
    private void _FinishSwitchPartLoad(PartSystem.ePartType partType)
    {
        // Costume parts play no reaction clip. For the others, the part type's integer value
        // indexes the four clip names, so only values 0 to 3 have a clip.
        if (partType == PartSystem.ePartType.costume_cap || partType == PartSystem.ePartType.costume_dress)
            return;

        string[] strArr = { "change_helmet1", "change_armor", "change_glove", "change_boots" };
        string state = strArr[(int)partType];

        // Every part except the helmet gets a random suffix; Random.Range(1, 3) gives 1 or 2, for
        // example "change_armor2".
        if (partType != PartSystem.ePartType.helmet)
        {
            int nRand = UnityEngine.Random.Range(1, 3);
            state = StringBuilder.StringFormat("{0}{1}", state, nRand);
         
        }
        

        // _modelAnimator is null when no model with an animator has been bound; then only an error
        // is logged.
        if (_modelAnimator == null)
        {
            UnityEngine.Debug.LogError("_modelAnimator == null");
            return;
        }
            
        _modelAnimator.Play(state);
        _modelAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }

    /// <summary>
    /// 헤드뷰 세팅
    /// </summary>
    private void _SettingTargetHead()
    {
        // Enables drag and zoom before any check, so they are on even for a model without a head
        // bone. UpdateForm then still skips zoom because _targetHead is null.
        _isUpdate = true;


        if (null == _targetHead)
            return;

        //  보정용 스크립트 적용
        HeadLookAtController headLookAt = _modelAnimator.gameObject.GetComponent<HeadLookAtController>();
        if (null == headLookAt)
        {
            headLookAt = _modelAnimator.gameObject.AddComponent<HeadLookAtController>();
            headLookAt.rootNode = _rotaionModel.transform;
            BendingSegmentChar segmentChar = new BendingSegmentChar();

            Transform _tfNeck = MelreLix.ScreenUtility.GetChild(_rotaionModel.transform, "Bone001 Neck");

            segmentChar.firstTransform = (_tfNeck == null) ? _targetHead : _tfNeck;
            segmentChar.lastTransform = _targetHead;
            segmentChar.maxBendingAngle = _eHeroViewSize == COMMON_Type.eHERO_VIEW_SIZE.SMALL ? 40 : 30;


            headLookAt.segments.Add(segmentChar);
            headLookAt.targetTransform = NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform;
        }
        
        if (_targetHead != null)
        {
            // Re-snapshots the head point after the animation has had time to pose, then adds the
            // same 0.18 lift used in _SetViewLeader3DModel.
            _vTargetHead = _targetHead.position;
        }

        _vTargetHead.y += 0.18f;

        // Compares squared values to avoid a square root. With SMALL the threshold is 2.25, so a
        // camera 1.2 from the head (1.44) is pushed back out to 1.5.
        float distance = (_vTargetHead - NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform.position).sqrMagnitude;
        _fMinZoom = (_eHeroViewSize == COMMON_Type.eHERO_VIEW_SIZE.SMALL) ? 1.5f : 3.1f;
        if (distance <= (_fMinZoom * _fMinZoom))
        {
            Vector3 dirVector = _vTargetHead - NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform.position;
            dirVector.Normalize();
            
            Vector3 pushVector = dirVector * -_fMinZoom;
            NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform.position = _vTargetHead + pushVector;
        }

        _modelAnimator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
    }

    /// <summary>
    /// Must be set before SetCharacterAnimation, CheckHeroEvolutionModel, SetAniStay or
    /// GetSoldierTransform, which all read this kind rather than the loaded one.
    /// </summary>
    public int CharKind
    {
        set { _i32CharKind = value; }
    }

    /// <summary>
    /// 진화 연출 처리
    /// </summary>
    /// <param name="charAnimationType"></param>
    public void SetCharacterAnimation(Char_Define.eCharAnimationType charAnimationType)
    {
        // Plays the clip from its start on layer 0 and starts the return-to-stay timer. Leaders
        // use the clip length from the table. During evolution the live leader actor, or the
        // soldier model, is turned to face the camera and moved to the shown spot first.
        _charAnimationType = charAnimationType;

        bool isLeader = NrTSingleton<TableCharInfo>.Instance.Get(_i32CharKind).IsLeader();

        if (isLeader == true)
        {
            NrTableCharInfo _CharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_i32CharKind);
            if (_CharInfo == null)
            {
                UnityEngine.Debug.LogError("_CharInfo == null");
                return;
            }

            // The leader branch plays and starts the timer only when an animator is bound.
            string state = ActorManager.Instance.GetCharAniType(_charAnimationType);
            if (_modelAnimator != null)
            {
                _modelAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
                if (_isEvolution == true)
                {
                    Actor leader = ActorManager.Instance.GetLeaderActor();
                    if (leader != null)
                    {
                        leader.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
                        leader.Position = CHAR_POSITION_SHOW;
                    }

                }

                _modelAnimator.Play(state, 0, 0f);

                float _fAni = _CharInfo._CharAniInfo.AniTime(ActorManager.Instance.GetCharAniType(_charAnimationType));
                _tAniTime.Set(_fAni + 0.5f);
                _tAniTime.Play();
            }
        }
        else
        {
            // A missing table row for a soldier logs and destroys the soldier model instead of
            // playing anything.
            NrTableCharInfo _CharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_i32CharKind);
            if (_CharInfo == null)
            {
                UnityEngine.Debug.LogError("SetCharacterAnimation CharKind :" + _i32CharKind);
                Destroy(_goSoldier3DModel.gameObject);
                return;
            }

            if(_CharInfo._CharAniInfo != null)
            {
                // Soldiers without a Stay1 clip fall back to BStay1. The timer is started only
                // when the table has animation info.
                if (charAnimationType == Char_Define.eCharAnimationType.Stay1)
                {
                    if (_CharInfo._CharAniInfo.IsAnimation(ActorManager.Instance.GetCharAniType(_charAnimationType)) == false)
                        _charAnimationType = Char_Define.eCharAnimationType.BStay1;
                }

                float _fAni = _CharInfo._CharAniInfo.AniTime(ActorManager.Instance.GetCharAniType(_charAnimationType));
                _tAniTime.Set(_fAni + 0.5f);
                _tAniTime.Play();
            }

            string state = ActorManager.Instance.GetCharAniType(_charAnimationType);
            if (_modelAnimator != null)
            {
                _modelAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
                if (_isEvolution == true)
                {
                    _goSoldier3DModel.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
                    _goSoldier3DModel.transform.position = CHAR_POSITION_SHOW;
                }
                _modelAnimator.Play(state, 0, 0f);
            }

            // The revive clips also swap visibility. Going up hides the map character and the view
            // camera; going down restarts the animator's object and shows the map character again.
            if (charAnimationType == Char_Define.eCharAnimationType.reviveup1)
            {
                if (null != User.Instance.Map_Char)
                {
                    User.Instance.Map_Char.SetActive(false);
                }

                NrTSingleton<ViewUIManager>.Instance.SetActiveCamera_ViewUI(false);
            }
            else if (charAnimationType == Char_Define.eCharAnimationType.revivedown1)
            {
                _modelAnimator.gameObject.SetActive(false);
                _modelAnimator.gameObject.SetActive(true);

                if (null != User.Instance.Map_Char)
                {
                    User.Instance.Map_Char.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 진화 연출 모델 확인
    /// </summary>
    public void CheckHeroEvolutionModel()
    {
        // Leaders and soldiers whose model is already loaded play Victory1 at once. Any other
        // soldier is loaded instead, and _isEvolution stays true so the download callback plays
        // Victory1 when the model arrives.
        _isEvolution = true;
        bool isLeader = NrTSingleton<TableCharInfo>.Instance.Get(_i32CharKind).IsLeader();
        if (isLeader == true)
        {
            SetCharacterAnimation(Char_Define.eCharAnimationType.Victory1);
            _isEvolution = false;
        }
        else
        {
            string _aBPath = NrTSingleton<TableCharInfo>.Instance.Get(_i32CharKind).szModelpath;

            if (_soldierModelPath.Contains(_aBPath) == true)
            {
                SetCharacterAnimation(Char_Define.eCharAnimationType.Victory1);
                _isEvolution = false;
            }
            else
            {
                LoadSoldierModel(_i32CharKind);
            }
        }
    }

    /// <summary>
    /// 진화 캐릭터 모델 변경
    /// </summary>
    private void _HeroModelEvolution()
    {
        // Only for a loaded kind below grade 6 that is not a leader: the kind it evolves into is
        // looked up and loaded as the soldier with the evolution flag set. The view camera is
        // turned on in every case.
        if (_i32Kind > 0)
        {
                       
            short grade = NrTSingleton<TableCharInfo>.Instance.GetGradeByCharKind(_i32Kind);
            if (grade < 6)
            {
                bool isLeader = NrTSingleton<TableCharInfo>.Instance.Get(_i32Kind).IsLeader();
                if (isLeader == true)
                {
                    _isEvolution = true;
                    _isEvolution = false;
                }
                else
                {
                    NrTableHero_Unlock_Info HeroUnLockInfo = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfoByEvolve(_i32Kind);
                    if (HeroUnLockInfo != null)
                    {
                        _isEvolution = true;
                        LoadSoldierModel(HeroUnLockInfo.i32CharKind);
                    }
                }
            }
        }
        NrTSingleton<ViewUIManager>.Instance.SetActiveCamera_ViewUI(true);
    }

    public void SetAniStay()
    {
        _setAniStay();
    }

    /// <summary>
    /// Crossfades over 0.1 s to Stay1, or to BStay1 when the table has no Stay1 clip. Leaders use
    /// the bound animator; soldiers use an Animator on the soldier's root object only, not on its
    /// children.
    /// </summary>
    private void _setAniStay()
    {
        if( _i32CharKind == 0 )
            return;
        
        Char_Define.eCharAnimationType defaultAni = Char_Define.eCharAnimationType.Stay1;
        
        NrTableCharInfo _CharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_i32CharKind);
        if (_CharInfo._CharAniInfo != null)
        {
            if (_CharInfo._CharAniInfo.IsAnimation(ActorManager.Instance.GetCharAniType(defaultAni)) == false)
                defaultAni = Char_Define.eCharAnimationType.BStay1;
        }

        string state = ActorManager.Instance.GetCharAniType(defaultAni);
        bool isLeader = NrTSingleton<TableCharInfo>.Instance.Get(_i32CharKind).IsLeader();

        if (isLeader == true)
        {
            _modelAnimator.CrossFade(state, 0.1f, 0, 0f);
        }
        else
        {
            if (_goSoldier3DModel != null)
            {
                Animator animator = _goSoldier3DModel.GetComponent<Animator>();
                if (animator != null)
                {
                    animator.CrossFade(state, 0.1f, 0, 0f);
                }
            }
        }
    }

    /// <summary>
    /// Get Soldier Transform.
    /// </summary>
    /// <returns></returns>
    public Transform GetSoldierTransform()
    {
        // Returns the live actor's transform when the set kind matches the leader hero's kind,
        // even if a copy is on display. Otherwise it returns the soldier model, or null.
        clHeroInfo heroinfo = User.Instance.GetLeaderHeroInfo();
        if (heroinfo != null && heroinfo.Kind == _i32CharKind)
        {
            Actor actor = ActorManager.Instance.GetLeaderActor();
            if (actor != null)
            {
                return actor.transform;
            }
            else
            {
                return null;
            }
        }
        else
        {
            if (_goSoldier3DModel == null)
                return null;

            return _goSoldier3DModel.transform;

        }

    }

    public void InitSoldierRotation()
    {
        // Resets only one model, the leader copy if it exists and otherwise the soldier. The live
        // actor is never reset here.
        if (_goLeader3DModel != null)
            _goLeader3DModel.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        else if (_goSoldier3DModel != null)
            _goSoldier3DModel.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
    }

    public Vector3 GetCharPosition()
    {
        return CHAR_POSITION_SHOW;      
    }

    public void SetActiveMain(bool bActive)
    {
        // Turns drag/zoom gating, the touch area and both instanced models on or off together. The
        // live leader actor is left untouched.
        _isUpdate = bActive;
        _TouchDrag.gameObject.SetActive(bActive);

        if (_goLeader3DModel != null)
        {
            _goLeader3DModel.SetActive(bActive);
        }

        if (_goSoldier3DModel != null)
        {
            _goSoldier3DModel.SetActive(bActive);
        }
    }

    public void SetActiveDrag(bool bActive)
    {
        _isUpdate = bActive;
        _TouchDrag.gameObject.SetActive(bActive);
    }

    public void OpenHeroSelectMunu()
    {
        // Body style defaults to male and switches to female when the leader hero's table row has
        // a certain attribute flag.
        eBodyStyle bodyStyle = eBodyStyle.eHumanMale;
        NrTableCharInfo _CharInfo = NrTSingleton<TableCharInfo>.Instance.Get(User.Instance.HerosInvetory.GetLeaderHeroKind());
        
            if (_CharInfo != null)
            {
                if (_CharInfo.IsCharAtb(2199023255552L))
                    bodyStyle = eBodyStyle.eHumanFemale;
            }

        
        GameObject targetModel = null;
        ActorPartLoad charPartLoad = null;
        // The live actor or the copy, together with its part loader, is handed to the selection
        // menu, facing the camera.
        if (_isMyChar == true)
        {
            Actor actor = ActorManager.Instance.GetLeaderActor();
            if (actor != null)
            {
                targetModel = actor.gameObject;
                charPartLoad = actor.partLoad;
            }
        }
        else
        {
            targetModel = _goLeader3DModel;
            charPartLoad = _partLoad;
        }

        targetModel.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);

        UIHeroSelect_Menu heroSelectMenu = null;
        heroSelectMenu = UIFormManager.Instance.OpenUIForm <UIHeroSelect_Menu>("Hero_Select_Menu", TsLoadRequest.LoadType.None, "UI Root (2D)");
        heroSelectMenu.DefaultWeaponType(_CharInfo.eWeaponType);
        heroSelectMenu.SettingDefault(targetModel, _modelAnimator, charPartLoad, bodyStyle, UIHeroSelect_Menu.eEnterType.eChangeWeapon);
    }

    public void ChangeCharKind(int charKind, string weaponFilePath)
    {
        // If the selection menu is open, its default weapon type is refreshed from the leader
        // hero's kind, not from charKind.
        UIHeroSelect_Menu uiheroSelectMenu = UIFormManager.Instance.FindUIForm<UIHeroSelect_Menu>("Hero_Select_Menu");
        if(uiheroSelectMenu != null && uiheroSelectMenu.gameObject.activeSelf == true)
        {
            NrTableCharInfo _CharInfo = NrTSingleton<TableCharInfo>.Instance.Get(User.Instance.HerosInvetory.GetLeaderHeroKind());
            uiheroSelectMenu.DefaultWeaponType(_CharInfo.eWeaponType);
        }

        // Switches the kind and the weapon only on the copy's part loader; the live actor's loader
        // is not changed here.
        if (_partLoad != null)
        {
            _partLoad.SetCharKind(charKind);
            _partLoad.SwitchWeapon(weaponFilePath, true, null);
        }
    }

    public void RevertWeapon()
    {
        // Faces the displayed leader toward the camera, resets its kind to the leader hero's kind,
        // reapplies that hero's equipment without costumes and plays Stay1 on the bound animator.
        GameObject targetModel = null;
        ActorPartLoad charPartLoad = null;
        if (_isMyChar == true)
        {
            Actor actor = ActorManager.Instance.GetLeaderActor();
            if (actor != null)
            {
                targetModel = actor.gameObject;
                charPartLoad = actor.partLoad;
            }
        }
        else
        {
            targetModel = _goLeader3DModel;
            charPartLoad = _partLoad;
        }

        targetModel.transform.rotation = Quaternion.AngleAxis(180, Vector3.up);
        charPartLoad.SetCharKind(User.Instance.HerosInvetory.GetLeaderHeroKind());

        long heroID = User.Instance.HerosInvetory.GetLeaderHeroID();
        clCHAR_EQUIPITEM_DATA item = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(heroID);
        charPartLoad.ChangePart(item, 0, true, false, null);

        Char_Define.eCharAnimationType _charAnimationType = Char_Define.eCharAnimationType.Stay1;
        string state = ActorManager.Instance.GetCharAniType(_charAnimationType);
        _modelAnimator.Play(state);
    }
}
