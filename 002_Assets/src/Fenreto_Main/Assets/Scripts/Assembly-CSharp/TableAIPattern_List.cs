/*
 * Singleton table that parses AI pattern rows and groups them by siUnique, each group sorted by
 * hp. Rows come through Load from Resources, LoadTXT from a text file or the LoadAsset coroutine
 * from an asset bundle, and each of these feeds CommonParse. Get_AIPattern_List then copies one
 * group into an array the caller supplies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

using foundation;
using ValtaNix;

public class TableAIPattern_List : NrTSingleton<TableAIPattern_List>
{
	private bool					_isLoaded = false;

	// database table
	
	private	Dictionary<Int64, List<NrTableAIPattern_List>>	_tableAIPatternList	= new Dictionary<Int64, List<NrTableAIPattern_List>>();
	
	private TableAIPattern_List(){}

	public bool Initialize()
	{
		return true;
	}

	/// <summary>
	/// Loads "Mobile/ndt/&lt;filename&gt;" as a TextAsset; if it is missing, obj is null and
	/// reading text throws NullReferenceException.
	/// </summary>
	public String LoadFromResource(String filename)
	{
        String path = MelreLix.StringBuilder.StringFormat("Mobile/ndt/{0}", filename);
        TextAsset obj = Resources.Load(path) as TextAsset;

		return obj.text;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]")) { return; }
		
		foreach (ValtaNix.NDataReader.Row row in dr)
		{
			NrTableAIPattern_List data = new NrTableAIPattern_List();
			data.SetData(row);
			
			// Rows sharing a siUnique collect in one list and earlier rows are kept, so parsing
			// the same data twice doubles every list.
			if(false == _tableAIPatternList.ContainsKey(data.siUnique))
			{
				List<NrTableAIPattern_List> _list = new List<NrTableAIPattern_List>();
				_tableAIPatternList.Add(data.siUnique, _list);
			}

            _tableAIPatternList[data.siUnique].Add(data);
		}

        // hp 오름 차순으로 정렬 시켜준다..
        foreach (List<NrTableAIPattern_List> _list in _tableAIPatternList.Values)
		{
			_list.Sort(AI_hp_Sort);
		}
	}
	
    /// <summary>
    /// List.Sort is not stable, so rows with equal hp may swap their relative order.
    /// </summary>
    static int AI_hp_Sort(NrTableAIPattern_List x, NrTableAIPattern_List y) 
    {
        if ( x.hp == y.hp ) 
		{
            return 0;
        }
        else if ( x.hp > y.hp ) 
		{
            return 1;
        }
        else 
		{
            return -1;
        }
    }
	
	public void Load(String filename)
	{
		NDataReader dr = new NDataReader();			

		if (dr.LoadFrom(LoadFromResource(filename)) == false)
			return;

		CommonParse(dr);
	}

	/// <summary>
	/// _isLoaded is set even when the helper fails, so a failed read is not retried by later calls.
	/// </summary>
	public void LoadTXT(string strRootPath, string filepath)
    {
        if (_isLoaded == true)
			return;
		
		NDataReader dr	= new NDataReader();			
		if( MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
			CommonParse(dr);
		
		_isLoaded = true;
	}
	
	public IEnumerator	LoadAsset( WWW www, bool error )
	{
		if ( error == true ) 
			yield break;

	    NDataReader dr	= new NDataReader();			
		bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);
		if( _convertResult == false )
			yield break;
		
		CommonParse(dr);

		// 유니티 메모리 관리.
		www.assetBundle.Unload(false);

		yield return true;
	}
	
	/// <summary>
	/// Clears the first five entries, then copies the stored rows for unique in ascending hp order
	/// into slots 0, 1 and on; the array must hold at least five non-null entries and at least as
	/// many as the group has rows. Returns false, with those five entries cleared, when unique has
	/// no rows.
	/// </summary>
	public bool Get_AIPattern_List(Int16 unique, ref NrTableAIPattern_List[] _tempAiPattern)
	{
		for (int j = 0; j < 5; ++j )
			_tempAiPattern[j].init();
		
		if (false == _tableAIPatternList.ContainsKey(unique))
		{
			return false;
		}

		int patternCount = _tableAIPatternList[unique].Count;
		for(int i=0; i<patternCount; ++i)
		{
			_tempAiPattern[i].Add(_tableAIPatternList[unique][i]);
		}
		
		return true;
	}
}
