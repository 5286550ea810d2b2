/*
 * Loads rank-up rows and groups them by i32QualityLevel, each group holding its rows in file
 * order. Lookups find a row by quality level and rank, or count how many ranks from a given rank
 * onward an accumulated experience total already exceeds. Every query returns null or 0 for a
 * quality level that never appeared, including before LoadTXT.
 */
using UnityEngine;
using System.Collections.Generic;

using foundation;
using Teldetec.Memory;
using ValtaNix;

/////////////////////////////////////////////////////////////////////////////////
public class NrTableItem_RankUp
{
    public int i32QualityLevel;
    public byte byItemRank;                 // 강화(재강) 레벨
    public long i64ItemPrice;               // 필요 금액
    public long i64Need_Enchant_TotalEXP;   // 필요수트 Exp
    public float fItemPerformanceRate;      // 능력치 향상
    public long i64ReforgeGold;             // 재강화확률 증가 골드
    public long i64MaterialEXP;             // 재강화확률 증가량

    public NrTableItem_RankUp()
    {
    }

    public void SetData(NDataReader.Row row) {

        // Columns are read by fixed position 0 to 6, so the field order must match the table
        // layout.
        row.GetColumn(0, out i32QualityLevel);
        row.GetColumn(1, ref byItemRank);
        row.GetColumn(2, ref i64ItemPrice);
        row.GetColumn(3, ref i64Need_Enchant_TotalEXP);
        row.GetColumn(4, ref fItemPerformanceRate);
        row.GetColumn(5, ref i64ReforgeGold);
        row.GetColumn(6, ref i64MaterialEXP);
    }
}

/////////////////////////////////////////////////////////////////////////////////
public class Item_RankUp
{
    List<NrTableItem_RankUp> m_ListItem_RankUp = new List<NrTableItem_RankUp>();

    public Item_RankUp()
    {
    }

    public void Add(NrTableItem_RankUp _NrTableItem_RankUp)
    {
        m_ListItem_RankUp.Add(_NrTableItem_RankUp);
    }

    public List<NrTableItem_RankUp> GetListItem_RankUp()
    {
        return m_ListItem_RankUp;
    }

    /// <summary>
    /// Returns the first row in the group with exactly this rank, or null when there is none.
    /// </summary>
    public NrTableItem_RankUp GetItem_RankUp(byte byItemRank)
    {
        for (int i = 0; i < m_ListItem_RankUp.Count; ++i)
        {
            if (m_ListItem_RankUp[i].byItemRank != byItemRank)
            {
                continue;
            }

            return m_ListItem_RankUp[i];
        }

        return null;
    }    

    /// <summary>
    /// Counts rows at or above byItemRank whose required total experience is strictly below
    /// i64RankExpTotal. The scan does not stop at the first failing row, so the count does not
    /// depend on row order. Example: ranks 1, 2 and 3 need 100, 250 and 500; with byItemRank 2 and
    /// total 300, rank 1 is skipped, 250 counts and 500 does not, so the result is 1. A total equal
    /// to a requirement does not count.
    /// </summary>
    public byte CalcRankUpValue(byte byItemRank,long i64RankExpTotal)
    {
        byte byRankUpValue = 0;

        for (int i = 0; i < m_ListItem_RankUp.Count; ++i)
        {
            if (m_ListItem_RankUp[i].byItemRank < byItemRank)
            {
                continue;
            }

            if ( m_ListItem_RankUp[i].i64Need_Enchant_TotalEXP < i64RankExpTotal)
            {
                byRankUpValue++;                
            }
        }

        return byRankUpValue;
    }
}

/////////////////////////////////////////////////////////////////////////////////
public class TableItem_RankUp : NrTSingleton<TableItem_RankUp>
{
    bool _isLoaded = false;

    /// <summary>
    /// Maps each quality level to its rank rows. It is not cleared before parsing; the _isLoaded
    /// guard limits it to a single parse.
    /// </summary>
    Dictionary<int, Item_RankUp> m_DicItem_RankUp = new Dictionary<int, Item_RankUp>();
    
    private TableItem_RankUp()
    {
    }

    void CommonParse(NDataReader dr)
    {
        if (!dr.BeginSection("[Table]"))
        {
            return;
        }

        foreach (var row in dr)
        {
            NrTableItem_RankUp _TableItem_RankUp = new NrTableItem_RankUp();
            _TableItem_RankUp.SetData(row);

            if (m_DicItem_RankUp.ContainsKey(_TableItem_RankUp.i32QualityLevel) == false)
            {
                Item_RankUp _Item_RankUp = new Item_RankUp();
                m_DicItem_RankUp.Add(_TableItem_RankUp.i32QualityLevel, _Item_RankUp);
            }

            m_DicItem_RankUp[_TableItem_RankUp.i32QualityLevel].Add(_TableItem_RankUp);
        }
    }

    public void LoadTXT(string strRootPath, string filepath)
    {
        if( _isLoaded )
        {
            return;
        }
        NDataReader txt = new NDataReader();
        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref txt))
        {
            CommonParse(txt);
        }

        // Set even when the file could not be read, so a failed load is not retried.
        _isLoaded = true;
    }

    /// <summary>
    /// Returns the group's own list, so a caller that changes it changes the table.
    /// </summary>
    public List<NrTableItem_RankUp> GetListItem_RankUp(int i32QualityLevel)
    {
        if (false == m_DicItem_RankUp.ContainsKey(i32QualityLevel))
        {
            return null;
        }

        return m_DicItem_RankUp[i32QualityLevel].GetListItem_RankUp();
    }

    public NrTableItem_RankUp GetItem_RankUp(int i32QualityLevel, byte byRank)
    {
        if (false == m_DicItem_RankUp.ContainsKey(i32QualityLevel))
        {
            return null;
        }

        return m_DicItem_RankUp[i32QualityLevel].GetItem_RankUp(byRank);
    }   

    public byte CalcRankUpValue(int i32QualityLevel, byte byItemRank,long i64RankExpTotal)
    {
        if (false == m_DicItem_RankUp.ContainsKey(i32QualityLevel))
        {
            return 0;
        }

        return m_DicItem_RankUp[i32QualityLevel].CalcRankUpValue(byItemRank, i64RankExpTotal);
    }
}
