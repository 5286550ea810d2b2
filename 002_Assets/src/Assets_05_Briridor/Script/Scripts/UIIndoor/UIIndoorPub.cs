/*
 * Shows the pub as a flat 2D screen: a background texture loaded from a platform-specific bundle,
 * an NPC talk line, and buttons that open hero management or request hero unlock info from the
 * server. Open caches the NPC text before SetBottomMenuOnOff displays it, then sets the
 * in-building state and the title. Close undoes that state and moves the audio listener back to
 * the lobby character. The second class binds no controls or events.
 */
using System;
using System.Text;
using UnityEngine;
using Teldetec.COMMON;
using foundation;
using PROTOCOL.GAME.ID;
using PROTOCOL.GAME;
public class UIIndoorPub : UIForm
{
    /// <summary>
    /// Read-only access to the buttons for other code; they are null until BindUIControls fills
    /// them.
    /// </summary>
    public UIButton ManageHeroButton { get { return _btnManageHero; } }
    public UIButton ComposeButton { get { return _btnCompose; } }
    public UIButton EmployButton { get { return _btnEmploy; } }

    UITexture _uiTextureBG;

    UITexture _uiTextureNPC;
    UITexture _uiTextureNPC_Down;

    UILabel   _labelName;
    UILabel   _labelNPCText;

    /// <summary>
    /// Cached talk text, set in Open. SetBottomMenuOnOff(true) shows it, so it must be loaded
    /// before that call or the message is empty.
    /// </summary>
    string    _NPCText = string.Empty;

    UIButton  _btnManageHero;
    UIButton  _btnCompose;
    UIButton  _btnEmploy;

    Transform _trBottomMenu;
    Transform _trPanelName;

    /// <summary>
    /// Talk index used both for the table lookup and as the id of the shown message.
    /// </summary>
    Int32 _NPCIndex;

    UIPanelTitle m_PanelTitle;

    public override void BindUIControls()
    {
        BindControl(ref _uiTextureBG, "Texture_IndoorImg");

        BindControl(ref _uiTextureNPC, "Texture_NPCImg");
        BindControl(ref _uiTextureNPC_Down, "Texture_NPCImg_Down");

        BindControl(ref _btnManageHero, "Btn_ManageHero");
        BindControl(ref _btnCompose,    "Btn_Compose");
        BindControl(ref _btnEmploy,     "Btn_Employ");

        BindControl(ref _trBottomMenu, "Anchor_Bottom");
        BindControl(ref _trPanelName, "Anchor_TopLeft");

        BindControl(ref _labelName, "Label_NPC_Name");
        BindControl(ref _labelNPCText, "Label_NPC_Text");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnManageHero, new EventDelegate.Callback(BtnClick_OpenManageHero));
        BindEvent(_btnCompose,    new EventDelegate.Callback(BtnClick_OpenCompose));
        BindEvent(_btnEmploy,     new EventDelegate.Callback(BtnClick_OpenEmploy));
    }

    /// <summary>
    /// Init only loads the background; the NPC text is not read until Open.
    /// </summary>
    public override void Init()
    {
        _LoadBGImage();
    }

    public override void Open()
    {
		UILobby.Instance.VerifyBuildingInfo(Define.eBuildingType.Pub);
		TsAudioManager.Instance.AudioContainer.RequestAudioClip("AMB", "BAR", "OPEN", true, NrAudioClipDownloaded.OnAudioDownloadLoop_Building);

		// Tutorial step 1 skips the greeting voice.
		if( User.Instance.m_EventTrigger.TutorialStep != 1 )
		{
			foundation.NrTSingleton<TableNPC_Talk_Audio>.Instance.PlayTalkAudio(Define.NPC_Building.PUB, Define.NPC_Building_Action.GREETING);
		}

        _NPCIndex   = 20001;

        NrTableNpc_Talk tableTalk   = foundation.NrTSingleton<TableNpc_Talk>.Instance.Get(_NPCIndex, Define.eNpcTalkCondition.normal);



        // Read before SetBottomMenuOnOff(true) below, which displays it.
        _NPCText       = foundation.NrTSingleton<TableText>.Instance.GetText(tableTalk.LangType, tableTalk.LangIndex);

        SetBottomMenuOnOff(true);

        foundation.NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);

        base.Open();



        User.Instance.ContentsType = Define.eContentsType.Pub;

        User.Instance.IsEnterBuilding = true;

        UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("43"), new UIPanelTitle.ClickDelegateBack(BtnClick_Close), this.gameObject.name);


        UILobbyMain lobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)");
        if( null != lobbyMain && true == lobbyMain.Visible )
        {
            lobbyMain.SwitchUI_PlayerLocation(ePlayerLocation.PLAYER_LOCATION_INDOOR_1LEVEL);
        }
		
	}

    public override void Close()
    {
        User.Instance.ContentsType = Define.eContentsType.None;

        User.Instance.IsEnterBuilding = false;

		if( null != User.Instance)
		{
			// Re-parents the audio listener to the lobby character at local zero once the pub
			// screen closes.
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

        base.Close();
    }

    /// <summary>
    /// Shows the menu and message, then calls base.Open. Unlike Open, it does not reload the NPC
    /// text, so it relies on an earlier Open having set _NPCText.
    /// </summary>
    public void Initialize()
    {
        SetBottomMenuOnOff(true);

        base.Open();
    }

    void _LoadBGImage()
    {
        // The path is "bundle/ui_image/bg/texture_lobby_indoor_pubbg", then the platform postfix,
        // then ".assetbundle".
        string platformPath = MelreLix.StringBuilder.StringFormat("{0}texture_lobby_indoor_pubbg{1}.assetbundle", "bundle/ui_image/bg/", TsPlatform.GetPlatformPostfix());

        Texture2D texture = MelreLix.ScreenUtility.GetTextureAtFile(platformPath, _uiTextureBG, null);

        // A failed load leaves the current texture in place.
        if( null != texture)
        {
            _uiTextureBG.mainTexture = texture;
        }
    }

    /// <summary>
    /// Opens the equipment form and hides this screen's menu and NPC message.
    /// </summary>
    public void BtnClick_OpenManageHero()
    {
        UIInventory_Equip2 theForm = UIFormManager.Instance.OpenUIForm<UIInventory_Equip2>("Lobby_EquipChange_2", TsLoadRequest.LoadType.None, "UI Root (2D)");

        SetBottomMenuOnOff(false);
    }

    public void BtnClick_OpenCompose()
    {
        
    }

    public void BtnClick_OpenEmploy()
    {
        // Returns without sending a request when the hero unlock limit applies.
        if (foundation.NrTSingleton<ContentLimit>.Instance.IsHeroUnlockLimit())
            return;

        // The pooled request object is released right after SendObject.
        GS_HEROUNLOCK_INFO_REQ info = Core.Memory.ObjectPools.Acquire<GS_HEROUNLOCK_INFO_REQ>();

        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_HEROUNLOCK_INFO_REQ, info);

        Core.Memory.ObjectPools.Release(info);

        SetBottomMenuOnOff(false);
    }


    /// <summary>
    /// Steps the title back, stops the building sound, plays the farewell voice, fades out and
    /// hides the NPC message. There is no camera or tutorial handling here.
    /// </summary>
    public void BtnClick_Close()
    {
        UIFormManager.Instance.MoveBackTitle();

        NrAudioClipDownloaded.CloseSound_Building();

        foundation.NrTSingleton<TableNPC_Talk_Audio>.Instance.PlayTalkAudio(Define.NPC_Building.PUB, Define.NPC_Building_Action.BYE);


        UILobby.Instance.ExitBuildingFadeInOut();

        UIHeroMessageBox messageBox = UIFormManager.Instance.GetUIForm<UIHeroMessageBox>("HeroTalkBox", "UI Root (2D)");

        messageBox.HideMessage(TutorialManager.eMessageType.Max);

        if (null != m_PanelTitle)
        {
        }
    }

    /// <summary>
    /// Returns early if the HeroTalkBox form cannot be opened. true shows the cached NPC line, the
    /// menu and the name panel, and reopens the title with BtnClick_Close as its back handler;
    /// false hides the message, the menu and the name panel.
    /// </summary>
    public void SetBottomMenuOnOff(bool bValue)
    {

        UIHeroMessageBox messageBox = UIFormManager.Instance.OpenUIForm<UIHeroMessageBox>("HeroTalkBox", TsLoadRequest.LoadType.None, "UI Root (2D)");

        if (null == messageBox)
            return;

        if (bValue == true)
        {
            messageBox.SetMessage(_NPCText, string.Empty, TutorialManager.eMessageType.Npc, _NPCIndex);

            _trBottomMenu.gameObject.SetActive(true);
            _trPanelName.gameObject.SetActive(true);

            UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("43"), new UIPanelTitle.ClickDelegateBack(BtnClick_Close), this.gameObject.name);
        }
        else
        {
            messageBox.HideMessage(TutorialManager.eMessageType.Max);

            _trBottomMenu.gameObject.SetActive(false);
            _trPanelName.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Slides the background to x = -243 when true or 243 when false over 0.5 seconds, keeping y
    /// and z, and plays the tween once.
    /// </summary>
    public void MoveTweenBG(Boolean bValue)
    {
        Vector3 v3Move = _uiTextureBG.transform.localPosition;
        if( bValue == true)
        {
            v3Move.x = -243;
        }
        else
        {
            v3Move.x = 243;
        }

        TweenPosition pos = TweenPosition.Begin(_uiTextureBG.gameObject, 0.5f, v3Move);

        pos.style = UITweener.Style.Once;
    }

    /// <summary>
    /// The close callback shares the title back-button path.
    /// </summary>
    public override void CallbackClose()
    {
        BtnClick_Close();
    }
}

public class UIIndoorPub_Shop : UIForm
{
    public override void BindUIControls()
    {

    }

    public override void BindUIEvents()
    {

    }
}
