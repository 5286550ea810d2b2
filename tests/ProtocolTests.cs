using System;
using System.IO;
using PROTOCOL;
using PROTOCOL.BASE;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using ServerStandIn;
using ValtaNix.AuthServer;
using ValtaNix.AuthServer.PROTOCOL;
using ValtaNix.Net.Serialization;
using Xunit;

[Collection("network")]
public class ProtocolTests
{
    const int Wait = 5000;

    static GS_CHAT_NFY ChatNfy(string user, string text)
    {
        GS_CHAT_NFY nfy = new GS_CHAT_NFY();
        nfy.OnAcquire();
        nfy.UserID = 77;
        nfy.ChatType = 2;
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
        GS_CHAT_NFY back = (GS_CHAT_NFY)ReceivePakcet.DeserializePacket(bytes, 0, out size, typeof(GS_CHAT_NFY));

        Assert.Equal(bytes.Length, size);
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
        nfy.BattleStateHero[3].BattlestateType = 3;
        nfy.BattleStateHero[3].i64HeroID[1] = 9001;
        GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK head = new GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK();
        head.subPacketCnt = 2;

        byte[] first = TKMarshal.Serialize(head);
        byte[] second = TKMarshal.Serialize(nfy);
        byte[] buffer = new byte[first.Length + second.Length];
        Buffer.BlockCopy(first, 0, buffer, 0, first.Length);
        Buffer.BlockCopy(second, 0, buffer, first.Length, second.Length);

        int size;
        GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK headBack = (GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK)ReceivePakcet.DeserializePacket(buffer, 0, out size, typeof(GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK));
        GS_ALLBATTLESTATE_HERO_NFY back = new GS_ALLBATTLESTATE_HERO_NFY();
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

            Assert.True(SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CHAT_REQ, req));

            ReceivedPacket got = server.WaitPacket(Wait);
            Assert.NotNull(got);
            Assert.Equal((int)ePACKET_ID.GS_CHAT_REQ, got.Type);
            GS_CHAT_REQ decoded = new GS_CHAT_REQ();
            TKMarshal.DeSerialize(got.Body, 0, decoded);
            Assert.Equal(4242L, decoded.unique);
            Assert.Equal("hi all", TKMarshal.NEWString(decoded.CHAT));
            Assert.False(SendPacket.GetInstance().IsBlockSendPacket());
            BaseNet_Game.GetInstance().Quit();
        }
    }

    // a send on a closed connection fails and blocks sending until the client connects again
    [Fact]
    public void SendWithoutConnectionBlocksSending()
    {
        BaseNet_Game.GetInstance().Quit();
        Assert.False(SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CHAT_REQ, new GS_CHAT_REQ()));
        Assert.True(SendPacket.GetInstance().IsBlockSendPacket());
        Assert.False(BaseNet_Game.GetInstance().IsSocketConnected());
    }

    class RecordingAuthHandler : AuthServerHandler
    {
        public SU_SERVERINFO_ACK? ServerInfo;
        public override void OnServerInfo(SU_SERVERINFO_ACK packet) { ServerInfo = packet; }
    }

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
            new RawSerializer(typeof(SU_SERVERINFO_REQ), false).Deserialize(req, new MemoryStream(got.Body));
            Assert.Equal(31337L, ((SU_SERVERINFO_REQ)req).userSN);

            SU_SERVERINFO_ACK ack = new SU_SERVERINFO_ACK();
            ack.worldListCount = 1;
            ack.worldList = "1,Blue";
            server.Send((int)COMMAND.SU_SERVERINFO_ACK, Raw(ack));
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
}
