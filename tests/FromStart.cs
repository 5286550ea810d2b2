using System.Collections.Generic;
using System.IO;
using InHouse.Framework;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using ServerStandIn;
using Teldetec.COMMON;
using UnityEngine;
using Xunit;

// The game from its first scene: GameMain, the login screen's own button, the login and game servers on loopback
// answering as a server does, StgInitialize, and on into StgLobby with the lobby's main form shown.
public static class FromStart
{
    static GameServer _login;
    /// <summary>
    /// The game's login server port from before LogIn, which Reset puts back.
    /// </summary>
    static int _loginPort;

    // The stages entered since the start, and the exceptions and errors the log got.
    public static readonly List<string> Entered = new List<string>();
    /// <summary>
    /// Each entry holds the message and its stack trace, so a failure's message shows where it was
    /// thrown.
    /// </summary>
    public static readonly List<string> Exceptions = new List<string>();
    public static readonly List<string> Errors = new List<string>();

    // The game server stand-in the game is connected to (null before ToLobby / after Reset).
    public static GameServer Server;

    // The event that the game server's user data names at the next log in (episode, event, the tutorials done); none unless set.
    public static clEVENTTRIGGER_DATA NextEvent;

    // The items that the game server's item notice gives at the next log in (bag items); none unless set.
    public static clClient_Item_Info[] NextItems;

    // What a test adds to the game server's user data at the next log in (expeditions, ...); nothing unless set.
    public static System.Action<GS_USER_DATA_NFY> NextUserData;

    // How the player starts the next log in, handed the login server: the login screen's Btn_Login unless set.
    public static System.Action<GameServer> Press;

    /// <summary>
    /// Only exceptions and errors are kept; warnings and plain logs are passed over.
    /// </summary>
    static void OnLog(string text, string stack, LogType type)
    {
        if (type == LogType.Exception)
            Exceptions.Add(text + "\n" + stack);
        if (type == LogType.Error)
            Errors.Add(text);
    }

    // A singleton as the game makes it at its start (a flag set before the clock's reset would wait on the old time;
    // tables that a test emptied would not load again).
    static void Fresh<T>() where T : class
    {
        // Clears NrTSingleton<T>'s private static "_instance", so the next Instance builds a new
        // one. If that field were renamed, GetField would return null and this line would throw.
        typeof(foundation.NrTSingleton<T>).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
    }

    // Opens the first scene as the game starts, nobody logged in yet, and runs frames to the login screen.
    public static UILogin ToLogin()
    {
        // Everything a previous run left is torn down first. Because Reset also removes the
        // handlers, the += below never adds a second copy.
        Reset();
        Fresh<TableCommon_Constant>();
        typeof(PackagePopupManager).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);    // no entry popup shown yet
        // Reset puts this back to Android.
        Application.platform = RuntimePlatform.WindowsEditor;
        // Added only here and removed in Reset, so each run records its log once.
        Application.logMessageReceived += OnLog;
        // 0 means nobody is logged in; the login sets the real id.
        User.Instance.UserID = 0;
        new GameObject("GameMain").AddComponent<GameMain>();
        // Each stage change records the new stage's name in Entered, for failure messages.
        StageSystem.ChangeStageEvent += OnStage;
        // The login form has up to 300 frames to show.
        Assert.True(RunUntil(() => UIFormManager.Instance.FindUIForm<UILogin>("LOGIN") != null));
        return UIFormManager.Instance.FindUIForm<UILogin>("LOGIN");
    }

    static void OnStage(int id)
    {
        Entered.Add(StageSystem.GetCurrentStageName());
    }

    // Logs in through the login screen's Btn_Login as `id`; the login server hands out the game server and the
    // game server takes the key, sends the user's data (name, gold, heroes) and checks the account: result 0 an
    // existing account, 1 a new one.
    public static void LogIn(string id, string name, long gold, byte check, params clHeroInfo[] heroes)
    {
        UILogin login = UIFormManager.Instance.FindUIForm<UILogin>("LOGIN");
        _login = new GameServer();
        Server = new GameServer();
        _loginPort = NetSetting.LoginServerPort;
        NetSetting.LoginServerPort = _login.Port;
        UIForm.FindControl(login.transform, "Input_ID").GetComponent<UIInput>().value = id;
        // Press is cleared before it is called, so it applies to this one log in even when the
        // action throws.
        System.Action<GameServer> press = Press;
        Press = null;
        if (press != null)
            press(_login);
        else
            UIForm.FindControl(login.transform, "Btn_Login").GetComponent<UIButton>().OnClick();
        // The key notice is sent only after the press, once the game is connecting; the game's
        // login request is waited for after it.
        _login.Send((int)eLOGIN_PACKET_ID.LS_ENCRYPTKEY_NFY, TKMarshal.Serialize(new LS_ENCRYPTKEY_NFY()));
        LS_USER_LOGIN_REQ sent = new LS_USER_LOGIN_REQ();
        TKMarshal.DeSerialize(Wait(_login, (int)eLOGIN_PACKET_ID.LS_USER_LOGIN_REQ).Body, 0, sent);
        Assert.Equal(id, TKMarshal.NEWString(sent.ID));
        LS_LOGIN_SERVER_DATA_NFY data = new LS_LOGIN_SERVER_DATA_NFY();
        data.UserID = 1001;
        data.port = Server.Port;
        TKMarshal.StringChar(Server.Address, ref data.IP);
        TKMarshal.StringChar("KEY-1001", ref data.AUTHKEY);
        _login.Send((int)eLOGIN_PACKET_ID.LS_LOGIN_SERVER_DATA_NFY, TKMarshal.Serialize(data));
        // WaitClient(0) only polls, so frames keep running while the game connects.
        Assert.True(RunUntil(() => Server.WaitClient(0)));
        Server.Send((int)ePACKET_ID.GS_GAME_SERVER_CONNECT_NFY, TKMarshal.Serialize(new GS_GAME_SERVER_CONNECT_NFY()));
        GS_GAME_SERVER_CONNECT_REQ connect = new GS_GAME_SERVER_CONNECT_REQ();
        TKMarshal.DeSerialize(Wait(Server, (int)ePACKET_ID.GS_GAME_SERVER_CONNECT_REQ).Body, 0, connect);
        Assert.Equal("KEY-1001", TKMarshal.NEWString(connect.AUTHKEY));     // the key the login server handed out
        Server.Send((int)ePACKET_ID.GS_GAME_SERVER_CONNECT_ACK, TKMarshal.Serialize(new GS_GAME_SERVER_CONNECT_ACK()));
        GS_TABLE_DATA_ACK table = new GS_TABLE_DATA_ACK();     // the constants the server sets: the friend limit, the most bought at once, each weapon's damage rate as is
        table._Common_Constant[1].i16CommonConstantType = (short)eCommonConstantType.FRIEND_COUNT_LIMIT;
        table._Common_Constant[1].fValue = 45f;
        table._Common_Constant[2].i16CommonConstantType = (short)eCommonConstantType.ONCE_MAX_PURCHASE;
        table._Common_Constant[2].fValue = 10f;
        for (int i = 0; i < 5; i++)
        {
            // Five types in a row starting from SWORD, in slots 1 to 5: i = 0 puts SWORD in slot 1
            // and i = 4 puts SWORD + 4 in slot 5. Each is set to 1, which leaves damage unchanged.
            table._Battle_ConstantInfo[i + 1].i16BattleConstantType = (short)(eBattleConstantType.DAMAGE_CORRECTION_RATE_SWORD + i);
            table._Battle_ConstantInfo[i + 1].fValue = 1f;
        }
        Send(ePACKET_ID.GS_TABLE_DATA_ACK, table);

        GS_USER_DATA_NFY user = new GS_USER_DATA_NFY();
        TKMarshal.StringChar(name, ref user.UserName);
        user.Money = gold;
        user.i64Hearts = 500;      // the hearts that the camp's and the shop's prices take
        // Local time in ticks, so the game's clock agrees with the machine's.
        user.i64CorrectTime = System.DateTime.Now.Ticks;     // the server's clock
        // Used once: it is cleared so the next log in goes back to the default.
        user.EventTriggerData = NextEvent ?? user.EventTriggerData;
        NextEvent = null;
        // Each slot's type is its own index, which lets eACTIONPOWER_TYPE values below index the
        // slots directly.
        for (int i = 0; i < user._ActionPower.Length; i++)
            user._ActionPower[i].byActionPowerType = (byte)i;
        user._ActionPower[(int)eACTIONPOWER_TYPE.SCENARIO].i32ActionPower = 20;   // the will that story stages take
        user._ActionPower[(int)eACTIONPOWER_TYPE.MAZE].i32ActionPower = 5;       // the maze's entries
        user._ActionPower[(int)eACTIONPOWER_TYPE.PVP].i32ActionPower = 5;        // the hero duel's entries
        user._ActionPower[(int)eACTIONPOWER_TYPE.RAID].i32ActionPower = 3;       // the raid entries
        for (int i = 0; i < user._BattleStateHero.Length; i++)
        {
            user._BattleStateHero[i].BattlestateType = i;    // each battle's team: the first four heroes, the story's the leader and the next
            // The single battle's team takes at most 2 heroes and every other team at most 4;
            // fewer heroes given fill fewer slots. With 3 heroes, teams get slots 0 to 2 and the
            // single battle gets 0 and 1.
            for (int j = 0; j < heroes.Length && j < (i == (int)eBattleStateType.eBattleStateType_SingleBattle ? 2 : 4); j++)
                user._BattleStateHero[i].i64HeroID[j] = heroes[j].i64HeroID;
        }
        // Applied after the defaults above so a test can override any of them, then cleared for
        // the next log in.
        if (NextUserData != null)
            NextUserData(user);
        NextUserData = null;
        Send(ePACKET_ID.GS_USER_DATA_NFY, user);
        GS_USER_HEROS_INFO_NFY nfy = new GS_USER_HEROS_INFO_NFY();
        // The hero notice is a header whose count must match the number of hero records serialized
        // after it in the same body.
        nfy.subPacketCnt = heroes.Length;
        List<object> parts = new List<object> { nfy };
        parts.AddRange(heroes);
        Send(ePACKET_ID.GS_USER_HEROS_INFO_NFY, parts.ToArray());
        // No item notice is sent at all unless items were set.
        if (NextItems != null)
        {
            parts = new List<object> { new GS_USER_ITEMS_INFO_NFY { subPacketCnt = NextItems.Length } };
            parts.AddRange(NextItems);
            Send(ePACKET_ID.GS_USER_ITEMS_INFO_NFY, parts.ToArray());
            NextItems = null;
        }
        GS_USER_INFO_ACK info = new GS_USER_INFO_ACK();
        info.byconsent = 1;         // agreed to the private info terms
        Send(ePACKET_ID.GS_USER_INFO_ACK, info);
        // The account check goes last, after the user's data, heroes, items and consent.
        GS_USER_DATA_CHECK_NFY checkNfy = new GS_USER_DATA_CHECK_NFY();
        checkNfy.result = check;
        Send(ePACKET_ID.GS_USER_DATA_CHECK_NFY, checkNfy);
    }

    // A hero the user owns, as the game server sends it (the first one sent is the leader).
    public static clHeroInfo Hero(long id, int kind, short level)
    {
        clHeroInfo hero = new clHeroInfo();
        hero.i64HeroID = id;
        hero.Kind = kind;
        hero.SetLevel(level);
        // Every hero starts at grade 1; only the level varies.
        hero.SetGrade(1);
        return hero;
    }

    // From the first scene to StgLobby as an existing account (leader: a level 1 knight unless heroes are given),
    // frames run until the lobby stage has done its loading and its main form shows.
    public static UILobbyMain ToLobby(string name, long gold, params clHeroInfo[] heroes)
    {
        ToLogin();
        // Check 0 logs in as an existing account.
        LogIn("rika", name, gold, 0, heroes.Length > 0 ? heroes : new clHeroInfo[] { Hero(11, 1001, 1) });
        return InLobby();
    }

    // The game asks the game server for the lobby room (at the start, or back from a battle or an event), whose answer
    // takes it into StgLobby; frames run until the lobby stage has done its loading and its main form shows.
    public static UILobbyMain InLobby()
    {
        // The lobby answer is sent only once the game has asked for it.
        Wait(Server, (int)ePACKET_ID.GS_LOBBYROOM_MYIN_REQ);
        Send(ePACKET_ID.GS_LOBBYROOM_MYIN_ACK, new GS_LOBBYROOM_MYIN_ACK());
        // The stage has up to 3000 frames to finish its loading (IsWorkingPrework) and show its
        // main form.
        Assert.True(RunUntil(() => StageSystem.GetCurrentStage() is GameStage.StgLobby && !StageSystem.GetCurrentStage().IsWorkingPrework
            && UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3") != null && UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3").Visible, 3000), "no lobby: " + Stages());
        return UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
    }

    // The stages entered and the exceptions logged, for a failure's message.
    public static string Stages()
    {
        return string.Join(", ", Entered) + "\n" + string.Join("\n", Exceptions);
    }

    // The server's packet with its sub packets, sent to the game.
    public static void Send(ePACKET_ID id, params object[] parts)
    {
        // Each part's serialized bytes are written one after the other in the order given, header
        // first and then its sub packets, and go out as one packet.
        MemoryStream ms = new MemoryStream();
        foreach (object part in parts)
        {
            byte[] bytes = TKMarshal.Serialize(part);
            ms.Write(bytes, 0, bytes.Length);
        }
        // Goes through the static Server, so this only works between LogIn and Reset.
        Server.Send((int)id, ms.ToArray());
    }

    // Runs frames until the server got a packet of the type (the others it got are passed over); fails if none came.
    public static ReceivedPacket Wait(LoopbackServer server, int type)
    {
        // Gives up after 3000 frames.
        for (int i = 0; i < 3000; i++)
        {
            PlayerLoop.Step();
            // The first read waits briefly and the next ones take only what is already queued.
            // Packets of other types are consumed and lost, so a later Wait for one of them fails.
            for (ReceivedPacket packet = server.WaitPacket(1); packet != null; packet = server.WaitPacket(0))
                if (packet.Type == type)
                    return packet;
        }
        Assert.Fail("no packet " + type + " (game server connected: " + BaseNet_Game.GetInstance().IsSocketConnected() + "): " + Stages());
        return null;
    }

    // Runs frames (as GameMain's scene does) until the condition holds; false when it never did.
    public static bool RunUntil(System.Func<bool> condition, int frames = 300)
    {
        // The condition is checked before each frame and once more after the loop. That final
        // check decides the result, so it reflects the last frame run.
        for (int i = 0; i < frames && !condition(); i++)
        {
            PlayerLoop.Step();
            // A millisecond between frames lets other threads run.
            System.Threading.Thread.Sleep(1);
        }
        return condition();
    }

    // Ends the run: servers down, user and engine state as before the start.
    public static void Reset()
    {
        // Removing a handler that was never added does nothing, so Reset works before any ToLogin
        // as well as after.
        Application.logMessageReceived -= OnLog;
        StageSystem.ChangeStageEvent -= OnStage;
        BaseNet_Auth.GetInstance().Quit();
        BaseNet_Game.GetInstance().Quit();
        BaseNet_Battle.GetInstance().Quit();
        // _login and Server are set together in LogIn, so both are disposed together. The port is
        // restored only when LogIn changed it.
        if (_login != null)
        {
            NetSetting.LoginServerPort = _loginPort;
            _login.Dispose();
            Server.Dispose();
            _login = null;
            Server = null;
        }
        // as the game's own return to the login (Net_GameCheck.ArrangeStage) clears them
        ActorManager.Instance.RemoveAll();
        ActorManager.Instance.ClearLobbyActor();
        UIFormManager.Instance.DestroyUIFormAll();
        foundation.NrTSingleton<NrChattingManager>.Instance.Init();
        foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.Init();
        // Built again, so no packets from the last run are left pending in it.
        Fresh<CheckPacketManager>();
        NrAttemptLogin.IsAttemptLogin = false;      // an auto login a test left going
        AuthKey.RemoveAuthKey();
        // The saved login id, so the next login screen starts with none.
        PlayerPrefs.DeleteKey("id");
        User.Instance.UserInit();
        User.Instance.UserID = 0;
        // Undoes ToLogin's WindowsEditor.
        Application.platform = RuntimePlatform.Android;
        PlayerLoop.Reset();
        // Cleared last, so the next run's failure messages hold only its own stages and logs.
        Entered.Clear();
        Exceptions.Clear();
        Errors.Clear();
    }
}
