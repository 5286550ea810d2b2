/*
 * Runs the item-selection panel of the smithy screen. The panel has five tabs: heroes, plus
 * weapon, defence, accessory and costume items. Init must be called first to bind controls and
 * events and load the cell prefabs. Initialize then picks a tab, and each tab switch goes through
 * _onSort(state), which rebuilds the matching scroll grid from the user's hero or item inventory.
 * Only the hero tab uses the sort-direction and filter controls. Its sort choice is stored under
 * the "HeroSortItemSelect" key and reapplied to the hero grid's data list whenever that tab is
 * rebuilt.
 */
using MelreLix;
using Teldetec.COMMON;
using Teldetec.Memory;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Derives from CMovePanel, which supplies _trMovePanel and the two position fields set in _init.
/// </summary>
public class UISmithy_Item_Select2_CMovePanel : CMovePanel
{
    private UIScrollViewEx _svEquipItem;
    private ScrollGrid.CustomGrid _gridEquipItem;
    private GameObject _objHeroEquipItem;
    private UIScrollViewEx _svInvenItem;
    private ScrollGrid.CustomGrid _gridInvenItem;
    private GameObject _objInvenEquipItem;
    /// <summary>
    /// The five tab slots use the same order in all three arrays (hero, weapon, shield, accessory,
    /// costume), so one index addresses a tab's button, toggle and label together.
    /// </summary>
    private UIButton[] _btnSort = new UIButton[5];
    private UIToggle[] _tgSort = new UIToggle[5];
    private UILabel[] _lbSort = new UILabel[5];
    private UIButton _btnHelp;
    private UIButton _btnSortWay;
    private UIButton _btnOpenFilter;
    private UIButton _btnCloseFilter;
    /// <summary>
    /// Filter slot i must hold the control for the eFILTER_SORT_OPTION whose integer value is i,
    /// because ChangeFilterValue turns on the toggle whose index equals the option's value.
    /// </summary>
    private UIButton[] _btnSortFilter = new UIButton[8];
    private UIToggle[] _toggleFilterOption = new UIToggle[8];
    private Transform _trFilterOption;
    private UILabel _lbSortWay_Up;
    private UILabel _lbFilterOption;
    /// <summary>
    /// Backing list handed to the hero grid's Init; its Count is how many hero rows are removed
    /// before a rebuild.
    /// </summary>
    private List<object> _listHeroEquipInfo = new List<object>();
    /// <summary>
    /// Backing list handed to the item grid's Init; it is read by GetItemPosition and its Count is
    /// used to clear old cells.
    /// </summary>
    private List<object> _listInvenEquipInfo = new List<object>();
    /// <summary>
    /// Starts as eHero, so Initialize has to work around the same-tab guard in _onSortHero.
    /// </summary>
    private UISmithy_Item_Select2.eINVEN_STATE _eInvenState = UISmithy_Item_Select2.eINVEN_STATE.eHero;
    /// <summary>
    /// Items that passed the current tab's filter, in the order the inventory sort leaves them.
    /// Rebuilt on every item-tab switch.
    /// </summary>
    private List<Teldetec.COMMON.ITEM> m_ListItem = new List<Teldetec.COMMON.ITEM>();
    private List<clHeroInfo> m_listHeroInfo = new List<clHeroInfo>();
    private List<clHeroInfo> m_listHeroInfo_Camp = new List<clHeroInfo>();
    /// <summary>
    /// These defaults are replaced by the stored values when OpenInitializeFilter runs during a
    /// hero-tab rebuild.
    /// </summary>
    private eSORT_WAY _eSortWay = eSORT_WAY.DESCENDING;
    private eFILTER_SORT_OPTION _eFilterOption = eFILTER_SORT_OPTION.LEVEL;

    #region ## 초기화 ##
    /// <summary>
    /// The order matters: events need the buttons that binding sets, and _init reads _trMovePanel,
    /// which binding assigns.
    /// </summary>
    public void Init(UIForm form)
    {
        // Attacch UI Control
        _bindUIControls(form);
        // Attach Event
        _bindUIEvents(form);
        // Init
        _init(form);
    }
    
    /// <summary>
    /// Takes an item but currently does nothing with it.
    /// </summary>
    public void ItemEvolution_ShortCut (ITEM item)
    {
    }
    
    // 초기화
    private void _init(UIForm form)
    {
        // Stores a position 1170 units to the right (along local x) of where the panel sits, and
        // the current position as the target.
        _vBasePos = _trMovePanel.localPosition + new Vector3(1170f, 0, 0);
        _vTargerPos = _trMovePanel.localPosition;

        // These prefabs are the cell templates passed to the hero grid and the item grid on every
        // rebuild.
        _objHeroEquipItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/Smithy_Hero_EquipInfo") as GameObject;
        _objInvenEquipItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/InventoryItem") as GameObject;
    }
    #endregion

    #region ## Attach Object ##
    // Attach Controls
    private void _bindUIControls(UIForm form)
    {
        // Every later lookup except the help button and the filter toggles searches under this
        // transform, so it is bound first.
        form.BindControl<Transform>(ref _trMovePanel, "DLG_Fusion_Inven");

        // The tab buttons and the toggles share a child name, so each tab object provides both a
        // UIButton and a UIToggle.
        form.BindControl<UIButton>(_trMovePanel, ref _btnSort[0], "Btn_Fusion_Inven_Hero", 0);
        form.BindControl<UIButton>(_trMovePanel, ref _btnSort[1], "Btn_Fusion_Inven_Weapon", 0);
        form.BindControl<UIButton>(_trMovePanel, ref _btnSort[2], "Btn_Fusion_Inven_Shield", 0);
        form.BindControl<UIButton>(_trMovePanel, ref _btnSort[3], "Btn_Fusion_Inven_Accessory", 0);
        form.BindControl<UIButton>(_trMovePanel, ref _btnSort[4], "Btn_Fusion_Inven_Costume", 0);

        form.BindControl<UIToggle>(_trMovePanel, ref _tgSort[0], "Btn_Fusion_Inven_Hero", 0);
        form.BindControl<UIToggle>(_trMovePanel, ref _tgSort[1], "Btn_Fusion_Inven_Weapon", 0);
        form.BindControl<UIToggle>(_trMovePanel, ref _tgSort[2], "Btn_Fusion_Inven_Shield", 0);
        form.BindControl<UIToggle>(_trMovePanel, ref _tgSort[3], "Btn_Fusion_Inven_Accessory", 0);
        form.BindControl<UIToggle>(_trMovePanel, ref _tgSort[4], "Btn_Fusion_Inven_Costume", 0);

        form.BindControl<UILabel>(_trMovePanel, ref _lbSort[0], "Label_Fusion_Inven_Hero", 0);
        form.BindControl<UILabel>(_trMovePanel, ref _lbSort[1], "Label_Fusion_Inven_Weapon", 0);
        form.BindControl<UILabel>(_trMovePanel, ref _lbSort[2], "Label_Fusion_Inven_Shield", 0);
        form.BindControl<UILabel>(_trMovePanel, ref _lbSort[3], "Label_Fusion_Inven_Accessory", 0);
        form.BindControl<UILabel>(_trMovePanel, ref _lbSort[4], "Label_Fusion_Inven_Costume", 0);

        form.BindControl<UIScrollViewEx>(_trMovePanel, ref _svEquipItem, "Scroll View_Hero", 0);
        form.BindControl<ScrollGrid.CustomGrid>(_trMovePanel, ref _gridEquipItem, "Grid_InventoryHero", 0);

        form.BindControl<UIScrollViewEx>(_trMovePanel, ref _svInvenItem, "Slot List_Item", 0);
        form.BindControl<ScrollGrid.CustomGrid>(_trMovePanel, ref _gridInvenItem, "Grid_InventoryItem", 0);

        // The help button is looked up on the whole form, not under the move panel.
        form.BindControl<UIButton>(ref _btnHelp, "Btn_HelpInfo");
        form.BindControl<UIButton>(_trMovePanel, ref _btnSortWay, "Btn_UpOrDown", 0);

        // Filter_Option is the pop-up list of sort options: Btn_Order shows it, and its
        // Sprite_Slot child hides it again.
        form.BindControl<Transform>(_trMovePanel, ref _trFilterOption, "Filter_Option", 0);
        form.BindControl<UIButton>(_trMovePanel, ref _btnOpenFilter, "Btn_Order", 0);
        form.BindControl<UIButton>(_trFilterOption, ref _btnCloseFilter, "Sprite_Slot", 0);

        form.BindControl<UIButton>(_trMovePanel, ref _btnSortFilter[0], "Btn_Life", 0);
        form.BindControl<UIButton>(_trMovePanel, ref _btnSortFilter[1], "Btn_MagicDefence", 0);
        form.BindControl<UIButton>(_trMovePanel, ref _btnSortFilter[2], "Btn_Defence", 0);
        form.BindControl<UIButton>(_trMovePanel, ref _btnSortFilter[3], "Btn_Attack", 0);
        form.BindControl<UIButton>(_trMovePanel, ref _btnSortFilter[4], "Btn_FightingPower", 0);
        form.BindControl<UIButton>(_trMovePanel, ref _btnSortFilter[5], "Btn_Level", 0);
        form.BindControl<UIButton>(_trMovePanel, ref _btnSortFilter[6], "Btn_Grade", 0);
        form.BindControl<UIButton>(_trMovePanel, ref _btnSortFilter[7], "Btn_Rarity", 0);

        // These toggles use the same child names as the filter buttons above, so each filter entry
        // supplies both a button and a toggle.
        form.BindControl<UIToggle>(ref _toggleFilterOption[0], "Btn_Life");
        form.BindControl<UIToggle>(ref _toggleFilterOption[1], "Btn_MagicDefence");
        form.BindControl<UIToggle>(ref _toggleFilterOption[2], "Btn_Defence");
        form.BindControl<UIToggle>(ref _toggleFilterOption[3], "Btn_Attack");
        form.BindControl<UIToggle>(ref _toggleFilterOption[4], "Btn_FightingPower");
        form.BindControl<UIToggle>(ref _toggleFilterOption[5], "Btn_Level");
        form.BindControl<UIToggle>(ref _toggleFilterOption[6], "Btn_Grade");
        form.BindControl<UIToggle>(ref _toggleFilterOption[7], "Btn_Rarity");

        // These labels display the current sort direction and the current filter option.
        // _onSort(way, option) rewrites them.
        form.BindControl<UILabel>(_trMovePanel, ref _lbSortWay_Up, "Label_Up", 0);
        form.BindControl<UILabel>(_trMovePanel, ref _lbFilterOption, "Label_Order", 0);
    }

    // Attach Events
    private void _bindUIEvents(UIForm form)
    {
        // The handler order follows the slot order of _btnSort and _btnSortFilter; slot 2 is the
        // shield/defence tab.
        form.BindEvent(_btnSort[0], _onSortHero);
        form.BindEvent(_btnSort[1], _onSortWeapon);
        form.BindEvent(_btnSort[2], _onSortDefence);
        form.BindEvent(_btnSort[3], _onSortAccessory);
        form.BindEvent(_btnSort[4], _onSortCostume);
        form.BindEvent(_btnHelp, BtnClickHelp);
        form.BindEvent(_btnSortWay, _onSortWay);
        form.BindEvent(_btnOpenFilter, _onOpenFilter);
        form.BindEvent(_btnCloseFilter, _onCloseFilter);
        form.BindEvent(_btnSortFilter[0], _onSortFilter_HealthPoint);
        form.BindEvent(_btnSortFilter[1], _onSortFilter_DiffenseMagic);
        form.BindEvent(_btnSortFilter[2], _onSortFilter_DiffensePhysical);
        form.BindEvent(_btnSortFilter[3], _onSortFilter_AttackPoint);
        form.BindEvent(_btnSortFilter[4], _onSortFilter_FightPower);
        form.BindEvent(_btnSortFilter[5], _onSortFilter_Level);
        form.BindEvent(_btnSortFilter[6], _onSortFilter_Grade);
        form.BindEvent(_btnSortFilter[7], _onSortFilter_Rarity);
    }

    private void BtnClickHelp()
    {
        // Opens the shared help form and, if it loads, shows help entry 501 in it.
        UIHelpInfo form = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");

        if (form != null)
            form.OpenHelpInfo(501, false);
    }
    #endregion

    /// <summary>
    /// Called to (re)open the panel on a given tab. Unlike the tab-button handlers, this always
    /// rebuilds the grid, even when that tab is already current.
    /// </summary>
    public void Initialize(UISmithy_Item_Select2.eINVEN_STATE eInvenState = UISmithy_Item_Select2.eINVEN_STATE.eHero)
    {
        // _onSortHero returns early when the state is already eHero, which it is on first use.
        // Setting a different state first forces the hero rebuild to run.
        if(eInvenState == UISmithy_Item_Select2.eINVEN_STATE.eHero)
        {
            _eInvenState = UISmithy_Item_Select2.eINVEN_STATE.eDefence;
            _onSortHero();
        }
        else
        {
            // Other tabs call _onSort directly, which skips the same-tab guard. The toggle label
            // is then updated for the chosen state.
            _onSort(eInvenState);
            _setSelectButton(eInvenState);
        }
    }

    #region ## 인벤토리 정렬 ##
    /// <summary>
    /// Each tab handler ignores a click on the tab that is already open, then rebuilds the grid and
    /// updates the tab toggles.
    /// </summary>
    private void _onSortHero()
    {
        if (_eInvenState == UISmithy_Item_Select2.eINVEN_STATE.eHero)
            return;

        _onSort(UISmithy_Item_Select2.eINVEN_STATE.eHero);
        _setSelectButton(UISmithy_Item_Select2.eINVEN_STATE.eHero);
    }

    private void _onSortWeapon()
    {
        if (_eInvenState == UISmithy_Item_Select2.eINVEN_STATE.eWeapon)
            return;

        _onSort(UISmithy_Item_Select2.eINVEN_STATE.eWeapon);
        _setSelectButton(UISmithy_Item_Select2.eINVEN_STATE.eWeapon);
    }

    private void _onSortDefence()
    {
        if (_eInvenState == UISmithy_Item_Select2.eINVEN_STATE.eDefence)
            return;

        _onSort(UISmithy_Item_Select2.eINVEN_STATE.eDefence);
        _setSelectButton(UISmithy_Item_Select2.eINVEN_STATE.eDefence);
    }

    private void _onSortAccessory()
    {
        if (_eInvenState == UISmithy_Item_Select2.eINVEN_STATE.eAccessory)
            return;

        _onSort(UISmithy_Item_Select2.eINVEN_STATE.eAccessory);
        _setSelectButton(UISmithy_Item_Select2.eINVEN_STATE.eAccessory);
    }

    private void _onSortCostume()
    {
        if (_eInvenState == UISmithy_Item_Select2.eINVEN_STATE.eCostume)
            return;

        _onSort(UISmithy_Item_Select2.eINVEN_STATE.eCostume);
        _setSelectButton(UISmithy_Item_Select2.eINVEN_STATE.eCostume);
    }

    /// <summary>
    /// Rebuilds the visible grid for one tab. The state is recorded before the switch, so it
    /// changes even if a branch throws part way. The hero branch fills the hero grid and reapplies
    /// the stored sort. Each item branch filters the inventory by rank type, sorts it through the
    /// inventory, wraps each item in a cell record and fills the item grid from the top.
    /// </summary>
    private void _onSort(UISmithy_Item_Select2.eINVEN_STATE sortState)
    {
        _eInvenState = sortState;
        switch (sortState)
        {
            case UISmithy_Item_Select2.eINVEN_STATE.eHero:
                {

                // The hero tab is the only one that shows the hero grid and the sort-way and
                // filter buttons. The item branches hide all three.
                _svEquipItem.gameObject.SetActive(true);
                _svInvenItem.gameObject.SetActive(false);

                _btnSortWay.gameObject.SetActive(true);
                _btnOpenFilter.gameObject.SetActive(true);
                // Remembers the first data index visible in the current scroll view, so the
                // rebuilt list opens near where the user left it rather than at the top.
                int startDataIdx = 0;
                if (_gridEquipItem._rollingObjManager != null)
                {
                    startDataIdx = _gridEquipItem._rollingObjManager.GetCurrentStartDataIdxInScrollView_HeightLength(true);
                }
                if (_gridEquipItem != null && _listHeroEquipInfo.Count > 0)
                {
                    // Removes the old rows before Init and InsertRange fill the grid again;
                    // without this the new rows would be added after the old ones.
                    _gridEquipItem.RemoveRange(0, _listHeroEquipInfo.Count);
                }
                List<object> m_vListData = new List<object>();

                m_listHeroInfo.Clear();
                m_listHeroInfo_Camp.Clear();


                clHeroInfo TempHero = null;
                // Scans hero slots 0 to 99 and keeps only heroes that exist and have both a
                // non-zero Kind and a non-zero hero ID. Empty or placeholder slots are skipped.
                for (short i = 0; i < 100; i++)
                {
                    TempHero = User.Instance.HerosInvetory.GetHeroInfoByIndex(i);
                    if (TempHero == null)
                        continue;
                    if (TempHero.Kind == 0 || TempHero.i64HeroID == 0)
                        continue;
                    m_listHeroInfo.Add(TempHero);
                }

                for (int i = 0; i < m_listHeroInfo.Count; ++i)
                {
                    // Each cell record carries a copy of the hero's ID, kind, level, fight power,
                    // grade and rarity as sort data. CalcHeroSortData is then called on that data
                    // before the record is queued.
                    UISmithy_HeroEquipInfo.clEquipItemInfo InvenItemInfo = new UISmithy_HeroEquipInfo.clEquipItemInfo();
                    InvenItemInfo._HeroSortData.i64HeroID = m_listHeroInfo[i].i64HeroID;
                    InvenItemInfo._HeroSortData.Kind = m_listHeroInfo[i].Kind;
                    InvenItemInfo._HeroSortData.Level = m_listHeroInfo[i].i16Level;
                    InvenItemInfo._HeroSortData.FightPower = m_listHeroInfo[i].i32FightPower;
                    InvenItemInfo._HeroSortData.byGrade = m_listHeroInfo[i].iGrade;
                    InvenItemInfo._HeroSortData.i32HeroRarity = m_listHeroInfo[i].byRarity;
                    User.Instance.CalcHeroSortData(InvenItemInfo._HeroSortData);
                    m_vListData.Add(InvenItemInfo);
                }

                if (_gridEquipItem != null)
                {
                    // Init binds the grid to _listHeroEquipInfo and the hero prefab, then the new
                    // records are inserted from index 0 and the saved scroll index is centred.
                    _gridEquipItem.Init(_listHeroEquipInfo, _objHeroEquipItem);
                    _gridEquipItem.InsertRange(0, m_vListData);
                    _gridEquipItem.CenterOnTarget(startDataIdx, true);
                }

                // Reapplies the stored direction and filter to the freshly inserted rows and
                // updates the sort labels and toggles.
                OpenInitializeFilter();
                }
                break;
            case UISmithy_Item_Select2.eINVEN_STATE.eWeapon:
                {
                    // Weapons, defence and accessories all come from the INVEN_EQUIPMENT position;
                    // they differ only in the rank type kept by the filter loop.
                    ITEM[] invenItems = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT);
                    
                    _svEquipItem.gameObject.SetActive(false);
                    _svInvenItem.gameObject.SetActive(true);

                    _btnSortWay.gameObject.SetActive(false);
                    _btnOpenFilter.gameObject.SetActive(false);

                    // Keeps the filter toggles matching the current option and closes the filter
                    // pop-up, even though the filter button is hidden on this tab.
                    ChangeFilterValue(_eFilterOption);

                    if (_gridInvenItem != null && _listInvenEquipInfo.Count > 0)
                    {
                        _gridInvenItem.RemoveRange(0, _listInvenEquipInfo.Count);
                    }

                    List<object> m_vListData = new List<object>();

                    // desc: 리스트 리스트 초기화
                    m_ListItem.Clear();

                    // desc: 인벤토리 선혹
                    ITEM_INFO itemTable = null;
                    for (int i = 0; i < invenItems.Length; ++i)
                    {
                        // An item is kept only if its item ID is positive, its unique number
                        // resolves to a table entry, and that entry's rank type is WEAPON.
                        if (invenItems[i].i64ItemID <= 0)
                            continue;
                        itemTable = ItemManager.Instance.GetItemInfo(invenItems[i].i32ItemUnique);

                        if(itemTable == null )
                            continue;

                        if (itemTable.GetItemRankType() != eITEM_RANK_TYPE.WEAPON)
                            continue;

                        m_ListItem.Add(invenItems[i]);
                    }

                    // desc: 인벤토리 정렬
                    User.Instance.ItemInventory.SetSortInventory(m_ListItem);

                    //  desc: 재생성 및 초기화
                    for (int i = 0; i < m_ListItem.Count; ++i)
                    {
                        // The items are not marked as equipped, and clicks go to
                        // OpenItemDetailView_Item, which opens the detail popup without a hero.
                        UIInventory_Item.InventoryItemInfo InvenItemInfo = new UIInventory_Item.InventoryItemInfo();
                        
                        InvenItemInfo.clItem.AddItem(m_ListItem[i]);
                        InvenItemInfo.bIsNotEquip = false;
                        InvenItemInfo.bIsEquipItem = false;
                        InvenItemInfo.OnClick = OpenItemDetailView_Item;
                        m_vListData.Add(InvenItemInfo);
                    }

                    if (_gridInvenItem != null)
                    {
                        _gridInvenItem.Init(_listInvenEquipInfo, _objInvenEquipItem);
                        _gridInvenItem.InsertRange(0, m_vListData);
                        // Item tabs always start at data index 0, unlike the hero tab, which
                        // restores the previous scroll position.
                        _gridInvenItem.CenterOnTarget(0, true);
                    }

                    ResourcesUtility.InitScrollView(_svInvenItem);

                    //Mark New Item 삭제
                    User.Instance.Send_GS_ITEM_STATEATB_DEL_NEW_REQ(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.MarkingNewItem);
                }
                break;
            case UISmithy_Item_Select2.eINVEN_STATE.eDefence:
                {
                    // Same path as the weapon branch, except that the filter keeps items whose
                    // rank type is DEFENSE.
                    ITEM[] invenItems = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT);

                    _svEquipItem.gameObject.SetActive(false);
                    _svInvenItem.gameObject.SetActive(true);

                    _btnSortWay.gameObject.SetActive(false);
                    _btnOpenFilter.gameObject.SetActive(false);

                    ChangeFilterValue(_eFilterOption);

                    if (_gridInvenItem != null && _listInvenEquipInfo.Count > 0)
                    {
                        _gridInvenItem.RemoveRange(0, _listInvenEquipInfo.Count);
                    }

                    List<object> m_vListData = new List<object>();

                    // desc: 리스트 리스트 초기화
                    m_ListItem.Clear();

                    // desc: 인벤토리 선혹
                    ITEM_INFO itemTable = null;
                    // Skips empty item IDs, unknown unique numbers and anything whose table rank
                    // type is not DEFENSE.
                    for (int i = 0; i < invenItems.Length; ++i)
                    {
                        if (invenItems[i].i64ItemID <= 0)
                            continue;
                        itemTable = ItemManager.Instance.GetItemInfo(invenItems[i].i32ItemUnique);
                        if (itemTable == null)
                            continue;
                        if (itemTable.GetItemRankType() != eITEM_RANK_TYPE.DEFENSE)
                            continue;

                        m_ListItem.Add(invenItems[i]);
                    }

                    // desc: 인벤토리 정렬
                    User.Instance.ItemInventory.SetSortInventory(m_ListItem);

                    //  desc: 재생성 및 초기화
                    for (int i = 0; i < m_ListItem.Count; ++i)
                    {
                        UIInventory_Item.InventoryItemInfo InvenItemInfo = new UIInventory_Item.InventoryItemInfo();
                        
                        InvenItemInfo.clItem.AddItem(m_ListItem[i]);
                        InvenItemInfo.bIsNotEquip = false;
                        InvenItemInfo.bIsEquipItem = false;
                        InvenItemInfo.OnClick = OpenItemDetailView_Item;
                        m_vListData.Add(InvenItemInfo);
                    }

                    if (_gridInvenItem != null)
                    {
                        _gridInvenItem.Init(_listInvenEquipInfo, _objInvenEquipItem);
                        _gridInvenItem.InsertRange(0, m_vListData);
                        // Shows the list from its first entry once the cells are inserted.
                        _gridInvenItem.CenterOnTarget(0, true);
                    }

                    ResourcesUtility.InitScrollView(_svInvenItem);

                    //Mark New Item 삭제
                    User.Instance.Send_GS_ITEM_STATEATB_DEL_NEW_REQ(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.MarkingNewItem);
                }
                break;
            case UISmithy_Item_Select2.eINVEN_STATE.eAccessory:
                {
                    // Same path as the weapon branch, except that the filter keeps items whose
                    // rank type is ACCESSORY.
                    ITEM[] invenItems = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT);

                    _svEquipItem.gameObject.SetActive(false);
                    _svInvenItem.gameObject.SetActive(true);

                    _btnSortWay.gameObject.SetActive(false);
                    _btnOpenFilter.gameObject.SetActive(false);

                    ChangeFilterValue(_eFilterOption);

                    if (_gridInvenItem != null && _listInvenEquipInfo.Count > 0)
                    {
                        _gridInvenItem.RemoveRange(0, _listInvenEquipInfo.Count);
                    }

                    List<object> m_vListData = new List<object>();

                    // desc: 리스트 리스트 초기화
                    m_ListItem.Clear();

                    // desc: 인벤토리 선혹
                    ITEM_INFO itemTable = null;
                    // Skips empty item IDs, unknown unique numbers and anything whose table rank
                    // type is not ACCESSORY.
                    for (int i = 0; i < invenItems.Length; ++i)
                    {
                        if (invenItems[i].i64ItemID <= 0)
                            continue;

                        itemTable = ItemManager.Instance.GetItemInfo(invenItems[i].i32ItemUnique);
                        if (itemTable == null)
                            continue;

                        if (itemTable.GetItemRankType() != eITEM_RANK_TYPE.ACCESSORY)
                            continue;

                        m_ListItem.Add(invenItems[i]);
                    }

                    // desc: 인벤토리 정렬
                    User.Instance.ItemInventory.SetSortInventory(m_ListItem);

                    //  desc: 재생성 및 초기화
                    for (int i = 0; i < m_ListItem.Count; ++i)
                    {
                        UIInventory_Item.InventoryItemInfo InvenItemInfo = new UIInventory_Item.InventoryItemInfo();
                        
                        InvenItemInfo.clItem.AddItem(m_ListItem[i]);
                        InvenItemInfo.bIsNotEquip = false;
                        InvenItemInfo.bIsEquipItem = false;
                        InvenItemInfo.OnClick = OpenItemDetailView_Item;
                        m_vListData.Add(InvenItemInfo);
                    }

                    if (_gridInvenItem != null)
                    {
                        _gridInvenItem.Init(_listInvenEquipInfo, _objInvenEquipItem);
                        _gridInvenItem.InsertRange(0, m_vListData);
                        // Shows the list from its first entry once the cells are inserted.
                        _gridInvenItem.CenterOnTarget(0, true);
                    }

                    ResourcesUtility.InitScrollView(_svInvenItem);

                    //Mark New Item 삭제
                    User.Instance.Send_GS_ITEM_STATEATB_DEL_NEW_REQ(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.MarkingNewItem);
                }
                break;
            case UISmithy_Item_Select2.eINVEN_STATE.eCostume:
                {
                    // Costumes come from a separate inventory position. The leader hero's equipped
                    // costume weapon and shield are added in front of them.
                    ITEM[] invenItems = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_COSTUME);

                    ITEM costumeWeapon = null;
                    ITEM costumeShield = null;
                    // Equipment slots 7 and 8 of the leader hero are read as the costume weapon
                    // and costume shield. Both stay null if the leader has no equipment data.
                    clCHAR_EQUIPITEM_DATA equipInfo = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(
                        User.Instance.GetLeaderHeroID());
                    if (equipInfo != null)
                    {
                        costumeWeapon = equipInfo.EQUIPITEM[7];
                        costumeShield = equipInfo.EQUIPITEM[8];
                    }

                    _svEquipItem.gameObject.SetActive(false);
                    _svInvenItem.gameObject.SetActive(true);

                    _btnSortWay.gameObject.SetActive(false);
                    _btnOpenFilter.gameObject.SetActive(false);

                    ChangeFilterValue(_eFilterOption);

                    if (_gridInvenItem != null && _listInvenEquipInfo.Count > 0)
                    {
                        _gridInvenItem.RemoveRange(0, _listInvenEquipInfo.Count);
                    }

                    List<object> m_vListData = new List<object>();

                    // desc: 리스트 리스트 초기화
                    m_ListItem.Clear();

                    // desc: 인벤토리 선혹
                    ITEM_INFO itemTable = null;
                    // Skips empty item IDs, unknown unique numbers and anything whose table rank
                    // type is not COSTUME.
                    for (int i = 0; i < invenItems.Length; ++i)
                    {
                        if (invenItems[i].i64ItemID <= 0)
                            continue;

                        itemTable = ItemManager.Instance.GetItemInfo(invenItems[i].i32ItemUnique);
                        if (itemTable == null)
                            continue;

                        if (itemTable.GetItemRankType() != eITEM_RANK_TYPE.COSTUME)
                            continue;

                        m_ListItem.Add(invenItems[i]);
                    }

                    // desc: 인벤토리 정렬
                    User.Instance.ItemInventory.SetSortInventory(m_ListItem);

                    //  desc: 재생성 및 초기화
                    for (int i = 0; i < m_ListItem.Count; ++i)
                    {
                        UIInventory_Item.InventoryItemInfo InvenItemInfo = new UIInventory_Item.InventoryItemInfo();
                        
                        InvenItemInfo.clItem.AddItem(m_ListItem[i]);
                        InvenItemInfo.bIsNotEquip = false;
                        InvenItemInfo.bIsEquipItem = false;
                        InvenItemInfo.OnClick = OpenItemDetailView_Item;
                        m_vListData.Add(InvenItemInfo);
                    }

                    // The equipped pieces go only into the displayed list, not into m_ListItem.
                    // Each is added only if it has a positive ID and its table rank type is
                    // COSTUME.
                    if (costumeShield != null && costumeShield.i64ItemID > 0)
                    {
                        itemTable = ItemManager.Instance.GetItemInfo(costumeShield.i32ItemUnique);
                        if (itemTable != null && itemTable.GetItemRankType() == eITEM_RANK_TYPE.COSTUME)
                        {
                            UIInventory_Item.InventoryItemInfo InvenItemInfo = new UIInventory_Item.InventoryItemInfo();

                            InvenItemInfo.clItem.AddItem(costumeShield);
                            InvenItemInfo.bIsNotEquip = false;
                            InvenItemInfo.bIsEquipItem = false;
                            InvenItemInfo.OnClick = OpenItemDetailView_Item;
                            // The shield is inserted at index 0 first and the weapon after it, so
                            // the weapon ends up on top. Example: inventory costumes [A, B] with
                            // both pieces equipped become [weapon, shield, A, B].
                            m_vListData.Insert(0, InvenItemInfo);
                        }
                    }
                    if (costumeWeapon != null && costumeWeapon.i64ItemID > 0)
                    {
                        itemTable = ItemManager.Instance.GetItemInfo(costumeWeapon.i32ItemUnique);
                        if (itemTable != null && itemTable.GetItemRankType() == eITEM_RANK_TYPE.COSTUME)
                        {
                            UIInventory_Item.InventoryItemInfo InvenItemInfo = new UIInventory_Item.InventoryItemInfo();

                            InvenItemInfo.clItem.AddItem(costumeWeapon);
                            InvenItemInfo.bIsNotEquip = false;
                            InvenItemInfo.bIsEquipItem = false;
                            InvenItemInfo.OnClick = OpenItemDetailView_Item;
                            m_vListData.Insert(0, InvenItemInfo);
                        }
                    }

                    if (_gridInvenItem != null)
                    {
                        _gridInvenItem.Init(_listInvenEquipInfo, _objInvenEquipItem);
                        _gridInvenItem.InsertRange(0, m_vListData);
                        _gridInvenItem.CenterOnTarget(0, true);
                    }

                    ResourcesUtility.InitScrollView(_svInvenItem);

                    //Mark New Item 삭제
                    User.Instance.Send_GS_ITEM_STATEATB_DEL_NEW_REQ(eITEM_POSTYPE.INVEN_COSTUME, eItem_Type.MarkingNewItem);
                }
                break;
        }
    }

    /// <summary>
    /// Passes the tab toggles, their labels and the state's integer value together to
    /// SetToggleLabel.
    /// </summary>
    private void _setSelectButton(UISmithy_Item_Select2.eINVEN_STATE invenState)
    {
        User.Instance.SetToggleLabel(_tgSort, _lbSort, (int)invenState);
    }

    #endregion

    #region ## UI 이벤트 ##

    /// <summary>
    /// Entry point for item clicks that carry a hero. A positive hero ID with an item unique of 0
    /// or less is taken as an empty equip slot, so the list of items that fit that slot is opened.
    /// Anything else opens the detail popup.
    /// </summary>
    public void OpenItemDetailView(long i64HeroID, UIInventory_Item uiItem)
    {
        Debug.LogError("OpenItemDetailView()");
        if (i64HeroID > 0 && uiItem.ItemUnique <= 0)
        {
            _openWearableItemList(i64HeroID, uiItem.EquipItemPosType);
        }
        else
        {
            _openItemDetailView(i64HeroID, uiItem);
        }
    }


    /// <summary>
    /// Click handler set on every item-tab cell. It passes hero ID 0, so the detail popup gets no
    /// selected hero.
    /// </summary>
    public void OpenItemDetailView_Item(UIInventory_Item uiItem)
    {
        if( TsPlatform.IsEditor)
        {
            Debug.LogError("OpenItemDetailView_Item()");
        }
        _openItemDetailView(0,uiItem);
    }

    /// <summary>
    /// Does nothing for a null cell, a cell with no item, or an item unique of 0 or less. Otherwise
    /// it opens the detail popup in its smithy window state.
    /// </summary>
    private void _openItemDetailView(long i64HeroID, UIInventory_Item item)
    {
        if (TsPlatform.IsEditor)
        {
            Debug.LogError("_openItemDetailView()");
        }
        if (item == null || item.Item == null)
            return;

        if (item.ItemUnique <= 0)
            return;

        UIItemDetailViewManager form = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (form != null)
        {
            // The hero serial is set before SetInfo, and OpenSmithyMenu is called only after
            // SetInfo has filled the popup.
            form.SelectHeroSerial = i64HeroID;
            form.SetInfo(item.Item,
                item.EquipItemPosType,
                eWEAPON_TYPE.WEAPON_NONE,
                UIItemDetailViewManager.eWINDOW_STATE.SMITHY,
                UIItemDetailViewManager.eWindowPosition.eNormal,
                eUI_FORM.INVENTORY,
                0);
            form.OpenSmithyMenu();
        }
    }

    /// <summary>
    /// Borrows a pooled hero-info object and fills it by hero ID. A Kind above 0 is taken to mean
    /// the hero was found.
    /// </summary>
    private void _openWearableItemList(long i64HeroID, eEQUIPITEM_POSTYPE eEquipItemPosType)
    {
        clHeroInfo kClHeroInfo = Core.Memory.ObjectPools.Acquire<clHeroInfo>();
        User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID, ref kClHeroInfo);
        
        if (kClHeroInfo.Kind > 0)
        {
            UIHeroManagement_WearableItemList form = UIFormManager.Instance.GetUIForm<UIHeroManagement_WearableItemList>("UIHeroManagement_WearableItemList", "UI Root (2D)", TsLoadRequest.LoadType.None);
            
            if (form != null)
            {
                // If SetItemList reports no usable list, a notice (text key 47 of the "notify"
                // table) is shown for 2.5 seconds and the form is closed instead of opened.
                if (form.SetItemList(kClHeroInfo, eEquipItemPosType, UIHeroManagement_WearableItemList_Dlg.ePanelPosition.ePosLeft))
                {
                    form.Open();
                }
                else
                {
                    UIFormManager.Instance.OpenNotify(TableText.Instance.GetText("notify", 47.ToString()), 2.5f, 0f);
                    form.Close();
                }
            }
        }
        // Every path through this method reaches this line, so the pooled object is returned
        // whether or not a form opened. Keep any new early return below it.
        Core.Memory.ObjectPools.Release(kClHeroInfo);
    }
    
    /// <summary>
    /// Linear search for the first item cell whose unique number matches. It returns 0 both when
    /// the list is null or holds no match and when the match is at index 0. Example: uniques [10,
    /// 20, 20] searched for 20 gives 1, and for 30 gives 0.
    /// </summary>
    public int GetItemPosition(int itemunique)
    {
        if (_listInvenEquipInfo == null)
            return 0;

        int Serial=0;

        for (int i = 0; i < _listInvenEquipInfo.Count; ++i)
        {
            // Assumes every entry in the item backing list is an InventoryItemInfo, which the item
            // branches of _onSort are the ones to insert.
            UIInventory_Item.InventoryItemInfo itemInfo = _listInvenEquipInfo[i] as UIInventory_Item.InventoryItemInfo;
            if (itemInfo.clItem.i32ItemUnique == itemunique)
            {
                Serial = i;
                break;
            }
        }
        return Serial;
    }

    #endregion

    #region ## 정렬 필터 ##

    /// <summary>
    /// Applies a direction and filter to the hero grid. If both equal the current values it does
    /// nothing. Otherwise it stores them, saves both under the shared key, re-sorts the rows,
    /// refreshes both labels, syncs the filter toggles and closes the pop-up.
    /// </summary>
    private void _onSort(eSORT_WAY eSortWay, eFILTER_SORT_OPTION eFilterOption)
    {
        if (_eSortWay == eSortWay && _eFilterOption == eFilterOption)
            return;

        _eSortWay = eSortWay;
        _eFilterOption = eFilterOption;

        // Both the direction and the option are saved under the same key, and OpenInitializeFilter
        // reads them back with it.
        User.Instance.SetHeroSortValue("HeroSortItemSelect", _eSortWay);
        User.Instance.SetHeroSortValue("HeroSortItemSelect", _eFilterOption);

        _onSortStart(_eSortWay, _eFilterOption);

        _lbSortWay_Up.text = User.Instance.GetStringBySortWay(_eSortWay);
        _lbFilterOption.text = User.Instance.GetStringByFilterSortOption(_eFilterOption);

        ChangeFilterValue(_eFilterOption);
    }

    /// <summary>
    /// Sorts the hero grid's full data list in place with the comparer for the chosen option. Only
    /// the hero grid is touched, even if an item tab is showing.
    /// </summary>
    private void _onSortStart(eSORT_WAY eSortWay, eFILTER_SORT_OPTION eFilterOption)
    {
        if (eFilterOption == eFILTER_SORT_OPTION.HEALTH_POINT)
        {
            _gridEquipItem._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoLife);
        }
        else if(eFilterOption == eFILTER_SORT_OPTION.DIFFENSE_MAGIC)
        {
            _gridEquipItem._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoMagicDef);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL)
        {
            _gridEquipItem._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoDefence);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.ATTACK_POINT)
        {
            _gridEquipItem._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoAttack);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.FIGHT_POWER)
        {
            _gridEquipItem._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoFightPower);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.LEVEL)
        {
            _gridEquipItem._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoLevel);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.GRADE)
        {
            _gridEquipItem._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoGrade);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.RARITY)
        {
            _gridEquipItem._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoRarity);
        }

        // The comparer's order counts as descending, and ascending is produced by reversing the
        // sorted list. An option with no comparer (such as MAX) skips the sort but may still be
        // reversed.
        if (eSortWay == eSORT_WAY.ASCENDING)
        {
            _gridEquipItem._dataManager._TotalDataList.Reverse();
        }

        // RefreshData makes the visible rows pick up the reordered list, and the view then jumps
        // to the first entry.
        _gridEquipItem._initializer.RefreshData();
        _gridEquipItem.CenterOnTarget(0, true);
    }

    /// <summary>
    /// Flips the direction, keeping the filter. A stored MAX is treated like descending, so the
    /// next state is ascending.
    /// </summary>
    private void _onSortWay()
    {
        switch (_eSortWay)
        {
            case eSORT_WAY.DESCENDING:
                _onSort(eSORT_WAY.ASCENDING, _eFilterOption);
                break;
            case eSORT_WAY.ASCENDING:
                _onSort(eSORT_WAY.DESCENDING, _eFilterOption);
                break;
            case eSORT_WAY.MAX:
                _onSort(eSORT_WAY.ASCENDING, _eFilterOption);
                break;
        }
    }

    private void _onOpenFilter()
    {
        _trFilterOption.gameObject.SetActive(true);
    }

    private void _onCloseFilter()
    {
        _trFilterOption.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads the saved direction, then sets the filter to MAX so the no-change guard in _onSort
    /// cannot match. The saved order is therefore always reapplied, unless the saved filter is
    /// itself MAX.
    /// </summary>
    public void OpenInitializeFilter()
    {
        _eSortWay = User.Instance.GetHeroSortWayOption("HeroSortItemSelect");

        _eFilterOption = eFILTER_SORT_OPTION.MAX;

        eFILTER_SORT_OPTION curFilter = User.Instance.GetHeroFilterSortOption("HeroSortItemSelect");
        _onSort(_eSortWay, curFilter);
    }

    /// <summary>
    /// Turns on the toggle whose index equals the option's integer value and turns off the rest,
    /// hiding their active sprite. A value outside 0..7 turns every toggle off. It always ends by
    /// closing the filter pop-up.
    /// </summary>
    public void ChangeFilterValue(eFILTER_SORT_OPTION eFilterOption)
    {
        for (int i = 0; i < _toggleFilterOption.Length; i++)
        {
            if (i == (int)eFilterOption)
            {
                _toggleFilterOption[i].value = true;
            }
            else
            {
                _toggleFilterOption[i].value = false;
                _toggleFilterOption[i].activeSprite.alpha = 0;
            }
        }

        _onCloseFilter();
    }

    //체력순
    private void _onSortFilter_HealthPoint()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.HEALTH_POINT);
    }

    //마법방어
    private void _onSortFilter_DiffenseMagic()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.DIFFENSE_MAGIC);
    }

    //물리방어
    private void _onSortFilter_DiffensePhysical()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL);
    }

    //공격력
    private void _onSortFilter_AttackPoint()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.ATTACK_POINT);
    }

    //전투력
    private void _onSortFilter_FightPower()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.FIGHT_POWER);
    }

    //레벨
    private void _onSortFilter_Level()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.LEVEL);
    }

    //등급
    private void _onSortFilter_Grade()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.GRADE);
    }

    //희귀도
    private void _onSortFilter_Rarity()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.RARITY);
    }

    #endregion
}
