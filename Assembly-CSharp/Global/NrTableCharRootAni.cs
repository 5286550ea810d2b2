using System.Collections.Generic;
using UnityEngine;
using ValtaNix;

/// <summary>A row of char_root_ani: where the root of a character's animation moves, key by root animation key and
/// animation name; Position holds the root's positions along the animation.</summary>
public class NrTableCharRootAni
{
	public enum eCOLUMN
	{
		eRootAniKey,
		eAniName,
		eCount,
		ePosition,
	}

	public int siRootAniKey;
	public string strAniName = string.Empty;
	public List<Vector3> Position = new List<Vector3>();

	public void SetData(NDataReader.Row row)
	{
		int count = 0;
		row.GetColumn((int)eCOLUMN.eRootAniKey, ref siRootAniKey);
		row.GetColumn((int)eCOLUMN.eAniName, ref strAniName);
		row.GetColumn((int)eCOLUMN.eCount, ref count);
		int column = (int)eCOLUMN.ePosition;
		for (int i = 0; i < count; i++)
		{
			Vector3 pos = Vector3.zero;
			row.GetColumn(column++, ref pos.x);
			row.GetColumn(column++, ref pos.y);
			row.GetColumn(column++, ref pos.z);
			Position.Add(pos);
		}
	}
}
