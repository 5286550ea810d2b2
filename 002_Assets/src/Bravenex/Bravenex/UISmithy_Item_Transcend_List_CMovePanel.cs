/*
 * Builds a scrollable list of transcendence targets for one item and keeps a single row selected.
 * `_setEvolvableList` looks up the item's TRANS group link and walks the group range it gives. It
 * turns each group that has evolution info into an `EvolveItemInfo` row, marking whether the item
 * can reach that group. It then swaps the rows into the grid. `Init` must run first, because it
 * binds the panel, scroll view and grid and loads the row prefab that the grid needs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.Framework.Stage;

using Teldetec.Memory;
using foundation;
using COMMON = Teldetec.COMMON;

/// <summary>
/// Slide-in panel whose rows are built from evolution tables, with clicks routed to
/// `_onClickEvolveItem` for single selection.
/// </summary>
public class UISmithy_Item_Transcend_List_CMovePanel : CMovePanel
{
    private UIScrollViewEx _svTranscendItem;
    private ScrollGrid.CustomGrid _gridTranscendItem;

    private GameObject _objTranscendItem;

    /// <summary>
    /// Backing list handed to the grid in `Init`; its `Count` decides how many old rows are removed
    /// before a rebuild.
    /// </summary>
    private List<object> _listTranscendItemInfo = new List<object>();

    //------------------------------------------------------------------------------
    private UISmithy_Evolution_EvolveItem _selectedTranscendItem = null;

    public void Init(UIForm form)
    {
        _bindUIControls(form);
        _bindUIEvents(form);
        _init(form);
    }

    private void _init(UIForm form)
    {
        // The base position sits 400 units below the panel's laid-out position, and the target
        // position is the laid-out position itself.
        _vBasePos = this._trMovePanel.localPosition + new Vector3(0, -400, 0);
        _vTargerPos = this._trMovePanel.localPosition;

        // Row template that `_setEvolvableList` passes to the grid together with the backing list.
        _objTranscendItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/FusibleItemList") as GameObject;
    }

    private void _bindUIControls(UIForm form)
    {
        form.BindControl(ref this._trMovePanel, "Transcend_ItemSelect");

        form.BindControl(this._trMovePanel, ref this._svTranscendItem, "Scroll View_ItemList");
        form.BindControl(this._trMovePanel, ref this._gridTranscendItem, "Grid_ItemList");
    }

    private void _bindUIEvents(UIForm form)
    {
    }

    public void Initialize()
    {
    }

    /// <summary>
    /// Does nothing unless both the item info and its TRANS group link exist, so a failed lookup
    /// leaves the old rows in place. Example: with `i16ShowListGroup_Min` 3 and Max 5, groups 3, 4
    /// and 5 each become a row if evolution info exists for them.
    /// </summary>
    private void _setEvolvableList(COMMON.ITEM clItem)
    {
        COMMON.ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);
        if (itemInfo != null)
        {
            NrTableItem_Evolution_Group_Link statItem_Evolution_Group_Link
                = NrTSingleton<TableItem_Evolution_Group_Link>.Instance.GetItem_Evolution_Group_Link(itemInfo.i16EvolutionGroup,
                TableItem_Evolution_Group_Link.eGROUP_TYPE.TRANS);

            if (statItem_Evolution_Group_Link != null)
            {
                if (_gridTranscendItem != null)
                    _gridTranscendItem.RemoveRange(0, _listTranscendItemInfo.Count);

                List<object> listInfo = new List<object>();

                NrTableItem_Evolution_Group_Link statItem_Evolution_GrouLink = null;

                // The bounds are inclusive, and groups without evolution info are skipped rather
                // than shown as empty rows.
                for (short i = statItem_Evolution_Group_Link.i16ShowListGroup_Min; i <= statItem_Evolution_Group_Link.i16ShowListGroup_Max; ++i)
                {
                    NrTableItem_Evolution_Info statItem_Evolution_Info =
                        NrTSingleton<TableItem_Evolution_Info>.Instance.GetItem_Evolution_Info(i);

                    if (statItem_Evolution_Info != null)
                    {
                        EvolveItemInfo info = new EvolveItemInfo();
                        info.Init();

                        bool bIsEvolvable = false;
                        bool bIsEvolveList_MinValue = false;

                        // A group counts as evolvable only when a TRANS link exists for that group
                        // paired with the item's own evolution group.
                        statItem_Evolution_GrouLink
                            = NrTSingleton<TableItem_Evolution_Group_Link>.Instance.GetItem_Evolution_Group_Link(
                            i,
                            itemInfo.i16EvolutionGroup,
                            TableItem_Evolution_Group_Link.eGROUP_TYPE.TRANS);

                        if (statItem_Evolution_GrouLink != null)
                        {
                            bIsEvolvable = true;
                            // The minimum flag is set only for the first group of the range, and
                            // only when that group is evolvable.
                            if (i == statItem_Evolution_Group_Link.i16ShowListGroup_Min)
                                bIsEvolveList_MinValue = true;
                        }

                        info.i16EvolveGroup = statItem_Evolution_Info.i16EvolutionGroup;
                        info.isEvolvable = bIsEvolvable;
                        info.isEvolveList_MinValue = bIsEvolveList_MinValue;

                        string sItemName = NrTSingleton<TableText>.Instance.GetText(statItem_Evolution_Info.strNameTextType, statItem_Evolution_Info.strNameTextKey);

                        // Evolvable and non-evolvable rows get different color prefixes and
                        // different interface texts, so the list shows which targets can be
                        // reached.
                        if (bIsEvolvable == true)
                        {
                            info.strItemName = MelreLix.StringBuilder.StringFormat("[FAFAFA]{0}", sItemName);
                            info.strItemInfo = NrTSingleton<TableText>.Instance.GetTextByInterface("824");
                        }
                        else
                        {
                            info.strItemName = MelreLix.StringBuilder.StringFormat("[7F7F7F]{0}", sItemName);
                            info.strItemInfo = NrTSingleton<TableText>.Instance.GetTextByInterface("825");
                        }

                        info.OnClick = _onClickEvolveItem;

                        listInfo.Add(info);
                    }
                }

                if (_gridTranscendItem != null)
                {
                    // The backing list and template are set before inserting at index 0, and the
                    // view is then centered on the first row.
                    _gridTranscendItem.Init(_listTranscendItemInfo, _objTranscendItem);
                    _gridTranscendItem.InsertRange(0, listInfo);
                    _gridTranscendItem.CenterOnTarget(0);
                }
            }
        }
    }

    /// <summary>
    /// Deselects the previous row only when another row is clicked; clicking the selected row again
    /// leaves it selected.
    /// </summary>
    private void _onClickEvolveItem(UISmithy_Evolution_EvolveItem uiGo, short i16EvolveGroup, bool isEvolvable)
    {
        if (_selectedTranscendItem != null && _selectedTranscendItem != uiGo)
        {
            _selectedTranscendItem.SetSelect(false);
        }

        _selectedTranscendItem = uiGo;
        _selectedTranscendItem.SetSelect(true);
    }
}
