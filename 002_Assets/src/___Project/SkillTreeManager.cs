/*
 * Applies a character's skill-tree passive effects to an actor, keyed by the byte effect type
 * stored in each effect entry. The private constructor fills one dictionary per effect category,
 * mapping effect types to handler methods. Every public entry point walks the actor's
 * m_BattleSkillTree, skips trees whose TierCount is 0, and runs the handler for each effect whose
 * type is in that entry point's dictionary. The two Make methods change PlayData or skill
 * cooldowns in place, so each call adds the bonuses again on top of the current values. The other
 * entry points change nothing and only return summed bonuses for the caller to apply. Many effect
 * values are read as percentages, so a value of 10 means 10%.
 */
using System;
using System.Collections.Generic;
using Teldetec.COMMON;

public class SkillTreeManager : foundation.NrTSingleton<SkillTreeManager>
{

	/// <summary>
	/// One dispatch table per effect category. An effect type is handled only by the entry point
	/// that uses the table containing its byte key. Types that are in no table are ignored
	/// everywhere.
	/// </summary>
	protected Dictionary<byte, SkillTreeManager._SkillTreeApplyMakeActorDelegate> DySkillTreeMakeActorApplyFuns;
	protected Dictionary<byte, SkillTreeManager._SkillTreeApplyMakeSKillDelegate> DySkillTreeMakeSkillApplyFuns;
	protected Dictionary<byte, SkillTreeManager._SkillTreeApplyPhyCriChanceDelegate> DySkillTreePhyCriChanceApplyFuns;
	protected Dictionary<byte, SkillTreeManager._SkillTreeApplyAttackCriDelegate> DySkillTreeAttackCriActorApplyFuns;
	protected Dictionary<byte, SkillTreeManager._SkillTreeApplyIgnorePhyDefDamageDelegate> DySkillTreeIgnorePhyDefDamageApplyFuns;
	protected Dictionary<byte, SkillTreeManager._SkillTreeApplyIgnoreSkillDefDamageDelegate> DySkillTreeIgnoreSkillDefDamageApplyFuns;
	protected Dictionary<byte, SkillTreeManager._SkillTreeApplyElementalDamageDelegate> DySkillTreeElementalDamageApplyFuns;

	protected Dictionary<byte, SkillTreeManager._SkillTreeApplyPeduceProblemDelegate> DySkillTreePeduceProblemApplyFuns; 
	protected Dictionary<byte, SkillTreeManager._SkillTreeApplyPhyDrainDelegate> DySkillTreePhyDrainApplyFuns;
	protected Dictionary<byte, SkillTreeManager._SkillTreeApplySkillDrainDelegate> DySkillTreeSkillDrainApplyFuns;
	protected Dictionary<byte, SkillTreeManager._SkillTreeApplyTimeDelegate> DySkillTreeTimeFuns;
	protected Dictionary<byte, SkillTreeManager._SkillTreeApplyReflectPhyDamageDelegate> DySkillTreeReflectPhyDamageApplyFuns;
	protected Dictionary<byte, SkillTreeManager._SkillTreeApplyReflectSkillDamageDelegate> DySkillTreeReflectSkillDamageApplyFuns;

	protected Dictionary<byte, SkillTreeManager._SkillTreeApplyAttackToDelegate> DySkillTreeAttackToApplyFuns;
	protected Dictionary<byte, SkillTreeManager._SkillTreeApplyPhyDefPenetrateDelegate> DySkillTreePhyDefPenetrateApplyFuns;
	protected Dictionary<byte, SkillTreeManager._SkillTreeApplySkillDefPenetrateDelegate> DySkillTreeSkillPenetrateApplyFuns;
	protected Dictionary<byte, SkillTreeManager._SkillTreeApplyPhyReduceDelegate> DySkillTreePhyReduceApplyFuns;
	protected Dictionary<byte, SkillTreeManager._SkillTreeApplyIncreaseProblemTimeDelegate> DySkillTreeIncreaseProblemTimeApplyFuns;

	/// <summary>
	/// Handler signatures, one per category. The float value is always the effect entry's fValue,
	/// or that value cast to int where the signature takes int.
	/// </summary>
	protected delegate void _SkillTreeApplyMakeActorDelegate(Actor actor, float value);
	protected delegate void _SkillTreeApplyMakeSKillDelegate(Actor actor, float value);
	protected delegate float _SkillTreeApplyPhyCriChanceDelegate(Actor actor,int value);

	protected delegate float _SkillTreeApplyAttackCriDelegate(Actor actor, HitType eHitType, float damage, float Value);
	protected delegate double _SkillTreeApplyPhyDrainDelegate(Actor actor, double damage, float Value);
	protected delegate double _SkillTreeApplySkillDrainDelegate(Actor actor, double damage, float Value);
	protected delegate float _SkillTreeApplyIgnorePhyDefDamageDelegate(int value);
	protected delegate float _SkillTreeApplyIgnoreSkillDefDamageDelegate(int value);
	protected delegate double _SkillTreeApplyReflectPhyDamageDelegate(double damage, float value);
	protected delegate double _SkillTreeApplyReflectSkillDamageDelegate(double damage, float value);
	protected delegate float _SkillTreeApplyPeduceProblemDelegate(float value);

	protected delegate float _SkillTreeApplyAttackToDelegate(Actor actor , Actor targetActor , float damage , float value);
	protected delegate int _SkillTreeApplyTimeDelegate(Actor actor, int value);
	protected delegate float _SkillTreeApplyElementalDamageDelegate(Actor actor, float value);
	protected delegate float _SkillTreeApplyPhyDefPenetrateDelegate(Actor actor, float defense, float value);
	protected delegate float _SkillTreeApplySkillDefPenetrateDelegate(Actor actor, float defense, float value);
	protected delegate double _SkillTreeApplyPhyReduceDelegate(Actor targetActor, double damage, float value);

	protected delegate float _SkillTreeApplyIncreaseProblemTimeDelegate(float problemTime , float value);

	/// <summary>
	/// Builds all dispatch tables before any apply method can run. Nothing in this class rebuilds
	/// or changes them afterwards.
	/// </summary>
	private SkillTreeManager()
	{
		SkillTreeApllyFunsSET();
	}

	~SkillTreeManager()
	{

	}


	/// <summary>
	/// Keys are enum values cast to byte, so they must match the byte stored in
	/// SkillTreeEffectInfo.byType. Dictionary.Add throws ArgumentException if two members within
	/// one table cast to the same byte, which would make construction fail.
	/// </summary>
	private void SkillTreeApllyFunsSET()
	{

		DySkillTreeMakeActorApplyFuns = new Dictionary<byte, SkillTreeManager._SkillTreeApplyMakeActorDelegate>();
		// Stat bonuses written straight into PlayData by MakeActorItemOptionApply. The handlers
		// return nothing.
		DySkillTreeMakeActorApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_AttackPhy_Up , SkillTreeApplyAttack);
		DySkillTreeMakeActorApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_AttackSpeed_Up , SkillTreeApplyAttackSpeed);
		DySkillTreeMakeActorApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_PhyCriChance_Up , SkillTreeApplyPhyCriChance);
		DySkillTreeMakeActorApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_PhyDef_Up , SkillTreeApplyPhyDefense);
		DySkillTreeMakeActorApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_SkillDef_Up , SkillTreeApplySkillDefense);
		DySkillTreeMakeActorApplyFuns.Add((byte)(eSkillTreeEffectType.SkillTree_HitRate_p), SkillTreeApplyHitRate);
		DySkillTreeMakeActorApplyFuns.Add((byte)(eSkillTreeEffectType.SkillTree_EvasionRate_P), SkillTreeApplyEvasion);
		DySkillTreeMakeActorApplyFuns.Add((byte)(eSkillTreeEffectType.SkillTree_MoveSpeed_P), SkillTreeApplyMoveSpeed);
		DySkillTreeMakeActorApplyFuns.Add((byte)(eSkillTreeEffectType.SkillTree_SkillCri_P), SkillTreeApplySkillCriChance);


		// Cooldown reduction is kept apart from the stat table so it can run through
		// MakeActorSkillSkillTreeApply, which touches the skill manager instead of PlayData.
		DySkillTreeMakeSkillApplyFuns = new Dictionary<byte, SkillTreeManager._SkillTreeApplyMakeSKillDelegate>();
		DySkillTreeMakeSkillApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_CoolTimeRate_Down, SkillTreeApplySkillCoolTime);
		
		
		DySkillTreeAttackCriActorApplyFuns = new Dictionary<byte, SkillTreeManager._SkillTreeApplyAttackCriDelegate>();
		DySkillTreeAttackCriActorApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_PhyCriDamage_Up, SkillTreeApplyRateAddPhyCriDamage);
		DySkillTreeAttackCriActorApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_AddSkillCriChanceDamage, SkillTreeApplyRateAddSKillCriDamage);

		DySkillTreePhyDrainApplyFuns = new Dictionary<byte, SkillTreeManager._SkillTreeApplyPhyDrainDelegate>();
		DySkillTreePhyDrainApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_AddPhyHPDrain, SkillTreeApplyRateAddPhyHPDrain);

		DySkillTreeSkillDrainApplyFuns = new Dictionary<byte, SkillTreeManager._SkillTreeApplySkillDrainDelegate>();
		DySkillTreeSkillDrainApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_AddSkillHPDrain, SkillTreeApplyRateAddSkillHPDrain);

		// Flat damage additions. The handler returns its value unchanged, so the sum of the
		// entries is the bonus.
		DySkillTreeIgnorePhyDefDamageApplyFuns = new Dictionary<byte, SkillTreeManager._SkillTreeApplyIgnorePhyDefDamageDelegate>();
		DySkillTreeIgnorePhyDefDamageApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_AddIgnorePhyDefenseDamage, SkillTreeApplyAddIgnorePhyDefenseDamage);

		DySkillTreeIgnoreSkillDefDamageApplyFuns = new Dictionary<byte, SkillTreeManager._SkillTreeApplyIgnoreSkillDefDamageDelegate>();
		DySkillTreeIgnoreSkillDefDamageApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_AddIgnoreSkillDefenseDamage, SkillTreeApplyAddIgnreSkillDefenseDamage);

		DySkillTreeReflectPhyDamageApplyFuns = new Dictionary<byte, SkillTreeManager._SkillTreeApplyReflectPhyDamageDelegate>();
		DySkillTreeReflectPhyDamageApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_AddReflectPhyDamage, SkillTreeApplyRateAddReflectPhyDamage);

		DySkillTreeReflectSkillDamageApplyFuns = new Dictionary<byte, SkillTreeManager._SkillTreeApplyReflectSkillDamageDelegate>();
		DySkillTreeReflectSkillDamageApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_AddReflectSkillDamage, SkillTreeApplyRateAddReflectSkillDamage);

		DySkillTreePeduceProblemApplyFuns = new Dictionary<byte, SkillTreeManager._SkillTreeApplyPeduceProblemDelegate>();
		DySkillTreePeduceProblemApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_PeduceProblem, SkillTreeApplyAddReduce_Problem);

		// Target-kind bonuses are summed, so a target that matches more than one handler receives
		// every matching percentage.
		DySkillTreeAttackToApplyFuns = new Dictionary<byte, SkillTreeManager._SkillTreeApplyAttackToDelegate>();
		DySkillTreeAttackToApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_MoreDamageToWorldBoss , SkillTreeApplyAttackToWorldBossApply);
		DySkillTreeAttackToApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_MoreDamageToPlayer , SkillTreeApplyAttackToPlayerApply);
		DySkillTreeAttackToApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_MoreDamageToHiddenEnemy , SkillTreeApplyAttackToHiddenApply);

		DySkillTreeTimeFuns = new Dictionary<byte, SkillTreeManager._SkillTreeApplyTimeDelegate>();
		DySkillTreeTimeFuns.Add((byte)eSkillTreeEffectType.SkillTree_AddHPRegen , SkillTreeApplyAddHPRegen);

		DySkillTreeElementalDamageApplyFuns = new Dictionary<byte, SkillTreeManager._SkillTreeApplyElementalDamageDelegate>();
		DySkillTreeElementalDamageApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_AddElementalDamage , SkillTreeElementalDamageApply);

		DySkillTreePhyDefPenetrateApplyFuns = new Dictionary<byte, SkillTreeManager._SkillTreeApplyPhyDefPenetrateDelegate>();
		DySkillTreePhyDefPenetrateApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_AddPhyDefPenetrate , SkillTreePhyDefPenetrateApply);

		DySkillTreeSkillPenetrateApplyFuns = new Dictionary<byte, SkillTreeManager._SkillTreeApplySkillDefPenetrateDelegate>();
		DySkillTreeSkillPenetrateApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_AddSkillDefPenetrate , SkillTreeSkillDefPenetrateApply);

		// For any given attacker exactly one of these two handlers can return a non-zero value,
		// because they test IsCloseRange for true and for false.
		DySkillTreePhyReduceApplyFuns = new Dictionary<byte, SkillTreeManager._SkillTreeApplyPhyReduceDelegate>();
		DySkillTreePhyReduceApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_ReducePhyMeleeDamage , SkillTreeReducePhyMeleeDamageApply);
		DySkillTreePhyReduceApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_ReducePhyRangeDamage , SkillTreeReducePhyRangeDamageApply);
		
		DySkillTreeIncreaseProblemTimeApplyFuns = new Dictionary<byte, SkillTreeManager._SkillTreeApplyIncreaseProblemTimeDelegate>();
		DySkillTreeIncreaseProblemTimeApplyFuns.Add((byte)eSkillTreeEffectType.SkillTree_ResistanceDebuff , SkillTreeIncreaseProblemTimeApply);
	}
	
	#region 캐릭/몬스터 생성시 적용

	/// <summary>
	/// Mutates PlayData. The percentage bonuses use _OriginalAbilities, but each call adds them
	/// again to the current values.
	/// </summary>
	public void MakeActorItemOptionApply(Actor actor)
	{
		for(int i =0; i < actor.m_BattleSkillTree.SkillTree.Length;i++)
		{
			// A tree with TierCount 0 has no invested tier, so none of its effects apply.
			if(actor.m_BattleSkillTree.SkillTree[i].TierCount == 0)
				continue;

			for(int j =0; j < actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo.Length; j++)
			{
				byte type = actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].byType;


				// Effect types that belong to other categories are skipped silently. The same loop
				// shape is repeated in every entry point below.
				if(DySkillTreeMakeActorApplyFuns.ContainsKey(type))
				{
					_SkillTreeApplyMakeActorDelegate function = DySkillTreeMakeActorApplyFuns[type];
					function.Invoke(actor, actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].fValue);
				}
			}
		}
	}

	private void SkillTreeApplyAttack(Actor actor, float AddAttack)
	{
		// The bonus is a percentage of the original stat, not the current one, so two 10% entries
		// add 20% of the base rather than compounding. Example: original MinAttack 200 with
		// AddAttack 10 adds 20.
		actor.PlayData.MinAttack += (actor.PlayData._OriginalAbilities.MinAttack/100f)* AddAttack;
		actor.PlayData.MaxAttack += (actor.PlayData._OriginalAbilities.MaxAttack/100f)* AddAttack;
	}

	private void SkillTreeApplyAttackSpeed(Actor actor, float addAttackSpeed)
	{		
		// Example: original 1.0, current 1.2, bonus 50 gives 1.2 + 0.5 = 1.7 before clamping.
		float fValue = actor.PlayData.AttackSpeed +  ((actor.PlayData._OriginalAbilities.AttackSpeed/100f) * addAttackSpeed);

		// Clamps the result between 0 and the MAX_ATTACK_SPEED constant read from
		// TableBattle_ConstantInfo, so negative bonuses cannot push the speed below zero.
		actor.PlayData.AttackSpeed = Math.Min(foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.GetFloatValue(eBattleConstantType.MAX_ATTACK_SPEED), Math.Max(0f, fValue));
	}

	private void SkillTreeApplySkillCriChance(Actor actor, float skillCriChange)
	{
		// Added flat, not scaled by the original value, unlike the attack and defense bonuses.
		actor.PlayData.M_Critical += skillCriChange;
	}
	
	private void SkillTreeApplyPhyCriChance(Actor actor, float phyCriChange)
	{
		actor.PlayData.P_Critical += phyCriChange;
	}

	private void SkillTreeApplyPhyDefense(Actor actor, float addPhyDefense)
	{
		// Example: original P_Defense 300 with a bonus of 20 adds 60.
		actor.PlayData.P_Defense += (actor.PlayData._OriginalAbilities.P_Defense /100f) * addPhyDefense;
	}

	private void SkillTreeApplySkillDefense(Actor actor, float addSkillDefense)
	{
		actor.PlayData.M_Defense += (actor.PlayData._OriginalAbilities.M_Defense/100f) * addSkillDefense;
	}

	private void SkillTreeApplyHitRate(Actor actor, float addValue)
	{
		// Hit rate and evasion are added as flat values with no clamp here.
		actor.PlayData.P_HitRate += addValue;
	}

	private void SkillTreeApplyEvasion(Actor actor, float addValue)
	{
		actor.PlayData.P_EvadeRate += addValue;
	}

	private void SkillTreeApplyMoveSpeed(Actor actor, float addValue)
	{
		// Works the same way as attack speed: a percentage of the original move speed is added to
		// the current value.
		float fValue = actor.PlayData.MoveSpeed +  ((actor.PlayData._OriginalAbilities.MoveSpeed/100f) * addValue);
		
		// Clamped to the range from 0 to the MAX_MOVE_SPEED table constant.
		actor.PlayData.MoveSpeed = Math.Min(foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.GetFloatValue(eBattleConstantType.MAX_MOVE_SPEED), Math.Max(0f, fValue));
	}



	#endregion

	#region Actor 데미지 적용partial
	// Actor 물리라운드 공격시 HP흡수
	public double ActorSkillTreePhyHPDrainApply(Actor actor, double damage)
	{
		// A dead actor drains nothing. The result is the total HP to restore, summed over all
		// drain entries.
		double  fAddValue = 0f;
		if(actor.PlayData.isDie())return fAddValue;



		for(int i =0; i < actor.m_BattleSkillTree.SkillTree.Length;i++)
		{
			if(actor.m_BattleSkillTree.SkillTree[i].TierCount == 0)
				continue;

			for(int j =0; j < actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo.Length; j++)
			{
				byte type = actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].byType;


				if(DySkillTreePhyDrainApplyFuns.ContainsKey(type))
				{
					_SkillTreeApplyPhyDrainDelegate function = DySkillTreePhyDrainApplyFuns[type];
					fAddValue  += function.Invoke(actor, damage , actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].fValue);
				}
			}
		}

		return fAddValue;
	}


	private double SkillTreeApplyRateAddPhyHPDrain(Actor actor, double damage , float Value)
	{
		// A sleeping actor gets 0 from this entry.
		if(actor.ProblemState == StateType.Sleep) // 수면
			return 0;
		
		// Example: damage 500 with Value 4 gives 20 HP.
		double fValue = damage/100 * Value;
		return fValue;
	}



	// Actor 마법 공격시 HP흡수
	public double ActorSkillTreeSkillHPDrainApply(Actor actor, double damage)
	{
		double  fAddValue = 0f;
		// Same flow as the physical drain, but it uses the skill drain table.
		if(actor.PlayData.isDie())return fAddValue;



		for(int i =0; i < actor.m_BattleSkillTree.SkillTree.Length;i++)
		{
			if(actor.m_BattleSkillTree.SkillTree[i].TierCount == 0)
				continue;

			for(int j =0; j < actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo.Length; j++)
			{
				byte type = actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].byType;


				if(DySkillTreeSkillDrainApplyFuns.ContainsKey(type))
				{
					_SkillTreeApplySkillDrainDelegate function = DySkillTreeSkillDrainApplyFuns[type];
					fAddValue  += function.Invoke(actor, damage , actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].fValue);
				}
			}
		}

		return fAddValue;
	}


	private double SkillTreeApplyRateAddSkillHPDrain(Actor actor, double damage , float Value)
	{
		if(actor.ProblemState == StateType.Sleep) // 수면
			return 0;

		// Same formula as the physical drain, written as a multiply by 0.01. Damage 500 with Value
		// 4 again gives 20.
		double fValue = damage *0.01* Value;
		return fValue;
	}


	// Actor 데미지 Critical 공격
	public float ActorAttackCriDamageSkillTreeApply(Actor actor, HitType eHitType, float damage)
	{
		// Returns only the extra damage, and only for critical hits. The caller adds it to the
		// base damage.
		float ExDamage = 0;

		for(int i =0; i < actor.m_BattleSkillTree.SkillTree.Length;i++)
		{
			if(actor.m_BattleSkillTree.SkillTree[i].TierCount == 0)
				continue;

			for(int j =0; j < actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo.Length; j++)
			{
				byte type = actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].byType;


				if(DySkillTreeAttackCriActorApplyFuns.ContainsKey(type))
				{
					_SkillTreeApplyAttackCriDelegate function = DySkillTreeAttackCriActorApplyFuns[type];
					ExDamage  += function.Invoke(actor, eHitType, damage , actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].fValue);
				}
			}
		}

		return ExDamage;
	}

	private float SkillTreeApplyRateAddPhyCriDamage(Actor actor, HitType eHitType, float damage, float Value)
	{
		// Neither crit handler checks whether the attack is physical or skill; only eHitType
		// decides. Example: damage 1000 with Value 25 returns 250 when the hit is CRITICAL.
		if(eHitType == HitType.CRITICAL)
			return ((float)(0.01*Value))*damage;

		return 0.0f;
	}

	private float SkillTreeApplyRateAddSKillCriDamage(Actor actor, HitType eHitType, float damage, float Value)
	{
		if(eHitType == HitType.CRITICAL)
			return ((float)(0.01*Value))*damage;
		return 0.0f;
	}

	// Actor 공격력 상승
	public float ActorAddAttackSkillTreeApply(Actor actor)
	{
		// Sums flat bonus damage from the ignore-physical-defense entries.
		float ExDamage = 0;

		for(int i =0; i < actor.m_BattleSkillTree.SkillTree.Length;i++)
		{
			if(actor.m_BattleSkillTree.SkillTree[i].TierCount == 0)
				continue;

			for(int j =0; j < actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo.Length; j++)
			{
				byte type = actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].byType;


				if(DySkillTreeIgnorePhyDefDamageApplyFuns.ContainsKey(type))
				{
					_SkillTreeApplyIgnorePhyDefDamageDelegate function = DySkillTreeIgnorePhyDefDamageApplyFuns[type];
					// The int cast truncates toward zero, so an fValue of 12.7 contributes 12.
					ExDamage  += function.Invoke((int)actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].fValue);
				}
			}
		}
		
		return ExDamage;
	}

	private float SkillTreeApplyAddIgnorePhyDefenseDamage( int Value )
	{
		return Value;
	}

	// Actor 마법공격력 상승
	public float ActorSkillAddAttackApply(Actor actor)
	{
		// Skill-side counterpart of ActorAddAttackSkillTreeApply. It truncates each fValue to int
		// and adds it flat.
		float ExDamage = 0;

		for(int i =0; i < actor.m_BattleSkillTree.SkillTree.Length;i++)
		{
			if(actor.m_BattleSkillTree.SkillTree[i].TierCount == 0)
				continue;

			for(int j =0; j < actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo.Length; j++)
			{
				byte type = actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].byType;


				if(DySkillTreeIgnoreSkillDefDamageApplyFuns.ContainsKey(type))
				{
					_SkillTreeApplyIgnoreSkillDefDamageDelegate function = DySkillTreeIgnoreSkillDefDamageApplyFuns[type];
					ExDamage  += function.Invoke((int)actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].fValue);
				}
			}
		}
		
		return ExDamage;
	}

	private float SkillTreeApplyAddIgnreSkillDefenseDamage( int value )
	{
		return value;
	}


	// 공격시 상대방 방어력
	public double ActorDefenseETCSkillTreeApply(Actor actor, Actor attackActor,  double fDamage)
	{
		// Reads actor's tree and returns a percentage of fDamage summed over the reflect-physical
		// entries. attackActor is not read here.
		double  ExDamage = 0f;

		
		for(int i =0; i < actor.m_BattleSkillTree.SkillTree.Length;i++)
		{
			if(actor.m_BattleSkillTree.SkillTree[i].TierCount == 0)
				continue;
			
			for(int j =0; j < actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo.Length; j++)
			{
				byte type = actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].byType;
				
				
				if(DySkillTreeReflectPhyDamageApplyFuns.ContainsKey(type))
				{
					_SkillTreeApplyReflectPhyDamageDelegate function = DySkillTreeReflectPhyDamageApplyFuns[type];
					ExDamage  += function.Invoke(fDamage , actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].fValue);
				}
			}
		}
		
		return ExDamage;
	}

	private double SkillTreeApplyRateAddReflectPhyDamage(double damage , float value)
	{
		// Example: damage 800 with value 5 gives 40.
		double fValue = ((damage*0.01) *value);
		return fValue;
	}

	// 마법 공격시 상대방 방어력
	public double ActorSkillDefenseETCSkillTreeApply(Actor actor, double damage)
	{
		// Skill-damage counterpart of ActorDefenseETCSkillTreeApply. It sums a percentage of the
		// damage per reflect-skill entry.
		double  fAddValue = 0f;

		for(int i =0; i < actor.m_BattleSkillTree.SkillTree.Length;i++)
		{
			if(actor.m_BattleSkillTree.SkillTree[i].TierCount == 0)
				continue;
			
			for(int j =0; j < actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo.Length; j++)
			{
				byte type = actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].byType;
				
				
				if(DySkillTreeReflectSkillDamageApplyFuns.ContainsKey(type))
				{
					_SkillTreeApplyReflectSkillDamageDelegate function = DySkillTreeReflectSkillDamageApplyFuns[type];
					fAddValue  += function.Invoke(damage , actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].fValue);
				}
			}
		}

		return fAddValue;
	}
	
	private double SkillTreeApplyRateAddReflectSkillDamage(double damage , float value)
	{
		double fValue = ((damage*0.01) *value);
		return fValue;
	}

	// 상태이상 감소
	public float ActorSkillTreeSkillReduceProblemApply(Actor actor , float problem)
	{
		// Sums the raw reduce-problem values as a percentage. The problem argument is not read.
		float fAddValue = 0f;
		
		for(int i =0; i < actor.m_BattleSkillTree.SkillTree.Length;i++)
		{
			if(actor.m_BattleSkillTree.SkillTree[i].TierCount == 0)
				continue;
			
			for(int j =0; j < actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo.Length; j++)
			{
				byte type = actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].byType;
				
				
				if(DySkillTreePeduceProblemApplyFuns.ContainsKey(type))
				{
					_SkillTreeApplyPeduceProblemDelegate function = DySkillTreePeduceProblemApplyFuns[type];
					fAddValue  += function.Invoke(actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].fValue);
				}
			}
		}

		// Clamped to 0–100, so entries of 60 and 50 give 100, and a negative total gives 0.
		fAddValue = Math.Min(100.0f, Math.Max(0.0f, fAddValue));
		
		return fAddValue;
	}
	
	private float SkillTreeApplyAddReduce_Problem( float value)
	{
		return value;
	}

	// Actor 공격시 추가데미지
	public float ActorSkillTreeAttackToApply(Actor actor , Actor targetActor , float damage)
	{
		// Extra damage against the given target, summed over the target-kind handlers.
		float fAddValue = 0f;
		
		for(int i =0; i < actor.m_BattleSkillTree.SkillTree.Length;i++)
		{
			if(actor.m_BattleSkillTree.SkillTree[i].TierCount == 0)
				continue;
			
			for(int j =0; j < actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo.Length; j++)
			{
				byte type = actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].byType;
				
				
				if(DySkillTreeAttackToApplyFuns.ContainsKey(type))
				{
					_SkillTreeApplyAttackToDelegate function = DySkillTreeAttackToApplyFuns[type];
					fAddValue  += function.Invoke(actor , targetActor , damage , actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].fValue);
				}
			}
		}
		
		return fAddValue;
	}
	
	private float SkillTreeApplyAttackToWorldBossApply(Actor actor, Actor targetActor , float damage, float value)
	{
		// Example: damage 300 with value 20 gives 60 against a WorldBoss target. 0.01 is applied
		// in double and the result cast to float before value multiplies it.
		if(targetActor.PlayData.CharInfo.eEnemyKind == eEnemyKind.WorldBoss)
		{
			return (float)(damage * 0.01)*value;
		}
		return 0;
	}
	
	private float SkillTreeApplyAttackToPlayerApply(Actor actor , Actor targetActor ,float damage, float value)
	{
		// Applies only to targets whose AllyType is eNet.
		if(targetActor.AllyType == eAllyType.eNet)
		{
			return (float)(damage * 0.01)*value;
		}
		return 0;
	}
	
	private float SkillTreeApplyAttackToHiddenApply(Actor actor , Actor targetActor ,float damage, float value)
	{
		// Fires for Persistent_Super targets and also for eNet targets. An eNet target hit by a
		// tree that has both this effect and the player bonus therefore gets both percentages.
		if(targetActor.PlayData.CharInfo.eEnemyKind == eEnemyKind.Persistent_Super)
		{
			return (float)(damage * 0.01)*value;
		}
		if(targetActor.AllyType == eAllyType.eNet)
		{
			return (float)(damage * 0.01)*value;
		}
		
		return 0.0f;
	}





	// Actor Time 당
	public int ActorSKillTreeTimeApply(Actor actor)
	{
		// A dead actor gets nothing. Otherwise the result is the summed HP regen for this call.
		if(actor.PlayData.isDie())return 0;

		int  fAddValue = 0;
		
		for(int i =0; i < actor.m_BattleSkillTree.SkillTree.Length;i++)
		{
			if(actor.m_BattleSkillTree.SkillTree[i].TierCount == 0)
				continue;
			
			for(int j =0; j < actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo.Length; j++)
			{
				byte type = actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].byType;
				
				
				if(DySkillTreeTimeFuns.ContainsKey(type))
				{
					_SkillTreeApplyTimeDelegate function = DySkillTreeTimeFuns[type];
					// fValue is truncated to int before it is passed on, so fractional regen
					// values are dropped.
					fAddValue  += function.Invoke(actor, (int)actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].fValue);
				}
			}
		}
		
		return fAddValue;
	}

	private int SkillTreeApplyAddHPRegen(Actor actor ,int value)
	{	
		// Regen counts only while PlayData.IsFighting is true. Otherwise this entry adds 0.
		if(actor.PlayData.IsFighting == false)
			return 0;

		return value;
	}

	#endregion

	#region Actor 계산partial

	// Actor 속성값
	public float ActorSkillTreeElementalDamageApply(Actor actor)
	{
		// Returns the elemental bonus as a fraction, not a percentage.
		float ExDamage = 0;
		
		for(int i =0; i < actor.m_BattleSkillTree.SkillTree.Length;i++)
		{
			if(actor.m_BattleSkillTree.SkillTree[i].TierCount == 0)
				continue;
			
			for(int j =0; j < actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo.Length; j++)
			{
				byte type = actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].byType;
				
				
				if(DySkillTreeElementalDamageApplyFuns.ContainsKey(type))
				{
					_SkillTreeApplyElementalDamageDelegate function = DySkillTreeElementalDamageApplyFuns[type];
					ExDamage  += function.Invoke(actor, actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].fValue);
				}
			}
		}
		
		return ExDamage;
	}
	
	private float SkillTreeElementalDamageApply(Actor actor , float value)
	{
		// Example: 15 becomes 0.15, and two entries of 15 sum to 0.3.
		return value * 0.01f;
	}



	/// <summary>
	/// Returns how much of defense to ignore, summed over all entries.
	/// </summary>
	public float ActorSkillTreePhyDefPenetrateApply(Actor actor , float defense)
	{
		float ExDamage = 0;
		
		for(int i =0; i < actor.m_BattleSkillTree.SkillTree.Length;i++)
		{
			if(actor.m_BattleSkillTree.SkillTree[i].TierCount == 0)
				continue;
			
			for(int j =0; j < actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo.Length; j++)
			{
				byte type = actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].byType;
				
				
				if(DySkillTreePhyDefPenetrateApplyFuns.ContainsKey(type))
				{
					_SkillTreeApplyPhyDefPenetrateDelegate function = DySkillTreePhyDefPenetrateApplyFuns[type];
					ExDamage  += function.Invoke(actor , defense , actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].fValue);
				}
			}
		}
		
		return ExDamage;
	}
	
	private float SkillTreePhyDefPenetrateApply(Actor actor , float defense , float value)
	{
		// Example: defense 400 with value 25 gives 100. Entries are added with no cap here, so 60
		// and 50 give 110% of defense.
		return value*0.01f*defense;
	}
	
	
	public float ActorSkillTreeSkillDefPenetrateApply(Actor actor , float defense)
	{
		// Skill-defense counterpart of the physical penetrate sum, using the same percentage
		// formula.
		float ExDamage = 0;
		
		for(int i =0; i < actor.m_BattleSkillTree.SkillTree.Length;i++)
		{
			if(actor.m_BattleSkillTree.SkillTree[i].TierCount == 0)
				continue;
			
			for(int j =0; j < actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo.Length; j++)
			{
				byte type = actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].byType;
				
				
				if(DySkillTreeSkillPenetrateApplyFuns.ContainsKey(type))
				{
					_SkillTreeApplySkillDefPenetrateDelegate function = DySkillTreeSkillPenetrateApplyFuns[type];
					ExDamage  += function.Invoke(actor , defense , actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].fValue);
				}
			}
		}
		
		return ExDamage;
	}
	
	private float SkillTreeSkillDefPenetrateApply(Actor actor , float defense , float value)
	{
		return value*0.01f*defense;
	}



	/// <summary>
	/// The effects come from the defender's tree (targetActor), but each handler decides from the
	/// attacker (atkActor) whether it applies.
	/// </summary>
	public double ActorSkillTreeReduceDamageApply(Actor targetActor , Actor atkActor , double damage)
	{
		double  fReduce = 0;
		
		for(int i =0; i < targetActor.m_BattleSkillTree.SkillTree.Length;i++)
		{
			if(targetActor.m_BattleSkillTree.SkillTree[i].TierCount == 0)
				continue;
			
			for(int j =0; j < targetActor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo.Length; j++)
			{
				byte type = targetActor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].byType;
				
				
				if(DySkillTreePhyReduceApplyFuns.ContainsKey(type))
				{
					_SkillTreeApplyPhyReduceDelegate function = DySkillTreePhyReduceApplyFuns[type];
					fReduce  += function.Invoke(atkActor, damage , targetActor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].fValue);
				}
			}
		}
		
		return fReduce;
	}
	
	private double SkillTreeReducePhyMeleeDamageApply(Actor atkActor , double damage , float value)
	{
		// Example: damage 1000 with value 10 gives a reduction of 100 when the attacker is
		// close-range. Otherwise this entry gives 0.
		if(atkActor.PlayData.CharInfo.IsCloseRange())
		{
			return damage*(value*0.01);
		}
		return 0;
	}
	
	private double SkillTreeReducePhyRangeDamageApply(Actor atkActor , double damage , float value)
	{
		// The ranged reduction applies only when the attacker is not close-range.
		if(atkActor.PlayData.CharInfo.IsCloseRange() == false)
		{
			return damage* (value*0.01);
		}
		return 0;
	}



	public float ActorSkillTreeIncreaseProblemTimeApply(Actor actor , float problemTime)
	{
		// Despite its name, fReduce accumulates a share of problemTime. The caller decides how
		// that amount is applied.
		float  fReduce = 0;
		
		for(int i =0; i < actor.m_BattleSkillTree.SkillTree.Length;i++)
		{
			if(actor.m_BattleSkillTree.SkillTree[i].TierCount == 0)
				continue;
			
			for(int j =0; j < actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo.Length; j++)
			{
				byte type = actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].byType;

				if(DySkillTreeIncreaseProblemTimeApplyFuns.ContainsKey(type))
				{
					_SkillTreeApplyIncreaseProblemTimeDelegate function = DySkillTreeIncreaseProblemTimeApplyFuns[type];
					fReduce  += function.Invoke(problemTime, actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].fValue);
				}
			}
		}
		
		return fReduce;
	}

	private float SkillTreeIncreaseProblemTimeApply(float problemTime , float value)
	{
		// Example: problemTime 4 with value 25 gives 1.
		return problemTime*(value*0.01f);
	}



	#endregion

	#region Skill Partial


	/// <summary>
	/// Mutates skill cooldowns in place. Every call cuts them again, so repeated calls stack the
	/// reduction.
	/// </summary>
	public void MakeActorSkillSkillTreeApply(Actor actor)
	{
		for(int i =0; i < actor.m_BattleSkillTree.SkillTree.Length;i++)
		{
			if(actor.m_BattleSkillTree.SkillTree[i].TierCount == 0)
				continue;
			
			for(int j =0; j < actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo.Length; j++)
			{
				byte type = actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].byType;
				
				
				if(DySkillTreeMakeSkillApplyFuns.ContainsKey(type))
				{
					_SkillTreeApplyMakeSKillDelegate function = DySkillTreeMakeSkillApplyFuns[type];
					function.Invoke(actor, actor.m_BattleSkillTree.SkillTree[i].SkillTreeEffectInfo[j].fValue);
				}
			}
		}
	}

	private void SkillTreeApplySkillCoolTime(Actor actor, float coolTime)
	{
		float fValue = 0f;
		
		Skill CheckSkill = null;

		// Only skill slots 0–19 are checked. Empty slots return null and are skipped.
		for (short i = 0 ; i < 20; ++i)
		{
			CheckSkill = actor.SkillMgr.GetSkillByIndex(i);
			if(CheckSkill != null)
			{
				// Skills with no cooldown are left untouched.
				if(CheckSkill.COOL_TIMEMAX <= 0)
					continue;

				// Only Common-use skills are changed. Skills whose type is SkillTree keep their
				// cooldown.
				if(CheckSkill.Skill_Info.eSkillUseType == SkillUseType.Common && CheckSkill.Skill_Info.eSkillType != SkillType.SkillTree)
				{
					// Subtracts a percentage of the original cooldown from the current one.
					// Example: original 10, current 10, coolTime 20 gives 8. A second 20% entry
					// reads the updated 8 and gives 6.
					fValue = CheckSkill.COOL_TIMEMAX - (CheckSkill.ORIGINAL_COOL_TIMEMAX * (coolTime*0.01f));
					// Cooldowns never drop below 1, so original 5 with coolTime 90 gives 1 rather
					// than 0.5.
					if (fValue < 1)
					{
						fValue = 1;
					}
					// ITEM_COOL_TIMEMAX and COOL_TIMEMAX are set to the same reduced value.
					CheckSkill.ITEM_COOL_TIMEMAX = fValue;
					CheckSkill.COOL_TIMEMAX = fValue;
				}
			}
		}
	}

	#endregion



}
