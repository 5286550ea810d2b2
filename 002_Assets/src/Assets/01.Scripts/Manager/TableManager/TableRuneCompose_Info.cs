/*
 * Loads the rune compose table and keeps one row per grade for lookup. Text reaches the shared
 * parser by one of three paths: Load reads a TextAsset from Resources, LoadTXT converts a text
 * file through MonoPatch once per instance, and the LoadAsset coroutine converts the main asset of
 * a downloaded bundle. Each path hands an NDataReader to CommonParse, which fills the grade
 * dictionary that GetRuneComposeInfo reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValtaNix;
using Teldetec.Memory;

//////////////////////////////////////////////////////////////////////////////////////
/// have Table_Rune_Compose_Info dataMember
public class TableRuneCompose_Info : foundation.NrTSingleton<TableRuneCompose_Info>
{
    /// <summary>
    /// Set by LoadTXT after its first attempt, whether or not conversion succeeded; Load and
    /// LoadAsset neither read nor set it.
    /// </summary>
    private bool _isLoaded;
    
    /// <summary>
    /// Keyed by iGrade; when two rows share a grade the first one parsed is kept.
    /// </summary>
    private Dictionary<byte, NrTableRuneCompose_Info> m_DicRuneComposeInfo = new Dictionary<byte, NrTableRuneCompose_Info>();
    
    private TableRuneCompose_Info() { }

	public bool Initialize()
	{
        return true;
    }

	public string LoadFromResource(string filename)
    {
        // Resources.Load takes a path under a Resources folder without the file extension.
        string resourcePath = MelreLix.StringBuilder.StringFormat("Mobile/ndt/Rune/{0}", filename);		
        TextAsset textAsset = Resources.Load(resourcePath) as TextAsset;
        string str = textAsset.text;
        return str;
    }

    void CommonParse( NDataReader dr )
    {
        if (false == dr.BeginSection("[Table]")) {
            return;
        }

        foreach (NDataReader.Row row in dr)
        {
            NrTableRuneCompose_Info t = new NrTableRuneCompose_Info();      
			t.SetData(row);
            
            if (!m_DicRuneComposeInfo.ContainsKey(t.iGrade))
                m_DicRuneComposeInfo.Add(t.iGrade, t);
        }
    }

    public void Load(string filename)
    {
        NDataReader dr = new NDataReader();
        if (false == dr.LoadFrom(LoadFromResource(filename)))
        {
            return;
        }
        CommonParse(dr);
    }

	public void LoadTXT(string strRootPath, string filepath)
	{
        if (this._isLoaded)
            return;

        NDataReader dr = new NDataReader();
        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
        {
            CommonParse(dr);
        }

        this._isLoaded = true;
    }

    public IEnumerator LoadAsset(WWW www, bool error)
    {
        if (error)
            yield break;

        NDataReader dr = new NDataReader();
        bool _convertResult = MonoPatch.Helper_GameObjectToGameData((www.assetBundle.mainAsset as GameObject), ref dr);
        if (!_convertResult)
            yield break;

        CommonParse(dr);

        www.assetBundle.Unload(false);

        yield return true;
    }

	public NrTableRuneCompose_Info GetRuneComposeInfo( byte iGrade )
    {
        if (!m_DicRuneComposeInfo.ContainsKey(iGrade))
            return null;

        return m_DicRuneComposeInfo[iGrade];
    }
}
