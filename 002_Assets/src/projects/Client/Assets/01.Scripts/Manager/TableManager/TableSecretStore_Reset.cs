/*
 * Loads secret store reset costs keyed by reset count and records the highest count seen.
 * CommonParse stores each row with a positive count, with the first row per count winning, while
 * updating the maximum. Get returns the cost row for a count or null, and GetMaxCount returns that
 * maximum.
 */
using System.Collections.Generic;
using UnityEngine;
using ValtaNix;
using Teldetec.Memory;
using Teldetec.COMMON;

public class NrTableSecretStore_Reset
{
    public int ResetCount;
    public int i32ItemUnique_Need;
    public long i64ItemNum_Need;
    

    public void SetData(NDataReader.Row row)
    {
        // Column 1 is not read.
        row.GetColumn(0, out ResetCount);
        row.GetColumn(2, out i32ItemUnique_Need);
        row.GetColumn(3, ref i64ItemNum_Need);
    }
}

// Store 목록 관리 (신비의 상점)
public class TableSecretStore_Reset : foundation.NrTSingleton<TableSecretStore_Reset>
{
    private bool _isLoaded;

    private Dictionary<int, NrTableSecretStore_Reset> m_ListItem_SecretStore = new Dictionary<int, NrTableSecretStore_Reset>();

    /// <summary>
    /// Stays 0 until a row with a positive count is parsed, so GetMaxCount returns 0 for an empty
    /// or unloaded table.
    /// </summary>
    int _i32ResetCount_Max;

    private TableSecretStore_Reset() { }

    public bool Initialize()
    {
        return true;
    }

    void CommonParse(NDataReader dr)
    {
        if (false == dr.BeginSection("[Table]"))
        {
            return;
        }

        foreach (NDataReader.Row row in dr)
        {
            NrTableSecretStore_Reset kTable = new NrTableSecretStore_Reset();
            kTable.SetData(row);

            if (kTable.ResetCount > 0 )
            {
                if (!m_ListItem_SecretStore.ContainsKey(kTable.ResetCount))
                    m_ListItem_SecretStore.Add(kTable.ResetCount, kTable);

                // The maximum is updated even for a repeated count, though the dictionary keeps
                // the first row; for example counts 1, 2, 3 give 3.
                if(_i32ResetCount_Max < kTable.ResetCount)
                {
                    _i32ResetCount_Max = kTable.ResetCount;
                }
                    
            }
        }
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

    public NrTableSecretStore_Reset Get(int Count)
    {
        if (!m_ListItem_SecretStore.ContainsKey(Count))
        { 
            return null;
        }
        else
        {
            return m_ListItem_SecretStore[Count];
        }
    }

    public int GetMaxCount()
    {
        return _i32ResetCount_Max;
    }
} 
