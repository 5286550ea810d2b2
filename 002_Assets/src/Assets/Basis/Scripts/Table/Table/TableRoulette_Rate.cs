/*
 * Holds roulette entries keyed by i32Index, loaded only through LoadTXT. CommonParse skips rows
 * whose index is zero or less and keeps the first row per index. GetRouletteRate looks up one
 * entry and GetRouletteCount gives how many were kept. IsLoaded tells callers whether LoadTXT has
 * already run.
 */
using System.Collections.Generic;
using UnityEngine;
using MelreLix;
using foundation;
using ValtaNix;

public class NrTableRoulette_Rate
{	
	public int			i32Index;						///< 룰렛 Index (아이템에 대한 정보)		
	public long			i64ItemUnique;					///< 아이템 Unique (GameTableItemDefine)
	public int			i32ItemCount;					///< 아이템 갯수
	public int			i32DropRate;					///< 룰렛 드롭률
		
	public NrTableRoulette_Rate() {}

	public void SetData(ValtaNix.NDataReader.Row row)
	{
		row.GetColumn(0, out i32Index	);
		row.GetColumn(1, ref i64ItemUnique);
		row.GetColumn(3, out i32ItemCount);
		row.GetColumn(4, out i32DropRate );
	}
}

public class TableRoulette_Rate : NrTSingleton<TableRoulette_Rate>
{
	private bool        _isLoaded           = false;

	private Dictionary<int, NrTableRoulette_Rate>	_dicRoulette_Rate = new Dictionary<int, NrTableRoulette_Rate>();

	private TableRoulette_Rate()
	{}

	public bool IsLoaded												///< 테이블 로드 됨 정보
	{
		get
		{
			return _isLoaded;
		}
	}

	private void CommonParse(NDataReader dr)
	{		
		if( false == dr.BeginSection( "[Table]" ) )
			return;
		
		foreach (var row in dr)
		{
			NrTableRoulette_Rate tr = new NrTableRoulette_Rate();
			tr.SetData(row);
			
			// Rows with index 0 or below are left out, so they can be neither looked up nor
			// counted.
			if(tr.i32Index > 0)
			{
				if(!_dicRoulette_Rate.ContainsKey(tr.i32Index))
					_dicRoulette_Rate.Add(tr.i32Index, tr);
			}
		}
	}
	
	public void LoadTXT( string strRootPath , string filepath )
	{
		if ( _isLoaded == true )
			return;
		
		// Clearing first means the table holds only this file's rows; because of the _isLoaded
		// guard above, this runs only on the first call.
		_dicRoulette_Rate.Clear();
		
		NDataReader dr = new NDataReader();		
		if ( MonoPatch.Helper_TxtToGameData( strRootPath, filepath, ref dr ) == true )
			CommonParse( dr );
		
		// Set even if conversion failed, which leaves an empty table that IsLoaded still reports
		// as loaded.
		_isLoaded = true;
	}

	public NrTableRoulette_Rate	GetRouletteRate(int i32Index)
	{
		if (!_dicRoulette_Rate.ContainsKey(i32Index))
			return null;
		
		return _dicRoulette_Rate[i32Index];
	}

	/// <summary>
	/// Counts the kept entries; with indices 1, 2, 2, 0 in the file it returns 2.
	/// </summary>
	public int	GetRouletteCount()
	{
		return _dicRoulette_Rate.Count;
	}
}
