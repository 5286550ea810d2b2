using System.Collections.Generic;
using foundation;
using InHouse.Framework;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using ServerStandIn;
using UnityEngine;
using Xunit;

// The start: the first scene's GameMain creates the stage system and the stages move on from StgStart;
// the login screen's own button then takes the game through the login and game servers into the lobby.
[Collection("Engine")]
public class StartTests
{
    static T Control<T>(UIForm form, string name) where T : Component
    {
        // Finds the named child under the form and returns its component of type T.
        return UIForm.FindControl(form.transform, name).GetComponent<T>();
    }

    // Job: the first scene's object enters the stages from StgStart in the order the code moves them,
    // each reading its data, and settles on the login screen without an exception on the way.
    [Fact]
    public void FirstSceneEntersTheStagesFromStgStartInTheOrderTheCodeMovesThem()
    {
        try
        {
            UILogin login = FromStart.ToLogin();
            // 120 frames are given for the stages to settle after the login screen shows.
            PlayerLoop.RunFrames(120);

            // Only these three stages are entered before the login screen; any other stage on the
            // way fails the order check.
            Assert.Equal(new string[] { "StgStart", "Stg1stSystemCheck", "StgLogin" }, FromStart.Entered.ToArray());
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
            // StgStart read the texts shown before the patch from their data file; the login screen shows them.
            Assert.True(TableTextBeforePatch.Instance.GetLoad);
            Assert.True(login.Visible);
            Assert.Equal("Password", Control<UIInput>(login, "Input_PW").label.text);
            Assert.Equal("Log in", Control<UILabel>(login, "Label_Login").text);
            Assert.Equal("Create account", Control<UILabel>(login, "Label_AccountCreation").text);
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the app version check. A release build reads the version from the patch server's first list before the
    // login; a client newer than that version (2.0 against 1.5, a lower part smaller) is not sent to the store for an
    // update but goes on to the login screen.
    [Fact]
    public void ClientNewerThanThePatchServersVersionGoesOnToTheLogin()
    {
        // The build type and the version are static, so they are saved here and put back in
        // finally.
        TsPlatform.eBuildType buildType = TsPlatform.BuildType;
        string version = TsPlatform.VersionInfo;
        // Port 0 lets the system pick a free port; the TCP listener is stopped again so that the
        // HTTP listener can take that port.
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        System.Net.HttpListener http = new System.Net.HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        http.Start();
        bool listRead = false;
        new System.Threading.Thread(() =>
        {
            try
            {
                while (http.IsListening)
                {
                    System.Net.HttpListenerContext context = http.GetContext();
                    // Every answer has the same body, but only the first list's path is marked as
                    // read; any other path gets a 404.
                    byte[] body = System.Text.Encoding.UTF8.GetBytes("version = 1.5\r\n");
                    if (context.Request.Url.AbsolutePath == "/final/package/first.patchlist.txt")
                        listRead = true;
                    else
                        context.Response.StatusCode = 404;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }
            catch (System.Exception) { }    // stopped
        }) { IsBackground = true }.Start();
        try
        {
            // A release build type, so the version check against the patch server runs before the
            // login.
            TsPlatform.BuildType = TsPlatform.eBuildType.LIVE;
            // 2.0 against the server's 1.5: the client is newer and must not be sent to the store.
            TsPlatform.VersionInfo = "2.0";
            TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, "http://127.0.0.1:" + port + "/");
            UILogin login = FromStart.ToLogin();

            // The login screen was reached only after the version list was read.
            Assert.True(listRead);
            Assert.Equal(new string[] { "StgStart", "Stg1stSystemCheck", "StgLogin" }, FromStart.Entered.ToArray());
            Assert.True(login.Visible);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            http.Stop();
            TsPlatform.BuildType = buildType;
            TsPlatform.VersionInfo = version;
            TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, string.Empty);
            FromStart.Reset();
        }
    }

    // Job: a new account: the game server's data check finds no game name yet, so the game goes through the
    // patch launcher to StgInitialize, which reads its tables without waiting for user data and moves on to
    // the character creation stage, whose form shows.
    [Fact]
    public void NewAccountWithoutGameNameLoadsOnToCharacterCreation()
    {
        try
        {
            FromStart.ToLogin();
            FromStart.LogIn("rika", "", 0, 1);

            // Up to 3000 frames for the stages to get as far as character creation.
            Assert.True(FromStart.RunUntil(() => FromStart.Entered.Contains("StgNewCharacter"), 3000), FromStart.Stages());
            Assert.Equal(new string[] { "StgStart", "Stg1stSystemCheck", "StgLogin", "StgNPatchLauncher", "StgInitialize", "StgNewCharacter" }, FromStart.Entered.ToArray());
            // The data check found no game name, which sent the game on to character creation.
            Assert.True(User.Instance.IsNewGameName);
            Assert.True(User.Instance.IsTableLoadComplete);
            // The form is checked only once the stage's prework is done.
            Assert.True(FromStart.RunUntil(() => !StageSystem.GetCurrentStage().IsWorkingPrework, 3000));
            Assert.True(UIFormManager.Instance.FindUIForm<UINewCharacter>("New_Character").Visible);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: a created account: the login screen's Btn_AccountCreation opens the form with its texts, which refuses an
    // empty ID; its OK sends the new account to the login server, whose answer is told in a box whose OK logs in with
    // it; the new account goes through the patch event's intro (the librarian's talk, the books, the prologues) to its
    // start button, which takes it on through StgInitialize to the character creation; the body picked, the leader's
    // pick screen's select button opens the name form, which refuses an empty name, asks the server whether the name is
    // free and then asks to take it; the server's go-ahead with the leader loads the named account into the lobby.
    [Fact]
    public void CreatedAccountPlaysThePatchEventIntroAndIsNamedOnIntoTheLobby()
    {
        try
        {
            UILogin login = FromStart.ToLogin();
            FromStart.Press = server =>
            {
                Control<UIButton>(login, "Btn_AccountCreation").OnClick();
                UIAccountCreation form = UIFormManager.Instance.FindUIForm<UIAccountCreation>("LOGIN_ACCOUNTCREATION");
                Assert.Equal(new[] { "Create account", "OK", "Cancel" }, new[] { Control<UILabel>(form, "Title").text, Control<UILabel>(form, "LabelOk").text, Control<UILabel>(form, "LabelCancel").text });
                // OK with the ID still empty: refused with a system message box, and nothing is
                // sent.
                Control<UIButton>(form, "Btn_OK").OnClick();
                Assert.Equal("Please enter an account ID.", Control<UILabel>(UIFormManager.Instance.FindUIForm<UIForm>(UIFormManager.SYSTEMMESSAGEBOX), "note").text);
                Control<UIInput>(form, "Input_AC_ID").value = "rika";
                Control<UIButton>(form, "Btn_OK").OnClick();
                // The server's key notice is sent before the create request is waited for.
                server.Send((int)eLOGIN_PACKET_ID.LS_ENCRYPTKEY_NFY, TKMarshal.Serialize(new LS_ENCRYPTKEY_NFY()));
                LS_CREATE_USER_REQ create = new LS_CREATE_USER_REQ();
                TKMarshal.DeSerialize(FromStart.Wait(server, (int)eLOGIN_PACKET_ID.LS_CREATE_USER_REQ).Body, 0, create);
                Assert.Equal("rika", TKMarshal.NEWString(create.ID));
                // The success result is what makes the client show the created-account box.
                server.Send((int)eLOGIN_PACKET_ID.LS_CREATE_USER_ACK, TKMarshal.Serialize(new LS_CREATE_USER_ACK { i32result = (int)ACK_RESULT.USER_LOGIN_CREATE_USER_SUCCESS }));
                UIMessageBox box = null;
                Assert.True(FromStart.RunUntil(() => (box = UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX)) != null && box.Visible));
                Assert.Equal("Your account has been created.", Control<UILabel>(box, "note").text);
                server.Disconnect();      // the request's connection let go: the login comes on a new one
                Control<UIButton>(box, "ButtonOK").OnClick();
            };
            FromStart.LogIn("rika", "", 0, 1);

            UINPatchLauncher launcher = null;
            // Up to 5000 frames for the patch event's intro to reach its start button.
            Assert.True(FromStart.RunUntil(() => (launcher = UIFormManager.Instance.FindUIForm<UINPatchLauncher>("PREDOWNLOAD")) != null
                && UIForm.FindControl(launcher.transform, "Prolog_Info").gameObject.activeSelf, 5000), FromStart.Stages());
            Assert.Equal("Start", Control<UILabel>(launcher, "Prolog_Info/BtnLabel").text);
            Control<UIButton>(launcher, "Prolog_Info/Btn_Enter").OnClick();
            Assert.True(FromStart.RunUntil(() => FromStart.Entered.Contains("StgNewCharacter"), 3000), FromStart.Stages());
            // StgPatchEvent now stands between the patch launcher and StgInitialize, unlike the
            // plain new-account path.
            Assert.Equal(new string[] { "StgStart", "Stg1stSystemCheck", "StgLogin", "StgNPatchLauncher", "StgPatchEvent", "StgInitialize", "StgNewCharacter" }, FromStart.Entered.ToArray());
            Assert.True(FromStart.RunUntil(() => !StageSystem.GetCurrentStage().IsWorkingPrework, 3000));
            UINewCharacter newChar = UIFormManager.Instance.FindUIForm<UINewCharacter>("New_Character");
            Assert.True(newChar.Visible);

            Control<UIButton>(newChar, "Btn_ChooseM").OnClick();
            // One frame lets the pick start the view transition; its effect clips are then ended
            // by hand so the pick screen opens.
            PlayerLoop.Step();
            foreach (EffectDirectAnimationEventFunction clip in Object.FindObjectsOfType<EffectDirectAnimationEventFunction>())
                clip.EffectEnd();     // the view transition effect's clip
            UIHeroSelect_Menu select = UIFormManager.Instance.FindUIForm<UIHeroSelect_Menu>("Hero_Select_Menu");
            Assert.True(select != null && select.Visible, FromStart.Stages());

            UIButton selectButton = Control<UIButton>(select, "Char_Info/Btn_Select");
            Assert.True(FromStart.RunUntil(() => selectButton.isEnabled));     // after the weapon's animation
            selectButton.OnClick();
            UIGameNameCreation nameForm = UIFormManager.Instance.FindUIForm<UIGameNameCreation>("LOGIN_GAMENAME");
            Assert.True(nameForm.Visible);
            Control<UIButton>(nameForm, "Btn_OK").OnClick();          // no name typed: refused
            Assert.Equal("Please enter a name.", Control<UILabel>(nameForm, "Label_Info02").text);
            Control<UIInput>(nameForm, "Input_AC_Name").value = "Rika";
            Control<UIButton>(nameForm, "Btn_OK").OnClick();
            GS_USER_NAME_CHECK_REQ check = new GS_USER_NAME_CHECK_REQ();
            // The name check request goes to the game server, so it is read from FromStart.Server
            // and not from the login server.
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_USER_NAME_CHECK_REQ).Body, 0, check);
            Assert.Equal("Rika", TKMarshal.NEWString(check.name));
            FromStart.Send(ePACKET_ID.GS_USER_NAME_CHECK_ACK, new GS_USER_NAME_CHECK_ACK());
            // MakeName hidden is how the form shows the name as free; a second OK before that
            // would not ask to take the name.
            Assert.True(FromStart.RunUntil(() => !UIForm.FindControl(nameForm.transform, "MakeName").gameObject.activeSelf));   // the name shown as free
            Control<UIButton>(nameForm, "Btn_OK").OnClick();          // the name is free: confirmed
            GS_USER_NAME_SET_REQ set = new GS_USER_NAME_SET_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_USER_NAME_SET_REQ).Body, 0, set);
            Assert.Equal("Rika", TKMarshal.NEWString(set.Name));
            // The body picked with Btn_ChooseM gives leader kind 1011 in the name set request.
            Assert.Equal(1011, set.LeaderKind);
            FromStart.Send(ePACKET_ID.GS_USER_NAME_SET_ACK, new GS_USER_NAME_SET_ACK());
            // The hero info goes as one sub packet after the head, with the leader kind that was
            // asked for.
            FromStart.Send(ePACKET_ID.GS_USER_HEROS_INFO_NFY, new GS_USER_HEROS_INFO_NFY { subPacketCnt = 1 }, FromStart.Hero(11, set.LeaderKind, 1));   // the leader picked
            FromStart.Send(ePACKET_ID.GS_USER_DATA_CHECK_NFY, new GS_USER_DATA_CHECK_NFY());     // the account named: on to the game
            FromStart.InLobby();
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: a lost game server: the server drops the game during a story battle; the battle's finish finds it gone and
    // opens RECONNECTION, whose retry connects again to the game server that the login named and hands it the login's
    // key; the server's go-ahead takes the game back through the patch launcher to StgInitialize to load the user again.
    [Fact]
    public void LostGameServerIsConnectedAgainByTheReconnectionForm()
    {
        using (new BattleTests())    // what the battle leaves in the game's singletons, taken back
        try
        {
            List<Actor> enemies = BattleTests.EnterFirstStage();
            // The game server drops the client after the battle has started, so the loss is only
            // found at the battle's finish.
            FromStart.Server.Disconnect();
            UIBattle_Main hud = ActorManager.Instance.GetUIBattle_Main;
            hud.Btn_press(null, true);
            // Up to 900 frames for the boss to come on as the third enemy.
            Assert.True(FromStart.RunUntil(() => enemies.Count == 3, 900));
            hud.Btn_press(null, true);    // the boss's bar reopened the battle screen, which lets the button go
            Assert.True(FromStart.RunUntil(() => UIBattle.Instance.IsBattleFinish, 900));
            hud.Btn_press(null, false);

            UIForm reconnection = UIFormManager.Instance.FindUIForm<UIForm>("RECONNECTION");
            Assert.True(reconnection.Visible);
            // WaitClient(0) checks without waiting, so the frames run until the form's retry has
            // connected.
            Assert.True(FromStart.RunUntil(() => FromStart.Server.WaitClient(0)), FromStart.Stages());
            Assert.Equal("Connecting to the server...", Control<UILabel>(reconnection, "Label_Message").text);
            FromStart.Server.Send((int)ePACKET_ID.GS_GAME_SERVER_CONNECT_NFY, TKMarshal.Serialize(new GS_GAME_SERVER_CONNECT_NFY()));
            GS_GAME_SERVER_CONNECT_REQ connect = new GS_GAME_SERVER_CONNECT_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_GAME_SERVER_CONNECT_REQ).Body, 0, connect);
            // The reconnect hands over the key that the login gave out.
            Assert.Equal("KEY-1001", TKMarshal.NEWString(connect.AUTHKEY));
            FromStart.Send(ePACKET_ID.GS_GAME_SERVER_CONNECT_ACK, new GS_GAME_SERVER_CONNECT_ACK());
            // StgInitialize entered a second time: once after the first login and once after the
            // reconnect.
            Assert.True(FromStart.RunUntil(() => FromStart.Entered.FindAll(stage => stage == "StgInitialize").Count == 2), FromStart.Stages());
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: an existing account: the login screen's own button logs in through the login server, connects to the
    // game server that it names with the key it hands out; with the user's data in, the game loads its tables in
    // StgInitialize, enters the lobby room and shows the lobby's main form with the player's name and gold; the user
    // info's points drop-down lists the contents that take points.
    [Fact]
    public void ExistingAccountGoesFromTheLoginButtonIntoTheLobby()
    {
        try
        {
            UILobbyMain main = FromStart.ToLobby("Rika", 12345);

            // The user ID the login gave out, the same number as the key in the reconnect test.
            Assert.Equal(1001L, User.Instance.UserID);
            Assert.Null(UIFormManager.Instance.FindUIForm<UILogin>("LOGIN"));
            Assert.Equal(new string[] { "StgStart", "Stg1stSystemCheck", "StgLogin", "StgNPatchLauncher", "StgInitialize", "StgLobby" }, FromStart.Entered.ToArray());
            // The name comes with a colour tag in front of it.
            Assert.Equal("[f5ce89]Rika", Control<UILabel>(main, "Label_UserName").text);
            UILobbyUserInfo info = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
            // 12345 gold shown with a thousands separator, after the colour tag.
            Assert.Equal("[fff4da]12,345", Control<UILabel>(info, "Label_GoldNum").text);
            // 900 frames for the lobby to finish opening before the drop-down is used.
            PlayerLoop.RunFrames(900);

            // the points drop-down lists the contents that take points, those of a guild only in a guild
            Control<UIButton>(info, "Btn_HowPoint_Down").OnClick();
            List<object> points = Control<ScrollGrid.CustomGrid>(info, "Contents_List/Grid_List")._dataManager._TotalDataList;
            // The drop-down lists the point types in this order, with no guild contents for this
            // player.
            Assert.Equal("Scenario DailyRaid Raid PVP MAZE_BATTLE DEPARAVITY_TEMPLE EXPEDITION ROULETTE", string.Join(" ", points.ConvertAll(point => ((UIContentsPoints.PointType)point).eType)));
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the points drop-down's daily raid row follows the daily raid's own attempts: after the player took the
    // depravity temple's day reward (the server's answer), the row with attempts left is not marked done.
    [Fact]
    public void PointsDropDownKeepsTheDailyRaidOpenAfterTheTemplesDayReward()
    {
        NewDepravityTempleManager temple = User.Instance.m_NewDepravityTempleManager;    // the logout (UserInit) keeps the temple's state: the other tests' temple comes back after
        User.Instance.m_NewDepravityTempleManager = new NewDepravityTempleManager();
        try
        {
            // two of the three day raid tickets left, the next back in an hour
            FromStart.NextUserData = user => { user.USER_DAYRAID_DATA.DayRaidNum = 2; user.USER_DAYRAID_DATA.DayRaidUpdateTime = Teldetec.COMMON.COMMON_Type.GetCorrectTimeTicks() + System.TimeSpan.TicksPerHour; };
            FromStart.ToLobby("Rika", 12345);
            UILobbyUserInfo info = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
            PlayerLoop.RunFrames(900);
            GS_DEPRAVITY_TEMPLE_BATTLE_END_REWARD_ACK reward = new GS_DEPRAVITY_TEMPLE_BATTLE_END_REWARD_ACK();
            reward.result = 0;
            FromStart.Send(ePACKET_ID.GS_DEPRAVITY_TEMPLE_BATTLE_END_REWARD_ACK, reward);
            // The reward answer ends the temple's play state; the drop-down is checked only after
            // that.
            Assert.True(FromStart.RunUntil(() => !User.Instance.m_NewDepravityTempleManager.IsPlayState()));

            Control<UIButton>(info, "Btn_HowPoint_Down").OnClick();
            // A few frames for the grid to build its rows.
            PlayerLoop.RunFrames(10);
            UIContentsPoints dailyRaid = System.Array.Find(Control<ScrollGrid.CustomGrid>(info, "Contents_List/Grid_List").GetComponentsInChildren<UIContentsPoints>(true),
                row => row._eType == NrTablePoint_List.eTypePoint.DailyRaid);
            Assert.NotNull(dailyRaid);
            // Two tickets left of the three: "2/3".
            Assert.Equal("2/3", UIForm.FindControl(dailyRaid.transform, "_lbPointCount").GetComponent<UILabel>().text);
            // The row is not marked done while it has tickets left, whatever the temple's day
            // reward did.
            Assert.False(UIForm.FindControl(dailyRaid.transform, "_spCompelete").gameObject.activeSelf);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            User.Instance.m_NewDepravityTempleManager = temple;
            FromStart.Reset();
        }
    }

    // Error path: the account logs in on another device: the game server's notice, handled in the lobby, closes the
    // connection while its packets are handled; the player is told and offered the way back to the login.
    [Fact]
    public void LoginElsewhereNoticeClosesTheConnectionAndTellsThePlayer()
    {
        try
        {
            FromStart.ToLobby("Rika", 0);
            GS_OTHER_USER_LOGIN_ATTEMPT_NFY other = new GS_OTHER_USER_LOGIN_ATTEMPT_NFY();
            other.result = 49;

            FromStart.Send(ePACKET_ID.GS_OTHER_USER_LOGIN_ATTEMPT_NFY, other);

            Assert.True(FromStart.RunUntil(() => UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX) != null
                && UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX).Visible));
            // The notice closes the game connection itself, before any answer from the player.
            Assert.False(BaseNet_Game.GetInstance().IsSocketConnected());
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }
}
