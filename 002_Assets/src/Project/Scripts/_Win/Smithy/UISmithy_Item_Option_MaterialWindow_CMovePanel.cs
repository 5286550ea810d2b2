/*
 * Sliding inventory panel inside the item option smithy form that lists the weapons that can serve
 * as a material and tracks a single selected one. Init binds the panel's controls through the
 * owning form, records the panel's position, loads the slot prefab and keeps the form as a
 * UISmithy_Item_Option. SetMaterialItemList rebuilds the grid from inventory weapons that carry
 * ITEM_ATB_ETC8, leaving out the clicked item itself. Clicking a slot checks it against the form,
 * plays a sound, toggles the selection and reports the selected id through OnChangeMaterial.
 */
using System;
using System.Collections.Generic;
using Teldetec.COMMON;
using foundation;
using MelreLix;
using Teldetec.Memory;

public class UISmithy_Item_Option_MaterialWindow_CMovePanel : CMovePanel
{
    /// <summary>
    /// Receives the selected material's item id, or 0 when the selection is cleared.
    /// </summary>
    public delegate void DelegateMaterialItemChange(long i64ItemID);

    UIScrollViewEx _svMaterialItem;
    ScrollGrid.CustomGrid _cgMaterialItem;

    UISmithy_Item_Option _uiSmithyItemOption;

    bool _isInit;

    List<object> _listHeroInfo = new List<object>();        //_cgMaterialItem에서 쓸 리스트
    UnityEngine.GameObject _objHeroItem;

    DelegateMaterialItemChange _onChangeMaterial;
    /// <summary>
    /// The selected slot and its item id change together: null and 0 when nothing is selected.
    /// </summary>
    UIInventory_Item _uiInventoryItem_SelectedMaterial;
    long _i64ItemID_SelectedMaterial;

    //Get,Set 부분
    public DelegateMaterialItemChange OnChangeMaterial
    {
        set { _onChangeMaterial = value; }
    }

    /// <summary>
    /// UISmithy_Item_Option_MaterialWindow UI 컨트롤 초기화
    /// </summary>
    /// <param name="form">UIForm</param>
    public void Init(UIForm form)
    {
        _bindUIControls(form);
        _bindUIEvents(form);

        _init(form);
    }

    void _init(UIForm form)
    {
        // _vBasePos and _vTargerPos, which come from CMovePanel, both start at the panel's current
        // local position.
        _vBasePos = _trMovePanel.localPosition;
        _vTargerPos = _trMovePanel.localPosition;

        _objHeroItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/InventoryItem") as UnityEngine.GameObject;
        // The click handler calls IsMaterialItem on this reference, so the owning form must be a
        // UISmithy_Item_Option.
        _uiSmithyItemOption = form as UISmithy_Item_Option;
    }

    void _bindUIControls(UIForm form)
    {
        form.BindControl(ref _trMovePanel, "DLG_Inven");
        form.BindControl(_trMovePanel, ref _svMaterialItem, "Scroll View_Material");
        form.BindControl(_trMovePanel, ref _cgMaterialItem, "Grid_InventoryMaterial");
    }

    void _bindUIEvents(UIForm form)
    {
    }

    public void Initialize()
    {
    }

    /// <summary>
    /// Sets the selected id to 0 and unhighlights the last selected slot, but keeps the slot
    /// reference.
    /// </summary>
    void _initialize()
    {
        _i64ItemID_SelectedMaterial = 0;
        if (_uiInventoryItem_SelectedMaterial != null)
        {
            _uiInventoryItem_SelectedMaterial.SetSelect(false);
        }
    }

    /// <summary>
    /// 재료 아이템 Index 구하기
    /// </summary>
    /// <param name="itemunique">재료 아이템 유니크</param>
    /// <returns></returns>
    public int GetMaterialItemIndex(int itemunique)
    {
        // 아이템 고유 번호 같은거 찾기
        int index = -1;
        // Linear scan that skips null entries and returns the first index whose item unique
        // matches, or -1 when no entry matches.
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

    /// <summary>
    /// 재료 리스트 셋팅
    /// </summary>
    /// <param name="clickItem">UISmithy_Item_Option에서 클릭 된 아이템 (재료 아이템에서 리스트에서 보여줄 아이템 제외시키는 역할)</param>
    public void SetMaterialItemList(ITEM clickItem)
    {
        // The selection is reset before the rows are rebuilt, so no old selection carries over
        // into the new list.
        _initialize();  //초기화
        _svMaterialItem.gameObject.SetActive(true);    //스크롤뷰에 셋 액티브를 True
        _cgMaterialItem.gameObject.SetActive(true);    //그리드에 셋 액티브를 True

        //객체 새로 파지 않고 RemoveRange 해서 날리고 쓰기
        if (_cgMaterialItem != null && _listHeroInfo.Count > 0)
        {
            // Old rows are removed in place instead of creating a new grid.
            _cgMaterialItem.RemoveRange(0, _listHeroInfo.Count);
        }

        List<object> list = new List<object>();     //그리드에 넣을 리스트        
        List<ITEM> listInventoryItem = new List<ITEM>();    //인벤토리 아이템 리스트
        // clickItem is dereferenced here, so it must not be null. When it has no item info, the
        // method returns after the rows have been cleared, leaving an empty grid visible.
        ITEM_INFO clItemInfo = ItemManager.Instance.GetItemInfo(clickItem.i32ItemUnique);
        if (clItemInfo == null)
        {
            return;
        }

        // Only WEAPON items are candidates; the attribute check and the item id check below narrow
        // them further.
        ITEM[] Items = User.Instance.ItemInventory.GetItemsByItemType(eItem_Type.WEAPON);   
        ITEM_INFO checkItemInfo = null;

        if (Items != null)
        {
            for(int i = 0; i < Items.Length;i++)
            {
                if(Items[i] != null)
                {
                    checkItemInfo = ItemManager.Instance.GetItemInfo(Items[i].i32ItemUnique);       //갖고있는 아이템(인벤)에서 하나씩 전부 뺌

                    if (checkItemInfo == null)
                    {
                        continue;
                    }

                    // An item must carry ITEM_ATB_ETC8 and differ from the clicked item by item
                    // id, so the item being changed never appears as its own material.
                    if(!checkItemInfo.IsItemAtb((long)eITEM_ATB.ITEM_ATB_ETC8))     //인벤토리 아이템에 아이템 속성이 ATB8이 없다면 다음 루프 
                    {
                        continue;
                    }

                    //clickItem := 선택된 아이템, Items[i] 재료 리스트에 보여줄 아이템
                    //선택된 아이템과 인벤토리 아이템이 같지 않고 clickItem이 NULL이 아니라면 아이템 리스트에 추가
                    //리스트에 넣어줄 아이템 
                    if (clickItem != null && clickItem.i64ItemID != Items[i].i64ItemID)  
                    {
                        listInventoryItem.Add(Items[i]);
                    }
                }
            }
        }

        // The list is sorted in place before it is wrapped, so the grid order follows this sort.
        User.Instance.ItemInventory.SetSortInventory(listInventoryItem);
        for (int i = 0; i < listInventoryItem.Count; i++)
        {
            // Each row holds a copy made with AddItem and is marked as a strengthening material
            // rather than an equipped item; clicks on it go to _onClick_MaterialItem.
            UIInventory_Item.InventoryItemInfo _item = new UIInventory_Item.InventoryItemInfo();
            _item.clItem.AddItem(listInventoryItem[i]);
            _item.bIsNotEquip = false;
            _item.bIsEquipItem = false;
            _item.bIsStrengthMaterial = true;
            _item.OnClick = _onClick_MaterialItem;
            list.Add(_item);
        }


        // The state attribute delete request for INVEN_EQUIPMENT with WEAPON_OP is sent on every
        // rebuild, including when the list ends up empty.
        User.Instance.Send_GS_ITEM_STATEATB_DEL_NEW_REQ(eITEM_POSTYPE.INVEN_EQUIPMENT, eItem_Type.WEAPON_OP);

        if (_cgMaterialItem != null)
        {
            //인벤에 그리드 셋팅
            _cgMaterialItem.Init(_listHeroInfo, _objHeroItem);
            _cgMaterialItem.InsertRange(0, list);
            _cgMaterialItem.CenterOnTarget(0, true);
        }
    }

    /// <summary>
    /// 재료 아이템 클릭시 호출
    /// </summary>
    /// <param name="uiInventoryItem"></param>
    public void _onClick_MaterialItem(UIInventory_Item uiInventoryItem)
    {

        // Empty slots are ignored without a sound. For other slots the click sound plays before
        // the material and lock checks, so rejected clicks still make a sound.
        if (uiInventoryItem.Item == null ||
            uiInventoryItem.Item.i32ItemUnique <= 0)
        {
            return;
        }

        // 클릭 사운드
        TsAudioManager.Container.RequestAudioClip("UI_COMMON",
                                                  "BUTTON",
                                                  "TOUCH",
                                                  new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
                                                  

        // 재료로 가능한지 확인
        if (_uiSmithyItemOption.IsMaterialItem(uiInventoryItem.Item.i32ItemUnique) == false)
        {
            // A rejected click (notify text 282 for an invalid material, 196 for a locked item)
            // shows a notice for 2.5 seconds, and neither the selection nor the callback changes.
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("282"), 2.5f);
            return;
        }

        // 잠김 상태인지 확인
        if (uiInventoryItem.Item.IsStateAtb((long)eITEM_STATEATB.ITEM_STATEATB_LOCK) == true)
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("196"), 2.5f);
            return;
        }

        // 같은 아이템 클릭시 선택 해제
        if (_i64ItemID_SelectedMaterial == uiInventoryItem.ItemID)
        {
            // Clicking the already selected item clears the selection completely.
            _i64ItemID_SelectedMaterial = 0;
            uiInventoryItem.SetSelect(false);
            _uiInventoryItem_SelectedMaterial = null;
        }
        else
        {
            // Otherwise the new slot is highlighted first, then the previous slot is unhighlighted
            // and replaced, so only one slot stays selected.
            _i64ItemID_SelectedMaterial = uiInventoryItem.ItemID;
            uiInventoryItem.SetSelect(true);
            if (_uiInventoryItem_SelectedMaterial != null)
            {
                _uiInventoryItem_SelectedMaterial.SetSelect(false);
            }
            _uiInventoryItem_SelectedMaterial = uiInventoryItem;
        }

        if(_onChangeMaterial != null)
        {
            // Fires on every accepted click with the new id, or with 0 after a deselect.
            _onChangeMaterial(_i64ItemID_SelectedMaterial);
        }
    }
}
