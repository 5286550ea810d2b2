/*
 * Loads the store schedule table once into a map keyed by i16Schedule_Index, keeping the first row
 * for each index. It answers lookups of the whole entry or of its byMax_Buy_Count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


using ValtaNix;
using foundation;

public partial class NrTableStore_Schedule_Info
{
	public short	i16Schedule_Index;			//Schedule Index
	public string	DescKey = string.Empty;					//스토어 아이템 설명
	public byte		byMax_Buy_Count;			//최대 구매 갯수
	public Int64	i64UseCoolTime;
	public Teldetec.COMMON.eStore_Schedule_Type schedule_type;	//Schedule 타입
	public int		limit_time;					//유지 시간
	public bool		IsFree;						//무료여부
	
	public NrTableStore_Schedule_Info(){}
}

public class TableStore_Schedule_Info : NrTSingleton<TableStore_Schedule_Info>
{	
	Dictionary<short, NrTableStore_Schedule_Info>	m_DicStoreScheduleInfo	=	new Dictionary<short, NrTableStore_Schedule_Info>();
	
	bool _isLoaded = false;
	
	TableStore_Schedule_Info(){}
	public bool Initialize()
	{ return true;}

	
	void CommonParse(NDataReader dr)
	{
		if (dr.BeginSection ("[Table]") == false)
			return;
		
		foreach (NDataReader.Row row in dr)
		{
			NrTableStore_Schedule_Info cTableInfo = new NrTableStore_Schedule_Info();
			
			cTableInfo.SetData(row);
			
			if (!m_DicStoreScheduleInfo.ContainsKey(cTableInfo.i16Schedule_Index))
				m_DicStoreScheduleInfo.Add(cTableInfo.i16Schedule_Index, cTableInfo);
		}
	}
	public void LoadTXT(string strRootPath, string filepath)
	{
		// The flag is set even when the file read fails, so a failed load leaves the map empty for
		// good.
		if(_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		if( MonoPatch.Helper_TxtToGameData( strRootPath, filepath, ref dr) )
			CommonParse(dr);

		_isLoaded		=	true;
	}
	
	/// <summary>
	/// An unknown index gives null.
	/// </summary>
	public NrTableStore_Schedule_Info GetStore_Schedule_Info(short i16Schedule_Index)
	{
		if (!m_DicStoreScheduleInfo.ContainsKey(i16Schedule_Index))
			return null;
		else
			return m_DicStoreScheduleInfo[i16Schedule_Index];
	}
	
	/// <summary>
	/// Returns byMax_Buy_Count widened to short, or 0 when the index is unknown, so 0 cannot tell a
	/// missing schedule from one with a limit of 0.
	/// </summary>
	public short GetMaxFreeCount(short i16Schedule_Index)
	{
		if (!m_DicStoreScheduleInfo.ContainsKey(i16Schedule_Index))
			return 0;
		else
			return m_DicStoreScheduleInfo[i16Schedule_Index].byMax_Buy_Count;
	}
}
