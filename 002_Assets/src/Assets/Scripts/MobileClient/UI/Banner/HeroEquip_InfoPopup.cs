/*
 * Shows one hero's card beside nine equipment slots as a row inside a grid, and opens an item
 * detail view when a slot is clicked. Awake instantiates the nine slot prefabs at fixed offsets,
 * places a hero card under the "SolCard_Slot" child, then wires the click handlers. The grid then
 * calls SetGridData with an index and a clEquipItemInfo. SetInfo fills the card from the hero
 * inventory and each slot from that hero's equipment. FindItem and ShortCutItem locate slots
 * later, by item or by position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MelreLix;
using UnityEngine.EventSystems;
using Teldetec.COMMON;
using foundation;

//! -------------------------------------------------------
//! \brief  영웅 장비 정보 팝업 
//! -------------------------------------------------------
public class UISmithy_HeroEquipInfo : MonoBehaviour
{
    UISoldierCard                   _uiSoldierCard;             // 영웅 슬롯
    /// <summary>
    /// One offset per slot index. The first seven are spaced about 104 units apart (-149.45 to
    /// -44.0 is 105.45). The eighth and ninth both sit at x 2000, well apart from the visible row.
    /// </summary>
    Vector3[]                       _v3EquipPosition = new Vector3[] { new Vector3(-149.45f, 0, 0), new Vector3(-44.0f, 0, 0), new Vector3(59.4f, 0, 0), new Vector3(162.8f, 0, 0), new Vector3(267.1f, 0, 0), new Vector3(372.0f, 0 , 0), new Vector3(477.0f, 0, 0), new Vector3(2000f, 0, 0), new Vector3(2000.0f, 0, 0) };
    /// <summary>
    /// Slot i always holds equipment position type i, so the array index and the cast
    /// eEQUIPITEM_POSTYPE value are interchangeable throughout the class.
    /// </summary>
    UIInventory_Item[]              _equipitem = new UIInventory_Item[9];
    UISmithy_Item_Select2           _uiSmithyItemSelect;        // 강화is
    bool                            _bInitialize;
    /// <summary>
    /// Stays -1 until SetGridData stores the row index the grid passed in.
    /// </summary>
    int                             _Index = -1;
    

    public int GridIndex { get { return _Index; } }

    void Awake()
    {
        // The form is fetched here only for its BindControl helper, which BindControls uses to
        // find the card's parent.
        var uiSmithyItemSelect = UIFormManager.Instance.GetUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select", "UI Root (2D)", TsLoadRequest.LoadType.None);
  
        for (int i = 0; i < 9; i++)
        {

            var item = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", transform, false);
            item.transform.localPosition = _v3EquipPosition[i];

            // Moves the new slot and all its children onto the VIEW_UI layer so it draws with the
            // rest of the UI.
            ScreenUtility.ChangeLayerWithAllChildren(item.transform, (int)TsLayer.VIEW_UI);

            _equipitem[i] = item.GetComponent<UIInventory_Item>();
            _equipitem[i].Initialize((eEQUIPITEM_POSTYPE)i);
        }

        BindControls(uiSmithyItemSelect, transform);
        BindEvents();
    }

    void BindControls(UISmithy_Item_Select2 form, Transform goHeroEquipItem)
    {
        Transform tr = null;

        // BindControl resolves the child named "SolCard_Slot" into tr. The card prefab is created
        // under it at zero position and unit scale.
        form.BindControl(transform, ref tr, "SolCard_Slot"); {
            var go = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", tr, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            _uiSoldierCard = go.GetComponent<UISoldierCard>();
        }
    }

    public void BindEvents()
    {
        // With no hero card, the slots get no click handler here; SetInfo assigns one again on
        // every refresh anyway.
        if ( _uiSoldierCard == null)
        {
            return;
        }

        for (int i = 0; i < 9; i++)
        {
            if (_equipitem[i] != null)
            {
                _equipitem[i].Click = OnClick_EquipItem;
            }
        }
    }

    public void Init()
    {
        // Resetting only happens once _bInitialize is true; otherwise the card and slots keep
        // their current contents.
        if (_bInitialize == false)
        {
            return;
        }

        if (_uiSoldierCard != null)
        {
            _uiSoldierCard.Initialize();
        }

        for (int i = 0; i < 9; i++)
        {
            if (_equipitem[i] != null)
            {
                _equipitem[i].Initialize((eEQUIPITEM_POSTYPE)i);
            }
        }
    }

    public void SetGridData(object[] obj)
    {
        // obj[0] must be a boxed int, or this cast throws. The index is stored even when obj[1] is
        // not a clEquipItemInfo.
        _Index = (int)obj[0];
        clEquipItemInfo eqiipInfo = obj[1] as clEquipItemInfo;
        if (eqiipInfo == null)
        {
            return;
        }

        // Gives the data object a back-reference to the row currently displaying it.
        eqiipInfo._UISmithy_HeroEquipInfo = this;
        SetInfo(eqiipInfo);
    }

    public class clEquipItemInfo
    {
        public UISmithy_HeroEquipInfo _UISmithy_HeroEquipInfo;
        public HERO_SORT_DATA _HeroSortData = new HERO_SORT_DATA();
    }

    public void SetInfo(clEquipItemInfo equipItemInfo)
    {
        /// 영웅 카드
        if (_uiSoldierCard != null)
        {
            // The pooled clHeroInfo is filled by reference and released below on both branches. A
            // matching ID after the lookup is how success is detected; otherwise the card is
            // cleared.
            var HeroData = Core.Memory.ObjectPools.Acquire<clHeroInfo>();
            short battlePower = User.Instance.HerosInvetory.GetHeroInfoByID(equipItemInfo._HeroSortData.i64HeroID, ref HeroData);
            if (HeroData.i64HeroID == equipItemInfo._HeroSortData.i64HeroID)
            {
                // Uses the hero's slot in the single-battle lineup for the card's badge.
                byte byBattleSlot = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber(eBattleStateType.eBattleStateType_SingleBattle, HeroData.i64HeroID);
                _uiSoldierCard.SetCharacter(HeroData.Kind, HeroData.i64HeroID, byBattleSlot, battlePower, eUIPanelType.eUIPanelType_UISmithy_Strength);
            }
            else
            {
                _uiSoldierCard.Initialize();
            }
            Core.Memory.ObjectPools.Release(HeroData);
        }

        // A null result means the hero has no equipment record, so every slot falls to the reset
        // branch below.
        var equipItemData = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(equipItemInfo._HeroSortData.i64HeroID);

        for (int i = 0; i < 9; i++)
        {
            if ((_equipitem[i] != null) && (equipItemData != null))
            {
                // An empty position is reset to its blank state. A filled one shows its item and
                // is deselected, so no highlight from a previous hero remains.
                if (equipItemData.EQUIPITEM[i] == null)
                {
                    _equipitem[i].Initialize((eEQUIPITEM_POSTYPE)i);
                    _equipitem[i].EquipItemPosType = (eEQUIPITEM_POSTYPE)i;
                    _equipitem[i].Click = OnClick_EquipItem;
                }
                else
                {
                    _equipitem[i].SetData(equipItemData.EQUIPITEM[i], false, false, (eEQUIPITEM_POSTYPE)i);
                    _equipitem[i].EquipItemPosType = (eEQUIPITEM_POSTYPE)i;
                    _equipitem[i].Click = OnClick_EquipItem;
                    _equipitem[i].SetSelect(false);
                }
            }
            else if ((_equipitem[i] != null) && (equipItemData == null))
            {
                _equipitem[i].Initialize((eEQUIPITEM_POSTYPE)i);
                _equipitem[i].EquipItemPosType = (eEQUIPITEM_POSTYPE)i;
                _equipitem[i].Click = OnClick_EquipItem;
            }
        }
    }

    /// <summary>
    /// Every check must pass: rank of at least 15, grade below 7, no NO_ENHANCE attribute, an item
    /// table entry, and an evolution link with a positive target group. For example, rank 15 grade
    /// 6 passes the first two checks, while grade 7 stops at once.
    /// </summary>
    public bool IsEvolution(ITEM _Item)
    {
        if (_Item.byItemRank < 15)
        {
            return false;
        }

        if (_Item.byItemGrade >= 7)
        {
            return false;
        }

        if (_Item.IsStateAtb((long)eITEM_STATEATB.ITEM_STATEATB_NO_ENHANCE))
        {
            return false;
        }

        ITEM_INFO tbItem = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item.i32ItemUnique);
        if (tbItem == null)
        {
            return false;
        }

        NrTableItem_Evolution_Group_Link item = foundation.NrTSingleton<TableItem_Evolution_Group_Link>.Instance.GetItem_Evolution_Group_Link(tbItem.i16EvolutionGroup, TableItem_Evolution_Group_Link.eGROUP_TYPE.EVOL);
        if (item == null)
        {
            return false;
        }

        if (item.i16MakeEvolutionGroup <= 0)
        {
            return false;
        }

        return true;
    }

    public bool IsTranscend(ITEM _Item)
    {
        return foundation.NrTSingleton<TableItem_Transcendence>.Instance.IsItemTranscend(_Item);
    }

    public bool IsAwake(ITEM _Item)
    {
        if (_Item == null)
            return false;

        // True while the awake level is below the grade's limit. With a limit of 5, level 4
        // returns true and level 5 returns false.
        byte byAwakeLimit = NrTSingleton<TableItem_Awake_Limit>.Instance.GetItemLimit(_Item.byItemGrade);
        if (_Item.byAwakeLevel < byAwakeLimit)
            return true;

        return false;
    }

    public bool IsOptionChange(ITEM _Item)
    {
        // Any non-null item qualifies for an option change.
        if (_Item == null)
            return false;

        return true;
    }

    public void OnClick_EquipItem(UIInventory_Item item)
    {     
        UISmithy_Item_Select2 form = UIFormManager.Instance.GetUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (form != null)
        {
            // Passes the hero shown on the card together with the clicked slot, so the detail view
            // knows whose equipment it is.
            form.OpenItemDetailView(_uiSoldierCard.HeroSerialNumber, item);      
        }
    }

    public GameObject FindItem(int herokind, int itemunique)
    {
        // Searches only when the hero kind matches the card's hero. The first slot whose item
        // unique matches wins; otherwise the result is null.
        if (herokind != _uiSoldierCard.CharKind)
        {
            return null;
        }

        GameObject findItem = null;

        for (int i = 0; i < 9; i++)
        {
            if (_equipitem[i] == null)
            {
                continue;
            }

            if (_equipitem[i].ItemUnique == itemunique)
            {
                findItem = _equipitem[i].gameObject;
                break;
            }
        }

        return findItem;
    }

    public GameObject FindItem(int herokind, eEQUIPITEM_POSTYPE pos)
    {
        if (herokind != _uiSoldierCard.CharKind)
        {
            return null;
        }

        GameObject findItem = null;

        // pos indexes the slot array directly, so it must map to 0 through 8.
        findItem = _equipitem[(int)pos].gameObject;

        return findItem;
    }

    /// <summary>
    /// Acts like a click on the first slot holding an item with the same ID; if no slot matches,
    /// nothing happens.
    /// </summary>
    public void ShortCutItem(ITEM _Item)
    {
        for (int i = 0; i < 9; i++)
        {
           
            if (_equipitem[i].ItemID != _Item.i64ItemID)
            {
                continue;
            }

            OnClick_EquipItem(_equipitem[i]);
            break;
        }
    }
}
