/*
 * Reads rows of combo thresholds with critical and hit-rate bonuses, and maps a current combo
 * count to the bonus of the first row whose threshold is at least that count. LoadTXT parses the
 * file once and keeps the rows in file order, and Get relies on that order.
 */
using UnityEngine;
using System.Collections.Generic;
using ValtaNix;
using System;
using foundation;

public class NrTableHit_Buff
{
	public int   Hit_Combo;
	public float  Critical;
	public float  HitRate;

	public void SetData( NDataReader.Row row)
	{
		row.GetColumn(0, out Hit_Combo);
		row.GetColumn(1, ref Critical);
		row.GetColumn(2, ref HitRate);
	}
}
public class TableHit_Buff : NrTSingleton<TableHit_Buff>
{
	private bool											_isLoaded = false;
	private List<NrTableHit_Buff>							_tableHitBuffLists = new List<NrTableHit_Buff>();
    private TableHit_Buff()
    {
    }

	public bool Initialize()
	{
		return true;
	}

	private void CommonParse(NDataReader dr)
	{
		if (false == dr.BeginSection("[Table]"))
			return;

		foreach(NDataReader.Row row in dr)
		{
			NrTableHit_Buff data = new NrTableHit_Buff();
			data.SetData( row );
			_tableHitBuffLists.Add(data);
		}
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (true == _isLoaded)
			return;

		NDataReader dr = new NDataReader();

		if ( true == MonoPatch.Helper_TxtToGameData( strRootPath, filepath, ref dr ) )
		{
			CommonParse(dr);
		}

		_isLoaded = true;
	}

	public NrTableHit_Buff Get(int hitCombo)
	{
		NrTableHit_Buff  resultBuff = null;
		// Returns the first row in file order with Hit_Combo >= hitCombo, so the nearest threshold
		// is found only when the rows ascend. Example: with thresholds 10, 20 and 30, combo 15
		// gives the 20 row, while combo 35 gives null and the getters below then return 0.
		for(int i = _tableHitBuffLists.Count, k = 0; k < i; ++k)
		{
			var comboHitBuffAtb = _tableHitBuffLists[k];
			if(comboHitBuffAtb.Hit_Combo >= hitCombo)
			{
				resultBuff = _tableHitBuffLists[k];
				break;
			}
		}
		return resultBuff;
	}

	public float GetPhyCritical(int combo)
	{
		var result = 0.0f;
		var buffAtb = Get(combo);
		if(buffAtb != null)
			result = buffAtb.Critical;
		return result;
	}
	public float GetPhyRate(int combo)
	{
		var result = 0.0f;
		var buffAtb = Get(combo);
		if(buffAtb != null)
			result = buffAtb.HitRate;
		return result;
	}
}
