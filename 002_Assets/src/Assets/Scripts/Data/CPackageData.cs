/*
 * Keeps the client's package-shop state: purchase counts per sell group in a fixed 100-entry
 * table, and one type record per package type (three types, indexed by type value). AddBuyInfo and
 * AddTypeInfo fill these from incoming data, and InitInfo resets them. The check and query methods
 * combine them with store, item and pack tables to decide whether a product can be shown or
 * bought. The 30-day and growth helpers walk a shared chain of lookups: package item, then compose
 * group, then pack item list. Any missing link ends a query early with a default result.
 */
using System;
using System.Collections.Generic;
using foundation;

public class CPackageData
{
    // Fields
    private Teldetec.COMMON.PACKAGE_TYPE_INFO[] _arTypeInfo = new Teldetec.COMMON.PACKAGE_TYPE_INFO[3];
    /// <summary>
    /// An entry whose i32Package_SellGroupID is 0 counts as a free slot throughout this class.
    /// </summary>
    private Teldetec.COMMON.PACKAGE_BUY_INFO[] _arBuyInfo = new Teldetec.COMMON.PACKAGE_BUY_INFO[100];

    /// <summary>
    /// Both arrays are filled with objects up front, so lookups can index them without null checks.
    /// </summary>
    public CPackageData()
    {
        for (int i = 0; i < 100; i++)
        {
            this._arBuyInfo[i] = new Teldetec.COMMON.PACKAGE_BUY_INFO();
            this._arBuyInfo[i].OnAcquire();
        }

        for (int i = 0; i < 3; i++)
        {
            this._arTypeInfo[i] = new Teldetec.COMMON.PACKAGE_TYPE_INFO();
            this._arTypeInfo[i].OnAcquire();
        }
    }

    public void InitInfo()
    {
        this.InitBuyInfo();
        this.InitTypeInfo();
    }

    /// <summary>
    /// Resets the existing objects through OnAcquire instead of allocating new ones.
    /// </summary>
    public void InitBuyInfo()
    {
        for (int i = 0; i < 100; i++)
		{
			this._arBuyInfo[i].OnAcquire();
		}
    }

    public void InitTypeInfo()
    {
        for (int i = 0; i < 3; i++)
        {
            this._arTypeInfo[i].OnAcquire();
        }
    }

    /// <summary>
    /// A sell group ID of 0 is ignored. The first pass updates the count of an existing entry for
    /// that group. Only if none is found does the second pass take the first free slot. When all
    /// 100 slots are in use, the data is not stored.
    /// </summary>
    public void AddBuyInfo(Teldetec.COMMON.PACKAGE_BUY_INFO data)
    {
        if (data.i32Package_SellGroupID == 0)
            return;

        for (int i = 0; i < 100; i++)
        {
            if (this._arBuyInfo[i].i32Package_SellGroupID == 0)
                continue;

            if (this._arBuyInfo[i].i32Package_SellGroupID == data.i32Package_SellGroupID)
            {
                this._arBuyInfo[i].i16BuyCount = data.i16BuyCount;
                return;
            }
        }

        for (int i = 0; i < 100; i++)
        {
            if (this._arBuyInfo[i].i32Package_SellGroupID > 0)
                continue;

            if (this._arBuyInfo[i].i32Package_SellGroupID == 0)
            {
                this._arBuyInfo[i].i32Package_SellGroupID = data.i32Package_SellGroupID;
                this._arBuyInfo[i].i16BuyCount = data.i16BuyCount;
                return;
            }
        }
    }

    /// <summary>
    /// Returns null when the group has no entry, including when sellGroupID is 0, because free
    /// slots are skipped.
    /// </summary>
    public Teldetec.COMMON.PACKAGE_BUY_INFO GetBuyInfo(int sellGroupID)
    {
        for (int i = 0; i < 100; i++)
        {
            if (this._arBuyInfo[i].i32Package_SellGroupID == 0)
                continue;

            if (this._arBuyInfo[i].i32Package_SellGroupID == sellGroupID)
                return this._arBuyInfo[i];
        }

        return null;
    }

    /// <summary>
    /// Package types outside 0–2 are ignored. The null branch only applies if a slot was cleared
    /// elsewhere, since the constructor fills every slot.
    /// </summary>
    public void AddTypeInfo(Teldetec.COMMON.PACKAGE_TYPE_INFO typeInfo)
    {
        if (typeInfo.i16PackageType < 0 || typeInfo.i16PackageType >= 3)
            return;

        if (this._arTypeInfo[typeInfo.i16PackageType] == null)
        {
            this._arTypeInfo[typeInfo.i16PackageType] = new Teldetec.COMMON.PACKAGE_TYPE_INFO();
            this._arTypeInfo[typeInfo.i16PackageType].OnAcquire();
            this._arTypeInfo[typeInfo.i16PackageType].i16PackageType = typeInfo.i16PackageType;
        }

        this._arTypeInfo[typeInfo.i16PackageType].Set(typeInfo);
    }

    /// <summary>
    /// MAX gives null; any other type value is used directly as the array index.
    /// </summary>
    public Teldetec.COMMON.PACKAGE_TYPE_INFO GetTypeInfo(Teldetec.COMMON.ePACKAGE_TYPE type)
    {
        if (type == Teldetec.COMMON.ePACKAGE_TYPE.MAX)
            return null;

        return this._arTypeInfo[(int)type];
    }

    /// <summary>
    /// Returns true when the group has no purchase record or its table limit is 0, which means
    /// unlimited. For example, with limit 3, a buy count of 3 gives false and a count of 2 gives
    /// true.
    /// </summary>
    public bool CheckPurchaseLimit(int sellGroupID)
    {
        for (int i = 0; i < 100; i++)
        {
            if (this._arBuyInfo[i].i32Package_SellGroupID == 0)
                continue;

            if (this._arBuyInfo[i].i32Package_SellGroupID != sellGroupID)
                continue;

            short limit = NrTSingleton<TableItem_Store>.Instance.GetPurchaseLimit(sellGroupID);

            if (limit == 0)
                return true;

            if (limit <= this._arBuyInfo[i].i16BuyCount)
                return false;
        }

        return true;
    }

    /// <summary>
    /// The checks run in order: open flag must be 1, the current time must fall inside the date
    /// window, the leader level must fall inside the level range (both bounds inclusive), the
    /// purchase limit must not be reached, and for 30-day packages the repurchase window must be
    /// open. For example, with a level range of 10–30, level 9 fails.
    /// </summary>
    public bool CheckEnableProduct(NrTableItem_Store storeData)
	{
		if (storeData.byOpen != 1)
		{
			return false;
		}
		long correctTimeTicks = Teldetec.COMMON.COMMON_Type.GetCorrectTimeTicks();
		if (storeData.dateLimit_Start.Ticks > correctTimeTicks || storeData.dateLimit_End.Ticks < correctTimeTicks)
		{
			return false;
		}
		int leaderLevel = User.Instance.GetLeaderLevel();
		if (storeData.i16Limit_Level_Start > leaderLevel || storeData.i16Limit_Level_End < leaderLevel)
		{
			return false;
		}
		if (!this.CheckPurchaseLimit(storeData.i32SellGroup))
		{
			return false;
		}
		Teldetec.COMMON.ePACKAGE_TYPE packageType_StoreData = PackagePopupManager.Instance.GetPackageType_StoreData(storeData);
		if (packageType_StoreData == Teldetec.COMMON.ePACKAGE_TYPE.DAYS_30)
		{
			int num = 0;
			if (!this.CheckEnablePeriod_30Day(ref num))
			{
				return false;
			}
		}
		return true;
    }

    /// <summary>
    /// Runs the same open, date and level checks as CheckEnableProduct, without the purchase-limit
    /// and 30-day checks.
    /// </summary>
    public bool CheckEnableProductByStore_NoView(NrTableItem_Store storeData)
    {
        if (storeData.byOpen != 1)
        {
            return false;
        }
        long correctTimeTicks = Teldetec.COMMON.COMMON_Type.GetCorrectTimeTicks();
        if (storeData.dateLimit_Start.Ticks > correctTimeTicks || storeData.dateLimit_End.Ticks < correctTimeTicks)
        {
            return false;
        }
        int leaderLevel = User.Instance.GetLeaderLevel();
        if (storeData.i16Limit_Level_Start > leaderLevel || storeData.i16Limit_Level_End < leaderLevel)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Unscheduled items (schedule index 0) use the sell-group purchase limit. Scheduled items
    /// compare the stored buy count with the purchasing limit plus the schedule's free count; a
    /// limit of 0 skips that cap. For example, a limit of 2 and 1 free gives a cap of 3, so a count
    /// of 3 fails. A missing store record passes.
    /// </summary>
    public bool CheckEnableProductByStore(NrTableItem_Store storeData)
    {
        if (storeData.i16Schedule_Index == 0)
        {
            if (!this.CheckPurchaseLimit(storeData.i32SellGroup))
            {
                return false;
            }
        }
        else
        {
            Teldetec.COMMON.STORE_DATA sTORE_DATA = User.Instance.GetStoreDataByStoreIndex(storeData.i16Index);
            if (sTORE_DATA != null)
            {
                int num = storeData.i16Purchasing_limit + NrTSingleton<TableStore_Schedule_Info>.Instance.GetMaxFreeCount(storeData.i16Schedule_Index);
                if (sTORE_DATA.byCount >= num && storeData.i16Purchasing_limit > 0)
                {
                    return false;
                }
            }
        }
        Teldetec.COMMON.ePACKAGE_TYPE packageType_StoreData = PackagePopupManager.Instance.GetPackageType_StoreData(storeData);
        if (packageType_StoreData == Teldetec.COMMON.ePACKAGE_TYPE.DAYS_30)
        {
            int num2 = 0;
            if (!this.CheckEnablePeriod_30Day(ref num2))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Counts as finished when no 30-day package is held or its end date has passed.
    /// </summary>
    public bool IsFinish_30Day()
    {
        Teldetec.COMMON.PACKAGE_TYPE_INFO tYPE_INFO = _arTypeInfo[(int)Teldetec.COMMON.ePACKAGE_TYPE.DAYS_30];
        if (tYPE_INFO.i32NowPackageID == 0)
        {
            return true;
        }
        if (tYPE_INFO.i64EndDate < Teldetec.COMMON.COMMON_Type.GetCorrectTimeTicks())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// lastDays receives the whole days left until the end date; TimeSpan.Days drops the fractional
    /// part. Repurchase is allowed once this is no more than the REPURCHASE_30DAYPACK constant. For
    /// example, with a constant of 3, 5.5 days left gives 5 and the check fails. With no package
    /// held, lastDays is left unchanged and the result is true.
    /// </summary>
    public bool CheckEnablePeriod_30Day(ref int lastDays)
    {
        Teldetec.COMMON.PACKAGE_TYPE_INFO tYPE_INFO = _arTypeInfo[(int)Teldetec.COMMON.ePACKAGE_TYPE.DAYS_30];
        if (tYPE_INFO.i32NowPackageID == 0)
        {
            return true;
        }
        DateTime dateTime = new DateTime(tYPE_INFO.i64EndDate);
        TimeSpan value = dateTime - Teldetec.COMMON.COMMON_Type.GetCorrectTime();
        lastDays = value.Days;
        if (lastDays > NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(Teldetec.COMMON.eCommonConstantType.REPURCHASE_30DAYPACK))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A reward is claimable only while the package is active, the last claim time is not at or
    /// after now, and the last claim fell on a different calendar day than now.
    /// </summary>
    public bool CheckReward30Day_Today()
    {
        if (_arTypeInfo[(int)Teldetec.COMMON.ePACKAGE_TYPE.DAYS_30].i32NowPackageID == 0)
        {
            return false;
        }
        Teldetec.COMMON.PACKAGE_TYPE_INFO tYPE_INFO = this._arTypeInfo[(int)Teldetec.COMMON.ePACKAGE_TYPE.DAYS_30];
        DateTime correctTime = Teldetec.COMMON.COMMON_Type.GetCorrectTime();
        if (tYPE_INFO.i64LastGetInfo >= correctTime.Ticks)
        {
            return false;
        }
        if (tYPE_INFO.i64EndDate < correctTime.Ticks)
        {
            return false;
        }
        // A last claim time of 0 is treated as claimable; the field is set to 1 before returning
        // true.
        if (tYPE_INFO.i64LastGetInfo == 0L)
        {
            tYPE_INFO.i64LastGetInfo = 1L;
            return true;
        }
        DateTime dateTime = new DateTime(tYPE_INFO.i64LastGetInfo);
        if (dateTime.Year == correctTime.Year && dateTime.Month == correctTime.Month && dateTime.Day == correctTime.Day)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the maximum item count of the first entry in the package's pack list, or 0 if any
    /// link in the lookup chain is missing.
    /// </summary>
    public long Get30DayRewardNum()
    {
        if (_arTypeInfo[(int)Teldetec.COMMON.ePACKAGE_TYPE.DAYS_30].i32NowPackageID == 0)
        {
            return 0L;
        }
        Teldetec.COMMON.PACKAGE_TYPE_INFO tYPE_INFO = this._arTypeInfo[(int)Teldetec.COMMON.ePACKAGE_TYPE.DAYS_30];
        Teldetec.COMMON.ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(tYPE_INFO.i32NowPackageID);
        if (itemInfo == null)
        {
            return 0L;
        }
        NrTablePack_Compose_Group pack_Compose_Group = NrTSingleton<TablePack_Compose_Group>.Instance.GetPack_Compose_Group(itemInfo.strPackGroupCode);
        if (pack_Compose_Group == null)
        {
            return 0L;
        }
        CGroupPackItemInfo packItemInfo = NrTSingleton<TablePackItemInfo>.Instance.GetPackItemInfo(pack_Compose_Group.strCompose_Group_Code);
        if (packItemInfo == null)
        {
            return 0L;
        }
        List<NrTablePackItemInfo> listPackItemInfo = packItemInfo.GetListPackItemInfo();
        if (listPackItemInfo.Count == 0)
        {
            return 0L;
        }
        return (long)listPackItemInfo[0].i32ItemNum_Max;
    }

    /// <summary>
    /// Returns the maximum count of the first entry with a nonzero item whose term equals the given
    /// level, or 0 if there is none.
    /// </summary>
    public long GetGrowthRewardNum(int level)
    {
        if (this._arTypeInfo[(int)Teldetec.COMMON.ePACKAGE_TYPE.GROWTH].i32NowPackageID == 0)
        {
            return 0L;
        }
        Teldetec.COMMON.PACKAGE_TYPE_INFO tYPE_INFO = this._arTypeInfo[(int)Teldetec.COMMON.ePACKAGE_TYPE.GROWTH];
        Teldetec.COMMON.ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(tYPE_INFO.i32NowPackageID);
        if (itemInfo == null)
        {
            return 0L;
        }
        NrTablePack_Compose_Group pack_Compose_Group = NrTSingleton<TablePack_Compose_Group>.Instance.GetPack_Compose_Group(itemInfo.strPackGroupCode);
        if (pack_Compose_Group == null)
        {
            return 0L;
        }
        CGroupPackItemInfo packItemInfo = NrTSingleton<TablePackItemInfo>.Instance.GetPackItemInfo(pack_Compose_Group.strCompose_Group_Code);
        if (packItemInfo == null)
        {
            return 0L;
        }
        long result = 0L;
        List<NrTablePackItemInfo> listPackItemInfo = packItemInfo.GetListPackItemInfo();
        for (int i = 0; i < listPackItemInfo.Count; i++)
        {
            if (listPackItemInfo[i].i32ItemUnique != 0)
            {
                if ((int)listPackItemInfo[i].i32GetTerms == level)
                {
                    result = (long)listPackItemInfo[i].i32ItemNum_Max;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Finds the smallest term above the last claimed level. For example, terms 10, 20, 30 with a
    /// last claim of 10 give 20. If no term is higher, long.MaxValue is returned.
    /// </summary>
    public long GetNextRewardLevel_Growth()
    {
        if (this._arTypeInfo[(int)Teldetec.COMMON.ePACKAGE_TYPE.GROWTH].i32NowPackageID == 0)
        {
            return 0L;
        }
        Teldetec.COMMON.PACKAGE_TYPE_INFO tYPE_INFO = this._arTypeInfo[(int)Teldetec.COMMON.ePACKAGE_TYPE.GROWTH];
        Teldetec.COMMON.ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(tYPE_INFO.i32NowPackageID);
        if (itemInfo == null)
        {
            return 0L;
        }
        NrTablePack_Compose_Group pack_Compose_Group = NrTSingleton<TablePack_Compose_Group>.Instance.GetPack_Compose_Group(itemInfo.strPackGroupCode);
        if (pack_Compose_Group == null)
        {
            return 0L;
        }
        CGroupPackItemInfo packItemInfo = NrTSingleton<TablePackItemInfo>.Instance.GetPackItemInfo(pack_Compose_Group.strCompose_Group_Code);
        if (packItemInfo == null)
        {
            return 0L;
        }
        List<NrTablePackItemInfo> listPackItemInfo = packItemInfo.GetListPackItemInfo();
        if (listPackItemInfo.Count < 1)
        {
            return 0L;
        }
        long num = 9223372036854775807L;
        for (int i = 0; i < listPackItemInfo.Count; i++)
        {
            if ((long)listPackItemInfo[i].i32GetTerms > tYPE_INFO.i64LastGetInfo && (long)listPackItemInfo[i].i32GetTerms <= num)
            {
                num = (long)listPackItemInfo[i].i32GetTerms;
            }
        }
        return num;
    }

    /// <summary>
    /// Reports unfinished while any term is above i64LastGetInfo. Most missing lookups count as
    /// finished, but a missing compose group returns false.
    /// </summary>
    public bool IsFinish_Growth()
    {
        if (_arTypeInfo[(int)Teldetec.COMMON.ePACKAGE_TYPE.GROWTH].i32NowPackageID == 0)
        {
            return true;
        }
        Teldetec.COMMON.PACKAGE_TYPE_INFO tYPE_INFO = _arTypeInfo[(int)Teldetec.COMMON.ePACKAGE_TYPE.GROWTH];
        Teldetec.COMMON.ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(tYPE_INFO.i32NowPackageID);
        if (itemInfo == null)
        {
            return true;
        }
        NrTablePack_Compose_Group pack_Compose_Group = NrTSingleton<TablePack_Compose_Group>.Instance.GetPack_Compose_Group(itemInfo.strPackGroupCode);
        if (pack_Compose_Group == null)
        {
            return false;
        }
        CGroupPackItemInfo packItemInfo = NrTSingleton<TablePackItemInfo>.Instance.GetPackItemInfo(pack_Compose_Group.strCompose_Group_Code);
        if (packItemInfo == null)
        {
            return true;
        }
        List<NrTablePackItemInfo> listPackItemInfo = packItemInfo.GetListPackItemInfo();
        if (listPackItemInfo.Count < 1)
        {
            return true;
        }
        for (int i = 0; i < listPackItemInfo.Count; i++)
        {
            if ((long)listPackItemInfo[i].i32GetTerms > tYPE_INFO.i64LastGetInfo)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the first growth popup entry whose minimum show level is at or below level and whose
    /// store item's bonus package still has a term at or above level. Only the first sell index of
    /// each entry is checked.
    /// </summary>
    public NrTablePopup_Info GetGrowthInfo(int level)
    {

        List<NrTablePopup_Info> info_Type = NrTSingleton<TablePopup_Info>.Instance.GetInfo_Type(Teldetec.COMMON.ePOPUP_TYPE.GROWTH);
        if (info_Type == null || info_Type.Count == 0)
        {
            return null;
        }
        NrTablePopup_Info nrTablePopup_Info = null;
        for (int i = 0; i < info_Type.Count; i++)
        {
            if ((int)info_Type[i].i32ShowLevel_Min <= level)
            {
                NrTableItem_Store item_Store = NrTSingleton<TableItem_Store>.Instance.GetItem_Store((short)info_Type[i].i32SellItemIndex[0]);
                if (item_Store != null)
                {
                    if (this._check_growth_level(item_Store.i32ItemUnique_Bonus, level))
                    {
                        nrTablePopup_Info = info_Type[i];
                        break;
                    }
                }
            }
        }
        return nrTablePopup_Info;
    }

    /// <summary>
    /// True when any pack entry's term is at or above level. For example, terms 10 and 20 with
    /// level 15 give true, and level 25 gives false.
    /// </summary>
    private bool _check_growth_level(int packageID, int level)
    {
        Teldetec.COMMON.ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(packageID);
        if (itemInfo == null)
        {
            return false;
        }
        NrTablePack_Compose_Group pack_Compose_Group = NrTSingleton<TablePack_Compose_Group>.Instance.GetPack_Compose_Group(itemInfo.strPackGroupCode);
        if (pack_Compose_Group == null)
        {
            return false;
        }
        CGroupPackItemInfo packItemInfo = NrTSingleton<TablePackItemInfo>.Instance.GetPackItemInfo(pack_Compose_Group.strCompose_Group_Code);
        if (packItemInfo == null)
        {
            return false;
        }
        List<NrTablePackItemInfo> listPackItemInfo = packItemInfo.GetListPackItemInfo();
        if (listPackItemInfo.Count < 1)
        {
            return false;
        }
        bool result = false;
        for (int i = 0; i < listPackItemInfo.Count; i++)
        {
            if ((int)listPackItemInfo[i].i32GetTerms >= level)
            {
                result = true;
                break;
            }
        }
        return result;
    }
}
