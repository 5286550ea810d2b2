using UnityEngine;
using ValtaNix;

/// <summary>One building of the agit (ndt/agit/agit_building_info): its type, the text of its name, its highest
/// level, the bundle its model is in (one object a level) and where the camera stands to show its upgrade.</summary>
public class NrTableAgit_Building_Info
{
	public byte byBuildingType = 0;
	public string strTextGroupType = string.Empty;
	public string strTextNameKey = string.Empty;
	public byte byMaxLevel = 0;
	public string strBundleName = string.Empty;
	public Vector3 v3UpgradeCamPos = Vector3.zero;
	public Vector3 v3UpgradeCamRot = Vector3.zero;

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, ref byBuildingType);
		row.GetColumn(i++, ref strTextGroupType);
		row.GetColumn(i++, ref strTextNameKey);
		row.GetColumn(i++, ref byMaxLevel);
		row.GetColumn(i++, ref strBundleName);
		v3UpgradeCamPos = ReadVector3(row, ref i);
		v3UpgradeCamRot = ReadVector3(row, ref i);
	}

	static Vector3 ReadVector3(NDataReader.Row row, ref int i)
	{
		float x = 0f, y = 0f, z = 0f;
		row.GetColumn(i++, ref x);
		row.GetColumn(i++, ref y);
		row.GetColumn(i++, ref z);
		return new Vector3(x, y, z);
	}
}
