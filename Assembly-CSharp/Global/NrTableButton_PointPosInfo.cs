using ValtaNix;

/// <summary>One row of ndt/map/battle_point_button_pos: the button index (column 0; no script reads its other columns).</summary>
public class NrTableButton_PointPosInfo
{
	public int i32Index = 0;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref i32Index);
	}
}
