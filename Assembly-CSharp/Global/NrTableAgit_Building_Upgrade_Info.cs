using ValtaNix;

/// <summary>One level of an agit building (ndt/agit/agit_building_upgrade): the building type, the level and how long
/// the upgrade to it takes.</summary>
public class NrTableAgit_Building_Upgrade_Info
{
	public byte byBuildingType = 0;
	public byte byLevel = 0;
	public long i64Upgrade_Time_Second = 0;

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, ref byBuildingType);
		row.GetColumn(i++, ref byLevel);
		row.GetColumn(i++, ref i64Upgrade_Time_Second);
	}
}
