/*
 * Shows the item being evolved in an inventory slot and fills a scroll grid with one row per
 * evolution group in the range its group-link record allows, marking which groups are reachable.
 * Init must run first: it keeps the parent form, sets the slide positions used by the move panel,
 * loads the row prefab and binds the controls, creating the slot's item view once. SetItemInfo
 * then stores the hero serial, shows the item and rebuilds the list. A row click, from the user or
 * the automatic one made by the first evolvable row, passes the chosen group's grade and
 * evolvability to the parent form's SetEvolveMaterial and moves the selection highlight.
 */
using UnityEngine;
using System.Collections.Generic;
using Teldetec.COMMON;

public class UISmithy_Evolution_EvolutionList : CMovePanel
{
    UILabel _lbItemName;    
    Transform _tfInventoryItem;
    UIScrollViewEx _svEvolutionItem;
    ScrollGrid.CustomGrid _gridEvolutionItem;

    UISmithy_Evolution _uiSmithyEvolution;
    GameObject _objEvolutionItem;
    UIInventory_Item _uiInventoryItem;
    /// <summary>
    /// Set by SetItemInfo and passed on unchanged to SetEvolveMaterial when a row is clicked.
    /// </summary>
    long _i64HeroSerialNum;
    /// <summary>
    /// Row whose highlight is on, so it can be switched off when a different row is clicked.
    /// </summary>
    UISmithy_Evolution_EvolveItem _selectedEvolveItem;
    /// <summary>
    /// Backing list handed to the grid in _setEvolvableList; its count says how many old rows to
    /// remove before a rebuild.
    /// </summary>
    List<object> _listEvolutionItemInfo = new List<object>();
    

    // 초기화
    public void Init(UIForm form)
    {
        _init(form);
        _bindUIControls(form);
        _bindUIEvents(form);
    }

    void _init(UIForm form)
    {
        // Precondition: the form must be a UISmithy_Evolution, otherwise this stays null and row
        // clicks have no parent to report to.
        _uiSmithyEvolution = form as UISmithy_Evolution;
        // Off-screen and on-screen positions for the move panel's slide, kept under the base
        // class's names.
        _vBasePos = new Vector3(-920.0f, 0f, 0f);
        _vTargerPos = new Vector3(-358.0f, 0f, 0f);
        // Prefab instantiated by the grid for every evolution row.
        _objEvolutionItem = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/FusibleItemList") as UnityEngine.GameObject;        
    }

    void _bindUIControls(UIForm form)
    {
        // The panel root is bound first because every other control below is looked up under it.
        form.BindControl(ref _trMovePanel, "DLG_Fusion_Item");        
        
        form.BindControl(_trMovePanel, ref _lbItemName, "Label_StrengthItemName");        
        form.BindControl(_trMovePanel, ref _svEvolutionItem, "Scroll View_FusibleItemList");
        form.BindControl(_trMovePanel, ref _gridEvolutionItem, "Grid_FusibleItemList");
        form.BindControl(_trMovePanel, ref _tfInventoryItem, "InventoryItem");

        // The item view is created only once, and only when the slot transform was found.
        if (_uiInventoryItem == null && _tfInventoryItem != null)
        {
            GameObject objInventoryItem = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", _tfInventoryItem);
            objInventoryItem.transform.localPosition = Vector3.zero;
            _uiInventoryItem = objInventoryItem.GetComponent<UIInventory_Item>();
            // Starts the view empty; SetItemInfo makes the same call to clear it.
            _uiInventoryItem.Initialize(eEQUIPITEM_POSTYPE.MAX);
        }
    }

    void _bindUIEvents(UIForm form)
    {
                
    }

    public void SetItemInfo(long i64HeroSerialNum, ITEM clItem)
    {
        // A null item, or one with no table entry, returns early and leaves the previous item and
        // list on screen.
        if (clItem == null)
            return;

        _i64HeroSerialNum = i64HeroSerialNum;

        ITEM_INFO tableItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);
        if (tableItemInfo == null)
            return;
        
        if (_uiInventoryItem != null)
        {
            // A positive table unique shows the item, otherwise the slot is cleared back to its
            // empty state.
            if (tableItemInfo.i32ItemUnique > 0)
            {
                _uiInventoryItem.SetData(clItem, false, false, eEQUIPITEM_POSTYPE.MAX);
            }
            else
            {
                _uiInventoryItem.Initialize(eEQUIPITEM_POSTYPE.MAX);
            }                            
        }
        _lbItemName.text = tableItemInfo.strName;
        _setEvolvableList(clItem);        
    }

    void _setEvolvableList(ITEM clItem)
    {        
        // The item is looked up again so the evolution group comes from the table entry and not
        // from the caller.
        ITEM_INFO tableTargetItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);
        if (tableTargetItemInfo != null)
        {
            NrTableItem_Evolution_Group_Link tableEvolutionGroupLink = foundation.NrTSingleton<TableItem_Evolution_Group_Link>.Instance.GetItem_Evolution_Group_Link(tableTargetItemInfo.i16EvolutionGroup, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
            // With no EVOL link for the item's group, the existing rows are left as they are.
            if (tableEvolutionGroupLink != null)
            {
                // 기존 목록 삭제 
                if (_gridEvolutionItem != null)
                {
                    // Old rows are removed before the new ones are inserted, so repeated calls
                    // never stack lists.
                    _gridEvolutionItem.RemoveRange(0, _listEvolutionItemInfo.Count);
                }

                // 목록의 최대길이만큼 검사

                List<object> listItem = new List<object>();
                NrTableItem_Evolution_Group_Link tableEvolutionGroupLinkTemp = null;

                // Walks every group id from the link's Min to Max inclusive; for example Min 3 and
                // Max 5 checks ids 3, 4 and 5, skipping any id without an evolution info record.
                for (short i = tableEvolutionGroupLink.i16ShowListGroup_Min; i <= tableEvolutionGroupLink.i16ShowListGroup_Max; i++)
                {
                    NrTableItem_Evolution_Info tableEvolveInfo = foundation.NrTSingleton<TableItem_Evolution_Info>.Instance.GetItem_Evolution_Info(i);
                    if (tableEvolveInfo == null)
                        continue;

                    EvolveItemInfo clEvolveItemInfo = new EvolveItemInfo();
                    clEvolveItemInfo.Init();

                    bool bEvolvable = false;
                    bool bEvolveItem_MinValue = false;

                    /////////////////////////////////////////////////////////////
                    // 해당 그룹으로 만들수 있는지 검사
                    tableEvolutionGroupLinkTemp = foundation.NrTSingleton<TableItem_Evolution_Group_Link>.Instance.GetItem_Evolution_Group_Link(i, tableTargetItemInfo.i16EvolutionGroup, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
                    if (tableEvolutionGroupLinkTemp != null)
                    {
                        bEvolvable = true;

                        // Only the first id of the range can be flagged, so at most one row
                        // selects itself when filled.
                        if (i == tableEvolutionGroupLink.i16ShowListGroup_Min)
                        {                            
                            bEvolveItem_MinValue = true;
                        }
                    }

                    // The row keeps the group stored in the info record, which is what the click
                    // callback looks up again.
                    clEvolveItemInfo.i16EvolveGroup = tableEvolveInfo.i16EvolutionGroup;
                    clEvolveItemInfo.isEvolvable = bEvolvable;
                    clEvolveItemInfo.isEvolveList_MinValue = bEvolveItem_MinValue;
                    /////////////////////////////////////////////////////////////

                    string strItemName = foundation.NrTSingleton<TableText>.Instance.GetText(tableEvolveInfo.strNameTextType, tableEvolveInfo.strNameTextKey);
                    // Evolvable rows get the [FAFAFA] tag and interface text 824, the others the
                    // [7F7F7F] tag and text 825.
                    if (bEvolvable)
                    {
                        clEvolveItemInfo.strItemName = MelreLix.StringBuilder.StringFormat("[FAFAFA]{0}", strItemName);
                        clEvolveItemInfo.strItemInfo = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("824");
                    }
                    else
                    {
                        clEvolveItemInfo.strItemName = MelreLix.StringBuilder.StringFormat("[7F7F7F]{0}", strItemName);
                        clEvolveItemInfo.strItemInfo = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("825");                        
                    }
                    
                    // Every row reports back to _onClickEvolveItem.
                    clEvolveItemInfo.OnClick = _onClickEvolveItem;
                    listItem.Add(clEvolveItemInfo);                                        
                }

                if (_gridEvolutionItem != null)
                {
                    // The grid is bound to the backing list and row prefab, filled from index 0
                    // and scrolled to the first row.
                    _gridEvolutionItem.Init(_listEvolutionItemInfo, _objEvolutionItem);
                    _gridEvolutionItem.InsertRange(0, listItem);
                    _gridEvolutionItem.CenterOnTarget(0, true);
                }                
            }            
        }
    }

    /// <summary>
    /// Tells the parent which material set to show: the grade passed is the info record's grade
    /// minus one, so grade 3 sends 2, along with the item currently in the slot.
    /// </summary>
    void _onClickEvolveItem(UISmithy_Evolution_EvolveItem uiGo, short i16EvolveGroup, bool isEvolvable)
    {
        NrTableItem_Evolution_Info tableEvolveInfo = foundation.NrTSingleton<TableItem_Evolution_Info>.Instance.GetItem_Evolution_Info(i16EvolveGroup);        
        if (_uiInventoryItem != null)
        {
            _uiSmithyEvolution.SetEvolveMaterial(_i64HeroSerialNum, _uiInventoryItem.Item, (byte)(tableEvolveInfo.byGrade - 1), isEvolvable, tableEvolveInfo.i16EvolutionGroup);
        }
        

        // The old highlight is switched off only when a different row was clicked; clicking the
        // same row just keeps it on.
        if (_selectedEvolveItem != null && _selectedEvolveItem != uiGo)        
        {
            _selectedEvolveItem.SetSelect(false);
        }

        _selectedEvolveItem = uiGo;
        _selectedEvolveItem.SetSelect(true);
    }
}
