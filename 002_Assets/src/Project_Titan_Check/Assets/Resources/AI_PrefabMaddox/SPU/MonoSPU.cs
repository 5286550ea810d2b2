/*
 * Runs one actor's combat state machine in Unity. Awake finds the Actor, binds its grid navigation
 * agent and builds a StateDelegate with enter, update and exit handlers for each supported state,
 * then starts a StateProcessUnit in STAY. Each tick enters through _FixedUpdate, which checks the
 * fighting, update and event-scene flags, advances the current state, and then runs the
 * attack-count reset, stop-move check, patrol start, totem summons and speed sync. ChangeState
 * records the previous and current IDs before handing the switch to the unit. Animation events and
 * SetDamage come from outside and share the skill index, hit flags and the CDelayTime fields.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.NavMeshPlus;
using Teldetec.COMMON;
using MelreLix;
using foundation;
using Teldetec.Framework.Stage;
using SPU.Plugins;
using static Char_Define;
using System;
using System.Text;
using CDelayTime = MelreLix.TimesUtility.CDelayTime;

public partial class MonoSPU_Single : MonoBehaviour
{
    #region [ 변수 선언 ]

    /// <summary>
    /// Created once in SPUInit. ChangeState returns without doing anything while this is null, so a
    /// state change requested before Awake has run is dropped.
    /// </summary>
    private SPU.Plugins.StateProcessUnit _stateProcessingUnit;

    // 스테이트 아이디. 
    [SerializeField]
    private eStateID _eStateID;             // 현재 아이디.
    /// <summary>
    /// Only ChangeState assigns this, copying the old _eStateID, so it holds the state that was
    /// current before the last requested change.
    /// </summary>
    private eStateID _ePreStateID;          // 전 아이디. 

    // 스테이트 타입.
    private StateType _eStateType;

    // 애니메이션 타입 타입. 
    private eStateAniType _eStateAniType;
    private eCharAnimationType _eStateAnimation_Start;
    private eCharAnimationType _eStateAnimation_Continue;
    private eCharAnimationType _eStateAnimation_End;

    // 애니메이션 시간.
    private float _fStateAniTime;
    private CDelayTime _cStateAniTime = new CDelayTime();

    private SkillGetOutType _eGetOutType;
    /// <summary>
    /// Public setter so other code can keep the current get-out action count in sync with this
    /// actor.
    /// </summary>
    private int _i32GetOutValue_CUR;

    #region [ Properties - State Machine ]

    /// <summary>
    /// Each of these properties is assigned once in SPUInit and then read by callers, which pass it
    /// to ChangeState. SetDamage does this with other actors' spuStay, so the private setters keep
    /// the registered delegates from being swapped out from outside.
    /// </summary>
    public SPU.Plugins.StateDelegate spuNone
    {
        get;
        private set;
    }

    public SPU.Plugins.StateDelegate spuStay
    {
        get;
        private set;
    }

    public SPU.Plugins.StateDelegate spuAttackStay
    {
        get;
        private set;
    }

    /// <summary>
    /// 타겟이 없는 상태에서 값을 공격시키는 부분. 
    /// </summary>
    public SPU.Plugins.StateDelegate spuNonTargetAttack
    {
        get;
        private set;
    }

    public SPU.Plugins.StateDelegate spuAttack
    {
        get;
        private set;
    }

    public SPU.Plugins.StateDelegate spuMoveTo
    {
        get;
        private set;
    }

    public SPU.Plugins.StateDelegate spuForceMoveTo
    {
        get;
        private set;
    }

    public SPU.Plugins.StateDelegate spuMoveSkill
    {
        get;
        private set;
    }

    public SPU.Plugins.StateDelegate spuMoveFollow
    {
        get;
        private set;
    }

    public SPU.Plugins.StateDelegate spuCasting
    {
        get;
        private set;
    }

    public SPU.Plugins.StateDelegate spuSkill
    {
        get;
        private set;
    }

    /// <summary>
    /// 나의 상태이상. 
    /// </summary>
    public SPU.Plugins.StateDelegate spuProblem
    {
        get;
        private set;
    }

    public SPU.Plugins.StateDelegate spuDie
    {
        get;
        private set;
    }

    public SPU.Plugins.StateDelegate spuMoveToBackPos
    {
        get;
        private set;
    }

    public SPU.Plugins.StateDelegate spuPlayAni
    {
        get;
        private set;
    }

    public SPU.Plugins.StateDelegate spuAniMotion
    {
        get;
        private set;
    }

    //! 대쉬스킬
    public SPU.Plugins.StateDelegate spuDash
    {
        get;
        private set;
    }

    //! 이동패턴 사용 스킬
    public SPU.Plugins.StateDelegate spuAniWarp
    {
        get;
        private set;
    }

    //! 순찰
    public SPU.Plugins.StateDelegate spuMovePatrol
    {
        get;
        private set;
    }

    //! 유저의 스킬
    public SPU.Plugins.StateDelegate spuUserSkill
    {
        get;
        private set;
    }

    //! 대기
    public SPU.Plugins.StateDelegate spuWait
    {
        get;
        private set;
    }

    #endregion [ Properties - State Machine ]

    #region [ Properties - Base ]
    /// <summary>
    /// 현재 스테이트 아이디. (외부 호출용. )
    /// </summary>
    public eStateID StateID
    {
        get { return _eStateID; }
    }

    /// <summary>
    /// 전스테이트 아이디 (외부 호출용.)
    /// </summary>
    public eStateID PreStateID
    {
        get { return _ePreStateID; }
    }
    public StateType eStateType
    {
        get { return _eStateType; }
    }
    #endregion [ Properties - Base ]

    #region [ Properties - Skill ]
    /// <summary>
    /// 회전 속도. 
    /// </summary>
    readonly float ROTATE_SPEED = 10.0f;

    readonly float SCALE_BOSS = 1.3f;

    /// <summary>
    /// 스킬 나가기 타입. 
    /// </summary>
    public SkillGetOutType GetOutType
    {
        get { return _eGetOutType; }
    }

    /// <summary>
    /// 현재 나가기 타입 변수 액션 동작 횟수 체크 및 동기화용. 
    /// </summary>
    public int i32GetOutValue_CUR
    {
        get { return _i32GetOutValue_CUR; }
        set { _i32GetOutValue_CUR = value; }
    }

    /// <summary>
    /// 길찾기 여부. 
    /// </summary>
    public bool isFindPath
    {
        // Returns false when InitNavGrid found no navigation agent on the actor, so callers never
        // have to null-check the agent themselves.
        get
        {
            if (_navGridAgent != null)
                return _navGridAgent.isFindPath;

            return false;
        }
    }

    Vector3 _TargetPosition;               // 타겟 위치 값.      

    public Vector3 TargetPosition
    {
        get { return _TargetPosition; }
        set { _TargetPosition = value; }
    }


    /// <summary>
    /// 현재 사용 중인 스킬번호 
    /// </summary>
    public short UseSkillIndex
    {
        // i16SkillIndex starts at -1, so this reads -1 until a skill index has been assigned.
        get { return i16SkillIndex; }
    }
    #endregion [ Properties - Skill ]

    #region [ Properties - Problem ]
    public long ProblemSkillUnique
    {
        get { return _i64ProblemSkillUnique; }
    }
    #endregion [ Properties - Problem ]

    #region [ Properties - Animation ]
    /// <summary>
    /// 에니메이션 이벤트. 
    /// </summary>
    public NmAnimationEventFunction AnimationEventFunction
    {
        get { return _animationEventFunction; }
        set { _animationEventFunction = value; }
    }

    #endregion
    #endregion [ Variables ]


    #region [ Variables - Base ]
    /// <summary>
    /// Write-only from outside. InitNavGrid and InitTime both set the backing field back to false.
    /// </summary>
    public bool FinishVictory
    {
        set
        {
            _isFinishVictory = value;
        }
    }

    // 스킬. 
    short i16SkillIndex = -1;               // 사용 중인 스킬 번호. 
    Skill m_Skill;                          // 스킬 사용. 
    Vector3 skillTargetPos;                 // 스킬 타겟 위치. 

    /// <summary>
    /// 위험 알람 보여주기 체크. 
    /// </summary>
    bool _bIsWarningAlramOn;

    /// <summary>
    /// 림라이트 사용 여부. 
    /// </summary>
    bool _bIsRimlightOn;

    /// <summary>
    /// 문제 이펙트 데이터. 
    /// </summary>
    public SFXEffect _problemEffect;

    /// <summary>
    /// 문제 발생 횟수. 
    /// </summary>
    SkillGetOutType _problemGetOutType;

    /// <summary>
    /// 상태 이상이 발생될 당시에 들어온 유니크. 
    /// </summary>
    long _i64ProblemSkillUnique;

    /// <summary>
    /// 캐릭터 위치 정보. 
    /// </summary>
    float _currentCharPosY;

    /// <summary>
    /// 가속도 연산 증감 변수. 
    /// </summary>
    float _accelerate;

    /// <summary>
    /// 넉백. 
    /// </summary>
    bool _useKnockBack;
    public Vector3 _v3KnockbackPos;

    /// <summary>
    /// 넉백 체크. 
    /// </summary>
    private float _knockbackDistance;

    /// <summary>
    /// Cleared by InitTime, and also by the USE_ACTOR_HIT4 animation event, but only when that
    /// event actually fires a skill effect.
    /// </summary>
    public bool IsHit = false;

    /// <summary>
    /// Bound by InitNavGrid only when the actor has a navGridAgent, and stays null otherwise.
    /// isFindPath, Character_MoveStop and the speed sync in _FixedUpdate all test it before use.
    /// </summary>
    NavGridAgent _navGridAgent;
    /// <summary>
    /// The Actor on the same GameObject, fetched first in Awake. InitNavGrid, _FixedUpdate and
    /// SetDamage dereference it without a null test.
    /// </summary>
    Actor m_actor;

    /// <summary>
    /// 강제 공격 시의 처리. 
    /// </summary>
    private bool _bForceAttack;

    /// <summary>
    /// These three are reset to false, false and 0 by InitTime.
    /// </summary>
    bool _bIsCoutout;
    bool _bIsDeadEffect;
    float _fTime;
    #endregion

    #region [ 정지 상태 타입 ]
    /// <summary>
    /// 정지 상태 타입. 
    /// </summary>
    private eStateID _eStopStateID;
    #endregion

    #region [ 변수 타입 ]
    /// <summary>
    /// 공격 시간. 
    /// </summary>
    CDelayTime _cAttackAniTime = new CDelayTime();
    /// <summary>
    /// 죽었을 때의 타이밍. 
    /// </summary>
    CDelayTime _cdieTime = new CDelayTime();
    /// <summary>
    /// 타입. 
    /// </summary>
    CDelayTime _cdieDownTime = new CDelayTime();
    /// <summary>
    /// 캐스팅이 완료된 이후 진행시키는 타이밍. 
    /// </summary>
    CDelayTime _cCastTime = new CDelayTime();

    /// <summary>
    /// 에니메이션 시간. 
    /// </summary>
    CDelayTime _cPlayAniTime = new CDelayTime();

    CDelayTime _cBFCastingTime = new CDelayTime();
    /// <summary>
    /// 히트타임. 
    /// </summary>
    CDelayTime _cHitTime = new CDelayTime();
    CDelayTime _cAniMotionTime = new CDelayTime();
    /// <summary>
    /// 문제 타임. 
    /// </summary>
    CDelayTime _cProblemTime = new CDelayTime();
    /// <summary>
    /// 어택 카운트 리셋. 
    /// </summary>
    CDelayTime _cAttackCountResetTime = new CDelayTime();
    /// <summary>
    /// 공격 머무르는 시간. 
    /// </summary>
    CDelayTime _cAttackStayTime = new CDelayTime();
    /// <summary>
    /// 이동 시작 시간. 
    /// </summary>
    CDelayTime _cPatrolStartDelayTime = new CDelayTime();
    CDelayTime _cDropItemDelayTime = new CDelayTime();
    /// <summary>
    /// 근거리에서 빠른 이동을 처리. 
    /// </summary>
    CDelayTime _cCloseRangeDashDelayTime = new CDelayTime();

    /// <summary>
    /// 멈춤 시간, 
    /// </summary>
    CDelayTime _cStopMoveTime = new CDelayTime();
    /// <summary>
    /// 문제 무시 체크. 
    /// </summary>
    CDelayTime _cTagDelayTime = new CDelayTime();
    CDelayTime _cResetTerrorPosTime = new CDelayTime();
    #endregion

    #region [ 아이템 드랍 시간 처리. ]
    /// <summary>
    /// 아이템 드랍 정보. 
    /// </summary>
    CSingle_BattleMon_Item _itemDropInfo = new CSingle_BattleMon_Item();

    /// <summary>
    /// 사용 아이템 딜레이 시간. 
    /// </summary>
    float _fDropItemDelayTime = 1.2f;
    #endregion

    #region [ 공격. ]
    public bool IsHitEffect;
    #endregion  [ 공격. ]

    #region [ 특수 이동 처리 부분들. ]
    // 되감기 처리. 
    Vector3 _warpPos = Vector3.zero;
    Vector3 _vOriCameraPos = Vector3.zero;

    #endregion [ 특수 이동 처리 부분들. ]


    #region [ 이동 체크 로직 처리. ]
    private Vector3 _vPreCharPosition;
    #endregion [ 이동 체크 로직 처리. ]

    #region [ 공격상태 처리 ]
    // 공격 카운트 변수들. (초기화) 
    int attackCount = 0;
    bool strongAttack = false;
    bool bUseCasting = false;
    #endregion [ 공격상태 처리 ]
    #region [ Var - MoveSkill ]
    protected Vector3 _DashStartPoint = Vector3.zero;

    /// <summary>
    /// Key values run from 1.3 at t=0 down to 0 at t=1. The start tangent of about 2.43 makes the
    /// curve rise briefly before it falls. With Unity's Hermite evaluation, t=0.5 gives about 0.65
    /// + 0.30 ≈ 0.95.
    /// </summary>
    AnimationCurve DashSpeedCurve = new AnimationCurve(new Keyframe(0f, 1.3f, 2.426566f, 2.426566f), new Keyframe(1f, 0f, 0f, 0f));
    /// <summary>
    /// Both dash timing fields are reset to 0 by InitTime.
    /// </summary>
    float m_fDashStartTime;
    float m_faniTime;
    #endregion

    #region [ Patrol ]

    /// <summary>
    /// 패트롤 사용시 현재 이동 중인 인덱스 
    /// </summary>
    int _NowPatrol = 0;

    /// <summary>
    /// 패트롤 사용시 현재 이동 방향(true = index++, false -> index--)
    /// </summary>
    bool _PatrolDirection = true;

    #endregion

    #region [ aniMotion ]

    /// <summary>
    /// 애니메이션 이벤트 
    /// </summary>
    NmAnimationEventFunction _animationEventFunction;

    /// <summary>
    /// 현재 애니메이션 번호. (
    byte m_AniNum = 1;

    /// <summary>
    /// 빙결이나 히트 타입일 경우를 대비한다. 
    /// </summary>
    float m_HitTime = 0.0f;

    /// <summary>
    /// 어택이 맞았을 시의 캐릭터 id.. 
    /// </summary>
    List<long> _AttackTargetActorLists = new List<long>();

    /// <summary>
    /// 공격 이동 위치. 
    /// </summary>
    Vector3 m_AttackMovePos;

    /// <summary>
    /// 스트링 값. (빈번하게 들어와서 캐릭터 이동하기 위한 용도. )
    /// </summary>
    string strAniName;

    /// <summary>
    /// 스킬 위력 시작 포지션. (빙결스킬 필요) 
    /// </summary>
    Vector3 _startPos = Vector3.zero;
    #endregion

    /// <summary>
    /// 스킬 리전창을 킨 상태에서는 몬스터 행동 멈춤. 
    /// </summary>
    bool _isUpdate = true;




    #region [ Override Functions ]
    /// <summary>
    /// Set through FinishVictory. Reset to false by both InitNavGrid and InitTime.
    /// </summary>
    private bool _isFinishVictory;
    /// <summary>
    /// Starts at 1, unlike attackCount, which resets to 0. It returns to 1 when
    /// _cAttackCountResetTime expires in _FixedUpdate, and again in InitTime.
    /// </summary>
    private int _AttackCount = 1;

    #endregion [ Override Functions ]

    #region [ Monobehavior ]
    /// <summary>
    /// Order matters here: m_actor must be fetched before InitNavGrid, because InitNavGrid
    /// dereferences it. SPUInit then builds the delegates and the processing unit, which
    /// _FixedUpdate calls without a null check.
    /// </summary>
    private void Awake()
    {
        m_actor = gameObject.GetComponent<Actor>();
        InitNavGrid();

        // 공격 리스트 체크. 
        _AttackTargetActorLists = new List<long>();

        // Builds the state delegates and the unit. It also clears the attack target list created
        // just above.
        SPUInit();

        // 빠른 이동 딜레이 타임 처리. 
        _cCloseRangeDashDelayTime.Set(1.0f);
        // Starts the 1 s close-range dash delay right away at spawn. The stop-move timer below is
        // only given its 0.5 s length here.
        _cCloseRangeDashDelayTime.Play();

        // 정지 시간 체크.
        _cStopMoveTime.Set(0.5f);
    }

    #region [ Init ]
    /// <summary>
    /// Public, so it can be run again after Awake. Each call resets the victory flag and copies the
    /// current total move speed into the agent. After that, _FixedUpdate keeps the speed in sync
    /// whenever PlayData reports a different value.
    /// </summary>
    public void InitNavGrid()
    {
        _isFinishVictory = false;
        if (m_actor.navGridAgent != null)
        {
            _navGridAgent = m_actor.navGridAgent.GridAgent;

            _navGridAgent.speed = m_actor.PlayData.GetTotalMoveSpeed();
            _navGridAgent.autoBraking = true;
        }
    }

    /// <summary>
    /// spu 상태 클래스 등록. 
    /// </summary>
    void SPUInit()
    {
        // The int StateID given to each delegate is what ChangeState later casts back into
        // _eStateID. spuNone and spuWait have no update handler, and spuPlayAni has no exit
        // handler.
        spuNone = new SPU.Plugins.StateDelegate((int)eStateID.NONE, EnterNone, null, ExitNone);
        spuStay = new SPU.Plugins.StateDelegate((int)eStateID.STAY, EnterStay, UpdateStay, ExitStay);
        spuAttackStay = new SPU.Plugins.StateDelegate((int)eStateID.ATTACK_STAY, EnterAttackStay, UpdateAttackStay, ExitAttackStay);
        spuNonTargetAttack = new SPU.Plugins.StateDelegate((int)eStateID.NONTARGET_ATTACK, EnterNonTargetAttack, UpdateNonTargetAttack, ExitNonTargetAttack);
        spuAttack = new SPU.Plugins.StateDelegate((int)eStateID.ATTACK, EnterAttack, UpdateAttack, ExitAttack);

        spuMoveTo = new SPU.Plugins.StateDelegate((int)eStateID.MOVETO, EnterMoveTo, UpdateMoveTo, ExitMoveTo);
        spuForceMoveTo = new SPU.Plugins.StateDelegate((int)eStateID.FORCEMOVE, EnterForceMove, UpdateForceMove, ExitForceMove);
        spuMoveFollow = new SPU.Plugins.StateDelegate((int)eStateID.MOVEFOLLOW, EnterMoveFollow, UpdateMoveFollow, ExitMoveFollow);

        spuCasting = new SPU.Plugins.StateDelegate((int)eStateID.CASTING, EnterCasting, UpdateCasting, ExitCasting);
        spuSkill = new SPU.Plugins.StateDelegate((int)eStateID.SKILL, EnterSkill, UpdateSkill, ExitSkill);
        spuProblem = new SPU.Plugins.StateDelegate((int)eStateID.PROBLEM, EnterProblem, UpdateProblem, ExitProblem);
        spuDie = new SPU.Plugins.StateDelegate((int)eStateID.DIE, EnterDie, UpdateDie, ExitDie);
        spuMoveSkill = new SPU.Plugins.StateDelegate((int)eStateID.MOVETOSKILL, EnterMoveSKill, UpdateMoveSkill, ExitMoveSKill);

        spuMoveToBackPos = new SPU.Plugins.StateDelegate((int)eStateID.MOVETOBACK, EnterBackMoveTo, UpdateBackMoveTo, ExitBackMoveTo);
        spuPlayAni = new SPU.Plugins.StateDelegate((int)eStateID.PLAYANIMATION, EnterPlayAni, UpdatePlayAni, null);
        spuAniMotion = new SPU.Plugins.StateDelegate((int)eStateID.ANI_MOTION, EnterAniMotion, UpdateAniMotion, ExitAniMotion);

        spuDash = new SPU.Plugins.StateDelegate((int)eStateID.DASH, EnterDash, UpdateDash, ExitDash);
        spuAniWarp = new SPU.Plugins.StateDelegate((int)eStateID.ANI_WARP, EnterAniWarp, UpdateAniWarp, ExitAniWarp);

        spuMovePatrol = new SPU.Plugins.StateDelegate((int)eStateID.MOVEPATROL, EnterMovePatrol, UpdateMovePatrol, ExitMovePatrol);
        spuUserSkill = new SPU.Plugins.StateDelegate((int)eStateID.USERSKILL, EnterUserSkill, UpdateUserSkill, ExitUserSkill);



        spuWait = new SPU.Plugins.StateDelegate((int)eStateID.WAIT, EnterWait, null, ExitWait);

        // The unit starts in spuStay without going through ChangeState. That is why _eStateID is
        // set by hand on the next line, while _ePreStateID keeps its default value.
        _stateProcessingUnit = new SPU.Plugins.StateProcessUnit(spuStay);
        _eStateID = eStateID.STAY;
        _AttackTargetActorLists.Clear();
    }

    /// <summary>
    /// 타임게이지 초기화. 
    /// </summary>
    public void InitTime()
    {
        // Stops every CDelayTime in the class, including the dash delay that Awake started, so any
        // timer needed afterwards must be started again. Counters go back to their start values:
        // attackCount 0, _AttackCount 1, m_AniNum 1.
        _cAttackAniTime.Stop();
        _cdieTime.Stop();
        _cdieDownTime.Stop();

        _cCastTime.Stop();
        _cPlayAniTime.Stop();
        _cBFCastingTime.Stop();
        _cHitTime.Stop();

        _cAniMotionTime.Stop();
        _cProblemTime.Stop();
        _cAttackCountResetTime.Stop();
        _cAttackStayTime.Stop();

        _cPatrolStartDelayTime.Stop();
        _cDropItemDelayTime.Stop();
        _cCloseRangeDashDelayTime.Stop();
        _cStopMoveTime.Stop();
        _cTagDelayTime.Stop();

        _cResetTerrorPosTime.Stop();


        _bIsCoutout = false;
        _bIsDeadEffect = false;
        _fTime = 0.0f;

        attackCount = 0;
        _isFinishVictory = false;
        m_HitTime = 0.0f;

        _AttackCount = 1;
        m_AniNum = 1;
        IsHit = false;

        _useKnockBack = false;

        m_fDashStartTime = 0;
        m_faniTime = 0;
    }

    /// <summary>
    /// 상태 변경임. 
    /// </summary>
    public void ChangeState(SPU.Plugins.StateDelegate state, params ValueType[] lists)
    {
        if (_stateProcessingUnit == null)
            return;

        // Both IDs are updated before the unit switches. Any handler the unit runs during
        // ChageState therefore already sees the new StateID and PreStateID.
        _ePreStateID = _eStateID;
        _eStateID = (eStateID)state.StateID;

        // The params values are passed straight through. ChangeState(spuMovePatrol) sends an empty
        // array.
        _stateProcessingUnit.ChageState(state, lists);
    }
    #endregion [ Init ]

    #region [ Update ]
    /// <summary>
    /// Gates run in this order: not fighting, then frozen while alive, then event scene. Any of
    /// them skips the state update and everything after it for this tick.
    /// </summary>
    public void _FixedUpdate()
    {
        if (m_actor.PlayData.IsFighting == false)
        {
            return;
        }

        // When _isUpdate is false, living actors stop, but dead actors still tick so their die
        // state can keep running.
        if (_isUpdate == false && m_actor.PlayData.isDie() == false)
            return;

        // During the tower-boss cutscene in a tower-boss room, updates continue as normal. In any
        // other non-NONE event scene, only an actor in PLAYANIMATION keeps updating.
        if (User.Instance.EventScene == eBattleRoomEventScene.SCENE_TOWER_BOSS_CUTSCENE &&
            User.Instance.eRoomType == eBattleRoomType.ROOM_TYPE_TOWER_BOSS)
        {
        }
        else
        {
            if (User.Instance.EventScene != eBattleRoomEventScene.NONE && StateID != eStateID.PLAYANIMATION)
                return;
        }

        // The state gets its tick even on the frame the battle finishes. The timers, patrol, totem
        // and speed sync below are skipped once IsFinishBattle is true.
        _stateProcessingUnit.Update();
        if (Battle.Instance.IsFinishBattle)
        {
            return;
        }

        // When the reset window expires, the combo counter returns to 1 and the timer is stopped,
        // so this fires once per window.
        if (_cAttackCountResetTime.CheckTime())
        {
            _cAttackCountResetTime.Stop();
            _AttackCount = 1;
        }

        // 캐릭터가 이동이 없을 경우 멈춤 모션 처리. 
        CheckStopMove();

        // Patrol starts only while no event scene is active. The timer is stopped right after the
        // switch so it triggers once.
        if (_cPatrolStartDelayTime.CheckTime() && User.Instance.EventScene == eBattleRoomEventScene.NONE)
        {
            ChangeState(spuMovePatrol);
            _cPatrolStartDelayTime.Stop();
        }

        // 토템일 경우 작동
        if (m_actor.PlayData.CREATE_TYPE == eENEMY_CREATE_TYPE.TOTEM && m_actor.PlayData.isDie() == false && m_actor.PlayData.TargetActor != null && m_actor.PlayData.TargetActor.PlayData.isDie() == false && m_actor.PlayData.TargetActor.PlayData.IsFighting == true)
        {
            // A totem summons only while it is alive and its target is alive and fighting, and
            // only when CheckInvokeTime allows. The summon goal is the grid cell under the
            // target's current world position.
            if (m_actor.PlayData.CheckInvokeTime())
            {
                int iGoalIndex = NavGridMain.GetIndexByWorldPos(m_actor.PlayData.TargetActor.Position);

                Battle.Instance.WaveSystemCreateSummonEnemy(m_actor.PlayData._Invoke_Index, iGoalIndex);
            }
        }

        // Keeps the agent's speed equal to the actor's total move speed, so a speed change in
        // PlayData reaches the agent on the next tick.
        if (m_actor.PlayData.isDie() == false && _navGridAgent != null && _navGridAgent.IsNullNvAgent == false)
        {
            // 속도 변경된 경우 수정.
            if (m_actor.PlayData.GetTotalMoveSpeed() != _navGridAgent.speed)
                _navGridAgent.speed = m_actor.PlayData.GetTotalMoveSpeed();
        }
    }
    #endregion [ Update ]

    #region [ 외부 사용 함수. ]
    /// <summary>
    /// The Slerp fraction is ROTATE_SPEED * deltaTime, clamped to 1. At deltaTime 0.02 it turns 20%
    /// of the remaining angle per call; at 0.1 s or more it snaps to the target. A zero vector
    /// returns early because LookRotation needs a non-zero direction.
    /// </summary>
    private void _CharRotate(Vector3 vMoveDir)
    {
        if (vMoveDir == Vector3.zero)
            return;

        Quaternion qNewDir = Quaternion.LookRotation(vMoveDir);
        transform.rotation = Quaternion.Slerp(transform.rotation, qNewDir, Mathf.Clamp01(ROTATE_SPEED * Time.deltaTime));        
    }

    /// <summary>
    /// Acts only when the agent has a moving target: it clears the target, stops the agent and
    /// switches to STAY. Otherwise the state is left unchanged.
    /// </summary>
    public void Character_MoveStop()
    {
        if (_navGridAgent != null)
        {
            if (_navGridAgent.hasMovingTarget == true)
            {
                _navGridAgent.SetMovingTarget(null);
                _navGridAgent.Stop();
                ChangeState(spuStay);
            }
        }
    }


    /// <summary>
    /// 에니메이션 이벤트를 처리함. 
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="obj"></param>
    public void AnimationEventFunc(eCharAnimationEventType eEventType, object obj)
    {
        // In the tutorial battle scene, every animation event is ignored.
        if (User.Instance.EventScene == eBattleRoomEventScene.BATTLESCENE_TUTORIAL)
        {
            return;
        }

        // These hit events only fire the current skill's effect at skillTargetPos, and only in the
        // SKILL state. Meteo, thunder and both dash skill types are excluded.
        if (eEventType == eCharAnimationEventType.ATTACK_HIT1 || eEventType == eCharAnimationEventType.HIT1 || eEventType == eCharAnimationEventType.HIT2)
        {
            if (m_actor == null)
            {
                return;
            }
            if (m_actor.PlayData == null)
                return;
            // 스킬 사용이 아니라 데미지가 들어간다. 
            if (StateID == eStateID.SKILL)
            {
                // A null lookup, for example while i16SkillIndex is still -1, just skips the
                // effect.
                Skill Skill = m_actor.SkillMgr.GetSkillByIndex(i16SkillIndex);

                if (Skill != null)
                {
                    if (Skill.GetSkillType() != SkillType.ST_TYPE_USER_SKILL_METEO
                        && Skill.GetSkillType() != SkillType.ST_TYPE_USER_SKILL_THUNDER
                        && Skill.GetSkillType() != SkillType.ST_TYPE_MOVE_DASH
                        && Skill.GetSkillType() != SkillType.ST_TYPE_MOVE_DASH2 )
                        Skill.UseEffect(skillTargetPos);
                }
            }
        }
        else if (eEventType == eCharAnimationEventType.USE_ACTOR_HIT4)
        {
            // USE_ACTOR_HIT4 applies the same filter, and it also clears IsHit only when the
            // effect actually fires.
            if (StateID != eStateID.SKILL)
            {
                return;
            }

            Skill Skill = m_actor.SkillMgr.GetSkillByIndex(i16SkillIndex);
            if (Skill != null)
            {
                if (Skill.GetSkillType() != SkillType.ST_TYPE_USER_SKILL_METEO
                    && Skill.GetSkillType() != SkillType.ST_TYPE_USER_SKILL_THUNDER
                    && Skill.GetSkillType() != SkillType.ST_TYPE_MOVE_DASH
                    && Skill.GetSkillType() != SkillType.ST_TYPE_MOVE_DASH2)
                {
                    Skill.UseEffect(skillTargetPos);
                    IsHit = false;
                }
            }
        }
        else if (eEventType == eCharAnimationEventType.EFFECTSTART)
        {
            // Runs only in the tutorial while the TUTORIAL form is active. It spawns a UI effect
            // on that form and requests a sound clip to play once downloaded.
            if (ActorManager.Instance.IsTutorial == true)
            {
                UITutorial form = UIFormManager.Instance.FindUIForm<UITutorial>("TUTORIAL");
                if (form != null && form.gameObject.activeInHierarchy == true)
                {
                    SFXEffect.BaseData effectData = EffectUtility.MakeEffectBaseData(form.gameObject, "FX_UI_BOSS_CLAW");

                    SFXEffect fx = EffectManager.Instance.CreateEffect(effectData, EffectUtility.UI2DCallback);
                    fx.transform.localScale = Vector3.one;
                    TsAudioManager.Container.RequestAudioClip("UI_SFX", "DIRECTION", "EFFECT-CRAW", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
                }
            }
        }
        else if (eEventType == eCharAnimationEventType.AlwaysCull)
        {
            // These two events switch the animator between always animating and culling transform
            // updates while off-screen.
            if (m_actor != null && m_actor.animator != null)
            {
                m_actor.animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            }
        }
        else if (eEventType == eCharAnimationEventType.UpdateCull)
        {
            if (m_actor != null && m_actor.animator != null)
            {
                m_actor.animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            }
        }
    }

    /// <summary>
    /// 데미지처리. 
    /// </summary>
    /// <param name="fDamage">받을 데미지</param>
    public void SetDamage(long srcActorID, double fDamage, HitType type)
    {
        //! 대미지를 받지앟는 액터
        if (m_actor.PlayData.DefenseType == eDefenseType.eUnbeatable)
            return;

        // Zero damage is ignored unless the hit is a MISS. A zero-damage MISS still blinks,
        // updates HP and aggro and may shake the camera, but the combo count below skips misses.
        if (fDamage == 0 && type != HitType.MISS)
            return;

        // With an unknown attacker, this whole block is skipped. The critical motion and
        // AttackActorID at the end still run.
        Actor enemyActor = ActorManager.Instance.GetActor(srcActorID);
        if (enemyActor != null)
        {
            // A non-zero bullet unique on the attacker looks up the hit effect from the bullet
            // table.
            if (enemyActor.PlayData.CharInfo.siBulletUnique != 0)
            {
                NrTableBulletInfo bullet = NrTSingleton<TableBulletInfo>.Instance.Get(enemyActor.PlayData.CharInfo.siBulletUnique);
                if (bullet != null)
                {
                    MakeEffectAndApply(enemyActor, m_actor, bullet.strHit);
                }
            }

            // HP is read before this hit is applied further down. For example, with MAX_HP 10000,
            // the phase starts on the first hit taken once HP is already at or below 5000.
            if(m_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.eEnemyKind_Raid && m_actor.PlayData.HP <= (m_actor.PlayData.MAX_HP * 0.5) && Battle.Instance.WorldBossPhase == false)
            {
                // The flag is set first so later hits cannot start the phase again.
                Battle.Instance.WorldBossPhase = true;

                // Fades the screen out over 1 and then calls RaidWarp.
                MelreLix.ScreenUtility.FadeOut(1, RaidWarp);

                List<Actor> actor_list;
                int iCount = 0;
                actor_list = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
                iCount = actor_list.Count;
                // Every living ally loses its AI action type and is forced into STAY. Dead actors
                // are skipped.
                for (int i = 0; i < iCount; i++)
                {
                    Actor actor = actor_list[i];
                    if (actor.PlayData.isDie())
                    {
                        continue;
                    }

                    actor.MonoApu.ActionType = MonoAPU.eActionType.eNO_USE;
                    actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuStay);
                }

                actor_list = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
                iCount = actor_list.Count;
                for (int i = 0; i < iCount; i++)
                {
                    Actor actor = actor_list[i];
                    if (actor.PlayData.isDie())
                    {
                        continue;
                    }

                    // Raid enemies carry MonoApuBoss, while other enemies use MonoApu.
                    if (actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.eEnemyKind_Raid)
                    {
                        actor.MonoApuBoss.ActionType = MonoAPUBoss.eActionType.eNO_USE;
                    }
                    else
                    {
                        actor.MonoApu.ActionType = MonoAPU.eActionType.eNO_USE;
                    }
                    actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuStay);
                }

                // Once the scene is PHASE, each actor's _FixedUpdate stops ticking every state
                // except PLAYANIMATION.
                Battle.Instance.SetEventScene(eBattleRoomEventScene.PHASE);
            }

            _BlinkEffect();

            // 공격 액터의 id임. 
            m_actor.Actor_Assailant = srcActorID;
            // PlayData applies the damage first, then SetHP updates from the same amount.
            m_actor.PlayData.SetDamage(fDamage, type, true);
            SetHP(fDamage, type);

            // The aggro added to the attacker is min(damage * TARGETLOCK, TARGETLOCK_MAXVALUE).
            // For example, damage 500 with lock 0.1 and max 30 gives min(50, 30) = 30.
            float fTargetLock = NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.TARGETLOCK).Value;
            float fTargetLock_MaxValue = NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.TARGETLOCK_MAXVALUE).Value;

            m_actor.PlayData.CharAggressive.Set(enemyActor.CharUnique, (float)Math.Min(fDamage * fTargetLock, fTargetLock_MaxValue));

            // Taking a hit moves a cognition-based searcher to the aggressive search mode.
            if (m_actor.MonoApu != null
                && m_actor.MonoApu.SearchConditionType == MonoAPU.eSearchConditionType.eSEARCH_COGNITION)
            {
                m_actor.MonoApu.SearchConditionType = MonoAPU.eSearchConditionType.eSEARCH_AGGRESSIVE_BIG;
            }

            // When the local player's unit is the attacker, the shake strength follows the hit
            // type: critical gives middle, final-strike critical gives high, and anything else
            // gives low. When the local unit is the victim instead, it shakes only if no own-hit
            // shake is already flagged and the attacker is close-range.
            if (COMMON_Type.IsMyChar(User.Instance.UserID, enemyActor.UserID, User.Instance.eRoomType, enemyActor.PlayData.BattleSlot))
            {
                if (type == HitType.CRITICAL)
                {
                    CameraBattle.Instance.GetCameraShake.Shaking(CameraShake.eShakingPower.MIDDLE, true, CameraShake.eShakeRot.Rot_X);
                }
                else if (type == HitType.eHitType_FinalStrikeCritical)
                {
                    CameraBattle.Instance.GetCameraShake.Shaking(CameraShake.eShakingPower.HIGH, true, CameraShake.eShakeRot.Rot_X);
                }
                else
                {
                    CameraBattle.Instance.GetCameraShake.Shaking(CameraShake.eShakingPower.LOW, true, CameraShake.eShakeRot.Rot_X);
                }
            }
            else if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot))
            {
                if (CameraBattle.Instance.GetCameraShake.HitMyChar)
                {

                }
                else if (enemyActor.PlayData.CharInfo.IsCloseRange())
                {
                    // 가까이 있을 경우 흔들기.
                    CameraBattle.Instance.GetCameraShake.Shaking(CameraShake.eShakingPower.MIDDLE, false, CameraShake.eShakeRot.Rot_X);
                }
            }

            // Critical hits spawn a pooled blood effect at this actor, tagged with its weapon type
            // plus "_HERO" for a leader.
            if (type == HitType.CRITICAL || type == HitType.eHitType_FinalStrikeCritical)
            {
                SFXEffect fx = EffectManager.Instance.GetEffectPool("FX_HIT_BLOOD_CRITICAL", 0f, true);
                if (fx != null)
                {
                    fx.baseData.Position = m_actor.Position;
                    EffectUtility.OnCallbak(fx);

                    string strWeapon = ActorManager.Instance.GetWeaponType(m_actor.PlayData.CharInfo.eWeaponType);

                    if (m_actor.PlayData.CharInfo.IsLeader())
                        strWeapon = MelreLix.StringBuilder.StringFormat("{0}{1}", strWeapon, "_HERO");

                    fx.SetWeapon(strWeapon);
                }
            }

            // The combo counter grows only for the local player's hits that are not misses.
            if (COMMON_Type.IsMyChar(User.Instance.UserID, enemyActor.UserID, User.Instance.eRoomType, enemyActor.PlayData.BattleSlot) && type != HitType.MISS)
            {
                ActorManager.Instance.GetUIBattle_Main.AddComboNum();
            }
        }

        // The damage motion plays only on a plain CRITICAL that leaves HP above 0. A final-strike
        // critical does not trigger it.
        if (m_actor.PlayData.HP > 0 && type == HitType.CRITICAL)
        {
            DamageMotion();
        }

        // Outside balloon rooms, the last attacker becomes this actor's attack target.
        if (User.Instance.eRoomType != eBattleRoomType.ROOM_TYPE_PVE_BALLOON)
        {
            // 몬스터가 공격을 받을 경우 공격한 타겟을 기준으로 공격을 실시함. 
            m_actor.PlayData.AttackActorID = srcActorID;
        }
    }
    #endregion
    #endregion [ Monobehavior ]
}
