using ValtaNix;

/// <summary>One row of ndt/map/wall_pos_info: the wall index (column 0; no script reads its other columns).</summary>
public class NrTableWallPosInfo
{
	public int i32WallIndex = 0;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref i32WallIndex);
	}
}
