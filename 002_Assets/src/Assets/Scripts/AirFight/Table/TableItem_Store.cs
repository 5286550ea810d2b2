/*
 * Reads the store table into one NrTableItem_Store per row and indexes those rows for the store
 * screens and for billing. Each row's SetData resolves tab and buy-type names, item text and the
 * level and date limits as it loads. CommonParse then files the row in four places: its tab's
 * Item_Stroe list, a map by i16Index, a map by sell group, and a list of rows whose schedule
 * exists. Every tab list is sorted by show order once all rows are in. LoadTXT must run before any
 * lookup, because every lookup reads only the collections that CommonParse fills.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Teldetec.COMMON;
using foundation;

/// <summary>
/// Item [상점] Table Data
/// </summary>
public class NrTableItem_Store
{
	public short i16Index;
	public string strItem = string.Empty;
	public string strItemInfo = string.Empty;
	public string strIconFile = string.Empty;
	public string strBundlePath = string.Empty;
	/// <summary>
	/// Tab id made from the lower-cased Tap text through TableManager; CommonParse uses it as the
	/// key that groups rows into Item_Stroe lists.
	/// </summary>
	public short i16StoreTap;				// STORE_INFO
	public byte byOpen;						// STORE_INFO

	public int i32ItemUnique;
	public Int64 i64ItemNum;

	public int i32ItemUnique_Bonus;
	public Int64 i64ItemNum_Bonus;

	public int i32ItemUnique_Addition;
	public Int64 i64ItemNum_Addition;

	public int i32ItemUnique_Need;
	public Int64 i64ItemNum_Need;

	public short i16Schedule_Index;
	public int i32ShowOrder;
	public short i16StoreBuyType;
	public short i16Limit_Level_Start;
	public short i16Limit_Level_End;
	/// <summary>
	/// Stays DateTime.MinValue when the Limit_Start cell is not six '&amp;'-separated parts, just
	/// as dateLimit_End falls back to DateTime.MaxValue; IsStoreByHero reads that pair as no time
	/// limit.
	/// </summary>
	public DateTime dateLimit_Start;					// Limit_Start
	public DateTime dateLimit_End;						// Limit_End
	public short i16Purchasing_limit;
	public String pid_aos = string.Empty;
	public Int64 cost_aos;
	public String pid_ios = string.Empty;
	public float cost_ios;
	public String pid_one = string.Empty;
	public Int64 cost_one;
	public short i32SellGroup;
	public short i16BuyReset;
	public short i16Refund_Notify;
	public int i32LeaderPotential_Add;
	
	public NrTableItem_Store()
	{

	}

	/// <summary>
	/// Several columns are converted rather than stored as read: tab and buy-type text become
	/// numbers through TableManager, text group/key pairs become display strings through TableText,
	/// and the limit columns are parsed from '&amp;'-separated strings.
	/// </summary>
	public void SetData(ValtaNix.NDataReader.Row row)
	{
		// Scratch strings reused for every text column read below.
		string temp = string.Empty;
		string temp2 = string.Empty;
		string[] tempSplit = null;

		// Index
		row.GetColumn((int)eTable_Store.Index, ref i16Index);
		row.GetColumn((int)eTable_Store.Tap, ref temp);
		// Lower-cased first, so differently cased names in the table reach the tab lookup as the
		// same string.
		temp = temp.ToLower();
		i16StoreTap = (short)foundation.NrTSingleton<TableManager>.Instance.GetStoreTapByString(temp);
		row.GetColumn((int)eTable_Store.Open, ref byOpen);

		row.GetColumn((int)eTable_Store.ITEMUNIQUE, out i32ItemUnique);
		row.GetColumn((int)eTable_Store.ITEMNUM, ref i64ItemNum);

		row.GetColumn((int)eTable_Store.ItemUnique_Bonus, out i32ItemUnique_Bonus);
		row.GetColumn((int)eTable_Store.Item_Num_Bonus, ref i64ItemNum_Bonus);

		row.GetColumn((int)eTable_Store.ItemUnique_Addition, out i32ItemUnique_Addition);
		row.GetColumn((int)eTable_Store.Item_Num_Addition, ref i64ItemNum_Addition);

		row.GetColumn((int)eTable_Store.ItemUnique_Need, out i32ItemUnique_Need);
		row.GetColumn((int)eTable_Store.Item_Num_Need, ref i64ItemNum_Need);

		row.GetColumn((int)eTable_Store.Schedule_Index, ref i16Schedule_Index);
		row.GetColumn((int)eTable_Store.Item_TextGroup, ref temp);
		row.GetColumn((int)eTable_Store.Item_TextKey, ref temp2);
		strItem = foundation.NrTSingleton<TableText>.Instance.GetText(temp, temp2);
		row.GetColumn((int)eTable_Store.ItemInfo_TextGroup, ref temp);
		row.GetColumn((int)eTable_Store.ItemInfo_TextKey, ref temp2);
		strItemInfo = foundation.NrTSingleton<TableText>.Instance.GetText(temp, temp2);
		row.GetColumn((int)eTable_Store.Icon_File, ref strIconFile);
		row.GetColumn((int)eTable_Store.BundlePath, ref strBundlePath);
		row.GetColumn((int)eTable_Store.Show_Order, out i32ShowOrder);
		row.GetColumn((int)eTable_Store.Buy_Type, ref temp);
		i16StoreBuyType = (short)foundation.NrTSingleton<TableManager>.Instance.GetStoreBuyTypeByString(temp);
		row.GetColumn((int)eTable_Store.Limit_Level, ref temp);
		// Limit_Level is 'start&end', so '10&50' gives 10 and 50. Any other shape, including an
		// empty cell (which splits into one part), falls back to 0 up to the MAX_LEADER_LEVEL
		// constant. A two-part cell with a non-numeric part makes Int16.Parse throw.
		tempSplit = temp.Split('&');
		if (tempSplit != null && tempSplit.Length == 2)
		{
			i16Limit_Level_Start = Int16.Parse(tempSplit[0]);
			i16Limit_Level_End = Int16.Parse(tempSplit[1]);
		}
		else
		{
			i16Limit_Level_Start = 0;
			i16Limit_Level_End = (short)foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(Teldetec.COMMON.eCommonConstantType.MAX_LEADER_LEVEL);
		}
		row.GetColumn((int)eTable_Store.Limit_Start, ref temp);
		tempSplit = temp.Split('&');
		// The six parts are read by their eDT_FIELD position. The DateTime constructor throws for
		// out-of-range parts such as month 13.
		if (tempSplit != null && tempSplit.Length == 6)
		{
			short year = Int16.Parse(tempSplit[(int)eDT_FIELD.YEAR]);
			short month = Int16.Parse(tempSplit[(int)eDT_FIELD.MONTH]);
			short day = Int16.Parse(tempSplit[(int)eDT_FIELD.DAY]);
			short hour = Int16.Parse(tempSplit[(int)eDT_FIELD.HOUR]);
			short min = Int16.Parse(tempSplit[(int)eDT_FIELD.MIN]);
			short sec = Int16.Parse(tempSplit[(int)eDT_FIELD.SEC]);
			dateLimit_Start = new DateTime(year, month, day, hour, min, sec);
		}
		else
		{
			dateLimit_Start = DateTime.MinValue;
		}
		row.GetColumn((int)eTable_Store.Limit_End, ref temp);
		tempSplit = temp.Split('&');
		if (tempSplit != null && tempSplit.Length == 6)
		{
			short year = Int16.Parse(tempSplit[(int)eDT_FIELD.YEAR]);
			short month = Int16.Parse(tempSplit[(int)eDT_FIELD.MONTH]);
			short day = Int16.Parse(tempSplit[(int)eDT_FIELD.DAY]);
			short hour = Int16.Parse(tempSplit[(int)eDT_FIELD.HOUR]);
			short min = Int16.Parse(tempSplit[(int)eDT_FIELD.MIN]);
			short sec = Int16.Parse(tempSplit[(int)eDT_FIELD.SEC]);
			dateLimit_End = new DateTime(year, month, day, hour, min, sec);
		}
		else
		{
			// MaxValue leaves the end open, and IsStoreByHero relies on that.
			dateLimit_End = DateTime.MaxValue;
		}
		row.GetColumn((int)eTable_Store.Purchasing_limit, ref i16Purchasing_limit);
		row.GetColumn((int)eTable_Store.pid_aos, ref pid_aos);
		row.GetColumn((int)eTable_Store.cost_aos, ref cost_aos);
		row.GetColumn((int)eTable_Store.pid_ios, ref pid_ios);
		row.GetColumn((int)eTable_Store.cost_ios, ref cost_ios);
		row.GetColumn((int)eTable_Store.pid_one, ref pid_one);
		row.GetColumn((int)eTable_Store.cost_one, ref cost_one);
		row.GetColumn((int)eTable_Store.Sell_GroupID, ref i32SellGroup);
		row.GetColumn((int)eTable_Store.Buy_Reset, ref i16BuyReset);
		row.GetColumn((int)eTable_Store.Refund_Notify, ref i16Refund_Notify);
		row.GetColumn((int)eTable_Store.LeaderPotential_Add, out i32LeaderPotential_Add);
	}

	/// <summary>
	/// Picks the product id column for the billing backend that BillingManager has active. Any
	/// other billing type gets an empty string.
	/// </summary>
	public string GetStorePid()
	{
		string pid = string.Empty;

		if( BillingManager.eBillingType == eBillingManager_Type.BillingManager_Google )
		{
			pid = pid_aos;
		}
		else if( BillingManager.eBillingType == eBillingManager_Type.BillingManager_OneStore )
		{
			pid = pid_one;
		}
		else if( BillingManager.eBillingType == eBillingManager_Type.BillingManager_IOS )
		{
			pid = pid_ios;
		}

		return pid;
	}

	/// <summary>
	/// True only when the price column for the active billing backend is above zero. cost_ios is a
	/// float while the other two are whole numbers. An unrecognised billing type always yields
	/// false.
	/// </summary>
	public bool IsStoreCost() 
	{
		if(BillingManager.eBillingType == eBillingManager_Type.BillingManager_Google)
		{
			if(cost_aos > 0)
				return true;
		}
		else if(BillingManager.eBillingType == eBillingManager_Type.BillingManager_OneStore)
		{
			if(cost_one > 0)
				return true;
		}
		else if(BillingManager.eBillingType == eBillingManager_Type.BillingManager_IOS)
		{
			if(cost_ios > 0)
				return true;
		}
		return false;
	}
}

/// <summary>
/// Holds the rows of one store tab. TableItem_Store sorts the list once after loading.
/// </summary>
public class Item_Stroe
{
	List<NrTableItem_Store> m_ListItem_Store = new List<NrTableItem_Store>();
	public Item_Stroe() { }
	/// <summary>
	/// Rejects a row whose i16Index is already in this tab and returns false without adding it. The
	/// linear scan makes loading n rows into one tab cost about n²/2 comparisons.
	/// </summary>
	public bool Add(NrTableItem_Store _Item_Store)
	{
		int nCount = m_ListItem_Store.Count;

		for (int i = 0; i < nCount; ++i)
		{
			if (m_ListItem_Store[i].i16Index == _Item_Store.i16Index)
			{
				return false;
			}
		}
		m_ListItem_Store.Add(_Item_Store);
		return true;
	}

	/// <summary>
	/// Returns the live list rather than a copy, so a caller that changes it changes the table.
	/// </summary>
	public List<NrTableItem_Store> GetItem_StoreTap()
	{
		return m_ListItem_Store;
	}

	public void Sort()
	{
		m_ListItem_Store.Sort(SortShowOrder);
	}

	/// <summary>
	/// Ascending by i32ShowOrder, so a row with 1 comes before one with 3. List.Sort is not stable,
	/// so rows with equal show order can end up in any relative order.
	/// </summary>
	static public int SortShowOrder(NrTableItem_Store _A, NrTableItem_Store _B)
	{	// 오름차순
		return _A.i32ShowOrder.CompareTo(_B.i32ShowOrder);
	}
}


/// <summary>
/// Singleton that keeps the parsed store rows. m_DicItem_StoreTap groups them by tab,
/// m_DicItem_Store looks them up by index, m_DicItem_SellGroup holds one row per sell group, and
/// m_ListItem_Store holds the rows that have a schedule.
/// </summary>
public class TableItem_Store : NrTSingleton<TableItem_Store>
{
	Dictionary<short, Item_Stroe> m_DicItem_StoreTap = new Dictionary<short, Item_Stroe>();
	Dictionary<short, NrTableItem_Store> m_DicItem_Store = new Dictionary<short, NrTableItem_Store>();
	Dictionary<int, NrTableItem_Store> m_DicItem_SellGroup = new Dictionary<int, NrTableItem_Store>();
	List<NrTableItem_Store> m_ListItem_Store = new List<NrTableItem_Store>();

	#region Initialize & Get
	private TableItem_Store()
	{

	}

	public bool Initialize()
	{
		return true;
	}

	/// <summary>
	/// Each row is first added to its tab list. A duplicate index within one tab is logged as
	/// Overlap 1 and skipped before it reaches any other collection. A row that passes the tab
	/// check but repeats an index from another tab is logged as Overlap 2. It remains in its tab
	/// list but is kept out of the index, sell-group and schedule collections.
	/// </summary>
	private void			CommonParse(ValtaNix.NDataReader dr)
	{

		if( ! dr.BeginSection("[Table]") )
			return ;

		foreach(ValtaNix.NDataReader.Row row in dr)
		{
			NrTableItem_Store sdv = new NrTableItem_Store();
			
			sdv.SetData(row);
			if (!m_DicItem_StoreTap.ContainsKey(sdv.i16StoreTap))
			{
				Item_Stroe item_Store = new Item_Stroe();
				m_DicItem_StoreTap.Add(sdv.i16StoreTap, item_Store);
			}

			if (!m_DicItem_StoreTap[sdv.i16StoreTap].Add(sdv))
			{
				Debug.LogError("TableItem_Store Overlap 1 Index : " + sdv.i16Index + " TapIndex : " + sdv.i16StoreTap);
				continue;
			}

			if (!m_DicItem_Store.ContainsKey(sdv.i16Index))
			{
				m_DicItem_Store.Add(sdv.i16Index, sdv);
			}
			else
			{
				Debug.LogError("TableItem_Store Overlap 2 Index : " + sdv.i16Index + " TapIndex : " + sdv.i16StoreTap);
				continue;
			}

			// Only the first row seen for each sell group is kept, so GetPurchaseLimit reads that
			// row's limit.
			if( ! m_DicItem_SellGroup.ContainsKey(sdv.i32SellGroup) )
			{
				m_DicItem_SellGroup.Add( sdv.i32SellGroup, sdv );
			}

			// A row joins the schedule list only when its schedule index is positive and
			// TableStore_Schedule_Info returns a record for it at this moment of loading. A row
			// whose schedule is not found then is left out.
			if (sdv.i16Schedule_Index > 0)
			{
				NrTableStore_Schedule_Info _Schedule_Info = foundation.NrTSingleton<TableStore_Schedule_Info>.Instance.GetStore_Schedule_Info(sdv.i16Schedule_Index);
				if (_Schedule_Info != null)
					m_ListItem_Store.Add(sdv);
			}
		}

		// Sorting after all rows are in puts every tab in show order for GetItem_StoreTap and
		// IsStoreByHero.
		foreach(Item_Stroe item in m_DicItem_StoreTap.Values)
		{
			item.Sort();
		}
	}

	private bool _isLoaded = false;
	/// <summary>
	/// Loads at most once per instance. _isLoaded is set even when the file helper fails, so later
	/// calls return without reading again.
	/// </summary>
	public void LoadTXT(string strRootPath,  string filepath)
	{
		if( _isLoaded ) 
		{
			return ;
		}
		ValtaNix.NDataReader _dr = new ValtaNix.NDataReader();

		if( MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref _dr) )
		{
			CommonParse(_dr);
		}

		_isLoaded = true;
	}
	#endregion 

	/// <summary>
	/// 상점 Tap별 Item데이터 얻기
	/// </summary>
	/// <param name="i16TapIndex"></param>
	/// <returns></returns>
	public List<NrTableItem_Store> GetItem_StoreTap(short i16TapIndex)
	{
		// Returns null for a tab with no rows; otherwise returns the tab's live list, sorted by
		// show order.
		if (!m_DicItem_StoreTap.ContainsKey(i16TapIndex))
		{
			return null;
		}

		return m_DicItem_StoreTap[i16TapIndex].GetItem_StoreTap();
	}

	/// <summary>
	/// 상점 Item데이터 얻기
	/// </summary>
	/// <param name="i16Index"></param>
	/// <returns></returns>
	public NrTableItem_Store GetItem_Store(short i16Index)
	{
		if (!m_DicItem_Store.ContainsKey(i16Index))
		{
			return null;
		}

		return m_DicItem_Store[i16Index];
	}

	/// <summary>
	/// List 데이터 넘김
	/// </summary>
	/// <returns></returns>
	public List<NrTableItem_Store> GetListStoreScheduleInfo()
	{
		return m_ListItem_Store;
	}

	// Table로 부터 Item을 구매 할 때 넘어오는 Product Pid를 이용하여 구매 제품을 찾음
	public Int64 GetItemIndex(String pid)
	{
		String Pid = pid;
		// Scans every row and compares the pid column of the active billing backend. It does not
		// stop at a match, so if two rows share a pid, the one enumerated last wins. Returns 0
		// when none match. A row with an empty pid never matches, even when the argument is empty.
		Int64 ItemIndex = 0;

		foreach (NrTableItem_Store itemValue in m_DicItem_Store.Values)
		{
			if (itemValue == null)
				continue;
			
			if(BillingManager.eBillingType == eBillingManager_Type.BillingManager_Google)
			{
				if(!String.IsNullOrEmpty(itemValue.pid_aos) && String.Equals(itemValue.pid_aos, Pid) == true)
					ItemIndex = itemValue.i16Index;
			}
			else if(BillingManager.eBillingType == eBillingManager_Type.BillingManager_OneStore)
			{
				if(!String.IsNullOrEmpty(itemValue.pid_one) && String.Equals(itemValue.pid_one, Pid) == true)
					ItemIndex = itemValue.i16Index;
			}
			else if(BillingManager.eBillingType == eBillingManager_Type.BillingManager_IOS)
			{
				if(!String.IsNullOrEmpty(itemValue.pid_ios) && String.Equals(itemValue.pid_ios, Pid) == true)
					ItemIndex = itemValue.i16Index;
			}
		}
		return ItemIndex;
	}

	/// <summary>
	/// Table에서 초기화 시킬 구매항목 데이터를 반환
	/// </summary>
	/// <returns></returns>
	public List<NrTableItem_Store> GetBuyResetList()
	{
		// Builds a new list on each call, holding the rows whose i16BuyReset is exactly 1.
		List<NrTableItem_Store> _Return = new List<NrTableItem_Store>();
		foreach (NrTableItem_Store itemValue in m_DicItem_Store.Values)
		{
			if (itemValue == null)
				continue;
			
			if (itemValue.i16BuyReset == 1)
			{
				_Return.Add(itemValue);
			}
		}

		return _Return;
	}

	/// <summary>
	/// 구매 제한 수 정보 리턴
	/// </summary>
	/// <returns>구매 제한 수 정보</returns>
	public short GetPurchaseLimit(int sellgroupid)
	{
		// Returns 0 for an unknown sell group; otherwise returns the purchase limit of the first
		// row loaded with that group.
		if(!m_DicItem_SellGroup.ContainsKey(sellgroupid))
		{
			return 0;
		}
		return m_DicItem_SellGroup[sellgroupid].i16Purchasing_limit;
	}

	/// <summary>
	/// 영웅 판매 중인지 아닌지
	/// </summary>
	/// <param name="i32CharKind">영웅 종류</param>
	/// <returns>영웅 판매 하는지 알려줌</returns>
	public bool IsStoreByHero(int i32CharKind)
	{
		// Walks the hero tab in show order and passes over rows whose buy type is HERO. The first
		// remaining row whose i32ItemUnique equals i32CharKind decides the answer; a closed row
		// gives false.
		List<NrTableItem_Store> _Return = foundation.NrTSingleton<TableItem_Store>.Instance.GetItem_StoreTap((short)eSTORE_TAP.STORE_TAP_Hero);
		if (_Return == null)
			return false;

		Int64 tick = COMMON_Type.GetCorrectTimeTicks();
		for (int i = 0; i < _Return.Count; i++)
		{
			if(_Return[i].i16StoreBuyType == (int)eSTORE_BUY_TYPE.HERO)
				continue;

			if (_Return[i].i32ItemUnique != i32CharKind)
				continue;

			if (_Return[i].byOpen == 0)
				return false;

			// A row with no dates in the table counts as always on sale: start is MinValue, whose
			// Ticks is 0, and end is MaxValue. Otherwise the corrected current time must lie
			// between start and end, both ends included.
			if (_Return[i].dateLimit_Start.Ticks == 0 && _Return[i].dateLimit_End == DateTime.MaxValue)
				return true;

			if (_Return[i].dateLimit_Start.Ticks <= tick && _Return[i].dateLimit_End.Ticks >= tick)
				return true;

			return false;
		}

		return false;
	}
}
