/*
 * Keeps a fixed pool of 20 Skill objects, where an entry counts as occupied once its Skill_Unique
 * is above zero. The CreateSkill variants take a free entry through GetEmptySkill, configure it
 * with SetAbillity, and then may start a Charging coroutine, build a UI icon and register effect
 * pools through _PreCreateSkillEffect. Cooldown methods look up occupied entries by index and
 * restart the 0.05-second Charging loop. A per-frame coroutine started in Awake or OnEnable calls
 * Update on every occupied entry. OnDestroy destroys the icons and drops the array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillManager : MonoBehaviour {

    /// <summary>
    /// Pool size for single-instance effects in _PreCreateSkillEffect, also used for hit and grid
    /// effects when the skill does not deal multiple damage.
    /// </summary>
    private const int _iSkillEffectCount = 1;
    /// <summary>
    /// Pool size for the PvP enemy grid effect registered at the end of _PreCreateSkillEffect.
    /// </summary>
    private const int _iGridEffect = 1;

    /// <summary>
    /// Entries are reused rather than added or removed, and most loops here hardcode 20 instead of
    /// reading Length, so changing the size means changing those loops too.
    /// </summary>
    private Skill[] skillList = new Skill[20];

    /// <summary>
    /// Null means no update loop is running, which lets Awake and OnEnable avoid starting a second
    /// one.
    /// </summary>
    private Coroutine _updateCoroutine = null;


    /// <summary>
    /// Fills every entry up front so the pool holds no null entries; emptiness is judged by
    /// Skill_Unique instead.
    /// </summary>
    public SkillManager()
	{
		for( int i = 0 ; i < 20 ; ++i )
		{
            skillList[i] = new Skill();
		}
	}

    /// <summary>
    /// Returns the lowest-index entry whose Skill_Unique is zero or negative and writes its index
    /// into SkillIndex; when all 20 are occupied it returns null and leaves SkillIndex unchanged,
    /// so callers must check the result before using the index.
    /// </summary>
    public Skill GetEmptySkill(ref short SkillIndex)
    {
        for (short i = 0; i < 20; ++i)
        {
            if (skillList[i].Skill_Unique <= 0)
            {
                SkillIndex = i;
                return skillList[i];
            }
        }

        return null;
    }

	/// <summary>
	/// Out-of-range indexes and unoccupied entries both give null, so callers can loop 0 to 19 and
	/// skip nulls; only the range failure logs, and only in the editor.
	/// </summary>
	public Skill GetSkillByIndex( short SkillIndex )
	{
        if ((SkillIndex < 0) || (SkillIndex >= 20))
        {
            if (TsPlatform.IsEditor)
            {
                Debug.LogWarning("GetSkillByIndex Fail : " + SkillIndex);
            }
            return null;
        }

        if (skillList[SkillIndex].Skill_Unique <= 0)
			return null;
	
		return skillList[SkillIndex];
	}

    /// <summary>
    /// Linear scan for the first entry with an exactly matching unique, empty entries included; a
    /// miss logs in the editor and returns null.
    /// </summary>
    public Skill GetSkillByUnique(long SkillUnique)
    {
        for (short i = 0; i < 20; ++i)
        {
            if (skillList[i].Skill_Unique == SkillUnique)
            {
                return skillList[i];
            }
        }

        if (TsPlatform.IsEditor)
        {
            Debug.LogWarning("GetSkillByUnique Fail : " + SkillUnique);
        }
        return null;
    }


	/// <summary>
	/// Icon and portrait objects hang off each entry, so they are destroyed here one by one.
	/// </summary>
	void OnDestroy()
	{
        if (skillList != null)
        {
            for (int i = 0; i < 20; ++i)
            {
                if (skillList[i]._uiIcon != null)
                    NGUITools.Destroy(skillList[i]._uiIcon.gameObject);	
                if( skillList[i]._uiPortraitSkill != null )
                    NGUITools.Destroy( skillList[i]._uiPortraitSkill.gameObject );
            }
            // After this, CoolTimeCharge_AllSkill and InitCoolTime_AllSkill return early through
            // their null checks.
            skillList = null;
        }
	}
	
	/// <summary>
	/// Sets up the regular skills of a non-boss character; bosses get nothing from this overload.
	/// Positions 0 to 6 of i16SkillUnique are scanned, combo positions skipped, and each valid
	/// unique takes the next free pool entry. The result is always false.
	/// </summary>
	public bool CreateSkill(long charUnique, NrTableCharInfo _CharInfo, int grade, long i64SkillLevel, short slot, bool myChar, Teldetec.COMMON.clHeroConstellation heroConstellation)
	{
        short SkillIndex = 0;
        int nSkillLevel = 1;

        if (!_CharInfo.IsBoss())
        {
            // i is the character's skill position while SkillIndex is the pool entry; once an
            // earlier position is empty or skipped, a skill lands in an entry lower than its
            // position.
            for (short i = 0; i < 7; ++i)
            {
                //특수 슬롯은 SKIP 
                if ((i == (short)Teldetec.COMMON.SkillIndex.COMBO) || (i == (short)Teldetec.COMMON.SkillIndex.COMBO2)) continue;

                if (_CharInfo.i16SkillUnique[i] <= 0)
                    continue;

                Skill skill = GetEmptySkill(ref SkillIndex);

                // A full pool skips the skill instead of aborting, so later positions are still
                // tried.
                if (skill == null)
                    continue;

                
                short skillUnique = _CharInfo.i16SkillUnique[i];                

                if (_CharInfo.eChartype == Teldetec.COMMON.eCharType.Player)
                {
                    // Player levels are packed per position inside i64SkillLevel and unpacked for
                    // position i; other character types use the whole value for every skill, e.g.
                    // 3 gives level 3 to all.
                    nSkillLevel = Teldetec.COMMON.COMMON_Type.GetSkillLevelByUnion(i64SkillLevel, i) ;

                    // The constellation may replace skillUnique in place; the tier is
                    // ACTIVE1_SKILL_CHANGE offset by the position, so each position has its own
                    // change tier. A "none" group skips this.
                    if (heroConstellation != null && !_CharInfo.szSkillTreeGroup.Equals("none"))
                        User.Instance.IsChangeSkillUnique(heroConstellation, _CharInfo.szSkillTreeGroup, (Teldetec.COMMON.eSkillTreeTierType)((int)Teldetec.COMMON.eSkillTreeTierType.ACTIVE1_SKILL_CHANGE + i), ref skillUnique);
                }
                else
                {
                    nSkillLevel = (int)i64SkillLevel;
                }

                // On failure no icon, charging or effects are set up for this position.
                if (false == skill.SetAbillity(charUnique, skillUnique, grade, nSkillLevel, i, false, SkillIndex) )
                    continue;

                // Unlock state comes from the battle unlock table by character and grade; without
                // a table row the skill stays locked.
                NrTableBattle_Skill_Unlock _battleInfo = foundation.NrTSingleton<TableBattle_Skill_Unlock>.Instance.GetBattleSkillUnlock (_CharInfo.siUnique);

                bool _bUnlock = false;
                if (_battleInfo != null) {
                    _bUnlock = _battleInfo.IsUseSkillIndexByGrade ((sbyte)grade, (sbyte)i);
                }

                // Only the player's own character gets a charging loop and an icon, but unlocked
                // skills of any character still get effect pools below.
                if (myChar)
                {
                    StartCoroutine(Charging(skill));

                    if (i == (int)Teldetec.COMMON.SkillIndex.COMBO || i == (int)Teldetec.COMMON.SkillIndex.COMBO2) {
                        _bUnlock = true;
                    }
                    
                    if (false == skill.CreateIcon(charUnique, slot, SkillIndex, _bUnlock))
                    {
                        Debug.LogWarning(string.Format("SkillManager::CreateSkill() CreateIcon Faild~~~!! CharID={0} SkillID={1}", charUnique, skillUnique));
                    }
                }

                // Locked skills get no effect pools.
                if (_bUnlock) {
                    _PreCreateSkillEffect (skill);
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Adds one hero combination skill chosen by the main and sub weapon pair; its level depends
    /// only on the sub weapon. It takes position -1, gets no icon or charging loop, and returns
    /// silently when the pool is full.
    /// </summary>
    public void CreateCombinationSkill(long charUnique, int grade, Teldetec.COMMON.eWEAPON_TYPE mainType, Teldetec.COMMON.eWEAPON_TYPE subType)
    {        
        short skillIndex = 0;
        Skill skill = GetEmptySkill(ref skillIndex);
        if (skill == null) return;

        // 조합 스킬 정보 획득
        long skillUniqe = foundation.NrTSingleton<TableCombination_Skill> .Instance.Get(mainType, subType).i64SkillUnique;

        // 조합 레벨 정보 필요
        Teldetec.COMMON.eCOMBINATION_SKILL_INDEX ecombination = User.Instance.ConvertWeponToCombination(subType);
        int skillLevel = User.Instance.GetCombinationSkillLevel(ecombination);

        if (true == skill.SetAbillity(charUnique, skillUniqe, grade, skillLevel, -1, false, skillIndex))
        {
            _PreCreateSkillEffect(skill);
        }

    }


    /// <summary>
    /// Registers an EffectManager pool for each effect name on the skill code. Each is skipped when
    /// its name equals that field's no-effect value or TableEffect_Unit has no row: casting and hit
    /// fields use "0", buff uses "none", grid fields use "NONE", so these values are not
    /// interchangeable.
    /// </summary>
    private void _PreCreateSkillEffect(Skill skill) {
        if (skill.Skill_Info == null)
            return;

        if (skill.Skill_Code == null)
            return;
       
        // In multi-player battles a dead actor gets no pools.
        if (User.Instance.IsBattleMulti() && skill._actor.PlayData.isDie())
            return;

        NrTableEffect_Unit tableUnit = null;

        if (skill.Skill_Code.CastingEffect != "0") {
            tableUnit = foundation.NrTSingleton<TableEffect_Unit>.Instance.Get (skill.Skill_Code.CastingEffect);

            if (tableUnit != null) {
                SFXEffect.BaseData baseDataCasting = EffectUtility.MakeEffectBaseData (Vector3.zero, skill.Skill_Code.CastingEffect);
                EffectManager.Instance.CreateSkillEffectPool (baseDataCasting, new SFXEffect.CallBack (EffectUtility.OnCallbak), skill.Skill_Code.CastingEffect, _iSkillEffectCount, true);
            }
        }


        // Multi-damage skills size hit pools by siDamageCount instead of 1, e.g. siDamageCount 4
        // gives four instances.
        if (skill.Skill_Code.HitPointContinueEffect != "0") {
            tableUnit = foundation.NrTSingleton<TableEffect_Unit>.Instance.Get (skill.Skill_Code.HitPointContinueEffect);

            if (tableUnit != null) {
                SFXEffect.BaseData baseDataHitContinue = null;
                if (skill.IsMultiDamage ()) {
                    baseDataHitContinue = EffectUtility.MakeEffectBaseData (Vector3.zero, skill.Skill_Code.HitPointContinueEffect);
                    EffectManager.Instance.CreateSkillEffectPool (baseDataHitContinue, new SFXEffect.CallBack (EffectUtility.OnCallbak), skill.Skill_Code.HitPointContinueEffect, skill.Skill_Detail.siDamageCount, true);
                } else {
                    baseDataHitContinue = EffectUtility.MakeEffectBaseData (Vector3.zero, skill.Skill_Code.HitPointContinueEffect);
                    EffectManager.Instance.CreateSkillEffectPool (baseDataHitContinue, new SFXEffect.CallBack (EffectUtility.OnCallbak), skill.Skill_Code.HitPointContinueEffect, _iSkillEffectCount, true);
                }
            }
        }

        if (skill.Skill_Code.HitPointStartEffect != "0") {
            tableUnit = foundation.NrTSingleton<TableEffect_Unit>.Instance.Get (skill.Skill_Code.HitPointStartEffect);

            if (tableUnit != null) {
                SFXEffect.BaseData baseDataHitStart = null;
                if (skill.IsMultiDamage ()) {
                    baseDataHitStart = EffectUtility.MakeEffectBaseData (Vector3.zero, skill.Skill_Code.HitPointStartEffect);
                    EffectManager.Instance.CreateSkillEffectPool (baseDataHitStart, new SFXEffect.CallBack (EffectUtility.OnCallbak), skill.Skill_Code.HitPointStartEffect, skill.Skill_Detail.siDamageCount, true);
                } else {
                    baseDataHitStart = EffectUtility.MakeEffectBaseData (Vector3.zero, skill.Skill_Code.HitPointStartEffect);
                    EffectManager.Instance.CreateSkillEffectPool (baseDataHitStart, new SFXEffect.CallBack (EffectUtility.OnCallbak), skill.Skill_Code.HitPointStartEffect, _iSkillEffectCount, true);
                }
            }
        }

        if (skill.Skill_Code.HitPointEndEffect != "0") {
            tableUnit = foundation.NrTSingleton<TableEffect_Unit>.Instance.Get (skill.Skill_Code.HitPointEndEffect);

            if (tableUnit != null) {
                SFXEffect.BaseData baseDataHitEnd = null;
                if (skill.IsMultiDamage ()) {
                    baseDataHitEnd = EffectUtility.MakeEffectBaseData (Vector3.zero, skill.Skill_Code.HitPointEndEffect);
                    EffectManager.Instance.CreateSkillEffectPool (baseDataHitEnd, new SFXEffect.CallBack (EffectUtility.OnCallbak), skill.Skill_Code.HitPointEndEffect, skill.Skill_Detail.siDamageCount, true);
                } else {
                    baseDataHitEnd = EffectUtility.MakeEffectBaseData (Vector3.zero, skill.Skill_Code.HitPointEndEffect);
                    EffectManager.Instance.CreateSkillEffectPool (baseDataHitEnd, new SFXEffect.CallBack (EffectUtility.OnCallbak), skill.Skill_Code.HitPointEndEffect, _iSkillEffectCount, true);
                }
            }
        }

        // Buff effects always get 5 instances, whatever the damage count.
        if (skill.Skill_Code.BuffEffect != "none") {
            tableUnit = foundation.NrTSingleton<TableEffect_Unit>.Instance.Get (skill.Skill_Code.BuffEffect);

            if (tableUnit != null) {
                SFXEffect.BaseData baseDataBuff = EffectUtility.MakeEffectBaseData (Vector3.zero, skill.Skill_Code.BuffEffect);
                EffectManager.Instance.CreateSkillEffectPool (baseDataBuff, new SFXEffect.CallBack (EffectUtility.OnCallbak), skill.Skill_Code.BuffEffect, 5, true);
            }
        }

        // Grid effects are pooled only for the local player's own character or for actors of
        // another ally type.
        if (skill.Skill_Code.GridEffect != "NONE") {            
            bool isMine = Teldetec.COMMON.COMMON_Type.IsMyChar (User.Instance.UserID, skill._actor.UserID, User.Instance.eRoomType, skill._actor.PlayData.BattleSlot);
            if(isMine || skill._actor.AllyType != User.Instance.MyAllyType) {
                tableUnit = foundation.NrTSingleton<TableEffect_Unit>.Instance.Get( skill.Skill_Code.GridEffect );
                if (tableUnit != null) {
                    SFXEffect.BaseData baseDataGrid = null;
                    // Summon gatling skills always get siDamageCount instances, and multi-damage
                    // skills do only when the actor is on an opposing ally type; e.g. an own
                    // multi-damage skill with siDamageCount 3 still gets one.
                    if(skill.Skill_Info.eSkillType == Teldetec.COMMON.SkillType.SummonGatling || (skill.IsMultiDamage () && skill._actor.AllyType != User.Instance.MyAllyType)) {
                        baseDataGrid = EffectUtility.MakeEffectBaseData (Vector3.zero, skill.Skill_Code.GridEffect);
                        EffectManager.Instance.CreateSkillEffectPool (baseDataGrid, new SFXEffect.CallBack (EffectUtility.OnCallbak), skill.Skill_Code.GridEffect, skill.Skill_Detail.siDamageCount, true);
                    } else {
                        baseDataGrid = EffectUtility.MakeEffectBaseData (Vector3.zero, skill.Skill_Code.GridEffect);
                        EffectManager.Instance.CreateSkillEffectPool (baseDataGrid, new SFXEffect.CallBack (EffectUtility.OnCallbak), skill.Skill_Code.GridEffect, _iSkillEffectCount, true);
                    }
                }
            }            
        }

        //대전일 경우만 대전용 2p에게 주는 스킬 이펙트를 등록해준다  
        if (Teldetec.COMMON.COMMON_Type.IsBattlePVP (User.Instance.eRoomType) && skill._actor.AllyType != User.Instance.MyAllyType && !skill.Skill_Code.PVPEnemyGridEffect.Equals ("NONE")) {
            // Pooled only in PvP rooms, for opposing actors, and when the name is not "NONE".
            tableUnit = foundation.NrTSingleton<TableEffect_Unit>.Instance.Get (skill.Skill_Code.PVPEnemyGridEffect);

            if (tableUnit != null) {
                SFXEffect.BaseData baseDataGrid = EffectUtility.MakeEffectBaseData (Vector3.zero, skill.Skill_Code.PVPEnemyGridEffect);
                EffectManager.Instance.CreateSkillEffectPool (baseDataGrid, new SFXEffect.CallBack (EffectUtility.OnCallbak), skill.Skill_Code.PVPEnemyGridEffect, _iGridEffect, true);
            }
        }
    }
	
	/// <summary>
	/// Uses one level Slevel for all skills and also handles bosses. Every created skill gets an
	/// icon at slot 0 marked unlocked, and effects are registered without any unlock check. Always
	/// returns false.
	/// </summary>
	public bool CreateSkill(long charUnique, NrTableCharInfo _CharInfo, int grade, int Slevel)
	{
		short SkillIndex = 0;
		
        if (!_CharInfo.IsBoss())
        {
            //일반 캐릭터 CHAR_TYPE_NORMAL
            for (short i = 0; i < 7; ++i)
            {
                //특수 슬롯은 SKIP 
                if ((i == (short)Teldetec.COMMON.SkillIndex.COMBO) || (i == (short)Teldetec.COMMON.SkillIndex.COMBO2)) continue;

                if (_CharInfo.i16SkillUnique[i] <= 0)
                    continue;

                Skill skill = GetEmptySkill(ref SkillIndex);

                if (skill == null)
                    continue;

                // Position -1 is passed here, and the table unique is used without any
                // constellation change.
                if (false == skill.SetAbillity(charUnique, _CharInfo.i16SkillUnique[i], grade, Slevel, -1, false, SkillIndex))
                    continue;

                // A coroutine cannot start on an inactive game object, so an inactive manager
                // creates the skill without starting its charging loop.
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine( Charging( skill ) );
                }

                if (false == skill.CreateIcon(charUnique, 0, SkillIndex, true))
                {
                    Debug.LogError(string.Format("SkillManager::CreateSkill() CreateIcon Faild~~~!! CharID={0} SkillID={1}", charUnique, _CharInfo.i16SkillUnique[i]));
                }

                _PreCreateSkillEffect(skill);

            }
        }
        else
        {
            //보스 캐릭터 CHAR_TYPE_BOSS
            for (short i = 0; i < _CharInfo.BossSkillUnique.Count; ++i)
            {
                // Boss skills come from BossSkillUnique in order with no combo positions skipped;
                // non-positive uniques are ignored.
                if (_CharInfo.BossSkillUnique[i] <= 0)
                    continue;

                Skill skill = GetEmptySkill(ref SkillIndex);

                if (skill == null)
                    continue;

                if (false == skill.SetAbillity(charUnique, _CharInfo.BossSkillUnique[i], grade, Slevel, -1, false, SkillIndex))
                    continue;

                if ( gameObject.activeInHierarchy )
                {
                    StartCoroutine( Charging( skill ) );
                }

                if (false == skill.CreateIcon(charUnique, 0, SkillIndex, true))
                {
                    Debug.LogError(string.Format("SkillManager::CreateSkill() CreateIcon Faild~~~!! CharID={0} SkillID={1}", charUnique, _CharInfo.BossSkillUnique[i]));
                }

                _PreCreateSkillEffect(skill);
            }
        }

        return false;
    }



	// 환경 작동 스킬 생성
	public bool CreateSkill_Environment( List<int> skillUniqueList )
	{
		short SkillIndex = 0;

        int nSkillUnique = 0;
        for( int i = 0 ; i < skillUniqueList.Count ; ++i)
		{
            nSkillUnique = skillUniqueList[i];
			Skill skill = GetEmptySkill( ref SkillIndex );

			if( null == skill )
				continue;

			// Environment skills get owner 0, grade 1, level 1, position -1 and the true flag,
			// plus 0 as the last argument whichever entry they fill; they get no icon, charging or
			// effect pools.
			if (false == skill.SetAbillity(0, nSkillUnique, 1, 1, -1, true, 0))
			{
				continue;
			}

		}

		return false;
	}


    /// <summary>
    /// Pausing sets Skill_OnCharged, which ends the Charging loop at its next tick; resuming clears
    /// it and starts a new loop.
    /// </summary>
    public void CoolTimeStop(int nIndex, bool bStop)
    {
        var skill = GetSkillByIndex((short)nIndex);
        if(skill == null)
            return;
        skill.Skill_OnCharged = bStop;
        // The same expression turns start time into elapsed time on pause and back into a shifted
        // start on resume, so calls must alternate: started at 10, paused at 14 gives 4; resumed
        // at 20 gives 16, keeping 4 seconds elapsed.
        skill.StartTime = Time.realtimeSinceStartup - skill.StartTime;

        if (!bStop) 
            StartCoroutine( Charging( skillList[nIndex] ));            
    }

    /// <summary>
    /// Empty entries return early inside CoolTimeStop.
    /// </summary>
    public void AllCoolTimeStop(bool bStop)
    {
        for (int i = 0; i < 20; ++i)
        {
            CoolTimeStop(i, bStop);
        }
    }

	/// <summary>
	/// Reaches empty entries too, as it bypasses GetSkillByIndex.
	/// </summary>
	public void CoolTimeCharge_AllSkill()
	{
		if (null == skillList)
			return;

		for (int i = 0; i < skillList.Length ; ++i)
		{
			skillList[i].CoolTimeCharge();
		}
	}

    /// <summary>
    /// Resets and starts a Charging loop for every entry, empty ones included, unlike InitCoolTime.
    /// </summary>
    public void InitCoolTime_AllSkill()
    {
        if (null == skillList)
            return;

        for (int i = 0; i < skillList.Length; ++i)
        {
            skillList[i].InitCoolTIme();

            StartCoroutine(Charging(skillList[i]));
        }
    }

    /// <summary>
    /// Out-of-range or empty indexes do nothing.
    /// </summary>
    public void InitCoolTime( int nIndex )
    {
        var skill = GetSkillByIndex((short)nIndex);
        if (skill == null)
            return;

        skill.InitCoolTIme();

        StartCoroutine( Charging( skill ) );
    }


    /// <summary>
    /// Like InitCoolTime, but passes fCoolTime into the skill's reset.
    /// </summary>
    public void InitCoolTimeExceptUseSkill( int nIndex, float fCoolTime )
    {
        var skill = GetSkillByIndex((short)nIndex);
        if (skill == null)
            return;

        skill.InitCoolTimeExceptUseSkill( fCoolTime );

        StartCoroutine( Charging( skill ) );
    }

    /// <summary>
    /// After the skill at nIndex is used, applies GlobalCoolTime to the other occupied skills.
    /// Using the finish-attack skill delays nothing, and the finish-attack and combination skills
    /// are never delayed.
    /// </summary>
    public void SetDelayExceptUseSkill( int nIndex, float GlobalCoolTime )
    {
        // -1 when no finish-attack skill is held, so then only an nIndex of -1 returns here.
        int nLogicDash = GetLastAttakSkill();
        if (nIndex == nLogicDash)
        {
            return;
        }

        for ( short i = 0 ; i < 20 ; ++i )
        {
            if ( i == nIndex )
            {
                continue;
            }

            if ( i == nLogicDash )
            {
                continue;
            }

            // Rescans the pool on each iteration; the result is the same every time within this
            // loop.
            if( i == GetCombinationSkill() )
            {
                continue;
            }

            var skill = GetSkillByIndex( i );
            if (skill == null)
                continue;

            // A new Charging loop starts only when the skill reports the delay was applied.
            if( false == skill.InitLossCoolTimeExceptUseSkill( GlobalCoolTime ) )
            {
                continue;
            }

            StartCoroutine( Charging( skill ) );
        }
    }

	/// <summary>
	/// Calls Charge every 0.05 seconds of scaled time and reschedules itself until Skill_OnCharged
	/// is true. Each StartCoroutine call opens a separate chain, and nothing here stops chains
	/// already running for the same skill.
	/// </summary>
	private IEnumerator Charging( Skill skill )
	{
        yield return new WaitForSeconds(0.05f);

        skill.Charge();

        if (false == skill.Skill_OnCharged)
        {
            StartCoroutine(Charging( skill ) );
        }
	}



	/// <summary>
	/// Awake and OnEnable both run on first activation; the null check keeps a single update loop.
	/// </summary>
	void Awake()
	{
		if( _updateCoroutine == null )
			_updateCoroutine = StartCoroutine( UpdateCoroutine() );
	}
	
	void OnEnable()
	{
		if( _updateCoroutine == null )
			_updateCoroutine = StartCoroutine( UpdateCoroutine() );
	}

	/// <summary>
	/// Clearing the handle lets OnEnable start a fresh loop next time.
	/// </summary>
	void OnDisable()
	{
		if( _updateCoroutine != null )
			StopCoroutine( _updateCoroutine );
		_updateCoroutine = null;
	}

    /// <summary>
    /// Updates occupied entries in index order, once per frame, until OnDisable stops it.
    /// </summary>
    IEnumerator   UpdateCoroutine()
	{
		while( true )
		{
            Skill skill = null;
			for (short i = 0; i < 20; ++i)
			{
                skill = GetSkillByIndex(i);
                if(skill == null) 
                    continue;
                
				skill.Update();
			}
			
			yield return null;
		}
	}

    public void PreDrawRange()
    {
        Skill skill = null;
        for (short i = 0; i < 20; ++i)
        {
            skill = GetSkillByIndex(i);
            if(skill == null)
                continue;
            skill.NextPreDraw();
        }
    }

    /// <summary>
    /// Lowest-index occupied entry of DASH type, or null.
    /// </summary>
    public Skill GetDashSkill()
    {
        Skill iter = null;
        for (short i = 0; i < 20; ++i)
        {
            iter = GetSkillByIndex(i);
            if(iter == null)
                continue;
            
            if (iter.Skill_Info.eSkillType != Teldetec.COMMON.SkillType.DASH)
                continue;

            return skillList[i];
        }

        return null;
    }

    /// <summary>
    /// First occupied finish-attack index or -1; SetDelayExceptUseSkill exempts it.
    /// </summary>
    public short GetLastAttakSkill()
    {
        Skill iter = null;
        for (short i = 0; i < 20; ++i)
        {
            iter = GetSkillByIndex(i);
            if(iter == null)
                continue;
            
            if (iter.Skill_Info.eSkillUseType != Teldetec.COMMON.SkillUseType.FINISH_ATTACK_SKILL)
                continue;

            return i;
        }

        return -1;
    }

    /// <summary>
    /// First occupied hero combination index or -1, also exempt from the shared delay.
    /// </summary>
    public short GetCombinationSkill()
    {
        Skill iter = null;
        for (short i = 0; i < 20; ++i)
        {
            iter = GetSkillByIndex(i);
            if(iter == null)
                continue;
            
            if (iter.Skill_Info.eSkillUseType != Teldetec.COMMON.SkillUseType.HERO_COMBINATION)
                continue;

            return i;
        }

        return -1;
    }
}
