/*
 * Loads production recipe rows and groups them by i16MakeGroup, while also keeping every row in
 * one flat list in file order. Each group is an Item_Production that rejects a repeated
 * i32ItemUnique and keeps a running weight total, which GetItem_Production uses for a weighted
 * random pick. LoadTXT must run before any lookup; until then every query returns 0, null or an
 * empty list. Lookups go by group, by item unique, or by skill type and grade through the first
 * recipe of each group.
 */
using UnityEngine;
using System.Collections.Generic;

using foundation;
using Teldetec.Memory;
using ValtaNix;

/////////////////////////////////////////////////////////////////////////////////
public class Item_Production
{
    /// <summary>
    /// Recipes of one make group in insertion order. This order decides both the cumulative walk in
    /// GetItem_Production and which row counts as first.
    /// </summary>
    List<NrTableItem_Production> _ListItem_Production = new List<NrTableItem_Production>();

    /// <summary>
    /// Sum of i32GetProbability over the rows that Add accepted; a rejected duplicate adds nothing.
    /// </summary>
    int i32TotalProbability;

    public Item_Production()
    {
    }

    public void Add(NrTableItem_Production _Item_Production)
    {
        // A repeated i32ItemUnique within the group is logged and dropped. The first row for an
        // item wins, and the weight total stays consistent with the list.
        for (int i = 0; i < _ListItem_Production.Count; ++i)
        {
            if (_ListItem_Production[i].i32ItemUnique == _Item_Production.i32ItemUnique)
            {
                Debug.LogError("TableItem_Production Fail OptionGroupUnique : " + _Item_Production.i32ItemUnique);
                return;
            }
        }

        _ListItem_Production.Add(_Item_Production);
        i32TotalProbability += _Item_Production.i32GetProbability;
    }

    public List<NrTableItem_Production> GetListItem_Production()
    {
        return _ListItem_Production;
    }

    public int GetItem_Production()
    {
        // Roll between 0 and the total weight, then walk the cumulative weights; the first row
        // whose running sum reaches the roll wins. Example: weights 30 and 70, total 100, roll 45:
        // 30 is below 45 and 100 reaches it, so the second item is returned.
        int i32Temp_Probability = NrTSingleton<Teldetec.COMMON.clRandom>.Instance.GetRandomMin_Max(0, i32TotalProbability);

        int i32Probability = 0;
        for (int i = 0; i < _ListItem_Production.Count; ++i)
        {
            i32Probability += _ListItem_Production[i].i32GetProbability;

            if (i32Probability >= i32Temp_Probability)
            {
                return _ListItem_Production[i].i32ItemUnique;
            }            
        }

        // Reached only when no running sum reaches the roll, for example in an empty group where
        // the loop never runs; 0 stands for no item.
        return 0;
    }

    public NrTableItem_Production GetItem_Production_First()
    {
        if (_ListItem_Production.Count <= 0)
        {
            return null;
        }

        return _ListItem_Production[0];
    }
}

public class TableItem_Production : NrTSingleton<TableItem_Production>
{
    /// <summary>
    /// Maps each make group to its recipes and is filled alongside m_ListItem_Production.
    /// </summary>
    Dictionary<System.Int16, Item_Production> m_DicItem_Production = new Dictionary<System.Int16, Item_Production>();
    /// <summary>
    /// Every parsed row in file order, including rows a group rejected as duplicates, so lookups by
    /// unique still see them.
    /// </summary>
    List<NrTableItem_Production> m_ListItem_Production = new List<NrTableItem_Production>();

    /// <summary>
    /// Set after the first LoadTXT whether or not reading succeeded, so later calls do nothing.
    /// </summary>
    bool _isLoaded = false;

    private TableItem_Production()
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
            NrTableItem_Production _TableItem_Production = new NrTableItem_Production();
            _TableItem_Production.SetData(row);

            // The group is created on its first row, and later rows of the same group append to
            // it.
            if (m_DicItem_Production.ContainsKey(_TableItem_Production.i16MakeGroup) == false)
            {
                Item_Production _Item_Production = new Item_Production();
                m_DicItem_Production.Add(_TableItem_Production.i16MakeGroup, _Item_Production);
            }

            m_DicItem_Production[_TableItem_Production.i16MakeGroup].Add(_TableItem_Production);
            
            m_ListItem_Production.Add(_TableItem_Production);            
        }
    }

    public void LoadTXT(string strRootPath, string filepath)
    {
        if( _isLoaded )
        {
            return;
        }

        m_DicItem_Production.Clear();
        m_ListItem_Production.Clear();

        NDataReader txt = new NDataReader();
        if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref txt))
        {
            CommonParse(txt);
        }   
        _isLoaded = true;
    }


    public int GetItem_Production(System.Int16 i16MakeGroup)
    {
        // An unknown group returns 0, the same value a group returns when nothing is picked.
        if (m_DicItem_Production.ContainsKey(i16MakeGroup) == false)
        {
            return 0;
        }

        return m_DicItem_Production[i16MakeGroup].GetItem_Production();
    }

    /// <summary>
	/// Item에 따라 만들어 질 수 있는 제작 레시피 정보
	/// </summary>
    public NrTableItem_Production GetItem_Production_First(System.Int16 i16MakeGroup)
    {
        if (m_DicItem_Production.ContainsKey(i16MakeGroup) == false)
        {
            return null;
        }

        return m_DicItem_Production[i16MakeGroup].GetItem_Production_First();
    }
    
    /// <summary>
    /// Item 가공법 정보 ,재료 필요 아이템표를 통해 전체 루프를 돌면서 나타내기 위함이라 
    /// i16MakeGroup 드랍률 확률때문에 첫 확률나는 아이템 하나만 가지고오기 위한것은 아님
    /// by ItemProductiom
    /// </summary>
    public NrTableItem_Production GetItem_ProductionByItemUnique(System.Int32 i32ItemUniuque)
    {
        // Linear scan in file order. The first row with the unique wins, even when the same unique
        // sits in several groups.
        for (int i = 0; i < m_ListItem_Production.Count; ++i)
        {
            if (m_ListItem_Production[i].i32ItemUnique != i32ItemUniuque)
            {
                continue;
            }

            return m_ListItem_Production[i];
        }

        return null;
    }

    /// <summary>
    /// 제작 스킬 타입에 따라 아이템 가공법 정보 그룹화
	/// by MakeSkillType => TableItem_Production
    /// </summary>
    /// <param name="makeSkillType">제작 스킬 타입 (cDATA_ITEM에 정의)</param>
    /// <returns>아이템 가공법 정보</returns>
    public List<NrTableItem_Production> GetItem_ProductionsByMakingSkillType(Teldetec.COMMON.eMAKE_SKILL_TYPE makeSkillType, byte byItemGrade)
    {
        List<NrTableItem_Production> ListItemProduct = new List<NrTableItem_Production>();
        for (int i = 0; i < m_ListItem_Production.Count; ++i)
        {
            // For each row of the skill type, the group's first recipe is taken instead of the row
            // itself, and the grade filter checks that recipe's item. Several rows of one group
            // yield the same first recipe, so Contains keeps it once. Example: a group with rows A
            // and B of this skill type adds A once, provided A's item has the requested grade.
            if (m_ListItem_Production[i].eMakeSkillType == makeSkillType)
            {
                NrTableItem_Production NrTableItem = GetItem_Production_First(m_ListItem_Production[i].i16MakeGroup);
                if (NrTableItem != null)
                {                    
                    Teldetec.COMMON.ITEM_INFO Item_Info = NrTSingleton<ItemManager>.Instance.GetItemInfo(NrTableItem.i32ItemUnique);
                    // An item missing from ItemManager is skipped in the same way as a grade
                    // mismatch.
                    if (Item_Info == null || Item_Info.byItemGrade != byItemGrade)
                    {
                        continue;
                    }

                    if (!ListItemProduct.Contains(NrTableItem))
                    {
                        ListItemProduct.Add(NrTableItem);
                    }
                }
            }
        }
        
        return ListItemProduct;
    }
}
