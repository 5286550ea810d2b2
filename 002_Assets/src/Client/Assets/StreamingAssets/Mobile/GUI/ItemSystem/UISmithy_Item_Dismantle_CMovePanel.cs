/*
 * Shows one item to dismantle, the item groups dismantling can yield, the gold cost and the user's
 * gold, and sends the dismantle request. Init runs once. _init creates the working ITEM and loads
 * the grid prefab. Controls are bound next, then _init_Finish builds the item and result-slot
 * widgets under the bound transforms and records the panel position. SetDismantleItem resets
 * everything and copies the item in. It then fills the item view, the result grid and the cost
 * from the decomposition table row keyed by evolution group and transcendence step.
 * _clItemDismantle is shared by every step and exposed through Item_Dismantle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MelreLix;
using Teldetec.COMMON;
using Teldetec.Memory;
using foundation;

public class UISmithy_Item_Dismantle_CMovePanel : CMovePanel
{
    /// <summary>
    /// MAX sizes the per-slot arrays, giving three result slots.
    /// </summary>
    public enum eDISMANTLE_RESULT_SLOT
    {
        SLOT_1,
        SLOT_2,
        SLOT_3,

        MAX,
    }

    private Transform _trItem_Dismantle;
    private UILabel _lbGold_Cost;
    private UILabel _lbGold_UserMoney;
    private UIButton _btnStartDismantle;
    private UIScrollViewEx _svDismantleItem;
    private ScrollGrid.CustomGrid _grDismatle;

    private bool _isInit;
    /// <summary>
    /// A single ITEM reused across items: Init clears it and AddItem fills it, and nothing in this
    /// class replaces it once created.
    /// </summary>
    private ITEM _clItemDismantle;
    private UIInventory_Item _uiItem_Dismantle;

    private Transform[] _trItem_ResultSlot = new Transform[(int)eDISMANTLE_RESULT_SLOT.MAX];
    private UILabel[] _lbItem_ResultSlot_ItemName = new UILabel[(int)eDISMANTLE_RESULT_SLOT.MAX];
    private UILabel[] _lbItem_ResultSlot_ItemCount = new UILabel[(int)eDISMANTLE_RESULT_SLOT.MAX];

    private UIAcquirableItem[] _uiItem_Result = new UIAcquirableItem[(int)eDISMANTLE_RESULT_SLOT.MAX];
    /// <summary>
    /// Backing list for _grDismatle, passed to its Init.
    /// </summary>
    private List<object> _listDismatleItem = new List<object>();

    /// <summary>
    /// Keeps its value between items, because _setCostInfo overwrites it only when both table
    /// lookups succeed.
    /// </summary>
    private long _i64Gold_Cost;
    private GameObject _objGridItem;

    public ITEM Item_Dismantle
    {
        get
        {
            return _clItemDismantle;
        }
    }

    #region Method
    /// <summary>
    /// Later calls return at once. Binding must precede _init_Finish, which places widgets under
    /// the bound transforms.
    /// </summary>
    public void Init(UIForm form)
    {
        if (_isInit)
            return;

        _init(form);

        _bindUIControls(form);
        _bindUIEvents(form);

        _init_Finish(form);

        _isInit = true;
    }

    private void _init(UIForm form)
    {
        if (_clItemDismantle == null)
        {
            _clItemDismantle = new ITEM();
        }

        _objGridItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/Show_ItemList") as GameObject;
    }

    private void _init_Finish(UIForm form)
    {
        // The item widget is created only once, and only if its transform was bound.
        if(_uiItem_Dismantle == null && _trItem_Dismantle != null)
        {
            GameObject go = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", _trItem_Dismantle, false);
            go.transform.localPosition = Vector3.zero;

            _uiItem_Dismantle = go.GetComponent<UIInventory_Item>();
            _uiItem_Dismantle.Initialize(eEQUIPITEM_POSTYPE.MAX);
        }

        if (_uiItem_Result != null)
        {
            for (int i = 0; i < (int)eDISMANTLE_RESULT_SLOT.MAX; ++i)
            {
                // Result slots whose transform did not bind keep a null widget.
                if (_uiItem_Result[i] == null && _trItem_ResultSlot[i] != null)
                {
                    GameObject go = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/Show_ItemList", _trItem_ResultSlot[i], false);
                    go.transform.localPosition = Vector3.zero;
                    _uiItem_Result[i] = go.GetComponent<UIAcquirableItem>();
                    _uiItem_Result[i].Initialize();
                }
            }
        }

        _vBasePos = _trMovePanel.localPosition;
        _vTargerPos = _trMovePanel.localPosition;
    }

    private void _bindUIControls(UIForm form)
    {
        // The panel transform is bound first because the other lookups are relative to it.
        form.BindControl(ref _trMovePanel, "DLG_Dismantle_Window");
        form.BindControl(_trMovePanel, ref _trItem_Dismantle, "Dismantle_Item");

        form.BindControl(_trMovePanel, ref _trItem_ResultSlot[(int)eDISMANTLE_RESULT_SLOT.SLOT_1], "Get_Item1");
        form.BindControl(_trMovePanel, ref _trItem_ResultSlot[(int)eDISMANTLE_RESULT_SLOT.SLOT_2], "Get_Item2");
        form.BindControl(_trMovePanel, ref _trItem_ResultSlot[(int)eDISMANTLE_RESULT_SLOT.SLOT_3], "Get_Item3");

        // Name labels are looked up under each slot transform, so the slot binds above must come
        // first.
        form.BindControl(_trItem_ResultSlot[(int)eDISMANTLE_RESULT_SLOT.SLOT_1], ref _lbItem_ResultSlot_ItemName[(int)eDISMANTLE_RESULT_SLOT.SLOT_1], "Label_Item1");
        form.BindControl(_trItem_ResultSlot[(int)eDISMANTLE_RESULT_SLOT.SLOT_2], ref _lbItem_ResultSlot_ItemName[(int)eDISMANTLE_RESULT_SLOT.SLOT_2], "Label_Item2");
        form.BindControl(_trItem_ResultSlot[(int)eDISMANTLE_RESULT_SLOT.SLOT_3], ref _lbItem_ResultSlot_ItemName[(int)eDISMANTLE_RESULT_SLOT.SLOT_3], "Label_Item3");

        form.BindControl(_trMovePanel, ref _lbGold_Cost, "Label_Dismantle_Gold");

        form.BindControl(_trMovePanel, ref _lbGold_UserMoney, "Label_My_Gold");

        form.BindControl(_trMovePanel, ref _btnStartDismantle, "Btn_Dismantle_Start");

        form.BindControl(_trMovePanel, ref _svDismantleItem, "Scroll_Dismantle");
        form.BindControl(_trMovePanel, ref _grDismatle, "Grid_Dismantle");
    }

    private void _bindUIEvents(UIForm form)
    {
        form.BindEvent(_btnStartDismantle, _onStartDismantle);
    }
    #endregion Method

    #region Extension Method
    public void Open()
    {
        ShowDirect();
        _initialize();
    }

    /// <summary>
    /// Expects Init to have created _uiItem_Dismantle and all three result widgets, because it
    /// calls into each without a null check.
    /// </summary>
    private void _initialize()
    {
        if (_clItemDismantle != null)
        {
            _clItemDismantle.Init();
        }

        _uiItem_Dismantle.Initialize(eEQUIPITEM_POSTYPE.MAX);

        for (int i = 0; i < (int)eDISMANTLE_RESULT_SLOT.MAX; ++i)
        {
            _uiItem_Result[i].Initialize();
        }
    }

    /// <summary>
    /// A null item is ignored. Otherwise the order is: reset, copy, then three fills that all read
    /// _clItemDismantle.
    /// </summary>
    public void SetDismantleItem(ITEM clItem)
    {
        if (clItem == null)
            return;

        _initialize();
        _clItemDismantle.AddItem(clItem);

        _setDismantleItemInfo();
        _setResultItemsInfo();
        _setCostInfo();
    }

    private void _setDismantleItemInfo()
    {
        // An item unique of 0 or less means no item has been copied in, so nothing is drawn.
        if (_clItemDismantle == null || _clItemDismantle.i32ItemUnique <= 0)
            return;

        if(_uiItem_Dismantle != null)
        {
            _uiItem_Dismantle.SetData(_clItemDismantle, false, false, eEQUIPITEM_POSTYPE.MAX);
        }
    }

    private void _setResultItemsInfo()
    {
        if (_clItemDismantle == null || _clItemDismantle.i32ItemUnique <= 0)
            return;


        ITEM_INFO clIteminfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItemDismantle.i32ItemUnique);
        if(clIteminfo != null)
        {
            // The table row is keyed by evolution group and transcendence step; _setCostInfo uses
            // the same key.
            NrTableEquip_Decomposition dataequipdecom = NrTSingleton<TableEquip_Decomposition>.Instance.GetEquip_Decomposition(clIteminfo.i16EvolutionGroup, _clItemDismantle.byTranscendenceStep);
            if (dataequipdecom != null)
            {
                // Old cells are removed before the rebuild, so the grid shows only this item's
                // groups.
                _grDismatle.RemoveRange(0, _listDismatleItem.Count);

                List<object> temp = new List<object>();
                // One cell per item group in the row; three groups give three cells, each opening
                // that group's explanation when clicked.
                for (int i = 0; i < dataequipdecom.i64ArrItemGroup.Length; ++i)
                {
                    UIAcquirableItem.AcquirableItemInfo info = new UIAcquirableItem.AcquirableItemInfo();
                    info.i64ItemGroup = dataequipdecom.i64ArrItemGroup[i];
                    info.OnClick = new UIAcquirableItem.DelegateClick(_onClickAcquirableItem);
                    temp.Add(info);
                }

                _grDismatle.Init(_listDismatleItem, _objGridItem);
                _grDismatle.InsertRange(0, temp);
                _grDismatle.CenterOnTarget(0, true);
            }
        }
    }

    private void _onClickAcquirableItem(long i64ItemGroup)
    {
        UIItemExplain uiItemExplain = UIFormManager.Instance.OpenUIForm<UIItemExplain>("Item_Explain", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (uiItemExplain != null)
        {
            uiItemExplain.SetItemInfoByItemGroup(i64ItemGroup);
        }
    }

    private void _setCostInfo()
    {
        // Called only from SetDismantleItem after the item is copied in, so _clItemDismantle is
        // set.
        ITEM_INFO iteminfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItemDismantle.i32ItemUnique);
        if (iteminfo != null)
        {
            NrTableEquip_Decomposition tableinfo = NrTSingleton<TableEquip_Decomposition>.Instance.GetEquip_Decomposition(iteminfo.i16EvolutionGroup, _clItemDismantle.byTranscendenceStep);
            if (tableinfo != null)
            {
                _i64Gold_Cost = tableinfo.i64NeedGold;
            }
        }

        _lbGold_Cost.text = StringUtility.ConvertStringToMoney(_i64Gold_Cost);
        _lbGold_UserMoney.text = StringUtility.ConvertStringToMoney(User.Instance.Money());
    }
    #endregion Extension Method

    #region Event Handler
    private void _onStartDismantle()
    {
        if (_clItemDismantle == null || _clItemDismantle.i32ItemUnique <= 0)
            return;

        // Equal gold is enough: with a cost of 500 and money of 500, the request proceeds.
        if (User.Instance.Money() < _i64Gold_Cost)
        {
            //상점으로 바로 이동
            User.Instance.OpenMessageBox_ForEnterShop(eSTORE_TAP.GOLD);
            return;
        }

        // Returns without sending when IsSendPacket reports false for this packet ID.
        if (User.Instance.IsSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_EQUIP_DECOMPOSITION_REQ, true) == false)
        {
            return;
        }

        Debug.LogError("_onStartDismantle()");
        // The request names the item by inventory position, position type, owning hero and item
        // ID.
        PROTOCOL.GAME.GS_ITEM_EQUIP_DECOMPOSITION_REQ callpacket = new PROTOCOL.GAME.GS_ITEM_EQUIP_DECOMPOSITION_REQ();
        callpacket.i16ItemPos = _clItemDismantle.i16ItemPos;
        callpacket.i16PosType = _clItemDismantle.i16PosType;

        Int64 i64Hero = User.Instance.ItemInventory.GetEquipHero(_clItemDismantle);
        callpacket.i64HeroID = i64Hero;
        callpacket.i64ItemID = _clItemDismantle.i64ItemID;

        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_EQUIP_DECOMPOSITION_REQ, callpacket);

        // Marks the packet ID as sent, which is the state the IsSendPacket check reads before the
        // next request.
        User.Instance.SetSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_EQUIP_DECOMPOSITION_REQ, 1f);
    }
    #endregion Event Handler
}
