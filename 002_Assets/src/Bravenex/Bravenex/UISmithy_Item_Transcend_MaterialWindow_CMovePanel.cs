/*
 * Fills a grid with inventory items that can serve as transcendence materials for a clicked item,
 * and tracks up to two chosen materials by slot. `SetMaterialItemList` clears the slots, stores
 * the clicked item and rebuilds the rows from a filtered inventory. `_onClick_MaterialItem` checks
 * a clicked row against the owning `UISmithy_Item_Transcend` form and the transcendence table. It
 * then toggles the row in the matching slot and reports that slot's item ID through
 * `OnChangeMaterial`. `Init` must run first, because clicks rely on the form reference and the
 * stored clicked item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.Framework.Stage;
using Teldetec.Memory;

using foundation;
using COMMON = Teldetec.COMMON;

public class UISmithy_Item_Transcend_MaterialWindow_CMovePanel : CMovePanel
{
    // - Delegate
    public delegate void DelegateMaterialItemChange(long i64ItemID, int i32MaterialSlot);

    private UIScrollViewEx _svMaterialItem;
    private ScrollGrid.CustomGrid _cgMaterialItem;
    private List<object> _listHeroInfo = new List<object>();

    private UISmithy_Item_Transcend _uiSmithyItemTranscend;
    private bool _isInit = false;

    private GameObject _objHeroItem = null;
    private DelegateMaterialItemChange _onChangeMaterial = null;

    /// <summary>
    /// Parallel to `_i64ItemID_SelectedMaterial`: index i of both arrays refers to the same slot.
    /// </summary>
    private UIInventory_Item[] _uiInventoryItem_SelectedMaterial = new UIInventory_Item[2];
    /// <summary>
    /// The item being transcended, filled in `SetMaterialItemList` and read on every material click
    /// to find the next step.
    /// </summary>
    private COMMON.ITEM _clickItem = new COMMON.ITEM();
    /// <summary>
    /// Item ID per slot, with 0 marking an empty slot.
    /// </summary>
    private long[] _i64ItemID_SelectedMaterial = new long[2];

    //------------------------------------------------------------------------------
    public DelegateMaterialItemChange OnChangeMaterial { set { _onChangeMaterial = value; } }

    public void Init(UIForm form)
    {
        _bindUIControls(form);
        _bindUIEvents(form);
        _init(form);
    }

    private void _init(UIForm form)
    {
        // Base and target positions are equal, so this panel keeps its laid-out position.
        _vBasePos       = this._trMovePanel.localPosition;
        _vTargerPos     = this._trMovePanel.localPosition;

        _objHeroItem    = ResourceCache.LoadFromResources("Mobile/UI/Controls/InventoryItem") as GameObject;
        // Null when the form is of another type, in which case material clicks that reach the
        // `IsMaterialItem` check cannot proceed.
        _uiSmithyItemTranscend = form as UISmithy_Item_Transcend;

        _clickItem.Init();
    }

    private void _bindUIControls(UIForm form)
    {
        form.BindControl(ref this._trMovePanel, "DLG_Inven");
        form.BindControl(this._trMovePanel, ref this._svMaterialItem, "Scroll View_Material");
        form.BindControl(this._trMovePanel, ref this._cgMaterialItem, "Grid_InventoryMaterial");
    }

    private void _bindUIEvents(UIForm form)
    {
    }

    public void Initialize()
    {
    }

    /// <summary>
    /// Empties every slot ID and visually deselects the stored rows; the stored row references
    /// themselves are kept.
    /// </summary>
    private void _initialize()
    {
        for (int i = 0; i < _i64ItemID_SelectedMaterial.Length; i++)
            _i64ItemID_SelectedMaterial[i] = 0;
        for (int i = 0; i < _uiInventoryItem_SelectedMaterial.Length; i++)
        {
            if (_uiInventoryItem_SelectedMaterial[i] != null)
                _uiInventoryItem_SelectedMaterial[i].SetSelect(false);
        }
    }

    /// <summary>
    /// Linear search that returns the first row index whose item unique matches, or -1 if none
    /// does; every non-null entry must be an `InventoryItemInfo`.
    /// </summary>
    public int GetMaterialItemIndex(int itemunique)
    {
        int index = -1;
        for (int i = 0; i < _listHeroInfo.Count; i++)
        {
            if (_listHeroInfo[i] == null) continue;
            UIInventory_Item.InventoryItemInfo info = (UIInventory_Item.InventoryItemInfo)_listHeroInfo[i];
            if (info.clItem.i32ItemUnique == itemunique)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    /// <summary>
    /// Steps run in order: clear the selection, remove the old rows, look up the clicked item,
    /// filter the inventory, then insert the new rows.
    /// </summary>
    public void SetMaterialItemList(COMMON.ITEM clickItem)
    {
        _initialize();

        if (_cgMaterialItem != null && _listHeroInfo.Count > 0)
            _cgMaterialItem.RemoveRange(0, _listHeroInfo.Count);

        List<object> listInfo = new List<object>();
        List<COMMON.ITEM> listTempSortInven = new List<COMMON.ITEM>();

        COMMON.ITEM_INFO clickItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(clickItem.i32ItemUnique);
        // An unknown clicked item returns after the rows were already removed, leaving the grid
        // empty and `_clickItem` unchanged.
        if (clickItemInfo == null) return;
        _clickItem.AddItem(clickItem);

        COMMON.ITEM[] itemData = User.Instance.ItemInventory.GetItemsByItemType(COMMON.eItem_Type.ALL);
        COMMON.ITEM_INFO statItemTypeEquip = null;

        if (itemData != null)
        {
            for (int iCount = 0; iCount < itemData.Length; iCount++)
            {
                if (itemData[iCount] != null)
                {
                    statItemTypeEquip = NrTSingleton<ItemManager>.Instance.GetItemInfo(itemData[iCount].i32ItemUnique);
                    if (statItemTypeEquip == null)
                        continue;
                    // Only items whose item info carries the attribute flag tested here are
                    // listed.
                    if (statItemTypeEquip.IsItemAtb(1073741824L) == false)
                        continue;

                    // The clicked item is excluded by ID, so it never appears as its own material.
                    if (clickItem != null && clickItem.i64ItemID != itemData[iCount].i64ItemID)
                    {
                        listTempSortInven.Add(itemData[iCount]);
                    }
                }
            }
        }

        // The filtered list is handed to the inventory sort before the rows are built from that
        // same list.
        User.Instance.ItemInventory.SetSortInventory(listTempSortInven);
        User.Instance.Send_GS_ITEM_STATEATB_DEL_NEW_REQ(COMMON.eITEM_POSTYPE.INVEN_EQUIPMENT, COMMON.eItem_Type.EQUIP);

        for (int iCount = 0; iCount < listTempSortInven.Count; iCount++)
        {
            UIInventory_Item.InventoryItemInfo inventoryItemInfo = new UIInventory_Item.InventoryItemInfo();
            inventoryItemInfo.clItem.AddItem(listTempSortInven[iCount]);
            inventoryItemInfo.bIsNotEquip = false;
            inventoryItemInfo.bIsEquipItem = false;
            // Each row is flagged as a strengthening material rather than as equipment, and each
            // routes its clicks to `_onClick_MaterialItem`.
            inventoryItemInfo.bIsStrengthMaterial = true;
            inventoryItemInfo.OnClick = _onClick_MaterialItem;

            listInfo.Add(inventoryItemInfo);
        }

        if (this._cgMaterialItem != null)
        {
            _cgMaterialItem.Init(this._listHeroInfo, this._objHeroItem);
            _cgMaterialItem.InsertRange(0, listInfo);
            _cgMaterialItem.CenterOnTarget(0);
        }
    }

    /// <summary>
    /// Ignores empty rows, then plays a touch sound and rejects items that the owning form does not
    /// accept, or that carry the state flag, with a notice. An item already in a slot is removed
    /// from it. Otherwise the item is placed in every slot whose required unique matches.
    /// </summary>
    public void _onClick_MaterialItem(UIInventory_Item uiInventoryItem)
    {
        if (uiInventoryItem.Item == null || uiInventoryItem.Item.i32ItemUnique <= 0)
            return;

        TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        if (_uiSmithyItemTranscend.IsMaterialItem(uiInventoryItem.Item.i32ItemUnique) == false)
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("282"), 2.5f);
            return;
        }

        if (uiInventoryItem.Item.IsStateAtb(2L) == true)
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("196"), 2.5f);
            return;
        }

        // If no slot matches, `slot` stays 0, and the callback reports slot 0's current ID.
        int slot = 0;
        bool bTouchSelected = false;
        // Scans all slots, so an item ID stored in two slots is cleared from both; `slot` ends as
        // the last one cleared.
        for (int iCount = 0; iCount < _i64ItemID_SelectedMaterial.Length; iCount++ )
        {
            long itemID = _i64ItemID_SelectedMaterial[iCount];
            if (itemID == uiInventoryItem.ItemID)
            {
                _i64ItemID_SelectedMaterial[iCount] = 0;
                uiInventoryItem.SetSelect(false);
                _uiInventoryItem_SelectedMaterial[iCount] = null;

                bTouchSelected = true;
                slot = iCount;
            }
        }
        // Empty because the deselect work was already done in the loop above.
        if (bTouchSelected == true)
        {

        }
        else
        {
            COMMON.ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_clickItem.i32ItemUnique);
            if (itemInfo == null)
                return;

            // 초월
            short e = 0;
            byte s = 0;

            // At grade 7 with rank 15 or more, the requirement comes from the next item's
            // evolution group at step 1. Otherwise it comes from the current group at one step
            // past the current step. Example: `byTranscendenceStep` 2 looks up (group, 3).
            if (_clickItem.byItemGrade == 7 && _clickItem.byItemRank >= 15)
            {
                int nextUnique = NrTSingleton<TableItem_Equipment>.Instance.GetNextItemUnique(
                    _clickItem.i32ItemUnique, TableItem_Evolution_Group_Link.eGROUP_TYPE.TRANS);
                COMMON.ITEM_INFO nextItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(nextUnique);

                e = nextItemInfo.i16EvolutionGroup;
                s = 1;
            }
            else
            {
                e = itemInfo.i16EvolutionGroup;
                s = _clickItem.byTranscendenceStep;
                ++s;
            }

            NrTableItem_Transcendence tableTranscendInfo = NrTSingleton<TableItem_Transcendence>.Instance.GetItem_Transcendence(e, s);
            if (tableTranscendInfo != null)
            {
                // The index in `i32Need_ItemUnique` is the slot index; a previous occupant of that
                // slot is deselected before the new row is selected.
                for (int iCount = 0; iCount < tableTranscendInfo.i32Need_ItemUnique.Length; iCount++)
                {
                    if (tableTranscendInfo.i32Need_ItemUnique[iCount] == uiInventoryItem.ItemUnique)
                    {
                        _i64ItemID_SelectedMaterial[iCount] = uiInventoryItem.ItemID;
                        if (_uiInventoryItem_SelectedMaterial[iCount] != null)
                            _uiInventoryItem_SelectedMaterial[iCount].SetSelect(false);
                        uiInventoryItem.SetSelect(true);
                        _uiInventoryItem_SelectedMaterial[iCount] = uiInventoryItem;

                        slot = iCount;
                    }
                }
            }
        }

        // Reports the affected slot even after a removal, in which case the ID sent is 0.
        if (_onChangeMaterial != null)
            _onChangeMaterial(_i64ItemID_SelectedMaterial[slot], slot);
    }
}
