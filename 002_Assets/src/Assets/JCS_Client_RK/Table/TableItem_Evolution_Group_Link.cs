/*
 * Defines the row of the evolution group link table: the material group, the group it makes, a
 * shown list range, and a group type read from text.
 */
using UnityEngine;
using ValtaNix;
using System;
using foundation;
using Teldetec.COMMON;

public class NrTableItem_Evolution_Group_Link
{
	public short i16MaterialEvolutionGroup;
	public short i16MakeEvolutionGroup;
	public short i16ShowListGroup_Min;
	public short i16ShowListGroup_Max;
	public TableItem_Evolution_Group_Link.eGROUP_TYPE GroupType = TableItem_Evolution_Group_Link.eGROUP_TYPE.MAX;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref i16MaterialEvolutionGroup);
		row.GetColumn(2, ref i16MakeEvolutionGroup);
		row.GetColumn(3, ref i16ShowListGroup_Min);
		row.GetColumn(4, ref i16ShowListGroup_Max);
        string typeString = string.Empty;
        row.GetColumn(5, ref  typeString);
        // The type text is compared with each eGROUP_TYPE name ignoring case; text that matches no
        // name leaves GroupType at MAX.
        foreach (TableItem_Evolution_Group_Link.eGROUP_TYPE g in System.Enum.GetValues(typeof(TableItem_Evolution_Group_Link.eGROUP_TYPE)))
        {
            if (typeString.ToLower() == g.ToString().ToLower())
            {
                GroupType = g;
                break;
            }
        }
	}
}
