/*
 * Loads popup definitions and serves them by index, as one list in file order, or grouped by popup
 * type. NrTablePopup_Info.SetData parses each row and resolves the view location and type names
 * through TableManager. For single market popups it also takes a level range from TableItem_Store.
 * CommonParse keeps the first row for each index and adds it to all three collections together, so
 * they stay consistent.
 */
using UnityEngine;
using ValtaNix;
using foundation;
using System.Collections.Generic;

public class NrTablePopup_Info
{
	public int i32Index;

	public int i32SellItemCount;
	public int i32ShowLevel_Min;
	public int i32ShowLevel_Max;
	/// <summary>
	/// Holds up to three sell item indices from column 2; i32SellItemCount tells how many were
	/// filled.
	/// </summary>
	public int[] i32SellItemIndex 	= new int[3];

	public string strPopupImagePath 	= string.Empty;

	public Teldetec.COMMON.ePOPUP_VIEW_LOCATION ShowEnter 	=(Teldetec.COMMON.ePOPUP_VIEW_LOCATION) 2;
	public Teldetec.COMMON.ePOPUP_TYPE PopupType 				=(Teldetec.COMMON.ePOPUP_TYPE) 7;

	public NrTablePopup_Info()
	{}

	public void SetData( NDataReader.Row row )
	{
		string strParseSplit = string.Empty;
		string[] strSellItemSplit = null;		

		row.GetColumn(0, out i32Index);

		// Column 2 is an '&'-separated list of integers: "101&205" fills slots 0 and 1 and sets
		// the count to 2, while an empty cell leaves the count at 0. Columns 1 and 5 are not read.
		row.GetColumn(2, out strParseSplit);

		if( false == string.IsNullOrEmpty( strParseSplit ) )
		{
			strSellItemSplit = strParseSplit.Split ('&');
			if( strSellItemSplit != null )
			{
				for( int i=0; i<strSellItemSplit.Length; i++ )
				{
					i32SellItemIndex[i] = int.Parse( strSellItemSplit[i]);
				}
			}

			i32SellItemCount = strSellItemSplit.Length;
		}

		strSellItemSplit = null;

		row.GetColumn(3, out strPopupImagePath);


		row.GetColumn(4, out strParseSplit);
		ShowEnter = TableManager.Instance.GetPopupViewLocation( strParseSplit );

		row.GetColumn(6, out strParseSplit);
		PopupType = TableManager.Instance.GetPopupType( strParseSplit );

		// For a single market popup, the display level range comes from the store entry of the
		// first sell item. If that lookup returns null, both bounds stay 0.
		if( Teldetec.COMMON.ePOPUP_TYPE.eMARKET_SINGLE == PopupType )
		{
			NrTableItem_Store strItem_Store = TableItem_Store.Instance.GetItem_Store( (short)i32SellItemIndex[0] );
			if( strItem_Store != null )
			{
				i32ShowLevel_Min = strItem_Store.i16Limit_Level_Start;
				i32ShowLevel_Max = strItem_Store.i16Limit_Level_End;
			}
		}
	}
}
public class TablePopup_Info : NrTSingleton<TablePopup_Info>
{
	bool _isLoaded = false;

	List<NrTablePopup_Info> _listPopupInfo 						= new List<NrTablePopup_Info>();
	
	Dictionary<int, NrTablePopup_Info> _dicPopupInfo 			= new Dictionary<int, NrTablePopup_Info>();
	Dictionary<Teldetec.COMMON.ePOPUP_TYPE, List<NrTablePopup_Info>> _dicPopupInfo_Type	
																= new Dictionary<Teldetec.COMMON.ePOPUP_TYPE, List<NrTablePopup_Info>>();

	TablePopup_Info()
	{}

	public bool Initialize()
	{
		return true;
	}

	private void CommonParse(NDataReader dr)
	{
		if (dr.BeginSection("[Table]") == false)
		{
			return;
		}

		foreach (NDataReader.Row row in dr)
		{
			NrTablePopup_Info getInfo 	= new NrTablePopup_Info();
			getInfo.SetData(row);

			// Rows whose index is already present are skipped entirely, so none of the three
			// collections receives them.
			if( false == _dicPopupInfo.ContainsKey( getInfo.i32Index ) )
			{
				_dicPopupInfo.Add( getInfo.i32Index, getInfo );
				_listPopupInfo.Add( getInfo );

				if( _dicPopupInfo_Type.ContainsKey(getInfo.PopupType) )
				{
					_dicPopupInfo_Type[ getInfo.PopupType ].Add( getInfo );
				}
				else
				{
					List<NrTablePopup_Info> strTemp 	= new List<NrTablePopup_Info>();
					strTemp.Add( getInfo );

					_dicPopupInfo_Type.Add(getInfo.PopupType, strTemp);
				}
			}
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();

		if( MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr) )
		{
			CommonParse(dr);
		}

		_isLoaded = true;
	}

	/// <summary>
	/// 팝업 정보 찾아서 리턴
	/// </summary>
	/// <param name="popupIndex"></param>
	/// <returns></returns>
	public NrTablePopup_Info GetInfo(int popupIndex)
	{
		if (false == _dicPopupInfo.ContainsKey(popupIndex))
		{
			return null;
		}

		return _dicPopupInfo[popupIndex];
	}
	
	/// <summary>
	/// 모든 팝업 정보를 물어 봅니다.
	/// </summary>
	/// <returns></returns>
	public List<NrTablePopup_Info> GetAllInfo()
	{
		// Returns the stored list itself, so changes made by a caller alter the table's contents.
		return _listPopupInfo;
	}
	
	/// <summary>
	/// 특정 타입의 팝업 정보들을 물어 봅니다.
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public List<NrTablePopup_Info> GetInfo_Type(Teldetec.COMMON.ePOPUP_TYPE type)
	{
		// A type with no loaded popups gives null rather than an empty list.
		if (false == _dicPopupInfo_Type.ContainsKey(type))
		{
			return null;
		}
		
		return _dicPopupInfo_Type[type];
	}
}
