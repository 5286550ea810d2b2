/*
 * Fills one monster type's stats for a grade and level from a table row. SetData walks a running
 * counter i up from 0, so fields are read in the order of the calls, columns 0 to 27. Moving or
 * adding a call shifts every later column.
 */
using ValtaNix;

/// <summary>A row of monster_detail: a monster type's stats at one grade and level.</summary>
public class NrTableMonster_Detail
{
	public int mon_typeid;
	public byte grade;
	public short level;
	public float hp;
	public float Attack_Min;
	public float Attack_Max;
	public float Phy_Defense;
	public float MAG_Defense;
	public float P_Hitrate;
	public float P_EvadeRate;
	public float P_Critical;
	public float M_Critical;
	public float AttackSpeed;
	public float movespeed;
	/// <summary>
	/// The resistances are read at columns 14 to 26 in the order Stun, Sleep, Silence, Terror,
	/// Shock, Bind, Airborne, Knockback, Pull, Provoke, Oppression, Debuff, Norecover, which
	/// differs from hero_detail's order.
	/// </summary>
	public int Resist_Stun;
	public int Resist_Sleep;
	public int Resist_Silence;
	public int Resist_Terror;
	public int Resist_Shock;
	public int Resist_Bind;
	public int Resist_Airborne;
	public int Resist_Knockback;
	public int Resist_Pull;
	public int Resist_Provoke;
	public int Resist_Oppression;
	public int Resist_Debuff;
	public int Resist_Norecover;
	public long Take_Exp;

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, ref mon_typeid);
		row.GetColumn(i++, ref grade);
		row.GetColumn(i++, ref level);
		row.GetColumn(i++, ref hp);
		row.GetColumn(i++, ref Attack_Min);
		row.GetColumn(i++, ref Attack_Max);
		row.GetColumn(i++, ref Phy_Defense);
		row.GetColumn(i++, ref MAG_Defense);
		row.GetColumn(i++, ref P_Hitrate);
		row.GetColumn(i++, ref P_EvadeRate);
		row.GetColumn(i++, ref P_Critical);
		row.GetColumn(i++, ref M_Critical);
		row.GetColumn(i++, ref AttackSpeed);
		row.GetColumn(i++, ref movespeed);
		row.GetColumn(i++, ref Resist_Stun);
		row.GetColumn(i++, ref Resist_Sleep);
		row.GetColumn(i++, ref Resist_Silence);
		row.GetColumn(i++, ref Resist_Terror);
		row.GetColumn(i++, ref Resist_Shock);
		row.GetColumn(i++, ref Resist_Bind);
		row.GetColumn(i++, ref Resist_Airborne);
		row.GetColumn(i++, ref Resist_Knockback);
		row.GetColumn(i++, ref Resist_Pull);
		row.GetColumn(i++, ref Resist_Provoke);
		row.GetColumn(i++, ref Resist_Oppression);
		row.GetColumn(i++, ref Resist_Debuff);
		row.GetColumn(i++, ref Resist_Norecover);
		// Take_Exp is column 27, the last column read.
		row.GetColumn(i++, ref Take_Exp);
	}
}
