using System.Collections.Generic;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using ServerStandIn;
using Teldetec.COMMON;
using UnityEngine;
using Xunit;

[Collection("network")]
public class GuildTests
{
    // the server's answer as the receive path reads it: serialized, then DeserializePacket
    static T Receive<T>(T packet)
    {
        byte[] bytes = TKMarshal.Serialize(packet);
        int size;
        return (T)ReceivePakcet.DeserializePacket(bytes, 0, out size, typeof(T));
    }

    static cl_GuildMemberInfo Member(long userID, string name, byte grade)
    {
        cl_GuildMemberInfo member = new cl_GuildMemberInfo();
        member.OnAcquire();
        member.i64UserID = userID;
        member.byGrade = grade;
        TKMarshal.StringChar(name, ref member.strName);
        return member;
    }

    // job: making / joining a guild (its info and member list arrive), a duty change and leaving it
    [Fact]
    public void GuildMembersJoinChangeDutyAndLeave()
    {
        cl_GuildInfo guild = User.Instance.GuildInfo;
        guild.Init();

        cl_GuildBaseInfo baseInfo = new cl_GuildBaseInfo();
        baseInfo.OnAcquire();
        baseInfo.i64GuildID = 501;
        TKMarshal.StringChar("Knights", ref baseInfo.strGuildName);
        cl_GuildMemberInfo[] members = new cl_GuildMemberInfo[30];
        for (int i = 0; i < 30; i++) members[i] = Member(0, "", 0);
        members[0] = Member(10, "Master", 3);
        members[1] = Member(11, "Rika", 1);
        guild.AddInfo(baseInfo, members);

        Assert.Equal(501L, guild.GetGuildID());
        Assert.Equal("Knights", guild.GetGuildName());
        Assert.Equal((short)2, guild.GetGuildMemberNum());
        Assert.Equal(10L, guild.GetGuildMasterInfo().i64UserID);

        // a new member joins, then gets a duty: the same user's entry is updated, not added twice
        guild.AddGuildMemberInfo(Member(12, "Sora", 1));
        guild.AddGuildMemberInfo(Member(12, "Sora", 2));
        Assert.Equal((short)3, guild.GetGuildMemberNum());
        Assert.Equal((byte)2, guild.GetGrade(12));
        Assert.Equal(2, guild.GetGuildMemberTargeGradeNum(1) + guild.GetGuildMemberTargeGradeNum(2));

        // leaving: the member's slot is freed; an unknown user has no grade
        guild.DeleteGuildMemberInfo(11);
        Assert.Equal((short)2, guild.GetGuildMemberNum());
        Assert.Equal((byte)0, guild.GetGrade(11));
        Assert.Null(guild.GetGuildMemberInfoByUserID(11));
    }

    // job: the guild's notice and history (an updated history entry replaces the one with the same date)
    [Fact]
    public void GuildNoticeAndHistory()
    {
        cl_GuildInfo guild = User.Instance.GuildInfo;
        guild.Init();

        char[] notice = new char[200];
        TKMarshal.StringChar("War at nine", ref notice);
        guild.SetGuildNotice(notice);
        Assert.Equal("War at nine", TKMarshal.NEWString(guild.m_GuildBaseInfo.strGuildNotice));

        cl_GuildHistoryInfo join = new cl_GuildHistoryInfo();
        join.OnAcquire();
        join.byType = 3;
        join.i64RegDate = 1000;
        TKMarshal.StringChar("Sora", ref join.strTargetName);
        guild.AddGuildHistoryInfo(join);
        Assert.Equal(1000L, guild.m_GuildHistoryInfo[0].i64RegDate);
        Assert.Equal("Sora", TKMarshal.NEWString(guild.m_GuildHistoryInfo[0].strTargetName));

        cl_GuildHistoryInfo grade = new cl_GuildHistoryInfo();
        grade.OnAcquire();
        grade.byType = 0;
        grade.i64RegDate = 2000;
        guild.AddGuildHistoryInfo(grade, 1000);
        Assert.True(guild.m_bGuildHistory);
        Assert.Equal(2000L, guild.m_GuildHistoryInfo[0].i64RegDate);
        Assert.Equal(0L, guild.m_GuildHistoryInfo[1].i64RegDate);
    }

    // job: the guild war's state as GS_GUILDWAR_STATE_INFO_ACK hands it to GuildWarManager
    [Fact]
    public void GuildWarStateFromServer()
    {
        GuildWarManager manager = foundation.NrTSingleton<GuildWarManager>.Instance;
        manager.InitGuildWarInfo();

        GS_GUILDWAR_STATE_INFO_ACK ack = new GS_GUILDWAR_STATE_INFO_ACK();
        ack.OnAcquire();
        ack._GuildWar_State[0].i16WarID = 7;
        ack._GuildWar_State[0].i16State = 1;
        ack._GuildWar_State[0].i64WarStartTime = 123456;
        ack = Receive(ack);
        for (int i = 0; i < 5; i++)
            manager.AddGuildWarState(ack._GuildWar_State[i]);

        Assert.Equal((short)7, manager.GetGuildWarIDByIndex(0));
        Assert.Equal((short)1, manager.GetGuildWarStateByIndex(0));
        Assert.Equal(123456L, manager.GetGuildWarState(0).i64WarStartTime);

        // a later state of the same war updates its slot; another war takes a free slot; a finished war is deleted
        cl_GuildWar_State next = new cl_GuildWar_State();
        next.i16WarID = 7;
        next.i16State = 2;
        manager.AddGuildWarState(next);
        cl_GuildWar_State other = new cl_GuildWar_State();
        other.i16WarID = 8;
        manager.AddGuildWarState(other);
        Assert.Equal((short)2, manager.GetGuildWarStateByIndex(0));
        Assert.Equal((short)8, manager.GetGuildWarIDByIndex(1));

        manager.DeleteGuildWarState(7);
        Assert.Equal((short)0, manager.GetGuildWarIDByIndex(0));
        Assert.Equal((short)0, manager.GetGuildWarIDByIndex(5));
        Assert.Null(manager.GetGuildWarState(-1));
    }

    // job: the guild's defense and its battle results as GS_GUILDWAR_DEFENSE_GET_ACK hands them over
    [Fact]
    public void GuildDefenseAndBattleResultsFromServer()
    {
        GuildWarManager manager = foundation.NrTSingleton<GuildWarManager>.Instance;
        manager.InitGuildDefenseInfo();

        GS_GUILDWAR_DEFENSE_GET_ACK ack = new GS_GUILDWAR_DEFENSE_GET_ACK();
        ack.OnAcquire();
        cl_GuildWar_Defense defense = ack._GuildWar_Defense[0];
        defense.byPosIndex = 3;
        defense.i64UserID = 42;
        defense.i64HeroID[0] = 900;
        defense.i64HeroID[2] = 901;
        defense.i32FightPower[0] = 1500;
        defense.i32FightPower[2] = 2500;
        defense._GuildWar_Battle_Result[0].i64UserID = 77;
        defense._GuildWar_Battle_Result[0].byBattleResult = 4;
        TKMarshal.StringChar("Raider", ref defense._GuildWar_Battle_Result[0].strName);
        ack = Receive(ack);
        for (int i = 0; i < 40; i++)
            manager.Add_Defense_Info(ack._GuildWar_Defense[i]);

        cl_GuildWar_Defense slot = manager.GetGuild_Defense_Info().Get_Defense_Info(3);
        Assert.Equal(42L, slot.i64UserID);
        Assert.Equal(4000L, slot.GetFightPower());
        Assert.Equal((byte)4, slot._GuildWar_Battle_Result[0].byBattleResult);
        Assert.Equal("Raider", TKMarshal.NEWString(slot._GuildWar_Battle_Result[0].strName));

        // the hero's slot number in the defense line is its index + 1; a hero not set there has none
        Assert.Equal((byte)3, manager.GetHeroSlotNumByUserID(42, 901));
        Assert.Equal((byte)0, manager.GetHeroSlotNumByUserID(42, 999));
        Assert.Null(manager.GetGuild_Defense_Info().Get_Defense_Info(0));
        Assert.Null(manager.GetGuild_Defense_Info().Get_Defense_Info(40));
    }

    // job: the guild notice form shows the guild's notice; OK on an unchanged notice sends nothing and closes the form
    [Fact]
    public void GuildNoticeFormShowsTheNoticeAndClosesOnUnchangedOk()
    {
        char[] notice = new char[200];
        TKMarshal.StringChar("Old notice", ref notice);
        User.Instance.GuildInfo.SetGuildNotice(notice);

        UIGuild_Notice form = UIFormManager.Instance.OpenUIForm<UIGuild_Notice>("Guild_Notice");
        UIInput input = UIForm.FindControl(form.transform, "Input").GetComponent<UIInput>();
        Assert.Equal("Old notice", UIForm.FindControl(form.transform, "Label_Text_Input").GetComponent<UILabel>().text);
        Assert.Equal("Old notice", input.value);

        UIForm.FindControl(form.transform, "Btn_OK").GetComponent<UIButton>().OnClick();

        Assert.False(form.Visible);

        // two edits in a row: each is sent, the first one's answer frees the second
        using (Session session = new Session())
        {
            foundation.NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_GUILD_NOTICE_WRITE_REQ, true);
            foreach (string text in new[] { "War at nine", "War at ten" })
            {
                PlayerLoop.Step(0.6f);
                form = UIFormManager.Instance.OpenUIForm<UIGuild_Notice>("Guild_Notice");
                UIForm.FindControl(form.transform, "Input").GetComponent<UIInput>().value = text;
                UIForm.FindControl(form.transform, "Btn_OK").GetComponent<UIButton>().OnClick();

                Assert.Equal(text, TKMarshal.NEWString(Request<GS_GUILD_NOTICE_REQ>(session.Server, ePACKET_ID.GS_GUILD_NOTICE_WRITE_REQ).strGuildNotice));
                GS_GUILD_NOTICE_ACK ack = new GS_GUILD_NOTICE_ACK();
                ack.i32Result = 0;
                TKMarshal.StringChar(text, ref ack.strGuildNotice);
                Answer(session.Server, ePACKET_ID.GS_GUILD_NOTICE_ACK, ack);
                Assert.Equal(text, TKMarshal.NEWString(User.Instance.GuildInfo.m_GuildBaseInfo.strGuildNotice));
            }
        }
    }

    const int Wait = 5000;

    static T Control<T>(UIForm form, string path) where T : Component
    {
        return UIForm.FindControl(form.transform, path).GetComponent<T>();
    }

    static void Constants(params object[] typeValue)
    {
        TableCommon_Constant constants = TableCommon_Constant.Instance;
        constants.Initialize();
        for (int i = 0; i < typeValue.Length; i += 2)
        {
            COMMON_CONSTANT_DATA data = new COMMON_CONSTANT_DATA();
            data.i16CommonConstantType = (short)(eCommonConstantType)typeValue[i];
            data.fValue = (float)typeValue[i + 1];
            constants.AddData(data);
        }
    }

    // the game server stand-in, connected, with the user (id 20) signed in without a guild; signed out on leaving
    sealed class Session : System.IDisposable
    {
        public readonly GameServer Server = new GameServer();

        public Session()
        {
            Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(Server.Address, Server.Port));
            SignIn(20);
        }

        public void Dispose()
        {
            BaseNet_Game.GetInstance().Quit();
            Server.Dispose();
            SignIn(0);
        }

        static void SignIn(long userID)
        {
            User.Instance.UserID = userID;
            User.Instance.SetGuildID(0);
            User.Instance.GuildInfo.Init();
        }
    }

    // the game server's answer, handed to the client's receive path by the connection's own Update
    static void Answer(GameServer server, ePACKET_ID id, object ack)
    {
        server.Send((int)id, TKMarshal.Serialize(ack));
        for (int i = 0; i < 500 && BaseNet_Game.GetInstance().Update() == 0; i++)
            System.Threading.Thread.Sleep(2);
    }

    // the next request of that kind that reached the game server (the guild lists the form asks for on the way pass by)
    static ReceivedPacket Next(GameServer server, ePACKET_ID id, int wait)
    {
        ReceivedPacket got = server.WaitPacket(wait);
        while (got != null && got.Type != (int)id)
            got = server.WaitPacket(wait);
        return got;
    }

    static T Request<T>(GameServer server, ePACKET_ID id) where T : new()
    {
        ReceivedPacket got = Next(server, id, Wait);
        Assert.NotNull(got);
        T req = new T();
        TKMarshal.DeSerialize(got.Body, 0, req);
        return req;
    }

    // job: making a guild. Without a guild the info form opens on its create side and asks for the recommended
    // guilds; the create button first asks for a symbol, then confirms, and sends the name; the server's answer
    // makes the user the guild's member and closes the form.
    [Fact]
    public void GuildInfoFormMakesAGuildThroughItsCreateButton()
    {
        using (Session session = new Session())
        {
            GameServer server = session.Server;
            User.Instance.SetSendPacket(ePACKET_ID.GS_GUILD_RECOMMAND_INFO_REQ, 0f);
            User.Instance.SetSendPacket(ePACKET_ID.GS_GUILD_CREATE_REQ, 0f);
            Constants(eCommonConstantType.MIN_GUILD_MAKE_LEVEL, 10f, eCommonConstantType.GUILD_MAKE_GOLD, 0f);
            User.Instance.HerosInvetory.GetLeaderHeroInfo().SetLevel(10);
            string root = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources") + "/";    // the texts, as the start loads them
            ValtaNix.NTextManager.Instance._contextLoader = new ValtaNix.ContextLoader.AtFile();
            ValtaNix.NTextManager.Instance.LoadFromGroupListContext(new ValtaNix.NDataReader { UseFileNameEncryption = true }.GetFileString(root + "ndt/textgrouplist.ndt"), root, true, "[TextFiles]");

            UIGuildInfo_Window form = UIFormManager.Instance.OpenUIForm<UIGuildInfo_Window>("GuildInfo_Window");
            Assert.Equal(UIGuildInfo_Window.eSTATE.CREATE, form.GetState);
            Assert.True(UIForm.FindControl(form.transform, "Left_Window_GuildCreate").gameObject.activeSelf);
            Request<GS_GUILD_RECOMMAND_INFO_REQ>(server, ePACKET_ID.GS_GUILD_RECOMMAND_INFO_REQ);

            Transform create = UIForm.FindControl(form.transform, "Left_Window_GuildCreate");
            UIForm.FindControl(create, "GuildName_Slot").GetComponent<UIInput>().value = "Knights";
            UIButton createButton = UIForm.FindControl(create, "Btn_GuildCreate").GetComponent<UIButton>();
            Assert.False(createButton.isEnabled);
            PlayerLoop.RunFrames(35);
            createButton.OnClick();
            Assert.True(UIFormManager.Instance.FindUIForm<UIGuild_SelectSymbol>("Guild_Select_Pattern").Visible);
            createButton.OnClick();
            Assert.Equal("Found a guild", Control<UILabel>(UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX), "Title").text);
            Control<UIButton>(UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX), "ButtonOK").OnClick();

            GS_GUILD_CREATE_REQ req = Request<GS_GUILD_CREATE_REQ>(server, ePACKET_ID.GS_GUILD_CREATE_REQ);
            Assert.Equal("Knights", TKMarshal.NEWString(req.strGuildName));

            GS_GUILD_CREATE_ACK ack = new GS_GUILD_CREATE_ACK();
            ack.OnAcquire();
            ack.i32Result = (int)eRESULT.R_OK;
            ack._GuildBaseInfo.i64GuildID = 501;
            TKMarshal.StringChar("Knights", ref ack._GuildBaseInfo.strGuildName);
            ack._GuildMemberInfo = Member(User.Instance.UserID, "Me", 3);
            Answer(server, ePACKET_ID.GS_GUILD_CREATE_ACK, ack);

            Assert.Equal(501L, User.Instance.GetGuildID());
            Assert.Equal("Knights", User.Instance.GuildInfo.GetGuildName());
            Assert.False(form.Visible);
        }
    }

    // the user (id 20) in guild 501 under the master (id 10), as GS_GUILD_INFO_ACK leaves it
    static void InGuild(byte myGrade)
    {
        User.Instance.SetGuildID(501);
        cl_GuildBaseInfo baseInfo = new cl_GuildBaseInfo();
        baseInfo.OnAcquire();
        baseInfo.i64GuildID = 501;
        TKMarshal.StringChar("Knights", ref baseInfo.strGuildName);
        cl_GuildMemberInfo[] members = new cl_GuildMemberInfo[30];
        for (int i = 0; i < 30; i++) members[i] = Member(0, "", 0);
        members[0] = Member(10, "Master", 3);
        members[1] = Member(20, "Me", myGrade);
        User.Instance.GuildInfo.Init();
        User.Instance.GuildInfo.AddInfo(baseInfo, members);
    }

    // job: leaving a guild. A member's leave button on the info form confirms and asks the server to take the
    // user out; the server's answer leaves the user without a guild and closes the form.
    [Fact]
    public void GuildInfoFormLeavesTheGuildThroughItsLeaveButton()
    {
        using (Session session = new Session())
        {
            GameServer server = session.Server;
            InGuild(1);
            User.Instance.SetSendPacket(ePACKET_ID.GS_GUILD_MEMBER_DELETE_REQ, 0f);
            Constants();

            UIGuildInfo_Window form = UIFormManager.Instance.OpenUIForm<UIGuildInfo_Window>("GuildInfo_Window");
            Assert.Equal(UIGuildInfo_Window.eSTATE.JOIN, form.GetState);
            Transform myGuild = UIForm.FindControl(form.transform, "Left_Window_MyGuild");
            Assert.Equal("Knights", UIForm.FindControl(myGuild, "Label_GuildCreate").GetComponent<UILabel>().text);
            PlayerLoop.RunFrames(35);
            UIForm.FindControl(myGuild, "Btn_GuildCreate").GetComponent<UIButton>().OnClick();
            Control<UIButton>(UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX), "ButtonOK").OnClick();

            Assert.Equal(20L, Request<GS_GUILD_MEMBER_DELETE_REQ>(server, ePACKET_ID.GS_GUILD_MEMBER_DELETE_REQ).i64TargetUserID);

            GS_GUILD_MEMBER_DELETE_ACK ack = new GS_GUILD_MEMBER_DELETE_ACK();
            ack.i32Result = (int)eRESULT.R_OK;
            ack.i64UserID = 20;
            ack.i64TargetUserID = 20;
            Answer(server, ePACKET_ID.GS_GUILD_MEMBER_DELETE_ACK, ack);

            Assert.Equal(0L, User.Instance.GetGuildID());
            Assert.Null(User.Instance.GuildInfo.GetGuildMemberInfoByUserID(20));
            Assert.False(form.Visible);
        }
    }

    // job: joining a guild. The server's detail of another guild shows it on the info form; its join button sends
    // the application; the server's answer that the user joined adds the user to the guild and closes the form.
    [Fact]
    public void GuildInfoFormJoinsAnotherGuildThroughItsJoinButton()
    {
        using (Session session = new Session())
        {
            GameServer server = session.Server;
            User.Instance.SetSendPacket(ePACKET_ID.GS_GUILD_MEMBER_APPLICANT_REQ, 0f);
            Constants(eCommonConstantType.MIN_GUILD_MAKE_LEVEL, 10f);
            UIGuildInfo_Window form = UIFormManager.Instance.OpenUIForm<UIGuildInfo_Window>("GuildInfo_Window");

            GS_GUILD_DETAIL_INFO_ACK detail = new GS_GUILD_DETAIL_INFO_ACK();
            detail.OnAcquire();
            detail.i32Result = (int)eRESULT.R_OK;
            detail._GuildBaseInfo.i64GuildID = 777;
            TKMarshal.StringChar("Dragons", ref detail._GuildBaseInfo.strGuildName);
            TKMarshal.StringChar("All welcome", ref detail._GuildBaseInfo.strIntroduce);
            detail._GuildMemberInfo[0] = Member(30, "Boss", 3);
            Answer(server, ePACKET_ID.GS_GUILD_DETAIL_INFO_ACK, detail);

            Assert.Equal(UIGuildInfo_Window.eSTATE.OTHER_GUILD, form.GetState);
            Transform info = UIForm.FindControl(form.transform, "Left_Window_MyGuild");
            Assert.Equal("Dragons", UIForm.FindControl(info, "Label_GuildCreate").GetComponent<UILabel>().text);
            Assert.Equal("All welcome", UIForm.FindControl(info, "Sprite_GuildIntroduce/Label_Introduce").GetComponent<UILabel>().text);
            PlayerLoop.RunFrames(35);
            UIForm.FindControl(info, "Btn_GuildJoin").GetComponent<UIButton>().OnClick();

            Assert.Equal(777L, Request<GS_GUILD_MEMBER_APPLICANT_REQ>(server, ePACKET_ID.GS_GUILD_MEMBER_APPLICANT_REQ).i64GuildID);
            Assert.Equal(UIGuildInfo_Window.eSTATE.CREATE, form.GetState);

            GS_GUILD_MEMBER_JOIN_ACK joined = new GS_GUILD_MEMBER_JOIN_ACK();
            joined.OnAcquire();
            joined.i32Result = (int)eRESULT.R_OK;
            joined.i64UserID = 30;
            joined.i64TargetUserID = 20;
            joined._GuildMemberInfo = Member(20, "Me", 1);
            Answer(server, ePACKET_ID.GS_GUILD_MEMBER_JOIN_ACK, joined);

            Assert.Equal((byte)1, User.Instance.GuildInfo.GetGrade(20));
            Assert.False(form.Visible);
        }
    }

    // job: a member's duty. The duty popup, opened for a sub master as the member list opens it, offers the other
    // duties only; its member button asks the server to make him a plain member, and the server's answer changes
    // his duty in the guild and closes the popup.
    [Fact]
    public void DutyPopupMakesASubMasterAPlainMember()
    {
        using (Session session = new Session())
        {
            GameServer server = session.Server;
            InGuild(3);
            User.Instance.GuildInfo.AddGuildMemberInfo(Member(12, "Sora", 2));
            User.Instance.SetSendPacket(ePACKET_ID.GS_GUILD_MEMBER_GRADE_CHANGE_REQ, 0f);

            UIGuild_DutyChange popup = UIFormManager.Instance.OpenUIForm<UIGuild_DutyChange>("Popup_GuildDutyChange");
            popup.SetMemberInfo(User.Instance.GuildInfo.GetGuildMemberInfoByUserID(12));
            Transform center = UIForm.FindControl(popup.transform, "Anchor_Center");
            Assert.False(UIForm.FindControl(center, "Btn_GuildMaster2").GetComponent<UIButton>().isEnabled);
            UIForm.FindControl(center, "Btn_GuildPeoPle").GetComponent<UIButton>().OnClick();

            GS_GUILD_MEMBER_GRADE_CHANGE_REQ req = Request<GS_GUILD_MEMBER_GRADE_CHANGE_REQ>(server, ePACKET_ID.GS_GUILD_MEMBER_GRADE_CHANGE_REQ);
            Assert.Equal(12L, req.i64TargetUserID);
            Assert.Equal((byte)1, req.byChangeGrade);

            GS_GUILD_MEMBER_GRADE_CHANGE_ACK ack = new GS_GUILD_MEMBER_GRADE_CHANGE_ACK();
            ack.i32Result = (int)eRESULT.R_OK;
            ack.i64UserID = 20;
            ack.i64TargetUserID = 12;
            ack.byChangeGrade = 1;
            Answer(server, ePACKET_ID.GS_GUILD_MEMBER_GRADE_CHANGE_ACK, ack);

            Assert.Equal((byte)1, User.Instance.GuildInfo.GetGrade(12));
            Assert.Equal((byte)3, User.Instance.GuildInfo.GetGrade(20));
            Assert.False(popup.Visible);
        }
    }

    // A member is made sub master only while the guild has fewer sub masters than the guild's limit.
    [Fact]
    public void DutyPopupMakesASubMasterOnlyUnderTheGuildsLimit()
    {
        using (Session session = new Session())
        {
            InGuild(3);
            User.Instance.GuildInfo.AddGuildMemberInfo(Member(12, "Sora", 1));
            User.Instance.GuildInfo.AddGuildMemberInfo(Member(13, "Yuna", 2));
            UIGuild_DutyChange popup = UIFormManager.Instance.OpenUIForm<UIGuild_DutyChange>("Popup_GuildDutyChange");
            popup.SetMemberInfo(User.Instance.GuildInfo.GetGuildMemberInfoByUserID(12));
            UIButton subMaster = UIForm.FindControl(UIForm.FindControl(popup.transform, "Anchor_Center"), "Btn_GuildMaster2").GetComponent<UIButton>();

            Constants(eCommonConstantType.GUILD_SUB_MASTER_MAX, 1f);
            User.Instance.SetSendPacket(ePACKET_ID.GS_GUILD_MEMBER_GRADE_CHANGE_REQ, 0f);
            subMaster.OnClick();
            Assert.Null(Next(session.Server, ePACKET_ID.GS_GUILD_MEMBER_GRADE_CHANGE_REQ, 300));

            Constants(eCommonConstantType.GUILD_SUB_MASTER_MAX, 2f);
            subMaster.OnClick();
            GS_GUILD_MEMBER_GRADE_CHANGE_REQ req = Request<GS_GUILD_MEMBER_GRADE_CHANGE_REQ>(session.Server, ePACKET_ID.GS_GUILD_MEMBER_GRADE_CHANGE_REQ);
            Assert.Equal(12L, req.i64TargetUserID);
            Assert.Equal((byte)2, req.byChangeGrade);
            popup.Close();
        }
    }

    static cl_GuildHistoryInfo History(byte type, long regDate, string target)
    {
        cl_GuildHistoryInfo history = new cl_GuildHistoryInfo();
        history.OnAcquire();
        history.byType = type;
        history.i64RegDate = regDate;
        TKMarshal.StringChar(target, ref history.strTargetName);
        return history;
    }

    // job: the guild's history. With news in the history the info form's history button shows its mark; the button
    // opens the history form, which lists the entries newest first and clears the mark.
    [Fact]
    public void HistoryButtonOpensTheHistoryNewestFirstAndClearsItsMark()
    {
        using (Session session = new Session())
        {
            InGuild(1);
            User.Instance.GuildInfo.AddGuildHistoryInfo(History((byte)eGUILD_HISTORY_TYPE.MEMBER_JOIN, 1000, "Sora"), 0);
            User.Instance.GuildInfo.AddGuildHistoryInfo(History((byte)eGUILD_HISTORY_TYPE.MEMBER_DELETE, 3000, "Rika"), 0);
            User.Instance.GuildInfo.AddGuildHistoryInfo(History((byte)eGUILD_HISTORY_TYPE.CREATE, 2000, "Me"), 0);
            Constants();

            UIGuildInfo_Window form = UIFormManager.Instance.OpenUIForm<UIGuildInfo_Window>("GuildInfo_Window");
            Transform historyButton = UIForm.FindControl(form.transform, "Left_Window_MyGuild/Btn_GuildHistory");
            Assert.True(UIForm.FindControl(historyButton, "Sprite_Notice").gameObject.activeSelf);
            historyButton.GetComponent<UIButton>().OnClick();

            UIGuild_History history = UIFormManager.Instance.FindUIForm<UIGuild_History>("Guild_History");
            Assert.True(history.Visible);
            List<long> dates = new List<long>();
            foreach (object row in Control<ScrollGrid.CustomGrid>(history, "Right_Window/Scroll View_History_List/History_Grid")._dataManager._TotalDataList)
                dates.Add(((UIGuild_History_List.clGuild_History_List)row)._GuildHistoryInfo.i64RegDate);
            Assert.Equal(new long[] { 3000, 2000, 1000 }, dates.ToArray());
            Assert.False(User.Instance.GuildInfo.GuildHistory);
            Assert.False(UIForm.FindControl(historyButton, "Sprite_Notice").gameObject.activeSelf);
        }
    }

    // the info form's own checks stop a request before it goes out: a guild without a name, a leader below the
    // level the guild needs, a master who would disband a guild that still has members
    [Fact]
    public void GuildInfoFormSendsNothingWhenItsChecksFail()
    {
        using (Session session = new Session())
        {
            User.Instance.SetSendPacket(ePACKET_ID.GS_GUILD_CREATE_REQ, 0f);
            User.Instance.SetSendPacket(ePACKET_ID.GS_GUILD_DELETE_REQ, 0f);
            Constants(eCommonConstantType.MIN_GUILD_MAKE_LEVEL, 10f, eCommonConstantType.GUILD_MAKE_GOLD, 0f);
            User.Instance.HerosInvetory.GetLeaderHeroInfo().SetLevel(9);
            UIFormManager.Instance.CloseUIForm<UIGuild_SelectSymbol>("Guild_Select_Pattern");
            UIGuildInfo_Window form = UIFormManager.Instance.OpenUIForm<UIGuildInfo_Window>("GuildInfo_Window");
            PlayerLoop.RunFrames(35);
            Transform create = UIForm.FindControl(form.transform, "Left_Window_GuildCreate");
            UIButton createButton = UIForm.FindControl(create, "Btn_GuildCreate").GetComponent<UIButton>();
            createButton.OnClick();
            UIForm.FindControl(create, "GuildName_Slot").GetComponent<UIInput>().value = "Knights";
            createButton.OnClick();
            UIGuild_SelectSymbol symbol = UIFormManager.Instance.FindUIForm<UIGuild_SelectSymbol>("Guild_Select_Pattern");
            Assert.True(symbol == null || !symbol.Visible);

            InGuild(3);
            form = UIFormManager.Instance.OpenUIForm<UIGuildInfo_Window>("GuildInfo_Window");
            PlayerLoop.RunFrames(35);
            UIForm.FindControl(form.transform, "Left_Window_MyGuild/Btn_GuildCreate").GetComponent<UIButton>().OnClick();

            UIMessageBox box = UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX);
            Assert.True(box == null || !box.Visible);
            Assert.Null(Next(session.Server, ePACKET_ID.GS_GUILD_CREATE_REQ, 300));
            Assert.Null(Next(session.Server, ePACKET_ID.GS_GUILD_DELETE_REQ, 300));
            Assert.Equal(501L, User.Instance.GetGuildID());
        }
    }

    // job: the guild's join settings. The master's settings button on the info form opens the settings popup; a
    // new fighting power asked of applicants goes to the server, whose answer sets the guild's join condition.
    [Fact]
    public void SettingsPopupSetsTheFightingPowerAGuildAsksOfApplicants()
    {
        using (Session session = new Session())
        {
            InGuild(3);
            User.Instance.SetSendPacket(ePACKET_ID.GS_GUILD_AUTO_JOIN_REQ, 0f);
            Constants();
            UIGuildInfo_Window form = UIFormManager.Instance.OpenUIForm<UIGuildInfo_Window>("GuildInfo_Window");
            UIForm.FindControl(form.transform, "Left_Window_MyGuild/Btn_Guild_Set").GetComponent<UIButton>().OnClick();

            UIGuildInfo_Window_Popup popup = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window_Popup>("GuildInfo_Window_Popup");
            Assert.True(popup.Visible);
            Control<UIInput>(popup, "Anchor_Center/Leader_Efficiency_Input").value = "12,000";
            Control<UIButton>(popup, "Anchor_Center/Btn_Efficiency_Apply").OnClick();

            GS_GUILD_AUTO_JOIN_REQ req = Request<GS_GUILD_AUTO_JOIN_REQ>(session.Server, ePACKET_ID.GS_GUILD_AUTO_JOIN_REQ);
            Assert.Equal(12000, req.i32JoinFightPower);
            Assert.False(Control<UIButton>(popup, "Anchor_Center/Btn_Efficiency_Apply").isEnabled);

            GS_GUILD_AUTO_JOIN_ACK ack = new GS_GUILD_AUTO_JOIN_ACK();
            ack.i32Result = (int)eRESULT.R_OK;
            ack.i32JoinFightPower = 12000;
            ack.i16JoinLevel = req.i16JoinLevel;
            Answer(session.Server, ePACKET_ID.GS_GUILD_AUTO_JOIN_ACK, ack);

            Assert.Equal(12000, User.Instance.GuildInfo.m_GuildBaseInfo.i32JoinFightPower);
            Assert.Equal("12,000", Control<UIInput>(popup, "Anchor_Center/Leader_Efficiency_Input").value);
        }
    }

    // job: the guild's introduction. The settings popup's introduce button opens the writing form; OK sends the new
    // text, and the server's answer sets it as the guild's introduction.
    [Fact]
    public void IntroduceFormSendsTheGuildsNewIntroduction()
    {
        using (Session session = new Session())
        {
            InGuild(3);
            User.Instance.SetSendPacket(ePACKET_ID.GS_GUILD_ADVANCE_REQ, 0f);
            UIGuildInfo_Window_Popup popup = UIFormManager.Instance.OpenUIForm<UIGuildInfo_Window_Popup>("GuildInfo_Window_Popup");
            Control<UIButton>(popup, "Anchor_Center/Btn_GuildIntroduce").OnClick();

            UIGuildIntroduce_Write write = UIFormManager.Instance.FindUIForm<UIGuildIntroduce_Write>("GuildIntroduce_Write");
            Control<UIInput>(write, "Input").value = "Raids every night";
            Control<UIButton>(write, "Btn_OK").OnClick();

            GS_GUILD_INTRODUCE_REQ req = Request<GS_GUILD_INTRODUCE_REQ>(session.Server, ePACKET_ID.GS_GUILD_INTRODUCE_REQ);
            Assert.Equal("Raids every night", TKMarshal.NEWString(req.strIntroduce));
            Assert.False(write.Visible);

            GS_GUILD_INTRODUCE_ACK ack = new GS_GUILD_INTRODUCE_ACK();
            ack.i32Result = (int)eRESULT.R_OK;
            TKMarshal.StringChar("Raids every night", ref ack.strIntroduce);
            Answer(session.Server, ePACKET_ID.GS_GUILD_INTRODUCE_ACK, ack);

            Assert.Equal("Raids every night", TKMarshal.NEWString(User.Instance.GuildInfo.m_GuildBaseInfo.strIntroduce));
        }
    }
}
