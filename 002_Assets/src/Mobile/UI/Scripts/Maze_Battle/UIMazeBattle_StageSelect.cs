/*
 * Runs the maze battle floor selection screen: it fills a custom scrolling grid with one entry per
 * floor found in the maze table and keeps the left and right arrows in step with the scroll
 * position. The grid creates rows from the prefab loaded in Init, so Init must run before
 * SetMazeStageInfo; later calls redraw existing rows through the callbacks those rows stored in
 * their entries. Button clicks only raise flags and start a 0.5 second timer. UpdateForm then
 * centers the grid and, when the timer fires, refreshes the arrows. Open and Close switch the
 * player's content type, the achievement left menu and the action-power display, and Open gives
 * four door backgrounds one shared texture.
 */
using UnityEngine;
using Teldetec.COMMON;
using System;
using System.Collections.Generic;
using MelreLix;
using Core.Memory;
using foundation;
using InHouse.Framework;

public class UIMazeBattle_StageSelect : UIForm
{
	/// <summary>
	/// Number of door background textures, bound as TextureDoorBG_0 to TextureDoorBG_3; all of them
	/// get the same texture.
	/// </summary>
	const int _siMaxBGCount = 4;

    public enum eScrollArrow
    {
        eLeft = 0,
        eRight,
        eMax,
    }

    private UIAnchor _uiAnchorCenter;
    private UIScrollViewEx _svMazeStage;
    private ScrollGrid.CustomGrid _grMazeStage;

    private UIButton _btnResetPosition;
    private UIButton _btnPosition_Left;
    private UIButton _btnPosition_Right;
    private UIButton _btnHelpInfo;

    // UI_Title
    private UIPanelTitle _uiPanelTitle;

    // 유저 정보 
    private UILobbyUserInfo _uiUserInfo;

    private UILobbyMain _uiLobbyMain;

    private GameObject _goMazeStage;

    /// <summary>
    /// Pending scroll requests from the reset, left and right buttons, consumed in UpdateForm once
    /// the center anchor is disabled.
    /// </summary>
    private bool _isUpdate = false;
    private bool _isUpdateLeft = false;
    private bool _isUpdateRight = false;

    private UITexture[]    _texDoorBG = new UITexture[_siMaxBGCount];

    /// <summary>
    /// Nothing in this class adds to this list directly; it is handed to the grid in
    /// SetMazeStageInfo, and the first-build check and GetMazeStageInfo read it afterwards.
    /// </summary>
    private List<object> _listMazeInfo = new List<object>();

    /// <summary>
    /// Restarted at 0.5 seconds by each scroll button; when it fires, UpdateForm re-evaluates arrow
    /// visibility after the centering move.
    /// </summary>
    MelreLix.TimesUtility.CDelayTime _isUpdateTime = new MelreLix.TimesUtility.CDelayTime(); 

    public override void BindUIControls()
    {
        this.BindControl<UIAnchor>(ref _uiAnchorCenter, "Anchor_Center");
        this.BindControl<UIScrollViewEx>(ref _svMazeStage, "ScrollView_List");
        this.BindControl<ScrollGrid.CustomGrid>(ref _grMazeStage, "Grid_ItemList");
        this.BindControl<UIButton>(ref _btnResetPosition, "Button_Reset");
        this.BindControl<UIButton>(ref _btnPosition_Left, "Button_Left");
        this.BindControl<UIButton>(ref _btnPosition_Right, "Button_Right");
        this.BindControl<UIButton>(ref _btnHelpInfo, "Btn_HelpInfo");

        for (int i = 0; i < _siMaxBGCount; i++)
        {
            this.BindControl<UITexture>(ref _texDoorBG[i], StringBuilder.StringFormat("TextureDoorBG_{0}", i));
        }
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnResetPosition, new EventDelegate.Callback(_onResetPosition));
        BindEvent(_btnPosition_Left, new EventDelegate.Callback(_onPositionLeft));
        BindEvent(_btnPosition_Right, new EventDelegate.Callback(_onPositionRight));

        BindEvent(_btnHelpInfo, new EventDelegate.Callback(BtnClick_HelpInfo));
    }

    public override void Init()
    {
        base.Init();

        if (_uiPanelTitle == null)
        {
            _uiPanelTitle = UIFormManager.Instance.GetUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2", "UI Root (2D)", TsLoadRequest.LoadType.None);
        }
        
        if (_uiUserInfo == null)
        {
            _uiUserInfo = UIFormManager.Instance.GetUIForm<UILobbyUserInfo>("Lobby_UserInfo", "UI Root (2D)", TsLoadRequest.LoadType.None);
        }

        if (_uiLobbyMain == null)
        {
            _uiLobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None);
        }

        // Row prefab for the grid, passed to the grid's Init in SetMazeStageInfo, so it must be
        // loaded before that call.
        _goMazeStage = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/MazeBattle_Stage") as GameObject;

        // Arrow visibility is recomputed whenever a drag ends.
        _svMazeStage.onDragFinished = _onDragFinished;
    }

    /// <summary>
    /// Asynchronous path for the background bundle requested in Open: the loaded asset, cast to
    /// Texture2D, goes to every bound door texture, and a failed cast assigns null.
    /// </summary>
    public void LoadAsyncTextureCallback_Multiple(TsBundle.IDownloadedItem wItem, System.Object obj)
    {
        if (wItem == null)
        {
            Debug.LogError("Error!! LoadAsyncTextureCallback_Multiple wItem is null");
            return;
        }
        Texture _texture = wItem.mainAsset as Texture2D;

        for(int i=0; i < _siMaxBGCount; i++)
        {
            if (_texDoorBG[i] != null)
            {
                _texDoorBG[i].mainTexture = _texture;
            }
        }
    }

    private void _onDragFinished()
    {
        // The right arrow hides once the last entry is at least half shown, and the left arrow
        // once the first entry is, so each arrow appears only while there is more to scroll
        // toward.
        if(_grMazeStage._rollingObjManager.LastDataIsHarfShown())
        {
            _btnPosition_Right.gameObject.SetActive(false);
        }
        else
        {
            _btnPosition_Right.gameObject.SetActive(true);
        }

        if (_grMazeStage._rollingObjManager.FirstDataIsHarfShown())
        {
            _btnPosition_Left.gameObject.SetActive(false);
        }
        else
        {
            _btnPosition_Left.gameObject.SetActive(true);
        }
    }

    public override void Close()
    {
        base.Close();

        // Resetting the content type undoes the value Open set.
        User.Instance.ContentsType = Define.eContentsType.None;

        UILobbyContent_Achievement uiLobbyContent_Achievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
        if (uiLobbyContent_Achievement != null)
        {
            uiLobbyContent_Achievement.SetLeftMenu(true);
        }

        UILobbyChallenge uiLobbyChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
        // The challenge lobby refreshes its alarm only while it is visible.
        if (uiLobbyChallenge != null && uiLobbyChallenge.Visible)
        {
            uiLobbyChallenge.UpdateNotifyAlarm();
        }
    }

    public override void Open()
    {
        base.Open();

        User.Instance.ShowQuestComplete();

        UILobbyUserInfo uiLobbyUserInfo = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (uiLobbyUserInfo != null)
        {
            uiLobbyUserInfo.SetActionPower(eACTIONPOWER_TYPE.MAZE, false);
        }

        UILobbyContent_Achievement uiLobbyContent_Achievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
        if (uiLobbyContent_Achievement != null)
        {
            uiLobbyContent_Achievement.SetLeftMenu(false);
        }

        int iFloor = User.Instance.GetNextFloorMazeBattle();
        // With next floor 1 or less the left arrow is hidden at once; the delayed _onDragFinished
        // call one second later sets both arrows from the actual grid position.
        if (iFloor <= 1)
            _btnPosition_Left.gameObject.SetActive(false);

        Invoke("_onDragFinished", 1.0f);

        // 컨텐츠 튜토리얼 강제 실행을 위한 User Contens Info Set
        User.Instance.ContentsType = Define.eContentsType.Challenge_Maze;

        // The placement event is sent unless the current stage ID is 10.
        if( StageSystem.GetCurrentStageID() != 10 )
            NrTSingleton<FiveRocksEventManager>.Instance.Placement("maze_enter");

        // All four doors share one background bundle; a texture returned here is applied at once,
        // and the callback passed in covers the asynchronous case.
        string strFile = StringBuilder.StringFormat("{0}mazebattle_normal{1}.assetbundle", @"bundle/ui_image/bg/", TsPlatform.GetPlatformPostfix());
        Texture _tex = ScreenUtility.GetTextureAtFile(strFile, null, LoadAsyncTextureCallback_Multiple);
        if (_tex != null)
        {
            for (int i= 0; i < _siMaxBGCount; i++)
            {
                if (_texDoorBG[i] != null)
                {
                    _texDoorBG[i].mainTexture = _tex;
                }
            }
        }
    }

    /// <summary>
    /// Sets unit scale, moves the effect and its children to the VIEW_UI layer, and forces a fixed
    /// render queue on its renderers.
    /// </summary>
    private void _EffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.localScale = Vector3.one;
        ScreenUtility.ChangeLayerWithAllChildren(sfxEffect.transform, (int)TsLayer.VIEW_UI);
        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.Root3DGameObject, 3016);
    }

    public void Initialize()
    {
        // A title bar is opened only if none is registered for this form's GameObject name, and
        // OnClose is its close action.
        if (UIFormManager.Instance.IsTitleGameObjectData(gameObject.name) == false)
        {
            UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1658"), OnClose, gameObject.name, string.Empty, UIPanelTitle.eNotifyTransformePosition.eLeft);
        }

        SetMazeStageInfo();
    }

    public void OnClose()
    {
        Close();

        UIFormManager.Instance.MoveBackTitle();

        UILobbyUserInfo uiLobbyUserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
        if (uiLobbyUserInfo != null)
        {
            uiLobbyUserInfo.SetActionPower(eACTIONPOWER_TYPE.eACTIONPOWER_TYPE_TITLE, true);
        }

        // BGM fades only when no title remains on the stack and the current stage ID is not 8.
        if (StageSystem.GetCurrentStageID() != 8 && UIFormManager.Instance.GetTitleStackCount() <= 0)
        {
            TsAudio.BGMFadeOut();
        }         
    }

    /// <summary>
    /// Sets the request and starts the arrow-refresh timer; the grid moves later in UpdateForm, not
    /// here.
    /// </summary>
    private void _onResetPosition( )
    {
        _isUpdate = true;

        _isUpdateTime.Set(0.5f);
        _isUpdateTime.Play();
    }

    private void _onPositionLeft()
    {
        _isUpdateLeft = true;

        _isUpdateTime.Set(0.5f);
        _isUpdateTime.Play();
    }

    private void _onPositionRight()
    {
        _isUpdateRight = true;

        _isUpdateTime.Set(0.5f);
        _isUpdateTime.Play();
    }

    public override void UpdateForm()
    {
        // The timer check runs before the flag handlers, so arrows refresh even while a move is
        // still waiting.
        if (_isUpdateTime.CheckTime())
        {
            _isUpdateTime.Stop();
            _onDragFinished();
        }

        if (_isUpdate)
        {
            // This return leaves UpdateForm entirely, so while the center anchor is enabled none
            // of the three requests runs and each stays set for a later frame.
            if (_uiAnchorCenter.enabled)
                return;

            // Centers on the player's next floor, clamped to the table count, using grid index
            // floor minus one. Example: next floor 12 with 10 table entries centers index 9.
            int iFloor = User.Instance.GetNextFloorMazeBattle();
            
            if (iFloor >= NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattleCount())
                iFloor = NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattleCount();

            _grMazeStage.CenterOnTarget(iFloor-1, true);
            _isUpdate = false;
        }

        if(_isUpdateLeft)
        {
            if (_uiAnchorCenter.enabled)
                return;

            int iCurDataIdx = 0;

            // Without a rolling list, the current start index stays 0.
            if (_grMazeStage._rollingObjManager._rollingObjList != null)
                iCurDataIdx = _grMazeStage._rollingObjManager.GetCurrentStartDataIdxInScrollView(false);

            int iViewCount = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.eMazeStageShowCount);
            // Steps back by the view count plus one, with a floor of 0. Example: start index 8 and
            // view count 4 give target 3, and start index 4 gives 0.
            int iTargetIdx = (iCurDataIdx - (iViewCount + 1)) > 0 ? iCurDataIdx - (iViewCount + 1) : 0;
            _grMazeStage.CenterOnTarget(iTargetIdx, true);
            _isUpdateLeft = false;
        }

        if (_isUpdateRight)
        {
            if (_uiAnchorCenter.enabled)
                return;

            int iCurDataIdx = 0;
            int iMazeCount = NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattleCount();
            int iMaxFloorID = 0;

            // The upper bound is the floor ID of the row looked up with count minus one; it stays
            // 0 if that row is missing.
            NrTableMazeBattle_Info mazeTable = NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattle_Info(iMazeCount - 1);
            if (mazeTable != null)
            {
                iMaxFloorID = mazeTable.i32FloorID;
            }

            if (_grMazeStage._rollingObjManager._rollingObjList != null)
                iCurDataIdx = _grMazeStage._rollingObjManager.GetCurrentStartDataIdxInScrollView(false);

            int iViewCount = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.eMazeStageShowCount);
            // Steps forward by the view count minus one, capped at that floor ID. Example: with
            // view count 4 and max floor ID 10, start index 3 gives target 6 and start index 9
            // gives 10.
            int iTargetIdx = (iCurDataIdx + (iViewCount - 1)) < iMaxFloorID ? (iCurDataIdx + (iViewCount - 1)) : iMaxFloorID;
            _grMazeStage.CenterOnTarget(iTargetIdx, true);
            _isUpdateRight = false;
        }
    }
    
    /// <summary>
    /// Builds the grid data only on the first call, while the list is empty. Later calls redraw
    /// each row through the callback it stored, skipping entries that have none. Both paths end by
    /// requesting a recenter on the next floor.
    /// </summary>
    public void SetMazeStageInfo()
    {
        if (_grMazeStage == null)
            return;

        if (_listMazeInfo.Count <= 0)
        {
            int count = NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattleCount();

            NrTableMazeBattle_Info mazeTable = null;
            List<object> list = new List<object>();

            for(int i=0; i<=count; i++) //0층은 없음. 항목 가로 몇개가 잘리는지 확인하기 위해서 +1개
            {             
                // Table indices 0 through count are tried, so a count of 10 makes 11 lookups;
                // indices without a row are skipped, and each remaining entry takes its index as
                // its floor.
                mazeTable = foundation.NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattle_Info(i);
                if (mazeTable == null)
                    continue;

                UIMazeBattle_Stage.clMazeBattle_StageInfo clItem = new UIMazeBattle_Stage.clMazeBattle_StageInfo();
                clItem.i32Floor = i;

                list.Add(clItem);
            }

            if (_grMazeStage != null)
            {
                // The grid is initialized with the member list and the row prefab, then receives
                // the new entries starting at position 0.
                _grMazeStage.Init(_listMazeInfo, _goMazeStage);
                _grMazeStage.InsertRange(0, list);
            }
        }
        else
        {
            for(int i=0; i<_listMazeInfo.Count; i++)
            {
                UIMazeBattle_Stage.clMazeBattle_StageInfo clItem = _listMazeInfo[i] as UIMazeBattle_Stage.clMazeBattle_StageInfo;
                if (null != clItem && null != clItem.callBack_Refresh)
                    clItem.callBack_Refresh();
            }
        }

        _isUpdate = true;
    }

    public UIMazeBattle_Stage.clMazeBattle_StageInfo GetMazeStageInfo(int floor = 0)
    {
        // Floor 0 means the player's next floor.
        if (floor == 0)
            floor = User.Instance.GetNextFloorMazeBattle();

        UIMazeBattle_Stage.clMazeBattle_StageInfo clItem = null;
        // Linear search by floor that returns null when no entry matches, including before the
        // grid is built.
        for(int i=0; i<_listMazeInfo.Count; i++)
        {
            UIMazeBattle_Stage.clMazeBattle_StageInfo tmpItem = _listMazeInfo[i] as UIMazeBattle_Stage.clMazeBattle_StageInfo;
            if (tmpItem != null && tmpItem.i32Floor == floor)
            {
                clItem = tmpItem;
                break;
            }            
        }
        return clItem;
    }

    public override void CallbackClose()
    {
        // When the back button is not allowed, the close is cancelled: the title's back-click
        // state is cleared and Closing is reset, so the form stays open.
        if(!NrTSingleton<UIHeroManagement_Manager>.Instance.IsBackButton())
        {
            UIPanelTitle ui = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
            if (ui != null)
                ui.BackClick = false;

            Closing = false;
            return;
        }

        OnClose();
    }

    private void BtnClick_HelpInfo()
    {
        // Opens the help form on a fixed topic id.
        UIHelpInfo showHelp = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (showHelp != null)
            showHelp.OpenHelpInfo(202, false);
    }
}
