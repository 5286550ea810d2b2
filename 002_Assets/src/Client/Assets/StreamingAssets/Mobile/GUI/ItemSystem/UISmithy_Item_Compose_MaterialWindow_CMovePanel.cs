/*
 * Lists the items that can serve as material for a clicked item and tracks one selected material
 * at a time, reporting every change of selection through the OnChangeMaterial delegate. Init binds
 * the panel, scroll view and grid, records the panel's position and loads the cell prefab.
 * SetMaterialItemList clears the previous selection and filters the user's inventory. It keeps
 * items of the clicked item's type and grade, with rank at least MITHRIL_3, not locked, of the
 * same rank type, and not the clicked item itself, then fills the grid with them. _listHeroInfo is
 * passed to the grid as its data list, and GetMaterialItemIndex searches that same list.
 */
using UnityEngine;
using System.Collections.Generic;
using Teldetec.Memory;
using Teldetec.COMMON;
using foundation;

public class UISmithy_Item_Compose_MaterialWindow_CMovePanel : CMovePanel
{
    /// <summary>
    /// Receives the selected material's item ID, or 0 when the selection is cleared.
    /// </summary>
    public delegate void DelegateMaterialItemChange(long i64ItemID);

    private UIScrollViewEx _svMaterialItem;
    private ScrollGrid.CustomGrid _cgMaterialItem;

    private UISmithy_Item_Compose _uiSmithyItemCompose;

    private bool _isInit;
    /// <summary>
    /// Data list handed to _cgMaterialItem.Init; its non-null entries are the InventoryItemInfo
    /// objects built in SetMaterialItemList.
    /// </summary>
    private List<object> _listHeroInfo = new List<object>();
    private GameObject _objHeroItem;

    private DelegateMaterialItemChange _onChangeMaterial;

    /// <summary>
    /// The highlighted cell and its item ID; an ID of 0 means no material is selected.
    /// </summary>
    private UIInventory_Item _uiInventoryItem_SelectedMaterial;
    private long _i64ItemID_SelectedMaterial;

    #region Properties
    public DelegateMaterialItemChange OnChangeMaterial
    {
        set { _onChangeMaterial = value; }
    }
    #endregion Properties
    #region Method
    /// <summary>
    /// Controls must be bound before _init, because _init reads _trMovePanel.
    /// </summary>
    public void Init(UIForm form)
    {
        _bindUIControls(form);
        _bindUIEvents(form);

        _init();
    }
    private void _init()
    {
        // Base and target position both start at the panel's current local position.
        _vBasePos = _trMovePanel.localPosition;
        _vTargerPos = _trMovePanel.localPosition;

        _objHeroItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/InventoryItem") as GameObject;
    }
    private void _bindUIControls(UIForm form)
    {
        // The panel is bound first because the next two lookups search under it.
        form.BindControl(ref _trMovePanel, "DLG_Inven");

        form.BindControl(_trMovePanel, ref _svMaterialItem, "Scroll View_Material");
        form.BindControl(_trMovePanel, ref _cgMaterialItem, "Grid_InventoryMaterial");
    }
    private void _bindUIEvents(UIForm form)
    {
    }



    public void Initialize()
    {
    }
    /// <summary>
    /// Runs at the start of SetMaterialItemList so a pick from the previous list does not carry
    /// over to the new one.
    /// </summary>
    private void _initialize()
    {
        _i64ItemID_SelectedMaterial = 0;
        if(_uiInventoryItem_SelectedMaterial != null)
        {
            _uiInventoryItem_SelectedMaterial.SetSelect(false);
        }
    }

    /// <summary>
    /// Linear search returning the first index whose item unique matches, or -1; null entries are
    /// skipped. Example: entries [101, null, 205] with itemunique 205 give 2.
    /// </summary>
    public int GetMaterialItemIndex(int itemunique)
    {
        int index = -1;
        for (int i = 0; i < _listHeroInfo.Count; i++)
        {
            if (_listHeroInfo[i] == null)
                continue;
            UIInventory_Item.InventoryItemInfo item = (UIInventory_Item.InventoryItemInfo)_listHeroInfo[i];
            if (item.clItem.i32ItemUnique == itemunique)
            {
                index = i;
                break;
            }
        }
        return index;
    } 

    public void SetMaterialItemList(ITEM clickItem)
    {
        _initialize();

        // With no item info, the method returns and the grid keeps its old cells.
        ITEM_INFO iteminfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(clickItem.i32ItemUnique);
        if (iteminfo == null)
        {
            return;
        }

        
        // Candidates are every inventory item of the clicked item's type; the loop below narrows
        // them down.
        ITEM[] items = User.Instance.ItemInventory.GetAllTypeItemsByItemType(iteminfo.eItemType);

        // Old cells are removed before the rebuild; this is skipped when the list is empty.
        if (_cgMaterialItem != null && _listHeroInfo.Count > 0)
        {
            _cgMaterialItem.RemoveRange(0, _listHeroInfo.Count);
        }

        List<object> temp = new List<object>();
        List<ITEM> templist = new List<ITEM>();

        ITEM_INFO _info = null;

        eITEM_RANK_TYPE _itemrankType = iteminfo.eItemType.GetItemRankType();
        if (items != null)
        {
            for (int i = 0; i < items.Length; ++i)
            {
                if (items[i] == null)
                    continue;

                // Slots with an ID of 0 or less hold no real item.
                if (items[i].i64ItemID <= 0)
                {
                    continue;
                }

                // Keeps only items whose rank byte is MITHRIL_3 or higher.
                if (items[i].byItemRank < (byte)eITEM_RANK.MITHRIL_3)
                {
                    continue;
                }

                if (items[i].byItemGrade != clickItem.byItemGrade)
                {
                    continue;
                }

                if (items[i].IsStateAtb((long)eITEM_STATEATB.ITEM_STATEATB_LOCK) == true)
                {
                    continue;
                }

                _info = NrTSingleton<ItemManager>.Instance.GetItemInfo(items[i].i32ItemUnique);
                if (_info == null)
                {
                    continue;
                }
                if (_info.GetItemRankType() != _itemrankType)
                {
                    continue;
                }

                // Excludes the clicked item itself by comparing item IDs, so an item cannot be its
                // own material.
                if (clickItem != null)
                {
                    if (clickItem.i64ItemID != items[i].i64ItemID)
                    {
                        templist.Add(items[i]);
                    }
                }
            }
        }

        // The filtered list goes through the inventory's SetSortInventory before cells are built
        // from it, so the grid follows whatever order it leaves.
        User.Instance.ItemInventory.SetSortInventory(templist);


        for (int i = 0; i < templist.Count; ++i)
        {
            // Each cell is flagged as a strength material that is not an equip item, and routes
            // its clicks to _onClick_MaterialItem.
            UIInventory_Item.InventoryItemInfo tempinfo = new UIInventory_Item.InventoryItemInfo();
            tempinfo.clItem.AddItem(templist[i]);
            tempinfo.bIsNotEquip = false;
            tempinfo.bIsEquipItem = false;
            tempinfo.bIsStrengthMaterial = true;
            tempinfo.OnClick = new UIInventory_Item.ClickCallback(_onClick_MaterialItem);

            temp.Add(tempinfo);
        }

        if (_cgMaterialItem != null)
        {
            // The grid is reset onto the backing list and prefab, the new cells are inserted at
            // index 0, and the view is centered on the first cell.
            _cgMaterialItem.Init(_listHeroInfo, _objHeroItem);
            _cgMaterialItem.InsertRange(0, temp);
            _cgMaterialItem.CenterOnTarget(0, true);
        }

    }

    #region Event Handler
    public void _onClick_MaterialItem(UIInventory_Item uiInventoryItem)
    {
        // Empty cells are ignored; a locked item shows a notice and returns before the selection
        // changes.
        if (uiInventoryItem.Item == null || uiInventoryItem.Item.i32ItemUnique <= 0)
            return;

        TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        if (uiInventoryItem.Item.IsStateAtb((long)eITEM_STATEATB.ITEM_STATEATB_LOCK) == true)
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("196"), 2.5f, 0f);
            return;
        }


        // Toggle rule. With A selected, clicking B selects B and unhighlights A. Clicking B again
        // clears the ID to 0. At most one cell stays highlighted.
        if (_i64ItemID_SelectedMaterial == uiInventoryItem.ItemID)
        {
            _i64ItemID_SelectedMaterial = 0;

            uiInventoryItem.SetSelect(false);
            _uiInventoryItem_SelectedMaterial = null;
        }
        else
        {
            _i64ItemID_SelectedMaterial = uiInventoryItem.ItemID;

            uiInventoryItem.SetSelect(true);
            if(_uiInventoryItem_SelectedMaterial != null)
            {
                _uiInventoryItem_SelectedMaterial.SetSelect(false);
            }

            _uiInventoryItem_SelectedMaterial = uiInventoryItem;
        }

        // Fires on every change, including deselection, which sends 0.
        if (_onChangeMaterial != null) _onChangeMaterial(_i64ItemID_SelectedMaterial);
    }
    #endregion Event Handler
    #endregion Method
}
