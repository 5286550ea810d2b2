/*
 * Runs the forge's main window of five production slots. Each slot component is found or added
 * when controls are bound, given its zero-based index in Init, and refreshed from the user's slot
 * data every time the form opens. Usable slots send clicks to _onClickSlot, which opens the make
 * form for an empty slot. Locked slots send clicks to _onClickLock, which either shows a notice or
 * offers to buy slot 3 or 4 with hearts. The slot picked for purchase is kept in _bySlotIndex
 * between the confirmation box and _onOpenSlot, which checks the heart price before sending the
 * open request.
 */
using System;
using Teldetec.COMMON;
using foundation;
using UnityEngine;

public class UIAgit_ItemMakeMain : UIForm
{
	//Control
    UIButton _btnClose;
	//Slot
    const int MAX_SLOT = 5;
    /// <summary>
    /// Bound to objects named Btn_Slot_1 to Btn_Slot_5, so array index i maps to the object
    /// numbered i+1.
    /// </summary>
    Transform[] _trItemSlot = new Transform[MAX_SLOT];
    UIAgit_ItemSlot[] _tItemSlot = new UIAgit_ItemSlot[MAX_SLOT];
    
    // 클릭한 슬롯의 인덱스
    private byte _bySlotIndex;
    
    public override void BindUIControls()
	{
        this.BindControl(ref _btnClose, "Button_Close");

        for (int i = 0; i < MAX_SLOT; ++i)
        {
            this.BindControl(ref _trItemSlot[i], string.Format("Btn_Slot_{0}", (i+1)));
            _tItemSlot[i] = _trItemSlot[i].gameObject.GetComponent<UIAgit_ItemSlot>();
            if (_tItemSlot[i] == null)
            {
                // The component is added when the bound object lacks one, so every index holds a
                // slot after binding.
                _tItemSlot[i] = _trItemSlot[i].gameObject.AddComponent<UIAgit_ItemSlot>();
            }
        }
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnClose, _onClickClose);
	}

	public override void Init()
	{
        base.Init();
		for(int i=0;i<_tItemSlot.Length;++i)
        {
            // Each slot gets this form, its transform and its index. Click callbacks later read
            // that index back as SlotIndex.
            _tItemSlot[i].Init(this, _trItemSlot[i], (byte)i);
        }

        _bySlotIndex = 0;
	}
	
	public override void Open()
	{
        base.Open();
		// Slot contents and click handlers are rebuilt on every open, so changes made while the
		// window was closed show up.
		Initialize();
	}
	
	public override void Close()
	{
        base.Close();
	}

    void _onClickClose()
    {
        NrTSingleton<UIAgit_Manager>.Instance.CloseAgitMenu(UIAgit_Manager.eAGIT_UI_TYPE.BUILDING_MAKEITEM);
    }

    public void Initialize()
    {
        _bySlotIndex = 0;

        for (byte i = 0; i < MAX_SLOT; ++i)
        {
            // The handler is reassigned on each pass. A slot that became usable since the last
            // open switches from _onClickLock to _onClickSlot on the next Initialize.
            if (User.Instance.IsUseItemMakeSlot(i))
            {
                Agit_Item_Make itemMake = User.Instance.GetAgitItemMake(i);
                if (itemMake != null)
                {
                    // A record with both slot index and item key at zero counts as empty and is
                    // stamped with the index it was read from. For slot 0 this changes nothing.
                    if (itemMake.bySlotIndex == 0 && itemMake.i32ItemUnique == 0)
                    {
                        itemMake.bySlotIndex = i;
                    }
                    _tItemSlot[i].SetItemSlot(itemMake);
                    _tItemSlot[i].OnClick = _onClickSlot;
                }
            }
            else
            {
                _tItemSlot[i].SetItemSlotLock();
                _tItemSlot[i].OnClick = _onClickLock;
            }
        }
    }

    private void _onClickSlot(UIAgit_ItemSlot uiAgitItemSlot)
    {
        if (uiAgitItemSlot == null)
        {
            return;
        }
        if (uiAgitItemSlot.clAgitItemMake == null)
        {
            return;
        }

        // A positive item key means something is already being made in this slot, so the click is
        // ignored.
        if (uiAgitItemSlot.clAgitItemMake.i32ItemUnique > 0)
        {
            // 이미 아이템을 만들고 있는 슬롯
        }
        else
        {
            // 빈 슬롯이고, 만들수 있는 상태.
            UIAgit_ItemMake makeItem = UIFormManager.Instance.OpenUIForm<UIAgit_ItemMake>("Agit_Menu_Forge_Make", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (makeItem != null)
            {
                // The make form is told which slot to fill, and it sends that index with its start
                // request.
                makeItem.SetSlotIndex(uiAgitItemSlot.SlotIndex);
            }
        }
    }

    private void _onClickLock(UIAgit_ItemSlot uiAgitItemSlot)
    {
        // Returns at once when the slot's record shows an item being made.
        if (uiAgitItemSlot.clAgitItemMake.i32ItemUnique > 0)
        {
            // 아이템을 만들고 있는 슬롯.
            return;
        }
        
        // Reached when the slot was locked at the last Initialize but is usable now; it opens the
        // make form just as _onClickSlot does for an empty slot.
        if (User.Instance.IsUseItemMakeSlot(uiAgitItemSlot.SlotIndex))
        {
            // 사용중인 슬롯을 클릭했다

            // 만들고 있는 아이템이 없다 - 만들수 있는 상태
            UIAgit_ItemMake makeItem = UIFormManager.Instance.OpenUIForm<UIAgit_ItemMake>("Agit_Menu_Forge_Make", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (makeItem != null)
            {
                makeItem.SetSlotIndex(uiAgitItemSlot.SlotIndex);
            }
        }
        else
        {
            // 닫힌 슬롯을 클릭했다
            if (uiAgitItemSlot.SlotIndex == 1 || uiAgitItemSlot.SlotIndex == 2)
            {
                // Locked slots 1 and 2 only show a notice and cannot be bought here. A locked slot
                // 0 matches neither branch, so nothing happens.
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("168"), 2.5f, 0f);
            }
            else
            {
                if (uiAgitItemSlot.SlotIndex == 3 || uiAgitItemSlot.SlotIndex == 4)
                {
                    // Slot 4 can be bought only after slot 3 is open. Otherwise a notice is shown
                    // and _bySlotIndex is left unchanged.
                    if (uiAgitItemSlot.SlotIndex == 4 && !User.Instance.IsUseItemMakeSlot(3))
                    {
                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("185"), 2.5f, 0f); 
                        return;
                    }

                    // Stored for _onOpenSlot, which the message box calls later without the
                    // clicked slot, so the index must be kept here.
                    _bySlotIndex = uiAgitItemSlot.SlotIndex;

                    string strText = string.Empty;
                    strText = NrTSingleton<TableText>.Instance.GetTextByInterface("610");

                    long strHeartText = 0;
                    if (_bySlotIndex == 3)
                    {
                        strHeartText = (long)NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(eCommonConstantType.AGIT_FORGE_MAKESLOT_BUY_HEARTS_4).Value;
                    }
                    else if (_bySlotIndex == 4)
                    {
                        strHeartText = (long)NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(eCommonConstantType.AGIT_FORGE_MAKESLOT_BUY_HEARTS_5).Value;
                    }
                    // The interface text's placeholder is replaced with the heart price for slot 3
                    // or slot 4, each read from its own common constant.
                    strText = strText.Replace("@HeartsNum@", strHeartText.ToString());

                    UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("747"), strText, _onOpenSlot);
                }
            }
        }
    }
    private void _onOpenSlot(GameObject obj)
    {
        // Hearts and price are read again when the player confirms, so the check uses the values
        // at confirm time.
        long nowHeart = User.Instance.Hearts;

        long priceHeart = 0;
        if (_bySlotIndex == 3)
        {
            priceHeart = (long)NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(eCommonConstantType.AGIT_FORGE_MAKESLOT_BUY_HEARTS_4).Value;
        }
        else if (_bySlotIndex == 4)
        {
            priceHeart = (long)NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(eCommonConstantType.AGIT_FORGE_MAKESLOT_BUY_HEARTS_5).Value;
        }

        if (nowHeart >= priceHeart)
        {
            // Only the open request is sent here; nothing in this form changes the slot display at
            // this point.
            NrTSingleton<UIAgit_Manager>.Instance.Send_GS_AGIT_ITEM_MAKE_SLOT_OPEN_REQ(_bySlotIndex);
        }
        else
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("158"), 2.5f, 0f);
        }
    }
}
