/*
 * Maps a restriction type byte to an entry that holds a text key and a time value. CommonParse
 * fills the dictionary from an NDataReader, keeping the first row per type, and Get returns the
 * entry or null. LoadTextList_TXT reads a fixed Resources text asset instead of a path from the
 * caller, and it is the only loader that checks _isLoaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelreLix;
using foundation;
using ValtaNix;

public class NrTableRestriction
{	
	public byte			TYPE_UNIQUE;					///< 정지 유형 고유키
	public long			TIME;							///< 정지 횟수(분)	
	public string		TextKey = string.Empty;			///< 텍스트 Key

	public NrTableRestriction() {}

	/// <summary>
	/// Column 4 (TIME) is read after column 3; columns 1 and 2 are not read.
	/// </summary>
	public void SetData(ValtaNix.NDataReader.Row row)
	{
		row.GetColumn(0, ref TYPE_UNIQUE);
		row.GetColumn(3, ref TextKey);
		row.GetColumn(4, ref TIME);
	}
}

public class TableRestriction : NrTSingleton<TableRestriction>
{
	private bool _isLoaded = false;

	/// <summary>
	/// Byte keys allow at most 256 distinct types.
	/// </summary>
	private Dictionary<byte,NrTableRestriction> m_dyRestriction = new Dictionary<byte,NrTableRestriction>();

	private TableRestriction()
	{}

	public bool Initialize()
	{
		return true;
	}

	public string LoadFromResource(string filename)
	{
		string realFilename = MelreLix.StringBuilder.StringFormat("Mobile/ndt/{0}", filename);		
		TextAsset textAsset = Resources.Load(realFilename) as TextAsset;
		return textAsset.text;
	}

	private void CommonParse(NDataReader dr)
	{			
		if( false == dr.BeginSection( "[Table]" ) )
			return;


		foreach (var row in dr)
		{
			NrTableRestriction tr = new NrTableRestriction();
			tr.SetData(row);

			if ( false == m_dyRestriction.ContainsKey(tr.TYPE_UNIQUE) )
				m_dyRestriction.Add(tr.TYPE_UNIQUE, tr);
		}
	}

	public void Load(string filename)
	{		
		NDataReader dr = new NDataReader();
		if ( dr.LoadFrom( LoadFromResource(filename ) ) == false )
			return;

		CommonParse( dr );
	}

	public void LoadTextList_TXT()
	{
		if ( _isLoaded == true )
			return;
		
		// The path is fixed to "Text/Restriction" under Resources. This overload of
		// Helper_TxtToGameData takes the text itself, not a root path and file path.
		TextAsset textAsset = Resources.Load("Text/Restriction") as TextAsset;                
		var dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(textAsset.text, ref dr))
		{
			CommonParse(dr);
		}
		// Set even when conversion fails, so a failed first attempt is not retried.
		_isLoaded = true;
	}

	public IEnumerator LoadAsset(WWW www, bool error)
	{
		if (error) 
			yield break;
				
		NDataReader dr = new NDataReader();
		bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);                
		if (!_convertResult)
			yield break;
		
		CommonParse(dr);
		www.assetBundle.Unload(false);
		yield return true;
	}

	/// <summary>
	/// Returns null for a type that has no row.
	/// </summary>
	public NrTableRestriction Get(byte TYPE_UNIQUE)
	{
		if( false == m_dyRestriction.ContainsKey(TYPE_UNIQUE) )
			return null;
		return m_dyRestriction[TYPE_UNIQUE];
	}
}
