using System;
using Core.Memory;
using DraraVo;
using DraraVo.Interstitial;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using ServerStandIn;
using Xunit;

public class BaseTests
{
    // ---- lottery (clRandom) ----------------------------------------------------------------------

    static LotteryItem Item(long key, long prob)
    {
        LotteryItem item = ObjectPools.Acquire<LotteryItem>();
        item.iKey = key;
        item.Prob = prob;
        return item;
    }

    [Fact]
    public void LotteryDrawsByProbabilityAndClosesTheDraw()
    {
        clRandom random = foundation.NrTSingleton<clRandom>.Instance;
        long unique = random.InitLottery();
        random.LotteryAdd(unique, Item(11, 0));
        random.LotteryAdd(unique, Item(22, 100));
        random.LotteryAdd(unique, Item(33, 0));

        Assert.Equal(22, random.LotteryingInt64(unique));
        // the draw is over: its list is gone and its items went back to the pool cleared
        Assert.False(random.LotteryAdd(unique, Item(44, 1)));
        LotteryItem reused = ObjectPools.Acquire<LotteryItem>();
        Assert.Equal(0, reused.Prob);
    }

    [Fact]
    public void LotteryDrawWithItemClearTakesTheWinnerOut()
    {
        clRandom random = foundation.NrTSingleton<clRandom>.Instance;
        long unique = random.InitLottery();
        random.LotterysAdd(unique, new[] { Item(1, 50), Item(2, 50) });

        long first = random.LotteryingInt64GetItemClear(unique);
        long second = random.LotteryingInt64GetItemClear(unique);
        Assert.Contains(first, new long[] { 1, 2 });
        Assert.Equal(3 - first, second);
    }

    // ---- display ad through the plugin ---------------------------------------------------------

    [Fact]
    public void InterstitialAdIsShownAndClosed()
    {
        DraraVoPlugin.init(true, false);
        Interstitial ad = new Interstitial("spot-lobby");
        string events = string.Empty;
        ad.OnInterstitialReceiveSuccess += (s, e) => events += "loaded;";
        ad.OnInterstitialClosed += (s, e) => events += "closed;";

        ad.showInterstitialAd();

        Assert.Equal("loaded;closed;", events);
    }

    [Fact]
    public void InterstitialAdWithoutSpotKeyReportsTheError()
    {
        Interstitial ad = new Interstitial(string.Empty);
        DraraVo.Common.ErrorResult error = null;
        ad.OnInterstitialReceiveFailed += (s, e) => error = e;

        ad.showInterstitialAd();

        Assert.NotNull(error);
        Assert.Equal(400, error.errorCode);
    }

    [Fact]
    public void EndingAdIsShownOnlyOnceLoaded()
    {
        DraraVoPlugin.init(true, false);
        int shown = 0, failed = 0;
        DraraVoPlugin.OnEndingAdShowed = () => shown++;
        DraraVoPlugin.OnEndingAdFailedToShow = () => failed++;

        DraraVoPlugin.showEndingAd("ending");
        DraraVoPlugin.loadEndingAd("ending");
        DraraVoPlugin.showEndingAd("ending");

        Assert.Equal(1, failed);
        Assert.Equal(1, shown);
    }

    [Fact]
    public void NativeAdHandsOnItsContentsAndUrlsOnceLoaded()
    {
        DraraVo.NativeAd.NativeAd ad = new DraraVo.NativeAd.NativeAd("spot-native");
        DraraVo.NativeAd.NativeAdModel model = null;
        ad.OnNativeAdRequestSucceeded += (s, e) => model = e;

        ad.loadAd();

        Assert.Equal("Ad", model.title);
        Assert.Equal("{\"title\":\"Ad\"}", ad.getNativeAdContents());
        Assert.Equal("http://127.0.0.1/impression", ad.getNativeAdImpressionURL());
        Assert.Equal("http://127.0.0.1/click", ad.getNativeAdClickURL());
    }

    // ---- quest terms of the achievement table -----------------------------------------------------

    [Fact]
    public void QuestTermsAreKeptAsNumbers()
    {
        int[] values = new int[5];
        string[] friendTerms = { "Friend", "3", "", "", "" };
        QuestManager.Instance.ConvertTermValue(eQUEST_CATEGORY.FRIEND, ref values, ref friendTerms);
        Assert.Equal(new[] { 1, 3, 0, 0, 0 }, values);

        string[] battleTerms = { "1001", "clear", "2", null, "" };
        QuestManager.Instance.ConvertTermValue(eQUEST_CATEGORY.HERO, ref values, ref battleTerms);
        Assert.Equal(new[] { 1001, 0, 2, 0, 0 }, values);
    }

    // ---- the pooled string builder every screen formats its texts with ---------------------------

    [Fact]
    public void PooledStringBuilderFormatsAndReplaces()
    {
        Assert.Equal("Lv.7 Hero", MelreLix.StringBuilder.StringFormat("Lv.{0} {1}", 7, "Hero"));
        Assert.Equal("Hi Ann, 3 mails", MelreLix.StringBuilder.Replace("Hi @NAME@, @N@ mails", "@NAME@", "Ann", "@N@", "3"));
    }

    // ---- the player (User) -------------------------------------------------------------------------

    // job: the day raid tickets are asked again from the game server once their refill time has come
    [Fact]
    public void DayRaidTicketsAreAskedAgainOnceTheirRefillTimeHasCome()
    {
        using (GameServer server = new GameServer())
        {
            Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
            UserDayRaidData data = new UserDayRaidData();
            data.DayRaidNum = 0;
            data.DayRaidUpdateTime = COMMON_Type.GetCorrectTimeTicks() + TimeSpan.TicksPerHour;    // by the game's clock
            User.Instance.m_UserDayRaidManager.SetData(data);
            Assert.False(User.Instance.m_UserDayRaidManager.DayRaidDataCheck());

            data.DayRaidUpdateTime = COMMON_Type.GetCorrectTimeTicks() - TimeSpan.TicksPerMinute;
            User.Instance.m_UserDayRaidManager.SetData(data);
            Assert.True(User.Instance.m_UserDayRaidManager.DayRaidDataCheck());
            ReceivedPacket got = server.WaitPacket(5000);
            Assert.NotNull(got);
            Assert.Equal((int)ePACKET_ID.GS_USER_DAYRAIDCNT_REQ, got.Type);
            BaseNet_Game.GetInstance().Quit();
        }
    }

    // a request is held back until its answer came or its wait ran out
    [Fact]
    public void RequestIsHeldUntilItsAnswerOrItsWaitRunsOut()
    {
        User.Instance.SetSendPacket(ePACKET_ID.GS_ITEM_MOVE_REQ, 0f);   // no move asked yet
        Assert.True(User.Instance.IsSendPacket(ePACKET_ID.GS_ITEM_MOVE_REQ));
        User.Instance.SetSendPacket(ePACKET_ID.GS_ITEM_MOVE_REQ, 60f);
        Assert.False(User.Instance.IsSendPacket(ePACKET_ID.GS_ITEM_MOVE_REQ, true));
        User.Instance.SetSendPacket(ePACKET_ID.GS_ITEM_MOVE_REQ, 0f);
        Assert.True(User.Instance.IsSendPacket(ePACKET_ID.GS_ITEM_MOVE_REQ));
    }

    // a hero unlock is done when its bit is set in the hero unlock sub data (64 unlocks a sub data)
    [Fact]
    public void HeroUnlockIsDoneWhenItsBitIsSetInTheSubData()
    {
        User.Instance.SetUserSubData(eUSERSUBDATA_TYPE.HERO_UNLOCK_INFO_1, 1L << 3);
        Assert.True(User.Instance.IsHeroUnlockComplete(68));
        Assert.False(User.Instance.IsHeroUnlockComplete(67));
        Assert.False(User.Instance.IsHeroUnlockComplete(4));
        User.Instance.SetUserSubData(eUSERSUBDATA_TYPE.HERO_UNLOCK_INFO_1, 0);
    }

    // job: the player as one object: the game server's first notice of the player (GS_USER_DATA_NFY), received
    // through the receive path, sets his name, money, hearts and guild; with the tutorial off the client
    // answers with the event trigger it takes as done
    [Fact]
    public void PlayersDataIsSetFromTheServersUserDataNotice()
    {
        using (GameServer server = new GameServer())
        {
            Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
            GS_USER_DATA_NFY nfy = new GS_USER_DATA_NFY();
            TKMarshal.StringChar("Rika", ref nfy.UserName);
            nfy.Money = 1234;
            nfy.i64Hearts = 56;
            nfy.i64GuildID = 9001;
            TutorialManager.Instance.UsingTutorial = false;
            server.Send((int)ePACKET_ID.GS_USER_DATA_NFY, TKMarshal.Serialize(nfy));

            for (int i = 0; i < 500 && BaseNet_Game.GetInstance().Update() == 0; i++)
                System.Threading.Thread.Sleep(5);

            Assert.Equal("Rika", User.Instance.Name);
            Assert.Equal(1234L, User.Instance.Money());
            Assert.Equal(56L, User.Instance.Hearts);
            Assert.Equal(9001L, User.Instance.GetGuildID());
            ReceivedPacket got = server.WaitPacket(5000);
            Assert.NotNull(got);
            Assert.Equal((int)ePACKET_ID.GS_EVENTTRIGGER_DATA_REQ, got.Type);
            TutorialManager.Instance.UsingTutorial = true;
            BaseNet_Game.GetInstance().Quit();
            User.Instance.UserInit();
        }
    }

    // the agit keeps one work slot for each work type the game server sends (upgrades, research, skills, items,
    // strategies): a strategy's work and an empty slot are both there to read
    [Fact]
    public void AgitWorkAnswerKeepsTheWorkOfEveryWorkType()
    {
        using (GameServer server = new GameServer())
        {
            Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
            GS_AGIT_WORK_GET_ACK ack = new GS_AGIT_WORK_GET_ACK();
            Agit_Work_Data work = ack._Agit_Work_Data[(int)eAGIT_WORK_TYPE.STRATEGY_RATE_ADD_MOVE_SPEED];
            work.i64WorkID = 77;
            work.byWorkType = (byte)eAGIT_WORK_TYPE.STRATEGY_RATE_ADD_MOVE_SPEED;
            work.i64CompleteTime = 123456;
            server.Send((int)ePACKET_ID.GS_AGIT_WORK_GET_ACK, TKMarshal.Serialize(ack));
            for (int i = 0; i < 500 && BaseNet_Game.GetInstance().Update() == 0; i++)
                System.Threading.Thread.Sleep(5);

            Assert.Equal(123456L, User.Instance.GetAgitWorkData((byte)eAGIT_WORK_TYPE.STRATEGY_RATE_ADD_MOVE_SPEED).i64CompleteTime);
            Assert.Equal(0L, User.Instance.GetAgitWorkData((byte)eAGIT_WORK_TYPE.ITEM_MAKE_5).i64CompleteTime);
            BaseNet_Game.GetInstance().Quit();
            User.Instance.UserInit();
        }
    }

    static byte[] Mail(long id, long sendTime)
    {
        clMailInfo mail = new clMailInfo();
        mail.BaseData.MailID = id;
        mail.BaseData.MailType = (short)eMailType.Message;
        mail.BaseData.SendTime = sendTime;
        return TKMarshal.Serialize(mail);
    }

    // job: the mail list kept by the mail manager: the server's mail list answer (a head, then its mails as
    // sub packets) received through the receive path fills the list of its type; a mail sent after the last
    // look is new; the last part ends the update, and the list is asked again only after its wait
    [Fact]
    public void MailListAnswerFillsTheMailManagersList()
    {
        User.Instance.UserInit();
        using (GameServer server = new GameServer())
        {
            Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
            GS_MAIL_GETLIST_ACK head = new GS_MAIL_GETLIST_ACK();
            head.MailType = (short)eMailType.Message;
            head.subPacketCnt = 2;
            head.subMaxCnt = 2;
            head.NowListCount = 2;
            System.Collections.Generic.List<byte> body = new System.Collections.Generic.List<byte>(TKMarshal.Serialize(head));
            body.AddRange(Mail(501, 0));
            body.AddRange(Mail(502, DateTime.Now.Ticks));
            server.Send((int)ePACKET_ID.GS_MAIL_GETLIST_ACK, body.ToArray());

            for (int i = 0; i < 500 && BaseNet_Game.GetInstance().Update() == 0; i++)
                System.Threading.Thread.Sleep(5);

            CMailManager mails = User.Instance.MailManager;
            Assert.Equal(2, mails.GetMailCount(eMailType.Message));
            Assert.Equal(502L, mails.GetMailInfo(eMailType.Message)[1].BaseData.MailID);
            Assert.True(mails.GetNewMailNotify(eMailType.Message));
            Assert.Equal(CMailManager.eUpdateMailState.FinishUpdate, mails.UpdateMailState);
            Assert.False(mails.CheckUpdateDelay(eMailType.Message));
            BaseNet_Game.GetInstance().Quit();
            User.Instance.UserInit();
        }
    }

    // job: a local push scheduled: the expedition under way books the device's push for its end time (as the
    // user data notice does); with pushes turned off in the options nothing is booked
    [Fact]
    public void ExpeditionBooksALocalPushForItsEndUnlessPushesAreOff()
    {
        System.Collections.Generic.List<string> pushes = new System.Collections.Generic.List<string>();
        UnityEngine.Application.LogCallback onLog = delegate (string text, string stack, UnityEngine.LogType type) { if (text.StartsWith("[Platform] local push")) pushes.Add(text); };
        UnityEngine.Application.logMessageReceived += onLog;
        try
        {
            TsPlatform.Operator.EnableLocalPush(true);    // the device's pushes on (the option form's night push may have turned them off)
            User.Instance.m_ExpeditionData_Now.byGroup = 2;
            User.Instance.m_ExpeditionInfo.i64ExpeditionTime = COMMON_Type.GetCorrectTimeTicks() + 3600L * 10000000L;
            LocalPushManager push = foundation.NrTSingleton<LocalPushManager>.Instance;
            TsPlatform.Operator.EnableLocalPush(true);   // the device lets local pushes through (night pushes on)
            UnityEngine.PlayerPrefs.SetInt("PushSetting", 0);

            push.Send_Push_Expedition(2);
            UnityEngine.PlayerPrefs.SetInt("PushSetting", 1);
            push.Send_Push_Expedition(2);

            Assert.Single(pushes);
            Assert.Matches("^\\[Platform\\] local push " + (int)eLOCALPUSH_ID.EXPEDITION + " in 3(599|600)s", pushes[0]);
        }
        finally
        {
            UnityEngine.Application.logMessageReceived -= onLog;
            UnityEngine.PlayerPrefs.DeleteKey("PushSetting");
            User.Instance.m_ExpeditionInfo.i64ExpeditionTime = 0;
            User.Instance.m_ExpeditionData_Now.byGroup = 0;
        }
    }

    // ---- the friend list (CFriendManager) ----------------------------------------------------------

    static cl_GS_FriendInfo Friend(long id, string name, eFRIEND_STATE state, int power)
    {
        cl_GS_FriendInfo friend = new cl_GS_FriendInfo();
        friend.FriendID = id;
        TKMarshal.StringChar(name, ref friend.Name);
        friend.FriendState = (byte)state;
        friend.LastConnectTime = DateTime.Now.Ticks;
        friend.LeaderPower = power;
        return friend;
    }

    static void FriendNotice(GameServer server, params cl_GS_FriendInfo[] friends)
    {
        GS_FRIEND_INFO_NFY head = new GS_FRIEND_INFO_NFY();
        head.subPacketCnt = (short)friends.Length;
        System.Collections.Generic.List<byte> body = new System.Collections.Generic.List<byte>(TKMarshal.Serialize(head));
        foreach (cl_GS_FriendInfo friend in friends)
            body.AddRange(TKMarshal.Serialize(friend));
        server.Send((int)ePACKET_ID.GS_FRIEND_INFO_NFY, body.ToArray());
        for (int i = 0; i < 500 && BaseNet_Game.GetInstance().Update() == 0; i++)
            System.Threading.Thread.Sleep(5);
    }

    static string[] Names(System.Collections.Generic.List<UIFriendListItem.FriendItemInfo> list)
    {
        return list.ConvertAll(friend => friend.FriendName).ToArray();
    }

    // job: the friend list kept by the friend manager: the server's friend notice (its friends as sub packets),
    // received through the receive path, puts each friend in the list of its state (friends, requests to accept),
    // the friends sorted by power when that sort is chosen; a friend the server reports deleted leaves the list
    [Fact]
    public void FriendNoticeFillsTheFriendListsAndADeletedFriendLeaves()
    {
        User.Instance.UserInit();
        using (GameServer server = new GameServer())
        {
            Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
            CFriendManager friends = User.Instance.FriendManager;
            friends.FriendSortType = eFriendSortType.SORT_POWER;
            friends.SortDirection = false;

            FriendNotice(server, Friend(71, "Ann", eFRIEND_STATE.eFRIEND_STATE_FRIEND, 100),
                Friend(72, "Bob", eFRIEND_STATE.eFRIEND_STATE_FRIEND, 300), Friend(73, "Cid", eFRIEND_STATE.eFRIEND_STATE_REQUEST, 200));

            Assert.Equal(new[] { "Bob", "Ann" }, Names(friends.GetFriendListByType(Define.eFriendListType.FRIEND_LIST_FRIEND)));
            Assert.Equal(new[] { "Cid" }, Names(friends.GetFriendListByType(Define.eFriendListType.FRIEND_LIST_ACCEPT)));
            Assert.Equal(2, friends.FriendCount);

            FriendNotice(server, Friend(72, "Bob", eFRIEND_STATE.eFRIEND_STATE_DELETE, 300));

            Assert.Equal(new[] { "Ann" }, Names(friends.GetFriendListByType(Define.eFriendListType.FRIEND_LIST_FRIEND)));
            Assert.Equal(1, friends.FriendCount);
            BaseNet_Game.GetInstance().Quit();
            User.Instance.UserInit();
        }
    }

    // ---- the guide quests (CGuideQuestManager) -------------------------------------------------------

    // a guide quest not yet done is not finished and its reward is not asked from the game server
    [Fact]
    public void GuideQuestRewardIsNotAskedBeforeTheQuestIsDone()
    {
        CGuideQuestManager quests = new CGuideQuestManager();
        GUIDE_QUEST_INFO info = new GUIDE_QUEST_INFO();
        info.QuestNumber = 12;
        info.TermValue = 1;
        quests.UpdateGuideQuest(info, eQUEST_TYPE.QUEST_GUIDE);
        quests.Process_CompleteGuideQuest(eQUEST_TYPE.QUEST_GUIDE);

        Assert.Equal(12, quests.GuideQuest.QuestNumber);
        Assert.False(quests.IsCompleteGuideQuest());
        Assert.False(quests.Send_CompleteGuideQuest(eQUEST_TYPE.QUEST_GUIDE));
    }

    // ---- the hero inventory (CHerosInventory) ------------------------------------------------------

    static clHeroInfo Hero(long id, short level, int power)
    {
        clHeroInfo hero = new clHeroInfo();
        hero.i64HeroID = id;
        hero.Kind = 1;
        hero.i16Level = level;
        hero.iGrade = 1;
        hero.i32FightPower = power;
        return hero;
    }

    // job: the hero inventory: the server's heroes notice (its heroes as sub packets), received through the
    // receive path, fills the hero inventory; its hero list holds the heroes but the leader (the first), weakest
    // first, and the list sorted by fight power from the strongest
    [Fact]
    public void HeroesNoticeFillsTheHeroListAndItSortsByFightPower()
    {
        User.Instance.UserInit();
        using (GameServer server = new GameServer())
        {
            Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
            GS_USER_HEROS_INFO_NFY head = new GS_USER_HEROS_INFO_NFY();
            head.subPacketCnt = 4;
            head.subMaxCnt = 4;
            System.Collections.Generic.List<byte> body = new System.Collections.Generic.List<byte>(TKMarshal.Serialize(head));
            foreach (clHeroInfo hero in new[] { Hero(900, 30, 9000), Hero(901, 5, 700), Hero(902, 9, 200), Hero(903, 7, 450) })
                body.AddRange(TKMarshal.Serialize(hero));
            server.Send((int)ePACKET_ID.GS_USER_HEROS_INFO_NFY, body.ToArray());
            for (int i = 0; i < 500 && BaseNet_Game.GetInstance().Update() == 0; i++)
                System.Threading.Thread.Sleep(5);

            CHerosInventory heroes = User.Instance.HerosInvetory;
            Assert.Equal(4, heroes.GetHeroCount());
            Assert.Equal((short)9, heroes.GetHeroInfoByID(902).GetLevel());
            System.Collections.Generic.List<clHeroInfo> list = heroes.GetListHeros();
            Assert.Equal(new long[] { 902, 903, 901 }, list.ConvertAll(hero => hero.i64HeroID).ToArray());

            heroes.GetSortHeroInfo(eHERO_SORT.FIGHTPOWER_DESC, list);
            Assert.Equal(new long[] { 901, 903, 902 }, list.ConvertAll(hero => hero.i64HeroID).ToArray());
            BaseNet_Game.GetInstance().Quit();
            User.Instance.UserInit();
        }
    }

    // ---- the item inventory (CInventory) -----------------------------------------------------------

    static clClient_Item_Info BagItem(long id, int unique, eITEM_POSTYPE tab, short pos, long count)
    {
        clClient_Item_Info info = new clClient_Item_Info();
        info.Item.i64ItemID = id;
        info.Item.i32ItemUnique = unique;
        info.Item.i16PosType = (short)tab;
        info.Item.i16ItemPos = pos;
        info.Item.i64ItemNum = count;
        return info;
    }

    // job: the item inventory: the server's items notice (the items as sub packets), received through the receive
    // path, puts each item in its tab at its place; a new stack of a held normal item goes on that item's place,
    // equipment never stacks and takes the first free place
    [Fact]
    public void ItemsNoticeFillsTheBagTabsAndStacksOnlyNormalItems()
    {
        User.Instance.UserInit();
        using (GameServer server = new GameServer())
        {
            Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
            GS_USER_ITEMS_INFO_NFY head = new GS_USER_ITEMS_INFO_NFY();
            head.subPacketCnt = 3;
            System.Collections.Generic.List<byte> body = new System.Collections.Generic.List<byte>(TKMarshal.Serialize(head));
            body.AddRange(TKMarshal.Serialize(BagItem(801, 30001, eITEM_POSTYPE.INVEN_NORMAL, 2, 15)));
            body.AddRange(TKMarshal.Serialize(BagItem(802, 20104, eITEM_POSTYPE.INVEN_EQUIPMENT, 0, 1)));
            body.AddRange(TKMarshal.Serialize(BagItem(803, 20104, eITEM_POSTYPE.INVEN_EQUIPMENT, 1, 1)));
            server.Send((int)ePACKET_ID.GS_USER_ITEMS_INFO_NFY, body.ToArray());
            for (int i = 0; i < 500 && BaseNet_Game.GetInstance().Update() == 0; i++)
                System.Threading.Thread.Sleep(5);

            CInventory bag = User.Instance.ItemInventory;
            Assert.Equal(15L, bag.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_NORMAL)[2].i64ItemNum);
            Assert.Equal(803L, bag.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT)[1].i64ItemID);
            Assert.Equal(802L, bag.GetItembyItemID((short)eITEM_POSTYPE.INVEN_EQUIPMENT, 802).i64ItemID);
            Assert.Equal((short)2, bag.GetItemsEmptyItemPos(30001, eITEM_POSTYPE.INVEN_NORMAL));
            Assert.Equal((short)2, bag.GetItemsEmptyItemPos(20104, eITEM_POSTYPE.INVEN_EQUIPMENT));
            BaseNet_Game.GetInstance().Quit();
            User.Instance.UserInit();
        }
    }

    // ---- the common constants the game server hands out ---------------------------------------------

    // the server's table data (sent after login), received through the receive path, sets the common constants
    // that the screens read under their declared names (the roulette's friend point cost, the friend limit)
    [Fact]
    public void ServersCommonConstantsAreReadUnderTheirDeclaredNames()
    {
        using (GameServer server = new GameServer())
        {
            Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
            GS_TABLE_DATA_ACK table = new GS_TABLE_DATA_ACK();
            table._Common_Constant[1].i16CommonConstantType = (short)eCommonConstantType.ROULETTE_COST_FRIEND_POINT;
            table._Common_Constant[1].fValue = 5f;
            table._Common_Constant[2].i16CommonConstantType = (short)eCommonConstantType.FRIEND_COUNT_LIMIT;
            table._Common_Constant[2].fValue = 30f;
            server.Send((int)ePACKET_ID.GS_TABLE_DATA_ACK, TKMarshal.Serialize(table));
            for (int i = 0; i < 500 && BaseNet_Game.GetInstance().Update() == 0; i++)
                System.Threading.Thread.Sleep(5);

            TableCommon_Constant constants = foundation.NrTSingleton<TableCommon_Constant>.Instance;
            Assert.Equal(5, constants.GetCommonConstantValueByType(eCommonConstantType.ROULETTE_COST_FRIEND_POINT));
            Assert.Equal(30f, constants.Get_CommonConstantInfo(eCommonConstantType.FRIEND_COUNT_LIMIT).Value);
            BaseNet_Game.GetInstance().Quit();
        }
    }

    // Job: the common constants at the log in - those the game server's table data sends stand as sent (the friend
    // limit, 45) over the shipped ones StgInitialize loads after the log in; the shipped file gives the others
    [Fact]
    public void CommonConstantsSentAtTheLogInStandOverTheShippedOnes()
    {
        try
        {
            FromStart.ToLobby("Rika", 1000);

            TableCommon_Constant constants = foundation.NrTSingleton<TableCommon_Constant>.Instance;
            Assert.Equal(45f, constants.Get_CommonConstantInfo(eCommonConstantType.FRIEND_COUNT_LIMIT).Value);
            Assert.Equal(30f, constants.Get_CommonConstantInfo(eCommonConstantType.FRIEND_REQUEST_LIMIT).Value);
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // the roulette's spin goes to the game server under the roulette play id, with the player's id
    [Fact]
    public void RouletteSpinGoesToTheServerAsTheRoulettePlayRequest()
    {
        using (GameServer server = new GameServer())
        {
            Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
            User.Instance.UserID = 4242;

            User.Instance.Send_GS_ROULETTE_PLAY_REQ();

            ReceivedPacket got = server.WaitPacket(5000);
            Assert.Equal((int)ePACKET_ID.GS_ROULETTE_PLAY_REQ, got.Type);
            GS_ROULETTE_PLAY_REQ req = new GS_ROULETTE_PLAY_REQ();
            TKMarshal.DeSerialize(got.Body, 0, req);
            Assert.Equal(4242L, req.i64UserID);
            BaseNet_Game.GetInstance().Quit();
            User.Instance.UserInit();
        }
    }

    // the best item for a hero's slot (what auto equip puts on) is the strongest held item whose type fits that
    // slot: a helmet for the helmet slot, boots for the boots slot
    [Fact]
    public void BestItemForAHerosSlotIsTheStrongestItemOfThatSlot()
    {
        foreach (var kind in new[] { (20301, eItem_Type.HELMET), (20302, eItem_Type.BOOTS) })
        {
            ITEM_INFO info = new ITEM_INFO();
            info.i32ItemUnique = kind.Item1;
            info.eItemType = kind.Item2;
            foundation.NrTSingleton<ItemManager>.Instance.AddItemInfo(ref info);
        }
        CInventory bag = new CInventory();
        long[,] held = { { 811, 20301, 50 }, { 812, 20301, 90 }, { 813, 20302, 200 } };
        for (int i = 0; i < 3; i++)
        {
            ITEM item = BagItem(held[i, 0], (int)held[i, 1], eITEM_POSTYPE.INVEN_EQUIPMENT, (short)i, 1).Item;
            item.i32FightPower = (int)held[i, 2];
            bag.AddItem(item);
        }

        Assert.Equal(812L, bag.GetBestItemFightPower(eWEAPON_TYPE.WEAPON_NONE, eITEM_POSTYPE.INVEN_EQUIPMENT, eEQUIPITEM_POSTYPE.HELMET, 1).i64ItemID);
        Assert.Equal(813L, bag.GetBestItemFightPower(eWEAPON_TYPE.WEAPON_NONE, eITEM_POSTYPE.INVEN_EQUIPMENT, eEQUIPITEM_POSTYPE.BOOTS, 1).i64ItemID);
        Assert.Null(bag.GetBestItemFightPower(eWEAPON_TYPE.WEAPON_NONE, eITEM_POSTYPE.INVEN_EQUIPMENT, eEQUIPITEM_POSTYPE.GLOVE, 1));
    }
}
