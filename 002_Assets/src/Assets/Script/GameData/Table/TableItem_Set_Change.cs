/*
 * Loads one cost row per item grade, each holding a needed item, its count and a gold amount, and
 * returns it by grade. LoadTXT parses once, and any grade without a row returns null.
 */
using UnityEngine;
using System.Collections.Generic;

using foundation;
using Teldetec.Memory;
using ValtaNix;
/////////////////////////////////////////////////////////////////////////////////
public class NrTableItem_Set_Change
{
    public byte byGrade;                // 해당 등급
    public int i32NeedItemUnique;       // 필요 새로운 종류 아이템 고유번호
    public long i64NeedItemNum ;         // 필요 새로운 종류 재화 필요 개수 (아이템)
    public long i64NeedGold;             // 필요 금액

    public NrTableItem_Set_Change()
    {
    }

    public void SetData(NDataReader.Row row)
    {
        // Columns 0 to 3 map by position to grade, needed item unique, item count and gold.
        row.GetColumn(0, ref byGrade);
        row.GetColumn(1, out i32NeedItemUnique);
        row.GetColumn(2, ref i64NeedItemNum);
        row.GetColumn(3, ref i64NeedGold);
    }
}
/////////////////////////////////////////////////////////////////////////////////
public class TableItem_Set_Change : NrTSingleton<TableItem_Set_Change>
{
    bool _isLoaded = false;

    /// <summary>
    /// Maps each grade to its cost row; byte keys limit grades to 0 to 255.
    /// </summary>
    Dictionary<byte, NrTableItem_Set_Change> m_DicItem_Set_Change = new Dictionary<byte, NrTableItem_Set_Change>();
   
  
  private TableItem_Set_Change()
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
             NrTableItem_Set_Change _TableItem_Set_Change = new NrTableItem_Set_Change();
             _TableItem_Set_Change.SetData(row);

             // When a grade repeats, the first row stays and later rows are ignored without a log.
             if (m_DicItem_Set_Change.ContainsKey(_TableItem_Set_Change.byGrade) == false)//  어차피 한 패턴당 한 줄
             {                
                 m_DicItem_Set_Change.Add(_TableItem_Set_Change.byGrade, _TableItem_Set_Change);
             }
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
        // Set even if reading failed, so a second call does not parse again.
        _isLoaded = true;
    }

    public NrTableItem_Set_Change GetItem_Set_Change(byte byGrade)
    {
        if (m_DicItem_Set_Change.ContainsKey(byGrade) == false)
        {
            return null;
        }

        return m_DicItem_Set_Change[byGrade];
    }
}
