/*
 * Holds one experience row per level, keyed by the Level column and filled from a [Table] section
 * by Resources, TXT or asset-bundle loaders. Turns a total experience amount into a user level
 * capped by the MAX_LEADER_LEVEL constant.
 */
using MelreLix;
using ValtaNix;
using Teldetec.COMMON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NrTableUserLevelExp
{
	public string 	ExpType 	= string.Empty;
	public int		Level 		= 0;
	public long		BaseExp		= 0;
	public int		i32MaxWillPoint = 0;
	
	public NrTableUserLevelExp()
	{
		
	}
	
	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref ExpType);
		row.GetColumn(1, out Level);
		row.GetColumn(2, ref BaseExp);
		row.GetColumn(3, out i32MaxWillPoint);
	}
}

public class TableUserLevelExp : foundation.NrTSingleton<TableUserLevelExp>
{
	bool _isLoaded = false;
	Dictionary<int, NrTableUserLevelExp> TableUserLevelExpList = new Dictionary<int, NrTableUserLevelExp>();

	private TableUserLevelExp()
	{
		
	}
	
	public bool Initialize()
	{
		return true;
	}

	public string LoadFromResource(string filename)
	{
		string FilePath = StringBuilder.StringFormat("Mobile/ndt/{0}", filename);
		TextAsset srcAsset = Resources.Load(FilePath) as TextAsset;
		return srcAsset.text;
	}

	public void Load(string filename)
	{
		NDataReader dr = new NDataReader();
		
		if (!dr.LoadFrom(LoadFromResource(filename)))			
			return;

		CommonParse(dr);
	}
	
	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
			CommonParse(dr);
		_isLoaded = true;
	}
	
	public IEnumerator LoadAsset(WWW www, bool error)
	{
		if (error) yield break;
		
		NDataReader dr = new NDataReader();
		
		bool _convertResult = MonoPatch.Helper_GameObjectToGameData( www.assetBundle.mainAsset as GameObject , ref dr);
		if(_convertResult == false) 
			yield break;
		CommonParse(dr);
		www.assetBundle.Unload(false);
		yield return true;
	}
	
	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
		{
			return;
		}
		
		foreach (NDataReader.Row row in dr)
		{
			NrTableUserLevelExp UserLevelExpTemp = new NrTableUserLevelExp();
			UserLevelExpTemp.SetData(row);

			// Rows are keyed by Level alone, so a second row with the same level is dropped
			// whatever its ExpType.
			if(TableUserLevelExpList.ContainsKey(UserLevelExpTemp.Level) == false)
				TableUserLevelExpList.Add(UserLevelExpTemp.Level, UserLevelExpTemp);
		}
	}

	public NrTableUserLevelExp Get(int level)
	{
		if(TableUserLevelExpList.ContainsKey(level) == false)
			return null;

		return TableUserLevelExpList[level];
	}

	public short GetUserLevel( long exp )
	{
		// Zero or negative experience is level 1, without consulting the table.
		if(exp <= 0)
			return 1;
		
		short i16Level = (short)TableUserLevelExpList.Count;
		// Scans keys 1 to Count and stops at the first level whose BaseExp exceeds exp, answering
		// the level before it; keys above Count are never checked. With BaseExp 0, 100 and 250 for
		// levels 1 to 3, exp 150 gives 2, and exp 300 finds none and keeps Count, 3. A level-1
		// BaseExp above exp gives 0.
		for(short k =1 ; k <= TableUserLevelExpList.Count ; k++)
		{
			if(TableUserLevelExpList.ContainsKey( k ) == false)
				continue;

			if(TableUserLevelExpList[(int)k].BaseExp > exp)
			{
				i16Level = (short)(k-1);
				break;
			}
		}
		
		// The table answer is then capped at the common constant.
		short i16MaxLevel = (short)TableCommon_Constant.Instance.GetCommonConstantValueByType(eCommonConstantType.MAX_LEADER_LEVEL);
		if(i16MaxLevel <i16Level)
			return i16MaxLevel;

		return i16Level;
	}

	public int GetMaxWillPoint( short i16Level )
	{
		// An unknown level yields 1 rather than 0.
		if(TableUserLevelExpList.ContainsKey( i16Level ) == false)
			return 1;

		return TableUserLevelExpList[(int) i16Level].i32MaxWillPoint;
	}
}
