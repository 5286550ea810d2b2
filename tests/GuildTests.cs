using System.Collections.Generic;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using ServerStandIn;
using Teldetec.COMMON;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in one xunit collection don't run at the same time. These share FromStart's static
/// servers, NetSetting's port and the game's singletons.
/// </summary>
[Collection("network")]
public class GuildTests
{
    // the server's answer as the receive path reads it: serialized, then DeserializePacket
    static T Receive<T>(T packet)
    {
        // The round trip through the wire format makes a field that doesn't survive it fail the
        // test, as it would on a real receive.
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

    // rule: the guild war's state slots as GS_GUILDWAR_STATE_INFO_ACK hands them to GuildWarManager (no screen asks
    // for the war state or shows it)
    [Fact]
    public void GuildWarStateFromServer()
    {
        GuildWarManager manager = foundation.NrTSingleton<GuildWarManager>.Instance;
        // The manager is a shared singleton, so any war state another test left is cleared first.
        manager.InitGuildWarInfo();

        GS_GUILDWAR_STATE_INFO_ACK ack = new GS_GUILDWAR_STATE_INFO_ACK();
        ack.OnAcquire();
        ack._GuildWar_State[0].i16WarID = 7;
        ack._GuildWar_State[0].i16State = 1;
        ack._GuildWar_State[0].i64WarStartTime = 123456;
        ack = Receive(ack);
        // All five slots are handed over as they came, including the four empty ones with war ID
        // 0.
        for (int i = 0; i < 5; i++)
            manager.AddGuildWarState(ack._GuildWar_State[i]);

        Assert.Equal((short)7, manager.GetGuildWarIDByIndex(0));
        Assert.Equal((short)1, manager.GetGuildWarStateByIndex(0));
        Assert.Equal(123456L, manager.GetGuildWarState(0).i64WarStartTime);

        // a later state of the same war updates its slot; another war takes a free slot; a finished war is deleted
        cl_GuildWar_State next = new cl_GuildWar_State();
        // Same war ID 7 as slot 0, so slot 0 is updated in place rather than filled twice.
        next.i16WarID = 7;
        next.i16State = 2;
        manager.AddGuildWarState(next);
        cl_GuildWar_State other = new cl_GuildWar_State();
        other.i16WarID = 8;
        // War 8 goes into slot 1, the first free one.
        manager.AddGuildWarState(other);
        Assert.Equal((short)2, manager.GetGuildWarStateByIndex(0));
        Assert.Equal((short)8, manager.GetGuildWarIDByIndex(1));

        manager.DeleteGuildWarState(7);
        Assert.Equal((short)0, manager.GetGuildWarIDByIndex(0));
        // Index 5 is past the five slots and gives 0, not an exception; state -1 gives null.
        Assert.Equal((short)0, manager.GetGuildWarIDByIndex(5));
        Assert.Null(manager.GetGuildWarState(-1));
    }

    // rule: the guild's defense line and its battle results as GS_GUILDWAR_DEFENSE_GET_ACK holds them (nothing asks
    // for them and no receive handler reads them)
    [Fact]
    public void GuildDefenseAndBattleResultsFromServer()
    {
        GuildWarManager manager = foundation.NrTSingleton<GuildWarManager>.Instance;
        // A shared singleton: the last test's defense line is cleared first.
        manager.InitGuildDefenseInfo();

        GS_GUILDWAR_DEFENSE_GET_ACK ack = new GS_GUILDWAR_DEFENSE_GET_ACK();
        ack.OnAcquire();
        cl_GuildWar_Defense defense = ack._GuildWar_Defense[0];
        defense.byPosIndex = 3;
        defense.i64UserID = 42;
        defense.i64HeroID[0] = 900;
        // Heroes sit in slots 0 and 2 with 1500 and 2500 fight power: 1500 + 2500 = 4000 below.
        defense.i64HeroID[2] = 901;
        defense.i32FightPower[0] = 1500;
        defense.i32FightPower[2] = 2500;
        defense._GuildWar_Battle_Result[0].i64UserID = 77;
        defense._GuildWar_Battle_Result[0].byBattleResult = 4;
        TKMarshal.StringChar("Raider", ref defense._GuildWar_Battle_Result[0].strName);
        // Positions run from 1 to 40: 0 and 41 find nothing below.
        ack._GuildWar_Defense[1].byPosIndex = 40;      // the line's last slot
        ack._GuildWar_Defense[1].i64UserID = 43;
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
        Assert.Equal(43L, manager.GetGuild_Defense_Info().Get_Defense_Info(40).i64UserID);
        Assert.Null(manager.GetGuild_Defense_Info().Get_Defense_Info(41));
    }

    static T Control<T>(UIForm form, string path) where T : Component
    {
        return UIForm.FindControl(form.transform, path).GetComponent<T>();
    }

    // presses a button as a player does: one that is shown, once it is enabled
    static void Press(Transform root, string path)
    {
        UIButton button = UIForm.FindControl(root, path).GetComponent<UIButton>();
        // A hidden button fails here instead of being clicked from code.
        Assert.True(button.gameObject.activeInHierarchy, path + " not shown");
        // The button has up to 60 frames to become enabled.
        Assert.True(FromStart.RunUntil(() => button.isEnabled, 60), path + " not enabled");
        button.OnClick();
    }

    static T Form<T>(string name) where T : UIForm
    {
        T form = null;
        // form is assigned inside the condition, so what is returned is the form that passed the
        // check.
        Assert.True(FromStart.RunUntil(() => (form = UIFormManager.Instance.FindUIForm<T>(name)) != null && form.Visible), name + ": " + FromStart.Stages());
        return form;
    }

    // the title bar's back button
    static void Back()
    {
        Press(UIFormManager.Instance.FindUIForm<UIPanelTitle>(UIFormManager.PANELTITLE).transform, "Btn_Back");
    }

    static void OkMessageBox()
    {
        Press(UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX).transform, "ButtonOK");
    }

    // the game's request of that kind, as the game server stand-in got it
    static T Request<T>(ePACKET_ID id) where T : new()
    {
        T req = new T();
        // Packets of other kinds that came first are dropped by Wait.
        TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)id).Body, 0, req);
        return req;
    }

    // runs a second of frames: whether the game server got a request of that kind meanwhile
    static bool Sent(ePACKET_ID id)
    {
        bool sent = false;
        // 30 frames are run and every packet is drained, so requests of other kinds sent meanwhile
        // are lost too.
        for (int i = 0; i < 30; i++)
        {
            PlayerLoop.Step();
            for (ReceivedPacket got = FromStart.Server.WaitPacket(1); got != null; got = FromStart.Server.WaitPacket(0))
                sent |= got.Type == (int)id;
        }
        return sent;
    }

    static cl_GuildHistoryInfo History(eGUILD_HISTORY_TYPE type, long regDate, string target)
    {
        cl_GuildHistoryInfo history = new cl_GuildHistoryInfo();
        history.OnAcquire();
        history.byType = (byte)type;
        history.i64RegDate = regDate;
        TKMarshal.StringChar(target, ref history.strTargetName);
        return history;
    }

    // the duty popup for a member, opened with his row's duty button in the info form's member list
    static Transform Duty(UIForm form, long userID)
    {
        // A user with no row in the list gives null here, and the test fails on it.
        Press(System.Array.Find(form.GetComponentsInChildren<UIGuildRequest_List>(), row => row.m_i64UserID == userID).transform, "m_btChange");
        return UIForm.FindControl(Form<UIGuild_DutyChange>("Popup_GuildDutyChange").transform, "Anchor_Center");
    }

    // the game server's guild list answer to a list request (its name and search type echoed): one guild
    static void GuildList(GS_GUILD_LIST_REQ req, long guildID, string name, short rank)
    {
        GS_GUILD_LIST_ACK ack = new GS_GUILD_LIST_ACK();
        ack.OnAcquire();
        ack.i32Result = (int)eRESULT.R_OK;
        ack.strGuildName = req.strGuildName;
        ack.i16GuildSeartchType = req.i16GuildSeartchType;
        ack.GuildListInfo[0].i64GuildID = guildID;
        ack.GuildListInfo[0].i16Ranking = rank;
        ack.GuildListInfo[0].i64GuildContribute = 500;
        TKMarshal.StringChar(name, ref ack.GuildListInfo[0].strGuildName);
        FromStart.Send(ePACKET_ID.GS_GUILD_LIST_ACK, ack);
    }

    // a guild's row in the info form's list that shows
    static Transform Row(UIForm form, long guildID)
    {
        UIGuildInfo_List row = null;
        // row is assigned inside the condition; the list has up to 300 frames to show the guild.
        Assert.True(FromStart.RunUntil(() => (row = System.Array.Find(form.GetComponentsInChildren<UIGuildInfo_List>(), r => r.m_i64GuildID == guildID)) != null), "no guild " + guildID);
        return row.transform;
    }

    // the info form's search: the name typed in, the list's magnifier pressed
    static void Search(UIForm form, string list, string name)
    {
        PlayerLoop.Step(2f);
        UIForm.FindControl(form.transform, "Right_Window/" + list + "/SerchFriends").GetComponent<UIInput>().value = name;
        Press(form.transform, "Right_Window/" + list + "/Btn_Magnifier");
    }

    // Job: making a guild. From the game's start (the leader at the level and the user with the gold a guild takes), the
    // lobby's guild button opens the guild info form on its create side, which asks the game server for the recommended
    // guilds; its ranking and found tabs list the guilds the server's list answers hold (ranking, leader and name
    // searches), the ranking's reward button the rank grades; the create button first asks for a symbol, picked in the
    // symbol picker, then confirms, and sends the name; the server's answer makes the user the guild's member and
    // closes the form.
    [Fact]
    public void LobbyGuildButtonMakesAGuildThroughTheInfoFormsCreateButton()
    {
        try
        {
            // A level 10 leader and 100000 gold. The join test's level 9 leader is refused the
            // create.
            UILobbyMain main = FromStart.ToLobby("Rika", 100000, FromStart.Hero(11, 1001, 10));
            Press(main.transform, "Btn_Guild");
            UIGuildInfo_Window form = Form<UIGuildInfo_Window>("GuildInfo_Window");
            Assert.Equal(UIGuildInfo_Window.eSTATE.CREATE, form.GetState);
            Transform create = UIForm.FindControl(form.transform, "Left_Window_GuildCreate");
            Assert.True(create.gameObject.activeSelf);
            // Opening the form asks for recommended guilds. No answer is sent here, so that list
            // stays empty.
            Request<GS_GUILD_RECOMMAND_INFO_REQ>(ePACKET_ID.GS_GUILD_RECOMMAND_INFO_REQ);

            // the ranking tab lists the server's guilds by rank, with their emblems; a leader search lists its answer there
            Press(form.transform, "Right_Window/Grid/Btn_Ranking");
            // Opening the ranking tab sends the first list request.
            GuildList(Request<GS_GUILD_LIST_REQ>(ePACKET_ID.GS_GUILD_LIST_REQ), 901, "Owls", 1);
            Assert.Equal("Rank 1", UIForm.FindControl(Row(form, 901), "m_lbRanking").GetComponent<UILabel>().text);
            // Alpha 1 means the rank emblem is shown.
            Assert.Equal(1f, UIForm.FindControl(Row(form, 901), "m_RankingMark").GetComponent<UISprite>().color.a);
            Search(form, "Ranking_List", "Cro");
            GS_GUILD_LIST_REQ leader = Request<GS_GUILD_LIST_REQ>(ePACKET_ID.GS_GUILD_LIST_REQ);
            // Searching from the ranking list asks for guilds by leader name.
            Assert.Equal((short)eGUILD_SEARCH_TPYE.GUILD_SEARCH_LEADER_TYPE, leader.i16GuildSeartchType);
            GuildList(leader, 902, "Crows", 2);
            Assert.Equal("Rank 2", UIForm.FindControl(Row(form, 902), "m_lbRanking").GetComponent<UILabel>().text);

            // the rank reward list shows the grades, the top one first
            Press(form.transform, "Right_Window/Ranking_List/Btn_RewardInfo");
            UIGuild_RankRewardInfo rewards = Form<UIGuild_RankRewardInfo>("GuildRanking_List");
            List<int> grades = new List<int>();
            foreach (UIGuild_RankRewardControl.GuildRankInfo grade in Control<ScrollGrid.CustomGrid>(rewards, "RankingWindow/Grid")._dataManager._TotalDataList)
                grades.Add(grade.i32RankingUnique);
            // Rank grades 4 down to 1: the top grade first.
            Assert.Equal(new[] { 4, 3, 2, 1 }, grades.ToArray());
            Press(rewards.transform, "RankingWindow/Btn_Exit");

            // the found tab's search refuses an empty name and lists the guild found by name
            Press(form.transform, "Right_Window/Grid/Btn_Found");
            Search(form, "Found_List", "");
            // The empty name is refused on the client; over 30 frames no list request goes out.
            Assert.False(Sent(ePACKET_ID.GS_GUILD_LIST_REQ));
            Search(form, "Found_List", "Hawks");
            GuildList(Request<GS_GUILD_LIST_REQ>(ePACKET_ID.GS_GUILD_LIST_REQ), 903, "Hawks", 0);
            Row(form, 903);

            UIForm.FindControl(create, "GuildName_Slot").GetComponent<UIInput>().value = "Knights";
            // Just after the name is typed the button is not yet enabled; Press waits for it.
            Assert.False(UIForm.FindControl(create, "Btn_GuildCreate").GetComponent<UIButton>().isEnabled);
            // The first press asks for a symbol and opens the picker; it does not send.
            Press(create, "Btn_GuildCreate");

            // the symbol picker offers the marks and colours; its random button picks others, which OK puts on the form
            UIGuild_SelectSymbol symbol = Form<UIGuild_SelectSymbol>("Guild_Select_Pattern");
            Assert.Equal(3, Control<ScrollGrid.CustomGrid>(symbol, "TopGrid")._dataManager._TotalDataList.Count);
            Assert.Equal(4, Control<ScrollGrid.CustomGrid>(symbol, "BottomGrid")._dataManager._TotalDataList.Count);
            Press(symbol.transform, "Btn_Random");
            Press(symbol.transform, "Btn_OK");
            Assert.False(symbol.Visible);
            UISprite mark = UIForm.FindControl(create, "Sprite_Mark").GetComponent<UISprite>();
            Assert.Contains(mark.spriteName, new[] { "Guild_Mark_02", "Guild_Mark_03" });
            Assert.Equal(1f, mark.color.a);
            // With a symbol picked, the second press asks to confirm in a message box.
            Press(create, "Btn_GuildCreate");
            Assert.Equal("Found a guild", Control<UILabel>(UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX), "Title").text);
            OkMessageBox();
            // The name is sent only after the box's OK.
            Assert.Equal("Knights", TKMarshal.NEWString(Request<GS_GUILD_CREATE_REQ>(ePACKET_ID.GS_GUILD_CREATE_REQ).strGuildName));

            GS_GUILD_CREATE_ACK ack = new GS_GUILD_CREATE_ACK();
            ack.OnAcquire();
            ack.i32Result = (int)eRESULT.R_OK;
            ack._GuildBaseInfo.i64GuildID = 501;
            TKMarshal.StringChar("Knights", ref ack._GuildBaseInfo.strGuildName);
            // Grade 3 is the master's grade, the same as in the master test below.
            ack._GuildMemberInfo = Member(User.Instance.UserID, "Me", 3);
            FromStart.Send(ePACKET_ID.GS_GUILD_CREATE_ACK, ack);
            Assert.True(FromStart.RunUntil(() => User.Instance.GetGuildID() == 501L));
            Assert.Equal("Knights", User.Instance.GuildInfo.GetGuildName());
            Assert.False(form.Visible);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: joining a guild. On the create side the form's own checks send nothing for a guild without a name or for a
    // leader below the level a guild needs. The recommended guilds the server answers are listed; a row's detail
    // button asks for that guild, whose detail shows on the info form; its join button sends the application and goes
    // back; the server's answer that the user joined adds the user to the guild and closes the form.
    [Fact]
    public void LobbyGuildButtonJoinsARecommendedGuildThroughItsDetailAndJoinButtons()
    {
        try
        {
            // Level 9, one below the create test's leader.
            UILobbyMain main = FromStart.ToLobby("Rika", 100000, FromStart.Hero(11, 1001, 9));
            long me = User.Instance.UserID;
            Press(main.transform, "Btn_Guild");
            UIGuildInfo_Window form = Form<UIGuildInfo_Window>("GuildInfo_Window");
            Request<GS_GUILD_RECOMMAND_INFO_REQ>(ePACKET_ID.GS_GUILD_RECOMMAND_INFO_REQ);
            Transform create = UIForm.FindControl(form.transform, "Left_Window_GuildCreate");
            // Pressed once with no name and once with a name: neither opens the picker or sends.
            Press(create, "Btn_GuildCreate");
            UIForm.FindControl(create, "GuildName_Slot").GetComponent<UIInput>().value = "Knights";
            Press(create, "Btn_GuildCreate");
            // The picker may never have been made, hence the null check.
            UIGuild_SelectSymbol symbol = UIFormManager.Instance.FindUIForm<UIGuild_SelectSymbol>("Guild_Select_Pattern");
            Assert.True(symbol == null || !symbol.Visible);
            Assert.False(Sent(ePACKET_ID.GS_GUILD_CREATE_REQ));

            GS_GUILD_RECOMMAND_INFO_ACK recommended = new GS_GUILD_RECOMMAND_INFO_ACK();
            recommended.OnAcquire();
            recommended.i32Result = (int)eRESULT.R_OK;
            recommended.GuildListInfo[0].i64GuildID = 777;
            TKMarshal.StringChar("Dragons", ref recommended.GuildListInfo[0].strGuildName);
            FromStart.Send(ePACKET_ID.GS_GUILD_RECOMMAND_INFO_ACK, recommended);
            Press(Row(form, 777), "m_btDetailInfo");
            Assert.Equal(777L, Request<GS_GUILD_DETAIL_INFO_REQ>(ePACKET_ID.GS_GUILD_DETAIL_INFO_REQ).i64GuildID);

            GS_GUILD_DETAIL_INFO_ACK detail = new GS_GUILD_DETAIL_INFO_ACK();
            detail.OnAcquire();
            detail.i32Result = (int)eRESULT.R_OK;
            detail._GuildBaseInfo.i64GuildID = 777;
            TKMarshal.StringChar("Dragons", ref detail._GuildBaseInfo.strGuildName);
            TKMarshal.StringChar("All welcome", ref detail._GuildBaseInfo.strIntroduce);
            detail._GuildMemberInfo[0] = Member(30, "Boss", 3);
            FromStart.Send(ePACKET_ID.GS_GUILD_DETAIL_INFO_ACK, detail);
            // The server's detail switches the form to the other guild's view.
            Assert.True(FromStart.RunUntil(() => form.GetState == UIGuildInfo_Window.eSTATE.OTHER_GUILD));
            Transform info = UIForm.FindControl(form.transform, "Left_Window_MyGuild");
            Assert.Equal("Dragons", UIForm.FindControl(info, "Label_GuildCreate").GetComponent<UILabel>().text);
            Assert.Equal("All welcome", UIForm.FindControl(info, "Sprite_GuildIntroduce/Label_Introduce").GetComponent<UILabel>().text);
            Press(info, "Btn_GuildJoin");
            Assert.Equal(777L, Request<GS_GUILD_MEMBER_APPLICANT_REQ>(ePACKET_ID.GS_GUILD_MEMBER_APPLICANT_REQ).i64GuildID);
            // The join button sends the application and goes back to the create side before any
            // answer.
            Assert.Equal(UIGuildInfo_Window.eSTATE.CREATE, form.GetState);

            GS_GUILD_MEMBER_JOIN_ACK joined = new GS_GUILD_MEMBER_JOIN_ACK();
            joined.OnAcquire();
            joined.i32Result = (int)eRESULT.R_OK;
            // The guild's grade 3 member (30) lets the user in.
            joined.i64UserID = 30;
            joined.i64TargetUserID = me;
            joined._GuildMemberInfo = Member(me, "Me", 1);
            FromStart.Send(ePACKET_ID.GS_GUILD_MEMBER_JOIN_ACK, joined);
            // Grade 1, a plain member.
            Assert.True(FromStart.RunUntil(() => User.Instance.GuildInfo.GetGrade(me) == 1));
            Assert.False(form.Visible);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: a guild master's screens. The game server's guild info makes the user master of guild 501 (two sub masters,
    // a member, an applicant, three history entries, a member's production under way); the lobby's guild button enters
    // the guild camp, which shows the guild's chat lines under their names and last week's rank reward and whose board,
    // raid and smithy buttons open their screens
    // (the raid's auto party picks four members, with whom it starts);
    // its info button opens the guild info form on the user's guild. Each step goes through the form's own buttons and
    // the server's answers: the notice, an applicant let in, members' duties, the history, the join settings, the
    // introduction, and at last the master's duty handed over and the guild left.
    [Fact]
    public void GuildMasterRunsTheGuildFromTheGuildCampsInfoButtonAndLeavesIt()
    {
        try
        {
            // Three bag items. The one given 70001 and 5 is the only design the smithy lists, and
            // that 5 comes back as the start request's position.
            FromStart.NextItems = new[] { ItemsTests.Normal(601, 70001, 5, 1), ItemsTests.Normal(602, 10001, 6, 3), ItemsTests.Normal(603, 10002, 7, 1) };
            UILobbyMain main = FromStart.ToLobby("Rika", 1000, FromStart.Hero(11, 1001, 1), FromStart.Hero(21, 1002, 1));
            long me = User.Instance.UserID;
            GS_GUILD_INFO_ACK guild = new GS_GUILD_INFO_ACK();
            guild.OnAcquire();
            guild.i32Result = (int)eRESULT.R_OK;
            guild._GuildBaseInfo.i64GuildID = 501;
            guild._GuildBaseInfo.byGuildLevel = 1;
            TKMarshal.StringChar("Knights", ref guild._GuildBaseInfo.strGuildName);
            TKMarshal.StringChar("Old notice", ref guild._GuildBaseInfo.strGuildNotice);
            // Grades: 3 the master, 2 the two sub masters, 1 a member.
            guild._GuildMemberInfo[0] = Member(me, "Me", 3);
            guild._GuildMemberInfo[1] = Member(12, "Sora", 2);
            guild._GuildMemberInfo[2] = Member(13, "Yuna", 2);
            guild._GuildMemberInfo[3] = Member(14, "Mio", 1);
            guild._GuildApplicantInfo[0].i64UserID = 15;
            TKMarshal.StringChar("Kai", ref guild._GuildApplicantInfo[0].strName);
            // Dates out of order on purpose: the history shows them sorted newest first.
            guild._GuildHistoryInfo[0] = History(eGUILD_HISTORY_TYPE.MEMBER_JOIN, 1000, "Sora");
            guild._GuildHistoryInfo[1] = History(eGUILD_HISTORY_TYPE.MEMBER_DELETE, 3000, "Rika");
            guild._GuildHistoryInfo[2] = History(eGUILD_HISTORY_TYPE.CREATE, 2000, "Me");
            // One production under way, by member 12: the smithy's members' list holds just it.
            guild._GuildMakeItemData[0].i64UserID = 12;
            guild._GuildMakeItemData[0].i32ItemUnique = 70002;
            guild._GuildMakeItemData[0].i64WorkLoad = 100;
            GS_CHAT_NFY line = new GS_CHAT_NFY { UserID = 12, ChatType = (short)Define.eChat_Type.eGUILD_CHAT };
            TKMarshal.StringChar("Hana", ref line.UserName);
            TKMarshal.StringChar("pvp at nine", ref line.CHAT);
            // The chat line arrives before the guild info and before the camp is open, yet shows
            // in the camp.
            FromStart.Send(ePACKET_ID.GS_CHAT_NFY, line);
            FromStart.Send(ePACKET_ID.GS_GUILD_INFO_ACK, guild);
            Assert.True(FromStart.RunUntil(() => User.Instance.GetGuildID() == 501L));
            Assert.Equal("Knights", User.Instance.GuildInfo.GetGuildName());
            Assert.Equal((short)4, User.Instance.GuildInfo.GetGuildMemberNum());
            Assert.Equal(me, User.Instance.GuildInfo.GetGuildMasterInfo().i64UserID);

            Press(main.transform, "Btn_Guild");
            UIIndoorGuildCamp camp = Form<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");

            // the guild line received before entering shows in the camp's chat under its name
            Assert.Contains(camp.GetComponentsInChildren<UIGuild_Chatting>(), row => string.Join(" ", System.Array.ConvertAll(row.GetComponentsInChildren<UILabel>(true), label => label.text)) == "[Hana] pvp at nine");

            // the camp asks for the guild's raid map and for last week's rank reward, whose answer shows in its popup
            GS_RAIDMAPOPEN_ACK maps = new GS_RAIDMAPOPEN_ACK();
            // The answer carries back the map type the game asked for.
            maps.RaidMapType = Request<GS_RAIDMAPOPEN_REQ>(ePACKET_ID.GS_RAIDMAPOPEN_REQ).RaidMapType;
            maps.ConquerRaidMapOpenInfo.MapID = 301;
            FromStart.Send(ePACKET_ID.GS_RAIDMAPOPEN_ACK, maps);
            GS_GUILD_NOTICE_BOARD_INFO_ACK board = new GS_GUILD_NOTICE_BOARD_INFO_ACK();
            board.OnAcquire();
            board._GuildNoticeBoardInfo[0].i64NoticeBoardID = 1;
            TKMarshal.StringChar("Sora", ref board._GuildNoticeBoardInfo[0].strName);
            TKMarshal.StringChar("Raid at nine", ref board._GuildNoticeBoardInfo[0].strText);
            // Sent without waiting for a request.
            FromStart.Send(ePACKET_ID.GS_GUILD_NOTICE_BOARD_INFO_ACK, board);
            Request<GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_REQ>(ePACKET_ID.GS_GUILD_RANKREWARDDATA_SEND_MAIL_REQ);
            // subPacketCnt 2 matches the two mails after it. Rank 12 of 200 gives 12 / 200 = 6%.
            GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK weekly = new GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK { RankType = 1, Guildclass = 4, PreviousGrade = 2, PreviousRank = 12, LastPreviousRank = 200, subPacketCnt = 2 };
            FromStart.Send(ePACKET_ID.GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK, weekly, new clMailInfo { ItemData = { ItemUnique = 988888, ItemNum = 130 } }, new clMailInfo { ItemData = { ItemUnique = 999999, ItemNum = 26000 } });
            UIGuild_Weekly_Rewards popup = Form<UIGuild_Weekly_Rewards>("Guild_Weekly_Rewards");
            Assert.Equal("Last week's rank: 12 (top 6%)", Control<UILabel>(popup, "Label_Guild_Ranking").text);
            Assert.Equal("+30 bonus", Control<UILabel>(popup, "Label_Art_Bonus").text);
            Assert.Equal("26,000", Control<UILabel>(popup, "Label_Gold_Reward").text);
            Press(popup.transform, "Button_OK");

            // the board button shows the members' notices
            Press(camp.transform, "Btn_GoBoard");
            UIGuild_Board boardForm = Form<UIGuild_Board>("Guild_Board");
            Assert.Contains("[Sora] : Raid at nine", Control<UILabel>(boardForm, "Label_Notice").text);
            Press(boardForm.transform, "Button_Close");

            // the raid button opens the subjugation of the guild's raid map: the battle data answered shows the battles
            // left, and Start with no party picked is refused for it
            Press(camp.transform, "MenuSet/Btn_Guild_Raid");
            UIGuild_Suppression raid = Form<UIGuild_Suppression>("Guild_Suppression");
            GS_GUILD_BATTLE_DATA_GET_ACK battles = new GS_GUILD_BATTLE_DATA_GET_ACK();
            battles.GuildBattleData.i32GuildBattleType = Request<GS_GUILD_BATTLE_DATA_GET_REQ>(ePACKET_ID.GS_GUILD_BATTLE_DATA_GET_REQ).i32GuildBattleType;
            battles.GuildBattleData.BattleNum = 3;
            battles.GuildBattleData.ReSetTime = 1;
            FromStart.Send(ePACKET_ID.GS_GUILD_BATTLE_DATA_GET_ACK, battles);
            // The raid shows BattleNum as the battles left.
            Assert.True(FromStart.RunUntil(() => Control<UILabel>(raid, "Right_Window/Label_MyWin").text == "Battles left: 3"));
            Press(raid.transform, "Right_Window/Btn_StartBattle");
            // Start with no party asks in a message box first; its OK gives the refusal.
            OkMessageBox();
            Assert.True(ItemsTests.Notified("Your battle members are not ready."));

            // the auto party button asks for the members' heroes: four members with two heroes each fill the four slots,
            // and Start asks for the battle of the raid map's stage with them
            Press(raid.transform, "Btn_TeamAutoSetting");
            // subPacketCnt 4 matches the four member records added below.
            List<object> answer = new List<object> { new GS_GUILD_BATTLE_MEMBER_HERO_ACK { result = (int)eRESULT.R_OK, subPacketCnt = 4,
                i32GuildBattleType = Request<GS_GUILD_BATTLE_MEMBER_HERO_REQ>(ePACKET_ID.GS_GUILD_BATTLE_MEMBER_HERO_REQ).i32GuildBattleType } };
            foreach (long id in new long[] { 12, 13, 14, 16 })
            {
                GUILD_BATTLE_USER_INFO member = new GUILD_BATTLE_USER_INFO { UserID = id };
                TKMarshal.StringChar("Member" + id, ref member.name);
                // Hero ids are the member id times 10 plus 1 and 2: member 12 has heroes 121 and
                // 122.
                member._AI_HERO_DATA._Hero[0] = FromStart.Hero(id * 10 + 1, 1001, 5);
                member._AI_HERO_DATA._Hero[1] = FromStart.Hero(id * 10 + 2, 1002, 5);
                answer.Add(member);
            }
            FromStart.Send(ePACKET_ID.GS_GUILD_BATTLE_MEMBER_HERO_ACK, answer.ToArray());
            Assert.True(FromStart.RunUntil(() => Control<UILabel>(raid, "Left_Window/Label_User3").text == "Member16"));
            Press(raid.transform, "Right_Window/Btn_StartBattle");
            OkMessageBox();
            GS_GUILD_BATTLE_START_REQ start = Request<GS_GUILD_BATTLE_START_REQ>(ePACKET_ID.GS_GUILD_BATTLE_START_REQ);
            Assert.Equal(103, start.BattleIndex);
            // Five slots, the four picked members and an empty fifth.
            Assert.Equal(new long[] { 12, 13, 14, 16, 0 }, start.MatchUserID);
            Back();

            // the smithy lists the members' productions under way; Produce lists the designs held, one picked shows its
            // name, and Enter asks the game server to make it
            Press(camp.transform, "MenuSet/Btn_Guild_Smithy");
            UIGuild_ProduceSelect produce = Form<UIGuild_ProduceSelect>("Guild_ProduceSelect");
            Assert.Single(Control<ScrollGrid.CustomGrid>(produce, "DLG_GuildProduce/Grid_GuildClan")._dataManager._TotalDataList);
            Press(produce.transform, "DLG_MyProduce/Btn/Btn_Produce");
            object design = Assert.Single(Control<ScrollGrid.CustomGrid>(produce, "DLG_ProduceInventory/Inventory_Weapon/Item_WindowNormal")._dataManager._TotalDataList);
            ((UIInventory_Item.InventoryItemInfo)design)._UIInventory_Item.BtnClick();
            Assert.Equal("Iron Sword Design", Control<UILabel>(produce, "DLG_MyProduce/Label_ProduceItem").text);
            Press(produce.transform, "DLG_MyProduce/Btn/Btn_Enter");
            Assert.Equal((short)5, Request<GS_GUILD_MAKE_ITEM_START_REQ>(ePACKET_ID.GS_GUILD_MAKE_ITEM_START_REQ).i16ItemPos);
            Back();
            Back();

            Press(camp.transform, "Btn_Guild_Info");
            UIGuildInfo_Window form = Form<UIGuildInfo_Window>("GuildInfo_Window");
            // A user already in a guild sees the form on the JOIN side.
            Assert.Equal(UIGuildInfo_Window.eSTATE.JOIN, form.GetState);
            Transform myGuild = UIForm.FindControl(form.transform, "Left_Window_MyGuild");
            Assert.Equal("Knights", UIForm.FindControl(myGuild, "Label_GuildCreate").GetComponent<UILabel>().text);

            // the notice: OK on the unchanged notice sends nothing and closes the form; two edits in a row are each
            // sent, the first one's answer freeing the second
            Press(myGuild, "Btn_ChangeNotice");
            UIGuild_Notice notice = Form<UIGuild_Notice>("GuildInfo_Notice");
            Assert.Equal("Old notice", Control<UILabel>(notice, "Label_Text_Input").text);
            Assert.Equal("Old notice", Control<UIInput>(notice, "Input").value);
            // OK with the notice unchanged closes the form and sends nothing.
            Press(notice.transform, "Btn_OK");
            Assert.False(notice.Visible);
            Assert.False(Sent(ePACKET_ID.GS_GUILD_NOTICE_WRITE_REQ));
            foreach (string text in new[] { "War at nine", "War at ten" })
            {
                PlayerLoop.Step(0.6f);
                Press(myGuild, "Btn_ChangeNotice");
                notice = Form<UIGuild_Notice>("GuildInfo_Notice");
                Control<UIInput>(notice, "Input").value = text;
                Press(notice.transform, "Btn_OK");
                // Each edit's request must be read before its answer is sent; the second press
                // happens only after the first answer.
                Assert.Equal(text, TKMarshal.NEWString(Request<GS_GUILD_NOTICE_REQ>(ePACKET_ID.GS_GUILD_NOTICE_WRITE_REQ).strGuildNotice));
                GS_GUILD_NOTICE_ACK written = new GS_GUILD_NOTICE_ACK();
                written.i32Result = 0;
                TKMarshal.StringChar(text, ref written.strGuildNotice);
                FromStart.Send(ePACKET_ID.GS_GUILD_NOTICE_ACK, written);
                Assert.True(FromStart.RunUntil(() => TKMarshal.NEWString(User.Instance.GuildInfo.m_GuildBaseInfo.strGuildNotice) == text));
            }

            // an applicant let in: the request list's accept button; the server's answer adds him (and its history entry
            // takes the place of the one with the date it names)
            Press(form.transform, "Right_Window/Grid/Btn_Request");
            Press(System.Array.Find(form.GetComponentsInChildren<UIGuildRequest_List>(), row => row.m_i64UserID == 15).transform, "m_btJoin");
            Assert.Equal(15L, Request<GS_GUILD_MEMBER_JOIN_REQ>(ePACKET_ID.GS_GUILD_MEMBER_JOIN_REQ).i64TargetUserID);
            GS_GUILD_MEMBER_JOIN_ACK joined = new GS_GUILD_MEMBER_JOIN_ACK();
            joined.OnAcquire();
            joined.i32Result = (int)eRESULT.R_OK;
            joined.i64UserID = me;
            joined.i64TargetUserID = 15;
            joined._GuildMemberInfo = Member(15, "Kai", 1);
            joined._GuildHistoryInfo = History(eGUILD_HISTORY_TYPE.MEMBER_JOIN, 4000, "Kai");
            // The history entry with date 1000 (Sora's join) is the one replaced by Kai's 4000.
            joined.i64RegDate_Update = 1000;
            FromStart.Send(ePACKET_ID.GS_GUILD_MEMBER_JOIN_ACK, joined);
            // Four members plus Kai makes 5.
            Assert.True(FromStart.RunUntil(() => User.Instance.GuildInfo.GetGuildMemberNum() == 5));
            Press(form.transform, "Right_Window/Grid/Btn_PeopleInfo");

            // duties: a third sub master is refused (the guild's limit is 2); a sub master is offered the other duties
            // only and made a plain member, his entry changed, not added again; then a member can be made sub master
            Transform duty = Duty(form, 14);
            Press(duty, "Btn_GuildMaster2");
            Assert.False(Sent(ePACKET_ID.GS_GUILD_MEMBER_GRADE_CHANGE_REQ));
            Press(duty, "Btn_Exit");
            duty = Duty(form, 12);
            // The sub master button is disabled for the one who already is a sub master.
            Assert.False(UIForm.FindControl(duty, "Btn_GuildMaster2").GetComponent<UIButton>().isEnabled);
            Press(duty, "Btn_GuildPeoPle");
            GS_GUILD_MEMBER_GRADE_CHANGE_REQ change = Request<GS_GUILD_MEMBER_GRADE_CHANGE_REQ>(ePACKET_ID.GS_GUILD_MEMBER_GRADE_CHANGE_REQ);
            Assert.Equal(12L, change.i64TargetUserID);
            Assert.Equal((byte)1, change.byChangeGrade);
            GS_GUILD_MEMBER_GRADE_CHANGE_ACK changed = new GS_GUILD_MEMBER_GRADE_CHANGE_ACK();
            changed.i32Result = (int)eRESULT.R_OK;
            changed.i64UserID = me;
            changed.i64TargetUserID = 12;
            changed.byChangeGrade = 1;
            FromStart.Send(ePACKET_ID.GS_GUILD_MEMBER_GRADE_CHANGE_ACK, changed);
            Assert.True(FromStart.RunUntil(() => User.Instance.GuildInfo.GetGrade(12) == 1));
            Assert.Equal((byte)3, User.Instance.GuildInfo.GetGrade(me));
            Assert.Equal((short)5, User.Instance.GuildInfo.GetGuildMemberNum());
            // Only member 13 is still a sub master.
            Assert.Equal(1, User.Instance.GuildInfo.GetGuildMemberTargeGradeNum(2));
            Assert.False(UIFormManager.Instance.FindUIForm<UIGuild_DutyChange>("Popup_GuildDutyChange").Visible);
            PlayerLoop.Step(1f);
            // With one sub master left, member 14 may now be made one. Only the request is checked
            // and no answer is sent, so 14 stays grade 1.
            duty = Duty(form, 14);
            Press(duty, "Btn_GuildMaster2");
            change = Request<GS_GUILD_MEMBER_GRADE_CHANGE_REQ>(ePACKET_ID.GS_GUILD_MEMBER_GRADE_CHANGE_REQ);
            Assert.Equal(14L, change.i64TargetUserID);
            Assert.Equal((byte)2, change.byChangeGrade);
            Press(duty, "Btn_Exit");

            // the history: back in the camp, then in the form again, the history button shows the news; it opens the
            // history, newest first, and clears its mark
            Back();
            Assert.False(form.Visible);
            Assert.True(UIForm.FindControl(camp.transform, "Btn_Guild_Info/Sprite_InvNotice").gameObject.activeSelf);
            Press(camp.transform, "Btn_Guild_Info");
            form = Form<UIGuildInfo_Window>("GuildInfo_Window");
            Transform historyButton = UIForm.FindControl(form.transform, "Left_Window_MyGuild/Btn_GuildHistory");
            Assert.True(UIForm.FindControl(historyButton, "Sprite_Notice").gameObject.activeSelf);
            Press(form.transform, "Left_Window_MyGuild/Btn_GuildHistory");
            UIGuild_History history = Form<UIGuild_History>("Guild_History");
            List<long> dates = new List<long>();
            foreach (object row in Control<ScrollGrid.CustomGrid>(history, "Right_Window/Scroll View_History_List/History_Grid")._dataManager._TotalDataList)
                dates.Add(((UIGuild_History_List.clGuild_History_List)row)._GuildHistoryInfo.i64RegDate);
            // Newest first: Kai's 4000 replaced Sora's 1000.
            Assert.Equal(new long[] { 4000, 3000, 2000 }, dates.ToArray());
            Assert.False(User.Instance.GuildInfo.GuildHistory);
            Assert.False(UIForm.FindControl(historyButton, "Sprite_Notice").gameObject.activeSelf);
            Press(history.transform, "Right_Window/Btn_Exit");

            // the join settings: the settings button opens the popup; a new fighting power asked of applicants goes to
            // the server, whose answer sets the guild's join condition
            Press(myGuild, "Btn_Guild_Set");
            UIGuildInfo_Window_Popup settings = Form<UIGuildInfo_Window_Popup>("GuildInfo_Window_Popup");
            // Typed with a thousands comma; the request carries 12000.
            Control<UIInput>(settings, "Anchor_Center/Leader_Efficiency_Input").value = "12,000";
            Press(settings.transform, "Anchor_Center/Btn_Efficiency_Apply");
            GS_GUILD_AUTO_JOIN_REQ join = Request<GS_GUILD_AUTO_JOIN_REQ>(ePACKET_ID.GS_GUILD_AUTO_JOIN_REQ);
            Assert.Equal(12000, join.i32JoinFightPower);
            // Apply is disabled from the moment it is sent.
            Assert.False(Control<UIButton>(settings, "Anchor_Center/Btn_Efficiency_Apply").isEnabled);
            GS_GUILD_AUTO_JOIN_ACK set = new GS_GUILD_AUTO_JOIN_ACK();
            set.i32Result = (int)eRESULT.R_OK;
            set.i32JoinFightPower = 12000;
            // The level is echoed unchanged; only the fighting power is new.
            set.i16JoinLevel = join.i16JoinLevel;
            FromStart.Send(ePACKET_ID.GS_GUILD_AUTO_JOIN_ACK, set);
            Assert.True(FromStart.RunUntil(() => User.Instance.GuildInfo.m_GuildBaseInfo.i32JoinFightPower == 12000));
            Assert.Equal("12,000", Control<UIInput>(settings, "Anchor_Center/Leader_Efficiency_Input").value);

            // the introduction: the popup's introduce button opens the writing form; OK sends the new text, and the
            // server's answer sets it as the guild's introduction
            Press(settings.transform, "Anchor_Center/Btn_GuildIntroduce");
            UIGuildIntroduce_Write write = Form<UIGuildIntroduce_Write>("GuildIntroduce_Write");
            Control<UIInput>(write, "Input").value = "Raids every night";
            Press(write.transform, "Btn_OK");
            Assert.Equal("Raids every night", TKMarshal.NEWString(Request<GS_GUILD_INTRODUCE_REQ>(ePACKET_ID.GS_GUILD_INTRODUCE_REQ).strIntroduce));
            Assert.False(write.Visible);
            GS_GUILD_INTRODUCE_ACK introduced = new GS_GUILD_INTRODUCE_ACK();
            introduced.i32Result = (int)eRESULT.R_OK;
            TKMarshal.StringChar("Raids every night", ref introduced.strIntroduce);
            FromStart.Send(ePACKET_ID.GS_GUILD_INTRODUCE_ACK, introduced);
            Assert.True(FromStart.RunUntil(() => TKMarshal.NEWString(User.Instance.GuildInfo.m_GuildBaseInfo.strIntroduce) == "Raids every night"));
            Press(settings.transform, "Anchor_Center/Btn_Exit");

            // leaving: a master can't disband a guild that still has members; handed to Sora, the master's duty makes
            // the user a plain member, whose leave button confirms and asks the server to take the user out; the
            // server's answer leaves the user without a guild and closes the form
            Press(myGuild, "Btn_GuildCreate");
            UIMessageBox box = UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX);
            Assert.True(box == null || !box.Visible);
            Assert.False(Sent(ePACKET_ID.GS_GUILD_DELETE_REQ));
            Assert.Equal(501L, User.Instance.GetGuildID());
            // Sora (12) is a plain member by now, and is handed the master's duty.
            Press(Duty(form, 12), "Btn_GuildMaster");
            OkMessageBox();
            change = Request<GS_GUILD_MEMBER_GRADE_CHANGE_REQ>(ePACKET_ID.GS_GUILD_MEMBER_GRADE_CHANGE_REQ);
            Assert.Equal((byte)3, change.byChangeGrade);
            // The earlier answer is reused: its R_OK result and the user as sender still hold.
            changed.i64TargetUserID = 12;
            changed.byChangeGrade = 3;
            FromStart.Send(ePACKET_ID.GS_GUILD_MEMBER_GRADE_CHANGE_ACK, changed);
            Assert.True(FromStart.RunUntil(() => User.Instance.GuildInfo.GetGrade(me) == 1));
            // Now a plain member, the same button leaves the guild.
            Press(myGuild, "Btn_GuildCreate");
            OkMessageBox();
            Assert.Equal(me, Request<GS_GUILD_MEMBER_DELETE_REQ>(ePACKET_ID.GS_GUILD_MEMBER_DELETE_REQ).i64TargetUserID);
            GS_GUILD_MEMBER_DELETE_ACK left = new GS_GUILD_MEMBER_DELETE_ACK();
            left.i32Result = (int)eRESULT.R_OK;
            // User and target both the user: the user left on his own.
            left.i64UserID = me;
            left.i64TargetUserID = me;
            FromStart.Send(ePACKET_ID.GS_GUILD_MEMBER_DELETE_ACK, left);
            Assert.True(FromStart.RunUntil(() => User.Instance.GetGuildID() == 0L));
            Assert.Null(User.Instance.GuildInfo.GetGuildMemberInfoByUserID(me));
            Assert.Equal((byte)0, User.Instance.GuildInfo.GetGrade(me));
            Assert.Equal((short)0, User.Instance.GuildInfo.GetGuildMemberNum());
            Assert.False(form.Visible);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the guild PvP. From the game's start (four heroes, a member of guild 501), the lobby's guild button enters
    // the guild camp, whose PvP button asks for the guild PvP's battle data; the answer opens Guild_PVP on the guild's
    // battles; the camp's and Guild_PVP's help buttons show their helps. Its daily reward, auto team, team edit and Start
    // buttons each go to the server or the screen they mean.
    [Fact]
    public void GuildCampsPvPButtonOpensTheGuildPvPAndStartsItsMatch()
    {
        try
        {
            // Four heroes 11, 21, 31 and 41: the auto team below takes them in that order.
            UILobbyMain main = FromStart.ToLobby("Rika", 1000, FromStart.Hero(11, 1001, 5), FromStart.Hero(21, 1002, 5), FromStart.Hero(31, 1003, 5), FromStart.Hero(41, 1004, 5));
            GS_GUILD_INFO_ACK guild = new GS_GUILD_INFO_ACK();
            guild.OnAcquire();
            guild.i32Result = (int)eRESULT.R_OK;
            guild._GuildBaseInfo.i64GuildID = 501;
            TKMarshal.StringChar("Knights", ref guild._GuildBaseInfo.strGuildName);
            guild._GuildMemberInfo[0] = Member(User.Instance.UserID, "Me", 3);
            FromStart.Send(ePACKET_ID.GS_GUILD_INFO_ACK, guild);
            Assert.True(FromStart.RunUntil(() => User.Instance.GetGuildID() == 501L));

            // the lobby's day check asks for the conquer's and the guild PvP's data; the server answers both
            GS_GUILD_BATTLE_DATA_GET_ACK battles = new GS_GUILD_BATTLE_DATA_GET_ACK();
            for (int i = 0; i < 2; i++)
            {
                // The type is set on the answer and compared with the request in one step: 0 first
                // (the conquer), then 1 (the guild PvP).
                Assert.Equal(battles.GuildBattleData.i32GuildBattleType = i, Request<GS_GUILD_BATTLE_DATA_GET_REQ>(ePACKET_ID.GS_GUILD_BATTLE_DATA_GET_REQ).i32GuildBattleType);
                FromStart.Send(ePACKET_ID.GS_GUILD_BATTLE_DATA_GET_ACK, battles);
            }
            Press(main.transform, "Btn_Guild");
            UIIndoorGuildCamp camp = Form<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
            UiLobbyTests.HelpShows(camp.transform, "Btn_HelpInfo", 301);
            Press(camp.transform, "MenuSet/Btn_Guild_PvP");
            // The PvP button asks again for type 1 on its own.
            Assert.Equal(1, battles.GuildBattleData.i32GuildBattleType = Request<GS_GUILD_BATTLE_DATA_GET_REQ>(ePACKET_ID.GS_GUILD_BATTLE_DATA_GET_REQ).i32GuildBattleType);
            battles.GuildBattleData.ReSetTime = 1;
            // BattleNum is left at 0, so no battles are left and Start is refused below.
            battles.GuildBattleData.BattleCnt = 4;
            battles.GuildBattleData.VictorCnt = 3;
            FromStart.Send(ePACKET_ID.GS_GUILD_BATTLE_DATA_GET_ACK, battles);
            UIPVP_Guild pvp = Form<UIPVP_Guild>("Guild_PVP");
            UiLobbyTests.HelpShows(pvp.transform, "Btn_HelpInfo", 305);
            Assert.Equal("Knights", Control<UILabel>(pvp, "Label_GuildName").text);
            Assert.Equal("Battles left: 0", Control<UILabel>(pvp, "Label_MyWin").text);
            Assert.Equal("Battles 4 · Wins 3", Control<UILabel>(pvp, "Label_MyRecord").text);

            // the daily reward: none reached sends nothing; four battles reach two steps, whose mail the button asks for
            GS_ONEDAY_REWARD_GET_ACK oneDay = new GS_ONEDAY_REWARD_GET_ACK();
            oneDay.Info.OneDayBattleType = Request<GS_ONEDAY_REWARD_GET_REQ>(ePACKET_ID.GS_ONEDAY_REWARD_GET_REQ).OneDayBattleType;
            FromStart.Send(ePACKET_ID.GS_ONEDAY_REWARD_GET_ACK, oneDay);
            // No battles yet: 0 of the first step's 5.
            Assert.True(FromStart.RunUntil(() => Control<UILabel>(pvp, "Label_ExpNum_1").text == "0 / 5"));
            Press(pvp.transform, "Reward_Button");
            // With no step reached, the reward button sends nothing.
            Assert.False(Sent(ePACKET_ID.GS_ONEDAY_REWARD_SEND_MAIL_REQ));
            oneDay.Info.BattleCnt = 4;
            FromStart.Send(ePACKET_ID.GS_ONEDAY_REWARD_GET_ACK, oneDay);
            Assert.True(FromStart.RunUntil(() => Control<UILabel>(pvp, "Label_ExpNum_1").text == "4 / 5"));
            Press(pvp.transform, "Reward_Button");
            Assert.Equal((int)eONEDAY_BATTLE_TYPE.eGUILD_PVP, Request<GS_ONEDAY_REWARD_SEND_MAIL_REQ>(ePACKET_ID.GS_ONEDAY_REWARD_SEND_MAIL_REQ).OneDayBattleType);

            // the auto team asks for the guild PvP's team of the user's heroes; team edit opens on the guild PvP
            Press(pvp.transform, "Btn_TeamEdit_Auto");
            GS_BATTLESTATE_HERO_REQ team = Request<GS_BATTLESTATE_HERO_REQ>(ePACKET_ID.GS_BATTLESTATE_HERO_REQ);
            Assert.Equal((int)eBattleStateType.eBattleStateType_GuildPVPBattle, team.BattleStateHero.BattlestateType);
            // The first four of the team's slots hold the user's heroes.
            Assert.Equal(new long[] { 11, 21, 31, 41 }, team.BattleStateHero.i64HeroID[0..4]);
            Press(pvp.transform, "Btn_TeamEdit");
            UIBattleTeamEdit2 edit = Form<UIBattleTeamEdit2>("HeroList_TeamEdit2");
            Assert.Equal(eBattleRoomType.eBattleRoomType_PVP_GUILD, edit.BattleRoomType);
            Back();

            // Start with no battles left is refused; with battles left it opens the match and asks for the enemy
            Press(pvp.transform, "Btn_StartBattle");
            Assert.True(ItemsTests.Notified("You have no battles left."));
            // After the refusal, the data is asked for again through the camp's PvP button; the
            // answer reaches the same Guild_PVP form.
            Press(camp.transform, "MenuSet/Btn_Guild_PvP");
            Request<GS_GUILD_BATTLE_DATA_GET_REQ>(ePACKET_ID.GS_GUILD_BATTLE_DATA_GET_REQ);
            battles.GuildBattleData.BattleNum = 2;
            FromStart.Send(ePACKET_ID.GS_GUILD_BATTLE_DATA_GET_ACK, battles);
            Assert.True(FromStart.RunUntil(() => Control<UILabel>(pvp, "Label_MyWin").text == "Battles left: 2"));
            Press(pvp.transform, "Btn_StartBattle");
            UIPVP_GuildBattleMatch match = Form<UIPVP_GuildBattleMatch>("Guild_PVP_BattleMatch");
            Assert.Equal(1, Request<GS_GUILD_PVP_MATCH_GET_REQ>(ePACKET_ID.GS_GUILD_PVP_MATCH_GET_REQ).i32GuildBattleType);
            GS_GUILD_PVP_MATCH_GET_ACK enemy = new GS_GUILD_PVP_MATCH_GET_ACK { i32Result = (int)eRESULT.R_OK };
            TKMarshal.StringChar("Owls", ref enemy.RANK_GUILD_BATTLEDATA_INFO.GuildName);
            TKMarshal.StringChar("Kai", ref enemy.name);
            // The enemy's leader is also its first hero.
            enemy.PvP_AI_ENEMY_HERO_DATA._Hero[0] = enemy._Hero_Leader = FromStart.Hero(91, 1001, 5);
            FromStart.Send(ePACKET_ID.GS_GUILD_PVP_MATCH_GET_ACK, enemy);
            Assert.True(FromStart.RunUntil(() => Control<UILabel>(match, "Label_GuildName2").text == "Owls"));
            Assert.Equal("Kai", Control<UILabel>(match, "Label_UserName2").text);
            // The match screen sends the start request by itself once the enemy has shown; nothing
            // is pressed.
            GS_GUILD_BATTLE_START_REQ start = Request<GS_GUILD_BATTLE_START_REQ>(ePACKET_ID.GS_GUILD_BATTLE_START_REQ);
            // Type 1, battle index 2001, and the user's guild 501.
            Assert.Equal((1, 2001, 501L), (start.i32GuildBattleType, start.BattleIndex, start.GuildID));
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }
}
