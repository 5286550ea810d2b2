/*
 * Holds one battle_skill_code row. SetData reads the columns in order with a running index, so
 * each GetColumn call's place decides which column it gets. The icon arrays take four ally columns
 * and then four enemy columns. The casting effect position and moving effect are read last, after
 * the icons, although their fields are declared near the top.
 */
using Teldetec.COMMON;
using ValtaNix;

/// <summary>A row of battle_skill_code: how a skill looks and what it does to whom it hits (key siBattleSkillCodeUnique).</summary>
public class NrTableBattle_Skill_Code
{
	/// <summary>
	/// Each of the two icon arrays holds this many entries and takes this many consecutive columns.
	/// </summary>
	public const int BUFF_ICON_COUNT = 4;

	public int siBattleSkillCodeUnique;
	public Char_Define.eCharAnimationType CastingAnimation;
	public string CastingEffect = string.Empty;
	public CastingEffectPos CastingEffect_Pos;
	public string CastingMoveEffect = "0";
	public string UseEffect = string.Empty;
	public string BulletEffect = string.Empty;
	public string GridEffect = string.Empty;
	public string PVPEnemyGridEffect = string.Empty;
	public string HitPointStartEffect = string.Empty;
	public string HitPointContinueEffect = string.Empty;
	public string HitPointEndEffect = string.Empty;
	public string HitCharContinueEffect = string.Empty;
	public string HitCharStateOverheadEffect = string.Empty;
	public string BuffEffect = string.Empty;
	public Char_Define.eCharAnimationType HitAnimation;
	public StateType HitCharStateType;
	public float HitCharStateTime;
	public int HitCharStateApplyEnemyGrade;
	public SkillGetOutType GetOutType;
	public float GetOutValue;
	public StateType hit_char_SpecialStatusType;
	public float hit_char_SpecialStatusTime;
	public Char_Define.eCharAnimationType hit_char_SpecialStatus_Start_Animation;
	public Char_Define.eCharAnimationType hit_char_SpecialStatus_Continue_Animation;
	public Char_Define.eCharAnimationType hit_char_SpecialStatus_End_Animation;
	public string skill_text_effect = string.Empty;
	public string[] ally_buff_icon = new string[BUFF_ICON_COUNT];
	public string[] enemy_buff_icon = new string[BUFF_ICON_COUNT];

	public void SetData(NDataReader.Row row)
	{
		// i moves on with every read; adding, removing or reordering a call shifts every later
		// column.
		int i = 0;
		row.GetColumn(i++, ref siBattleSkillCodeUnique);
		row.GetColumn(i++, ref CastingAnimation);
		row.GetColumn(i++, ref CastingEffect);
		row.GetColumn(i++, ref UseEffect);
		row.GetColumn(i++, ref BulletEffect);
		row.GetColumn(i++, ref GridEffect);
		row.GetColumn(i++, ref PVPEnemyGridEffect);
		row.GetColumn(i++, ref HitPointStartEffect);
		row.GetColumn(i++, ref HitPointContinueEffect);
		row.GetColumn(i++, ref HitPointEndEffect);
		row.GetColumn(i++, ref HitCharContinueEffect);
		row.GetColumn(i++, ref HitCharStateOverheadEffect);
		row.GetColumn(i++, ref BuffEffect);
		row.GetColumn(i++, ref HitAnimation);
		row.GetColumn(i++, ref HitCharStateType);
		row.GetColumn(i++, ref HitCharStateTime);
		row.GetColumn(i++, ref HitCharStateApplyEnemyGrade);
		row.GetColumn(i++, ref GetOutType);
		row.GetColumn(i++, ref GetOutValue);
		row.GetColumn(i++, ref hit_char_SpecialStatusType);
		row.GetColumn(i++, ref hit_char_SpecialStatusTime);
		row.GetColumn(i++, ref hit_char_SpecialStatus_Start_Animation);
		row.GetColumn(i++, ref hit_char_SpecialStatus_Continue_Animation);
		row.GetColumn(i++, ref hit_char_SpecialStatus_End_Animation);
		row.GetColumn(i++, ref skill_text_effect);
		for (int k = 0; k < BUFF_ICON_COUNT; k++)
		{
			// Each slot is first set to "none", the value it keeps wherever the read does not
			// write to it.
			ally_buff_icon[k] = "none";
			row.GetColumn(i++, ref ally_buff_icon[k]);
		}
		for (int k = 0; k < BUFF_ICON_COUNT; k++)
		{
			enemy_buff_icon[k] = "none";
			row.GetColumn(i++, ref enemy_buff_icon[k]);
		}
		// Twenty-five reads come before the icons and eight icon reads follow, so i is 33 here:
		// the casting effect position is column 33 and the moving effect column 34.
		row.GetColumn(i++, ref CastingEffect_Pos);
		row.GetColumn(i++, ref CastingMoveEffect);
	}
}
