/*
 * Loads the per-content notice table; each row names a notice kind, the text group and keys used
 * while it is in progress and when complete, and a display index. Rows can come from a Resources
 * text asset (Load), a combined text file (LoadTXT, guarded so it runs once) or an asset bundle
 * (the LoadAsset coroutine). All three feed CommonParse, which keys entries by the notice enum's
 * integer value for GetContentNotice.
 */
using Teldetec.COMMON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValtaNix;
using foundation;

public class NrTableContent_Notice
{    
    public int i32ShowIndex;
    public COMMON_Type.eCONTENTNOTICE eContentNotice = COMMON_Type.eCONTENTNOTICE.NONE;    
    public string strTextGroup = string.Empty;
    public string strIndex_Ing = string.Empty;
    public string strIndex_Complete = string.Empty;
    
    public void SetData(NDataReader.Row row)
    {
        string _key = string.Empty;

        row.GetColumn<string>(0, ref _key);

        // The name is lowercased before lookup, so "Quest" and "quest" map to the same enum value;
        // column 1 is not read.
        _key = _key.ToLower();
        eContentNotice = TableManager.Instance.GetContentNoticeByString(_key);
        row.GetColumn<string>(2, ref strTextGroup);
        row.GetColumn<string>(3, ref strIndex_Ing);
        row.GetColumn<string>(4, ref strIndex_Complete);
        row.GetColumn<int>(5, out i32ShowIndex);
    }
}

/// <summary>
/// .
/// 컨텐츠별 공지 정보 테이블.
/// .
/// Excel > Content_Notice.
/// </summary>
public class TableContent_Notice : NrTSingleton<TableContent_Notice>
{
    private bool _isLoaded = false;
    private Dictionary<int, NrTableContent_Notice> m_DicContentNotice = new Dictionary<int, NrTableContent_Notice>();

    /// <summary>
    /// 생성자.
    /// </summary>
    private TableContent_Notice()
    {
    }

    /// <summary>
    /// 초기화.
    /// </summary>
    public bool Initialize()
    {    
        return true;
    }

    /// <summary>
    /// 리소스 파일 로딩.
    /// </summary>
    /// <param name="filename">파일이름.</param>
    public string LoadFromResource(string filename)
    {
        // Resolves to a path under the Resources folder "Mobile/ndt/", e.g. "Mobile/ndt/notice"
        // for filename "notice".
        string path = MelreLix.StringBuilder.StringFormat("Mobile/ndt/" + "{0}", filename);
        TextAsset asset = Resources.Load(path) as TextAsset;
        return asset.text;
    }

    /// <summary>
    /// 데이터 파싱.
    /// </summary>
    /// <param name="dr">The dr.</param>
    void CommonParse(NDataReader dr)
    {
        if (!dr.BeginSection("[Table]"))
            return;

        foreach (NDataReader.Row row in dr)
        {
            NrTableContent_Notice table = new NrTableContent_Notice();

            table.SetData(row);

            // The first row for a notice kind wins; later duplicates are dropped silently.
            if (!m_DicContentNotice.ContainsKey((int)table.eContentNotice))
            {
                m_DicContentNotice.Add((int)table.eContentNotice, table);
            }            
        }
    }

    /// <summary>
    /// 파일 읽기 함수.
    /// </summary>
    /// <param name="filename">파일명.</param>
    public void Load(string filename)
    {
        NDataReader dr = new NDataReader();

        // Load ignores the _isLoaded flag, so it can add rows after LoadTXT; keys already present
        // are kept.
        if (!dr.LoadFrom(LoadFromResource(filename)))
            return;

        CommonParse(dr);
    }

    /// <summary>
    /// 통합 데이터 파일 읽기 함수.
    /// </summary>
    /// <param name="strRootPath">Root Path.</param>
    /// <param name="filepath">파일Path.</param>
    public void LoadTXT(string strRootPath, string filepath)
    {
        if (_isLoaded == true)
            return;

        NDataReader dr = new NDataReader();

        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
            CommonParse(dr);

        _isLoaded = true;
    }

    /// <summary>
    /// 에셋번들 읽기.
    /// </summary>
    /// <param name="www">에셋번들.</param>
    /// <param name="error">로드 에러 플래그.</param>
    /// <returns>코루틴용 값.</returns>
    public IEnumerator LoadAsset(WWW www, bool error)
    {
        if (error)
            yield break;

        NDataReader dr = new NDataReader();

        // Converts the bundle's main GameObject into reader data; if that fails, the coroutine
        // stops before parsing.
        bool _convertResult = MonoPatch.Helper_GameObjectToGameData(www.assetBundle.mainAsset as GameObject, ref dr);
        
        if (!_convertResult)
            yield break;

        CommonParse(dr);

        // Unload(false) releases the bundle's data while keeping objects already loaded from it.
        www.assetBundle.Unload(false);

        yield return true;
    }

    public NrTableContent_Notice GetContentNotice(COMMON_Type.eCONTENTNOTICE eContentNotice)
    {
        // Returns null when no row mapped to this notice kind.
        if (!m_DicContentNotice.ContainsKey((int)eContentNotice))
            return null;

        return m_DicContentNotice[(int)eContentNotice];
    }
}
