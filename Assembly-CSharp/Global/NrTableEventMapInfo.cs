using UnityEngine;
using ValtaNix;

/// <summary>One map of the event cut-scenes (ndt/event/eventmapinfo): its map id, the bundle the map is in and where
/// the camera stands on it (position, rotation as euler angles, field of view; zero keeps the camera's own).</summary>
public class NrTableEventMapInfo
{
	public int MapID = 0;
	public string MapBundlePath = string.Empty;
	public Vector3 Camera_Position = Vector3.zero;
	public Quaternion Camera_Rotation = Quaternion.identity;
	public float Camera_FOV = 0f;

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, ref MapID);
		row.GetColumn(i++, ref MapBundlePath);
		Camera_Position = ReadVector3(row, ref i);
		Vector3 euler = ReadVector3(row, ref i);
		Camera_Rotation = Quaternion.Euler(euler);
		row.GetColumn(i++, ref Camera_FOV);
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
