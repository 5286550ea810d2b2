/*
 * Panel for choosing the equipment consumed in an evolution and sending the request.
 * SetMaterialInfo takes the target item and group from the parent form, lists the inventory
 * equipment that passes IsEvolutionMaterial in a sorted grid, fills up to four required-item slots
 * with owned and needed counts, and colours the gold cost. Tapping a grid item calls
 * _setSelectMaterial, which moves the highlight and records that item; ShortCutEvolution does the
 * same by item id. The start button runs _onStartEvolution, which rechecks the selection, the
 * lock, the materials and the gold before sending GS_ITEM_EVOLUTION_REQ and disabling itself. Init
 * must run before any of these.
 */
using UnityEngine;
using MelreLix;
using ScrollGrid;
using System.Collections.Generic;
using Teldetec.COMMON;

public class UISmithy_Evolution_MaterialSelect : CMovePanel
{
    /// <summary>
    /// Indices of the four required-item slots; eMax, which is 4, sizes the slot arrays below.
    /// </summary>
    public enum eMaterialCount { eMaterial_1 = 0, eMaterial_2, eMaterial_3, eMaterial_4, eMax };

    UIScrollViewEx _svMaterialList;    
    ScrollGrid.CustomGrid _gridMaterialList;    
    /// <summary>
    /// These four arrays run in parallel, with index i holding the transform, empty placeholder,
    /// icon and count label of slot i.
    /// </summary>
    Transform[] _trInvenMaterial = new Transform[(int)eMaterialCount.eMax];
    UISprite[] _spInvenMaterial_Non = new UISprite[(int)eMaterialCount.eMax];
    UISprite[] _spInvenMaterial = new UISprite[(int)eMaterialCount.eMax];
    UILabel[] _lbInvenMaterial = new UILabel[(int)eMaterialCount.eMax];    
    UILabel _lbItemName;    
    UILabel _lbEvolutionPrice;    
    UIButton _btnStartEvolution;    
    UILabel _lbState;

    GameObject _objEvolveMaterial;
    /// <summary>
    /// View of the chosen material in the grid, kept only to move the highlight.
    /// </summary>
    UIInventory_Item _selectedMaterialItem;
    /// <summary>
    /// Item data of the chosen material; its id and position go into the request packet.
    /// </summary>
    ITEM _selectedMaterial_ITEM;
    List<object> _listEvolveMaterialInfo = new List<object>();
    /// <summary>
    /// Target item, filled through AddItem in SetMaterialInfo and read when the request is built.
    /// </summary>
    ITEM _clItem = new ITEM();    
    long _i64EquipHeroID;
    /// <summary>
    /// Group the evolution leads to; the request and the recheck in _onStartEvolution both use it.
    /// </summary>
    short _i16TargetEvolutionGroup;


    // 초기화
    public void Init(UIForm form)
    {
        _init(form);
        _bindUIControls(form);
        _bindUIEvents(form);
    }

    void _init(UIForm form)
    {
        // Off-screen and on-screen positions for the move panel's slide.
        _vBasePos = new Vector3(1070.0f, 0f, 0f);
        _vTargerPos = new Vector3(266.0f, 0f, 0f);
        // Prefab used for every material row in the grid.
        _objEvolveMaterial = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/InventoryItem") as UnityEngine.GameObject;

        // Created once so that Initialize and _setSelectMaterial always have a record to work on.
        if (_selectedMaterial_ITEM == null)
        {
            _selectedMaterial_ITEM = new ITEM();                        
        }
    }

    void _bindUIControls(UIForm form)
    {
        form.BindControl(ref _trMovePanel, "DLG_Fusion_Material_Inven");

        form.BindControl(_trMovePanel, ref _svMaterialList, "Scroll View_Material");        
        form.BindControl(_trMovePanel, ref _gridMaterialList, "Grid_InventoryMaterial");

        for (int i = 0; i < (int)eMaterialCount.eMax; i++)
        {
            // Slot names are built from i + 1, so i = 0 binds RequiredItem01 and i = 3 binds
            // RequiredItem04.
            form.BindControl(_trMovePanel, ref _trInvenMaterial[(int)(i)], MelreLix.StringBuilder.StringFormat("RequiredItem0{0}", i + 1));
            form.BindControl(_trInvenMaterial[(int)(i)], ref _spInvenMaterial_Non[(int)(i)], "ItemNotEnough");
            form.BindControl(_trInvenMaterial[(int)(i)], ref _spInvenMaterial[(int)(i)], "Sprite_Item");
            form.BindControl(_trInvenMaterial[(int)(i)], ref _lbInvenMaterial[(int)(i)], "Label_quantity");
        }

        form.BindControl(_trMovePanel, ref _lbItemName, "Label_Fusion_Material_Inven");
        form.BindControl(_trMovePanel, ref _lbEvolutionPrice, "Label_Gold");
        form.BindControl(_trMovePanel, ref _btnStartEvolution, "Btn_Fusion_Start");
        form.BindControl(_trMovePanel, ref _lbState, "Label_NoHave_Material_Equipment");
    }

    void _bindUIEvents(UIForm form)
    {
        // The start button is the only event bound by this panel.
        form.BindEvent(_btnStartEvolution, _onStartEvolution);
    }

    public void Initialize()
    {
        // Resets the stored material record; _onStartEvolution refuses to send while that record's
        // item id is not positive.
        _selectedMaterial_ITEM.Init();
    }

    public void SetMaterialInfo(long i64EquipHeroID, ITEM clItem, byte byItemGrade, bool isEvolvable, short i16ClickEvolveGroup = 0)
    {        
        // Only the highlighted view reference is dropped here; the recorded material item stays
        // until Initialize or another selection replaces it.
        _selectedMaterialItem = null;

        ITEM_INFO clDestItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);

        short i16GroupID = 0;
        // A clicked group wins over the item's own group; for example a click on group 12 uses 12,
        // and 0 falls back to the table group of the item.
        if (i16ClickEvolveGroup > 0)
            i16GroupID = i16ClickEvolveGroup;
        else
            i16GroupID = clDestItemInfo.i16EvolutionGroup;

        NrTableItem_Evolution_Info tableEvolveInfo = foundation.NrTSingleton<TableItem_Evolution_Info>.Instance.GetItem_Evolution_Info(i16GroupID);

        // Without evolution info for that group, the call returns before any state or display
        // changes.
        if (tableEvolveInfo == null)
            return;

        _i64EquipHeroID = i64EquipHeroID;
        _clItem.AddItem(clItem);
        _i16TargetEvolutionGroup = i16GroupID;

        // The start button follows the evolvability of the group chosen in the list.
        _btnStartEvolution.isEnabled = isEvolvable;

        // Candidates come only from the equipment inventory position type.
        ITEM[] cltInvenItem = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT);
        
        if (_gridMaterialList != null)
        {
            // Previous material rows are removed before the new ones are built.
            _gridMaterialList.RemoveRange(0, _listEvolveMaterialInfo.Count);
        }
        
        List<object> listItem = new List<object>();

        int iMaterialCount = 0;

        List<ITEM> listMaterial = new List<ITEM>();

        if (cltInvenItem != null)
        {
            for (int i = 0; i < cltInvenItem.Length; i++)
            {
                // 진화 재료 조건 검색
                if (IsEvolutionMaterial(clItem, clDestItemInfo, cltInvenItem[i]) == false)
                    continue;
                                
                listMaterial.Add(cltInvenItem[i]);
                iMaterialCount++;
            }
        }

        // The candidates are sorted in place first, so the grid order follows the inventory sort.
        User.Instance.ItemInventory.SetSortInventory(listMaterial);

        for(int cnt = 0; cnt < listMaterial.Count; cnt++)
        {
            UIInventory_Item.InventoryItemInfo tempInfo = new UIInventory_Item.InventoryItemInfo();
            tempInfo.clItem.AddItem(listMaterial[cnt]);
            tempInfo.bIsNotEquip = false;
            tempInfo.bIsEquipItem = false;
            // Each row is marked as an evolution material, and its tap goes to _setSelectMaterial.
            tempInfo.bIsEvolutionMaterial = true;
            tempInfo.OnClick = _setSelectMaterial;
            listItem.Add(tempInfo);
        }
        
        // The state label is shown only when no candidate passed the filter.
        if (iMaterialCount <= 0)
        {
            _lbState.gameObject.SetActive(true);
        }
        else
        {
            _lbState.gameObject.SetActive(false);
        }

        if (_gridMaterialList != null)
        {
            // The grid is bound to the backing list and prefab, filled from index 0 and scrolled
            // to the first row.
            _gridMaterialList.Init(_listEvolveMaterialInfo, _objEvolveMaterial);
            _gridMaterialList.InsertRange(0, listItem);
            _gridMaterialList.CenterOnTarget(0, true);
        }
                
        // 정보 세팅

        NrTableItem_Evolution_Info tableEvolveInfoTemp = null;
        // Both branches resolve to the same group as i16GroupID, since _i16TargetEvolutionGroup
        // was just set from it.
        if (i16ClickEvolveGroup > 0)
            tableEvolveInfoTemp = foundation.NrTSingleton<TableItem_Evolution_Info>.Instance.GetItem_Evolution_Info(i16ClickEvolveGroup);
        else
            tableEvolveInfoTemp = foundation.NrTSingleton<TableItem_Evolution_Info>.Instance.GetItem_Evolution_Info(_i16TargetEvolutionGroup);
        ITEM_INFO tableItemInfo = null;
        // Index i also addresses the four slot arrays, so each table entry maps to the slot of the
        // same index.
        for (int i = 0; i < tableEvolveInfoTemp.i32NeedItemUnique.Length; i++)
        {
            // A positive unique shows the icon and count for that slot; a zero or negative one
            // shows the empty placeholder instead.
            if (tableEvolveInfoTemp.i32NeedItemUnique[i] > 0)
            {
                tableItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(tableEvolveInfoTemp.i32NeedItemUnique[i]);
                if (tableItemInfo != null)
                {
                    _spInvenMaterial[i].spriteName = foundation.NrTSingleton<ItemManager>.Instance.GetItemIconName(tableItemInfo);
                }

                // The count covers all items in the inventory with that unique.
                long i64ItemCount = User.Instance.ItemInventory.GetItemNumByItemUnique(tableEvolveInfoTemp.i32NeedItemUnique[i]);

                // Owned counts that meet the need use the [5ff30e] tag and short ones use
                // [fe0303]; for example owning 3 of 5 shows 3/5 with the second tag.
                if (i64ItemCount >= tableEvolveInfoTemp.i64NeedItemNum[i])
                    _lbInvenMaterial[i].text = MelreLix.StringBuilder.StringFormat("[5ff30e]{0}/{1}", i64ItemCount, tableEvolveInfoTemp.i64NeedItemNum[i]);
                else
                    _lbInvenMaterial[i].text = MelreLix.StringBuilder.StringFormat("[fe0303]{0}/{1}", i64ItemCount, tableEvolveInfoTemp.i64NeedItemNum[i]);

                _spInvenMaterial_Non[i].gameObject.SetActive(false);
                _spInvenMaterial[i].gameObject.SetActive(true);
                _lbInvenMaterial[i].gameObject.SetActive(true);
            }
            else
            {
                _spInvenMaterial_Non[i].gameObject.SetActive(true);
                _spInvenMaterial[i].gameObject.SetActive(false);
                _lbInvenMaterial[i].gameObject.SetActive(false);
            }
        }

        long i64Money = User.Instance.Money();
        // The gold cost uses the same two tags depending on whether current money covers it.
        if (i64Money >= tableEvolveInfoTemp.i64NeedGold)
        {            
            _lbEvolutionPrice.text = MelreLix.StringBuilder.StringFormat("[5ff30e]{0}", tableEvolveInfoTemp.i64NeedGold);
        }
        else
        {            
            _lbEvolutionPrice.text = MelreLix.StringBuilder.StringFormat("[fe0303]{0}", tableEvolveInfoTemp.i64NeedGold);
        }
        
        SetButtonEnable(isEvolvable);
    }

    /// <summary>
    /// Checks, in order: the material exists, its rank is at least SILVER_1, its grade equals the
    /// target item's grade, it is not the target itself, it is not locked, its table entry exists,
    /// its rank type and table grade match the target's table entry, and its own group has an EVOL
    /// link with a positive make-group. The first failing check returns false.
    /// </summary>
    public bool IsEvolutionMaterial(ITEM _Item_Dest, ITEM_INFO _ItemInfo_Dest, ITEM _Item_Material)
    {
        if (_Item_Material == null)
            return false;

        // MinRank
        if (_Item_Material.byItemRank < (byte)eITEM_RANK.SILVER_1)
            return false;

        // Same grade as the target
        if (_Item_Dest.byItemGrade != _Item_Material.byItemGrade)
            return false;

        // Itself
        if (_Item_Material.i64ItemID == _Item_Dest.i64ItemID)
            return false;

        if (_Item_Material.IsStateAtb((long)eITEM_STATEATB.ITEM_STATEATB_LOCK))
            return false;

        ITEM_INFO tableItem_Material = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item_Material.i32ItemUnique);
        if (tableItem_Material == null)
            return false;

        if (_ItemInfo_Dest.GetItemRankType() != tableItem_Material.GetItemRankType() ||
            _ItemInfo_Dest.byItemGrade != tableItem_Material.byItemGrade)
        {
            return false;
        }

        NrTableItem_Evolution_Group_Link tableEvolutionGroupLink = foundation.NrTSingleton<TableItem_Evolution_Group_Link>.Instance.
                                                                            GetItem_Evolution_Group_Link(tableItem_Material.i16EvolutionGroup, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
        if (tableEvolutionGroupLink == null)
            return false;

        // A link whose make-group is not positive means the material's group cannot be evolved, so
        // the item is not offered.
        if (tableEvolutionGroupLink.i16MakeEvolutionGroup <= 0)
            return false;

        return true;
    }

    void _setSelectMaterial(UIInventory_Item uiInventoryItem)
    {
        // Null views and empty slots are ignored, with no sound and no change of selection.
        if (uiInventoryItem == null || uiInventoryItem.ItemUnique <= 0)
            return;

        TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        // The old highlight is turned off even when the same item is tapped again; it is then
        // turned straight back on below.
        if (_selectedMaterialItem != null)
        {
            _selectedMaterialItem.SetSelect(false);
        }

        _selectedMaterialItem = uiInventoryItem;
        _selectedMaterialItem.SetSelect(true);
        // The item data is recorded alongside the view, since the request is built from it and not
        // from the grid.
        _selectedMaterial_ITEM.AddItem(uiInventoryItem.Item);
    }

    void _onStartEvolution()
    {
        // Checks run in this order: a material is selected, it is not locked, a target exists, the
        // evolution info exists, the required items are owned, and the gold is enough. Each
        // failure shows its own notify text and sends nothing.
        if (_selectedMaterial_ITEM == null ||_selectedMaterial_ITEM.i64ItemID <= 0)
        {
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("193"), 2.5f);
            return;
        }

        // Lock ITEM Select
        if (_selectedMaterial_ITEM.IsStateAtb((long)eITEM_STATEATB.ITEM_STATEATB_LOCK))
        {
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("196"), 2.5f);
            return;
        }

        PROTOCOL.GAME.GS_ITEM_EVOLUTION_REQ sendPacket = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_ITEM_EVOLUTION_REQ>();
        // Dest
        if (_clItem.i32ItemUnique <= 0)
        {
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("193"), 2.5f);
            return;
        }

        NrTableItem_Evolution_Info tableEvolveInfo = foundation.NrTSingleton<TableItem_Evolution_Info>.Instance.GetItem_Evolution_Info(_i16TargetEvolutionGroup);
        if (tableEvolveInfo == null)
            return;

        // Check Material
        bool bMaterial = true;
        // Every slot with a positive unique must have its needed count covered; the first
        // shortfall stops the loop.
        for (int i = 0; i < tableEvolveInfo.i32NeedItemUnique.Length; i++)
        {
            // need Material_ItemUnique
            if (tableEvolveInfo.i32NeedItemUnique[i] > 0)
            {
                long i64CurSelectItemNum = User.Instance.ItemInventory.GetItemNumByItemUnique(tableEvolveInfo.i32NeedItemUnique[i]);
                if (tableEvolveInfo.i64NeedItemNum[i] > i64CurSelectItemNum)
                {
                    bMaterial = false;
                    break;
                }
            }
        }
        if (bMaterial == false)
        {
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("194"), 2.5f);
            return;
        }

        // Check Gold
        if (User.Instance.Money() < tableEvolveInfo.i64NeedGold)
        {
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("195"), 2.5f);
            return;
        }
                
        if (_clItem.i32ItemUnique <= 0)
        {
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("193"), 2.5f);
            return;
        }

        sendPacket.i64HeroID = _i64EquipHeroID;

        // 장비 데이터
        sendPacket.i64ItemID_Dest = _clItem.i64ItemID;
        sendPacket.i16ItemPos_Dest = _clItem.i16ItemPos;
        sendPacket.i16PosType_Dest = _clItem.i16PosType;

        // 재료 데이터
        sendPacket.i64ItemID_Material = _selectedMaterial_ITEM.i64ItemID;
        sendPacket.i16ItemPos_Material = _selectedMaterial_ITEM.i16ItemPos;
        sendPacket.i16PosType_Material = _selectedMaterial_ITEM.i16PosType;

        // When the material is worn by a hero, that hero's id is sent as well.
        if (sendPacket.i16PosType_Material == (short)eITEM_POSTYPE.HEROEQUIPPED)
        {
            sendPacket.i64HeroID_Material = User.Instance.ItemInventory.GetEquipHero(_selectedMaterial_ITEM);
        }

        sendPacket.i16MakeEvolutionGroup = _i16TargetEvolutionGroup;
        
         // The packet is returned to the pool right after sending and must not be touched
         // afterwards.
         PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_EVOLUTION_REQ, sendPacket);
         Core.Memory.ObjectPools.Release(sendPacket);

        // The button stays off until SetMaterialInfo or SetButtonEnable turns it back on.
        SetButtonEnable(false);

        // The smithy form is found by name, and StartButtonEnable is called on it only if it is
        // open.
        UISmithy_Evolution uiSmithy = UIFormManager.Instance.FindUIForm<UISmithy_Evolution>("Lobby_InDoor_Smithy_Fusion");
        if (uiSmithy)
            uiSmithy.StartButtonEnable();

    }

    public void SetButtonEnable(bool bEnable)
    {
        _btnStartEvolution.isEnabled = bEnable;
    }

    /// <summary>
    /// Selects the grid row whose item id matches, exactly as a tap would; rows without a bound
    /// view are skipped, and nothing happens when no row matches.
    /// </summary>
    public void ShortCutEvolution(ITEM _Item)
    {
        for(int cnt = 0; cnt < _listEvolveMaterialInfo.Count; cnt++)
        {
            UIInventory_Item.InventoryItemInfo uiItemInfo = (UIInventory_Item.InventoryItemInfo)_listEvolveMaterialInfo[cnt];
            if (uiItemInfo == null || uiItemInfo._UIInventory_Item == null || uiItemInfo.clItem.i64ItemID != _Item.i64ItemID)
                continue;

            _setSelectMaterial(uiItemInfo._UIInventory_Item);
            break;
        }
    }

    /// <summary>
    /// True only when the recorded material has the given item id.
    /// </summary>
    public bool IsMaterial(long i64ItemID)
    {
        if (_selectedMaterial_ITEM != null)
        {
            if (_selectedMaterial_ITEM.i64ItemID == i64ItemID)
                return true;
            else
                return false;
        }
        else
            return false;
    }
}
