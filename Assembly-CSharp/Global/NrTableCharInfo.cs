/*
 * Holds one character row: SetData reads each column at its eCOLUMN index and takes most of them
 * straight into fields. List and color columns are read as text, split on ';' and parsed, either
 * into fixed skill slots, into a list by _ParseShorts, or into a Color by _ParseColor. The query
 * methods test the attribute mask, the byte flags and groups of enemy kinds, and the name builders
 * format sprite and bundle names from loaded fields. _CharAniInfo is not filled here and is null
 * until assigned elsewhere.
 */
using System.Collections.Generic;
using Teldetec.COMMON;
using UnityEngine;
using ValtaNix;

/// <summary>A row of charinfo: one character (hero, monster, summon, NPC), key siUnique (the char kind).</summary>
public class NrTableCharInfo
{
	/// <summary>
	/// A member's integer value is the column index read, from eUnique = 0 through eDefaultRimColor
	/// = 23 to eHeroViewSize = 42; inserting or reordering members shifts every later column.
	/// </summary>
	public enum eCOLUMN
	{
		eUnique,
		eCharKey,
		eName,
		eTypeName,
		eCharNameKey,
		eKeyName,
		eGrade,
		eCharType,
		eEnemyKind,
		eWeaponType,
		eElementType,
		eOccupational,
		eAttackStat,
		eProjectorType,
		eCharAtb,
		eLeader,
		eCloseRange,
		eScale,
		eCapsuleRadius,
		eAttackrange,
		eAttackAreaScale,
		eAttackAspectRation,
		eTargetCollectRange,
		eDefaultRimColor,
		eDefaultRimPower,
		eShotRimColor,
		eSkillUnique,
		eCombination_SkillUnique,
		eBossSkillUnique,
		eBulletUnique,
		eRootAniKey,
		eAiPattern,
		eMonTypeID,
		eGetHero,
		eHeroRarity,
		ePotential_Point,
		eModelpath,
		ePortraitpath,
		eillustpath,
		eFaceBoxPath,
		eSkillTreeGroup,
		eHeroRace,
		eHeroViewSize,
	}

	public int siUnique;
	public string charKey = string.Empty;
	public string strName = string.Empty;
	public string szTypeName = "charinfo";
	public string szCharNameKey = string.Empty;
	public string szKeyName = string.Empty;
	public byte iGrade;
	public eCharType eChartype = eCharType.None;
	public eEnemyKind eEnemyKind = eEnemyKind.None;
	public eWEAPON_TYPE eWeaponType = eWEAPON_TYPE.WEAPON_NONE;
	public eElementType ElementType = eElementType.NONE;
	public eOccupational Occupational = eOccupational.NONE;
	public eAttack_Stat eAttackStat = eAttack_Stat.STR;
	public ProjectorType eProjectorType = ProjectorType.NONE;
	public long i64CharAtb;
	public byte byLeader;
	public byte byCloseRange;
	public float fScale = 1f;
	public float fCapsuleRadius;
	public float fAttackrange;
	public float fAttackAreaScale;
	public float fAttackAspectRation;
	public float fTargetCollectRange;
	public Color colorDefaultRim = Color.white;
	public float fDefaultRimPower;
	public Color colorShotRim = Color.white;
	/// <summary>
	/// Sized by SkillIndex.MAX and zero-filled, so slots the column does not reach read as 0.
	/// </summary>
	public short[] i16SkillUnique = new short[(int)SkillIndex.MAX];
	public short[] i16Combination_SkillUnique = new short[(int)eCOMBINATION_SKILL_INDEX.MAX];
	/// <summary>
	/// Replaced by a new list whenever the boss skill column is read, rather than added to.
	/// </summary>
	public List<short> BossSkillUnique = new List<short>();
	public int siBulletUnique;
	public int siRootAniKey;
	public short ai_pattern;
	public int mon_typeid;
	public int i32GetHero;
	public int i32HeroRarity;
	public int i32Potential_Point;
	public string szModelpath = string.Empty;
	public string szPortraitpath = string.Empty;
	public string szillustpath = string.Empty;
	public string szFaceBoxPath = string.Empty;
	public string szSkillTreeGroup = "none";
	public COMMON_Type.eHERORACE eHeroRace = COMMON_Type.eHERORACE.OTHERS;
	public COMMON_Type.eHERO_VIEW_SIZE eHeroViewSize = COMMON_Type.eHERO_VIEW_SIZE.NORMAL;

	/// <summary>The character's animations, joined by TableCharInfo.LoadAniInfo.</summary>
	public NrTableCharAniInfo _CharAniInfo;

	public void SetData(NDataReader.Row row)
	{
		// One buffer serves the four text columns, and each is parsed only when its GetColumn call
		// returns true, so a column that is not read leaves the field's earlier value in place.
		string strTemp = string.Empty;
		row.GetColumn((int)eCOLUMN.eUnique, ref siUnique);
		row.GetColumn((int)eCOLUMN.eCharKey, ref charKey);
		row.GetColumn((int)eCOLUMN.eName, ref strName);
		row.GetColumn((int)eCOLUMN.eTypeName, ref szTypeName);
		row.GetColumn((int)eCOLUMN.eCharNameKey, ref szCharNameKey);
		row.GetColumn((int)eCOLUMN.eKeyName, ref szKeyName);
		row.GetColumn((int)eCOLUMN.eGrade, ref iGrade);
		row.GetColumn((int)eCOLUMN.eCharType, ref eChartype);
		row.GetColumn((int)eCOLUMN.eEnemyKind, ref eEnemyKind);
		row.GetColumn((int)eCOLUMN.eWeaponType, ref eWeaponType);
		row.GetColumn((int)eCOLUMN.eElementType, ref ElementType);
		row.GetColumn((int)eCOLUMN.eOccupational, ref Occupational);
		row.GetColumn((int)eCOLUMN.eAttackStat, ref eAttackStat);
		row.GetColumn((int)eCOLUMN.eProjectorType, ref eProjectorType);
		row.GetColumn((int)eCOLUMN.eCharAtb, ref i64CharAtb);
		row.GetColumn((int)eCOLUMN.eLeader, ref byLeader);
		row.GetColumn((int)eCOLUMN.eCloseRange, ref byCloseRange);
		row.GetColumn((int)eCOLUMN.eScale, ref fScale);
		row.GetColumn((int)eCOLUMN.eCapsuleRadius, ref fCapsuleRadius);
		row.GetColumn((int)eCOLUMN.eAttackrange, ref fAttackrange);
		row.GetColumn((int)eCOLUMN.eAttackAreaScale, ref fAttackAreaScale);
		row.GetColumn((int)eCOLUMN.eAttackAspectRation, ref fAttackAspectRation);
		row.GetColumn((int)eCOLUMN.eTargetCollectRange, ref fTargetCollectRange);
		// The current color is passed as the fallback, so a column with fewer than three parts
		// keeps the current color, which is white on a fresh object.
		if (row.GetColumn((int)eCOLUMN.eDefaultRimColor, ref strTemp))
			colorDefaultRim = _ParseColor(strTemp, colorDefaultRim);
		row.GetColumn((int)eCOLUMN.eDefaultRimPower, ref fDefaultRimPower);
		if (row.GetColumn((int)eCOLUMN.eShotRimColor, ref strTemp))
			colorShotRim = _ParseColor(strTemp, colorShotRim);
		if (row.GetColumn((int)eCOLUMN.eSkillUnique, ref strTemp))
		{
			// one skill a slot (SkillIndex), as the hero screens and battle read them; 0 where the character has none
			string[] slots = strTemp.Split(';');
			// Stops at the shorter of the text and the array: with "101;102" only slots 0 and 1
			// are written, and entries past the array are ignored. short.TryParse writes 0 on
			// failure, so an empty or non-numeric entry clears its slot to 0 while later entries
			// keep their own slots.
			for (int i = 0; i < slots.Length && i < i16SkillUnique.Length; ++i)
				short.TryParse(slots[i].Trim(), out i16SkillUnique[i]);
		}
		if (row.GetColumn((int)eCOLUMN.eCombination_SkillUnique, ref strTemp))
		{
			// one skill a weapon's slot (eCOMBINATION_SKILL_INDEX); 0 where the character has none
			string[] slots = strTemp.Split(';');
			// Same slot rule as the skill column, bounded by eCOMBINATION_SKILL_INDEX.MAX.
			for (int i = 0; i < slots.Length && i < i16Combination_SkillUnique.Length; ++i)
				short.TryParse(slots[i].Trim(), out i16Combination_SkillUnique[i]);
		}
		if (row.GetColumn((int)eCOLUMN.eBossSkillUnique, ref strTemp))
			BossSkillUnique = _ParseShorts(strTemp);
		row.GetColumn((int)eCOLUMN.eBulletUnique, ref siBulletUnique);
		row.GetColumn((int)eCOLUMN.eRootAniKey, ref siRootAniKey);
		row.GetColumn((int)eCOLUMN.eAiPattern, ref ai_pattern);
		row.GetColumn((int)eCOLUMN.eMonTypeID, ref mon_typeid);
		row.GetColumn((int)eCOLUMN.eGetHero, ref i32GetHero);
		row.GetColumn((int)eCOLUMN.eHeroRarity, ref i32HeroRarity);
		row.GetColumn((int)eCOLUMN.ePotential_Point, ref i32Potential_Point);
		row.GetColumn((int)eCOLUMN.eModelpath, ref szModelpath);
		row.GetColumn((int)eCOLUMN.ePortraitpath, ref szPortraitpath);
		row.GetColumn((int)eCOLUMN.eillustpath, ref szillustpath);
		row.GetColumn((int)eCOLUMN.eFaceBoxPath, ref szFaceBoxPath);
		row.GetColumn((int)eCOLUMN.eSkillTreeGroup, ref szSkillTreeGroup);
		row.GetColumn((int)eCOLUMN.eHeroRace, ref eHeroRace);
		row.GetColumn((int)eCOLUMN.eHeroViewSize, ref eHeroViewSize);
	}

	/// <summary>A list column: numbers separated by ';' (an empty column or "0" gives none).</summary>
	static List<short> _ParseShorts(string strValue)
	{
		List<short> list = new List<short>();
		string[] parts = strValue.Split(';');
		for (int i = 0; i < parts.Length; ++i)
		{
			short value;
			// Entries are trimmed first, so "12; 0;x;15" yields [12, 15], and an empty column
			// yields an empty list.
			if (short.TryParse(parts[i].Trim(), out value) && value != 0)
				list.Add(value);
		}
		return list;
	}

	/// <summary>A color column: "r;g;b" or "r;g;b;a", each 0..1.</summary>
	static Color _ParseColor(string strValue, Color defaultColor)
	{
		string[] parts = strValue.Split(';');
		// Text with fewer than three parts, such as "" or "1;0.5", returns the fallback unchanged.
		if (parts.Length < 3)
			return defaultColor;
		// Alpha starts at 1, so "1;0.5;0" gives (1, 0.5, 0, 1). Parts after the fourth are
		// ignored, and an unparsable part becomes 0. InvariantCulture makes '.' the decimal mark
		// whatever the device culture.
		float[] v = new float[4] { 0f, 0f, 0f, 1f };
		for (int i = 0; i < parts.Length && i < 4; ++i)
			float.TryParse(parts[i].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v[i]);
		return new Color(v[0], v[1], v[2], v[3]);
	}

	public bool IsCharAtb(long i64Atb)
	{
		// True when any bit of the argument is also set in i64CharAtb; an argument of 0 always
		// gives false.
		return (i64CharAtb & i64Atb) != 0;
	}

	public bool IsLeader()
	{
		return byLeader != 0;
	}

	public bool IsCloseRange()
	{
		return byCloseRange != 0;
	}

	public bool IsBoss()
	{
		// Four enemy kinds count as bosses, middle bosses included.
		return eEnemyKind == eEnemyKind.MiddleBoss || eEnemyKind == eEnemyKind.Boss || eEnemyKind == eEnemyKind.WeekBoss || eEnemyKind == eEnemyKind.WorldBoss;
	}

	public bool IsSummonType()
	{
		// Three summon kinds count here.
		return eEnemyKind == eEnemyKind.Summon || eEnemyKind == eEnemyKind.Summon_Detect || eEnemyKind == eEnemyKind.Summon_Unbeatable;
	}

	/// <summary>The grade star sprite; grade 0 means the character's own grade.</summary>
	public string GetGradeSpriteName(byte byGrade = 0)
	{
		// A grade of 0 falls back to iGrade: byGrade 0 with iGrade 4 gives "Win_I_WorrGradeS4",
		// while a resulting grade of 0 or above 9 gives "Win_T_Empty".
		int grade = byGrade == 0 ? iGrade : byGrade;
		if (0 >= grade || grade > 9)
			return "Win_T_Empty";
		return string.Format("Win_I_WorrGradeS{0}", grade);
	}

	/// <summary>The bundle of the character's illustration; an expression other than none takes "_expression" after the path
	/// (the lower half is "{path}_under", see HeroMessagePortrait).</summary>
	public string GetillustTextrurePath(Char_Define.ePortraitExpression expression)
	{
		// With szillustpath "a/b" and none, the name is "a/b" followed by the platform postfix and
		// ".assetbundle"; any other expression inserts "_" and the enum member's name before the
		// postfix.
		if (expression == Char_Define.ePortraitExpression.none)
			return string.Format("{0}{1}.assetbundle", szillustpath, TsPlatform.GetPlatformPostfix());
		return string.Format("{0}_{1}{2}.assetbundle", szillustpath, expression.ToString(), TsPlatform.GetPlatformPostfix());
	}
}
