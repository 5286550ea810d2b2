/*
 * Runs one battle actor's client-side behaviour as a state machine. SPUInit builds one
 * StateDelegate per eStateID from paired Enter/Update/Exit methods. ChangeState records the
 * previous and new ids and hands the switch to a StateProcessUnit, and _FixedUpdate, which must be
 * called from outside, ticks the current state. Enter methods unpack positional ValueType argument
 * lists, start CDelayTime timers, pick animations and move the Actor found in Awake. Animation
 * events and damage or HP calls arrive from outside and drive bullets, skill effects, camera
 * shakes and rim-light blinks. Movement states share TargetPosition, pathStack and the two
 * MoveForward overloads, which step toward a point each frame and snap onto it when the step would
 * overshoot.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using SPU.Plugins;
using Core.NavMeshPlus;

using MelreLix;
using foundation;
using ValtaNix;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.BATTLE;

/// <summary>
/// Awake caches the Actor on the same GameObject, and most methods use it without a null check, so
/// that component must be present before any state runs.
/// </summary>
public class MonoSPU : MonoBehaviour 
{
    /// <summary>
    /// Phases of the three-part problem animation that UpdateProblem advances: Start plays once,
    /// Continue fills the remaining duration, End plays out.
    /// </summary>
    private enum eStateAniType
    {
        Start,
        Continue,
        End,
    }

    /// <summary>
    /// ChangeState casts each delegate's int id back to this enum to fill StateID, which other code
    /// and IsPossibleRotateState compare against.
    /// </summary>
    public enum eStateID
    {
        NONE,
        STAY,
        ATTACK_STAY,
        NONTARGET_ATTACK,
        ATTACK,
        MOVETO,
        FORCEMOVE,
        DAMAGE,
        MOVEFOLLOW,
        CASTING,
        SKILL,
        PROBLEM,
        MOVETOSKILL,
        DIE,
        MOVETOBACK,
        PLAYANIMATION,
        ANI_MOTION,
        DASH,
        ANI_WARP,
        USERSKILL,
    }

    /// <summary>
    /// Slerp rate for _CharRotate: the per-frame blend fraction is this times Time.deltaTime,
    /// clamped to 1. At 60 fps that is about 0.17 of the remaining angle per frame; at 10 fps or
    /// slower the turn completes in a single frame.
    /// </summary>
    private readonly float ROTATE_SPEED  = 10.0f;
    /// <summary>
    /// Hit-effect scale that MakeEffectAndApply uses when the target's enemy kind compares at or
    /// above eEnemyKind.Boss.
    /// </summary>
    private readonly float SCALE_BOSS = 1.3f;

    #region User Data
    /// <summary>
    /// Holds the current state; created in SPUInit with Stay and then advanced only through
    /// ChangeState and _FixedUpdate.
    /// </summary>
    SPU.Plugins.StateProcessUnit _stateProcessingUnit;
    /// <summary>
    /// Serialized so the current state can be seen in the inspector; it matches the unit's state
    /// only because every switch goes through ChangeState.
    /// </summary>
    [SerializeField]
    private eStateID _eStateID;
    /// <summary>
    /// State that was active before the last ChangeState. EnterStay uses it to choose a longer
    /// blend after attacks, and EnterSkill uses it to skip redrawing an area that a cast has
    /// already drawn.
    /// </summary>
    private eStateID _ePreStateID;
    
    /// <summary>
    /// Problem sub-type set by EnterProblem. It is not reset when the state ends, and
    /// UpdateProblem, ExitProblem and IsPossibleRotateState branch on it.
    /// </summary>
    private StateType       _eStateType;
    private eStateAniType   _eStateAniType;

    /// <summary>
    /// Start, loop and end animations of the current problem state, read from the Enter argument
    /// list.
    /// </summary>
    private Char_Define.eCharAnimationType _eStateAnimation_Start;
    private Char_Define.eCharAnimationType _eStateAnimation_Continue;
    private Char_Define.eCharAnimationType _eStateAnimation_End;

    /// <summary>
    /// Total problem duration in seconds from the Enter arguments; the Continue phase gets what is
    /// left after the start and end clips.
    /// </summary>
    private float           _fStateAniTime;
    private TimesUtility.CDelayTime _cStateAniTime = new TimesUtility.CDelayTime();
    
    /// <summary>
    /// Escape counter for raid get-out problems. MAX comes from the Enter arguments and CUR is
    /// raised from outside through i32GetOutValue_CUR. UpdateProblem sends an awake request once
    /// CUR reaches MAX.
    /// </summary>
    private int             _i32GetOutValue_MAX;
    private int             _i32GetOutValue_CUR;

    /// <summary>
    /// Owning actor, cached in Awake and nulled in OnDestroy.
    /// </summary>
    private Actor m_actor;

    // 이동 타겟 Position
    public Vector3 TargetPosition;

    // Skill
    private short i16SkillIndex = -1;
    /// <summary>
    /// Skill resolved from i16SkillIndex by EnterSkill, EnterCasting or EnterAniMotion; ExitSkill
    /// reads it for area cleanup and the camera return.
    /// </summary>
    private Skill m_Skill;
    /// <summary>
    /// Id of the casting effect spawned in EnterSkill, which DeleteSkillEffect removes.
    /// </summary>
    private uint _skillFX_ID;
	/// <summary>
	/// Point the current skill aims at. AnimationEventFunc passes it to Skill.UseEffect when a hit
	/// event fires.
	/// </summary>
	private Vector3 skillTargetPos;

    // Attack
    private TimesUtility.CDelayTime _cAttackAniTime = new TimesUtility.CDelayTime();
    /// <summary>
    /// Safety timer set to the attack time plus one second. When it fires, the attack state returns
    /// to Stay even if nothing else has ended the attack.
    /// </summary>
    private TimesUtility.CDelayTime _cAttackLimitTime = new TimesUtility.CDelayTime();
    /// <summary>
    /// One-second delay after death before the cutout fade restarts; EnterDie leaves it unset for
    /// raid NPC enemies outside guild battles.
    /// </summary>
    private TimesUtility.CDelayTime _cdieTime = new TimesUtility.CDelayTime();

    // casting
    private TimesUtility.CDelayTime _cCastTime = new TimesUtility.CDelayTime();

    // animation play
    private TimesUtility.CDelayTime _cPlayAniTime = new TimesUtility.CDelayTime();

    // before casting
    private TimesUtility.CDelayTime _cBFCastingTime = new TimesUtility.CDelayTime();

    // Hit
    private TimesUtility.CDelayTime _cHitTime = new TimesUtility.CDelayTime();

    // Ani Motion
    private TimesUtility.CDelayTime _cAniMotionTime = new TimesUtility.CDelayTime();

    // move to
    public Stack<Vector3> pathStack = new Stack<Vector3>();

    // heartbeat
    private bool _bIsHeartBeatState = false;

    // rimlight
    private bool _bIsRimlightOn = false;

    // alram
    private bool _bIsWarningAlramOn = false;

    /// <summary>
    /// Set once UpdatePlayAni has queued a victory animation, so that animation is not queued a
    /// second time.
    /// </summary>
    private bool _isFinishVictory = false;

    /// <summary>
    /// Overhead effect for the current problem state. It is deleted when the problem ends, is
    /// replaced, or the actor dies.
    /// </summary>
    private SFXEffect _problemEffect;
    
    /// <summary>
    /// Skill that caused the current problem state; ExitProblem looks it up to play its end effect.
    /// </summary>
    private long _i64ProblemSkillUnique;

    /// <summary>
    /// Ground height saved before Airborne or Flying raises the actor; ExitProblem puts the actor
    /// back at this height.
    /// </summary>
    private float _currentCharPosY;

    // Dash
    private Vector3 _warpPos = Vector3.zero;
    /// <summary>
    /// Camera position saved by ZoomOut_CameraPos, from which ZoomIn_CameraPos computes the return
    /// position.
    /// </summary>
    private Vector3 _vOriCameraPos = Vector3.zero;
    // RootAni
    public Vector3 _v3KnockbackPos;
    /// <summary>
    /// Offset to the target captured when a dash or DASH_BULLET skill starts. The accelerating
    /// MoveForward divides the remaining distance by its length.
    /// </summary>
    private Vector3 m_vDistance = Vector3.zero;

    // Is Hit
    public bool IsHit = false;

    public Vector3 PickingPosition;

    // Animation Index
    Char_Define.eCharAnimationType m_AniType = Char_Define.eCharAnimationType.BStay1;
    /// <summary>
    /// Assigned from outside. The attack, skill and die paths call its CheckHitData, so it must be
    /// set before those states end.
    /// </summary>
    private NmAnimationEventFunction _animationEventFunction;

    // Attack Animation Index
    private byte m_AniNum;

    // Active SkillRootAni
    bool m_bActive_SkillRootAni = false;

    // 몹이 HIT당하면 일정 시간동안 다른 몹에 Effect를 기다림 
    public bool IsHitEffect;
    /// <summary>
    /// FOV read when _ZoomIn starts; _ZoomOut tweens back to it.
    /// </summary>
    private float _fOriFOV = 0f;
    /// <summary>
    /// Whether UpdateDie has restarted the cutout shader and entered the final fade.
    /// </summary>
    private bool _bIsCoutout = false;
    /// <summary>
    /// Time accumulated in UpdateDie that drives the shader cutoff value.
    /// </summary>
    private float _fTime = 0.0f;

    /// <summary>
    /// Cleared by ActionMonster to freeze the state machine; _FixedUpdate does nothing while it is
    /// false.
    /// </summary>
    private bool _isUpdate = true;
    /// <summary>
    /// Field of view that _ZoomIn tweens toward.
    /// </summary>
    private float _fZoomVal = 40f;

    #endregion

    #region External Accessor
    public eStateID StateID
    {
        get
        {
            return _eStateID;
        }
    }

    public eStateID PreStateID
    {
        get
        {
            return _ePreStateID;
        }
    }
    #endregion

    #region State
    /// <summary>
    /// Built once in SPUInit. Callers pass these to ChangeState, and the private setters keep
    /// outside code from swapping them.
    /// </summary>
    public SPU.Plugins.StateDelegate spuNone            { get; private set; }
    public SPU.Plugins.StateDelegate spuStay            { get; private set; }
    public SPU.Plugins.StateDelegate spuAttackStay      { get; private set; }
    public SPU.Plugins.StateDelegate spuNonTargetAttack { get; private set; }
    public SPU.Plugins.StateDelegate spuAttack          { get; private set; }
    public SPU.Plugins.StateDelegate spuDamage          { get; private set; }
    public SPU.Plugins.StateDelegate spuMoveTo          { get; private set; }
    public SPU.Plugins.StateDelegate spuForceMoveTo     { get; private set; }
    public SPU.Plugins.StateDelegate spuMoveSkill       { get; private set; }
    public SPU.Plugins.StateDelegate spuMoveFollow      { get; private set; }
    public SPU.Plugins.StateDelegate spuCasting         { get; private set; }
    public SPU.Plugins.StateDelegate spuSkill           { get; private set; }
    public SPU.Plugins.StateDelegate spuProblem         { get; private set; }
    public SPU.Plugins.StateDelegate spuDie             { get; private set; }
    public SPU.Plugins.StateDelegate spuMoveToBackPos   { get; private set; }
    public SPU.Plugins.StateDelegate spuPlayAni         { get; private set; }
    public SPU.Plugins.StateDelegate spuAniMotion       { get; private set; }
    public SPU.Plugins.StateDelegate spuDash            { get; private set; }
    public SPU.Plugins.StateDelegate spuAniWarp         { get; private set; }
    public SPU.Plugins.StateDelegate spuUserSkill       { get; private set; }
    #endregion

    #region External Accessor
    /// <summary>
    /// Escape type of the current problem; ExitProblem resets it to NONE.
    /// </summary>
    public Teldetec.COMMON.SkillGetOutType GetOutType  
    { 
        get 
        { 
            return _eGetOutType; 
        } 
    }
    
    /// <summary>
    /// Written from outside to count escape input. UpdateProblem compares it with the maximum set
    /// in EnterProblem.
    /// </summary>
    public int i32GetOutValue_CUR 
    { 
        get 
        { 
            return _i32GetOutValue_CUR; 
        } 

        set
        {
            _i32GetOutValue_CUR = value;
        }
    }

    /// <summary>
    /// Index of the skill most recently set by EnterSkill, EnterCasting or EnterUserSkill, or -1
    /// before any of them has run.
    /// </summary>
    public short UseSkillIndex
    {
        get
        {
            return i16SkillIndex;
        }
    }

    private Teldetec.COMMON.SkillGetOutType _eGetOutType = 0;
    public SFXEffect ProblemEffect
    {
        get
        {
            return _problemEffect;
        }

        set
        {
            _problemEffect = value;
        }
    }

    public long ProblemSkillUnique
    {
        get
        {
            return _i64ProblemSkillUnique;
        }
    }

    public NmAnimationEventFunction AnimationEventFunction
    {
        get
        {
            return _animationEventFunction;
        }

        set
        {
            _animationEventFunction = value;
        }
    }

    /// <summary>
    /// Target of a dash, and also the position ExitAniWarp moves the actor to.
    /// </summary>
    public Vector3 WarpPos
    {
        get
        {
            return _warpPos;
        }

        set
        {
            _warpPos = value;
        }
    }
    #endregion

    #region Basic Methods

    /// <summary>
    /// Caches the Actor and builds the states before any update, so ChangeState can be used as soon
    /// as the component exists.
    /// </summary>
    void Awake()
    {
        m_actor = base.gameObject.GetComponent<Actor>();
        SPUInit();
    }

    /// <summary>
    /// Clears the cached references so they do not outlive the component.
    /// </summary>
    void OnDestroy()
    {
        m_actor = null;
        m_Skill = null;
        _problemEffect = null;
    }

    #endregion

    #region SPU

    /// <summary>
    /// Pairs each id with its Enter, Update and Exit methods; Damage has only an Enter method. The
    /// unit starts in Stay, and _eStateID is set by hand because that start does not go through
    /// ChangeState.
    /// </summary>
    private void SPUInit()
    {
        spuNone             = new StateDelegate((int)eStateID.NONE, EnterNone,                      UpdateNone,                     ExitNone);
        spuStay             = new StateDelegate((int)eStateID.STAY, EnterStay,                      UpdateStay,                     ExitStay);
        spuAttackStay       = new StateDelegate((int)eStateID.ATTACK_STAY, EnterAttackStay,         UpdateAttackStay,               ExitAttackStay);
        spuNonTargetAttack  = new StateDelegate((int)eStateID.ATTACK, EnterNonTargetAttack,  UpdateNonTargetAttack,   ExitNonTargetAttack);
        spuAttack           = new StateDelegate((int)eStateID.ATTACK, EnterAttack,                  UpdateAttack,                   ExitAttack);
        spuDamage           = new StateDelegate((int)eStateID.DAMAGE, EnterDamage);

        spuMoveTo           = new StateDelegate((int)eStateID.MOVETO, EnterMoveTo,                  UpdateMoveTo,                   ExitMoveTo);
        spuForceMoveTo      = new StateDelegate((int)eStateID.FORCEMOVE, EnterForceMove,            UpdateForceMove,                ExitForceMove);
        spuMoveFollow       = new StateDelegate((int)eStateID.MOVEFOLLOW, EnterMoveFollow,          UpdateMoveFollow,               ExitMoveFollow);
        spuCasting          = new StateDelegate((int)eStateID.CASTING, EnterCasting,                UpdateCasting,                  ExitCasting);
        spuSkill            = new StateDelegate((int)eStateID.SKILL, EnterSkill,                    UpdateSkill,                    ExitSkill);
        spuProblem          = new StateDelegate((int)eStateID.PROBLEM, EnterProblem,                UpdateProblem,                  ExitProblem);
        spuDie              = new StateDelegate((int)eStateID.DIE, EnterDie,                        UpdateDie,                      ExitDie);
        spuMoveSkill        = new StateDelegate((int)eStateID.MOVETOSKILL, EnterMoveSKill,          UpdateMoveSkill,                ExitMoveSKill);
        spuMoveToBackPos    = new StateDelegate((int)eStateID.MOVETOBACK,  EnterBackMoveTo,         UpdateBackMoveTo,               ExitBackMoveTo);
        spuPlayAni          = new StateDelegate((int)eStateID.PLAYANIMATION,  EnterPlayAni,         UpdatePlayAni,                  ExitPlayAni);
        spuAniMotion        = new StateDelegate((int)eStateID.ANI_MOTION, EnterAniMotion,           UpdateAniMotion,                ExitAniMotion);
        spuDash             = new StateDelegate((int)eStateID.DASH, EnterDash,                      UpdateDash,                     ExitDash);
        spuAniWarp          = new StateDelegate((int)eStateID.ANI_WARP, EnterAniWarp,               UpdateAniWarp,                  ExitAniWarp);
        spuUserSkill        = new StateDelegate((int)eStateID.USERSKILL, EnterUserSkill,            UpdateUserSkill,                ExitUserSkill);
		

        _stateProcessingUnit = new StateProcessUnit(spuStay);   // 초기 State를 넣어준다
        _eStateID = eStateID.STAY;
    }
    
    /// <summary>
    /// Every state switch should go through here so that StateID and PreStateID stay in step with
    /// the unit. The ids are updated before the unit switches, so Enter and Exit callbacks already
    /// see the new StateID. The argument list is passed through unchanged, and each Enter method
    /// unboxes its elements by position. Each element must be boxed as exactly the type that Enter
    /// casts to, or the unboxing throws an InvalidCastException.
    /// </summary>
    public void ChangeState(StateDelegate state, params ValueType[] lists)
    {
        // While dashing, any switch except one to Stay is dropped without notice, so moves or
        // attacks cannot cut a dash short. UpdateDash ends the dash by switching to Stay.
        if( _eStateID == eStateID.DASH && state.StateID != (int)eStateID.STAY )
        {
            return;
        }

        _ePreStateID = _eStateID;
        _eStateID = (eStateID)state.StateID;
        _stateProcessingUnit.ChageState(state, lists);
    }

    /// <summary>
    /// Ticks the current state's Update. Unity does not call this by itself, because the name
    /// differs from FixedUpdate.
    /// </summary>
    public void _FixedUpdate()
    {
        if (_isUpdate == false)
            return;

        _stateProcessingUnit.Update();
    }

    #endregion

    #region Character Rotate

    /// <summary>
    /// Turns gradually toward a horizontal direction. A zero vector is ignored because LookRotation
    /// has no defined facing for it.
    /// </summary>
    public void _CharRotate( Vector3 vMoveDir )
	{
        if( vMoveDir == Vector3.zero ) { return; }
		Quaternion targetRotation = Quaternion.LookRotation( vMoveDir );		
		transform.rotation = Quaternion.Slerp( transform.rotation, targetRotation, Mathf.Clamp01( ROTATE_SPEED * Time.deltaTime ) );
	}

	public Quaternion GetRotate()
	{
		return transform.rotation;
	}

    public void SetRotate(Quaternion _rotation)
    {
        transform.rotation = _rotation;
    }

	#endregion

	#region AnimationEventFunction
    // 애니에니션 재생시 이벤트함수 호출
    // list[0]: 이벤트 타입
    // list[1]: 이벤트 타입별 데이터   
    public void AnimationEventFunc(Char_Define.eCharAnimationEventType eEventType, object obj)
    {
        // Animation events are ignored entirely while the battle room is in its escape scene.
        if (User.Instance.EventScene == eBattleRoomEventScene.ESCAPE)
            return;

        // 공격 시에만 HIT데이터/스킬데이터 전달
        if (eEventType == Char_Define.eCharAnimationEventType.HIT0 || eEventType == Char_Define.eCharAnimationEventType.HIT1 || eEventType == Char_Define.eCharAnimationEventType.HIT2)
        {
            // The three hit events share one path: ranged normal attacks send a bullet event, and
            // skill animations fire the skill's effect.
            if (m_actor == null)
                return;

            if (m_actor.PlayData == null)
                return;

            // Only ranged characters in the ATTACK state send a bullet event; close-range
            // characters send nothing here.
            if (m_actor.PlayData.CharInfo.IsCloseRange() == false && StateID == eStateID.ATTACK)
            {
                HitType hitType = 0;
                
                // Characters with the IS_NARELDRAKE attribute send a STRONG hit when the current
                // attack animation number is 3; every other case sends hit type 0.
                if (m_actor.PlayData.CharInfo != null && m_actor.PlayData.CharInfo.IsCharAtb((long)CHAR_ATB.IS_NARELDRAKE))
                {
                    if (m_AniNum == 3)
                    {
                        hitType = HitType.STRONG;
                    }
                }

                // The event object comes from a shared pool. It is filled with the bullet unique,
                // this actor, the battle room and the hit type before it is sent.
                EPUEventBullet epuEventBullet = Core.Memory.ObjectPools.Acquire<EPUEventBullet>();
                epuEventBullet.Set(m_actor.PlayData.CharInfo.siBulletUnique, m_actor.CharUnique, 0, User.Instance.BattleRoomUnique, 0.0f, hitType);
                epuEventBullet.SendEvent();
            }

            // 스킬 시전
            if (StateID == eStateID.SKILL)
            {
                // Bullet and field skill types are skipped here. Every other skill fires its
                // effect at skillTargetPos on each hit event while in SKILL.
                Skill skill = m_actor.SkillMgr.GetSkillByIndex(i16SkillIndex);
                // 레이드 스킬에서 스킬 생성은 애니메이션 이벤트에서 직접 호출합니다. 
                if (skill != null 
                    && skill.GetSkillType() != SkillType.SKILLBULLET
                    && skill.GetSkillType() != SkillType.SKILLBULLET_HIT4
                    && skill.GetSkillType() != SkillType.BUFF_FIELD
                    && skill.GetSkillType() != SkillType.DEBUFF_FIELD
                   )
                {
                    skill.UseEffect(skillTargetPos);
                }
            }
        }
		
        else if (eEventType == Char_Define.eCharAnimationEventType.HIT4)
        {
			// HIT4 carries resolved skill hit data, so the object must be a SKILL_HIT_DATA or the
			// cast throws. Nothing happens if the target actor or the skill can no longer be
			// found.
			SKILL_HIT_DATA data = (SKILL_HIT_DATA)obj;
			Actor targetActor = ActorManager.Instance.GetActor(data.TargetUnique);


			if (targetActor == null)
				return;

			Skill skill = m_actor.SkillMgr.GetSkillByUnique(data.SkillUnique);
			if (skill == null)
				return;

			skill.ApplyEffect(data.TargetUnique, Vector3.zero);

			// Heals are negated before they are passed on as damage; for example, a 300 heal
			// becomes -300.
			if (data.hitType == HitType.HEAL)
			{
				data.Damage *= -1;
			}
            
            // A target with its own MonoSPU gets the hit and the server HP applied directly.
            // Otherwise the hit is packed into a User.DATA record and handed to the user object.
            if (targetActor.MonoSPU != null)
            {
                // 타격
                targetActor.MonoSPU.SetSKillHit(data.Unique, data.SkillUnique, data.Damage, data.hitType);

                // HP(몬스터쪽)
                targetActor.MonoSPU.SetHP(true, data.HP, data.hitType); // 공격에 대한 이펙트와 빨간색 연출에 대한 부분
            }
            else
            {
                User.DATA data1;
                data1 = new User.DATA();
                data1.ActorUnique = data.Unique;
                data1.TargetUnique = data.TargetUnique;
                data1.Damage = data.Damage;
                data1.HitType = data.hitType;
                User.Instance.SetCheck_MonoSPU_NullDamage(data1, true);
            }
        }

		#region USE_ACTOR_HIT4
        // 레이드 몬스터의 스킬 - 몹스킬 생성이벤트 함수 호출
        else if (eEventType == Char_Define.eCharAnimationEventType.USE_ACTOR_HIT4)
        {
            // Honoured only during SKILL. It also clears IsHit, which EnterSkill set when the
            // skill began.
            if (StateID != eStateID.SKILL)
                return;

            IsHit = false;
			
			// Uses the same filter as the hit events plus the follow-actor, move and action field
			// types, so those skills are not fired from this event.
			Skill skill = m_actor.SkillMgr.GetSkillByIndex(i16SkillIndex);
            // 레이드 스킬에서 스킬 생성은 애니메이션 이벤트에서 직접 호출합니다. 
			if (skill != null 
				&& skill.GetSkillType() != SkillType.SKILLBULLET
				&& skill.GetSkillType() != SkillType.SKILLBULLET_HIT4
				&& skill.GetSkillType() != SkillType.BUFF_FIELD
				&& skill.GetSkillType() != SkillType.DEBUFF_FIELD
                && skill.GetSkillType() != SkillType.BUFF_FIELD_FOLLOWACTOR
                && skill.GetSkillType() != SkillType.DEBUFF_FIELD_FOLLOWACTOR
                && skill.GetSkillType() != SkillType.DEBUFF_FIELD_MOVE
                && skill.GetSkillType() != SkillType.DEBUFF_FIELD_ACTION
           )
			{
				skill.UseEffect(skillTargetPos);
			}
        }
		#endregion

        #region Culling
        else if (eEventType == Char_Define.eCharAnimationEventType.AlwaysCull)
        {
            // Keeps the animator running while off screen; the UpdateCull event puts back
            // transform culling.
            if (m_actor != null && m_actor.animator != null)
            {
                m_actor.animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            }
        }
        else if (eEventType == Char_Define.eCharAnimationEventType.UpdateCull)
        {
            if (m_actor != null && m_actor.animator != null)
            {
                m_actor.animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            }
        }
        #endregion
    }
    #endregion
	
	#region Damage

    /// <summary>
    /// Applies a normal-attack hit from srcActorID to this actor. It plays the hit effect, blinks,
    /// applies damage, shakes the camera according to whose character is involved, adds a critical
    /// effect and counts a combo. If the source actor is gone, only AttackActorID is recorded.
    /// </summary>
    public void SetDamage(long srcActorID, double fDamage, HitType type)
	{
        Actor actor = ActorManager.Instance.GetActor(srcActorID);
        if (actor != null)
        {
            if (actor.PlayData.CharInfo.IsCloseRange() == false)
            {
                // Ranged attackers use the hit effect named by their bullet table row; close-range
                // attackers use the default red hit.
                NrTableBulletInfo bulletInfo = NrTSingleton<TableBulletInfo>.Instance.Get(actor.PlayData.CharInfo.siBulletUnique);
                if (bulletInfo != null)
                {
                    MakeEffectAndApply(actor, m_actor, bulletInfo.strHit);
                }
            }
            else
            {
                MakeEffectAndApply(actor, m_actor, "FX_HIT_DEFAULT_RED");
            }

            _BlinkEffect();
            m_actor.PlayData.SetDamage(fDamage, type);

			// When the attacker is the user's character, the shake grows with the hit type: LOW,
			// MIDDLE for critical, HIGH for strong. When only the victim is the user's, a MIDDLE
			// shake plays for close-range hits unless the camera already has HitMyChar set.
			if (COMMON_Type.IsMyChar(User.Instance.UserID, actor.UserID, User.Instance.eRoomType, actor.PlayData.BattleSlot) == true)
			{
				if (type == HitType.CRITICAL)
				{
					CameraBattle.Instance.GetCameraShake.Shaking(CameraShake.eShakingPower.MIDDLE, true, CameraShake.eShakeRot.Rot_X);
				}
				else if (type == HitType.STRONG)
				{
					CameraBattle.Instance.GetCameraShake.Shaking(CameraShake.eShakingPower.HIGH, true, CameraShake.eShakeRot.Rot_X);
				}
				else
				{
					CameraBattle.Instance.GetCameraShake.Shaking(CameraShake.eShakingPower.LOW, true, CameraShake.eShakeRot.Rot_X);
				}
			}
			else if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true)
			{
                if (CameraBattle.Instance.GetCameraShake.HitMyChar == false && actor.PlayData.CharInfo.IsCloseRange() == true)
                {
                    CameraBattle.Instance.GetCameraShake.Shaking(CameraShake.eShakingPower.MIDDLE, false, CameraShake.eShakeRot.Rot_X);
                }
			}

            // Critical and strong hits add a blood effect at the victim with a weapon-specific
            // variant. A leader's weapon string gets the _HERO suffix, so a type X becomes X_HERO.
            if (type == HitType.CRITICAL || type == HitType.STRONG)
			{
				// 크리티컬이펙트
				SFXEffect effect = EffectManager.Instance.GetEffectPool("FX_HIT_BLOOD_CRITICAL", 0f, true);
				if (effect != null)
				{
					effect.baseData.Position = m_actor.Position;
					EffectUtility.OnCallbak(effect);

					// 무기타입 추가
					string weapon = ActorManager.Instance.GetWeaponType(m_actor.PlayData.CharInfo.eWeaponType);
					if (m_actor.PlayData.CharInfo.IsLeader() == true)
						weapon = StringBuilder.StringFormat("{0}{1}", weapon, "_HERO");
					effect.SetWeapon(weapon);
				}
			}

            if (COMMON_Type.IsMyChar(User.Instance.UserID, actor.UserID, User.Instance.eRoomType, actor.PlayData.BattleSlot) == true)
            {
                // Misses do not add to the combo counter.
                if (type != HitType.MISS)
                {
                    ActorManager.Instance.GetUIBattle_Main.AddComboNum();
                }
            }
        }

        // 가해자에 유니크정보 보관
        m_actor.PlayData.AttackActorID = srcActorID;
	}

    /// <summary>
    /// Applies damage that has no source: always an ATTACK hit, with a blink and a MIDDLE camera
    /// shake.
    /// </summary>
    public void DefenseDamage(float damage)
    {
        m_actor.PlayData.SetDamage(damage, HitType.ATTACK);
        _BlinkEffect();

        CameraBattle.Instance.GetCameraShake.Shaking(CameraShake.eShakingPower.MIDDLE, false, CameraShake.eShakeRot.Rot_X);
    }

    /// <summary>
    /// With bServerHp set, fHP is taken as the new HP. Otherwise fHP is subtracted from the current
    /// HP and the result is capped at MAX_HP. For example, with HP 500 and MAX 600, fHP 120 gives
    /// 380, and fHP -200 gives 700, which is capped to 600.
    /// </summary>
    public void SetHP(bool bServerHp, double fHP,  HitType hitType = HitType.ATTACK)
    {
        double dHp = 0.0;

        if (!bServerHp)
        {
            dHp = m_actor.PlayData.HP - fHP;
            if (dHp >= m_actor.PlayData.MAX_HP)
            {
                dHp = m_actor.PlayData.MAX_HP;
            }
        }
        else
        {
            dHp = fHP;
        }

        // In PVP rooms this path never sets HP below 10. SetDie goes around the floor by writing
        // -1 straight to the play data.
        if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_PVP && dHp <= 10.0f)
        {
            dHp = 10.0f;
        }

        m_actor.PlayData.SetHP(dHp, hitType);
        
        // For the user's own character, a running low-HP alarm stops once HP is back above the 20%
        // threshold while fighting. WarningAlramHP also starts the alarm when HP is at or below
        // that threshold, so this one check can start it or stop it.
        if (m_actor.UserID == User.Instance.UserID && COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot))
        {
            if (m_actor.PlayData.IsFighting == true
                && WarningAlramHP() == false
                && _bIsWarningAlramOn == true)
            {
                this.CancelInvoke("WarningAlramOn");
                _bIsWarningAlramOn = false;
            }
        }
    }
    
	/// <summary>
	/// Forces HP to -1, then enters Die only if HP reads zero or less and the state is not already
	/// Die or None.
	/// </summary>
	public void SetDie()
	{
		m_actor.PlayData.SetHP(-1, HitType.ATTACK);

        if( m_actor.PlayData.HP <= 0d )
        {
            if (_eStateID != eStateID.DIE && _eStateID != eStateID.NONE)
            {
                ChangeState(spuDie);
            }
        }
	}

    /// <summary>
    /// Applies a skill hit. Damage is applied even when the source actor is gone, but blink, combo
    /// and camera shake all need the source. The blink shows only on actors outside the user's side
    /// that were hit by the user's own character.
    /// </summary>
    public void SetSKillHit(long srcActorID, long skillUnique, double fDamage, HitType type)
    {
        if (m_actor == null)
            return;

        Actor actor = ActorManager.Instance.GetActor(srcActorID);
        m_actor.PlayData.SetDamage( fDamage, type, false );

        if (actor != null)
        {
            if (m_actor.AllyType != User.Instance.MyAllyType && COMMON_Type.IsMyChar(User.Instance.UserID, actor.UserID, User.Instance.eRoomType, actor.PlayData.BattleSlot) == true)
            {
                _BlinkEffect();
            }

            // Heals and misses do not count toward the combo. Shake power and axis come from the
            // skill table, and a power of NONE means no shake.
            if (COMMON_Type.IsMyChar(User.Instance.UserID, actor.UserID, User.Instance.eRoomType, actor.PlayData.BattleSlot) == true)
            {
                if (type != HitType.HEAL && type != HitType.MISS)
                {
                    ActorManager.Instance.GetUIBattle_Main.AddComboNum();
                }

                // 카메라 흔들림
                NrTableBattle_Skill_Info skillInfo = NrTSingleton<TableBattle_Skill_Info>.Instance.Get(skillUnique);
                if (skillInfo != null && skillInfo.eCameraShakePower != CameraShake.eShakingPower.NONE)
                {
                    CameraShake.eShakingPower power = CameraShake.eShakingPower.LOW;
                    CameraShake.eShakeRot rot = CameraShake.eShakeRot.Rot_X;

                    power = skillInfo.eCameraShakePower;
                    rot = skillInfo.eCameraShakeRot;

                    CameraBattle.Instance.GetCameraShake.Shaking(power, false, rot);
                }
            }
        }
    }

	#endregion

    #region Create Bullet (For Party Tag3 Skill Call)

    /// <summary>
    /// Fires this actor's own bullet type at nTargetID, with a null target if that actor is not
    /// found. The bullet's effect gets the weapon variant, with _HERO added for leaders.
    /// </summary>
    public void CreateBullet(int nBulletIndex, int nTargetID, double damage, Teldetec.COMMON.HitType hitType)
    {
        var bullet = default(Bullet);

        var targetActor = ActorManager.Instance.GetActor(nTargetID);
        if (targetActor != null)
        {
            bullet = BulletManager.Instance.CreateBullet(m_actor.PlayData.CharInfo.siBulletUnique, m_actor, targetActor, damage, hitType);
        }
        else
        {
            bullet = BulletManager.Instance.CreateBullet(m_actor.PlayData.CharInfo.siBulletUnique, m_actor, null, damage, hitType);
        }

        if (bullet == null)
        {
            return;
        }

        string weapon = ActorManager.Instance.GetWeaponType(m_actor.PlayData.CharInfo.eWeaponType);
        if (m_actor.PlayData.CharInfo.IsLeader() == true)
        {
            weapon = StringBuilder.StringFormat("{0}{1}", weapon, "_HERO");
        }
        bullet.Effect.SetWeapon(weapon);
    }
    #endregion

    public double GetHP()
    {
        return m_actor.PlayData.GetHP();
    }

    #region Move
    #region Navigation Event

    /// <summary>
    /// Navigation callback for a blocked agent; it switches this actor's grid obstacle on.
    /// </summary>
    private void SetCallbackBlock(NavGridAgent navAgent)
    {
        m_actor.navGridObs.EnableObstacle(true);
    }

    private void SetCallbackDetourStart(NavGridAgent navAgent)
    {
    }

    private void SetCallbackFail(NavGridAgent navAgent)
    {
    }

    #endregion

    #endregion

	#region HitEffect

	/// <summary>
	/// Marks this actor as showing a hit effect for fTime seconds, and a delayed Invoke clears the
	/// flag. Repeated calls schedule more clears, so the earliest one wins.
	/// </summary>
	public void HitEffect(float fTime)
	{
		IsHitEffect = true;
		base.Invoke("_InvokeHitEffect", fTime);
	}

	void _InvokeHitEffect()
	{
		IsHitEffect = false;
	}

    #endregion

    #region Actor Effect
    // 모니터 출력이펙트 생성
    private void MakeEffectAndApply(Actor srcActor, Actor targetActor, string effectCode)
    {
        // Takes a pooled effect, places it on the target, scales it for bosses and applies the
        // source's weapon variant. Nothing happens if the pool returns null.
        SFXEffect effect = EffectManager.Instance.GetEffectPool(effectCode, 0f, true);

        if (effect != null)
		{
			// For this one boss kind, the effect goes on the target point chosen from the
			// attacker's position and TargetPointIndex instead of on the actor's origin.
			if (targetActor.PlayData.CharInfo.eEnemyKind == eEnemyKind.BOSS_CREATURE_VALKYRIE3)
			{
				effect.baseData.Position = targetActor.GetTargetPoint(srcActor.Position, srcActor.TargetPointIndex);
			}
			else
			{
				effect.baseData.Position = targetActor.Position;
			}

			// 보스이이펙트크기조절
			float scale = 1.0f;
			// Relies on the enemy-kind ordering: every kind at or above Boss gets the 1.3 scale,
			// and all others get 1.0.
			if (targetActor.PlayData.CharInfo.eEnemyKind >= eEnemyKind.Boss)
			{
				scale = SCALE_BOSS;
			}
			effect.baseData.EffectInfo.fScale = scale;

            EffectUtility.OnCallbak(effect);
            string weapon = ActorManager.Instance.GetWeaponType(srcActor.PlayData.CharInfo.eWeaponType);
            if (srcActor.PlayData.CharInfo.IsLeader() == true)
                weapon = StringBuilder.StringFormat("{0}{1}", weapon, "_HERO");
            effect.SetWeapon(weapon);
            // In raids, an enemy target is flagged through HitEffect for the effect's lifetime.
            if (User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_RAID) == true && targetActor.PlayData.CharInfo.eChartype == eCharType.Enemy)
            {
                targetActor.MonoSPU.HitEffect(effect.baseData.EffectInfo.fLifeTime);
            }

		}
    }

	/// <summary>
	/// Spawns the coin effect at the actor with unit scale, whatever the item type.
	/// </summary>
	void _DropEffect(eDropItemType item)
	{
		string itemEffCode = "ETC_ITEM_COIN";

		SFXEffect effect = EffectManager.Instance.GetEffectPool(itemEffCode, 0f, true);
		if (effect != null)
		{
            effect.transform.position = m_actor.Position;
            effect.transform.localScale = Vector3.one;
		}
	}

    /// <summary>
    /// Places an effect at the position stored in its base data, with unit scale.
    /// </summary>
    private void _DropEffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.position = sfxEffect.baseData.Position;
        sfxEffect.transform.localScale = Vector3.one;
    }

	/// <summary>
	/// Removes the casting effect whose id EnterSkill recorded.
	/// </summary>
	public void DeleteSkillEffect()
	{
		EffectManager.Instance.RemoveEffect(_skillFX_ID);
	}

    #endregion

    #region MoveToDirectional-velocity
    /// <summary>
    /// Moves straight toward targetPos at speed units per second for this frame. dist is the
    /// squared remaining distance minus the squared step; below zero the step would overshoot, so
    /// the actor is placed on the target. Example: 1 unit away, speed 5, deltaTime 0.02 gives a
    /// step of 0.1 and dist 0.99, so the actor advances 0.1. From 0.05 away, the same step gives
    /// 0.0025 - 0.01 &lt; 0, so it snaps. Zero or negative speed does nothing.
    /// </summary>
    private void MoveForward(Vector3 targetPos, float speed)
    {
        if (speed <= 0)
        {
            return;
        }

        // 최단 거리 이동
        Vector3 vDistance = targetPos - m_actor.Position;
        Vector3 v3Normalized = vDistance;

        v3Normalized.Normalize();
        v3Normalized *= speed * Time.deltaTime;
        
        Vector3 newPos = m_actor.Position + v3Normalized;
        Vector3 newDistance = m_actor.Position - newPos;

        float dist = (vDistance.sqrMagnitude - newDistance.sqrMagnitude);
       
        Point gridpos, alignGridPos;

        // 목표 지점 도착
        if (dist < 0)
        {
            // On a server-driven field, characters that are not the user's take their height from
            // the nav grid cell under the point; the user's own character keeps the height it was
            // given.
            if (Core.EMN_Framework.EMN_Field.bServer_Field && COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == false)
            {
                if( NavGridMain.GetCridCoord(targetPos, out gridpos) )
                {
                    targetPos.y = NavGridMain.GetWorldPositionY( (int) gridpos.x, (int) gridpos.y );
                }
            }

            m_actor.Position = targetPos;
        }
        else
        {
            if (Core.EMN_Framework.EMN_Field.bServer_Field && COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == false)
            {
                if( NavGridMain.GetCridCoord(newPos, out alignGridPos) )
                {
                    newPos.y = NavGridMain.GetWorldPositionY( (int) alignGridPos.x, (int) alignGridPos.y );
                }
            }
            m_actor.Position = newPos;
        }
    }

	/// <summary>
	/// Accelerating variant used by dashes. The base speed gains (remaining / initial distance) ×
	/// fAcceleration × 1.5, so the move is fastest at the start and eases toward the base speed on
	/// arrival. Example: starting 10 away with speed 8 and acceleration 8, speed is 8 + 12 = 20 at
	/// 10 away and 8 + 6 = 14 at 5 away. vDistance must be the offset captured when the move began.
	/// </summary>
	private void MoveForward(Vector3 targetPos, float speed, float fAcceleration, Vector3 vDistance)
	{
		if (speed <= 0.0f)
		{
			return;
		}

		// 가속도 사용 (과속시 벽뚫고 튀어나감)
        Vector3 target = targetPos - m_actor.Position;

		float factor = target.magnitude / vDistance.magnitude;
		factor = factor * fAcceleration * 1.5f;
		speed += factor;

		Vector3 v3Normalized = target;
		v3Normalized.Normalize();
		v3Normalized = v3Normalized * speed * Time.deltaTime;

		Vector3 newPos = m_actor.Position + v3Normalized;
		Vector3 newDistance = m_actor.Position - newPos;

		// Same overshoot test as the plain overload: the actor snaps to the target when the step
		// is longer than what remains.
		float dist = (target.sqrMagnitude - newDistance.sqrMagnitude);

		Point gridpos, alignGridPos;

		// 목표 지점 도착
		if (dist < 0)
		{
			if (Core.EMN_Framework.EMN_Field.bServer_Field && COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == false)
			{
                if( NavGridMain.GetCridCoord(  targetPos, out gridpos ) )
                {
                    targetPos.y = NavGridMain.GetWorldPositionY((int)gridpos.x, (int)gridpos.y);
                }
			}

			m_actor.Position = targetPos;
		}
		else
		{
			if (Core.EMN_Framework.EMN_Field.bServer_Field && COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == false)
			{
                if( NavGridMain.GetCridCoord( newPos, out alignGridPos ) )
                {
                    newPos.y = NavGridMain.GetWorldPositionY((int)alignGridPos.x, (int)alignGridPos.y);
				}
			}

			m_actor.Position = newPos;
		}
	}
    #endregion

    #region Buf/Debuff RimLight
    // 공격/피격 등에 대한 빨간4색 output rim으로 몸체의 색을 변경
    private void _BlinkEffect()
    {
        // Starts the rim toggle only while the rim is off: the first call comes after 0.01 s and
        // repeats every 0.2 s. RimLightOn cancels the repeat on its second call unless the
        // heartbeat flag is set, so one blink lasts about 0.2 s.
        if (_bIsRimlightOn == false)
        {
            InvokeRepeating("RimLightOn", 0.01f, 0.2f);
        }
    }

    /// <summary>
    /// Each call flips the rim. On uses the hit colour and power. Off restores the default, or in
    /// PVP the alert colour for actors not on the user's side. Repeating stops when the rim goes
    /// off and no heartbeat is active.
    /// </summary>
    private void RimLightOn ()
    {
        _bIsRimlightOn = !_bIsRimlightOn;

        Color rimColor = m_actor.PlayData.CharInfo.colorDefaultRim;
        float rimPowder = m_actor.PlayData.CharInfo.fDefaultRimPower;

        if (_bIsRimlightOn == true)
        {
            rimColor = m_actor.PlayData.CharInfo.colorShotRim;
            rimPowder = ShaderUtility.RIM_POWER_HIT;
        }
        else if (User.Instance.IsBattlePVP() == true || User.Instance.IsBattlePVP_Practice() == true)
        {
            if (User.Instance.MyAllyType != m_actor.AllyType)
            {
                rimColor = ShaderUtility.RIM_COLOR_ARLET;
                rimPowder = ShaderUtility.RIM_POWER_HIT;
            }
        }

        m_actor.SetRimLight(_bIsRimlightOn, rimColor, rimPowder);

        if (_bIsHeartBeatState == false && _bIsRimlightOn == false)
        {
            CancelInvoke("RimLightOn");
        }
    }

    /// <summary>
    /// Stops any blink and restores the default rim at once. It also clears the heartbeat flag, so
    /// nothing restarts the repeat.
    /// </summary>
    public void RimLightOff()
    {
        CancelInvoke("RimLightOn");
        m_actor.SetRimLight(false, m_actor.PlayData.CharInfo.colorDefaultRim, m_actor.PlayData.CharInfo.fDefaultRimPower);
        _bIsHeartBeatState = false;
    }
    #endregion

    #region Low HP Alarm
    // 로우HP시 알람 연출
    public void WarningAlramOn()
    {
        // Called every 2 s by the repeat that WarningAlramInvokeStart starts; each call triggers
        // the screen warning once.
        ScreenUtility.SetWarningAlramInvoking();
    }

    /// <summary>
    /// Cancels the repeat only if this component started it; the flag is cleared in either case.
    /// </summary>
    public void WarningAlramOff()
    {
        if (_bIsWarningAlramOn == true)
        {
            CancelInvoke("WarningAlramOn");
        }

        _bIsWarningAlramOn = false;
    }

    /// <summary>
    /// A second call while the alarm is running does nothing, so at most one repeat is active.
    /// </summary>
    public void WarningAlramInvokeStart()
    {
        if (_bIsWarningAlramOn == false)
        {
            InvokeRepeating( "WarningAlramOn", 0.01f, 2.0f );
            _bIsWarningAlramOn = true;
        }
    }
    
    /// <summary>
    /// Starts the alarm and returns true when HP is at or below 20% of MAX_HP, for example 150 of
    /// 1000 = 0.15. Above that it returns false and stops nothing.
    /// </summary>
    public bool WarningAlramHP()
    {
        if (m_actor.PlayData.HP / m_actor.PlayData.MAX_HP <= 0.2f)
        {
            WarningAlramInvokeStart();
            return true;
        }

        return false;
    }
    #endregion

    // Current Monster Type Function
    private void _ChekActorKindIsBoss()
    {

    }

	#region DropItemTake Alram
	/// <summary>
	/// Applies a fixed highlight colour to the whole model, then restores the default rim 0.03 s
	/// later.
	/// </summary>
	public void TakeDropItemAlram()
	{
		Color rimColor = ShaderUtility.NewHSV(255, 164, 0);
		ShaderUtility.SetShaderPropertySelectColor(m_actor.Root3DGameObject, rimColor, 1.5f, true);
		Invoke("_OffTakeDropItemAlram", 0.03f);
	}

	private void _OffTakeDropItemAlram()
	{
		m_actor.SetRimLight(false, m_actor.PlayData.CharInfo.colorDefaultRim, m_actor.PlayData.CharInfo.fDefaultRimPower);
	}
	#endregion

    #region Cursor Action
    /// <summary>
    /// True only when the skill at i16SkillIndex exists and its target type is NOW_CHARPOS or
    /// ONLY_MYSELF. It is false for index -1 or a missing skill.
    /// </summary>
    public bool IsTouchSkill()
    {
        bool isTouch = false;
        Skill skill = m_actor.SkillMgr.GetSkillByIndex(i16SkillIndex);

        if (skill != null)
        {
            if (skill.Skill_Info.eTargetType == TargetType.NOW_CHARPOS || skill.Skill_Info.eTargetType == TargetType.ONLY_MYSELF)
            {
                isTouch = true;
            }
        }

        return isTouch;
    }
    #endregion

    #region Die
    /// <summary>
    /// Enables or disables this actor's skills, its collider and, on revival, its name label. When
    /// this is the focused character and the sub actor is dead, the user's user skills with a valid
    /// unique follow as well. On revival, the user's own character becomes the portrait actor.
    /// </summary>
    public void SetLiveOrDie(bool bLive)
    {
        var uiCharacters = ActorManager.Instance.GetUICharacters;

        // 자신의 스킬 제외 전체 비/활성화
        bool ActiveType = bLive;

        m_actor.PlayData.SetLiveOrDie(bLive);

        Skill skill = null;
        // Skill slots 0 to 19 are checked, and empty slots, which return null, are skipped.
        for (short i = 0; i < 20; ++i)
        {
            skill = m_actor.SkillMgr.GetSkillByIndex(i);
            if (skill != null)
            {
                skill.SetLiveOrDie(ActiveType);
            }
        }

        if (User.Instance.FocusUnique == m_actor.CharUnique)
        {
            // 자신이 주력이면, SubAtor의 UserSkill 렌더링 상태를 변경 시켜준다.
            if (uiCharacters.IsDieSubActor() == true)
            {
                UserSkill userSkill = null;
                for (short i = 0; i < 3; ++i)
                {
                    userSkill = User.Instance.m_UserSkillManager.GetUserSkill(i);
                    if (userSkill != null)
                    {
                        if (userSkill.Skill_Unique >= 0)
                        {
                            userSkill.SetLiveOrDie(ActiveType);
                        }
                    }
                }
            }
        }

        m_actor.GetCapsuleCollider().enabled = bLive;

        // The label is only switched on here; EnterDie clears the name separately.
        if (m_actor.PlayData.uiName != null && bLive)
        {
            NGUITools.SetActive(m_actor.PlayData.uiName.gameObject, bLive);
        }

        if (bLive)
        {
            if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true)
            {
                GroupCenter.Instance.ChangePortraitActor(m_actor.CharUnique);
            }
        }
    }
    #endregion

    #region QST_MESSAGE

    /// <summary>
    /// True while an attack's hit timer is running, that is, from entering the attack until its hit
    /// moment.
    /// </summary>
    public bool IsAttack()
    {
        return _cHitTime.isPlay();
    }

    #endregion



	#region Check Skill Windup

    /// <summary>
    /// Whether this actor may turn now. Problem states block turning except for Silence and
    /// Cognition. Skill, dash, user skill and follow-move always block it. The attack states block
    /// it only after their hit moment has passed, which sets IsHit.
    /// </summary>
    public bool IsPossibleRotateState()
    {
		if (StateID == eStateID.PROBLEM && _eStateType != StateType.Silence && _eStateType != StateType.Cognition)
		{
			return false;
		}

		if (StateID == eStateID.SKILL || 
			(StateID == eStateID.ATTACK && IsHit == true) || 
			(StateID == eStateID.NONTARGET_ATTACK && IsHit == true) || 
			StateID == eStateID.DASH || StateID == eStateID.USERSKILL || StateID == eStateID.MOVEFOLLOW)
		{
			return false;
		}

		return true;
	}
	#endregion

    #region Rid Monster AI Action

    /// <summary>
    /// Freezes the state machine and animator, takes the boss AI out of use and tints the mesh,
    /// then restores all of it after fTime seconds. The restore is scheduled as a repeat that
    /// cancels itself on its first call, so it runs once. The actor must have a boss AI component.
    /// </summary>
    public void ActionMonster(float fTime)
    {
        _isUpdate = false;
        m_actor.animator.enabled = false;

        m_actor.MonoApuBoss.ActionType = MonoAPUBoss.eActionType.eNO_USE;
        ShaderUtility.SetShaderPropertySelectColor(m_actor.GetSkinnedMeshRenderer(), ShaderUtility.NewHSV(180, 180, 180), 1.5f, true);

        InvokeRepeating("_RimRightPower", fTime, 0.01f);
    }

    /// <summary>
    /// Undoes ActionMonster: re-enables updates and the animator, restores the saved AI action and
    /// clears the tint.
    /// </summary>
    void _RimRightPower()
    {
        _isUpdate = true;
        m_actor.animator.enabled = true;

        m_actor.MonoApuBoss.ActionType = m_actor.MonoApuBoss.SaveActionType;
        Color rimColor = ShaderUtility.NewHSV(0, 0, 0);
        ShaderUtility.SetShaderPropertySelectColor(m_actor.GetSkinnedMeshRenderer(), rimColor, 0, false);

        CancelInvoke("_RimRightPower");
    }

    #endregion

    #region State Function

    #region None
    /// <summary>
    /// Takes the actor out of play: it moves the actor to a fixed far-off point, stops fighting and
    /// disables the nav agent. Summons are refreshed unless the battle is reloading. Outside PVP,
    /// actors that are not leaders are queued for removal.
    /// </summary>
    private void EnterNone(params ValueType[] lists)
    {
        m_actor.Position = new Vector3(10000.0f, 20000.0f, 10000.0f);
        m_actor.PlayData.IsFighting = false;
		if( m_actor.navMeshAgent != null )
			m_actor.navMeshAgent.enabled = false;

        if (m_actor.PlayData.CharInfo.IsSummonType() == true && User.Instance.BattleReLaod.IsReLoad == false)
        {
            ActorManager.Instance.RefreshSummonActor(m_actor.CharUnique);
        }
        else
        {
            // 플레이어 미리 생성하지 않도록 수정
            if (User.Instance.IsBattlePVP() == false && User.Instance.IsBattlePVP_Practice() == false)
            {
                if (m_actor.PlayData.CharInfo.IsLeader() == false)
                {
                    // 리더가 딜리트될 경우와 약간의 로직 차이가 있다.
                    ActorManager.Instance.AddRemoveActorUpdate(m_actor.CharUnique);
                }
            }
        }
    }

    /// <summary>
    /// Does nothing; None stays until something outside changes the state.
    /// </summary>
    private bool UpdateNone()
    {
        return true;
    }

    private void ExitNone()
    {
    }
    #endregion

    #region Stay

    private void EnterStay(params ValueType[] lists)
    {
		// A reserved move takes priority. The flag is consumed and the actor goes straight to
		// MoveTo toward the reserved position, skipping the idle setup.
		if (m_actor.m_bReserve)
		{
			m_actor.m_bReserve = false;
			ChangeState(spuMoveTo, m_actor.m_vPos);
			return;
		}

        // Battle pose idles with BStay1 and normal pose with Dash1; any other pose keeps the
        // previous m_AniType.
        if (m_actor.PlayData.CharPose == Pose.BATTLE)
        {
            m_AniType = Char_Define.eCharAnimationType.BStay1;
        }
        else if (m_actor.PlayData.CharPose == Pose.NORMAL)
        {
            m_AniType = Char_Define.eCharAnimationType.Dash1;
        }

		
		int battleID = InHouse.Framework.StageSystem.GetCurrentStageID();

        // The finish check reads the PVP UI in PVP rooms and the normal finish panel everywhere
        // else.
        bool isFinish = false;
        if (User.Instance.IsBattlePVP() == true || User.Instance.IsBattlePVP_Practice() == true)
        {
            if (UIBattlePVP.Instance != null)
            {
                if (UIBattlePVP.Instance.IsFinish == true)
                {
                    isFinish = true;
                }
            }
        }
        else
        {
			if (ActorManager.Instance.GetUIBattleFinishNormal_Renew.Visible == true)
            {
                isFinish = true;
            }
        }

        // After the battle finishes, a character already playing Victory1 drops to Stay1, provided
        // it has a Stay1 clip. Stage ID 18 and the two tutorial gift room states have fixed idles
        // instead.
        if (isFinish == true)
		{
			if (m_actor.PlayData.CharInfo._CharAniInfo.IsAnimation(ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Stay1)) == true)
			{
				string strVictoryAni = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Victory1);
				if (m_actor.animator.GetCurrentAnimatorStateInfo(0).IsName(strVictoryAni) == true)
				{
					m_AniType = Char_Define.eCharAnimationType.Stay1;
				}
			}
		}
		else if (battleID == 18)
		{
			m_AniType = Char_Define.eCharAnimationType.Stay1;
		}
		// 튜토리얼 데모를 위해 체크하는 방식.
		else if (User.Instance.RoomState == eBattleRoomState.TUTORIAL_GIFT01 || User.Instance.RoomState == eBattleRoomState.TUTORIAL_GIFT02)
		{
			m_AniType = Char_Define.eCharAnimationType.BStay2;
		}

		// Coming out of an attack, the idle blends over 0.3 s; otherwise it blends over 0.04 s.
		if (_ePreStateID == eStateID.ATTACK || _ePreStateID == eStateID.NONTARGET_ATTACK)
		{
			m_actor.SetAnimation(m_AniType, 0.3f);
		}
		else
		{
			m_actor.SetAnimation(m_AniType, 0.04f);
		}

		if (m_AniType == Char_Define.eCharAnimationType.BStay1)
		{
			m_actor.PlayData.EnableSTFEffectBall(true);
		}
		
        // For the user's own fighting character with an active nav mesh agent, the grid agent is
        // stopped and warped onto the current position so it stops steering.
        if (m_actor.PlayData.IsFighting == true && COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true)
        {
			if (m_actor.navGridAgent != null && m_actor.navMeshAgent != null && m_actor.navMeshAgent.enabled == true)
			{
				m_actor.navGridAgent.Stop();
				m_actor.navGridAgent.Warp(m_actor.Position);
			}
		}
	}

    private bool UpdateStay()
    {
        return true;
    }

    /// <summary>
    /// Turns off the effect ball that EnterStay may have switched on.
    /// </summary>
    private void ExitStay()
    {
		m_actor.PlayData.EnableSTFEffectBall(false);
    }
    #endregion

    #region AttackStay
    /// <summary>
    /// lists[0] is the attack animation as an sbyte. With root motion, lists[1] is the move type as
    /// a byte and lists[2] is the end position.
    /// </summary>
    void EnterAttackStay(params ValueType[] lists)
    {
        sbyte aniType = (sbyte)lists[0];

        // Without animation info nothing plays, and the nav agent is left running.
        if (m_actor.PlayData.CharInfo._CharAniInfo == null)
            return;

        Char_Define.eCharAnimationType attackAniType = (Char_Define.eCharAnimationType)aniType;

        if (m_actor.PlayData.CharInfo._CharAniInfo.IsAnimation(ActorManager.Instance.GetCharAniType(attackAniType)) == true)
        {
            m_actor.SetAnimationAttack(attackAniType);
            m_actor.SetAnimationSpeed(m_actor.PlayData.GetAttackSpeed());
			
			if (m_actor.PlayData.CharInfo != null && m_actor.PlayData.CharInfo.IsCharAtb((long)CHAR_ATB.IS_USE_ROOTMOTION) == true)
			{
				// Root-motion
				byte moveType = (byte)lists[1];
				Vector3 rootAniEndPos = (Vector3)lists[2];

				InitRootMotion( moveType, rootAniEndPos );
			}
        }

        if( m_actor.navGridAgent != null && m_actor.PlayData.IsFighting == true )
        {
            m_actor.navGridAgent.Stop();
            m_actor.navGridAgent.Warp(m_actor.Position);
        }
    }

	/// <summary>
	/// Root-motion characters copy the animator's root position into the actor every frame.
	/// </summary>
	private bool UpdateAttackStay()
	{
		if (m_actor.PlayData.CharInfo != null && m_actor.PlayData.CharInfo.IsCharAtb((long)CHAR_ATB.IS_USE_ROOTMOTION) == true)
		{
			SetRootMotion();
		}

		return true;
	}

    /// <summary>
    /// Resets the model offset, settles on the root-motion end point and restores normal animation
    /// speed.
    /// </summary>
    void ExitAttackStay()
    {
		ExitRootMotion();
        m_actor.SetAnimationSpeed(1.0f);
    }
    #endregion

    #region NonTargetAttack

    /// <summary>
    /// lists: [0] and [1] are target x and z, with y kept at the actor's height; [2] and [3] are
    /// facing direction x and z; [4] is the attack animation number; [5] is the root-motion move
    /// type; [6] is the root-motion end position. The elements must be boxed as float, byte and
    /// Vector3 exactly.
    /// </summary>
    private void EnterNonTargetAttack(params ValueType[] lists)
    {
        if (lists.Length == 0)
        {
            Debug.LogError("EnterMoveTo() params is null!");
            return;
        }

		TargetPosition = new Vector3((float)lists[0], m_actor.Position.y, (float)lists[1]);
        
		Vector3 vDirection = new Vector3((float)lists[2], 0f, (float)lists[3]);
        m_AniNum = (byte)(object)lists[4];
        // Valkyrie3은 방향으로 하지 않습니다.
		if (m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.BOSS_CREATURE_VALKYRIE3
            && m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.NPC_VALKYRIE
            && m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.NPC_USER)
		{
			// The facing point is the direction scaled by attack range for close-range characters
			// (range 2 gives a point 2 units ahead) and by 5 units for ranged ones. Three enemy
			// kinds skip turning entirely.
			if (m_actor.PlayData.CharInfo.IsCloseRange() == true)
			{
				vDirection = m_actor.Position + vDirection * m_actor.PlayData.AttackRange;
			}
			else
			{
				vDirection = m_actor.Position + vDirection * 5.0f;
			}

			transform.LookAt(vDirection, Vector3.up);
		}
        
        // A non-target attack drops the current target and, for the user's own character, that
        // target's grid marker.
        if (m_actor.PlayData.TargetActor != null)
        {
            if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true)
            {
                m_actor.PlayData.TargetActor.PlayData.SetDefaultGrid(false);
            }

            m_actor.PlayData.TargetActor = null;
        }
        
        float aniTime = 0.0f;
        m_AniType = Char_Define.eCharAnimationType.Attack1;

        string strAniName = StringBuilder.StringFormat("attack1");

        if ( m_actor.PlayData.CharInfo != null )
        {
            if( m_actor.PlayData.CharInfo._CharAniInfo != null )
            {
                // The clip is "attack" plus m_AniNum. For example, 3 gives "attack3" and the enum
                // value Attack1 + 2. An unknown clip falls back to Attack1's name, and m_AniType
                // stays Attack1.
                strAniName = StringBuilder.StringFormat("{0}{1}", "attack", m_AniNum);

                if (m_actor.PlayData.CharInfo._CharAniInfo.IsAnimation(strAniName) == false)
                {
                    strAniName = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Attack1);
                }
                else
                {
                    m_AniType = (Char_Define.eCharAnimationType)(m_AniNum - 1 + (int)Char_Define.eCharAnimationType.Attack1);
                }

				// Hit Data Send Time
				IsHit = false;
				// The hit time from the table is divided by attack speed, so 0.5 s at speed 1.25
				// gives 0.4 s. With a total speed of zero or less it is stretched tenfold instead
				// of divided.
				float hitTime = 0f;
				NrTableCharAniHitTime tableHitTime = NrTSingleton<TableCharAniHitTime>.Instance.Get(m_actor.PlayData.CharInfo.charKey);
				if (tableHitTime != null)
				{
					hitTime = tableHitTime.HitTime(strAniName);
				}

                if (m_actor.PlayData.AttackSpeed + m_actor.PlayData.BUFF_AttackSpeed <= 0.0f)
                {
                    hitTime *= 10.0f;
                }
                else
                {
                    hitTime /= m_actor.PlayData.GetAttackSpeed();
                }
				_cHitTime.Set(hitTime);
				_cHitTime.Play();
            }
            else if (m_actor.PlayData.CharInfo == null)
            {
				Debug.LogError("EnterAttack aniInfo==null Kind:" + (int)m_actor.PlayData.Kind + " name:" + m_actor.PlayData.name + " anikey:" + m_actor.PlayData.CharInfo.charKey);
            }
        }
        else if (m_actor.PlayData.CharInfo == null)
        {
			Debug.LogError("EnterAttack CharInfo==null Kind:" + (int)m_actor.PlayData.Kind + " name:" + m_actor.PlayData.name);
        }

        m_actor.PlayData.PlayTrailEffect(ActorManager.Instance.GetCharAniTypeByString(strAniName), m_actor.PlayData.GetAttackSpeed());
        m_actor.SetAnimationAttack(m_AniType, strAniName);
        
        aniTime = m_actor.GetAnimationLength(strAniName);
        if (aniTime == 0)
        {
			Debug.LogError("EnterAttack aniTime == 0 Kind:" + (int)m_actor.PlayData.Kind + " name:" + m_actor.PlayData.name + " strAniNAme:" + strAniName);
        }

        // Attack time follows the same rule: a 1.2 s clip at speed 1.25 lasts 0.96 s, and the
        // limit timer runs one second longer, 1.96 s.
        float AttackTime = 1.0f;
        if (m_actor.PlayData.AttackSpeed + m_actor.PlayData.BUFF_AttackSpeed <= 0.0f)
        {
            AttackTime = aniTime * 10.0f;
        }
        else
        {
            AttackTime = aniTime / m_actor.PlayData.GetAttackSpeed();
        }
        m_actor.SetAnimationSpeed(m_actor.PlayData.GetAttackSpeed());

        _cAttackAniTime.Set(AttackTime);
        _cAttackLimitTime.Set(AttackTime + 1.0f);
		
		// Root-motion
		byte moveType = (byte)lists[5];
		Vector3 rootAniEndPos = (Vector3)lists[6];

		InitRootMotion( moveType, rootAniEndPos );

        // When the clip is longer than the attack time, the speed is applied again, except for
        // characters with the NARELDRAKE or root-motion attributes.
        if (aniTime > AttackTime)
        {
            if (m_actor.PlayData.CharInfo != null && (m_actor.PlayData.CharInfo.IsCharAtb((long)CHAR_ATB.IS_NARELDRAKE) == true || m_actor.PlayData.CharInfo.IsCharAtb((long)CHAR_ATB.IS_USE_ROOTMOTION) == true))
            {

            }
            else
            {
                m_actor.SetAnimationSpeed(m_actor.PlayData.GetAttackSpeed());
            }
        }

        if (m_actor.navGridAgent != null && m_actor.PlayData.IsFighting == true)
        {
            m_actor.navGridAgent.Stop();
            m_actor.navGridAgent.Warp(m_actor.Position);
        }

        _cAttackAniTime.Play();
        _cAttackLimitTime.Play();
    }

    /// <summary>
    /// Order matters here. The limit timer ends the attack first. The animation timer only stops
    /// and skips this frame's movement. The hit timer then sets IsHit. Movement then follows one of
    /// three modes chosen by attribute.
    /// </summary>
    private bool UpdateNonTargetAttack()
    {
        if (_cAttackLimitTime.CheckTime() == true)
        {
            _cAttackLimitTime.Stop();
            ChangeState(spuStay);
            return true;
        }

        if (_cAttackAniTime.CheckTime() == true)
        {
            _cAttackAniTime.Stop();
            return true;
        }

        if (_cHitTime.CheckTime() == true)
        {
            IsHit = true;
            _cHitTime.Stop();
        }


		// Close-range NARELDRAKE characters creep toward the target at a fixed 1.2 units per
		// second.
		if (m_actor.PlayData.CharInfo != null && m_actor.PlayData.CharInfo.IsCharAtb((long)CHAR_ATB.IS_NARELDRAKE) == true)
		{
			if (m_actor.PlayData.CharInfo.IsCloseRange() == true)
			{
				// 공격 범위 근처다다를때까지 플레이어에게 다가감
				MoveForward(TargetPosition, 1.2f);
			}
		}
		else if (m_actor.PlayData.CharInfo != null && m_actor.PlayData.CharInfo.IsCharAtb((long)CHAR_ATB.IS_USE_ROOTMOTION) == true)
		{
			SetRootMotion();
		}
		else
		{
            // 충돌문제: 뚫고 나가서 곤란합니다.
			Vector3 vDistance = TargetPosition - m_actor.Position;
			vDistance.y = 0.0f;
			// Compares the horizontal gap: between 0.3 and 6 units the actor moves at its move
			// speed; at 6 units or more it is placed on the target at once; within 0.3 units it
			// stays put.
			if (vDistance.sqrMagnitude > 0.09f && vDistance.sqrMagnitude < 36f)
			{
				MoveForward(TargetPosition, m_actor.PlayData.GetTotalMoveSpeed());
			}
			else if (vDistance.sqrMagnitude >= 36)
			{
				m_actor.Position = TargetPosition;
			}
		}

        return true;
    }

    /// <summary>
    /// Ends the attack: root motion is settled, speed reset, the hit flag and timer cleared, and
    /// pending hit data checked.
    /// </summary>
    void ExitNonTargetAttack()
    {
		ExitRootMotion();
        m_actor.SetAnimationSpeed(1.0f);
        IsHit = false;
        _cHitTime.Stop();
		_animationEventFunction.CheckHitData();
    }

    #endregion

    #region Attack
    /// <summary>
    /// lists: [0] is the target actor unique as a long; [1] and [2] are target x and z; [3] is the
    /// attack animation number; [4] is the root-motion move type; [5] is the root-motion end
    /// position.
    /// </summary>
    private void EnterAttack(params ValueType[] lists)
    {
        if (lists.Length == 0)
        {
            Debug.LogError( "EnterMoveTo() params is null!" );
            return;
        }

        long actorUnique = (long)lists[0];

        TargetPosition = new Vector3( (float)lists[1], m_actor.Position.y, (float)lists[2] );;

        m_AniNum = (byte)(object)lists[3];

        Actor targetActor = ActorManager.Instance.GetActor(actorUnique);

        // When the user's own character switches targets, the old target's grid marker is turned
        // off and the new target's is turned on.
        if (m_actor.PlayData.TargetActor != null && m_actor.PlayData.TargetActor != targetActor && COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true)
            m_actor.PlayData.TargetActor.PlayData.SetDefaultGrid(false);

        m_actor.PlayData.TargetActor = targetActor;

		if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true && m_actor.PlayData.TargetActor != null)
			m_actor.PlayData.TargetActor.PlayData.SetDefaultGrid(true);

        // Faces the target's position at this actor's height, except for three enemy kinds that
        // keep their facing.
        if (m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.BOSS_CREATURE_VALKYRIE3
            && m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.NPC_VALKYRIE
            && m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.NPC_USER
            && m_actor.PlayData.TargetActor != null)
        {
            Vector3 targetPos = m_actor.PlayData.TargetActor.Position;
            targetPos.y = m_actor.Position.y;

            transform.LookAt(targetPos, Vector3.up);
        }

        float aniTime = 0.0f;
        m_AniType = Char_Define.eCharAnimationType.Attack1;
        string strAniName = StringBuilder.StringFormat("attack1");
            if (m_actor.PlayData.CharInfo != null)
            {
                if (m_actor.PlayData.CharInfo._CharAniInfo != null)
                {
                    strAniName = StringBuilder.StringFormat("{0}{1}", "attack", m_AniNum);

                    if (m_actor.PlayData.CharInfo._CharAniInfo.IsAnimation(strAniName) == false)
                    {
                        strAniName = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Attack1);
                    }
                    else
                    {
                        m_AniType = (Char_Define.eCharAnimationType)(m_AniNum - 1 + (int)Char_Define.eCharAnimationType.Attack1);
                    }

					// Hit Data Send Time
					IsHit = false;
					float hitTime = 0f;
					NrTableCharAniHitTime tableHitTime = NrTSingleton<TableCharAniHitTime>.Instance.Get(m_actor.PlayData.CharInfo.charKey);
					if (tableHitTime != null)
						hitTime = tableHitTime.HitTime(strAniName);

					if (m_actor.PlayData.AttackSpeed + m_actor.PlayData.BUFF_AttackSpeed <= 0.0f)
					{
						hitTime *= 10.0f;
					}
					else
					{
						hitTime /= m_actor.PlayData.GetAttackSpeed();
					}
					_cHitTime.Set(hitTime);
					_cHitTime.Play();
                }
                else if (m_actor.PlayData.CharInfo == null)
                {
					Debug.LogError("EnterAttack aniInfo==null Kind:" + (int)m_actor.PlayData.Kind + " name:" + m_actor.PlayData.name + " anikey:" + m_actor.PlayData.CharInfo.charKey);
                }
            }
            else
            {
				Debug.LogError("EnterAttack CharInfo==null Kind:" + (int)m_actor.PlayData.Kind + " name:" + m_actor.PlayData.name);
            }

        m_actor.PlayData.PlayTrailEffect(ActorManager.Instance.GetCharAniTypeByString(strAniName), m_actor.PlayData.GetAttackSpeed());
        m_actor.SetAnimationAttack(strAniName);
        aniTime = m_actor.GetAnimationLength(strAniName);

        if (aniTime == 0)
        {
			Debug.LogError("EnterAttack aniTime == 0 Kind:" + (int)m_actor.PlayData.Kind + " name:" + m_actor.PlayData.name + " strAniNAme:" + strAniName);
        }

        float AttackTime = 1.0f;
        if (m_actor.PlayData.AttackSpeed + m_actor.PlayData.BUFF_AttackSpeed <= 0.0f)
        {
            AttackTime = aniTime * 10.0f;
        }
        else
        {
            AttackTime = aniTime / m_actor.PlayData.GetAttackSpeed();
        }
        m_actor.SetAnimationSpeed(m_actor.PlayData.GetAttackSpeed());

        _cAttackAniTime.Set(AttackTime);
        _cAttackLimitTime.Set(AttackTime + 1.0f);
		
		// Root-motion
		byte moveType = (byte)lists[4];
		Vector3 rootAniEndPos = (Vector3)lists[5];

		InitRootMotion( moveType, rootAniEndPos );

        if( m_actor.navGridAgent != null && m_actor.PlayData.IsFighting == true )
        {
            m_actor.navGridAgent.Stop();
            m_actor.navGridAgent.Warp(m_actor.Position);
        }

        _cAttackAniTime.Play();
        _cAttackLimitTime.Play();
    }

    private bool UpdateAttack()
    {
        if (_cAttackLimitTime.CheckTime() == true)
        {
            _cAttackLimitTime.Stop();
            ChangeState(spuStay);
            return true;
        }

        if (_cAttackAniTime.CheckTime() == true)
        {
			_cAttackAniTime.Stop();
            return true;
        }

        if (_cHitTime.CheckTime() == true)
        {
            IsHit = true;
            _cHitTime.Stop();
        }


		// NARELDRAKE characters keep facing the live target, or TargetPosition if there is none,
		// and creep forward when they are close-range.
		if(m_actor.PlayData.CharInfo != null && m_actor.PlayData.CharInfo.IsCharAtb((long)CHAR_ATB.IS_NARELDRAKE) == true)
		{
			
			Vector3 targetPos = (m_actor.PlayData.TargetActor != null) ? m_actor.PlayData.TargetActor.Position : TargetPosition;
			targetPos.y = m_actor.Position.y;
			
			transform.LookAt(targetPos, Vector3.up);
			
			if (m_actor.PlayData.CharInfo.IsCloseRange() == true)
			{
				// 공격 범위 근처다다를때까지 플레이어에게 다가감
				// Naledrake, Mantis 등 두더지 애니메이션으로 오기
				MoveForward(TargetPosition, 1.2f);
			}
		}
		else if (m_actor.PlayData.CharInfo != null && m_actor.PlayData.CharInfo.IsCharAtb((long)CHAR_ATB.IS_USE_ROOTMOTION) == true)
		{
			SetRootMotion();
		}
        else
        {
            // Uses the same 0.3 to 6 unit band as the non-target attack.
            Vector3 vDistance = TargetPosition - m_actor.Position;
            vDistance.y = 0.0f;
            if (vDistance.sqrMagnitude > 0.09f && vDistance.sqrMagnitude < 36f)
			{
				MoveForward(TargetPosition, m_actor.PlayData.GetTotalMoveSpeed());
			}
			else if (vDistance.sqrMagnitude >= 36)
			{
				m_actor.Position = TargetPosition;
			}
        }

        return true;
    }

    private void ExitAttack()
    {
		ExitRootMotion();
        m_actor.SetAnimationSpeed(1.0f);
        IsHit = false;
        _cHitTime.Stop();
		_animationEventFunction.CheckHitData();
    }
	#endregion
	
	#region Root-motion
	/// <summary>
	/// Root motion moves the actor only when nothing blocks it: no trigger actors registered, no
	/// map-wall trigger, a positive move speed and a move type other than START. Otherwise root
	/// motion is off and no end position is tracked.
	/// </summary>
	private void InitRootMotion( byte moveType, Vector3 rootAniEndPos )
	{
		eROOTMOTION_MOVETYPE eroofMoveType = (eROOTMOTION_MOVETYPE)moveType;
		
		if (m_actor.listTriggerActorUnique.Count == 0 && m_actor.bTriggerMapWall == false && m_actor.PlayData.MoveSpeed > 0 && 
			eroofMoveType != eROOTMOTION_MOVETYPE.START)
		{
			m_actor.animator.applyRootMotion = true;
			m_actor.bActive_rootAniEndPos = true;
			m_actor.rootAniEndPos = rootAniEndPos;
		}
		else
		{
			m_actor.animator.applyRootMotion = false;
			m_actor.bActive_rootAniEndPos = false;
		}
	}
	
	/// <summary>
	/// Copies the animator's root position into the actor and zeroes the model's local offset, so
	/// the actor's transform carries the motion instead of the child model.
	/// </summary>
	private void SetRootMotion()
	{
		if( m_actor.animator.applyRootMotion == false )
			return;
		
		m_actor.Position = m_actor.animator.rootPosition;
		m_actor.Root3DGameObject.transform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Resets the model's local offset and rotation. If an end position was tracked and the actor
	/// ended more than 1 unit from it (squared distance over 1), the actor snaps there.
	/// </summary>
	private void ExitRootMotion()
	{
		m_actor.Root3DGameObject.transform.localPosition = Vector3.zero;
		m_actor.Root3DGameObject.transform.localRotation = Quaternion.Euler( Vector3.zero );
		
		if( m_actor.bActive_rootAniEndPos == true )
		{
			m_actor.bActive_rootAniEndPos = false;
			float fDistance = ( m_actor.Position - m_actor.rootAniEndPos ).sqrMagnitude;
			
			if( fDistance > 1.0f )
			{
				m_actor.Position = m_actor.rootAniEndPos;
			}
		}
	}
	#endregion
	
	#region Damage

	/// <summary>
	/// Damage has no update or exit; entering it only checks that arguments were passed.
	/// </summary>
	private void EnterDamage( params ValueType[] lists )
	{
		if (lists.Length == 0)
		{
			Debug.LogError( "EnterMoveFollow() params is null!" );
			return;
		}	
	}

	#endregion

    #region MoveTo

    /// <summary>
    /// lists[0] is the destination as a Vector3. Entering MoveTo drops the current target and
    /// clears the user's grid marker, and for boss-kind actors it also removes the target's
    /// outline.
    /// </summary>
    private void EnterMoveTo(params ValueType[] lists)
    {
        if (lists.Length == 0)
        {
			Debug.LogError( "EnterMoveTo() params is null!" );
            return;
        }
		
        TargetPosition = (Vector3)lists[0];

        if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true && m_actor.PlayData.TargetActor != null)
            m_actor.PlayData.TargetActor.PlayData.SetDefaultGrid(false);

		if(m_actor.PlayData.CharInfo.eEnemyKind >= eEnemyKind.Boss && m_actor.PlayData.TargetActor != null)
		{
			m_actor.PlayData.TargetActor.PlayData.LineEnable = false;
			MelreLix.HighlightingSystem.SetOutline(m_actor.PlayData.TargetActor.GetSkinnedMeshRenderer(), Color.red, false );
		}
  
        m_actor.PlayData.TargetActor = null;       
        
        if (m_actor.PlayData.CharPose == Pose.BATTLE)
        {
            m_actor.SetAnimation(Char_Define.eCharAnimationType.BRun1, 0.04f);
			m_actor.PlayData.EnableSTFEffectBall(true);
        }
        else if (m_actor.PlayData.CharPose == Pose.NORMAL)
        {
            m_actor.SetAnimation(Char_Define.eCharAnimationType.Dash_Walk1, 0.04f);
        }
    }

    /// <summary>
    /// Follows pathStack waypoints when there are any, otherwise heads straight for TargetPosition.
    /// Arrival is tested against the final target, within 0.2 units horizontally. A waypoint is
    /// popped once the actor is within about 0.45 units of it (squared 0.2).
    /// </summary>
    private bool UpdateMoveTo()
    {
        Vector3 vPosition;
			
        // Using path find method
        if (pathStack.Count == 0)
        {
            vPosition = TargetPosition;
        }
        else
        {
            vPosition = pathStack.Peek();
        }

        Vector3 vDistance = TargetPosition - transform.position;
        vDistance.y = 0.0f;

        if (vDistance.sqrMagnitude > 0.04f)
        {
            float length = Vector3.SqrMagnitude(transform.position - vPosition);
            float sq = 0.2f;

            if (length < sq)
            {
                if (pathStack.Count > 0)
                {
                    pathStack.Pop();
                }
            }

            Vector3 vDirection = vPosition - transform.position;
            vDirection.y = 0f;
            _CharRotate(vDirection);
			MoveForward(vPosition, m_actor.PlayData.GetTotalMoveSpeed());
		}
		else
		{
			// 보정
			m_actor.Position = TargetPosition;

			// On arrival the actor is placed exactly on the target. The focused character stays in
			// MoveTo while the joystick is held; all others return to Stay.
			bool isStick = false;
			if (m_actor.CharUnique == User.Instance.FocusUnique)
			{
				isStick = ActorManager.Instance.GetUIBattle_Main.IsPressJoyStick();
			}

			if( isStick == false )
			{
					ChangeState(spuStay);
			}
		}

        return true;
    }

    /// <summary>
    /// The effect ball stays on when MoveTo is entered again, since StateID already names the next
    /// state at this point.
    /// </summary>
    private void ExitMoveTo()
    {
        if (_eStateID != eStateID.MOVETO)
            m_actor.PlayData.EnableSTFEffectBall(false);
    }

	#endregion

	#region ForceMoveTo

	/// <summary>
	/// lists[0] is the destination. Force move ignores pathStack and keeps walking straight at
	/// TargetPosition; it never ends itself, so outside code must change the state.
	/// </summary>
	private void EnterForceMove(params ValueType[] lists)
	{
		if (lists.Length == 0)
		{
			Debug.LogError("EnterForceMove() params is null!");
			return;
		}

		TargetPosition = (Vector3)lists[0];		
		
		if (m_actor.PlayData.CharPose == Pose.BATTLE)
		{
			m_actor.SetAnimation(Char_Define.eCharAnimationType.BRun1, 0.04f);
			m_actor.PlayData.EnableSTFEffectBall(true);
		}
		else if (m_actor.PlayData.CharPose == Pose.NORMAL)
		{
			m_actor.SetAnimation(Char_Define.eCharAnimationType.Dash_Walk1, 0.04f);
		}
	}

	private bool UpdateForceMove()
	{
		Vector3 vDirection = TargetPosition - transform.position;
		vDirection.y = 0.0f;
		
        if (vDirection != Vector3.zero)
            _CharRotate(vDirection);
		
		MoveForward(TargetPosition, m_actor.PlayData.GetTotalMoveSpeed());
		return true;
	}

	private void ExitForceMove()
	{
		m_actor.PlayData.EnableSTFEffectBall(false);
	}

	#endregion	

    #region MoveFollow

    /// <summary>
    /// lists[0] is the unique, as a long, of the actor to follow. That actor becomes the target,
    /// with the same grid-marker swap as EnterAttack.
    /// </summary>
    private void EnterMoveFollow( params ValueType[] lists)
    {
        if (lists.Length == 0)
        {
            Debug.LogError("EnterMoveFollow() params is null!");
            return;
        }

        long targetUniqeID = (long)lists[0];

        Actor targetActor = ActorManager.Instance.GetActor(targetUniqeID);

        if (m_actor.PlayData.TargetActor != null && m_actor.PlayData.TargetActor != targetActor && COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true)
            m_actor.PlayData.TargetActor.PlayData.SetDefaultGrid(false);

        m_actor.PlayData.TargetActor = ActorManager.Instance.GetActor( targetUniqeID );

        if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true && m_actor.PlayData.TargetActor != null)
            m_actor.PlayData.TargetActor.PlayData.SetDefaultGrid(true);

            if (m_actor.PlayData.CharPose == Pose.BATTLE)
            {
                m_actor.SetAnimation(Char_Define.eCharAnimationType.BRun1, 0.04f);
				m_actor.PlayData.EnableSTFEffectBall(true);
			}
            else if (m_actor.PlayData.CharPose == Pose.NORMAL)
            {
                m_actor.SetAnimation(Char_Define.eCharAnimationType.Dash_Walk1, 0.04f);
            }
    }

    /// <summary>
    /// Ends in Stay when the path runs out, the target is gone, or the target is within 0.2 units
    /// horizontally. Otherwise it walks the path, popping waypoints within about 0.45 units. Three
    /// enemy kinds move without turning.
    /// </summary>
    private bool UpdateMoveFollow()
    {
        if (pathStack.Count == 0)
        {
            ChangeState(spuStay);
            return true;
        }

        if (m_actor.PlayData.TargetActor == null)
        {
			// PVP의 경우 타겟이 NULL일수가 있다.
            ChangeState(spuStay);
            return true;
        }

		// 타겟에게 다가감
		Vector3 vDistance = m_actor.PlayData.TargetActor.Position - m_actor.Position;
		vDistance.y = 0.0f;
		if (vDistance.sqrMagnitude > 0.04f)
		{
			float length = Vector3.SqrMagnitude(m_actor.Position - pathStack.Peek());
			float sq = 0.2f;

			if (length < sq)
			{
				pathStack.Pop();
			}

			if( pathStack.Count != 0 )
			{
				Vector3 vPosition = pathStack.Peek();

				Vector3 vDirection = vPosition - m_actor.Position;
				vDirection.y = 0.0f;
                if (m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.BOSS_CREATURE_VALKYRIE3
                     && m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.NPC_VALKYRIE
                     && m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.NPC_USER) // 몬스터 방향 틀어짐 방지
				{
					_CharRotate(vDirection);
				}
				MoveForward(vPosition, m_actor.PlayData.GetTotalMoveSpeed());
			}
		}
		else
		{
			ChangeState(spuStay);
		}

        return true;
    }

    private void ExitMoveFollow()
    {
        m_actor.PlayData.EnableSTFEffectBall(false);
    }
    #endregion

    #region Skill
	
    /// <summary>
    /// lists: [0] is the skill index (short); [1] to [3] are the target position; [4] is the target
    /// actor unique or -1; [6] is the animation type (int); [7] is the root-motion move type
    /// (byte); [8] is the root-motion end position. If the skill or its info is missing, it returns
    /// early after setting only the index, position and target.
    /// </summary>
    private void EnterSkill(params ValueType[] lists)
    {
        i16SkillIndex = (short)lists[0];
		skillTargetPos = new Vector3( (float)lists[1], (float)lists[2], (float)lists[3] );

        long targetActorUnique = (long)lists[4];

        m_Skill = m_actor.SkillMgr.GetSkillByIndex(i16SkillIndex);

        if (m_Skill == null) { Debug.LogError( "EnterSkill == null " + i16SkillIndex + " " + m_actor.name + " CharUnique:" + m_actor.CharUnique ); }

        if (targetActorUnique != -1)
        {
            Actor targetActor = ActorManager.Instance.GetActor(targetActorUnique);

            if(targetActor != null)
            {
                m_actor.PlayData.TargetActor = targetActor;
            }
        }

		NrTableBattle_Skill_Info skillInfo = null;

		// The try block turns a missing skill into a logged error rather than an exception, and a
		// null skill info then ends the setup.
		try
		{
			skillInfo = m_Skill.Skill_Info;
		}
		catch ( Exception e )
		{
			Debug.LogError( string.Format( "{0} - [{1}]SkillIndex [ {2} ]", e.Message, m_actor.gameObject.name, i16SkillIndex) );
		}

		if ( skillInfo == null )
		{
			return;
		}

        // 몬스터가 스킬 사용중 방향 회전의 제한을 두지 않은 경우
		if ( m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.BOSS_CREATURE_VALKYRIE3 
            && m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.NPC_VALKYRIE
            && m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.NPC_USER
            && skillInfo.eTargetType != TargetType.NOW_CHARPOS 
			&& skillInfo.eTargetType != TargetType.ONLY_MYSELF )
		{
			transform.LookAt( skillTargetPos, Vector3.up );
		}
		
		// Valkyrie3 multi-target skills with a box projector face the target but keep only the
		// yaw, so the boss does not tilt.
		if( m_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.BOSS_CREATURE_VALKYRIE3
            && skillInfo.eProjectorType == ProjectorType.PROJECTOR_BOX_TYPE
            && skillInfo.eTargetType == TargetType.MULTI)
		{
			transform.LookAt( skillTargetPos, Vector3.up );
			Vector3 vRot = new Vector3( 0.0f, transform.localRotation.eulerAngles.y, 0.0f );
			transform.localRotation = Quaternion.Euler( vRot );
		}

        // Area skills draw their area here, unless a cast has just drawn it.
        if( skillInfo.eTargetType != TargetType.SINGLE && _ePreStateID != eStateID.CASTING )
        {
            m_Skill.DrawNonTargetArea(skillTargetPos);
        }

		if (skillInfo.eSkillType == SkillType.DEBUFF_FIELD_ACTION)
		{
			m_Skill._actionChange = true;
		}
		else if( skillInfo.eSkillType == SkillType.DASH_BULLET )
		{
			// DASH_BULLET records the starting offset for the accelerating move in UpdateSkill.
			m_vDistance = skillTargetPos - transform.position;
		}

		//--- Define
		float speed = 1f;
		
		Char_Define.eCharAnimationType eAniType = (Char_Define.eCharAnimationType)(int)lists[6];
		byte bMoveType = (byte)lists[7];
		Vector3 vRootMotionEndPos = (Vector3)lists[8];
		// Root-motion characters play the skill through the attack path. TYPE_3 skills scale with
		// attack speed and let UpdateSkill apply root motion. Other characters play at normal
		// speed with a short blend.
		if (m_actor.PlayData.CharInfo.IsCharAtb((long)CHAR_ATB.IS_USE_ROOTMOTION) == true)
		{
			InitRootMotion( bMoveType, vRootMotionEndPos );
			m_actor.SetAnimationAttack(eAniType);
			if( skillInfo.eSkillUseType == SkillUseType.TYPE_3 )
			{
				speed = m_actor.PlayData.GetAttackSpeed();
				m_actor.SetAnimationSpeed(m_actor.PlayData.GetAttackSpeed());
				m_bActive_SkillRootAni = true;
			}
			else
			{
				m_bActive_SkillRootAni = false;
			}
		}
		else
		{
			m_actor.SetAnimationSpeed( 1.0f );
			m_actor.SetAnimation( eAniType, 0.04f );
		}

		m_actor.PlayData.PlayTrailEffect(eAniType, speed);
		
		NrTableBattle_Skill_Code skillCode = m_Skill.Skill_Code;
		// Warp-attack skills move the actor onto the target point at once and keep the animator
		// running off screen; ExitSkill restores culling.
		if (skillInfo.strSkillAiType == AIPatternType.Warp_Attack)
		{
			m_actor.Position = skillTargetPos;
			m_actor.animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		}

        // The table uses "0" for no casting effect. The effect is parented to the actor, and its
        // id is kept for DeleteSkillEffect.
        if( skillCode.CastingEffect != "0" )
        {
			SFXEffect effect = EffectManager.Instance.GetEffectPool( skillCode.CastingEffect , 0f, true );
			if ( effect == null )
			{
				Debug.LogError ( string.Format( "EnterSkill - SFXEffect({0}) is NULL", skillCode.CastingEffect ) );
			}
			else
			{
				effect.baseData.ParentGameObject = m_actor.gameObject;   // 부모본을 몬스터로..
				effect.baseData.Position = m_actor.Position;
				effect.baseData.Rotation = transform.rotation.eulerAngles;

				EffectUtility.OnCallbak( effect );
	            _skillFX_ID = effect.ID;
			}
        }

		IsHit = true;
		float hitTime = 0f;
		NrTableCharAniHitTime tableHitTime = NrTSingleton<TableCharAniHitTime>.Instance.Get( m_actor.PlayData.CharInfo.charKey );
		if (tableHitTime != null)
		{
			hitTime = tableHitTime.HitTime( ActorManager.Instance.GetCharAniType(eAniType) );
		}
        
        //-- Play Time
		float millisec = 0f;
		// millisec is the clip time from the animation info and serves as the skill's duration;
		// TYPE_3 skills divide both it and the hit time by attack speed.
		if (m_actor.PlayData.CharInfo._CharAniInfo != null)
		{
			millisec = m_actor.PlayData.CharInfo._CharAniInfo.AniTime( ActorManager.Instance.GetCharAniType(eAniType) );
		}

		if( skillInfo.eSkillUseType == SkillUseType.TYPE_3 )
		{
            hitTime /= m_actor.PlayData.GetAttackSpeed();
            millisec /= m_actor.PlayData.GetAttackSpeed();
		}

        _cPlayAniTime.Set(millisec);
        _cPlayAniTime.Play();

		long skillUnique = m_Skill.Skill_Unique;
        // The skill gauge is set here only for skills without casting time; EnterCasting sets it
        // for cast skills. The detail row must exist, because it is read without a null check.
        if (TableBattle_Skill_Detail.Instance.Get(skillUnique, m_actor.PlayData.GRADE).fCastingTime == 0.0f)
        {
            m_actor.PlayData.SetSkillGague(hitTime);
        }

        // Skills whose notify type is not "none" and whose key is not "0" show a notice for 2.5 s.
        if (skillInfo.strNotifySkill_Type.ToLower() != "none" && skillInfo.strNotifySkill_Key != "0")
        {
            string notifyTextKey = skillInfo.strNotifySkill_Type;
            string key = skillInfo.strNotifySkill_Key;
            string text = NTextManager.Instance.GetText(notifyTextKey, key);
            UIFormManager.Instance.OpenNotify(text, 2.5f);
        }
    }
	
    /// <summary>
    /// Switches to the Victory1 animation once the clip time is up and the battle is finished, or
    /// when there is no battle UI. Otherwise the skill keeps playing until it is changed from
    /// outside. DEBUFF_FIELD_MOVE and DASH_BULLET skills also move the actor.
    /// </summary>
    private bool UpdateSkill()
    {
		if( _cPlayAniTime.isPlay() && m_bActive_SkillRootAni == true )
			SetRootMotion();
        
        bool isBattleFinish = true;
        if (UIBattle.Instance != null)
        {
            isBattleFinish = UIBattle.Instance.IsBattleFinish;
        }

        if (_cPlayAniTime.CheckTime() == true && isBattleFinish == true)
        {
            _cPlayAniTime.Stop();

            float millisec = 0f;
			if (m_actor.PlayData.CharInfo._CharAniInfo != null)
			{
				millisec = m_actor.PlayData.CharInfo._CharAniInfo.AniTime(ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Victory1));
			}
            ChangeState(spuPlayAni, Char_Define.eCharAnimationType.Victory1, millisec);
        }

		
		if (m_Skill == null || m_Skill.Skill_Info == null)
			return true;

		// DEBUFF_FIELD_MOVE follows the target along pathStack at the skill's move speed, with the
		// same 0.2 and 0.45 unit thresholds as MoveFollow, but it never leaves the state.
		if (m_Skill.Skill_Info.eSkillType == SkillType.DEBUFF_FIELD_MOVE)
		{
			// 타겟을 따라가기
			if( m_actor.PlayData.TargetActor == null )
				return true;

			if( pathStack.Count == 0 )
				return true;

			Vector3 vDistance = m_actor.PlayData.TargetActor.Position - m_actor.Position;
			vDistance.y = 0.0f;
			if (vDistance.sqrMagnitude > 0.04f)
			{
				float length = Vector3.SqrMagnitude(m_actor.Position - pathStack.Peek());
				float sq = 0.2f;

				if (length < sq)
				{
					pathStack.Pop();
				}

				if( pathStack.Count != 0 )
				{
					Vector3 vPosition = pathStack.Peek();

					Vector3 vDirection = vPosition - m_actor.Position;
					vDirection.y = 0.0f;
					if( m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.BOSS_CREATURE_VALKYRIE3 
						&& m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.NPC_VALKYRIE
						&& m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.NPC_USER) // 몬스터 방향 틀어짐 방지
					{
						_CharRotate(vDirection);
					}
					MoveForward(vPosition, m_Skill.Skill_Detail.fMoveSpeed);
				}
			}
		}
		
		
		// 특정 스킬 이동
		if( m_Skill.Skill_Info.eSkillType == SkillType.DASH_BULLET )
		{
			// DASH_BULLET heads through pathStack toward skillTargetPos using the accelerating
			// move, with the skill's move speed as both base speed and acceleration.
			Vector3 vPosition;
			
	        // Using path find method
	        if (pathStack.Count == 0 )
	        {
	            vPosition = skillTargetPos;
	        }
	        else
	        {
	            vPosition = pathStack.Peek();
	        }
	
	        Vector3 vDistance = skillTargetPos - transform.position;
	        vDistance.y = 0.0f;
	
	        if (vDistance.sqrMagnitude > 0.0f )
	        {
	            float length = Vector3.SqrMagnitude(transform.position - vPosition);
	            float sq = 0.2f;
	
	            if (length < sq)
	            {
	                if (pathStack.Count > 0)
	                {
	                    pathStack.Pop();
	                }
	            }
	
	            Vector3 vDirection = vPosition - transform.position;
	            vDirection.y = 0f;
	            _CharRotate(vDirection);
				
				float fSpeed = m_Skill.Skill_Detail.fMoveSpeed;
	            MoveForward(vPosition, fSpeed,  fSpeed, m_vDistance );
			}
		}
		

        return true;
    }

    /// <summary>
    /// Cleans up the skill: root motion, hit flag, drawn area, pending hits, speed and culling. The
    /// camera returns from a skill camera position unless the room is in ATTACK_TROOP. The
    /// Valkyrie3 box multi-target skill puts back the boss's phase-one rotation.
    /// </summary>
    private void ExitSkill()
    {
		ExitRootMotion();
        IsHit = false;
        _cHitTime.Stop();

        if (m_Skill != null)
            m_Skill.InitNonTargetAreaPos();
		_animationEventFunction.CheckHitData();
        
        m_actor.SetAnimationSpeed(1.0f);

        if (m_Skill != null && m_Skill.SKill_Position.Camera_ChangePosition != Vector3.zero)
        {
            if (User.Instance.RoomState != eBattleRoomState.ATTACK_TROOP)
            {
                ZoomIn_CameraPos(m_Skill.SKill_Position.Camera_ChangePosition, m_Skill.SKill_Position.Camera_ChangeDuration);
            }
        }

		m_actor.animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
 
        if (m_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.BOSS_CREATURE_VALKYRIE3
            && m_Skill != null && m_Skill.Skill_Info != null
            && m_Skill.Skill_Info.eProjectorType == ProjectorType.PROJECTOR_BOX_TYPE
            && m_Skill.Skill_Info.eTargetType == TargetType.MULTI )
        {
            transform.localRotation = Quaternion.Euler(TableRaid_Boss_Pos.Instance.Get(m_actor.PlayData.Kind).Phase1_Rotation[0]);
        }
    }

	/// <summary>
	/// Tweens the main camera's FOV to 40 over hitTime, or over 0.1 s if hitTime is not positive,
	/// and optionally back again through _ZoomOut.
	/// </summary>
	void _ZoomIn(float hitTime, bool useFinish = true)
	{
        if (hitTime <= 0.0f)
            hitTime = 0.1f;
        
        TweenFOV tween = TweenFOV.Begin(Camera.main.gameObject, hitTime, _fZoomVal);
        tween.eventReceiver = gameObject;
        
        if (useFinish == true)
        {
            tween.callWhenFinished = "_ZoomOut";
        }

        _fOriFOV = CameraBattle.Instance.GetFov();
	}

    /// <summary>
    /// Returns the FOV to the value saved in _ZoomIn over 0.07 s.
    /// </summary>
    void _ZoomOut()
    {
            TweenFOV.Begin(Camera.main.gameObject, 0.07f, _fOriFOV);
    }

    #endregion

    #region Casting
    /// <summary>
    /// lists[0] is the skill index (short) and lists[2] is the target position. A missing skill is
    /// logged and everything else is left unset.
    /// </summary>
    private void EnterCasting(params ValueType[] lists)
    {
        i16SkillIndex = (short)lists[0];

		Vector3	v3targetPos = (Vector3)lists[2];

        m_Skill = m_actor.SkillMgr.GetSkillByIndex(i16SkillIndex);

        if (m_Skill == null) { Debug.LogError("EnterCasting == null " + i16SkillIndex + " " + m_actor.name + " CharUnique:" + m_actor.CharUnique); return; }

        // 스킬 쿨타이밍 GUI표시
        long skillUnique = m_Skill.Skill_Unique;

        NrTableBattle_Skill_Info skillInfo = m_Skill.Skill_Info;
        
        // Only actors outside the user's side show their cast. Area skills reset their cooldown
        // display and turn toward the target, and then a preview is drawn.
        if(m_actor.AllyType != User.Instance.MyAllyType)
        {
            if (skillInfo.eTargetType != TargetType.SINGLE)
            {
                m_actor.SkillMgr.InitCoolTime(i16SkillIndex);

				if (m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.BOSS_CREATURE_VALKYRIE3
					&& m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.NPC_VALKYRIE
					&& m_actor.PlayData.CharInfo.eEnemyKind != eEnemyKind.NPC_USER)
				{
					Vector3 pos = v3targetPos - m_actor.Position;
					pos.y = 0;
					pos.Normalize();

					transform.rotation = Quaternion.LookRotation(pos);
				}
            }

            // Move-sector and curve skills draw from the table's first raid draw position. Box
            // projectors draw at the midpoint raised by 0.1, so an actor at (0,0,0) and a target
            // at (4,1,6) give (2,1.1,3). Multi-damage skills draw nothing.
            if (skillInfo.eSkillType == SkillType.RAIDBOSS_MOVESECTOR || skillInfo.eTargetType == TargetType.NONTARGET_CURVE)
            {
				float interval = TableBattle_Skill_Detail.Instance.Get( skillUnique, m_actor.PlayData.GRADE).fInterval;
				Vector3 drawPos = TableBattle_Skill_Position.Instance.Get( skillUnique, m_actor.PlayData.GRADE).RaidBossDrawPos[ 0 ];
				m_Skill.SetPreDraw( drawPos, interval);
            }
            else
            {
				if (skillInfo.eProjectorType == ProjectorType.PROJECTOR_BOX_TYPE
					|| skillInfo.eProjectorType == ProjectorType.PROJECTOR_BOX_TYPE2)
				{
				// 박스형 예외처리 전방 스킬
					Vector3 vPos = v3targetPos;
					vPos.x = ( m_actor.Position.x + vPos.x ) * 0.5f;
					vPos.y = vPos.y + 0.1f;
					vPos.z = ( m_actor.Position.z + vPos.z ) * 0.5f;
					
					m_Skill.DrawNonTargetArea(vPos);
				}
				else
				{
				    if (skillInfo.eSkillType != SkillType.MULTIDAMAGE && skillInfo.eSkillType != SkillType.MULTIDAMAGE_TARGET)
				    {
				        m_Skill.DrawNonTargetArea(v3targetPos);
				    }
				}
            }
        }

        // 시전 애니메이션
		Char_Define.eCharAnimationType eCastingAniType = Char_Define.eCharAnimationType.BStay1;
        // With a bfcasting1 clip, that clip plays first and UpdateCasting swaps to casting1 when
        // it ends. Without one, the actor idles in BStay1.
        if (m_actor.PlayData.CharInfo._CharAniInfo != null && m_actor.PlayData.CharInfo._CharAniInfo.IsAnimation(ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.bfcasting1)))
        {
            eCastingAniType = Char_Define.eCharAnimationType.bfcasting1;

            float aniTime = m_actor.PlayData.CharInfo._CharAniInfo.AniTime(ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.bfcasting1));

            _cBFCastingTime.Set(aniTime);
            _cBFCastingTime.Play();
        }

		m_actor.SetAnimation(eCastingAniType, 0.04f);

		float castTime = 0f;
		NrTableBattle_Skill_Detail skillDetail = TableBattle_Skill_Detail.Instance.Get(skillUnique, m_actor.PlayData.GRADE);
		if (skillDetail != null)
		{
			castTime = skillDetail.fCastingTime;
		}

		_cCastTime.Set(castTime);
        _cCastTime.Play();

		// 스킬게이지
		Char_Define.eCharAnimationType eSkillAniType = (Char_Define.eCharAnimationType)TableBattle_Skill_Code.Instance.Get(skillUnique).CastingAnimation;
		NrTableCharAniHitTime tableHitTime = NrTSingleton<TableCharAniHitTime>.Instance.Get( m_actor.PlayData.CharInfo.charKey );
		float hitTime = 0f;
		if (tableHitTime != null)
		{
			hitTime = tableHitTime.HitTime( eSkillAniType.ToString() );
		}

		// The gauge spans the cast time plus the hit time of the casting animation; for example, a
		// 2 s cast and a 0.4 s hit give 2.4 s.
		m_actor.PlayData.SetSkillGague( castTime + hitTime );
        
        // A skill camera position pulls the camera out now; ExitSkill brings it back through
        // ZoomIn_CameraPos.
        if (m_Skill.SKill_Position.Camera_ChangePosition != Vector3.zero)
        {
            ZoomOut_CameraPos(m_Skill.SKill_Position.Camera_ChangePosition, m_Skill.SKill_Position.Camera_ChangeDuration);
        }
    }

    /// <summary>
    /// Disables the battle camera's own control, saves the current position and tweens to pos over
    /// speed seconds. The tween component is added on first use.
    /// </summary>
    void ZoomOut_CameraPos(Vector3 pos, float speed)
    {
        CameraBattle.Instance.SetCameraUse(false);

        TweenPosition tweenPosition = Camera.main.gameObject.GetComponent<TweenPosition>();
        if (tweenPosition == null)
        {
            tweenPosition = Camera.main.gameObject.AddComponent<TweenPosition>();
        }
        _vOriCameraPos = Camera.main.transform.position;
        tweenPosition.from = _vOriCameraPos;
        tweenPosition.to = pos;
        tweenPosition.duration = speed;
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();
    }

    /// <summary>
    /// Tweens from the skill camera position back to the auto position computed from the saved one,
    /// then _SetCameraUse hands control back.
    /// </summary>
    void ZoomIn_CameraPos(Vector3 pos, float speed)
    {
        TweenPosition tweenPosition = Camera.main.gameObject.GetComponent<TweenPosition>();
        if (tweenPosition == null)
        {
            tweenPosition = Camera.main.gameObject.AddComponent<TweenPosition>();
        }

        tweenPosition.from = pos;

        tweenPosition.to = CameraBattle.Instance.GetSingleAutoCameraPos(_vOriCameraPos, User.Instance.FocusUnique);
        tweenPosition.duration = speed;
        tweenPosition.ResetToBeginning();
        tweenPosition.PlayForward();

        tweenPosition.eventReceiver = gameObject;
        tweenPosition.callWhenFinished = "_SetCameraUse";
    }

    /// <summary>
    /// Re-enables battle camera control and detaches this object from the tween, so later tweens do
    /// not call back here.
    /// </summary>
    void _SetCameraUse()
    {
        CameraBattle.Instance.SetCameraUse(true);

        TweenPosition tween = Camera.main.gameObject.GetComponent<TweenPosition>();
        if (tween != null)
        {
            tween.eventReceiver = null;
        }
    }

    /// <summary>
    /// Casting never ends on its own; the only thing that happens here is the swap from the
    /// pre-cast clip.
    /// </summary>
    private bool UpdateCasting()
    {
        if (_cBFCastingTime.CheckTime() == true)
        {
            _cBFCastingTime.Stop();
            m_actor.SetAnimation(Char_Define.eCharAnimationType.casting1, 0.04f);  // 이때부터 게이지가 나옴!
        }

        return true;
    }

    private void ExitCasting()
    {
    }

    #endregion

    #region Problem
    /// <summary>
    /// lists: [0] is the state type; [1] the duration; [2] to [4] the start, continue and end
    /// animations as ints; [5] the target position; [6] the knockback or return position; [7] the
    /// get-out type; [8] the get-out maximum; [9] the source skill unique as a long.
    /// </summary>
    private void EnterProblem(params ValueType[] lists)
    {
		_eStateType = (StateType)(int)lists[0];
		
        _eStateAnimation_Start = (Char_Define.eCharAnimationType)(int)lists[2];
        _eStateAnimation_Continue = (Char_Define.eCharAnimationType)(int)lists[3];
        _eStateAnimation_End = (Char_Define.eCharAnimationType)(int)lists[4];

        _i64ProblemSkillUnique = (long)lists[9];

        // 이미 문제제스처가 있는상태에서 또 들어오면 전에꺼 취소
        if (m_actor.ProblemState != StateType.NONE)
        {
            // A problem that arrives over an existing one clears the old state and its effect,
            // unless the new skill unique is 0.
            if (_i64ProblemSkillUnique != 0)
            {
                m_actor.InitProblemState();

                if (_problemEffect != null)
                {
                    _problemEffect.Delete();
                }
            }
        }

        _problemEffect = null;
        // The overhead effect lasts the given duration; "0" in the table means there is none.
        NrTableBattle_Skill_Info skillInfo1 = NrTSingleton<TableBattle_Skill_Info>.Instance.Get(_i64ProblemSkillUnique);

        if (skillInfo1 != null)
        {
            NrTableBattle_Skill_Code skillCode = NrTSingleton<TableBattle_Skill_Code>.Instance.Get(skillInfo1.siBattleSkillCodeUnique);
            if (skillCode != null && skillCode.HitCharStateOverheadEffect != "0")
            {
                SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(this.gameObject, (float)lists[1], skillCode.HitCharStateOverheadEffect);
                _problemEffect = EffectManager.Instance.CreateEffect(baseData, EffectUtility.OnCallbak);
            }
        }
        
        _eGetOutType = (SkillGetOutType)(int)lists[7];
        // In raids, the user's own character under an escape type opens the get-out command and
        // resets the counter against the maximum from lists[8].
        if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_RAID || User.Instance.IsRaidTutorial() == true)
        {
            if (m_actor.UserID == User.Instance.UserID)
            {
                if (_eGetOutType == SkillGetOutType.ESCAPE_AUTO || _eGetOutType == SkillGetOutType.ESCAPE_USER)
                {
                    ActorManager.Instance.GetUIBattleGetOutCommand.SetCommandActor(m_actor.CharUnique);

                    _i32GetOutValue_MAX = (int)lists[8];
                    _i32GetOutValue_CUR = 0;
                }
            }
        }

        // Each type sets its own UI, target and movement. The Silence-to-Debuff group hands off to
        // SetProblemState and returns early, without playing any animation.
        switch (_eStateType)
        {
            #region Type1~5
            case StateType.Stun:
                {
                    // 스턴
                    m_actor.SetProblemState_UI(true);
                }
                break;

            case StateType.Sleep:
                {
                    // 슬립
                    m_actor.ProblemState = StateType.Sleep;
                    m_actor.SetProblemState_UI(true);
                }
                break;

            case StateType.Charm:
                {
                    // 끌려감
                    TargetPosition = (Vector3)lists[5];
                }
                break;

            case StateType.Airborne:
                {
                    // 에어본
                    m_actor.SetProblemState_UI(true);

                    // 네비메쉬 비활성화.
                    if (m_actor.navMeshAgent != null)
                        m_actor.navMeshAgent.enabled = false;

                    // Airborne lifts the target 2.5 units above the saved ground height; Flying
                    // below uses 1 unit.
                    _currentCharPosY = transform.position.y;
                    TargetPosition = transform.position;
                    TargetPosition.y += 2.5f;

                    m_actor.StartAirborne(TargetPosition);
                }
                break;

            // 넉백처럼 날라갔다가 제자리가는 것 - AI
            case StateType.Knockback:
                {
                    m_actor.SetProblemState_UI(true);

                    // Knockback faces its flattened target, then UpdateProblem moves toward
                    // lists[6] at 20 units per second.
                    TargetPosition = (Vector3)lists[5];
                    TargetPosition.y = m_actor.Position.y;

                    transform.LookAt(TargetPosition, Vector3.up);

                    _v3KnockbackPos = (Vector3)lists[6];
                }
                break;

            case StateType.Pull:
                {
                    m_actor.SetProblemState_UI(true);

                    TargetPosition = (Vector3)lists[5];
                    _v3KnockbackPos = (Vector3)lists[6];
                }
                break;

            case StateType.Groggy:
                {
                    // 넉백
                }
                break;
            #endregion

            case StateType.Terror:
                {
                    // HIGH 도발
                    m_actor.ProblemState = StateType.Terror;

                    TargetPosition = (Vector3)lists[5];
                    m_actor.SetProblemState_UI(true);
                }
                break;

            // AI
            case StateType.Cognition:
                {
                    TargetPosition = (Vector3)lists[5];
                    TargetPosition.y = m_actor.Position.y;

                    transform.LookAt(TargetPosition, Vector3.up);
					
					SFXEffect.BaseData baseDatax = EffectUtility.MakeEffectBaseData( gameObject, 4.0f, "FX_DEBUFF_FRIGHT" );
					if( baseDatax != null )
					{
						EffectManager.Instance.CreateEffect(baseDatax, EffectUtility.OnCallbak);
                    }
                }
                break;
                
			case StateType.Flying:
				{
					m_actor.SetProblemState_UI(true);
					
					if (m_actor.navMeshAgent != null)
						m_actor.navMeshAgent.enabled = false;

					//비행
					_currentCharPosY = transform.position.y;
					TargetPosition = transform.position;
					TargetPosition.y = TargetPosition.y + 1;

					m_actor.StartFlying(TargetPosition);
				}
				break;
				

            case StateType.Silence:
            case StateType.Oppression:
            case StateType.Bind:
			case StateType.Norecover:	// no move
            case StateType.Debuff:
            {
                m_actor.SetProblemState(_eStateType, (float)lists[1]);
                return;
            }
			// A first Shock is set on the actor and goes back to Stay. A Shock that arrives while
			// already shocked shows the stun UI and effect for the duration.
			case StateType.Shock:	// stun
			{
				if (m_actor.ProblemState != StateType.Shock)
				{
					m_actor.SetProblemState(_eStateType, (float)lists[1]);
					ChangeState(spuStay);
				}
				else
				{
					m_actor.SetProblemState_UI(true);
					SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData( this.gameObject, (float)lists[1], "FX_DEBUFF_STUN" );
					EffectManager.Instance.CreateEffect(baseData, EffectUtility.OnCallbak);
				}

				break;
			}

            default:
                break;
        }

        // With a start clip, the three phases run by timer. Without one, the continue clip plays
        // and no timer runs.
        if (_eStateAnimation_Start != Char_Define.eCharAnimationType.None)
        {
            float aniTime = 0f;
            if (m_actor.PlayData.CharInfo != null && m_actor.PlayData.CharInfo._CharAniInfo != null)
            {
                aniTime = m_actor.PlayData.CharInfo._CharAniInfo.AniTime(ActorManager.Instance.GetCharAniType(_eStateAnimation_Start));
            }
            _cStateAniTime.Set(aniTime);
            _cStateAniTime.Play();

            _eStateAniType = eStateAniType.Start;
            _fStateAniTime = (float)lists[1];

            m_actor.SetAnimationAttack(_eStateAnimation_Start);
        }
        else
        {
            m_actor.SetAnimationAttack(_eStateAnimation_Continue);
        }
    }

    /// <summary>
    /// Timer phases: Start ends into Continue for the remaining duration, Continue ends into End,
    /// and End stops. For example, 5 s with a 0.8 s start and a 0.7 s end gives 3.5 s of Continue.
    /// </summary>
    private bool UpdateProblem()
    {
        // UI와 Pose 모션 재생의 시간 동기화
        if (_cStateAniTime.isPlay() == true)
        {
            if (_cStateAniTime.CheckTime() == true)
            {
                _cStateAniTime.Stop();

                // 끝모션이 없을 경우
                if (_eStateAniType != eStateAniType.End)
                {
                    float aniTime_Start = 0f;
                    float aniTime_End = 0f;

                    if (m_actor.PlayData.CharInfo != null && m_actor.PlayData.CharInfo._CharAniInfo != null)
                    {
                        aniTime_Start = m_actor.PlayData.CharInfo._CharAniInfo.AniTime(ActorManager.Instance.GetCharAniType(_eStateAnimation_Start));
                        aniTime_End = m_actor.PlayData.CharInfo._CharAniInfo.AniTime(ActorManager.Instance.GetCharAniType(_eStateAnimation_End));
                    }

                    if (_eStateAniType == eStateAniType.Start)
                    {
                        _eStateAniType = eStateAniType.Continue;

                        float continueTime = _fStateAniTime - (aniTime_Start + aniTime_End);
                        _cStateAniTime.Set(continueTime);
                        _cStateAniTime.Play();

                        m_actor.SetAnimationAttack(_eStateAnimation_Continue);
                    }
                    else
                    {
                        _eStateAniType = eStateAniType.End;

                        _cStateAniTime.Set(aniTime_End);
                        _cStateAniTime.Play();

                        m_actor.SetAnimationAttack(_eStateAnimation_End);
                    }
                }
            }
        }

        // 투구제스쳐
        if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_RAID || User.Instance.IsRaidTutorial() == true)
        {
            // Once the escape count reaches its maximum, an awake request is sent every frame
            // until the state changes.
            if (m_actor.UserID == User.Instance.UserID)
            {
                if (_eGetOutType == SkillGetOutType.ESCAPE_AUTO || _eGetOutType == SkillGetOutType.ESCAPE_USER)
                {
                    if (_i32GetOutValue_CUR >= _i32GetOutValue_MAX)
                    {
                        BS_BATTLE_AWAKE_REQ sendData = Core.Memory.ObjectPools.Acquire<BS_BATTLE_AWAKE_REQ>();
                        sendData.Battleunique = User.Instance.BattleRoomUnique;
                        sendData.CharUnique = m_actor.CharUnique;
                        SendBattlePacket.GetInstance().SendObject(268435865, sendData);
                        Core.Memory.ObjectPools.Release(sendData);
                    }
                }
            }
        }

		// Charm and Terror walk along pathStack toward TargetPosition until within 0.2 units.
		// Knockback and Pull slide to the saved position at 20 units per second.
		if (_eStateType == StateType.Charm || _eStateType == StateType.Terror)
        {
			Vector3 vPosition;

			// 타겟을 따라가기
			if( pathStack.Count == 0 )
				return true;

			Vector3 vDistance = TargetPosition - transform.position;
			vDistance.y = 0.0f;
			
			if( vDistance.sqrMagnitude > 0.04f)
			{
				vPosition = pathStack.Peek();
				float length = Vector3.SqrMagnitude(transform.position - pathStack.Peek());
				float sq = 0.2f;

				if (length < sq)
				{
					pathStack.Pop();
				}

				if( pathStack.Count != 0 )
					vPosition = pathStack.Peek();

				Vector3 vDirection = vPosition - transform.position;
				vDirection.y = 0.0f;
				_CharRotate(vDirection);
				MoveForward(vPosition, m_actor.PlayData.GetTotalMoveSpeed());
			}
        }
        else if (_eStateType == StateType.Knockback || _eStateType == StateType.Pull)
        {
            // 날아갔다가 돌아옴(MoveTo)
            if ((m_actor.Position - _v3KnockbackPos).sqrMagnitude > 0f)
            {
                MoveForward(_v3KnockbackPos, 20.0f);
            }
        }

        return true;
    }

    /// <summary>
    /// Ends the problem: it deletes the overhead effect if the actor has no problem left, plays the
    /// skill's end effect, turns off the UI for the listed types and restores height or position.
    /// </summary>
    private void ExitProblem()
    {
        if (_problemEffect != null && m_actor.ProblemState == StateType.NONE)
        {
            _problemEffect.Delete();
        }

        _eGetOutType = SkillGetOutType.NONE;
        NrTableBattle_Skill_Info skillInfo1 = NrTSingleton<TableBattle_Skill_Info>.Instance.Get(_i64ProblemSkillUnique);

        if (skillInfo1 != null)
        {
            NrTableBattle_Skill_Code skillCode = NrTSingleton<TableBattle_Skill_Code>.Instance.Get(skillInfo1.siBattleSkillCodeUnique);
            if (skillCode != null && skillCode.HitPointEndEffect != "0")
            {
                SFXEffect effect = EffectManager.Instance.GetEffectPool(skillCode.HitPointEndEffect, 0f, true);
                if (effect != null)
                {
                    effect.baseData.ParentGameObject = this.gameObject;
                    EffectUtility.OnCallbak(effect);
                }
            }
        }

        // UI 끄는 부분
        if (_eStateType == StateType.Stun || _eStateType == StateType.Sleep ||
            _eStateType == StateType.Airborne || _eStateType == StateType.Flying ||
			_eStateType == StateType.Knockback || _eStateType == StateType.Pull ||
			_eStateType == StateType.Terror || m_actor.ProblemState == StateType.Shock)
        {
            m_actor.SetProblemState_UI(false);
        }

        // 수동 보정이 필요한 경우
		if (_eStateType == StateType.Airborne || _eStateType == StateType.Flying )
        {
            // Airborne and Flying go back to the saved ground height and get their nav agent back.
            // Knockback and Pull snap to the return point. Sleep and Terror clear the actor's
            // problem flag.
            transform.position = new Vector3(transform.position.x, _currentCharPosY, transform.position.z);

            if (m_actor.navMeshAgent != null)
                m_actor.navMeshAgent.enabled = true;
        }
		else if (_eStateType == StateType.Knockback || _eStateType == StateType.Pull)
        {
            // 날아갔다가 돌아옴(MoveTo)
            m_actor.Position = _v3KnockbackPos;
        }
        else if (_eStateType == StateType.Sleep || _eStateType == StateType.Terror)
        {
            m_actor.ProblemState = StateType.NONE;
        }

		// The user's own character always closes the get-out command and resets its counter.
		if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true)
		{
			_i32GetOutValue_MAX = 0;
			_i32GetOutValue_CUR = 0;
            UIFormManager.Instance.CloseUIForm<UIBattleGetOutCommand>("Battle_GetOut_Command");
		}
    }
    #endregion

    #region Die

    /// <summary>
    /// Handles pending hits, marks the actor dead, removes buffs, problem states and targets, plays
    /// Die1 and starts the cutout shader. The one-second cutout delay is skipped for raid NPC
    /// enemies outside guild battles.
    /// </summary>
    private void EnterDie(params ValueType[] lists)
    {
		_animationEventFunction.CheckHitData();
		
        SetLiveOrDie(false);
        
		m_actor.PlayData.DisableAllBuffEffect();
		m_actor.PlayData.RemoveProvokeEffect();

        // 문제스텡 플래그 제거
        m_actor.InitProblemState();
        if (_problemEffect != null)
        {
            _problemEffect.Delete();
            _problemEffect = null;
        }

		if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_RAID
			&& User.Instance.GuildBattleType == eGuildBattleType.NONE
			&& m_actor.UserID == 0
			&& m_actor.PlayData.CharInfo.eChartype == eCharType.Enemy)
        {
        }
        else
        {
            _cdieTime.Set(1.0f);
            _cdieTime.Play();
        }

        m_actor.PlayData.ClearUIName(); 
        
        // 타겟 초기화
        if (COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true)
        {
            // 라인 표시
            if (m_actor.PlayData.TargetActor != null)
            {
                m_actor.PlayData.TargetActor.PlayData.SetDefaultGrid(false);
            }

            WarningAlramOff();
        }

        // 소환수일때 처리
        if (m_actor.IsSummon == false)
        {
            // Actors that are not summons lose their line and leave their group.
            m_actor.ActorController.LineHide();
            // 그룹캐릭 해제 처리
            GroupCenter.Instance.DeleteGroup(m_actor.CharUnique);
        }
        
        m_actor.SetAnimation(Char_Define.eCharAnimationType.Die1, 0.04f);

        m_actor.PlayData.AttackActorID = 0;
        m_actor.PlayData.TargetActor = null;

        // 보스몬스터일시 오라 제거.
        if (m_actor.PlayData.CharInfo.eChartype == eCharType.Enemy && m_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.Boss && m_actor.PlayData.BossAura != null)
        {
            GameObject.Destroy(m_actor.PlayData.BossAura);
        }

        Skill skill = null;
        // Each of the 20 skill slots clears its drawn area.
        for (short i = 0; i < 20; ++i)
        {
            skill = m_actor.SkillMgr.GetSkillByIndex(i);
            if (skill == null)
            {
                continue;
            }
            skill.InitNonTargetAreaPos();
        }
        
        m_actor.SetShadowActive( false );

		if (m_actor.PlayData.Kind == 2008)
			m_actor.Position = new Vector3(500f, 500f, 500f);

		// 내가 죽음일 경우 상대방 감시용 내 라인 삭제
		if (m_actor.AllyType != User.Instance.MyAllyType)
		{
			// An enemy that dies is removed from the trigger lists of the user's side, which
			// InitRootMotion checks.
			List<Actor> enemyList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
			for (int i = 0; i < enemyList.Count; i++)
			{
				if (enemyList[i] == null)
					continue;
				if (enemyList[i].listTriggerActorUnique == null)
					continue;
				enemyList[i].listTriggerActorUnique.Remove(m_actor.CharUnique);
			}
		}

		m_actor.SetShaderStartCutout(m_actor.Root3DGameObject);
    }

    /// <summary>
    /// Own-side actors that are not summons return false at once, and three boss kinds do the same
    /// to keep their effect. All others fade: the cutoff runs as _fTime / 3.5 until the delay ends,
    /// then restarts and runs as _fTime × 0.275, and the object is deactivated once that value
    /// reaches 1.
    /// </summary>
    private bool UpdateDie()
    {
        if (m_actor.AllyType == User.Instance.MyAllyType)
        {
            if( m_actor.PlayData.CharInfo.IsSummonType() == false )
            {            
                return false;
            }
        }
		
		// 보스몬스터 이펙트 유지.
		if (m_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.Boss ||
			m_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.BOSS_JIAN ||
			m_actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.BOSS_CREATURE_VALKYRIE3)
			return false;
  
		// Cutoff
		_fTime += Time.deltaTime;
		m_actor.SetShaderUpdateCutOff(m_actor.Root3DGameObject, _fTime / 3.5f);
	        
		if (_cdieTime.CheckTime() == true)
		{
			_cdieTime.Stop();
		}
		
		if (_cdieTime.isPlay() == false)
        {
			_fTime += Time.deltaTime;
			if (_bIsCoutout == true)
			{
				float cutOff = _fTime * 0.275f;
				m_actor.SetShaderUpdateCutOff(m_actor.Root3DGameObject, cutOff);
				
				if(cutOff >= 1.0f)
				{
					gameObject.SetActive(false);
				}
			}
			else
			{
				m_actor.SetShaderStartCutout(m_actor.Root3DGameObject);
				_bIsCoutout = true;
			}
        }

        return true;
    }
    /// <summary>
    /// Outside scenario battles and before the finish panel shows, when the user's own character
    /// dies, grayscale turns on if another of the user's own non-summon characters is already dead.
    /// </summary>
    void ExitDie()
    {
		// 라운드 2이상부터
		NrTableBattleInfo NrTBattleInfo = NrTSingleton<TableBattleInfo>.Instance.Get( SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel );
		if (NrTBattleInfo == null )
		{
			return;
		}

		if (User.Instance.IsBattletypeScenario() == true)
			return;

		if (ActorManager.Instance.GetUIBattleFinishNormal_Renew.Visible == true)
			return;

		// 내 팀이 죽을경우
		eAllyType eAlly = m_actor.AllyType;

		if (eAlly == User.Instance.MyAllyType
            && COMMON_Type.IsMyChar(User.Instance.UserID, m_actor.UserID, User.Instance.eRoomType, m_actor.PlayData.BattleSlot) == true)
		{
			// 내 팀 List
			List<Actor> myactoTypeList = ActorManager.Instance.GetMyActorList(eAlly);
			int count = myactoTypeList.Count;
			
			Actor otherMyActor = null;
			for( int i = 0; i < count; i++ )
			{
				otherMyActor = myactoTypeList[ i ];
                if (COMMON_Type.IsMyChar(User.Instance.UserID, otherMyActor.UserID, User.Instance.eRoomType, otherMyActor.PlayData.BattleSlot) == false)
					continue;
				if (m_actor.CharUnique == otherMyActor.CharUnique)
					continue;
				if (otherMyActor.PlayData.CharInfo.IsSummonType() == true)
					continue;
				if (otherMyActor.PlayData.isDie() == true)
				ShaderUtility.EnabledGrayScale(true);
			}
		}
    }
    #endregion

    #region MoveSKill

    /// <summary>
    /// lists[0] is the target. The walk follows pathStack only and stops moving when it is empty,
    /// but the state does not end itself.
    /// </summary>
    private void EnterMoveSKill(params ValueType[] lists)
    {
        TargetPosition = (Vector3)lists[0];

        if (m_actor.PlayData.CharPose == Pose.BATTLE)
        {
            m_actor.SetAnimation(Char_Define.eCharAnimationType.BRun1, 0.04f);
            m_actor.PlayData.EnableSTFEffectBall(true);
        }
        else if (m_actor.PlayData.CharPose == Pose.NORMAL)
        {
            m_actor.SetAnimation(Char_Define.eCharAnimationType.Dash_Walk1, 0.04f);
        }
    }

    private bool UpdateMoveSkill()
    {
        Vector3 vPosition;

        // Using path find method
        if (pathStack.Count == 0)
        {
            return true;
        }
        else
        {
            vPosition = pathStack.Peek();
        }

        float length = Vector3.SqrMagnitude(transform.position - pathStack.Peek());
        float sq = 0.2f;

        if (length < sq)
        {
            pathStack.Pop();
        }

        if (pathStack.Count != 0)
            vPosition = pathStack.Peek();

        Vector3 vDirection = vPosition - transform.position;
        vDirection.y = 0f;
        _CharRotate(vDirection);
		MoveForward(vPosition, m_actor.PlayData.GetTotalMoveSpeed());

        return true;
    }

    private void ExitMoveSKill()
    {
        m_actor.PlayData.EnableSTFEffectBall(false);
    }

	#endregion	

	#region BackMoveto

	/// <summary>
	/// lists[0] is the destination.
	/// </summary>
	private void EnterBackMoveTo( params ValueType[] lists)
	{
		if (lists.Length == 0)
		{
			Debug.LogError("EnterBackMoveTo() params is null!");
			return;
		}

		TargetPosition = (Vector3)lists[0];

        // 스킬의 경우, 중복스킬 발동이 되서 밀리는 경우 스킬에서 알려줌.
		if (_eStateID != eStateID.SKILL)
		{
			if (m_actor.PlayData.CharPose == Pose.BATTLE)
			{
				m_actor.SetAnimation(Char_Define.eCharAnimationType.BRun1, 0.04f);
			}
			else if (m_actor.PlayData.CharPose == Pose.NORMAL)
			{
				m_actor.SetAnimation(Char_Define.eCharAnimationType.Dash_Walk1, 0.04f);
			}
		}
	}

	/// <summary>
	/// Walks straight back, ignoring height, until within 0.5 units (squared 0.25), then returns to
	/// Stay.
	/// </summary>
	private bool UpdateBackMoveTo()
	{
		Vector3 vMoveto = new Vector3( TargetPosition.x, m_actor.Position.y, TargetPosition.z );
		Vector3 vDirection = vMoveto - m_actor.Position;
		vDirection.y = 0.0f;
		if (vDirection.sqrMagnitude > 0.25f) // 짧은 거리면 무시
		{
			vDirection.Normalize();
			_CharRotate(vDirection);
			MoveForward(vMoveto , m_actor.PlayData.GetTotalMoveSpeed());
        }
        else
        {
            ChangeState(spuStay);
        }

        return true;
    }

    private void ExitBackMoveTo()
    {

    }

	#endregion

	#region PlayAniamtion

	/// <summary>
	/// lists[0] is the animation as an int, and lists[1] its duration in seconds as a float. The
	/// tag1 animation also schedules an ULTRA camera shake after 0.1 s and keeps animating off
	/// screen.
	/// </summary>
	private void EnterPlayAni(params ValueType[] lists)
	{
		Char_Define.eCharAnimationType eAniType = (Char_Define.eCharAnimationType)(int)lists[0];
		m_actor.SetAnimationAttack( eAniType );
		
		float millisec = (float)lists[1];
		_cPlayAniTime.Set(millisec);
		_cPlayAniTime.Play();

        if (eAniType == Char_Define.eCharAnimationType.tag1)
        {
            _cAniMotionTime.Set(0.1f);
            _cAniMotionTime.Play();

            m_actor.animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        }
	}

	/// <summary>
	/// When the duration ends, a finished battle queues Victory1 once, but not for battle slot 1.
	/// Otherwise the actor returns to Stay with normal culling. The shake timer is checked only
	/// while the main timer has not yet fired.
	/// </summary>
	bool UpdatePlayAni()
	{
		if (_cPlayAniTime.CheckTime() == true)
		{
			_cPlayAniTime.Stop();
            
            bool isFinish = false;

            if (User.Instance.IsBattlePVP() == true || User.Instance.IsBattlePVP_Practice() == true)
            {
                if (UIBattlePVP.Instance != null)
                {
                    if (UIBattlePVP.Instance.IsFinish == true
                        && _isFinishVictory == false
                        && m_actor.PlayData.BattleSlot != 1
                        )
                    {
                        isFinish = true;
                    }
                }
            }
            else
            {
                if (UIBattle.Instance != null)
                {
                    if (UIBattle.Instance.IsBattleFinish == true
                        && _isFinishVictory == false
                        && m_actor.PlayData.BattleSlot != 1
                        )
                    {
                        isFinish = true;
                    }
                }
            }
			
			if (isFinish == true)
			{
				_isFinishVictory = true;
                float aniTime = m_actor.PlayData.CharInfo._CharAniInfo.AniTime(ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Victory1));
                ChangeState(spuPlayAni, Char_Define.eCharAnimationType.Victory1, aniTime);
            }
			else
			{
					m_actor.animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
					ChangeState( spuStay );
			}
		}
        else if (_cAniMotionTime.CheckTime() == true)
        {
            _cAniMotionTime.Stop();
            CameraBattle.Instance.GetCameraShake.Shaking(CameraShake.eShakingPower.ULTRA, false, CameraShake.eShakeRot.Rot_X);
        }
		
		return true;
	}

	private void ExitPlayAni()
	{

	}

	#endregion	

	#region Dash
	/// <summary>
	/// lists[0] is the dash animation as an int, and lists[1] the destination. The dash lasts the
	/// dash skill's apply time and moves with the accelerating MoveForward from the offset saved
	/// here.
	/// </summary>
	private void EnterDash( params ValueType[] lists )
	{
		Char_Define.eCharAnimationType eAniType = (Char_Define.eCharAnimationType)(int)lists[0];
		m_actor.SetAnimation( eAniType, 0.04f );
		_warpPos = (Vector3)lists[1];

		Skill skill = m_actor.SkillMgr.GetDashSkill();

		if ( skill == null )
		{
			return;
		}
        // 방향 예외처리
		if( _warpPos != m_actor.Position )
			transform.LookAt( _warpPos, Vector3.up );
        // 이펙트로 전환 예외처리
		if ( skill.Skill_Code.CastingMoveEffect != "0" )
		{
			SFXEffect effect = EffectManager.Instance.GetEffectPool( skill.Skill_Code.CastingMoveEffect , 0f, true );
			if ( effect != null )
			{
				effect.baseData.ParentGameObject = m_actor.gameObject;   // 부모본을 몬스터로..
				effect.baseData.Position = m_actor.Position;
				EffectUtility.OnCallbak(effect);
				
				effect.transform.localRotation = Quaternion.AngleAxis(180 , Vector3.up);
			}
		}

		if ( m_actor.PlayData.CharInfo._CharAniInfo == null )
		{
			return;
		}
		float aniTime = (float)skill.Skill_Detail.fApplyTime;
        _cPlayAniTime.Set(aniTime);
        _cPlayAniTime.Play();
		m_vDistance = _warpPos - m_actor.Position;
	}

	/// <summary>
	/// Returns to Stay when the apply time ends. Until then it keeps accelerating toward _warpPos
	/// at the dash skill's move speed.
	/// </summary>
	private bool UpdateDash()
	{
		if (_cPlayAniTime.CheckTime() == true)
		{
			_cPlayAniTime.Stop();
			ChangeState(spuStay);
		}
		
		Vector3 target = _warpPos - m_actor.Position;
		target.y = 0f;
		if (target.sqrMagnitude > 0f)
		{
			MoveForward(_warpPos, m_actor.SkillMgr.GetDashSkill().Skill_Detail.fMoveSpeed, m_actor.SkillMgr.GetDashSkill().Skill_Detail.fMoveSpeed, m_vDistance);
		}
		return true;
	}

	private void ExitDash()
	{
        _cPlayAniTime.Stop();
	}
	
	#endregion

	/// <summary>
	/// lists[0] is the animation as an sbyte, and lists[1] the final position, which is applied
	/// only on exit.
	/// </summary>
	private void EnterAniWarp(params ValueType[] lists)
	{
		sbyte aniType = (sbyte) lists[ 0 ];
		m_actor.SetAnimationAttack((Char_Define.eCharAnimationType)aniType);
		_warpPos = (Vector3)lists[1];
	}
	
	private bool UpdateAniWarp()
	{
		return true;
	}
	
	private void ExitAniWarp()
	{
		m_actor.Position = _warpPos;
	}

	#region UserSkill

	/// <summary>
	/// lists[0] is the user skill index and [1] to [3] the target. It plays the skill's casting
	/// clip and draws its area.
	/// </summary>
	private void EnterUserSkill(params ValueType[] lists)
	{
		i16SkillIndex = (short)lists[0];
		skillTargetPos = new Vector3(  (float)lists[1], (float)lists[2], (float)lists[3] );

		float millisec = 0f;
		UserSkill userSkill = User.Instance.m_UserSkillManager.GetUserSkill(i16SkillIndex);
		if (userSkill != null && userSkill.Skill_Code != null)
		{
			Char_Define.eCharAnimationType eAniType = userSkill.Skill_Code.CastingAnimation;

			m_actor.SetAnimation(eAniType, 0.04f);
			if (m_actor.PlayData.CharInfo._CharAniInfo != null)
			{
				millisec = m_actor.PlayData.CharInfo._CharAniInfo.AniTime( ActorManager.Instance.GetCharAniType(eAniType) );
			}
			userSkill.DrawNonTargetArea(skillTargetPos);
		}

		_cPlayAniTime.Set(millisec);
		_cPlayAniTime.Play();
	}

	private bool UpdateUserSkill()
	{
		return true;
	}

	private void ExitUserSkill()
	{
	}
	
	#endregion

	#region AniMotion
	
	/// <summary>
	/// Plays Damage1 when the character has that clip.
	/// </summary>
	private void EnterAniMotion(params ValueType[] lists)
	{
		if( m_actor.PlayData.CharInfo != null && m_actor.PlayData.CharInfo._CharAniInfo != null
            && m_actor.PlayData.CharInfo._CharAniInfo.IsAnimation( ActorManager.Instance.GetCharAniType( Char_Define.eCharAnimationType.Damage1 ) ) == true )
			m_actor.SetAnimationAttack( Char_Define.eCharAnimationType.Damage1 );

        // 일명 : 제자리 멈춤 방지.
        // 스킬 대기 시간동안에 스킬 도트라인 삭제.
        if (_eStateID == eStateID.SKILL)
        {
            m_Skill = m_actor.SkillMgr.GetSkillByIndex(i16SkillIndex);
            if (m_Skill == null) { Debug.LogError("EnterAniMotion == null " + i16SkillIndex + " " + m_actor.name + " CharUnique:" + m_actor.CharUnique); }
            else { m_Skill.InitNonTargetAreaPos(); }
		}
	}
	private bool UpdateAniMotion()
	{
		return true;
	}

	private void ExitAniMotion()
	{

	}
	#endregion

    #endregion
}
