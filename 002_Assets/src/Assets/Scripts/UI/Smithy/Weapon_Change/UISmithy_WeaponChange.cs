/*
 * Runs the weapon-type change dialog, which shows a loaded weapon as the before item and a chosen
 * type as the after preview. Open resets all state, and SetWeaponChange must then load the item
 * and hero. Each weapon button validates the choice and calls SetItemInfo, which builds the
 * preview and cost. BtnClick_WeaponChange checks Hearts before showing the confirmation box, whose
 * OK sends the request and disables the button until UpdateForm re-enables it one second later.
 * Closing returns the smithy to the inventory view that holds the item.
 */
using MelreLix;
using foundation;
using Teldetec.COMMON;
using UnityEngine;

public class UISmithy_WeaponChange : UIForm
{
    private UIButton m_btHelp;
    private Transform m_tfDLG;

    private Transform m_tfBeforeItem;
    private UIInventory_Item m_BeforeItem;
    private UILabel m_lbBeforeItem;

    private Transform m_tfAfterItem;
    private UIInventory_Item m_AfterItem;
    private UILabel m_lbAfterItem;

    private Transform m_tfWeapon;
    /// <summary>
    /// Indexed by (int)eItem_Type - 1, so SWORD's button and check mark sit at slot (int)SWORD - 1.
    /// BindUIControls, BindUIEvents, Open and SetItemInfo all rely on this mapping.
    /// </summary>
    private UIButton[] m_btWeapon = new UIButton[5];
    private UISprite[] m_spWeapon = new UISprite[5];

    private Transform m_tfSum;
    private UILabel m_lbNeedItem;
    private UILabel m_lbMyItem;

    private UIButton m_btWeaponChange;

    private string m_strText = string.Empty;
    /// <summary>
    /// m_Item_Before holds the loaded weapon and m_Item_After the preview built from it; both ITEM
    /// objects are reused across opens rather than replaced.
    /// </summary>
    private ITEM_INFO m_ItemInfo_Before = null;
    private ITEM m_Item_Before = new ITEM();
    private ITEM m_Item_After = new ITEM();

    /// <summary>
    /// Hero passed with the change request; Open sets it back to 0.
    /// </summary>
    private long m_i64HeroID = 0;

    /// <summary>
    /// Target type sent with the request; Open sets it to NORMAL until a weapon button passes
    /// SetItemInfo.
    /// </summary>
    private eItem_Type m_eItemType = eItem_Type.SWORD;

    #region overeide

    public override void BindUIControls()
    {
        BindControl(ref m_btHelp, "Btn_HelpInfo");
        BindControl(ref m_tfDLG, "DLG_Weapon_Change");

        BindControl(m_tfDLG, ref m_tfBeforeItem, "Before_Weapon");
        BindControl(m_tfBeforeItem, ref m_lbBeforeItem, "Label_Before_Weapon");

        BindControl(m_tfDLG, ref m_tfAfterItem, "After_Weapon");
        BindControl(m_tfAfterItem, ref m_lbAfterItem, "Label_After_Weapon");

        BindControl(m_tfDLG, ref m_tfWeapon, "Weapon_List");
        // Each button is found by name under Weapon_List, and its Check sprite under that button,
        // then stored at the slot for its type.
        BindControl(m_tfWeapon, ref m_btWeapon[(int)eItem_Type.SWORD - 1], "Weapon_Change_Sword");
        BindControl(m_btWeapon[(int)eItem_Type.SWORD - 1].transform, ref m_spWeapon[(int)eItem_Type.SWORD - 1], "Check");
        BindControl(m_tfWeapon, ref m_btWeapon[(int)eItem_Type.SPEAR - 1], "Weapon_Change_Spear");
        BindControl(m_btWeapon[(int)eItem_Type.SPEAR - 1].transform, ref m_spWeapon[(int)eItem_Type.SPEAR - 1], "Check");
        BindControl(m_tfWeapon, ref m_btWeapon[(int)eItem_Type.AXE - 1], "Weapon_Change_Axe");
        BindControl(m_btWeapon[(int)eItem_Type.AXE - 1].transform, ref m_spWeapon[(int)eItem_Type.AXE - 1], "Check");
        BindControl(m_tfWeapon, ref m_btWeapon[(int)eItem_Type.BOW - 1], "Weapon_Change_Bow");
        BindControl(m_btWeapon[(int)eItem_Type.BOW - 1].transform, ref m_spWeapon[(int)eItem_Type.BOW - 1], "Check");
        BindControl(m_tfWeapon, ref m_btWeapon[(int)eItem_Type.STAFF - 1], "Weapon_Change_Wand");
        BindControl(m_btWeapon[(int)eItem_Type.STAFF - 1].transform, ref m_spWeapon[(int)eItem_Type.STAFF - 1], "Check");

        BindControl(m_tfDLG, ref m_tfSum, "Sum_Slot");
        BindControl(m_tfSum, ref m_lbNeedItem, "Label_UseArt");
        BindControl(m_tfSum, ref m_lbMyItem, "Label_MyArt");

        BindControl(m_tfDLG, ref m_btWeaponChange, "Btn_WeaponChange_Start");

        // Creates one inventory item view under each of the before and after anchors.
        m_BeforeItem = LoadInventroyItem(m_tfBeforeItem, m_BeforeItem);
        m_AfterItem = LoadInventroyItem(m_tfAfterItem, m_AfterItem);
    }

    public override void BindUIEvents()
    {
        BindEvent(m_btWeaponChange,     new EventDelegate.Callback(BtnClick_WeaponChange)   );

        BindEvent(m_btWeapon[(int)eItem_Type.SWORD - 1], new EventDelegate.Callback(BtnClick_Sword));
        BindEvent(m_btWeapon[(int)eItem_Type.SPEAR - 1], new EventDelegate.Callback(BtnClick_Spear));
        BindEvent(m_btWeapon[(int)eItem_Type.AXE   - 1], new EventDelegate.Callback(BtnClick_Axe));
        BindEvent(m_btWeapon[(int)eItem_Type.BOW   - 1], new EventDelegate.Callback(BtnClick_Bow));
        BindEvent(m_btWeapon[(int)eItem_Type.STAFF - 1], new EventDelegate.Callback(BtnClick_Staff));
    }

    public override void Init()
    {
        base.Init();
    }

    public override void Open()
    {
        base.Open();

        // The title is opened only when none is recorded for this object name, with _onClose as
        // its back action.
        if (!UIFormManager.Instance.IsTitleGameObjectData(gameObject.name))
        {
            UIFormManager.Instance.OpenNewTitle
            (
                TableText.Instance.GetTextByInterface("2677"),
                _onClose,
                gameObject.name
            );
        }

        // Both working items are prepared with OnAcquire, and the before info, hero, check marks,
        // labels and type are cleared, so each SetWeaponChange starts from scratch.
        m_Item_Before.OnAcquire();
        m_Item_After.OnAcquire();

        m_ItemInfo_Before = null;

        m_BeforeItem.Initialize(eEQUIPITEM_POSTYPE.MAX);
        m_AfterItem.Initialize(eEQUIPITEM_POSTYPE.MAX);

        m_i64HeroID = 0;

        {
            // Turns off every check mark from slot 0 through (int)STAFF - 1, so no type looks
            // selected.
            for (int i = 0; i < (int)eItem_Type.STAFF; i++)
            {
                m_spWeapon[i].gameObject.SetActive(false);
            }
        }

        m_lbNeedItem.text = string.Empty;
        m_lbMyItem.text = string.Empty;

        m_eItemType = eItem_Type.NORMAL;

        m_lbBeforeItem.text = string.Empty;
        m_lbAfterItem.text = string.Empty;
    }

    #endregion

    #region func

    private UIInventory_Item LoadInventroyItem(Transform tfparent, UIInventory_Item _InventroyItem)
    {
        // Instantiates the inventory item prefab and attaches it to tfparent at the local origin
        // with unit scale. It returns the prefab's UIInventory_Item component, or null when
        // tfparent is null.
        var go = MelreLix.ResourcesUtility.CreatePrefab("Mobile/UI/Controls/InventoryItem", false);
        go.transform.parent = tfparent;
        go.transform.localPosition  = Vector3.zero;
        go.transform.localScale     = Vector3.one;

        if (tfparent != null)
            return go.GetComponent<UIInventory_Item>();
        else
            return null;
    }

    /// <summary>
    /// 무기 변경 정보 셋팅
    /// </summary>
    public void SetWeaponChange(ITEM _Item, long i64HeroID)
    {
        // Call after Open, which clears these fields. The item is added into the reused
        // m_Item_Before and its info is looked up by unique; the hero id is kept for the request,
        // and the user's Hearts fill the owned-amount label.
        m_Item_Before.AddItem(_Item);
        m_ItemInfo_Before = ItemManager.Instance.GetItemInfo(_Item.i32ItemUnique);

        m_BeforeItem.SetData(m_Item_Before, false, false, eEQUIPITEM_POSTYPE.MAX);

        m_i64HeroID = i64HeroID;

        User.Instance.SetItemName(m_ItemInfo_Before, m_Item_Before, m_lbBeforeItem);

        m_lbMyItem.text = MelreLix.StringUtility.ConvertStringToMoney(User.Instance.Hearts);
    }

    #endregion

    #region func

    void BtnClick_WeaponChange()
    {
        // Nothing happens until an item with a positive ID is loaded.
        if(m_Item_Before.i64ItemID <= 0)
        {
            return;
        }

        NrTableWeaponChange _clTable = NrTSingleton<TableWeaponChange>.Instance.GetWeaponChange(m_Item_Before.byItemGrade);

        // The cost comes from the weapon-change table row for the item's grade. When a row exists
        // and Hearts are below its need, the shop message opens on the GOLD tab; for example, 300
        // Hearts against 500 needed stops here. With no row the check is skipped and the
        // confirmation still opens.
        if (_clTable != null)
        {
            if (User.Instance.Hearts < _clTable.i64ItemNum_Need)
            {
                User.Instance.OpenMessageBox_ForEnterShop(eSTORE_TAP.GOLD);
                return;
            }
        }

        UIFormManager.Instance.OpenMsgBox(
            TableText.Instance.GetTextByInterface("2677"),
            TableText.Instance.GetTextByInterface("2676"),
            MsgBoxOK, null);
    }

    /// <summary>
    /// 변경 메시지 박스 OK
    /// </summary>
    /// <param name="go"></param>
    void MsgBoxOK(GameObject go)
    {
        // Sends the change with the chosen type, item and hero; only a true return disables the
        // button, which UpdateForm re-enables after one second.
        if(User.Instance.Send_GS_WEAPON_TYPE_CHANGE_REQ((short)m_eItemType, m_Item_Before, m_i64HeroID ))
        {
            SetButtonEnable(false);
        }
    }

    void BtnClick_Sword()
    {
        // A type button needs a loaded item and its info; picking the item's current type only
        // shows a 2.5-second notice.
        if(m_Item_Before.i64ItemID <= 0 ||
            m_ItemInfo_Before == null)
        {
            return;
        }

        if(m_ItemInfo_Before.eItemType == eItem_Type.SWORD)
        {
            // 원판이랑 변경할려는 무기랑 같음
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("400"), 2.5f);
            return;
        }

        SetItemInfo(eItem_Type.SWORD);
    }

    void BtnClick_Spear()
    {
        // Same checks as the sword button, applied to SPEAR.
        if (m_Item_Before.i64ItemID <= 0 ||
            m_ItemInfo_Before == null)
        {
            return;
        }

        if (m_ItemInfo_Before.eItemType == eItem_Type.SPEAR)
        {
            // 원판이랑 변경할려는 무기랑 같음
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("400"), 2.5f);
            return;
        }

        SetItemInfo(eItem_Type.SPEAR);
    }

    void BtnClick_Axe()
    {
        // Same checks as the sword button, applied to AXE.
        if (m_Item_Before.i64ItemID <= 0 ||
            m_ItemInfo_Before == null)
        {
            return;
        }

        if (m_ItemInfo_Before.eItemType == eItem_Type.AXE)
        {
            // 원판이랑 변경할려는 무기랑 같음
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("400"), 2.5f);
            return;
        }

        SetItemInfo(eItem_Type.AXE);
    }

    void BtnClick_Bow()
    {
        // Same checks as the sword button, applied to BOW.
        if (m_Item_Before.i64ItemID <= 0 ||
            m_ItemInfo_Before == null)
        {
            return;
        }

        if (m_ItemInfo_Before.eItemType == eItem_Type.BOW)
        {
            // 원판이랑 변경할려는 무기랑 같음
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("400"), 2.5f);
            return;
        }

        SetItemInfo(eItem_Type.BOW);
    }

    void BtnClick_Staff()
    {
        // Same checks as the sword button, applied to STAFF.
        if (m_Item_Before.i64ItemID <= 0 ||
            m_ItemInfo_Before == null)
        {
            return;
        }

        if (m_ItemInfo_Before.eItemType == eItem_Type.STAFF)
        {
            // 원판이랑 변경할려는 무기랑 같음
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("400"), 2.5f);
            return;
        }

        SetItemInfo(eItem_Type.STAFF);
    }

    public void SetItemInfo(eItem_Type eItemType)
    {
        // Looks up the equipment row with the loaded item's grade and set group but the new type.
        // A missing row or item info logs an error and returns before any state changes, so the
        // earlier preview and type remain.
        NrTableItem_Equipment _Item_EquipmentInfo = NrTSingleton<TableItem_Equipment>.Instance.GetItem_EquipmentByGradeItemTypeSetGroup(m_Item_Before.byItemGrade, (short)eItemType, m_ItemInfo_Before.bySetGroup);

        if(_Item_EquipmentInfo == null)
        {
            Debug.LogError(StringBuilder.StringFormat("SetItemInfo ItemGrade:{0} ItemType:{1} SetGroup:{2}", m_Item_Before.byItemGrade, eItemType, m_ItemInfo_Before.bySetGroup));
            return;
        }

        var _ItemInfo_After = ItemManager.Instance.GetItemInfo(_Item_EquipmentInfo.i32ItemUnique);
        if (_ItemInfo_After == null)
        {
            Debug.LogError(StringBuilder.StringFormat("SetItemInfo _ItemInfo_After == null {0}", _Item_EquipmentInfo.i32ItemUnique));
            return;
        }

        // The preview is filled from m_Item_Before through AddItem and then given the new unique,
        // so it shows the target weapon.
        m_Item_After.AddItem(m_Item_Before);
        m_Item_After.i32ItemUnique = _Item_EquipmentInfo.i32ItemUnique;

        m_AfterItem.SetData(m_Item_After, false, false, eEQUIPITEM_POSTYPE.MAX);
        User.Instance.SetItemName(_ItemInfo_After, m_Item_After, m_lbAfterItem);

        // 무기 체크 표시
        for (int i = 0; i < (int)eItem_Type.STAFF; i++)
        {
            // Slot i stands for type value i + 1, so only the chosen type's check mark stays on;
            // for SPEAR, only slot (int)SPEAR - 1 is shown.
            if(i + 1 == (int)eItemType)
            {
                m_spWeapon[i].gameObject.SetActive(true);
            }
            else
            {
                m_spWeapon[i].gameObject.SetActive(false);
            }
        }

        NrTableWeaponChange _clTable = NrTSingleton<TableWeaponChange>.Instance.GetWeaponChange(m_Item_Before.byItemGrade);
        // The cost label is refreshed from the grade's row, or cleared when the table has no row.
        if (_clTable != null)
        {
            m_lbNeedItem.text = MelreLix.StringUtility.ConvertStringToMoney(_clTable.i64ItemNum_Need);
        }
        else
        {
            m_lbNeedItem.text = string.Empty;
        }

        // The type is stored last, only after every lookup has succeeded.
        m_eItemType = eItemType;
    }

    #endregion

    #region close func
    /// <summary>
    /// Closes this form and, when the indoor smithy exists, pops the title and returns the smithy
    /// to the item-select view. The inventory state for the loaded item comes from the item-select
    /// form, or is eHero when that form is not found.
    /// </summary>
    public void _onClose()
    {
        Close();

        var uiIndoorSmithy = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
        if (uiIndoorSmithy != null)
        {
            UIFormManager.Instance.MoveBackTitle();

            var _smithyItemSelect = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
            var eItemSelectState = UISmithy_Item_Select2.eINVEN_STATE.eHero;
            if (_smithyItemSelect != null)
            {
                eItemSelectState = _smithyItemSelect.GetItemInvenState(m_Item_Before);
            }

            uiIndoorSmithy.Back_ItemSelect(eItemSelectState);
        }
    }
    public override void CallbackClose()
    {
        base.CallbackClose();
        // Routes a close request through the same steps as the title's back action.
        _onClose();
    }
    #endregion

    /// <summary>
    /// Time.time deadline for re-enabling the change button; 0 means no deadline is pending.
    /// </summary>
    private float m_fTimeCheck = 0;

    /// <summary>
    /// 버튼 활성 처리
    /// </summary>
    /// <param name="bEnable"></param>
    public void SetButtonEnable(bool bEnable)
    {
        m_btWeaponChange.isEnabled = bEnable;

        // 비활성화의 경우 응답이 없다면 1초이후 강제 활성화 처리
        if(bEnable == false)
        {
            // A disable sets the deadline one second ahead, so at Time.time 10.2 it becomes 11.2;
            // an enable leaves any deadline as it is.
            m_fTimeCheck = Time.time + 1;
        }
    }

    /// <summary>
    /// Form Update
    /// </summary>
    public override void UpdateForm()
    {
        base.UpdateForm();

        // On the first frame past the deadline, the deadline is cleared before
        // SetButtonEnable(true) because that call does not reset it.
        if(m_fTimeCheck > 0 &&
            m_fTimeCheck < Time.time)
        {
            m_fTimeCheck = 0;
            SetButtonEnable(true);
        }
    }
}
