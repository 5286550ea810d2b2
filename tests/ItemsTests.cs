using System.Collections.Generic;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using ServerStandIn;
using Teldetec.COMMON;
using UnityEngine;
using Xunit;

// The items: inventory, smithy and rune forms as the game drives them, and the rules they rest on.
[Collection("network")]
public class ItemsTests
{
    static T Control<T>(UIForm form, string name) where T : Component
    {
        return UIForm.FindControl(form.transform, name).GetComponent<T>();
    }

    // The game server's answer, read off the connection by the connection's own Update (the receive path).
    static void Answer(GameServer server, ePACKET_ID id, params object[] parts)
    {
        List<byte> body = new List<byte>();
        foreach (object part in parts)
            body.AddRange(TKMarshal.Serialize(part));
        server.Send((int)id, body.ToArray());
        for (int i = 0; i < 500 && BaseNet_Game.GetInstance().Update() == 0; i++)
            System.Threading.Thread.Sleep(2);
    }

    static T Sent<T>(GameServer server, ePACKET_ID id) where T : new()
    {
        ReceivedPacket got = server.WaitPacket(5000);
        while (got != null && got.Type != (int)id)
            got = server.WaitPacket(5000);
        Assert.NotNull(got);
        T packet = new T();
        TKMarshal.DeSerialize(got.Body, 0, packet);
        return packet;
    }

    internal static clClient_Item_Info Held(long id, int unique, short pos, byte grade)
    {
        clClient_Item_Info held = new clClient_Item_Info();
        held.Item.i64ItemID = id;
        held.Item.i32ItemUnique = unique;
        held.Item.i64ItemNum = 1;
        held.Item.i16PosType = (short)eITEM_POSTYPE.INVEN_EQUIPMENT;
        held.Item.i16ItemPos = pos;
        held.Item.byItemGrade = grade;
        return held;
    }

    // Held items in the costume bag.
    internal static clClient_Item_Info Costume(long id, int unique, short pos)
    {
        clClient_Item_Info held = Held(id, unique, pos, 1);
        held.Item.i16PosType = (short)eITEM_POSTYPE.INVEN_COSTUME;
        return held;
    }

    // Held items in the normal bag (stones, materials).
    internal static clClient_Item_Info Normal(long id, int unique, short pos, long count)
    {
        clClient_Item_Info held = Held(id, unique, pos, 1);
        held.Item.i16PosType = (short)eITEM_POSTYPE.INVEN_NORMAL;
        held.Item.i64ItemNum = count;
        return held;
    }

    static ITEM Item(short pos)
    {
        return User.Instance.ItemInventory.GetItemByPosTypeItemPos((short)eITEM_POSTYPE.INVEN_EQUIPMENT, pos);
    }

    // From the start into the lobby (the game server's item notice at login gives the items held), whose smithy button
    // opens the smithy (its cut scenes move the lobby's 3D view's camera up to the smith, once he has loaded).
    static UIIndoorSmithy InSmithy(long gold, params clClient_Item_Info[] items)
    {
        FromStart.NextItems = items;
        Press(FromStart.ToLobby("Rika", gold), "Btn_OpenSmith");
        UIIndoorSmithy smithy = null;
        Assert.True(FromStart.RunUntil(() => (smithy = UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy")) != null && smithy.GetNPCObject() != null), FromStart.Stages());
        return smithy;
    }

    // A menu of the smithy on a held item, as the player reaches it from the smithy's item choice (shown by the smithy's
    // equipment list button or by the back button of the menu open): the item pressed on the defence tab, then that
    // menu's button on the item's detail.
    static T SmithyMenu<T>(UIIndoorSmithy.eSmithyPosition menu, long itemID, string name) where T : UIForm
    {
        UISmithy_Item_Select2 select = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
        Press(select, "DLG_Fusion_Inven/Btn_Fusion_Inven_Shield");
        Listed(select, "DLG_Fusion_Inven/Grid_InventoryItem", itemID).BtnClick();
        UIButton button = UIForm.FindControl(ShownPanel(UIFormManager.Instance.FindUIForm<UIItemDetailViewManager>("Popup_ItemDetailView")), "Btn_" + menu.ToString().Substring(1)).GetComponent<UIButton>();
        Assert.True(button.gameObject.activeInHierarchy);
        button.OnClick();
        return UIFormManager.Instance.FindUIForm<T>(name);
    }

    // The title bar's back button: the open screen's close.
    static void Back()
    {
        Control<UIButton>(UIFormManager.Instance.FindUIForm<UIPanelTitle>(UIFormManager.PANELTITLE), "Btn_Back").OnClick();
    }

    static List<object> InventoryTab(UIInventoryBox box, string tab)
    {
        Control<UIButton>(box, "Lobby_Inventory_Full/Sort_Category/" + tab).OnClick();
        return Control<ScrollGrid.CustomGrid>(box, "Lobby_Inventory_Full/Grid_Item")._dataManager._TotalDataList;
    }

    static Transform ShownPanel(UIForm form)
    {
        for (int i = 0; i < form.transform.childCount; i++)
            if (form.transform.GetChild(i).gameObject.activeSelf && form.transform.GetChild(i).name.StartsWith("ItemDetailPopup"))
                return form.transform.GetChild(i);
        return null;
    }

    // A form's button, pressed as the player presses it (only when it shows).
    static void Press(UIForm form, string button)
    {
        UIButton pressed = Control<UIButton>(form, button);
        Assert.True(pressed.gameObject.activeInHierarchy, button);
        pressed.OnClick();
    }

    // Job: the inventory with its sort and filter, and an item's detail. The items come with the game server's item
    // notice at login; the lobby's bag button opens the inventory; a tab button shows only that kind of item, by grade,
    // then rank (both highest first), then item number. An item pressed opens its detail with its name and grade, its
    // item type and a weapon's weapon type; the lock button asks the game server to lock it and closes the detail; the
    // server's answer locks the held item. The bulk sale sells the items of the kinds and grades chosen; the sale mode
    // sells the items picked, a new one too but not a locked one. The smithy's item choice offers a hero's empty slot the
    // held items of its kind, and one picked asks the game server to equip it; its costume tab lists the costumes.
    [Fact]
    public void InventoryTabListsItsKindByGradeRankAndNumberAndTheDetailsLockButtonLocksIt()
    {
        try
        {
            clClient_Item_Info ranked = Held(505, 21102, 4, 3);
            ranked.Item.byItemRank = 2;
            ranked.Item.i64StateAtb = 1;    // newly gained
            PlayerPrefs.DeleteKey("ItemSaleAtb");      // the bulk sale's last choice
            FromStart.NextItems = new[] { Held(501, 21101, 0, 2), Held(502, 21201, 1, 5), Held(503, 21102, 2, 4), Held(504, 21102, 3, 3), ranked, Held(506, 21101, 5, 3),
                Held(507, 21001, 6, 1), Held(508, 21301, 7, 1), Held(509, 21401, 8, 1), Held(510, 21501, 9, 2), Held(511, 21601, 10, 1), Costume(512, 21701, 0), Costume(513, 21801, 1) };
            Press(FromStart.ToLobby("Rika", 0), "Btn_OpenInventory");
            UIInventoryBox box = null;
            Assert.True(FromStart.RunUntil(() => (box = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full")) != null && box.Visible), FromStart.Stages());

            List<object> shown = InventoryTab(box, "Btn_Helmet");
            Assert.Equal(new long[] { 503, 505, 506, 504, 501 }, shown.ConvertAll(item => ((UIInventory_Item.InventoryItemInfo)item).clItem.i64ItemID).ToArray());
            Assert.Equal(502L, ((UIInventory_Item.InventoryItemInfo)InventoryTab(box, "Btn_Boots")[0]).clItem.i64ItemID);
            foreach ((string tab, long[] ids) in new[] { ("Btn_Weapon", new long[] { 507 }), ("Btn_Armor", new long[] { 508 }), ("Btn_Glove", new long[] { 509 }), ("Btn_Jewelry", new long[] { 510, 511 }), ("Btn_Material", new long[] { 512, 513 }) })
                Assert.Equal(ids, InventoryTab(box, tab).ConvertAll(item => ((UIInventory_Item.InventoryItemInfo)item).clItem.i64ItemID).ToArray());
            foreach ((string tab, int row, string kind, string stat) in new[] { ("Btn_Weapon", 0, "Weapon", "Slash\n[ffffff]1"), ("Btn_Jewelry", 1, "Accessory", "\n[ffffff]1") })
            {
                ((UIInventory_Item.InventoryItemInfo)InventoryTab(box, tab)[row])._UIInventory_Item.BtnClick();
                Transform shownPanel = ShownPanel(UIFormManager.Instance.FindUIForm<UIItemDetailViewManager>("Popup_ItemDetailView"));
                Assert.Equal(kind, UIForm.FindControl(shownPanel, "Label").GetComponent<UILabel>().text);
                Assert.Equal(stat, UIForm.FindControl(shownPanel, "Label_StatNum.02").GetComponent<UILabel>().text);
            }

            ((UIInventory_Item.InventoryItemInfo)InventoryTab(box, "Btn_Helmet")[0])._UIInventory_Item.BtnClick();
            UIItemDetailViewManager detail = UIFormManager.Instance.FindUIForm<UIItemDetailViewManager>("Popup_ItemDetailView");
            Transform panel = ShownPanel(detail);
            Assert.Equal("[fff4d3]Iron Helmet", UIForm.FindControl(panel, "Label_Title").GetComponent<UILabel>().text);
            Assert.Equal("+4", UIForm.FindControl(panel, "Label_Rank").GetComponent<UILabel>().text);

            UIForm.FindControl(panel, "Btn_Lock").GetComponent<UIButton>().OnClick();
            GS_ITEM_LOCK_REQ req = new GS_ITEM_LOCK_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)ePACKET_ID.GS_ITEM_LOCK_REQ).Body, 0, req);
            Assert.Equal(503L, req.i64ItemID);
            Assert.Equal(1, req.iLock);
            Assert.False(detail.Visible);

            GS_ITEM_LOCK_ACK ack = new GS_ITEM_LOCK_ACK();
            ack.i32Result = 0; ack.iLock = 1; ack.i64ItemID = 503; ack.i16PosType = req.i16PosType; ack.i16ItemPos = 2; ack.i64StateAtb = 2;
            FromStart.Send(ePACKET_ID.GS_ITEM_LOCK_ACK, ack);
            Assert.True(FromStart.RunUntil(() => User.Instance.ItemInventory.GetItemByPosTypeItemPos(req.i16PosType, 2).IsStateAtb(2)));

            // the bulk sale, from weapons of normal grade (its first choice) to helmets of high grade, sends the helmet
            Press(box, "Lobby_Inventory_Full/Btn_SelectSale");
            UIInventory_SaleByBulk sale = UIFormManager.Instance.FindUIForm<UIInventory_SaleByBulk>("Inventory_SaleByBulk");
            foreach (string choice in new[] { "Item_Kind/Btn_Weapon", "Item_Kind/Btn_Helmet", "Item_Class/Btn_Normal", "Item_Class/Btn_HighRank", "Btn_OK" })
                Press(sale, "Sale_Window/" + choice);
            GS_ITEMS_SELL_REQ sell = Sent<GS_ITEMS_SELL_REQ>(FromStart.Server, ePACKET_ID.GS_ITEMS_SELL_REQ);
            Assert.Equal(new long[] { 501, 0 }, sell.i64ItemID[..2]);

            // in sell mode the locked helmet is not picked, the newly gained one is, and the sale sends it
            List<object> helmets = InventoryTab(box, "Btn_Helmet");
            Press(box, "Lobby_Inventory_Full/Btn_SalebyBulk");
            for (int row = 0; row < 2; row++)
                ((UIInventory_Item.InventoryItemInfo)helmets[row])._UIInventory_Item.BtnClick();
            Press(box, "Lobby_Inventory_Full/Btn_SalebyBulk");
            Press(UIFormManager.Instance.FindUIForm<UIItemAllSell>("ITEM_ALLSELL"), "Button");
            Assert.Equal(new long[] { 505, 0 }, Sent<GS_ITEMS_SELL_REQ>(FromStart.Server, ePACKET_ID.GS_ITEMS_SELL_REQ).i64ItemID[..2]);

            // the hero's empty weapon slot offers the sword, its ring slot the ring; the ring picked goes to the ring slot
            Back();
            Press(UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3"), "Btn_OpenSmith");
            UIIndoorSmithy smithy = null;
            Assert.True(FromStart.RunUntil(() => (smithy = UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy")) != null && smithy.GetNPCObject() != null), FromStart.Stages());
            Press(smithy, "Btn_EquipList");
            UISmithy_Item_Select2 select = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
            UISmithy_HeroEquipInfo hero = ((UISmithy_HeroEquipInfo.clEquipItemInfo)Assert.Single(Control<ScrollGrid.CustomGrid>(select, "DLG_Fusion_Inven/Grid_InventoryHero")._dataManager._TotalDataList))._UISmithy_HeroEquipInfo;
            UIHeroManagement_WearableItem.WearableItemInfo offered = null;
            foreach ((eEQUIPITEM_POSTYPE slot, long id) in new[] { (eEQUIPITEM_POSTYPE.WEAPON, 507L), (eEQUIPITEM_POSTYPE.RING, 510L) })
            {
                System.Array.Find(hero.GetComponentsInChildren<UIInventory_Item>(true), item => item.EquipItemPosType == slot).BtnClick();
                UIHeroManagement_WearableItemList list = UIFormManager.Instance.FindUIForm<UIHeroManagement_WearableItemList>("UIHeroManagement_WearableItemList");
                offered = (UIHeroManagement_WearableItem.WearableItemInfo)Assert.Single(Control<ScrollGrid.CustomGrid>(list, "DLG_ItemList/Grid_Item")._dataManager._TotalDataList);
                Assert.Equal(id, offered.clItem.i64ItemID);
            }
            PlayerLoop.Step();    // the offered row makes its item card at its start
            offered._UIHeroManagement_WearableItem.GetComponentInChildren<UIInventory_Item>().BtnClick();
            GS_ITEM_MOVE_REQ move = Sent<GS_ITEM_MOVE_REQ>(FromStart.Server, ePACKET_ID.GS_ITEM_MOVE_REQ);
            Assert.Equal(new long[] { 11, (short)eITEM_POSTYPE.HEROEQUIPPED, (short)eEQUIPITEM_POSTYPE.RING, 510 }, new long[] { move.i64HeroID, move.i16PosType_src, move.i16ItemPos_src, move.i64ItemID_src });
            Press(select, "DLG_Fusion_Inven/Btn_Fusion_Inven_Costume");
            Assert.Equal(new long[] { 512, 513 }, Shown(select, "DLG_Fusion_Inven/Grid_InventoryItem"));
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: dismantling. The smithy's dismantle menu, opened on an item from the item's detail in the smithy's item
    // choice, shows what the dismantle costs (equipment dismantle table, by the item's evolution group) and asks the
    // game server to dismantle it; the answer takes the item out of the bag, puts the stones got in, closes the form
    // and plays the smith's cut-scene, whose result is the reward view listing what came; its OK empties the list and
    // closes the cut-scene.
    [Fact]
    public void DismantleSendsTheItemAndTheAnswerSwapsItForWhatCame()
    {
        try
        {
            UIIndoorSmithy smithy = InSmithy(1000, Held(501, 21101, 0, 2), Held(502, 21201, 1, 5), Held(503, 21102, 2, 4));
            Press(smithy, "Btn_EquipList");
            UISmithy_Item_Dismantle form = SmithyMenu<UISmithy_Item_Dismantle>(UIIndoorSmithy.eSmithyPosition.eItemDismantle, 502, "Smithy_Item_Item_Dismantle");
            Assert.Equal("300", Control<UILabel>(form, "DLG_Dismantle_Window/Label_Dismantle_Gold").text);

            Control<UIButton>(form, "DLG_Dismantle_Window/Btn_Dismantle_Start").OnClick();

            GS_ITEM_EQUIP_DECOMPOSITION_REQ req = Sent<GS_ITEM_EQUIP_DECOMPOSITION_REQ>(FromStart.Server, ePACKET_ID.GS_ITEM_EQUIP_DECOMPOSITION_REQ);
            Assert.Equal(502L, req.i64ItemID);

            GS_ITEM_EQUIP_DECOMPOSITION_ACK ack = new GS_ITEM_EQUIP_DECOMPOSITION_ACK();
            ack.i32Result = 0;
            ack._NeedItemData.clItem.i16PosType = req.i16PosType;
            ack._NeedItemData.clItem.i16ItemPos = req.i16ItemPos;
            ack._NewItemData[0].clItem = Normal(601, 60012, 0, 3).Item;
            ack._NewItemData[0].bItemAdd = true;
            Answer(FromStart.Server, ePACKET_ID.GS_ITEM_EQUIP_DECOMPOSITION_ACK, ack);

            Assert.False(form.Visible);
            Assert.Equal(0L, User.Instance.ItemInventory.GetItemByPosTypeItemPos(req.i16PosType, req.i16ItemPos).i64ItemID);
            ITEM stones = User.Instance.ItemInventory.GetItemByPosTypeItemPos((short)eITEM_POSTYPE.INVEN_NORMAL, 0);
            Assert.Equal(60012, stones.i32ItemUnique);
            Assert.Equal(3L, stones.i64ItemNum);

            UICutScene_ItemEvolution scene = UIFormManager.Instance.FindUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");
            Assert.True(FromStart.RunUntil(() => smithy.GetNPCObject().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("strengthen1")), FromStart.Stages());
            smithy.GetNPCObject().GetComponentInChildren<NmAnimationEventFunction>().Hit();    // the smith's hammer blow, as its clip calls it
            UIItemReward_View view = null;    // the cut-scene's result: the reward view of what came
            Assert.True(FromStart.RunUntil(() => (view = UIFormManager.Instance.FindUIForm<UIItemReward_View>("ItemReward_View")) != null && view.Visible, 600), FromStart.Stages());
            Assert.Equal(1, view.GetItemCount());
            Assert.Equal("60012 x3", Control<UILabel>(view, "Label_ItemList").text);
            Assert.True(scene.Visible);
            Control<UIButton>(view, "Btn_Ok").OnClick();
            Assert.False(scene.Visible);    // its OK ran what the cut-scene set: its close
            Assert.Equal(0, view.GetItemCount());
            Assert.False(view.Visible);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // The game's texts, as the start loads them (the notices and rune names shown).
    static void LoadTexts()
    {
        ValtaNix.NTextManager.Instance._contextLoader = new ValtaNix.ContextLoader.AtFile();
        ValtaNix.NTextManager.Instance.LoadFromGroupListContext(new ValtaNix.NDataReader { UseFileNameEncryption = true }.GetFileString(Root + "ndt/textgrouplist.ndt"), Root, true, "[TextFiles]");
    }

    // The notices that are showing (the notify form shows the last three).
    internal static bool Notified(string text)
    {
        UIForm notify = UIFormManager.Instance.FindUIForm<UIForm>(UIFormManager.NOTIFY);
        for (int i = 1; notify != null && i <= 3; i++)
        {
            UINoticeMessage notice = UIForm.FindControl(notify.transform, "NotifyMessage" + i).GetComponent<UINoticeMessage>();
            if (notice != null && notice.gameObject.activeSelf && notice.Text == text)
                return true;
        }
        return false;
    }

    // Job: awakening an item. The smithy's awaken menu, opened on a helmet from the smithy's item choice, lists the
    // awakening stones held in two stacks; either stack is taken as the awakening's material (item awake table: the
    // helmet needs no stamp), so the start button asks the game server to awaken the helmet.
    [Fact]
    public void AwakeTakesAnyStackOfItsMaterialAsTheMaterial()
    {
        try
        {
            UIIndoorSmithy smithy = InSmithy(3000, Held(503, 21102, 2, 4), Normal(802, 60014, 1, 1), Normal(804, 60014, 3, 1));
            Press(smithy, "Btn_EquipList");
            UIForm awake = SmithyMenu<UIForm>(UIIndoorSmithy.eSmithyPosition.eItemAwake, 503, "Smithy_Item_Awake");
            long[] stones = Shown(awake, "DLG_Inven/Grid_InventoryMaterial");
            Assert.Equal(2, stones.Length);
            Listed(awake, "DLG_Inven/Grid_InventoryMaterial", stones[1]).BtnClick();
            Control<UIButton>(awake, "DLG_Awake/Btn_Awake_Start").OnClick();
            GS_ITEM_AWAKE_REQ req = Sent<GS_ITEM_AWAKE_REQ>(FromStart.Server, ePACKET_ID.GS_ITEM_AWAKE_REQ);
            Assert.Equal(2, req.i16ItemPos);
            Assert.Equal(0, req.byStamp);
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: changing an item's options. The smithy's option menu, opened on the boots from the smithy's item choice,
    // takes the option stones picked from the material list, but too few for the boots' grade: a notice says so and
    // nothing is sent. The detail's awaken and set change buttons open those menus on the helmet, which take the stone
    // and the tool picked (item awake and set change tables) and ask the server to awaken it and change its set; the
    // set change lists the other sets of the helmet's kind (the armour sets but its own).
    // Given a helmet, it shows its option by name, value and the range it may take (item option and
    // option group tables); with the stones picked the start button asks the game server to change the helmet's
    // options; the answer closes the form and gives the held item its new options (an item not strengthened takes the
    // base values). The smith's blow then shows the old and new option, whose buttons keep the new one or take it back.
    [Fact]
    public void OptionChangeStartSendsTheItemAndTheAnswerGivesItItsNewOptions()
    {
        try
        {
            clClient_Item_Info helm = Held(503, 21102, 2, 4);
            helm.Item._ItemOption[0].byOptionType = (byte)eItemOption_Type.ADD_PHY_DEFENSE;
            helm.Item._ItemOption[0].i32OptionValue = 9;
            UIIndoorSmithy smithy = InSmithy(3000, Held(501, 21101, 0, 2), Held(502, 21201, 1, 5), helm, Normal(801, 60012, 0, 4), Normal(802, 60014, 1, 1), Normal(803, 60015, 2, 2));
            Press(smithy, "Btn_EquipList");
            UISmithy_Item_Option form = SmithyMenu<UISmithy_Item_Option>(UIIndoorSmithy.eSmithyPosition.eItemOptionChange, 502, "Smithy_Item_Option");
            Listed(form, "DLG_Inven/Grid_InventoryMaterial", 801).BtnClick();
            Control<UIButton>(form, "DLG_Option/Btn_Option_Start").OnClick();
            Assert.True(Notified("You do not have enough materials."));

            // the detail's awaken and set change menus on the helmet take their stone and send their requests
            Back();
            UIForm awake = SmithyMenu<UIForm>(UIIndoorSmithy.eSmithyPosition.eItemAwake, 503, "Smithy_Item_Awake");
            Listed(awake, "DLG_Inven/Grid_InventoryMaterial", 802).BtnClick();
            Control<UIButton>(awake, "DLG_Awake/Btn_Awake_Start").OnClick();
            Assert.Equal(2, Sent<GS_ITEM_AWAKE_REQ>(FromStart.Server, ePACKET_ID.GS_ITEM_AWAKE_REQ).i16ItemPos);
            Back();
            UIForm setChange = SmithyMenu<UIForm>(UIIndoorSmithy.eSmithyPosition.eItemSetChange, 503, "Smithy_Item_Set_Change");
            List<eSetType> sets = new List<eSetType>();    // the rows shown: the armour sets but the helmet's own
            foreach (Transform row in UIForm.FindControl(setChange.transform, "DLG_Item_Set_Change/Grid_ItemSet"))
                if (row.gameObject.activeInHierarchy && row.GetComponent<UISmithy_SetChange_Grid>() != null)
                    sets.Add(row.GetComponent<UISmithy_SetChange_Grid>().SetType);
            Assert.Equal(new[] { eSetType.SWORD, eSetType.ARROWS, eSetType.MOON, eSetType.HEART, eSetType.THUNDER, eSetType.PAUNCH }, sets);
            Listed(setChange, "DLG_Inven/Grid_InventoryMaterial", 803).BtnClick();
            Control<UIButton>(setChange, "DLG_Item_Set_Change/Btn_Item_Set_Change_Start").OnClick();
            Assert.Equal(503L, Sent<GS_ITEM_SET_CHANGE_REQ>(FromStart.Server, ePACKET_ID.GS_ITEM_SET_CHANGE_REQ).i64ItemID);

            Back();
            SmithyMenu<UISmithy_Item_Option>(UIIndoorSmithy.eSmithyPosition.eItemOptionChange, 503, "Smithy_Item_Option");
            Assert.Equal(new[] { "[008bff]Physical Defense", "[008bff]9", "[5~15]" }, new[] { Control<UILabel>(form, "DLG_Option/Label_Option1").text,
                Control<UILabel>(form, "DLG_Option/Label_Up1").text, Control<UILabel>(form, "DLG_Option/Label_MinMax1").text });
            Listed(form, "DLG_Inven/Grid_InventoryMaterial", 801).BtnClick();
            Control<UIButton>(form, "DLG_Option/Btn_Option_Start").OnClick();

            GS_ITEM_RANDOM_OPTION_CHANGE_REQ req = Sent<GS_ITEM_RANDOM_OPTION_CHANGE_REQ>(FromStart.Server, ePACKET_ID.GS_ITEM_RANDOM_OPTION_CHANGE_REQ);
            Assert.Equal(503L, req.i64ItemID);    // the first one sent: the boots' was not
            Assert.Equal(2, req.i16ItemPos);

            GS_ITEM_RANDOM_OPTION_CHANGE_ACK ack = new GS_ITEM_RANDOM_OPTION_CHANGE_ACK();
            ack.i32Result = 0;
            ack.i16PosType = req.i16PosType;
            ack.i16ItemPos = 2;
            ack.i64ItemID = 503;
            ack._ItemOption[0].byOptionType = 3;
            ack._ItemOption[0].i32OptionValue = ack._ItemOption[0].i32BaseOptionValue = 177;
            ack.m_ItemRandomOptionChange = helm.Item;    // the helmet as it was
            Answer(FromStart.Server, ePACKET_ID.GS_ITEM_RANDOM_OPTION_CHANGE_ACK, ack);

            Assert.False(form.Visible);
            Assert.Equal(3, Item(2)._ItemOption[0].byOptionType);
            Assert.Equal(177, Item(2)._ItemOption[0].i32OptionValue);

            // go back to the old option (the answer gives it back), then on a second change keep the new one
            foreach (byte revert in new byte[] { 1, 0 })
            {
                if (revert == 0)
                {
                    Listed(form, "DLG_Inven/Grid_InventoryMaterial", 801).BtnClick();
                    Control<UIButton>(form, "DLG_Option/Btn_Option_Start").OnClick();
                    Sent<GS_ITEM_RANDOM_OPTION_CHANGE_REQ>(FromStart.Server, ePACKET_ID.GS_ITEM_RANDOM_OPTION_CHANGE_REQ);
                    Answer(FromStart.Server, ePACKET_ID.GS_ITEM_RANDOM_OPTION_CHANGE_ACK, ack);
                }
                Assert.True(FromStart.RunUntil(() => smithy.GetNPCObject().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("strengthen1")), FromStart.Stages());
                smithy.GetNPCObject().GetComponentInChildren<NmAnimationEventFunction>().Hit();
                UIForm finish = null;
                Assert.True(FromStart.RunUntil(() => (finish = UIFormManager.Instance.FindUIForm<UIForm>("Smithy_Item_Option_Finish")) != null && finish.Visible, 600), FromStart.Stages());
                Assert.Equal(new[] { "[008bff]Physical Defense", "[008bff]9", "[008bff]Max HP", "[008bff]177" }, System.Array.ConvertAll(new[] { "Label_Before_RandomStat1",
                    "Label_Before_RandomStat1_Value", "Label_RandomStat1", "Label_RandomStat1_Value" }, l => Control<UILabel>(finish, l).text));
                Press(finish, revert == 1 ? "Btn_Before" : "Btn_After");
                GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_REQ back = Sent<GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_REQ>(FromStart.Server, ePACKET_ID.GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_REQ);
                Assert.Equal((503L, revert), (back.i64ItemID, back.byRevert));
                GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_ACK reverted = new GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_ACK { i32Result = 0, i16PosType = back.i16PosType, i16ItemPos = 2, i64ItemID = 503, byRevert = revert };
                reverted._ItemOption[0].byOptionType = (byte)eItemOption_Type.ADD_PHY_DEFENSE;
                reverted._ItemOption[0].i32OptionValue = reverted._ItemOption[0].i32BaseOptionValue = 9;
                reverted._ItemData.clItem = Item(2);
                Answer(FromStart.Server, ePACKET_ID.GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_ACK, reverted);
                Assert.Equal(revert == 1 ? 9 : 177, Item(2)._ItemOption[0].i32OptionValue);
            }
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    static readonly string Root = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources") + "/";

    // The slot of a held item in a form's item list.
    static UIInventory_Item Listed(UIForm form, string grid, long itemID)
    {
        foreach (UIInventory_Item.InventoryItemInfo listed in Control<ScrollGrid.CustomGrid>(form, grid)._dataManager._TotalDataList)
            if (listed.clItem.i64ItemID == itemID)
                return listed._UIInventory_Item;
        return null;
    }

    // The items a form's list shows.
    static long[] Shown(UIForm form, string grid)
    {
        return Control<ScrollGrid.CustomGrid>(form, grid)._dataManager._TotalDataList.ConvertAll(item => ((UIInventory_Item.InventoryItemInfo)item).clItem.i64ItemID).ToArray();
    }

    // Job: making an item. The smithy's compose menu, opened on a helmet (of the item table) from the smithy's item
    // choice (its help shows the compose's), refuses without sending: with no material picked a notice asks for one; given a helmet of the next grade
    // and a top-rank one of its grade picked, the shop offer opens as the gold the compose costs is missing. Given the
    // first helmet and a helmet of its grade strengthened to the top rank picked from the material list, the start
    // button asks the game server to compose them into the next evolution group (as the evolution link table says); the
    // answer closes the form, turns the base item into the item made, uses up the material item and sets the gold left.
    [Fact]
    public void ComposeStartSendsBaseAndMaterialAndTheAnswerMakesTheItem()
    {
        try
        {
            clClient_Item_Info material = Held(504, 21101, 3, 1), top = Held(506, 21102, 6, 2);
            material.Item.byItemRank = (byte)eITEM_RANK.MITHRIL_3;
            top.Item.byItemRank = (byte)eITEM_RANK.MITHRIL_3;
            UIIndoorSmithy smithy = InSmithy(3000, Held(501, 21101, 0, 1), material, Held(505, 21102, 5, 2), top);
            Press(smithy, "Btn_EquipList");
            UISmithy_Item_Compose form = SmithyMenu<UISmithy_Item_Compose>(UIIndoorSmithy.eSmithyPosition.eItemCompose, 501, "Lobby_Smithy_Item_Compose");
            UiLobbyTests.HelpShows(form.transform, "Btn_HelpInfo", 503);
            UIButton start = Control<UIButton>(form, "DLG_Compose_Start/Btn_Compose_Start");
            start.OnClick();
            Assert.True(Notified("Choose the material item."));

            Back();
            SmithyMenu<UISmithy_Item_Compose>(UIIndoorSmithy.eSmithyPosition.eItemCompose, 505, "Lobby_Smithy_Item_Compose");
            Listed(form, "DLG_Inven/Grid_InventoryMaterial", 506).BtnClick();
            start.OnClick();
            Assert.True(UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX).Visible);
            UIFormManager.Instance.CloseUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX);

            Back();
            SmithyMenu<UISmithy_Item_Compose>(UIIndoorSmithy.eSmithyPosition.eItemCompose, 501, "Lobby_Smithy_Item_Compose");
            Listed(form, "DLG_Inven/Grid_InventoryMaterial", 504).BtnClick();
            Assert.Equal("2,000", Control<UILabel>(form, "DLG_Compose_Start/Label_Consume_Gold").text);
            start.OnClick();

            GS_ITEM_EVOLUTION_REQ req = Sent<GS_ITEM_EVOLUTION_REQ>(FromStart.Server, ePACKET_ID.GS_ITEM_EVOLUTION_REQ);
            Assert.Equal(501L, req.i64ItemID_Dest);    // the first one sent: none went before
            Assert.Equal(504L, req.i64ItemID_Material);
            Assert.Equal(3, req.i16ItemPos_Material);
            Assert.Equal(102, req.i16MakeEvolutionGroup);

            GS_ITEM_EVOLUTION_ACK ack = new GS_ITEM_EVOLUTION_ACK();
            ack.i32Result = 0;
            ack.i64AfterMoney = 1000;
            ack.i16PosType_Dest = req.i16PosType_Dest;
            ack.i16ItemPos_Dest = req.i16ItemPos_Dest;
            ack.i64ItemID_Dest = 501;
            ack.i16PosType_Material = req.i16PosType_Material;
            ack.i16ItemPos_Material = req.i16ItemPos_Material;
            ack.i64ItemID_Material = 504;
            ack._NewItem = Held(501, 21102, 0, 2).Item;
            Answer(FromStart.Server, ePACKET_ID.GS_ITEM_EVOLUTION_ACK, ack);

            Assert.False(form.Visible);
            Assert.Equal(21102, Item(0).i32ItemUnique);
            Assert.Equal(0L, Item(3).i64ItemID);
            Assert.Equal(1000L, User.Instance.Money());
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    static GS_RUNE_EVOLUTION_ACK Evolved(int result, long runesLeft)
    {
        GS_RUNE_EVOLUTION_ACK ack = new GS_RUNE_EVOLUTION_ACK();
        ack.i32Result = result;
        ack.i64AfterMoney = 300;
        ack.i32RuneUnique = 7002;
        ack.i64AfterRuneNum = runesLeft;
        ack.eNewRuneType = COMMON_Type.eRUNETYPE.RUNETYPE_HP;
        ack.i32NewRuneUnique = 7202;
        ack.i64AfterNewRuneNum = 1;
        return ack;
    }

    // The rune screen on one of its tabs, its rune tables loaded, runes held and the connection open.
    static UIRuneManager RuneScreen(GameServer server, string tab, int rune, COMMON_Type.eRUNETYPE type, int count)
    {
        Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(server.Address, server.Port));
        TableRune_Info.Instance.LoadTXT(Root, "ndt/rune/rune_info");
        TableRuneCompose_Info.Instance.LoadTXT(Root, "ndt/rune/rune_compose_info");
        User.Instance.RuneInventory.AddRuneInveNum(rune, type, count);
        UIRuneManager form = UIFormManager.Instance.GetUIForm<UIRuneManager>("Summoner_RuneInfo_dlg", "UI Root (2D)", TsLoadRequest.LoadType.None);
        Control<UIToggle>(form, tab).value = false;
        Control<UIToggle>(form, tab).value = true;
        return form;
    }

    // The newest line of the rune list showing the rune's icon (lines of a list made before are destroyed at frame end).
    static UIInventory_Item RuneLine(UIForm form, string icon)
    {
        UIInventory_Item line = null;
        foreach (Transform child in Control<UIGrid>(form, "Grid_RuneItem").transform)
            if (child.GetComponent<UIInventory_Item>().ItemIconName == icon)
                line = child.GetComponent<UIInventory_Item>();
        Assert.NotNull(line);
        return line;
    }

    static clRUNE_INFO Rune(int unique, COMMON_Type.eRUNETYPE type)
    {
        clRUNE_INFO rune = new clRUNE_INFO();
        rune.i32RuneUnique = unique;
        rune.eRuneType = type;
        rune.i64RuneNum = 1;
        return rune;
    }

    // Job: runes evolved. On the evolve tab the rune and its material are put in (as the rune list's OK button
    // puts the picked rune); the evolve button refuses with a notice while the material is missing, then asks the game server to evolve it; a refused answer (not enough
    // runes) leaves the runes and the gold as they were, an accepted one takes the rune evolved and adds the rune
    // it became.
    [Fact]
    public void RuneEvolveSendsTheRuneAndTheAnswerTurnsItIntoTheNextOne()
    {
        using (GameServer server = new GameServer())
        {
            CRuneInventory runes = User.Instance.RuneInventory;
            runes.DecRuneInveNum(7202, 0);
            runes.DecRuneInveNum(7002, 0);
            User.Instance.SetMoney(900, false);
            LoadTexts();
            UIRuneManager form = RuneScreen(server, "Button_Tab_Evolution", 7002, COMMON_Type.eRUNETYPE.RUNETYPE_HP, 3);
            form.InsertRune(Rune(7002, COMMON_Type.eRUNETYPE.RUNETYPE_HP));
            Control<UIButton>(form, "Button_Evolve").OnClick();    // no material yet: refused
            Assert.True(Notified("You do not have enough material runes."));
            form.InsertRune(Rune(7002, COMMON_Type.eRUNETYPE.RUNETYPE_HP));

            Control<UIButton>(form, "Button_Evolve").OnClick();
            Assert.Equal(7002, Sent<GS_RUNE_EVOLUTION_REQ>(server, ePACKET_ID.GS_RUNE_EVOLUTION_REQ).i32RuneUnique);

            Answer(server, ePACKET_ID.GS_RUNE_EVOLUTION_ACK, Evolved((int)COMMON_Type.eRUNERESULT.NOT_ENOUGH_ITEM, 0));
            Assert.Equal(3, runes.GetRuneInvenNum(7002));
            Assert.Equal(0, runes.GetRuneInvenNum(7202));
            Assert.Equal(900L, User.Instance.Money());

            Answer(server, ePACKET_ID.GS_RUNE_EVOLUTION_ACK, Evolved(0, 1));
            Assert.Equal(1, runes.GetRuneInvenNum(7002));
            Assert.Equal(1, runes.GetRuneInvenNum(7202));
            Assert.Equal(300L, User.Instance.Money());
            BaseNet_Game.GetInstance().Quit();
        }
    }

    // Job: the lucky roulette. The lobby's roulette button opens the inn (its keeper greets the player), which makes the wheel
    // with the roulette table's goods on its slots and its item-got popup; the start button asks the game server for a
    // spin; the answer puts the item won (the helmet of slot 3) in the bag and sets the wheel going; it stops on that slot,
    // the helmet is revealed and the popup shows what came; its OK
    // button closes it and tells the form that waits for it, once.
    [Fact]
    public void RouletteStartAsksForASpinAndTheAnswerPutsTheItemWonInTheBag()
    {
        try
        {
            UILobbyMain main = FromStart.ToLobby("Rika", 0);
            GameServer server = FromStart.Server;
            UIButton tab = Control<UIButton>(main, "Menu_RightIconSlot/Btn_Tap");
            Assert.True(tab.gameObject.activeInHierarchy);
            tab.OnClick();    // the right icon slot's tab (shown while its panel is slid out) slides the panel in
            UIButton rouletteButton = Control<UIButton>(main, "Menu_RightIconSlot/Btn_Roulette");
            Assert.True(rouletteButton.gameObject.activeInHierarchy);
            rouletteButton.OnClick();    // the inn's map (with the wheel) loaded, the inn opened on its roulette
            UIIndoorInn inn = null;
            Assert.True(PlayerLoop.RunUntil(() => (inn = UIFormManager.Instance.FindUIForm<UIIndoorInn>("Lobby_InDoor_Inn")) != null && inn.Visible, 600));
            UILuckyRoulette roulette = UIFormManager.Instance.FindUIForm<UILuckyRoulette>("Inn_LuckyRoulette");
            Assert.True(roulette.Visible);
            UILuckyRoulette_ItemGet itemGet = UIFormManager.Instance.FindUIForm<UILuckyRoulette_ItemGet>("Inn_LuckyRoulette_ItemGet");
            Transform wheel = UIForm.FindControl(roulette.transform, "Sprite_Roulette");
            Assert.Equal("Leather Helmet", wheel.Find("Roulette_Slot_3/_lbRewardItemCount").GetComponent<UILabel>().text);    // the roulette table's third slot

            Control<UIButton>(roulette, "Btn_Start").OnClick();
            Assert.Equal(User.Instance.UserID, Sent<GS_ROULETTE_PLAY_REQ>(server, ePACKET_ID.GS_ROULETTE_PLAY_REQ).i64UserID);

            GS_ROULETTE_PLAY_ACK ack = new GS_ROULETTE_PLAY_ACK();
            ack.i32Result = 0;
            ack.i16SlotIdx = 3;
            ack.clItemData.clItem = Held(701, 21101, 0, 1).Item;
            ack.clItemData.bItemAdd = true;
            Answer(server, ePACKET_ID.GS_ROULETTE_PLAY_ACK, ack);

            Assert.Equal(701L, User.Instance.ItemInventory.GetItemByPosTypeItemPos((short)eITEM_POSTYPE.INVEN_EQUIPMENT, 0).i64ItemID);
            Assert.True(UIForm.FindControl(roulette.transform, "Sprite_Roulette").GetComponent<UIRoulette>().IsActionRoulette());
            Assert.False(itemGet.Visible);

            Assert.True(PlayerLoop.RunUntil(() => itemGet.Visible, 3000));    // the wheel slows to a stop, the helmet is revealed
            Assert.InRange(wheel.localEulerAngles.z, 360 - 36 * 2.5f, 360 - 36 * 1.5f);    // slot 3 (of ten) under the pointer
            Assert.False(UIForm.FindControl(roulette.transform, "Sprite_Roulette").GetComponent<UIRoulette>().IsActionRoulette());
            Assert.True(UIFormManager.Instance.FindUIForm<UICutScene_ItemRandom>("Lobby_Direct_ItemRandom").Visible);
            Assert.Equal(21101, itemGet.ItemData.clItem.i32ItemUnique);
            Assert.Equal("x1", Control<UILabel>(itemGet, "Label_ItemNum").text);
            int closed = 0;
            itemGet.OnClickClose = () => closed++;    // as an opener that waits for it sets it (the item dismantle's result would)
            Control<UIButton>(itemGet, "Btn_OK").OnClick();
            Assert.False(itemGet.Visible);
            Assert.Equal(1, closed);
            Assert.Null(itemGet.OnClickClose);
            UIFormManager.Instance.CloseUIForm<UICutScene_ItemRandom>("Lobby_Direct_ItemRandom");
            inn.Close();
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: runes composed. On the compose tab three runes of a grade are put in; the compose button asks the game
    // server to compose them; the answer takes the runes used, adds the rune made and sets the gold left.
    [Fact]
    public void RuneComposeSendsTheRunesPutInAndTheAnswerAddsTheRuneMade()
    {
        using (GameServer server = new GameServer())
        {
            CRuneInventory runes = User.Instance.RuneInventory;
            runes.DecRuneInveNum(7101, 0);
            runes.DecRuneInveNum(7001, 0);
            User.Instance.SetMoney(5000, false);
            UIRuneManager form = RuneScreen(server, "Button_Tab_Compose", 7001, COMMON_Type.eRUNETYPE.RUNETYPE_ATTACK, 5);
            for (int i = 0; i < 3; i++)
                form.InsertRune(Rune(7001, COMMON_Type.eRUNETYPE.RUNETYPE_ATTACK));

            Control<UIButton>(form, "Button_Compose").OnClick();
            GS_RUNE_COMPOSE_REQ req = Sent<GS_RUNE_COMPOSE_REQ>(server, ePACKET_ID.GS_RUNE_COMPOSE_REQ);
            Assert.Equal(new[] { 7001, 7001, 7001, 0 }, new[] { req.i32RuneUnique[0], req.i32RuneUnique[1], req.i32RuneUnique[2], req.i32RuneUnique[3] });

            GS_RUNE_COMPOSE_ACK ack = new GS_RUNE_COMPOSE_ACK();
            ack.i32Result = 0;
            ack.i64AfterMoney = 800;
            ack.i32RuneUnique[0] = 7001;
            ack.i32AfterRuneNum[0] = 2;
            ack.eNewRuneType = COMMON_Type.eRUNETYPE.RUNETYPE_ATTACK;
            ack.i32NewRuneUnique = 7101;
            ack.i32AfterNewRuneNum = 1;
            Answer(server, ePACKET_ID.GS_RUNE_COMPOSE_ACK, ack);

            Assert.Equal(2, runes.GetRuneInvenNum(7001));
            Assert.Equal(1, runes.GetRuneInvenNum(7101));
            Assert.Equal(800L, User.Instance.Money());
            BaseNet_Game.GetInstance().Quit();
        }
    }

    // Job: runes equipped. The rune screen opens on its equip tab with the held runes listed; the rune picked in
    // the list and the OK button ask the game server to set it in the first empty slot of its type; the answer
    // takes it from the held runes and sets it in that slot of the page, which the screen then shows filled, so
    // the next rune goes to the slot after it; the page list's other page shows that page's own (empty) slots.
    [Fact]
    public void RuneEquipSendsThePickedRuneAndTheAnswerSetsItInTheFirstEmptySlot()
    {
        using (GameServer server = new GameServer())
        {
            CRuneInventory runes = User.Instance.RuneInventory;
            runes.AllClearRuneEquipInfo();
            runes.DecRuneInveNum(7001, 0);
            User.Instance.SetUserSubData(eUSERSUBDATA_TYPE.RUNE_PAGE_INFO, 2);    // two pages, the first in use
            UIRuneManager form = RuneScreen(server, "Button_Tab_Equip", 7001, COMMON_Type.eRUNETYPE.RUNETYPE_ATTACK, 2);
            form.Open();
            Assert.Equal(COMMON_Type.eRuneManageState.EQUIP, form.eRuneManageState);
            RuneLine(form, "Icon_Rune_Attack_01").BtnClick();
            Control<UIButton>(form, "Button_Ok").OnClick();
            GS_RUNE_ONE_EQUIP_REQ req = Sent<GS_RUNE_ONE_EQUIP_REQ>(server, ePACKET_ID.GS_RUNE_ONE_EQUIP_REQ);
            Assert.Equal(new[] { 1, 7001, 0 }, new[] { req.iEquip, req.RuneEquipInfo.i32RuneUnique, req.RuneEquipInfo.i16InvenIndex });

            GS_RUNE_ONE_EQUIP_ACK ack = new GS_RUNE_ONE_EQUIP_ACK();
            ack.i32Result = 0;
            ack.iEquip = 1;
            ack.RuneEquipInfo = req.RuneEquipInfo;
            ack.i64AfterRuneNum = 1;
            Answer(server, ePACKET_ID.GS_RUNE_ONE_EQUIP_ACK, ack);
            Assert.Equal(1, runes.GetRuneInvenNum(7001));
            Assert.Equal(7001, runes.GetRuneEquipInfoByRuneType(0, COMMON_Type.eRUNETYPE.RUNETYPE_ATTACK, 0).i32RuneUnique);
            Assert.Equal(7001, form.GetChangingEquipInfo()[(int)COMMON_Type.eRUNETYPE.RUNETYPE_ATTACK][0].i32RuneUnique);

            RuneLine(form, "Icon_Rune_Attack_01").BtnClick();
            Control<UIButton>(form, "Button_Ok").OnClick();
            Assert.Equal(1, Sent<GS_RUNE_ONE_EQUIP_REQ>(server, ePACKET_ID.GS_RUNE_ONE_EQUIP_REQ).RuneEquipInfo.i16InvenIndex);

            // the page list's second page (nothing set in it) shows its slots empty, not the first page's rune
            UIPopupList page = Control<UIPopupList>(form, "Page");
            page.value = page.items[1];
            Assert.Equal(0, form.GetChangingEquipInfo()[(int)COMMON_Type.eRUNETYPE.RUNETYPE_ATTACK][0].i32RuneUnique);
            User.Instance.SetUserSubData(eUSERSUBDATA_TYPE.RUNE_PAGE_INFO, 0);
            BaseNet_Game.GetInstance().Quit();
        }
    }

    // The server sends rune counts after each change: they replace the held count, a rune at 0 leaves the
    // inventory, and the "new" state bit is cleared for all runes at once.
    [Fact]
    public void RuneInventoryTakesTheCountsAfterEachChange()
    {
        CRuneInventory inven = new CRuneInventory();
        clRUNE_INFO rune = new clRUNE_INFO();
        rune.eRuneType = COMMON_Type.eRUNETYPE.RUNETYPE_ATTACK;
        rune.i32RuneUnique = 7001;
        rune.i64RuneNum = 2;
        rune.i64StateAtb = CRuneInventory.RUNE_STATEATB_NEW;
        inven.AddRuneInvenInfo(rune);
        inven.AddRuneInveNum(7002, COMMON_Type.eRUNETYPE.RUNETYPE_HP, 5);

        inven.DecRuneInveNum(7001, 1, CRuneInventory.RUNE_STATEATB_NEW);
        Assert.Equal(1, inven.GetRuneInvenNum(7001));
        Assert.True(inven.CheckNewRune());

        inven.AllRuneDelStateAtb(CRuneInventory.RUNE_STATEATB_NEW);
        Assert.False(inven.CheckNewRune());

        inven.DecRuneInveNum(7002, 0);
        List<CRuneInvenInfo> lines = null;
        inven.GetCopyRuneInvenInfo(ref lines);
        Assert.Single(lines);
        Assert.Equal(7001, lines[0].RuneInfo.i32RuneUnique);
        Assert.Equal(0, inven.GetRuneInvenNum(7002));
    }

    // A rune set in a page slot is found by page, type and slot (the type holds all its slots once one is set);
    // taking it off leaves the slot empty.
    [Fact]
    public void RuneEquipSlotsAreKeptByPageTypeAndSlot()
    {
        CRuneInventory inven = new CRuneInventory();
        clRUNE_EQUIP_INFO equip = new clRUNE_EQUIP_INFO();
        equip.i16InvPage = 1;
        equip.eRuneType = COMMON_Type.eRUNETYPE.RUNETYPE_DEFENCE;
        equip.i16InvenIndex = 2;
        equip.i32RuneUnique = 7101;
        equip.i64RuneNum = 1;

        inven.AddRuneEquipInfo(equip);

        clRUNE_EQUIP_INFO[] slots = inven.GetRuneEquipInfo(1, COMMON_Type.eRUNETYPE.RUNETYPE_DEFENCE);
        Assert.Equal(COMMON.nRUNE_EQUIP_MAX, slots.Length);
        Assert.Equal(7101, slots[2].i32RuneUnique);
        Assert.Null(inven.GetRuneEquipInfo(0, COMMON_Type.eRUNETYPE.RUNETYPE_DEFENCE));
        Assert.Equal(7101, inven.GetRuneEquipInfoByRuneType(1, COMMON_Type.eRUNETYPE.RUNETYPE_DEFENCE, 2).i32RuneUnique);

        inven.InitRuneEquipInfo(equip);
        Assert.Null(inven.GetRuneEquipInfoByRuneType(1, COMMON_Type.eRUNETYPE.RUNETYPE_DEFENCE, 2));
    }

    // A rune made by composing or evolving is shown in the rune-got popup with its name and what it gives; its OK
    // button tells the rune form and closes the popup.
    [Fact]
    public void RuneGotPopupShowsTheRuneAndItsOkButtonTellsTheRuneFormAndCloses()
    {
        LoadTexts();
        TableRune_Info.Instance.LoadTXT(Root, "ndt/rune/rune_info");
        UIRuneGetInfo runeGet = UIFormManager.Instance.GetUIForm<UIRuneGetInfo>(UIFormName.UI_RUNE_GET_INFO,
            UIFormLayerName.ROOT_FORM, TsLoadRequest.LoadType.None);
        int told = 0;
        runeGet.OnClick = () => told++;

        runeGet.SetRuneInfo(Rune(7301, COMMON_Type.eRUNETYPE.RUNETYPE_ATTACK));
        runeGet.Open();
        Assert.True(runeGet.Visible);
        Assert.Equal("[FFA94D]Attack Rune III", Control<UILabel>(runeGet, "Label_ItemName").text);
        Assert.Equal("[ffc09a]Attack +10%", Control<UILabel>(runeGet, "Label_ItemAttribute").text);

        Control<UIButton>(runeGet, "Button_OK").OnClick();
        Assert.Equal(1, told);
        Assert.False(runeGet.Visible);
    }

    // Job: strengthening at the smithy. The smithy's strengthen menu, opened on an item from the smithy's item choice
    // (the back button returns to it), refuses without sending: an item at the top rank is not taken (a notice says
    // so); for a strengthened helmet a locked item is not offered as material, and when the gold the cost needs is
    // missing the shop offer opens. Given an awakened helmet, it shows its defence without what the awakening adds
    // (item awake table) and its option by name (item option type table) and value; another helmet is picked from the
    // material list; the start button asks the game server to strengthen the one with the other; the answer raises the
    // rank of the held item, uses up the material item and sets the gold left. Its weapon and jewelry tabs list the
    // held items of their kind.
    [Fact]
    public void StrengthenStartSendsTheItemAndItsMaterialAndTheAnswerRaisesItsRank()
    {
        try
        {
            clClient_Item_Info awakened = Held(503, 21102, 2, 4), top = Held(505, 21102, 3, 4), locked = Held(506, 21101, 4, 2), ranked = Held(507, 21102, 5, 4);
            awakened.Item.byAwakeLevel = 1;
            awakened.Item.PHY_Defense = 30;    // the stats as the server works them out and sends them
            awakened.Item._ItemOption[0].byOptionType = (byte)eItemOption_Type.ADD_MAX_HP;
            awakened.Item._ItemOption[0].i32OptionValue = 120;
            top.Item.byItemRank = (byte)eITEM_RANK.MITHRIL_3;
            locked.Item.i64StateAtb = 2;
            ranked.Item.byItemRank = 1;
            UIIndoorSmithy smithy = InSmithy(100, Held(501, 21101, 0, 2), Held(502, 21201, 1, 5), awakened, top, locked, ranked, Held(508, 21001, 6, 1), Held(509, 21501, 7, 1), Held(510, 21601, 8, 1));
            Press(smithy, "Btn_EquipList");
            UISmithy_Strength3 form = SmithyMenu<UISmithy_Strength3>(UIIndoorSmithy.eSmithyPosition.eStrength, 505, "Lobby_InDoor_Smithy_Strength_3");
            Assert.True(Notified("This item is already at its highest rank."));
            Assert.NotEqual(505L, form.StrengthItem_ITEM.i64ItemID);

            Back();
            SmithyMenu<UISmithy_Strength3>(UIIndoorSmithy.eSmithyPosition.eStrength, 507, "Lobby_InDoor_Smithy_Strength_3");
            Assert.Null(Listed(form, "DLG_Strength_Material_Inven/Grid_InventoryMaterial", 506));
            Listed(form, "DLG_Strength_Material_Inven/Grid_InventoryMaterial", 501).BtnClick();
            Control<UIButton>(form, "Btn_Strength_Start").OnClick();
            Assert.True(UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX).Visible);
            UIFormManager.Instance.CloseUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX);

            Back();
            SmithyMenu<UISmithy_Strength3>(UIIndoorSmithy.eSmithyPosition.eStrength, 503, "Lobby_InDoor_Smithy_Strength_3");
            Assert.Equal(30, Item(2).PHY_Defense);
            Assert.Equal("Max HP", Control<UILabel>(form, "Label_RandomStat01").text);
            Assert.Equal("120", Control<UILabel>(form, "Label_RandomStat01LowNum").text);
            Assert.Equal("[ffe082]20", Control<UILabel>(form, "Label_Stat01LowNum").text);

            Listed(form, "DLG_Strength_Material_Inven/Grid_InventoryMaterial", 501).BtnClick();
            Control<UIButton>(form, "Btn_Strength_Start").OnClick();

            GS_ITEM_RANK_SET_REQ req = Sent<GS_ITEM_RANK_SET_REQ>(FromStart.Server, ePACKET_ID.GS_ITEM_RANK_SET_REQ);
            Assert.Equal(2, req.i16ItemPos_Dest);    // the first one sent: the refused ones were not
            Assert.Equal(501L, req.i64ItemID_Material[0]);
            Assert.Equal(-1L, req.i64ItemID_Material[1]);

            GS_ITEM_RANK_SET_ACK ack = new GS_ITEM_RANK_SET_ACK();
            ack.i32Result = 0;
            ack.i64Money_After = 420;
            ack.i16PosType_Dest = req.i16PosType_Dest;
            ack.i16ItemPos_Dest = 2;
            ack.byItemRank_After = 1;
            ack.i16PosType_Material[0] = req.i16PosType_Material[0];
            ack.i64ItemID_Material[0] = 501;
            ack.i16ItemPos_Material[0] = req.i16ItemPos_Material[0];
            Answer(FromStart.Server, ePACKET_ID.GS_ITEM_RANK_SET_ACK, ack);

            Assert.Equal(1, Item(2).byItemRank);
            Assert.Equal(0L, Item(0).i64ItemID);
            Assert.Equal(420L, User.Instance.Money());

            // the weapon tab lists the sword, the jewelry tab the ring and the bracelet
            Press(form, "Btn_Strength_Inven_Weapon");
            Assert.Equal(new long[] { 508 }, Shown(form, "Grid_InventoryItem"));
            Press(form, "Btn_Strength_Inven_Jewelry");
            Assert.Equal(new long[] { 509, 510 }, Shown(form, "Grid_InventoryItem"));
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Strengthening: the smithy gives the server's answer to the strengthen cut-scene: it shows
    // the strengthened item and its new grade, and closes by itself when the scene has played.
    [Fact]
    public void StrengthenCutSceneShowsTheServersAnswerAndClosesWhenItEnds()
    {
        UICutScene_ItemStrength scene = UIFormManager.Instance.OpenUIForm<UICutScene_ItemStrength>("Lobby_Direct_ItemStrength",
            TsLoadRequest.LoadType.None, "UI Root (2D)");
        StregnthInfo info = Core.Memory.ObjectPools.Acquire<StregnthInfo>();
        info.ItemUnique = 1201;
        info.ItemIconName = "Icon_Sword_01";
        info.Result = true;
        info.ItemGrade = 4;

        scene.SetSmithyScene(info);
        Core.Memory.ObjectPools.Release(info);

        Assert.True(scene.Visible);
        Assert.True(scene.StrengthInfo.Result);
        Assert.Equal(1201, scene.StrengthInfo.ItemUnique);
        Assert.Equal("+4", Control<UILabel>(scene, "Label_ItemGrade").text);
        Assert.Equal("Icon_Sword_01", Control<UISprite>(scene, "Sprite_ItemIcon").spriteName);

        PlayerLoop.RunUntil(() => !scene.Visible, 300);
        Assert.False(scene.Visible);
    }

    // Job: dismantling a stone. The smithy's dismantle button opens the stone dismantle form, whose list holds the stones
    // that dismantle (material table's attribute, material composition table); the stone picked and the dismantle button
    // ask the game server to split one; the answer (the stone left, the stones got) plays the stone cut-scene, which closes
    // into the item explanation showing the new stone and how many came.
    [Fact]
    public void StoneDismantleSendsTheStoneAndTheAnswerPlaysTheCutSceneIntoWhatCame()
    {
        try
        {
            UIIndoorSmithy smithy = InSmithy(1000, Normal(801, 60013, 0, 2), Normal(802, 60012, 1, 5));
            Press(smithy, "Btn_Dismantle");
            UISmithy_Stone_Dismantle form = UIFormManager.Instance.FindUIForm<UISmithy_Stone_Dismantle>("Smithy_Stone_Dismantle");
            UISmithy_Stone_Evolution_StoneItem stone = null;
            foreach (UISmithy_Stone_Evolution_StoneItem row in Control<Transform>(form, "DLG_Inven/Grid_InventoryMaterial").GetComponentsInChildren<UISmithy_Stone_Evolution_StoneItem>())
                stone = row.ItemUnique == 60013 ? row : stone;
            stone.GetComponentInChildren<UIButton>().OnClick();
            Press(form, "DLG_Dismantle/Btn_Auto_Dismantle");

            GS_ITEM_SPLIT_REQ req = Sent<GS_ITEM_SPLIT_REQ>(FromStart.Server, ePACKET_ID.GS_ITEM_SPLIT_REQ);
            Assert.Equal(new long[] { 1, 0 }, new long[] { req.i64ItemNum, req.i16ItemPos });
            GS_ITEM_SPLIT_ACK ack = new GS_ITEM_SPLIT_ACK();
            ack.i32Result = 0;
            ack._NeedItemData.clItem = Normal(801, 60013, 0, 1).Item;
            ack._NewItemData.clItem = Normal(802, 60012, 1, 9).Item;
            Answer(FromStart.Server, ePACKET_ID.GS_ITEM_SPLIT_ACK, ack);

            UICutScene_StoneMake scene = UIFormManager.Instance.FindUIForm<UICutScene_StoneMake>("Lobby_Direct_StoneMake");
            Assert.True(scene.Visible);
            Assert.Equal("x4", Control<UILabel>(scene, "Label_ItemCount").text);
            Assert.Equal(1, scene.Kind);
            Assert.True(FromStart.RunUntil(() => !scene.Visible));

            UIItemExplain explain = UIFormManager.Instance.FindUIForm<UIItemExplain>("Item_Explain");
            Assert.NotNull(explain);
            Assert.True(explain.Visible);
            Assert.Equal(60012, explain.ItemUnique);
            Assert.Equal(4, explain.ItemNum);
            Assert.Equal(new long[] { 1, 9 }, new[] { User.Instance.ItemInventory.GetItemNumByItemUnique(60013), User.Instance.ItemInventory.GetItemNumByItemUnique(60012) });
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }
}
