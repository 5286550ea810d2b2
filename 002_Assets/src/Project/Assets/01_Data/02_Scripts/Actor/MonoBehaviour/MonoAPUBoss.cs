/*
 * Drives a boss actor's AI: it picks a target, then runs a table-driven skill pattern or falls
 * back to plain chase-and-attack. Awake loads up to five pattern lists for the actor's ai_pattern,
 * and Init resets counters and targeting for a new fight. Each call to Action checks whether the
 * actor may act, refreshes m_targetActor and m_targetUnique through the search helpers, and picks
 * the first pattern list whose HP threshold has been reached. It then steps through that list's
 * skill uniques, gated by a delay timer, repeat counts and a probability roll, and dispatches each
 * skill through APUPattern. When no skill fires, ATTACK_ACTION turns the target into follow, stay
 * or attack state changes on MonoSpuSingle.
 */
using UnityEngine;
using Teldetec.COMMON;
using static MelreLix.TimesUtility;
using System.Collections.Generic;
/// <summary>
/// Needs an Actor component on the same GameObject, because Awake reads it and every later method
/// dereferences m_actor.
/// </summary>
public class MonoAPUBoss : MonoBehaviour
{
    /// <summary>
    /// Set once in Awake with GetComponent; the other methods use it without checking for null,
    /// except Action's out-condition test.
    /// </summary>
    Actor m_actor;
    /// <summary>
    /// Copied from the actor's CharInfo in Awake; Init compares it against MiddleBoss to choose the
    /// default search condition on eEveryMap.
    /// </summary>
    public eEnemyKind MonsterKind;
    /// <summary>
    /// Action only tests for eNO_USE, which disables the whole AI; eATTACK and eSUPPORT are handled
    /// the same way here.
    /// </summary>
    public enum eActionType
    {
        eNO_USE,
        eATTACK,
        eSUPPORT,
    };

    /// <summary>
    /// Gate used by Search: eNO_USE never searches, eSTAY searches only while the actor is in STAY,
    /// eTARGET_DIE_AFTER searches only when there is no target or the target is dead, and eUSE
    /// searches on every call.
    /// </summary>
    public enum eSearchActionType
    {
        eNO_USE,
        eSTAY,
        eTARGET_DIE_AFTER,
        eUSE,
    };

    /// <summary>
    /// Search acts on SHOT, LONG, HP_BIG, HP_SMALL and USER through BASE_SEARCH, on both AGGRESSIVE
    /// values, on GUARD and on COGNITION. For any other value the target is cleared and stays null.
    /// eSEARCH_GUARD_CONTROL_HERO is also checked in Action's out-condition.
    /// </summary>
    public enum eSearchConditionType
    {
        eSEARCH_SHOT,
        eSEARCH_LONG,
        eSEARCH_AGGRESSIVE_BIG,
        eSEARCH_AGGRESSIVE_SMALL,
        eSEARCH_HELP,
        eSEARCH_PARENT,
        eSEARCH_HP_BIG,
        eSEARCH_HP_SMALL,
        eSEARCH_HP_SMALL_PERCENT,
        eSEARCH_BOSS,
        eSEARCH_GUARD,
        eSEARCH_COGNITION,
        eSEARCH_GUARD_CONTROL_HERO,
        eSEARCH_USER
    }


    //타겟 정보 저장
    long m_targetUnique;
    /// <summary>
    /// Unique of the last target that ATTACK_ACTION sent a follow or attack state for. Comparing
    /// against it stops the same ChangeState from being issued on every call. Setting it to 0
    /// forces a new command.
    /// </summary>
    long m_targetUniqueOld;
    /// <summary>
    /// Current target, written by every search helper. Null means no target, and Action then puts
    /// the actor in Stay.
    /// </summary>
    Actor m_targetActor;

    /// <summary>
    /// The pattern list chosen on the current Action call; it is reset to null before each
    /// selection.
    /// </summary>
    NrTableAIPattern_List hp_Pattern;
    /// <summary>
    /// Fixed five slots filled by Awake from the pattern table. Slots with patternCount &lt;= 0 are
    /// skipped during selection.
    /// </summary>
    NrTableAIPattern_List[] _pattern_list;

    /// <summary>
    /// Index of the current entry in hp_Pattern's parallel arrays list_unique, list_delay,
    /// list_count and list_probability.
    /// </summary>
    short _patternCount;
    /// <summary>
    /// How many times the current entry has passed its delay. When it reaches list_count for that
    /// entry, it resets to 0 and _patternCount advances.
    /// </summary>
    short _repeatCount;
    /// <summary>
    /// HP threshold of the list used last. When the chosen list has a different hp, _patternCount
    /// restarts at 0, so each list begins at its first entry.
    /// </summary>
    float _Check_old_hp = 100;

    /// <summary>
    /// Entry and repeat pair for which the delay timer was last started. The value -1 never matches
    /// a real index, so the next call always restarts the timer.
    /// </summary>
    short _oldrepeatCount = -1;
    short _oldpatternCount = -1;
    /// <summary>
    /// Skill unique of the current entry, read from list_unique.
    /// </summary>
    int _unique;

    /// <summary>
    /// AI dispatch type taken from the skill info table. It is updated only when the table has the
    /// unique, otherwise it keeps the previous value.
    /// </summary>
    AIPatternType _type = AIPatternType.SKILL_Once;

    /// <summary>
    /// Result for the current entry's skill. It is recomputed only when the actor owns the skill,
    /// and it is cleared at the end of Action only after a success.
    /// </summary>
    eRESULT eResult = eRESULT.skill_none;

    Skill _skill;
    APUPattern _pattern;

    /// <summary>
    /// Turns true the first time ATTACK_ACTION runs under eSEARCH_COGNITION. At that point the
    /// condition switches to eSEARCH_AGGRESSIVE_BIG, so the first-contact reaction happens once per
    /// Init.
    /// </summary>
    bool m_IsCognition = false;
    /// <summary>
    /// Sliding window of the latest skill uniques that did not fire. Four equal entries in a row
    /// suppress the normal attack for that call.
    /// </summary>
    List<int> _usedPattern = new List<int>();

    /// <summary>
    /// Delay before the current pattern entry may fire. It is set from list_delay and started
    /// whenever the entry or the repeat changes.
    /// </summary>
    CDelayTime _cDelayTIme = new CDelayTime();

    /// <summary>
    /// Gate passed to Search on every Action call. Init resets it to eUSE.
    /// </summary>
    public eSearchActionType SearchActionType = eSearchActionType.eUSE;
    public eSearchConditionType SearchConditionType = eSearchConditionType.eSEARCH_AGGRESSIVE_BIG;
    public eActionType ActionType = eActionType.eATTACK;
    public eActionType SaveActionType = eActionType.eATTACK;
    /// <summary>
    /// Overwritten in Awake from the actor's own AllyType. It is the key for fetching enemy and
    /// ally lists from ActorManager.
    /// </summary>
    public eAllyType MyAllyType = eAllyType.eAllyType_Ally2;

    /// <summary>
    /// Per-caster summon cap, read once in Awake from the SUMMON_MAX_COUNT battle constant and
    /// narrowed to short.
    /// </summary>
    short _i16SummonMaxCount = 0;
    void Awake()
    {
        m_actor = GetComponent<Actor>();
        MonsterKind = m_actor.PlayData.CharInfo.eEnemyKind;
        MyAllyType = m_actor.AllyType;
        // The lists are created before the table call so Get_AIPattern_List can fill the array by
        // ref. Five matches the loop bound in Action.
        _pattern_list = new NrTableAIPattern_List[5];
        for (int i = 0; i < 5; ++i)
        {
            _pattern_list[i] = new NrTableAIPattern_List();
        }
        _pattern = new APUPattern();
        foundation.NrTSingleton<TableAIPattern_List>.Instance.Get_AIPattern_List(m_actor.PlayData.CharInfo.ai_pattern,ref _pattern_list);

        _i16SummonMaxCount = (short)foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.SUMMON_MAX_COUNT).Value;
    }

    /// <summary>
    /// Resets pattern progress, the used-pattern window, the cognition flag, targeting and the
    /// delay timer for a new fight. On eEveryMap a MiddleBoss or stronger hunts by aggro, weaker
    /// kinds wait for cognition, raid and PowerUp rooms use aggro, and other room types keep the
    /// current SearchConditionType.
    /// </summary>
    public void Init()
    {
        _Check_old_hp = 100;
        _patternCount = 0;
        // Setting both old counters to -1 makes the first Action call start the delay timer for
        // entry 0.
        _oldpatternCount = -1;
        _repeatCount = 0;
        _oldrepeatCount = -1;
        SearchActionType = eSearchActionType.eUSE;
        if (User.Instance.eRoomType == eBattleRoomType.eEveryMap)
        {
            if (MonsterKind >= eEnemyKind.MiddleBoss)
                SearchConditionType = eSearchConditionType.eSEARCH_AGGRESSIVE_BIG;
            else
                SearchConditionType = eSearchConditionType.eSEARCH_COGNITION;
        }
        else if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_RAID || User.Instance.eRoomType == eBattleRoomType.ePowerUp)
            SearchConditionType = eSearchConditionType.eSEARCH_AGGRESSIVE_BIG;

        _usedPattern.Clear();

        m_IsCognition = false;

        m_targetActor = null;
        m_targetUniqueOld = 0;
        m_targetUnique = 0 ;
        // Stopping the timer along with the -1 old counters means the next pattern entry waits its
        // full list_delay.
        _cDelayTIme.Stop();
    }

    /// <summary>
    /// Finds the enemy with the highest LEVEL and gives it aggro value 1.0 in the actor's
    /// CharAggressive. On equal levels the first one in list order wins, because the comparison is
    /// strict.
    /// </summary>
    void SetAggroSystem()
    {
        int max = 0;
        int uIndex = 0;
        List<Actor> mActor = ActorManager.Instance.GetEnemyActorList(MyAllyType);
        int mLen = mActor.Count;

        for (int i = 0; i < mLen; ++i)
        {
            if (max < mActor[i].PlayData.LEVEL)
            {
                max = mActor[i].PlayData.LEVEL;
                uIndex = i;
            }
        }
        m_actor.PlayData.CharAggressive.Set(mActor[uIndex].CharUnique, 1.0f);
    }

    /// <summary>
    /// With isEnemy true this returns the opposing side's list, otherwise the actor's own side,
    /// both keyed by MyAllyType.
    /// </summary>
    List<Actor> _GetTargetActorList(bool isEnemy)
    {
        if (isEnemy)
            return ActorManager.Instance.GetEnemyActorList(MyAllyType);
        else
            return ActorManager.Instance.GetActorList(MyAllyType);
    }

    /// <summary>
    /// Applies the eSearchActionType gate, then clears the target and dispatches on the condition.
    /// A search that finds nothing therefore leaves m_targetActor null and m_targetUnique 0.
    /// </summary>
    void Search(eSearchActionType ActionType, eSearchConditionType SearchType, bool isEnemy)
    {
        if (ActionType == eSearchActionType.eNO_USE)
            return ;
        if(ActionType == eSearchActionType.eSTAY && m_actor.MonoSpuSingle.StateID != MonoSPU_Single.eStateID.STAY)
            return;
        if (ActionType == eSearchActionType.eTARGET_DIE_AFTER && m_targetActor != null && !m_targetActor.PlayData.isDie())
            return;

        m_targetActor = null;
        m_targetUnique = 0;

        if (SearchType == eSearchConditionType.eSEARCH_SHOT || SearchType == eSearchConditionType.eSEARCH_LONG ||
            SearchType == eSearchConditionType.eSEARCH_HP_BIG || SearchType == eSearchConditionType.eSEARCH_HP_SMALL ||
                SearchType == eSearchConditionType.eSEARCH_USER)
        {
            BASE_SEARCH(SearchType, isEnemy);
        }
        else if (SearchType == eSearchConditionType.eSEARCH_AGGRESSIVE_BIG)
            AggressiveSearch(m_actor.PlayData.CharAggressive.BigUnique);
        else if (SearchType == eSearchConditionType.eSEARCH_AGGRESSIVE_SMALL)
            AggressiveSearch(m_actor.PlayData.CharAggressive.SmallUnique);
        else if (SearchType == eSearchConditionType.eSEARCH_GUARD)
            Guard_Search();
        else if (SearchType == eSearchConditionType.eSEARCH_COGNITION)
            Cognition_Search();
    }

    /// <summary>
    /// Filters candidates and hands each survivor to one scoring helper, which keeps the best one
    /// in m_targetActor. It does not clear the current target, so for HP and USER scoring an
    /// existing target takes part in the comparison.
    /// </summary>
    void BASE_SEARCH(eSearchConditionType SearchType, bool isEnemy)
    {
        // SHOT looks for a minimum, so it starts from MaxValue and the first valid candidate
        // always wins. LONG looks for a maximum and starts from 0. For example, candidates at 5, 3
        // and 8 give 3 for SHOT and 8 for LONG.
        float mDistance = SearchType == eSearchConditionType.eSEARCH_SHOT ? float.MaxValue : 0;

        List<Actor> mActor = _GetTargetActorList(isEnemy);

        if (System.Object.ReferenceEquals(mActor, null))
        {
            return;
        }
        
        for (int i = 0; i < mActor.Count; ++i)
        {
            Actor chkActor = mActor[i];

            if (chkActor == null)
            {
                continue;
            }
            if (chkActor.PlayData.isDie())
            {
                continue;
            }
            // Actors in DIE or NONE state are skipped even when PlayData does not report them dead
            // yet.
            if (chkActor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.DIE ||
                chkActor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.NONE)
            {
                continue;
            }
            // Actors placed exactly at the world origin are excluded.
            if (chkActor.Position == Vector3.zero)
            {
                continue;
            }
            if (!chkActor.PlayData.IsFighting)
            {
                continue;
            }

            if (SearchType == eSearchConditionType.eSEARCH_LONG || SearchType == eSearchConditionType.eSEARCH_SHOT)
            {
                DistanceSearch(SearchType, chkActor, ref mDistance);
            }
            else if (SearchType == eSearchConditionType.eSEARCH_HP_BIG || SearchType == eSearchConditionType.eSEARCH_HP_SMALL)
            {
                HP_Search(SearchType, chkActor);
            }
            else if (SearchType == eSearchConditionType.eSEARCH_USER)
            {
                User_Search(chkActor);
            }
        }
    }

    /// <summary>
    /// Updates the shared best distance through ref. Comparisons are strict, so on equal distances
    /// the earlier actor in the list stays the target.
    /// </summary>
    private void DistanceSearch(eSearchConditionType SearchType, Actor _actor, ref float _distance)
    {
        float targetDistance = Vector3.Distance(m_actor.Position, _actor.Position);

        if (SearchType == eSearchConditionType.eSEARCH_SHOT)
        {
            if (_distance > targetDistance)
            {
                _distance = targetDistance;
                m_targetUnique = _actor.CharUnique;
                m_targetActor = _actor;
            }
        }
        else if (SearchType == eSearchConditionType.eSEARCH_LONG)
        {
            if (_distance < targetDistance)
            {
                _distance = targetDistance;
                m_targetUnique = _actor.CharUnique;
                m_targetActor = _actor;
            }
        }
    }

    /// <summary>
    /// The first candidate is taken as the starting target with unique -1. m_targetUnique gets a
    /// real unique only when a later actor strictly beats it, so a single candidate leaves it at
    /// -1. For example, HP values 50, 80 and 30 give 80 for HP_BIG and 30 for HP_SMALL.
    /// </summary>
    private void HP_Search(eSearchConditionType SearchType, Actor _actor)
    {
        if (m_targetActor == null)
        {
            m_targetActor = _actor;
            m_targetUnique = -1;
        }

        if(SearchType == eSearchConditionType.eSEARCH_HP_BIG)
        {
            if (_actor.PlayData.HP > m_targetActor.PlayData.HP)
            {
                m_targetActor = _actor;
                m_targetUnique = _actor.CharUnique;
            }
        }
        else if (SearchType == eSearchConditionType.eSEARCH_HP_SMALL)
        {
            if (_actor.PlayData.HP < m_targetActor.PlayData.HP)
            {
                m_targetActor = _actor;
                m_targetUnique = _actor.CharUnique;
            }
        }
    }

    /// <summary>
    /// Considers only actors with a nonzero UserID. The first one becomes the target, and a later
    /// one replaces it only with strictly higher aggro in this actor's CharAggressive table. Only
    /// m_targetActor is written here.
    /// </summary>
    private void User_Search(Actor _actor)
    {
        if (_actor.UserID == 0)
            return;

        if (m_targetActor == null) 
        {
            m_targetActor = _actor;
            return;
        }

        float checkAggro = m_actor.PlayData.CharAggressive.GetAggroValue(_actor.CharUnique);
        float currentAggro = m_actor.PlayData.CharAggressive.GetAggroValue(m_targetActor.CharUnique);
        if (checkAggro > currentAggro)
        {
            m_targetActor = _actor;
        }
    }

    /// <summary>
    /// Targets the actor with the given unique from the aggro table. If that actor is missing, dead
    /// or not fighting, its entry is removed from CharAggressive and the target stays cleared.
    /// </summary>
    void AggressiveSearch(long Charunique)
    {
        Actor mActor = ActorManager.Instance.GetActor(Charunique);
        if (mActor == null)
        {
            m_actor.PlayData.CharAggressive.ClearUnique(Charunique);
            return;
        }

        if (mActor.PlayData.isDie())
        {
            m_actor.PlayData.CharAggressive.ClearUnique(Charunique);
            return;
        }

        if (!mActor.PlayData.IsFighting)
        {
            m_actor.PlayData.CharAggressive.ClearUnique(Charunique);
            return;
        }

        m_targetUnique = mActor.CharUnique;
        m_targetActor = mActor;
    }

    /// <summary>
    /// Takes the first enemy in list order that is alive, not in DIE or NONE state, and has char
    /// attribute 2. Distance plays no part.
    /// </summary>
    void Guard_Search()
    {
        List<Actor> mActor = ActorManager.Instance.GetEnemyActorList(MyAllyType);

        if (ReferenceEquals(mActor, null))
        {
            return;
        }

        for (int i = 0; i < mActor.Count; ++i)
        {
            Actor chkActor = mActor[i];

            if (chkActor == null)
            {
                continue;
            }
            if (chkActor.PlayData.isDie())
            {
                continue;
            }
            if (chkActor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.DIE)
            {
                continue;
            }
            if (chkActor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.NONE)
            {
                continue;
            }
            if (chkActor.PlayData.CharInfo.IsCharAtb(2))
            {
                m_targetUnique = chkActor.CharUnique;
                m_targetActor = chkActor;
                break;
            }
        }
    }

    /// <summary>
    /// Picks the nearest fighting enemy, then drops it in two cases. The first is when this actor
    /// is not on the user's side and sits in a zone ahead of the battle's current zone. The second
    /// is when the enemy lies outside the MONSTER_VIEW range and no ally with the same Create_Index
    /// has a target to share.
    /// </summary>
    void Cognition_Search()
    {
        BASE_SEARCH(eSearchConditionType.eSEARCH_SHOT, true);

        //보스는 인지 거리 판단 한다.
        if (m_actor.AllyType != User.Instance.MyAllyType &&
          m_actor.ZoneIndex > Battle.Instance.GetCurrentZoneIndex())
        {
            m_targetUnique = -1;
            m_targetActor = null;
            return;
        }

        
        if (m_targetActor != null)
        {
            // Compares squared lengths to avoid a square root. For example, a view of 10 against a
            // distance of 12 gives 100 < 144, so the target is out of range.
            Vector3 distTemp = m_targetActor.Position - m_actor.Position;
            float distSqr = distTemp.sqrMagnitude;

            float _fCheckDis = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.MONSTER_VIEW).Value;
            
            //방어타워 기본 스킬 거리에서만 구동
            if (m_actor.PlayData.CharInfo.IsCharAtb(16) == true && 
                m_actor.PlayData.CREATE_TYPE == Teldetec.COMMON.eENEMY_CREATE_TYPE.QUEST)
            {
                // float.MaxValue squared becomes positive infinity in float, so the range test
                // below never fails for these actors.
                _fCheckDis = float.MaxValue;
            }

            if (_fCheckDis * _fCheckDis < distSqr)
            {
                if(!_JointAttack())
                {
                    m_targetUnique = -1;
                    m_targetActor = null;
                }                
            }
        }
    }


    /// <summary>
    /// Walks the actor's own side and borrows the target of the first living actor that has one and
    /// shares this actor's Create_Index. INVOKE actors whose IsInvokeAggro is false are skipped.
    /// Returns true only when a target was taken.
    /// </summary>
    bool _JointAttack()
    {
        List<Actor> chkActorList = ActorManager.Instance.GetActorList(MyAllyType);

        for (int i = 0; i < chkActorList.Count; ++i)
        {
            Actor chkActor = chkActorList[i];

            if (chkActor.PlayData.isDie())
                continue;

            if (chkActor.Create_Index != m_actor.Create_Index)
                continue;

            if (chkActor.PlayData.TargetActor != null)
            {
                if(chkActor.PlayData.CREATE_TYPE == eENEMY_CREATE_TYPE.INVOKE &&
                    chkActor.PlayData.IsInvokeAggro == false)
                    continue;

                m_targetUnique = chkActor.PlayData.TargetActor.CharUnique;
                m_targetActor = chkActor.PlayData.TargetActor;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true only on eEveryMap, in the wave-clear move type, while the actor is in STAY;
    /// Action then skips everything else for that call. In that case the actor is sent to the map
    /// area's exit unless it is already within 2.5 units horizontally.
    /// </summary>
    bool _CheckWaveClear()
    {
        bool bRet = false;
        if (User.Instance.eRoomType == eBattleRoomType.eEveryMap)
        {
            if (Battle.Instance.IsMoveTypeWaveClear())
            {
                if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.STAY)
                {
                    bRet = true;
                    NrTableBattle_Map_Area tTableMapArea = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);

                    Vector3 exitPos = Core.NavMeshPlus.NavGridMain.GetWorldPosition(tTableMapArea.Exit);

                    Vector3 distTemp = exitPos - m_actor.Position;
                    // Zeroing y makes the distance check ignore height. The squared value is
                    // compared with 2.5 * 2.5 = 6.25.
                    distTemp.y = 0;
                    float mDistance = distTemp.sqrMagnitude;

                    if (mDistance >= 2.5f * 2.5f)
                    {
                        m_actor.MonoSpuSingle.ChangeState(m_actor.MonoSpuSingle.spuMoveTo, exitPos);
                    }
                }
            }
        }

        return bRet;
    }

    /// <summary>
    /// Turns the current target into a state command. It returns early if the actor is already
    /// attacking or the target is missing or dead. On the first cognition it reacts once instead of
    /// chasing. Otherwise it follows or attacks, issuing each command only when the target unique
    /// differs from m_targetUniqueOld.
    /// </summary>
    void ATTACK_ACTION()
    {
        if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.ATTACK)
            return;

        if (m_targetActor == null)
        {
            return ;
        }

        if (m_targetActor.PlayData.isDie())
        {
            return ;
        }

        if (m_targetUnique != 0)
        {
            // In idle-like states the previous command is treated as finished, so clearing the old
            // unique lets the same target be commanded again.
            if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.NONE ||
                m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.STAY ||
                m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.ATTACK_STAY)
            {
                m_targetUniqueOld = 0;
            }
        }

        if (!m_IsCognition &&
            SearchConditionType == eSearchConditionType.eSEARCH_COGNITION)
        {
            SearchConditionType = eSearchConditionType.eSEARCH_AGGRESSIVE_BIG;
            m_IsCognition = true;

            // Actors with char attribute 16 use skill slot 0 at their own position, and the others
            // enter a one-second Groggy problem state. Both paths return without moving this call.
            if (m_actor.PlayData.CharInfo.IsCharAtb(16))
            {
                m_actor.MonoSpuSingle.ChangeState(m_actor.MonoSpuSingle.spuSkill, (short)0, m_actor.Position.x, m_actor.Position.y, m_actor.Position.z);
            }
            else
            {
                m_actor.MonoSpuSingle.ChangeState(m_actor.MonoSpuSingle.spuProblem, StateType.Groggy,1f, 0, Char_Define.eCharAnimationType.BStay1,0,m_targetActor.Position, Vector3.zero, SkillGetOutType.NONE,0,0);
            }
            return;
        }

        float mDistanceFloat = m_actor.MonoSpuSingle.GetAttackDistance(m_targetActor);
        // GetAttackDistance is compared with AttackRange. Actors with no move speed switch to Stay
        // instead of following a target that is out of range.
        if (mDistanceFloat > m_actor.PlayData.AttackRange)
        {
            if (m_actor.PlayData.MoveSpeed > 0f)
            {
                if (m_targetUnique != m_targetUniqueOld)
                {
                    m_targetUniqueOld = m_targetUnique;

                    m_actor.MonoSpuSingle.ChangeState(m_actor.MonoSpuSingle.spuMoveFollow, m_targetUnique);
                }
            }
            else
            {
                m_actor.MonoSpuSingle.ChangeState(m_actor.MonoSpuSingle.spuStay);
            }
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


    /// <summary>
    /// Retargets according to the skill's target type just before casting. The distance modes pick
    /// any valid candidate afresh. The user and low_hp modes compare candidates against the current
    /// target, so it is kept when nothing beats it, and the target also stays unchanged when no
    /// candidate passes the filters.
    /// </summary>
    void SEARCH_SKILLTARGET()
    {
        if (_skill.Skill_Info.eSkillTarget == SKILL_TARGET.none)
            return;
        else if (_skill.Skill_Info.eSkillTarget == SKILL_TARGET.long_distance)
            BASE_SEARCH(eSearchConditionType.eSEARCH_LONG, true);
        else if (_skill.Skill_Info.eSkillTarget == SKILL_TARGET.short_distance)
            BASE_SEARCH(eSearchConditionType.eSEARCH_SHOT, true);
        else if (_skill.Skill_Info.eSkillTarget == SKILL_TARGET.user)
            BASE_SEARCH(eSearchConditionType.eSEARCH_USER, true);
        else if (_skill.Skill_Info.eSkillTarget == SKILL_TARGET.low_hp)
            BASE_SEARCH(eSearchConditionType.eSEARCH_HP_SMALL, true);
    }


    /// <summary>
    /// Main entry called from outside. It bails out while dead, idle, in an event scene or in
    /// uninterruptible states, then refreshes the target. With a target, it tries the HP-gated
    /// skill pattern, and falls back to _CheckPatrol and ATTACK_ACTION when no skill took over the
    /// call.
    /// </summary>
    public void Action()
    {
        if (ActionType != eActionType.eNO_USE)
        {
            //OUT Condition Check
            bool isOutCondition = m_actor == null || m_actor.PlayData == null ||
                m_actor.PlayData.isDie() ||
                (!m_actor.PlayData.IsFighting) ||
                User.Instance.EventScene != eBattleRoomEventScene.NONE ||
                m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.CASTING ||
                m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.SKILL ||

                ((m_actor.MonoSpuSingle.StateID  == MonoSPU_Single.eStateID.MOVETO &&
                    m_actor.PlayData.CREATE_TYPE != eENEMY_CREATE_TYPE.INVOKE &&
                    SearchConditionType != eSearchConditionType.eSEARCH_GUARD_CONTROL_HERO))                || //CharID가 3일경우는 MoveTo 중에도 Pattern 체크해야함 ( Invoke , 보스스킬공격 관련 ) 
                    m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETOSKILL        ||
                    m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.FORCEMOVE          ||
                    m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETOBACK         ||
                    m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PROBLEM            ||
                    m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.ANI_MOTION         ||
                    m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.ANI_WARP;

            // MOVETO blocks the AI except for INVOKE actors and the eSEARCH_GUARD_CONTROL_HERO
            // condition, which keep running patterns while moving.
            if (!isOutCondition)
            {
                if (_CheckWaveClear())
                {
                    return;
                }

                if (Battle.Instance.IsFinishBattle)
                {
                    return;
                }

                // The configured search is skipped when the aggro table has no unique for the
                // chosen side, or when GetLiveActorCount reports none for HP searches. This leaves
                // the existing target in place instead of clearing it.
                bool isSkipSearch = false;
                if (SearchConditionType == eSearchConditionType.eSEARCH_AGGRESSIVE_BIG &&
                    m_actor.PlayData.CharAggressive.BigUnique == 0)
                {
                    isSkipSearch = true;
                }
                else if (SearchConditionType == eSearchConditionType.eSEARCH_AGGRESSIVE_SMALL &&
                    m_actor.PlayData.CharAggressive.SmallUnique == 0)
                {
                    isSkipSearch = true;
                }
                else if((SearchConditionType == eSearchConditionType.eSEARCH_HP_BIG ||
                    SearchConditionType == eSearchConditionType.eSEARCH_HP_SMALL))
                {
                    if(ActorManager.Instance.GetLiveActorCount(MyAllyType, true) <= 0)
                    {
                        isSkipSearch = true;
                    }
                }

                if (!isSkipSearch)
                {
                    Search(SearchActionType, SearchConditionType, true);
                }

                // Fallback: outside cognition mode, the nearest enemy is chosen whenever the
                // current target is null or dead.
                if (SearchConditionType != eSearchConditionType.eSEARCH_COGNITION)
                {
                    Search(eSearchActionType.eTARGET_DIE_AFTER, eSearchConditionType.eSEARCH_SHOT, true);
                }

                if (m_targetActor == null)
                {
                    // With no target the actor returns to Stay, except INVOKE actors and actors
                    // already in STAY.
                    if (m_actor.MonoSpuSingle.StateID != MonoSPU_Single.eStateID.STAY && m_actor.PlayData.CREATE_TYPE != eENEMY_CREATE_TYPE.INVOKE )
                        m_actor.MonoSpuSingle.ChangeState(m_actor.MonoSpuSingle.spuStay);
                }
                else
                {
                    bool isAttackAction = true;

                    hp_Pattern = null;
                    // Picks the first list, in array order, whose hp percentage has been reached.
                    // With MAX_HP 10000 and hp 50 the checkpoint is 5000, so HP 4800 selects it.
                    // An earlier slot wins even when a later one also matches.
                    for (short i = 0; i < 5; ++i)
                    {
                        if (_pattern_list[i].patternCount <= 0)
                        {
                            continue;
                        }
                        else
                        {
                            double _hp = m_actor.PlayData.MAX_HP * _pattern_list[i].hp;
                            double _checkpoint = _hp * 0.01f;
                            
                            if (_checkpoint >= m_actor.PlayData.HP)
                            {
                                hp_Pattern = _pattern_list[i];
                                break;
                            }
                            else if(_pattern_list[i].hp == 100 && m_actor.PlayData.MAX_HP == m_actor.PlayData.HP)
                            {
                                hp_Pattern = _pattern_list[i];
                                break;
                            }
                        }
                    }

                    //if current HP ratio over pattern's ratio is not matching, don't execute the pattern
                    if (hp_Pattern != null)
                    {
                        //hp percent check
                        if (_Check_old_hp != hp_Pattern.hp)
                        {
                            _Check_old_hp = hp_Pattern.hp;
                            _patternCount = 0;
                        }

                        //cycle index check
                        if (_patternCount >= hp_Pattern.patternCount)
                        {
                            _patternCount = 0;
                            _oldrepeatCount = -1;
                            _oldpatternCount = -1;
                        }

                        _unique = hp_Pattern.list_unique[_patternCount];

                        if(foundation.NrTSingleton<TableBattle_Skill_Info>.Instance.Get(_unique) != null)
                            _type = foundation.NrTSingleton<TableBattle_Skill_Info>.Instance.Get(_unique).strSkillAiType;
                        _skill = m_actor.SkillMgr.GetSkillByUnique(_unique);
                        // The result reflects the current stun or freeze state. If the actor does
                        // not own the skill, eResult keeps its value from an earlier call.
                        if (_skill != null)
                        {
                            if (m_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PROBLEM)
                            {
                                eResult = eRESULT.skill_buff_stuned;
                            }
                            else if (m_actor.ProblemState == StateType.FROZEN)
                            {
                                eResult = eRESULT.skill_buff_frozen;
                            }
                            else
                            {
                                eResult = eRESULT.skill_success;
                            }
                        }
                        
                           
                        //call time check
                        if (_patternCount != _oldpatternCount || _repeatCount != _oldrepeatCount)
                        {
                            _cDelayTIme.Set(hp_Pattern.list_delay[_patternCount]);
                            _cDelayTIme.Play();
                            _oldrepeatCount = _repeatCount;
                            _oldpatternCount = _patternCount;
                        }
                       
                        // While the delay is running, or the actor is casting or frozen, nothing
                        // advances and the normal attack still runs. A stun suppresses the normal
                        // attack as well.
                        if (!_cDelayTIme.CheckTime())
                        {
                        }
                        else if (eResult == eRESULT.skill_cannot_use_while_casting ||
                                 eResult == eRESULT.skill_buff_frozen)
                        {
                        }
                        else if (eResult == eRESULT.skill_buff_stuned)
                        {
                            isAttackAction = false;
                        }
                        else
                        {
                            // The roll is checked against list_probability out of 100. The repeat
                            // counter advances whether or not the roll passes. With list_count 3,
                            // the entry moves on after its third expired delay.
                            bool getprobability = foundation.NrTSingleton<clRandom>.Instance.IsRandomPassCheck(hp_Pattern.list_probability[_patternCount], 100);

                            _repeatCount += 1;
                            if(_repeatCount >= hp_Pattern.list_count[_patternCount])
                            {
                                _repeatCount = 0;
                                _patternCount += 1;
                            }

                            //스킬 반복확률 실패시
                            if (!getprobability)
                            {
                                isAttackAction = false;
                            }
                            else if (eResult == eRESULT.skill_success)
                            {
                                isAttackAction = false;

                                //스킬 타겟팅 유닛 표시
                                SEARCH_SKILLTARGET();

                                switch (_type)
                                {
                                    case AIPatternType.SKILL_Once:
                                        {
                                            // Skills with target type NONE or PARTY are cast at
                                            // the caster's own position instead of the target's.
                                            Vector3 _pos = m_targetActor.Position;
                                            if (_skill.Skill_Info.eTargetType == TargetType.NONE ||
                                                _skill.Skill_Info.eTargetType == TargetType.PARTY)
                                            {
                                                _pos = m_actor.Position;
                                            }
                                            _pattern.Pattern_Skill(m_actor, _pos, _skill.MyListIndex);
                                        }
                                        break;
                                    case AIPatternType.SKILL_afterMOVE:
                                        _pattern.Pattern_Skill_AfterMove(m_actor, m_targetActor.Position, _skill.MyListIndex, SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);
                                        break;
                                    case AIPatternType.SKILL_Line:
                                        _pattern.Pattern_Skill_Line(m_actor, m_targetActor.Position, _skill.MyListIndex);
                                        break;
                                    case AIPatternType.SKILL_Line_Spot:
                                        // Aims at the first entry of the skill's RaidBossDrawPos
                                        // instead of the target.
                                        _pattern.Pattern_Skill_Line(m_actor, _skill.SKill_Position.RaidBossDrawPos[0], _skill.MyListIndex);
                                        break;
                                    case AIPatternType.SKILL_Sector:
                                        _pattern.Pattern_SKILL_Sector(m_actor, m_targetActor.Position, _skill.MyListIndex);
                                        break;
                                    case AIPatternType.SKILL_SUMMON:
                                        //소환시 총 캐릭터 인구수 80까지만
                                        int iCount = ActorManager.Instance.GetActorCount(m_actor.AllyType);
                                        int iCountLimit = _skill.Skill_Detail.siSummonCount;
                                        // The side's total must stay below 80 after the summon.
                                        // For example, 75 + 4 = 79 is allowed, while 76 + 4 = 80
                                        // is blocked.
                                        if (iCount + iCountLimit < 80)
                                        {
                                            bool bCheckMaxSummonCount = true;
                                            // 소환수 총갯수가 정해진 수보다 넘어갈시 소환 되지 않게끔.
                                            if (_skill.Skill_Detail.eSummonType == eSummonType.SUMMON &&
                                                ActorManager.Instance.GetSummonCount(m_actor.CharUnique) + iCountLimit > _i16SummonMaxCount)
                                            {
                                                bCheckMaxSummonCount = false;
                                            }

                                            if (bCheckMaxSummonCount)
                                            {
                                                _pattern.Pattern_Skill_Summon(m_actor, m_targetActor.Position, _skill.MyListIndex);
                                            }
                                            
                                        }
                                        break;
                                    case AIPatternType.SKILL_Pierce:
                                        _pattern.Pattern_Skill_Pierce(m_actor, m_targetActor.Position, _skill.MyListIndex);
                                        break;
                                    case AIPatternType.SKILL_MultiDamage:
                                        _pattern.Pattern_Skill_MultiDamage(m_actor, m_targetActor.Position, _skill.MyListIndex);
                                        break;
                                    case AIPatternType.MySelf_Groggy:
                                        _pattern.Pattern_MySelf_Groggy(m_actor, _unique);
                                        break;
                                    case AIPatternType.Return_RandomPos:
                                        // Random.Range with integer bounds excludes the maximum,
                                        // so the index is 0, 1 or 2.
                                        _pattern.Pattern_Animation_Warp(m_actor, _unique, UnityEngine.Random.Range(0, 3));
                                        break;
                                    case AIPatternType.Animation_Warp:
                                        {
                                            _pattern.Pattern_Animation_Warp(m_actor, _unique, -1);
                                        }
                                        break;
                                    case AIPatternType.Warp_Attack:
                                        _pattern.Pattern_Warp_Attack(m_actor, m_targetActor.Position, _skill.MyListIndex);
                                        break;
                                    case AIPatternType.SKILL_Dash:
                                        _pattern.Pattern_Skill_Dash(m_actor, m_targetActor.Position, _skill.MyListIndex);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                // The skill did not succeed, for example because the actor does
                                // not own it, so the entry is skipped. This increment comes on top
                                // of any advance made by the repeat counter above.
                                _patternCount = (short)(_patternCount + 1);
                                if (eResult != eRESULT.skill_cannot_use_while_casting &&
                                    eResult != eRESULT.skill_buff_stuned)
                                {
                                    _usedPattern.Add(_unique);
                                    // After the fourth entry is added, four identical uniques in a
                                    // row suppress the normal attack. Removing the oldest keeps
                                    // the window at three between calls.
                                    if (_usedPattern.Count > 3)
                                    {
                                        if (_usedPattern[0] == _usedPattern[1] &&
                                            _usedPattern[1] == _usedPattern[2] &&
                                            _usedPattern[2] == _usedPattern[3])
                                        {
                                            isAttackAction = false;
                                        }

                                        _usedPattern.RemoveAt(0);
                                    }
                                }
                            }
                        }
                    }

                    // Runs only when no skill path cleared the flag. _CheckPatrol runs first so
                    // INVOKE actors are marked before attacking.
                    if (isAttackAction)
                    {
                        _CheckPatrol();

                        ATTACK_ACTION();
                    }
                }
            }
        }

        // Only a success is cleared. A stunned or frozen result stays until a later call that
        // finds the skill recomputes it.
        if (eResult == eRESULT.skill_success)
        {
            eResult = eRESULT.skill_none;
        }
    }

    /// <summary>
    /// When an INVOKE actor has a living target on the user's side, it marks itself through
    /// SetInvokeCheck(true).
    /// </summary>
    void _CheckPatrol()
    {
        if (m_targetActor == null || m_targetActor.PlayData.isDie())
        {
            return;
        }

        if (m_targetActor.AllyType == User.Instance.MyAllyType &&
            m_actor.PlayData.CREATE_TYPE == eENEMY_CREATE_TYPE.INVOKE)
        {
            m_actor.PlayData.SetInvokeCheck(true);
        }
    }


    /// <summary>
    /// Clears only the current target. m_targetUniqueOld is kept, so ATTACK_ACTION does not reissue
    /// a command for the same unique until an idle state resets it.
    /// </summary>
    public void ClearTarget()
    {
        m_targetActor = null;
        m_targetUnique = 0;
    }


    /// <summary>
    /// Runs the groggy pattern with the fixed unique 2007, outside the pattern lists, counters and
    /// delay timer.
    /// </summary>
    public void GroggyPattern()
    {
        _pattern.Pattern_MySelf_Groggy(m_actor, 2007);
    }
}
