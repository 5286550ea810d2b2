using ValtaNix;

/// <summary>A row of monster_detail: a monster type's abilities at one grade and level (key mon_typeid, grade, level).</summary>
public class NrTableMonster_Detail
{
	public enum eCOLUMN
	{
		eMonTypeID,
		eGrade,
		eLevel,
		ehp,
		eAttack_Max,
		eAttack_Min,
		ePhy_Defense,
		eMAG_Defense,
		eP_EvadeRate,
		eP_Hitrate,
		eAttackSpeed,
		emovespeed,
		eP_Critical,
		eM_Critical,
		eResist_Silence,
		eResist_Oppression,
		eResist_Knockback,
		eResist_Pull,
		eResist_Stun,
		eResist_Bind,
		eResist_Airborne,
		eResist_Terror,
		eResist_Sleep,
		eResist_Shock,
		eResist_Norecover,
		eResist_Provoke,
		eResist_Debuff,
		eTake_Exp,
	}

	public int mon_typeid;
	public byte byGrade;
	public short siLevel;
	public long hp;
	public float Attack_Max;
	public float Attack_Min;
	public float Phy_Defense;
	public float MAG_Defense;
	public float P_EvadeRate;
	public float P_Hitrate;
	public float AttackSpeed;
	public float movespeed;
	public float P_Critical;
	public float M_Critical;
	public float Resist_Silence;
	public float Resist_Oppression;
	public float Resist_Knockback;
	public float Resist_Pull;
	public float Resist_Stun;
	public float Resist_Bind;
	public float Resist_Airborne;
	public float Resist_Terror;
	public float Resist_Sleep;
	public float Resist_Shock;
	public float Resist_Norecover;
	public float Resist_Provoke;
	public float Resist_Debuff;
	public long Take_Exp;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn((int)eCOLUMN.eMonTypeID, ref mon_typeid);
		row.GetColumn((int)eCOLUMN.eGrade, ref byGrade);
		row.GetColumn((int)eCOLUMN.eLevel, ref siLevel);
		row.GetColumn((int)eCOLUMN.ehp, ref hp);
		row.GetColumn((int)eCOLUMN.eAttack_Max, ref Attack_Max);
		row.GetColumn((int)eCOLUMN.eAttack_Min, ref Attack_Min);
		row.GetColumn((int)eCOLUMN.ePhy_Defense, ref Phy_Defense);
		row.GetColumn((int)eCOLUMN.eMAG_Defense, ref MAG_Defense);
		row.GetColumn((int)eCOLUMN.eP_EvadeRate, ref P_EvadeRate);
		row.GetColumn((int)eCOLUMN.eP_Hitrate, ref P_Hitrate);
		row.GetColumn((int)eCOLUMN.eAttackSpeed, ref AttackSpeed);
		row.GetColumn((int)eCOLUMN.emovespeed, ref movespeed);
		row.GetColumn((int)eCOLUMN.eP_Critical, ref P_Critical);
		row.GetColumn((int)eCOLUMN.eM_Critical, ref M_Critical);
		row.GetColumn((int)eCOLUMN.eResist_Silence, ref Resist_Silence);
		row.GetColumn((int)eCOLUMN.eResist_Oppression, ref Resist_Oppression);
		row.GetColumn((int)eCOLUMN.eResist_Knockback, ref Resist_Knockback);
		row.GetColumn((int)eCOLUMN.eResist_Pull, ref Resist_Pull);
		row.GetColumn((int)eCOLUMN.eResist_Stun, ref Resist_Stun);
		row.GetColumn((int)eCOLUMN.eResist_Bind, ref Resist_Bind);
		row.GetColumn((int)eCOLUMN.eResist_Airborne, ref Resist_Airborne);
		row.GetColumn((int)eCOLUMN.eResist_Terror, ref Resist_Terror);
		row.GetColumn((int)eCOLUMN.eResist_Sleep, ref Resist_Sleep);
		row.GetColumn((int)eCOLUMN.eResist_Shock, ref Resist_Shock);
		row.GetColumn((int)eCOLUMN.eResist_Norecover, ref Resist_Norecover);
		row.GetColumn((int)eCOLUMN.eResist_Provoke, ref Resist_Provoke);
		row.GetColumn((int)eCOLUMN.eResist_Debuff, ref Resist_Debuff);
		row.GetColumn((int)eCOLUMN.eTake_Exp, ref Take_Exp);
	}
}
