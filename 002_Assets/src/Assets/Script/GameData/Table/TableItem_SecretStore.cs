/*
 * Loads secret-store rows into a dictionary keyed by i32Index and serves them by that index. The
 * row class is partial, and its SetData fills the fields from a table row during CommonParse.
 * LoadTXT parses once. After that, and for any index that was never stored, GetItem_SecretStore
 * returns null.
 */
using UnityEngine;
using System.Collections.Generic;

using foundation;
using Teldetec.Memory;
using ValtaNix;
/////////////////////////////////////////////////////////////////////////////////
public partial class NrTableItem_SecretStore
{
    public int                              i32Index;
    public byte                             byOpen;
    public int                              i32ItemUnique;
    public long                             i64ItemNum;
    public long                             GoldCost;
    public long                             HeartCost;
    public string                           strdicount_group          = string.Empty;
    public byte                             byDiscountRank;
    public long                             i64RegistRate;
    public byte                             byIsBest;
    public int                              i32TextKeyName;
    public string                           strTextTypeName           = string.Empty;
    public int                              i32TextKeyInfo;
    public string                           strTextTypeInfo           = string.Empty;
    public Teldetec.COMMON.eSECRET_STORE_SALE_KIND         eSaleKind;
    public NrTableItem_SecretStore()
        {
        }
    }

public class TableItem_SecretStore : NrTSingleton<TableItem_SecretStore>
{
    bool _isLoaded = false;

    /// <summary>
    /// Maps each index to its row and holds only positive indexes.
    /// </summary>
    Dictionary<int,NrTableItem_SecretStore>                                        m_DyItem_SecretStore = new Dictionary<int,NrTableItem_SecretStore>();
   
  
  private TableItem_SecretStore()
    {
                
    }

    public bool Initialize()
    {
        return true;
    }

    void CommonParse(NDataReader dr)
    {
        if (!dr.BeginSection("[Table]"))
        {
            return;
        }
        
        foreach (var row in dr)
        {
             NrTableItem_SecretStore _TableItem_SecretStore = new NrTableItem_SecretStore();
             _TableItem_SecretStore.SetData(row);
       
            // Rows with an index of 0 or below are dropped. For a repeated index the first row is
            // kept and later ones are ignored without a log. Example: rows with indexes 0, 5 and 5
            // store only the first row with index 5.
            if (_TableItem_SecretStore.i32Index > 0)
            {
                if (m_DyItem_SecretStore.ContainsKey(_TableItem_SecretStore.i32Index) == false)
                {
                    m_DyItem_SecretStore.Add(_TableItem_SecretStore.i32Index, _TableItem_SecretStore);
                }
            }
        }
     }

        public void LoadTXT(string strRootPath, string filepath)
        {
            if (_isLoaded)
            {
                return;
            }

            NDataReader txt = new NDataReader();
            if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref txt))
            {
                CommonParse(txt);
            }
            // Marked as loaded even when reading failed, so later calls return early instead of
            // retrying.
            _isLoaded = true;
        }

    public NrTableItem_SecretStore GetItem_SecretStore( int i32Index)
    {
        // An index that was never stored, including one of 0 or below, gives null.
        if( m_DyItem_SecretStore.ContainsKey(i32Index) == false)
        {
            return null;
        }
        return m_DyItem_SecretStore[i32Index];
    }
}
