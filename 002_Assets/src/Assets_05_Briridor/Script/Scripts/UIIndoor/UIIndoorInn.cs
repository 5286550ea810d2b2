/*
 * Drives the inn's 3D indoor screen. Open frames the pub view camera, sets lighting, fog, ambient
 * sound and a black solid-colour camera background, then enters the main state, where a menu
 * offers a lucky roulette and a friends list. SetPubState is the hub: it toggles the menu and the
 * NPC message box, then either tweens the camera over one second or snaps it into place, and a
 * tween's finish callback restores camera rotation or opens the roulette form. The camera clear
 * flag saved in Open is restored in BtnClick_Close, which also holds a one-off tutorial branch,
 * and server roulette results arrive through SetRouletteResult.
 */
using System;
using UnityEngine;
using Teldetec.COMMON;
using PROTOCOL.GAME.ID;
using foundation;

public class UIIndoorInn : UIForm
{
    /// <summary>
    /// Indexes _btnMenu, and eMax is the array length (2), so a new button needs a value placed
    /// before eMax.
    /// </summary>
    public enum ePubMenu
    {
        eRoulette = 0,

        eFriend,

        eMax        ,
    }

    /// <summary>
    /// States passed to SetPubState. eFriend only changes the UI, eRouletteCutscene has no effect
    /// in any switch here, and eMax falls through to the empty defaults.
    /// </summary>
    public enum ePubState
    {
        eMain = 0,

        eRoulette,

        eRouletteCutscene,

        eFriend,

        eMax,
    }

    Transform   _trButtons;

    /// <summary>
    /// One slot per ePubMenu value; BindUIControls fills each slot by name and BindUIEvents wires
    /// it to its handler.
    /// </summary>
    UIButton[]  _btnMenu = new UIButton[(int)ePubMenu.eMax];

    /// <summary>
    /// Screen anchors handed to ViewUIManager in _SetViewport to bound the pub view.
    /// </summary>
    Transform _viewportTopLeft;

    Transform _viewportBottomRight;

    /// <summary>
    /// Sibling forms looked up under "UI Root (2D)" in Init. The roulette opens after a camera move
    /// and receives results from SetRouletteResult.
    /// </summary>
    UILuckyRoulette                 _uiLuckyRoulette            = null;
    UILuckyRoulette_ItemGet         _uiLuckyRoulette_ItemGet    = null;




    ePubState                       _ePubState  = 0;

    /// <summary>
    /// Holds the view camera's clear flags from before Open switched them to SolidColor, and
    /// BtnClick_Close writes them back. Until Open runs, the value is Depth.
    /// </summary>
    CameraClearFlags                eCameraClearFlag = CameraClearFlags.Depth;

    public override void BindUIControls()
    {
        // Container whose active state SetPubState toggles to show or hide both menu buttons
        // together.
        BindControl(ref _trButtons,                     "MenuSet");

        BindControl(ref _btnMenu[(int)ePubMenu.eRoulette],                "Btn_Roulette");
        BindControl(ref _btnMenu[(int)ePubMenu.eFriend],                  "Btn_Friends");

        BindControl(ref _viewportTopLeft,               "Anchor_TopLeft");
        BindControl(ref _viewportBottomRight,               "Anchor_BottomRight");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnMenu[(int)ePubMenu.eRoulette],      new EventDelegate.Callback(_onRoulette));
        BindEvent(_btnMenu[(int)ePubMenu.eFriend],      new EventDelegate.Callback(_onFriend));
    }

    public override void Init()
    {
        base.Init();

        // The null checks limit the lookups to the first Init; later calls reuse the cached forms.
        if (null == _uiLuckyRoulette)
        {
            _uiLuckyRoulette = UIFormManager.Instance.GetUIForm<UILuckyRoulette>("Inn_LuckyRoulette", "UI Root (2D)");
        }

        if (null == _uiLuckyRoulette_ItemGet)
        {
            _uiLuckyRoulette_ItemGet = UIFormManager.Instance.GetUIForm<UILuckyRoulette_ItemGet>("Inn_LuckyRoulette_ItemGet", "UI Root (2D)");

            
        }
    }
    
    public override void Open()
    {
        UILobby.Instance.VerifyBuildingInfo(Define.eBuildingType.Pub);

        LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Item_Upgrade);

        _SetViewport();

        TsAudioManager.Instance.AudioContainer.RequestAudioClip("AMB", "BAR", "OPEN", true, NrAudioClipDownloaded.OnAudioDownloadLoop_Building);

        // Tutorial step 1 skips the greeting voice; every other step plays it.
        if (User.Instance.m_EventTrigger.TutorialStep != 1 )
        {
            foundation.NrTSingleton<TableNPC_Talk_Audio>.Instance.PlayTalkAudio(Define.NPC_Building.PUB, Define.NPC_Building_Action.GREETING);
        }

        foundation.NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI( false);

        // The lobby main form switches to its indoor layout only when it is visible, but the user
        // location is recorded either way.
        UILobbyMain lobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)");
        if( null != lobbyMain && true == lobbyMain.Visible )
        {
            lobbyMain.SwitchUI_PlayerLocation(ePlayerLocation.PLAYER_LOCATION_INDOOR_1LEVEL);
        }
        User.Instance.eCurrentLocation = ePlayerLocation.PLAYER_LOCATION_INDOOR_1LEVEL;

        base.Open();
        // Initialize enters eMain, which shows the menu and NPC line and starts the one-second
        // camera tween to the pub's stored pose.
        Initialize();

        User.Instance.IsEnterBuilding = true;

        User.Instance.ContentsType = Define.eContentsType.Inn;

        // The title's back button calls BtnClick_Close, the same path CallbackClose takes.
        UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("43"), new UIPanelTitle.ClickDelegateBack(BtnClick_Close), this.gameObject.name);

        RenderSettings.fogColor = MelreLix.ShaderUtility.NewHSV(240f,200f,113f,255f);
        RenderSettings.fogStartDistance = 7.37f;
        RenderSettings.fogEndDistance = 22.6f;

        foundation.NrTSingleton<ViewUIManager>.Instance.SetPostSmith();

        // The current flag must be read before the next line overwrites it. Otherwise
        // BtnClick_Close would restore SolidColor instead of the earlier setting.
        eCameraClearFlag = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags;
        foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags = CameraClearFlags.SolidColor;
        foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.backgroundColor = new Color(0, 0, 0, 1);

        UIOptionControl.RefreshSoundSetting();
    }
    
    public override void Close()
    {
        // Resets the content type and in-building flags that Open set.
        User.Instance.ContentsType = Define.eContentsType.None;

        User.Instance.IsEnterBuilding = false;

        LightProbeSwitcher.Instance.SwitchDefaultProbe();


		if( null != User.Instance)
		{
			// Re-parents the audio listener to the lobby character at local zero, so the listener
			// sits on the character again once the indoor view is gone.
			Actor char_Actor = ActorManager.Instance.GetActor(User.Instance.LobbyCharacterUnique);

			if( null != char_Actor)
			{
				if ( null != char_Actor.MonoSPU_LOBBY )
					char_Actor.MonoSPU_LOBBY.TurnOffEnterBuildingButton();

				if ( null != TsAudioManager.Instance.CurrentAudioListener )
				{
					TsAudioManager.Instance.CurrentAudioListener.transform.parent = char_Actor.transform;
					TsAudioManager.Instance.CurrentAudioListener.transform.localPosition = Vector3.zero;
				}
			}
		}


        // Closes the NPC message box; SetBottomMenuOnOff(false) opens the HeroTalkBox form only in
        // order to close it.
        SetBottomMenuOnOff( false);

        foundation.NrTSingleton<ViewUIManager>.Instance.EnablePostShader();


        base.Close();

        foundation.NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.Pub, false);

        // _setCameraMove_Main turns world-space mode on, and only its finish callback turns it
        // off. BtnClick_Close removes that callback, so the flag is reset here instead.
        TweenPosition tween_Camera = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.GetComponent<TweenPosition>();
        if ( null != tween_Camera)
        {
            tween_Camera.worldSpace = false;
        }

        UILobby.Instance.SetUILobbyMain(true);

        UIOptionControl.RefreshSoundSetting();
    }

   
    /// <summary>
    /// Calls base.Open again and returns to eMain with a tweened camera move. Open calls it, and it
    /// can also be called alone to reset the screen to the menu.
    /// </summary>
    public void Initialize()
    {
        base.Open();

        SetPubState(ePubState.eMain);
    }

    void _SetViewport()
    {
        // The view is limited to the rectangle between the two bound anchors, and camera rotation
        // control is turned on for the pub position.
        foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Pub, _viewportTopLeft, _viewportBottomRight);

        foundation.NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.Pub, true);
    }

    public void SetBottomMenuOnOff(bool bValue)
    {
        UIHeroMessageBox messageBox = UIFormManager.Instance.OpenUIForm<UIHeroMessageBox>("HeroTalkBox", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if ( null == messageBox)
            return;

        if( true == bValue)
        {
            int i32TalkIndex = 20001;

            NrTableNpc_Talk tableTalk = foundation.NrTSingleton<TableNpc_Talk>.Instance.Get(i32TalkIndex, Define.eNpcTalkCondition.normal);

            string strTalk = string.Empty;

            strTalk = foundation.NrTSingleton<TableText>.Instance.GetText(tableTalk.LangType, tableTalk.LangIndex);

			messageBox.SetMessage(strTalk, string.Empty, TutorialManager.eMessageType.Npc, i32TalkIndex);
        }
        else
        {
            messageBox.Close();
        }
    }
    
    /// <summary>
    /// The saved camera clear flag is restored before the tutorial check, so both exit branches put
    /// it back.
    /// </summary>
    public void BtnClick_Close()
    {
        UIFormManager.Instance.MoveBackTitle();

        NrAudioClipDownloaded.CloseSound_Building();

        foundation.NrTSingleton<TableNPC_Talk_Audio>.Instance.PlayTalkAudio(Define.NPC_Building.PUB, Define.NPC_Building_Action.BYE);


        foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags = eCameraClearFlag;

        // Runs only when no tutorial is active and the step is 99. If defense slot 0 holds hero ID
        // 0, slots 0–6 are filled from inventory indices 0–6 and sent; with seven heroes, the
        // request carries their seven IDs. The lobby stage is then pushed. In every case the
        // tutorial is flagged on and the method returns, skipping the fade-out and roulette close
        // below.
        if (TutorialManager.Instance.UsingTutorial == false && User.Instance.m_EventTrigger.TutorialStep == 99)
        {
            // The single pooled object is reused for every GetHerobyIdx call and released before
            // the return.
            clHeroInfo tmpHeroInfo      = Core.Memory.ObjectPools.Acquire<clHeroInfo>();
            cl_BATTLESTATE_HERO battle  = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_DefenseBattle);
            
            if (battle.i64HeroID[0] == 0)
            {
                User.clBattleState_Info info    = new User.clBattleState_Info();
                info.i32BattleStateType         = (int)eBattleStateType.eBattleStateType_DefenseBattle;

                for (int i = 0; i < 7; ++i)
                {
                    User.Instance.HerosInvetory.GetHerobyIdx( (short)i, ref tmpHeroInfo);
                    battle.i64HeroID[i] = tmpHeroInfo.i64HeroID;
                    info.arrI64HeroID[i] = battle.i64HeroID[i];
                }

                User.Instance.Send_GS_BATTLESTATE_HERO_REQ(info);

                {
                    InHouse.Framework.StageSystem.PushStage<GameStage.StgLobby>(false);
                }
            }
            TutorialManager.Instance.UsingTutorial = true;

            Core.Memory.ObjectPools.Release(tmpHeroInfo);
            return ; // 튜토리얼 진행하도록
        }


        UILobby.Instance.ExitBuildingFadeInOut();

        TweenPosition tween_Camera =foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.GetComponent<TweenPosition>();

        if( null != tween_Camera)
        {
            // Drops pending finish callbacks so a tween that is still running cannot re-enable
            // rotation or open the roulette after the exit.
            tween_Camera.onFinished.Clear();
        }

        _uiLuckyRoulette.Close();

        UIHeroMessageBox messageBox = UIFormManager.Instance.GetUIForm<UIHeroMessageBox>("HeroTalkBox", "UI Root (2D)");

        messageBox.HideMessage(TutorialManager.eMessageType.Max);
    }

    /// <summary>
    /// The engine's close callback routes through the same exit path as the title's back button.
    /// </summary>
    public override void CallbackClose()
    {
        BtnClick_Close();    
    }

    /// <summary>
    /// Skips the tween: SetPubState with isMovingDirect snaps the camera and opens the roulette
    /// immediately in direct mode.
    /// </summary>
    public void OnRoulette_Direct()
    {
        foundation.NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.Pub, false);

        SetPubState(ePubState.eRoulette, true);
    }

    /// <summary>
    /// On this tweened path, the roulette form opens only when the camera move finishes, in
    /// _onFInishMoveCamera_Roulette.
    /// </summary>
    void _onRoulette()
    {
        foundation.NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.Pub, false);

        SetPubState(ePubState.eRoulette);
    }

    /// <summary>
    /// The friends list opens as a separate form. eFriend hides the menu and message box, but
    /// neither camera switch handles it, so the camera stays where it is.
    /// </summary>
    void _onFriend()
    {
        UIFormManager.Instance.OpenUIForm<UIFriend>("Lobby_Community_FriendsList", TsLoadRequest.LoadType.None, "UI Root (2D)");

        SetPubState(ePubState.eFriend);

        User.Instance.ContentsType = Define.eContentsType.Inn;
    }

    /// <summary>
    /// Sets the UI for the state first, then moves the camera. For example, eRoulette hides the
    /// menu and message box; with isMovingDirect false it tweens over one second, and with true it
    /// clears pending tween callbacks and places the camera instantly. eRouletteCutscene and other
    /// values change nothing.
    /// </summary>
    public void SetPubState(ePubState pubState, bool isMovingDirect = false)
    {
        switch (pubState)
        {
            case ePubState.eMain:
                {
                    _trButtons.gameObject.SetActive(true);

                    SetBottomMenuOnOff(true);
                }
                break;

            case ePubState.eRoulette:
            case ePubState.eFriend:
                {
                    _trButtons.gameObject.SetActive(false);

                    SetBottomMenuOnOff(false);
                }
                break;

            case ePubState.eRouletteCutscene:
                {
                }
                break;

            default:
                {

                }
                break;
        }

        if (isMovingDirect == true)
        {
            // Clearing callbacks first stops a pending tween's finish handler from running after
            // the direct placement.
            TweenPosition tween_Camera = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.GetComponent<TweenPosition>();

            if (null != tween_Camera)
            {
                tween_Camera.onFinished.Clear();
            }

            _setCameraMove_Direct(pubState);
        }
        else
        {
            _setCameraMove(pubState);
        }
    }

    /// <summary>
    /// Only eMain and eRoulette move the camera; eFriend, eRouletteCutscene and any other value
    /// leave it in place.
    /// </summary>
    void _setCameraMove(ePubState pubState)
    {
        switch (pubState)
        {
            case ePubState.eMain:
                {
                    _setCameraMove_Main();
                }
                break;

            case ePubState.eRoulette:
                {
                    _setCameraMove_Roulette();
                }
                break;

            case ePubState.eRouletteCutscene:
                {
                }
                break;

            default:
                {

                }
                break;
        }
    }

    /// <summary>
    /// eMain still tweens here because there is no direct placement for it; only eRoulette snaps.
    /// </summary>
    void _setCameraMove_Direct(ePubState pubState)
    {
        switch (pubState)
        {
            case ePubState.eMain:
                {
                    _setCameraMove_Main();
                }
                break;

            case ePubState.eRoulette:
                {
                    _setCameraMove_Direct_Roulette();

                    foundation.NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.Pub, false);

                    // Opens the roulette form right after the snap and marks it as opened
                    // directly.
                    _uiLuckyRoulette.Open();

                    _uiLuckyRoulette.IsDirectTrue();
                }
                break;

            case ePubState.eRouletteCutscene:
                {
                }
                break;

            default:
                {

                }
                break;
        }
    }

    /// <summary>
    /// Finish callback for the main move. It restores rotation control and returns the position
    /// tween to local space for later tweens.
    /// </summary>
    void _onFInishMoveCamera_Main()
    {
        foundation.NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.Pub, true);

        TweenPosition tween_Camera = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.GetComponent<TweenPosition>();

        if( null != tween_Camera )
        {
            tween_Camera.worldSpace  = false;
        }
    }

    /// <summary>
    /// Finish callback for the roulette move. It keeps rotation off and only at this point opens
    /// the roulette form.
    /// </summary>
    void _onFInishMoveCamera_Roulette()
    {
        foundation.NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.Pub, false);
        _uiLuckyRoulette.Open();
    }

    /// <summary>
    /// Tweens rotation and world position over one second, from the current pose to the pub pose
    /// stored in ViewUIManager. Rotation control stays off until the finish callback runs. Tween
    /// components are added to the camera on first use and reused afterwards.
    /// </summary>
    void _setCameraMove_Main()
    {
        foundation.NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.Pub, false);

        Vector3 v3_Rotation = foundation.NrTSingleton<ViewUIManager>.Instance.GetCameraRotation(  Define.eViewUICameraPosition.Pub);
        Vector3 v3_Position = foundation.NrTSingleton<ViewUIManager>.Instance.GetCameraPosition(Define.eViewUICameraPosition.Pub);


        // 회전
        TweenRotation tween_Rot_Camera = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.GetComponent<TweenRotation>();
        if ( null == tween_Rot_Camera)
        {
            tween_Rot_Camera = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.gameObject.AddComponent<TweenRotation>();
        }

        // localEulerAngles lies in 0–360, so angles above 180 are shifted to negatives. For
        // example, a current yaw of 350 becomes -10, and a tween to 0 then turns 10 degrees
        // instead of 350.
        tween_Rot_Camera.from = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform.localEulerAngles;
        if (tween_Rot_Camera.from.x > 180)
            tween_Rot_Camera.from.x -= 360f;

        if (tween_Rot_Camera.from.y > 180)
            tween_Rot_Camera.from.y -= 360f;

        if (tween_Rot_Camera.from.z > 180)
            tween_Rot_Camera.from.z -= 360f;

        // The target is normalized the same way, so both ends share the -180 to 180 range.
        tween_Rot_Camera.to = v3_Rotation;

        if (tween_Rot_Camera.to.x > 180)
            tween_Rot_Camera.to.x = v3_Rotation.x - 360f;

        if (tween_Rot_Camera.to.y > 180)
            tween_Rot_Camera.to.y = v3_Rotation.y - 360f;

        if (tween_Rot_Camera.to.z > 180)
            tween_Rot_Camera.to.z = v3_Rotation.z - 360f;

        tween_Rot_Camera.delay = 0f;
        tween_Rot_Camera.duration = 1f;
        tween_Rot_Camera.style = UITweener.Style.Once;
        tween_Rot_Camera.ResetToBeginning();
        tween_Rot_Camera.PlayForward();

        // 위치
        TweenPosition tween_Pos_Camera = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.GetComponent<TweenPosition>();
        if (null == tween_Pos_Camera)
        {
            tween_Pos_Camera = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.gameObject.AddComponent<TweenPosition>();
        }

        // This move runs in world space, unlike the roulette move; _onFInishMoveCamera_Main and
        // Close set worldSpace back to false.
        tween_Pos_Camera.from = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform.position;
        tween_Pos_Camera.worldSpace = true;
        tween_Pos_Camera.to = v3_Position;
        tween_Pos_Camera.duration = 1f;
        tween_Pos_Camera.ResetToBeginning();
        // Clearing before adding keeps exactly one finish handler, so repeated calls do not stack
        // callbacks.
        tween_Pos_Camera.onFinished.Clear();
        tween_Pos_Camera.AddOnFinished(_onFInishMoveCamera_Main);
        tween_Pos_Camera.PlayForward();
    }

    /// <summary>
    /// Same one-second rotation and position tween as the main move, but to a fixed zero rotation
    /// and a fixed local position in local space, finishing with _onFInishMoveCamera_Roulette.
    /// </summary>
    void _setCameraMove_Roulette()
    {
        foundation.NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.Pub, false);

        Vector3 v3_Rotation = new Vector3(0, 0, 0);
        Vector3 v3_Position = new Vector3(88214f, 2769f, 4357f);


        // 회전
        TweenRotation tween_Rot_Camera = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.GetComponent<TweenRotation>();
        if (null == tween_Rot_Camera)
        {
            tween_Rot_Camera = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.gameObject.AddComponent<TweenRotation>();
        }

        tween_Rot_Camera.from = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform.localEulerAngles;
        if (tween_Rot_Camera.from.x > 180)
            tween_Rot_Camera.from.x -= 360f;

        if (tween_Rot_Camera.from.y > 180)
            tween_Rot_Camera.from.y -= 360f;

        if (tween_Rot_Camera.from.z > 180)
            tween_Rot_Camera.from.z -= 360f;

        tween_Rot_Camera.to = v3_Rotation;

        if (tween_Rot_Camera.to.x > 180)
            tween_Rot_Camera.to.x = v3_Rotation.x - 360f;

        if (tween_Rot_Camera.to.y > 180)
            tween_Rot_Camera.to.y = v3_Rotation.y - 360f;

        if (tween_Rot_Camera.to.z > 180)
            tween_Rot_Camera.to.z = v3_Rotation.z - 360f;

        tween_Rot_Camera.delay = 0f;
        tween_Rot_Camera.duration = 1f;
        tween_Rot_Camera.style = UITweener.Style.Once;
        tween_Rot_Camera.ResetToBeginning();
        tween_Rot_Camera.PlayForward();

        // 위치
        TweenPosition tween_Pos_Camera = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.GetComponent<TweenPosition>();
        if (null == tween_Pos_Camera)
        {
            tween_Pos_Camera = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.gameObject.AddComponent<TweenPosition>();
        }

        // The local start position pairs with worldSpace false, so from and to are both in the
        // parent's space.
        tween_Pos_Camera.from = foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform.localPosition;
        tween_Pos_Camera.worldSpace = false;
        tween_Pos_Camera.to = v3_Position;
        tween_Pos_Camera.duration = 1f;
        tween_Pos_Camera.ResetToBeginning();
        tween_Pos_Camera.onFinished.Clear();
        tween_Pos_Camera.AddOnFinished(_onFInishMoveCamera_Roulette);
        tween_Pos_Camera.PlayForward();
    }

    /// <summary>
    /// Places the camera instantly through ViewUIManager.SetCamera at a fixed position and zero
    /// rotation, with rotation control off.
    /// </summary>
    void _setCameraMove_Direct_Roulette()
    {
        foundation.NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.Pub, false);

        Vector3 v3_Rotation = new Vector3(0, 0, 0);
        Vector3 v3_Position = new Vector3(240.0389f, 2.691667f, 12.10278f);

        foundation.NrTSingleton<ViewUIManager>.Instance.SetCamera(v3_Position, v3_Rotation);
    }

    /// <summary>
    /// Maps a server result code onto the roulette UI. R_OK starts the spin only for non-null item
    /// data whose unique is above 0, and REJECT_REQUEST does nothing. The two roulette success
    /// codes, ERROR and any unknown code show a notice for 2.5 seconds and refresh the roulette
    /// info.
    /// </summary>
    public void SetRouletteResult(Int32 i32Result, cl_ITEM_DATA clItemData, Int64 i64ItemCount_NowGet, Int16 i16SlotIdx)
    {
        switch ((eRESULT)i32Result)
        {
            case eRESULT.R_OK: // 성공
                {
                    if ( null != clItemData && clItemData.clItem.i32ItemUnique > 0 )
                    {
                        OpenRouletteItem(clItemData, i64ItemCount_NowGet, i16SlotIdx);
                    }
                }
                break;

            case eRESULT.REJECT_REQUEST:
                break;

            case eRESULT.ITEM_ROULETTE_NORMAL_SUCCESS:
                UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1851"), 2.5f);
                _uiLuckyRoulette.RefreshRouletteInfo();
                break;
            
            case eRESULT.ITEM_ROULETTE_FLICK_SUCCESS:
                UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1849"), 2.5f);
                _uiLuckyRoulette.RefreshRouletteInfo();
                break;

            // 에러
            case eRESULT.ERROR:
                // ERROR and default share the same notify text, so an unknown code is shown as a
                // generic error.
                UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("352"), 2.5f);
                _uiLuckyRoulette.RefreshRouletteInfo();
                break;

            default:
                UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("352"), 2.5f);
                _uiLuckyRoulette.RefreshRouletteInfo();
                break;
        }
    }

    /// <summary>
    /// Hands the won item, its count and its slot to the roulette form, which runs the spin.
    /// </summary>
    public void OpenRouletteItem(cl_ITEM_DATA clItemData, Int64 i64ItemCount_NowGet, Int16 i16SlotIdx)
    {
        _uiLuckyRoulette.StartRoulette(clItemData, i64ItemCount_NowGet, i16SlotIdx);
    }
}
