using ValtaNix;

/// <summary>Reads one row of item/store_schedule_info, columns in the order of the fields.</summary>
public partial class NrTableStore_Schedule_Info
{
	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref i16Schedule_Index);
		row.GetColumn(1, ref DescKey);
		row.GetColumn(2, ref byMax_Buy_Count);
		row.GetColumn(3, ref i64UseCoolTime);
		row.GetColumn(4, ref schedule_type);
		row.GetColumn(5, ref limit_time);
		row.GetColumn(6, ref IsFree);
	}
}
