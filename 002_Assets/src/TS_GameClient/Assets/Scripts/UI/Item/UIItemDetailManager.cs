/*
 * Shows item details in one of two views: index 0 for inventory or clicked items and index 1 for
 * an equipped item. Init builds both views and wires their close, equip, lock and OK callbacks
 * back into this form. SetInfo picks the view from the window state, an offset from the position,
 * and a per-state button handler. Button handlers send game-server requests through User.Instance
 * and then close via BtnClick_Close, which hides both views, clears the selected hero serial and
 * dismisses any visible item-evolution or item-random cut scene.
 */
using System;
using Teldetec.COMMON;
using Teldetec.Framework.Stage;
using UnityEngine;

public class UIItemDetailManager : UIForm
{
    public enum eItemPopupType
    {
        ClickItemPopup = 0,
        EquipItemPopup = 1,
        eMax = 2
    }

    public enum eWindowState
    {
        eInventory = 0,
        eInventoryEquip = 1,
        eSmithy = 2,
        eEquiped = 3,
        eReward = 4,
        eInscription = 5,
        ePackItem = 6,
        eHeroInfo = 7,
        eGuildMake = 8,
        eMax = 9
    }
    public enum eWindowPosition
    {
        eNormal = 0,
        eItemCompare = 1,
        eEquipCompare = 2,
        eItemStrength = 3
    }
    /// <summary>
    /// Set through the write-only properties below; when unset, the matching button click does
    /// nothing, not even closing the form.
    /// </summary>
    private UIItemDetailPopup.DelegateButtonClick2 _popupButton2Delegate;
    private UIItemDetailPopup.DelegateEquipButtonForEquiped _onClickEquipButtonForEquiped;
    public UIItemDetailPopup.DelegateClick_Lock ClickLock;

    /// <summary>
    /// Zero means no hero is selected. BtnClick_EquipButton and BtnClick_EquipCancel then return
    /// without sending, so callers must set SelectHeroSerial before opening. BtnClick_Close resets
    /// it to zero.
    /// </summary>
    private long _selectHeroSerialNum;
    /// <summary>
    /// Indexed by (int)eWindowPosition. For example, eItemCompare gives (312,0,0) and eEquipCompare
    /// gives (-318,0,0), which puts the two compare views on opposite sides.
    /// </summary>
    private Vector3[] VecPosition = new Vector3[]
	{
		new Vector3(0f, 0f, 0f), 
		new Vector3(312f, 0f, 0f), 
		new Vector3(-318f, 0f, 0f), 
		new Vector3(-262f, 0f, 0f)
	};
    /// <summary>
    /// Slot 0 serves every window state except eEquiped, which uses slot 1.
    /// </summary>
    private UIItemDetailView_New[] _itemDetailPopup = new UIItemDetailView_New[2];
    /// <summary>
    /// Sized to eWindowState.eMax and indexed by (int)windowState in SetInfo. Only slots 0 to 3 are
    /// filled, so states eReward through eGuildMake pass a null handler to the view.
    /// </summary>
    private UIItemDetailView_New.DelegateButtonClick[] _popupDelegate = new UIItemDetailView_New.DelegateButtonClick[9];
    public UIItemDetailPopup.DelegateButtonClick2 DelegateButton2
    {
        set
        {
            this._popupButton2Delegate = value;
        }
    }
    public UIItemDetailPopup.DelegateEquipButtonForEquiped ClickEquipButtonForEquiped
    {
        set
        {
            this._onClickEquipButtonForEquiped = value;
        }
    }
    public long SelectHeroSerial
    {
        set
        {
            this._selectHeroSerialNum = value;
        }
    }
    public bool Send_ItemLock
    {
        get
        {
            return this.m_bSend_ItemLock;
        }
        set
        {
            this.m_bSend_ItemLock = value;
        }
    }

    /// <summary>
    /// Becomes true once a lock request is accepted and blocks further lock sends. SetInfo clears
    /// it on each open.
    /// </summary>
    private bool m_bSend_ItemLock;

    private Transform _trBG;

    public override void BindUIControls()
    {
        this.BindControl<Transform>(ref this._trBG, "BG");
    }

    public override void BindUIEvents()
    {
    }

    public override void Init()
    {
        // The bound 2 matches the length of _itemDetailPopup.
        for (int i = 0; i < 2; i++)
        {
            this._itemDetailPopup[i] = new UIItemDetailView_New();
            this._itemDetailPopup[i].SetControls(this);
            this._itemDetailPopup[i].ClickClose = new UIItemDetailView_New.DelegateClose(this.BtnClick_Close);
            this._itemDetailPopup[i].ClickEquipButton2 = new UIItemDetailView_New.DelegateButtonClick2(this.BtnClick_EquipButton2);
            this._itemDetailPopup[i].ClickEquipButtonForEquiped = new UIItemDetailView_New.DelegateEquipButtonForEquiped(this.BtnClick_ChangeEquiped);
            this._itemDetailPopup[i].ClickLock = new UIItemDetailView_New.DelegateClick_Lock(this.BtnClick_Lock);
            this._itemDetailPopup[i].OnClickOK = new UIItemDetailView_New.DelegateOK(this.BtnClick_Close);
            // Both views start hidden and appear only through their own SetInfo.
            NGUITools.SetActive(this._itemDetailPopup[i].GoPanel, false);
        }
        // eEquiped (3) maps to unequip. eInventory, eInventoryEquip and eSmithy (0 to 2) all map
        // to equip.
        this._popupDelegate[3] = new UIItemDetailView_New.DelegateButtonClick(this.BtnClick_EquipCancel);
        this._popupDelegate[0] = new UIItemDetailView_New.DelegateButtonClick(this.BtnClick_EquipButton);
        this._popupDelegate[1] = new UIItemDetailView_New.DelegateButtonClick(this.BtnClick_EquipButton);
        this._popupDelegate[2] = new UIItemDetailView_New.DelegateButtonClick(this.BtnClick_EquipButton);
    }

    public override void Open()
    {
        base.Open();
    }

    public void SetInfo(ITEM item, eEQUIPITEM_POSTYPE equipPosType, eWEAPON_TYPE eWeaponType, UIItemDetailManager.eWindowState windowState, UIItemDetailManager.eWindowPosition ePos = UIItemDetailManager.eWindowPosition.eNormal, eUI_FORM eUIForm = eUI_FORM.MAX)
    {
        UIItemDetailView_New uIItemDetailView_New = null;
        if (windowState == UIItemDetailManager.eWindowState.eEquiped)
        {
            uIItemDetailView_New = this._itemDetailPopup[1];
        }
        else
        {
            uIItemDetailView_New = this._itemDetailPopup[0];
        }
        // The equipped half of a comparison skips the sound, so SetItemCompare plays the open
        // sound once for its two SetInfo calls.
        if (ePos != UIItemDetailManager.eWindowPosition.eEquipCompare)
        {
            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "WINDOW", "OPEN", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
        }
        // Only the item-strength position hides the background; every other position shows it
        // again.
        if (ePos == UIItemDetailManager.eWindowPosition.eItemStrength)
        {
            this._trBG.gameObject.SetActive(false);
        }
        else
        {
            this._trBG.gameObject.SetActive(true);
        }
        // windowState must be below eMax (9), and ePos must be one of the four positions, or the
        // array lookups go out of range.
        uIItemDetailView_New.SetInfo(item, this._selectHeroSerialNum, windowState, this.VecPosition[(int)ePos], this._popupDelegate[(int)windowState], equipPosType, eUIForm);
        this.m_bSend_ItemLock = false;
    }
    public void SetActiveBG(bool show)
    {
        this._trBG.gameObject.SetActive(show);
    }
    /// <summary>
    /// The clicked item fills view 0 at the right offset and the equipped item fills view 1 at the
    /// left offset. View 0 then receives the equipped item for comparison.
    /// </summary>
    public void SetItemCompare(ITEM clickItem, ITEM equipedItem, eWEAPON_TYPE eWeaponType, eEQUIPITEM_POSTYPE equipPosType)
    {
        this.SetInfo(clickItem, equipPosType, eWeaponType, UIItemDetailManager.eWindowState.eInventoryEquip, UIItemDetailManager.eWindowPosition.eItemCompare, eUI_FORM.MAX);
        this.SetInfo(equipedItem, equipPosType, eWeaponType, UIItemDetailManager.eWindowState.eEquiped, UIItemDetailManager.eWindowPosition.eEquipCompare, eUI_FORM.MAX);
        this._itemDetailPopup[0].SetCompareItem(equipedItem);
    }
    /// <summary>
    /// Reads the item type from view 0, so view 0 must already hold an item, as it does after
    /// SetInfo or SetItemCompare. The comparison text is built by ItemManager from the original and
    /// changed abilities.
    /// </summary>
    public void SetCompareAbillity(ITEM_ABILITY changeItemAbility, ITEM_ABILITY originItemAbility)
    {
        eItem_Type itemType = this._itemDetailPopup[0].GetItemType();
        string text = foundation.NrTSingleton<ItemManager>.Instance.SetItemCompare(originItemAbility, changeItemAbility, itemType);
        this._itemDetailPopup[0].SetCompareText(text);
    }
    public void BtnClick_Close()
    {
        for (int i = 0; i < 2; i++)
        {
            NGUITools.SetActive(this._itemDetailPopup[i].GoPanel, false);
        }
        // Clearing the serial here means the next open must set SelectHeroSerial again before
        // equip or unequip can send.
        this._selectHeroSerialNum = 0L;
        this.Close();
        UICutScene_ItemEvolution uICutScene_ItemEvolution = UIFormManager.Instance.FindUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");
        if (uICutScene_ItemEvolution != null && uICutScene_ItemEvolution.Visible)
        {
            uICutScene_ItemEvolution.Btn_BG();
        }
        UICutScene_ItemRandom uICutScene_ItemRandom = UIFormManager.Instance.FindUIForm<UICutScene_ItemRandom>("Lobby_Direct_ItemRandom");
        if (uICutScene_ItemRandom != null && uICutScene_ItemRandom.Visible)
        {
            uICutScene_ItemRandom.Close();
        }
    }
    public void BtnClick_EquipButton(ITEM item, eEQUIPITEM_POSTYPE eEquipItemPosType)
    {
        if (this._selectHeroSerialNum == 0L)
        {
            return;
        }
        // The form stays open when the send call returns false and closes only on a reported
        // success.
        if (!User.Instance.Send_GS_ITEM_MOVE_REQ(this._selectHeroSerialNum, 20, (short)eEquipItemPosType, item, eITEM_MOVE_CONTENT.NORMAL))
        {
            return;
        }
        this.BtnClick_Close();
    }
    private void BtnClick_EquipCancel(ITEM item, eEQUIPITEM_POSTYPE eEquipItemPosType)
    {
        if (this._selectHeroSerialNum == 0L)
        {
            return;
        }
        // Same flow as equipping, but sends -1 and position 0 instead of 20 and the chosen
        // position.
        if (!User.Instance.Send_GS_ITEM_MOVE_REQ(this._selectHeroSerialNum, -1, 0, item, eITEM_MOVE_CONTENT.NORMAL))
        {
            return;
        }
        this.BtnClick_Close();
    }
    private void BtnClick_ItemSell(ITEM item, eEQUIPITEM_POSTYPE eEquipItemPosType)
    {
        // The pooled packet is filled from the item, sent, and released before the form closes, so
        // nothing here holds it afterwards.
        PROTOCOL.GAME.GS_ITEM_SELL_REQ gS_ITEM_SELL_REQ = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_ITEM_SELL_REQ>();
        gS_ITEM_SELL_REQ.i64ItemID = item.i64ItemID;
        gS_ITEM_SELL_REQ.i32ItemUnique = item.i32ItemUnique;
        gS_ITEM_SELL_REQ.i64ItemSellNum = item.i64ItemNum;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_MULTI_SELL_REQ, gS_ITEM_SELL_REQ);
        Core.Memory.ObjectPools.Release(gS_ITEM_SELL_REQ);
        this.BtnClick_Close();
        // The full-inventory form is told about the sold item only when that form exists.
        UIInventoryBox uIInventoryBox = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full");
        if (uIInventoryBox != null)
        {
            uIInventoryBox.SetSellItem(item);
        }
    }
    public void BtnClick_EquipButton2(ITEM item)
    {
        if (this._popupButton2Delegate != null)
        {
            this._popupButton2Delegate(item);
            this.BtnClick_Close();
        }
    }
    public void BtnClick_ChangeEquiped(eEQUIPITEM_POSTYPE eEquipItemPosType)
    {
        if (this._onClickEquipButtonForEquiped != null)
        {
            this._onClickEquipButtonForEquiped(eEquipItemPosType);
            this.BtnClick_Close();
        }
    }
    /// <summary>
    /// Closes only when the lock send reports success. A failed send leaves the flag false, so the
    /// button can be tried again.
    /// </summary>
    public void BtnClick_Lock(ITEM item)
    {
        if (!m_bSend_ItemLock)
        {
            m_bSend_ItemLock = User.Instance.Send_GS_ITEM_LOCK_REQ(item);
            if (m_bSend_ItemLock)
            {
                this.BtnClick_Close();
            }
        }
    }
    /// <summary>
    /// Both views are checked, because the item could be shown in either one.
    /// </summary>
    public void CheckItemLock(long i64HeroID, ITEM _Item)
    {
        for (int i = 0; i < 2; i++)
        {
            if (this._itemDetailPopup[i] != null)
            {
                this._itemDetailPopup[i].CheckItemLock(_Item);
            }
        }
    }
    public void ShowHideNewAndLock(long i64HeroID, bool bShow)
    {
        UIItemDetailView_New uIItemDetailView_New = null;
        if (i64HeroID > 0L)
        {
            uIItemDetailView_New = this._itemDetailPopup[1];
        }
        else
        {
            uIItemDetailView_New = this._itemDetailPopup[0];
        }
        if (uIItemDetailView_New != null)
        {
        }
    }
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Routes a framework close through BtnClick_Close, so the views are hidden and the hero serial
    /// is cleared, not just the form closed.
    /// </summary>
    public override void CallbackClose()
    {
        this.BtnClick_Close();
    }
}
