/*
 * Fills one bonus row from its ten columns. The two '&'-separated item lists become short arrays,
 * and the two date columns become DateTime values.
 */
using System;
using ValtaNix;

/// <summary>Reads one row of item/store_purchasing_bonus: lists and date parts are '&amp;' separated, as in item_store.</summary>
public partial class NrTableStore_Purchasing_Bonus
{
	public void SetData(NDataReader.Row row)
	{
		string temp = string.Empty;
		row.GetColumn(0, ref BonusIndex);
		row.GetColumn(1, ref temp);
		PurchasingItem_Index = ShortList(temp);
		// temp is emptied before each text column, so a column that leaves it unwritten reads as
		// empty text rather than as the previous column's text.
		temp = string.Empty;
		row.GetColumn(2, ref temp);
		PurchasingItem_Count = ShortList(temp);
		row.GetColumn(3, ref Image_Path);
		row.GetColumn(4, ref BonusItem_Index);
		row.GetColumn(5, ref BonusItem_Count);
		temp = string.Empty;
		row.GetColumn(6, ref temp);
		StartDate = Date(temp);
		temp = string.Empty;
		row.GetColumn(7, ref temp);
		EndDate = Date(temp);
		row.GetColumn(8, ref IsEnable);
		row.GetColumn(9, ref ScheduleType);
	}

	static short[] ShortList(string text)
	{
		if (string.IsNullOrEmpty(text))
			return new short[0];
		string[] parts = text.Split('&');
		short[] values = new short[parts.Length];
		for (int i = 0; i < parts.Length; ++i)
			short.TryParse(parts[i], out values[i]);
		return values;
	}

	static DateTime Date(string text)
	{
		string[] parts = text.Split('&');
		// Any other part count gives DateTime.MinValue. With the right count, a part that is not a
		// number, or a value out of range for DateTime, throws.
		if (parts.Length != (int)eDT_FIELD.MAX)
			return DateTime.MinValue;
		return new DateTime(int.Parse(parts[(int)eDT_FIELD.YEAR]), int.Parse(parts[(int)eDT_FIELD.MONTH]), int.Parse(parts[(int)eDT_FIELD.DAY]),
			int.Parse(parts[(int)eDT_FIELD.HOUR]), int.Parse(parts[(int)eDT_FIELD.MIN]), int.Parse(parts[(int)eDT_FIELD.SEC]));
	}
}
