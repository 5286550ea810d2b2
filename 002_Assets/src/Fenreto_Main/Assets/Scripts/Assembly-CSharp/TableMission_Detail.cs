/*
 * Parses the mission table into the same NrAchieve_Detail rows, indexed only by Index and by
 * achievement type. Load, LoadTXT and LoadAsset are alternative sources that feed CommonParse;
 * unlike the achievement table, there is no group map and no clear-term conversion here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using foundation;
using ValtaNix;
using Teldetec.COMMON;

public class TableMission_Detail : NrTSingleton<TableMission_Detail>
{
	private bool									_isLoaded				= false;

    private Dictionary<int, NrAchieve_Detail> _dicMission_Detail = new Dictionary<int, NrAchieve_Detail>();
    private Dictionary<eACHIEVEMENT_TYPE, List<NrAchieve_Detail>> _dicMission_Type = new Dictionary<eACHIEVEMENT_TYPE, List<NrAchieve_Detail>>();

	private TableMission_Detail(){}

	public bool IsLoaded
	{
		get 
		{ 
			return _isLoaded; 
		}
	}

	public bool Initialize()
	{
		return true;
	}

	/// <summary>
	/// Builds "Mobile/ndt/&lt;filename&gt;"; a missing TextAsset leaves obj null, and obj.text then
	/// throws NullReferenceException.
	/// </summary>
	public String LoadFromResource(String filename)
	{
		String path		= MelreLix.StringBuilder.StringFormat( "Mobile/ndt/{0}", filename );
		TextAsset obj	= Resources.Load(path) as TextAsset;

		return obj.text;
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]")) { return; }

		foreach (ValtaNix.NDataReader.Row row in dr)
		{
            NrAchieve_Detail info = new NrAchieve_Detail();
            info.SetData(row);

            // A repeated Index keeps the first row, and each type list keeps table order.
            if (_dicMission_Detail.ContainsKey(info.Index) == false)
            {
                _dicMission_Detail.Add(info.Index, info);

                if(false == _dicMission_Type.ContainsKey(info.AchievementType))
                {
                    List<NrAchieve_Detail> _list = new List<NrAchieve_Detail>();
                    _dicMission_Type.Add(info.AchievementType, _list);
                }
                _dicMission_Type[info.AchievementType].Add(info);
            }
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
	/// Parses at most once through this path: _isLoaded turns true even if the helper returned
	/// false, while Load neither checks nor sets it.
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
	
	/// <summary>
	/// Stops without parsing on error or failed conversion; after a parse, Unload(false) frees the
	/// bundle but keeps objects already loaded from it.
	/// </summary>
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

    public NrAchieve_Detail GetByIndex(int index)
    {
        if (_dicMission_Detail.ContainsKey(index) == false)
        {
            return null;
        }

        return _dicMission_Detail[index];
    }

	/// <summary>
	/// Returns the stored list itself, not a copy, or null for an unknown type.
	/// </summary>
	public List<NrAchieve_Detail> GetByType(eACHIEVEMENT_TYPE type)
	{
        if (_dicMission_Type.ContainsKey(type) == false)
		{
			return null;
		}

        return _dicMission_Type[type];
	}

    /// <summary>
    /// Scans DAILY rows in table order and returns the first whose term is all_complete, or null.
    /// </summary>
    public NrAchieve_Detail GetDaily_AllComplete()
    {
        NrAchieve_Detail rtData = null;
        if (_dicMission_Type.ContainsKey(eACHIEVEMENT_TYPE.DAILY) == false)
        {
            return rtData;
        }

        for (int db = 0; db < _dicMission_Type[eACHIEVEMENT_TYPE.DAILY].Count; ++db)
        {
            if (_dicMission_Type[eACHIEVEMENT_TYPE.DAILY][db].AchievementTerm == eACHIEVEMENT_TERM.all_complete)
            {
                rtData = _dicMission_Type[eACHIEVEMENT_TYPE.DAILY][db];
                break;
            }
        }

        return rtData;
    }
}
