/*
 * Maps a result code string to a text key. CommonParse reads each row from an NDataReader and
 * stores the first row per ResultCode; Get looks one up. Three loaders supply the reader, and only
 * LoadTXT runs at most once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MelreLix;
using foundation;
using ValtaNix;

public class NrTableResultText
{	
	public string		ResultCode = string.Empty;		///< 성공/실패
	public string		ResultText = string.Empty;		///< 텍스트 Key

	public NrTableResultText() {}

	/// <summary>
	/// Column 0 is the code used as the dictionary key and column 1 is the text key.
	/// </summary>
	public void SetData(ValtaNix.NDataReader.Row row)
	{
		row.GetColumn(0, ref ResultCode);
		row.GetColumn(1, ref ResultText);
	}
}

public class TableResultText : NrTSingleton<TableResultText>
{	
	private bool _isLoaded = false;

	/// <summary>
	/// Keys compare with the default string comparer, so codes are case-sensitive.
	/// </summary>
	private Dictionary<string, NrTableResultText> TableResultTextList = new Dictionary<string, NrTableResultText>();

	private TableResultText()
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
			NrTableResultText tr = new NrTableResultText();
			tr.SetData(row);

			// A code repeated in the data keeps its first row.
			if ( TableResultTextList.ContainsKey(tr.ResultCode) == false )
				TableResultTextList.Add(tr.ResultCode, tr);
		}
	}

	public void Load(string filename)
	{		
		NDataReader dr = new NDataReader();
		if ( dr.LoadFrom( LoadFromResource(filename ) ) == false )
			return;

		CommonParse( dr );
	}

	public void LoadTXT( string strRootPath , string filepath )
	{
		if ( _isLoaded == true )
			return;

		NDataReader dr = new NDataReader();		
		if ( MonoPatch.Helper_TxtToGameData( strRootPath, filepath, ref dr ) == true )
		{
			CommonParse( dr );
		}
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
	/// A null key makes ContainsKey throw ArgumentNullException; an unknown key returns null.
	/// </summary>
	public NrTableResultText Get(string key)
	{
		if (!TableResultTextList.ContainsKey(key))
			return null;
		return TableResultTextList[key];
	}
}
