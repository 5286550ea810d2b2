using System.Collections.Generic;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using ServerStandIn;
using Teldetec.COMMON;
using UnityEngine;
using Xunit;

// The lobby screens as the game drives them: forms opened through UIFormManager on their blank placeholders,
// their own button handlers pressed, the visible result read back from the bound controls.
[Collection("network")]
public class UiLobbyTests
{
    static T Control<T>(UIForm form, string name) where T : Component
    {
        return UIForm.FindControl(form.transform, name).GetComponent<T>();
    }

    // A shown button of the form pressed, as a player presses it.
    static void Press(UIForm form, string name)
    {
        UIButton button = Control<UIButton>(form, name);
        Assert.True(button.gameObject.activeInHierarchy, name + " not shown");
        button.OnClick();
    }

    // Job: opening and closing forms and message boxes through UIFormManager.
    [Fact]
    public void MessageBoxOpensAndItsOkButtonRunsTheCallbackAndCloses()
    {
        GameObject answered = null;
        UIFormManager.Instance.OpenMsgBox("Shop", "Buy this package?", go => answered = go, go => { });

        UIMessageBox box = UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX);
        Assert.True(box.Visible);
        Assert.Equal("Buy this package?", Control<UILabel>(box, "note").text);
        Assert.True(Control<UIButton>(box, "ButtonCancel").gameObject.activeSelf);

        Control<UIButton>(box, "ButtonOK").OnClick();

        Assert.Same(box.gameObject, answered);
        Assert.False(box.Visible);
        Assert.True(box.Closing);
    }

    // The device's back key, read in the first scene's frame, closes the popups from the last opened one down,
    // each through its own CallbackClose.
    [Fact]
    public void BackKeyClosesTheLastOpenedPopupFirst()
    {
        try
        {
            FromStart.ToLogin();
            UIFormManager.Instance.OpenMsgBox("Mail", "Delete all read mail?", go => { }, go => { });
            UIFormManager.Instance.OpenSystemMsgBox("Network", "Connection lost.");
            UIForm msgBox = UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX);
            UIForm systemBox = UIFormManager.Instance.FindUIForm<UISystemMessageBox>(UIFormManager.SYSTEMMESSAGEBOX);

            PressBack();
            Assert.False(systemBox.Visible);
            Assert.True(msgBox.Visible);

            PressBack();
            Assert.False(msgBox.Visible);
            Assert.False(UIFormManager.Instance.CallbackCloseTop());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    static void PressBack()
    {
        Input.SetKey(KeyCode.Escape, true);
        PlayerLoop.Step();
        Input.SetKey(KeyCode.Escape, false);
    }

    // A screen puts its title over the last one; the title bar's back button runs that screen's close handler,
    // which goes back to the title under it.
    [Fact]
    public void TitleBarBackButtonRunsTheCurrentScreensHandlerAndReturnsToTheTitleUnder()
    {
        UIFormManager.Instance.RemoveAllTitleData();
        int closed = 0;
        UIFormManager.Instance.OpenNewTitle("Lobby", null, "Lobby_Main3");
        UIFormManager.Instance.OpenNewTitle("Mail", () => { closed++; UIFormManager.Instance.MoveBackTitle(); }, "Lobby_Community_Mail");
        UIPanelTitle title = UIFormManager.Instance.FindUIForm<UIPanelTitle>(UIFormManager.PANELTITLE);
        Assert.True(UIFormManager.Instance.IsTitleGameObjectData("Lobby_Community_Mail"));
        Assert.Equal("Mail", Control<UILabel>(title, "Label_Title").text);

        Control<UIButton>(title, "Btn_Back").OnClick();

        Assert.Equal(1, closed);
        Assert.Equal("Lobby", Control<UILabel>(title, "Label_Title").text);
        Assert.False(UIFormManager.Instance.IsTitleGameObjectData("Lobby_Community_Mail"));
        Assert.Equal(1, UIFormManager.Instance.GetTitleStackCount());
    }

    // The screen fades out through the FADE_INOUT form; its callback runs when the fade tween has ended.
    [Fact]
    public void FadeOutRunsItsCallbackWhenTheTweenEnds()
    {
        bool faded = false;
        MelreLix.ScreenUtility.FadeOut(0.5f, () => faded = true);
        Assert.True(UIFormManager.Instance.FindUIForm<UIFadeIO>(MelreLix.ScreenUtility.FADE_FORM).Visible);
        Assert.False(faded);

        PlayerLoop.RunUntil(() => faded, 120);

        Assert.True(faded);
    }

    static Teldetec.COMMON.cl_GS_FriendInfo Friend(string name)
    {
        Teldetec.COMMON.cl_GS_FriendInfo info = new Teldetec.COMMON.cl_GS_FriendInfo();
        TKMarshal.StringChar(name, ref info.Name);
        return info;
    }

    // Job: friends, a request accepted. A player's request to be friends, passed on by the game server, shows in the
    // friend list's accept tab with its accept button and the tab's count; the button asks the game server to accept him, and the answer
    // moves him to the friend list.
    [Fact]
    public void FriendRequestShowsInTheAcceptTabAndItsAcceptButtonMakesHimAFriend()
    {
        try
        {
            UILobbyMain main = FromStart.ToLobby("Rika", 1000);
            Teldetec.COMMON.cl_GS_FriendInfo asking = Friend("Dana");
            asking.FriendID = 77;
            asking.FriendState = (byte)eFRIEND_STATE.eFRIEND_STATE_REQUEST;
            GS_FRIEND_INFO_NFY notice = new GS_FRIEND_INFO_NFY();
            notice.subPacketCnt = notice.subMaxCnt = 1;
            FromStart.Send(ePACKET_ID.GS_FRIEND_INFO_NFY, notice, asking);
            Assert.True(FromStart.RunUntil(() => User.Instance.FriendManager.GetFriendInfo(77) != null));

            Press(main, "Btn_Friends");
            PlayerLoop.RunFrames(30);
            UIFriend friends = UIFormManager.Instance.FindUIForm<UIFriend>("Lobby_Community_FriendsList");
            UIToggle tab = Control<UIToggle>(friends, "Btn_Accept");
            tab.value = true;
            EventDelegate.Execute(tab.onChange);
            ScrollGrid.CustomGrid accept = Control<ScrollGrid.CustomGrid>(friends, "Friend_Accept_List/Grid");
            Assert.True(FromStart.RunUntil(() => accept._dataManager._TotalDataCount == 1 && ((UIFriendListItem.FriendItemInfo)accept._dataManager._TotalDataList[0]).FriendListItem != null));
            Assert.Equal("Requests received 1/30", Control<UILabel>(friends, "Label_FriendNum").text);
            UIButton button = UIForm.FindControl(((UIFriendListItem.FriendItemInfo)accept._dataManager._TotalDataList[0]).FriendListItem.transform, "_buttonFriendAccept").GetComponent<UIButton>();
            Assert.True(button.gameObject.activeSelf);
            button.OnClick();

            GS_FRIEND_ACCEPT_REQ req = new GS_FRIEND_ACCEPT_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_FRIEND_ACCEPT_REQ).Body, 0, req);
            Assert.Equal(77L, req.FriendID);
            GS_FRIEND_ACCEPT_ACK ack = new GS_FRIEND_ACCEPT_ACK();
            ack.iResult = (int)eRESULT.R_OK;
            ack.FriendID = 77;
            FromStart.Send(ePACKET_ID.GS_FRIEND_ACCEPT_ACK, ack);
            Assert.True(FromStart.RunUntil(() => User.Instance.FriendManager.GetFriendCount(eFRIEND_STATE.eFRIEND_STATE_FRIEND) == 1));
            Assert.Equal(77L, User.Instance.FriendManager.GetFriendListByType(Define.eFriendListType.FRIEND_LIST_FRIEND)[0].FriendID);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the terms, shown over the login screen at the first start. A detail button puts the web view form over the
    // screen and the device opens that terms page; confirm is refused until both terms are ticked; ticking both enables
    // it, and confirming records the first login and closes the form.
    [Fact]
    public void TermsAtTheFirstLoginOpenTheirPageAndConfirmNeedsBothBoxesTicked()
    {
        try
        {
            PlayerPrefs.DeleteKey("FIRST_LOGIN");
            FromStart.ToLogin();
            UIAccessTerms terms = UIFormManager.Instance.FindUIForm<UIAccessTerms>("LOGIN_ACCESSTERMS");
            Assert.True(terms.Visible);

            Press(terms, "Btn_Detail_02");
            Assert.True(UIFormManager.Instance.FindUIForm<UI_WebView>("UI_WebView").Visible);
            Assert.Equal("http://terms.example/common/center/unitedprivacy_mobile.html", Application.LastOpenedURL);

            UIButton confirm = Control<UIButton>(terms, "Btn_Confirm");
            Control<UIToggle>(terms, "Btn_OK_01").value = true;
            Assert.False(confirm.isEnabled);
            confirm.OnClick();
            Assert.False(PlayerPrefs.HasKey("FIRST_LOGIN"));
            Assert.True(terms.Visible);

            Control<UIToggle>(terms, "Btn_OK_02").value = true;
            Assert.True(confirm.isEnabled);
            confirm.OnClick();

            Assert.Equal(1, PlayerPrefs.GetInt("FIRST_LOGIN"));
            Assert.False(terms.Visible);
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the world map. The right icon slot's world map button opens the lobby map: the camera goes up over the
    // lobby, its buildings marked locked or open by the content limits; its exit takes the camera down and closes it.
    [Fact]
    public void WorldMapOpensFromTheRightIconSlotAndItsExitClosesIt()
    {
        try
        {
            UILobbyMain main = FromStart.ToLobby("Rika", 0);
            Press(main, "Menu_RightIconSlot/Btn_Tap");
            Press(main, "Menu_RightIconSlot/Btn_OpenWorldMap");
            UILobbyMap map = null;
            Assert.True(FromStart.RunUntil(() => (map = UIFormManager.Instance.FindUIForm<UILobbyMap>("Lobby_LobbyMap")) != null && map.Visible, 600), FromStart.Stages());
            Assert.False(Control<UIButton>(map, "ImgBtn_Barracks").gameObject.activeSelf);    // the map hides the barracks
            Assert.True(FromStart.RunUntil(() => Control<UIButton>(map, "Title/ImgBtn_Exit").gameObject.activeInHierarchy, 600));    // the camera up
            Press(map, "Title/ImgBtn_Exit");
            Assert.True(FromStart.RunUntil(() => !map.Visible && main.Visible, 600));
            Assert.True(FromStart.Exceptions.Count == 0, string.Join("\n", FromStart.Exceptions));
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the agit. The lobby's agit button enters the agit under the loading effect: the agit main shows and the game
    // server is told; its forge button opens the forge's item making with no exception, whose empty slot opens the make
    // popup listing what can be made and sending the make request; the forge's close brings the
    // agit main's menus and the title back; the wood, iron and crystal mines' collect buttons collect and show the count;
    // the title's back button leaves the agit for the lobby and tells the game server.
    [Fact]
    public void AgitIsEnteredFromTheLobbyItsForgeOpensAndTheTitlesBackLeavesIt()
    {
        try
        {
            UILobbyMain main = FromStart.ToLobby("Rika", 1000);
            Press(main, "Btn_MyAgit");

            UIMyAgitMain agitMain = null;
            Assert.True(FromStart.RunUntil(() => (agitMain = UIFormManager.Instance.FindUIForm<UIMyAgitMain>(UIAgit_Manager.AGIT_MAIN)) != null && agitMain.Visible), FromStart.Stages());
            GS_AGIT_MOVE_PLACE_REQ moved = new GS_AGIT_MOVE_PLACE_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_AGIT_MOVE_PLACE_REQ).Body, 0, moved);
            Assert.Equal((byte)ePlayerLocation.Location_Agit, moved.byPlayerLocation);

            Press(agitMain, "ImgBtn_OpenMenu_2");
            UIForm forge = foundation.NrTSingleton<UIAgit_Manager>.Instance.GetUIForm(UIAgit_Manager.eAGIT_UI_TYPE.BUILDING_MAKEITEM);
            Assert.True(FromStart.RunUntil(() => (forge = foundation.NrTSingleton<UIAgit_Manager>.Instance.GetUIForm(UIAgit_Manager.eAGIT_UI_TYPE.BUILDING_MAKEITEM)) != null && forge.Visible), FromStart.Stages());
            Assert.IsType<UIAgit_ItemMakeMain>(forge);
            PlayerLoop.RunFrames(60);    // the agit main's buildings keep their work times each frame
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());

            // an empty make slot opens the make popup: it lists what the helmet making skill makes (item production),
            // and the leather helmet's make button, its goblin fangs held in the agit, asks the server to make it
            GS_AGIT_BUILDING_GET_ACK buildings = new GS_AGIT_BUILDING_GET_ACK();
            buildings._Agit_Make_Skill[1].byMakeSkillType = buildings._Agit_Make_Skill[1].byMakeSkillLevel = 1;
            buildings._Agit_Building[5] = new Agit_Building { byBuildingType = 5, byLevel = 1 };
            buildings._Agit_Building[6] = new Agit_Building { byBuildingType = 6, byLevel = 1 };
            FromStart.Send(ePACKET_ID.GS_AGIT_BUILDING_GET_ACK, buildings);
            FromStart.Send(ePACKET_ID.GS_AGIT_INVENTORY_GET_ACK, new GS_AGIT_INVENTORY_GET_ACK { subPacketCnt = 1 }, new Agit_Inventory_Item { i32ItemUnique = 10001, i64ItemNum = 2 });
            Assert.True(FromStart.RunUntil(() => User.Instance.GetAgitInventoryItemNum(10001) == 2));
            Press(forge, "Btn_Slot_1");
            UIAgit_ItemMake make = UIFormManager.Instance.FindUIForm<UIAgit_ItemMake>("Agit_Menu_Forge_Make");
            List<object> listed = Control<ScrollGrid.CustomGrid>(make, "DLG_forge_Make/Grid_MakeList")._dataManager._TotalDataList;
            Assert.Equal(21101, ((UIAgit_ItemMakeList.Agit_MakeListInfo)Assert.Single(listed)).ItemUnique);
            UIForm.FindControl(make.GetComponentInChildren<UIAgit_ItemMakeList>().transform, "_btnStartItemMake").GetComponent<UIButton>().OnClick();
            GS_AGIT_ITEM_MAKE_START_REQ started = new GS_AGIT_ITEM_MAKE_START_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_AGIT_ITEM_MAKE_START_REQ).Body, 0, started);
            Assert.Equal(new[] { 1, 1, 0, 101 }, new int[] { started.byMakeSkillType, started.byMakeSkillLevel, started.bySlotIndex, started.i16MakeGroup });
            make.Close();

            Press(forge, "Button_Close");
            UIPanelTitle title = null;
            Assert.True(FromStart.RunUntil(() => (title = UIFormManager.Instance.FindUIForm<UIPanelTitle>(UIFormManager.PANELTITLE)) != null && title.Visible), FromStart.Stages());
            Assert.False(forge.Visible);

            // the mines' collect buttons ask the game server to collect; the wood's and the iron's answers show the count collected
            Press(agitMain, "RecBtn_7");
            FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_AGIT_PRODUCTION_CRYSTAL_REQ);
            Press(agitMain, "RecBtn_5");
            FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_AGIT_PRODUCTION_WOOD_REQ);
            FromStart.Send(ePACKET_ID.GS_AGIT_PRODUCTION_WOOD_ACK, new GS_AGIT_PRODUCTION_WOOD_ACK { i32Result = 0, byBuildingType = 5, i64Wood_After = 1000 });
            Press(agitMain, "RecBtn_6");
            FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_AGIT_PRODUCTION_IRON_REQ);
            FromStart.Send(ePACKET_ID.GS_AGIT_PRODUCTION_IRON_ACK, new GS_AGIT_PRODUCTION_IRON_ACK { i32Result = 0, byBuildingType = 6, i64Iron_After = 800 });
            Assert.True(FromStart.RunUntil(() => Control<UILabel>(agitMain, "Label_ResNum_6").text == "[fff4da]+800"));
            Assert.Equal("[fff4da]+1000", Control<UILabel>(agitMain, "Label_ResNum_5").text);
            Press(title, "Btn_Back");

            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_AGIT_MOVE_PLACE_REQ).Body, 0, moved);
            Assert.Equal((byte)ePlayerLocation.Location_Lobby, moved.byPlayerLocation);
            Assert.False(agitMain.Visible);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the material box. The lobby's material button opens the agit's material box, which shows the iron and wood
    // the game server sent.
    [Fact]
    public void MaterialBoxFromTheLobbyShowsTheServersIronAndWood()
    {
        UIAgit_Manager agit = foundation.NrTSingleton<UIAgit_Manager>.Instance;
        try
        {
            UILobbyMain main = FromStart.ToLobby("Rika", 1000);
            GS_AGIT_BUILDING_GET_ACK buildings = new GS_AGIT_BUILDING_GET_ACK();
            buildings.i64Iron = 1200;
            buildings.i64Wood = 800;
            FromStart.Send(ePACKET_ID.GS_AGIT_BUILDING_GET_ACK, buildings);
            Assert.True(FromStart.RunUntil(() => User.Instance.GetAgitWood() == 800));

            Control<UIButton>(main, "Btn_OpenMaterialBox").OnClick();

            UIAgit_MaterialBox box = agit.GetUIForm(UIAgit_Manager.eAGIT_UI_TYPE.BUILDING_MATERIAL_INVENTORY) as UIAgit_MaterialBox;
            Assert.True(box.Visible);
            Assert.Equal("1,200", Control<UILabel>(box, "Label_IronNum").text);
            Assert.Equal("800", Control<UILabel>(box, "Label_WoodNum").text);
            agit.CloseAllMenu();
            Assert.False(box.Visible);
        }
        finally
        {
            FromStart.Reset();
        }
    }

    static int[] Shown(ScrollGrid.CustomGrid grid)
    {
        List<int> shown = new List<int>();
        foreach (object title in grid._dataManager._TotalDataList)
            shown.Add(((UIHelpTitleData_Info)title).nUniqueIdx);
        return shown.ToArray();
    }

    // The shown title button of the help list's row that shows a title (a row shows its main or its sub title button).
    static UIButton HelpRow(UIHelpInfo help, string title)
    {
        foreach (UIHelpInfoList row in Control<Transform>(help, "Grid_Products").GetComponentsInChildren<UIHelpInfoList>())
            foreach (string kind in new[] { "m_MainTitle", "m_SubTitle" })
                if (UIForm.FindControl(row.transform, kind + "Btn").gameObject.activeSelf && UIForm.FindControl(row.transform, kind + "Name").GetComponent<UILabel>().text == title)
                    return UIForm.FindControl(row.transform, kind + "Btn").GetComponent<UIButton>();
        return null;
    }

    // A screen's help button pressed: the help form opens on that screen's help and shows its explanation; its exit closes it.
    internal static void HelpShows(Transform screen, string button, int index)
    {
        UIForm.FindControl(screen, button).GetComponent<UIButton>().OnClick();
        UIHelpInfo help = UIFormManager.Instance.FindUIForm<UIHelpInfo>("Help_Info");
        string explain = foundation.NrTSingleton<TableText>.Instance.GetText("interface", "help_" + index + "_explain");
        Assert.Equal(new object[] { index, explain }, new object[] { help.GetSelectUniqueIdx(), Control<UILabel>(help, "Label_Content").text });
        Assert.NotEmpty(explain);
        Press(help, "Btn_Exit");
    }

    // Job: guides (help). The lobby's help button opens the help form on the first main title: it shows that title's
    // explanation and lists the main titles with its sub titles under it, each row showing its title; a sub title's row
    // pressed shows that title's explanation; the open main title's row pressed again folds its sub titles away.
    [Fact]
    public void HelpOpensOnTheFirstMainTitleAndPressingItFoldsItsSubTitles()
    {
        try
        {
            UILobbyMain main = FromStart.ToLobby("Rika", 1000);
            Press(main, "Btn_Help_Info");

            UIHelpInfo help = UIFormManager.Instance.FindUIForm<UIHelpInfo>("Help_Info");
            ScrollGrid.CustomGrid grid = Control<ScrollGrid.CustomGrid>(help, "Grid_Products");
            Assert.Equal(10, help.GetSelectUniqueIdx());
            Assert.Equal(new[] { 10, 11, 12, 20, 201, 301, 402, 501, 701, 801, 901, 1001, 1101, 1201 }, Shown(grid));
            Assert.Equal(foundation.NrTSingleton<TableText>.Instance.GetText("interface", "help_10_explain"), Control<UILabel>(help, "Label_Content").text);

            HelpRow(help, "Skills").OnClick();
            Assert.Equal(11, help.GetSelectUniqueIdx());
            Assert.Equal(foundation.NrTSingleton<TableText>.Instance.GetText("interface", "help_11_explain"), Control<UILabel>(help, "Label_Content").text);

            HelpRow(help, "Battle").OnClick();
            Assert.Equal(new[] { 10, 20, 201, 301, 402, 501, 701, 801, 901, 1001, 1101, 1201 }, Shown(grid));
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the lobby camp. With a hero training since ten minutes, the lobby's content notice tells it; the lobby's
    // challenge button opens the challenge screen, whose barracks button opens the camp with its grade's exp (camp
    // table) and the slot's exp so far; its locked third slot's unlock button opens the slot purchase box with the price
    // of the third slot (common constants); with hearts enough its purchase button asks the game server to open that
    // slot and closes. The upgrade button opens the upgrade, whose button asks the server for grade 2; at grade 2 a
    // leader below the next grade's level is refused and nothing is asked.
    [Fact]
    public void CampSlotPurchaseShowsThePriceAndAsksTheServerToOpenTheSlot()
    {
        try
        {
            FromStart.NextUserData = user => { user._CampHeroData[0].i64HeroID = 12; user._CampHeroData[0].i64StartTimeSec = COMMON_Type.GetCorrectTimeSec() - 600; };
            UILobbyMain main = FromStart.ToLobby("Rika", 1000, FromStart.Hero(11, 1001, 10), FromStart.Hero(12, 1002, 1));
            UIForm notices = UIFormManager.Instance.FindUIForm<UIContentsNotification>("ContentsNotification");
            UIContentViewInfo_Normal notice = null;
            Assert.True(FromStart.RunUntil(() => (notice = notices.GetComponentInChildren<UIContentViewInfo_Normal>(true)) != null));
            Assert.Equal("Heroes in training: 1/4", notice.GetComponentInChildren<UILabel>(true).text);

            UILobby_Camp_Slot_Confirm box = CampSlotBox(main);
            UILobby_Camp_Main camp = UIFormManager.Instance.FindUIForm<UILobby_Camp_Main>("Lobby_Camp_Main");
            Assert.Equal("10", Control<UILabel>(camp, "DLG_Camp_Main/Upgrade/EXP_01").text);
            PlayerLoop.Step();
            Assert.Equal("100", Control<UILabel>(camp, "DLG_Camp_Main/Slot01/Training/Label_EXP").text);
            Transform window = UIForm.FindControl(box.transform, "Window");
            Assert.Equal("100", UIForm.FindControl(window, "Label_Cash_Price").GetComponent<UILabel>().text);

            UIForm.FindControl(window, "ButtonPurcahse").GetComponent<UIButton>().OnClick();

            GS_CAMP_SLOT_OPEN_REQ req = new GS_CAMP_SLOT_OPEN_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_CAMP_SLOT_OPEN_REQ).Body, 0, req);
            Assert.Equal(2, req.bySlotIndex);
            Assert.False(box.Visible);

            Press(camp, "DLG_Camp_Main/Upgrade/Btn_Upgrade");
            Press(UIFormManager.Instance.FindUIForm<UILobby_Camp_Upgrade>("Lobby_Camp_Upgrade"), "Window/Button_Upgrade");
            GS_CAMP_UPGRADE_REQ upgrade = new GS_CAMP_UPGRADE_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_CAMP_UPGRADE_REQ).Body, 0, upgrade);
            Assert.Equal(2, upgrade.byGrade);
            GS_CAMP_UPGRADE_ACK upgraded = new GS_CAMP_UPGRADE_ACK();
            upgraded.i32Result = 0;
            upgraded.i16UserSubDataType = (short)eUSERSUBDATA_TYPE.CAMP_INFO;
            upgraded.i64UserSubDataValue = 2 << 8;
            FromStart.Send(ePACKET_ID.GS_CAMP_UPGRADE_ACK, upgraded);
            Assert.True(FromStart.RunUntil(() => User.Instance.GetCampGrade() == 2));
            PlayerLoop.Step(1.1f);     // the upgrade request waits a second before it can go again
            Press(camp, "DLG_Camp_Main/Upgrade/Btn_Upgrade");
            Press(UIFormManager.Instance.FindUIForm<UILobby_Camp_Upgrade>("Lobby_Camp_Upgrade"), "Window/Button_Upgrade");
            Assert.True(UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX).Visible);
            Assert.Equal("Your leader's level is too low to upgrade the camp.", Control<UILabel>(UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX), "note").text);
            Assert.Null(Sent(FromStart.Server, ePACKET_ID.GS_CAMP_UPGRADE_REQ, 300));
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the lobby camp. A hero of grade 1 at level 1, training since ten minutes, is far below its grade's level
    // limit (hero level limit table): the camp's slot shows the training time, not MAX.
    [Fact]
    public void CampSlotShowsTheTrainingTimeOfAHeroBelowItsLevelLimit()
    {
        try
        {
            FromStart.NextUserData = user => { user._CampHeroData[0].i64HeroID = 12; user._CampHeroData[0].i64StartTimeSec = COMMON_Type.GetCorrectTimeSec() - 600; };
            CampSlotBox(FromStart.ToLobby("Rika", 1000, FromStart.Hero(11, 1001, 10), FromStart.Hero(12, 1002, 1)));
            UILobby_Camp_Main camp = UIFormManager.Instance.FindUIForm<UILobby_Camp_Main>("Lobby_Camp_Main");
            PlayerLoop.Step();
            Assert.StartsWith("10:0", Control<UILabel>(camp, "DLG_Camp_Main/Slot01/Training/Timer").text);
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // The lobby's challenge button, the challenge screen's barracks button and the camp's locked third slot's unlock
    // button: the slot purchase box.
    static UILobby_Camp_Slot_Confirm CampSlotBox(UILobbyMain main)
    {
        Press(main, "Btn_Start_Challange");
        UILobbyChallenge challenge = null;
        Assert.True(FromStart.RunUntil(() => (challenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge")) != null && challenge.Visible), FromStart.Stages());
        Press(challenge, "Btn_Barracks");
        Press(UIFormManager.Instance.FindUIForm<UILobby_Camp_Main>("Lobby_Camp_Main"), "DLG_Camp_Main/Slot03/Locked/Btn_Unlock");
        return UIFormManager.Instance.FindUIForm<UILobby_Camp_Slot_Confirm>("Camp_Slot_Confirm");
    }

    // The game server's answer, as the receive path hands it to the NrReceiveGame handler of its packet id.
    static void ServerAnswers(GameServer server, ePACKET_ID id, params object[] parts)
    {
        List<byte> body = new List<byte>();
        foreach (object part in parts)
            body.AddRange(TKMarshal.Serialize(part));
        server.Send((int)id, body.ToArray());
        for (int i = 0; i < 200 && BaseNet_Game.GetInstance().Update() == 0; i++)
            System.Threading.Thread.Sleep(5);
    }

    static clMailInfo Mail(long id, eMailType type)
    {
        clMailInfo mail = new clMailInfo();
        mail.BaseData.MailID = id;
        mail.BaseData.MailType = (short)type;
        return mail;
    }

    // Job: the lobby main screen as the start reaches it: with no hero training its content notice shows no row; a new
    // mail lights its post button; with the normal attendance's days all taken, its attendance button opens the reward
    // form of the next attendance; the hero frame opens the player's info.
    [Fact]
    public void LobbyMainShowsNewMailAndItsAttendanceButtonOpensTheAttendanceReward()
    {
        try
        {
            UILobbyMain main = FromStart.ToLobby("Rika", 12345);
            PlayerLoop.Step(2.1f);     // the content notices are looked at every two seconds: no hero trains, no notice
            Assert.Empty(UIFormManager.Instance.FindUIForm<UIContentsNotification>("ContentsNotification").GetComponentsInChildren<UIContentViewInfo_Normal>(true));

            User.Instance.MailManager.SetNewMailNotify(eMailType.Gift_Point, true);
            Assert.True(Control<UISprite>(main, "Btn_OpenPost/Sprite_Notice").gameObject.activeSelf);
            User.Instance.MailManager.SetNewMailNotify(eMailType.ALL, false);
            Assert.False(Control<UISprite>(main, "Btn_OpenPost/Sprite_Notice").gameObject.activeSelf);

            Control<UIButton>(main, "Btn_Attendance").OnClick();

            Assert.True(UIFormManager.Instance.FindUIForm<UIAttendanceReward>("Attendance_Reward").Visible);
            Press(main, "Btn_InfoFrame");
            Assert.True(UIFormManager.Instance.FindUIForm<UISummonerMain>("SummonerInfo_dlg").Visible);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the attendance stamps. With the game server's schedules of the normal and the special attendance, a day each,
    // the lobby's attendance button opens the normal attendance, which claims the day; the server's answer stamps it.
    // The special attendance button opens the attendance reward on the special attendance, whose claim is stamped too.
    [Fact]
    public void ClaimedAttendanceDaysGetTheirStampInEachPopup()
    {
        try
        {
            UILobbyMain main = FromStart.ToLobby("Rika", 1000);
            GS_ATTENDANCE_SCHEDULE_INFO_ACK schedules = new GS_ATTENDANCE_SCHEDULE_INFO_ACK { subPacketCnt = 2 };
            List<object> parts = new List<object> { schedules };
            foreach (byte type in new byte[] { (byte)eATTENDANCE_TYPE.NORMAL, (byte)eATTENDANCE_TYPE.SPECIAL })
            {
                schedules._Attendance_Schedule_Info[parts.Count - 1] = new NrTableAttendance_Schedule_Info { i16AttendanceIndex = type, byAttendanceType = type, byActive = 1,
                    i64StartTime = System.DateTime.Now.AddDays(-1).Ticks, i64EndTime = System.DateTime.Now.AddDays(1).Ticks, i16MinLevel = 1, i16MaxLevel = 99 };
                parts.Add(new ATTENDANCE_REWARD_INFO { i16AttendanceIndex = type, byAttendanceType = type, byDay = 1, i32RewardItemUnique = 999999, i64RewardItemNum = 100 });
            }
            FromStart.Send(ePACKET_ID.GS_ATTENDANCE_SCHEDULE_INFO_ACK, parts.ToArray());
            Assert.True(FromStart.RunUntil(() => User.Instance.IsAttendanceSchedule((byte)eATTENDANCE_TYPE.SPECIAL)));    // (the lobby showed before it came)
            foreach (string button in new[] { "Btn_Attendance", "Btn_Special_Attendance" })
            {
                Control<UIButton>(main, button).OnClick();
                GS_ATTENDANCE_REWARD_REQ claim = new GS_ATTENDANCE_REWARD_REQ();
                TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_ATTENDANCE_REWARD_REQ).Body, 0, claim);
                GS_ATTENDANCE_REWARD_ACK taken = new GS_ATTENDANCE_REWARD_ACK { i32Result = (int)eRESULT.R_OK };
                taken._AttendanceData = new ATTENDANCE_DATA { byType = claim.byAttendanceType, byDay = 1, i64AttendaceTime = COMMON_Type.GetCorrectTimeTicks(), i16AttendanceIndex = claim.byAttendanceType };
                FromStart.Send(ePACKET_ID.GS_ATTENDANCE_REWARD_ACK, taken);
                UIForm popup = button == "Btn_Attendance" ? UIFormManager.Instance.FindUIForm<UIAttendance>("Attendance_Reward_02") : UIFormManager.Instance.FindUIForm<UIAttendanceReward>("Attendance_Reward");
                Assert.True(FromStart.RunUntil(() => popup.GetComponentInChildren<UIAttendance_Reward_Day>(true).transform.Find("m_spCheckStemp").gameObject.activeSelf), button);
            }
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            User.Instance.InitAttendanceReward();    // no schedule nor day taken left for the next log in
            System.Array.ForEach(User.Instance.m_AttendanceData, data => data.Init());
            FromStart.Reset();
        }
    }

    // Job: the lobby's building buttons: the post button opens the mail box on its gift tab, which asks the game server
    // for that list; the list the server answers fills the gift grid and the mail count, a system mail showing its sender
    // and message (mail tables); on the message tab a message row is drawn as one, its delete asks for the message
    // type, and Delete All's answer empties the list. The friends button opens the
    // friend list, whose search tab asks the server for recommended friends; its search asks the server for a player by
    // name, the found player's row asks him as a friend and the answer adds him, each answer freeing the next search and
    // request (twice in a row).
    [Fact]
    public void LobbyButtonsOpenTheMailBoxAndTheFriends()
    {
        try
        {
            UILobbyMain main = FromStart.ToLobby("Rika", 12345);
            FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_MAIL_GETLIST_REQ);      // the lobby's own mail list, empty
            GS_MAIL_GETLIST_ACK ack = new GS_MAIL_GETLIST_ACK();
            ack.MailType = (short)eMailType.MYMAIL;
            FromStart.Send(ePACKET_ID.GS_MAIL_GETLIST_ACK, ack);
            Assert.True(FromStart.RunUntil(() => User.Instance.MailManager.UpdateMailState == CMailManager.eUpdateMailState.FinishUpdate));
            PlayerLoop.Step(0.6f);

            Press(main, "Btn_OpenPost");
            GS_MAIL_GETLIST_REQ req = new GS_MAIL_GETLIST_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_MAIL_GETLIST_REQ).Body, 0, req);
            Assert.Equal((short)eMailType.Gift_Gift, req.MailType);
            UIMail mail = UIFormManager.Instance.FindUIForm<UIMail>("Lobby_Community_Mail");
            Assert.True(mail != null && mail.Visible, FromStart.Stages());
            ack.MailType = (short)eMailType.Gift_Gift;
            ack.subPacketCnt = ack.subMaxCnt = ack.NowListCount = 2;
            clMailInfo bought = Mail(502, eMailType.Gift_Gift);     // the shop's mail (system sender and message)
            bought.BaseData.SenderIndex = 4;
            bought.BaseData.MessageIndex = 18;
            FromStart.Send(ePACKET_ID.GS_MAIL_GETLIST_ACK, ack, Mail(501, eMailType.Gift_Gift), bought);
            ScrollGrid.CustomGrid gifts = Control<ScrollGrid.CustomGrid>(mail, "Lobby_Community_Mail/List_Gift/Grid_Gift");
            Assert.True(FromStart.RunUntil(() => gifts._dataManager._TotalDataCount == 2));
            Assert.Equal(502L, ((UIMailListItem.MailListItem_Info)gifts._dataManager._TotalDataList[1]).MailInfo.BaseData.MailID);
            UIMailListItem shopMail = System.Array.Find(gifts.GetComponentsInChildren<UIMailListItem>(), item => item.MailID == 502);
            Assert.Equal("Shop", UIForm.FindControl(shopMail.transform, "_labelSenderName").GetComponent<UILabel>().text);
            Assert.Contains("Thank you for your purchase.", UIForm.FindControl(shopMail.transform, "_labelMessage").GetComponent<UILabel>().text);
            Assert.StartsWith("(2 / ", Control<UILabel>(mail, "Lobby_Community_Mail/Label_MailNum").text);

            // the message tab: a message row is drawn as a message, its delete asks for the message type, and Delete
            // All's answer empties the list
            PlayerLoop.Step(0.6f);
            Control<UIToggle>(mail, "Lobby_Community_Mail/Btn_Mail").value = true;
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_MAIL_GETLIST_REQ).Body, 0, req);
            ack.MailType = req.MailType;
            FromStart.Send(ePACKET_ID.GS_MAIL_GETLIST_ACK, ack, Mail(601, eMailType.Message), Mail(602, eMailType.Message));
            ScrollGrid.CustomGrid messages = Control<ScrollGrid.CustomGrid>(mail, "Lobby_Community_Mail/List_Mail/Grid_Mail");
            UIMailListItem message = null;
            Assert.True(FromStart.RunUntil(() => (message = System.Array.Find(messages.GetComponentsInChildren<UIMailListItem>(), item => item.MailID == 601)) != null));
            Assert.True(UIForm.FindControl(message.transform, "_trNormal").gameObject.activeSelf);
            Assert.False(UIForm.FindControl(message.transform, "_trGift").gameObject.activeSelf);
            PlayerLoop.Step();
            UIForm.FindControl(message.transform, "_buttonDelete").GetComponent<UIButton>().OnClick();
            GS_MAIL_DELETE_REQ delete = new GS_MAIL_DELETE_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_MAIL_DELETE_REQ).Body, 0, delete);
            Assert.Equal((short)eMailType.Message, delete.MailType);
            Press(mail, "Lobby_Community_Mail/Btn_Message/Btn_DeleteAll");
            FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_MAIL_DELETE_ALL_REQ);
            FromStart.Send(ePACKET_ID.GS_MAIL_DELETE_ALL_ACK, new GS_MAIL_DELETE_ALL_ACK { Result = (int)eRESULT.R_OK, MailType = req.MailType });
            Assert.True(FromStart.RunUntil(() => messages._dataManager._TotalDataCount == 0), FromStart.Stages());
            Assert.Equal("(0 / 100)", Control<UILabel>(mail, "Lobby_Community_Mail/Label_MailNum").text);
            mail.CallbackClose();

            Press(main, "Btn_Friends");
            PlayerLoop.RunFrames(30);
            UIFriend friends = UIFormManager.Instance.FindUIForm<UIFriend>("Lobby_Community_FriendsList");
            Assert.True(friends != null && friends.Visible, FromStart.Stages());
            UIToggle search = Control<UIToggle>(friends, "Btn_FriendSearch");
            search.value = true;
            EventDelegate.Execute(search.onChange);
            FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_FRIEND_RECOMMANDLIST_GET_REQ);
            FromStart.Send(ePACKET_ID.GS_FRIEND_RECOMMANDLIST_GET_ACK, new GS_FRIEND_RECOMMANDLIST_GET_ACK());
            ScrollGrid.CustomGrid found = Control<ScrollGrid.CustomGrid>(friends, "Friend_Search_List/Grid");
            foreach (string name in new[] { "Alice", "Bob" })
            {
                PlayerLoop.Step(0.6f);
                Control<UIInput>(friends, "Friend_Search_List/SerchFriends").value = name;
                Press(friends, "Friend_Search_List/Btn_Magnifier");
                GS_FRIEND_FIND_REQ find = new GS_FRIEND_FIND_REQ();
                TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_FRIEND_FIND_REQ).Body, 0, find);
                Assert.Equal(name, TKMarshal.NEWString(find.FindName));
                GS_FRIEND_FIND_ACK answer = new GS_FRIEND_FIND_ACK();
                answer.Info = Friend(name);
                FromStart.Send(ePACKET_ID.GS_FRIEND_FIND_ACK, answer);
                Assert.True(FromStart.RunUntil(() => found._dataManager._TotalDataCount == 1 && ((UIFriendListItem.FriendItemInfo)found._dataManager._TotalDataList[0]).FriendListItem != null));

                UIFriendListItem row = ((UIFriendListItem.FriendItemInfo)found._dataManager._TotalDataList[0]).FriendListItem;
                UIForm.FindControl(row.transform, "_buttonFriendRequest").GetComponent<UIButton>().OnClick();
                GS_FRIEND_REQUEST_REQ ask = new GS_FRIEND_REQUEST_REQ();
                TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_FRIEND_REQUEST_REQ).Body, 0, ask);
                Assert.Equal(name, TKMarshal.NEWString(ask.TargetName));
                GS_FRIEND_REQUEST_ACK added = new GS_FRIEND_REQUEST_ACK();
                added.iResult = (int)eRESULT.R_OK;
                added.Info = Friend(name);
                FromStart.Send(ePACKET_ID.GS_FRIEND_REQUEST_ACK, added);
                Assert.True(FromStart.RunUntil(() => User.Instance.FriendManager.GetFriendInfo(name) != null));
            }
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: options, quality settings and the coupon. The lobby's option button puts the option form over the lobby; its
    // low graphics and music-off buttons set the quality and mute the music, and save both for the next start;
    // closing it brings the lobby screens back.
    [Fact]
    public void OptionFormSavesLowGraphicsAndMusicOffAndClosingReturnsToTheLobby()
    {
        string runFolder = Application.RunFolder;    // the settings kept apart from the other tests' for the restart
        PlayerPrefs.Save();
        Application.RunFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "options-" + System.Guid.NewGuid());
        try
        {
            UILobbyMain main = FromStart.ToLobby("Rika", 0);
            foundation.NrTSingleton<QualityManager>.Instance.ChangeGraphicQuality(QualityManager.eQuality.HIGH);

            Control<UIButton>(main, "Btn_OpenOption").OnClick();

            UIOptionControl option = UIFormManager.Instance.FindUIForm<UIOptionControl>("Environment_Setting");
            Assert.True(option.Visible);
            Assert.False(main.Visible);

            Control<UIButton>(option, "Btn_Low").OnClick();
            Control<UIButton>(option, "Bgm_Off_Btn").OnClick();

            Assert.Equal(QualityManager.eQuality.LOW, foundation.NrTSingleton<QualityManager>.Instance.GetQuality());
            Assert.Equal(3, PlayerPrefs.GetInt("GraphicsSetting"));
            Assert.True(TsAudio.IsMuteAudioType(EAudioType.BGM));
            Assert.Equal(1, PlayerPrefs.GetInt("BgmSetting"));

            // its coupon button opens the coupon box, which sends the typed number to the game server; a second press
            // waits for the answer; a taken coupon's answer closes the box
            Press(option, "Btn_Coupon");
            UICouponBox box = UIFormManager.Instance.FindUIForm<UICouponBox>("CouponBox");
            Control<UIInput>(box, "Input_Coupon").value = " SPRING2026 ";
            Press(box, "Button_OK");
            Press(box, "Button_OK");
            GS_COUPON_USE_REQ coupon = new GS_COUPON_USE_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_COUPON_USE_REQ).Body, 0, coupon);
            Assert.Equal("SPRING2026", TKMarshal.NEWString(coupon.Coupon_Number));
            Assert.Null(Sent(FromStart.Server, ePACKET_ID.GS_COUPON_USE_REQ, 300));
            FromStart.Send(ePACKET_ID.GS_COUPON_USE_ACK, new GS_COUPON_USE_ACK());
            Assert.True(FromStart.RunUntil(() => !box.Visible));
            Assert.True(User.Instance.IsSendPacket(ePACKET_ID.GS_COUPON_USE_REQ));

            Control<UIButton>(option, "Button_Close").OnClick();

            Assert.False(option.Visible);
            Assert.True(main.Visible);
            TsPlatform.Operator.EnableLocalPush(true); // the form's night-push default turned the device's pushes off

            // the program quits (as the lobby's power button does) and starts again: both settings come back
            Application.Quit();
            Application.CancelQuit();
            Application.RunFolder = Application.RunFolder;
            Assert.Equal(3, PlayerPrefs.GetInt("GraphicsSetting"));
            Assert.Equal(1, PlayerPrefs.GetInt("BgmSetting"));
        }
        finally
        {
            FromStart.Reset();
            Application.RunFolder = runFolder;
        }
    }

    // Job: the shop (secret store). From the start into the lobby, the lobby's secret store button asks the game server
    // for the store's goods; the server's list opens the store under its own title, and with no renewal used yet its
    // reset button is on; a listed slot shows its goods (secret store table) by name and price, its buy button shows
    // the goods to buy, whose buy button asks the server to sell the slot; the answer puts the goods in the bag, takes
    // the price from the purse and marks the slot bought.
    [Fact]
    public void SecretStoreSellsASlotThroughItsBuyButtons()
    {
        try
        {
            UILobbyMain main = FromStart.ToLobby("Rika", 1000);
            Control<UIButton>(main, "Btn_SecretShop").OnClick();

            FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_USER_SECRETSTORE_ITEM_GET_REQ);
            GS_USER_SECRETSTORE_ITEM_NFY goods = new GS_USER_SECRETSTORE_ITEM_NFY();
            goods.UserSecretStore.STORE_ITEM_DATA[0].ListIndex = 0;
            goods.UserSecretStore.STORE_ITEM_DATA[0].StoreIndex = 1;
            goods.UserSecretStore.STORE_ITEM_DATA[0].StoreDisIndex = 1;
            FromStart.Send(ePACKET_ID.GS_USER_SECRETSTORE_ITEM_NFY, goods);
            UISecretStore store = null;
            Assert.True(FromStart.RunUntil(() => (store = UIFormManager.Instance.FindUIForm<UISecretStore>("Lobby_InDoor_SecretShop")) != null && store.Visible));
            Assert.True(UIFormManager.Instance.IsTitleGameObjectData(store.gameObject.name));
            Assert.True(Control<UIButton>(store, "Btn_Reset").isEnabled);

            Transform slot = UIForm.FindControl(store.transform, "Shop_Buy_SecretItem_Tr1").GetChild(0);
            Assert.Equal("Option Stone", slot.Find("_lbItemName").GetComponent<UILabel>().text);
            Assert.Equal("500", slot.Find("_lbItemPrice_After").GetComponent<UILabel>().text);
            slot.Find("_btnBuy").GetComponent<UIButton>().OnClick();
            UIItemDetailViewManager detail = UIFormManager.Instance.FindUIForm<UIItemDetailViewManager>("Popup_ItemDetailView");
            Assert.True(detail.Visible);
            Transform panel = null;
            foreach (Transform child in detail.transform)
                if (child.gameObject.activeSelf && child.name.StartsWith("ItemDetailPopup"))
                    panel = child;
            Assert.Equal("[fff4d3]Option Stone", UIForm.FindControl(panel, "Label_Title").GetComponent<UILabel>().text);

            UIForm.FindControl(panel, "Shop_Buy_Button").GetComponent<UIButton>().OnClick();

            GS_USER_SECRETSTORE_ITEM_BUY_REQ buy = new GS_USER_SECRETSTORE_ITEM_BUY_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_USER_SECRETSTORE_ITEM_BUY_REQ).Body, 0, buy);
            Assert.Equal(0, buy.ListIndex);
            GS_USER_SECRETSTORE_ITEM_BUY_ACK sold = new GS_USER_SECRETSTORE_ITEM_BUY_ACK();
            sold.subPacketCnt = 1;
            sold.CostType = (int)eMONEY_TYPE.GOLD;
            sold.CurUseItemNum = 500;           // the purse after the price, as the server counts it
            cl_ITEM_DATA stones = new cl_ITEM_DATA();
            stones.clItem.i64ItemID = 901;
            stones.clItem.i32ItemUnique = 60012;
            stones.clItem.i64ItemNum = 5;
            stones.clItem.i16PosType = (short)eITEM_POSTYPE.INVEN_NORMAL;
            stones.bItemAdd = true;
            FromStart.Send(ePACKET_ID.GS_USER_SECRETSTORE_ITEM_BUY_ACK, sold, stones);
            Assert.True(FromStart.RunUntil(() => !detail.Visible));
            Assert.Equal(5L, User.Instance.ItemInventory.GetItemNumByItemUnique(60012));
            Assert.Equal(500L, User.Instance.Money());
            Assert.Equal(1, User.Instance.m_SecretStorManager.GetSecretStoreDataByIndex(0).byIsBuy);
            Assert.False(slot.Find("_btnBuy").gameObject.activeSelf);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the shop. From the start into the lobby (the start loads the tables), the lobby's shop button opens the store
    // with a button for each tab that the tab table opens, named by its text. The package tab lists the store table's
    // package; its buy button's confirm box asks the game server to check the product; the server's go-ahead hands the
    // product to the store's billing, which answers unpaid: nothing is granted or recorded. The equipment tab's goods
    // priced in gold (item 999999) is bought with gold enough: the game server's answer sets the gold left; with too
    // little left it is refused on the spot with the gold message and nothing is sent. The gold tab's goods at stepped
    // prices opens the quantity select, whose arrows count up to what the hearts buy (and the server's most at once).
    // The weapon choice box's buy button opens the weapon select.
    [Fact]
    public void ShopSellsTheGoodsOfItsTabsThroughTheirBuyButtons()
    {
        try
        {
            FromStart.NextUserData = user => user.i64Hearts = 1000;
            UIIndoorStore store = OpenShop(999);
            List<string> tabs = Control<ScrollGrid.CustomGrid>(store, "Btn_Tabs")._dataManager._TotalDataList.ConvertAll(tab => ((UIStore_TabButton.StoreTabButtonInfo)tab).Text_Button);
            Assert.Equal(new[] { "Packages", "Equipment", "Gold", "Hearts" }, tabs.ToArray());

            UIIndoorStoreConfirm confirm = Buy(store, eSTORE_TAP.PACKAGE, 31);
            Assert.Equal("icon_package", Control<UISprite>(confirm, "Window/Sprite_ItemIcon").spriteName);     // an item's goods
            Press(confirm, "Window/ButtonPurcahse");
            Assert.False(confirm.Visible);
            GS_BILLING_INVENTORY_CHECK_REQ check = new GS_BILLING_INVENTORY_CHECK_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_BILLING_INVENTORY_CHECK_REQ).Body, 0, check);
            Assert.Equal(31L, check.i64ItemMallIndex);
            GS_BILLING_INVENTORY_CHECK_ACK cleared = new GS_BILLING_INVENTORY_CHECK_ACK();
            TKMarshal.StringChar("pkg_starter_01", ref cleared.productID);
            FromStart.Send(ePACKET_ID.GS_BILLING_INVENTORY_CHECK_ACK, cleared);
            Assert.True(FromStart.RunUntil(() => BillingManager.LastProductID == "pkg_starter_01"));
            Assert.Equal(1000L, User.Instance.Hearts);
            Assert.Null(Sent(FromStart.Server, ePACKET_ID.GS_BILLING_ITEM_RECODE_REQ, 300));

            Press(Buy(store, eSTORE_TAP.EQUIPMENT, 13), "Window/ButtonPurcahse");
            GS_PURCHASE_PRICE_REQ req = new GS_PURCHASE_PRICE_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_PURCHASE_PRICE_REQ).Body, 0, req);
            Assert.Equal((short)13, req.i16Index);
            GS_PURCHASE_PRICE_ACK ack = new GS_PURCHASE_PRICE_ACK();
            ack.i32Result = 0;
            ack.i64NeedMoney = 500;
            ack.i64AfterMoney = 499;
            ack._StoreData.i16StoreIndex = 13;
            FromStart.Send(ePACKET_ID.GS_PURCHASE_PRICE_ACK, ack);
            Assert.True(FromStart.RunUntil(() => User.Instance.Money() == 499));
            UIFormManager.Instance.CloseUIForm<UIItemReward_View>("ItemReward_View");
            PlayerLoop.Step(2.1f);     // the goods' buy button is off for two seconds after a press

            Press(Buy(store, eSTORE_TAP.EQUIPMENT, 13), "Window/ButtonPurcahse");
            UIMessageBox box = UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX);
            Assert.True(box.Visible);
            Assert.Equal(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("851"), Control<UILabel>(box, "note").text);
            Assert.Null(Sent(FromStart.Server, ePACKET_ID.GS_PURCHASE_PRICE_REQ, 300));

            Buy(store, eSTORE_TAP.GOLD, 12);      // 300, then 400 hearts: two for 700 of the 1000 hearts, a third is past them
            UIIndoorStoreNumSelect count = UIFormManager.Instance.FindUIForm<UIIndoorStoreNumSelect>("Lobby_Indoor_Shop_NumSelect");
            Press(count, "Window/Btn_Right");
            Assert.Equal("2,000 for 700", Control<UILabel>(count, "Window/Label_Num").text + " for " + Control<UILabel>(count, "Window/Label_Cash_Price").text);
            Press(count, "Window/Btn_Right");
            Assert.Equal("300", Control<UILabel>(count, "Window/Label_Cash_Price").text);

            // the weapon choice box opens the weapon select, a button for each weapon type and one for a random one
            PlayerLoop.Step(2.1f);
            Buy(store, eSTORE_TAP.EQUIPMENT, 16);
            UIIndoorStoreSelect select = UIFormManager.Instance.FindUIForm<UIIndoorStoreSelect>("Lobby_Indoor_Store_Select");
            Assert.True(select != null && select.Visible, FromStart.Stages());
            Assert.Equal("Random", Control<UILabel>(select, "Select_Window/ItemSelect/Shop_BuyItem2_AllRandom/Label_ProductName").text);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the hero-get cut-scene. The package tab's hero (the archer, priced in gold) bought with its buy button asks
    // the game server to unlock that hero for the store's goods; the server's answer adds the hero, takes the gold and
    // plays the hero-get cut-scene: the card comes face down; when its clip ends the hero's name and the OK button show.
    // OK's view transition opens the hero-hire greeting; its press takes the view back; each form closes with its transition.
    [Fact]
    public void HeroBoughtInTheShopPlaysTheHeroGetCutScene()
    {
        try
        {
            UIIndoorStore store = OpenShop(1000);
            Press(Buy(store, eSTORE_TAP.PACKAGE, 14), "Window/ButtonPurcahse");

            GS_HERO_UNLOCK_SET_REQ req = new GS_HERO_UNLOCK_SET_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_HERO_UNLOCK_SET_REQ).Body, 0, req);
            Assert.Equal((short)2, req.i16UnlockUnique);    // hero_unlock_info 2: the archer
            Assert.Equal((short)14, req.i16StoreIndex);
            GS_HERO_UNLOCK_SET_ACK ack = new GS_HERO_UNLOCK_SET_ACK();
            ack.i32Result = (int)eRESULT.R_OK;
            ack.i64ItemID = -1;
            ack.i64NeedMoney = 300;
            ack.i64AfterMoney = 700;
            ack.i16StoreIndex = 14;
            ack.i16UnlockUnique = 2;
            ack._HeroInfo = FromStart.Hero(12, 1002, 1);
            FromStart.Send(ePACKET_ID.GS_HERO_UNLOCK_SET_ACK, ack);

            UICutScene_HeroGet cutScene = null;
            Assert.True(FromStart.RunUntil(() => (cutScene = UIFormManager.Instance.FindUIForm<UICutScene_HeroGet>("Lobby_Direct_HeroGet")) != null && cutScene.Visible), FromStart.Stages());
            PlayerLoop.RunFrames(1);    // the cut-scene's effect has loaded
            Assert.Equal(700L, User.Instance.Money());
            Assert.NotNull(User.Instance.HerosInvetory.GetHeroInfoByID(12));
            UILabel cardName = cutScene.GetComponentInChildren<HeroGet>(true).CardName.GetComponentInChildren<UILabel>(true);
            Assert.Equal("Archer", cardName.text);
            Assert.False(cardName.gameObject.activeInHierarchy);
            Assert.False(Control<UIButton>(cutScene, "Btn_Ok").gameObject.activeSelf);

            cutScene.GetComponentInChildren<EffectDirectAnimationEventFunction>(true).AnimationEvent();

            Assert.True(cardName.gameObject.activeInHierarchy);
            Assert.True(Control<UIButton>(cutScene, "Btn_Ok").gameObject.activeSelf);

            Press(cutScene, "Btn_Ok");
            ViewTransitionClip(cutScene);
            UICutScene_HeroHire hire = UIFormManager.Instance.FindUIForm<UICutScene_HeroHire>("Lobby_Direct_HeroHire");
            UIHeroMessageBox talk = null;
            Assert.True(FromStart.RunUntil(() => (talk = UIFormManager.Instance.FindUIForm<UIHeroMessageBox>("HeroTalkBox")) != null && talk.Visible), FromStart.Stages());
            Assert.Equal("My arrows fly for you.", Control<UILabel>(talk, "Label_Talk").text);
            Press(hire, "Btn_BG");
            ViewTransitionClip(hire);
            Assert.True(FromStart.RunUntil(() => !hire.Visible && !cutScene.Visible), FromStart.Stages());
            Assert.True(UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3").Visible);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the random boxes. The package tab's hero box, bought with gold, plays the hero box: after its direction the
    // card comes face down; tapped, it turns and the OK button closes the box. The item box of eleven plays the bundle box:
    // its eleven cards come face down with the button that turns them all; once all are turned it closes the box.
    [Fact]
    public void RandomBoxesBoughtInTheShopTurnTheirCardsAndClose()
    {
        try
        {
            UIIndoorStore store = OpenShop(1000);
            Press(Buy(store, eSTORE_TAP.PACKAGE, 32), "Window/ButtonPurcahse");
            FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_PURCHASE_PRICE_REQ);
            GS_PURCHASE_PRICE_ACK ack = new GS_PURCHASE_PRICE_ACK { i32Result = 0, i32ItemUnique = 50031, i64NeedMoney = 300, i64AfterMoney = 700 };
            ack._HeroInfo[0] = FromStart.Hero(12, 1002, 1);
            ack._HeroGetShowData[0].i32CharKind = 1002;
            FromStart.Send(ePACKET_ID.GS_PURCHASE_PRICE_ACK, ack);
            UICutScene_HeroRandomBox heroBox = null;
            Assert.True(FromStart.RunUntil(() => (heroBox = UIFormManager.Instance.FindUIForm<UICutScene_HeroRandomBox>("Lobby_Direct_HeroRandomBox")) != null && heroBox.Visible), FromStart.Stages());
            PlayerLoop.Step(3.6f);
            PlayerLoop.RunFrames(2);     // the card has come
            heroBox.GetComponentInChildren<EffectClickEvent>().OnClick();
            Press(heroBox, "Btn_Ok");
            Assert.False(heroBox.Visible);

            Press(Buy(store, eSTORE_TAP.PACKAGE, 33), "Window/ButtonPurcahse");
            FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_PURCHASE_PRICE_REQ);
            ack = new GS_PURCHASE_PRICE_ACK { i32Result = 0, i32ItemUnique = 50032, i64NeedMoney = 500, i64AfterMoney = 200, subPacketCnt = 1 };
            for (int i = 0; i < 11; i++)
                ack._PackItemShowDataInfo[i].Add(60012, 1, 0, 1);
            cl_ITEM_DATA stones = new cl_ITEM_DATA { bItemAdd = true };
            stones.clItem.i64ItemID = 902;
            stones.clItem.i32ItemUnique = 60012;
            stones.clItem.i64ItemNum = 11;
            FromStart.Send(ePACKET_ID.GS_PURCHASE_PRICE_ACK, ack, stones);
            UICutScene_ItemRandomBox itemBox = null;
            Assert.True(FromStart.RunUntil(() => (itemBox = UIFormManager.Instance.FindUIForm<UICutScene_ItemRandomBox>("Lobby_Direct_ItemRandomBox")) != null && itemBox.Visible), FromStart.Stages());
            PlayerLoop.Step(3.9f);
            PlayerLoop.RunFrames(2);     // the eleven cards have come
            Assert.Equal(11, itemBox.GetComponentsInChildren<RandomItemBox>().Length);
            Press(itemBox, "Btn_Ok");
            Assert.True(FromStart.RunUntil(() => itemBox.IsEffectFinish, 600));
            Press(itemBox, "Btn_Ok");
            Assert.False(itemBox.Visible);
            // each card's sound, once finished, is let go as the next one plays: only the last is still held
            Assert.Single(TsAudioManager.Instance.GetPlaying(EAudioType.UI));
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // The view transition that the form started has loaded and its clip comes to its turn (the view changes under it).
    static void ViewTransitionClip(UIForm form)
    {
        PlayerLoop.Step();
        System.Array.Find(form.GetComponentsInChildren<SFXEffect>(), fx => fx.name == "FX_UI_VIEWTRANSITION").GetComponentInChildren<EffectDirectAnimationEventFunction>(true).EffectEnd();
    }

    // Job: the entry popups past the first episode. The lobby opens with its popups (the 30 day pack's, the growth pack's)
    // in turn; closed, its shop button opens the store, which shows the shop's popups in turn; the last one closed ends them.
    // With no 30 day pack, the lobby's pack button shows the pack's popup with its price; a mark not to show today taken back clears the setting; marked again, its buy
    // goes to billing, which answers unpaid. Once the pack is owned (its last day) and today's gold taken, the button shows
    // the daily gold and that today's is taken; buying again shows the pack's popup, still marked.
    [Fact]
    public void ShopShowsItsPopupsInTurnPastTheFirstEpisode()
    {
        try
        {
            FromStart.NextEvent = new clEVENTTRIGGER_DATA { Episode = 2, EventIdx = 1 };
            UILobbyMain main = FromStart.ToLobby("Rika", 1000);
            UIPackagePopup popup = null;
            Assert.True(FromStart.RunUntil(() => (popup = UIFormManager.Instance.FindUIForm<UIPackagePopup>("Package_Popup")) != null && popup.Visible), FromStart.Stages());
            Press(popup, "Btn_Exit");
            Assert.True(popup.Visible && Control<Transform>(popup, "Various_Pack").gameObject.activeSelf);
            Press(popup, "Btn_Exit");
            Assert.False(PackagePopupManager.Instance.IsOpenPopup);

            Press(main, "Btn_OpenShop");
            UIIndoorStore store = null;
            Assert.True(FromStart.RunUntil(() => (store = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2")) != null && store.Visible), FromStart.Stages());
            Assert.True(popup.Visible && PackagePopupManager.Instance.IsOpenPopup);
            Press(popup, "Btn_Exit");
            Assert.False(popup.Visible);
            Assert.False(PackagePopupManager.Instance.IsOpenPopup);
            Assert.True(store.Visible);

            Control<UIButton>(UIFormManager.Instance.FindUIForm<UIPanelTitle>(UIFormManager.PANELTITLE), "Btn_Back").OnClick();
            Press(main, "Btn_30DayPack");
            Assert.True(popup.Visible);
            Assert.Equal("\\ 5,500", Control<UILabel>(popup, "3Btn_Pack/Label_Buy2").text);
            Control<UIToggle>(popup, "Btn_Check").value = true;
            Control<UIToggle>(popup, "Btn_Check").value = false;    // unchecked again in the same popup: the setting cleared
            Assert.Equal(0, PlayerPrefs.GetInt("Popup_Package_30Day_Rika"));
            Control<UIToggle>(popup, "Btn_Check").value = true;
            Press(popup, "3Btn_Pack/Button_Buy2");
            BillingRefuses("pkg_30day");
            Press(popup, "Btn_Exit");

            GS_PACKAGE_INFO_NFY packs = new GS_PACKAGE_INFO_NFY();    // the 30 day pack owned to its last day, today's gold taken
            packs.PackageTypeInfo[1] = new PACKAGE_TYPE_INFO { i16PackageType = (short)ePACKAGE_TYPE.DAYS_30, i32NowPackageID = 50030,
                i64EndDate = System.DateTime.Now.AddHours(12).Ticks, i64LastGetInfo = COMMON_Type.GetCorrectTime().Ticks };
            FromStart.Send(ePACKET_ID.GS_PACKAGE_INFO_NFY, packs);
            Assert.True(FromStart.RunUntil(() => User.Instance.PackageData.GetTypeInfo(ePACKAGE_TYPE.DAYS_30).i32NowPackageID == 50030));
            Press(main, "Btn_30DayPack");
            UIPackageRewardPopup reward = UIFormManager.Instance.FindUIForm<UIPackageRewardPopup>("PackageReward");
            Assert.Equal("300 Gold: Today's reward has already been received. Come back tomorrow for the next.",
                Control<UILabel>(reward, "Label_Num").text + ": " + Control<UILabel>(reward, "Label_Day_GetItem").text);
            Press(reward, "Button_GoBuy");
            Assert.True(popup.Visible && Control<UIToggle>(popup, "Btn_Check").value);
            Assert.Equal("\\ 5,500", Control<UILabel>(popup, "3Btn_Pack/Label_Buy2").text);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            PlayerPrefs.DeleteKey("Popup_Package_30Day_Rika");
            FromStart.Reset();
        }
    }

    // The game server clears the product the game asked it to check, which goes to billing; billing answers unpaid, so
    // no purchase is recorded.
    static void BillingRefuses(string product)
    {
        GS_BILLING_INVENTORY_CHECK_REQ check = new GS_BILLING_INVENTORY_CHECK_REQ();
        TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_BILLING_INVENTORY_CHECK_REQ).Body, 0, check);
        FromStart.Send(ePACKET_ID.GS_BILLING_INVENTORY_CHECK_ACK, new GS_BILLING_INVENTORY_CHECK_ACK { productID = check.productID });
        Assert.True(FromStart.RunUntil(() => BillingManager.LastProductID == product));
        Assert.Null(Sent(FromStart.Server, ePACKET_ID.GS_BILLING_ITEM_RECODE_REQ, 300));
    }

    // Job: the growth pack. The lobby's growth pack button shows the growth popup for the leader's level: its price, the
    // gold at once and the gold at each level reached; its buy button asks the game server to check the goods, whose
    // go-ahead hands them to billing, which answers unpaid. With the pack owned (the server's package notice) the gold at
    // once shows taken and the row of level 10, which the leader has reached, is next and can be received.
    [Fact]
    public void GrowthPackButtonShowsItsRewardsSoldThroughBilling()
    {
        try
        {
            UILobbyMain main = FromStart.ToLobby("Rika", 1000, FromStart.Hero(11, 1001, 10));
            Press(main, "Btn_GrowthPack");
            UIPackagePopup popup = UIFormManager.Instance.FindUIForm<UIPackagePopup>("Package_Popup");
            Assert.True(popup != null && popup.Visible, FromStart.Stages());
            List<object> rewards = Control<ScrollGrid.CustomGrid>(popup, "Various_Pack/Grid_Package")._dataManager._TotalDataList;
            Assert.Equal("\\ 11,000: 0 500, 10 1000, 20 2000, 30 3000", Control<UILabel>(popup, "Various_Pack/Label_Buy").text + ": " + string.Join(", ",
                rewards.ConvertAll(row => ((UIPackageGrowthListItem.PackageGrowthListItemInfo)row).TargetLevel + " " + ((UIPackageGrowthListItem.PackageGrowthListItemInfo)row).RewardNum)));
            Press(popup, "Various_Pack/Button_Buy");
            BillingRefuses("pkg_growth");
            GS_PACKAGE_INFO_NFY packs = new GS_PACKAGE_INFO_NFY();
            packs.PackageBuyInfo[0] = new PACKAGE_BUY_INFO { i32Package_SellGroupID = 35, i16BuyCount = 1 };
            packs.PackageTypeInfo[2] = new PACKAGE_TYPE_INFO { i16PackageType = (short)ePACKAGE_TYPE.GROWTH, i32NowPackageID = 50033 };
            FromStart.Send(ePACKET_ID.GS_PACKAGE_INFO_NFY, packs);
            Assert.True(FromStart.RunUntil(() => User.Instance.PackageData.GetTypeInfo(ePACKAGE_TYPE.GROWTH).i32NowPackageID == 50033));
            Press(popup, "Btn_Exit");
            Press(main, "Btn_GrowthPack");
            UIPackageGrowthListItem[] rows = popup.GetComponentsInChildren<UIPackageGrowthListItem>(true);
            Assert.True(rows[0].transform.Find("_Complete").gameObject.activeSelf);
            Assert.True(rows[1].transform.Find("_Sprite_Order").gameObject.activeSelf && rows[1].transform.Find("_Btn_Receive").GetComponent<UIButton>().isEnabled);
            Assert.False(rows[2].transform.Find("_Btn_Receive").GetComponent<UIButton>().isEnabled);    // level 20's, not reached
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the hearts goods. With too few hearts the camp slot's purchase asks whether to go to the shop; its OK opens
    // the shop on the hearts tab, whose goods are priced in money with the cancellation notice; the buy button asks the
    // game server to check the product, whose go-ahead hands it to billing, which answers unpaid: no hearts come.
    [Fact]
    public void TooFewHeartsLeadToTheShopsHeartsGoodsSoldThroughBilling()
    {
        try
        {
            FromStart.NextUserData = user => user.i64Hearts = 50;
            Press(CampSlotBox(FromStart.ToLobby("Rika", 1000)), "Window/ButtonPurcahse");
            UIMessageBox box = UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX);
            Assert.Equal(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("850"), Control<UILabel>(box, "note").text);
            Press(box, "ButtonOK");

            UIIndoorStore store = null;
            Assert.True(FromStart.RunUntil(() => (store = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2")) != null && store.Visible), FromStart.Stages());
            List<object> goods = Control<ScrollGrid.CustomGrid>(store, "DLG_Shop/Products_Area/Grid_Products")._dataManager._TotalDataList;
            UIIndoorStoreItem.clStoreItemInfo hearts = (UIIndoorStoreItem.clStoreItemInfo)Assert.Single(goods);
            Assert.Equal((short)eSTORE_TAP.HEARTS, hearts._Item_Store.i16StoreTap);
            hearts._StoreItem.GetBtnBuyCash().GetComponent<UIButton>().OnClick();
            UIIndoorStoreConfirm confirm = UIFormManager.Instance.FindUIForm<UIIndoorStoreConfirm>("Lobby_Indoor_Shop_Confirm");
            Assert.Equal("Tap here for the terms of purchase and refund.", Control<UILabel>(confirm, "Window/Label_Cancle").text);
            Press(confirm, "Window/ButtonPurcahse");

            GS_BILLING_INVENTORY_CHECK_REQ check = new GS_BILLING_INVENTORY_CHECK_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_BILLING_INVENTORY_CHECK_REQ).Body, 0, check);
            Assert.Equal("hearts_100", TKMarshal.NEWString(check.productID));
            GS_BILLING_INVENTORY_CHECK_ACK cleared = new GS_BILLING_INVENTORY_CHECK_ACK();
            TKMarshal.StringChar("hearts_100", ref cleared.productID);
            FromStart.Send(ePACKET_ID.GS_BILLING_INVENTORY_CHECK_ACK, cleared);
            Assert.True(FromStart.RunUntil(() => BillingManager.LastProductID == "hearts_100"));
            Assert.Equal(50L, User.Instance.Hearts);
            Assert.Null(Sent(FromStart.Server, ePACKET_ID.GS_BILLING_ITEM_RECODE_REQ, 300));
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // From the start into the lobby with the gold given, whose shop button opens the store.
    static UIIndoorStore OpenShop(long gold)
    {
        Press(FromStart.ToLobby("Rika", gold), "Btn_OpenShop");
        UIIndoorStore store = null;
        Assert.True(FromStart.RunUntil(() => (store = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2")) != null && store.Visible));
        return store;
    }

    // The store's tab button pressed, then the shown buy button of the goods (store table index) on it: its confirm box.
    static UIIndoorStoreConfirm Buy(UIIndoorStore store, eSTORE_TAP tap, short index)
    {
        Control<ScrollGrid.CustomGrid>(store, "Btn_Tabs").transform.Find("Button_Tab0" + (int)tap + "/_btnTab").GetComponent<UIButton>().OnClick();
        ScrollGrid.CustomGrid goods = Control<ScrollGrid.CustomGrid>(store, "DLG_Shop/Products_Area/Grid_Products");
        UIIndoorStoreItem.clStoreItemInfo item = (UIIndoorStoreItem.clStoreItemInfo)goods._dataManager._TotalDataList.Find(row => ((UIIndoorStoreItem.clStoreItemInfo)row)._Item_Store.i16Index == index);
        item._StoreItem.GetBtnBuyCash().GetComponent<UIButton>().OnClick();
        return UIFormManager.Instance.FindUIForm<UIIndoorStoreConfirm>("Lobby_Indoor_Shop_Confirm");
    }

    static string[] ChatLines(Define.eChattingTabType tab)
    {
        List<string> lines = new List<string>();
        foreach (UIChattingMessage.clChattingMessageInfo line in foundation.NrTSingleton<NrChattingManager>.Instance.GetChattingMessage(tab))
            if (!line.isWarningMessage)
                lines.Add(line.strUserName + ": " + line.strMessage);
        return lines.ToArray();
    }

    // Job: chat. The lobby starts the chat as its stage does; a line typed in the chat box goes to the game server
    // and shows in the normal tab under the player's name; a line the server passes on from another player in the lobby
    // joins it, and tapping his name in the opened chat box opens the user menu for him, whose friend button asks him.
    [Fact]
    public void ChatSendsTheTypedLineAndKeepsTheLinesTheServerPassesOn()
    {
        try
        {
            FromStart.ToLobby("Rika", 1000);
            UIChattingWindow window = UIFormManager.Instance.FindUIForm<UIChattingWindow>("Lobby_Community_Chatting");
            Assert.True(window.Visible);

            Control<UIInput>(window, "DLG_Chatting/Label_InputChat").value = "hello all";
            Control<UIButton>(window, "DLG_Chatting/Btn_SendMessage").OnClick();
            GS_CHAT_REQ req = new GS_CHAT_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_CHAT_REQ).Body, 0, req);
            Assert.Equal("hello all", TKMarshal.NEWString(req.CHAT));
            Assert.Equal((short)Define.eChat_Type.eNOMAL_CHAT, req.ChatType);

            GS_LOBBYROOM_OTHER_CHAR_INFO_NFY alice = new GS_LOBBYROOM_OTHER_CHAR_INFO_NFY { uid = 77, LobbyCharUnique = 7701, Kind = 1001, Level = 1 };
            TKMarshal.StringChar("Alice", ref alice.NAME);
            FromStart.Send(ePACKET_ID.GS_LOBBYROOM_OTHER_CHAR_INFO_NFY, alice);
            Assert.True(FromStart.RunUntil(() => ActorManager.Instance.GetActor_UserID(77) != null));    // she stands in the lobby
            GS_CHAT_NFY nfy = new GS_CHAT_NFY { UserID = 77, ChatType = (short)Define.eChat_Type.eNOMAL_CHAT };
            TKMarshal.StringChar("Alice", ref nfy.UserName);
            TKMarshal.StringChar("hi Rika", ref nfy.CHAT);
            FromStart.Send(ePACKET_ID.GS_CHAT_NFY, nfy);
            Assert.True(FromStart.RunUntil(() => ChatLines(Define.eChattingTabType.eNormal_Tab)[^1] == "Alice: hi Rika"));
            Assert.Equal("Rika: hello all", ChatLines(Define.eChattingTabType.eNormal_Tab)[^2]);

            Control<UIButton>(window, "Lobby-Chatting/Button_Chatting").OnClick();
            UIChattingMessage line = null;
            Assert.True(FromStart.RunUntil(() => (line = System.Array.Find(Control<Transform>(window, "DLG_Chatting/Grid_Tab01").GetComponentsInChildren<UIChattingMessage>(),
                row => System.Array.Exists(row.GetComponentsInChildren<UILabel>(true), label => label.text == "[Alice]"))) != null));
            line.GetComponentInChildren<UIButton>().OnClick();
            UIChattingSubMenu menu = UIFormManager.Instance.FindUIForm<UIChattingSubMenu>("Lobby_Community_Chatting_SubMenu");
            Assert.True(menu.Visible);
            Assert.Equal("[FBC432]Alice", Control<UILabel>(menu, "Label_UserName").text);
            Press(menu, "Button_AddFriend");
            GS_FRIEND_REQUEST_REQ ask = new GS_FRIEND_REQUEST_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_FRIEND_REQUEST_REQ).Body, 0, ask);
            Assert.Equal("Alice", TKMarshal.NEWString(ask.TargetName));
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the shop, priced by the server. A hearts-priced goods' buy goes to the game server; its answer sets the
    // hearts left, counts the purchase against the goods' store limit and opens the reward view.
    [Fact]
    public void ServerPricedPurchaseSetsTheHeartsLeftAndCountsTheBuy()
    {
        using (GameServer server = new GameServer())
        {
            Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
            User.Instance.SetSendPacket(ePACKET_ID.GS_PURCHASE_PRICE_REQ, 0f);
            User.Instance.SetHearts(500, false);
            UIFormManager.Instance.CloseUIForm<UIItemReward_View>("ItemReward_View");

            Assert.True(User.Instance.Send_GS_PURCHASE_PRICE_REQ(12, eSTORE_SELECT_WEAPON.POINT, ePACKAGE_TYPE.SINGLE, 1));

            ReceivedPacket got = server.WaitPacket(5000);
            Assert.Equal((int)ePACKET_ID.GS_PURCHASE_PRICE_REQ, got.Type);
            GS_PURCHASE_PRICE_REQ req = new GS_PURCHASE_PRICE_REQ();
            TKMarshal.DeSerialize(got.Body, 0, req);
            Assert.Equal((short)12, req.i16Index);

            GS_PURCHASE_PRICE_ACK ack = new GS_PURCHASE_PRICE_ACK();
            ack.i32Result = 0;
            ack.i64NeedHearts = 300;
            ack.i64AfterHearts = 200;
            ack._StoreData.i16StoreIndex = 12;
            ack._StoreData.byCount = 1;
            ServerAnswers(server, ePACKET_ID.GS_PURCHASE_PRICE_ACK, ack);

            Assert.Equal(200L, User.Instance.Hearts);
            Assert.Equal((byte)1, User.Instance.GetStoreDataByStoreIndex(12).byCount);
            Assert.True(UIFormManager.Instance.FindUIForm<UIItemReward_View>("ItemReward_View").Visible);
            BaseNet_Game.GetInstance().Quit();
        }
    }

    // Job: guides (guide quests). From the start into the lobby, the server's notice of the guide quest under way (a guild
    // guide quest stays apart); the lobby's guide quest button opens the guide quest form, which lists the quests of its
    // group (guide quest table), how many are done and the group's reward in gold; the quest's shortcut goes to the
    // building its text names (the smithy). The server's notice marks it finished; the form's reward button then asks
    // the game server for that quest's reward, and the server's answer shows the reward.
    [Fact]
    public void FinishedGuideQuestsRewardButtonAsksTheServerAndTheAnswerShowsTheReward()
    {
        try
        {
            FromStart.ToLobby("Rika", 1000);
            GS_GUIDE_QUEST_INFO_NFY nfy = new GS_GUIDE_QUEST_INFO_NFY();
            nfy.i32Result = 0;
            nfy.QuestType = (short)eQUEST_TYPE.QUEST_GUIDE;
            nfy.info.QuestNumber = 3;
            FromStart.Send(ePACKET_ID.GS_GUIDE_QUEST_INFO_NFY, nfy);
            nfy.QuestType = (short)eQUEST_TYPE.QUEST_GUIDE_GUILD;
            nfy.info.QuestNumber = 7;
            FromStart.Send(ePACKET_ID.GS_GUIDE_QUEST_INFO_NFY, nfy);
            Assert.True(FromStart.RunUntil(() => User.Instance.GuideQuestManager.GuildQuest.QuestNumber == 7));
            Assert.Equal(3, User.Instance.GuideQuestManager.GuideQuest.QuestNumber);

            UIForm notices = UIFormManager.Instance.FindUIForm<UIContentsNotification>("ContentsNotification");
            UIButton open = Control<UIContentViewInfo_GuideQuest>(notices, "Content_GuideQuest").Button_GuideQuest;
            Assert.True(open.gameObject.activeInHierarchy, FromStart.Stages());
            open.OnClick();
            UIGuideQuestShortcut guide = UIFormManager.Instance.FindUIForm<UIGuideQuestShortcut>("QuestGuideShortcut_List2");
            Assert.True(guide.Visible);
            Assert.Equal("First Steps", Control<UILabel>(guide, "QuestGuide_Left/Label_Title").text);
            Assert.Equal(3, Control<ScrollGrid.CustomGrid>(guide, "QuestGuide_Left/Grid")._dataManager._TotalDataCount);
            Assert.Equal("2 / 3", Control<UILabel>(guide, "QuestGuide_Left/QuestRpt_Progress_Label").text);
            Assert.Equal("1,000 Gold", Control<UILabel>(guide, "QuestGuide_Left/Label_ItemNum").text);    // the group's reward
            Control<UIButton>(guide, "QuestGuide_Right/Quest_Ing/Btn_ShortCut").OnClick();    // quest 3: "Visit the smithy."
            UIIndoorSmithy smithy = null;
            Assert.True(FromStart.RunUntil(() => (smithy = UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy")) != null && smithy.Visible));

            nfy.QuestType = (short)eQUEST_TYPE.QUEST_GUIDE;
            nfy.info.QuestNumber = 3;
            nfy.info.IsComplete = true;
            FromStart.Send(ePACKET_ID.GS_GUIDE_QUEST_INFO_NFY, nfy);
            Assert.True(FromStart.RunUntil(() => User.Instance.GuideQuestManager.GuideQuest.IsComplete));
            open.OnClick();
            Assert.True(guide.Visible);
            Control<UIButton>(guide, "QuestGuide_Right/Quest_Ing/Btn_Reward").OnClick();

            GS_GUIDE_QUEST_REWARD_REQ req = new GS_GUIDE_QUEST_REWARD_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_GUIDE_QUEST_REWARD_REQ).Body, 0, req);
            Assert.Equal(3, req.QuestNumber);
            Assert.Equal((short)eQUEST_TYPE.QUEST_GUIDE, req.QuestType);

            GS_GUIDE_QUEST_REWARD_ACK ack = new GS_GUIDE_QUEST_REWARD_ACK();
            ack.i32Result = 0;
            ack.QuestType = (short)eQUEST_TYPE.QUEST_GUIDE;
            FromStart.Send(ePACKET_ID.GS_GUIDE_QUEST_REWARD_ACK, ack);
            UIItemReward_View reward = null;
            Assert.True(FromStart.RunUntil(() => (reward = UIFormManager.Instance.FindUIForm<UIItemReward_View>("ItemReward_View")) != null && reward.Visible));
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: achievements (event missions). The server's event info lights the lobby's event mission button, which opens
    // the event mission list; the server's final reward of the new-user event marks that event's reward as taken
    // (not the other event's) and shows the final reward mark on the list.
    [Fact]
    public void EventMissionButtonOpensTheListAndTheFinalRewardMarksTheNewUserEvent()
    {
        try
        {
            FromStart.ToLobby("Rika", 1000);
            UILobbyContent_Achievement content = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
            GS_ACHIEVEMENT_LIST_ACK missions = new GS_ACHIEVEMENT_LIST_ACK();
            missions.IsAll = true;
            missions.subPacketCnt = missions.subMaxCnt = 2;
            FromStart.Send(ePACKET_ID.GS_ACHIEVEMENT_LIST_ACK, missions,
                Achievement(1201, eACHIEVEMENT_TYPE.NEW, 201, 10, eACHIEVEMENT_STATE.COMPLETE),
                Achievement(1202, eACHIEVEMENT_TYPE.NEW, 202, 1, eACHIEVEMENT_STATE.END));
            GS_ACHIEVEMENT_EVENT_INFO_ACK info = new GS_ACHIEVEMENT_EVENT_INFO_ACK();
            info.Event_Info.AchievementType = (byte)eACHIEVEMENT_TYPE.EVENT;
            info.New_Info.AchievementType = (byte)eACHIEVEMENT_TYPE.NEW;
            info.New_Info.AchievementIndex = 7;
            FromStart.Send(ePACKET_ID.GS_ACHIEVEMENT_EVENT_INFO_ACK, info);
            Assert.True(FromStart.RunUntil(() => User.Instance.AchievementManager.New_Index == 7));
            PlayerLoop.Step(0.6f);
            Assert.True(UIForm.FindControl(content.transform, "Content_Event").gameObject.activeSelf);

            Press(content, "Content_Event/Button_Click");
            UIAchievementEventList list = UIFormManager.Instance.FindUIForm<UIAchievementEventList>("QuestGuide_Event");
            Assert.True(list.Visible);
            Assert.Equal(2, Control<ScrollGrid.CustomGrid>(list, "Grid_Achievement")._dataManager._TotalDataCount);

            // the done mission's row asks for its reward; once all are rewarded the final reward is asked for
            PlayerLoop.Step();
            AchievementInfo done = User.Instance.AchievementManager.GetAchievementDataByIndex(eACHIEVEMENT_TYPE.NEW, 201);
            UIForm.FindControl(done.AchievementListItem.transform, "_btnReward").GetComponent<UIButton>().OnClick();
            GS_ACHIEVEMENT_REWARD_REQ req = new GS_ACHIEVEMENT_REWARD_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_ACHIEVEMENT_REWARD_REQ).Body, 0, req);
            Assert.Equal(201, req.AchievementIndex);
            Assert.False(Control<UIButton>(list, "Btn_FinalReward").isEnabled);
            GS_ACHIEVEMENT_REWARD_ACK rewarded = new GS_ACHIEVEMENT_REWARD_ACK();
            rewarded.i32Result = 0;
            rewarded.AchievementInfo = Achievement(1201, eACHIEVEMENT_TYPE.NEW, 201, 10, eACHIEVEMENT_STATE.END);
            FromStart.Send(ePACKET_ID.GS_ACHIEVEMENT_REWARD_ACK, rewarded);
            UIButton final = Control<UIButton>(list, "Btn_FinalReward");
            Assert.True(FromStart.RunUntil(() => final.isEnabled));
            final.OnClick();
            GS_COMPLETE_ACHIEVEMENT_EVENT_REQ complete = new GS_COMPLETE_ACHIEVEMENT_EVENT_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_COMPLETE_ACHIEVEMENT_EVENT_REQ).Body, 0, complete);
            Assert.Equal((byte)eACHIEVEMENT_TYPE.NEW, complete.AchievementType);
            Assert.Equal((short)7, complete.EventIndex);

            GS_COMPLETE_ACHIEVEMENT_EVENT_ACK reward = new GS_COMPLETE_ACHIEVEMENT_EVENT_ACK();
            reward.Event_Info.AchievementType = (byte)eACHIEVEMENT_TYPE.NEW;
            reward.Event_Info.AchievementIndex = 7;
            reward.Event_Info.IsFinishReward = true;
            FromStart.Send(ePACKET_ID.GS_COMPLETE_ACHIEVEMENT_EVENT_ACK, reward);

            Assert.True(FromStart.RunUntil(() => User.Instance.AchievementManager.GetAchevementEventInfo(eACHIEVEMENT_TYPE.NEW).IsFinishReward));
            Assert.False(User.Instance.AchievementManager.GetAchevementEventInfo(eACHIEVEMENT_TYPE.EVENT).IsFinishReward);
            Assert.True(UIForm.FindControl(list.transform, "Sprite_FinalReward").gameObject.activeSelf);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: achievements. The lobby's achievement button opens the achievement list; on its battle tab it shows the
    // table's battle rows with their titles and the progress the server's list gives; the server's answer to a reward
    // turns that row to done and shows the reward; the general tab lists the server's general achievement with its
    // title. A row going on has its Go button, which leads to its building; the server's notice of an achievement done
    // slides in its title.
    [Fact]
    public void AchievementListShowsTheTableRowsWithTheServersProgressAndReward()
    {
        try
        {
            FromStart.ToLobby("Rika", 1000);
            UILobbyContent_Achievement content = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
            PlayerLoop.Step(0.6f);
            Press(content, "Content_Achievement/Button_Click");
            UIAchievementList list = UIFormManager.Instance.FindUIForm<UIAchievementList>("Achievement_List");
            Control<UIToggle>(list, "Btn_Battle").value = true;
            PlayerLoop.Step(0.2f);

            GS_ACHIEVEMENT_LIST_ACK ack = new GS_ACHIEVEMENT_LIST_ACK();
            ack.IsAll = true;
            ack.subPacketCnt = ack.subMaxCnt = 4;
            FromStart.Send(ePACKET_ID.GS_ACHIEVEMENT_LIST_ACK, ack,
                Achievement(11, eACHIEVEMENT_TYPE.BATTLE, 1, 40, eACHIEVEMENT_STATE.COMPLETE),
                Achievement(12, eACHIEVEMENT_TYPE.BATTLE, 2, 10, eACHIEVEMENT_STATE.COMPLETE),
                Achievement(13, eACHIEVEMENT_TYPE.SOLDIER, 3, 0, eACHIEVEMENT_STATE.NOT_COMPLETE),
                Achievement(14, eACHIEVEMENT_TYPE.GENERAL, 4, 3, eACHIEVEMENT_STATE.NOT_COMPLETE));
            ScrollGrid.CustomGrid grid = Control<ScrollGrid.CustomGrid>(list, "Grid_Achievement");
            Assert.True(FromStart.RunUntil(() => grid._dataManager._TotalDataCount == 2));
            PlayerLoop.Step(0.6f);

            AchievementInfo monsters = User.Instance.AchievementManager.GetAchievementDataByIndex(eACHIEVEMENT_TYPE.BATTLE, 1);
            Assert.Contains(monsters, grid._dataManager._TotalDataList);
            Assert.Equal(eACHIEVEMENT_TERM.monster_kill, monsters.detail.AchievementTerm);
            long max = 0, cur = 0;
            monsters.GetAchievementClearValue(ref max, ref cur);
            Assert.Equal(100L, max);
            Assert.Equal(40L, cur);

            // two rewards in a row, each from its row's reward button: the first one's answer frees the second
            AchievementInfo pvp = User.Instance.AchievementManager.GetAchievementDataByIndex(eACHIEVEMENT_TYPE.BATTLE, 2);
            UIForm.FindControl(pvp.AchievementListItem.transform, "_btnReward").GetComponent<UIButton>().OnClick();
            GS_ACHIEVEMENT_REWARD_REQ req = new GS_ACHIEVEMENT_REWARD_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_ACHIEVEMENT_REWARD_REQ).Body, 0, req);
            Assert.Equal(2, req.AchievementIndex);
            GS_ACHIEVEMENT_REWARD_ACK reward = new GS_ACHIEVEMENT_REWARD_ACK();
            reward.i32Result = 0;
            reward.AchievementInfo = Achievement(12, eACHIEVEMENT_TYPE.BATTLE, 2, 10, eACHIEVEMENT_STATE.END);
            FromStart.Send(ePACKET_ID.GS_ACHIEVEMENT_REWARD_ACK, reward);
            Assert.True(FromStart.RunUntil(() => pvp.info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.END));
            PlayerLoop.Step(0.6f);
            UIForm.FindControl(monsters.AchievementListItem.transform, "_btnReward").GetComponent<UIButton>().OnClick();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_ACHIEVEMENT_REWARD_REQ).Body, 0, req);
            Assert.Equal(1, req.AchievementIndex);

            Assert.Equal((byte)eACHIEVEMENT_STATE.END, User.Instance.AchievementManager.GetAchievementDataByIndex(eACHIEVEMENT_TYPE.BATTLE, 2).info.ACHIEVEMENT_State);
            Assert.Equal(2, grid._dataManager._TotalDataCount);
            Assert.True(UIFormManager.Instance.FindUIForm<UIItemReward_View>("ItemReward_View").Visible);
            Assert.Equal("Monster Hunter", UIForm.FindControl(monsters.AchievementListItem.transform, "_lbAchievementName").GetComponent<UILabel>().text);

            // the general tab lists the server's general achievement
            Control<UIToggle>(list, "Btn_General").value = true;
            PlayerLoop.Step(0.2f);
            AchievementInfo friends = User.Instance.AchievementManager.GetAchievementDataByIndex(eACHIEVEMENT_TYPE.GENERAL, 4);
            Assert.Equal(new object[] { friends }, grid._dataManager._TotalDataList);
            Assert.Equal("Good Friend", UIForm.FindControl(friends.AchievementListItem.transform, "_lbAchievementName").GetComponent<UILabel>().text);

            // the hero tab's leader row, going on: its Go button closes the list and opens the heroes (achievement shortcuts)
            Control<UIToggle>(list, "Btn_Merc").value = true;
            PlayerLoop.Step(0.2f);
            AchievementInfo leader = User.Instance.AchievementManager.GetAchievementDataByIndex(eACHIEVEMENT_TYPE.SOLDIER, 3);
            UIForm.FindControl(leader.AchievementListItem.transform, "_btnAction").GetComponent<UIButton>().OnClick();
            Assert.False(list.Visible);
            UIHeroManagement_Main heroes = null;
            Assert.True(FromStart.RunUntil(() => (heroes = UIFormManager.Instance.FindUIForm<UIHeroManagement_Main>("HeroManagement_Main")) != null && heroes.Visible), FromStart.Stages());

            // the server's notice that it is done slides its title in
            GS_ACHIEVEMENT_COMPLETE_NFY done = new GS_ACHIEVEMENT_COMPLETE_NFY();
            done.subPacketCnt = done.subMaxCnt = 1;
            FromStart.Send(ePACKET_ID.GS_ACHIEVEMENT_COMPLETE_NFY, done, new ACHIEVEMENT_COMPLETE_INFO { AchievementType = (byte)eACHIEVEMENT_TYPE.SOLDIER, Index = 3, UpdateValue = 1 });
            UIAchievementFinish_Notify slide = null;
            Assert.True(FromStart.RunUntil(() => (slide = UIFormManager.Instance.FindUIForm<UIAchievementFinish_Notify>("Complete_Slide")) != null && slide.Visible), FromStart.Stages());
            Assert.Equal("Leader's Training", Control<UILabel>(slide, "Label_Title").text);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    static ACHIEVEMENT_QUEST_INFO Achievement(long id, eACHIEVEMENT_TYPE type, short group, long count, eACHIEVEMENT_STATE state)
    {
        ACHIEVEMENT_QUEST_INFO info = new ACHIEVEMENT_QUEST_INFO();
        info.ACHIEVEMENT_ID = id;
        info.ACHIEVEMENT_Type = (byte)type;
        info.ACHIEVEMENT_Index = group;
        info.ACHIEVEMENT_IndexInGroup = 1;
        info.ACHIEVEMENT_Count = count;
        info.ACHIEVEMENT_State = (byte)state;
        return info;
    }

    // The table columns read by name: the achievement category (an event row's number is no category, it names the
    // event), the quest category whatever its case; a store tap the store does not have falls to MAX.
    [Fact]
    public void AchievementAndStoreColumnsAreReadByTheirDeclaredNames()
    {
        Assert.Equal(eACHIEVEMENT_TYPE.DAILY, TableManager.Instance.GetAchievementTypeByString("DAILY"));
        Assert.Equal(eACHIEVEMENT_TYPE.MAX, TableManager.Instance.GetAchievementTypeByString("7"));
        Assert.Equal(eQUEST_CATEGORY.GUILD_RAID, TableManager.Instance.GetQuestCategoryByString("guild_raid"));
        Assert.Equal(eSTORE_TAP.MAX, TableManager.Instance.GetStoreTapByString("first"));
    }

    // The first packet of that id the client sends within the time (other forms of the lobby send their own), or null.
    static ReceivedPacket Sent(GameServer server, ePACKET_ID id, int ms)
    {
        System.DateTime end = System.DateTime.Now.AddMilliseconds(ms);
        for (ReceivedPacket p = server.WaitPacket(ms); p != null; p = server.WaitPacket((int)System.Math.Max(1, (end - System.DateTime.Now).TotalMilliseconds)))
            if (p.Type == (int)id)
                return p;
        return null;
    }

    // Job: quests (missions). The lobby's mission button opens the mission list under its own title, which asks the
    // game server to check the missions; opened again before the answer it does not ask twice and says to try later; after the answer and
    // half a second it asks again. The daily all-complete mission is listed first with its background and its reward
    // button not yet enabled. A reward the server refuses closes the list and tells why on the notice line.
    [Fact]
    public void MissionButtonOpensTheListWhichAsksTheServerOnceUntilItAnswers()
    {
        try
        {
            FromStart.ToLobby("Rika", 1000);
            UILobbyContent_Achievement content = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
            PlayerLoop.Step(0.6f);

            Press(content, "Content_Mission/Button_Click");

            UIMissionList missions = UIFormManager.Instance.FindUIForm<UIMissionList>("Mission_List");
            Assert.True(missions.Visible);
            Assert.True(UIFormManager.Instance.IsTitleGameObjectData(missions.gameObject.name));
            FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_MISSION_CHECK_REQ);
            UIPanelTitle title = UIFormManager.Instance.FindUIForm<UIPanelTitle>(UIFormManager.PANELTITLE);
            Press(title, "Btn_Back");
            Assert.False(missions.Visible);
            Press(content, "Content_Mission/Button_Click");
            Assert.Null(Sent(FromStart.Server, ePACKET_ID.GS_MISSION_CHECK_REQ, 300));
            Assert.Contains(UIFormManager.Instance.FindUIForm<UIForm>(UIFormManager.NOTIFY).GetComponentsInChildren<UINoticeMessage>(), line => line.Text == "That can't be done right now. Please try again later.");

            FromStart.Send(ePACKET_ID.GS_MISSION_CHECK_ACK, new GS_MISSION_CHECK_ACK());
            PlayerLoop.Step(0.6f);
            Assert.True(FromStart.RunUntil(() => foundation.NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable(ePACKET_ID.GS_MISSION_CHECK_REQ, false)));
            Press(title, "Btn_Back");
            Press(content, "Content_Mission/Button_Click");
            FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_MISSION_CHECK_REQ);

            // The daily tab shows the mission table's daily rows that the server's mission list names.
            Control<UIToggle>(missions, "Btn_Daily").value = true;
            PlayerLoop.Step(0.2f);
            GS_ACHIEVEMENT_LIST_ACK list = new GS_ACHIEVEMENT_LIST_ACK();
            list.IsMission = list.IsAll = true;
            list.subPacketCnt = list.subMaxCnt = 2;
            FromStart.Send(ePACKET_ID.GS_ACHIEVEMENT_LIST_ACK, list,
                Achievement(101, eACHIEVEMENT_TYPE.DAILY, 101, 1, eACHIEVEMENT_STATE.NOT_COMPLETE),
                Achievement(102, eACHIEVEMENT_TYPE.DAILY, 102, 0, eACHIEVEMENT_STATE.NOT_COMPLETE));
            ScrollGrid.CustomGrid grid = Control<ScrollGrid.CustomGrid>(missions, "Grid_Mission");
            Assert.True(FromStart.RunUntil(() => grid._dataManager._TotalDataCount == 2));
            AchievementInfo all = User.Instance.AchievementManager.GetAchievementDataByIndex(eACHIEVEMENT_TYPE.DAILY, 102);
            Assert.Equal(eACHIEVEMENT_TERM.all_complete, all.detail.AchievementTerm);
            // the all-complete row comes first, with its background and its reward button shown but not yet enabled
            Assert.Same(all, grid._dataManager._TotalDataList[0]);
            PlayerLoop.Step(0.6f);
            UIButton reward = UIForm.FindControl(all.AchievementListItem.transform, "_btnReward").GetComponent<UIButton>();
            Assert.True(reward.gameObject.activeSelf && !reward.isEnabled);
            Assert.False(UIForm.FindControl(all.AchievementListItem.transform, "_btnAction").gameObject.activeSelf);
            Assert.True(UIForm.FindControl(all.AchievementListItem.transform, "_spAllComplete_Daily_BG").gameObject.activeSelf);

            GS_ACHIEVEMENT_REWARD_ACK refused = new GS_ACHIEVEMENT_REWARD_ACK();
            refused.i32Result = (int)eRESULT.FAIL_NOT_ACHIEVEMENT_REWARD;
            refused.AchievementInfo.ACHIEVEMENT_Type = (byte)eACHIEVEMENT_TYPE.DAILY;
            FromStart.Send(ePACKET_ID.GS_ACHIEVEMENT_REWARD_ACK, refused);
            Assert.True(FromStart.RunUntil(() => !missions.Visible));
            Assert.Equal("This reward cannot be received.", UINoticeMessageManager.Instance.LastNotice);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the lobby's tables and texts. From the start into the lobby (a level 1 leader halfway to level 2), the
    // lobby's frames make its button effects with none missing from the effect table, and its exp bar reads the leader
    // levels; the guild button's create side refuses a name with special characters with its notice; a refused guide
    // quest reward shows the text of its result in the server result texts.
    [Fact]
    public void LobbyMakesItsEffectsAndShowsItsExpAndTheTextsOfARefusedNameAndAResult()
    {
        List<string> errors = new List<string>();
        Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
        Application.logMessageReceived += onLog;
        try
        {
            clHeroInfo leader = FromStart.Hero(11, 1001, 1);
            leader.Exp = 50;
            UILobbyMain main = FromStart.ToLobby("Rika", 1000, leader);
            FromStart.RunUntil(() => false, 60);
            Assert.DoesNotContain(errors, e => e.Contains("EffectInfo is NULL"));
            Assert.Equal("[fff4da]50.0%", Control<UILabel>(main, "Label_ExpRate").text);

            Press(main, "Btn_Guild");
            Transform create = UIForm.FindControl(UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window").transform, "Left_Window_GuildCreate");
            UIForm.FindControl(create, "GuildName_Slot").GetComponent<UIInput>().value = "Knights!";
            UIButton createButton = UIForm.FindControl(create, "Btn_GuildCreate").GetComponent<UIButton>();
            Assert.True(FromStart.RunUntil(() => createButton.isEnabled, 60));
            createButton.OnClick();
            UIForm notify = UIFormManager.Instance.FindUIForm<UIForm>(UIFormManager.NOTIFY);
            Assert.Contains(notify.GetComponentsInChildren<UINoticeMessage>(), line => line.Text == "A guild name cannot hold special characters.");

            GS_GUIDE_QUEST_REWARD_ACK refused = new GS_GUIDE_QUEST_REWARD_ACK();
            refused.i32Result = (int)eRESULT.FAIL_NOT_ACHIEVEMENT_REWARD;
            refused.QuestType = (short)eQUEST_TYPE.QUEST_GUIDE;
            FromStart.Send(ePACKET_ID.GS_GUIDE_QUEST_REWARD_ACK, refused);
            Assert.True(FromStart.RunUntil(() => System.Array.Exists(notify.GetComponentsInChildren<UINoticeMessage>(), line => line.Text == "This reward cannot be received.")));
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            Application.logMessageReceived -= onLog;
            FromStart.Reset();
        }
    }
}
