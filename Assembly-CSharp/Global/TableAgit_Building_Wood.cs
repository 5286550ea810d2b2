/// <summary>The agit's wood building levels (ndt/agit/agit_building_wood).</summary>
public class TableAgit_Building_Wood : TableAgit_Building_Production<TableAgit_Building_Wood, NrTableAgit_Building_Wood>
{
	private TableAgit_Building_Wood()
	{
	}

	/// <summary>
	/// Looks the level row up by building type and level through the base class's packed key, and
	/// returns null when there is none.
	/// </summary>
	public NrTableAgit_Building_Wood GetAgit_Building_Wood(byte byBuildingType, byte byLevel)
	{
		return Get(byBuildingType, byLevel);
	}
}
