/*
 * Fills one lobby NPC from a table row, reading columns 0 to 7 in order with a running counter.
 */
using UnityEngine;
using ValtaNix;

/// <summary>One NPC standing in the lobby (ndt/npcinfo): its name, model bundle, animation, place and facing.</summary>
public class NrTableNpcInfo
{
	public int i32Index = 0;
	public string enName = string.Empty;
	public string BundlePath = string.Empty;
	public Char_Define.eCharAnimationType Animation = Char_Define.eCharAnimationType.None;
	public Vector3 Position = Vector3.zero;
	public float RotationY = 0f;

	/// <summary>
	/// The method is virtual, so a derived row type may override the read.
	/// </summary>
	public virtual void SetData(NDataReader.Row row)
	{
		int col = 0;
		row.GetColumn(col++, ref i32Index);
		row.GetColumn(col++, ref enName);
		row.GetColumn(col++, ref BundlePath);
		row.GetColumn(col++, ref Animation);
		// Position is a field, not a property, so its x, y and z can be passed by ref; columns 4
		// to 6 fill them.
		row.GetColumn(col++, ref Position.x);
		row.GetColumn(col++, ref Position.y);
		row.GetColumn(col++, ref Position.z);
		row.GetColumn(col++, ref RotationY);
	}
}
