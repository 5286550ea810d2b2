/*
 * Reads an option change cost table with one row per item grade and serves it by grade. Each row
 * gives a needed item unique and three item counts. `TableItem_Option_Change` loads the file once,
 * keeps the first row seen for each grade, and returns null for a grade that has no row.
 */
using foundation;
using ValtaNix;
using System.Collections.Generic;
using UnityEngine;

public partial class NrTableItem_Option_Change
{
    public byte byItemGrade;
    public int i32ItemUnique_Need;
    /// <summary>
    /// Three fixed slots, which `SetData` fills from the three cost columns in order 1, 2, 3.
    /// </summary>
    public long[] i64ItemNum_Need = new long[3];

    public NrTableItem_Option_Change()
    {
    }

    public void SetData(NDataReader.Row row)
    {
        row.GetColumn((int)NrTableItem_Option_Change.eCOLUMN.eGrade, ref byItemGrade);
        row.GetColumn((int)NrTableItem_Option_Change.eCOLUMN.eEnhanceItem, out i32ItemUnique_Need);
        row.GetColumn((int)NrTableItem_Option_Change.eCOLUMN.eCost_DeriginItemNum_1, ref i64ItemNum_Need[0]);
        row.GetColumn((int)NrTableItem_Option_Change.eCOLUMN.eCost_DeriginItemNum_2, ref i64ItemNum_Need[1]);
        row.GetColumn((int)NrTableItem_Option_Change.eCOLUMN.eCost_DeriginItemNum_3, ref i64ItemNum_Need[2]);
    }
}

public class TableItem_Option_Change : NrTSingleton<TableItem_Option_Change>
{
    private bool _isLoaded = false;

    Dictionary<byte, NrTableItem_Option_Change> m_DicItemOptionChange = new Dictionary<byte, NrTableItem_Option_Change>();


    /// <summary>
    /// 생성자.
    /// </summary>
    private TableItem_Option_Change()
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
            NrTableItem_Option_Change data = new NrTableItem_Option_Change();
            data.SetData(row);

            // A later row with a grade already stored is ignored, so the first row for each grade
            // wins and no duplicate key error is raised.
            if (!m_DicItemOptionChange.ContainsKey(data.byItemGrade))
            {
                m_DicItemOptionChange.Add(data.byItemGrade, data);
            }
        }
    }

    /// <summary>
    /// TXT 로드.
    /// </summary>
    public void LoadTXT(string strRootPath, string filepath)
    {
        // Only the first call clears and loads; after that the stored rows stay as they are.
        if (_isLoaded)
        {
            return;
        }
        m_DicItemOptionChange.Clear();

        NDataReader dr = new NDataReader();
        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
        {
            CommonParse(dr);
        }
        _isLoaded = true;
    }

    /// <summary>
    /// Returns null when the table has no row for this grade.
    /// </summary>
    public NrTableItem_Option_Change GetItem_Option_Change(byte byItemGrade)
    {
        if (!m_DicItemOptionChange.ContainsKey(byItemGrade))
        {
            return null;
        }

        return m_DicItemOptionChange[byItemGrade];
    }
}
