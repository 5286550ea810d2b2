using UnityEngine;
using ValtaNix;

/// <summary>A row of buildinfo: a building of the lobby (key iUnique), its place, name text and picture.</summary>
public class NrTableBuildInfo
{
	public int iUnique = 0;
	public int iPositionIndex = 0;
	public string strBuildingNameTextKey = string.Empty;
	public string strTexture = string.Empty;
	public Vector3 ButtonPosition = Vector3.zero;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref iUnique);
		row.GetColumn(1, ref iPositionIndex);
		row.GetColumn(2, ref strBuildingNameTextKey);
		row.GetColumn(3, ref strTexture);
		row.GetColumn(4, ref ButtonPosition.x);
		row.GetColumn(5, ref ButtonPosition.y);
	}
}
