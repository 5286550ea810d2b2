using UnityEngine;
using ValtaNix;

/// <summary>One agit building (ndt/agit/agit_building_info): its name text, highest level and the camera of its upgrade scene.</summary>
public class NrTableAgit_Building_Info
{
	public byte byBuildingType = 0;
	public byte byMaxLevel = 0;
	public string strTextGroupType = string.Empty;
	public string strTextNameKey = string.Empty;
	public Vector3 v3UpgradeCamPos = Vector3.zero;
	public Vector3 v3UpgradeCamRot = Vector3.zero;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref byBuildingType);
		row.GetColumn(1, ref byMaxLevel);
		row.GetColumn(2, ref strTextGroupType);
		row.GetColumn(3, ref strTextNameKey);
		float x = 0f, y = 0f, z = 0f;
		row.GetColumn(4, ref x);
		row.GetColumn(5, ref y);
		row.GetColumn(6, ref z);
		v3UpgradeCamPos = new Vector3(x, y, z);
		row.GetColumn(7, ref x);
		row.GetColumn(8, ref y);
		row.GetColumn(9, ref z);
		v3UpgradeCamRot = new Vector3(x, y, z);
	}
}
