/*
 * Runs a slide-in inventory panel that shows the items of one category tab in a scroll grid and
 * lets the player view, equip or sell them. BindControls looks up every control by name, then
 * chains into BindEvents and Init, so it must run before Initialize or any tab handler. Tab
 * handlers funnel into BtnClick_ItemSort, which rebuilds the grid from the user's inventory.
 * Selling moves through three steps: a mode switch, click toggles that collect items into
 * _itemForSell, and a confirmation form that copies them into m_ListSellItems for SellForItems to
 * send. The current tab, the current mode and the two sell lists are shared by all of these paths.
 */
#region

using System;
using System.Collections.Generic;
using MelreLix;
using Core.Memory;
using PROTOCOL;
using PROTOCOL.GAME;
using UnityEngine;
using foundation;
using Teldetec.COMMON;
using Teldetec.Memory;
using ScrollGrid;

#endregion

/// <summary>
/// Panel logic on top of CMovePanel, whose show and hide movement drives _Callback_MoveShow and
/// _Callback_MoveHide below.
/// </summary>
public class UIInventory_Inven : CMovePanel
{
    /// <summary>
    /// In equip mode a click on an item opens a detail window, and in sell mode it toggles the
    /// item's selection. eItemSellSendMode is a brief state that is set just before
    /// BtnClick_ChangeInventoryMode is called, so that the call falls through to equip mode.
    /// </summary>
    public enum eInventoryMode
    {
        eItemEquipMode,
        eItemSellMode,
        eItemSellSendMode,
    }

    public enum eItemWeaponTypeState
    {
        eShortDis,
        eLongDis,
        eMagic,
    }

    /// <summary>
    /// Checked only in the detail-view branch of BtnClick_InvenItem, where eInvenMode also records
    /// the clicked item as the single sell candidate.
    /// </summary>
    public enum eInventoryInvenOrEquipMode
    {
        eInvenMode,
        eEquipMode,
    }

    private eInventoryInvenOrEquipMode _eInventoryInvenOrEquipMode;

    public eInventoryInvenOrEquipMode EInventoryInvenOrEquipMode
    {
        get { return _eInventoryInvenOrEquipMode; }
        set { _eInventoryInvenOrEquipMode = value; }
    }

    /// <summary>
    /// Items selected in sell mode, in click order. BtnClick_InvenItem caps it at
    /// BASE_ITEM_IMAGE_COUNT, and every mode change clears it.
    /// </summary>
    private readonly List<UIInventory_Item> _itemForSell = new List<UIInventory_Item>();

    /// <summary>
    /// Limits both the number of items that can be selected and the number of entries written into
    /// a sell packet.
    /// </summary>
    public const int BASE_ITEM_IMAGE_COUNT = 30;
    /// <summary>
    /// The values double as indexes into m_tgItemSort, m_lbItemSort and _spNewNotice. MAX also
    /// stands for "no tab selected".
    /// </summary>
    public enum eTAP_TYPE
    {
        NORMAL = 0, // 일반
        WEAPON,
        HELMET,
        ARMOR,
        GLOVE,
        BOOTS,
        ACCESSORY,
        COSTUME,
        MAX
    }

    /// <summary>
    /// Starts at MAX so that the first tab click is never skipped by the "already selected" early
    /// return.
    /// </summary>
    eTAP_TYPE m_eTapType = eTAP_TYPE.MAX;

    Transform m_tfSortCategory = null;

    UIAnchor _anchorCenter = null;
    UIButton _btnSell = null;
    UIButton _btnTotalSell = null;
    UIButton _btnBackArea = null;

    UIButton _btnItemSortWeapon = null;
    /// <summary>
    /// Holds the new-item marker of each tab, indexed by eTAP_TYPE.
    /// </summary>
    UISprite[] _spNewNotice = new UISprite[(int)eTAP_TYPE.MAX + 4]; // Sprite_Notice
    UIButton _btnItemSortHelmet = null;
    UIButton _btnItemSortArmor = null;
    UIButton _btnItemSortGlove = null;
    UIButton _btnItemSortBoots = null;
    UIButton _btnItemSortAccesory = null;
    UIButton _btnItemSortNormal = null;
    UIButton _btnItemSortCostume = null;

    /// <summary>
    /// The toggle and label of each tab, indexed by eTAP_TYPE and handed together to
    /// User.Instance.SetToggleLabel. They are bound from the sort category root, while the
    /// _lbItemSort* labels below are bound from inside each button.
    /// </summary>
    UIToggle[] m_tgItemSort = new UIToggle[(int)eTAP_TYPE.MAX];
    UILabel[] m_lbItemSort = new UILabel[(int)eTAP_TYPE.MAX];

    UILabel _lbItemSortWeapon = null;
    UILabel _lbItemSortHelmet = null;
    UILabel _lbItemSortArmor = null;
    UILabel _lbItemSortGlove = null;
    UILabel _lbItemSortBoots = null;
    UILabel _lbItemSortAccesory = null;
    UILabel _lbItemSortNormal = null;
    UILabel _lbItemSortMaterial = null;

    //----------------------------------------------------
    UIButton _btnItemSortShortDistance = null;
    UIButton _btnItemSortLongDistance = null;
    UIButton _btnItemSortMagic = null;
    //----------------------------------------------------
    private List<ITEM> m_ListItem = new List<ITEM>();
    /// <summary>
    /// Passed to the grid's Init as its list. RemoveRange uses its Count to clear old rows, and
    /// later lookups read InventoryItemInfo entries back out of it.
    /// </summary>
    private List<object> m_ListItemObject = new List<object>();
    ScrollGrid.CustomGrid m_cgItem = null;

    UIScrollViewEx _scrollItem = null;
    UILabel _labelSlotCount = null;
    eInventoryMode _eInventoryMode = eInventoryMode.eItemEquipMode;
    GameObject m_goItem = null;

    /// <summary>
    /// The items that the next sell packet will carry. It is filled either by
    /// CheckAvailableForSellItem or by SetSellItem(ITEM), and it is cleared on every tab load.
    /// </summary>
    List<UIInventory_Item> m_ListSellItems = new List<UIInventory_Item>();
    /// <summary>
    /// Guards Show and BtnClick_Close so that repeated calls do nothing until the opposite one has
    /// run.
    /// </summary>
    bool _isShow = false;

    /// <summary>
    /// Every tab repeats the same pattern: a button, a notice sprite searched under that button,
    /// and a toggle and label searched under the sort category. Each button must be bound before
    /// its transform is used as a search root. For WEAPON, for example, "Btn_Weapon" is bound first
    /// as the UIButton and then again as the UIToggle.
    /// </summary>
    public void BindControls(UIForm form)
    {
        SetShowHideMethod(UITweener.Method.EaseOut, UITweener.Method.EaseIn);

        form.BindControl(ref _trMovePanel, "Lobby_Inventory_Full");
        form.BindControl(_trMovePanel, ref m_tfSortCategory, "Sort_Category");

        form.BindControl(_trMovePanel, ref _btnSell, "Btn_SalebyBulk");
        form.BindControl(_trMovePanel, ref _btnTotalSell, "Btn_SelectSale");
        form.BindControl(_trMovePanel, ref _btnBackArea, "SpriteBG");

        form.BindControl(m_tfSortCategory, ref _btnItemSortWeapon, "Btn_Weapon");

        form.BindControl(_btnItemSortWeapon.transform, ref _spNewNotice[(int)eTAP_TYPE.WEAPON], "Sprite_Notice");

        form.BindControl(m_tfSortCategory, ref m_tgItemSort[(int)eTAP_TYPE.WEAPON], "Btn_Weapon");
        form.BindControl(m_tfSortCategory, ref m_lbItemSort[(int)eTAP_TYPE.WEAPON], "Label_Weapon");


        form.BindControl(m_tfSortCategory, ref _btnItemSortHelmet, "Btn_Helmet");

        form.BindControl(_btnItemSortHelmet.transform, ref _spNewNotice[(int)eTAP_TYPE.HELMET], "Sprite_Notice");

        form.BindControl(m_tfSortCategory, ref m_tgItemSort[(int)eTAP_TYPE.HELMET], "Btn_Helmet");
        form.BindControl(m_tfSortCategory, ref m_lbItemSort[(int)eTAP_TYPE.HELMET], "Label_Helmet");

        form.BindControl(m_tfSortCategory, ref _btnItemSortArmor, "Btn_Armor");

        form.BindControl(_btnItemSortArmor.transform, ref _spNewNotice[(int)eTAP_TYPE.ARMOR], "Sprite_Notice");

        form.BindControl(m_tfSortCategory, ref m_tgItemSort[(int)eTAP_TYPE.ARMOR], "Btn_Armor");
        form.BindControl(m_tfSortCategory, ref m_lbItemSort[(int)eTAP_TYPE.ARMOR], "Label_Shield");

        form.BindControl(m_tfSortCategory, ref _btnItemSortGlove, "Btn_Glove");

        form.BindControl(_btnItemSortGlove.transform, ref _spNewNotice[(int)eTAP_TYPE.GLOVE], "Sprite_Notice");

        form.BindControl(m_tfSortCategory, ref m_tgItemSort[(int)eTAP_TYPE.GLOVE], "Btn_Glove");
        form.BindControl(m_tfSortCategory, ref m_lbItemSort[(int)eTAP_TYPE.GLOVE], "Label_Glove");

        form.BindControl(m_tfSortCategory, ref _btnItemSortBoots, "Btn_Boots");
        form.BindControl(_btnItemSortBoots.transform, ref _spNewNotice[(int)eTAP_TYPE.BOOTS], "Sprite_Notice");
        form.BindControl(m_tfSortCategory, ref m_tgItemSort[(int)eTAP_TYPE.BOOTS], "Btn_Boots");
        form.BindControl(m_tfSortCategory, ref m_lbItemSort[(int)eTAP_TYPE.BOOTS], "Label_Boots");

        form.BindControl(m_tfSortCategory, ref _btnItemSortAccesory, "Btn_Jewelry");
        form.BindControl(_btnItemSortAccesory.transform, ref _spNewNotice[(int)eTAP_TYPE.ACCESSORY], "Sprite_Notice");
        form.BindControl(m_tfSortCategory, ref m_tgItemSort[(int)eTAP_TYPE.ACCESSORY], "Btn_Jewelry");
        form.BindControl(m_tfSortCategory, ref m_lbItemSort[(int)eTAP_TYPE.ACCESSORY], "Label_Jewelry");

        // The costume tab is bound to the "Material" controls, and its button label goes into
        // _lbItemSortMaterial.
        form.BindControl(m_tfSortCategory, ref _btnItemSortCostume, "Btn_Material");
        form.BindControl(_btnItemSortCostume.transform, ref _spNewNotice[(int)eTAP_TYPE.COSTUME], "Sprite_Notice");
        form.BindControl(m_tfSortCategory, ref m_tgItemSort[(int)eTAP_TYPE.COSTUME], "Btn_Material");
        form.BindControl(m_tfSortCategory, ref m_lbItemSort[(int)eTAP_TYPE.COSTUME], "Label_Material");

        form.BindControl(m_tfSortCategory, ref _btnItemSortNormal, "Btn_General");
        form.BindControl(_btnItemSortNormal.transform, ref _spNewNotice[(int)eTAP_TYPE.NORMAL], "Sprite_Notice");
        form.BindControl(m_tfSortCategory, ref m_tgItemSort[(int)eTAP_TYPE.NORMAL], "Btn_General");
        form.BindControl(m_tfSortCategory, ref m_lbItemSort[(int)eTAP_TYPE.NORMAL], "Label_General");

        form.BindControl(_btnItemSortWeapon.transform, ref _lbItemSortWeapon, "Label_Weapon");
        form.BindControl(_btnItemSortHelmet.transform, ref _lbItemSortHelmet, "Label_Helmet");
        form.BindControl(_btnItemSortArmor.transform, ref _lbItemSortArmor, "Label_Shield");
        form.BindControl(_btnItemSortGlove.transform, ref _lbItemSortGlove, "Label_Glove");
        form.BindControl(_btnItemSortBoots.transform, ref _lbItemSortBoots, "Label_Boots");
        form.BindControl(_btnItemSortAccesory.transform, ref _lbItemSortAccesory, "Label_Jewelry");
        form.BindControl(_btnItemSortCostume.transform, ref _lbItemSortMaterial, "Label_Material");

        form.BindControl(_btnItemSortNormal.transform, ref _lbItemSortNormal, "Label_General");

        //---------------------------------------------------------------------------
        form.BindControl(_trMovePanel, ref _btnItemSortShortDistance, "Btn_Short");
        form.BindControl(_trMovePanel, ref _btnItemSortLongDistance, "Btn_Long");
        form.BindControl(_trMovePanel, ref _btnItemSortMagic, "Btn_Magic");

        form.BindControl(_trMovePanel, ref m_cgItem, "Grid_Item");
        form.BindControl(_trMovePanel, ref _scrollItem, "Slot List");
        form.BindControl(_trMovePanel, ref _labelSlotCount, "Label-SlotNum");

        // Ends by wiring events, which in turn runs Init, so a single BindControls call prepares
        // the whole panel.
        BindEvents(form);
    }

    public void BindEvents(UIForm form)
    {
        // Clicking the background area closes the panel. The sell button steps the sell mode state
        // machine instead of selling directly.
        form.BindEvent(_btnBackArea, BtnClick_Close);
        form.BindEvent(_btnSell, BtnClick_ChangeInventoryMode);
        form.BindEvent(_btnTotalSell, BtnClick_TotalSell);

        form.BindEvent(_btnItemSortNormal, BtnClick_ItemSortNormal);
        form.BindEvent(_btnItemSortWeapon, BtnClick_ItemSortWeapon);
        form.BindEvent(_btnItemSortHelmet, BtnClick_ItemSortHelmet);
        form.BindEvent(_btnItemSortArmor, BtnClick_ItemSortArmor);
        form.BindEvent(_btnItemSortGlove, BtnClick_ItemSortGlove);
        form.BindEvent(_btnItemSortBoots, BtnClick_ItemSortBoots);
        form.BindEvent(_btnItemSortAccesory, BtnClick_ItemSortAccesory);
        form.BindEvent(_btnItemSortCostume, BtnClick_ItemSortCostume);

        form.BindEvent(_btnItemSortShortDistance, BtnClick_ItemSortShortDistance);
        form.BindEvent(_btnItemSortLongDistance, BtnClick_ItemSortLongDistance);
        form.BindEvent(_btnItemSortMagic, BtnClick_ItemSortMagic);

        Init();
    }

    /// <summary>
    /// Stores the panel's current local position as _vTargerPos and the same point 650.63 units
    /// lower as _vBasePos, for the inherited move logic. It also loads the cell prefab that
    /// BtnClick_ItemSort hands to the grid.
    /// </summary>
    void Init()
    {
        _vBasePos = _trMovePanel.localPosition;
        _vBasePos.y -= 650.63f;
        _vTargerPos = _trMovePanel.localPosition;
        m_goItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/InventoryItem") as GameObject;
    }

    /// <summary>
    /// Resetting the tab to MAX makes sure the weapon handler reloads even if WEAPON was the last
    /// tab. The handler already switches to equip mode and sets the sell label, and both are set
    /// again afterwards.
    /// </summary>
    public void Initialize()
    {
        m_eTapType = eTAP_TYPE.MAX;
        BtnClick_ItemSortWeapon();

        _eInventoryMode = eInventoryMode.eItemEquipMode;

        UILabel lbSaleText = _btnSell.GetComponentInChildren<UILabel>();

        if (lbSaleText != null)
        {
            lbSaleText.text = NrTSingleton<TableText>.Instance.GetText("interface", "33");
        }

        // Refreshes the new-item marker of every tab once the weapon tab has been loaded.
        CheckNewAddItem();
    }

    /// <summary>
    /// The dialog is opened only when SetWearableHero accepts the item. Otherwise a notify text
    /// from the NUC_UIEQUP_01 code is shown, and nothing happens at all if the dialog form cannot
    /// be found.
    /// </summary>
    public void BtnClick_EquipItem(ITEM item)
    {
        UIWearableSoldierList form = UIFormManager.Instance.GetUIForm<UIWearableSoldierList>("Sol_Item_dlg");

        if (form != null)
        {
            if (form.SetWearableHero(item, 0) == true)
            {
                UIFormManager.Instance.OpenUIForm<UIWearableSoldierList>("Sol_Item_dlg",
                                                                         TsLoadRequest.LoadType.None);
            }
            else
            {
                UIFormManager.Instance
                             .OpenNotify(
                                         NrTSingleton<TableText>.Instance.GetText("notify",
                                                                                  ((int)NOT_USE_CODE.NUC_UIEQUP_01)
                                                                                    .ToString()), 2.5f);
            }
        }
    }

    /// <summary>
    /// A three-state cycle. Pressing the button in equip mode enters sell mode. Pressing it in sell
    /// mode opens the confirmation form when items are selected; if none are, it switches to
    /// eItemSellSendMode and calls itself, which lands in the last case and returns to equip mode.
    /// So a press with zero items selected simply leaves sell mode.
    /// </summary>
    public void BtnClick_ChangeInventoryMode()
    {
        switch (_eInventoryMode)
        {
            case eInventoryMode.eItemEquipMode:
                _eInventoryMode = eInventoryMode.eItemSellMode;
                SetInventorySellMode();
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("174"));
                break;
            case eInventoryMode.eItemSellMode:
                if (CheckAvailableForSellItem() == false)
                {
                    _eInventoryMode = eInventoryMode.eItemSellSendMode;
                    BtnClick_ChangeInventoryMode();
                }
                break;
            case eInventoryMode.eItemSellSendMode:
                _eInventoryMode = eInventoryMode.eItemEquipMode;
                SetInventoryEquipMode();
                break;
        }
    }

    public void BtnClick_TotalSell()
    {
        UIFormManager.Instance.OpenUIForm<UIInventory_SaleByBulk>("Inventory_SaleByBulk",
                                                                  TsLoadRequest.LoadType.None, "UI Root (2D)");
    }

    /// <summary>
    /// Going back to equip mode drops any pending selection and restores the button label to
    /// interface text "33".
    /// </summary>
    void SetInventoryEquipMode()
    {
        _itemForSell.Clear();
        UILabel lbSaleText = _btnSell.GetComponentInChildren<UILabel>();

        if (lbSaleText != null)
        {
            lbSaleText.text = NrTSingleton<TableText>.Instance.GetText("interface", "33");
        }
    }

    /// <summary>
    /// Starts every sell session with an empty selection. The button label changes to interface
    /// text "34".
    /// </summary>
    void SetInventorySellMode()
    {
        _itemForSell.Clear();
        UILabel lbSaleText = _btnSell.GetComponentInChildren<UILabel>();

        if (lbSaleText != null)
        {
            lbSaleText.text = NrTSingleton<TableText>.Instance.GetText("interface", "34");
        }
    }

    /// <summary>
    /// Returns false when nothing is selected or when the confirmation form fails to open.
    /// Otherwise it rebuilds m_ListSellItems from the selection and totals the sell price of each
    /// item from its quality level and rank. Items without item info are skipped for both the sum
    /// and the list, but SetInfo still receives the full selection count. For example, with three
    /// items selected of which one has no info, the form gets a count of 3 and the sum of two
    /// prices.
    /// </summary>
    bool CheckAvailableForSellItem()
    {
        if (0 < _itemForSell.Count)
        {
            UIItemAllSell _uiitemallsell = UIFormManager.Instance
                                                        .OpenUIForm<UIItemAllSell>("ITEM_ALLSELL",
                                                                                   TsLoadRequest.LoadType.None);
            if (_uiitemallsell != null)
            {
                m_ListSellItems.Clear();

                ITEM_INFO temp_info = null;
                long lSum = 0;
                for (int i = 0; i < _itemForSell.Count; i++)
                {
                    temp_info = NrTSingleton<ItemManager>.Instance.GetItemInfo(_itemForSell[i].ItemUnique);
                    if (temp_info == null)
                    {
                        continue;
                    }

                    lSum += NrTSingleton<ItemManager>.Instance.GetItemSellPrice(temp_info.i32QualityLevel,
                                                                                _itemForSell[i].Item.byItemRank);
                    m_ListSellItems.Add(_itemForSell[i]);
                }

                _uiitemallsell.SetInfo(_itemForSell.Count, lSum);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Replaces the whole selection with this one item. The detail-view click path calls it in
    /// eInvenMode.
    /// </summary>
    public void SetSellItem(UIInventory_Item uiInventoryItem)
    {
        _itemForSell.Clear();
        _itemForSell.Add(uiInventoryItem);
    }

    /// <summary>
    /// Nothing happens while User.Instance.IsSendPacket reports false for this packet id, and also
    /// when m_ListSellItems is empty (only a log line is written). If any item has a grade of 6 or
    /// more, a message box asks first and calls Send_GS_ITEMS_SELL_REQ as its confirm callback;
    /// otherwise the packet goes out at once.
    /// </summary>
    public void SellForItems()
    {
        if (!User.Instance.IsSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEMS_SELL_REQ))
        {
            return;
        }
        int imageCount = m_ListSellItems.Count;

        if (imageCount <= 0)
        {
            UnityEngine.Debug.Log("SellForItems Count :" + imageCount);
            return;
        }

        if (IsSellItemCheck() == false)
        {
            UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("2233"),
                                              NrTSingleton<TableText>.Instance.GetTextByInterface("2234"),
                                              Send_GS_ITEMS_SELL_REQ, null);
            return;
        }

        Send_GS_ITEMS_SELL_REQ(null);
    }

    /// <summary>
    /// Returns false as soon as any item has a grade of 6 or more, so grades {3, 6} give false. An
    /// empty list gives true.
    /// </summary>
    public bool IsSellItemCheck()
    {
        for (int i = 0; i < m_ListSellItems.Count; i++)
        {
            if (m_ListSellItems[i].ItemGrade >= 6)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The GameObject parameter is not read; it only matches the message box callback that
    /// SellForItems passes in. At most BASE_ITEM_IMAGE_COUNT entries are written, so with 35 items
    /// only the first 30 are sent. After sending, the packet id is marked with SetSendPacket and
    /// the panel returns to equip mode through eItemSellSendMode.
    /// </summary>
    public void Send_GS_ITEMS_SELL_REQ(GameObject go)
    {
        int imageCount = m_ListSellItems.Count;

        GS_ITEMS_SELL_REQ pktToGS = new GS_ITEMS_SELL_REQ();
        pktToGS.i16Content = 1;

        if (imageCount > BASE_ITEM_IMAGE_COUNT)
        {
            imageCount = BASE_ITEM_IMAGE_COUNT;
        }

        for (int i = 0; i < imageCount; i++)
        {
            pktToGS.i64ItemID[i] = m_ListSellItems[i].ItemID;
            pktToGS.i32ItemUnique[i] = m_ListSellItems[i].Item.i32ItemUnique;
        }

        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEMS_SELL_REQ, pktToGS);
        User.Instance.SetSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEMS_SELL_REQ, 1f);

        _eInventoryMode = eInventoryMode.eItemSellSendMode;
        BtnClick_ChangeInventoryMode();
    }

    /// <summary>
    /// Resets every tab sprite and label to the unselected look and then highlights the given pair.
    /// Changing tabs also forces equip mode and the "33" label. _itemForSell is left as it is here;
    /// it is cleared the next time sell mode is entered.
    /// </summary>
    void SetButtonFeedback(UIButton uiButton, UILabel uiLabel)
    {
        _btnItemSortNormal.normalSprite = "Win_B_BasicTab_n";
        _btnItemSortWeapon.normalSprite = "Win_B_BasicTab_n";
        _btnItemSortHelmet.normalSprite = "Win_B_BasicTab_n";
        _btnItemSortArmor.normalSprite = "Win_B_BasicTab_n";
        _btnItemSortGlove.normalSprite = "Win_B_BasicTab_n";
        _btnItemSortBoots.normalSprite = "Win_B_BasicTab_n";
        _btnItemSortAccesory.normalSprite = "Win_B_BasicTab_n";
        _btnItemSortCostume.normalSprite = "Win_B_BasicTab_n";

        uiButton.normalSprite = "Win_B_BasicTab_s";

        _lbItemSortWeapon.color = COMMON_Type.COLOR_TAP_NOSELECT;
        _lbItemSortHelmet.color = COMMON_Type.COLOR_TAP_NOSELECT;
        _lbItemSortArmor.color = COMMON_Type.COLOR_TAP_NOSELECT;
        _lbItemSortGlove.color = COMMON_Type.COLOR_TAP_NOSELECT;
        _lbItemSortBoots.color = COMMON_Type.COLOR_TAP_NOSELECT;

        _lbItemSortAccesory.color = COMMON_Type.COLOR_TAP_NOSELECT;
        _lbItemSortNormal.color = COMMON_Type.COLOR_TAP_NOSELECT;
        _lbItemSortMaterial.color = COMMON_Type.COLOR_TAP_NOSELECT;

        uiLabel.color = Color.white;

        _eInventoryMode = eInventoryMode.eItemEquipMode;

        UILabel lbSaleText = _btnSell.GetComponentInChildren<UILabel>();

        if (lbSaleText != null)
        {
            lbSaleText.text = NrTSingleton<TableText>.Instance.GetText("interface", "33");
        }
    }



    /// <summary>
    /// Each tab handler returns early when its tab is already current, so a second click does not
    /// reload the grid. m_eTapType must be set before BtnClick_ItemSort runs, because that method
    /// reads it. The general tab reads the normal position with eItem_Type.NORMAL.
    /// </summary>
    public void BtnClick_ItemSortNormal()
    {
        if (m_eTapType == eTAP_TYPE.NORMAL)
        {
            return;
        }

        m_eTapType = eTAP_TYPE.NORMAL;
        SetButtonFeedback(_btnItemSortNormal, _lbItemSortNormal);
        BtnClick_ItemSort(eITEM_POSTYPE.INVEN_NORMAL, eItem_Type.NORMAL);
    }

    /// <summary>
    /// Equipment tabs read the equipment position filtered by their own item type.
    /// </summary>
    public void BtnClick_ItemSortWeapon()
    {
        if (m_eTapType == eTAP_TYPE.WEAPON)
        {
            return;
        }

        m_eTapType = eTAP_TYPE.WEAPON;
        SetButtonFeedback(_btnItemSortWeapon, _lbItemSortWeapon);

        BtnClick_ItemSort(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.Weapon);
    }

    public void BtnClick_ItemSortHelmet()
    {
        if (m_eTapType == eTAP_TYPE.HELMET)
        {
            return;
        }

        m_eTapType = eTAP_TYPE.HELMET;
        SetButtonFeedback(_btnItemSortHelmet, _lbItemSortHelmet);
        BtnClick_ItemSort(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.HELMET);
    }

    public void BtnClick_ItemSortArmor()
    {
        if (m_eTapType == eTAP_TYPE.ARMOR)
        {
            return;
        }
        m_eTapType = eTAP_TYPE.ARMOR;
        SetButtonFeedback(_btnItemSortArmor, _lbItemSortArmor);
        BtnClick_ItemSort(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.ARMOR);
    }

    public void BtnClick_ItemSortGlove()
    {
        if (m_eTapType == eTAP_TYPE.GLOVE)
        {
            return;
        }

        m_eTapType = eTAP_TYPE.GLOVE;
        SetButtonFeedback(_btnItemSortGlove, _lbItemSortGlove);
        BtnClick_ItemSort(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.GLOVE);
    }

    public void BtnClick_ItemSortBoots()
    {
        if (m_eTapType == eTAP_TYPE.BOOTS)
        {
            return;
        }
        m_eTapType = eTAP_TYPE.BOOTS;
        SetButtonFeedback(_btnItemSortBoots, _lbItemSortBoots);
        BtnClick_ItemSort(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.BOOTS);
    }

    public void BtnClick_ItemSortAccesory()
    {
        if (m_eTapType == eTAP_TYPE.ACCESSORY)
        {
            return;
        }

        m_eTapType = eTAP_TYPE.ACCESSORY;
        SetButtonFeedback(_btnItemSortAccesory, _lbItemSortAccesory);
        BtnClick_ItemSort(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.Jewelry);
    }

    //------------------------------------------------------
    public void BtnClick_ItemSortCostume()
    {
        if (m_eTapType == eTAP_TYPE.COSTUME)
        {
            return;
        }

        m_eTapType = eTAP_TYPE.COSTUME;
        SetButtonFeedback(_btnItemSortCostume, _lbItemSortMaterial);
        BtnClick_ItemSort(eITEM_POSTYPE.INVEN_COSTUME, eItem_Type.Costume_Production);
    }

    /// <summary>
    /// Rebuilds the grid for one position and type. The order of steps matters: the old rows are
    /// removed using the old m_ListItemObject count before the new list is built, and the grid is
    /// re-initialised before the new rows are inserted at index 0.
    /// </summary>
    void BtnClick_ItemSort(eITEM_POSTYPE eItemPosType, eItem_Type eItemType, bool bSendPacket = true)
    {
        // Syncs the tab toggles and labels to the current tab index.
        User.Instance.SetToggleLabel(m_tgItemSort, m_lbItemSort, (int)m_eTapType);
        
        UIInventoryBox inventoryBox = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full");
        if (inventoryBox != null)
        {
            // Stops any pending sell effect on the form registered under the panel's own name
            // before the rows change.
            inventoryBox.CancelShowEffectSellItem();
        }
        
        //아이템 표시
        if (m_cgItem != null)
        {
            m_cgItem.RemoveRange(0, m_ListItemObject.Count);
        }
        
        List<object> ListItemObject = new List<object>();

        int iCnt = 0;

        m_ListItem.Clear();
        // Any prepared sell list is dropped, because its cells are about to be replaced.
        m_ListSellItems.Clear();

        // Equipment and costume positions come back already filtered and sorted. The normal
        // position is read in full, entries without item info are dropped, and the result is then
        // sorted with SetSortItemNormal; eItemType is not used in that branch.
        if (eItemPosType == eITEM_POSTYPE.INVEN_EQUIPMENT)
        {
            User.Instance.ItemInventory.GetItemsByItemPosTypeAndSort(eItemPosType, eItemType, m_ListItem);
        }
        else if(eItemPosType == eITEM_POSTYPE.INVEN_COSTUME)
        {
            User.Instance.ItemInventory.GetItemsByItemPosTypeAndSort(eItemPosType, eItemType, m_ListItem);
        }
        else
        {
            var items = User.Instance.ItemInventory.GetItemsByItemPosType(eItemPosType);
            if (items != null)
            {
                ITEM_INFO temp_info = null;
                for (int i = 0; i < items.Length; i++)
                {
                    temp_info = NrTSingleton<ItemManager>.Instance.GetItemInfo(items[i].i32ItemUnique);
                    if (temp_info == null)
                    {
                        continue;
                    }
                    
                    m_ListItem.Add(items[i]);
                }
            }

            User.Instance.ItemInventory.SetSortItemNormal(m_ListItem);
        }

        bool bEquipState = true;

        for (int i = 0; i < m_ListItem.Count; i++)
        {
            bEquipState = false;

            if (m_ListItem[i].i32ItemUnique > 0)
            {
                COMMON_Type.eHEROEQUIPITEM_CHECKSTATE bEquip = User.Instance.HerosInvetory.IsHeroEquipItem(m_ListItem[i]);

                if (bEquip == COMMON_Type.eHEROEQUIPITEM_CHECKSTATE.EMPTY)
                {
                    bEquipState = false;
                }
            }

            // Each cell routes its clicks to BtnClick_InvenItem.
            UIInventory_Item.InventoryItemInfo info = new UIInventory_Item.InventoryItemInfo();
            info.clItem.AddItem(m_ListItem[i]);
            info.OnClick = BtnClick_InvenItem;
            info.bIsNotEquip = bEquipState;
            info.bIsEquipItem = false;

            ListItemObject.Add(info);

            iCnt++;
        }

        if (m_cgItem != null)
        {
            m_cgItem.Init(m_ListItemObject, m_goItem);
            m_cgItem.InsertRange(0, ListItemObject);

            // Scrolls the grid back to its first entry after the rows are rebuilt.
            m_cgItem.CenterOnTarget(0, true);
        }

        ResourcesUtility.InitScrollView(_scrollItem);

        // The two inventory counts are shown as "(first/second)" by SetItemCount.
        SetItemCount(User.Instance.ItemInventory.GetItemCountByItemPosType(eItemPosType),
                     User.Instance.ItemInventory.GetItemsCountByItemPosType(eItemPosType));

        // bSendPacket defaults to true, so with the callers shown this request goes out on every
        // tab load.
        if (bSendPacket)
        {
            User.Instance.Send_GS_ITEM_STATEATB_DEL_NEW_REQ(eItemPosType, eItemType);
        }

        // Sell buttons work on every tab except the general tab.
        if (m_eTapType == eTAP_TYPE.NORMAL)
        {
            _btnSell.isEnabled = false;
            _btnTotalSell.isEnabled = false;
        }
        else
        {
            _btnTotalSell.isEnabled = true;
            _btnSell.isEnabled = true;
        }

        _scrollItem.ResetPosition();
    }

    public void BtnClick_ItemSortShortDistance()
    {
    }

    public void BtnClick_ItemSortLongDistance()
    {
    }

    public void BtnClick_ItemSortMagic()
    {
    }

    /// <summary>
    /// Reloads the current tab by clearing m_eTapType before calling that tab's handler, which
    /// would otherwise return early. When the tab is MAX, no case matches and nothing is reloaded.
    /// </summary>
    public void SortInventoryItem()
    {
        switch (m_eTapType)
        {
            case eTAP_TYPE.NORMAL:
                m_eTapType = eTAP_TYPE.MAX;
                BtnClick_ItemSortNormal();
                break;
            case eTAP_TYPE.WEAPON:
                m_eTapType = eTAP_TYPE.MAX;
                BtnClick_ItemSortWeapon();
                break;
            case eTAP_TYPE.HELMET:
                m_eTapType = eTAP_TYPE.MAX;
                BtnClick_ItemSortHelmet();
                break;
            case eTAP_TYPE.ARMOR:
                m_eTapType = eTAP_TYPE.MAX;
                BtnClick_ItemSortArmor();
                break;
            case eTAP_TYPE.GLOVE:
                m_eTapType = eTAP_TYPE.MAX;
                BtnClick_ItemSortGlove();
                break;
            case eTAP_TYPE.BOOTS:
                m_eTapType = eTAP_TYPE.MAX;
                BtnClick_ItemSortBoots();
                break;
            case eTAP_TYPE.ACCESSORY:
                m_eTapType = eTAP_TYPE.MAX;
                BtnClick_ItemSortAccesory();
                break;
            case eTAP_TYPE.COSTUME:
                m_eTapType = eTAP_TYPE.MAX;
                BtnClick_ItemSortCostume();
                break;
        }
    }

    /// <summary>
    /// Hides the lobby's hero info and opens the title bar with BtnClick_Close as its close action.
    /// Hide restores the hero info.
    /// </summary>
    public override void Show()
    {
        if (_isShow)
        {
            return;
        }

        _isShow = true;
        
        UILobbyMain _uiLobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3");
        _uiLobbyMain.ShowHeroInfo(false);

        UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface("25"),
                                                    BtnClick_Close, string.Empty, string.Empty,
                                                    UIPanelTitle.eNotifyTransformePosition.eLeft);
        base.Show();
    }

    /// <summary>
    /// Runs once the show movement has finished. If a shortcut points at the inventory and carries
    /// item info, the panel switches to that item's tab, reloads it, and clicks the first grid cell
    /// whose item id matches. The shortcut is reset whenever it targeted the inventory, whether or
    /// not a match was found.
    /// </summary>
    override protected void _Callback_MoveShow()
    {
        base._Callback_MoveShow();

        if (User.Instance.ShortCutInfo.eUIForm == eUI_FORM.INVENTORY)
        {
            if (User.Instance.ShortCutInfo._ItemInfo != null)
            {
                m_eTapType = GetTapTypeByItemType(User.Instance.ShortCutInfo._ItemInfo.eItemType);
                SortInventoryItem();

                for (int i = 0; i < m_ListItemObject.Count; i++)
                {
                    UIInventory_Item.InventoryItemInfo item = (UIInventory_Item.InventoryItemInfo)m_ListItemObject[i];
                    if (item == null)
                    {
                        continue;
                    }

                    if (item._UIInventory_Item == null)
                    {
                        continue;
                    }

                    if (item.clItem.i64ItemID == User.Instance.ShortCutInfo._Item.i64ItemID)
                    {
                        {
                            item._UIInventory_Item.BtnClick();
                        }
                        break;
                    }
                }
            }

            User.Instance.ShortCutInfo.Init();
        }
    }

    /// <summary>
    /// Closes the inventory box form only after the hide movement has finished.
    /// </summary>
    override protected void _Callback_MoveHide()
    {
        base._Callback_MoveHide();

        UIFormManager.Instance.CloseUIForm<UIInventoryBox>("Lobby_Inventory_Full");
    }

    public override void Hide()
    {
        UILobbyMain _uiLobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3");
        _uiLobbyMain.ShowHeroInfo(true);
        base.Hide();
    }

    /// <summary>
    /// _isShow is cleared first, so further clicks during the hide movement return early. The
    /// remaining steps restore lobby state: the title, content type, building flag, blur and
    /// quest-complete display, followed by the back sound.
    /// </summary>
    public void BtnClick_Close()
    {
        if (_isShow == false)
        {
            return;
        }

        _isShow = false;
        
        UIFormManager.Instance.MoveBackTitle();
        User.Instance.ContentsType = Define.eContentsType.None;

        User.Instance.IsEnterBuilding = false;
        Hide();

        UILobby.Instance.StartBlurSizeDown();
        User.Instance.ShowQuestComplete();

        TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "BACK",
                               new TsBundle.PostProcPerItem(
                                   NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
    }

    /// <summary>
    /// Cells with ItemUnique 0 ignore clicks.
    /// </summary>
    void BtnClick_InvenItem(UIInventory_Item invenItem)
    {
        if (invenItem.ItemUnique == 0)
        {
            return;
        }

        // In equip mode, normal-position items open the smithy detail window and every other
        // position opens the item detail view. The pooled ITEM is filled from the inventory by
        // position and index, then released right after SetData or SetInfo returns.
        if (_eInventoryMode == eInventoryMode.eItemEquipMode)
        {
            if (invenItem.Item.i16PosType == (int)eITEM_POSTYPE.INVEN_NORMAL)
            {
                UISmithyItemDetail uiSmithyItemDetail = UIFormManager.Instance
                                                                     .OpenUIForm<UISmithyItemDetail>(
                                                                                                     "BUILDING_INDOOR_SMITHY_ITEMDETAIL",
                                                                                                     TsLoadRequest
                                                                                                         .LoadType.None);

                if (uiSmithyItemDetail != null)
                {
                    ITEM item = ObjectPools.Acquire<ITEM>();
                    User.Instance.ItemInventory.GetItembyIdx((eITEM_POSTYPE)invenItem.Item.i16PosType,
                                                             invenItem.Item.i16ItemPos, ref item);
                    uiSmithyItemDetail.SetData(item, invenItem.EquipItemPosType, invenItem.Item.i16ItemPos, 0, UIItemDetailManager.eWindowState.eInventory);
                    ObjectPools.Release(item);
                }
            }
            else
            {
                UIItemDetailViewManager uiItemDetail =
                    UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView",
                                                                               TsLoadRequest.LoadType.None);
                if (uiItemDetail != null)
                {
                    ITEM item = ObjectPools.Acquire<ITEM>();
                    User.Instance.ItemInventory.GetItembyIdx((eITEM_POSTYPE)invenItem.Item.i16PosType,
                                                             invenItem.Item.i16ItemPos, ref item);

                    if (EInventoryInvenOrEquipMode == eInventoryInvenOrEquipMode.eInvenMode)
                    {
                        SetSellItem(invenItem);
                        uiItemDetail.SetInfo(item, invenItem.EquipItemPosType, eWEAPON_TYPE.CLOSE_RANGED, UIItemDetailViewManager.eWINDOW_STATE.NORMAL);
                    }
                    else if (EInventoryInvenOrEquipMode == eInventoryInvenOrEquipMode.eEquipMode)
                    {
                        uiItemDetail.SetInfo(item, invenItem.EquipItemPosType, eWEAPON_TYPE.CLOSE_RANGED, UIItemDetailViewManager.eWINDOW_STATE.NORMAL);
                    }
                    
                    ObjectPools.Release(item);
                }
            }

            return;
        }
        else
        {
            // In sell mode, items that carry the SELL state attribute cannot be selected.
            if (invenItem.Item.IsStateAtb(COMMON_Type.ITEM_STATEATB_SELL) == true)
            {
                return;
            }

            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH",
                           new TsBundle.PostProcPerItem(
                               NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

            // Toggles the selection. A new item is added only while fewer than
            // BASE_ITEM_IMAGE_COUNT are selected, so with 30 already chosen a 31st click plays the
            // touch sound and changes nothing.
            if (!_itemForSell.Contains(invenItem))
            {
                if (_itemForSell.Count < BASE_ITEM_IMAGE_COUNT)
                {
                    invenItem.SetSelect(true);
                    _itemForSell.Add(invenItem);
                }
            }
            else
            {
                if (_itemForSell.Contains(invenItem))
                {
                    invenItem.SetSelect(false);
                    _itemForSell.Remove(invenItem);
                }
            }
        }
    }

    /// <summary>
    /// Destroys the game object of every active UIInventory_Item found under the panel.
    /// </summary>
    public void RemoveInventoryItem()
    {
        UIInventory_Item[] items = _trMovePanel.GetComponentsInChildren<UIInventory_Item>();

        foreach (UIInventory_Item item in items)
        {
            UnityEngine.Object.Destroy(item.gameObject);
        }
    }

    /// <summary>
    /// Shows the counts as "(now/max)"; for example, 12 and 100 give "(12/100)". It does nothing
    /// when the label was not bound.
    /// </summary>
    void SetItemCount(int nowcount, int MaxCount)
    {
        if (_labelSlotCount == null)
        {
            return;
        }

        _labelSlotCount.text = StringBuilder.StringFormat("({0}/{1})", nowcount, MaxCount);
    }


    #region NewAddItem

    /// <summary>
    /// Visits every tab from NORMAL up to just below MAX, converts it to its representative item
    /// type, and updates that tab's marker.
    /// </summary>
    public void CheckNewAddItem()
    {
        for (int i = 0; i < (int)eTAP_TYPE.MAX; i++)
        {
            eItem_Type eItemType = GetTapTypeByItemType((eTAP_TYPE)i);
            CheckNewAddItem(eItemType);
        }
    }

    /// <summary>
    /// Picks the inventory position from the type: NORMAL and MATERIAL read the normal position,
    /// Costume_Production reads the costume position, and every other type reads the equipment
    /// position. The type is then mapped back to a tab to choose which marker to show. RING, for
    /// example, checks the equipment position and sets the ACCESSORY marker.
    /// </summary>
    public void CheckNewAddItem(eItem_Type eItemType)
    {
        bool bNew = false;
        if (eItemType == eItem_Type.NORMAL || eItemType == eItem_Type.MATERIAL)
        {
            bNew = User.Instance.ItemInventory.IsNewAddItemByItemPosType(eITEM_POSTYPE.INVEN_NORMAL, eItemType);
        }
        else if(eItemType == eItem_Type.Costume_Production)
        {
            bNew = User.Instance.ItemInventory.IsNewAddItemByItemPosType(eITEM_POSTYPE.INVEN_COSTUME, eItemType);
        }
        else
        {
            bNew = User.Instance.ItemInventory.IsNewAddItemByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT, eItemType);
        }

        eTAP_TYPE eTapType = GetTapTypeByItemType(eItemType);
        NGUITools.SetActive(_spNewNotice[(int)eTapType].gameObject, bNew);
    }

    /// <summary>
    /// Offers the update to each live cell in turn and stops at the first cell whose
    /// RefreshItemInfo returns true.
    /// </summary>
    public void RefreshItemInfo(long i64ItemSerialNumber, long i64StateAtb)
    {
        for (int i = 0; i < m_ListItemObject.Count; i++)
        {
            UIInventory_Item.InventoryItemInfo item = m_ListItemObject[i] as UIInventory_Item.InventoryItemInfo;
            if (item == null)
            {
                continue;
            }

            if (item._UIInventory_Item == null)
            {
                continue;
            }

            if (item._UIInventory_Item.RefreshItemInfo(i64ItemSerialNumber, i64StateAtb))
            {
                break;
            }
        }
    }
    #endregion

    #region Sell_Item

    /// <summary>
    /// Clears the sell selection and always returns true.
    /// </summary>
    public bool ShowEffectSellItem()
    {
        _itemForSell.Clear();
        return true;
    }

    /// <summary>
    /// Replaces m_ListSellItems with the one live cell whose item id and item unique both match. If
    /// no cell matches, the list stays empty and SellForItems will log and return.
    /// </summary>
    public void SetSellItem(ITEM _Item)
    {
        if (_Item == null)
        {
            return;
        }

        m_ListSellItems.Clear();

        for (int i = 0; i < m_ListItemObject.Count; i++)
        {
            UIInventory_Item.InventoryItemInfo item = m_ListItemObject[i] as UIInventory_Item.InventoryItemInfo;
            if (item == null)
            {
                continue;
            }

            if (item._UIInventory_Item == null)
            {
                continue;
            }

            if (item._UIInventory_Item.ItemID != _Item.i64ItemID)
            {
                continue;
            }

            if (item._UIInventory_Item.ItemUnique != _Item.i32ItemUnique)
            {
                continue;
            }

            m_ListSellItems.Add(item._UIInventory_Item);
            break;
        }
    }

    #endregion

    #region ConvertTapValue

    /// <summary>
    /// Maps many item types onto one tab; for example, Weapon_Sniper and Weapon_Melee2H both give
    /// WEAPON. Any type not listed falls back to NORMAL, MATERIAL included.
    /// </summary>
    public eTAP_TYPE GetTapTypeByItemType(eItem_Type eItemType)
    {
        switch (eItemType)
        {
            case eItem_Type.Weapon:
            case eItem_Type.Weapon_Sniper:
            case eItem_Type.Weapon_Gatling:
            case eItem_Type.Weapon_Melee1H:
            case eItem_Type.Weapon_Melee2H:
                return eTAP_TYPE.WEAPON;
            case eItem_Type.HELMET:
                return eTAP_TYPE.HELMET;
            case eItem_Type.ARMOR:
                return eTAP_TYPE.ARMOR;
            case eItem_Type.GLOVE:
                return eTAP_TYPE.GLOVE;
            case eItem_Type.BOOTS:
                return eTAP_TYPE.BOOTS;
            case eItem_Type.Jewelry:
            case eItem_Type.RING:
                return eTAP_TYPE.ACCESSORY;
            case eItem_Type.Costume_Production:
            case eItem_Type.Costume_Recovery:
                return eTAP_TYPE.COSTUME;
            default:
                return eTAP_TYPE.NORMAL;
        }
    }

    /// <summary>
    /// The reverse mapping returns one representative type per tab, so Weapon_Sniper → WEAPON →
    /// Weapon does not round-trip. NORMAL and MAX both give eItem_Type.NORMAL.
    /// </summary>
    public eItem_Type GetTapTypeByItemType(eTAP_TYPE eTapType)
    {
        switch (eTapType)
        {
            case eTAP_TYPE.WEAPON:
                return eItem_Type.Weapon;
            case eTAP_TYPE.HELMET:
                return eItem_Type.HELMET;
            case eTAP_TYPE.ARMOR:
                return eItem_Type.ARMOR;
            case eTAP_TYPE.GLOVE:
                return eItem_Type.GLOVE;
            case eTAP_TYPE.BOOTS:
                return eItem_Type.BOOTS;
            case eTAP_TYPE.ACCESSORY:
                return eItem_Type.Jewelry;
            case eTAP_TYPE.COSTUME:
                return eItem_Type.Costume_Production;
            default:
                return eItem_Type.NORMAL;
        }
    }

    #endregion
}
