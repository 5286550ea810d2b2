/*
 * Turns each row of an option group table into a `NrTableItem_OptionGroup`, whose min and max are
 * scaled into the stored integer form by `TableItem_Option_Type`. Rows sharing an
 * `OptionGroupUnique` are gathered into one `Item_OptionGroup`, which keeps a running sum of the
 * rows' `Probability` weights for weighted random picks. `TableItem_OptionGroup` loads the table
 * once and keys the groups by `OptionGroupUnique`. Its getters return null for an unknown group
 * and otherwise pass the call to that group: a weighted random pick, the first entry, the whole
 * list or a lookup by option type.
 */
using foundation;
using Teldetec.COMMON;
using ValtaNix;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class NrTableItem_OptionGroup
{
    public long OptionGroupUnique;
    public eItemOption_Type eItemOptionType;
    public int Probability = 0;
    public int valueMin = 0;
    public int valueMax = 0;

    public NrTableItem_OptionGroup()
    {
    }

    public void SetData(NDataReader.Row row)
    {
        // `fvalueMin` and `fvalueMax` hold the raw table floats before they are scaled into the
        // int fields.
        string strTypeCode = string.Empty;
        float fvalueMin = 0, fvalueMax = 0;

        row.GetColumn((int)NrTableItem_OptionGroup.eCOLUMN.eOptionGroupUnique, ref OptionGroupUnique);
        row.GetColumn((int)NrTableItem_OptionGroup.eCOLUMN.eOption_Type, ref strTypeCode);
        // The type code text is mapped to the enum by `TableManager`; `CommonParse` later rejects
        // results outside NONE..MAX.
        eItemOptionType = NrTSingleton<TableManager>.Instance.GetItemOptionTypeByString(strTypeCode);
        row.GetColumn((int)NrTableItem_OptionGroup.eCOLUMN.eProbability, out Probability);
        row.GetColumn((int)NrTableItem_OptionGroup.eCOLUMN.eMinValue, ref fvalueMin);
        // Scaling depends on the option type: for AddATK a table value of 1.5 is stored as 15,
        // while for Critical it is truncated to 1.
        valueMin = NrTSingleton<TableItem_Option_Type>.Instance.GetCalcValueByItemOptionType(eItemOptionType, fvalueMin);
        row.GetColumn((int)NrTableItem_OptionGroup.eCOLUMN.eMaxValue, ref fvalueMax);
        valueMax = NrTSingleton<TableItem_Option_Type>.Instance.GetCalcValueByItemOptionType(eItemOptionType, fvalueMax);
    }

    /// <summary>
    /// The result is in the stored integer scale, the same as `valueMin` and `valueMax`, not in the
    /// table's float scale.
    /// </summary>
    public int GetRandValue()
    {
        return NrTSingleton<clRandom>.Instance.GetRandomMin_Max(valueMin, valueMax);
    }
}

/// <summary>
/// Holds the options of one group, with no two entries of the same option type, together with the
/// sum of their weights.
/// </summary>
public class Item_OptionGroup
{
    /// <summary>
    /// Sum of `Probability` over the accepted entries only, kept in step by `Add`;
    /// `GetItem_OptionGroup` draws against it.
    /// </summary>
    int i32TotalProbability = 0;
    private List<NrTableItem_OptionGroup> _ListItem_OptionGroup = new List<NrTableItem_OptionGroup>();

    public Item_OptionGroup()
    {
    }

    /// <summary>
    /// An entry whose option type is already in the group is logged and dropped, so it adds nothing
    /// to the list or to the total weight.
    /// </summary>
    public void Add(NrTableItem_OptionGroup _Item_OptionGroup)
    {
        for (int i = 0; i < _ListItem_OptionGroup.Count; i++)
        {
            if (_ListItem_OptionGroup[i].eItemOptionType == _Item_OptionGroup.eItemOptionType)
            {
                Debug.LogError("TableItem_OptionGroup Fail OptionGroupUnique : " + _Item_OptionGroup.OptionGroupUnique + " OptionTypeCode:" + _Item_OptionGroup.eItemOptionType);
                return;
            }
        }

        _ListItem_OptionGroup.Add(_Item_OptionGroup);
        i32TotalProbability += _Item_OptionGroup.Probability;
    }

    public NrTableItem_OptionGroup GetItem_OptionGroup()
    {
        // Weighted pick. For example, with weights 30 and 70 the total is 100: a draw up to 30
        // returns the first entry, and a draw from 31 to 100 returns the second. A weight-0 first
        // entry is still returned on a draw of 0.
        int ProbabilityRand = NrTSingleton<clRandom>.Instance.GetRandomMin_Max(0, i32TotalProbability);
        int Prob = 0;
        for (int i = 0; i < _ListItem_OptionGroup.Count; i++)
        {
            Prob += _ListItem_OptionGroup[i].Probability;
            if(Prob >= ProbabilityRand)
            {
                return _ListItem_OptionGroup[i];
            }
        }

        // Reached when the group is empty or the drawn number is greater than the summed weights.
        return null;
    }

    public NrTableItem_OptionGroup GetItem_OptionGroup_First()
    {
        if (_ListItem_OptionGroup.Count <= 0)
            return null;

        return _ListItem_OptionGroup[0];
    }

    /// <summary>
    /// Returns the internal list itself, so a caller that changes it changes the group, and
    /// `i32TotalProbability` is not updated to match.
    /// </summary>
    public List<NrTableItem_OptionGroup> GetListItem_OptionGroup()
    {
        return _ListItem_OptionGroup;
    }

    /// <summary>
    /// Compares the option type cast to byte and returns the first match, or null when no entry has
    /// that type.
    /// </summary>
    public NrTableItem_OptionGroup GetItem_OptionGroupOptionType(byte byOptionType)
    {
        for (int i = 0; i < _ListItem_OptionGroup.Count; i++)
        {
            if((byte)_ListItem_OptionGroup[i].eItemOptionType != byOptionType)
                continue;
            return _ListItem_OptionGroup[i];
        }

        return null;
    }
}

public class TableItem_OptionGroup : NrTSingleton<TableItem_OptionGroup>
{
    private bool _isLoaded = false;

    /// <summary>
    /// Maps `OptionGroupUnique` to its group; it is filled only by `CommonParse`.
    /// </summary>
    private Dictionary<long, Item_OptionGroup> _tableItemOptionGroupList = new Dictionary<long, Item_OptionGroup>();

    /// <summary>
    /// 생성자.
    /// </summary>
    private TableItem_OptionGroup()
    {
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
            NrTableItem_OptionGroup data = new NrTableItem_OptionGroup();
            data.SetData(row);

            // A row with an option type outside NONE..MAX is logged and skipped. A row with a
            // valid type but an `OptionGroupUnique` of 0 or below is skipped without a log.
            if (data.eItemOptionType <= eItemOption_Type.NONE || data.eItemOptionType >= eItemOption_Type.MAX)
            {
                Debug.LogError("TableItem_OptionGroup Fail OptionGroupUnique : " + data.OptionGroupUnique + " OptionTypeCode:" + data.eItemOptionType);
            }
            else if (data.OptionGroupUnique > 0)
            {
                // The first row of a group creates its container, and later rows with the same
                // unique are added to it through `Item_OptionGroup.Add`.
                if (!_tableItemOptionGroupList.ContainsKey(data.OptionGroupUnique))
                {
                    Item_OptionGroup _Item_OptionGroup = new Item_OptionGroup();
                    _tableItemOptionGroupList.Add(data.OptionGroupUnique, _Item_OptionGroup);
                }

                _tableItemOptionGroupList[data.OptionGroupUnique].Add(data);
            }
        }
    }

    /// <summary>
    /// TXT 로드.
    /// </summary>
    public void LoadTXT(string strRootPath, string filepath)
    {
        // Only the first call loads; later calls keep the existing groups.
        if (_isLoaded)
        {
            return;
        }
        _tableItemOptionGroupList.Clear();

        NDataReader dr = new NDataReader();
        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
        {
            CommonParse(dr);
        }
        _isLoaded = true;
    }

    /// <summary>
    /// Makes a new weighted draw on each call, so repeated calls for the same group can return
    /// different entries.
    /// </summary>
    public NrTableItem_OptionGroup GetItem_OptionGroup(long OptionGroupUnique)
    {
        if (!_tableItemOptionGroupList.ContainsKey(OptionGroupUnique))
            return null;

        return _tableItemOptionGroupList[OptionGroupUnique].GetItem_OptionGroup();
    }

    public NrTableItem_OptionGroup GetItem_OptionGroup_First(long OptionGroupUnique)
    {
        if (!_tableItemOptionGroupList.ContainsKey(OptionGroupUnique))
            return null;

        return _tableItemOptionGroupList[OptionGroupUnique].GetItem_OptionGroup_First();
    }

    public List<NrTableItem_OptionGroup> GetListItem_OptionGroup(long OptionGroupUnique)
    {
        if (!_tableItemOptionGroupList.ContainsKey(OptionGroupUnique))
            return null;

        return _tableItemOptionGroupList[OptionGroupUnique].GetListItem_OptionGroup();
    }

    /// <summary>
    /// `byOptionType` is compared with each entry's option type cast to byte.
    /// </summary>
    public NrTableItem_OptionGroup GetItem_OptionGroupOptionType(long OptionGroupUnique, byte byOptionType)
    {
        if (!_tableItemOptionGroupList.ContainsKey(OptionGroupUnique))
            return null;

        return _tableItemOptionGroupList[OptionGroupUnique].GetItem_OptionGroupOptionType(byOptionType);
    }
}
