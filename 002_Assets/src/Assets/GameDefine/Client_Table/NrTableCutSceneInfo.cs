/*
 * Keeps one cut-scene entry per Define.eCutScene value, keyed by the enum's integer value, each
 * carrying a string payload. LoadTXT parses the "[Table]" section once into the dictionary, and
 * Get_CutSceneInfo reads it, answering null for types that have no row.
 */
using System.Collections.Generic;
using ValtaNix;
using foundation;

// 1. 데이터 테이블
public partial class NrTableCutSceneInfo
{
    public Define.eCutScene CutSceneType;
    public string Value;

    public NrTableCutSceneInfo()
    {
    }

    public NrTableCutSceneInfo(Define.eCutScene type, string _Value)
    {
        CutSceneType = type;
        Value = _Value;
    }
}

public class TableCutSceneInfo : NrTSingleton<TableCutSceneInfo>
{
    private bool _isLoaded = false;
    /// <summary>
    /// Keyed by (int)CutSceneType; entries are added only by CommonParse.
    /// </summary>
    private Dictionary<int, NrTableCutSceneInfo> _tableCutSceneInfoList = new Dictionary<int, NrTableCutSceneInfo>();

    /// <summary>
    /// 생성자.
    /// </summary>
    private TableCutSceneInfo()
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
    /// 데이터 파싱.
    /// </summary>
    /// <param name="dr">The dr.</param>
    void CommonParse(NDataReader dr)
    {
        if (!dr.BeginSection("[Table]"))
            return;

        foreach (NDataReader.Row row in dr)
        {
            NrTableCutSceneInfo table = new NrTableCutSceneInfo();
            table.SetData(row);

            // Rows that map to None are dropped, and for duplicate types the first row wins.
            if (table.CutSceneType != Define.eCutScene.None && !_tableCutSceneInfoList.ContainsKey((int)table.CutSceneType))
                _tableCutSceneInfoList.Add((int)table.CutSceneType, table);
        }
    }
    
    /// <summary>
    /// 데이터 테이블 파일 읽기 함수
    /// </summary>
    /// <param name="strRootPath"></param>
    /// <param name="filepath"></param>
    public void LoadTXT(string strRootPath, string filepath)
    {
        if (_isLoaded == true)
            return;

        NDataReader dr = new NDataReader();

        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
            CommonParse(dr);

        // Set even when conversion fails, so later calls do nothing.
        _isLoaded = true;
    }

    public NrTableCutSceneInfo Get_CutSceneInfo(Define.eCutScene eType)
    {
        if (!_tableCutSceneInfoList.ContainsKey((int)eType))
            return null;
            
        return _tableCutSceneInfoList[(int)eType];
    }
}
