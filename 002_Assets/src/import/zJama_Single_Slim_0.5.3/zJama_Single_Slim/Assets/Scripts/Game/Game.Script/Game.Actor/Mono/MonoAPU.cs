/*
 * Runs the per-frame combat AI for one actor. Each Action call checks battle and state gates,
 * reloads the cached target from the actor's play data, and runs the configured search rule to
 * pick a target. It then may move the actor near the focused hero, chooses an auto-use skill, and
 * hands the result to ATTACK_ACTION, which issues skill, follow, attack or stay states to the
 * actor's state machine. The search helpers and ATTACK_ACTION share m_targetActor and
 * m_targetUnique, and m_targetUniqueOld stops the same state being issued again for an unchanged
 * target. Action relies on the pattern object, timers and unlock table that Start sets up.
 */
using UnityEngine;
using System.Collections.Generic;
using Teldetec.COMMON;
using foundation;
using static MelreLix.TimesUtility;
using Core.NavMeshPlus;

public class MonoAPU : MonoBehaviour
{
	// ActionType
	public enum eActionType
	{
		/// <summary>
		/// _ActionProcess returns at once when ActionType holds this value, so the actor does
		/// nothing.
		/// </summary>
		eNO_USE,
		/// <summary>
		/// With this value _ActionProcess clears m_usingSkill every frame, so ATTACK_ACTION only
		/// ever takes its basic-attack path.
		/// </summary>
		eATTACK,		// 현재 타겟 단순공격
		/// <summary>
		/// Default. For actors on eAllyType_Ally1 this lets _CheckSKill choose an auto-use skill
		/// before attacking.
		/// </summary>
		eATTACKnSKILL,	// 현재 타겟 스킬
		/// <summary>
		/// SetActionType picks this for HELPER actors. _ActionProcess treats it like any other
		/// value except eNO_USE and eATTACK.
		/// </summary>
		eSUPPORT,		// 힐러 지원
	};

    // ActionTypeSearch
    public enum eSearchActionType
    {
        /// <summary>
        /// Search leaves the current target untouched for this value.
        /// </summary>
        eNO_USE,
        /// <summary>
        /// Search does nothing while the actor's state is anything other than STAY. In STAY it
        /// falls through to the normal target validity check.
        /// </summary>
        eSTAY,           // 사용안함. 즉 마지막 위치에서 정지
        /// <summary>
        /// Search has no branch of its own for this value. It re-searches only when the current
        /// target fails the validity check, and _ActionProcess uses this value for its fallback
        /// search.
        /// </summary>
        eTARGET_DIE_AFTER, // 타겟이 죽은후 사용
        eUSE,            // 항상 찾음
    };

    // SearchTargetType
    public enum eSearchConditionType
    {
        /// <summary>
        /// Handled by DistanceSearch, which keeps the enemy with the smallest distance.
        /// </summary>
        eSEARCH_SHOT,			// 가까운 타겟
        eSEARCH_LONG,			// 먼 타겟
        /// <summary>
        /// Resolved through AggressiveSearch using the actor's recorded top-aggro unique. When that
        /// unique is 0, _ActionProcess uses a nearest-enemy search instead.
        /// </summary>
        eSEARCH_AGGRESSIVE_BIG,	// 어그로 상위 타겟
        eSEARCH_AGGRESSIVE_SMALL,// 어그로 하위 타겟
        eSEARCH_HELP,			// 아군사망시
        eSEARCH_PARENT,			// 부모몬스터
        /// <summary>
        /// In _ActionProcess the two HP modes fall back to a nearest-enemy search when
        /// GetLiveActorCount for this actor's side returns zero or less.
        /// </summary>
        eSEARCH_HP_BIG,			// HP 높은타겟
        eSEARCH_HP_SMALL,		// HP 낮은타겟
        eSEARCH_HP_SMALL_PERCENT,// HP 낮은타겟(퍼센트)
        eSEARCH_BOSS,			// 보스타겟
        /// <summary>
        /// Handled by Guard_Search. It picks the first enemy in list order that passes the filters
        /// and the IsCharAtb(2L) check, with no distance test.
        /// </summary>
        eSEARCH_GUARD,			// 지킴이
        /// <summary>
        /// Handled by Cognition_Search: nearest enemy, dropped when out of the close collect range
        /// unless an ally with the same Create_Index supplies a target.
        /// </summary>
        eSEARCH_COGNITION,      // 인지형
        /// <summary>
        /// Besides its own search, this mode is the only one for which Move can issue a move state,
        /// and it lets the actor keep thinking while in MOVETO.
        /// </summary>
        eSEARCH_GUARD_CONTROL_HERO,     // 지킴이(조종캐릭터 근접)(조종캐릭터가 근처 적과 조우할때까지)

    };

    // -------
    Actor m_actor;
    /// <summary>
    /// Copied from CharInfo in Start.
    /// </summary>
    public eEnemyKind MonsterKind;	// Monster 타입
    /// <summary>
    /// 0 means no target after SetTargetInit, ATTACK_ACTION's skill path or the forced-state clear
    /// in Action. The cognition and guard-hero searches use -1 for not found.
    /// </summary>
    long m_targetUnique;			// 타겟 유니크
    /// <summary>
    /// ATTACK_ACTION compares this with m_targetUnique so follow, attack and remote-engage states
    /// are issued once per new target. It is reset to 0 in idle states so the same target can be
    /// engaged again.
    /// </summary>
    long m_targetUniqueOld;			// 지난 타겟 유니크(작업을 하지 않게)
    /// <summary>
    /// Passed to Search on every frame that does not fall back to the basic nearest-enemy search.
    /// </summary>
    public eSearchActionType SearchActionType = eSearchActionType.eTARGET_DIE_AFTER;		// 찾는 타입(기본값 타겟이 사라지면 찾음)
    /// <summary>
    /// Overwritten in Start with the actor's AllyType. It decides which side _GetTargetActorList
    /// and the enemy lookups treat as own.
    /// </summary>
    public eAllyType MyAllyType = eAllyType.eAllyType_Ally2;// 나의 아군
    /// <summary>
    /// Reloaded from PlayData.TargetActor at each _ActionProcess and then replaced by the search
    /// helpers. It is written back to PlayData only in ATTACK_ACTION.
    /// </summary>
    Actor m_targetActor;

    /// <summary>
    /// Created in Start. ATTACK_ACTION calls it to fire a skill according to its target type.
    /// </summary>
    APUPattern _pattern;
    /// <summary>
    /// Set by _CheckSKill and consumed by ATTACK_ACTION, which clears it after either moving toward
    /// the target or casting.
    /// </summary>
    Skill m_usingSkill;//사용중인 스킬

    /// <summary>
    /// Set to 0 in Start and to the BATTLE_AI_SKILL_TERM constant after each skill use. _CheckSKill
    /// does nothing while CheckTime returns false.
    /// </summary>
    CDelayTime _cSkillTerm = new CDelayTime();//스킬 간격.
    /// <summary>
    /// Given a dot interval of 2 in Start. Each time CheckDotInterval fires while following or
    /// moving to a skill, the target is dropped so a fresh search can run.
    /// </summary>
    CDelayTime _cSearchRefreshTime = new CDelayTime();
    /// <summary>
    /// Started with 1 by _SetMoveDelay_CPU. While it plays, GuardControlHero_Move returns without
    /// moving.
    /// </summary>
    CDelayTime _cCpuMoveDelayTime = new CDelayTime();//CPU 이동간격.

    /// <summary>
    /// ATTACK_ACTION switches this to eSEARCH_AGGRESSIVE_BIG after a remote actor first engages a
    /// target.
    /// </summary>
    public eSearchConditionType SearchConditionType = eSearchConditionType.eSEARCH_SHOT;
	public eActionType ActionType = eActionType.eATTACKnSKILL;				// 행동타입
    /// <summary>
    /// SetActionType copies ActionType here after choosing it.
    /// </summary>
    public eActionType SaveActionType = eActionType.eATTACKnSKILL;
    /// <summary>
    /// Looked up by PlayData.Kind in Start. When null, _CheckSKill skips the grade unlock check and
    /// considers every auto-use skill.
    /// </summary>
    NrTableBattle_Skill_Unlock m_BattleSkillUnlock;

    /// <summary>
    /// Caches the actor, copies its kind and ally type, and primes the three timers.
    /// </summary>
    void Start()
    {
        // The actor may already be cached if SetActionType ran before Start.
        if (m_actor == null)
        {
            m_actor = GetComponent<Actor>();
        }

        _pattern = new APUPattern();
        MonsterKind = m_actor.PlayData.CharInfo.eEnemyKind;
        MyAllyType = m_actor.AllyType;
        m_targetUniqueOld = 0;

        // Trap devices get DEFENSE_TYPE1. DistanceSearch, Guard_Search and HP_Search_Percent all
        // skip that defense type, so other actors' searches never pick a device.
        if (m_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.BATTLE_TRAP_DEVICE)
        {
            m_actor.PlayData.DefenseType = eDefenseType.DEFENSE_TYPE1;
        }

        // Starts the skill term with a zero delay rather than the battle constant used after each
        // cast.
        _cSkillTerm.Set(0);
        _cSkillTerm.Play();

        _cSearchRefreshTime.SetDotInterval(2);
        _cSearchRefreshTime.Play();

        // A missing unlock row is only logged; _CheckSKill then applies no grade limit.
        m_BattleSkillUnlock = TableBattle_Skill_Unlock.Instance.GetBattleSkillUnlock(m_actor.PlayData.Kind);
        if(m_BattleSkillUnlock == null)
        {
            Debug.LogError("m_BattleSkillUnlock == null");
        }
	}

    #region API~
    /// <summary>
    /// Clears only the local cache. The next _ActionProcess reloads the target from PlayData.
    /// </summary>
    public void SetTargetInit()
    {
        m_targetActor = null;
        m_targetUnique = 0;
    }

    /// <summary>
    /// 행동타입 지정하는곳
    /// </summary>
    public void SetActionType()
    {
        // Can be called before Start, so the actor component is fetched here if needed.
        if (m_actor == null)
        {
            m_actor = GetComponent<Actor>();
        }
        // Only HELPER maps to eSUPPORT; every other occupation, listed or not, falls to
        // eATTACKnSKILL.
        eOccupational type = m_actor.PlayData.CharInfo.Occupational;
        switch (type)
        {
            case eOccupational.HELPER:
                ActionType = eActionType.eSUPPORT;
                break;
            case eOccupational.TANKER:
            case eOccupational.DETECTER:
            case eOccupational.DIGGER:
            case eOccupational.FIGHTER:
            default:
                ActionType = eActionType.eATTACKnSKILL;
                break;
        }

        SaveActionType = ActionType;
    }

    /// <summary>
    /// 타겟 actor 리스트 얻기
    /// </summary>
    /// <param name="isEnemy">적군이냐?</param>
    /// <returns></returns>
    List<Actor> _GetTargetActorList(bool isEnemy)
    {
        // true returns the enemies of MyAllyType for attack searches; false returns MyAllyType's
        // own list, used by the heal check.
        if (isEnemy)
        {
            return ActorManager.Instance.GetEnemyActorList(MyAllyType);
        }
        else
        {
            return ActorManager.Instance.GetActorList(MyAllyType);
        }
    }

    /// <summary>
    /// Returns true only when GuardControlHero_Move issued a move state. _ActionProcess then skips
    /// skills and attacking for that frame.
    /// </summary>
    public bool Move()
    {
        bool isheavenMove = false;

        if (SearchConditionType == eSearchConditionType.eSEARCH_GUARD_CONTROL_HERO)
        {
            isheavenMove = GuardControlHero_Move();
        }
        return isheavenMove;
    }

    //eSearchConditionType.eSEARCH_GUARD_CONTROL_HERO
    bool GuardControlHero_Move()
    {
        // The follow move needs the auto camera to be on, this actor on the user's side, and the
        // focused hero present, alive and fighting.
        if (!CameraBattle.Instance.AutoCameraMoveUse)
        {
            return false;
        }

        if (MyAllyType != User.Instance.MyAllyType)
        {
            return false;
        }

        Actor ControlHero = ActorManager.Instance.GetActor(User.Instance.FocusUnique);

        if (ControlHero == null)
        {
            return false;
        }

        if (ControlHero.PlayData.isDie())
        {
            return false;
        }

        if (!ControlHero.PlayData.IsFighting)
        {
            return false;
        }

        // Search may have left no target, so the hero-guard search gets one more try before
        // deciding to follow.
        if (m_targetActor == null)
        {
            GuardControlHero_SearchTarget();
        }

        // A living target means this actor should fight rather than reposition.
        if (m_targetActor != null && !m_targetActor.PlayData.isDie())
        {
            return false;
        }
        
        // While the post-kill one-unit delay is running the actor waits, so the distance does not
        // need measuring.
        if (_cCpuMoveDelayTime.isPlay())//굳이 거리를 안재도됨.
        {
            return false;
        }

        // Compares squared distances to avoid a square root. With AI_MOVE_SCOPE 4 the actor moves
        // only when the squared distance is over 16, that is, more than 4 units from the hero.
        float Dist = (m_actor.Position - ControlHero.Position).sqrMagnitude;
        float Dist_Max = TableBattle_ConstantInfo.Instance.Get_BattleConstantInfo(eBattleConstantType.AI_MOVE_SCOPE).Value;
        if(Dist > Dist_Max*Dist_Max)
        {
            // Swapping x and z of the hero's backward vector and then negating one of them gives
            // one of the two directions at right angles to the hero's facing. For forward (0,0,1)
            // the swap gives (-1,0,0); negating x yields (1,0,0) and negating z leaves (-1,0,0).
            Vector3 hero_backwardpos = -ControlHero.transform.forward;
            float temp = hero_backwardpos.x;
            hero_backwardpos.x = hero_backwardpos.z;
            hero_backwardpos.z = temp;

            // In this room type the side is chosen by slot order. The actor takes the x-negated
            // side only if no other living teammate, other than the hero, has a lower BattleSlot;
            // everyone else takes the other side.
            if (COMMON_Type.IsBattleTypeDepravityTemple(User.Instance.eRoomType))
            {
                bool isRun = true;

                List<Actor> ActorList = ActorManager.Instance.GetActorList(m_actor.AllyType);

                for (int i = 0; i < ActorList.Count; i++)
                {
                    Actor teammate_actor = ActorList[i] as Actor; 
                    if (teammate_actor == null)
                    {
                        continue;
                    }
                    //죽은친구 패스
                    if (teammate_actor.PlayData.isDie())
                    {
                        continue;
                    }
                    //조종 캐릭터 패스
                    if (teammate_actor.CharUnique == ControlHero.CharUnique)
                    {
                        continue;
                    }
                    //나 패스
                    if (teammate_actor.CharUnique == m_actor.CharUnique)
                    {
                        continue;
                    }

                    //나보다 우선순위가 높은 아군이 있는지 검출
                    if (teammate_actor.PlayData.BattleSlot < m_actor.PlayData.BattleSlot)
                    {
                        isRun = false;
                    }
                }

                if (isRun)
                {
                    hero_backwardpos.x *= -1; 
                }
                else
                {
                    hero_backwardpos.z *= -1; 
                }
            }
            else
            {
                // Outside that room type, slot 3 takes the x-negated side and every other slot
                // takes the z-negated side.
                if (m_actor.PlayData.BattleSlot == 3)
                {
                    hero_backwardpos.x *= -1;
                }
                else
                {
                    hero_backwardpos.z *= -1;
                }
            }


            // Blends two parts forward with 2.5 parts sideways and rescales to length 2.5. For
            // forward (0,0,1) and side (1,0,0): (2.5,0,2) normalized times 2.5 is about
            // (1.95,0,1.56). Subtracting it places the actor behind and to one side of the anchor
            // point.
            hero_backwardpos = ControlHero.transform.forward * 2 + hero_backwardpos * 2.5f;
            hero_backwardpos.Normalize();
            hero_backwardpos *= 2.5f;

            // The anchor is the hero's move destination while it moves, its target's position
            // while it follows, and otherwise the hero's own position.
            Vector3 moveToPos;
            if (ControlHero.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETO || ControlHero.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETOSKILL)
            {
                moveToPos = ControlHero.MonoSpuSingle.TargetPosition - hero_backwardpos; 
            }
            else if (ControlHero.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVEFOLLOW)
            {
                if (ControlHero.PlayData.TargetActor != null)
                {
                    moveToPos = ControlHero.PlayData.TargetActor.Position - hero_backwardpos;
                }
                else
                {
                    moveToPos = ControlHero.Position - hero_backwardpos; 
                }
            }
            else
            {
                moveToPos = ControlHero.Position - hero_backwardpos; 
            }

            // Falls back to the hero's position when the offset point has no grid cell or the cell
            // is not navigable.
            Vector3 Result_MoveToPos = ControlHero.Position;

            GridCell cell = NavGridMain.GetCell(moveToPos);
            if(cell != null && cell.isNavigable)
            {
                Result_MoveToPos = moveToPos;
            }

            m_actor.MonoSpuSingle.ChangeState(m_actor.MonoSpuSingle.spuMoveTo, Result_MoveToPos);
            return true; 
        }
        return false; 
    }

    /// <summary>
    /// 타겟 서치
    /// </summary>
    /// <param name="SearchTargetType">SearchTargetType</param>
    void Search(eSearchActionType ActionType, eSearchConditionType SearchType, bool isEnemy)
    {
        // Only the final else branch searches. The earlier branches deliberately leave the current
        // target as it is.
        if (ActionType == eSearchActionType.eNO_USE)//아무 짓도하지 않음.
        {

        }
        else if (ActionType == eSearchActionType.eSTAY && m_actor.MonoSpuSingle.StateID != MonoSPU_Single.eStateID.STAY)
        {
        }
        else if (m_targetActor != null && !m_targetActor.PlayData.isDie() && m_targetActor.PlayData.DefenseType == eDefenseType.eNormal && m_targetActor.PlayData.IsFighting && m_targetActor.AllyType != m_actor.AllyType)
        {//타겟이 있으면 패스(아군이면 무시함.)

        }
        else
        {
            // The target is cleared before dispatch. AggressiveSearch, Guard_Search and the
            // distance search only assign on success, so finding nothing leaves no target.
            m_targetActor = null;
            m_targetUnique = 0;

            if (SearchType == eSearchConditionType.eSEARCH_SHOT || SearchType == eSearchConditionType.eSEARCH_LONG)
            {
                DistanceSearch(SearchType, isEnemy);
            }
            else if (SearchType == eSearchConditionType.eSEARCH_AGGRESSIVE_BIG)
            {
                AggressiveSearch(m_actor, m_actor.PlayData.CharAggressive.BigUnique);
            }
            else if (SearchType == eSearchConditionType.eSEARCH_AGGRESSIVE_SMALL)
            {
                AggressiveSearch(m_actor, m_actor.PlayData.CharAggressive.SmallUnique);
            }
            else if (SearchType == eSearchConditionType.eSEARCH_GUARD)
            {
                Guard_Search();
            }
            else if (SearchType == eSearchConditionType.eSEARCH_COGNITION)//지금은 근거리형과 동일. 한번 Targeting된 대상이랑Dlsdb전투하지 않으면, 타겟 해제.
            {
                Cognition_Search();
            }
            else if (SearchType == eSearchConditionType.eSEARCH_GUARD_CONTROL_HERO)
            {
                GuardControlHero_Search();
            }
        }

    }

    /// <summary>
    /// 가장 가까운or멀리있는 타겟 찾기
    /// </summary>
    /// <param name="team_type">eActorType</param>
    /// <param name="SearchType">SearchType(최대최소)</param>
    void DistanceSearch(eSearchConditionType SearchType, bool isEnemy)
    {
        // SHOT starts at MaxValue so any smaller distance wins, and LONG starts at 0 so any larger
        // one wins. Trap chests and devices are tracked separately by nearest distance in both
        // modes.
        float Distance = (SearchType == eSearchConditionType.eSEARCH_SHOT) ? float.MaxValue : 0;
        float fNearDistance = float.MaxValue;
        Actor NearActor = null;

        List<Actor> ActorList = _GetTargetActorList(isEnemy);

        if (ActorList != null)
        {
            Actor actor = null;
            for (int i = 0, loopMax = ActorList.Count; i < loopMax; i++)
            {
                actor = ActorList[i];

                if (actor.FinishLoad == false) continue;

                if (actor.PlayData == null) {
                    Debug.LogError(string.Format("DistanceSearch target actor PlayData is null // target Unique : {0}", actor.CharUnique));
                    continue;
                }

                if (actor.PlayData.isDie())
                {
                    continue;
                }
                //층수 검출.
                if (actor.PlayData.DefenseType == eDefenseType.DEFENSE_TYPE1)
                {
                    continue;
                }

                // Actors in a zone later than the current battle zone are excluded.
                if (actor.ZoneIndex > Battle.Instance.GetCurrentZoneIndex())//누워있으라고 처리해둔거 선택 못하게 처리.
                {
                    continue;
                }

                //거리
                float targetdistance = Vector3.Distance(m_actor.Position, actor.Position);

                // Example: enemies at 3 and 7 units and a chest at 1. SHOT picks the enemy at 3
                // and LONG the one at 7; the chest is used only if no non-trap actor qualified.
                if (actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.BATTLE_TRAP_CHEST || actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.BATTLE_TRAP_DEVICE)
                {
                    if (fNearDistance > targetdistance)
                    {
                        fNearDistance = targetdistance;
                        NearActor = actor;
                    }
                }
                else
                {
                    if (SearchType == eSearchConditionType.eSEARCH_SHOT)
                    {

                        if (Distance > targetdistance)
                        {
                            //거리가 짧을경우(보물상자가 아닌상황에서)
                            Distance = targetdistance;
                            m_targetUnique = actor.CharUnique;
                            m_targetActor = actor;
                        }
                    }
                    else if (SearchType == eSearchConditionType.eSEARCH_LONG)
                    {
                        if (Distance < targetdistance)
                        {
                            //거리가 긴 타겟을 검출해야할 때
                            Distance = targetdistance;
                            m_targetUnique = actor.CharUnique;
                            m_targetActor = actor;
                        }
                    }
                }
            }

            //영웅들이 보물에 집중하는 문제 발생
            //적이 없으면 타겟에 보물 상자를 넣어둠.
            if (m_actor.UserID != 0 && m_targetActor == null && NearActor != null)
            {
                // This fallback treats any non-null m_targetActor as a find, so callers clear the
                // target first. Only actors with a nonzero UserID fall back to the nearest trap.
                m_targetUnique = NearActor.CharUnique;
                m_targetActor = NearActor;
            }
        }
    }

    /// <summary>
    /// Checks a recorded aggro unique: it must exist, be alive, be fighting, be on the other side
    /// and not be in a later zone. On any failure that unique is cleared from searchActor's aggro
    /// record so it is not retried. searchActor may be the focused hero rather than this actor.
    /// </summary>
    void AggressiveSearch(Actor searchActor, long Charunique)
    {
        Actor aggressiveActor = ActorManager.Instance.GetActor(Charunique);

        if (aggressiveActor == null)
        {
            //타겟이 없을 경우
            searchActor.PlayData.CharAggressive.ClearUnique(Charunique);
        }
        else if (aggressiveActor.PlayData.isDie())
        {
            //타겟이 죽었을 경우
            searchActor.PlayData.CharAggressive.ClearUnique(Charunique);
        }
        else if (!aggressiveActor.PlayData.IsFighting)
        {
            searchActor.PlayData.CharAggressive.ClearUnique(Charunique);
        }
        else if (aggressiveActor.AllyType == searchActor.AllyType)
        {
            searchActor.PlayData.CharAggressive.ClearUnique(Charunique);
        }
        else if (aggressiveActor.ZoneIndex > Battle.Instance.GetCurrentZoneIndex())//누워있으라고 처리해둔거 선택 못하게 처리.
        {
            searchActor.PlayData.CharAggressive.ClearUnique(Charunique);
        }
        else
        {
            m_targetUnique = aggressiveActor.CharUnique;
            m_targetActor = aggressiveActor;    
        }
    }

    //eSearchConditionType.eSEARCH_GUARD
    void Guard_Search() 
    {
        // Takes the first qualifying enemy in list order, whatever its distance.
        List<Actor> ActorList = ActorManager.Instance.GetEnemyActorList(MyAllyType);

        if (ActorList == null)
        {
            return;
        }

        for (int i = 0, loopMax = ActorList.Count; i < loopMax; i++)
        {
            Actor actor = ActorList[i];

            if (actor == null)           continue;

            if (actor.FinishLoad == false)      continue;

            if (actor.PlayData == null)          continue;

            if (actor.PlayData.isDie()) continue;
            //층수 검출.
            if (actor.PlayData.DefenseType == eDefenseType.DEFENSE_TYPE1)
            {
                continue;
            }

            if (actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.DIE) continue;

            if (actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.NONE) continue;


            if (actor.PlayData.CharInfo.IsCharAtb(2L))
            {
                m_targetUnique = actor.CharUnique;
                m_targetActor = actor;    

                break;
            }
        }
    }
    //eSearchConditionType.eSEARCH_COGNITION
    void Cognition_Search()     
    {
        // Nearest enemy first, then filtered. An actor on a side other than the user's that sits
        // in a later zone than the current one is given no target and -1.
        DistanceSearch(eSearchConditionType.eSEARCH_SHOT, true);

        if (m_actor.AllyType != User.Instance.MyAllyType && m_actor.ZoneIndex > Battle.Instance.GetCurrentZoneIndex())
        {
            m_targetUnique = -1;
            m_targetActor = null;
            return;
        }

        // 캐릭터 인지형(근접)
        if (m_targetActor != null)
        {
            Vector3 targetdir = m_targetActor.Position - m_actor.Position;
            float dist = targetdir.sqrMagnitude;

            // With a close range of 5 the limit is 25 squared. A target at squared distance 30 is
            // kept only if _JointAttack supplies one, and _JointAttack runs only in that
            // out-of-range case. Actors with attribute 16L created as BATTLE_MANAGED have no range
            // limit.
            float defaultdist = TableBattle_ConstantInfo.Instance.Get_BattleConstantInfo(eBattleConstantType.TOWER_PARTY_COLLECT_RANGE_CLOSE).Value;

            if (m_actor.PlayData.CharInfo.IsCharAtb(16L) && m_actor.PlayData.CREATE_TYPE == eENEMY_CREATE_TYPE.BATTLE_MANAGED)
            {
                defaultdist = float.MaxValue;
            }
            
            if (defaultdist * defaultdist < dist && !_JointAttack())
            {
                m_targetUnique = -1;
                m_targetActor = null;
            }

        }
    }

    bool _JointAttack()
    {
        // Scans living actors on this actor's side that share its Create_Index, possibly including
        // itself, and adopts the first living opposing target any of them holds in PlayData. A
        // summon that has not invoked aggro is skipped. Returns true after overwriting the target.
        List<Actor> allyActorList = ActorManager.Instance.GetActorList(MyAllyType);

        for (int i = 0; i < allyActorList.Count; i++)
        {
            Actor _actor = allyActorList[i];

            if (_actor.PlayData == null)
                continue;
            if (_actor.PlayData.isDie())
                continue;
            if (_actor.Create_Index != m_actor.Create_Index)
                continue;

            Actor _targetActor = _actor.PlayData.TargetActor;

            if (_targetActor != null &&
                _targetActor.AllyType != m_actor.AllyType &&
                !_targetActor.PlayData.isDie())
            {
                //예외 사항 처리. 해당 조건은 소환형 몬스터의 조건은 다름
                if (_actor.PlayData.CREATE_TYPE == eENEMY_CREATE_TYPE.SUMMON && _actor.PlayData.IsInvokeAggro == false)
                {
                    continue;
                }

                m_targetUnique = _targetActor.CharUnique;
                m_targetActor = _targetActor;
                return true;
            }
        }

        return false;
    }

    void GuardControlHero_Search()
    {
        // GuardControlHero_SearchTarget returns true only when its search ran and found nothing.
        // Only then is the post-kill move delay considered.
        bool isSearchSuccess = GuardControlHero_SearchTarget();

        if (!isSearchSuccess)
        {
            _SetMoveDelay_CPU();  
        }
    }

    /// <summary>
    /// Returns false both when a target was found and when the search could not run (other side or
    /// no focused hero). Callers read true as nothing found.
    /// </summary>
    bool GuardControlHero_SearchTarget()
    {
        if (MyAllyType != User.Instance.MyAllyType)
        {
            return false;
        }

        Actor ControlHero = ActorManager.Instance.GetActor(User.Instance.FocusUnique);

        if (ControlHero == null)
        {
            return false;
        }

        // -1 marks not found for the checks below.
        m_targetActor = null;
        m_targetUnique = (long)-1;

        // 자동 캐릭터 - 조종캐릭터가 공격하고 있는 타겟이 있을 경우
        Actor controlHeroTarget = ControlHero.PlayData.TargetActor;
        // Adopts the target the focused hero is attacking. Execution still continues into the
        // range scan below, which can replace it, and then returns true if no enemy is within the
        // collect range.
        if (controlHeroTarget != null &&
            controlHeroTarget.AllyType != m_actor.AllyType &&
            !controlHeroTarget.PlayData.isDie() &&
            ControlHero.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.ATTACK)
        {
            m_targetActor = controlHeroTarget;
            m_targetUnique = controlHeroTarget.CharUnique;
        }
        else
        {
            // 조종 캐릭터와 가장 가까운 적부터 체크 : 어그로 상위 타겟을 체크 -> 타겟이 적 영역 밖에 있으면 주변 몹 찾기(0번 슬롯부터 순서대로 체크)

            AggressiveSearch(ControlHero, ControlHero.PlayData.CharAggressive.BigUnique);
            if (m_targetActor != null)
            {
                Vector3 mytargetdir = m_targetActor.Position - m_actor.Position;
                float dist = mytargetdir.sqrMagnitude;
                float defaultdist = TableBattle_ConstantInfo.Instance.Get_BattleConstantInfo(eBattleConstantType.AI_ATTACK_SCOPE).Value;
                defaultdist *= defaultdist;
                if (defaultdist >= dist)
                {
                    return false;
                }
            }

            m_targetActor = null;
            m_targetUnique = (long)-1;

            // Next tries this actor's own nearest enemy under the same scope test.
            DistanceSearch(eSearchConditionType.eSEARCH_SHOT, true);
            if (m_targetActor != null)
            {
                Vector3 mytargetdir = m_targetActor.Position - m_actor.Position;
                float dist = mytargetdir.sqrMagnitude;
                float defaultdist = TableBattle_ConstantInfo.Instance.Get_BattleConstantInfo(eBattleConstantType.AI_ATTACK_SCOPE).Value;
                defaultdist *= defaultdist;
                if (defaultdist >= dist)
                {
                    return false;
                }
            }

            // 타겟 못찾음
            m_targetActor = null;
            m_targetUnique = (long)-1;
        }

        List<Actor> ActorList = ActorManager.Instance.GetEnemyActorList(m_actor.AllyType);

        if (ActorList == null)
        {
            return true;
        }

        // Uses this actor's fTargetCollectRange, squared, despite the name.
        float ControlHero_AggroSight = m_actor.PlayData.CharInfo.fTargetCollectRange;
        ControlHero_AggroSight *= ControlHero_AggroSight;

        // Picks the first enemy in list order within that range, not the nearest one.
        for (int i = 0; i < ActorList.Count; i++)
        {
            Actor actor = ActorList[i];

            if (actor.FinishLoad == false)      continue;

            if (actor.PlayData == null)
            {
                Debug.LogError(string.Format("GuardControlHero_SearchTarget target actor PlayData is null // target Unique : {0}", actor.CharUnique));
                continue;
            }

            if (actor.PlayData.isDie()) continue;

            if (!actor.PlayData.IsFighting) continue;

            if (actor.ZoneIndex > Battle.Instance.GetCurrentZoneIndex())//누워있으라고 처리해둔거 선택 못하게 처리.
                continue;

            Vector3 mytargetdir = actor.Position - m_actor.Position;
            float dist = mytargetdir.sqrMagnitude;

            if (ControlHero_AggroSight >= dist)
            {
                m_targetActor = actor;
                m_targetUnique = actor.CharUnique;
                return false;
            }
        }

        return true;
    }

    // 못찾았으면 조종캐릭터가 이동중인지 체크하고 이동하기 전에 1초정지(조종 캐릭터의 아이들 하고 싶으면 다음 명령 처리)
    void _SetMoveDelay_CPU()
    {
        //조종캐릭터 이동중
        if (_cCpuMoveDelayTime.isPlay())
        {
            // While the delay is running it is stopped once CheckTime passes. If no delay is
            // running, a one-unit delay starts when the previous PlayData target has died and no
            // new target exists.
            if (_cCpuMoveDelayTime.CheckTime())
            {
                _cCpuMoveDelayTime.Stop();
            }
        }
        else if (m_actor.PlayData.TargetActor != null && 
                 m_actor.PlayData.TargetActor.PlayData.isDie() &&
                 m_targetActor == null)
        {   
            //조종캐릭터가 이동중인지 체크하고 이동하기 전에 1초정지
            _cCpuMoveDelayTime.Set(1);
            _cCpuMoveDelayTime.Play();
        }
    }

    /// <summary>
    /// Among fighting, non-trap actors, keeps the one with the lowest HP ratio at or below 0.70.
    /// For ratios 0.9, 0.6 and 0.4 it picks 0.4. The target is overwritten only when a match is
    /// found, and the return value says whether one was.
    /// </summary>
    bool HP_Search_Percent(bool isEnemy)
    {
        List<Actor> ActorList = _GetTargetActorList(isEnemy);

        float minHp = float.MaxValue;
        bool result = false;

        for (int i = 0, loopMax = ActorList.Count; i < loopMax; i++)
        {
            var actor = ActorList[i] as Actor;

            //죽었으면 패스
            if (actor.PlayData.isDie())
                continue;

            //층수 검출.
            if (actor.PlayData.DefenseType == eDefenseType.DEFENSE_TYPE1)
            {
                continue;
            }

            if (actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.DIE) continue;

            if (actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.NONE) continue;

            //보물통은 패스
            if (actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.BATTLE_TRAP_CHEST ||
                actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.BATTLE_TRAP_DEVICE)
            {
                continue;
            }

            //HP 아쉬운 대상들/전투중이 아닌캐릭터는 패스
            if (actor.PlayData.IsFighting == false)
                continue;

            float RateHP = (float)(actor.PlayData.HP / actor.PlayData.MAX_HP);
            if (RateHP <= 0.70f && RateHP < minHp)
            {
                minHp = RateHP;
                m_targetActor = actor;
                m_targetUnique = actor.CharUnique;
                result = true;
            }
        }
        return result;
    }

    // 공격수행
    void ATTACK_ACTION()
    {
        //타겟이 없을 경우 강제 캔슬
        if (m_targetActor == null) return;
        // A dead or missing target cancels the whole action for this frame.
        if (m_targetActor.PlayData.isDie()) return;


        m_targetUnique = m_targetActor.CharUnique;


        // 스킬 캐스팅.	
        if (m_usingSkill != null)
        {
            // A skill that cannot be used on allies is held, not cleared, when the target is on
            // the same side, so it is tried again next frame.
            if (!m_usingSkill.IsSkillType_UseAlly() && m_actor.AllyType == m_targetActor.AllyType)
            {
                return;
            }

            bool isCloseRange = m_actor.PlayData.CharInfo.IsCloseRange();

            // Picks an approach point on the target for the actor's range class. The ref index
            // lets the target hand out points per attacker.
            Vector3 TargetPosition = m_targetActor.GetNearTargetPoint(m_actor.Position, isCloseRange, ref m_actor.TargetPointIndex);
            Vector3 TargetDir = TargetPosition - m_actor.Position;

            // Height is ignored so only ground distance counts against the skill range.
            TargetDir.y = 0;

            float SkillRange_Square = m_usingSkill.Skill_Detail.fRange * m_usingSkill.Skill_Detail.fRange;

            // With fRange 3 the squared limit is 9. A target point at (4,0,0) gives 16, so the
            // actor moves into range with the skill's list index instead of casting.
            if (m_usingSkill.Skill_Info.IsCheckRange() && TargetDir.sqrMagnitude > SkillRange_Square)
            {
                if (m_actor.MonoSpuSingle.StateID != MonoSPU_Single.eStateID.MOVETOSKILL)
                    m_actor.MonoSpuSingle.ChangeState(m_actor.MonoSpuSingle.spuMoveSkill, m_usingSkill.MyListIndex, TargetPosition);
            }
            else
            {
                // The target is written back to PlayData only when the skill actually fires.
                m_actor.PlayData.TargetActor = m_targetActor;
                m_actor.PlayData.TargetUnique = m_targetActor.CharUnique;
                m_targetUnique = m_targetActor.CharUnique;

                switch (m_usingSkill.Skill_Info.eTargetType)
                {
                    case TargetType.MULTI:
                        _pattern.UseMuliType(m_actor, TargetPosition, m_usingSkill.MyListIndex);
                        break;
                    case TargetType.TARGET_ONETOUCH:
                        _pattern.UseOneTouchType(m_actor, TargetPosition, m_usingSkill.MyListIndex);
                        break;
                    case TargetType.TARGET_SELFTOUCH:
                        _pattern.UseSelfTouchType(m_actor, TargetPosition, m_usingSkill.MyListIndex);
                        break;
                    case TargetType.SINGLE:
                        _pattern.UseSingleType(m_actor, TargetPosition, m_usingSkill.MyListIndex);
                        break;
                    default:
                        _pattern.UseSkillETC(m_actor, TargetPosition, m_usingSkill.MyListIndex);
                        break;
                }
            }

            // Runs after either the move or the cast. The skill is consumed and the term restarts,
            // so _CheckSKill has to choose again once the term passes.
            m_usingSkill = null;
            m_targetActor = null;
            m_targetUnique = 0;
            _cSkillTerm.Set(TableBattle_ConstantInfo.Instance.Get_BattleConstantInfo(eBattleConstantType.BATTLE_AI_SKILL_TERM).Value);
            _cSkillTerm.Play();
        }
        else
        {
            if (m_targetUnique != 0)
            {
                // In idle states the old unique is reset, so the follow or attack state below is
                // issued again even for the same target.
                if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.NONE
                    || m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.STAY
                    || m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.ATTACK_STAY)
                {
                    m_targetUniqueOld = 0;
                }
            }

            // The basic attack never targets the actor's own side. A self-target can reach here
            // after an ally-skill choice that was not cast.
            if (m_actor.AllyType == m_targetActor.AllyType)
            {
                return;
            }

            // A remote actor meeting a new target first plays an engage step: a skill with index 0
            // at its own position when it has attribute 16L, otherwise a target-find problem
            // state. It then switches to top-aggro search.
            if (m_targetUniqueOld != m_targetUnique && m_actor.PlayData.CharInfo.eChartype == eCharType.REMOTE)
            {
                m_targetUniqueOld = m_targetUnique;
                if (m_actor.PlayData.CharInfo.IsCharAtb(16L))//추가 행동원리!
                {
                    m_actor.MonoSpuSingle.ChangeState(m_actor.MonoSpuSingle.spuSkill, (short)0, m_actor.Position.x, m_actor.Position.y, m_actor.Position.z);
                }
                else
                {
                    m_actor.MonoSpuSingle.ChangeState(m_actor.MonoSpuSingle.spuProblem, StateType.ACTOR_TARGET_FIND, 1.0f, 0, Char_Define.eCharAnimationType.BStay1, 0, m_targetActor.Position, Vector3.zero, SkillGetOutType.NONE, 0, 0);
                }

                SearchConditionType = eSearchConditionType.eSEARCH_AGGRESSIVE_BIG;
                m_actor.PlayData.TargetActor = m_targetActor;
                m_actor.PlayData.TargetUnique = m_targetActor.CharUnique;
            }
            else
            {
                // An attack or problem already in progress is not interrupted.
                if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.ATTACK ||
                    m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.NONTARGET_ATTACK ||
                    m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PROBLEM)
                    return;

                // Out of AttackRange, a mobile actor follows the target and an immobile one stays.
                // In range it attacks. Follow and attack are issued only once per new target.
                float distance = m_actor.MonoSpuSingle.GetAttackDistance(m_targetActor);
                if (distance > m_actor.PlayData.AttackRange)
                {
                    if (m_actor.PlayData.MoveSpeed > 0)
                    {
                        if (m_targetUnique != m_targetUniqueOld)
                        {
                            m_targetUniqueOld = m_targetUnique;
                            m_actor.MonoSpuSingle.ChangeState(m_actor.MonoSpuSingle.spuMoveFollow, m_targetUnique);
                        }
                    }
                    else
                        m_actor.MonoSpuSingle.ChangeState(m_actor.MonoSpuSingle.spuStay);
                }
                else
                {
                    if (m_targetUnique != m_targetUniqueOld)
                    {
                        m_targetUniqueOld = m_targetUnique;
                        m_actor.MonoSpuSingle.ChangeState(m_actor.MonoSpuSingle.spuAttack, m_targetUnique);
                    }
                }
            }
        }
    }

    #endregion

    #region Update 들
    /// <summary>
    /// After the frame's decision, a skill, problem or dash state drops the cached target.
    /// _ActionProcess reloads it from PlayData on its next run.
    /// </summary>
    public void Action()
    {
        _ActionProcess();

        // 강제이동 또는 기타 사유시에는 타겟 행동을 해서는 안됨
        if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.SKILL
            || m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PROBLEM
            || m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.DASH)
        {
            m_targetActor = null;
            m_targetUnique = 0;
        }
    }

    void _ActionProcess()
    {
        // Each early return leaves the cached target and states as they were for this frame.
        if (Battle.Instance == null) return;
        if (Battle.Instance.IsFinishBattle) return;

        //행동 개시하기 전에 사용함.
        //strNULL 타입일경우
        if (ActionType == eActionType.eNO_USE) return;
        //캐릭터가 죽어 있으면
        if (m_actor.PlayData.isDie()) return;
        //위치가 0,0일경우 리턴
        if (m_actor.Position == Vector3.zero) return;
        //캐릭터가 전투중이 아니면
        if (m_actor.PlayData.IsFighting == false) return;
        //이벤트 플래그가 0이 아니면
        if (User.Instance.EventScene != eBattleRoomEventScene.NONE)
        {
            // The only event scene that still lets the AI act is the ROOM1_REWARD scene in the
            // YATIN_TWO room.
            bool isAllowedEventScene = User.Instance.eRoomType == eBattleRoomType.YATIN_TWO && User.Instance.EventScene == eBattleRoomEventScene.ROOM1_REWARD;
            if (false == isAllowedEventScene)
            {
                return;
            }
        }
        //캐스팅 스킬중일 때
        if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.CASTING) return;
        //패시브스킬 일때
        if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.SKILL) return;
        //Move 강제 이동이 아니고 소환형이 아니면  
        if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETO &&
            m_actor.PlayData.CREATE_TYPE != eENEMY_CREATE_TYPE.SUMMON &&
            SearchConditionType != eSearchConditionType.eSEARCH_GUARD_CONTROL_HERO)
        {
            return;
        }
        //강제 이동일 때
        if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.FORCEMOVE) return;
        //뒤로 물러나는 중일 때
        if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETOBACK) return;
        //어그로 끌리는 중일 때
        if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PROBLEM) return;
        //공격 모션 중일 때
        if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PLAYANIMATION) return;
        //특기 연출은 제외
        if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.ANI_MOTION) return;
        if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.USERSKILL) return;
        //돌진 스킬(라시하) pass
        if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.DASH) return;

        //웨이브 클리어 예외처리. 전체 이동의 경우, 근접 유닛들이 한참 달려가는 문제가 존재함.
        if (_CheckWaveClear()) return;

        //3층 보스 진입시 시간이 잠시 정지 되는 문제점 처리.
        if (Battle.Instance.IsStartWait()) return;

        // Starts from the target the actor's play data currently holds.
        m_targetActor = m_actor.PlayData.TargetActor;
        m_targetUnique = m_actor.PlayData.TargetUnique;

        // Every refresh interval, an actor that is following or moving to a skill drops its target
        // so the search below may switch to a better one.
        if (_cSearchRefreshTime.CheckDotInterval())
        {
            if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVEFOLLOW ||
                m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETOSKILL)
            {
                //targeting을 비우자!! 도중에 바꿀것!
                m_targetActor = null;
                m_targetUnique = 0;
            }
        }

        // 타겟 탐색
        bool isBasicSearch = false;
        // Aggro modes with no recorded aggro unique, and HP modes with no live actors counted, use
        // the basic nearest-enemy search instead.
        if (SearchConditionType == eSearchConditionType.eSEARCH_AGGRESSIVE_BIG)
        {
            if (m_actor.PlayData.CharAggressive.BigUnique == 0)
            {
                isBasicSearch = true;
            }
        }
        else if (SearchConditionType == eSearchConditionType.eSEARCH_AGGRESSIVE_SMALL)
        {
            if (m_actor.PlayData.CharAggressive.SmallUnique == 0)
            {
                isBasicSearch = true;
            }
        }
        // Hp 낮은 타겟
        else if (SearchConditionType == eSearchConditionType.eSEARCH_HP_BIG || SearchConditionType == eSearchConditionType.eSEARCH_HP_SMALL)
        {
            if (ActorManager.Instance.GetLiveActorCount(MyAllyType, true) <= 0)
            {
                isBasicSearch = true;
            }
        }

        if (isBasicSearch)
        {
            // 지킴이는 서치로 잡으면 안됨
            if (SearchConditionType != eSearchConditionType.eSEARCH_GUARD)
            {
                Search(eSearchActionType.eTARGET_DIE_AFTER, eSearchConditionType.eSEARCH_SHOT, true);
            }
        }
        else
        {
            // All other frames run the configured search action and condition against enemies.
            Search(SearchActionType, SearchConditionType, true);
        }

        //이동 가능 여부 체크 혹은 강제 이동 홰그 일때.
        if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.STAY ||
            m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETO ||
            m_targetActor == null)
        {
            // Moving is considered only when the actor is idle, already moving, or has no target.
            // A successful move ends the frame.
            if (Move())
            {
                return;
            }
        }

        // 공격
        if (ActionType == eActionType.eATTACK)
        {
            m_usingSkill = null;
        }
        else
        {
            // CPU, AI 관련 제약
            if (MyAllyType == eAllyType.eAllyType_Ally1)
            {
                // Only actors on eAllyType_Ally1 pick skills. Even then, scenario rooms skip
                // skills for actors with UserID 0, and trap targets never get a skill.
                if (COMMON_Type.IsBattletypeScenario(User.Instance.eRoomType) && m_actor.UserID == 0)
                {
                    // 시나리오 던전은 자신을 직접 조작하지 않는다.
                    m_usingSkill = null;
                }
                else
                {
                    // 공격 대상 몹 종류 체크. 굳이 스킬을 사용하지 않는데, 성직자가 사용하는 문제 확인. 카운터와 같이 직관적으로 필요한 부분만 예외 배치.
                    if (m_targetActor != null)
                    {
                        if (m_targetActor.PlayData.CharInfo.eEnemyKind == eEnemyKind.BATTLE_TRAP_CHEST || m_targetActor.PlayData.CharInfo.eEnemyKind == eEnemyKind.BATTLE_TRAP_DEVICE)
                        {
                            m_usingSkill = null;
                        }
                        else
                        {
                            // 스킬 체크.
                            _CheckSKill();
                        }
                    }
                    else
                    {
                        // 스킬 체크.
                        _CheckSKill();
                    }
                }
            }
            else
            {
                m_usingSkill = null;
            }
        }

        // 호출전사 영입 체크시
        _CheckPatrol();

        // Acts on whatever target and skill this frame produced.
        ATTACK_ACTION();
    }

    bool _CheckWaveClear()
    {
        bool result = false;

        // During a wave-clear move in SIN_ATAKA, all AI is suspended. Idle actors are only walked
        // to the warp point.
        if (Battle.Instance.IsMoveTypeWaveClear() &&
            User.Instance.eRoomType == eBattleRoomType.SIN_ATAKA)
        {
            result = true;
            if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.STAY)
            {
                Vector3 warpPosition = Battle.Instance.WarpEffectPosition();
                Vector3 TargetDir = warpPosition - m_actor.Position;
                TargetDir.y = 0;
                float distSquare = TargetDir.sqrMagnitude;
                //현재 거리가 2.5 이상이면 이동 시킴. 이동시키면 무시되는 케이스 방지.
                if (distSquare >= 6.25f)
                {
                    // 6.25 is 2.5 squared. An actor 2.0 from the warp point (4.0 squared) stays
                    // put; one 3.0 away (9.0) walks there.
                    m_actor.MonoSpuSingle.ChangeState(m_actor.MonoSpuSingle.spuMoveTo, warpPosition);
                }
            }
        }

        return result;
    }

    void _CheckSKill()
    {
        // Skills wait for the skill term, and are skipped in coma and while the battle timer is
        // stopped.
        if (_cSkillTerm.CheckTime() == false)
        {
            return;
        }

        if (m_actor.ProblemState == StateType.ACTOR_COMA)
        {
            return;
        }

        //일시 정지시 사용 불가.
        if (Battle.Instance != null && Battle.Instance.StopTimer)
        {
            return;
        }

        // 스킬 체크
        if (m_usingSkill == null)
        {
            Skill skill = null;
            // Only skill indices 0 to 19 are examined. The first charged skill that passes every
            // filter is chosen.
            for (short i = 0; i < 20; i++)
            {
                skill = m_actor.SkillMgr.GetSkillByIndex(i);
                if (skill == null)
                {
                    continue;
                }

                // 수동 스킬 제외
                if (skill.GetSkillType() == SkillType.DASH)
                {
                    continue;
                }

                // #22922 일반공격 - 특기 구조로 변경. 특기 자동 사용 체크
                if (skill.Skill_Info.eSkillUseType != SkillUseType.SKILL_AUTO_USE)
                { 
                    continue;
                }

                if(m_BattleSkillUnlock != null)
                {
                    // The grade and skill index are cast to sbyte for the unlock lookup.
                    if(!m_BattleSkillUnlock.IsUseSkillIndexByGrade((sbyte)m_actor.PlayData.GRADE, (sbyte)skill.Skill_Index)){
                        continue;
                    }
                }

                if (skill.Skill_OnCharged)
                {
                    // An ally-usable skill also needs a valid actor in range from the skill's own
                    // target list. A heal additionally needs an ally at 70 percent HP or less. The
                    // actor then targets itself.
                    if (skill.IsSkillType_UseAlly())
                    {
                        if (!_IsUseSkill_AllType(skill))
                        {
                            continue;
                        }

                        if (skill.Skill_Info.eSkillType == SkillType.HEAL && !_IsUseSkill_HealType())
                        {
                            continue;
                        }

                        m_targetActor = m_actor;
                        m_targetUnique = m_actor.CharUnique;
                    }

                    m_usingSkill = skill;

                    break;
                }
            }
        }
    }

    /// <summary>
    /// 타겟에 영향이 가는지를 판단
    /// 다수 몬스터일 경우 가장 가까운 타겟으로 한다.
    /// </summary>
    /// <param name="skill"></param>
    bool _IsUseSkill_AllType(Skill skill)
    {
        // The range is fRange squared, or fAreaScale squared for ONETOUCH skills. With fRange 4
        // the limit is 16; an actor at offset (3,0,2) gives 13, so the skill qualifies. Unlike
        // ATTACK_ACTION, the height difference is included here.
        if (skill == null)
        {
            return false;
        }

        float SkillRange_Square = skill.Skill_Detail.fRange * skill.Skill_Detail.fRange;

        if (skill.Skill_Info.eTargetType == TargetType.TARGET_ONETOUCH)
        {
            SkillRange_Square = skill.Skill_Detail.fAreaScale * skill.Skill_Detail.fAreaScale;
        }

        List<Actor> ActorList = skill.GetTargetActorList();

        if (ActorList == null)
        {
            return false;
        }

        for (int i = 0, loopMax = ActorList.Count; i < loopMax; i++)
        {
            Actor actor = ActorList[i];

            if (actor == null)
            {
                continue;
            }

            if (actor.FinishLoad == false)
            {
                continue;
            }

            if (actor.PlayData == null)
            {
                continue;
            }

            if (actor.PlayData.isDie())
            {
                continue;
            }

            if (!actor.PlayData.IsFighting)
            {
                continue;
            }

            Vector3 TargetDir = actor.Position - m_actor.Position;

            if (TargetDir.sqrMagnitude <= SkillRange_Square)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 아군이 70퍼 밑의 체력인지 여부
    /// </summary>
    bool _IsUseSkill_HealType()
    {
        // Returns true as soon as any loaded, living, fighting actor on this side is at 0.70 HP
        // ratio or less.
        List<Actor> ActorList = _GetTargetActorList(false);

        if (ActorList == null)
        {
            return false;
        }

        for (int i = 0; i < ActorList.Count; i++)
        {
            Actor actor = ActorList[i] as Actor;

            if (actor == null)
            {
                continue;
            }

            if (actor.FinishLoad == false)
            {
                continue;
            }

            if (actor.PlayData == null)
            {
                continue;
            }

            if (actor.PlayData.isDie())
            {
                continue;
            }

            if (!actor.PlayData.IsFighting)
            {
                continue;
            }

            float RateHP = (float)(actor.PlayData.HP / actor.PlayData.MAX_HP);
            if (RateHP <= 0.70f)
            {

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 호출전사 모집이 필요한지 확인함.
    /// </summary>
    void _CheckPatrol()
    {
        // Only a living target counts.
        if (m_targetActor == null)
        {
            return;
        }

        if (m_targetActor.PlayData.isDie())
        {
            return;
        }

        if (m_targetActor.AllyType == User.Instance.MyAllyType && m_actor.PlayData.CREATE_TYPE == eENEMY_CREATE_TYPE.SUMMON)//몬스터를 일반적인 경우에만 컨트롤하고. 히트할때.
        {
            // A summon targeting an actor on the user's side turns on its invoke check.
            m_actor.PlayData.SetInvokeCheck(true);
        }
    }

    public void ClearTarget()
    {
        // Clears only the actor reference and leaves m_targetUnique as it is. The next
        // _ActionProcess reloads both from PlayData.
        m_targetActor = null;
    }

    #endregion
}
