/*
 * Applies passive skills during battle. Each public Passive hook handles one battle event: it
 * walks the actor's PassiveSkill array and keeps each entry whose main condition type matches the
 * event and wins its chance roll, then checks the entry's sub condition. Surviving entries go to
 * BuffApply_TargetCheck, which picks the receivers from the entry's byTargetType and calls
 * BuffApply for each. BuffApply fills or refreshes a PassiveBase slot on the receiver with
 * level-scaled values and commits it. A byte-keyed delegate table built in the constructor holds
 * extra effects that act directly on the caster when a character is created.
 */
using System.Collections.Generic;
using UnityEngine;
using foundation;
using Teldetec.COMMON;

/// <summary>
/// Its only field is the delegate table; every passive's progress flag (bCheckApply) and every buff
/// slot lives on the Actor objects passed in.
/// </summary>
public class PassiveManager : NrTSingleton<PassiveManager>
{
	/// <summary>
	/// Maps a PassiveEffectType byte to a handler that PassiveCreateCharacter runs on the caster.
	/// Effect types not registered here are ignored by that path, though BuffApply still reads them
	/// as stat values.
	/// </summary>
	protected Dictionary<byte, _Passive_SkillMakeDelegate> DyPassive_SkillMakeApplyFuns;
	
	/// <summary>
	/// Handlers receive only the caster, so any numbers they use must come from that actor's own
	/// data.
	/// </summary>
	protected delegate void	_Passive_SkillMakeDelegate(Actor _actor);
	
	/**
	 * 생성자 
	 */
	private PassiveManager() 
	{
		// The table must exist before any PassiveCreateCharacter call, because that method reads
		// it without a null check.
		PassiveSkillFunsSET();
	}
	
	~PassiveManager()
	{
	}
	
	/**
	 * 함수 셋팅
	 */
	private void	PassiveSkillFunsSET()
	{
		// Dictionary.Add throws on a repeated key, so each effect type can be registered only
		// once.
		DyPassive_SkillMakeApplyFuns = new Dictionary<byte, _Passive_SkillMakeDelegate>();
		
		// 평타 일정 확률로 쿨초기화, 공통	
		DyPassive_SkillMakeApplyFuns.Add((byte)PassiveEffectType.PS_RATE_REDUCE_COOLTIME	, PassiveRateReduceCoolTime );	// 패시브_일정확률확률로 쿨타임초기화
	}
	
	/**
	 * 공격력 버프
	 */
	public void PassiveAttackBuffApply(Actor _actor)
	{
		// Each index is tried on its own. An entry must match the event, win its roll and pass its
		// sub condition, in that order, and failing any step just skips it. The hooks below repeat
		// this pattern with a different condition type.
		for( int i = 0; i < _actor.m_BattlePassiveSkill.PassiveSkill.Length; ++i )
		{	
			// CheckMainCondition also rolls the chance, so every call with a matching type
			// consumes a random draw; a type mismatch returns before the roll.
			if( CheckMainCondition( _actor, i, PassiveConditionType.COND_ATTACK ) == false ) {
				continue;
			}		
			
			if( CheckSubCondition( _actor, i ) == false ) {
				continue;
			}
			
			// Who receives the buff is decided by the entry's byTargetType, not by this caller.
			BuffApply_TargetCheck( _actor, i );
		}
	}
	
	/**
	 * 크리티컬 공격력 버프
	 */
	public void PassiveAttackCriticalApply(Actor _actor)
	{
		// Only COND_ATTACK_CRITICAL entries fire here; COND_ATTACK entries are not run by this
		// method.
		for( int i = 0; i < _actor.m_BattlePassiveSkill.PassiveSkill.Length; ++i )
		{	
			if( CheckMainCondition( _actor, i, PassiveConditionType.COND_ATTACK_CRITICAL ) == false ) {
				continue;
			}		
			
			if( CheckSubCondition( _actor, i ) == false ) {
				continue;
			}
			
			BuffApply_TargetCheck( _actor, i );
		}
	}
	
	/**
	 * 방어력 버프
	 */
	public void PassiveDefenseApply(Actor _actor)
	{
		// Defense event: entries typed COND_DEFENSE, checked on the actor passed in.
		for( int i = 0; i < _actor.m_BattlePassiveSkill.PassiveSkill.Length; ++i )
		{	
			if( CheckMainCondition( _actor, i, PassiveConditionType.COND_DEFENSE ) == false ) {
				continue;
			}		
			
			if( CheckSubCondition( _actor, i ) == false ) {
				continue;
			}
			
			BuffApply_TargetCheck( _actor, i );
		}
	}
	
	/**
	 * 크리티컬(방어) 공격력 버프
	 */
	public void PassiveDefenseCriticalApply(Actor _actor)
	{
		// Entries typed COND_DEFENSE_CRITICAL only; plain COND_DEFENSE entries are left to the
		// hook above.
		for( int i = 0; i < _actor.m_BattlePassiveSkill.PassiveSkill.Length; ++i )
		{	
			if( CheckMainCondition( _actor, i, PassiveConditionType.COND_DEFENSE_CRITICAL ) == false ) {
				continue;
			}		
			
			if( CheckSubCondition( _actor, i ) == false ) {
				continue;
			}
			
			BuffApply_TargetCheck( _actor, i );
		}
	}	

	/**
	 * 스킬 사용시 버프 
	 */	
	public void PassiveSkillUseApply(Actor _actor)
	{
		// Skill-use event, entries typed COND_SKILL_USE.
		for( int i = 0; i < _actor.m_BattlePassiveSkill.PassiveSkill.Length; ++i )
		{	
			if( CheckMainCondition( _actor, i, PassiveConditionType.COND_SKILL_USE ) == false ) {
				continue;
			}		
			
			if( CheckSubCondition( _actor, i ) == false ) {
				continue;
			}
			
			BuffApply_TargetCheck( _actor, i );
		}
	}
	
	/**
	 * 스킬 타격시 버프 
	 */
	public void PassiveSkillHitApply(Actor _actor)	
	{
		// Skill-hit event, entries typed COND_SKILL_HIT.
		for( int i = 0; i < _actor.m_BattlePassiveSkill.PassiveSkill.Length; ++i )
		{	
			if( CheckMainCondition( _actor, i, PassiveConditionType.COND_SKILL_HIT ) == false ) {
				continue;
			}		
			
			if( CheckSubCondition( _actor, i ) == false ) {
				continue;
			}
			
			BuffApply_TargetCheck( _actor, i );
		}
	}
	
	/**
	 * 스킬 크리티컬 타격시 버프 
	 */	
	public void PassiveSkillHitCriticalApply(Actor _actor)	
	{
		// Critical skill-hit event; COND_SKILL_HIT entries are not included.
		for( int i = 0; i < _actor.m_BattlePassiveSkill.PassiveSkill.Length; ++i )
		{	
			if( CheckMainCondition( _actor, i, PassiveConditionType.COND_SKILL_HIT_CRITICAL ) == false ) {
				continue;
			}		
			
			if( CheckSubCondition( _actor, i ) == false ) {
				continue;
			}
			
			BuffApply_TargetCheck( _actor, i );
		}
	}

	/**
	 * 스킬 방어시 버프
	 */
	public void PassiveSkillDefenseApply(Actor _actor, Actor _target, HitType _hitType)
	{		
		// Walks the passives of the one being hit, because this hook buffs the receiver. _actor is
		// the hitter and is used only to compare sides.
		for( int i = 0; i < _target.m_BattlePassiveSkill.PassiveSkill.Length; ++i )
		{	
			// COND_TAG entries that win their roll are skipped here. One that loses its roll goes
			// on to the checks below, where its type matches none of the requested types.
			if( CheckMainCondition( _target, i, PassiveConditionType.COND_TAG ) == true ) {
				continue;
			}
			
			// 받는 피해조건
			// 동맹이면
			if( ( _hitType == HitType.HEAL || _hitType == HitType.DODGE || _hitType == HitType.HEAL_CRITICAL ) && _actor.AllyType == _target.AllyType )
			{				
				// Same side with a heal, heal critical or dodge: the entry passes if it is typed
				// BYFRIEND or CRITICAL_BYFRIEND and wins its roll. The critical type is accepted
				// for all three hit types.
				if( CheckMainCondition( _target, i, PassiveConditionType.COND_SKILL_DEFENSE_BYFRIEND ) == false 
					&& CheckMainCondition( _target, i, PassiveConditionType.COND_SKILL_DEFENSE_CRITICAL_BYFRIEND ) == false ) {
					continue;
				}
			}
			// 적이면
			else if( _actor.AllyType != _target.AllyType )
			{
				// DODGE counts with ATTACK, so a dodged enemy attack also triggers BYENEMY
				// entries. When the sides differ and the hit type is neither of these nor
				// CRITICAL, no main condition is checked and the entry goes straight to the sub
				// condition.
				if( _hitType == HitType.ATTACK || _hitType == HitType.DODGE ) {						
					if( CheckMainCondition( _target, i, PassiveConditionType.COND_SKILL_DEFENSE_BYENEMY ) == false ) {
						continue;
					}
				}
				// 크리티컬	
				else if( _hitType == HitType.CRITICAL ) {
					
					// A critical enemy hit accepts either type. For example, a BYENEMY entry fires
					// on both normal and critical enemy hits, while a CRITICAL_BYENEMY entry fires
					// only on criticals.
					if( CheckMainCondition( _target, i, PassiveConditionType.COND_SKILL_DEFENSE_BYENEMY ) == false 
						&& CheckMainCondition( _target, i, PassiveConditionType.COND_SKILL_DEFENSE_CRITICAL_BYENEMY ) == false ) {
					continue;
					}
				}
			}
			else {
				// Reached when both sides match and the hit type is ATTACK or CRITICAL, so such
				// hits never buff.
				continue;
			}				
			
			if( CheckSubCondition( _target, i ) == false ) {
				continue;
			}
			
			// _target is the buff's source here, so its own byTargetType decides who receives it.
			BuffApply_TargetCheck( _target, i );			
		}
	}	
	
	/**
	 * 자신의 체력 조건 
	 */
	public void PassiveMySelfHp(Actor _actor)
	{		
		// Has no random roll and no sub condition; it is a threshold toggle evaluated on each
		// call. bCheckApply on each entry records whether a one-shot buff is currently on.
		for( int i = 0; i < _actor.m_BattlePassiveSkill.PassiveSkill.Length; ++i )
		{	
			if( _actor.m_BattlePassiveSkill.PassiveSkill[i].byMainCondition_Type <= 0 ) {
				continue;
			}
			
			if( _actor.m_BattlePassiveSkill.PassiveSkill[i].byMainCondition_Type != PassiveConditionType.COND_HP_UP_MYSELF 
				&& _actor.m_BattlePassiveSkill.PassiveSkill[i].byMainCondition_Type != PassiveConditionType.COND_HP_DOWN_MYSELF ) {								
				continue;
			}
			
			if( _actor.m_BattlePassiveSkill.PassiveSkill[i].byMainCondition_Type == PassiveConditionType.COND_HP_UP_MYSELF ) 
			{
				// Uses the raw fMainCondition_Value, without the level increment that
				// CheckMainCondition adds. Example: MAX_HP 1000 and value 50 give a threshold of
				// 500. At HP 500 or below the UP condition fails, so an applied buff is removed
				// and the flag cleared; above 500 the entry can apply.
				if( _actor.PlayData.HP <= ( (_actor.PlayData.MAX_HP) * ( _actor.m_BattlePassiveSkill.PassiveSkill[i].fMainCondition_Value * 0.01f ) ) ) {
			
					if( _actor.m_BattlePassiveSkill.PassiveSkill[i].bCheckApply == true ) {
						// BuffDelete finds the slot by the same unique id and condition type that
						// BuffApply stored, so the type passed must be the entry's main condition
						// type.
						BuffDelete(	_actor, i, _actor.m_BattlePassiveSkill.PassiveSkill[i].byMainCondition_Type );
						_actor.m_BattlePassiveSkill.PassiveSkill[i].bCheckApply = false;
					}
					continue;
				}
			}
			else if(  _actor.m_BattlePassiveSkill.PassiveSkill[i].byMainCondition_Type == PassiveConditionType.COND_HP_DOWN_MYSELF )
			{
				// Mirror case: the buff holds only while HP is strictly below the threshold, and
				// at exactly the threshold it is removed.
				if( _actor.PlayData.HP >= ( ( _actor.PlayData.MAX_HP ) * ( _actor.m_BattlePassiveSkill.PassiveSkill[i].fMainCondition_Value * 0.01f ) ) ) {
			
					if( _actor.m_BattlePassiveSkill.PassiveSkill[i].bCheckApply == true ) {
						BuffDelete(	_actor, i, _actor.m_BattlePassiveSkill.PassiveSkill[i].byMainCondition_Type );
						_actor.m_BattlePassiveSkill.PassiveSkill[i].bCheckApply = false;
					}
					continue;
				}
			}
			
			// A one-shot buff that is already applied is not applied again while the condition
			// keeps holding.
			if( _actor.m_BattlePassiveSkill.PassiveSkill[i].bCheckApply == true ) {
				continue;
			}
			
			// 한번 실행
			if( _actor.m_BattlePassiveSkill.PassiveSkill[i].fApplyTime == -1 ) {
				// Only entries with fApplyTime -1 set the flag. Others are applied again on every
				// call while the condition holds, and BuffApply replaces the existing slot each
				// time.
				_actor.m_BattlePassiveSkill.PassiveSkill[i].bCheckApply = true;
			}
			
			BuffApply_TargetCheck( _actor, i );
		}
	}
	
	/// <summary>
	/// Main condition COND_INPROBLEM_MYSELF only matches the type and rolls; it does not read
	/// MonoSpuSingle.StateID, so the caller decides when the actor is in that state.
	/// </summary>
	public void PassiveInProblem(Actor _actor)
	{
		for( int i = 0; i < _actor.m_BattlePassiveSkill.PassiveSkill.Length; ++i )
		{	
			if( CheckMainCondition( _actor, i, PassiveConditionType.COND_INPROBLEM_MYSELF ) == false ) {
				continue;
			}		
			
			if( CheckSubCondition( _actor, i ) == false ) {
				continue;
			}
			
			BuffApply_TargetCheck( _actor, i );
		}
	}
	
	/// <summary>
	/// Handles COND_TAG, the same type that PassiveSkillDefenseApply excludes when its roll passes.
	/// </summary>
	public void PassiveTagApply(Actor _actor)
	{
		for( int i = 0; i < _actor.m_BattlePassiveSkill.PassiveSkill.Length; ++i )
		{	
			if( CheckMainCondition( _actor, i, PassiveConditionType.COND_TAG ) == false ) {
				continue;
			}		
			
			if( CheckSubCondition( _actor, i ) == false ) {
				continue;
			}
			
			BuffApply_TargetCheck( _actor, i );
		}
	}
	
	/// <summary>
	/// Bypasses BuffApply_TargetCheck, so the given _target always receives the buff whatever
	/// byTargetType says. _target must be non-null.
	/// </summary>
	public void PassiveTargetApply(Actor _actor, Actor _target)
	{
		for( int i = 0; i < _actor.m_BattlePassiveSkill.PassiveSkill.Length; ++i )
		{	
			if( CheckMainCondition( _actor, i, PassiveConditionType.PASSIVE_TARGET ) == false ) {
				continue;
			}		
			
			if( CheckSubCondition( _actor, i ) == false ) {
				continue;
			}
			
			BuffApply( _actor, _target, i, _actor.m_BattlePassiveSkill.PassiveSkill[i].byMainCondition_Type );
		}
	}
	
	/// <summary>
	/// Fires entries typed COND_DIE_TO_ENEMY on the actor passed in.
	/// </summary>
	public void PassiveDieToEnemy(Actor _actor)
	{
		for( int i = 0; i < _actor.m_BattlePassiveSkill.PassiveSkill.Length; ++i )
		{	
			if( CheckMainCondition( _actor, i, PassiveConditionType.COND_DIE_TO_ENEMY ) == false ) {
				continue;
			}		
			
			if( CheckSubCondition( _actor, i ) == false ) {
				continue;
			}
			
			BuffApply_TargetCheck( _actor, i );
		}
	}
	
	/// <summary>
	/// Fires entries typed COND_DIE_TO_LIFETIME on the actor passed in.
	/// </summary>
	public void PassiveDieToLifeTime(Actor _actor)
	{
		for( int i = 0; i < _actor.m_BattlePassiveSkill.PassiveSkill.Length; ++i )
		{	
			if( CheckMainCondition( _actor, i, PassiveConditionType.COND_DIE_TO_LIFETIME ) == false ) {
				continue;
			}		
			
			if( CheckSubCondition( _actor, i ) == false ) {
				continue;
			}
			
			BuffApply_TargetCheck( _actor, i );
		}
	}
	
	/// <summary>
	/// COND_DIE entries that target PARENT also reset the parent's DefenseType inside
	/// BuffApply_TargetCheck.
	/// </summary>
	public void PassiveDie(Actor _actor)
	{
		for( int i = 0; i < _actor.m_BattlePassiveSkill.PassiveSkill.Length; ++i )
		{	
			if( CheckMainCondition( _actor, i, PassiveConditionType.COND_DIE ) == false ) {
				continue;
			}		
			
			if( CheckSubCondition( _actor, i ) == false ) {
				continue;
			}
			
			BuffApply_TargetCheck( _actor, i );
		}
	}
	
	/// <summary>
	/// Besides the usual buff, runs any caster-only handler registered for the entry's effect
	/// types, once for each matching effect slot. PassiveEffectInfo must be non-null here, unlike
	/// in BuffApply, which tests for null.
	/// </summary>
	public void PassiveCreateCharacter(Actor _actor)
	{
		for( int i = 0; i < _actor.m_BattlePassiveSkill.PassiveSkill.Length; ++i )
		{	
			if( CheckMainCondition( _actor, i, PassiveConditionType.COND_CREATE_CHARACTER ) == false ) {
				continue;
			}		
			
			if( CheckSubCondition( _actor, i ) == false ) {
				continue;
			}
			
			BuffApply_TargetCheck( _actor, i );
			
			// 효과
			for( int j = 0; j < _actor.m_BattlePassiveSkill.PassiveSkill[i].PassiveEffectInfo.Length; ++j )
			{
				// Effect slots with byType 0 are skipped, and types missing from the table are
				// skipped too.
				if( _actor.m_BattlePassiveSkill.PassiveSkill[i].PassiveEffectInfo[j].byType <= 0 ) {
					continue;
				}
				
				// 시전자 Only Passive 
				if( DyPassive_SkillMakeApplyFuns.ContainsKey( _actor.m_BattlePassiveSkill.PassiveSkill[i].PassiveEffectInfo[j].byType ) )
				{
					// Handlers run after BuffApply_TargetCheck has returned, so anything BuffApply
					// committed is already done when the handler reads PlayData.
					_Passive_SkillMakeDelegate _func = DyPassive_SkillMakeApplyFuns[_actor.m_BattlePassiveSkill.PassiveSkill[i].PassiveEffectInfo[j].byType];
					_func( _actor );
				}
				else {
					continue;
				}
			}
		}
	}
	
	/**
	 * 일정확률로 쿨타임 초기화
	 */
	private void	PassiveRateReduceCoolTime( Actor _actor )
	{
		float dyOriginalCool = 0;
		Skill nowCoolCheckSkill = null;
		
		// Scans skill indexes 0 to 19 only. It leaves alone empty indexes, skills without a
		// cooldown, skills that are not HERO_ACTIVE, and DASH skills.
		for( short i = 0; i < 20 ; ++i )
		{	
			nowCoolCheckSkill = _actor.SkillMgr.GetSkillByIndex( i );
			if( nowCoolCheckSkill == null) {
				continue;
			}
			
			if( nowCoolCheckSkill.COOL_TIMEMAX <= 0 ) {
				continue;
			}
			
			if( nowCoolCheckSkill.Skill_Info.eSkillUseType != SkillUseType.HERO_ACTIVE ) {
				continue;
			}
			
			if( nowCoolCheckSkill.Skill_Info.eSkillType == SkillType.DASH ) {
				continue;
			}

			// Subtracts a share of the original maximum from the current one. Example:
			// COOL_TIMEMAX 10, ORIGINAL_COOL_TIMEMAX 10 and ReduceCoolTime 0.2 give 10 - 2 = 8. A
			// second call gives 6, since it starts from the already reduced COOL_TIMEMAX.
			dyOriginalCool = (nowCoolCheckSkill.COOL_TIMEMAX - ( nowCoolCheckSkill.ORIGINAL_COOL_TIMEMAX * _actor.PlayData.ReduceCoolTime ));
			
			// The cooldown floor is 1; for example 1.5 - 2 = -0.5 becomes 1.
			if( dyOriginalCool < 1 ) {
				dyOriginalCool = 1;
			}			
			
			// Both cooldown fields get the same value, so later reductions start from it.
			nowCoolCheckSkill.ITEM_COOL_TIMEMAX = dyOriginalCool;
			nowCoolCheckSkill.COOL_TIMEMAX 		= dyOriginalCool;			
		}
	}
	
	/// <summary>
	/// Returns true only when the entry's type equals the requested type and the roll passes. The
	/// chance is value + (level - 1) * inc, checked against 100. Example: value 20, inc 5 and level
	/// 3 give 30; at level 1 the chance is just the value.
	/// </summary>
	private bool	CheckMainCondition( Actor _actor, int index, PassiveConditionType type)
	{
		// Type 0 never matches, even if 0 is the requested type.
		if( _actor.m_BattlePassiveSkill.PassiveSkill[index].byMainCondition_Type <= 0 ) {
			return false;
		}
		
		if( _actor.m_BattlePassiveSkill.PassiveSkill[index].byMainCondition_Type != type ) {
			return false;
		}	
		
		float _iProb = _actor.m_BattlePassiveSkill.PassiveSkill[index].fMainCondition_Value 
						+ ( ( _actor.m_BattlePassiveSkill.PassiveSkill[index].i32Level - 1) * _actor.m_BattlePassiveSkill.PassiveSkill[index].fMainCondition_Inc );
		
		if( NrTSingleton<clRandom>.Instance.IsRandomPassCheck( _iProb, 100f ) == false ) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// NONE passes with no roll. The three INPROBLEM sub types first roll a chance made from the
	/// sub value and increment, then go on to the switch. For the HP cases, _value is the raw
	/// fSubCondition_Value used as a percent threshold, without the level increment.
	/// </summary>
	private bool CheckSubCondition( Actor _actor, int index)
	{
		if( _actor.m_BattlePassiveSkill.PassiveSkill[index].bySubCondition_Type < 0 ) {
			return false;
		}
		
		// Returns before the actor lists are fetched.
		if( _actor.m_BattlePassiveSkill.PassiveSkill[index].bySubCondition_Type == PassiveConditionType.NONE ) {
			return true;
		}
		
		if( _actor.m_BattlePassiveSkill.PassiveSkill[index].bySubCondition_Type == PassiveConditionType.COND_INPROBLEM_MYSELF 
			|| _actor.m_BattlePassiveSkill.PassiveSkill[index].bySubCondition_Type == PassiveConditionType.COND_INPROBLEM_FRIEND 
			|| _actor.m_BattlePassiveSkill.PassiveSkill[index].bySubCondition_Type == PassiveConditionType.COND_INPROBLEM_ENEMY ) 
		{
			float _iProb = _actor.m_BattlePassiveSkill.PassiveSkill[index].fSubCondition_Value 
							+ ( ( _actor.m_BattlePassiveSkill.PassiveSkill[index].i32Level - 1) * _actor.m_BattlePassiveSkill.PassiveSkill[index].fSubCondition_Inc );
			
			if( NrTSingleton<clRandom>.Instance.IsRandomPassCheck( _iProb, 100f ) == false ) {
				return false;
			}
		}
		
		// Both lists are fetched for every other sub type, even when the case only looks at the
		// actor itself.
		List<Actor> AllActorList = ActorManager.Instance.GetActorList( _actor.AllyType );
		List<Actor> EnemyActorList = ActorManager.Instance.GetEnemyActorList( _actor.AllyType );
		
		float _value = _actor.m_BattlePassiveSkill.PassiveSkill[index].fSubCondition_Value;
		
		// A type with no case here, including types used only as main conditions, ends at the
		// false return below.
		switch( _actor.m_BattlePassiveSkill.PassiveSkill[index].bySubCondition_Type )
		{
		// 피 % 이상
		case PassiveConditionType.COND_HP_UP_MYSELF:
			// The comparison is strict. Example: MAX_HP 800 and value 25 give 200, so HP 200 fails
			// and HP 201 passes.
			if( _actor.PlayData.HP > _actor.PlayData.MAX_HP*(_value*0.01f) ) {
				return true;
			}
			break;
		// 피 % 이하
		case PassiveConditionType.COND_HP_DOWN_MYSELF:
			if( _actor.PlayData.HP < _actor.PlayData.MAX_HP*(_value*0.01f) ) {
				return true;
			}
			break;
		// 스킬을 사용할 수 없는 상태
		case PassiveConditionType.COND_INPROBLEM_MYSELF:
			if( _actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PROBLEM ) {
				return true;
			}
			break;
		// 아군 중 피 % 이상
		case PassiveConditionType.COND_HP_UP_FRIEND:
			{
				// A null list fails the condition, while an empty list falls through to the final
				// false.
				if( AllActorList == null ) {
					return false;
				}
				
				// Passes on the first ally that is alive, fighting, not the actor (compared by
				// CharUnique) and above the threshold; the actor's own HP does not count.
				for( int i = 0 ; i < AllActorList.Count ; ++i )
				{
					if( AllActorList[i] == null ) {
						continue;
					}
					
					// 죽음
					if( AllActorList[i].PlayData.isDie() == true ) {
						continue;
					}
					
					// 전투를 하지 않는 놈은 패스
					if( AllActorList[i].PlayData.IsFighting == false ) {
						continue;
					}
					
					// 나 자신은 패스 
					if( _actor.CharUnique == AllActorList[i].CharUnique ) {
						continue;
					}					
					
					if( AllActorList[i].PlayData.HP > AllActorList[i].PlayData.MAX_HP*(_value*0.01f) ) {
						return true;
					}
				}
			}
			break;
		
		// 아군 중 피 % 이하
		case PassiveConditionType.COND_HP_DOWN_FRIEND:
			{
				if( AllActorList == null ) {
					return false;
				}				
				
				// Same scan as above, but passes when an ally is strictly below the threshold.
				for( int i = 0 ; i < AllActorList.Count ; ++i )
				{
					if( AllActorList[i] == null ) {
						continue;
					}
					
					// 죽음
					if( AllActorList[i].PlayData.isDie() == true ) {
						continue;
					}
					
					// 전투를 하지 않는 놈은 패스
					if( AllActorList[i].PlayData.IsFighting == false ) {
						continue;
					}
					
					// 나 자신은 패스 
					if( _actor.CharUnique == AllActorList[i].CharUnique ) {
						continue;
					}					
					
					if( AllActorList[i].PlayData.HP < AllActorList[i].PlayData.MAX_HP*(_value*0.01f) ) {
						return true;
					}
				}
			}
			break;
		// 아군 중 stop 사용상태
		case PassiveConditionType.COND_INPROBLEM_FRIEND:
			{
				if( AllActorList == null ) {
					return false;
				}				
				
				// Unlike the HP cases, dead allies are not skipped here; only allies that are not
				// fighting and the actor itself are.
				for( int i = 0 ; i < AllActorList.Count ; ++i )
				{
					if( AllActorList[i] == null ) {
						continue;
					}
					
					// 전투를 하지 않는 놈은 패스
					if( AllActorList[i].PlayData.IsFighting == false ) {
						continue;
					}
					
					// 나 자신은 패스 
					if( _actor.CharUnique == AllActorList[i].CharUnique ) {
						continue;
					}					
					
					if( AllActorList[i].MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PROBLEM ) {
						return true;
					}
				}
			}
			break;
		
		// 가까이적 중 피 % 이상
		case PassiveConditionType.COND_HP_UP_ENEMY:
			{
				if( EnemyActorList == null ) {
					return false;
				}				
				
				// Enemies need not be fighting here, unlike allies; only dead ones and those out
				// of range are skipped.
				for( int i = 0 ; i < EnemyActorList.Count ; ++i )
				{
					if( EnemyActorList[i] == null ) {
						continue;
					}
					
					// 죽음
					if( EnemyActorList[i].PlayData.isDie() == true ) {
						continue;
					}
					
					// Range is the centre distance minus the enemy's scaled capsule radius, so
					// large enemies count as nearer. Example: distance 12, scale 2 and radius 1.5
					// give 9, inside the limit of 10.
					float _distance = Vector3.Distance( _actor.Position, EnemyActorList[i].Position );
					_distance = _distance - ( EnemyActorList[i].PlayData.CharInfo.fScale*EnemyActorList[i].PlayData.CharInfo.fCapsuleRadius );
					
					if( _distance > 10f ) {
						continue;
					}
					
					if( EnemyActorList[i].PlayData.HP > EnemyActorList[i].PlayData.MAX_HP*(_value*0.01f) ) {
						return true;
					}					
				}
			}
			break;
		// 가까이적 중 피 % 이하
		case PassiveConditionType.COND_HP_DOWN_ENEMY:
			{
				if( EnemyActorList == null ) {
					return false;
				}				
				
				// Same range rule as above, passing on a near living enemy strictly below the
				// threshold.
				for( int i = 0 ; i < EnemyActorList.Count ; ++i )
				{
					if( EnemyActorList[i] == null ) {
						continue;
					}
					
					// 죽음
					if( EnemyActorList[i].PlayData.isDie() == true ) {
						continue;
					}
					
					float _distance = Vector3.Distance( _actor.Position, EnemyActorList[i].Position );
					_distance = _distance - ( EnemyActorList[i].PlayData.CharInfo.fScale*EnemyActorList[i].PlayData.CharInfo.fCapsuleRadius );
				
					if( _distance > 10f ) {
						continue;
					}
					
					if( EnemyActorList[i].PlayData.HP < EnemyActorList[i].PlayData.MAX_HP*(_value*0.01f) ) {
						return true;
					}					
				}
			}
			break;
		// 가까이적 중 STOP 사용상태
		case PassiveConditionType.COND_INPROBLEM_ENEMY:
			{
				if( EnemyActorList == null ) {
					return false;
				}				
				
				// Dead enemies are not skipped in this case; only range and StateID decide.
				for( int i = 0 ; i < EnemyActorList.Count ; ++i )
				{
					if( EnemyActorList[i] == null ) {
						continue;
					}
					
					float _distance = Vector3.Distance( _actor.Position, EnemyActorList[i].Position );
					_distance = _distance - ( EnemyActorList[i].PlayData.CharInfo.fScale*EnemyActorList[i].PlayData.CharInfo.fCapsuleRadius );
				
					if( _distance > 10f ) {
						continue;
					}				
					
					if( EnemyActorList[i].MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PROBLEM ) {
						return true;
					}
				}
			}
			break;
		
		}
			
		return false;
	}
	// A 는 %
	private float GetBuffValue_A( int _level, float _value, float _inc ) {
		
		// Level-scaled percent turned into a fraction. Example: value 10, inc 2 and level 4 give
		// (10 + 6) * 0.01 = 0.16.
		float _fValue = ( _value + (_level-1)*_inc )*0.01f;		
		return _fValue;
	}
	// B는 그냥 수치
	private float GetBuffValue_B( int _level, float _value, float _inc ) {
		
		// Same level scaling kept as a flat amount: value 10, inc 2 and level 4 give 16.
		float _fValue = ( _value + (_level-1)*_inc );
		return _fValue;
	}	
	
	/// <summary>
	/// Removes the slot keyed by the skill's unique id and the given type from this actor's own
	/// PlayData, then resets it with Init. Copies placed on other receivers by
	/// BuffApply_TargetCheck are not searched.
	/// </summary>
	private void	BuffDelete(Actor _actor, int index, PassiveConditionType type)
	{
		Play_Data.PassiveBase _passive = _actor.PlayData.GetEqualUniquePassiveBnD( _actor.m_BattlePassiveSkill.PassiveSkill[index].i64Unique, (byte)type );
		if( _passive != null ) {
			_actor.PlayData.DelPassiveBnD( _passive );
			_passive.Init();
		}
	}
	
	/// <summary>
	/// A target type without a branch here applies nothing.
	/// </summary>
	private void	BuffApply_TargetCheck(Actor _actor, int index)
	{
		// 자신에게 적용
		if( _actor.m_BattlePassiveSkill.PassiveSkill[index].byTargetType == PassiveTargetType.MYSELF ) {
			// MYSELF: the actor buffs itself, keyed by its main condition type.
			BuffApply( _actor, _actor, index, _actor.m_BattlePassiveSkill.PassiveSkill[index].byMainCondition_Type );
		}
		// 아군 전체 (캐릭터별)
		else if( _actor.m_BattlePassiveSkill.PassiveSkill[index].byTargetType == PassiveTargetType.FRIEND ) {			
			
			// FRIEND: every living, fighting ally except the caster. The list is used without a
			// null check, so it must be non-null.
			List<Actor> ActorList = ActorManager.Instance.GetActorList( _actor.AllyType );
			
			for( int i = 0 ; i < ActorList.Count ; ++i )
			{
				if( ActorList[i] == null ) {
					continue;
				}
				
				// 죽음
				if( ActorList[i].PlayData.isDie() == true ) {
					continue;
				}
				
				// 전투를 하지 않는 놈은 패스
				if( ActorList[i].PlayData.IsFighting == false ) {
					continue;
				}
				
				// 나 자신은 패스 
				if( _actor.CharUnique == ActorList[i].CharUnique ) {
					continue;
				}				
				
				BuffApply( _actor, ActorList[i], index, _actor.m_BattlePassiveSkill.PassiveSkill[index].byMainCondition_Type );
			}			
		}
		// 아군 전체
		else if( _actor.m_BattlePassiveSkill.PassiveSkill[index].byTargetType == PassiveTargetType.WE) {
			
			// WE: the same filter as FRIEND, but the caster is included.
			List<Actor> ActorList = ActorManager.Instance.GetActorList( _actor.AllyType );
			
			for( int i = 0 ; i < ActorList.Count ; ++i )
			{
				if( ActorList[i] == null ) {
					continue;
				}

				// 죽음
				if( ActorList[i].PlayData.isDie() == true ) {
					continue;
				}

				// 전투를 하지 않는 놈은 패스
				if( ActorList[i].PlayData.IsFighting == false ) {
					continue;
				}

				BuffApply( _actor, ActorList[i], index, _actor.m_BattlePassiveSkill.PassiveSkill[index].byMainCondition_Type );
			}						
		}
		// 적군 전체
		else if( _actor.m_BattlePassiveSkill.PassiveSkill[index].byTargetType == PassiveTargetType.ENEMY ) {
			
			// ENEMY: every living, fighting actor on the other side.
			List<Actor> EnemyActorList = ActorManager.Instance.GetEnemyActorList( _actor.AllyType );
			
			for( int i = 0 ; i < EnemyActorList.Count ; ++i )
			{
				if( EnemyActorList[i] == null ) {
					continue;
				}
				
				// 죽음
				if( EnemyActorList[i].PlayData.isDie() == true ) {
					continue;
				}
				
				// 전투를 하지 않는 놈은 패스				
				if( EnemyActorList[i].PlayData.IsFighting == false ) {
					continue;
				}				
				
				BuffApply( _actor, EnemyActorList[i], index, _actor.m_BattlePassiveSkill.PassiveSkill[index].byMainCondition_Type );
			}						
		}
		else if( _actor.m_BattlePassiveSkill.PassiveSkill[index].byTargetType == PassiveTargetType.PARENT ) {
			
			// PARENT: only the living, fighting ally whose CharUnique equals the caster's
			// ParentUnique.
			List<Actor> ActorList = ActorManager.Instance.GetActorList( _actor.AllyType );
			
			for( int i = 0 ; i < ActorList.Count ; ++i )
			{
				if( ActorList[i] == null ) {
					continue;
				}
				
				// 죽음
				if( ActorList[i].PlayData.isDie() == true ) {
					continue;
				}
				
				// 전투를 하지 않는 놈은 패스
				if( ActorList[i].PlayData.IsFighting == false ) {
					continue;
				}
				
				// 소환수가 아니면 패스
				if( _actor.ParentUnique != ActorList[i].CharUnique ) {
					continue;
				}
				
				// 현재 2방 공격으로 인하여 한놈만 남으면은 패시브 버프 취소
				if( _actor.m_BattlePassiveSkill.PassiveSkill[index].byMainCondition_Type == PassiveConditionType.COND_CREATE_CHARACTER ) {
					// On creation the parent switches to the SUMMON defense type. On the caster's
					// death it goes back to eNormal only when GetSummonCount for the parent is 1
					// or less, so with two summons the first death leaves SUMMON in place.
					ActorList[i].PlayData.DefenseType =  Teldetec.COMMON.eDefenseType.SUMMON;
				}
				else if( _actor.m_BattlePassiveSkill.PassiveSkill[index].byMainCondition_Type == PassiveConditionType.COND_DIE ) {
					if( ActorManager.Instance.GetSummonCount(ActorList[i].CharUnique) <= 1 ) {
						ActorList[i].PlayData.DefenseType =  Teldetec.COMMON.eDefenseType.eNormal;
					}
				}
				
				// The buff is applied in every case, after any defense type change.
				BuffApply( _actor, ActorList[i], index, _actor.m_BattlePassiveSkill.PassiveSkill[index].byMainCondition_Type );
			}			
		}
	}
	
	/// <summary>
	/// Builds one receiver's buff slot from the source's entry. Percent fields scale the receiver's
	/// _OriginalAbilities through GetBuffValue_A; flat fields use GetBuffValue_B.
	/// </summary>
	private void	BuffApply(Actor _sourceActor, Actor _targetActor, int index, PassiveConditionType type)
	{
		// 영원히 ( Only 평생 레벨용 )
		if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fApplyTime == 0 ) {
			// fApplyTime 0 returns before any slot is touched, so such entries never reach
			// PlayData through this method.
			return;
		}
		
		// Looks for a slot with the same unique id and type on the receiver. A found slot is
		// removed, cleared and refilled; otherwise a free slot is taken, and when none is free the
		// buff is dropped.
		Play_Data.PassiveBase _passive = _targetActor.PlayData.GetEqualUniquePassiveBnD( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i64Unique, (byte)type );
		// 검색하여 없으면은 빈것 검색
		if( _passive == null ) 
		{
			_passive = _targetActor.PlayData.GetEmptyPassiveBnD();
			
			if( _passive == null ) {
				return;
			}
		}
		// 있으면은 지우고 다시 셋팅
		else
		{
			_targetActor.PlayData.DelPassiveBnD( _passive );
			_passive.Init();
		}
		
		_passive.siPassiveUnique	= _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i64Unique;
		_passive.siPassiveGrade 	= _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Grade;
		_passive.byPassiveType 		= (byte)type;
		// TargetActor holds the source actor, not the receiver.
		_passive.TargetActor 		= _sourceActor;
		_passive.fApplyTime			= _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fApplyTime;
		
		// 공격력
		float _attack_Min = GetBuffValue_A( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fAttack, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fInc_Attack );				
		// Example: MinAttack 200 with fAttack 10 and fInc_Attack 0 at any level gives 200 * 0.1 =
		// 20.
		_passive.fAttack_Min		= _targetActor.PlayData._OriginalAbilities.MinAttack*_attack_Min;
				
		float _attack_Max = GetBuffValue_A( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fAttack, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fInc_Attack );				
		// Max attack uses the same fAttack and fInc_Attack as the minimum, applied to MaxAttack.
		_passive.fAttack_Max		= _targetActor.PlayData._OriginalAbilities.MaxAttack*_attack_Max;
		
		// 방어력
		_passive.fP_Percent_Defense	= _targetActor.PlayData._OriginalAbilities.P_Defense*GetBuffValue_A( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																			, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fP_Defense, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fInc_P_Defense );
		
		// Magic defense percent works like the physical one above, using the M_Defense fields.
		_passive.fM_Percent_Defense	= _targetActor.PlayData._OriginalAbilities.M_Defense*GetBuffValue_A( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																			, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fM_Defense, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fInc_M_Defense );	
		// Flat defense bonuses come only from effect entries. Both ifs are tested for each slot,
		// and a later slot of the same type overwrites an earlier one.
		if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo != null )
		{
			for( int j = 0; j < _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo.Length; ++j )
			{
				if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType <= 0 ) {
					continue;
				}
				
				if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_ADD_PHY_DEFENSE ) {
					_passive.fP_Defense	= GetBuffValue_B( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																	, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																	, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
				if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_ADD_SKILL_DEFENSE ) {
					_passive.fM_Defense	= GetBuffValue_B( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																	, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																	, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
			}
		}
		
		// 크리티컬
		_passive.fP_Critical		= GetBuffValue_B( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
															, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fP_Critical
															, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fInc_P_Critical );
		// Critical, hit and evade values are flat amounts, not percents of a base stat.
		_passive.fM_Critical		= GetBuffValue_B( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
															, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fM_Critical
															, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fInc_M_Critical );
		
		_passive.fP_HitRate			= GetBuffValue_B( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
															, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fP_HitRate
															, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fInc_P_HitRate );
		
		_passive.fP_EvadeRate		= GetBuffValue_B( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
															, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fP_EvadeRate
															, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fInc_P_EvadeRate );
		
		// Speed buffs are skipped when CharInfo is null or the receiver has the tested attribute
		// flag; the speed fields are then not written by this method.
		if( _targetActor.PlayData.CharInfo != null ) 
		{
			// 공격속도 / 이속
			if( _targetActor.PlayData.CharInfo.IsCharAtb(68719476736L) == false ) 
			{
				float _attackSpeed	= GetBuffValue_A( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fAttackSpeed, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fInc_AttackSpeed );
				_passive.fAttackSpeed = _targetActor.PlayData._OriginalAbilities.AttackSpeed*_attackSpeed;
			}
			
			if( _targetActor.PlayData.CharInfo.IsCharAtb(137438953472L) == false ) 
			{
				float _speed = GetBuffValue_A( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fMoveSpeed, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].fInc_MoveSpeed );
				_passive.fMoveSpeed = _targetActor.PlayData._OriginalAbilities.MoveSpeed*_speed;
			}
		}
		
		// Second pass over the effects fills the remaining fields. The else-if chain sets at most
		// one field per slot, and a later slot of the same type overwrites an earlier one.
		if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo != null )
		{
			for( int j = 0; j < _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo.Length; ++j )
			{			
				// 피해량 (%)
				if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_RATE_ADD_DAMAGE ) {
					_passive.fAddDamage = GetBuffValue_A( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
				// 받는 피해량 (%)
				else if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_RATE_REDUCE_HIT_DAMAGE ) {
					_passive.fReduceHitDamage = GetBuffValue_A( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
				// 물리 크리티컬 피해량
				else if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_RATE_ADD_PHY_CRI_DAMAGE ) {
					_passive.fAddPhyCriDamage = GetBuffValue_A( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
				// 스킬 크리티컬 피해량
				else if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_RATE_ADD_SKILL_CRI_DAMAGE ) {
					_passive.fAddSkillCriDamage = GetBuffValue_A( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
				// 물리 피해에 따른 체력 흡수량
				else if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_RATE_ADD_PHY_HP_DRAIN ) {
					_passive.fAddPhyHPDrain	= GetBuffValue_A( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
				// 마법 피해에 따른 체력 흡수량
				else if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_RATE_ADD_SKILL_HP_DRAIN ) {
					_passive.fAddSkillHPDrain = GetBuffValue_A( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
				// 받는 물리 크리티컬 확률
				else if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_RATE_REDUCE_PHY_CRI_HIT_CHANCE ) {
					_passive.fReducePhyCriHitChance	= GetBuffValue_B( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
				// 받는 스킬 크리티컬 확률
				else if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_RATE_REDUCE_SKILL_CRI_HIT_CHANCE ) {
					_passive.fReduceSkillCriHitChance = GetBuffValue_B( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																			, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																			, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
				// 물리 방어력 무시
				else if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_ADD_IGNORE_PHY_DEFENSE_DAMAGE ) {
					_passive.fIgnorePhyDefDamage = GetBuffValue_B( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
				// 마법 방어력 무시
				else if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_ADD_IGNORE_SKILL_DEFENSE_DAMAGE ) {
					_passive.fIgnoreSkillDefDamage = GetBuffValue_B( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
				// 받는 물리 피해를 반사
				else if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_RATE_ADD_REFLECT_PHY_DAMAGE ) {
					_passive.fReflectPhyDamage = GetBuffValue_A( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
				// 받는 마법 피해를 반사
				else if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_RATE_ADD_REFLECT_SKILL_DAMAGE ) {
					_passive.fReflectSkillDamage = GetBuffValue_A( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
				// 쿨타임 감소
				else if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_RATE_REDUCE_COOLTIME ) {
					// Stores the rate on the slot; the handler in the delegate table reads
					// PlayData.ReduceCoolTime instead.
					_passive.fReduceCoolTime = GetBuffValue_A( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
				// 초당회복
				else if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_ADD_HP_REGEN ) {
					// The cast to int truncates, so 2.9 becomes 2.
					_passive.i32HPRegen = (int)GetBuffValue_B( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
				// 받는 상태이상 감소
				else if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_ADD_REDUCE_PROBLEM ) {
					_passive.fReduceProblem = GetBuffValue_B( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
				// 상태이상 지속시간 감소
				else if( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].byType == (byte)PassiveEffectType.PS_RATE_REDUCE_PROBLEM_TIME ) {
					_passive.fReduceProblemTime = GetBuffValue_A( _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].i32Level
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fValue
																		, _sourceActor.m_BattlePassiveSkill.PassiveSkill[index].PassiveEffectInfo[j].fInc );
				}
			}
		}
		
		// Committed only after every field is set; the early returns above commit nothing.
		_targetActor.PlayData.PassiveApplyAbilitySingle( _passive );
	}
}
