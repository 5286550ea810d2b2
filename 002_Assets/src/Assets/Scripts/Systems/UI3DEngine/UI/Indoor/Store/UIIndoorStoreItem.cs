/*
 * Renders one row of an indoor store grid from a store-table entry. It fills in the name, the icon
 * or bundle texture, the price, the description and the limit text, then decides which of the two
 * buy buttons to show. For entries with a schedule, _GetPurchaseType sorts the purchase into a
 * free or paid type and computes the remaining cooldown ticks. The button and message setters then
 * read that shared state (_Purchase_Type, m_i64RemainTimeTicks, m_byBuyCount). While a cooldown
 * runs, the StoreSchduleTime coroutine rewrites the countdown every second, and when it ends it
 * sorts and redraws the row again. A click passes the row's store index to the owner's delegate
 * and locks both buttons for two seconds.
 */
using UnityEngine;
using System.Collections;
using MelreLix;
using System;
using System.Collections.Generic;
using System.Text;
using foundation;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using Teldetec.COMMON;

public class UIIndoorStoreItem : MonoBehaviour 
{
    /// <summary>
    /// Carrier the owner passes in slot 1 of SetGridData's array; SetGridData writes the row back
    /// into _StoreItem, so the owner can reach the view built for an entry.
    /// </summary>
    public class clStoreItemInfo
    {
        public NrTableItem_Store _Item_Store = null;
        public UIIndoorStoreItem.DelegateClick OnClickStoreItem = null;
        public UIIndoorStoreItem _StoreItem;
        /// <summary>
        /// Passed to SetStoreItemInfo as isEnable: false disables both buttons, and for a buy type
        /// 1 entry with a positive need amount it swaps the price for the text under key 1981.
        /// </summary>
        public bool IsEnableProduct = true;//상품을 계산가능여부
    }
    /// <summary>
    /// Receives the store-table index (i16Index) of the clicked row, not its position in the grid.
    /// </summary>
    public delegate void DelegateClick(short i16Index);

    #region Variables;
    private DelegateClick _onClick = null;
    /// <summary>
    /// Write-only; SetGridData overwrites the same field with the carrier's delegate.
    /// </summary>
    public DelegateClick Click
    {
        set { _onClick = value; }
    }

    [SerializeField]
    private UILabel m_lbItemName;
    [SerializeField]
    private UISprite m_spItem;
    [SerializeField]
    private UITexture m_txItemBundle;
    [SerializeField]
    private UIButton m_btBuyCash;
    [SerializeField]
    private UILabel m_lbCashPrice;
    [SerializeField]
    private UISprite m_spCashIcon;

    [SerializeField]
    private UIButton m_btBuyFree;
    [SerializeField]
    private UILabel m_lbFreePrice;

    [SerializeField]
    private UILabel m_lbBuyFreeTimer;
    [SerializeField]
    private UILabel m_lbProductDesc;

    // Spirit RUNE_STONE
    [SerializeField]
    private UISprite m_spCrystal;
    [SerializeField]
    private UILabel m_lbCrystal;

    /// <summary>
    /// Stays -1 until SetStoreItemInfo runs; it is both the click argument and the key
    /// RefreshStoreScheduleInfo matches.
    /// </summary>
    private short m_i16Index = -1;
    public short GridIndex { get { return m_i16Index; } }
    private int _ItemUnique = 0;
    public int ItemUnique { get { return _ItemUnique; } }
    private NrTableStore_Schedule_Info m_Store_Schedule_Info = null;
    /// <summary>
    /// Last purchase time in ticks, taken from the user's store data; SetStoreItemInfo resets it to
    /// 0, and a zero base puts the cooldown end far in the past.
    /// </summary>
    private long m_i64PurchaseTimeTicks = 0;
    /// <summary>
    /// Written by _GetPurchaseType and StoreSchduleTime; only a positive value counts as a running
    /// cooldown, so negative results are normal.
    /// </summary>
    private long m_i64RemainTimeTicks = 0;
    /// <summary>
    /// Holds whole minutes, then is reused for leftover seconds inside the countdown formatting.
    /// </summary>
    private long m_i64RemainTimeMinute = -1;
    /// <summary>
    /// Scratch text shared by the message builder and the countdown; the message builder empties it
    /// when it finishes.
    /// </summary>
    private string m_strText = string.Empty;
    private byte m_byBuyCount = 0;
    private NrTableItem_Store m_Item_Store = null;
    /// <summary>
    /// MAX means not classified yet; SetGridData resets it before each rebuild.
    /// </summary>
    private eStore_Purchase_Type _Purchase_Type = eStore_Purchase_Type.MAX;

    private bool _isBuyEnable = true;
    private bool _isFree = false;
    #endregion

    #region Functions;
    /// <summary>
    /// Clearing before adding keeps a single Click_Select listener on each button, even if
    /// listeners were set up in the inspector.
    /// </summary>
    void Awake()
    {
        if (m_btBuyCash != null)
        {
            m_btBuyCash.onClick.Clear();
            m_btBuyCash.onClick.Add(new EventDelegate(Click_Select));
        }
        if (m_btBuyFree != null)
        {
            m_btBuyFree.onClick.Clear();
            m_btBuyFree.onClick.Add(new EventDelegate(Click_Select));
        }
    }

	/// <summary>
	/// Only slot 1 is read. A non-carrier value returns early and leaves the row untouched. The
	/// view is filled before the delegate is swapped, and the carrier gets its back-reference last.
	/// </summary>
	public void SetGridData(object[]obj)
	{
		clStoreItemInfo info = obj[1] as clStoreItemInfo;
		if(info == null)
			return;

		this._Purchase_Type = eStore_Purchase_Type.MAX;
		this.SetStoreItemInfo(info._Item_Store, info.IsEnableProduct);
		this._onClick = info.OnClickStoreItem;
		info._StoreItem = this;
	}

    /// <summary>
    /// Returns the cash button if it is active in the hierarchy, otherwise the free button if that
    /// one is, otherwise null.
    /// </summary>
    public GameObject GetBtnBuyCash()
    {
        if (m_btBuyCash == null && m_btBuyFree == null) return null;

        GameObject obj = null;
        if (m_btBuyCash.gameObject.activeInHierarchy)
            obj = m_btBuyCash.gameObject;
        else if (m_btBuyFree.gameObject.activeInHierarchy)
            obj = m_btBuyFree.gameObject;
        return obj;
    }

    /// <summary>
    /// Runs only when a delegate is set. Both buttons are disabled right after the callback and
    /// come back after 2 seconds, which blocks repeated clicks. The coroutine is started by its
    /// string name, so renaming ButtonEnable needs the same change here.
    /// </summary>
    void Click_Select()
    {
        if (_onClick != null)
        {
            _onClick(m_i16Index);
            m_btBuyCash.isEnabled = false;
            m_btBuyFree.isEnabled = false;
            StartCoroutine("ButtonEnable", 2.0f);
        }
    }

    /// <summary>
    /// Re-enables both buttons without checking purchase state, so this can undo a disabled state
    /// that the limit logic set in the meantime.
    /// </summary>
    IEnumerator ButtonEnable(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);
        m_btBuyCash.isEnabled = true;
        m_btBuyFree.isEnabled = true;
    }
    /// <summary>
    /// Rebuilds the whole row from one store entry; every label and both buttons get fresh values,
    /// so stale data from a recycled grid cell is replaced.
    /// </summary>
    public void SetStoreItemInfo(NrTableItem_Store _Item_Store, bool isEnable = true)
    {
        m_btBuyCash.isEnabled = isEnable;
        m_btBuyFree.isEnabled = isEnable;
        m_i16Index = _Item_Store.i16Index;
        _ItemUnique = _Item_Store.i32ItemUnique;
        m_Item_Store = _Item_Store;
		ITEM_INFO _StoreItem = ItemManager.Instance.GetItemInfo (m_Item_Store.i32ItemUnique);

        m_lbItemName.text = m_Item_Store.strItem;
        // An empty bundle path means an atlas sprite. Otherwise the file name is built as bundle
        // path, platform postfix and ".assetbundle". If the load returns null, the texture shown
        // before stays in place.
        if (m_Item_Store.strBundlePath == string.Empty)
        {
			m_spItem.spriteName = m_Item_Store.strIconFile;
            m_spItem.gameObject.SetActive(true);
            m_txItemBundle.gameObject.SetActive(false);
        }
        else
        {
            string strFileName = MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", m_Item_Store.strBundlePath, TsPlatform.GetPlatformPostfix());
            Texture2D tx = MelreLix.ScreenUtility.GetTextureAtFile(strFileName, m_txItemBundle);
            if (tx != null)
                m_txItemBundle.mainTexture = tx;
            m_spItem.gameObject.SetActive(false);
            m_txItemBundle.gameObject.SetActive(true);
        }
        m_spCashIcon.gameObject.SetActive(true);

		// The currency icon uses the needed item's icon; if that item has no info, the sprite name
		// is cleared.
		ITEM_INFO NeedText = ItemManager.Instance.GetItemInfo (m_Item_Store.i32ItemUnique_Need);
        if (NeedText != null)
        {
			m_spCashIcon.spriteName = NeedText.strIconFile;
        }
        else
        {
            m_spCashIcon.spriteName = string.Empty;
        }
        m_spCashIcon.gameObject.SetActive(true);
        m_lbCashPrice.alignment = NGUIText.Alignment.Right;
        // A positive need amount means the price is in an in-game item; zero or less means a
        // real-money price.
        if (m_Item_Store.i64ItemNum_Need > 0)
        {   //Cash로 구매해야 되는 아이템들
            if (isEnable == false && _Item_Store.i16StoreBuyType == 1) // 컬렉션으로 계산할때 리스트가져오기 잘못되었을때
            {
                m_lbCashPrice.alignment = NGUIText.Alignment.Center;
                m_lbCashPrice.text = TableText.Instance.GetTextByInterface("1981");
                m_spCashIcon.gameObject.SetActive(false);
            }
            else
            {
                long i64Price = m_Item_Store.i64ItemNum_Need;
                // Progressive entries price the next purchase: the user's current buy count plus
                // one selects the tier. After 2 purchases tier 3's i64NeedItemNum is shown; with
                // no tier row the base need amount stays.
                if (TableItem_Store_Progressive.Instance.IsItem_Store_Progressive(m_Item_Store.i16Index))
                {
                    long i64Count = User.Instance.GetCurrentBuyCount_StoreItem(m_Item_Store);
                    i64Count += 1;
                    NrTableItem_Store_Progressive _Item_Store_Progressive = TableItem_Store_Progressive.Instance.GetItem_Store_Progressive(_Item_Store.i16Index, i64Count);
                    if (_Item_Store_Progressive != null)
                    {
                        i64Price = _Item_Store_Progressive.i64NeedItemNum;
                    }
                }
                m_lbCashPrice.text = StringUtility.ConvertStringToMoney(i64Price);
            }
        }
        else
        {
            // Real-money price comes from the platform cost field; with neither billing type
            // matching, an empty string is passed to the store formatter.
            string strMonety = string.Empty;
            if (BillingManager.eBillingType == eBillingManager_Type.BillingManager_Google)
            {
                strMonety = StringUtility.ConvertStringToMoney(m_Item_Store.cost_aos);
            }
            else if (BillingManager.eBillingType == eBillingManager_Type.BillingManager_IOS)
            {
                strMonety = StringUtility.ConvertStringToMoney(m_Item_Store.cost_ios);
            }
            m_lbCashPrice.text = StringUtility.ConvertStringToStore(strMonety);
        }

        // Only item 977777 as the addition shows the crystal sprite, with the addition amount as
        // its label.
        if (m_Item_Store.i32ItemUnique_Addition == 977777)
        {
            m_spCrystal.gameObject.SetActive(true);
            m_lbCrystal.text = m_Item_Store.i64ItemNum_Addition.ToString();
        }
        else
        {
            m_spCrystal.gameObject.SetActive(false);
        }

		// Buy type 0 items that lack the relique attribute show the info text as stored; every
		// other item has its @potential@ token replaced by the formatted leader potential.
		if(_Item_Store.i16StoreBuyType == 0 && !_StoreItem.IsItemAtb((long)eITEM_ATB.IS_RELIQUE) )//avatar && not relique
		{
			m_lbProductDesc.text = m_Item_Store.strItemInfo;
		}
		else
		{
			m_lbProductDesc.text = MelreLix.StringBuilder.Replace (m_Item_Store.strItemInfo, "@potential@", StringUtility.ConvertStringToMoney(m_Item_Store.i32LeaderPotential_Add));
		}
        // Progressive entries load their schedule but still take the limit path; other entries
        // with a positive schedule index take the schedule path; the rest clear the schedule.
        m_i64PurchaseTimeTicks = 0;
        if (TableItem_Store_Progressive.Instance.IsItem_Store_Progressive(m_Item_Store.i16Index))
        {
            m_Store_Schedule_Info = TableStore_Schedule_Info.Instance.GetStore_Schedule_Info(m_Item_Store.i16Schedule_Index);
            SetStoreLimitInfo(_Item_Store);
        }
        else if (m_Item_Store.i16Schedule_Index > 0)
        {
            m_Store_Schedule_Info = TableStore_Schedule_Info.Instance.GetStore_Schedule_Info(m_Item_Store.i16Schedule_Index);
            SetStoreSchduleInfo();
        }
        else
        {
            m_Store_Schedule_Info = null;

            SetStoreLimitInfo(_Item_Store);
        }
    }

    /// <summary>
    /// Limit path: the cash button is always shown, the free button hidden, and the timer label
    /// rebuilt from the remaining-count text and the level or date limit text.
    /// </summary>
    void SetStoreLimitInfo(NrTableItem_Store _Item_Store)
    {
        m_btBuyFree.gameObject.SetActive(false);
        m_btBuyCash.gameObject.SetActive(true);
        m_lbBuyFreeTimer.text = string.Empty;

        string strMaxText = string.Empty;
        // Remaining count is the limit minus the count stored for the entry's sell group. With
        // limit 3 and 1 bought, @min@ is 2 and @max@ is 3. Only an exact match of limit and count
        // swaps the price for the text under key 2135.
        if (_Item_Store.i16Purchasing_limit > 0)
        {
            short i16Count = 0;
            PACKAGE_BUY_INFO _Package_Buy_Info = User.Instance.PackageData.GetBuyInfo(_Item_Store.i32SellGroup);
            if (_Package_Buy_Info != null)
            {
                i16Count = _Package_Buy_Info.i16BuyCount;
            }
            strMaxText = TableText.Instance.GetTextByInterface("2274");
			strMaxText = strMaxText.Replace("@min@", (_Item_Store.i16Purchasing_limit-i16Count).ToString());
			strMaxText = strMaxText.Replace("@max@", _Item_Store.i16Purchasing_limit.ToString());

            if (_Item_Store.i16Purchasing_limit == i16Count)
            {
                m_spCashIcon.gameObject.SetActive(false);
                m_lbCashPrice.alignment = NGUIText.Alignment.Center;
                m_lbCashPrice.text = TableText.Instance.GetTextByInterface("2135");
            }
        }
        else
        {
            // Without a purchase limit, only 30-day packages change the price: while the enable
            // period is above 0 days, the price becomes a centered day-count text.
            ePACKAGE_TYPE packageType = PackagePopupManager.Instance.GetPackageType_StoreData(_Item_Store);
            if (packageType == ePACKAGE_TYPE.DAYS_30)
            {
                int i32EnablePeriod = 0;
                string strText = string.Empty;
                User.Instance.PackageData.CheckEnablePeriod_30Day(ref i32EnablePeriod);
                if (i32EnablePeriod > 0)
                {
                    m_spCashIcon.gameObject.SetActive(false);
                    m_lbCashPrice.alignment = NGUIText.Alignment.Center;
                    strText = TableText.Instance.GetTextByInterface("2278");
					strText = strText.Replace("@day@", i32EnablePeriod.ToString());
                    m_lbCashPrice.text = strText;
                }
            }
        }


        string strCheckLimitLevel = string.Empty;
        // A level range is shown only when both bounds are positive; otherwise an end date before
        // the year 2100 is shown, and otherwise nothing.
        if (_Item_Store.i16Limit_Level_Start > 0 && _Item_Store.i16Limit_Level_End > 0)
        {
            strCheckLimitLevel = TableText.Instance.GetTextByInterface("2276");
            strCheckLimitLevel = strCheckLimitLevel.Replace("@minlevel@", _Item_Store.i16Limit_Level_Start.ToString());
            strCheckLimitLevel = strCheckLimitLevel.Replace("@maxlevel@", _Item_Store.i16Limit_Level_End.ToString());
        }
        else if (_Item_Store.dateLimit_End.Year < 2100)
        {
            strCheckLimitLevel = TableText.Instance.GetTextByInterface("2275");
            // Only hour and minute are zero-padded, so an end of 3 May, 9:05 reads 2023.5.3 09:05.
            strCheckLimitLevel = strCheckLimitLevel.Replace("@day@", MelreLix.StringBuilder.StringFormat("{0}.{1}.{2} {3}:{4}",
                _Item_Store.dateLimit_End.Year, _Item_Store.dateLimit_End.Month, _Item_Store.dateLimit_End.Day,
                _Item_Store.dateLimit_End.Hour.ToString("00"), _Item_Store.dateLimit_End.Minute.ToString("00")
                ));
        }
        else
        {
            strCheckLimitLevel = string.Empty;
        }

        // Both texts go on two lines, the second tinted with an NGUI color tag. A single text is
        // shown alone. With neither, the label keeps the empty text set at the start.
        if (!string.IsNullOrEmpty(strMaxText) && !string.IsNullOrEmpty(strCheckLimitLevel))
        {
            m_lbBuyFreeTimer.text = MelreLix.StringBuilder.StringFormat("{0}\n[FCE6E6]{1}", strMaxText, strCheckLimitLevel);
        }
        else if (!string.IsNullOrEmpty(strMaxText))
        {
            m_lbBuyFreeTimer.text = strMaxText;
        }
        else if (!string.IsNullOrEmpty(strCheckLimitLevel))
        {
            m_lbBuyFreeTimer.text = MelreLix.StringBuilder.StringFormat("[FCE6E6]{0}", strCheckLimitLevel);
        }
        // Progressive entries replace the timer text with amounts: the count of purchases times
        // items per purchase. With 2 bought, 10 per purchase and limit 5, this reads 20 of 50.
        // Reaching the limit disables the cash button. Otherwise the button is re-enabled whatever
        // isEnable was.
        if (TableItem_Store_Progressive.Instance.IsItem_Store_Progressive(m_Item_Store.i16Index))
        {
            if (m_Item_Store.i16Purchasing_limit > 0)
            {
                long i64Count = User.Instance.GetCurrentBuyCount_StoreItem(m_Item_Store);
                long i64CurrentCount = i64Count * m_Item_Store.i64ItemNum;
                long i64MaxCount = m_Item_Store.i16Purchasing_limit * m_Item_Store.i64ItemNum;
                m_lbBuyFreeTimer.text = MelreLix.StringBuilder.Replace(TableText.Instance.GetTextByInterface("2438"), "@min@", StringUtility.ConvertStringToMoney(i64CurrentCount), "@max@", i64MaxCount.ToString());
                if (i64Count >= m_Item_Store.i16Purchasing_limit)
                {
                    m_btBuyCash.isEnabled = false;
                    m_lbCashPrice.alignment = NGUIText.Alignment.Center;
                    m_lbCashPrice.text = TableText.Instance.GetTextByInterface("2135");
                    m_spCashIcon.gameObject.SetActive(false);
                }
                else
                {
                    m_btBuyCash.isEnabled = true;
                    m_lbCashPrice.alignment = NGUIText.Alignment.Right;
                    m_spCashIcon.gameObject.SetActive(true);
                }
            }
            else
            {
                m_lbBuyFreeTimer.text = string.Empty;
                m_btBuyCash.isEnabled = true;
                m_lbCashPrice.alignment = NGUIText.Alignment.Right;
                m_spCashIcon.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Schedule path. With no store data the buy count is 0 and the purchase ticks keep their
    /// earlier value, so a refresh without data reuses the last known purchase time.
    /// </summary>
    void SetStoreSchduleInfo()
    {
        if (m_Store_Schedule_Info != null)
        {
            STORE_DATA _Store_Data = User.Instance.GetStoreDataByStoreIndex(m_i16Index);
            m_byBuyCount = 0;
            long i64NowTimeTicks = COMMON_Type.GetCorrectTimeTicks();
            if (_Store_Data != null)
            {
                m_byBuyCount = _Store_Data.byCount;
                m_i64PurchaseTimeTicks = _Store_Data.i64PurchaseTimeTicks;
            }

            // With no paid limit and no free count there is nothing to sell, so buttons and labels
            // are left as they are.
            if ((m_Item_Store.i16Purchasing_limit + m_Store_Schedule_Info.byMax_Buy_Count) == 0)
                return;

            // Order matters: the button and message setters read _Purchase_Type and
            // m_i64RemainTimeTicks, which only this call sets.
            _GetPurchaseType(m_byBuyCount);
            _SetStoreSchduleInfo_Button(_Purchase_Type, m_i64RemainTimeTicks);
            _SetStoreSchduleInfo_Message(_Purchase_Type, m_i64RemainTimeTicks);
        }
        else
        {
            // Without a schedule row the item behaves like a plain cash item.
            m_btBuyFree.gameObject.SetActive(false);
            m_btBuyCash.gameObject.SetActive(true);
            m_lbBuyFreeTimer.text = string.Empty;
        }
    }

    /// <summary>
    /// Maps the purchase type to button state. Free types show the free button and pay types show
    /// the cash button. INFINITE_FREE locks the free button only during a cooldown. MAX changes
    /// nothing.
    /// </summary>
    void _SetStoreSchduleInfo_Button(eStore_Purchase_Type purchaseType, long remaintimeticks)
    {
        if (purchaseType == eStore_Purchase_Type.INFINITE_FREE)
        {
            if (remaintimeticks > 0)
            {
                m_btBuyFree.gameObject.SetActive(true);
                m_btBuyCash.gameObject.SetActive(false);
                m_btBuyFree.isEnabled = false;
                m_lbFreePrice.text = TableText.Instance.GetTextByInterface("2574");
                m_lbFreePrice.alignment = NGUIText.Alignment.Center;
            }
            else
            {
                m_btBuyFree.gameObject.SetActive(true);
                m_btBuyCash.gameObject.SetActive(false);
                m_btBuyFree.isEnabled = true;
                m_lbFreePrice.text = TableText.Instance.GetTextByInterface("1979");
                m_lbFreePrice.alignment = NGUIText.Alignment.Center;
            }

        }
        else if (purchaseType == eStore_Purchase_Type.INFINITE_PAY_LIMIT)
        {
            m_btBuyFree.gameObject.SetActive(false);
            m_btBuyCash.gameObject.SetActive(true);
            m_btBuyFree.isEnabled = false;
        }
        else if (purchaseType == eStore_Purchase_Type.FINITE_FREE_LIMIT)
        {
			// Only daily schedules put the text under key 2576 into the timer label; the message
			// step that follows may overwrite it.
			if(m_Store_Schedule_Info.schedule_type == eStore_Schedule_Type.DAY)
			{
				m_lbBuyFreeTimer.text = TableText.Instance.GetTextByInterface("2576");
			}
            m_btBuyFree.gameObject.SetActive(true);
            m_btBuyCash.gameObject.SetActive(false);
            m_btBuyFree.isEnabled = false;
            m_lbFreePrice.text = TableText.Instance.GetTextByInterface("2575");
            m_lbFreePrice.alignment = NGUIText.Alignment.Center;
        }
        else if (purchaseType == eStore_Purchase_Type.FINITE_PAY)
        {
            m_btBuyFree.gameObject.SetActive(false);
            m_btBuyCash.gameObject.SetActive(true);
            m_btBuyFree.isEnabled = true;
        }
        else if (purchaseType == eStore_Purchase_Type.LIMITED_OTR)
        {
            m_btBuyFree.gameObject.SetActive(false);
            m_btBuyCash.gameObject.SetActive(true);
            m_btBuyFree.isEnabled = false;
        }
    }

    /// <summary>
    /// During a cooldown the countdown coroutine starts at once and takes over the timer label.
    /// Otherwise a remaining-count text is built here.
    /// </summary>
    void _SetStoreSchduleInfo_Message(eStore_Purchase_Type purchaseType, long remaintimeticks)
    {
        if (remaintimeticks > 0)
        {
            StartCoroutine("StoreSchduleTime", 0f);
        }
        else
        {
            if (purchaseType == eStore_Purchase_Type.INFINITE_FREE)
            {
                if (m_Store_Schedule_Info.schedule_type == eStore_Schedule_Type.CHARGE_PACKAGE)
                    m_lbBuyFreeTimer.text = TableText.Instance.GetTextByInterface("1974");
                else
                {
                    m_strText = TableText.Instance.GetTextByInterface("1973");
                    // Free remaining is the free maximum minus the buy count. With 3 free and 1
                    // used this reads 2 of 3.
                    byte byCount = (byte)(m_Store_Schedule_Info.byMax_Buy_Count - m_byBuyCount);
                    m_strText = m_strText.Replace("@num1@", byCount.ToString());
                    m_strText = m_strText.Replace("@num2@", m_Store_Schedule_Info.byMax_Buy_Count.ToString());
                    m_lbBuyFreeTimer.text = m_strText;
                }
            }
            else if (purchaseType == eStore_Purchase_Type.FINITE_FREE_LIMIT || purchaseType == eStore_Purchase_Type.INFINITE_PAY_LIMIT)
            {
                if (m_Store_Schedule_Info.schedule_type == eStore_Schedule_Type.DAY)
                {
                    m_strText = TableText.Instance.GetTextByInterface("1973");
                    byte byCount = (byte)(m_Store_Schedule_Info.byMax_Buy_Count - m_byBuyCount);
                    m_strText = m_strText.Replace("@num1@", byCount.ToString());
                    m_strText = m_strText.Replace("@num2@", m_Store_Schedule_Info.byMax_Buy_Count.ToString());
                    m_lbBuyFreeTimer.text = m_strText;
                }
            }
            else
            {
                // Pay types count against the purchase limit: with limit 5 and 2 bought this reads
                // 3 of 5.
                m_strText = TableText.Instance.GetTextByInterface("2274");
                byte byCount = (byte)(m_Item_Store.i16Purchasing_limit - m_byBuyCount);
                m_strText = m_strText.Replace("@min@", byCount.ToString());
                m_strText = m_strText.Replace("@max@", m_Item_Store.i16Purchasing_limit.ToString());
                m_lbBuyFreeTimer.text = m_strText;
            }

            // Every schedule except charge packages gets its description in parentheses on a new
            // line. The text is then emptied so the countdown starts from a blank buffer.
            if (m_Store_Schedule_Info != null
                && m_Store_Schedule_Info.schedule_type != eStore_Schedule_Type.CHARGE_PACKAGE)
            {
                m_strText = MelreLix.StringBuilder.StringFormat("{0}\n\r({1})", m_strText, TableText.Instance.GetTextByInterface(m_Store_Schedule_Info.DescKey));
                m_lbBuyFreeTimer.text = m_strText;
            }
            m_strText = string.Empty;
        }
    }

    /// <summary>
    /// Each run computes the remaining time again from the current clock rather than counting down,
    /// so pauses or clock corrections are picked up. It stops when there is no schedule or the
    /// cooldown is zero.
    /// </summary>
    IEnumerator StoreSchduleTime(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        if (m_Store_Schedule_Info == null)
            yield break;
        
        if (m_Store_Schedule_Info.i64UseCoolTime == 0)
            yield break;

        long i64NowTimeTicks = COMMON_Type.GetCorrectTimeTicks();
        long i64UseCoolTime = m_Store_Schedule_Info.i64UseCoolTime;
        int maxBuyCount = m_Item_Store.i16Purchasing_limit + m_Store_Schedule_Info.byMax_Buy_Count;

		if (m_Store_Schedule_Info.schedule_type == eStore_Schedule_Type.CHARGE_PACKAGE)
		{
			// Charge packages add the cooldown to the purchase ticks directly; the other branch
			// reaches the same number through DateTime.
			m_i64RemainTimeTicks = m_i64PurchaseTimeTicks + i64UseCoolTime - i64NowTimeTicks;
		}
		else
		{
			System.DateTime purchaseDate = new System.DateTime (m_i64PurchaseTimeTicks);
			System.DateTime nextDate = purchaseDate.AddTicks(m_Store_Schedule_Info.i64UseCoolTime);
			m_i64RemainTimeTicks = nextDate.Ticks - i64NowTimeTicks;
		}


        // Above 1440 minutes the text shows days, hours and minutes: 1500 minutes gives 1 day, 1
        // hour, 0 minutes. Exactly 1440 falls to the hours text as 24 hours.
        if (m_i64RemainTimeTicks > 0)
        {
            m_i64RemainTimeMinute = m_i64RemainTimeTicks / TimeSpan.TicksPerMinute;
            if (m_i64RemainTimeMinute > 1440)   //60분 * 24시간
            {
                m_strText = TableText.Instance.GetTextByInterface("1978");
                m_strText = m_strText.Replace("@day@", (m_i64RemainTimeMinute / 1440).ToString());
                long  i64Temp = ((m_i64RemainTimeMinute % 1440) / 60);
				m_strText = m_strText.Replace("@hour@", i64Temp.ToString());
                i64Temp = ((m_i64RemainTimeMinute % 1440) % 60);
                m_strText = m_strText.Replace("@min@", i64Temp.ToString());
            }
            else if (m_i64RemainTimeMinute > 60)
            {
                // Above 60 minutes: 125 minutes reads 2 hours 5 minutes; exactly 60 falls to the
                // minutes-and-seconds text.
                m_strText = TableText.Instance.GetTextByInterface("1977");
                m_strText = m_strText.Replace("@hour@", (m_i64RemainTimeMinute / 60).ToString());
                m_strText = m_strText.Replace("@min@", (m_i64RemainTimeMinute % 60).ToString());
            }
            else if (m_i64RemainTimeMinute > 0)
            {
                m_strText = TableText.Instance.GetTextByInterface("1976");
                m_strText = m_strText.Replace("@min@", m_i64RemainTimeMinute.ToString());
                // Seconds are the ticks left over after whole minutes, so 90 seconds remaining
                // reads 1 minute 30 seconds.
                m_i64RemainTimeMinute = (m_i64RemainTimeTicks % TimeSpan.TicksPerMinute) / TimeSpan.TicksPerSecond;
                m_strText = m_strText.Replace("@sec@", m_i64RemainTimeMinute.ToString());
            }
            else
            {
                // Under one minute, only seconds are shown.
                m_strText = TableText.Instance.GetTextByInterface("1991");
                m_i64RemainTimeMinute = (m_i64RemainTimeTicks % TimeSpan.TicksPerMinute) / TimeSpan.TicksPerSecond;
                m_strText = m_strText.Replace("@sec@", m_i64RemainTimeMinute.ToString());
            }

            string strEnable = string.Empty;

            // Appends what can still be bought: the free allowance if any remains, otherwise the
            // paid allowance while the combined total exceeds the buy count.
            if (m_Store_Schedule_Info != null)
            {   
                if (m_Store_Schedule_Info.byMax_Buy_Count > m_byBuyCount)
                {
                    byte byCount = (byte)(m_Store_Schedule_Info.byMax_Buy_Count - m_byBuyCount);
                    strEnable = TableText.Instance.GetTextByInterface("2540");
                    m_lbBuyFreeTimer.text = MelreLix.StringBuilder.StringFormat("{0} {1}({2}/{3})", m_strText, strEnable, byCount, m_Store_Schedule_Info.byMax_Buy_Count);
                }
                else if (maxBuyCount > m_byBuyCount)
                {
                    byte byCount = (byte)(m_Item_Store.i16Purchasing_limit - m_byBuyCount);
                    strEnable = TableText.Instance.GetTextByInterface("2541");
                    m_lbBuyFreeTimer.text = MelreLix.StringBuilder.StringFormat("{0} {1}({2}/{3})", m_strText, strEnable, byCount, m_Item_Store.i16Purchasing_limit);
                }
                else
                {
                    // With both allowances used up, the label depends on which allowance is zero;
                    // if neither is zero the appended text stays empty.
                    if (m_Store_Schedule_Info.byMax_Buy_Count == 0) //무료구매가 없는상품
                        strEnable = TableText.Instance.GetTextByInterface("2541");  // 구매가능
                    else if (m_Item_Store.i16Purchasing_limit == 0) //유료구매가 없는상품
                        strEnable = TableText.Instance.GetTextByInterface("2540"); // 구매가능        

                    m_lbBuyFreeTimer.text = MelreLix.StringBuilder.StringFormat("{0} {1}", m_strText, strEnable);
                }

            }

            // Each pass schedules exactly one follow-up after 1 second, forming one chain until
            // the cooldown ends.
            StartCoroutine("StoreSchduleTime", 1.0f);
        }
        else
        {
            // On expiry the row is sorted and redrawn again; if the new type has a positive
            // remaining time, the message step starts a new countdown chain.
            m_lbBuyFreeTimer.gameObject.SetActive(true);
            if (m_Store_Schedule_Info != null)
            {
                _GetPurchaseType(m_byBuyCount);
                _SetStoreSchduleInfo_Button(_Purchase_Type, m_i64RemainTimeTicks);
                _SetStoreSchduleInfo_Message(_Purchase_Type, m_i64RemainTimeTicks);
            }
        }
    }

    /// <summary>
    /// Lets the owner send one store index to every row: only the matching row redraws its schedule
    /// state and returns true.
    /// </summary>
    public bool RefreshStoreScheduleInfo(short i16StoreIndex)
    {
        if (m_i16Index != i16StoreIndex)
            return false;
        
        SetStoreSchduleInfo();
        return true;
    }

    /// <summary>
    /// Maps a schedule type to its period text; types not listed give an empty string.
    /// </summary>
    string _GetScheduleText(eStore_Schedule_Type type)
    {
        string strText = string.Empty;
        switch (type)
        {
            case eStore_Schedule_Type.MONTH: strText = TableText.Instance.GetTextByInterface("2529"); break;
            case eStore_Schedule_Type.WEEKLY: strText = TableText.Instance.GetTextByInterface("2530"); break;
            case eStore_Schedule_Type.DAY_2: strText = TableText.Instance.GetTextByInterface("2531"); break;
            case eStore_Schedule_Type.DAY_3: strText = TableText.Instance.GetTextByInterface("2532"); break;
            case eStore_Schedule_Type.DAY_5: strText = TableText.Instance.GetTextByInterface("2533"); break;
            case eStore_Schedule_Type.DAY_6: strText = TableText.Instance.GetTextByInterface("2534"); break;
            case eStore_Schedule_Type.DAY_10: strText = TableText.Instance.GetTextByInterface("2535"); break;
            case eStore_Schedule_Type.WEEKLY_4_DAYS: strText = TableText.Instance.GetTextByInterface("2536"); break;
            case eStore_Schedule_Type.WEEKLY_5_DAYS: strText = TableText.Instance.GetTextByInterface("2537"); break;
            case eStore_Schedule_Type.CHARGE_PACKAGE: strText = TableText.Instance.GetTextByInterface("2538"); break;
            default: break;
        }
        return strText;
    }

    /// <summary>
    /// The free allowance decides the branch. With free purchases, a charge package or an unused
    /// free purchase gives INFINITE_FREE. Once the free purchases are used, a zero need item gives
    /// FINITE_FREE_LIMIT and any other gives INFINITE_PAY_LIMIT. Without free purchases, a charge
    /// package or a count under the total gives FINITE_PAY, and otherwise LIMITED_OTR. Example: 1
    /// free, limit 2, 1 bought, needs an item gives INFINITE_PAY_LIMIT.
    /// </summary>
    void _GetPurchaseType(int nowcount)
    {
        int iLimitCount = 0;
        int iMaxCount = 0;
        int iMaxBuy = 0;
        
        iLimitCount = m_Store_Schedule_Info.byMax_Buy_Count; // 무료 횟수
        iMaxCount = m_Item_Store.i16Purchasing_limit;        // 유료 횟수
        iMaxBuy = iLimitCount + iMaxCount;                   // 최대 구매 가능 횟수
        
        _Purchase_Type = eStore_Purchase_Type.MAX;

        if (iLimitCount > 0)
        {
            if (m_Store_Schedule_Info.schedule_type == eStore_Schedule_Type.CHARGE_PACKAGE)
            {
                _Purchase_Type = eStore_Purchase_Type.INFINITE_FREE;
            }
            else if (nowcount < iLimitCount)
            {
                _Purchase_Type = eStore_Purchase_Type.INFINITE_FREE;
            }
            else if (m_Item_Store.i32ItemUnique_Need == 0)
            {
                _Purchase_Type = eStore_Purchase_Type.FINITE_FREE_LIMIT;
            }
            else
            {
                _Purchase_Type = eStore_Purchase_Type.INFINITE_PAY_LIMIT;
            }
        }
        else
        {
            if (m_Store_Schedule_Info.schedule_type == eStore_Schedule_Type.CHARGE_PACKAGE)
            {
                _Purchase_Type = eStore_Purchase_Type.FINITE_PAY;
            }
            else if (nowcount < iMaxBuy)
            {
                _Purchase_Type = eStore_Purchase_Type.FINITE_PAY;
            }
            else
            {
                _Purchase_Type = eStore_Purchase_Type.LIMITED_OTR;
            }
        }

        // Remaining time is the purchase time plus the cooldown minus now. With a 1-hour cooldown,
        // 20 minutes after the purchase this is 40 minutes, or 24,000,000,000 ticks.
        // FINITE_FREE_LIMIT and a zero cooldown both give 0.
        long i64NowTimeTicks = COMMON_Type.GetCorrectTimeTicks();
        long i64UseCoolTime = m_Store_Schedule_Info.i64UseCoolTime;

        if (m_Store_Schedule_Info.schedule_type == eStore_Schedule_Type.CHARGE_PACKAGE)
        {
            m_i64RemainTimeTicks = m_i64PurchaseTimeTicks + i64UseCoolTime - i64NowTimeTicks;
        }
        else
        {
            if (_Purchase_Type == eStore_Purchase_Type.FINITE_FREE_LIMIT)
            {
                m_i64RemainTimeTicks = 0;
            }
            else if(m_Store_Schedule_Info.i64UseCoolTime > 0)
            {
                System.DateTime purchaseDate = new System.DateTime (m_i64PurchaseTimeTicks);
                System.DateTime nextDate = purchaseDate.AddTicks(m_Store_Schedule_Info.i64UseCoolTime);
                m_i64RemainTimeTicks = nextDate.Ticks - i64NowTimeTicks;
            }
            else
            {
                m_i64RemainTimeTicks = 0;
            }
        }
    }

    #endregion
}
