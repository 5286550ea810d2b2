/*
 * Reads the rune page table into a per-page-index lookup of unlock conditions, costs and page
 * limits. NrTableRunePage_Info.SetData maps one row's columns onto its fields and converts the
 * condition text to an enum through TableManager. TableRunePage_Info's loaders (Resources text, a
 * MonoPatch-converted file, or an asset bundle) all feed CommonParse, which keeps the first row
 * for each page index. GetRunePageInfo and GetRuneMaxPageCount then read that dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValtaNix;
using Teldetec.Memory;

//////////////////////////////////////////////////////////////////////////////////////
/// have Table_RunePage_Info dataMember
public class NrTableRunePage_Info
{
    public short i16PageIndex;
    public Teldetec.COMMON.COMMON_Type.eRUNEPAGE_CONDITION eRunePageCondition;
    public Int32 i32Value_1;
    public long i64NeedItemUnique;
    public Int32 i32Value_2;
    public short i16MaxPageCount;
    public long i64NeedGold;
    public long i64NeedHerarts;

    public void SetData(NDataReader.Row row)
    {
        string _tmp = string.Empty;

        row.GetColumn(0, ref i16PageIndex);
        row.GetColumn(1, ref _tmp);

        // Lowercased before the TableManager lookup, so 'Gold' and 'gold' in the file map to the
        // same condition.
        _tmp = _tmp.ToLower();
        eRunePageCondition = foundation.NrTSingleton<TableManager>.Instance.GetRunePageConditionByString(_tmp);

        // Columns 2 and 4 are read with out rather than ref, so the reader must assign these
        // fields whatever they held before.
        row.GetColumn(2, out i32Value_1);
        row.GetColumn(3, ref i64NeedItemUnique);
        row.GetColumn(4, out i32Value_2);
        row.GetColumn(5, ref i16MaxPageCount);
        row.GetColumn(6, ref i64NeedGold);
        row.GetColumn(7, ref i64NeedHerarts);
    }
}

public class TableRunePage_Info : foundation.NrTSingleton<TableRunePage_Info>
{
    private bool _isLoaded;

    private Dictionary<short, NrTableRunePage_Info> m_DicRunePageInfo = new Dictionary<short, NrTableRunePage_Info>();

    private TableRunePage_Info() { }

	public bool Initialize()
	{
        return true;
    }

	public string LoadFromResource(string filename)
    {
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
            NrTableRunePage_Info t = new NrTableRunePage_Info();
			t.SetData(row);

            // A repeated page index is skipped, so the first row for it wins.
            if (!m_DicRunePageInfo.ContainsKey(t.i16PageIndex))
                m_DicRunePageInfo.Add(t.i16PageIndex, t);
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
        // When the download reported an error, the coroutine ends without parsing or touching the
        // bundle.
        if (error)
            yield break;

        NDataReader dr = new NDataReader();
        bool _convertResult = MonoPatch.Helper_GameObjectToGameData((www.assetBundle.mainAsset as GameObject), ref dr);
        if (!_convertResult)
            yield break;

        CommonParse(dr);

        // Unload(false) frees the bundle's data but keeps objects already loaded from it; it runs
        // only after conversion succeeded.
        www.assetBundle.Unload(false);

        yield return true;
    }

    public NrTableRunePage_Info GetRunePageInfo(short i16PageIndex)
    {
        if (!m_DicRunePageInfo.ContainsKey(i16PageIndex))
            return null;

        return m_DicRunePageInfo[i16PageIndex];     
    }

    public short GetRuneMaxPageCount(short i16PageIndex)
    {
        // An unknown page index yields 1 rather than 0, so pages absent from the table get a
        // single-page limit.
        if (!m_DicRunePageInfo.ContainsKey(i16PageIndex))
            return 1;

        return m_DicRunePageInfo[i16PageIndex].i16MaxPageCount;     
    }
}
