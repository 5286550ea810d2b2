/*
 * Shows one row of the exchange UI's left grid: an item icon, a name label, a selection sprite and
 * a click button. Awake creates the inventory-item control and wires the button. SetGridData then
 * copies the row's data into an info object the row owns, draws the icon and name, and, while the
 * Lobby_Exchange form is visible, reports the row to that form so it can count rows and
 * auto-select the first. A click is passed to the OnClick callback held in the copied info.
 */
using UnityEngine;
using Teldetec.COMMON;
using MelreLix;
/// <summary>
/// 교환 UI 에서 왼쪽 Grid에 들어가는 Item 
/// </summary>
public class UIItemExchange_ListItem : MonoBehaviour
{
    /// <summary>
    /// Signature of the per-row click handler carried in the info; it receives the row that was
    /// clicked.
    /// </summary>
    public delegate void ClickCallback(UIItemExchange_ListItem uiItemExchangeListItem);

    [SerializeField]
    private Transform _trInventoryItem;
    [SerializeField]
    private UILabel _lbItemName;
    [SerializeField]
    private UISprite _spItemSelect;
    [SerializeField]
    private UIButton _btnClick;

    /// <summary>
    /// Component of the child control created in Awake; _setItemExchangeInfo draws the icon through
    /// it.
    /// </summary>
    private UIInventory_Item _uiInventoryItem;
    /// <summary>
    /// Grid position taken from SetGridData; stays -1 until the first call.
    /// </summary>
    private int _Index = -1;
    /// <summary>
    /// The row's own copy of its data; SetGridData resets and refills this object instead of
    /// keeping the caller's instance.
    /// </summary>
    private clItemExchange_ListItem_Info _clItemExchange_ListItem_Info = new clItemExchange_ListItem_Info();

    #region MonoBase
    void Awake()
    {
        // Creates the icon control under _trInventoryItem and resets its transform so it sits at
        // the holder's origin at unit scale.
        GameObject objInvenItemControl = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", _trInventoryItem, false);
        objInvenItemControl.transform.localPosition = Vector3.zero;
        objInvenItemControl.transform.localScale = Vector3.one;
        _uiInventoryItem = objInvenItemControl.GetComponent<UIInventory_Item>();

        // Clearing first keeps the click handler from being added a second time if the button
        // already holds delegates.
        _btnClick.onClick.Clear();
        _btnClick.onClick.Add(new EventDelegate(this._onClickItem));
    } 
    #endregion
    /// <summary>
    /// Expects obj[0] to be a boxed int index and obj[1] the row info; a non-int obj[0] makes the
    /// cast throw.
    /// </summary>
    public void SetGridData(object[] obj)
    {
        _Index = (int)obj[0];
        clItemExchange_ListItem_Info itemExchageListItemInfo = obj[1] as clItemExchange_ListItem_Info;

        // The reset comes before the null check, so a null info leaves the row with cleared data
        // and no callback, and the form is not notified.
        _clItemExchange_ListItem_Info.Init();

        if (null == itemExchageListItemInfo)
        {
            return;
        }

        _clItemExchange_ListItem_Info.Add(ref itemExchageListItemInfo);
        _setItemExchangeInfo();

        // Registration is skipped while the form is hidden, so the form's row counter only
        // advances for rows filled while it is shown.
        UIItemExchange uiItemExchange = UIFormManager.Instance.FindUIForm<UIItemExchange>("Lobby_Exchange");
        if(null != uiItemExchange && uiItemExchange.Visible)
        {
            uiItemExchange.AddMemberCount(this);
        }
    }

    /// <summary>
    /// Needs a positive item unique that the item table knows; otherwise the icon and label keep
    /// their previous content. The item is built with count 0 and the table's grade. The icon name
    /// from the info overrides the icon, and the label text is looked up in the text table by group
    /// text type and key.
    /// </summary>
    void _setItemExchangeInfo()
    {
        if (null == _clItemExchange_ListItem_Info || 0 >= _clItemExchange_ListItem_Info.i32ItemUnique)
            return;

        ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItemExchange_ListItem_Info.i32ItemUnique);

        if (null == itemInfo)
            return;

        ITEM item = new ITEM();
        item.i32ItemUnique = _clItemExchange_ListItem_Info.i32ItemUnique;
        item.i64ItemNum = 0;
        item.byItemGrade = itemInfo.byItemGrade;
        _uiInventoryItem.SetData(item);
        _uiInventoryItem.SetIcon(_clItemExchange_ListItem_Info.strIconName);

        _lbItemName.text = foundation.NrTSingleton<TableText>.Instance.GetText(_clItemExchange_ListItem_Info.strGroupTextType, _clItemExchange_ListItem_Info.i32GroupTextKey.ToString());
    }

    //=============================================================================
    // Event
    //=============================================================================
    public void SetSelect(bool isSelect)
    {
        _spItemSelect.gameObject.SetActive(isSelect);
    }
    /// <summary>
    /// Does nothing when the info has no callback, for example after SetGridData received null.
    /// </summary>
    void _onClickItem()
    {
        if (null != _clItemExchange_ListItem_Info.OnClick)
            _clItemExchange_ListItem_Info.OnClick(this);
    }


    //=============================================================================
    // Getter
    //=============================================================================
    public short GetExchangeGroup()
    {
        return _clItemExchange_ListItem_Info.i16ExchangeGroup;
    }
    public short GetExchangeIndex()
    {
        return _clItemExchange_ListItem_Info.i16ExchangeIndex;
    }


    //=============================================================================
    // ExchangeItemInfo class
    //=============================================================================
    public class clItemExchange_ListItem_Info
    {
        public int i32ItemUnique;
        public short i16ExchangeIndex;      // 아이템 교환 인덱스
        public short i16ExchangeGroup;      // 아이템 교환 Tap 인덱스
        public long i64ItemNum;
        public string strIconName;
        public string strGroupTextType;
        public int i32GroupTextKey;

        public ClickCallback OnClick;

        public clItemExchange_ListItem_Info()
        {
            i32ItemUnique = 0;
            i16ExchangeIndex = 0;
            i16ExchangeGroup = 0;
            i64ItemNum = 0;
            strIconName = string.Empty;
            strGroupTextType = string.Empty;
            i32GroupTextKey = 0;
            OnClick = null;
        }

        public void Init()
        {
            i32ItemUnique = 0;
            i16ExchangeIndex = 0;
            i16ExchangeGroup = 0;
            i64ItemNum = 0;
            strIconName = string.Empty;
            strGroupTextType = string.Empty;
            i32GroupTextKey = 0;
            OnClick = null;
        }

        /// <summary>
        /// Copies every field, the callback included, so later edits to the source object do not
        /// reach this row; ref only passes the reference itself.
        /// </summary>
        public void Add(ref clItemExchange_ListItem_Info clExchangeItemInfo)
        {
            i32ItemUnique = clExchangeItemInfo.i32ItemUnique;
            i16ExchangeIndex = clExchangeItemInfo.i16ExchangeIndex;
            i16ExchangeGroup = clExchangeItemInfo.i16ExchangeGroup;
            i64ItemNum = clExchangeItemInfo.i64ItemNum;
            strIconName = clExchangeItemInfo.strIconName;
            strGroupTextType = clExchangeItemInfo.strGroupTextType;
            i32GroupTextKey = clExchangeItemInfo.i32GroupTextKey;
            OnClick = clExchangeItemInfo.OnClick;
        }
    }
}
