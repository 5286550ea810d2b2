/*
 * Drives the selection list on the smithy evolution screen. It has a hero tab that lists heroes
 * and three item tabs that list weapons, defence items and accessories from the equipment
 * inventory that qualify for evolution. Init binds controls and handlers once, and Initialize then
 * opens the hero tab. Each tab handler records the active tab in _eInvenState, rebuilds the
 * matching grid through _onSort and restyles the tab buttons. Item clicks go to the owning
 * UISmithy_Evolution form through SetSelectItem, and ShortCutEvolution lets callers jump straight
 * to a given hero or item.
 */
using MelreLix;
using foundation;
using Teldetec.COMMON;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panel that slides through the CMovePanel base and switches between one hero grid and one shared
/// item grid, depending on which tab is active.
/// </summary>
public class UISmithy_Evolution_EquipItemList : CMovePanel
{
    /// <summary>
    /// The hero tab uses this scroll view, _gridEquipItem and the _objHeroEquipItem prefab. The
    /// three item tabs share _svInvenItem, _gridInvenItem and _objInvenEquipItem, so only one of
    /// the two views is active at a time.
    /// </summary>
    private UIScrollViewEx _svEquipItem;

    private ScrollGrid.CustomGrid _gridEquipItem;

    private GameObject _objHeroEquipItem;

    private UIScrollViewEx _svInvenItem;

    private ScrollGrid.CustomGrid _gridInvenItem;

    private GameObject _objInvenEquipItem;

    /// <summary>
    /// Indexed by the numeric value of eINVEN_STATE (hero 0, weapon 1, defence 2, accessory 3),
    /// which _setSelectButton relies on when it highlights the active tab.
    /// </summary>
    private UIButton[] _btnSort = new UIButton[4];

    /// <summary>
    /// Only index 0 is bound in _bindUIControls, on the same hero tab object as _btnSort[0], so
    /// only the hero handler writes a toggle value.
    /// </summary>
    private UIToggle[] _tgSort = new UIToggle[4];

    private UISmithy_Evolution _uiSmithyEvolution;

    /// <summary>
    /// Current tab. Each tab handler returns early when it already matches, so a tab is rebuilt
    /// only when the state actually changes.
    /// </summary>
    private UISmithy_Evolution_EquipItemList.eINVEN_STATE _eInvenState;

    /// <summary>
    /// Passed to the hero grid's Init as its list. Its Count decides how many entries are removed
    /// before a rebuild, and ShortCutEvolution searches it for a hero by SerialNum.
    /// </summary>
    private List<object> _listHeroEquipInfo = new List<object>();

    /// <summary>
    /// Item-grid counterpart of _listHeroEquipInfo. It is handed to _gridInvenItem.Init, and its
    /// Count is used to clear the grid before each item tab is rebuilt.
    /// </summary>
    private List<object> _listInvenEquipInfo = new List<object>();

    /// <summary>
    /// Scratch list that the weapon and defence branches fill with qualifying items so that
    /// SetSortInventory can reorder them before entries are built.
    /// </summary>
    private List<ITEM> m_ListItem = new List<ITEM>();

    /// <summary>
    /// Indoor heroes. They are sorted first and then get the sorted camp heroes appended, giving
    /// the order in which the hero grid shows entries.
    /// </summary>
    private List<clHeroInfo> m_listHeroInfo = new List<clHeroInfo>();

    private List<clHeroInfo> m_listHeroInfo_Camp = new List<clHeroInfo>();

    /// <summary>
    /// Values 0 to 3 double as tab indexes into _btnSort. eMax names no tab, and _onSort has no
    /// case for it.
    /// </summary>
    public enum eINVEN_STATE
    {
        eHero,
        eWeapon,
        eDefence,
        eAccessory,
        eMax
    }

    /// <summary>
    /// The order matters. _init stores the owning form used later by the item click callbacks,
    /// _bindUIControls fills _btnSort through ref parameters, and _bindUIEvents can only attach
    /// handlers once those buttons exist.
    /// </summary>
    public void Init(UIForm form)
    {
        _init(form);
        _bindUIControls(form);
        _bindUIEvents(form);
    }

    private void _init(UIForm form)
    {
        // Sets the inherited slide positions: 1170 units along x for _vBasePos and the origin for
        // _vTargerPos.
        _vBasePos = new Vector3(1170f, 0f, 0f);
        _vTargerPos = new Vector3(0f, 0f, 0f);
        // Cast to the concrete evolution form. Its SetSelectItem and SetSelectItem_byITEM receive
        // the player's item choice.
        _uiSmithyEvolution = (form as UISmithy_Evolution);
        _objHeroEquipItem = (Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/Smithy_Hero_Equip") as GameObject);
        _objInvenEquipItem = (Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/InventoryItem") as GameObject);
    }

    private void _bindUIControls(UIForm form)
    {
        // The move panel is bound first because every later lookup searches beneath _trMovePanel.
        form.BindControl(ref _trMovePanel, "DLG_Fusion_Inven");
        form.BindControl(_trMovePanel, ref _btnSort[0], "Btn_Fusion_Inven_Hero", 0);
        form.BindControl(_trMovePanel, ref _tgSort[0], "Btn_Fusion_Inven_Hero", 0);
        form.BindControl(_trMovePanel, ref _btnSort[1], "Btn_Fusion_Inven_Weapon", 0);
        form.BindControl(_trMovePanel, ref _btnSort[2], "Btn_Fusion_Inven_Shield", 0);
        form.BindControl(_trMovePanel, ref _btnSort[3], "Btn_Fusion_Inven_Accessory", 0);
        form.BindControl(_trMovePanel, ref _svEquipItem, "Scroll View_Hero", 0);
        form.BindControl(_trMovePanel, ref _gridEquipItem, "Grid_InventoryHero", 0);
        form.BindControl(_trMovePanel, ref _svInvenItem, "Slot List_Item", 0);
        form.BindControl(_trMovePanel, ref _gridInvenItem, "Grid_InventoryItem", 0);
    }

    private void _bindUIEvents(UIForm form)
    {
        // Each tab button calls its own handler. There is no handler for eMax.
        form.BindEvent(_btnSort[0], new EventDelegate.Callback(this._onSortHero));
        form.BindEvent(_btnSort[1], new EventDelegate.Callback(this._onSortWeapon));
        form.BindEvent(_btnSort[2], new EventDelegate.Callback(this._onSortDefence));
        form.BindEvent(_btnSort[3], new EventDelegate.Callback(this._onSortAccessory));
    }

    /// <summary>
    /// Forces the state to a value other than eHero so the early return in _onSortHero does not
    /// fire. For example, reopening the screen while the state is still eHero would otherwise skip
    /// the rebuild and leave a stale hero list.
    /// </summary>
    public void Initialize()
    {
        _eInvenState = UISmithy_Evolution_EquipItemList.eINVEN_STATE.eDefence;
        _onSortHero();
    }

    /// <summary>
    /// Tab handler pattern, the same in all four: ignore the click if the tab is already active,
    /// otherwise store the new state, rebuild the list and restyle the buttons.
    /// </summary>
    private void _onSortHero()
    {
        if (_eInvenState == UISmithy_Evolution_EquipItemList.eINVEN_STATE.eHero)
        {
            return;
        }
        _eInvenState = UISmithy_Evolution_EquipItemList.eINVEN_STATE.eHero;
        _onSort(UISmithy_Evolution_EquipItemList.eINVEN_STATE.eHero);
        _setSelectButton(UISmithy_Evolution_EquipItemList.eINVEN_STATE.eHero);
        _tgSort[0].value = true;
    }

    private void _onSortWeapon()
    {
        if (_eInvenState == UISmithy_Evolution_EquipItemList.eINVEN_STATE.eWeapon)
        {
            return;
        }
        _eInvenState = UISmithy_Evolution_EquipItemList.eINVEN_STATE.eWeapon;
        _onSort(UISmithy_Evolution_EquipItemList.eINVEN_STATE.eWeapon);
        _setSelectButton(UISmithy_Evolution_EquipItemList.eINVEN_STATE.eWeapon);
    }

    private void _onSortDefence()
    {
        if (_eInvenState == UISmithy_Evolution_EquipItemList.eINVEN_STATE.eDefence)
        {
            return;
        }
        _eInvenState = UISmithy_Evolution_EquipItemList.eINVEN_STATE.eDefence;
        _onSort(UISmithy_Evolution_EquipItemList.eINVEN_STATE.eDefence);
        _setSelectButton(UISmithy_Evolution_EquipItemList.eINVEN_STATE.eDefence);
    }

    private void _onSortAccessory()
    {
        if (_eInvenState == UISmithy_Evolution_EquipItemList.eINVEN_STATE.eAccessory)
        {
            return;
        }
        _eInvenState = UISmithy_Evolution_EquipItemList.eINVEN_STATE.eAccessory;
        _onSort(UISmithy_Evolution_EquipItemList.eINVEN_STATE.eAccessory);
        _setSelectButton(UISmithy_Evolution_EquipItemList.eINVEN_STATE.eAccessory);
    }

    /// <summary>
    /// Rebuilds the list for one tab. It shows the right scroll view, clears the previous grid
    /// entries, collects and orders the data, inserts new entries at index 0, centres on the first
    /// one and resets the scrollbar.
    /// </summary>
    private void _onSort(UISmithy_Evolution_EquipItemList.eINVEN_STATE sortState)
    {
        switch (sortState)
        {
            case UISmithy_Evolution_EquipItemList.eINVEN_STATE.eHero:
                {
                    _svEquipItem.gameObject.SetActive(true);
                    _svInvenItem.gameObject.SetActive(false);
                    // Removes as many entries as the grid's list currently holds, so a rebuild
                    // does not stack new entries on top of old ones.
                    if (_gridEquipItem != null && _listHeroEquipInfo.Count > 0)
                    {
                        _gridEquipItem.RemoveRange(0, _listHeroEquipInfo.Count);
                    }
                    List<object> list = new List<object>();
                    m_listHeroInfo.Clear();
                    m_listHeroInfo_Camp.Clear();
                    // Scans hero inventory slots 0 to 99. Empty slots, where the lookup returns
                    // null, Kind is 0 or the ID is 0, are skipped.
                    for (short num = 0; num < 100; num = (short)(num + 1))
                    {
                        clHeroInfo heroInfoByIndex = User.Instance.HerosInvetory.GetHeroInfoByIndex(num);
                        if (heroInfoByIndex != null)
                        {
                            if (heroInfoByIndex.Kind != 0 && heroInfoByIndex.i64HeroID != 0L)
                            {
                                // Only indoor and camp heroes are listed, and any other position
                                // type is dropped. With indoor heroes A and B and camp hero C, the
                                // result after sorting is A and B in sorted order followed by C.
                                if (heroInfoByIndex.GetHeroPosType() == eHEROPOSTYPE.HERO_POST_TYPE_INDOOR)
                                {
                                    m_listHeroInfo.Add(heroInfoByIndex);
                                }
                                else if (heroInfoByIndex.GetHeroPosType() == eHEROPOSTYPE.CAMP)
                                {
                                    m_listHeroInfo_Camp.Add(heroInfoByIndex);
                                }
                            }
                        }
                    }
                    // Sorting is skipped for lists of zero or one element, where the order cannot
                    // change.
                    if (m_listHeroInfo.Count > 1)
                    {
                        m_listHeroInfo.Sort(new Comparison<clHeroInfo>(MelreLix.SortUtility.SortByHeroInfo));
                    }
                    if (m_listHeroInfo_Camp.Count > 1)
                    {
                        m_listHeroInfo_Camp.Sort(new Comparison<clHeroInfo>(MelreLix.SortUtility.SortByHeroInfo));
                    }
                    for (int i = 0; i < m_listHeroInfo_Camp.Count; i++)
                    {
                        m_listHeroInfo.Add(m_listHeroInfo_Camp[i]);
                    }
                    for (int j = 0; j < m_listHeroInfo.Count; j++)
                    {
                        // Each hero entry carries only the hero ID and the evolution indoor
                        // position. The hero data itself is left to the HeroEquipItemInfo prefab.
                        HeroEquipItemInfo.clEquipItemInfo clEquipItemInfo = new HeroEquipItemInfo.clEquipItemInfo();
                        clEquipItemInfo.SerialNum = m_listHeroInfo[j].i64HeroID;
                        clEquipItemInfo.IndoorPos = HeroEquipItemInfo.eIndoorPos.eEvolution;
                        list.Add(clEquipItemInfo);
                    }
                    if (_gridEquipItem != null)
                    {
                        // Init with the backing list and prefab comes before InsertRange, and
                        // CenterOnTarget(0) then brings the first hero into view.
                        _gridEquipItem.Init(_listHeroEquipInfo, _objHeroEquipItem);
                        _gridEquipItem.InsertRange(0, list);
                        _gridEquipItem.CenterOnTarget(0, true);
                    }
                    _initScrollView(_svEquipItem);
                    break;
                }
            case UISmithy_Evolution_EquipItemList.eINVEN_STATE.eWeapon:
                {
                    // The weapon, defence and accessory branches all start from the items in the
                    // INVEN_EQUIPMENT position type.
                    ITEM[] itemsByItemPosType = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT);
                    _svEquipItem.gameObject.SetActive(false);
                    _svInvenItem.gameObject.SetActive(true);
                    if (_gridInvenItem != null && _listInvenEquipInfo.Count > 0)
                    {
                        _gridInvenItem.RemoveRange(0, _listInvenEquipInfo.Count);
                    }
                    List<object> list2 = new List<object>();
                    m_ListItem.Clear();
                    for (int k = 0; k < itemsByItemPosType.Length; k++)
                    {
                        // An item qualifies only if it has a positive ID, a byItemRank of at least
                        // 15, item info that exists, the weapon rank type and a positive evolution
                        // group. Its EVOL group link must also exist with a positive
                        // i16MakeEvolutionGroup. Failing any check drops the item silently.
                        if (itemsByItemPosType[k].i64ItemID > 0L)
                        {
                            if (itemsByItemPosType[k].byItemRank >= 15)
                            {
                                ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(itemsByItemPosType[k].i32ItemUnique);
                                if (itemInfo != null)
                                {
                                    if (itemInfo.i16EvolutionGroup > 0)
                                    {
                                        if (itemInfo.GetItemRankType() == eITEM_RANK_TYPE.WEAPON)
                                        {
                                            NrTableItem_Evolution_Group_Link item_Evolution_Group_Link = NrTSingleton<TableItem_Evolution_Group_Link>.Instance.GetItem_Evolution_Group_Link(itemInfo.i16EvolutionGroup, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
                                            if (item_Evolution_Group_Link != null)
                                            {
                                                if (item_Evolution_Group_Link.i16MakeEvolutionGroup > 0)
                                                {
                                                    m_ListItem.Add(itemsByItemPosType[k]);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Reorders the collected items before entries are built, so the grid shows
                    // them in the inventory's sort order.
                    User.Instance.ItemInventory.SetSortInventory(m_ListItem);
                    for (int l = 0; l < m_ListItem.Count; l++)
                    {
                        UIInventory_Item.InventoryItemInfo inventoryItemInfo = new UIInventory_Item.InventoryItemInfo();
                        inventoryItemInfo.clItem.AddItem(m_ListItem[l]);
                        // Both equip flags are cleared for every entry. OnClick sends the clicked
                        // entry to the evolution form for selection.
                        inventoryItemInfo.bIsNotEquip = false;
                        inventoryItemInfo.bIsEquipItem = false;
                        inventoryItemInfo.OnClick = new UIInventory_Item.ClickCallback(_uiSmithyEvolution.SetSelectItem);
                        list2.Add(inventoryItemInfo);
                    }
                    if (_gridInvenItem != null)
                    {
                        _gridInvenItem.Init(_listInvenEquipInfo, _objInvenEquipItem);
                        _gridInvenItem.InsertRange(0, list2);
                        _gridInvenItem.CenterOnTarget(0, true);
                    }
                    _initScrollView(_svInvenItem);
                    break;
                }
            case UISmithy_Evolution_EquipItemList.eINVEN_STATE.eDefence:
                {
                    _svEquipItem.gameObject.SetActive(false);
                    _svInvenItem.gameObject.SetActive(true);
                    if (_gridInvenItem != null && _listInvenEquipInfo.Count > 0)
                    {
                        _gridInvenItem.RemoveRange(0, _listInvenEquipInfo.Count);
                    }
                    List<object> list3 = new List<object>();
                    // Same filter as the weapon branch except that it requires the DEFENSE rank
                    // type. It also tests the rank type before the evolution group, which gives
                    // the same result because every check must pass.
                    m_ListItem.Clear();
                    ITEM[] itemsByItemPosType2 = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT);
                    for (int m = 0; m < itemsByItemPosType2.Length; m++)
                    {
                        if (itemsByItemPosType2[m].i64ItemID > 0L)
                        {
                            if (itemsByItemPosType2[m].byItemRank >= 15)
                            {
                                ITEM_INFO itemInfo2 = NrTSingleton<ItemManager>.Instance.GetItemInfo(itemsByItemPosType2[m].i32ItemUnique);
                                if (itemInfo2 != null)
                                {
                                    if (itemInfo2.GetItemRankType() == eITEM_RANK_TYPE.DEFENSE)
                                    {
                                        if (itemInfo2.i16EvolutionGroup > 0)
                                        {
                                            NrTableItem_Evolution_Group_Link item_Evolution_Group_Link2 = NrTSingleton<TableItem_Evolution_Group_Link>.Instance.GetItem_Evolution_Group_Link(itemInfo2.i16EvolutionGroup, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
                                            if (item_Evolution_Group_Link2 != null)
                                            {
                                                if (item_Evolution_Group_Link2.i16MakeEvolutionGroup > 0)
                                                {
                                                    m_ListItem.Add(itemsByItemPosType2[m]);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    User.Instance.ItemInventory.SetSortInventory(m_ListItem);
                    for (int n = 0; n < m_ListItem.Count; n++)
                    {
                        UIInventory_Item.InventoryItemInfo inventoryItemInfo2 = new UIInventory_Item.InventoryItemInfo();
                        inventoryItemInfo2.clItem.AddItem(m_ListItem[n]);
                        inventoryItemInfo2.bIsNotEquip = false;
                        inventoryItemInfo2.bIsEquipItem = false;
                        inventoryItemInfo2.OnClick = new UIInventory_Item.ClickCallback(_uiSmithyEvolution.SetSelectItem);
                        list3.Add(inventoryItemInfo2);
                    }
                    if (_gridInvenItem != null)
                    {
                        _gridInvenItem.Init(_listInvenEquipInfo, _objInvenEquipItem);
                        _gridInvenItem.InsertRange(0, list3);
                        _gridInvenItem.CenterOnTarget(0, true);
                    }
                    _initScrollView(_svInvenItem);
                    break;
                }
            case UISmithy_Evolution_EquipItemList.eINVEN_STATE.eAccessory:
                {
                    // Applies the same filter for the ACCESSORY rank type. Unlike the weapon and
                    // defence branches, it builds entries directly inside the loop without going
                    // through m_ListItem or SetSortInventory, so accessories appear in the order
                    // the inventory returns them.
                    ITEM[] itemsByItemPosType3 = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT);
                    _svEquipItem.gameObject.SetActive(false);
                    _svInvenItem.gameObject.SetActive(true);
                    if (_gridInvenItem != null && _listInvenEquipInfo.Count > 0)
                    {
                        _gridInvenItem.RemoveRange(0, _listInvenEquipInfo.Count);
                    }
                    List<object> list4 = new List<object>();
                    for (int num2 = 0; num2 < itemsByItemPosType3.Length; num2++)
                    {
                        if (itemsByItemPosType3[num2].i64ItemID > 0L)
                        {
                            if (itemsByItemPosType3[num2].byItemRank >= 15)
                            {
                                ITEM_INFO itemInfo3 = NrTSingleton<ItemManager>.Instance.GetItemInfo(itemsByItemPosType3[num2].i32ItemUnique);
                                if (itemInfo3 != null)
                                {
                                    if (itemInfo3.GetItemRankType() == eITEM_RANK_TYPE.ACCESSORY)
                                    {
                                        if (itemInfo3.i16EvolutionGroup > 0)
                                        {
                                            NrTableItem_Evolution_Group_Link item_Evolution_Group_Link3 = NrTSingleton<TableItem_Evolution_Group_Link>.Instance.GetItem_Evolution_Group_Link(itemInfo3.i16EvolutionGroup, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
                                            if (item_Evolution_Group_Link3 != null)
                                            {
                                                if (item_Evolution_Group_Link3.i16MakeEvolutionGroup > 0)
                                                {
                                                    UIInventory_Item.InventoryItemInfo inventoryItemInfo3 = new UIInventory_Item.InventoryItemInfo();
                                                    inventoryItemInfo3.clItem.AddItem(itemsByItemPosType3[num2]);
                                                    inventoryItemInfo3.bIsNotEquip = false;
                                                    inventoryItemInfo3.bIsEquipItem = false;
                                                    inventoryItemInfo3.OnClick = new UIInventory_Item.ClickCallback(_uiSmithyEvolution.SetSelectItem);
                                                    list4.Add(inventoryItemInfo3);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (_gridInvenItem != null)
                    {
                        _gridInvenItem.Init(_listInvenEquipInfo, _objInvenEquipItem);
                        _gridInvenItem.InsertRange(0, list4);
                        _gridInvenItem.CenterOnTarget(0, true);
                    }
                    _initScrollView(_svInvenItem);
                    break;
                }
        }
    }

    /// <summary>
    /// Refreshes the scrollbars after the grid content changes. It then makes the vertical bar
    /// fully opaque and sets its value to 0, alongside CenterOnTarget(0) showing the first entry. A
    /// null view is ignored.
    /// </summary>
    private void _initScrollView(UIScrollViewEx uiScrollViewEx)
    {
        if (uiScrollViewEx != null)
        {
            uiScrollViewEx.UpdateScrollbars(true);
            uiScrollViewEx.verticalScrollBar.alpha = 1f;
            uiScrollViewEx.verticalScrollBar.value = 0f;
        }
    }

    /// <summary>
    /// Uses the selected-tab sprite for the button whose index equals the state and the normal
    /// sprite for all others, across all four sprite states. If called with eMax (4), no button
    /// would match and all would show as unselected.
    /// </summary>
    private void _setSelectButton(UISmithy_Evolution_EquipItemList.eINVEN_STATE invenState)
    {
        for (int i = 0; i < _btnSort.Length; i++)
        {
            if (i == (int)invenState)
            {
                _btnSort[i].normalSprite = "Win_B_BasicTab_s";
                _btnSort[i].hoverSprite = "Win_B_BasicTab_s";
                _btnSort[i].pressedSprite = "Win_B_BasicTab_s";
                _btnSort[i].disabledSprite = "Win_B_BasicTab_s";
            }
            else
            {
                _btnSort[i].normalSprite = "Win_B_BasicTab_n";
                _btnSort[i].hoverSprite = "Win_B_BasicTab_n";
                _btnSort[i].pressedSprite = "Win_B_BasicTab_n";
                _btnSort[i].disabledSprite = "Win_B_BasicTab_n";
            }
        }
    }

    /// <summary>
    /// Jumps to a target chosen elsewhere. A positive hero ID opens the hero tab and passes _Item
    /// to that hero's entry. Any other ID switches to the tab that matches the item's rank type and
    /// selects that exact item in the evolution form.
    /// </summary>
    public void ShortCutEvolution(long i64HeroID, ITEM _Item)
    {
        if (i64HeroID > 0L)
        {
            // If the hero tab is already active, this returns early and the existing entries are
            // searched without a rebuild.
            _onSortHero();
            for (int i = 0; i < _listHeroEquipInfo.Count; i++)
            {
                HeroEquipItemInfo.clEquipItemInfo clEquipItemInfo = (HeroEquipItemInfo.clEquipItemInfo)_listHeroEquipInfo[i];
                // Entries are skipped when their _HeroEquipItemInfo is null by Unity's object
                // comparison. The first entry whose SerialNum equals the hero ID receives
                // ShortCutItem and ends the search.
                if (clEquipItemInfo != null && !(clEquipItemInfo._HeroEquipItemInfo == null))
                {
                    if (clEquipItemInfo.SerialNum == i64HeroID)
                    {
                        clEquipItemInfo._HeroEquipItemInfo.ShortCutItem(_Item);
                        break;
                    }
                }
            }
        }
        else
        {
            // When no item info is found, neither a tab switch nor a selection happens, but the
            // shortcut info below is still reset.
            ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item.i32ItemUnique);
            if (itemInfo != null)
            {
                // A rank type other than weapon, defence or accessory leaves the current tab
                // unchanged, yet the item search below still runs.
                switch (itemInfo.GetItemRankType())
                {
                    case eITEM_RANK_TYPE.WEAPON:
                        {
                            _onSortWeapon();
                            break;
                        }
                    case eITEM_RANK_TYPE.DEFENSE:
                        {
                            _onSortDefence();
                            break;
                        }
                    case eITEM_RANK_TYPE.ACCESSORY:
                        {
                            _onSortAccessory();
                            break;
                        }
                }
                // The item is looked up again among all items of its item type, matched by
                // i64ItemID, and the first match is passed to SetSelectItem_byITEM. Null slots are
                // skipped.
                ITEM[] allTypeItemsByItemType = User.Instance.ItemInventory.GetAllTypeItemsByItemType(itemInfo.eItemType);
                if (allTypeItemsByItemType != null)
                {
                    for (int j = 0; j < allTypeItemsByItemType.Length; j++)
                    {
                        if (allTypeItemsByItemType[j] != null)
                        {
                            if (allTypeItemsByItemType[j].i64ItemID == _Item.i64ItemID)
                            {
                                _uiSmithyEvolution.SetSelectItem_byITEM(allTypeItemsByItemType[j]);
                                break;
                            }
                        }
                    }
                }
            }
        }
        // Runs on every path, whether or not a hero or item was found, so the stored shortcut
        // target is reset after each call.
        User.Instance.ShortCutInfo.Init();
    }
}
