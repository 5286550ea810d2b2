/*
 * Builds the scrollable list of inventory items that can be used as materials to strengthen a
 * chosen item, and tracks which of them the player has picked. SetMaterialItemList filters and
 * sorts the inventory, puts owned extra-experience soul stones first, and fills the grid. Taps on
 * ordinary items go to _onClick_MaterialItem. Taps on extra-experience items go, through a detail
 * form, to BtnClick_EquipAddEXPItem. Picks are kept in _listMaterialItem (cells),
 * _dicMaterial_ITEM (item copies by item ID) and _dicEquipAddEXPUseCnt (use counts by item
 * unique), with at most 15 entries. The auto-select button scrolls the grid, waits 0.3 seconds,
 * and then UpdateForm runs AutoMaterialSelect.
 */
using UnityEngine;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using System.Collections.Generic;
using System;
using Teldetec.COMMON;
using Teldetec.Framework;
using foundation;

/// <summary>
/// The owner calls Init once with the form, then SetMaterialItemList for each target item, and
/// UpdateForm repeatedly so that a delayed auto-select can finish.
/// </summary>
public class clStrength_MaterialItem_List : CMovePanel
{
    /// <summary>
    /// When more items than this are listed, the auto-select button first scrolls the grid to its
    /// last row before the delayed selection runs.
    /// </summary>
    private const int CHECK_AUTO_MATERIAL_SELECT_COUNT = 30;

    public delegate void DelegateMaterialItemChange();


    private UIScrollViewEx _svMaterialList = null;
    private ScrollGrid.CustomGrid _grMaterialList = null;
    private UIButton m_btAutoMaterialSelect;

    /// <summary>
    /// Handed to the grid in SetMaterialItemList. Nothing in this class adds to it directly, but
    /// GetMaterialItemIndex and AutoMaterialSelect read its entries back as InventoryItemInfo.
    /// </summary>
    private List<object> _listHeroInfo = new List<object>();
    private GameObject _objHeroItem = null;

    private List<ITEM> listItemInfo = new List<ITEM>(); //모든 장비
    private List<ITEM> ListEquipEXPInfo = new List<ITEM>(); //추가경험치 장비

    /// <summary>
    /// Copy of the item being strengthened, refilled on each SetMaterialItemList. Its ID gates
    /// auto-select, and its grade and max rank limit which materials can be added.
    /// </summary>
    private ITEM _clItem = new ITEM();  //재련장비
    /// <summary>
    /// Its Count is what the 15-material cap checks, and GetMaterialTotalCnt walks it. Each value
    /// is a new ITEM filled from the tapped cell's item.
    /// </summary>
    Dictionary<long, ITEM> _dicMaterial_ITEM = new Dictionary<long, ITEM>();        //재료 리스트	
    /// <summary>
    /// Invoked after selection changes in both tap handlers and in the detail-form callback, so the
    /// owner can refresh its totals.
    /// </summary>
    private DelegateMaterialItemChange _onChangeMaterial = null;

    /// <summary>
    /// Cells currently shown as selected, kept in step with _dicMaterial_ITEM so that _initialize
    /// can clear their highlight.
    /// </summary>
    private List<UIInventory_Item> _listMaterialItem = new List<UIInventory_Item>();
	/// <summary>
	/// Time.time at which the pending auto-select should run; 0 means no run is pending.
	/// </summary>
	private float m_fCheckTime;
    /// <summary>
    /// Keyed by item unique, not by item ID as _dicMaterial_ITEM is; a picked extra-experience item
    /// appears in both.
    /// </summary>
    private Dictionary<int, long> _dicEquipAddEXPUseCnt = new Dictionary<int, long>(); //추가 경험치용 아이템 사용 갯수


    public DelegateMaterialItemChange OnChangeMaterial
    {
        set { _onChangeMaterial = value; }
    }

    public clStrength_MaterialItem_List()
    {

    }

    /// <summary>
    /// Controls must be bound before _init runs, because _init reads _trMovePanel, which
    /// _bindUIControls fills.
    /// </summary>
    public void Init(UIForm form)
    {
        _bindUIControls(form);
        _bindUIEvents(form);        

        _init();
    }

    void _init()
    {
        // Sets the move panel's positions from its bound transform. The base position is 800 units
        // to the right of where the panel sits now, and the target position is its current spot.
        _vBasePos = _trMovePanel.localPosition + new Vector3(800.0f, 0.0f, 0.0f);
        _vTargerPos = _trMovePanel.localPosition;

        _objHeroItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/InventoryItem") as GameObject;
    }
    #region BindUIControls
    void _bindUIControls(UIForm form)
    {
        form.BindControl(ref _trMovePanel, "DLG_Strength_Material_Inven");

        //변경 내역 리스트
        form.BindControl(_trMovePanel, ref _svMaterialList, "Scroll View_Material");
        form.BindControl(_trMovePanel, ref _grMaterialList, "Grid_InventoryMaterial");
        form.BindControl(_trMovePanel, ref m_btAutoMaterialSelect, "Btn_Auto_Strength");        
    }
    #endregion

    #region BindUIEvents
    void _bindUIEvents(UIForm form)
    {
        form.BindEvent(m_btAutoMaterialSelect, new EventDelegate.Callback(OnClick_AutoMaterialSelect));        
    }
    #endregion

    //재료 장비 리스트 초기화 Ui 닫은거명령에 의해 강제호출
    public void Initialize()
    {
        _initialize();
    }

    /// <summary>
    /// Clears the highlights before emptying the list so no cell stays drawn as selected. It then
    /// empties all three selection stores and zeroes m_fCheckTime, so an auto-select started by the
    /// button does not fire.
    /// </summary>
    void _initialize()
    {
        if ( _listMaterialItem != null )
        {
            for ( int i = 0; i < _listMaterialItem.Count; ++i )
            {
                if ( _listMaterialItem[i] != null )
                {
                    _listMaterialItem[i].SetSelect(false);
                }
                
            }
            _listMaterialItem.Clear();
        }        

        if ( _dicMaterial_ITEM != null )
        {
            _dicMaterial_ITEM.Clear();
        }
        
        if ( _dicEquipAddEXPUseCnt != null )
        {
            _dicEquipAddEXPUseCnt.Clear();
        }
		m_fCheckTime = 0.0f;
    }

    /// <summary>
    /// Linear search that returns the first index whose item unique matches, or -1 when none does.
    /// Each non-null entry is cast directly, so an entry of any other type would throw
    /// InvalidCastException.
    /// </summary>
    public int GetMaterialItemIndex(int itemunique)
    {
        int nindex = -1;
        //테이블에 있는 재련 인벤만큼 돌림.
        for (int i = 0; i < _listHeroInfo.Count; i++)
        {
            if (_listHeroInfo[i] == null)
                continue;
            //그리드를 돌린다.
            UIInventory_Item.InventoryItemInfo itemInfo = (UIInventory_Item.InventoryItemInfo)_listHeroInfo[i];

            if (itemInfo.clItem.i32ItemUnique == itemunique)
            {
                nindex = i;
                break;
            }
        }

        return nindex;
    }

    /// <summary>
    /// 재련용 재료 리스트
    /// </summary>
    /// <param name="eItemType"></param>
    public void SetMaterialItemList(eItem_Type eItemType, ITEM clickItem )
    {
        // Starting over drops every earlier pick, so changing the target item never carries
        // materials across.
        _initialize();

        // Copies the tapped item's data into _clItem, which the caps and the auto-select grade
        // filter read later.
        _clItem.AddItem(clickItem);

        ITEM[] itemInfo = User.Instance.ItemInventory.GetAllTypeItemsByItemType(eItemType);

        _svMaterialList.gameObject.SetActive(true);
        _grMaterialList.gameObject.SetActive(true);

        if ( _grMaterialList != null )
        {
            if ( _listHeroInfo.Count > 0 )
            {
                // Removes the previous rows before refilling. The count comes from _listHeroInfo,
                // the list the grid was last initialised with.
                _grMaterialList.RemoveRange(0, _listHeroInfo.Count);
            }
        }

        List<object> tempGridList = new List<object>();

        //null날리고 잠긴 장비 빼기 
        listItemInfo.Clear();

        ITEM_INFO itemTableInfo = null;
        List<NrTableItem_SoulStone> listEquipItem = null;
        eITEM_RANK_TYPE itemRankType = COMMON_Type.GetItemRankType(eItemType);

        if (itemInfo != null)
        {
            for (int i = 0; i < itemInfo.Length; i++)
            {
                if (itemInfo[i] != null)
                {
                    if (itemInfo[i].i64ItemID <= 0)
                    {
                        continue;
                    }

                    // Items with state attribute 2 are left out here, and a tap on one is refused
                    // with notice 196.
                    if( itemInfo[i].IsStateAtb( 2L ) )
                    {
                        continue;
                    }
                    
                    //등급에 맞지 않은 경우 체크
                    itemTableInfo = ItemManager.Instance.GetItemInfo(itemInfo[i].i32ItemUnique);
                    if (itemTableInfo == null)
                    {
                        continue;
                    }

                    // Only items whose table rank type matches the one derived from eItemType
                    // qualify as materials.
                    if (itemTableInfo.GetItemRankType() != itemRankType)
                    {
                        continue;
                    }

                    //자기 자신은 추가 하지 않는다
                    if ( clickItem != null && clickItem.i64ItemID != itemInfo[i].i64ItemID)
                    {
                        listItemInfo.Add(itemInfo[i]);
                    }                    
                }
            }
        }

        User.Instance.ItemInventory.SetSortInventory(listItemInfo);


        // CheckInclueEquipAddEXPItem returns true for every type, so only the magic rank type
        // decides whether extra-experience soul stones are added.
        if (itemRankType != eITEM_RANK_TYPE.eRT_MAGIC && CheckInclueEquipAddEXPItem(eItemType))
        {
            ListEquipEXPInfo.Clear();

            //추경 소울스톤
            listEquipItem = foundation.NrTSingleton<TableItem_SoulStone>.Instance.GetAllSoulStone();
            if (listEquipItem != null)
            {
                ITEM_INFO sTempItemInfo = null;
                for (int i = 0; i < listEquipItem.Count; ++i)
                {
                    sTempItemInfo = listEquipItem[i].GetItemInfo();
                    // Soul stones with this item attribute are treated as extra-experience items.
                    // The same flag later picks their tap handler and keeps them out of
                    // auto-select.
                    if (sTempItemInfo != null && sTempItemInfo.IsItemAtb(17179869184L))
                    {
                        eITEM_POSTYPE nPosType = Define_Item.GetItemPosTypeByItemType(sTempItemInfo.eItemType);
                        // Only soul stones the user actually holds are listed, looked up by item
                        // unique within their position type.
                        ITEM pickItem = User.Instance.ItemInventory.GetItemByItemUnique((short)nPosType, sTempItemInfo.i32ItemUnique);
                        if (pickItem != null)
                        {
                            ListEquipEXPInfo.Add(pickItem);
                        }
                    }
                }
            }

            if (ListEquipEXPInfo.Count > 0)
            {
                // Inserted after sorting, at index 0, so the extra-experience items sit above the
                // sorted ordinary items.
                listItemInfo.InsertRange(0, ListEquipEXPInfo);
            }
        }


        for (int i = 0; i < listItemInfo.Count; i++)
        {
            UIInventory_Item.InventoryItemInfo item = new UIInventory_Item.InventoryItemInfo();
            item.clItem.AddItem(listItemInfo[i]);
            item.bIsNotEquip = false;
            item.bIsEquipItem = false;
            item.bIsStrengthMaterial = true;
            
            itemTableInfo = ItemManager.Instance.GetItemInfo(listItemInfo[i].i32ItemUnique);
            // The tap handler is chosen per row: flagged items open the count-picking detail form,
            // and every other item toggles directly.
            if (itemTableInfo != null && itemTableInfo.IsItemAtb(17179869184L))
            {
                item.OnClick = _onClick_EquipAddEXPItem;
            }
            else
            {
                item.OnClick = _onClick_MaterialItem;
            }

            tempGridList.Add(item);
        }

        if (_grMaterialList != null)
        {
            _grMaterialList.Init(_listHeroInfo, _objHeroItem);
            _grMaterialList.InsertRange(0, tempGridList);

            // Scrolls back to the first row so a newly filled list starts at the top.
            _grMaterialList.CenterOnTarget(0, true);
        }

        //리셋 시키고 비활성 활성 시켜서 스크롤뷰 UI 뒤틀림 방지
        _svMaterialList.ResetPosition();
        _svMaterialList.gameObject.SetActive(false);
        _svMaterialList.gameObject.SetActive(true);

        // Re-enables auto-select, which stays disabled while a delayed selection is pending.
        SetButtonEnable(true);        
    }

    public void _onClick_MaterialItem(UIInventory_Item uiInventoryItem)
    {
        if (uiInventoryItem.Item == null)
            return;

        if (uiInventoryItem.Item.i32ItemUnique <= 0)
            return;

        TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        if ( uiInventoryItem.Item.IsStateAtb( 2L ) == true )
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("196"), 2.5f, 0.0f);
            return;
        }

        // Tapping a picked item again unpicks it: the item leaves the dictionary and its cell
        // loses its highlight.
        if (_dicMaterial_ITEM.ContainsKey(uiInventoryItem.ItemID))
        {
            _dicMaterial_ITEM.Remove(uiInventoryItem.ItemID);

            if (_listMaterialItem.Contains(uiInventoryItem))
            {
                _listMaterialItem.Remove(uiInventoryItem);
                uiInventoryItem.SetSelect(false);
            }
        }
        else
        {
            // Adds only while fewer than 15 items are picked. It also refuses when the
            // strengthening form's result rank is already 15, or when that form's item grade is 8
            // or more and the result rank has reached the max rank for _clItem. These two refusals
            // return before the change callback runs, but the full-list notice 154 path still
            // reaches it. Example: with 15 picked, tapping a new item shows notice 154 and changes
            // nothing.
            if ( _dicMaterial_ITEM.Count < 15 )
            {
                UISmithy_Strength3 uiStrength3 = UIFormManager.Instance.FindUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3");
                // If the strengthening form is not found, only the 15-item cap applies.
                if (uiStrength3 != null)
                {
                    if ( uiStrength3.GetResultRank() >= 15)
                    {
                        UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("197"), 2.5f, 0.0f);
                        // 이미 최대 015 강화 수치 입니다.
                        return;
                    }
                    else if (uiStrength3.GetStrengthItemGrade() >= 8 && uiStrength3.GetResultRank() >= ItemManager.Instance.GetItemMaxRank(_clItem))
                    {
                        UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("197"), 2.5f, 0.0f);
                        return;
                    }
                }

                _listMaterialItem.Add(uiInventoryItem);
                ITEM itemData = new ITEM();
                itemData.AddItem(uiInventoryItem.Item);
                _dicMaterial_ITEM.Add(uiInventoryItem.ItemID, itemData);
                uiInventoryItem.SetSelect(true);
            }
            else
            {
                UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("154"), 2.5f, 0.0f);
            }
        }

        if (_onChangeMaterial != null)
        {
            _onChangeMaterial();
        }
    }

    //추가 경험치 용 장비 갯수 선택
    void _onClick_EquipAddEXPItem(UIInventory_Item uiInventoryItem)
    {
        if (uiInventoryItem.Item == null)
        {
            return;
        }

        if (uiInventoryItem.Item.i32ItemUnique <= 0)
        {
            return;
        }

        TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        if (uiInventoryItem.Item.IsStateAtb(2L) == true)
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("196"), 2.5f, 0.0f);
            return;
        }

        // The caps are checked only when adding. Tapping a picked item goes straight to the detail
        // form so its count can be changed or cleared. Here the grade threshold is 9, and the max
        // rank comes from the form's own item.
        if (uiInventoryItem.IsSelect == false)
        {
            if (_dicMaterial_ITEM.Count < 15)
            {
                UISmithy_Strength3 uiStrength3 = UIFormManager.Instance.FindUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3");
                if (uiStrength3 != null)
                {
                    if (uiStrength3.GetResultRank() >= 15)
                    {
                        UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("197"), 2.5f, 0.0f);
                        // 이미 최대 015 강화 수치 입니다.
                        return;
                    }
                    else if (uiStrength3.GetStrengthItemGrade() >= 9 && uiStrength3.GetResultRank() >= ItemManager.Instance.GetItemMaxRank(uiStrength3.StrengthItem_ITEM))
                    {
                        UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("197"), 2.5f, 0.0f);
                        return;
                    }
                }
            }
            else
            {
                UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("154"), 2.5f, 0.0f);
                return;
            }
        }

        // The selection does not change here. The detail form's use button calls
        // BtnClick_EquipAddEXPItem with the chosen count.
        UISmithyItemDetail uiItemDetail = UIFormManager.Instance.OpenUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL");
        if (uiItemDetail != null)
        {
            uiItemDetail.SetData(uiInventoryItem.Item, uiInventoryItem.EquipItemPosType, uiInventoryItem.Item.i16ItemPos, 0L, UIItemDetailManager.eWindowState.eSmithy);
            uiItemDetail.SetUseEquipAddEXPItem(uiInventoryItem);
            uiItemDetail.OnClickUseItem = BtnClick_EquipAddEXPItem;
        }
    }


    /// <summary>
    /// 강화 리스트용 Getter
    /// </summary>
    /// <returns></returns>
    public List<UIInventory_Item> GetMaterialList()
    {
        // Returns the live list, not a copy, so callers see the current picks and can change them.
        return _listMaterialItem;
    }


    public int GetMaterialCount()
    {
        return _dicMaterial_ITEM.Count;
    }

    public Dictionary<long, ITEM> GetMaterialList_Item()
    {
        // Also returns the live dictionary rather than a copy.
        return _dicMaterial_ITEM;
    }
    public bool IsMaterial(long i64ItemID)
    {
        if (_dicMaterial_ITEM.ContainsKey(i64ItemID))
        {
            return true;
        }
        return false;
    }

    //추가 경험치용 장비 사용 갯수
    //_dicEquipAddEXPUseCnt _dicMaterial_ITEM 이거 듀얼키처럼 사용하면됨
    public long GetEquipAddEXPItemUseCnt(int nEXPUniqueIdx, byte byEmptyValue = 0)
    {
        // Returns byEmptyValue when nothing is stored or the unique is absent, which lets each
        // caller choose how an unmatched item counts.
        if (_dicEquipAddEXPUseCnt == null || _dicEquipAddEXPUseCnt.Count == 0)
        {
            return byEmptyValue;
        }

        long nUseCnt = 0;
        if (_dicEquipAddEXPUseCnt.TryGetValue(nEXPUniqueIdx, out nUseCnt))
        {
            return nUseCnt;
        }

        return byEmptyValue;
    }

    //선택 한 장비 갯수 체크
    public long GetMaterialTotalCnt()
    {
        // Sums units, not entries. Ordinary picks have no stored count and add 1 through the
        // default, while extra-experience picks add their stored count. Example: two ordinary
        // items and one soul stone used 5 times give 1 + 1 + 5 = 7.
        long nRetMatCnt = 0;

        Dictionary<long, ITEM>.Enumerator Enumerator = _dicMaterial_ITEM.GetEnumerator();
        while (Enumerator.MoveNext())
        {
            ITEM clsItemInfo = Enumerator.Current.Value;

            if (clsItemInfo == null)
            {
                continue;
            }

            if (clsItemInfo.i32ItemUnique <= 0)
            {
                continue;
            }

            nRetMatCnt += GetEquipAddEXPItemUseCnt(clsItemInfo.i32ItemUnique, 1);
        }

        return nRetMatCnt;
    }


    //UISmithyItemDetail  사용버튼 콜백
    void BtnClick_EquipAddEXPItem(UIInventory_Item uiInventoryItem, long nUseCnt)
    {
        if (uiInventoryItem == null)
        {
            return;
        }

        if (_listMaterialItem == null || _dicMaterial_ITEM == null || _dicEquipAddEXPUseCnt == null)
        {
            return;
        }

        int nItemUnique = uiInventoryItem.Item.i32ItemUnique;

        // For an item that is already picked, a count of 0 or less removes it from all three
        // stores. A positive count only overwrites a count that already exists and updates the
        // cell's display.
        if (_dicMaterial_ITEM.ContainsKey(uiInventoryItem.ItemID))
        {
            if (nUseCnt <= 0)
            {
                uiInventoryItem.SetItemUseCnt(nUseCnt, false);
                uiInventoryItem.SetSelect(false);

                _dicMaterial_ITEM.Remove(uiInventoryItem.ItemID);

                if (_listMaterialItem.Contains(uiInventoryItem))
                {
                    _listMaterialItem.Remove(uiInventoryItem);
                }

                if (_dicEquipAddEXPUseCnt.ContainsKey(nItemUnique))
                {
                    _dicEquipAddEXPUseCnt.Remove(nItemUnique);
                }
            }
            else
            {
                uiInventoryItem.SetItemUseCnt(nUseCnt, true);
                uiInventoryItem.SetSelect(true);

                if (_dicEquipAddEXPUseCnt.ContainsKey(nItemUnique))
                {
                    _dicEquipAddEXPUseCnt[nItemUnique] = nUseCnt;
                }
            }
        }
        else
        {
            // An unpicked item is added only with a positive count and while fewer than 15 are
            // picked. Otherwise nothing changes, though the change callback still fires.
            if (nUseCnt > 0 && _dicMaterial_ITEM.Count < 15)
            {
                ITEM clsEqpItem = new ITEM();
                clsEqpItem.AddItem(uiInventoryItem.Item);

                _listMaterialItem.Add(uiInventoryItem);
                _dicMaterial_ITEM.Add(uiInventoryItem.ItemID, clsEqpItem);

                // Stores the count under the item unique, so GetMaterialTotalCnt finds it from the
                // ITEM copy stored under the item ID just above.
                _dicEquipAddEXPUseCnt.Add(nItemUnique, nUseCnt);
                uiInventoryItem.SetItemUseCnt(nUseCnt, true);
                uiInventoryItem.SetSelect(true);
            }
        }

        if (_onChangeMaterial != null)
        {
            _onChangeMaterial();
        }
    }



    private bool CheckInclueEquipAddEXPItem(eItem_Type eItemType)
    {
        return true;
    }



    void OnClick_AutoMaterialSelect()
    {
        // There is nothing to fill without a target item, and only SetMaterialItemList sets one.
        if (_clItem.i64ItemID <= 0L)
        {
            return;
        }

        if (listItemInfo.Count > CHECK_AUTO_MATERIAL_SELECT_COUNT)
        {
            // Scrolls long lists to the last row. AutoMaterialSelect then walks the rows from the
            // end and skips any row without a bound cell.
            _grMaterialList.CenterOnTarget(listItemInfo.Count - 1, true);
        }

        // Disabling the button also schedules the run. SetButtonEnable(false) sets m_fCheckTime
        // 0.3 seconds ahead, and UpdateForm performs the selection once that time has passed.
        SetButtonEnable(false);
    }

    public void SetButtonEnable(bool bEnable)
    {
        m_btAutoMaterialSelect.enabled = bEnable;

        if (!bEnable)
        {
            // Example: pressed at Time.time 12.0, the check time becomes 12.3, so the first
            // UpdateForm at or after 12.3 runs AutoMaterialSelect.
            m_fCheckTime = Time.time + 0.3f;
        }
    }

    public void AutoMaterialSelect()
    {
        UIInventory_Item.InventoryItemInfo clInventoryItemInfo = null;
        ITEM_INFO clItemInfo = null;
        ITEM clItemInven = null;
        // Walks from the last row to the first, so the rows at the end of the list are picked
        // first.
        for (int i = _listHeroInfo.Count - 1; i >= 0; --i)
        {
            clInventoryItemInfo = (_listHeroInfo[i] as UIInventory_Item.InventoryItemInfo);
            if (clInventoryItemInfo == null)
            {
                continue;
            }

            // Rows whose grid cell is not bound have no item to toggle and are skipped.
            if (clInventoryItemInfo._UIInventory_Item == null || clInventoryItemInfo._UIInventory_Item.Item == null)
            {
                continue;
            }

            if (_dicMaterial_ITEM.ContainsKey(clInventoryItemInfo._UIInventory_Item.ItemID))
            {            
                continue;
            }

            clItemInfo = ItemManager.Instance.GetItemInfo(clInventoryItemInfo._UIInventory_Item.ItemUnique);
            // Extra-experience items are never auto-picked, because they need a count from the
            // detail form.
            if (clItemInfo == null || clItemInfo.IsItemAtb(17179869184L) == true)
            {
                continue;
            }

            // Re-reads the item from the inventory by position type and ID, so the checks below
            // use its current values.
            clItemInven = User.Instance.ItemInventory.GetItembyItemID(clInventoryItemInfo._UIInventory_Item.Item.i16PosType, clInventoryItemInfo._UIInventory_Item.Item.i64ItemID);
            if (clItemInven == null)
            {
                continue;
            }

            // Only plain items qualify: no rank, no transcendence, no awakening, and a grade no
            // higher than the target's.
            if (clItemInven.byItemRank > 0 || clItemInven.byTranscendenceStep > 0 || clItemInven.byAwakeLevel > 0 || clItemInven.byItemGrade > _clItem.byItemGrade)
            {
                continue;
            }

            // bAddItem takes no row, so its first refusal ends the whole walk instead of skipping
            // a single row.
            if (bAddItem() != true)
            {
                break;
            }

            // Reuses the tap handler, which adds the row because picked rows were skipped above.
            // The change callback fires once for each add.
            _onClick_MaterialItem(clInventoryItemInfo._UIInventory_Item);
        }
    }

    /// <summary>
    /// Applies the same caps as a manual tap, but with a grade threshold of 9, and returns false
    /// instead of showing notices. It returns true when the form is not found and fewer than 15 are
    /// picked.
    /// </summary>
    public bool bAddItem()
    {
        if (_dicMaterial_ITEM.Count < 15)
        {
            UISmithy_Strength3 uiStrength3 = UIFormManager.Instance.FindUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3");
            if (uiStrength3 != null)
            {
                if (uiStrength3.GetResultRank() >= 15)
                {
                    return false;

                }
                else if (uiStrength3.GetStrengthItemGrade() >= 9 && uiStrength3.GetResultRank() >= ItemManager.Instance.GetItemMaxRank(_clItem))
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

	/// <summary>
	/// Must be called repeatedly by the owner. It is the only place a pending auto-select runs;
	/// after the run it re-enables the button and clears the timer.
	/// </summary>
	public void UpdateForm()
    {
		if (m_fCheckTime > 0.0f && m_fCheckTime <= Time.time)
        {
            AutoMaterialSelect();
            SetButtonEnable(true);
            m_fCheckTime = 0.0f;
        }
    }
}
