/*
 * Builds the scrollable list of craftable items inside the forge make form, filtered by an
 * item-type tab and a grade tab. Init must run first: it binds the panel's controls, wires the
 * close and tab buttons, and loads the row prefab used by the grid. Each tab click updates one
 * filter and then calls _onSortType, which rebuilds the grid from the production table using both
 * the current type and the current grade. Every row gets _onMakeItem as its callback. That
 * callback sends a make-start request for the slot index given earlier through SetSlotIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.COMMON;
using foundation;

public class UIAgit_ItemMake_MovePanel : CMovePanel
{
    //View
    private UIButton _btnClose;
    private UIScrollViewEx _svMakeItem;
    private ScrollGrid.CustomGrid _gridMakeItem;
    // MakeItem
    private List<System.Object> _listItemInfo = new List<System.Object>();
    /// <summary>
    /// Row prefab loaded once in _init and passed to the grid on every rebuild.
    /// </summary>
    private GameObject _objListItem;

    /// <summary>
    /// Type tabs. Each member's numeric value is the index into the type button and sprite arrays,
    /// and eMax sets their length.
    /// </summary>
    public enum eSortItemType
    {
        eAll,
        eWeapon,
        eArmor,
        eAccesory,
        eMax,
    }
    /// <summary>
    /// Current type filter, kept so that a grade tab can rebuild the list without changing the
    /// type.
    /// </summary>
    private eSortItemType _eSortItemType;

    // Sort Item Type
    private UIButton[] _btnSortItemType = new UIButton[(int)eSortItemType.eMax];
    private UISprite[] _spSortItemType = new UISprite[(int)eSortItemType.eMax];

    // Sort Item Grade
    public enum eSortItemGrade
    {
        /// <summary>
        /// Grade tabs. A member's value plus one is the grade sent to the production table, so
        /// eGrade_1 asks for grade 1 and eGrade_6 for grade 6.
        /// </summary>
        eGrade_1,
        eGrade_2,
        eGrade_3,
        eGrade_4,
        eGrade_5,
        eGrade_6,
        eMax
    }
    /// <summary>
    /// Current grade filter, kept so that a type tab rebuilds with the grade already chosen.
    /// </summary>
    private eSortItemGrade _eSortItemGrade;

    private UIButton[] _btnSortItemRank = new UIButton[(int)eSortItemGrade.eMax];
    private UISprite[] _spSortItemRank = new UISprite[(int)eSortItemGrade.eMax];

    // 클릭한 패널의 index
    private byte _bySlotIndex;

    public void Init(UIForm form)
    {
        // Controls must be bound before events are wired, because BindEvent receives the button
        // fields that _bindUIControls fills.
        _bindUIControls(form);
        _bindUIEvents(form);
        _init(form);
    }
    void _bindUIControls(UIForm form)
    {
        // Every later lookup searches under this transform, so it has to be bound first.
        form.BindControl(ref _trMovePanel, "DLG_forge_Make");
        form.BindControl(_trMovePanel, ref _btnClose, "Button_Close");
        form.BindControl(_trMovePanel, ref _svMakeItem, "Slot List");
        form.BindControl(_trMovePanel, ref _gridMakeItem, "Grid_MakeList");

        form.BindControl(_trMovePanel, ref _btnSortItemType[(int)eSortItemType.eAll], "Btn_Tab_All");
        form.BindControl(_trMovePanel, ref _btnSortItemType[(int)eSortItemType.eWeapon], "Btn_Tab_Weapon");
        form.BindControl(_trMovePanel, ref _btnSortItemType[(int)eSortItemType.eArmor], "Btn_Tab_Armor");
        form.BindControl(_trMovePanel, ref _btnSortItemType[(int)eSortItemType.eAccesory], "Btn_Tab_Accesory");

        form.BindControl(_trMovePanel, ref _spSortItemType[(int)eSortItemType.eAll], "Btn_Tab_All_BG");
        form.BindControl(_trMovePanel, ref _spSortItemType[(int)eSortItemType.eWeapon], "Btn_Tab_Weapon_BG");
        form.BindControl(_trMovePanel, ref _spSortItemType[(int)eSortItemType.eArmor], "Btn_Tab_Armor_BG");
        form.BindControl(_trMovePanel, ref _spSortItemType[(int)eSortItemType.eAccesory], "Btn_Tab_Accesory_BG");

        form.BindControl(_trMovePanel, ref _btnSortItemRank[(int)eSortItemGrade.eGrade_1], "Btn_Making_List_Star_1");
        form.BindControl(_trMovePanel, ref _btnSortItemRank[(int)eSortItemGrade.eGrade_2], "Btn_Making_List_Star_2");
        form.BindControl(_trMovePanel, ref _btnSortItemRank[(int)eSortItemGrade.eGrade_3], "Btn_Making_List_Star_3");
        form.BindControl(_trMovePanel, ref _btnSortItemRank[(int)eSortItemGrade.eGrade_4], "Btn_Making_List_Star_4");
        form.BindControl(_trMovePanel, ref _btnSortItemRank[(int)eSortItemGrade.eGrade_5], "Btn_Making_List_Star_5");
        form.BindControl(_trMovePanel, ref _btnSortItemRank[(int)eSortItemGrade.eGrade_6], "Btn_Making_List_Star_6");

        form.BindControl(_trMovePanel, ref _spSortItemRank[(int)eSortItemGrade.eGrade_1], "Background_Star_1_BG");
        form.BindControl(_trMovePanel, ref _spSortItemRank[(int)eSortItemGrade.eGrade_2], "Background_Star_2_BG");
        form.BindControl(_trMovePanel, ref _spSortItemRank[(int)eSortItemGrade.eGrade_3], "Background_Star_3_BG");
        form.BindControl(_trMovePanel, ref _spSortItemRank[(int)eSortItemGrade.eGrade_4], "Background_Star_4_BG");
        form.BindControl(_trMovePanel, ref _spSortItemRank[(int)eSortItemGrade.eGrade_5], "Background_Star_5_BG");
        form.BindControl(_trMovePanel, ref _spSortItemRank[(int)eSortItemGrade.eGrade_6], "Background_Star_6_BG");
    }
    void _bindUIEvents(UIForm form)
    {
        form.BindEvent(_btnClose, _onClickClose);

        // Sort
        form.BindEvent(_btnSortItemType[(int)eSortItemType.eAll], _onSortAll);
        form.BindEvent(_btnSortItemType[(int)eSortItemType.eWeapon], _onSortWeapon);
        form.BindEvent(_btnSortItemType[(int)eSortItemType.eArmor], _onSortArmor);
        form.BindEvent(_btnSortItemType[(int)eSortItemType.eAccesory], _onSortAccesory);

        // SortRank
        form.BindEvent(_btnSortItemRank[(int)eSortItemGrade.eGrade_1], _onSortRank_1);
        form.BindEvent(_btnSortItemRank[(int)eSortItemGrade.eGrade_2], _onSortRank_2);
        form.BindEvent(_btnSortItemRank[(int)eSortItemGrade.eGrade_3], _onSortRank_3);
        form.BindEvent(_btnSortItemRank[(int)eSortItemGrade.eGrade_4], _onSortRank_4);
        form.BindEvent(_btnSortItemRank[(int)eSortItemGrade.eGrade_5], _onSortRank_5);
        form.BindEvent(_btnSortItemRank[(int)eSortItemGrade.eGrade_6], _onSortRank_6);
    }

    void _init(UIForm form)
    {
        // Because of the as cast, the prefab field is null when the resource is missing or is not
        // a GameObject.
        _objListItem = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/Agit_Forge_MakeList") as GameObject;
    }

    void _onClickClose()
    {
        // Closes the whole make form by its name, not only this panel.
        UIFormManager.Instance.CloseUIForm<UIAgit_ItemMake>("Agit_Menu_Forge_Make");
    }

    /// <summary>
    /// Resets both filters. The type tabs are only redrawn here. The grid is rebuilt once, through
    /// _onSortRank_1, which uses the type just reset to eAll.
    /// </summary>
    public void Initialize()
    {
        _eSortItemType = eSortItemType.eAll;
        _eSortItemGrade = eSortItemGrade.eGrade_1;
        
        _changeButtonItemType(eSortItemType.eAll);
        _onSortRank_1();
    }

    /// <summary>
    /// Must be called before a row's make button is used, because _onMakeItem sends this value.
    /// Until then the field keeps its previous value, or 0 on a new instance.
    /// </summary>
    public void SetSlotIndex(byte bySlotIndex)
    {
        _bySlotIndex = bySlotIndex;
    }

    /// <summary>
    /// Each type tab redraws the tab highlights and then rebuilds the list with the grade that is
    /// already selected.
    /// </summary>
    void _onSortAll()
    {
        _changeButtonItemType(eSortItemType.eAll);

        _onSortType(eSortItemType.eAll);
    }
    void _onSortWeapon()
    {
        _changeButtonItemType(eSortItemType.eWeapon);

        _onSortType(eSortItemType.eWeapon);
    }
    void _onSortArmor()
    {
        _changeButtonItemType(eSortItemType.eArmor);

        _onSortType(eSortItemType.eArmor);
    }
    void _onSortAccesory()
    {
        _changeButtonItemType(eSortItemType.eAccesory);

        _onSortType(eSortItemType.eAccesory);
    }
    /// <summary>
    /// Rebuilds the grid for one type at the current grade. It removes the old rows, collects
    /// production entries for every making skill type in the tab's range, turns each entry into row
    /// data, and inserts the rows at the top.
    /// </summary>
    void _onSortType(eSortItemType sortItemType)
    {
        _eSortItemType = sortItemType;

        if (_gridMakeItem != null)
        {
            // The number of rows removed is the count of _listItemInfo, the list passed to the
            // grid's Init.
            _gridMakeItem.RemoveRange(0, _listItemInfo.Count);
        }

        List<System.Object> listItemInfo = new List<System.Object>();

        eMAKE_SKILL_TYPE eMakeStart = eMAKE_SKILL_TYPE.NONE;
        eMAKE_SKILL_TYPE eMakeEnd = eMAKE_SKILL_TYPE.NONE;

        // The ranges are inclusive bounds over the numeric order of eMAKE_SKILL_TYPE, and every
        // value between the bounds is queried, so that enum's declaration order decides what each
        // tab shows. A type with no case keeps NONE for both bounds and queries NONE once.
        switch (sortItemType)
        {
            case eSortItemType.eAll:
                eMakeStart = eMAKE_SKILL_TYPE.MAKE_HELMET;
                eMakeEnd = eMAKE_SKILL_TYPE.MAKE_WEAPON_STAFF;
                break;
            case eSortItemType.eWeapon:
                eMakeStart = eMAKE_SKILL_TYPE.MAKE_WEAPON_SWORD;
                eMakeEnd = eMAKE_SKILL_TYPE.MAKE_WEAPON_STAFF;
                break;
            case eSortItemType.eArmor:
                eMakeStart = eMAKE_SKILL_TYPE.MAKE_HELMET;
                eMakeEnd = eMAKE_SKILL_TYPE.MAKE_BOOTS;
                break;
            case eSortItemType.eAccesory:
                eMakeStart = eMAKE_SKILL_TYPE.MAKE_ACCESSORY;
                eMakeEnd = eMAKE_SKILL_TYPE.MAKE_ACCESSORY;
                break;
        }

        List<NrTableItem_Production> listItemProduction = new List<NrTableItem_Production>();

        for (int i = (int)eMakeStart; i <= (int)eMakeEnd; ++i)
        {
            // The grade sent is the selected enum value plus one. For example, with eGrade_3
            // selected each skill type in the range is asked for its grade 3 productions.
            List<NrTableItem_Production> tableItemList = NrTSingleton<TableItem_Production>.Instance.GetItem_ProductionsByMakingSkillType((eMAKE_SKILL_TYPE)i, (byte)((int)_eSortItemGrade + 1));
            if (tableItemList != null)
            {
                for (int j = 0; j < tableItemList.Count; ++j)
                {
                    // The Contains check drops entries returned for more than one skill type in
                    // the range, so each production appears once; comparison uses the list's
                    // default equality.
                    if (!listItemProduction.Contains(tableItemList[j]))
                    {
                        listItemProduction.Add(tableItemList[j]);
                    }
                }
            }
        }

        for (int i = 0; i < listItemProduction.Count; ++i)
        {
            if (listItemProduction[i] != null)
            {
                UIAgit_ItemMakeList.Agit_MakeListInfo agitMakeListInfo = new UIAgit_ItemMakeList.Agit_MakeListInfo();
                agitMakeListInfo.ItemUnique = listItemProduction[i].i32ItemUnique;
                // Material j goes to AgitMaterial[j], so a production with more than five
                // materials would index past the fixed array. A null material leaves that slot as
                // the constructor created it.
                for (int j = 0; j < listItemProduction[i]._MaterialItem.Length; ++j)
                {
                    if (listItemProduction[i]._MaterialItem[j] != null)
                    {
                        agitMakeListInfo.AgitMaterial[j].ItemUnique = listItemProduction[i]._MaterialItem[j].i32ItemUnique;
                        agitMakeListInfo.AgitMaterial[j].ItemCount = listItemProduction[i]._MaterialItem[j].i64ItemNum;
                        // MakeSkillType and OnMake are set only when at least one material is
                        // non-null. A row without materials keeps a null OnMake, so its make click
                        // passes the check and then does nothing.
                        agitMakeListInfo.MakeSkillType = listItemProduction[i].eMakeSkillType;
                        agitMakeListInfo.AgitMaterial[j].ListOrder = (byte)j;
                        agitMakeListInfo.AgitMaterial[j].TypeGroup = (byte)listItemProduction[i].i16MakeGroup;
                        agitMakeListInfo.OnMake = _onMakeItem;
                    }
                }
                listItemInfo.Add(agitMakeListInfo);
            }
        }

        if (_gridMakeItem != null)
        {
            // The grid is re-initialised with its list and the row prefab on each rebuild, and the
            // new rows are then inserted starting at index 0.
            _gridMakeItem.Init(_listItemInfo, _objListItem);
            _gridMakeItem.InsertRange(0, listItemInfo);
            // Centers the grid on row 0, and the scroll view's position is reset right after each
            // rebuild.
            _gridMakeItem.CenterOnTarget(0, true);
        }

        _svMakeItem.ResetPosition();
    }

    /// <summary>
    /// The selected tab gets the "_s" sprite on its background and on all three button states, and
    /// every other tab gets "_n", so a tab looks the same whether hovered or pressed.
    /// </summary>
    void _changeButtonItemType(eSortItemType sortItemType)
    {
        for (int i = 0; i < (int)eSortItemType.eMax; ++i)
        {
            if (i == (int)sortItemType)
            {
                _spSortItemType[i].spriteName = "Win_B_BasicTab_s";
                _btnSortItemType[i].normalSprite = "Win_B_BasicTab_s";
                _btnSortItemType[i].hoverSprite = "Win_B_BasicTab_s";
                _btnSortItemType[i].pressedSprite = "Win_B_BasicTab_s";
            }
            else
            {
                _spSortItemType[i].spriteName = "Win_B_BasicTab_n";
                _btnSortItemType[i].normalSprite = "Win_B_BasicTab_n";
                _btnSortItemType[i].hoverSprite = "Win_B_BasicTab_n";
                _btnSortItemType[i].pressedSprite = "Win_B_BasicTab_n";
            }
        }
    }

    /// <summary>
    /// Each grade tab redraws the grade highlights and then rebuilds the list through _onSortRank.
    /// </summary>
    void _onSortRank_1()
    {
        _changeButtonItemRank(eSortItemGrade.eGrade_1);

        _onSortRank(eSortItemGrade.eGrade_1);
    }
    void _onSortRank_2()
    {
        _changeButtonItemRank(eSortItemGrade.eGrade_2);

        _onSortRank(eSortItemGrade.eGrade_2);
    }
    void _onSortRank_3()
    {
        _changeButtonItemRank(eSortItemGrade.eGrade_3);

        _onSortRank(eSortItemGrade.eGrade_3);
    }
    void _onSortRank_4()
    {
        _changeButtonItemRank(eSortItemGrade.eGrade_4);

        _onSortRank(eSortItemGrade.eGrade_4);
    }
    void _onSortRank_5()
    {
        _changeButtonItemRank(eSortItemGrade.eGrade_5);

        _onSortRank(eSortItemGrade.eGrade_5);
    }
    void _onSortRank_6()
    {
        _changeButtonItemRank(eSortItemGrade.eGrade_6);

        _onSortRank(eSortItemGrade.eGrade_6);
    }

    /// <summary>
    /// Same scheme as the type tabs: "_h" for the selected grade, "_n" for the others.
    /// </summary>
    void _changeButtonItemRank(eSortItemGrade sortItemRank)
    {
        for (int i = 0; i < (int)eSortItemGrade.eMax; ++i)
        {
            if (i == (int)sortItemRank)
            {
                _spSortItemRank[i].spriteName = "Win_B_BasicBtn02_h";
                _btnSortItemRank[i].normalSprite = "Win_B_BasicBtn02_h";
                _btnSortItemRank[i].hoverSprite = "Win_B_BasicBtn02_h";
                _btnSortItemRank[i].pressedSprite = "Win_B_BasicBtn02_h";
            }
            else
            {
                _spSortItemRank[i].spriteName = "Win_B_BasicBtn02_n";
                _btnSortItemRank[i].normalSprite = "Win_B_BasicBtn02_n";
                _btnSortItemRank[i].hoverSprite = "Win_B_BasicBtn02_n";
                _btnSortItemRank[i].pressedSprite = "Win_B_BasicBtn02_n";
            }
        }
    }
    /// <summary>
    /// Only the grade changes and the type filter stays. For example, choosing grade 4 while on the
    /// weapon tab lists grade 4 weapons.
    /// </summary>
    void _onSortRank(eSortItemGrade sortItemGrade)
    {
        _eSortItemGrade = sortItemGrade;

        _onSortType(_eSortItemType);
    }

    /// <summary>
    /// Called by a row that passed its material check. The request sends the skill type and level
    /// from the skill info found for the item's make group, plus the stored slot index and the make
    /// group. Nothing is sent when the production entry or the skill info is missing.
    /// </summary>
    void _onMakeItem(UIAgit_ItemMakeList.Agit_MakeListInfo _uiMakeListInfo)
    {
        NrTableItem_Production productionItem = NrTSingleton<TableItem_Production>.Instance.GetItem_ProductionByItemUnique(_uiMakeListInfo.ItemUnique);
        if (productionItem == null)
            return;

        eMAKE_SKILL_TYPE ItemType = NrTSingleton<TableItem_Material>.Instance.GetItemType(_uiMakeListInfo.ItemUnique);

        NrTableAgit_MakingSkill_Info makingInfo = NrTSingleton<TableAgit_MakingSkill_Info>.Instance.GetAgit_MakingSkill_Info_ByMakeGroup(productionItem.i16MakeGroup);
        if (makingInfo != null)
        {
            NrTSingleton<UIAgit_Manager>.Instance.Send_GS_AGIT_ITEM_MAKE_START_REQ((byte)makingInfo.eAgitMakeSkillType, makingInfo.byLevel, _bySlotIndex, productionItem.i16MakeGroup);
        }
    }
}
