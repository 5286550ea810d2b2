/// <summary>The agit's crystal building levels (ndt/agit/agit_building_crystal).</summary>
public class TableAgit_Building_Crystal : TableAgit_Building_Production<TableAgit_Building_Crystal, NrTableAgit_Building_Crystal>
{
	private TableAgit_Building_Crystal()
	{
	}

	/// <summary>
	/// Looks the level row up by building type and level through the base class's packed key, and
	/// returns null when there is none.
	/// </summary>
	public NrTableAgit_Building_Crystal GetAgit_Building_Crystal(byte byBuildingType, byte byLevel)
	{
		return Get(byBuildingType, byLevel);
	}
}
