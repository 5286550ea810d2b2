/*
 * Loads the store tab table, one row per tab with its open flag, image and tooltip text, and
 * tracks which tab the store should show. Rows stay in file order in a single list, and every
 * lookup by tab scans it and uses the first match. GetOpenTap returns the tab set through
 * SetOpenTap. While none is set, it returns the first tab marked open.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Teldetec.COMMON;
using foundation;

/// <summary>
/// Item 상점 [탭] Table Data
/// </summary>
public class NrTableItem_Store_Tap_Info
{
	public short i16StoreTap;				// STORE_INFO
	public byte byOpen;						// STORE_INFO
	public string strTapImage = string.Empty;
	public string strTapInfo = string.Empty;
	public NrTableItem_Store_Tap_Info()
	{
		
	}
	
	public void SetData(ValtaNix.NDataReader.Row row)
	{
		string tempA= string.Empty;
		string tempB = string.Empty;

		// Index
		row.GetColumn((int)eTable_StoreTabInfo.Tap, ref tempA);
		// Lower-cased before the TableManager lookup, the same conversion the store table applies
		// to its own Tap column.
		tempA = tempA.ToLower();
		i16StoreTap = (short)foundation.NrTSingleton<TableManager>.Instance.GetStoreTapByString(tempA);
		row.GetColumn((int)eTable_StoreTabInfo.Open, ref byOpen);
		row.GetColumn((int)eTable_StoreTabInfo.Tap_Image, ref strTapImage);
		
		row.GetColumn((int)eTable_StoreTabInfo.Tap_Tooltip_TextGroup, ref tempA);
		row.GetColumn((int)eTable_StoreTabInfo.Tap_Tooltip_TextKey, ref tempB);
		// tempA, which held the tab name, is reused for the tooltip text group.
		strTapInfo = foundation.NrTSingleton<TableText>.Instance.GetText(tempA, tempB);
		
	}
}

public class TableItem_Store_Tap_Info : NrTSingleton<TableItem_Store_Tap_Info>
{
	//========================================
	// Table 상점 [탭]
	//========================================
	List<NrTableItem_Store_Tap_Info> m_ListItem_StoreTap = new List<NrTableItem_Store_Tap_Info>();

	// 열린 Tap
	eSTORE_TAP m_eOpenStoreTap = eSTORE_TAP.MAX;

	#region Initialize & Get
	private TableItem_Store_Tap_Info()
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
			NrTableItem_Store_Tap_Info sdv = new NrTableItem_Store_Tap_Info();

			sdv.SetData(row);
			m_ListItem_StoreTap.Add(sdv);
		}
	}
	
	private bool _isLoaded = false;
	public void LoadTXT(string strRootPath,  string filepath)
	{
		if( _isLoaded ) return ;
		ValtaNix.NDataReader _dr = new ValtaNix.NDataReader();

		if( MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref _dr ) )
		{
			CommonParse(_dr);
		}
		
		_isLoaded = true;
	}
	#endregion 

	/// <summary>
	/// TAB 1개 데이터 얻기
	/// </summary>
	/// <param name="i16TapIndex"></param>
	/// <returns></returns>
	public NrTableItem_Store_Tap_Info GetItem_Store_Tap_Info(Int16 i16TapIndex)
	{
		for (int i = 0; i < m_ListItem_StoreTap.Count; ++i)
		{
			if (m_ListItem_StoreTap[i].i16StoreTap != i16TapIndex)
				continue;
			return m_ListItem_StoreTap[i];
		}
		return null;
	}

	/// <summary>
	/// TAB  List 얻기
	/// </summary>
	/// <returns></returns>
	public List<NrTableItem_Store_Tap_Info> GetItem_Store_Tap_Info()
	{
		return m_ListItem_StoreTap;
	}

	/// <summary>
	/// 제일 먼저 열린녀석 얻기
	/// </summary>
	/// <returns></returns>
	public eSTORE_TAP GetOpenTap()
	{
		// MAX means no tab has been chosen. In that case the first row whose byOpen equals
		// STORE_INFO.OPEN is returned, or the Resource tab when no row is open. This default is
		// not stored, so each call repeats the scan. A tab set through SetOpenTap is returned even
		// when its row is closed.
		if(m_eOpenStoreTap == eSTORE_TAP.MAX)
		{
			if(m_ListItem_StoreTap.Count > 0)
			{
				for(int i=0; i<m_ListItem_StoreTap.Count; ++i)
				{
					if(m_ListItem_StoreTap[i].byOpen == (int)STORE_INFO.OPEN)
					{
						return (eSTORE_TAP)m_ListItem_StoreTap[i].i16StoreTap;
					}
				}
			}
			return eSTORE_TAP.STORE_TAP_Resource;
		}
		return m_eOpenStoreTap;
	}
	public void SetOpenTap(eSTORE_TAP eStoreTap)
	{
		// Passing eSTORE_TAP.MAX restores the default choice in GetOpenTap.
		m_eOpenStoreTap = eStoreTap;
	}

	public string GetTabButtonText(eSTORE_TAP eStoreTap)
	{
		// Five tabs have fixed interface text keys; every other tab gets an empty string.
		switch (eStoreTap)
		{
			case eSTORE_TAP.STORE_TAP_Resource:
			{
				return foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("836");
			}
			case eSTORE_TAP.STORE_TAP_Recommend:
			{
				return foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("861");
			}
			case eSTORE_TAP.STORE_TAP_Package_Package:
			{
				return foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("842");
			}
			case eSTORE_TAP.STORE_TAP_Package_Plane:
			{
				return foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("843");
			}
			case eSTORE_TAP.STORE_TAP_Package_Hero:
			{
				return foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("844");
			}
		}

		return string.Empty;
	}

	public bool IsOpen(Int16 i16StoreTap)
	{
		// The first row for the tab decides the answer. A tab with no row counts as closed.
		for (int i = 0; i < m_ListItem_StoreTap.Count; ++i)
		{
			if (m_ListItem_StoreTap[i].i16StoreTap != i16StoreTap)
				continue;
			if (m_ListItem_StoreTap[i].byOpen != (int)STORE_INFO.OPEN)
				return false;
			return true;
		}
		return false;
	}
}
