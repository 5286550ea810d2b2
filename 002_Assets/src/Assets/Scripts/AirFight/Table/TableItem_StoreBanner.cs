/*
 * Loads store banner rows and answers which banners should show now. Each row holds an open flag,
 * an image path, a target item index, and open and close dates stored as year-to-minute arrays.
 * Slot 0 of each array belongs to the open date and slot 1 to the close date. GetOpenBanner
 * rebuilds both dates on every call and compares them with COMMON_Type.GetCorrectTime.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Teldetec.COMMON;
using foundation;

/// <summary>
/// Item Table Data
/// </summary>
public class NrTableItem_StoreBanner
{
	public short Unique;
	public bool IsOpen;
	public eSTORE_TAP eStoreTap;
	public string ImagePath = string.Empty;
	public short Target_ItemIndex;
	public short[] Year = new short[2];
	public short[] Month = new short[2];
	public short[] Day = new short[2];
	public short[] Hour = new short[2];
	public short[] Minute = new short[2];

	public NrTableItem_StoreBanner()
	{

	}

	public void SetData(ValtaNix.NDataReader.Row row)
	{
		row.GetColumn((int)eTable_StoreBanner.Unique, ref Unique);

		int tempIsOpen = 0;
		row.GetColumn((int)eTable_StoreBanner.IsOpen, out tempIsOpen);
		// Only a cell value of exactly 1 counts as open; 0, 2 or any other number leaves the
		// banner closed.
		IsOpen = (tempIsOpen == 1) ? true : false;

		row.GetColumn((int)eTable_StoreBanner.ImagePath, ref ImagePath);
		string timeFieldString = string.Empty;
		row.GetColumn((int)eTable_StoreBanner.Target_ItemIndex, ref Target_ItemIndex);
		row.GetColumn((int)eTable_StoreBanner.Open_Date, ref timeFieldString);
		// Both date cells are '&'-separated parts read by eDT_FIELD position, and any seconds part
		// is ignored. There is no fallback as in the store table: a cell with too few parts throws
		// an index error during loading, and a non-numeric part makes short.Parse throw.
		string[] temp = timeFieldString.Split('&');
		Year[0] = short.Parse(temp[(int)eDT_FIELD.YEAR]);
		Month[0] = short.Parse(temp[(int)eDT_FIELD.MONTH]);
		Day[0] = short.Parse(temp[(int)eDT_FIELD.DAY]);
		Hour[0] = short.Parse(temp[(int)eDT_FIELD.HOUR]);
		Minute[0] = short.Parse(temp[(int)eDT_FIELD.MIN]);
		row.GetColumn((int)eTable_StoreBanner.Close_Date, ref timeFieldString);
		temp = timeFieldString.Split('&');
		Year[1] = short.Parse(temp[(int)eDT_FIELD.YEAR]);
		Month[1] = short.Parse(temp[(int)eDT_FIELD.MONTH]);
		Day[1] = short.Parse(temp[(int)eDT_FIELD.DAY]);
		Hour[1] = short.Parse(temp[(int)eDT_FIELD.HOUR]);
		Minute[1] = short.Parse(temp[(int)eDT_FIELD.MIN]);		
	}
}

public class TableItem_StoreBanner : NrTSingleton<TableItem_StoreBanner>
{
	List<NrTableItem_StoreBanner> _tableItemStoreBanner = new List<NrTableItem_StoreBanner>();

	#region Initialize & Get
	private TableItem_StoreBanner()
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

		foreach(ValtaNix.NDataReader.Row	row in dr )
		{
			NrTableItem_StoreBanner item = new NrTableItem_StoreBanner();
			item.SetData(row);
			_tableItemStoreBanner.Add(item);
		}
	}

	private bool _isLoaded = false;
	public void LoadTXT(string strRootPath,  string filepath)
	{
		if( _isLoaded ) return ;

		ValtaNix.NDataReader _dr = new ValtaNix.NDataReader();

		if( MonoPatch.Helper_TxtToGameData( strRootPath, filepath,ref _dr) )
		{
			CommonParse(_dr);
		}

		_isLoaded = true;
	}
	#endregion 


	/// <summary>
	/// Linear search that returns the first banner with the given unique, or null when none has it.
	/// </summary>
	public NrTableItem_StoreBanner GetStoreBanner(short unique)
	{
		NrTableItem_StoreBanner item = null;

		for(int i=0; i<_tableItemStoreBanner.Count; ++i)
		{
			if(_tableItemStoreBanner[i].Unique == unique)
			{
				item = _tableItemStoreBanner[i];
				break;
			}
		}

		return item;
	}

	public List<short> GetOpenBanner()
	{
		List<short> Banner = new List<short>();

		for(int i=0; i<_tableItemStoreBanner.Count; ++i)
		{
			NrTableItem_StoreBanner item = _tableItemStoreBanner[i];
			if(item.IsOpen == true)
			{
				// The DateTime constructor throws here if a stored date is invalid, such as day 31
				// in a 30-day month.
				DateTime min = new DateTime(item.Year[0], 
				                            item.Month[0], 
				                            item.Day[0], 
				                            item.Hour[0], 
				                            item.Minute[0], 
				                            0);

				DateTime max = new DateTime(item.Year[1], 
				                            item.Month[1], 
				                            item.Day[1], 
				                            item.Hour[1], 
				                            item.Minute[1], 
				                            0);



				DateTime date = COMMON_Type.GetCorrectTime();
				// The first Compare is negative when the open time is before now, and the second
				// is negative when now is before the close time. Both must hold, so a banner open
				// from 10:00 to 12:00 shows at 10:30 but not at exactly 10:00 or 12:00.
				int is_cur_less_max = DateTime.Compare(min, date);
				int is_min_less_cur = DateTime.Compare(date, max);

				if(is_cur_less_max < 0 && is_min_less_cur < 0)
					Banner.Add(item.Unique);
			}
		}

		return Banner;
	}
}
