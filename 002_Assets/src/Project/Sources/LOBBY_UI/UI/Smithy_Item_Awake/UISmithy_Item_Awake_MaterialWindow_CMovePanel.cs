/*
 * Builds the scrollable list of items a player can feed into an item awakening, and tracks one
 * regular material pick and one stamp pick. SetMaterialItemList resets both picks and empties the
 * grid. It then gathers the stamp-type inventory items that carry a given attribute flag, leaving
 * out the item being awakened, sorts them and loads them into the grid. Each entry's tap goes to
 * one of two handlers, depending on whether its item unique is the stamp the next awake level
 * needs. The handlers check the item against the owning awake form, toggle the pick in their slot
 * and report the chosen item ID through OnChangeMaterial or OnChangeStamp. Init must run first,
 * because it binds the controls and caches the entry prefab and the owning form.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.COMMON;
using foundation;

public class UISmithy_Item_Awake_MaterialWindow_CMovePanel : CMovePanel
{
    /// <summary>
    /// Receives the selected item ID, or 0 when the pick in that slot was cleared.
    /// </summary>
    public delegate void DelegateMaterialItemChange(long i64ItemID);


    private UIScrollViewEx _svMaterialItem = null;
    private ScrollGrid.CustomGrid _cgMaterialItem = null;

    private UISmithy_Item_Awake _uiSmithyItemAwake = null;

    private bool _isInit = false;
    private GameObject _objHeroItem = null;

    /// <summary>
    /// Passed to the grid's Init as its entry list; GetMaterialItemIndex searches it and casts
    /// every non-null entry to InventoryItemInfo.
    /// </summary>
    private List<object> _listHeroInfo = new List<object>();
    /// <summary>
    /// Slot 0 holds the regular material and slot 1 the stamp. This array keeps the highlighted
    /// view for each slot so the old highlight can be turned off, and the next array keeps the
    /// matching item IDs, with 0 meaning nothing is picked.
    /// </summary>
    private UIInventory_Item[] _uiInventoryItem_SelectedMaterial = new UIInventory_Item[2];
    private long[] _i64ItemID_SelectedMaterial = new long[2];

    private DelegateMaterialItemChange _onChangeMaterial = null;
    public DelegateMaterialItemChange OnChangeMaterial
    {
        set { _onChangeMaterial = value; }
    }

    private DelegateMaterialItemChange _onChangeStamp = null;
    public DelegateMaterialItemChange OnChangeStamp
    {
        set { _onChangeStamp = value; }
    }


    /// <summary>
    /// Controls must be bound before _init, because _init reads the bound panel's local position.
    /// </summary>
    public void Init(UIForm form)
    {
        _bindUIControls(form);
        _bindUIEvents(form);
        _init(form);
    }

    private void _init(UIForm form)
    {
        // Base and target positions both start at the panel's current local position.
        _vBasePos = _trMovePanel.localPosition;
        _vTargerPos = _trMovePanel.localPosition;

        _objHeroItem = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/InventoryItem") as GameObject;
        // The tap handlers call IsMaterialItem on this reference, so the form passed in is
        // expected to be the awake form; any other form type leaves it null.
        _uiSmithyItemAwake = form as UISmithy_Item_Awake;
    }

    private void _bindUIControls(UIForm form)
    {
        form.BindControl(ref _trMovePanel, "DLG_Inven");
        form.BindControl(_trMovePanel, ref _svMaterialItem, "Scroll View_Material", 0);
        form.BindControl(_trMovePanel, ref _cgMaterialItem, "Grid_InventoryMaterial", 0);
    }

    private void _bindUIEvents(UIForm form)
    {
    }

    public void Initialize()
    {
    }

    /// <summary>
    /// Clears both picked IDs and removes the highlight from any remembered views; the view
    /// references stay in the array.
    /// </summary>
    private void _initialize()
    {
        for (int i = 0; i < 2; ++i)
        {
            _i64ItemID_SelectedMaterial[i] = 0;
            if (_uiInventoryItem_SelectedMaterial[i] != null)
            {
                _uiInventoryItem_SelectedMaterial[i].SetSelect(false);
            }
        }
    }

    /// <summary>
    /// Returns the position of the first entry whose item unique matches, or -1 when none does,
    /// skipping null entries. For example, with entries of uniques 500, 612 and 612, a query of 612
    /// returns 1.
    /// </summary>
    public int GetMaterialItemIndex(int itemunique)
    {
        int  iCurIndex = -1;

        for(int i=0;i< _listHeroInfo.Count;++i)
        {
            if(_listHeroInfo[i] == null)
                continue;
                
            UIInventory_Item.InventoryItemInfo clInventoryItemInfo = (UIInventory_Item.InventoryItemInfo)_listHeroInfo[i];
            if(clInventoryItemInfo.clItem.i32ItemUnique == itemunique)
           {
               iCurIndex = i;
               break;
           }

        }

        return iCurIndex;
    }

    public void SetMaterialItemList(ITEM clickItem)
    {
        // Both picks are reset before the list is rebuilt, so the window starts again with nothing
        // selected.
        _initialize();

        // Removes the old entries from the grid using the tracked list's count; with an empty list
        // this step is skipped.
        if (_cgMaterialItem != null && _listHeroInfo.Count > 0)
        {
            _cgMaterialItem.RemoveRange(0, _listHeroInfo.Count);
        }

        List<ITEM> listItemInfo = new List<ITEM>();
        ITEM_INFO clItemInfo = ItemManager.Instance.GetItemInfo(clickItem.i32ItemUnique);
        // An unknown item returns here after the reset and the clear, which leaves the grid empty.
        if (clItemInfo == null)
            return;
        // Gets the table row for the next awake level of this item type; an item at level 4 asks
        // for level 5. A null row makes every entry use the material handler.
        NrTableItem_Awake clTableItem_Awake_Next = NrTSingleton<TableItem_Awake>.Instance.GetAwakeInfo((int)clItemInfo.eItemType, (byte)(clickItem.byAwakeLevel + 1));

        // Candidates come only from items of the stamp use type, and the attribute check below
        // narrows them further.
        ITEM[] item_infos = User.Instance.ItemInventory.GetItemsByItemType(eItem_Type.USE_STAMP);



        ITEM_INFO clItemMaterial = null;
        if (item_infos != null)
        {
            for (int i = 0; i < item_infos.Length; ++i)
            {
                if (item_infos[i] == null)
                    continue;

                clItemMaterial = ItemManager.Instance.GetItemInfo(item_infos[i].i32ItemUnique);
                if (clItemMaterial == null)
                    continue;

                if (!clItemMaterial.IsItemAtb(2147483648L))
                    continue;


                // The item being awakened is left out by comparing instance IDs, so other copies
                // with the same unique still appear.
                if (clickItem != null && clickItem.i64ItemID != item_infos[i].i64ItemID)
                {
                    listItemInfo.Add(item_infos[i]);
                }

            }
        }

        // The list is sorted in place before the entries are built, so the grid order follows this
        // sort.
        User.Instance.ItemInventory.SetSortInventory(listItemInfo);

        // Sent to the server each time the list is rebuilt, for normal-inventory items of the
        // material-registration type.
        User.Instance.Send_GS_ITEM_STATEATB_DEL_NEW_REQ(eITEM_POSTYPE.INVEN_NORMAL,
                                                        eItem_Type.MATERIAL_REGIST);


        List<object> listHeroInfo = new List<object>();
        for (int i = 0; i < listItemInfo.Count; ++i)
        {
            UIInventory_Item.InventoryItemInfo clInventoryItemInfo = new UIInventory_Item.InventoryItemInfo();
            clInventoryItemInfo.clItem.AddItem(listItemInfo[i]);
            clInventoryItemInfo.bIsNotEquip = false;
            clInventoryItemInfo.bIsEquipItem = false;
            // Entries are flagged as strengthening material, not as equipment.
            clInventoryItemInfo.bIsStrengthMaterial = true;

            // Only an item whose unique equals the stamp needed by the next awake level gets the
            // stamp handler and fills slot 1; every other candidate fills slot 0.
            if (clTableItem_Awake_Next == null || listItemInfo[i].i32ItemUnique != clTableItem_Awake_Next.i32Need_StampUnique)
            {
                clInventoryItemInfo.OnClick = _onClick_MaterialItem;
            }
            else
            {
                clInventoryItemInfo.OnClick = _onClick_StampItem;
            }
            
            listHeroInfo.Add(clInventoryItemInfo);
        }

        if (_cgMaterialItem != null)
        {
            // The grid is set up with the tracked list and the cached prefab. The new entries are
            // then inserted at the front, and the view is centered on the first one.
            _cgMaterialItem.Init(_listHeroInfo, _objHeroItem);
            _cgMaterialItem.InsertRange(0, listHeroInfo);
            _cgMaterialItem.CenterOnTarget(0, true);
        }

    }

    /// <summary>
    /// Handles a tap on a regular material entry and ignores empty views. The touch sound plays
    /// before the checks, so a rejected tap still makes the sound.
    /// </summary>
    public void _onClick_MaterialItem(UIInventory_Item uiInventoryItem)
    {
        if (uiInventoryItem.Item == null || uiInventoryItem.Item.i32ItemUnique <= 0)
            return;

        TsAudioManager.Container.RequestAudioClip("UI_COMMON",
                                                                                "BUTTON",
                                                                                "TOUCH",
                                                                                NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        // A rejected item shows a notice and leaves the current pick unchanged.
        if (_uiSmithyItemAwake.IsMaterialItem(uiInventoryItem.Item.i32ItemUnique) == false)
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("282"), 2.5f, 0f);
            return;
        }

        if (uiInventoryItem.Item.IsStateAtb(2L))
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("196"), 2.5f, 0f);
            return;
        }

        // 강화 아이템 같은거 선택시 취소
        if (_i64ItemID_SelectedMaterial[0] == uiInventoryItem.ItemID)
        {
            // Tapping the item that is already picked clears slot 0, so the callback below reports
            // 0.
            _i64ItemID_SelectedMaterial[0] = 0;
            uiInventoryItem.SetSelect(false);
            _uiInventoryItem_SelectedMaterial[0] = null;
        }
        else
        {
            // Picking a different item replaces the old one, and the old highlight is removed
            // first, so at most one view per slot stays selected. For example, with item 100
            // picked, tapping 200 removes the highlight from 100's view and reports 200.
            _i64ItemID_SelectedMaterial[0] = uiInventoryItem.ItemID;
            if (_uiInventoryItem_SelectedMaterial[0] != null)
            {
                _uiInventoryItem_SelectedMaterial[0].SetSelect(false);
            }
            uiInventoryItem.SetSelect(true);
            _uiInventoryItem_SelectedMaterial[0] = uiInventoryItem;
        }


        // Fires after every accepted tap, whether the tap picked or cleared.
        if (_onChangeMaterial != null)
        {
            _onChangeMaterial(_i64ItemID_SelectedMaterial[0]);
        }
    }

    /// <summary>
    /// Follows the same flow as _onClick_MaterialItem, but works on slot 1 and reports through
    /// OnChangeStamp.
    /// </summary>
    public void _onClick_StampItem(UIInventory_Item uiInventoryItem)
    {
        if (uiInventoryItem.Item == null || uiInventoryItem.Item.i32ItemUnique <= 0)
            return;

        TsAudioManager.Container.RequestAudioClip("UI_COMMON",
                                                                                "BUTTON",
                                                                                "TOUCH",
                                                                                NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        if (_uiSmithyItemAwake.IsMaterialItem(uiInventoryItem.Item.i32ItemUnique) == false)
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("282"), 2.5f, 0f);
            return;
        }

        if (uiInventoryItem.Item.IsStateAtb(2L))
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("196"), 2.5f, 0f);
            return;
        }

        // 강화 아이템 같은거 선택시 취소
        if (_i64ItemID_SelectedMaterial[1] == uiInventoryItem.ItemID)
        {
            // Tapping the picked stamp again clears slot 1 and reports 0.
            _i64ItemID_SelectedMaterial[1] = 0;
            uiInventoryItem.SetSelect(false);
            _uiInventoryItem_SelectedMaterial[1] = null;
        }
        else
        {
            _i64ItemID_SelectedMaterial[1] = uiInventoryItem.ItemID;
            if (_uiInventoryItem_SelectedMaterial[1] != null)
            {
                _uiInventoryItem_SelectedMaterial[1].SetSelect(false);
            }
            uiInventoryItem.SetSelect(true);
            _uiInventoryItem_SelectedMaterial[1] = uiInventoryItem;
        }


        if (_onChangeStamp != null)
        {
            _onChangeStamp(_i64ItemID_SelectedMaterial[1]);
        }
    }
}
