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
// the login screen's own button then takes the game through the login and game servers to the next stage.
[Collection("Engine")]
public class StartTests
{
    const int Wait = 5000;

    static T Control<T>(UIForm form, string name) where T : Component
    {
        return UIForm.FindControl(form.transform, name).GetComponent<T>();
    }

    static string Text(string key)
    {
        return NrTSingleton<TableTextBeforePatch>.Instance.GetText(key);
    }

    // Opens the first scene as the game starts: nobody logged in yet; returns the stages entered from then on.
    static List<string> StartGame()
    {
        PlayerLoop.Reset();
        Application.platform = RuntimePlatform.WindowsEditor;
        User.Instance.UserInit();
        User.Instance.UserID = 0;
        new GameObject("GameMain").AddComponent<GameMain>();
        List<string> entered = new List<string>();
        StageSystem.ChangeStageEvent += delegate (int id) { entered.Add(StageSystem.GetCurrentStageName()); };
        return entered;
    }

    // The next packet the client sends to the server while the frames run, or null when none comes.
    static ReceivedPacket NextPacket(LoopbackServer server)
    {
        for (int i = 0; i < 300; i++)
        {
            PlayerLoop.Step();
            ReceivedPacket packet = server.WaitPacket(5);
            if (packet != null)
                return packet;
        }
        return null;
    }

    // Runs frames (as GameMain's scene does) until the condition holds; false when it never did.
    static bool RunUntil(System.Func<bool> condition)
    {
        for (int i = 0; i < 300 && !condition(); i++)
        {
            PlayerLoop.Step();
            System.Threading.Thread.Sleep(2);
        }
        return condition();
    }

    // Job: the first scene's object enters the stages from StgStart in the order the code moves them,
    // each reading its data, and settles on the login screen without an exception on the way.
    [Fact]
    public void FirstSceneEntersTheStagesFromStgStartInTheOrderTheCodeMovesThem()
    {
        List<string> exceptions = new List<string>();
        Application.LogCallback onLog = delegate (string text, string stack, LogType type) { if (type == LogType.Exception) exceptions.Add(text); };
        Application.logMessageReceived += onLog;
        try
        {
            List<string> entered = StartGame();

            PlayerLoop.RunFrames(120);

            Assert.Equal(new string[] { "StgStart", "Stg1stSystemCheck", "StgLogin" }, entered.ToArray());
            Assert.Empty(exceptions);
            // StgStart read the texts shown before the patch from their data file; the login screen shows them.
            Assert.True(TableTextBeforePatch.Instance.GetLoad);
            UILogin login = UIFormManager.Instance.FindUIForm<UILogin>("LOGIN");
            Assert.True(login.Visible);
            Assert.Equal("Password", Control<UIInput>(login, "Input_PW").label.text);
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            Application.platform = RuntimePlatform.Android;
            PlayerLoop.Reset();
        }
    }

    // Job: the login screen's own button logs in through the login server, connects to the game server that
    // the login server names with the key it hands out and, once the game server accepts it, moves the stage on.
    [Fact]
    public void LoginButtonLogsInThroughTheLoginAndGameServersAndMovesToThePatchLauncher()
    {
        int loginPort = NetSetting.LoginServerPort;
        using (GameServer loginServer = new GameServer())
        using (GameServer gameServer = new GameServer())
        {
            try
            {
                NetSetting.LoginServerPort = loginServer.Port;
                List<string> entered = StartGame();
                Assert.True(RunUntil(() => UIFormManager.Instance.FindUIForm<UILogin>("LOGIN") != null));
                UILogin login = UIFormManager.Instance.FindUIForm<UILogin>("LOGIN");
                Control<UIInput>(login, "Input_ID").value = "rika";

                Control<UIButton>(login, "Btn_Login").OnClick();
                loginServer.Send((int)eLOGIN_PACKET_ID.LS_ENCRYPTKEY_NFY, TKMarshal.Serialize(new LS_ENCRYPTKEY_NFY()));
                ReceivedPacket loginReq = NextPacket(loginServer);
                Assert.Equal((int)eLOGIN_PACKET_ID.LS_USER_LOGIN_REQ, loginReq.Type);
                LS_USER_LOGIN_REQ sent = new LS_USER_LOGIN_REQ();
                TKMarshal.DeSerialize(loginReq.Body, 0, sent);
                Assert.Equal("rika", TKMarshal.NEWString(sent.ID));

                LS_LOGIN_SERVER_DATA_NFY data = new LS_LOGIN_SERVER_DATA_NFY();
                data.UserID = 1001;
                data.port = gameServer.Port;
                TKMarshal.StringChar(gameServer.Address, ref data.IP);
                TKMarshal.StringChar("KEY-1001", ref data.AUTHKEY);
                loginServer.Send((int)eLOGIN_PACKET_ID.LS_LOGIN_SERVER_DATA_NFY, TKMarshal.Serialize(data));
                Assert.True(RunUntil(() => gameServer.WaitClient(0)));
                gameServer.Send((int)ePACKET_ID.GS_GAME_SERVER_CONNECT_NFY, TKMarshal.Serialize(new GS_GAME_SERVER_CONNECT_NFY()));
                ReceivedPacket connectReq = NextPacket(gameServer);
                Assert.Equal((int)ePACKET_ID.GS_GAME_SERVER_CONNECT_REQ, connectReq.Type);
                GS_GAME_SERVER_CONNECT_REQ connect = new GS_GAME_SERVER_CONNECT_REQ();
                TKMarshal.DeSerialize(connectReq.Body, 0, connect);
                Assert.Equal("KEY-1001", TKMarshal.NEWString(connect.AUTHKEY));

                gameServer.Send((int)ePACKET_ID.GS_GAME_SERVER_CONNECT_ACK, TKMarshal.Serialize(new GS_GAME_SERVER_CONNECT_ACK()));
                Assert.True(RunUntil(() => entered.Contains("StgNPatchLauncher")));
                Assert.Equal(1001L, User.Instance.UserID);
                Assert.Null(UIFormManager.Instance.FindUIForm<UILogin>("LOGIN"));
            }
            finally
            {
                NetSetting.LoginServerPort = loginPort;
                BaseNet_Auth.GetInstance().Quit();
                BaseNet_Game.GetInstance().Quit();
                User.Instance.UserID = 0;
                AuthKey.RemoveAuthKey();
                PlayerPrefs.DeleteKey("id");
                Application.platform = RuntimePlatform.Android;
                PlayerLoop.Reset();
            }
        }
    }

    // Job: a new account: the game server's data check finds no game name yet, so the game goes through the
    // patch launcher to StgInitialize, which reads its tables without waiting for user data and moves on to
    // the character creation stage.
    [Fact]
    public void NewAccountWithoutGameNameLoadsOnToCharacterCreation()
    {
        List<string> exceptions = new List<string>();
        Application.LogCallback onLog = delegate (string text, string stack, LogType type) { if (type == LogType.Exception) exceptions.Add(text); };
        Application.logMessageReceived += onLog;
        try
        {
            List<string> entered = StartGame();
            Assert.True(RunUntil(() => UIFormManager.Instance.FindUIForm<UILogin>("LOGIN") != null));
            entered.Clear();

            GS_USER_DATA_CHECK_NFY check = new GS_USER_DATA_CHECK_NFY();
            check.result = 1;
            byte[] packet = SendPacketBase.MakePacket((int)ePACKET_ID.GS_USER_DATA_CHECK_NFY, check);
            BaseNet_Game.GetInstance().Receive(packet, BaseNet.HEADER_SIZE, new PROTOCOL.BASE.PacketHeader((int)ePACKET_ID.GS_USER_DATA_CHECK_NFY));

            Assert.True(RunUntil(() => entered.Contains("StgNewCharacter")));
            Assert.Equal(new string[] { "StgNPatchLauncher", "StgInitialize", "StgNewCharacter" }, entered.ToArray());
            Assert.True(User.Instance.IsNewGameName);
            Assert.True(User.Instance.IsTableLoadComplete);
            Assert.Empty(exceptions);
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            User.Instance.UserInit();
            Application.platform = RuntimePlatform.Android;
            PlayerLoop.Reset();
        }
    }
}
