/*
 * Holds progressive pricing rows, each giving the needed item count for one store index at one buy
 * count. Rows are grouped by store index. Each group keeps its rows in file order and drops a
 * second row with the same buy count. A lookup finds the group for the store index and then picks
 * the tier that covers the requested buy count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Teldetec.COMMON;
using foundation;

/// <summary>
/// Item [상점 누진 제도] 데이터
/// </summary>
public class NrTableItem_Store_Progressive
{
	public short i16StoreIndex;
	public long i64BuyCount;
	public long i64NeedItemNum;
	
	public NrTableItem_Store_Progressive()
	{
		
	}
	
	public void SetData(ValtaNix.NDataReader.Row row)
	{
		// Index
		row.GetColumn((int)eTable_Store_Progressive.Store_Index, ref i16StoreIndex);
		row.GetColumn((int)eTable_Store_Progressive.Buy_Count, ref i64BuyCount);
		row.GetColumn((int)eTable_Store_Progressive.Item_Num, ref i64NeedItemNum);

	}
}

/// <summary>
/// NrTableItem_Store_Progressive 그룹
/// </summary>
public class Item_Store_Progressive_Group
{
	List<NrTableItem_Store_Progressive> m_ListItem_Store_Progressive = new List<NrTableItem_Store_Progressive>();
	public Item_Store_Progressive_Group() {}
	
	/// <summary>
	/// 그룹 데이터 추가
	/// </summary>
	/// <param name="_Item_Store_Progressive"></param>
	/// <returns></returns>
	public bool Add(NrTableItem_Store_Progressive _Item_Store_Progressive)
	{
		// A duplicate buy count is found by a linear scan and refused. CommonParse ignores the
		// false result, so the later row is simply dropped.
		int nCount = m_ListItem_Store_Progressive.Count;
		
		for (int i = 0; i < nCount; ++i)
		{
			if (m_ListItem_Store_Progressive[i].i64BuyCount == _Item_Store_Progressive.i64BuyCount)
			{
				return false;
			}
		}
		m_ListItem_Store_Progressive.Add(_Item_Store_Progressive);
		return true;
	}
	
	/// <summary>
	/// 그룹에서 데이터 얻기
	/// </summary>
	/// <returns></returns>
	public List<NrTableItem_Store_Progressive> GetItem_Store_Progressive()
	{
		return m_ListItem_Store_Progressive;
	}

	/// <summary>
	/// 그룹에서 단일 데이터 얻기
	/// </summary>
	/// <param name="i64BuyCount"></param>
	/// <returns></returns>
	public NrTableItem_Store_Progressive GetItem_Store_Progressive(long i64BuyCount)
	{
		// Returns the first row in file order whose buy count is at least the requested one, or
		// the last row when the request exceeds them all. With rows for 1, 5 and 10, a count of 3
		// gives the 5 row and a count of 12 gives the 10 row. This works as tiers only if the file
		// lists buy counts in ascending order. A count of 0 returns null. Groups built by
		// CommonParse always hold at least one row, so the fallback always has an element.
		if (i64BuyCount == 0)
			return null;

		int nCount = m_ListItem_Store_Progressive.Count;

		for (int i = 0; i < nCount; ++i)
		{
			if (m_ListItem_Store_Progressive[i].i64BuyCount >= i64BuyCount)
				return m_ListItem_Store_Progressive[i];
		}
		return m_ListItem_Store_Progressive[nCount - 1];
	}
}

public class TableItem_Store_Progressive : NrTSingleton<TableItem_Store_Progressive>
{
	//========================================
	// Table상점 누진제도
	//========================================
	Dictionary<short, Item_Store_Progressive_Group> m_DicItem_Store_Progressive = new Dictionary<short, Item_Store_Progressive_Group>();

	#region Initialize & Get
	private TableItem_Store_Progressive()
	{
		
	}
	
	public bool Initialize()
	{
		return true;
	}
	
	private void			CommonParse(ValtaNix.NDataReader dr)
	{
		
		if( ! dr.BeginSection("[Table]") )
			return ;
		
		foreach(ValtaNix.NDataReader.Row row in dr)
		{
			NrTableItem_Store_Progressive sdv = new NrTableItem_Store_Progressive();
			
			sdv.SetData(row);
			// The group for a new store index is created just before its first row is added, so no
			// stored group is ever empty.
			if (!m_DicItem_Store_Progressive.ContainsKey(sdv.i16StoreIndex))
			{
				Item_Store_Progressive_Group item_Store_Progressive = new Item_Store_Progressive_Group();
				m_DicItem_Store_Progressive.Add(sdv.i16StoreIndex, item_Store_Progressive);
			}
			if (!m_DicItem_Store_Progressive[sdv.i16StoreIndex].Add(sdv))
			{
				continue;
			}
		}
	}
	
	private bool _isLoaded = false;
	public void LoadTXT(string strRootPath,  string filepath)
	{
		if( _isLoaded ) return ;
		ValtaNix.NDataReader _dr = new ValtaNix.NDataReader();

		if( MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref _dr) )
		{
			CommonParse(_dr);
		}
		
		_isLoaded = true;
	}
	#endregion 

	/// <summary>
	/// 해당 그룹아이템을 가지고 있는지
	/// </summary>
	/// <param name="i16Index"></param>
	/// <returns></returns>
	public bool IsItem_Store_Progressive(short i16Index)
	{
		// True when at least one row for that store index was loaded.
		if (!m_DicItem_Store_Progressive.ContainsKey(i16Index))
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// 상점 누진 제도 Item 데이터 얻기
	/// </summary>
	/// <param name="i16Index"></param>
	/// <param name="i64BuyCount"></param>
	/// <returns></returns>
	public NrTableItem_Store_Progressive GetItem_Store_Progressive(short i16Index, long i64BuyCount)
	{
		// Returns null for an unknown store index; otherwise the group picks the tier.
		if (!m_DicItem_Store_Progressive.ContainsKey(i16Index))
		{
			return null;
		}
		
		return m_DicItem_Store_Progressive[i16Index].GetItem_Store_Progressive(i64BuyCount);
	}
}
