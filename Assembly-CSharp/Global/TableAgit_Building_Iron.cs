/// <summary>The agit's iron building levels (ndt/agit/agit_building_iron).</summary>
public class TableAgit_Building_Iron : TableAgit_Building_Production<TableAgit_Building_Iron, NrTableAgit_Building_Iron>
{
	private TableAgit_Building_Iron()
	{
	}

	/// <summary>
	/// Looks the level row up by building type and level through the base class's packed key, and
	/// returns null when there is none.
	/// </summary>
	public NrTableAgit_Building_Iron GetAgit_Building_Iron(byte byBuildingType, byte byLevel)
	{
		return Get(byBuildingType, byLevel);
	}
}
