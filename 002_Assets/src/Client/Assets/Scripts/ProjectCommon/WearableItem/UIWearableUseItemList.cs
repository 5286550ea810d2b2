/*
 * Fills a scrollable grid with cheer items the user can place in one of three equip positions and
 * sends a move request when one is chosen. SetItemList clears the old grid entries, records the
 * target position, reads what is equipped in the other two positions and keeps only items that
 * pass every filter. The stored position is then read by _onClickUseItem as the destination of the
 * request.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using Teldetec.COMMON;
using static Teldetec.COMMON.COMMON_Type;
using Teldetec.Memory;

public class UIWearableUseItemList : UIForm
{
    UIButton _btnClose = null;
    UIButton _btnOuterArea = null;
    ScrollGrid.CustomGrid _gridItemList = null;
    GameObject _objListItem = null;

    /// <summary>
    /// Target equip position. _initialize resets it to POS_0 and SetItemList then overwrites it
    /// with the caller's value.
    /// </summary>
    eUser_EquipItem_Pos _eUserEquipItemPos;
    List<object> _listUseItem = new List<object>();
    UIScrollViewEx _svItemList = null;
    UIScrollBar _scrollBar = null;

    public override void BindUIControls()
    {
        BindControl<UIButton>(ref _btnClose, "Btn_Close");
        BindControl<UIButton>(ref _btnOuterArea, "Btn_OuterArea");
        BindControl<ScrollGrid.CustomGrid>(ref _gridItemList, "Grid_Item");
        BindControl<UIScrollViewEx>(ref _svItemList, "Scroll View_ItemList");
        BindControl<UIScrollBar>(ref _scrollBar, "Scroll Bar_ItemList");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnClose, Close);
        BindEvent(_btnOuterArea, BtnClick_OuterArea);
    }

    public override void Close()
    {
        base.Close();
    }

    public override void Init()
    {
        base.Init();
    }

    public override void Open()
    {
        base.Open();
    }

    void _initialize()
    {
        _eUserEquipItemPos = eUser_EquipItem_Pos.POS_0;
    }

    public bool SetItemList(ITEM[] items, eUser_EquipItem_Pos eUserEquipItemPos, Int64 excludeItemUnique = 0)
    {
        _initialize();
        // Old entries must be removed before the grid is re-initialised with the same backing
        // list, or they would stay on screen.
        _gridItemList.RemoveRange(0, _listUseItem.Count);
        _eUserEquipItemPos = eUserEquipItemPos;

        ITEM item0 = null, item1 = null;
        // Gathers the items in the two positions other than the target; for POS_1 these are POS_0
        // and POS_2. Any other enum value leaves both null, so duplicate filtering is skipped.
        switch (eUserEquipItemPos)
        {
            case eUser_EquipItem_Pos.POS_0:
                item0 = User.Instance.ItemInventory.GetUserEquipItem(eUser_EquipItem_Pos.POS_1);
                item1 = User.Instance.ItemInventory.GetUserEquipItem(eUser_EquipItem_Pos.POS_2);
                break;

            case eUser_EquipItem_Pos.POS_1:
                item0 = User.Instance.ItemInventory.GetUserEquipItem(eUser_EquipItem_Pos.POS_0);
                item1 = User.Instance.ItemInventory.GetUserEquipItem(eUser_EquipItem_Pos.POS_2);
                break;

            case eUser_EquipItem_Pos.POS_2:
                item0 = User.Instance.ItemInventory.GetUserEquipItem(eUser_EquipItem_Pos.POS_0);
                item1 = User.Instance.ItemInventory.GetUserEquipItem(eUser_EquipItem_Pos.POS_1);
                break;
        }

        List<object> insertList = new List<object>();

        for (int i = 0; i < items.Length; i++)
        {
            // An item is kept only with a positive ID, a table entry, type CHEER and a positive
            // battle skill, and only if its unique differs from the items in both other positions.
            if (items[i].i64ItemID <= 0) continue;
            ITEM_INFO tableInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(items[i].i32ItemUnique);
            if (tableInfo == null) continue;
            if (tableInfo.eItemType != eItem_Type.CHEER) continue;
            if (tableInfo.i32BattleSkillUnique <= 0) continue;
            if (item0 != null && item0.i32ItemUnique == items[i].i32ItemUnique) continue;
            if (item1 != null && item1.i32ItemUnique == items[i].i32ItemUnique) continue;
            insertList.Add(items[i]);
        }
        _gridItemList.Init(_listUseItem, _objListItem);
        _gridItemList.InsertRange(0, insertList);
        _gridItemList.CenterOnTarget(0, true);

        // Returns true even when no item passed the filters.
        return true;
    }

    //=======================================
	// EVENT CALLBACK
	//=======================================
	public void BtnClick_OuterArea()
	{
		UIFormManager.Instance.CloseUIForm<UIWearableUseItemList>("WearableUseItemList_dlg");
	}
    //=======================================
    // Callback
    //=======================================

    void _onClickUseItem(ITEM item)
    {
        Debug.LogError("_onClickUseItem(" + item.i32ItemUnique + ")");
        // The form closes only when the send call reports success; otherwise the list stays open.
        if (User.Instance.Send_GS_ITEM_MOVE_REQ(0, (byte)eITEM_MOVE_CONTENT.EQUIP_POS_TO_INVEN_POS, (short)_eUserEquipItemPos, item, eITEM_MOVE_CONTENT.NORMAL))
            Close();
    }
}
