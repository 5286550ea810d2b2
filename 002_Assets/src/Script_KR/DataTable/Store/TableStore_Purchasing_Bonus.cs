/*
 * Keeps purchase bonus entries from a store table both in a map by BonusIndex and in a list in
 * file order, holding only the first entry for each index. LoadTXT clears both collections and
 * reparses on every call. Lookups go by bonus index, by a contained store item index, or by the
 * entry that is enabled and inside its time window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


using ValtaNix;
using foundation;

public partial class NrTableStore_Purchasing_Bonus    //구매시 지급 리스트
{
    public short BonusIndex;
    public short[] PurchasingItem_Index = null; //상품 리스트
    public short[] PurchasingItem_Count = null;     //상품 수량
    public string Image_Path = string.Empty;
    public int BonusItem_Index;
    public short BonusItem_Count;

    public DateTime StartDate;
    public DateTime EndDate;
    
    public bool IsEnable;
    public Teldetec.COMMON.eStore_Schedule_Type ScheduleType;
}

public class TableStore_Purchasing_Bonus : NrTSingleton<TableStore_Purchasing_Bonus>
{	
	Dictionary<short, NrTableStore_Purchasing_Bonus>	_dicStore_Pruchasing_Bonus	=	new Dictionary<short, NrTableStore_Purchasing_Bonus>();
	List<NrTableStore_Purchasing_Bonus> _listStore_Pruchasing_Bonus                 =   new List<NrTableStore_Purchasing_Bonus>();

	bool _isLoaded = false;

	TableStore_Purchasing_Bonus(){}
	public bool Initialize()
	{ return true; }


	void CommonParse(NDataReader dr)
	{		
		if (dr.BeginSection ("[Table]") == false)
			return;
		
		foreach (NDataReader.Row row in dr)
		{
			NrTableStore_Purchasing_Bonus cTableInfo = new NrTableStore_Purchasing_Bonus();
			
			cTableInfo.SetData(row);
			
			// A repeated BonusIndex is dropped from both the map and the list.
			if (!_dicStore_Pruchasing_Bonus.ContainsKey(cTableInfo.BonusIndex))
            {
				_dicStore_Pruchasing_Bonus.Add(cTableInfo.BonusIndex, cTableInfo);
                _listStore_Pruchasing_Bonus.Add(cTableInfo);
            }
            else
                continue;
		}
	}
	public void LoadTXT(string strRootPath, string filepath)
	{
        // Both collections are emptied so that a reload replaces the data instead of keeping the
        // entries from an earlier load.
        _dicStore_Pruchasing_Bonus.Clear();
        _listStore_Pruchasing_Bonus.Clear();
        NDataReader dr = new NDataReader();
		if( MonoPatch.Helper_TxtToGameData( strRootPath, filepath, ref dr) )
			CommonParse(dr);

		// _isLoaded is set here but does not stop later calls.
		_isLoaded		=	true;
	}
    public NrTableStore_Purchasing_Bonus GetDataByIndex(short index)
    {
        if (!_dicStore_Pruchasing_Bonus.ContainsKey(index))
            return null;
        else
            return _dicStore_Pruchasing_Bonus[index];
    }

    /// <summary>
    /// Scans bonuses in file order and returns the first whose PurchasingItem_Index contains the
    /// store index, or null.
    /// </summary>
    public NrTableStore_Purchasing_Bonus GetDataByStoreItemIndex(short storeindex)
    {
        NrTableStore_Purchasing_Bonus Info = null;
        for (int i = 0; i < _listStore_Pruchasing_Bonus.Count; i++)
        {
            Info = _listStore_Pruchasing_Bonus[i];
            if (Info == null)
                continue;
            for (int j = 0; j < Info.PurchasingItem_Index.Length; j++)
            {
                if (Info.PurchasingItem_Index[j] == storeindex)
                    return Info;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first enabled entry whose window holds the tick count from GetCorrectTimeTicks.
    /// The start is inclusive and the end exclusive: with start 100, end 200 and a time of 200, the
    /// entry is skipped.
    /// </summary>
    public NrTableStore_Purchasing_Bonus GetDataByEnablePackage()
    {
        NrTableStore_Purchasing_Bonus Info = null;
        long checkTime = Teldetec.COMMON.COMMON_Type.GetCorrectTimeTicks();
        for (int i = 0; i < _listStore_Pruchasing_Bonus.Count; i++)
        {
            Info = _listStore_Pruchasing_Bonus[i];
            if (Info == null)
                continue;
            else if(Info.IsEnable == false)
                continue;
            else if (Info.StartDate.Ticks> checkTime || Info.EndDate.Ticks <= checkTime)
                continue;
            return Info;

        }
        return null;
    }
}
