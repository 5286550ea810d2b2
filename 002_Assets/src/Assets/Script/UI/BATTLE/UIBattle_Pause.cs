/*
 * A pause dialog for battles. Open freezes input and, outside PVP, the battle timer. In single
 * battles it also pauses every living actor. It hides the character, battle-main and
 * raid-contribute forms, notes in flags which ones were visible, and blurs the screen. Close
 * reopens the noted forms unless the battle has already finished, and removes the blur. Exit
 * switches the dialog to an Ok/Cancel confirmation. Ok sends the room-out request that fits the
 * battle type. Cancel and CallbackClose either return to the first state or resume play, depending
 * on whether the confirmation is showing.
 */
using System.Collections.Generic;

using UnityEngine;

using MelreLix;
using foundation;
using Teldetec.Framework.Stage;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.BATTLE;
using PROTOCOL.GAME;
using Core.Memory;
using Core;

internal class UIBattle_Pause : UIForm
{

    private UIButton _buttonPlay = null;
    private UIButton _buttonExit = null;
    private UIButton _buttonOk = null;
    private UIButton _buttonCancel = null;
    private UILabel _labelDesc = null;
    private UILabel _labelSubTitle = null;
    private UILabel _labelButtonExit = null;

    /// <summary>
    /// Each flag is set by Open only when it hid that form, so Close reopens just those forms;
    /// Close clears a flag once its form is reopened.
    /// </summary>
    bool _isShowCharUI = false;
    bool _isShowBattleMainUI = false;
    bool _isShowContribute = false;

    /// <summary>
    /// True from a successful Open until the next Close.
    /// </summary>
    public bool _isOpen = false;
    /// <summary>
    /// True while the Ok/Cancel confirmation is shown; CallbackClose uses it to choose between
    /// resuming and backing out of the confirmation.
    /// </summary>
    bool _isWarningGotoLobby = false;

    /// <summary>
    /// Set through BlockBattlePause; while true, Open closes the form at once instead of showing
    /// it.
    /// </summary>
    public bool islocked = false;
    public UIBattle_Pause()
    {
    }

    public override void BindUIControls()
    {
        BindControl<UIButton>(ref _buttonPlay, "Btn_Play");
        BindControl<UIButton>(ref _buttonExit, "Btn_Exit");

        BindControl<UIButton>(ref _buttonOk, "Btn_Ok");
        BindControl<UIButton>(ref _buttonCancel, "Btn_Cancel");

        BindControl<UILabel>(ref _labelDesc, "Label_Desc");
        BindControl<UILabel>(ref _labelSubTitle, "Label_SubTitle");
        BindControl<UILabel>(ref _labelButtonExit, "Label_Exit");
    }

    public override void BindUIEvents()
    {
        BindEvent(_buttonPlay, new EventDelegate.Callback(ButtonClick_Play));
        BindEvent(_buttonExit, new EventDelegate.Callback(ButtonClick_Exit));
        BindEvent(_buttonOk, new EventDelegate.Callback(ButtonClick_Ok));
        BindEvent(_buttonCancel, new EventDelegate.Callback(ButtonClick_Cancel));
    }

    public void BlockBattlePause(bool isLock)
    {
        islocked = isLock;
    }

    public override void Open()
    {
        // A blocked open skips everything below: no pause, no timer stop, no forms hidden, no
        // blur.
        if (islocked)
        {
            Close();
            return;
        }

        base.Open();

        _isOpen = true;
        _isWarningGotoLobby = false;

        // Reset to the first state, because an earlier Exit may have left the confirmation buttons
        // and description visible.
        _buttonPlay.gameObject.SetActive(true);
        _buttonExit.gameObject.SetActive(true);

        _buttonOk.gameObject.SetActive(false);
        _buttonCancel.gameObject.SetActive(false);

        _labelDesc.gameObject.SetActive(false);

        // 배틀 일시 정지
        InputUtility.GamePause(eBattleRoomPause.eBattleRoom_Pause_Option);


        // PVP, guild PVP and PVP practice only pause input here; the battle timer and actors keep
        // running, and the exit button gets its own text.
        if (User.Instance.IsBattlePVP() || User.Instance.IsBattleGuildPVP() || User.Instance.IsBattlePVP_Practice())
        {
            _labelButtonExit.text = TableText.Instance.GetTextByInterface("1765");
        }
        else
        {
            BattleTimer.Instance.Stop();
            if (User.Instance.IsBattleSingle())
            {
                // Null, dead or incompletely set up actors are skipped. ButtonClick_Play undoes
                // the same four calls with the same filter.
                List<Actor> Actors = ActorManager.Instance.GetAllActorList();

                for (int i = 0; i < Actors.Count; i++)
                {
                    if (Actors[i] == null) continue;
                    if (Actors[i].PlayData == null) continue;
                    if (Actors[i].PlayData.isDie()) continue;
                    if (Actors[i].SkillMgr == null) continue;
                    if (Actors[i].MonoSpuSingle == null) continue;

                    Actors[i].SkillMgr.AllCoolTimeStop(true);
                    Actors[i].TimerPause(true);
                    Actors[i].MonoSpuSingle.TimerPause(true);
                    Actors[i].PlayData.SetPauseBnD(true);
                }
                if(ActorManager.Instance.GetUICharacters != null)
                {
                    ActorManager.Instance.GetUICharacters.PauseTagCoolTime(true);
                }

                // Paired with StopBattleOutTime in Close for single battles.
                Net_GameCheck.Instance.StartBattleOutTime(false);
                // The community chat window is closed during a community boss pause and reopened
                // by Close.
                if (User.Instance.eRoomType == eBattleRoomType.BRT_COMMUNITY_BOSS)
                {
                    UIFormManager.Instance.CloseUIForm<UIChattingWindow>("Lobby_Community_Chatting");
                }
            }

            _labelButtonExit.text = TableText.Instance.GetTextByInterface("858");
        }

        if (Battle.Instance != null)
        {
            // Cleared again only in ButtonClick_Play, not in Close.
            Battle.Instance.StopTimer = true;
        }

        _isShowCharUI = false;
        _isShowBattleMainUI = false;

        // A form is hidden only if it is currently active, so a form that was already closed is
        // not reopened later.
        UICharacters charUI = UIFormManager.Instance.FindUIForm<UICharacters>("CHARACTERS");
        if(charUI != null && charUI.gameObject.activeInHierarchy)
        {
            _isShowCharUI = true;
            UIFormManager.Instance.CloseUIForm<UICharacters>("CHARACTERS");
        }

        UIBattle_Main battlemainUI = UIFormManager.Instance.FindUIForm<UIBattle_Main>("Battle_Main");
        if(battlemainUI != null && battlemainUI.gameObject.activeInHierarchy)
        {
            _isShowBattleMainUI = true;
            UIFormManager.Instance.CloseUIForm<UIBattle_Main>("Battle_Main");
        }

        UIBattle_Raid_Main_Contribute raidContri = UIFormManager.Instance.FindUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");
        if(raidContri != null && raidContri.gameObject.activeSelf)
        {
            _isShowContribute = true;
            UIFormManager.Instance.CloseUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");
        }

        // Turned off again at the end of Close.
        ShaderUtility.EnabledBlur(true);
    }

    public override void Close()
    {
        base.Close();

        _isOpen = false;

        // Once a PVP or level-up battle has finished, the remembered flags are dropped, so the
        // battle HUD forms are not reopened after the pause closes.
        if (User.Instance.IsBattlePVP() || User.Instance.IsBattleGuildPVP() || User.Instance.IsBattlePVP_Practice())
        {
            if (UIBattlePVP.Instance != null && UIBattlePVP.Instance.IsFinish)
            {
                _isShowCharUI = false;
                _isShowBattleMainUI = false;
                _isShowContribute = false;
            }
        }
        else if (User.Instance.IsBattleType(eBattleRoomType.BRT_LEVELUP))
        {
            if(UIBattle.Instance != null && UIBattle.Instance.IsBattleFinish)
            {
                _isShowCharUI = false;
                _isShowBattleMainUI = false;
                _isShowContribute = false;
            }
        }
        else if(User.Instance.IsBattleSingle())
        {
            // Counterpart of StartBattleOutTime in Open.
            Net_GameCheck.Instance.StopBattleOutTime();
            if (User.Instance.eRoomType == eBattleRoomType.BRT_COMMUNITY_BOSS)
            {
                UIFormManager.Instance.OpenUIForm<UIChattingWindow>("Lobby_Community_Chatting", TsLoadRequest.LoadType.None, "UI Root (2D)");
            }
        }

        if (_isShowCharUI)
        {
            UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS", TsLoadRequest.LoadType.None, "UI Root (2D)");
            _isShowCharUI = false;
        }
        if (_isShowBattleMainUI)
        {
            // The battle-main timer is shown again. The flag is cleared only when OpenUIForm
            // returns a form, so a failed open leaves it set for a later Close.
            UIBattle_Main battlemainUI = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (battlemainUI != null)
            {
                battlemainUI.ShowTimer(true);
                _isShowBattleMainUI = false;
            }
        }
        if (_isShowContribute)
        {
            UIFormManager.Instance.OpenUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute", TsLoadRequest.LoadType.None, "UI Root (2D)");
            _isShowContribute = false;
        }

        ShaderUtility.EnabledBlur(false);
    }

    /// <summary>
    /// Resumes input; outside PVP and PVP practice it also restarts the battle timer and, in single
    /// battles, unpauses the actors paused by Open. It then closes the dialog.
    /// </summary>
    public void ButtonClick_Play()
    {
        InputUtility.GameStart();
        if (!User.Instance.IsBattlePVP() && !User.Instance.IsBattlePVP_Practice())
        {
            BattleTimer.Instance.Play();

            if (User.Instance.IsBattleSingle())
            {
                List<Actor> Actors = ActorManager.Instance.GetAllActorList();

                for (int i = 0; i < Actors.Count; i++)
                {
                    if (Actors[i] == null) continue;
                    if (Actors[i].PlayData == null) continue;
                    if (Actors[i].PlayData.isDie()) continue;
                    if (Actors[i].SkillMgr == null) continue;
                    if (Actors[i].MonoSpuSingle == null) continue;

                    Actors[i].SkillMgr.AllCoolTimeStop(false);
                    Actors[i].TimerPause(false);
                    Actors[i].MonoSpuSingle.TimerPause(false);
                    Actors[i].PlayData.SetPauseBnD(false);
                }

                if(ActorManager.Instance.GetUICharacters != null)
                {
                    ActorManager.Instance.GetUICharacters.PauseTagCoolTime(false);
                }
            }
        }
        if (Battle.Instance != null)
        {
            Battle.Instance.StopTimer = false;
        }

        Close();
    }

    /// <summary>
    /// Switches to the confirmation state and picks its texts by mode: PVP, PVP practice, hard-mode
    /// map (which also replaces the subtitle) or the default. Setting _isWarningGotoLobby makes
    /// CallbackClose cancel the confirmation rather than resume.
    /// </summary>
    public void ButtonClick_Exit()
    {
        _buttonPlay.gameObject.SetActive(false);
        _buttonExit.gameObject.SetActive(false);

        _buttonOk.gameObject.SetActive(true);
        _buttonCancel.gameObject.SetActive(true);

        _labelDesc.gameObject.SetActive(true);

        // The bracketed hex prefix is an NGUI color code applied to the label text.
        _labelSubTitle.text = StringBuilder.StringFormat("[ffc09a]{0}", TableText.Instance.GetText("interface", "856"));
        if (User.Instance.IsBattlePVP())
        {
            _labelDesc.text = StringBuilder.StringFormat("[ffc09a]{0}\n", TableText.Instance.GetText("interface", "1766"));
        }
        else if (User.Instance.IsBattlePVP_Practice())
        {
            _labelDesc.text = StringBuilder.StringFormat("[ffc09a]{0}\n", TableText.Instance.GetText("interface", "2451"));
        }
        else if(COMMON_Type.IsHardMode(SpawnManager.Instance.CurrentBattleMapID))
        {
            _labelSubTitle.text = StringBuilder.StringFormat("[ffc09a]{0}", TableText.Instance.GetText("interface", "2572"));
            _labelDesc.text = StringBuilder.StringFormat("[ffc09a]{0}", TableText.Instance.GetText("interface", "2573"));
        }
        else
        {
            _labelDesc.text = StringBuilder.StringFormat("[ffc09a]{0}\n", TableText.Instance.GetText("interface", "860"));
        }
        _isWarningGotoLobby = true;
    }
    public void ButtonClick_Ok()
    {
        // Ok does nothing while a battle-end event is active; in that case Close is not called
        // either.
        if (EventManager.Instance.IsEventActive && EventManager.Instance.ActiveEventType == typeof(Event_BattleEnd))
            return;

        TsAudio.BGMFadeOut();

        // Single battles show a loading page on Android and turn off repeat battle before leaving.
        if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
        {
            if(TsPlatform.IsAndroid)
            {
                UIFormManager.Instance.OpenUIForm<UILoadingPage>("Loading_Renewal", TsLoadRequest.LoadType.None, "UI Root (2D)");
            }

            User.Instance.EnableRepeatBattle(false);

            // Reconnects first when the socket is down, or when it is connected but packet sending
            // is blocked. _SendBattleRoomOut is passed as the callback, so the leave request goes
            // out after the connection attempt.
            if (!BaseNet_Game.GetInstance().IsSocketConnected()
             || (BaseNet_Game.GetInstance().IsSocketConnected() && SendPacket.GetInstance().IsBlockSendPacket()))
            {
                NrAttemptLogin.Instance.ConnectGameServer(new EventDelegate.Callback(_SendBattleRoomOut));
            }
            else
            {
                _SendBattleRoomOut();
            }
        }
        else if (User.Instance.IsBattlePVP())
        {
            User.Instance.Send_BS_PVP_BATTLE_ROOM_DESTORY_REQ();
        }
        else if (User.Instance.IsBattlePVP_Practice())
        {
            User.Instance.Send_BS_PVP_BATTLE_ROOM_DESTORY_REQ();
        }
        else
        {
            // The pooled packet is filled with the room unique, sent, and released back to the
            // pool right after SendObject returns.
            BS_BATTLE_ROOM_OUT_REQ packet = ObjectPools.Acquire<BS_BATTLE_ROOM_OUT_REQ>();

            packet.Battleunique = User.Instance.BattleRoomUnique;

            SendBattlePacket.GetInstance().SendObject((int)PROTOCOL.BATTLE.PROTOCOL_BT.BS_BATTLE_ROOM_OUT_REQ, packet);

            ObjectPools.Release(packet);
        }

        // Runs for every mode, so the dialog closes even before a room-out reply arrives.
        TutorialManager.Instance.ClearActiveUI();
        Close();
    }

    /// <summary>
    /// Chooses the leave request by room type. Only the single-battle path in ButtonClick_Ok uses
    /// it, either directly or as a reconnect callback.
    /// </summary>
    private void _SendBattleRoomOut()
    {
        // Maze battles resume input before sending the maze finish request.
        if (User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_MAZE))
        {
            InputUtility.GameStart();
            User.Instance.Send_GS_MAZE_BATTLE_FINISH_REQ(false, 1);
        }
        else if (User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_MAZE))
        {
            InputUtility.GameStart();
            if (Battle.Instance != null)
            {
                Battle.Instance.Battle_Room_Out();
            }
            else
            {
                User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
            }
        }
        else if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_DEFENSE)
        {
            ActorManager.Instance.GetUIBattle_Main.BtnClick_GoToLobby(null);    // a defense is left by reporting its gold
        }
        else
        {
            //현재 게임 종룔
            User.Instance.Send_GS_BATTLE_ROOM_OUT_REQ(true, true);
        }
    }

    /// <summary>
    /// Restores the same control visibility that Open sets, leaving the game paused.
    /// </summary>
    public void ButtonClick_Cancel()
    {
        _buttonPlay.gameObject.SetActive(true);
        _buttonExit.gameObject.SetActive(true);

        _buttonOk.gameObject.SetActive(false);
        _buttonCancel.gameObject.SetActive(false);

        _labelDesc.gameObject.SetActive(false);

        _isWarningGotoLobby = false;
    }

    /// <summary>
    /// Handles a close request made without a button. If no confirmation is showing, it resumes the
    /// battle like Play. Otherwise it keeps the form open and only backs out of the confirmation.
    /// </summary>
    public override void CallbackClose()
    {
        if (_isWarningGotoLobby == false)
        {
            ButtonClick_Play();
        }
        else
        {
            // Clearing Closing keeps the pause dialog open while the confirmation is dismissed.
            this.Closing = false;
            ButtonClick_Cancel();
        }
    }

    /// <summary>
    /// Toggles only Play and Exit; the Ok/Cancel controls and description are left unchanged.
    /// </summary>
    public void ButtonOnOff(bool isOn)
    {
        _buttonPlay.gameObject.SetActive(isOn);
        _buttonExit.gameObject.SetActive(isOn);
    }
}
