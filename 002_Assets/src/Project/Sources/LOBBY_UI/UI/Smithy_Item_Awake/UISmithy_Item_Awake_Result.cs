/*
 * Shows the outcome of an awakening attempt for one item: the success or failure header, the awake
 * level and enchant value before and after, and a failure reason. Set receives the item in its
 * state after the attempt plus a result code, and works out the before level from those. _SetInfo
 * then looks up both levels in the awake table for the item's type and fills the labels. Closing
 * by the OK button or by the close callback also calls Btn_BG on the evolution cut-scene form when
 * that form is visible.
 */
using UnityEngine;
using Teldetec.COMMON;
using foundation;
using MelreLix;

public class UISmithy_Item_Awake_Result : UIForm
{
	// Define LOCAL
    enum AwakeResult
    {
        /// <summary>
        /// These values match the byte result code passed to Set; a code outside 0 to 2 leaves
        /// every label and header as it was.
        /// </summary>
        eSuccess = 0,
        eFail_Keep = 1,
        eFail_Down = 2,
    }


    private Transform _tfInventoryItem_Slot = null;
    private Transform _tf_Success = null;
    private Transform _tf_Fail = null;
    private UILabel _uiLabel_Awake_State = null;
    private UILabel _uiLabel_Lv_Before = null;
    private UILabel _uiLabel_Lv_After = null;
    private UILabel _uiLabel_Awake_State_Before = null;
    private UILabel _uiLabel_Awake_State_After = null;
    private UILabel _uiLabel_Fail_Title = null;
    private UIButton _btn_OK = null;
    private UIInventory_Item _uiInventoryItem = null;
    /// <summary>
    /// Holds a copy of the result item, filled by Set; _SetInfo reads its unique to find the item
    /// type.
    /// </summary>
    private ITEM _clItem = new ITEM();
    private AwakeResult eAwakeResult;


	// Funtions
    public override void BindUIControls()
    {
        BindControl(ref _tfInventoryItem_Slot, "InventoryItem_Slot");
        BindControl(ref _tf_Success, "Label_Success");
        BindControl(ref _tf_Fail, "Label_Fail");
        BindControl(ref _uiLabel_Awake_State, "Label_Awake_State");
        BindControl(ref _uiLabel_Lv_Before, "Label_Lv_Before");
        BindControl(ref _uiLabel_Lv_After, "Label_Lv_After");
        BindControl(ref _uiLabel_Awake_State_Before, "Label_Awake_State_Before");
        BindControl(ref _uiLabel_Awake_State_After, "Label_Awake_State_After");
        BindControl(ref _uiLabel_Fail_Title, "Label_Fail");

        BindControl(ref _btn_OK, "Btn_OK");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btn_OK, BtnClick_OK);
    }

    /// <summary>
    /// Creates the item view under the slot at the slot's origin and resets it; Set relies on this
    /// view existing.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // InventoryItem
        GameObject objInventoryItem = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", _tfInventoryItem_Slot, false);
        objInventoryItem.transform.localPosition = Vector3.zero;
        _uiInventoryItem = objInventoryItem.GetComponent<UIInventory_Item>();
        _uiInventoryItem.Initialize(eEQUIPITEM_POSTYPE.MAX);
    }

    /// <summary>
    /// Closing by any route goes through the same path as the OK button.
    /// </summary>
    public override void CallbackClose()
    {
        BtnClick_OK();
    }

    public void Set(ITEM item, byte success, bool isUseStamp)
    {
        // The item passed in is in its state after the attempt, so its awake level is the after
        // value.
        _uiInventoryItem.SetData(item, false, false, eEQUIPITEM_POSTYPE.MAX);
        _clItem.AddItem(item);

        _uiLabel_Awake_State.text = ItemManager.Instance.GetItemAwakeState(_clItem.i32ItemUnique);

        if (success == (byte)AwakeResult.eSuccess)
        {
            _tf_Success.gameObject.SetActive(true);
            _tf_Fail.gameObject.SetActive(false);
            // Success means the level went up by one, so the before value is one lower: an item
            // now at level 5 shows 4 to 5.
            _SetInfo((byte)(_clItem.byAwakeLevel - 1), _clItem.byAwakeLevel, success);
            _uiLabel_Fail_Title.gameObject.SetActive(false);
        }
        else if (success == (byte)AwakeResult.eFail_Keep)
        {
            _tf_Success.gameObject.SetActive(false);
            _tf_Fail.gameObject.SetActive(true);
            // A kept failure shows the same level on both sides, and the reason text depends on
            // whether a stamp was used.
            _SetInfo((byte)(_clItem.byAwakeLevel), _clItem.byAwakeLevel, success);
            _uiLabel_Fail_Title.gameObject.SetActive(true);

            if (isUseStamp == true)
            {
                _uiLabel_Fail_Title.text = TableText.Instance.GetTextByInterface("2381");
            }
            else
            {
                _uiLabel_Fail_Title.text = TableText.Instance.GetTextByInterface("2201");
            }

        }
        else if (success == (byte)AwakeResult.eFail_Down)
        {
            _tf_Success.gameObject.SetActive(false);
            _tf_Fail.gameObject.SetActive(true);
            // A downgrade means the level dropped by one, so the before value is one higher: an
            // item now at level 5 shows 6 to 5.
            _SetInfo((byte)(_clItem.byAwakeLevel + 1), _clItem.byAwakeLevel, success);
            _uiLabel_Fail_Title.gameObject.SetActive(true);
            _uiLabel_Fail_Title.text = TableText.Instance.GetTextByInterface("2200");
        }
    }

    /// <summary>
    /// Looks up both levels in the awake table for the item's type. The after level and the after
    /// enchant value get a color prefix: none for a kept failure, the BEFORE color code for success
    /// and the AFTER color code for a downgrade.
    /// </summary>
    private void _SetInfo(byte awakeLevel_Before, byte awakeLevel_After, byte success)
    {
        ITEM_INFO clItemInfo = ItemManager.Instance.GetItemInfo(_clItem.i32ItemUnique);

        // Both levels need rows in the table for this item type, because their enchant values are
        // read below.
        NrTableItem_Awake clAwakeInfo_Before = TableItem_Awake.Instance.GetAwakeInfo((int)clItemInfo.eItemType, awakeLevel_Before);
        NrTableItem_Awake clAwakeInfo_After = TableItem_Awake.Instance.GetAwakeInfo((int)clItemInfo.eItemType, awakeLevel_After);

        string strColorEnchantValue = string.Empty;
        if (success != (byte)AwakeResult.eFail_Keep)
        {
            strColorEnchantValue = (success == (byte)AwakeResult.eSuccess) ? (COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.eFONT_COLOR_ITEM_AWAKE_STATE_BEFORE)) : (COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.eFONT_COLOR_ITEM_AWAKE_STATE_AFTER));
        }

        string strEnchantLevel = StringBuilder.StringFormat("{0}{1}", 
                                                                                                        strColorEnchantValue,
                                                                                                        awakeLevel_After.ToString() );
        // The before level is shown without color; only the after side carries the prefix.
        _uiLabel_Lv_Before.text = awakeLevel_Before.ToString();
        _uiLabel_Lv_After.text = strEnchantLevel.ToString();
        _uiLabel_Awake_State_Before.text = StringUtility.ConvertStringToMoney(clAwakeInfo_Before.i32Enchant_Value);
        _uiLabel_Awake_State_After.text = StringBuilder.StringFormat("{0}{1}",
                                                                                                            strColorEnchantValue,
                                                                                                            StringUtility.ConvertStringToMoney(clAwakeInfo_After.i32Enchant_Value) );
    }

    /// <summary>
    /// The form closes first, and then a visible evolution cut-scene form gets its Btn_BG call.
    /// </summary>
    void BtnClick_OK()
    {
        Close();

        UICutScene_ItemEvolution clUICS = UIFormManager.Instance.FindUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");
        if (clUICS != null && clUICS.Visible == true)
        {
            clUICS.Btn_BG();
        }
    }
}
