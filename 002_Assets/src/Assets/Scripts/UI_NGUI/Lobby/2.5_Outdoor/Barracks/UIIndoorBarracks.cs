/*
 * Runs the barracks indoor screen. Open switches the view UI and lobby to the barracks, plays
 * ambient and greeting audio and loads a fixed NPC line. It then shows the bottom menu with that
 * line, closes a PVP lobby left open, sets the title with _click_Close as its back handler and
 * switches the view camera to a black solid clear. The Militia, Test Battle and Camp buttons hide
 * the bottom menu; Test Battle also closes this form and opens the defense stage list.
 * _click_Close picks between a fade exit and a direct close, then restores the camera flags saved
 * in Open.
 */
using Teldetec.Framework;
using MelreLix;
using foundation;

public class UIIndoorBarracks : UIForm
{
    UITexture m_txNPC;
    UITexture m_txNPC_Down;
    UILabel m_lbName;
    UILabel m_lbNPCText;

    UIButton m_btMilitia;
    UIButton m_btTestBattle;
    UIButton m_btCamp;

    /// <summary>
    /// Holds the view camera's clear flags from before Open replaced them; _click_Close puts them
    /// back at its end.
    /// </summary>
    private UnityEngine.CameraClearFlags eCameraClearFlag = UnityEngine.CameraClearFlags.Depth;

    UnityEngine.Transform _trBottomMenu;
    UnityEngine.Transform _viewportTopLeft;
    UnityEngine.Transform _viewportBottomRight;

    
    /// <summary>
    /// NPC index and its talk text, set in Open and used by SetBottomMenuOnOff when it shows the
    /// NPC message.
    /// </summary>
    int m_i32NPCINdex = 0;
    string m_strNPCText = string.Empty;
    
    public UIButton MilitiaButton { get { return m_btMilitia; } }//닫은 후 Enable해주기 위해서 사용됨.
    public UIButton TestBattleButton { get { return m_btTestBattle; } }//닫은 후 Enable해주기 위해서 사용됨.
    public UIButton CampButton { get { return m_btCamp; } }//닫은 후 Enable해주기 위해서 사용됨.

    public override void BindUIControls()
    {
        BindControl(ref m_txNPC, "Texture_NPCImg");
        BindControl(ref m_txNPC_Down, "Texture_NPCImg_Down");

        BindControl(ref m_btMilitia, "Btn_Militia");
        BindControl(ref m_btTestBattle, "Btn_TestBattle");
        BindControl(ref m_btCamp, "Btn_Camp");
        BindControl(ref _trBottomMenu, "Anchor_Bottom");

        BindControl(ref m_lbName, "Label_NPC_Name");
        BindControl(ref m_lbNPCText, "Label_NPC_Text");

        BindControl(ref _viewportTopLeft, "Anchor_TopLeft");
        BindControl(ref _viewportBottomRight, "Anchor_BottomRight");
    }

    public override void BindUIEvents()
    {
        BindEvent(m_btMilitia, Click_Militia);
        BindEvent(m_btTestBattle, Click_TestBattle);
        BindEvent(m_btCamp, Click_Camp);
    }

    public override void Open()
    {
        base.Open();

        NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Barracks, _viewportTopLeft, _viewportBottomRight);
        NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.Barrack, true);

        UILobbyMain uiLobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3");
        if (uiLobbyMain != null)
        {
            uiLobbyMain.SwitchUI_PlayerLocation(Teldetec.COMMON.ePlayerLocation.Location_Barracks);
        }

        UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo");

        TsAudioManager.Instance.AudioContainer.RequestAudioClip
        (
            "AMB", "BAR", "OPEN", true,
            NrAudioClipDownloaded.OnAudioDownloadLoop_Building
        );

        // The greeting line is skipped while the tutorial step is 1.
        if (User.Instance.m_EventTrigger.TutorialStep != 1)
        {
            NrTSingleton<TableNPC_Talk_Audio>.Instance.PlayTalkAudio(Define.NPC_Building.BARRACKS, Define.NPC_Building_Action.GREETING);
        }

        m_i32NPCINdex = 20004;

        NrTableNpc_Talk tableNpcTalk = NrTSingleton<TableNpc_Talk>.Instance.Get(m_i32NPCINdex, Define.eNpcTalkCondition.normal);
        // The text is loaded before the SetBottomMenuOnOff(true, true) call below, which shows it
        // in the talk box.
        m_strNPCText = NrTSingleton<TableText>.Instance.GetText(tableNpcTalk.LangType, tableNpcTalk.LangIndex);

        SetBottomMenuOnOff(true, true);

        NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);

        NGUITools.SetActive(m_btMilitia.gameObject, false);

        User.Instance.ContentsType = Define.eContentsType.Barracks;
        
        User.Instance.IsEnterBuilding = true;

        UIPVP_LobbyMain uiPVP_LobbyMain = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
        // If a PVP lobby is still active, it is closed along with any active challenge form, and
        // the user info panel is reopened and given SetActionPower with NORMAL_BATTLE and false.
        if( uiPVP_LobbyMain != null && uiPVP_LobbyMain.gameObject.activeInHierarchy )
        {
            UIFormManager.Instance.CloseUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");//다른 Indoor Building에서 PVP가 열려 있었을 경우 닫음.

            UILobbyChallenge uiLobbyChallendge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
            if(uiLobbyChallendge != null && uiLobbyChallendge.gameObject.activeInHierarchy)
            {
                UIFormManager.Instance.CloseUIForm<UILobbyChallenge>("Lobby_Challenge");
            }

            UILobbyUserInfo uiUserInfo = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo");
            if (uiUserInfo != null)
            {
                uiUserInfo.SetActionPower(Teldetec.COMMON.eACTIONPOWER_TYPE.NORMAL_BATTLE, false);
            }
        }

        UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface("49"), _click_Close, name);
        NGUITools.SetActive(m_btMilitia.gameObject, false);

        if (UILobby.Instance.EnterContent == Teldetec.COMMON.eENTERCONTENT.CAMP)//Indoor로 들어가지 않고 바로 캠프로 가는 경우 체크.
        {
            // Resetting EnterContent first means later opens show the indoor screen unless CAMP is
            // set again; Click_Camp then opens the camp form and hides the bottom menu.
            UILobby.Instance.EnterContent = Teldetec.COMMON.eENTERCONTENT.BARRACKS;

            Click_Camp();
        }
        UILobby.Instance.SetMainCamera( false );

        NrTSingleton<ViewUIManager>.Instance.SetPostSmith();

        // The current flags are saved before they are replaced, so closing can put the previous
        // camera setting back.
        eCameraClearFlag = NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags;
        NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags = UnityEngine.CameraClearFlags.SolidColor;
        NrTSingleton<ViewUIManager>.Instance.ViewCamera.backgroundColor = new UnityEngine.Color(0,0,0,1);

        UIOptionControl.RefreshSoundSetting();
    }

    public void Click_Close()
    {
        _click_Close();
    }

    private void _click_Close()
    {
        NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.Barrack, false);

        UIFormManager.Instance.MoveBackTitle();

        UIHeroMessageBox uiMessageBox = UIFormManager.Instance.FindUIForm<UIHeroMessageBox>("HeroTalkBox");//Hide HeroTalkBox
        if (uiMessageBox != null)
            uiMessageBox.HideMessage(TutorialManager.eMessageType.Max, false);

        foundation.NrTSingleton<TableNPC_Talk_Audio>.Instance.PlayTalkAudio(Define.NPC_Building.BARRACKS, Define.NPC_Building_Action.BYE);
        NrAudioClipDownloaded.CloseSound_Building();

        // Starts true and is cleared when the stage select or challenge form is active. True exits
        // the building with a fade; false closes this form directly and switches the view UI back
        // to the lobby.
        bool isExitedBarracksAnim = true;

        UIBattleStageSelect uiBattleStageSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
        if (uiBattleStageSelect != null && uiBattleStageSelect.gameObject.activeSelf)//Btn_TestBattle_Back 버튼을 누른 후 Enter를 누르는 경우 Main으로 Close 호출이 2번 발생하기 때문에 체크.)
        {
            // Reopens the lobby main form and turns its bottom right and left menus on.
            UILobbyMain uiLobbyMain = UIFormManager.Instance.OpenUIForm<UILobbyMain>("Lobby_Main3");
            if (uiLobbyMain != null)
            {
                uiLobbyMain.SetBottomRightMenu(true, 0);
                uiLobbyMain.SetLeftMenu(true);
            }
            isExitedBarracksAnim = false;
        }
        
        UILobbyChallenge uiChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
        if (uiChallenge != null && uiChallenge.gameObject.activeSelf)
        {
            isExitedBarracksAnim = false;

            UILobbyContent_Achievement uiAchievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
            if (uiAchievement != null)
                uiAchievement.SetLeftMenu(true);

            // The user info panel opened in Open is closed when leaving toward the challenge form.
            UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");
        }

        if (isExitedBarracksAnim)//Main으로 돌아간 경우는 강제로 닫는다.
        {
            UILobby.Instance.ExitBuildingFadeInOut();
            User.Instance.IsEnterBuilding = false;
        }
        else
        {
            Close();

            NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby);
        }

        // These resets run on both exit paths.
        User.Instance.ContentsType = Define.eContentsType.None;

        UILobby.Instance.SetMainCamera( true );
        NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags = eCameraClearFlag;
    }

    private void Click_Militia()
    {
        SetBottomMenuOnOff(false, true);
    }

    //Test Battle
    private void Click_TestBattle()
    {
        SetBottomMenuOnOff(false, true);

        UIHeroMessageBox uiMessageBox = UIFormManager.Instance.FindUIForm<UIHeroMessageBox>("HeroTalkBox");//Hide HeroTalkBox
        if (uiMessageBox != null)
            uiMessageBox.HideMessage(TutorialManager.eMessageType.Max, false);

        NrAudioClipDownloaded.CloseSound_Building();
        // Close also closes the talk box and camp form before the stage list opens, and the stage
        // list is filled only through SetStageInfo.
        Close();
        GoDefenseBattle();
    }

    private void GoDefenseBattle()
    {
        // Opened under the "UI Root (2D)" root; a null result skips filling.
        UIDefense_Stage_Info uiDefenseStageInfo = UIFormManager.Instance.OpenUIForm<UIDefense_Stage_Info>("Defense_Stage_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (uiDefenseStageInfo != null)
            uiDefenseStageInfo.SetStageInfo();
    }

    public void SetBottomMenuOnOff(bool bValue, bool bNPCView)
    {
        // OpenUIForm is used rather than FindUIForm, so the talk box is brought up even when the
        // call is to hide it; if none is returned, the menu is left unchanged.
        UIHeroMessageBox uiMessageBox = UIFormManager.Instance.OpenUIForm<UIHeroMessageBox>("HeroTalkBox");
        if (uiMessageBox == null)
            return;

        if (bValue)
        {
            uiMessageBox.SetMessage(m_strNPCText, string.Empty, TutorialManager.eMessageType.Npc, m_i32NPCINdex);
            _trBottomMenu.gameObject.SetActive(true);
            _viewportTopLeft.gameObject.SetActive(true);
        }
        else
        {
            // With bNPCView true only the NPC message box is hidden; with false, HideMessage is
            // called with the Max type instead.
            if (bNPCView)
            {
                uiMessageBox.OnlyHideMessageBox(eHeroMessageBoxType.Npc);
            }
            else
            {
                uiMessageBox.HideMessage(TutorialManager.eMessageType.Max, false);
            }
            _trBottomMenu.gameObject.SetActive(false);
            _viewportTopLeft.gameObject.SetActive(false);
        }
    }

    public override void Close()
    {
        base.Close();

        // Closing the talk box and camp form here keeps them from staying open after the barracks
        // form is gone.
        UIFormManager.Instance.CloseUIForm<UIHeroMessageBox>("HeroTalkBox");
        UIFormManager.Instance.CloseUIForm<UILobby_Camp_Main>("Lobby_Camp_Main");

        UIOptionControl.RefreshSoundSetting();
    }

    public override void CallbackClose()
    {
        // Framework close requests take the same path as the title's back handler.
        _click_Close();
    }

    public void Click_Camp()
    {
        UIFormManager.Instance.OpenUIForm<UILobby_Camp_Main>("Lobby_Camp_Main");
        SetBottomMenuOnOff(false, true);
    }
}
