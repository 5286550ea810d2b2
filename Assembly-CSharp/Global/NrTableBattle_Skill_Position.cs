/*
 * Reads one positioning row strictly in order, with a running column index that ReadVector3
 * advances by three per vector. Columns 0 and 1 hold the unique and the grade, 2–4 the camera
 * position, 5 its duration, 6–8 and 9–11 the projector start and end, 12 the angle step, and 13–27
 * the five draw positions.
 */
using System.Collections.Generic;
using UnityEngine;
using ValtaNix;

/// <summary>A row of battle_skill_position: where a skill is drawn, by skill unique and grade.</summary>
public class NrTableBattle_Skill_Position
{
	public const int DRAW_POS_COUNT = 5;

	public long siSkillUnique;
	public int siGrade;
	public Vector3 Camera_ChangePosition = Vector3.zero;
	public float Camera_ChangeDuration;
	public Vector3 Projector_StartPos = Vector3.zero;
	public Vector3 Projector_EndPos = Vector3.zero;
	public float Projector_Angle_IncreaseValue;
	public List<Vector3> RaidBossDrawPos = new List<Vector3>();

	static Vector3 ReadVector3(NDataReader.Row row, ref int i)
	{
		float x = 0f, y = 0f, z = 0f;
		row.GetColumn(i++, ref x);
		row.GetColumn(i++, ref y);
		row.GetColumn(i++, ref z);
		return new Vector3(x, y, z);
	}

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, ref siSkillUnique);
		row.GetColumn(i++, ref siGrade);
		Camera_ChangePosition = ReadVector3(row, ref i);
		row.GetColumn(i++, ref Camera_ChangeDuration);
		Projector_StartPos = ReadVector3(row, ref i);
		Projector_EndPos = ReadVector3(row, ref i);
		row.GetColumn(i++, ref Projector_Angle_IncreaseValue);
		// Add appends, so a second SetData on the same object would leave ten positions in the
		// list.
		for (int k = 0; k < DRAW_POS_COUNT; k++)
			RaidBossDrawPos.Add(ReadVector3(row, ref i));
	}
}
