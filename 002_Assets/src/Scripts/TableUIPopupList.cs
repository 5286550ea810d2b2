/*
 * Keeps one popup row per prefab name, read from the [Table] section of an NDataReader. One of
 * three loaders fills that reader: a Resources text asset, a TXT file through MonoPatch, or an
 * asset bundle's main GameObject. Callers then ask whether a prefab is listed, whether its
 * i16CloseNoLimit is set, or fetch its row.
 */
using ValtaNix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelreLix;

public class NrTableUIPopupList
{
	public string	strPrefabName	= string.Empty;
	public short	i16CloseNoLimit;
	public short	i16AutoAdd;

	public NrTableUIPopupList()
	{ 
	}

	public void SetData(NDataReader.Row row)
	{		
		// Columns are fixed by position: 0 is the prefab name, 1 the close flag and 2 the auto-add
		// flag.
		row.GetColumn(0, ref strPrefabName);
		row.GetColumn(1, ref i16CloseNoLimit);
		row.GetColumn(2, ref i16AutoAdd);
	}
	
	public bool IsAutoAdd()
	{
		// Only exactly 1 counts, so 2 or -1 return false, whereas IsCloseNoLimit accepts any
		// non-zero value.
		if(i16AutoAdd == (short)1)
			return true;
		return false;
	}
}

public class TableUIPopupList : foundation.NrTSingleton<TableUIPopupList>
{
	Dictionary<string, NrTableUIPopupList> m_DicPopupList = new Dictionary<string, NrTableUIPopupList>();
	bool _isLoaded = false;

	private TableUIPopupList()
	{}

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

	void CommonParse( NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
		{
			return;
		}
		
		foreach (NDataReader.Row row in dr)
		{
			NrTableUIPopupList TUITemp = new NrTableUIPopupList();			
			TUITemp.SetData(row);
			// A repeated prefab name keeps its first row. Loading again adds only new names and
			// never replaces existing rows.
			if(m_DicPopupList.ContainsKey(TUITemp.strPrefabName) == false)
				m_DicPopupList.Add(TUITemp.strPrefabName, TUITemp);
		}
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
		// Set even when the conversion fails, so a failed TXT load is not retried. Load and
		// LoadAsset ignore this flag.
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
		// Unloads the bundle while keeping the objects already loaded from it, and only after a
		// successful parse.
		www.assetBundle.Unload(false);
		yield return true;
	}

	public bool IsUIPopupList( string strPrefabName )
	{
		if(m_DicPopupList.ContainsKey(strPrefabName) == true)
			return true;

		return false;
	}

	public bool IsCloseNoLimit( string strPrefabName )
	{
		if(IsUIPopupList(strPrefabName) == true && m_DicPopupList[ strPrefabName ].i16CloseNoLimit != 0)
			return true;

		return false;
	}

	public NrTableUIPopupList GetUIPopupList( string strPrefabName )
	{
		if(m_DicPopupList.ContainsKey(strPrefabName) == true)
			return m_DicPopupList[ strPrefabName ];

		return null;
	}

};
