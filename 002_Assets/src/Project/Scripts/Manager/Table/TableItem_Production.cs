/*
 * Parses one production recipe row: the item made, its make group, up to four material items with
 * counts, the make time in seconds, a probability, and a skill type with its display text type and
 * key. Materials come from one string column of "unique(count)" pieces joined by underscores. For
 * example, "101(3)_205(1)" fills slot 0 with 101×3 and slot 1 with 205×1, and leaves the other two
 * slots at their defaults. Faulty pieces are logged with the recipe's item unique.
 */
using foundation;
using Teldetec.COMMON;
using ValtaNix;
using System;
using UnityEngine;

public partial class NrTableItem_Production
{
    public int i32ItemUnique;
    public short i16MakeGroup;
    /// <summary>
    /// The constructor creates all four slots, so `SetData` writes into existing objects by index.
    /// </summary>
    public MaterialItem[] _MaterialItem = new MaterialItem[4];
    public long i64MakeTimeSecond;
    public int i32GetProbability;
    public eMAKE_SKILL_TYPE eMakeSkillType;
    public string strTextType = string.Empty;
    public string strTextKey = string.Empty;

    public NrTableItem_Production()
    {
        for (int i = 0; i < 4; i++)
        {
            _MaterialItem[i] = new MaterialItem();
        }
    }

    public void SetData(NDataReader.Row row)
    {
        string strTemp = string.Empty;

        row.GetColumn((int)NrTableItem_Production.eCOLUMN.eItemUnique, out i32ItemUnique);
        row.GetColumn((int)NrTableItem_Production.eCOLUMN.eMakeGroup, ref i16MakeGroup);
        row.GetColumn((int)NrTableItem_Production.eCOLUMN.eMakeItemUnique, ref strTemp);
        string[] temp = strTemp.Split('_');
        int iorder = 0;
        for (int i = 0; i < temp.Length; i++)
        {
            // Once four materials are accepted, any further pieces are ignored.
            if (iorder >= 4)
                break;
            string[] temp1 = temp[i].Split('(', ')');

            // A piece without a parenthesis is skipped. For example, an empty column splits into a
            // single empty piece.
            if (temp1.Length < 2)
                continue;

            // `int.Parse` and `long.Parse` throw `FormatException` on non-numeric text such as
            // "abc(2)".
            _MaterialItem[iorder].i32ItemUnique = int.Parse(temp1[0]);
            _MaterialItem[iorder].i64ItemNum = long.Parse(temp1[1]);

            // On a non-positive unique or count, `iorder` is not advanced, so the next good piece
            // overwrites this slot.
            if (_MaterialItem[iorder].i32ItemUnique <= 0 || _MaterialItem[iorder].i64ItemNum <= 0)
            {
                Debug.LogError("TableItem_Production Fail ItemUnique:" + i32ItemUnique);
            }
            else
            {
                // A repeated material unique is only logged; the piece still takes its slot and
                // counts toward the four.
                for (int j = 0; j < iorder; j++)
                {
                    if (_MaterialItem[j].i32ItemUnique <= 0)
                        continue;

                    if (_MaterialItem[j].i32ItemUnique == _MaterialItem[iorder].i32ItemUnique)
                    {
                        Debug.LogError("TableItem_Production Fail ItemUnique Overap :" + i32ItemUnique);
                    }
                }
                iorder++;
            }
        }
        
        row.GetColumn((int)NrTableItem_Production.eCOLUMN.eMakeTime, ref i64MakeTimeSecond);
        row.GetColumn((int)NrTableItem_Production.eCOLUMN.eRatio, out i32GetProbability);
        row.GetColumn((int)NrTableItem_Production.eCOLUMN.eSkillType, ref strTemp);
        // Lowercased before the lookup, so the skill type text's casing doesn't affect the
        // mapping.
        strTemp = strTemp.ToLower();
        eMakeSkillType = NrTSingleton<TableManager>.Instance.GetMakeSkillTypeByString(strTemp);
        row.GetColumn((int)NrTableItem_Production.eCOLUMN.eSkillType_Text, ref strTextType);
        row.GetColumn((int)NrTableItem_Production.eCOLUMN.eSkillType_Name, ref strTextKey);
    }
}
