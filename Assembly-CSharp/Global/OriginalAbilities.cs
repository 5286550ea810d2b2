/// <summary>An actor's abilities as its tables gave them before buffs and items: rate buffs and item options take
/// their share of these.</summary>
public class OriginalAbilities
{
	/// <summary>
	/// MaxHP alone is a double; every other ability here is a float, so arithmetic that mixes MaxHP
	/// with them is done in double.
	/// </summary>
	public double MaxHP = 0;
	public float AttackSpeed = 0f;
	public float MoveSpeed = 0f;
	public float P_Critical = 0f;
	public float M_Critical = 0f;
	public float P_Defense = 0f;
	public float M_Defense = 0f;
	/// <summary>
	/// MinAttack and MaxAttack are separate fields, and nothing in this class keeps MinAttack at or
	/// below MaxAttack.
	/// </summary>
	public float MinAttack = 0f;
	public float MaxAttack = 0f;
	public float P_HitRate = 0f;
	public float P_EvadeRate = 0f;
	/// <summary>
	/// Thirteen resistances follow, from RESIST_Silence through RESIST_Debuff, and Init resets them
	/// in the same order.
	/// </summary>
	public float RESIST_Silence = 0f;
	public float RESIST_Oppression = 0f;
	public float RESIST_Knockback = 0f;
	public float RESIST_Pull = 0f;
	public float RESIST_Stun = 0f;
	public float RESIST_Bind = 0f;
	public float RESIST_Airborne = 0f;
	public float RESIST_Terror = 0f;
	public float RESIST_Sleep = 0f;
	public float RESIST_Shock = 0f;
	public float RESIST_Norecover = 0f;
	public float RESIST_Provoke = 0f;
	public float RESIST_Debuff = 0f;
	/// <summary>
	/// From here to ReduceProblemTime are the add, reduce, reflect, drain and regen values, all
	/// floats starting at 0.
	/// </summary>
	public float AddDamage = 0f;
	public float ReduceHitDamage = 0f;
	public float AddPhyCriDamage = 0f;
	public float AddSkillCriDamage = 0f;
	public float ReduceCoolTime = 0f;
	public float AddPhyHPDrain = 0f;
	public float AddSkillHPDrain = 0f;
	public float ReducePhyCriHitChance = 0f;
	public float ReduceSkillCriHitChance = 0f;
	public float IgnorePhyDefDamage = 0f;
	public float IgnoreSkillDefDamage = 0f;
	public float HPRegen = 0f;
	public float ReflectPhyDamage = 0f;
	public float ReflectSkillDamage = 0f;
	public float ReduceProblem = 0f;
	public float ReduceProblemTime = 0f;

	/// <summary>
	/// Puts all forty fields back to 0, the same values the initializers give, so a reused instance
	/// starts like a new one. A field added to the class needs its own line here too, or a reused
	/// instance keeps the old value.
	/// </summary>
	public void Init()
	{
		MaxHP = 0;
		AttackSpeed = 0f;
		MoveSpeed = 0f;
		P_Critical = 0f;
		M_Critical = 0f;
		P_Defense = 0f;
		M_Defense = 0f;
		MinAttack = 0f;
		MaxAttack = 0f;
		P_HitRate = 0f;
		P_EvadeRate = 0f;
		RESIST_Silence = 0f;
		RESIST_Oppression = 0f;
		RESIST_Knockback = 0f;
		RESIST_Pull = 0f;
		RESIST_Stun = 0f;
		RESIST_Bind = 0f;
		RESIST_Airborne = 0f;
		RESIST_Terror = 0f;
		RESIST_Sleep = 0f;
		RESIST_Shock = 0f;
		RESIST_Norecover = 0f;
		RESIST_Provoke = 0f;
		RESIST_Debuff = 0f;
		AddDamage = 0f;
		ReduceHitDamage = 0f;
		AddPhyCriDamage = 0f;
		AddSkillCriDamage = 0f;
		ReduceCoolTime = 0f;
		AddPhyHPDrain = 0f;
		AddSkillHPDrain = 0f;
		ReducePhyCriHitChance = 0f;
		ReduceSkillCriHitChance = 0f;
		IgnorePhyDefDamage = 0f;
		IgnoreSkillDefDamage = 0f;
		HPRegen = 0f;
		ReflectPhyDamage = 0f;
		ReflectSkillDamage = 0f;
		ReduceProblem = 0f;
		ReduceProblemTime = 0f;
	}
}
