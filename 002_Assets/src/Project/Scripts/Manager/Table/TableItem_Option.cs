/*
 * Loads an item option table once and indexes its rows first by item type and then by quality
 * level, so `Get_Item_optionInfo` needs only two dictionary probes. `LoadTXT` clears the index,
 * reads the file through `MonoPatch.Helper_TxtToGameData` and passes the reader to `CommonParse`,
 * which walks the "[Table]" section. The `_isLoaded` flag makes every later `LoadTXT` call return
 * at once, even when the first read found nothing.
 */
using foundation;
using Teldetec.COMMON;
using ValtaNix;
using System.Collections.Generic;
using UnityEngine;

public class TableItem_Option : NrTSingleton<TableItem_Option>
{
    private bool _isLoaded = false;
    /// <summary>
    /// Outer key is the item type cast to long, inner key is the quality level, and each value is
    /// the parsed row.
    /// </summary>
    private Dictionary<long, Dictionary<long, NrTableItem_Option>> _tableItemOptionList = new Dictionary<long, Dictionary<long, NrTableItem_Option>>();

    /// <summary>
    /// 생성자.
    /// </summary>
    private TableItem_Option()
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
    /// 공통 파싱.
    /// </summary>
    private void CommonParse(NDataReader dr)
    {
        if (!dr.BeginSection("[Table]"))
        {
            return;
        }

        foreach (NDataReader.Row row in dr)
        {
            NrTableItem_Option data = new NrTableItem_Option();
            data.SetData(row);
            // Rows whose quality level is -1 are dropped and never reach the index.
            if (data.Qualitylevel != -1)
            {
                if (!_tableItemOptionList.ContainsKey((long)data.eItemType))
                {
                    Dictionary<long, NrTableItem_Option> optionList = new Dictionary<long, NrTableItem_Option>();
                    _tableItemOptionList.Add((long)data.eItemType, optionList);
                }

                // `Dictionary.Add` throws if a second row has the same item type and quality
                // level, which ends the parse there.
                _tableItemOptionList[(long)data.eItemType].Add((long)data.Qualitylevel, data);
            }
        }
    }

    /// <summary>
    /// TXT 로드.
    /// </summary>
    public void LoadTXT(string strRootPath, string filepath)
    {
        if (_isLoaded)
        {
            return;
        }
        _tableItemOptionList.Clear();

        NDataReader dr = new NDataReader();
        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
        {
            CommonParse(dr);
        }
        // Set even when the file read fails, so a failed load is not attempted again on this
        // instance.
        _isLoaded = true;
    }    

    /// <summary>
    /// NrTableItem_Option를 가져오는 함수.
    /// </summary>
    public NrTableItem_Option Get_Item_optionInfo(eItem_Type itemtype, int level)
    {
        // Returns null when the item type has no rows or has no row for this level.
        if (_tableItemOptionList.ContainsKey((long)itemtype) == false)
        {
            return null;
        }

        if (_tableItemOptionList[(long)itemtype].ContainsKey((long)level) == false)
        {
            return null;
        }

        return _tableItemOptionList[(long)itemtype][(long)level];
    }    
}
