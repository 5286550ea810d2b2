/*
 * Holds secret store discount rows keyed by index. LoadTXT converts a text file through MonoPatch
 * once, and CommonParse fills each row through NrTableSecretStore_Discount.SetData before storing
 * it. GetSecretStore_Discount returns the stored row or null.
 */
using System.Collections.Generic;
using UnityEngine;
using ValtaNix;
using Teldetec.Memory;
using Teldetec.COMMON;

public partial class NrTableSecretStore_Discount
{
    public int iIndex;
    public eSecretStoreCostItemType eCostItemType;
    public int i32DisRate;
    public int i32RegistRate;
    public int i32DisRank;
    public string strDiscountGroup = string.Empty;
}

// Store 목록 관리 (신비의 상점)
public class TableSecretStore_Discount : foundation.NrTSingleton<TableSecretStore_Discount>
{
    private bool _isLoaded;

    /// <summary>
    /// Keyed by iIndex; the first row for an index wins.
    /// </summary>
    private Dictionary<int, NrTableSecretStore_Discount> m_dySecretStore_Discount = new Dictionary<int, NrTableSecretStore_Discount>();

    private TableSecretStore_Discount() { }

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
            NrTableSecretStore_Discount kTable = new NrTableSecretStore_Discount();
            kTable.SetData(row);

            // Rows whose index is 0 or negative are dropped.
            if (kTable.iIndex > 0)
            {
                if (!m_dySecretStore_Discount.ContainsKey(kTable.iIndex))
                    m_dySecretStore_Discount.Add(kTable.iIndex, kTable);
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

        // Set even when conversion fails, so a later call returns at once without reading the file
        // again.
        this._isLoaded = true;
    }

    public NrTableSecretStore_Discount GetSecretStore_Discount(int i32Index)
    {
        if (!m_dySecretStore_Discount.ContainsKey(i32Index))
            return null;  

        return m_dySecretStore_Discount[i32Index];
    }
}
