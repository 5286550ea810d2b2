/*
 * Fills one hero grade's base stats from a table row. SetData reads every field through its
 * eCOLUMN member, so the enum both names the columns and fixes their order. Adding a stat means
 * adding an enum member at its file position, plus a matching field and read. Each read passes the
 * field by ref, and the field's type (float, int or byte) decides how the column is read.
 */
using ValtaNix;

/// <summary>A row of hero_detail: a hero's base stats at one grade (key i32CharKind, byGrade).</summary>
public class NrTableHero_Detail
{
	/// <summary>
	/// Members run 0 to 44 in declaration order, so the reads cover 45 columns. The key is at 0 and
	/// 1, the base stats and their rises at 2 to 9, the combat rates and modifiers at 10 to 31, and
	/// the resistances at 32 to 44.
	/// </summary>
	public enum eCOLUMN
	{
		eCharKind,
		eGrade,
		eHP,
		eINC_HP,
		eATTACK,
		eINC_ATTACK,
		ePHY_DEFENSE,
		eINC_PHY_DEFENSE,
		eMAG_DEFENSE,
		eINC_MAG_DEFENSE,
		eP_Critical,
		eM_Critical,
		eP_HitRate,
		eP_EvadeRate,
		efattack_speed,
		efmove_speed,
		eAddDamage,
		eReduceHitDamage,
		eAddPhyCriDamage,
		eAddSkillCriDamage,
		eReduceCoolTime,
		eAddPhyHPDrain,
		eAddSkillHPDrain,
		eReducePhyCriHitChance,
		eReduceSkillCriHitChance,
		eIgnorePhyDefDamage,
		eIgnoreSkillDefDamage,
		eHPRegen,
		eReflectPhyDamage,
		eReflectSkillDamage,
		eReduceProblem,
		eReduceProblemTime,
		eResist_Stun,
		eResist_Sleep,
		eResist_Silence,
		eResist_Bind,
		eResist_Shock,
		eResist_Terror,
		eResist_Provoke,
		eResist_Pull,
		eResist_Knockback,
		eResist_Airborne,
		eResist_Oppression,
		eResist_Norecover,
		eResist_Debuff,
	}

	public int i32CharKind;
	public byte byGrade;
	public float HP;
	/// <summary>
	/// INC_HP is an int, while the other base stats and their INC_ rises are floats, so its column
	/// is read as a whole number.
	/// </summary>
	public int INC_HP;
	public float ATTACK;
	public float INC_ATTACK;
	public float PHY_DEFENSE;
	public float INC_PHY_DEFENSE;
	public float MAG_DEFENSE;
	public float INC_MAG_DEFENSE;
	public float P_Critical;
	public float M_Critical;
	public float P_HitRate;
	public float P_EvadeRate;
	public float fattack_speed;
	public float fmove_speed;
	public float AddDamage;
	public float ReduceHitDamage;
	public float AddPhyCriDamage;
	public float AddSkillCriDamage;
	public float ReduceCoolTime;
	public float AddPhyHPDrain;
	public float AddSkillHPDrain;
	public float ReducePhyCriHitChance;
	public float ReduceSkillCriHitChance;
	public float IgnorePhyDefDamage;
	public float IgnoreSkillDefDamage;
	public float HPRegen;
	public float ReflectPhyDamage;
	public float ReflectSkillDamage;
	public float ReduceProblem;
	public float ReduceProblemTime;
	/// <summary>
	/// The resistances are ints in this order, which differs from the order of monster_detail's
	/// resistance columns.
	/// </summary>
	public int Resist_Stun;
	public int Resist_Sleep;
	public int Resist_Silence;
	public int Resist_Bind;
	public int Resist_Shock;
	public int Resist_Terror;
	public int Resist_Provoke;
	public int Resist_Pull;
	public int Resist_Knockback;
	public int Resist_Airborne;
	public int Resist_Oppression;
	public int Resist_Norecover;
	public int Resist_Debuff;

	public void SetData(NDataReader.Row row)
	{
		// Each call finds its column by enum value, not by its place in this method. Keeping the
		// calls in enum order makes a missing field easy to spot.
		row.GetColumn((int)eCOLUMN.eCharKind, ref i32CharKind);
		row.GetColumn((int)eCOLUMN.eGrade, ref byGrade);
		// Columns 2 to 9 alternate a base value and its INC_ rise: HP at 2 with INC_HP at 3,
		// ATTACK at 4 with INC_ATTACK at 5, and so on to INC_MAG_DEFENSE at 9.
		row.GetColumn((int)eCOLUMN.eHP, ref HP);
		row.GetColumn((int)eCOLUMN.eINC_HP, ref INC_HP);
		row.GetColumn((int)eCOLUMN.eATTACK, ref ATTACK);
		row.GetColumn((int)eCOLUMN.eINC_ATTACK, ref INC_ATTACK);
		row.GetColumn((int)eCOLUMN.ePHY_DEFENSE, ref PHY_DEFENSE);
		row.GetColumn((int)eCOLUMN.eINC_PHY_DEFENSE, ref INC_PHY_DEFENSE);
		row.GetColumn((int)eCOLUMN.eMAG_DEFENSE, ref MAG_DEFENSE);
		row.GetColumn((int)eCOLUMN.eINC_MAG_DEFENSE, ref INC_MAG_DEFENSE);
		row.GetColumn((int)eCOLUMN.eP_Critical, ref P_Critical);
		row.GetColumn((int)eCOLUMN.eM_Critical, ref M_Critical);
		row.GetColumn((int)eCOLUMN.eP_HitRate, ref P_HitRate);
		row.GetColumn((int)eCOLUMN.eP_EvadeRate, ref P_EvadeRate);
		row.GetColumn((int)eCOLUMN.efattack_speed, ref fattack_speed);
		row.GetColumn((int)eCOLUMN.efmove_speed, ref fmove_speed);
		row.GetColumn((int)eCOLUMN.eAddDamage, ref AddDamage);
		row.GetColumn((int)eCOLUMN.eReduceHitDamage, ref ReduceHitDamage);
		row.GetColumn((int)eCOLUMN.eAddPhyCriDamage, ref AddPhyCriDamage);
		row.GetColumn((int)eCOLUMN.eAddSkillCriDamage, ref AddSkillCriDamage);
		row.GetColumn((int)eCOLUMN.eReduceCoolTime, ref ReduceCoolTime);
		row.GetColumn((int)eCOLUMN.eAddPhyHPDrain, ref AddPhyHPDrain);
		row.GetColumn((int)eCOLUMN.eAddSkillHPDrain, ref AddSkillHPDrain);
		row.GetColumn((int)eCOLUMN.eReducePhyCriHitChance, ref ReducePhyCriHitChance);
		row.GetColumn((int)eCOLUMN.eReduceSkillCriHitChance, ref ReduceSkillCriHitChance);
		row.GetColumn((int)eCOLUMN.eIgnorePhyDefDamage, ref IgnorePhyDefDamage);
		row.GetColumn((int)eCOLUMN.eIgnoreSkillDefDamage, ref IgnoreSkillDefDamage);
		row.GetColumn((int)eCOLUMN.eHPRegen, ref HPRegen);
		row.GetColumn((int)eCOLUMN.eReflectPhyDamage, ref ReflectPhyDamage);
		row.GetColumn((int)eCOLUMN.eReflectSkillDamage, ref ReflectSkillDamage);
		row.GetColumn((int)eCOLUMN.eReduceProblem, ref ReduceProblem);
		row.GetColumn((int)eCOLUMN.eReduceProblemTime, ref ReduceProblemTime);
		// eResist_Stun is column 32 and eResist_Debuff is column 44, the last column this method
		// reads.
		row.GetColumn((int)eCOLUMN.eResist_Stun, ref Resist_Stun);
		row.GetColumn((int)eCOLUMN.eResist_Sleep, ref Resist_Sleep);
		row.GetColumn((int)eCOLUMN.eResist_Silence, ref Resist_Silence);
		row.GetColumn((int)eCOLUMN.eResist_Bind, ref Resist_Bind);
		row.GetColumn((int)eCOLUMN.eResist_Shock, ref Resist_Shock);
		row.GetColumn((int)eCOLUMN.eResist_Terror, ref Resist_Terror);
		row.GetColumn((int)eCOLUMN.eResist_Provoke, ref Resist_Provoke);
		row.GetColumn((int)eCOLUMN.eResist_Pull, ref Resist_Pull);
		row.GetColumn((int)eCOLUMN.eResist_Knockback, ref Resist_Knockback);
		row.GetColumn((int)eCOLUMN.eResist_Airborne, ref Resist_Airborne);
		row.GetColumn((int)eCOLUMN.eResist_Oppression, ref Resist_Oppression);
		row.GetColumn((int)eCOLUMN.eResist_Norecover, ref Resist_Norecover);
		row.GetColumn((int)eCOLUMN.eResist_Debuff, ref Resist_Debuff);
	}
}
