/*
 * Checks the packet layer at three levels. First, TKMarshal serialization round trips and its size
 * and text limits. Then real sockets: requests sent to local GameServer or AuthServer helpers are
 * decoded there, and packets those servers send are dispatched through BaseNet.Update to the
 * receive handlers, whose effects appear on the User singleton. A reflection test checks that
 * every receive handler name has a packet id. These tests share singletons (BaseNet_Game,
 * BaseNet_Battle, SendPacket, User.Instance), so each socket test quits its connection and resets
 * the user values it changed.
 */
using System;
using System.IO;
using System.Linq;
using PROTOCOL;
using PROTOCOL.BASE;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using ServerStandIn;
using ValtaNix.AuthServer;
using ValtaNix.AuthServer.PROTOCOL;
using ValtaNix.Net.Serialization;
using PROTOCOL.BATTLE;
using PROTOCOL.BATTLE.ID;
using Xunit;

/// <summary>
/// xUnit runs tests of one collection one at a time, which the shared network singletons need.
/// </summary>
[Collection("network")]
public class ProtocolTests
{
    /// <summary>
    /// Milliseconds that WaitPacket waits for the client's packet.
    /// </summary>
    const int Wait = 5000;

    static GS_CHAT_NFY ChatNfy(string user, string text)
    {
        GS_CHAT_NFY nfy = new GS_CHAT_NFY();
        nfy.OnAcquire();
        nfy.UserID = 77;
        nfy.ChatType = 2;
        // StringChar copies the text into the fixed char array. As the limits test shows, it keeps
        // one slot free, so a 5-char array holds "abcd".
        TKMarshal.StringChar(user, ref nfy.UserName);
        TKMarshal.StringChar(text, ref nfy.CHAT);
        return nfy;
    }

    // job: a packet serialized and read back through the receive path's DeserializePacket
    [Fact]
    public void PacketRoundTripsThroughTKMarshal()
    {
        byte[] bytes = TKMarshal.Serialize(ChatNfy("Rika", "hello"));

        int size;
        // size returns the number of bytes read, so it must equal the serialized length.
        GS_CHAT_NFY back = (GS_CHAT_NFY)ReceivePakcet.DeserializePacket(bytes, 0, out size, typeof(GS_CHAT_NFY));

        Assert.Equal(bytes.Length, size);
        // An 8-byte long, a 2-byte short and two char arrays of 21 and 101 two-byte chars: 8 + 2 +
        // 42 + 202 = 254 bytes.
        Assert.Equal(8 + 2 + 21 * 2 + 101 * 2, size);
        Assert.Equal(77L, back.UserID);
        Assert.Equal((short)2, back.ChatType);
        Assert.Equal("Rika", TKMarshal.NEWString(back.UserName));
        Assert.Equal("hello", TKMarshal.NEWString(back.CHAT));
    }

    // nested class arrays and the SUB_PACKET head come back in place; the next sub packet starts where it ends
    [Fact]
    public void NestedArraysAndSubPacketHeadsRoundTrip()
    {
        GS_ALLBATTLESTATE_HERO_NFY nfy = new GS_ALLBATTLESTATE_HERO_NFY();
        // The arrays are indexed without being assigned, so the constructor must already have
        // filled them.
        nfy.BattleStateHero[3].BattlestateType = 3;
        nfy.BattleStateHero[3].i64HeroID[1] = 9001;
        GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK head = new GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK();
        head.subPacketCnt = 2;

        byte[] first = TKMarshal.Serialize(head);
        byte[] second = TKMarshal.Serialize(nfy);
        // The head and the body are laid end to end in one buffer, the way a head precedes its sub
        // packets.
        byte[] buffer = new byte[first.Length + second.Length];
        Buffer.BlockCopy(first, 0, buffer, 0, first.Length);
        Buffer.BlockCopy(second, 0, buffer, first.Length, second.Length);

        int size;
        GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK headBack = (GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK)ReceivePakcet.DeserializePacket(buffer, 0, out size, typeof(GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK));
        GS_ALLBATTLESTATE_HERO_NFY back = new GS_ALLBATTLESTATE_HERO_NFY();
        // This overload fills the given object and returns the offset after it. Starting at the
        // head's size, it should end exactly at buffer.Length.
        int next = ReceivePakcet.DeserializePacket(buffer, size, back);

        Assert.Equal(2, headBack.subPacketCnt);
        Assert.Equal(buffer.Length, next);
        Assert.Equal(3, back.BattleStateHero[3].BattlestateType);
        Assert.Equal(9001L, back.BattleStateHero[3].i64HeroID[1]);
    }

    [Fact]
    public void ShortBufferAndTextFieldsFollowTheirLimits()
    {
        byte[] bytes = TKMarshal.Serialize(ChatNfy("a", "b"));
        // With the last byte dropped, the read runs past the buffer and throws
        // ArgumentOutOfRangeException.
        byte[] cut = new byte[bytes.Length - 1];
        Buffer.BlockCopy(bytes, 0, cut, 0, cut.Length);
        int size;
        Assert.Throws<ArgumentOutOfRangeException>(() => ReceivePakcet.DeserializePacket(cut, 0, out size, typeof(GS_CHAT_NFY)));

        char[] name = new char[5];
        TKMarshal.StringChar("abcdefgh", ref name);
        Assert.Equal("abcd", TKMarshal.NEWString(name));
    }

    // job: a request sent through SendPacket reaches the game server and decodes to the fields sent
    [Fact]
    public void RequestSentThroughSendPacketArrivesAtTheGameServer()
    {
        using (GameServer server = new GameServer())
        {
            Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
            GS_CHAT_REQ req = new GS_CHAT_REQ();
            req.OnAcquire();
            req.ChatType = 1;
            req.unique = 4242;
            TKMarshal.StringChar("hi all", ref req.CHAT);

            // The server side gives the packet id as Type and the serialized fields as Body, which
            // DeSerialize reads back below.
            Assert.True(SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CHAT_REQ, req));

            ReceivedPacket got = server.WaitPacket(Wait);
            Assert.NotNull(got);
            Assert.Equal((int)ePACKET_ID.GS_CHAT_REQ, got.Type);
            GS_CHAT_REQ decoded = new GS_CHAT_REQ();
            TKMarshal.DeSerialize(got.Body, 0, decoded);
            Assert.Equal(4242L, decoded.unique);
            Assert.Equal("hi all", TKMarshal.NEWString(decoded.CHAT));
            Assert.False(SendPacket.GetInstance().IsBlockSendPacket());
            // Quit leaves the singleton disconnected for the next test.
            BaseNet_Game.GetInstance().Quit();
        }
    }

    // a send on a closed connection fails and blocks sending until the client connects again
    [Fact]
    public void SendWithoutConnectionBlocksSending()
    {
        // Quit first so the test starts closed whatever ran before it.
        BaseNet_Game.GetInstance().Quit();
        Assert.False(SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CHAT_REQ, new GS_CHAT_REQ()));
        // A failed send sets the block flag, and the flag stays set while there is no connection.
        Assert.True(SendPacket.GetInstance().IsBlockSendPacket());
        Assert.False(BaseNet_Game.GetInstance().IsSocketConnected());
    }

    class RecordingAuthHandler : AuthServerHandler
    {
        /// <summary>
        /// Nullable, so the polling loop can tell whether an answer has arrived.
        /// </summary>
        public SU_SERVERINFO_ACK? ServerInfo;
        public override void OnServerInfo(SU_SERVERINFO_ACK packet) { ServerInfo = packet; }
    }

    /// <summary>
    /// Serializes with RawSerializer, the auth server's format rather than TKMarshal. The size
    /// output is not used.
    /// </summary>
    static byte[] Raw(object packet)
    {
        MemoryStream ms = new MemoryStream();
        int size;
        new RawSerializer(packet.GetType(), false).Serialize(packet, ms, out size);
        return ms.ToArray();
    }

    // job: the auth server exchange: the request goes out through the Sender, the answer comes back
    // through the Receiver to the handler
    [Fact]
    public void AuthServerExchange()
    {
        using (AuthServer server = new AuthServer())
        {
            // ServerList is static, so it is cleared to leave the test server as the only entry.
            Connector.ServerList.Clear();
            Connector.ServerList.Add(new System.Collections.Generic.KeyValuePair<string, int>(server.Address, server.Port));
            RecordingAuthHandler handler = new RecordingAuthHandler();
            Connector connector = new Connector();
            connector.Start("auth", "main", handler);
            connector.RequestServerInfo(31337);
            connector.Update();

            ReceivedPacket got = server.WaitPacket(Wait);
            Assert.NotNull(got);
            Assert.Equal((int)COMMAND.SU_SERVERINFO_REQ, got.Type);
            object req = new SU_SERVERINFO_REQ();
            // req is held as object so the deserializer fills the same instance that the cast then
            // reads.
            new RawSerializer(typeof(SU_SERVERINFO_REQ), false).Deserialize(req, new MemoryStream(got.Body));
            Assert.Equal(31337L, ((SU_SERVERINFO_REQ)req).userSN);

            SU_SERVERINFO_ACK ack = new SU_SERVERINFO_ACK();
            ack.worldListCount = 1;
            ack.worldList = "1,Blue";
            server.Send((int)COMMAND.SU_SERVERINFO_ACK, Raw(ack));
            // The answer reaches the handler only inside Update, so the loop polls up to 200
            // times, 10 ms apart, about 2 seconds.
            for (int i = 0; i < 200 && handler.ServerInfo == null; i++)
            {
                System.Threading.Thread.Sleep(10);
                connector.Update();
            }

            Assert.NotNull(handler.ServerInfo);
            Assert.Equal(1, handler.ServerInfo.Value.worldListCount);
            Assert.Equal("1,Blue", handler.ServerInfo.Value.worldList);
            connector.Stop();
        }
    }

    // what the server sent, read by the connection's frame step (GameMain.Update) until one packet is dispatched
    static int ReceiveOne(BaseNet net)
    {
        // Calls Update up to 500 times, 5 ms apart. It returns the first positive count Update
        // reports, or 0 after about 2.5 seconds.
        for (int i = 0; i < 500; i++)
        {
            int n = net.Update();
            if (n > 0)
                return n;
            System.Threading.Thread.Sleep(5);
        }
        return 0;
    }

    // every receive handler of the game and battle server is joined to a packet id of its name, the name
    // that the receive path dispatches by
    [Fact]
    public void EveryReceiveHandlerIsJoinedToItsPacketId()
    {
        System.Collections.Generic.List<string> missing = new System.Collections.Generic.List<string>();
        System.Reflection.Assembly game = typeof(BaseNet).Assembly;
        // Each pair joins a receive class, found by name in the game assembly, to the enum whose
        // names its handlers must match.
        foreach (Type[] pair in new[] { new[] { game.GetType("PROTOCOL.NrReceiveGame"), typeof(ePACKET_ID) }, new[] { game.GetType("PROTOCOL.NrReceiveBattle"), typeof(eBATTLE_PACKET_ID) } })
        {
            foreach (System.Reflection.MethodInfo m in pair[0].GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly))
            {
                System.Reflection.ParameterInfo[] p = m.GetParameters();
                // Only methods shaped (byte[], int) count as handlers. All unmatched names are
                // collected so one failure lists them all.
                if (p.Length == 2 && p[0].ParameterType == typeof(byte[]) && p[1].ParameterType == typeof(int) && !Enum.IsDefined(pair[1], m.Name))
                    missing.Add(m.Name);
            }
        }
        Assert.Empty(missing);
    }

    // job: a game server packet received goes through the receive path to its handler, which sets the
    // player's money, hearts and action power from the server's answer
    [Fact]
    public void GamePacketReceivedReachesItsHandlerAndSetsThePlayersData()
    {
        using (GameServer server = new GameServer())
        {
            Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
            GS_ACTIONPOWER_ADD_ACK ack = new GS_ACTIONPOWER_ADD_ACK();
            ack.OnAcquire();
            ack.i32Result = 0;
            ack.i64DecMoney = 100;
            ack.i64AfterMoney = 4900;
            ack.i64DecHearts = 5;
            ack.i64AfterHearts = 45;
            ack._ActionPower.byActionPowerType = (byte)Teldetec.COMMON.eACTIONPOWER_TYPE.RAID;
            ack._ActionPower.i32ActionPower = 12;

            server.Send((int)ePACKET_ID.GS_ACTIONPOWER_ADD_ACK, TKMarshal.Serialize(ack));

            // The handler takes the After values, 4900 and 45, not the decrements, and the RAID
            // action power 12.
            Assert.Equal(1, ReceiveOne(BaseNet_Game.GetInstance()));
            Assert.Equal(4900L, User.Instance.Money());
            Assert.Equal(45L, User.Instance.Hearts);
            Assert.Equal(12, User.Instance.GetActionPower(Teldetec.COMMON.eACTIONPOWER_TYPE.RAID));
            BaseNet_Game.GetInstance().Quit();
            // User is a singleton, so the money and hearts set here are cleared for later tests.
            User.Instance.SetMoney(0, false);
            User.Instance.SetHearts(0, false);
        }
    }

    // the server's success code (R_OK) is what the handlers read as success, under each of its names
    [Fact]
    public void ActionPowerNoticeWithTheServersSuccessCodeSetsActionPowerAndMoney()
    {
        using (GameServer server = new GameServer())
        {
            Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
            GS_ACTIONPOW_ADDACTIONPOW_NFY nfy = new GS_ACTIONPOW_ADDACTIONPOW_NFY();
            nfy.i32Result = (int)eRESULT.R_OK;
            nfy.i32Result_Money = (int)eRESULT.R_OK;
            nfy.i64Money_Need = 300;
            nfy.i64Money_After = 700;
            nfy._ActionPower.byActionPowerType = (byte)Teldetec.COMMON.eACTIONPOWER_TYPE.RAID;
            nfy._ActionPower.i32ActionPower = 7;

            server.Send((int)ePACKET_ID.GS_ACTIONPOW_ADDACTIONPOW_NFY, TKMarshal.Serialize(nfy));

            Assert.Equal(1, ReceiveOne(BaseNet_Game.GetInstance()));
            Assert.Equal(700L, User.Instance.Money());
            Assert.Equal(7, User.Instance.GetActionPower(Teldetec.COMMON.eACTIONPOWER_TYPE.RAID));
            BaseNet_Game.GetInstance().Quit();
            User.Instance.SetMoney(0, false);
        }
    }

    // job: a battle server packet received goes to its handler: on the server's connect notice the client
    // keeps the keys and asks to join the raid it was going to
    [Fact]
    public void BattleConnectNoticeReachesItsHandlerWhichJoinsTheRaid()
    {
        using (GameServer server = new GameServer())
        {
            Assert.True(BaseNet_Battle.GetInstance().ConnectBattleServer(server.Address, server.Port));
            // The connect notice handler reads this state. After handling, it sets the state back
            // to eNONE, as asserted below.
            User.Instance._ConnectBattleServer = User.eConnectBattleServer.eRaidBattleServer;
            User.Instance.RaidUnique = 3003;
            BS_GAME_SERVER_CONNECT_NFY nfy = new BS_GAME_SERVER_CONNECT_NFY();
            nfy.byKey1_recv = 17;
            nfy.byKey2_recv = 29;

            server.Send((int)eBATTLE_PACKET_ID.BS_GAME_SERVER_CONNECT_NFY, TKMarshal.Serialize(nfy));

            Assert.Equal(1, ReceiveOne(BaseNet_Battle.GetInstance()));
            ReceivedPacket got = server.WaitPacket(Wait);
            Assert.NotNull(got);
            Assert.Equal((int)eBATTLE_PACKET_ID.BS_BATTLE_GAME_SERVER_CONNECT_RAID_REQ, got.Type);
            BS_BATTLE_GAME_SERVER_CONNECT_RAID_REQ req = new BS_BATTLE_GAME_SERVER_CONNECT_RAID_REQ();
            TKMarshal.DeSerialize(got.Body, 0, req);
            Assert.Equal(3003L, req.RaidUnique);
            // Key1 is taken from the notice's byKey1_recv, 17.
            Assert.Equal(17, SendBattlePacket.GetInstance().Key1);
            Assert.Equal(User.eConnectBattleServer.eNONE, User.Instance._ConnectBattleServer);
            // Stops the battle connection check so it does not run on after the test.
            foundation.NrTSingleton<Net_BattleCheck>.Instance.NetCheckSTOP();
            BaseNet_Battle.GetInstance().Quit();
            User.Instance.RaidUnique = 0;
        }
    }

    // job: the packet log (NrPacketInspector): the receive path logs the name of each packet received and
    // keeps the last ten; a refused answer (result not 0) leaves the player's money as it was
    [Fact]
    public void PacketLogKeepsTheLastTenPacketsReceived()
    {
        using (GameServer server = new GameServer())
        {
            Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
            User.Instance.SetMoney(700, false);
            GS_ACTIONPOWER_ADD_ACK refused = new GS_ACTIONPOWER_ADD_ACK();
            refused.OnAcquire();
            // i32Result is left as OnAcquire sets it. The test expects this answer to be treated
            // as refused, so money stays 700 instead of the 600 in i64AfterMoney.
            refused.i64DecMoney = 100;
            refused.i64AfterMoney = 600;
            server.Send((int)ePACKET_ID.GS_ACTIONPOWER_ADD_ACK, TKMarshal.Serialize(refused));
            for (int i = 0; i < 10; i++)
                server.Send((int)ePACKET_ID.GS_CHAT_NFY, TKMarshal.Serialize(ChatNfy("gm", "notice " + i)));

            int received = 0;
            // Expects 11 packets, the answer plus ten chats. One Update may dispatch several, so
            // the count is summed until 11 or 500 rounds.
            for (int i = 0; i < 500 && received < 11; i++)
                received += ReceiveOne(BaseNet_Game.GetInstance());

            Assert.Equal(11, received);
            Assert.Equal(700L, User.Instance.Money());
            // Eleven packets arrived, but the queue holds only the last ten names, so the earlier
            // answer has been pushed out.
            Assert.Equal(Enumerable.Repeat("GS_CHAT_NFY", 10), foundation.NrTSingleton<NrPacketInspector>.Instance.GetQueue());
            BaseNet_Game.GetInstance().Quit();
            User.Instance.SetMoney(0, false);
        }
    }
}
