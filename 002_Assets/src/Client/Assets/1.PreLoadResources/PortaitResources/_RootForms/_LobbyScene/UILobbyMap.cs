/*
 * Drives the lobby's overhead map: raising the camera to a bird's-eye view, letting the player
 * pick a building, then bringing the camera back down and opening that building's content.
 * BtnClick_Up saves the camera pose and fog settings, tweens the camera up and hides the lobby
 * forms. A building click records the chosen unique in _ibuildingUnique, walks the lobby character
 * toward it and starts a delay timer that UpdateForm polls. When it fires, WaitCameraDown runs
 * that building's init and camera steps from _dicBuildingProcess, and CameraDown restores the
 * saved settings and runs its finish step. SetCameraUpDownUI then rebuilds the lobby UI and closes
 * the map.
 */
using UnityEngine;
using System.Collections.Generic;

using MelreLix;
using Teldetec.COMMON;

public class UILobbyMap : UIForm
{
    /// <summary>
    /// The two cloud textures share one background texture; they slide in over the map when the
    /// camera rises and slide out when it comes down.
    /// </summary>
    UITexture _uiTexture_Cloud_Left;
    UITexture _uiTexture_Cloud_Right;
    UISprite _ui_Map_BG;

    UIButton _btnExit;
    /// <summary>
    /// Root of the building buttons and map widgets; hidden while the camera is moving and shown
    /// only once it has finished rising.
    /// </summary>
    Transform _goMap;

    /// <summary>
    /// Indexed by Define.eBuildingType. Only the slots bound in BindUIControls hold a button; the
    /// rest stay null, and the loops in _setButtonState and _setButtonPosition skip them.
    /// </summary>
    UIButton[] _btnBuilding = new UIButton[(int)(Define.eBuildingType.BuildingTypeMAX)];

    UIButton _btnBoard;
    UIButton _btnTree;

    UILabel _LbTitle;
    Transform m_tfTitle = null;

    public enum eBuildingState
    {
        eBuildingScenario,		// 시나리오 = 0,
        eBuildingPvP,			// 대전 = 1,
        eBuildingRaid,			// 레이드 = 2,
        eBuildingShop,			// 상점 = 3,	
        eBuildingBar,			// 주점 = 4, 
        eBuildingBlackSmith,	// 대장간 = 5,
        eBuildingInventory,		// 인벤토리 = 6,
        eBuildingPost,			// 우편 = 7,
        eBuildingAuction,		// 경매 = 8,
        eBuildingGuild,			// 길드 = 9,
        eBuildingAchievement,	// 도전과제 = 10,
        eBuildingFriends,		// 친구 = 11,
        eBuildingBarracks,      // 병영 = 12,
	    eBuildingChannel,       //채널.
        eMax,
    };

    
    public UIButton ButtonExit
    {
        get { return _btnExit; }
    }

    /// <summary>
    /// Camera pose saved by BtnClick_Up; BtnClick_Down tweens back to the position and
    /// OnCameraLobby snaps back to the rotation, so BtnClick_Up must have run first.
    /// </summary>
    Vector3 _vOrgCameraPos;
    Quaternion _qOrgCameraRot;

    float _fCameraMovingTime = 1f;
    float _fCameraMovingDownTime = 1f;

    /// <summary>
    /// Child objects named "Sprite_Locked" found under their buttons in BindUIEvents; when active,
    /// the matching click handler ignores the click.
    /// </summary>
    GameObject PVP_Sprite_Locked;
    GameObject Barrack_Sprite_Locked;
    GameObject BlackSmith_Sprite_Locked;

    bool _isCameraUp = false;
    public bool IsCameraUp
    {
        get { return _isCameraUp; }
        set { _isCameraUp = value; }
    }

    public int BuildingUnique
    {
        get { return _ibuildingUnique; }
    }

    /// <summary>
    /// Records the delay last passed to _SetDelay_CameraDown: 0.5 for buildings the character walks
    /// to, 0 for the inventory.
    /// </summary>
    float _fCameraWaitTime = 0f;

    /// <summary>
    /// Fog and culling values captured in Init so CameraDown can restore what BtnClick_Up
    /// overrides; _fogColorUp is the colour used while the camera is raised.
    /// </summary>
    Color _fogColorDown;
    Color _fogColorUp;
    float _fOrgFogStartDis;
    float _fOrgFogEndDis;
    float _fOrgObjectDisCull;
    float _fOrgFarClipPlane;

    #region 건물 프로시져
    /// <summary>
    /// Bundles the three steps of entering a building: init opens the building's UI, camera work
    /// lowers the camera, and finish runs inside CameraDown. Any delegate may be null, and each Do
    /// method skips a null one.
    /// </summary>
    class _BuildingProcess
    {
        public delegate void _DelegateProcess();

        _DelegateProcess _delegate_Init;
        _DelegateProcess _delegate_CameraWork;
        _DelegateProcess _delegate_Finish;

        public _BuildingProcess(_DelegateProcess init, _DelegateProcess camerawork, _DelegateProcess finish)
        {
            _delegate_Init = init;
            _delegate_CameraWork = camerawork;
            _delegate_Finish = finish;
        }

        public void DoInit()
        {
            if (_delegate_Init != null)
                _delegate_Init();
        }

        public void DoCameraWork()
        {
            if (_delegate_CameraWork != null)
                _delegate_CameraWork();
        }

        public void DoFinish()
        {
            if (_delegate_Finish != null)
                _delegate_Finish();
        }
    }

    /// <summary>
    /// Keyed by building type; WaitCameraDown and CameraDown look entries up by casting
    /// _ibuildingUnique to Define.eBuildingType, so a building's table unique must equal its enum
    /// value for a lookup to succeed.
    /// </summary>
    Dictionary<Define.eBuildingType, _BuildingProcess> _dicBuildingProcess = new Dictionary<Define.eBuildingType, _BuildingProcess>();

    #endregion

    /// <summary>
    /// Polled every frame by UpdateForm: _time_CameraDown starts a building trip,
    /// _time_CameraDown_Finish delays CameraDown, and _time_Click blocks repeated clicks for 3
    /// seconds.
    /// </summary>
    MelreLix.TimesUtility.CDelayTime _time_CameraDown = new MelreLix.TimesUtility.CDelayTime();
    MelreLix.TimesUtility.CDelayTime _time_CameraDown_Finish = new MelreLix.TimesUtility.CDelayTime();

    MelreLix.TimesUtility.CDelayTime _time_Click = new MelreLix.TimesUtility.CDelayTime();


    public override void BindUIControls()
    {
        this.BindControl(ref _uiTexture_Cloud_Left, "Texture_Cloud_Left");
        this.BindControl(ref _uiTexture_Cloud_Right, "Texture_Cloud_Right");
        this.BindControl(ref _ui_Map_BG, "Texture_Map_BG");

        // Board and Tree are bound to their own fields rather than to _btnBuilding, so the
        // position and unique loops never touch them.
        this.BindControl(ref _goMap, "Anchor_Center");

        this.BindControl(ref this._btnBuilding[(int)Define.eBuildingType.Shop], "ImgBtn_Shop");
        this.BindControl(ref this._btnBuilding[(int)Define.eBuildingType.NormalBattle], "ImgBtn_Battle");
        this.BindControl(ref _btnBoard, "ImgBtn_Board");
        this.BindControl(ref this._btnBuilding[(int)Define.eBuildingType.Guild], "ImgBtn_Guild");
        this.BindControl(ref this._btnBuilding[(int)Define.eBuildingType.PVP], "ImgBtn_PVP");
        this.BindControl(ref this._btnBuilding[(int)Define.eBuildingType.Inventory], "ImgBtn_Inven");
        this.BindControl(ref this._btnBuilding[(int)Define.eBuildingType.MailBox], "ImgBtn_Post");
        this.BindControl(ref this._btnBuilding[(int)Define.eBuildingType.Pub], "ImgBtn_Pub");
        this.BindControl(ref this._btnBuilding[(int)Define.eBuildingType.Raid], "ImgBtn_Raid");
        this.BindControl(ref this._btnBuilding[(int)Define.eBuildingType.BlackSmith], "ImgBtn_Smith");
        this.BindControl(ref _btnTree, "ImgBtn_Tree");
        this.BindControl(ref this._btnBuilding[(int)Define.eBuildingType.Friend], "ImgBtn_Friend");
        this.BindControl(ref _btnBuilding[(int)Define.eBuildingType.Barracks],"ImgBtn_Barracks");
        this.BindControl(ref _btnBuilding[(int)Define.eBuildingType.Channel], "ImgBtn_Channel");

		this.BindControl(ref m_tfTitle, "Title");
		
		// The label and exit button are looked up under the Title transform, so m_tfTitle must be
		// bound first.
		this.BindControl(this.m_tfTitle, ref this._LbTitle, "Label_Title");
        this.BindControl(this.m_tfTitle, ref this._btnExit, "ImgBtn_Exit");
    }

    public override void BindUIEvents()
    {
        // The exit button lowers the camera without choosing a building, so _ibuildingUnique stays
        // -1 and SetCameraUpDownUI reopens the lobby forms.
        BindEvent(ButtonExit, new EventDelegate.Callback(this.BtnClick_Down));
        BindEvent(this._btnBuilding[(int)Define.eBuildingType.Shop], new EventDelegate.Callback(this.BtnClick_Shop));
        BindEvent(this._btnBuilding[(int)Define.eBuildingType.NormalBattle], new EventDelegate.Callback(this.BtnClick_Battle));
        BindEvent(this._btnBoard, new EventDelegate.Callback(this.BtnClick_Board));
        BindEvent(this._btnBuilding[(int)Define.eBuildingType.Guild], new EventDelegate.Callback(this.BtnClick_Guild));
        BindEvent(this._btnBuilding[(int)Define.eBuildingType.PVP], new EventDelegate.Callback(this.BtnClick_GuildWar));
        BindEvent(this._btnBuilding[(int)Define.eBuildingType.Inventory], new EventDelegate.Callback(this.BtnClick_Inven));
        BindEvent(this._btnBuilding[(int)Define.eBuildingType.MailBox], new EventDelegate.Callback(this.BtnClick_Post));
        BindEvent(this._btnBuilding[(int)Define.eBuildingType.Pub], new EventDelegate.Callback(this.BtnClick_Pub));
        BindEvent(this._btnBuilding[(int)Define.eBuildingType.Raid], new EventDelegate.Callback(this.BtnClick_Raid));
        BindEvent(this._btnBuilding[(int)Define.eBuildingType.BlackSmith], new EventDelegate.Callback(this.BtnClick_Smith));
        BindEvent(_btnTree, new EventDelegate.Callback(this.BtnClick_Tree));
        BindEvent(this._btnBuilding[(int)Define.eBuildingType.Friend], new EventDelegate.Callback(this.BtnClick_Friend));
        BindEvent(this._btnBuilding[(int)Define.eBuildingType.Barracks], new EventDelegate.Callback(this.BtnClick_Barracks));
        BindEvent(this._btnBuilding[(int)Define.eBuildingType.Channel], new EventDelegate.Callback(this.BtnClick_Channel));


        // Lock sprites must be found before SetLockedLabelTexts runs, which reads the found
        // objects; a button with no "Sprite_Locked" child leaves its field null.
        SetLockedChildObject(this._btnBuilding[(int)Define.eBuildingType.PVP], ref PVP_Sprite_Locked);
        SetLockedChildObject(_btnBuilding[(int)Define.eBuildingType.Barracks], ref Barrack_Sprite_Locked);
        SetLockedChildObject(_btnBuilding[(int)Define.eBuildingType.BlackSmith], ref BlackSmith_Sprite_Locked);
		SetLockedLabelTexts(ref Barrack_Sprite_Locked, Teldetec.COMMON.eHEROCONTENTLIMIT.BARRACKS);
		SetLockedLabelTexts (ref BlackSmith_Sprite_Locked, Teldetec.COMMON.eHEROCONTENTLIMIT.BlackSmith);
    }
    /// <summary>
    /// Scans only direct children of the button; if several are named "Sprite_Locked" the last one
    /// wins, and if none is found childObj is left unchanged.
    /// </summary>
    public void SetLockedChildObject(UIButton _control, ref GameObject childObj)
    {
        for (int i = 0; i < _control.gameObject.transform.childCount; i++)
        {
            Transform t = _control.gameObject.transform.GetChild(i);

            if(t.gameObject.name == "Sprite_Locked")
            {
                childObj = t.gameObject;
            }
        }
    }
    /// <summary>
    /// Writes the content-limit string for eLimit into every UILabel that is a direct child of the
    /// lock object. obj must not be null, so the button needs a "Sprite_Locked" child.
    /// </summary>
    private void SetLockedLabelTexts(ref GameObject obj, Teldetec.COMMON.eHEROCONTENTLIMIT eLimit)
    {
        for (int i = 0; i < obj.transform.transform.childCount; i++)
        {
            Transform t = obj.transform.GetChild(i);
            UILabel tUILabel = t.gameObject.GetComponent(typeof(UILabel)) as UILabel;
            if (tUILabel != null)
            {
                tUILabel.text = foundation.NrTSingleton<Hero_Contentlimit>.Instance.GetString(eLimit);
            }
        }
    }
    /// <summary>
    /// Captures the scene's fog, culling and clip values before any camera move can change them,
    /// then registers the building processes and starts loading the cloud texture.
    /// </summary>
    public override void Init()
    {
        base.Init();

        _fOrgFogStartDis = RenderSettings.fogStartDistance;
        _fOrgFogEndDis = RenderSettings.fogEndDistance;

        // Only the M_SMALL layer's cull distance is saved, since that is the only layer
        // BtnClick_Up changes.
        float[] _dis = Camera.main.layerCullDistances;
        _fOrgObjectDisCull = _dis[(int)TsLayer.M_SMALL];

        _fogColorDown = RenderSettings.fogColor;
        // The raised-camera fog colour depends on whether the lobby is in its night setting; the
        // lowered colour is whatever the scene already uses.
        if (ScreenUtility.IsLobbyNight)
        {
            _fogColorUp = MelreLix.ShaderUtility.NewHSV(15f, 17f, 36f, 255f);
        }
        else
        {
            _fogColorUp = MelreLix.ShaderUtility.NewHSV(152f, 121f, 77f, 255f);
        }

        _fOrgFarClipPlane = Camera.main.farClipPlane;

		// Dictionary.Add throws on a duplicate key, so Init must run only once per instance.
		_dicBuildingProcess.Add( Define.eBuildingType.NormalBattle, new _BuildingProcess(_Init_NormalBattle, _Camera_NormalBattle, _Finish_NormalBattle) );
		_dicBuildingProcess.Add(Define.eBuildingType.PVP, new _BuildingProcess(_Init_PVP, _Camera_PVP, _Finish_PVP));
		_dicBuildingProcess.Add( Define.eBuildingType.Raid, new _BuildingProcess(_Init_Raid, _Camera_Raid, _Finish_Raid));
		_dicBuildingProcess.Add(Define.eBuildingType.Shop, new _BuildingProcess(_Init_Shop, _Camera_Shop, _Finish_Shop));
		_dicBuildingProcess.Add(Define.eBuildingType.Pub, new _BuildingProcess(_Init_Pub, _Camera_Pub, _Finish_Pub));
		_dicBuildingProcess.Add(Define.eBuildingType.BlackSmith, new _BuildingProcess(_Init_BlackSmith, _Camera_BlackSmith, _Finish_BlackSmith));
		_dicBuildingProcess.Add(Define.eBuildingType.Inventory, new _BuildingProcess(_Init_Inventory, _Camera_Inventory, _Finish_Inventory));
		_dicBuildingProcess.Add( Define.eBuildingType.MailBox, new _BuildingProcess(_Init_MailBox, _Camera_MailBox, _Finish_MailBox));
		_dicBuildingProcess.Add( Define.eBuildingType.Board, new _BuildingProcess(_Init_Board, _Camera_Board, _Finish_Board));
		_dicBuildingProcess.Add( Define.eBuildingType.Guild, new _BuildingProcess(_Init_Guild, _Camera_Guild, _Finish_Guild));
		_dicBuildingProcess.Add( Define.eBuildingType.Achievement, new _BuildingProcess(_Init_Achievement, _Camera_Achievement, _Finish_Achievement));
        _dicBuildingProcess.Add(Define.eBuildingType.Friend, new _BuildingProcess(_Init_Friend, _Camera_Friend, _Finish_Friend));
        _dicBuildingProcess.Add(Define.eBuildingType.Barracks, new _BuildingProcess(_Init_Barracks,_Camera_Barracks,_Finish_Barracks));
        _dicBuildingProcess.Add(Define.eBuildingType.Channel, new _BuildingProcess(_Init_Channel,_Camera_Channel,_Finish_Channel));
		

        //건물조회 UI
        _dicBuildingProcess.Add(Define.eBuildingType.Guild_NormalBattle, new _BuildingProcess(_Init_NormalBattle, _Camera_NormalBattle, _Finish_NormalBattle) );
		_dicBuildingProcess.Add(Define.eBuildingType.Guild_PVP, new _BuildingProcess(_Init_PVP, _Camera_PVP, _Finish_PVP) );
		_dicBuildingProcess.Add(Define.eBuildingType.Guild_Raid, new _BuildingProcess(_Init_Raid, _Camera_Raid, _Finish_Raid) );
		_dicBuildingProcess.Add(Define.eBuildingType.Guild_Shop, new _BuildingProcess(_Init_Shop, _Camera_Shop, _Finish_Shop) );
		_dicBuildingProcess.Add(Define.eBuildingType.Guild_Pub, new _BuildingProcess(_Init_Pub, _Camera_Pub, _Finish_Pub) );
		_dicBuildingProcess.Add(Define.eBuildingType.Guild_BlackSmith, new _BuildingProcess(_Init_BlackSmith, _Camera_BlackSmith, _Finish_BlackSmith) );
		_dicBuildingProcess.Add(Define.eBuildingType.Guild_Inventory, new _BuildingProcess(_Init_Inventory, _Camera_Inventory, _Finish_Inventory) );
		_dicBuildingProcess.Add(Define.eBuildingType.Guild_MailBox, new _BuildingProcess(_Init_MailBox, _Camera_MailBox, _Finish_MailBox) );
		_dicBuildingProcess.Add(Define.eBuildingType.Guild_Board, new _BuildingProcess(_Init_Board, _Camera_Board, _Finish_Board) );
		_dicBuildingProcess.Add(Define.eBuildingType.Guild_Guild, new _BuildingProcess(_Init_Guild, _Camera_Guild, _Finish_Guild) );
		_dicBuildingProcess.Add(Define.eBuildingType.Guild_Achievement, new _BuildingProcess(_Init_Achievement, _Camera_Achievement, _Finish_Achievement) );
        _dicBuildingProcess.Add(Define.eBuildingType.Guild_Friend, new _BuildingProcess(_Init_Friend, _Camera_Friend, _Finish_Friend));
        _dicBuildingProcess.Add(Define.eBuildingType.Guild_Barracks, new _BuildingProcess(_Init_Barracks,_Camera_Barracks,_Finish_Barracks));
        _dicBuildingProcess.Add(Define.eBuildingType.Guild_Channel, new _BuildingProcess(_Init_Channel,_Camera_Channel,_Finish_Channel));

        _LoadBGImage();
    }

    private void _LoadBGImage()
    {
        // The bundle path is the fixed folder plus the file stem plus the platform postfix, so
        // each platform loads its own bundle.
        string _assetBundlePath = MelreLix.StringBuilder.StringFormat("{0}cu001{1}.assetbundle", "bundle/ui_image/bg/", TsPlatform.GetPlatformPostfix());
		// If the texture is returned at once, both clouds get it here;
		// LoadAsyncTextureCallback_Multiple also assigns the asset when a download completes.
		Texture2D texture = ScreenUtility.GetTextureAtFile(_assetBundlePath, null , LoadAsyncTextureCallback_Multiple);
        if (texture != null)
        {
            this._uiTexture_Cloud_Left.mainTexture = texture;
            this._uiTexture_Cloud_Right.mainTexture = texture;
        }
        
    }

    /// <summary>
    /// On a null item this logs and returns, leaving the cloud textures as they were; if the main
    /// asset is not a Texture2D, both clouds get null.
    /// </summary>
    public void LoadAsyncTextureCallback_Multiple( TsBundle.IDownloadedItem wItem ,object obj)
    {
        if (wItem == null)
        {
            Debug.LogError("Error!! LoadAsyncTextureCallback_Multiple wItem is null");
            return;
        }

        Texture target = wItem.mainAsset as Texture2D;

        this._uiTexture_Cloud_Left.mainTexture = target;
        this._uiTexture_Cloud_Right.mainTexture = target;
    }

    /// <summary>
    /// Refreshes which building buttons are shown and locked, from content limits and the player's
    /// progress, every time the map opens.
    /// </summary>
    public override void Open()
    {
        base.Open();

        // Stopping the click timer lets a reopened map accept a click at once, even if the
        // 3-second block from the last visit had not run out.
        if (_time_Click != null)
            _time_Click.Stop();

        // The Barracks button is hidden here and neither branch below shows it again; the branches
        // only set its lock sprite.
        NGUITools.SetActive(this._btnBuilding[(int)Define.eBuildingType.Barracks].gameObject,false);
        if (foundation.NrTSingleton<ContentLimit>.Instance.IsBarracksLimit() == true)
        {
            NGUITools.SetActive(this._btnBuilding[(int)Define.eBuildingType.Barracks].gameObject, false);
        }
        else
        {
            eHEROCONTENTLIMIT barrackslimit = eHEROCONTENTLIMIT.BARRACKS;
            int nLeaderLevel = (int)User.Instance.GetLeaderLevel();
            int nWorldID = User.Instance.i32NowScenarioID;
            int nStageID = User.Instance.i32NowMapID;
            int nFloorID = User.Instance.i32NowFloorID;
            int nDifficulty = (int)User.Instance.i16NowDifficultyLevel;

            // A true result from CheckContentLimit is treated as locked: the lock sprite is shown
            // and BtnClick_Barracks then ignores clicks.
            if (foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(barrackslimit, nLeaderLevel, nWorldID, nStageID, nFloorID, nDifficulty) == true)
            {
                if (Barrack_Sprite_Locked)
                    Barrack_Sprite_Locked.SetActive(true);
            }
            else
            {
                if (Barrack_Sprite_Locked)
                    Barrack_Sprite_Locked.SetActive(false);
            }
        }

        eHEROCONTENTLIMIT blacksmithlimit = eHEROCONTENTLIMIT.BlackSmith;
        int _nLeaderLevel = (int)User.Instance.GetLeaderLevel();
        int _nWorldID = User.Instance.i32NowScenarioID;
        int _nStageID = User.Instance.i32NowMapID;
        int _nFloorID = User.Instance.i32NowFloorID;
        int _nDifficulty = (int)User.Instance.i16NowDifficultyLevel;

        // Same check as Barracks, with the player's current level and progress; only the unlocked
        // branch also makes sure the Blacksmith button is visible.
        if (foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(blacksmithlimit, _nLeaderLevel, _nWorldID, _nStageID, _nFloorID, _nDifficulty)==true)
        {
            
            if(BlackSmith_Sprite_Locked)
                BlackSmith_Sprite_Locked.SetActive(true);
        }
        else
        {
            if(BlackSmith_Sprite_Locked)
                BlackSmith_Sprite_Locked.SetActive(false);

            NGUITools.SetActive(this._btnBuilding[(int)Define.eBuildingType.BlackSmith].gameObject, true);
        }

        // Guild, PVP and Pub buttons are hidden on every open, whatever the limits say.
        NGUITools.SetActive(this._btnBuilding[(int)Define.eBuildingType.Guild].gameObject, false);

        if (foundation.NrTSingleton<ContentLimit>.Instance.IsLimitChannelMove())
        {
            NGUITools.SetActive(this._btnBuilding[(int)Define.eBuildingType.Channel].gameObject, false);
        }
        else
        {
            NGUITools.SetActive(this._btnBuilding[(int)Define.eBuildingType.Channel].gameObject, true);
        }

        NGUITools.SetActive(this._btnBuilding[(int)Define.eBuildingType.PVP].gameObject, false);

        NGUITools.SetActive(this._btnBuilding[(int)Define.eBuildingType.Pub].gameObject, false);

        // The title is the interface text for key "41" followed by the player's lobby number.
        this._LbTitle.text = MelreLix.StringBuilder.StringFormat("{0} {1}", foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("41"), User.Instance.LobbyUnique);

		int i32CurrentStageID = InHouse.Framework.StageSystem.GetCurrentStageID ();
        _setButtonState(i32CurrentStageID);
    }

    /// <summary>
    /// Only on stage 8 does each bound button get its BuildingUnique from the table row at its own
    /// enum index. On other stages the component keeps the unique it already had, and positions are
    /// then read from it.
    /// </summary>
    private void _setButtonState(int i32CurrentStageID)
    {
        if (i32CurrentStageID == 8 /*Lobby*/)
        {
            for (int i = 0; i < (int)Define.eBuildingType.BuildingTypeMAX; ++i)
            {
                if (this._btnBuilding[i] != null)
                {
                    BuildingUnique kBuilding = this._btnBuilding[i].gameObject.GetComponent<BuildingUnique>();
                    NrTableBuildInfo pBuildUi = foundation.NrTSingleton<TableBuildInfo>.Instance.Get(i);
                    kBuilding.BuildUnique = pBuildUi.iUnique;
                }
            }
        }

        _setButtonPosition(i32CurrentStageID);
    }

    /// <summary>
    /// Places each bound button at the ButtonPosition of the table row named by its BuildingUnique
    /// component; the component must exist and the row must be found, or the lookup chain fails.
    /// </summary>
    private void _setButtonPosition(int i32CurrentStageID)
    {
        for (int i = 0; i < (int)Define.eBuildingType.BuildingTypeMAX; ++i)
        {
            if (this._btnBuilding[i] != null)
            {

                BuildingUnique kBuilding = this._btnBuilding[i].gameObject.GetComponent<BuildingUnique>();
                NrTableBuildInfo pBuildUi = foundation.NrTSingleton<TableBuildInfo>.Instance.Get(kBuilding.BuildUnique);
                this._btnBuilding[i].transform.localPosition = pBuildUi.ButtonPosition;
            }
        }
    }
    public override void SetControl()
    {

    }

    /// <summary>
    /// Each timer is stopped right after it fires, so WaitCameraDown and CameraDown run once per
    /// Play and do not repeat on later frames.
    /// </summary>
    public override void UpdateForm()
    {
        if (_time_CameraDown.CheckTime())
        {
            WaitCameraDown();
            _time_CameraDown.Stop();
        }

        if (_time_CameraDown_Finish.CheckTime())
        {
            CameraDown();
            _time_CameraDown_Finish.Stop();
        }

        if (_time_Click.CheckTime())
        {
            _time_Click.Stop();
        }
    }

    /// <summary>
    /// Raises the camera to the map view: sets raised fog and tighter clipping, saves the current
    /// pose, tweens to a fixed overhead pose, and hides the lobby forms. The map widgets only
    /// appear when the position tween finishes and calls _callback_CameraUp.
    /// </summary>
    public void BtnClick_Up()
    {
        RenderSettings.fogColor = _fogColorUp;
        RenderSettings.fogStartDistance = 30.0f;
        RenderSettings.fogEndDistance = 100.0f;
        UILobby.Instance.MainCamera.farClipPlane = 50.0f;

        // Unity returns a copy of layerCullDistances, so the changed array must be assigned back
        // for the new 50 unit distance to take effect.
        float[] _dis = UILobby.Instance.MainCamera.layerCullDistances;
        _dis[(int)TsLayer.M_SMALL] = 50.0f;
        UILobby.Instance.MainCamera.layerCullDistances = _dis;

        // The lobby's own camera controller is disabled so it does not fight the tween;
        // OnCameraLobby turns it back on.
        CameraLobby.Instance.enabled = false;

        m_tfTitle.gameObject.SetActive(false);
        _goMap.gameObject.SetActive(false);

        _vOrgCameraPos = UILobby.Instance.MainCamera.transform.position;
        _qOrgCameraRot = UILobby.Instance.MainCamera.transform.rotation;


        //카메라 무빙
        TweenPosition _position = TweenPosition.Begin(UILobby.Instance.MainCamera.gameObject, _fCameraMovingTime, new Vector3(66.62f, 71.07f, 40.91f));
        _position.from = _vOrgCameraPos;
        _position.method = UITweener.Method.EaseIn;
        _position.steeperCurves = true;
        _position.eventReceiver = this.gameObject;
        _position.enabled = true;

        // The target passed to Begin is replaced by the explicit to value set below.
        TweenRotation _rotation = TweenRotation.Begin(UILobby.Instance.MainCamera.gameObject, _fCameraMovingTime, Quaternion.Euler(new Vector3(30f, 10f, -2.9f)));

        _rotation.from = _qOrgCameraRot.eulerAngles;

        // eulerAngles gives angles in 0..360; folding values above 180 into -180..180 makes the
        // tween take the short way round. For example, a saved y of 350 becomes -10, so the tween
        // turns 53.8 degrees to -63.8 instead of about 306 degrees.
        if (_rotation.from.y > 180f)
            _rotation.from.y -= 360f;
        if (_rotation.from.z > 180f)
            _rotation.from.z -= 360f;

        _rotation.to = new Vector3(60f, -63.8f, -2.9f);

        if (_rotation.to.y > 180f)
            _rotation.to.y -= 360f;
        if (_rotation.to.z > 180f)
            _rotation.to.z -= 360f;

        _rotation.method = UITweener.Method.EaseIn;
        _rotation.steeperCurves = true;
        _rotation.eventReceiver = this.gameObject;
        _rotation.enabled = true;
        // Only the position tween reports completion, so the UI switch is timed from it; both
        // tweens share _fCameraMovingTime, so they finish together.
        _position.callWhenFinished = "_callback_CameraUp";

        IsCameraUp = true;

        // Clouds are hidden now and slid back in by SetCloudTextureOn 0.5 seconds later through
        // SetCloudeTexture(true).
        _uiTexture_Cloud_Left.gameObject.SetActive(false);
        _uiTexture_Cloud_Right.gameObject.SetActive(false);

        SetCloudeTexture(true);
        SetNamesActive(false);

        //UI
        UIFormManager.Instance.CloseUIForm<UILobbyMain>("Lobby_Main3");
        UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");
        UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
        UIFormManager.Instance.CloseUIForm<UIChattingWindow>("Lobby_Community_Chatting");

        _ui_Map_BG.gameObject.SetActive(true);
    }

    void _callback_CameraUp()
    {
        SetCameraUpDownUI();
    }

    /// <summary>
    /// Lowers the camera back to the pose saved by BtnClick_Up; when the position tween finishes,
    /// CameraDown restores fog and clipping and hands control back to the lobby. Used by the exit
    /// button, by the inventory camera step and on close.
    /// </summary>
    public void BtnClick_Down()
    {
        m_tfTitle.gameObject.SetActive(false);
        _goMap.gameObject.SetActive(false);

        TweenPosition _position = TweenPosition.Begin(UILobby.Instance.MainCamera.gameObject, _fCameraMovingDownTime, _vOrgCameraPos);
        _position.from = UILobby.Instance.MainCamera.transform.position;
        _position.method = UITweener.Method.EaseIn;
        _position.steeperCurves = true;
        _position.eventReceiver = this.gameObject;
        _position.enabled = true;

        TweenRotation _rotation = TweenRotation.Begin(UILobby.Instance.MainCamera.gameObject, _fCameraMovingDownTime, _qOrgCameraRot);
        // The start rotation matches the overhead pose BtnClick_Up tweens to, rather than reading
        // the camera's current rotation.
        _rotation.from = new Vector3(60f, -63.8f, -2.9f);
        _rotation.to = new Vector3(30f, 10f, 0.0f);
        _rotation.method = UITweener.Method.EaseIn;
        _rotation.steeperCurves = true;
        _rotation.eventReceiver = this.gameObject;
        _rotation.enabled = true;
        _position.callWhenFinished = "CameraDown";

        // Cleared before the tween ends so SetCameraUpDownUI, run from CameraDown, takes the
        // lowered branch.
        IsCameraUp = false;

        SetCloudeTexture(false);
    }

    /// <summary>
    /// Every building handler follows one pattern: ignore clicks while the 3-second click timer
    /// runs, record the button's building unique, walk the character there, then start the
    /// camera-down delay. Shop also checks a content limit first and shows notify text "64"
    /// instead.
    /// </summary>
    public void BtnClick_Shop()
    {
        if (foundation.NrTSingleton<ContentLimit>.Instance.IsLimitShop_Normal())
        {
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("64"), 2.5f, 0);
            return;
        }

        if (_time_Click.isPlay())
            return;

        _time_Click.Set(3.0f);
        _time_Click.Play();

        BuildingUnique _BuildObj = _btnBuilding[(int)Define.eBuildingType.Shop].gameObject.GetComponent<BuildingUnique>();
        if (_BuildObj != null)
        {
            // Clicking the building already being entered does nothing; _ibuildingUnique returns
            // to -1 only after SetCameraUpDownUI, so this blocks repeats only during a trip.
            if (_ibuildingUnique == _BuildObj.BuildUnique)
                return;

            _ibuildingUnique = _BuildObj.BuildUnique;
        }

        _MoveToBuilding();
        _fCameraWaitTime = 0.5f;
        _SetDelay_CameraDown(_fCameraWaitTime);
    }
    /// <summary>
    /// The click timer starts before the lock check, so a click on a locked Barracks still blocks
    /// other clicks for 3 seconds.
    /// </summary>
    public void BtnClick_Barracks()
    {
        if (_time_Click.isPlay())
            return;

        _time_Click.Set(3.0f);
        _time_Click.Play();

        // Relies on Barrack_Sprite_Locked having been found in BindUIEvents.
        if (Barrack_Sprite_Locked.activeSelf)
            return;

        BuildingUnique _BuildObj = _btnBuilding[(int)Define.eBuildingType.Barracks].gameObject.GetComponent<BuildingUnique>();
        if (_BuildObj != null)
        {
            if (_ibuildingUnique == _BuildObj.BuildUnique)
                return;

            _ibuildingUnique = _BuildObj.BuildUnique;
        }
        
        _MoveToBuilding();
        _fCameraWaitTime = 0.5f;
        _SetDelay_CameraDown(_fCameraWaitTime);
    }
    public void BtnClick_Battle()
    {
        if (_time_Click.isPlay())
            return;

        _time_Click.Set(3.0f);
        _time_Click.Play();

        BuildingUnique _BuildObj = _btnBuilding[(int)Define.eBuildingType.NormalBattle].gameObject.GetComponent<BuildingUnique>();
        if (_BuildObj != null)
        {
            if (_ibuildingUnique == _BuildObj.BuildUnique)
                return;

            _ibuildingUnique = _BuildObj.BuildUnique;
        }

        _MoveToBuilding();
        _fCameraWaitTime = 0.5f;
        _SetDelay_CameraDown(_fCameraWaitTime);
    }

    public void BtnClick_Board()
    {
    }
    public void BtnClick_Guild()
    {
        if (_time_Click.isPlay())
            return;

        _time_Click.Set(3.0f);
        _time_Click.Play();

        BuildingUnique _BuildObj = _btnBuilding[(int)Define.eBuildingType.Guild].gameObject.GetComponent<BuildingUnique>();
        if (_BuildObj != null)
        {
            if (_ibuildingUnique == _BuildObj.BuildUnique)
                return;

            _ibuildingUnique = _BuildObj.BuildUnique;
        }

        _MoveToBuilding();
        _fCameraWaitTime = 0.5f;
        _SetDelay_CameraDown(_fCameraWaitTime);
    }
    public void BtnClick_GuildWar()
    {
        if (_time_Click.isPlay())
            return;

        _time_Click.Set(3.0f);
        _time_Click.Play();

        BuildingUnique _BuildObj = _btnBuilding[(int)Define.eBuildingType.PVP].gameObject.GetComponent<BuildingUnique>();
        if (_BuildObj != null)
        {
            if (_ibuildingUnique == _BuildObj.BuildUnique)
                return;

            _ibuildingUnique = _BuildObj.BuildUnique;
        }

        _MoveToBuilding();
        _fCameraWaitTime = 0.5f;
        _SetDelay_CameraDown(_fCameraWaitTime);
    }
    /// <summary>
    /// The inventory has no walk step and uses a zero delay, so the trip starts as soon as
    /// UpdateForm sees the timer expire; its camera step then runs the full BtnClick_Down tween.
    /// </summary>
    public void BtnClick_Inven()
    {
        if (_time_Click.isPlay())
            return;

        _time_Click.Set(3.0f);
        _time_Click.Play();

        BuildingUnique _BuildObj = _btnBuilding[(int)Define.eBuildingType.Inventory].gameObject.GetComponent<BuildingUnique>();
        if (_BuildObj != null)
        {
            if (_ibuildingUnique == _BuildObj.BuildUnique)
                return;

            _ibuildingUnique = _BuildObj.BuildUnique;
        }

        _fCameraWaitTime = 0f;
        _SetDelay_CameraDown(_fCameraWaitTime);
    }
    public void BtnClick_Post()
    {
        if (_time_Click.isPlay())
            return;

        _time_Click.Set(3.0f);
        _time_Click.Play();

        // Unlike most handlers, Post and Raid abort when the button has no BuildingUnique
        // component, so no trip starts with a stale unique.
        BuildingUnique _BuildObj = _btnBuilding[(int)Define.eBuildingType.MailBox].gameObject.GetComponent<BuildingUnique>();
        if (_BuildObj != null)
        {
            if (_ibuildingUnique == _BuildObj.BuildUnique)
                return;

            _ibuildingUnique = _BuildObj.BuildUnique;
        }
        else
            return;

        _MoveToBuilding();
        _fCameraWaitTime = 0.5f;
        _SetDelay_CameraDown(_fCameraWaitTime);
    }
    public void BtnClick_Pub()
    {
    }
    public void BtnClick_Raid()
    {
        if (_time_Click.isPlay())
            return;

        _time_Click.Set(3.0f);
        _time_Click.Play();

        BuildingUnique _BuildObj = _btnBuilding[(int)Define.eBuildingType.Raid].gameObject.GetComponent<BuildingUnique>();
        if (_BuildObj != null)
        {
            if (_ibuildingUnique == _BuildObj.BuildUnique)
                return;

            _ibuildingUnique = _BuildObj.BuildUnique;
        }
        else
            return;

        _MoveToBuilding();
        _fCameraWaitTime = 0.5f;
        _SetDelay_CameraDown(_fCameraWaitTime);
    }
    public void BtnClick_Smith()
    {
        if (_time_Click.isPlay())
            return;

        _time_Click.Set(3.0f);
        _time_Click.Play();

        // Relies on BlackSmith_Sprite_Locked having been found in BindUIEvents; the click timer is
        // already running when a locked click returns.
        if (BlackSmith_Sprite_Locked.activeSelf) return;

        BuildingUnique _BuildObj = _btnBuilding[(int)Define.eBuildingType.BlackSmith].gameObject.GetComponent<BuildingUnique>();
        if (_BuildObj != null)
        {
            if (_ibuildingUnique == _BuildObj.BuildUnique)
                return;

            _ibuildingUnique = _BuildObj.BuildUnique;
        }

        _MoveToBuilding();
        _fCameraWaitTime = 0.5f;
        _SetDelay_CameraDown(_fCameraWaitTime);
    }
    public void BtnClick_Tree()
    {
    }
    /** 인연의 터*/
    public void BtnClick_Friend()
    {
        if (_time_Click.isPlay())
            return;

        _time_Click.Set(3.0f);
        _time_Click.Play();
    }

    /// <summary>
    /// Channel has no same-building check, so the unique is overwritten and a trip starts on every
    /// click that passes the timer.
    /// </summary>
    public void BtnClick_Channel()
    {
        if (_time_Click.isPlay())
            return;

        _time_Click.Set(3.0f);
        _time_Click.Play();

        BuildingUnique _BuildObj = _btnBuilding[(int)Define.eBuildingType.Channel].gameObject.GetComponent<BuildingUnique>();
        if (_BuildObj != null)
        {
		 	_ibuildingUnique = _BuildObj.BuildUnique;
        }

		_MoveToBuilding();
        _fCameraWaitTime = 0.5f;
        _SetDelay_CameraDown(_fCameraWaitTime);
    }

    /// <summary>
    /// Stopping before Set restarts the countdown, so a new click replaces a pending one rather
    /// than stacking.
    /// </summary>
    private void _SetDelay_CameraDown(float delay)
    {
        _time_CameraDown.Stop();
        _time_CameraDown.Set(delay);
        _time_CameraDown.Play();
    }

    #region 초기화
    /// <summary>
    /// Opens the stage select marked as entered from the lobby and adds its back button; nothing
    /// happens if the form cannot be found.
    /// </summary>
    private void _Init_NormalBattle()
    {
        UIBattleStageSelect _ui_Stage = UIFormManager.Instance.GetUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (_ui_Stage != null)
        {
            _ui_Stage.EnterPath = UIBattleStageSelect.eEnterPath.eLobby;
            _ui_Stage.Open();
            _ui_Stage.AddBackButton();
        }
    }

    private void _Init_PVP()
    {
        // Assumes OpenUIForm returns the form; a null result would fail at SetPanelTitle.
        UIPVP_LobbyMain _ui = UIFormManager.Instance.OpenUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN", TsLoadRequest.LoadType.None, "UI Root (2D)");
        _ui.SetPanelTitle();
    }

    private void _Init_Raid()
    {
    }

    private void _Init_Shop()
    {
        _Init_FadeInOut();
    }
    private void _Init_Pub()
    {
        _Init_FadeInOut();
    }

    private void _Init_BlackSmith()
    {
        _Init_FadeInOut();
    }

    private void _Init_Inventory()
    {
    }

    private void _Init_MailBox()
    {
    }

    private void _Init_Board()
    {
        _Init_FadeInOut();
    }

    private void _Init_Guild()
    {
        _Init_FadeInOut();
    }

    private void _Init_Achievement()
    {
    }

    private void _Init_Friend()
    {
    }

    private void _Init_Barracks()
    {
        _Init_FadeInOut();
    }
    private void _Init_Channel()
    {
    }

    /// <summary>
    /// Raises the lobby's map-click flag before starting a 0.5 second indoor fade, so the flag is
    /// already set while the fade runs.
    /// </summary>
    private void _Init_FadeInOut()
    {
        UILobby.Instance.BtnClick_LobbyMap = true;
        UILobby.Instance.OpenBuildingIndoorFadeInOut(true, 0.5f);
    }
    #endregion

    #region 카메라 워크
    /// <summary>
    /// Camera steps pick how CameraDown is reached: 0 lowers at once, 0.5 waits on
    /// _time_CameraDown_Finish, and the inventory runs the BtnClick_Down tween, which calls
    /// CameraDown when done.
    /// </summary>
    private void _Camera_NormalBattle()
    {
        _Camera_JustDown(0f);
    }

    private void _Camera_PVP()
    {
        _Camera_JustDown(0f);
    }

    private void _Camera_Raid()
    {
        _Camera_JustDown(0f);
    }

    private void _Camera_Shop()
    {
        _Camera_JustDown(0.5f);
    }
    private void _Camera_Pub()
    {
        _Camera_JustDown(0.5f);
    }

    private void _Camera_BlackSmith()
    {
        _Camera_JustDown(0.5f);
    }

    private void _Camera_Inventory()
    {
        _Camera_Tween();
    }

    private void _Camera_MailBox()
    {
        _Camera_JustDown(0f);
    }

    private void _Camera_Board()
    {
        _Camera_JustDown(0.5f);
    }

    private void _Camera_Guild()
    {
        _Camera_JustDown(0.5f);
    }

    private void _Camera_Achievement()
    {
    }

    private void _Camera_Friend()
    {
        _Camera_JustDown(0f);
    }

    private void _Camera_Barracks()
    {
        _Camera_JustDown(0.5f);
    }

    private void _Camera_Channel()
    {
        _Camera_JustDown(0f);
    }

    #endregion

    #region 카메라 연출
    private void _Camera_Tween()
    {
        BtnClick_Down();
    }

    /// <summary>
    /// Delays below 0.1 seconds count as none. For example, Shop passes 0.5, which is at least 0.1,
    /// so CameraDown waits for UpdateForm; Battle passes 0, so CameraDown runs in this call.
    /// </summary>
    private void _Camera_JustDown(float delay = 0f)
    {
        if (delay >= 0.1f)
        {
            _time_CameraDown_Finish.Stop();
            _time_CameraDown_Finish.Set(delay);
            _time_CameraDown_Finish.Play();
        }
        else
        {
            CameraDown();
        }
    }
    #endregion

    #region 종료처리
    private void _Finish_NormalBattle()
    {

    }

    /// <summary>
    /// Finish steps run inside CameraDown after the render settings are restored; most show the
    /// lobby main UI again and open the indoor view of their building.
    /// </summary>
    private void _Finish_PVP()
    {
        UILobby.Instance.SetUILobbyMain(true);
    }

    private void _Finish_Raid()
    {
        UILobby.Instance.SetUILobbyMain(true);
        UILobby.Instance.OpenIndoor(Define.eBuildingType.Raid);
    }

    private void _Finish_Shop()
    {
    }

    private void _Finish_Pub()
    {
    }

    private void _Finish_BlackSmith()
    {
    }

    private void _Finish_Inventory()
    {
        UILobby.Instance.SetUILobbyMain(true);
        UILobby.Instance.OpenIndoor(Define.eBuildingType.Inventory);
    }

    private void _Finish_MailBox()
    {
        UILobby.Instance.SetUILobbyMain(true);
        UILobby.Instance.OpenIndoor(Define.eBuildingType.MailBox);
    }

    private void _Finish_Board()
    {
    }

    private void _Finish_Guild()
    {
    }

    private void _Finish_Achievement()
    {
    }

    private void _Finish_Friend()
    {
        UILobby.Instance.SetUILobbyMain(true);
        UILobby.Instance.OpenIndoor(Define.eBuildingType.Friend, eENTERCONTENT.NONE, true);
    }
    private void _Finish_Barracks()
    {
    }

    private void _Finish_Channel()
    {
        UILobby.Instance.SetUILobbyMain(true);
        UILobby.Instance.OpenIndoor(Define.eBuildingType.Channel, eENTERCONTENT.NONE, true);
    }
    #endregion

    /// <summary>
    /// -1 means no building is chosen; it is set by the click handlers and reset by
    /// SetCameraUpDownUI once the map closes.
    /// </summary>
    int _ibuildingUnique = -1;
    /// <summary>
    /// Fired by _time_CameraDown. It returns early if the table has no row for the unique;
    /// otherwise the unique must be a key added in Init, or the dictionary indexer throws
    /// KeyNotFoundException.
    /// </summary>
    void WaitCameraDown()
    {
        IsCameraUp = false;

        NrTableBuildInfo _data = foundation.NrTSingleton<TableBuildInfo>.Instance.Get(_ibuildingUnique);
        if (_data == null)
            return;

        // The chosen row is shared through UILobby before the init step runs, which lets the
        // opened building UI read it.
        UILobby.Instance.BuildingInfo = _data;
        _dicBuildingProcess[(Define.eBuildingType)_ibuildingUnique].DoInit();
        _dicBuildingProcess[(Define.eBuildingType)_ibuildingUnique].DoCameraWork();
    }

    /// <summary>
    /// Shows the lobby main UI, then opens the full inventory form and hides every chatting UI only
    /// if the form opened.
    /// </summary>
    private void OpenInventory()
    {
        UILobby.Instance.SetUILobbyMain(true);

        UIInventoryBox _uiInven = UIFormManager.Instance.OpenUIForm<UIInventoryBox>("Lobby_Inventory_Full", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (_uiInven != null)
        {
            foundation.NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
        }
    }

    #region 카메라 복귀

    /// <summary>
    /// Undoes what BtnClick_Up changed, runs the chosen building's finish step if one is
    /// registered, then returns camera control to the lobby and rebuilds the UI. With no building
    /// chosen (-1) the ContainsKey check skips the finish step.
    /// </summary>
    void CameraDown()
    {
        RenderSettings.fogColor = _fogColorDown;
        RenderSettings.fogStartDistance = _fOrgFogStartDis;
        RenderSettings.fogEndDistance = _fOrgFogEndDis;

        // As in BtnClick_Up, the copied array must be assigned back for the restored cull distance
        // to apply.
        float[] _dis = UILobby.Instance.MainCamera.layerCullDistances;
        _dis[(int)TsLayer.M_SMALL] = _fOrgObjectDisCull;
        UILobby.Instance.MainCamera.layerCullDistances = _dis;

        UILobby.Instance.MainCamera.farClipPlane = _fOrgFarClipPlane;

        if (_dicBuildingProcess.ContainsKey((Define.eBuildingType)_ibuildingUnique))
            _dicBuildingProcess[(Define.eBuildingType)_ibuildingUnique].DoFinish();

        OnCameraLobby();
        SetCameraUpDownUI();
    }
    #endregion

    /// <summary>
    /// True schedules the cloud slide-in after 0.5 seconds. False slides both clouds outward over
    /// 0.4 seconds and hides them at the same moment, but does nothing when the lobby main form
    /// cannot be found.
    /// </summary>
    private void SetCloudeTexture(bool bValue)
    {
        if (bValue)
        {
            Invoke("SetCloudTextureOn", 0.5f);
        }
        else
        {
            UILobbyMain _uiLobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None);
            if (_uiLobbyMain == null)
            {
                Debug.LogError("uiLobbyMain == null");
                return;
            }
            TweenPosition _tween_Left = _uiTexture_Cloud_Left.GetComponent<TweenPosition>();
            TweenPosition _tween_Right = _uiTexture_Cloud_Right.GetComponent<TweenPosition>();

            _tween_Left.ResetToBeginning();
            // Each cloud moves only along x, 225 units outward (left from -430 to -655, right from
            // 430 to 655), so it leaves the screen edge.
            _tween_Left.from = new Vector3(-430f, -385f, 0);
            _tween_Left.to = new Vector3(-655f, -385f, 0);
            _tween_Left.duration = 0.4f;
            _tween_Left.eventReceiver = this.gameObject;
            _tween_Left.enabled = true;
            _tween_Left.callWhenFinished = "DestroyMe";

            _tween_Right.ResetToBeginning();
            _tween_Right.from = new Vector3(430f, 424f, 0);
            _tween_Right.to = new Vector3(655f, 424f, 0);
            _tween_Right.duration = 0.4f;
            _tween_Right.eventReceiver = this.gameObject;
            _tween_Right.enabled = true;
            _tween_Right.callWhenFinished = "DestroyMe";

            Invoke("SetCloudTextureOff", 0.4f);
        }
    }

    private void SetNamesActive(bool bValue)
    {
        if (bValue)
        {
            UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)");
        }
        else
        {
            UIFormManager.Instance.CloseUIForm<UINames>("NAMES");
        }
    }



    /// <summary>
    /// Both camera directions end here. Raised shows the map widgets and chat messages. Lowered
    /// restores lobby render settings, shows names except for uniques 0 and 2, and reopens the
    /// forms BtnClick_Up closed only when no building was chosen. It then closes the map and clears
    /// the choice.
    /// </summary>
    private void SetCameraUpDownUI()
    {
        if (IsCameraUp)
        {
            m_tfTitle.gameObject.SetActive(true);
            _goMap.gameObject.SetActive(true);
            foundation.NrTSingleton<NrChattingManager>.Instance.SetShowMessageUI(true, false);
        }
        else
        {
            UILobby.Instance.SetRenderSettings();

            _ui_Map_BG.gameObject.SetActive(false);

            if (_ibuildingUnique != 0 && _ibuildingUnique != 2)
                SetNamesActive(true);

            // A unique of -1 here means the player left by the exit button or on close rather than
            // through a building, so the normal lobby forms must come back.
            if (_ibuildingUnique == -1)
            {
                UIFormManager.Instance.OpenUIForm<UILobbyMain>("Lobby_Main3", TsLoadRequest.LoadType.None, "UI Root (2D)");
                UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo", TsLoadRequest.LoadType.None, "UI Root (2D)");
                UIFormManager.Instance.OpenUIForm<UIChattingWindow>("Lobby_Community_Chatting", TsLoadRequest.LoadType.None, "UI Root (2D)");

                UIFormManager.Instance.OpenUIForm<UIContentsNotification>("ContentsNotification", TsLoadRequest.LoadType.None, "UI Root (2D)");
                User.Instance.ShowGuildProduceInfo();
            }

            UIFormManager.Instance.CloseUIForm<UILobbyMap>("Lobby_LobbyMap");
            _ibuildingUnique = -1;
        }
    }

    /// <summary>
    /// Snaps the camera to the saved rotation before re-enabling the lobby camera controller, so
    /// the controller starts from the original view.
    /// </summary>
    private void OnCameraLobby()
    {
        UILobby.Instance.MainCamera.transform.rotation = _qOrgCameraRot;

        CameraLobby.Instance.enabled = true;
    }

    /// <summary>
    /// Mirrors the slide-out: each cloud moves 225 units back toward the centre over 0.3 seconds,
    /// and the objects are activated so the tween is visible.
    /// </summary>
    void SetCloudTextureOn()
    {
        TweenPosition _tween_Left = _uiTexture_Cloud_Left.GetComponent<TweenPosition>();
        TweenPosition _tween_Right = _uiTexture_Cloud_Right.GetComponent<TweenPosition>();

        _tween_Left.ResetToBeginning();
        _tween_Left.from = new Vector3(-655f, -385f, 0);
        _tween_Left.to = new Vector3(-430f, -385f, 0);
        _tween_Left.duration = 0.3f;
        _tween_Left.eventReceiver = this.gameObject;
        _tween_Left.enabled = true;
        _tween_Left.callWhenFinished = "DestroyMe";

        _tween_Right.ResetToBeginning();
        _tween_Right.from = new Vector3(655f, 424f, 0);
        _tween_Right.to = new Vector3(430f, 424f, 0);
        _tween_Right.duration = 0.3f;
        _tween_Right.eventReceiver = this.gameObject;
        _tween_Right.enabled = true;
        _tween_Right.callWhenFinished = "DestroyMe";

        _uiTexture_Cloud_Left.gameObject.SetActive(true);
        _uiTexture_Cloud_Right.gameObject.SetActive(true);
    }

    void SetCloudTextureOff()
    {
        _uiTexture_Cloud_Left.gameObject.SetActive(false);
        _uiTexture_Cloud_Right.gameObject.SetActive(false);
    }

    /// <summary>
    /// Walks the lobby character to the building's entry point. Nothing happens when no building is
    /// chosen, the table row is missing, the lobby main UI says the character is already entering
    /// this building, or the character actor is not found.
    /// </summary>
    private void _MoveToBuilding()
    {
        if (_ibuildingUnique == -1)
            return;

        NrTableBuildInfo _data = foundation.NrTSingleton<TableBuildInfo>.Instance.Get(_ibuildingUnique);
        if (_data == null)
            return;

        UILobbyMain _ui = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
        if (_ui != null && _data.iUnique == _ui.NowEnterBuildingButton())
            return;


        Actor _char = ActorManager.Instance.GetActor(User.Instance.LobbyCharacterUnique);
        if (_char != null)
        {
            // Dash is turned off before the move, so the character walks to the entry point at
            // normal speed.
            _char.navGridAgent.GridAgent.useDash = false;
            Vector3 _vPosition = UILobby.Instance.GetEntryPosition(_data.iPositionIndex);

            _char.MonoSPU_LOBBY.ChangeState(_char.MonoSPU_LOBBY.spuMoveTo, _vPosition);
        }
    }

    /// <summary>
    /// Closing the map always runs the camera-down tween, so the camera and render settings are
    /// restored when the form is closed from outside.
    /// </summary>
    public override void CallbackClose()
    {
        BtnClick_Down();
    }
    
}
