/*
 * Drives one character GameObject in battle or in the lobby: it holds the character's identity,
 * side and equipment slots, finds and caches its sibling components on first use, and controls the
 * loaded 3D model's animator and materials. The usual order is CreateActor, which builds the
 * GameObject with Play_Data and this component, then FinalizeLoad3DChar or SetRoot3DGameObject
 * once the model exists, which collects materials and enables the rim and cutout shader calls,
 * then SetFinishLoad. ActorUpdate is called from outside each frame: it advances problem-state
 * timers, Play_Data, single-battle HP regeneration and the state component, and it ends collision
 * freezes. Unity trigger callbacks push overlapping characters apart and toggle root motion.
 * UseSkill only range-checks and plays the skill animation, while ApplyBnD computes buff, debuff,
 * damage-over-time or heal values and installs them into the target's Play_Data.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MelreLix;
using static MelreLix.TimesUtility;
using Teldetec.Memory;
using Teldetec.COMMON;
using InHouse.Framework;

/// <summary>
/// Added by CreateActor next to Play_Data. ActorUpdate and MonoSPU_Update are not Unity messages:
/// ActorUpdate needs an outside caller each frame, and MonoSPU_Update runs from the repeating
/// invoke that StartInvoke_MonoAPU starts.
/// </summary>
public class Actor : MonoBehaviour 
{
	/// <summary>
	/// Per-actor unique id; SetProblemState_UI compares it with User.Instance.FocusUnique, and
	/// trigger callbacks add it to or remove it from listTriggerActorUnique on other actors.
	/// </summary>
	[SerializeField]
	private long						_i64CharUnique = 0;
	private long						_i64ParentUnique = 0;
	[SerializeField]
	private long						_i64UserID = 0;
	private bool						_bIsSummon = false;
	
	private Play_Data  					_playData;
	private ActorInstanceCreator  		_actorInsCreator;
	private ActorInstanceCreatorLobby  	_actorInsCreatorLobby;
	private SkillManager				_skillMgr;

	private Actor_Controller			_ActorController = null;
	/// <summary>
	/// Side of this actor; CollisionMove branches on Ally1 and Ally2 and compares it with the other
	/// actor's field to tell allies from enemies, and MonoSPU_Update compares it with
	/// User.Instance.MyAllyType.
	/// </summary>
	private Teldetec.COMMON.eAllyType		m_AllyType;
	public Teldetec.COMMON.eAllyType 		AllyType { get { return m_AllyType; } set { m_AllyType = value; } }
	
	private MonoSPU						_SPU;									//< SPU 의 구조체
	private MonoSPU_Single				_SPU_Single;
	private MonoAPU						_APU;
	private MonoAPUBoss					_APUBoss;
	private MonoSPU_Lobby				_SPU_LOBBY;
	
	private Animator					_animator = null;											//	모델의 에미네이터.
	private LineRenderer				_lineRenderer = null;												//	라인 렌더러
	private NavMeshAgent				_navAgent = null;											//	네비메쉬 에이전트
	private NavGridAgentMono			_navGridAgent = null;											//	그리드 에이전트
	private NavGridWideObstacle			_navGridObs = null;												//	그리드 네비게이션
	private ActorPartLoad				_actorPartLoad;
	
	public  bool						m_bReserve = false;
	public bool							m_bCheckEnterDie = false;
	
	public long 						Actor_Assailant { get; set; }										//< 공격자
	
	#region TweenPosition_Info
	/// <summary>
	/// Created on the first StartDash, StartAirborne or StartFlying and reused after that;
	/// m_i32TwPositionStep decides whether the finish callback chains a second, downward tween.
	/// </summary>
	public TweenPosition				m_twPosition;
	/// <summary>
	/// 0 means the next finish callback starts the drop tween and sets the step to 1; 1 means a
	/// finish callback does nothing. StartDash sets 1, so a dash is a single move.
	/// </summary>
	public int							m_i32TwPositionStep = 0;
	#endregion TweenPosition_Info
	
	/// <summary>
	/// Twenty slots allocated in Awake, all Vector3.zero at first; the nearest-point searches treat
	/// a zero entry as unused and only consult this array when the actor is a WorldBoss.
	/// </summary>
	public Vector3[]					TargetPoint;
	public int							TargetPointIndex = 0; 
	
	/// <summary>
	/// Bit mask changed through SetConditionAtb, DelConditionAtb and IsConditionAtb; bits are only
	/// ever ORed in or masked out, never replaced as a whole.
	/// </summary>
	private long						m_i64ConditionAtb = 0;			// 몬스터 상태 액터.

	/// <summary>
	/// Nine equipment slots; the kind overload of CreateActor fills each with a new ITEM, while the
	/// name overload leaves the entries null.
	/// </summary>
	public Teldetec.COMMON.ITEM[]			m_EquipItem = new Teldetec.COMMON.ITEM[ 9 ];
	public Teldetec.COMMON.ITEM_ABILITY	m_ItemAbility = new Teldetec.COMMON.ITEM_ABILITY();	// 장착하고 있는아이템의 능력치
	public Teldetec.COMMON.clCHAR_ABILITY m_CharAbility = new Teldetec.COMMON.clCHAR_ABILITY();	// 장착하고 있는펫의 능력치
	
    /// <summary>
    /// Current problem state; NONE means no timer is running. SetProblemState and InitProblemState
    /// change it together with the timers below.
    /// </summary>
    public StateType					ProblemState { get; set; }	// 문제 발생 상태
	/// <summary>
	/// Runs for the whole duration of the current problem state; CheckProblemState resets the state
	/// to NONE when it expires.
	/// </summary>
	private CDelayTime					_cProblemTime = new CDelayTime();					// 문제 발생 시간
	/// <summary>
	/// Only armed while ProblemState is Shock, with a random interval from
	/// SetProblemState_ShockTime; when it fires, CheckProblemState forces the shock reaction once
	/// and stops it.
	/// </summary>
	private CDelayTime					_cProblemTime_ShockCheck = new CDelayTime();		// 충격에 의한 공포확률 시간
	public int 							Create_Index;
	public int 							ZoneIndex { get; set; }
	public bool 						IsPreLoad { get; set; }										//<선로딩 한 몬스터인지 여부

	public  Vector3                     m_vPos = new Vector3(0, 0, 0);       // 서버에서 제공한 위치.

	/// <summary>
	/// Used for the rim colour only when SetRimLight ends up disabled; an enabled rim always takes
	/// the caller's colour.
	/// </summary>
	private static Color				RIM_COLOR_FOCUS = MelreLix.ShaderUtility.NewHSV(255, 255, 255, 255);	// 포커싱시의 색상
	
	public BattleItemOption 			m_BattleItemGradeOption = new BattleItemOption();		// 아이템 인챈트 옵션
	public BattlePassiveSkill 			m_BattlePassiveSkill = new BattlePassiveSkill();		// 패시브 스킬
	public BattleSkillTree 				m_BattleSkillTree = new BattleSkillTree();				// 스킬트리
	
	/// <summary>
	/// Battle.Instance.PlayTimeSec at the last regeneration tick in TiemApply; the elapsed whole
	/// seconds since it scale the heal.
	/// </summary>
	public long							ItemLastTime;

	private GameObject					_root3DGameObject;
	private SkinnedMeshRenderer			_skinnedMesh;												//	현재 액터의 스킨리시브 (?)
	private CapsuleCollider				m_CapsuleCollider = null;
	private TsFadeTarget				m_fadeTarget = null;										//	서서히 사라지는 오브젝트

	/// <summary>
	/// Set true on entering the map terrain collider or the partition collider by name, and cleared
	/// on exiting either or on touching a terrain BoxCollider.
	/// </summary>
	public bool							bTriggerMapWall = false;									// 충돌맵 여부 확인.
	/// <summary>
	/// Built on first use from the current battle map scene name and kept for the life of the
	/// actor; the partition name below works the same way.
	/// </summary>
	private string						m_strMapColliderName = string.Empty;
	private string						m_strWallColliderName = string.Empty;
	public  bool						bActive_rootAniEndPos = false;
	public  Vector3						rootAniEndPos = Vector3.zero;
	public  long						DrainTarget_CharUnique=0;


	// 사제 전용.
	public float 						LightProbePower;
	public bool							m_isDieActionEnd = false;									// 죽는 모션 끝났는지 여부
	
	public GameObject 					Root3DGameObject { get { return _root3DGameObject; } }
	public SkinnedMeshRenderer 			SkinnedMesh { get { return _skinnedMesh; } set { _skinnedMesh = value; } }
	public bool 						FinishLoad { get { return _bFinishLoad; } }
	public Transform					DummyShot { get { return _dummyShot; } }

	public long CharUnique
	{
		get { return _i64CharUnique; }
		set { _i64CharUnique = value; }
	}

	public long ParentUnique
	{
		get { return _i64ParentUnique; }
		set { _i64ParentUnique = value; }
	}

	public long UserID
	{
		get { return _i64UserID; }
		set { _i64UserID = value; }
	}

	public bool IsSummon
	{
		get { return _bIsSummon; }
		set { _bIsSummon = value; }
	}
	
	#region Component
	public Play_Data PlayData
	{
		get
		{
			if (_playData == null)
			{
				_playData = gameObject.GetComponent<Play_Data>();
			}
			return _playData;
		}
	}
	
	public ActorInstanceCreator ActorInsCreator
	{
		get
		{
			if (_actorInsCreator == null)
			{
				_actorInsCreator = gameObject.GetComponent<ActorInstanceCreator>();
			}
			return _actorInsCreator;
		}
	}

	public ActorInstanceCreatorLobby ActorInsCreatorLobby
	{
		get
		{
			if (_actorInsCreatorLobby == null)
			{
				_actorInsCreatorLobby = gameObject.GetComponent<ActorInstanceCreatorLobby>();
			}
			return _actorInsCreatorLobby;
		}
	}

	public SkillManager SkillMgr
	{
		get
		{
			if (_skillMgr == null)
			{
				_skillMgr = gameObject.GetComponent<SkillManager>();
			}
			return _skillMgr;
		}
	}

	public Actor_Controller ActorController
	{
		get
		{
			if ( null == _ActorController )
			{
				_ActorController = gameObject.GetComponent<Actor_Controller>();
			}
			return _ActorController;
		}
	}
	
	public MonoSPU MonoSPU
	{
		get
		{
			if (_SPU == null) 
			{
				_SPU = gameObject.GetComponent<MonoSPU>();
			}
			return _SPU;
		}
	}
	
	public MonoSPU_Single MonoSpuSingle
	{
		get
		{
			if (_SPU_Single == null) 
			{
				_SPU_Single = gameObject.GetComponent<MonoSPU_Single>();
			}
			return _SPU_Single;
		}
	}
	
	public MonoAPU MonoApu
	{
		get
		{
			if (_APU == null)
			{
				_APU = gameObject.GetComponent<MonoAPU>();
			}
			
			return _APU;
		}
	}
	
	public MonoAPUBoss MonoApuBoss
	{
		get
		{
			if (_APUBoss == null)
			{
				_APUBoss = gameObject.GetComponent<MonoAPUBoss>();
			}
			
			return _APUBoss;
		}
	}
	
	public MonoSPU_Lobby MonoSPU_LOBBY
	{
		get
		{
			if (_SPU_LOBBY == null)
			{
				_SPU_LOBBY = gameObject.GetComponent<MonoSPU_Lobby>();
			}
			return _SPU_LOBBY;
		}
	}

	public Vector3 Position
	{
		get { return gameObject.transform.position; }
		set { gameObject.transform.position = value; }
	}
	
	public Animator animator 
	{ 
		get 
		{ 			
			if ((_animator == null) && (_root3DGameObject != null))
			{
				_animator = _root3DGameObject.GetComponent<Animator>(); 
			}
			
			return _animator; 
		} 
	}

	public LineRenderer LineRender
	{
		get
		{
			if (_lineRenderer == null)
			{
				_lineRenderer = gameObject.GetComponent<LineRenderer>();
			}

			return _lineRenderer;
		}
	}
	
	public NavMeshAgent navMeshAgent
	{
		get
		{
			if (_navAgent == null) 
			{
				_navAgent = gameObject.GetComponent<NavMeshAgent>();
			}
			
			return _navAgent;
		}
	}

	public NavGridAgentMono navGridAgent
	{
		get
		{	
			if (_navGridAgent == null) 
			{
				_navGridAgent = gameObject.GetComponent<NavGridAgentMono>();
			}

			return _navGridAgent;
		}
	}

	public NavGridWideObstacle navGridObs
	{
		get
		{
			if (_navGridObs == null) 
			{
				_navGridObs = gameObject.GetComponent<NavGridWideObstacle>();
			}

			return _navGridObs;
		}
	}
	
	public ActorPartLoad partLoad
	{
		get
		{
			if (_actorPartLoad == null)
			{
				_actorPartLoad = gameObject.GetComponent<ActorPartLoad>();
			}

			return _actorPartLoad;
		}
	}
	#endregion Component
	/// <summary>
	/// Filled only by GetAllActorMaterials; SetRimLight and the cutout methods walk this list, so
	/// they have nothing to change until a model root is set.
	/// </summary>
	private List<Material>				_listMaterial = new List<Material>();						//	액터에 적용되어있는 모든 메테리얼
	
	private Transform					_dummyShot = null;
	public GameObject					m_EffectNode  = null;										//< 3band effect를 붙일 노드
	/// <summary>
	/// Public because CollisionMove also starts it on the other actor. While it runs, ActorUpdate
	/// keeps root motion and the grid agent off; when it expires they are turned back on.
	/// </summary>
	public CDelayTime					_cCollisionTime	= new CDelayTime();
	
	#region Animaition info
	/// <summary>
	/// Becomes true the first time materials are collected; the shader methods return at once while
	/// it is false, and GetAllActorMaterials never runs twice.
	/// </summary>
	private bool						_bIsSetRenderer = false;
	private Char_Define.eCharAnimationType	_eCurrentAniType;										// 현재 에니메이션 상태.
	/// <summary>
	/// Timed to the appear1 clip length for APPEARMON characters; _CoFinishAnimation polls it to
	/// know when the appearance ends.
	/// </summary>
	private CDelayTime						_timeAnimation = new CDelayTime();							// 에니메이션 시간.
	#endregion
	
	/// <summary>
	/// Name of the model child looked up as the shot origin exposed by DummyShot.
	/// </summary>
	private const string				DUMMY_SHOT = "dmshot";
	
	/// <summary>
	/// 액터의 모든 메테리얼을 수집한다.
	/// </summary>
	private void GetAllActorMaterials()
	{
		// A second call does nothing, even if another model root is later set, so materials are
		// collected from the first model only.
		if( true == _bIsSetRenderer )
		{
			return;
		}
		// Returns before setting the flag, so a call without a model can be retried later.
		if ( null == Root3DGameObject )
		{
			return;
		}
		
		// Renderer.materials gives each renderer its own material instances, so the rim and cutout
		// values set later affect only this actor's model and not other objects sharing the same
		// asset.
		_bIsSetRenderer = true;
		Renderer[] listRenderers = Root3DGameObject.GetComponentsInChildren< Renderer >();
		
		for ( int k = 0, length = listRenderers.Length; k < length; ++k )
		{
			Renderer renderer = listRenderers[ k ];
			for ( int j = 0, countJ = renderer.materials.Length; j < countJ; ++j )
			{
				_listMaterial.Add( renderer.materials[ j ] );
			}
		}
		
		// Stays null if the model has no child with this name; DummyShot then returns null.
		_dummyShot = MelreLix.ScreenUtility.GetChild( Root3DGameObject.transform, DUMMY_SHOT );
	}
	
	/// <summary>
	/// Drops references to the model, materials and cached components when Unity destroys this
	/// object, so the destroyed actor no longer holds them.
	/// </summary>
	void OnDestroy()
	{
		_root3DGameObject		= null;
		_skinnedMesh			= null;
		
		m_EquipItem				= null;
		m_ItemAbility			= null;
		m_CapsuleCollider		= null;
		m_BattleItemGradeOption	= null;
		m_BattlePassiveSkill	= null;
		m_BattleSkillTree		= null;
		m_fadeTarget			= null;
		_dummyShot				= null;
		
		_listMaterial.Clear();
		_listMaterial = null;

		_playData 				= null;
		_actorInsCreator 		= null;
		_actorInsCreatorLobby 	= null;
		_skillMgr 				= null;
	
		_ActorController 		= null;
		_SPU 					= null;									//< SPU 의 구조체
		_SPU_Single 			= null;
		_APU 					= null;
		_APUBoss 				= null;
		_SPU_LOBBY				= null;
		
		_animator 				= null;									//	모델의 에미네이터.
		_lineRenderer 			= null;									//	라인 렌더러
		_navAgent 				= null;									//	네비메쉬 에이전트
		_navGridAgent 			= null;									//	그리드 에이전트
		_navGridObs 			= null;									//	그리드 네비게이션
		_actorPartLoad 			= null;
	}
	
	/// <summary>
	/// Rules: bEnalbe true applies the given colour and power whatever the power is; bEnalbe false
	/// with enablePower above 0 still turns the rim on with the given values; bEnalbe false with
	/// power 0 or less writes RIM_COLOR_FOCUS, power -5 and _IsRim 0. Example: (false, red, 2.0)
	/// gives red, 2.0 and _IsRim 1.
	/// </summary>
	public void SetRimLight( bool bEnalbe, Color enbaleCOLOR, float enablePower )
	{
		// Nothing to change before a model has been set and its materials collected.
		if( false == this._bIsSetRenderer )
		{
			return;
		}
		
		Color color = RIM_COLOR_FOCUS;
		float power = -5.0f;
		
		if( false == bEnalbe )
		{
			if( 0.0f < enablePower )
			{
				bEnalbe = true;
				
				color = enbaleCOLOR;
				power = enablePower;
			}
		}
		else
		{
			color = enbaleCOLOR;
			power = enablePower;
		}
		
		for( int count = _listMaterial.Count, i = 0; i < count; ++i ) 
		{ 
			// Null entries are skipped because materials in the list can be destroyed while the
			// list still holds them.
			if( null == _listMaterial[ i ] ) 
				continue; 

			_listMaterial[ i ].SetColor( "_RimColor", color ); 			
			_listMaterial[ i ].SetFloat( "_RimPower", power ); 
			
			
			if( true == bEnalbe ) 
			{ 
				_listMaterial[ i ].SetFloat( "_IsRim", 1.0f ); 
			}
			else 
			{ 
				_listMaterial[ i ].SetFloat( "_IsRim", 0.0f ); 
			}
		}
	}
	
	/// <summary>
	/// 액터 디졸브 효과 시작
	/// </summary>
	public void SetShaderStartCutout( GameObject _Des )						// _IsCutOut 쉐이더의 CutOff값 초기화
	{
		// Switches each collected material into cutout mode by setting _IsCutOut to 1;
		// SetShaderUpdateCutOff then drives the threshold. Without a collected model this does
		// nothing.
		if( false == this._bIsSetRenderer )
		{
			return;
		}
		
		for ( int count = _listMaterial.Count, i = 0; i < count; ++i ) 
		{ 
			if( null == _listMaterial[ i ] ) 
				continue; 
			
			Material curMat = _listMaterial[ i ];
			curMat.SetFloat( "_IsCutOut", 1.0f ); 
		}
	}

	/// <summary>
	/// 액터 디졸브 효과 진행.
	/// </summary>
	public void SetShaderUpdateCutOff( GameObject _Des, float _fCouout )					
	{
		// Writes the same _Cutoff threshold to every collected material; the caller supplies a new
		// value each step to advance the dissolve.
		if( false == this._bIsSetRenderer )
		{
			return;
		}
		
		for( int count = _listMaterial.Count, i = 0; i < count; ++i ) 
		{ 
			if( null == _listMaterial[ i ] ) continue; 
			
			Material curMat = _listMaterial[ i ];
			curMat.SetFloat( "_Cutoff", _fCouout );
		}
	}
	
	/// <summary>
	/// 액터.(캐릭터) 생성.
	/// </summary>
	public static Actor CreateActor( int kind, GameObject goParent, Vector3 position, bool bIsSummon, Int16 Level, Byte Grade, Byte rarity, Teldetec.COMMON.eAllyType allyType )
	{
		// Builds a table-driven actor: looks the kind up in TableCharInfo, names the GameObject
		// after the row's charKey, places it under goParent on the CHARACTER layer, adds Play_Data
		// and SkillManager, then the Actor, and copies level, grade, rarity and element from the
		// arguments and the row.
		NrTableCharInfo charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get( kind );
		if ( null==charInfo )
		{
			Debug.LogError("CreateActor Kind :" + kind + " Levle:" + Level + " Grade:" + Grade );
		}

		GameObject go = new GameObject( charInfo.charKey );
		go.transform.position = position;

		//< 부모를 현재 액터 매니져 밑으로 배정 함
		go.transform.parent = goParent.transform;
		
		//< 레이어는 캐릭터로 설정, 타겟팅을 위해서 카메라 마스크 추가, 플레이어, NPC가 적들을 타겟팅 하기 위해서
		go.layer = (int)TsLayer.CHARACTER;
		// Play_Data must exist before the Actor is configured, because the PlayData property below
		// finds it through GetComponent on first use and caches it.
		go.AddComponent< Play_Data >();
		go.AddComponent< SkillManager >();
		
		// 액터 등록....
		Actor actor = go.AddComponent< Actor >();
		actor.AllyType = allyType;
		actor.PlayData.Kind = kind;
		actor.IsSummon = bIsSummon;
		
		actor.PlayData.LEVEL = Level;
		actor.PlayData.GRADE = Grade;
		actor.PlayData.Rarity = rarity;
		actor.PlayData.ElementType = charInfo.ElementType;


		// Gives every one of the nine equipment slots an empty ITEM so code reading m_EquipItem
		// finds no null entry on actors made by this overload.
		for (int i = 0; i < 9; i++)
		{
			actor.m_EquipItem[i] = new Teldetec.COMMON.ITEM();
		}

		// ORs MCT_NONE into the condition mask without clearing any other bit.
		actor.SetConditionAtb( (long)MONSTER_CONDITION_TPYE.MCT_NONE );
		
		return actor;
		
	}
	
	/// <summary>
	/// Builds a bare actor with only Play_Data; no SkillManager is added and no table row is read,
	/// so kind, level and equipment slots are left unset.
	/// </summary>
	public static Actor CreateActor( GameObject goParent, Vector3 position, string name )
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		
		//< 부모를 현재 액터 매니져 밑으로 배정 함
		go.transform.parent = goParent.transform;
		
		//< 레이어는 캐릭터로 설정, 타겟팅을 위해서 카메라 마스크 추가, 플레이어, NPC가 적들을 타겟팅 하기 위해서
		go.layer = (int)TsLayer.CHARACTER;
		go.AddComponent<Play_Data>();
		
		// 액터 등록....
		Actor actor = go.AddComponent<Actor>();

		actor.SetConditionAtb((long)MONSTER_CONDITION_TPYE.MCT_NONE);
		
		return actor;
	}

	/// <summary>
	/// Runs when CreateActor adds the component, before the caller sets its properties; IsPreLoad
	/// starts false and all twenty target points start at zero, which the nearest-point searches
	/// treat as unused.
	/// </summary>
	void Awake()
	{
		IsPreLoad = false;
		TargetPoint = new Vector3[20];
		for(int i = 0; i < 20; ++i)
		{
			TargetPoint[ i ] = Vector3.zero;
		}

		m_bCheckEnterDie = false;
	}
	
	/// <summary>
	/// 3D 캐릭터 로드 완료 처리.
	/// </summary>
	public void FinalizeLoad3DChar( GameObject root3DGameObject )
	{
		// 등록 하는 캐릭터 타입에 따라서 틀림. 현재는 Player Type 이다. Player Type Data 등록 함수에 추가.
		SetRoot3DGameObject( root3DGameObject );
		
		// Preloaded enemies on the Ally2 side add to ActorCreateAgent.LoadEnemyCount once their
		// model is attached; other actors only get their model root set.
		if (AllyType == eAllyType.eAllyType_Ally2 && IsPreLoad)
		{
			//< 선로딩 한 몬스터인지 여부
			ActorCreateAgent.LoadEnemyCount++;
		}
	}
	
	private bool _bFinishLoad = false;
	/// <summary>
	/// Marks loading as done. In a single battle, player characters also start the repeating
	/// MonoSPU_Update invoke: first call after 1 second, then every 0.1 seconds until
	/// EndInvoke_MonoAPU.
	/// </summary>
	public void SetFinishLoad()
	{
		_bFinishLoad = true;
		
		if ( COMMON_Type.IsBattleSingle(User.Instance.eRoomType) && PlayData.CharInfo.eChartype == eCharType.Player)
		{
			StartInvoke_MonoAPU();			
		}
		
	}
	
	/// <summary>
	/// A null root is ignored and keeps any previous root. Materials are collected only on the
	/// first non-null root, since GetAllActorMaterials returns once its flag is set.
	/// </summary>
	public void SetRoot3DGameObject( GameObject root3DGameObject )
	{
		if( null != root3DGameObject )
		{
			_root3DGameObject = root3DGameObject;
			GetAllActorMaterials();
		}
	}
	
	/// <summary>
	/// 캐럭터 삭제(메모리 해제).
	/// </summary>
	public void Delete()
	{
		// Tears down in order: model root first, then every shared material of the skinned mesh
		// with asset destruction allowed, then the skinned mesh component, and last this
		// GameObject, whose destruction runs OnDestroy.
		if( null != _root3DGameObject )
		{
			UnityEngine.Object.Destroy( _root3DGameObject );
			_root3DGameObject = null; 
		}
		
		if( null != _skinnedMesh ) 
		{ 
			Material[] materials = _skinnedMesh.sharedMaterials; 
			
			for( int i = 0; i < materials.Length; i++ ) 
			{ 
				UnityEngine.Object.DestroyImmediate( materials[ i ], true ); 
			} 
			
			UnityEngine.Object.Destroy( _skinnedMesh ); 
		}
		
		UnityEngine.Object.Destroy (this.gameObject);
	}

	// 현재 에니메이션 상태.
	public Char_Define.eCharAnimationType CurrentAniType
	{
		get { return this._eCurrentAniType; }
		set	  { this._eCurrentAniType = value; }
	}

	#region 애니매이션 타임.
	// 에니매이션 시간 빼왔다.
	public float GetAnimationLength( Char_Define.eCharAnimationType eCharAniType )
	{
		// Reads the cached _playData field rather than the PlayData property, so it expects
		// PlayData to have been read once already (the kind overload of CreateActor does this).
		// The enum is mapped to a clip name through ActorManager before AniTime looks it up; with
		// no animation info it returns 0.
		if (this._playData.CharInfo._CharAniInfo == null)
			return 0.0f;
		
		return this._playData.CharInfo._CharAniInfo.AniTime( ActorManager.Instance.GetCharAniType( eCharAniType ) );
	}
	
	// 에니매이션 시간 빼왔다.
	public float GetAnimationLength( string aniName )
	{
		// Same lookup by clip name, with the same reliance on the cached _playData field and the
		// same 0 fallback.
		if ( _playData.CharInfo._CharAniInfo == null)
			return 0.0f;
		
		return this._playData.CharInfo._CharAniInfo.AniTime( aniName );
	}
	#endregion 애니매이션 타임.
	
	/// <summary>
	/// 애니매이션 적용.
	/// </summary>
	public void SetAnimation( Char_Define.eCharAnimationType eCharAniType, float transitionDuration = 0.04f )
	{
		// Asking for the state already playing is ignored, so repeated calls do not restart the
		// cross-fade. The current type only changes when an animator exists, so without a model
		// the type stays as it was.
		if (this._eCurrentAniType == eCharAniType)
		{
			return;
		}
		
		if( null != this.animator )
		{
			this.animator.enabled = true;
			
			if (eCharAniType == Char_Define.eCharAnimationType.None)
			{
				// None is logged but still passed on to the cross-fade.
				Debug.LogError("SetAnimation :" + eCharAniType);
			}
			
			this.animator.CrossFade( ActorManager.Instance.GetCharAniType( eCharAniType ), transitionDuration);
			this._eCurrentAniType = eCharAniType;
		}
		
		// Runs when the now-current type is appear1 on an APPEARMON character: the timer is reset
		// to the clip length and the coroutine waits for it, so the HP bar and shadow show only
		// after the appearance finishes.
		if (_eCurrentAniType == Char_Define.eCharAnimationType.appear1 && _playData.CharInfo.IsCharAtb((Int64)Teldetec.COMMON.CHAR_ATB.APPEARMON) )
		{
			float time = GetAnimationLength(_eCurrentAniType);
			_timeAnimation.Stop();
			_timeAnimation.Set(time);
			_timeAnimation.Play();
			
			Debug.LogError(string.Format("CHAR_ATB_APPEARMON Ani Set [{0}]", time.ToString() ));
			StartCoroutine( _CoFinishAnimation(_eCurrentAniType) );
		}
	}
	
	/// <summary>
	/// Polls every 0.1 seconds, so the finish can come up to 0.1 seconds after the timer expires.
	/// It checks the type it was started with, not the current type, before turning on the HP UI
	/// and the shadow.
	/// </summary>
	IEnumerator _CoFinishAnimation(Char_Define.eCharAnimationType anitype)
	{
		while( _timeAnimation.CheckTime() == false)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		_timeAnimation.Stop();
		
		if (anitype == Char_Define.eCharAnimationType.appear1 && _playData.CharInfo.IsCharAtb((Int64)Teldetec.COMMON.CHAR_ATB.APPEARMON) )
		{
			_playData.uiName.SetHPEnabled( true );
			SetShadowActive(true);
			Debug.LogError("CHAR_ATB_APPEARMON Ani Stop!!");
		}
	}

	/// <summary>
	/// 애니매이션 강제 적용.
	/// </summary>
	public void SetForceAnimation( Char_Define.eCharAnimationType eCharAniType )
	{
		// Unlike SetAnimation, there is no same-state check: it always cross-fades over 0.1
		// seconds by hash and records the type, which can restart the state that is already
		// playing.
		if( null != this.animator )
		{
			this.animator.CrossFade( ActorManager.Instance.GetCharAniHash( eCharAniType ), 0.1f );
			this._eCurrentAniType =  eCharAniType;
		}
	}

	public void DefaultAnimation()
	{
		// Cross-fades back into the recorded current type over 0.1 seconds, for example after
		// another caller changed the animator directly.
		if( null != this.animator )
		{
			this.animator.CrossFade( ActorManager.Instance.GetCharAniHash( this._eCurrentAniType ), 0.1f );
		}	
	}
	
	/// <summary>
	/// 공격동작에 대한 애니매이션 전환.
	/// </summary>
	public void SetAnimationAttack( Char_Define.eCharAnimationType eCharAniType )
	{
		// Play on layer 0 from normalized time 0 restarts the clip even when the same attack is
		// already playing, so a repeated attack starts over each time.
		if( null != this.animator )
		{
			this.animator.Play( ActorManager.Instance.GetCharAniHash( eCharAniType ), 0, 0.0f  );
			this._eCurrentAniType = eCharAniType;
		}
	}
	
	/// <summary>
	/// 공격동작에 대한 애니매이션 전환(StringName).
	/// </summary>
	public void SetAnimationAttack( Char_Define.eCharAnimationType eCharAniType, string aniName )
	{
		// Unlike the hash overload, a request for the current type is ignored, so the named clip
		// is not restarted.
		if (this._eCurrentAniType == eCharAniType)
		{
			return;
		}

		if( null != this.animator )
		{				
			this.animator.Play( aniName, 0, 0.0f );
			_eCurrentAniType = eCharAniType;
		}
	}
	
	public void SetAnimationAttack( string aniName)
	{
		if (null != this.animator)
		{
			// The recorded type is derived back from the clip name, so later SetAnimation calls
			// compare against the right state.
			this.animator.Play(aniName, 0, 0.0f);
			_eCurrentAniType = ActorManager.Instance.GetCharAniTypeByString(aniName);
		}
	}

	public void SetAnimationSpeed(float fSpeed)
	{
		if( null != this.animator )
		{
			this.animator.speed = fSpeed;
		}	
	}

	/// <summary>
	/// Heals in 3-second batches. Example: ItemLastTime 10 and PlayTimeSec 13 trigger a tick with
	/// time 3; outside a fight only the timestamp moves, so idle time is never counted in a later
	/// heal.
	/// </summary>
	private void TiemApply()
	{
		if (this.ItemLastTime + 3 <= Battle.Instance.PlayTimeSec)
		{
			int HPRegen = 0;
			if (!this.PlayData.IsFighting)
			{
				ItemLastTime = Battle.Instance.PlayTimeSec;
			}
			else
			{
				long time = Battle.Instance.PlayTimeSec - ItemLastTime;
				ItemLastTime = Battle.Instance.PlayTimeSec;
				
				// 몬스터도 일반 회복만 일어나도록 수정.
				if (this.PlayData.HP < this.PlayData.MAX_HP && this.ProblemState != StateType.Silence)
				{
					int nItemApply		= foundation.NrTSingleton< ItemManager >.Instance.ActorItemOptionTimeApply( this );
					int nPlayDataApply	= this.PlayData.HPRegen;
					int nSkillTreeApply = foundation.NrTSingleton< SkillTreeManager >.Instance.ActorSKillTreeTimeApply( this );
					
					// Per-second regeneration from items, Play_Data, the skill tree and the
					// original abilities is summed, then multiplied by the elapsed seconds.
					// Example: 2 + 5 + 1 + 2 = 10 per second over 3 seconds gives 30.
					HPRegen = nItemApply + nPlayDataApply + nSkillTreeApply + (int)this.PlayData._OriginalAbilities.HPRegen;
					
					// 시간 누적 적용 처리
					HPRegen *= ( int )time;
				}
			}
			
			if(HPRegen > 0)
			{
				this.PlayData.SetDamage(HPRegen, HitType.HEAL, false );
				// The same amount is applied to Play_Data as a heal and passed negated to the
				// single-battle state component's SetHP.
				this.MonoSpuSingle.SetHP(-HPRegen, HitType.HEAL, Teldetec.COMMON.StateType.NONE);
			}
		}
	}
	
	/// <summary>
	/// 액터의 Update.
	/// </summary>
	public void ActorUpdate()
	{
		// Nothing runs on the Start stage. Elsewhere the order is skill range preview,
		// problem-state expiry, Play_Data update, then either single-battle regeneration with its
		// state update or the multiplayer state update.
		if (StageSystem.GetCurrentStageID() == (int)global::Stage.eSTAGELIST.Start)
		{
			return;
		}
		
		//스킬 범위 누적
		if ( null != SkillMgr )
		{
			SkillMgr.PreDrawRange();
		}
		
		CheckProblemState();
		PlayData._Update();	
		
		#region Layer In Battle single
		if (User.Instance.IsBattleSingle() )
		{
			TiemApply();
			
			if (null != MonoSpuSingle)			
				MonoSpuSingle._FixedUpdate();
		}
		#endregion Layer In Battle single
		else
		{
			if (null != MonoSPU)
				MonoSPU._FixedUpdate();
		}
		
		// 충돌 후 애니메이션 도중 이동/회전 방해 방지
		if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
		{
			if (_cCollisionTime.isPlay())
			{
				if (_cCollisionTime.CheckTime())
				{
					_cCollisionTime.Stop();
					
					if (animator)
						animator.applyRootMotion = true;
					
					if (navGridAgent)
						navGridAgent.enabled = true;
				}
				else
				{
					if (animator)
						animator.applyRootMotion = false;
					
					if (navGridAgent)
						navGridAgent.enabled = false;
				}
			}			
		}
	}
	
	/// <summary>
	/// CharUnique of each character currently overlapping this one; entries are added on trigger
	/// enter and removed on trigger exit. List.Add keeps duplicates and Remove drops one matching
	/// entry.
	/// </summary>
	public List< long > listTriggerActorUnique = new List< long >();
	/// <summary>
	/// Acts only outside the Start stage, while fighting, and once a model animator exists.
	/// Character-layer colliders are expected to carry an Actor; dead ones are ignored, and live
	/// ones are pushed through CollisionMove and recorded in the list.
	/// </summary>
	private void OnTriggerEnter( Collider collider )
	{
		if (StageSystem.GetCurrentStageID() == (int)global::Stage.eSTAGELIST.Start)
		{
			return;
		}
		
		if (false == this.PlayData.IsFighting)
		{
			return;
		}
		
		if (null == this.animator)
		{
			return;
		}
		
		//< 현재 트리거에 들어온 것은 캐릭터
		if( TsLayer.CHARACTER == collider.gameObject.layer )
		{
			Actor actor = collider.gameObject.GetComponent< Actor >();
			if (actor.PlayData.isDie())
			{
				return;
			}
			
			CollisionMove( ref collider );
			
			if( null == listTriggerActorUnique )
			{
				listTriggerActorUnique = new List< long >();
			}
			
			listTriggerActorUnique.Add( actor.CharUnique );
		}
		//< 캐릭터가 아닌 다른 무언가와 충돌 하였을 때
		else if( TsLayer.TERRAIN == collider.gameObject.layer )
		{
			// The exact-type comparison picks out box colliders on the terrain layer: touching one
			// turns root motion back on and clears the wall flag.
			if (typeof(BoxCollider) == collider.GetType())
			{
				animator.applyRootMotion = true;
				bTriggerMapWall = false;
				return;
			}

			if (m_strMapColliderName == string.Empty)
			{
				// The name is the current battle map scene name followed by "_terrain_collider";
				// only a collider with exactly that object name stops root motion and marks the
				// wall.
				m_strMapColliderName = StringBuilder.StringFormat("{0}_terrain_collider", 
				                                                  foundation.NrTSingleton<TableBattle_Map_Info>.Instance.GetBattleMapSceneName(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID));
			}

			if (collider.gameObject.name.Equals(m_strMapColliderName))
			{
				animator.applyRootMotion = false;
				bTriggerMapWall = true;
			}
		}
		else 
		{
			if (m_strWallColliderName == string.Empty)
			{
				// Colliders on any other layer are compared with the scene name followed by
				// "_partition", which has the same wall effect.
				m_strWallColliderName = StringBuilder.StringFormat("{0}_partition", foundation.NrTSingleton<TableBattle_Map_Info>.Instance.GetBattleMapSceneName(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID));
			}

			if (collider.gameObject.name.Equals(m_strWallColliderName))
			{
				animator.applyRootMotion = false;
				bTriggerMapWall = true;
			}
		}
	}
	
	/// <summary>
	/// Called every physics step while two triggers overlap, so CollisionMove keeps separating
	/// characters until they part. Unlike enter, it does not check the stage or the animator.
	/// </summary>
	private void OnTriggerStay( Collider collider )
	{
		if (null == this.PlayData || null == collider.gameObject)
			return;
		
		if (false == this.PlayData.IsFighting)
			return;

		//< 캐릭터가 아닌 다른 무언가와 충돌 하였을 때
		if( TsLayer.CHARACTER == collider.gameObject.layer )
		{
			CollisionMove( ref collider );
		}
	}
	
	/// <summary>
	/// Separation rules depend on room type, this actor's side and the other actor's enemy kind; in
	/// each case the moves and freezes are short and timed by _cCollisionTime.
	/// </summary>
	private void CollisionMove( ref Collider collider )
	{
		// 멀티
		if ( COMMON_Type.IsBattleMulti(User.Instance.eRoomType) )
		{
			// Reads the _SPU field, which is filled only after the MonoSPU property has been read;
			// until then multiplayer collisions are skipped.
			if (null == _SPU)
			{
				return;
			}
			
			//< 상태값이 dash 이면 return
			if (_SPU.StateID == MonoSPU.eStateID.DASH || 
			    _SPU.StateID == MonoSPU.eStateID.CASTING || 
			    _SPU.StateID == MonoSPU.eStateID.PROBLEM || 
			    _SPU.StateID == MonoSPU.eStateID.DIE)
			{
				return;
			}
			
			
			if (m_AllyType == eAllyType.eAllyType_Ally1)
			{
				Actor actor = collider.gameObject.GetComponent<Actor>();
				if (null == actor)
				{
					return;
				}
				
				// In multiplayer, only Ally1 actors touching a week or world boss are moved; the
				// boss is left alone. Nothing happens while the boss is casting or using a skill.
				if (actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.WeekBoss ||
				    actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.WorldBoss)
				{
					if (actor._SPU.StateID == MonoSPU.eStateID.CASTING ||
					    actor._SPU.StateID == MonoSPU.eStateID.SKILL)
					{
						return;
					}
					
					if (null != animator)
					{
						if (animator.applyRootMotion)
						{
							if (navGridAgent)
							{
								// Starts the 0.25-second freeze that ActorUpdate later ends, but
								// only if root motion was still on, so an ongoing freeze is not
								// restarted.
								_cCollisionTime.Set(0.25f);
								_cCollisionTime.Play();
								
								animator.applyRootMotion = false;
								navGridAgent.enabled = false;
							}
						}
						
						CapsuleCollider capsule = actor.GetCapsuleCollider();
						if (capsule)
						{
							// Steps 0.15 units straight away from the boss. Example: self at
							// (0,0,0) and boss at (1,0,0) give a target at (-0.15,0,0). The height
							// is kept and the move happens only if the grid cell at the target is
							// navigable.
							Vector3 distVector = (base.transform.position - collider.transform.position).normalized * 0.15f;
							Vector3 tgtPos = Vector3.zero;

							tgtPos = base.transform.position + distVector;
							tgtPos.y = base.transform.position.y;
							
							Core.NavMeshPlus.GridCell c = Core.NavMeshPlus.NavGridMain.GetCell(tgtPos) as Core.NavMeshPlus.GridCell;
							if (c != null && c.isNavigable)
							{
								base.transform.position = tgtPos;
							}
						}
						else 
						{
							Debug.Log("Boss Capsule is null");
						}
						
						return;
					}
				}
			}						
		}
		// 씽글
		else if ( COMMON_Type.IsBattleSingle(User.Instance.eRoomType) )
		{
			if (null == this._SPU_Single)
			{
				return;
			}
			
			//< 상태값이 dash 이면 return
			if ( this._SPU_Single.StateID == MonoSPU_Single.eStateID.DASH )
			{
				// A dashing single-battle actor is never pushed.
				return;
			}
			
			if (m_AllyType == eAllyType.eAllyType_Ally1)
			{
				Actor actor = collider.gameObject.GetComponent<Actor>();
				if (null != actor)
				{
					// Two Ally1 characters touching: the other actor is frozen for 0.25 seconds
					// and both are moved apart along the line between them, but only while this
					// actor still has root motion and a grid agent.
					if (m_AllyType == actor.m_AllyType)
					{
						// 아군간 충돌
						if (null != animator && animator.applyRootMotion && navGridAgent)
						{
							// 상대방 캐릭터도 잠시 정지해준다
							actor._cCollisionTime.Set(0.25f);
							actor._cCollisionTime.Play();
							actor.animator.applyRootMotion = false;
							actor.navGridAgent.enabled = false;

							CapsuleCollider enemy = actor.GetCapsuleCollider();
							if (m_CapsuleCollider && enemy)
							{
								// The offset is 0.075 times the sum of both capsule radii.
								// Example: radii 0.5 and 0.5 move each actor 0.075 units, for a
								// gap change of 0.15. Heights are kept for both.
								Vector3 direction = ((collider.transform.position - base.transform.position).normalized) * 0.075f;
								Vector3 distVector = direction * (m_CapsuleCollider.radius + enemy.radius);
								Vector3 tgtPos;
								
								// 상대방 돌려주고
								tgtPos = collider.transform.position + distVector;
								tgtPos.y = collider.transform.position.y;
								collider.transform.position = tgtPos;
								
								// 나도 돌아간다
								tgtPos = base.transform.position - distVector;
								tgtPos.y = base.transform.position.y;
								base.transform.position = tgtPos;
							}
							return;
						}
					}
					else 
					{
						// 적과의 충돌
						if (actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.Normal ||
						    actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.MiddleBoss)
						{
							// Against Normal or MiddleBoss enemies this actor stops root motion
							// and the grid agent without a timer, while the push below starts the
							// timer that lets ActorUpdate turn them back on.
							if (null != animator)
							{
								if (animator.applyRootMotion)
								{
									if (navGridAgent)
									{
										animator.applyRootMotion = false;
										navGridAgent.enabled = false;
									}
								}

								// 적& 적 충돌시 너무 미끄러지지 않도록
								if (_cCollisionTime.isPlay() == false)
								{
									// A push happens only while no collision timer runs: 0.1 units
									// away from the enemy, then a 0.1-second timer. Together this
									// allows at most one 0.1-unit step per 0.1 seconds. The enemy
									// is not moved.
									CapsuleCollider capsule = actor.GetCapsuleCollider();
									if (capsule)
									{
										Vector3 distVector = (base.transform.position - collider.transform.position).normalized * 0.1f;
										Vector3 tgtPos = Vector3.zero;
										
										tgtPos = base.transform.position + distVector;
										tgtPos.y = base.transform.position.y;
										base.transform.position = tgtPos;
										
										_cCollisionTime.Set(0.1f);
										_cCollisionTime.Play();
									}
									else 
									{
										Debug.Log("Boss Capsule is null");
									}
								}
								
								return;
							}
						}
					}
				}
			}
			// 적
			else if (m_AllyType == eAllyType.eAllyType_Ally2)
			{
				// Ally2 actors only react to other actors; any collision where either side is a
				// Normal or MiddleBoss kind is ignored.
				Actor actor = collider.gameObject.GetComponent<Actor>();
				if (null == actor)
				{
					return;
				}
				
				// 일반 몬스터가 관여된 충돌은 처리하지 않음
				if (this.PlayData.CharInfo.eEnemyKind == eEnemyKind.Normal
				    || this.PlayData.CharInfo.eEnemyKind == eEnemyKind.MiddleBoss
				    || actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.Normal
				    || actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.MiddleBoss)
				{
					return;
				}

				// 보스->보스: 서로 방해하지 않도록
				if (m_AllyType == actor.m_AllyType)
				{
					// Two bosses on the same side: both get a 0.25-second timer, and only the
					// other boss is moved. No push happens while either timer is still running.
					CapsuleCollider capsule = actor.GetCapsuleCollider();
					if (m_CapsuleCollider && capsule && !_cCollisionTime.isPlay() && !actor._cCollisionTime.isPlay())
					{
						_cCollisionTime.Set(0.25f);
						_cCollisionTime.Play();
						actor._cCollisionTime.Set(0.25f);
						actor._cCollisionTime.Play();

						// The push is 0.2 times the sum of both radii along the line to the other
						// boss. Example: radii 1.0 and 1.5 move it 0.5 units. Unlike the other
						// branches, the height is not reset.
						Vector3 distVector = ((collider.transform.position - base.transform.position).normalized) * 0.2f;
						collider.transform.position += distVector * (m_CapsuleCollider.radius + capsule.radius);
						return;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 콜라이더 트리거 끝(스킬 등에서 사용 예정으로 일단 작성).
	/// </summary>
	private void OnTriggerExit( Collider collider )				//< 기본 트리거 Exit
	{
		// Same guards as enter. For character colliders, Ally1 actors restore root motion and the
		// grid agent on both themselves and the other actor; then every side turns its own root
		// motion back on and removes the other's unique from the list.
		if (StageSystem.GetCurrentStageID() == (int)global::Stage.eSTAGELIST.Start)
		{
			return;
		}
		
		if (false == this.PlayData.IsFighting)
		{
			return;
		}
		
		if (null == this.animator)
		{
			return;
		}
		
		//< 현재 트리거에 들어온 것은 캐릭터
		if( TsLayer.CHARACTER == collider.gameObject.layer )
		{
			Actor actor = collider.gameObject.GetComponent< Actor >();
			
			// 아군간 충돌이 일어난때
			if (m_AllyType == eAllyType.eAllyType_Ally1)
			{
				if (animator)					// 충돌했던 것 원상복귀
				{
					animator.applyRootMotion = true;
				}
				if (navGridAgent)
				{
					navGridAgent.enabled = true;
				}
				
				Actor actor2 = collider.gameObject.GetComponent<Actor>();
				if (null != actor2)
				{
					if (actor2.animator)		// 충돌했던 것 원상복귀
					{
						actor2.animator.applyRootMotion = true;
					}
					if (actor2.navGridAgent)
					{
						actor2.navGridAgent.enabled = true;
					}
				}
			}

			// This runs for every side, not only Ally1, so root motion is always restored once a
			// character overlap ends.
			animator.applyRootMotion = true;			// 캐릭터 충돌 후 위치 보정을 위해 예외
			
			listTriggerActorUnique.Remove( actor.CharUnique );
		}
		else 
		{
			// Unlike enter, exit does not check the terrain layer: any non-character collider is
			// compared with both cached names, and a match restores root motion and clears the
			// wall flag.
			if (m_strMapColliderName == string.Empty)
			{
				m_strMapColliderName = StringBuilder.StringFormat("{0}_terrain_collider", 
				                                                  foundation.NrTSingleton<TableBattle_Map_Info>.Instance.GetBattleMapSceneName(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID));
			}
			
			if (m_strWallColliderName == string.Empty)
			{
				m_strWallColliderName = StringBuilder.StringFormat("{0}_partition", foundation.NrTSingleton<TableBattle_Map_Info>.Instance.GetBattleMapSceneName(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID));
			}
			
			if (collider.gameObject.name.Equals(m_strMapColliderName))
			{
				animator.applyRootMotion = true;
				bTriggerMapWall = false;
			}
			else if (collider.gameObject.name.Equals(m_strWallColliderName))
			{
				animator.applyRootMotion = true;
				bTriggerMapWall = false;
			}
		}
	}
	
	/// <summary>
	/// Returns the skinned mesh's GameObject when both the model and the mesh are set, otherwise
	/// this actor's own GameObject, so callers always get a usable object.
	/// </summary>
	public GameObject GetSkinnedMeshRenderer()
	{
		if( null != _root3DGameObject  && null != _skinnedMesh )
			return _skinnedMesh.gameObject;
		
		return this.gameObject;
	}

	/// <summary>
	/// Only world bosses use indexed target points, and the slot may still be the zero vector if it
	/// was never filled; the index must be below the array length of 20. Every other actor returns
	/// its own position.
	/// </summary>
	public Vector3 GetTargetPoint(Vector3 src, int targetIndex)
	{
		if (PlayData.CharInfo.eEnemyKind == eEnemyKind.WorldBoss)			// 월드보스 예외처리
		{
			return TargetPoint[targetIndex];
		}
		
		return this.Position;
	}
	
	/// <summary>
	/// World bosses return the filled target point nearest to src, measured on the ground plane
	/// with y ignored; if no slot is filled the result is Vector3.zero. Week bosses use the
	/// grid-cell search, and all others return their own position.
	/// </summary>
	public Vector3 GetNearTargetPoint(Vector3 src)
	{
		// 월드보스 예외처리
		if (PlayData.CharInfo.eEnemyKind == eEnemyKind.WorldBoss)
		{
			Vector3 retVec = Vector3.zero;
			
			float MinDist = float.MaxValue;
			
			int length = TargetPoint.Length;
			for (int i = 0; i < length; i++)
			{
				Vector3 pos = TargetPoint[i];
				if (pos == Vector3.zero)
				{
					continue;
				}

				// Example: src (0,0,0) with points (3,5,4) and (1,9,1) gives flat distances 5 and
				// about 1.41, so (1,9,1) is returned even though it is higher.
				Vector3 distVec = pos - src;
				distVec.y = 0.0f;
				
				float dist = distVec.magnitude;
				if (MinDist > dist)
				{
					MinDist = dist;
					retVec = pos;
				}
			}
			
			return retVec;
		}
		// 주간보스
		else if (PlayData.CharInfo.eEnemyKind == eEnemyKind.WeekBoss)
		{
			return _GetWeekBossTargetPoint(src);
		}

		return this.Position;
	}
	
	/// <summary>
	/// Same rules with a range choice. Close range behaves like the overload above and also writes
	/// the chosen slot into targetIndex, which stays unchanged when no slot is filled. Far range,
	/// and week bosses at far range, take other paths.
	/// </summary>
	public Vector3 GetNearTargetPoint(Vector3 src, bool isCloseRange, ref int targetIndex)
	{
		// 월드보스 예외처리
		if (PlayData.CharInfo.eEnemyKind == eEnemyKind.WorldBoss)
		{
			Vector3 retVec = Vector3.zero;
			
			// 근거리
			if (isCloseRange == true)
			{
				float MinDist = float.MaxValue;
				
				int length = TargetPoint.Length;
				for (int i = 0; i < length; i++)
				{
					Vector3 pos = TargetPoint[i];
					if (pos == Vector3.zero)
					{
						continue;
					}

					Vector3 distVec = pos - src;
					distVec.y = 0.0f;

					float dist = distVec.magnitude;
					if (MinDist > dist)
					{
						MinDist = dist;
						retVec = pos;

						targetIndex = i;
					}
				}
			}
			// 원거리
			else
			{
				// Far range passes the boss's and the source's x and z, together with capsule
				// radius times scale, to COMMON_Type.Math_Line1 and returns its result.
				Vector3 pos = COMMON_Type.Math_Line1(Position.x, Position.z, src.x, src.z, PlayData.CharInfo.fCapsuleRadius * PlayData.CharInfo.fScale);
				retVec = pos;
			}
			
			return retVec;
		}
		// 주간보스
		else if (PlayData.CharInfo.eEnemyKind == eEnemyKind.WeekBoss && isCloseRange == true)
		{
			return _GetWeekBossTargetPoint(src);
		}
		
		return this.Position;
	}

	/// <summary>
	/// Picks, among the up to eight grid cells around the boss's own cell, the navigable one whose
	/// world position is nearest to sourcePos by full 3D distance. Example: boss cell (10,10) scans
	/// x and y from 9 to 11, skipping (10,10). If none qualify, Vector3.one is returned.
	/// </summary>
	private Vector3 _GetWeekBossTargetPoint(Vector3 sourcePos)
	{
		float MinDist = float.MaxValue;
		Vector3 retVec = Vector3.one;

		Core.NavMeshPlus.Point myCoord;
		Core.NavMeshPlus.NavGridMain.GetGridCoord(this.Position, out myCoord);

		Core.NavMeshPlus.Point centerCoord = new Core.NavMeshPlus.Point((short)(myCoord.x - 1), (short)(myCoord.y - 1));

		Core.NavMeshPlus.Point target;
		for (short i = 0; i < 3; i++)
		{
			for (short j = 0; j < 3; j++)
			{
				target.x = (short)(centerCoord.x + i);
				target.y = (short)(centerCoord.y + j);
				
				if (target == myCoord)
				{
					continue;
				}

				Core.NavMeshPlus.GridCell c = Core.NavMeshPlus.NavGridMain.GetCell((int)target.x, (int)target.y) as Core.NavMeshPlus.GridCell;
				if (c == null)
				{
					continue;
				}

				if (c.isNavigable == true)
				{
					Vector3 cell = Core.NavMeshPlus.NavGridMain.GetWorldPosition(target);
					Vector3 vDist = sourcePos - cell;
					if (MinDist > vDist.magnitude)
					{
						MinDist = vDist.magnitude;
						retVec = cell;
					}									
				}
			}
		}

		return retVec;
	}

	/// <summary>
	/// World bosses give their nearest filled target point to src, as above; every other actor
	/// returns targetPos unchanged, so UseSkill only changes its aim for world bosses.
	/// </summary>
	public Vector3 GetNearTargetPointBySrc(Vector3 src, Vector3 targetPos)
	{
		// 월드보스 예외처리
		if (PlayData.CharInfo.eEnemyKind == eEnemyKind.WorldBoss)
		{
			Vector3 retVec = Vector3.zero;
			
			float MinDist = float.MaxValue;
			
			int length = TargetPoint.Length;
			for (int i = 0; i < length; i++)
			{
				Vector3 pos = TargetPoint[i];
				if (pos == Vector3.zero)
				{
					continue;
				}
				
				Vector3 distVec = pos - src;
				distVec.y = 0.0f;
				
				float dist = distVec.magnitude;
				if (MinDist > dist)
				{
					MinDist = dist;
					retVec = pos;
				}
			}
			
			return retVec;
		}
		
		return targetPos;
	}
	
	/// <summary>
	/// Creates the tween on first use with FinishPosition as its callback. A later call does not
	/// reset the callback, but step 1 makes either finish handler return at once, so a dash is one
	/// ease-out move from the current position.
	/// </summary>
	public void StartDash( Vector3 vTargetPos, float fDuration )
	{
		if( null == m_twPosition )
		{ 
			m_twPosition = gameObject.AddComponent< TweenPosition >();
			m_twPosition.SetOnFinished( new EventDelegate.Callback( FinishPosition ) );
			
			if( null != User.Instance.TwPosition )
			{ 
				m_twPosition.animationCurve = User.Instance.TwPosition.animationCurve;
			}
		}
		
		if( null != m_twPosition )
		{ 
			m_i32TwPositionStep = 1;
			m_twPosition.from = this.Position;
			m_twPosition.to = vTargetPos;
			m_twPosition.method = UITweener.Method.EaseOut;
			m_twPosition.duration = fDuration;
			m_twPosition.ResetToBeginning();
			m_twPosition.PlayForward(); 
		}
	}
	
	/// <summary>
	/// Rises linearly to vTargetPos in 0.7 seconds; FinishPosition then drops the actor 2.5 units.
	/// The custom curve is set only when the tween is created here and User.Instance.TwPosition is
	/// not null, otherwise the tween keeps its current curve.
	/// </summary>
	public void StartAirborne( Vector3 vTargetPos )
	{
		if( null == m_twPosition )
		{
			m_twPosition = gameObject.AddComponent< TweenPosition >();
			m_twPosition.SetOnFinished( new EventDelegate.Callback( FinishPosition ) );
			
			if( null != User.Instance.TwPosition )
			{
				// Keyframe curve from (0,0) to (1,1), steep at the start and flat at the end.
				AnimationCurve curve = new AnimationCurve(new Keyframe(0, 0, 3.138463f, 3.138463f),new Keyframe(1, 1, 0, 0)); 
				
				m_twPosition.animationCurve = curve;
			}
		}
		
		if( null != m_twPosition )
		{ 
			m_twPosition.SetOnFinished( new EventDelegate.Callback( FinishPosition ) );
			m_i32TwPositionStep = 0;
			m_twPosition.from = this.Position;
			m_twPosition.to = vTargetPos;
			
			m_twPosition.method = UITweener.Method.Linear;
			m_twPosition.duration = 0.7f;
			m_twPosition.delay = 0.0f;
			m_twPosition.steeperCurves = true;
			m_twPosition.ResetToBeginning();
			m_twPosition.PlayForward();
		}
	}
	
	/// <summary>
	/// Runs when a tween ends. At step 0 it moves the step to 1 and drops 2.5 units from where the
	/// rise ended over 0.25 seconds with ease-in, so the second finish does nothing. Example:
	/// ending at y = 5 drops the actor to y = 2.5.
	/// </summary>
	public void FinishPosition()
	{
		if( 0 == m_i32TwPositionStep )
		{ 
			m_i32TwPositionStep += 1;
			
			m_twPosition.from = this.Position;
			
			m_twPosition.to = new Vector3( this.transform.position.x, this.transform.position.y - 2.5f, this.transform.position.z );
			m_twPosition.method = UITweener.Method.EaseIn;
			m_twPosition.duration = 0.25f;
			m_twPosition.delay = 0.0f;
			m_twPosition.ResetToBeginning();
			m_twPosition.PlayForward();
		}
	}
	
	/// <summary>
	/// Moves to vTargetPos in 0.3 seconds with ease-out; the callback is set on every call, so
	/// FinishFlying runs afterwards even if another Start method created the tween.
	/// </summary>
	public void StartFlying( Vector3 vTargetPos )
	{
		if( null == m_twPosition )
		{ 
			m_twPosition = gameObject.AddComponent<TweenPosition>();
			m_twPosition.SetOnFinished( new EventDelegate.Callback( FinishFlying ) );
			
			if( null != User.Instance.TwPosition )
			{
				m_twPosition.animationCurve = User.Instance.TwPosition.animationCurve;
			}
		}
		
		if( null != m_twPosition )
		{ 
			m_twPosition.SetOnFinished( new EventDelegate.Callback( FinishFlying ) );
			m_i32TwPositionStep = 0;
			m_twPosition.from = this.Position;
			m_twPosition.to = vTargetPos;
			m_twPosition.method = UITweener.Method.EaseOut;
			m_twPosition.duration = 0.3f;
			m_twPosition.delay = 0.0f;
			m_twPosition.ResetToBeginning();
			m_twPosition.PlayForward();
		}
	}
	
	/// <summary>
	/// At step 0 it schedules a 1-unit drop over 0.1 seconds. The drop starts after the problem
	/// skill's hit state time minus 0.4 seconds, so the actor stays in the air for most of the
	/// state.
	/// </summary>
	public void FinishFlying()
	{
		if( 0 == m_i32TwPositionStep )
		{ 
			m_i32TwPositionStep += 1;
			m_twPosition.from = this.Position;

			m_twPosition.to = new Vector3(this.transform.position.x, this.transform.position.y - 1.0f, this.transform.position.z );
			m_twPosition.method = UITweener.Method.EaseIn;
			m_twPosition.duration = 0.1f;
			
			long problemSkillUnique = 0;
			if(User.Instance.IsBattleSingle() )
			{
				problemSkillUnique = MonoSpuSingle.ProblemSkillUnique;
			}
			else 
			{
				problemSkillUnique = MonoSPU.ProblemSkillUnique;
			}
			
			float stateTime = 0.0f;
			NrTableBattle_Skill_Info skillInfo = foundation.NrTSingleton< TableBattle_Skill_Info >.Instance.Get( problemSkillUnique );
			if(null != skillInfo)
			{
				NrTableBattle_Skill_Code skillCodeInfo = foundation.NrTSingleton< TableBattle_Skill_Code >.Instance.Get(skillInfo.siBattleSkillCodeUnique);
				if(null != skillCodeInfo)
				{
					// Example: HitCharStateTime 1.5 gives a 1.1-second delay. When the skill or
					// its code row is missing the delay stays 0.
					stateTime = skillCodeInfo.HitCharStateTime - 0.4f;
				}
			}
			
			m_twPosition.delay = stateTime;
			m_twPosition.ResetToBeginning();
			m_twPosition.PlayForward();
		}
	}
	
	/// <summary>
	/// Does nothing when Play_Data or its MonsterShadow object is missing.
	/// </summary>
	public void SetShadowActive( bool bActive )
	{
		if( null != this.PlayData && null != PlayData.MonsterShadow )
		{
			this.PlayData.MonsterShadow.SetActive( bActive );
		}
	}
	
	/// <summary>
	/// The fade component is looked up on the model root, not this object, and cached on the first
	/// hit; without a model, or without the component, the call does nothing.
	/// </summary>
	public void EnableFadeTarget( bool isEnable )
	{
		if( null == Root3DGameObject )
		{ 
			return; 
		}
		
		if( null == m_fadeTarget )
		{ 
			m_fadeTarget = Root3DGameObject.GetComponent<TsFadeTarget>(); 
		}
		
		if( null != m_fadeTarget )
		{ 
			m_fadeTarget.EnableFadeTarget( isEnable ); 
		}
	}
	
	/// <summary>
	/// ORs the bits in. Example: mask 0b0100 with 0b0001 becomes 0b0101; bits already set stay set.
	/// </summary>
	public void SetConditionAtb(long i64ConditionAtb)
	{
		m_i64ConditionAtb |= i64ConditionAtb;		
	}
	
	/// <summary>
	/// Clears only the given bits. Example: 0b0101 with 0b0100 becomes 0b0001.
	/// </summary>
	public void DelConditionAtb(long i64ConditionAtb)
	{
		m_i64ConditionAtb &= ~i64ConditionAtb;		
	}
	
	/// <summary>
	/// True when any of the given bits is set, not all of them. Example: mask 0b0001 tested with
	/// 0b0011 is true.
	/// </summary>
	public bool IsConditionAtb(long i64ConditionAtb)
	{
		if (0 != ( m_i64ConditionAtb & i64ConditionAtb))
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Relies on enum order: MiddleBoss and every kind declared after it count as bosses. Like
	/// IsRaidBoss and IsWorldRaidBoss, it reads the cached _playData field.
	/// </summary>
	public bool IsBoss()
	{
		// 미니보스 이상이면 전부 보스로 간주한다.
		if (_playData.CharInfo.eEnemyKind >= eEnemyKind.MiddleBoss)
		{
			return true;
		}
		
		return false;
	}

	public bool IsRaidBoss()
	{
		// 주간보스 이상이면
		if (_playData.CharInfo.eEnemyKind >= eEnemyKind.WeekBoss)
		{
			return true;
		}
		
		return false;
	}
	
	public bool IsWorldRaidBoss()
	{
		// 월드보스
		if (_playData.CharInfo.eEnemyKind == eEnemyKind.WorldBoss)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// 스킬 사용.
	/// </summary>
	public void UseSkill( Actor _TargetActor,  Int16 _skillIndex, Vector3 TargetPosition )
	{
		// An unknown skill index returns early. Otherwise the target position is adjusted, the
		// distance is checked against the skill range, and only the animation is started; damage
		// and effects are not applied here.
		Skill skillInfo = SkillMgr.GetSkillByIndex( _skillIndex );
		if (null == skillInfo)
		{
			return;
		}
		
		// 이동기 스킬이면 AutoSelect Target으로 인한 방향 전환을 무시한다.
		if (this.PlayData.CharInfo != null
		    && this.PlayData.CharInfo.IsCharAtb( (Int64)Teldetec.COMMON.CHAR_ATB.SELECT_ADJUST )
		    && skillInfo.Skill_Info.eTargetType != Teldetec.COMMON.TargetType.NOW_CHARPOS
		    && skillInfo.Skill_Info.eTargetType != Teldetec.COMMON.TargetType.LAST_DIRECTION)
		{
			if (_TargetActor != null)
			{
				TargetPosition = _TargetActor.Position;
			}			
			else
			{
				// Example: TargetPosition (3,5,4) is flattened to (3,0,4), normalized to
				// (0.6,0,0.8), and becomes Position plus (1.2,0,1.6).
				TargetPosition.y = 0;
				TargetPosition.Normalize();
				TargetPosition = this.Position + (TargetPosition * 2.0f);
			}
		}

		if (_TargetActor != null)
		{
			TargetPosition = _TargetActor.GetNearTargetPointBySrc(Position, TargetPosition);
		}
		
		// 스킬 사용 조건(거리).
		float dist = Vector3.Distance( this.Position, TargetPosition );
		// Own capsule radius times scale is subtracted from the distance. Example: distance 5 with
		// scale 2 and radius 0.5 gives 4, which passes a range of 4 but fails a range of 3.9.
		// Skills without range checking skip the comparison.
		dist -= PlayData.CharInfo.fScale * PlayData.CharInfo.fCapsuleRadius;

		if (skillInfo.Skill_Info.IsCheckRange() == true)
		{
			if( dist > skillInfo.Skill_Detail.fRange )
			{
				return;
			}
		}
		
		if(TsPlatform.IsEditor)
		{
			Debug.LogError("UseSkill :" + Time.time);
		}
		
		// Speed is reset to 1 so an earlier slow or fast speed does not carry into the skill
		// animation.
		this.SetAnimationSpeed( 1 );
		this.SetAnimation( skillInfo.GetSkillAnimation(), 0.04f );
	}

	#region 문제에 대한 설정.
	// 옵션 변경하면서 문제 상태 중복 표현이 생겨서 추가.
	public void InitProblemState()
	{
		// UI BTN 끔.
		// 다른 UI 계산에 같이 넣으면 같이 초기화되므로 과감히 여기에 넣어줌.
		if (ProblemState == StateType.Terror || ProblemState == StateType.DASH)
		{
			// Only Terror and DASH show the problem UI, so only they turn it off. This runs before
			// ProblemState is reset because SetProblemState_UI chooses its form call from the
			// current state.
			SetProblemState_UI(false);
		}
		else if (ProblemState == StateType.Shock)
		{
			_cProblemTime_ShockCheck.Stop();
		}
		
		_cProblemTime.Stop();
		this.ProblemState = StateType.NONE;
	}
	
	/// <summary>
	/// Clears any previous state, its UI and timers first, so a new state never inherits them. NONE
	/// only clears; any other state starts the duration timer, shows the UI for Terror and DASH,
	/// and arms the shock timer for Shock.
	/// </summary>
	public void SetProblemState( StateType type, float time )
	{
		InitProblemState();
		
		ProblemState = type;
		
		if ( ProblemState != StateType.NONE )
		{
			_cProblemTime.Set(time);
			_cProblemTime.Play();
			
			if( ProblemState == StateType.Terror || ProblemState == StateType.DASH )
			{
				SetProblemState_UI(true);
			}
			
			SetProblemState_ShockTime();	// 문제 충격 갱신
		}
	}

	public void CheckProblemState()
	{
		// The duration check runs first, so once a state has expired in this call the shock check
		// below already sees NONE.
		if( this.ProblemState != StateType.NONE )
		{
			if( true == _cProblemTime.CheckTime() )
			{
				_cProblemTime.Stop();
				SetProblemState_UI(false);	// 툴팁 끔.
				
				_cProblemTime_ShockCheck.Stop();
				
				ProblemState = StateType.NONE;
			}

			// 충격 주는 체크
			if( false == this.PlayData.isDie() && ProblemState == StateType.Shock && _cProblemTime_ShockCheck.CheckTime() )
			{
				_cProblemTime_ShockCheck.Stop();

				if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
				{
					MonoSpuSingle.ChangeState(MonoSpuSingle.spuProblem, 
					                          StateType.Shock, 2.0f, 0, Char_Define.eCharAnimationType.BStay1,
					                          0, transform.position, Vector3.zero, SkillGetOutType.NONE, 0, 0);
				}
			}
		}
	}

	public void SetProblemState_UI( bool bActive, bool bSetBtnAttack=false )
	{
		// Only the actor the player is focusing on drives the battle UI; all other actors return
		// without change.
		if( User.Instance.FocusUnique != this.CharUnique )
		{
			return;
		}
		
		UIBattle_Main form = UIFormManager.Instance.GetUIForm< UIBattle_Main >("Battle_Main", "UI Root (2D)" );
		if(null != form)
		{
			// 대쉬의 경우에는 공포 UI인 를 보여주고 버튼 한 개만 껏다 켜줌.. WTF 
			// 세 번째 인자가 true인 경우에는 문제 상태와 관계없이 바버튼을 꺼줌. 대쉬인 경우에만 사용.			
			// DASH가 아닌 경우 조건을 검정하여 업무를 처리해줌.
			if(ProblemState == StateType.DASH)
			{
				form.SetProblemUI_Dash(bActive);
			}
			else
			{
				form.SetProblemUI(bActive, bSetBtnAttack);
			}
		}
	}

	// 공포값 설정하면서 시간 값 적용하기.
	public void SetProblemState_ShockTime()
	{
		// Only Shock has recurring jolts. The interval is drawn again on each call, so every
		// SetProblemState with Shock gets a new random delay.
		if( ProblemState != StateType.Shock )
		{
			return;
		}
		
		_cProblemTime_ShockCheck.Set(foundation.NrTSingleton<Teldetec.COMMON.clRandom>.Instance.GetRandomMin_Max( 3, 11 ));	// 3 ~ 10초 간격
		_cProblemTime_ShockCheck.Play();
	}
	#endregion 문제에 대한 설정.
	
	/// <summary>
	/// Caches the collider on first call. CollisionMove reads this actor's cached field directly,
	/// so it is non-null only after this method has run on this actor.
	/// </summary>
	public CapsuleCollider GetCapsuleCollider()
	{
		if (m_CapsuleCollider == null)
		{
			m_CapsuleCollider = this.gameObject.GetComponent<CapsuleCollider>();
		}

		return m_CapsuleCollider;
	}

	#region 소환사 스킬

	public float ApplySummonerSkill(COMMON_Type.eSummonerSkillCode code, float value)
	{
		return 0;
	}

	public float GetSummonerSkill(COMMON_Type.eSummonerSkillCode code)
	{
		return 0;
	}
	#endregion 소환사 스킬

	public void StartInvoke_MonoAPU()
	{
		// InvokeRepeating calls by method name, so renaming MonoSPU_Update silently stops these
		// updates; EndInvoke_MonoAPU cancels them by the same name.
		InvokeRepeating("MonoSPU_Update", 1.0f, 0.1f);
	}
	
	public void EndInvoke_MonoAPU()
	{
		CancelInvoke("MonoSPU_Update");
	}
	
	public void MonoSPU_Update()
	{
		// Skipped while the battle is paused. Actors not on the local user's side run the
		// MonoApuBoss action, and actors on that side run the MonoApu action.
		if (ActorManager.Instance.BattlePause)
		{
			return;
		}
		
		if (this.AllyType != User.Instance.MyAllyType)
		{
			if (null != MonoApuBoss)
			{
				MonoApuBoss.Action();			
			}
		}
		else
		{
			if(null != MonoApu)
			{
				MonoApu.Action();
			}
		}
	}
	
	/// <summary>
	/// On pause, all four timers (problem, shock, collision, animation) get Stop. On resume, each
	/// one whose IsPause reports true gets UnPause; the others are left as they are.
	/// </summary>
	public void TimerPause(bool bPause)
	{
		if (bPause)
		{
			_cProblemTime.Stop();
			_cProblemTime_ShockCheck.Stop();
			_cCollisionTime.Stop();
			_timeAnimation.Stop();
		}
		else
		{
			if (_cProblemTime.IsPause())
			{
				_cProblemTime.UnPause();
			}
			
			if (_cProblemTime_ShockCheck.IsPause())
			{
				_cProblemTime_ShockCheck.UnPause();
			}
			
			if (_cCollisionTime.IsPause())
			{
				_cCollisionTime.UnPause();
			}

			if (_timeAnimation.IsPause())
			{
				_timeAnimation.UnPause();
			}
		}
	}

	/// <summary>
	/// Applies a skill's effect to targetActor. It reuses that target's slot for the same skill
	/// unique or takes an empty slot, clears the problem states the skill erases, fills the slot
	/// with stat changes and either a damage-over-time or heal value, and hands it to the target's
	/// Play_Data.
	/// </summary>
	public void ApplyBnD(long skillUnique, int skillGrade, int skillLevel, Actor targetActor, Vector3 pos, Play_Data.eBnDTpye type, bool bProblem, long drainTargetUnique, bool bFieldSkill = false)
	{
		if (null == targetActor)
		{
			return;
		}
		
		// 동일한 스킬 Unique가 있는지 체크한다(갱신), 없으면 새로 등록
		Play_Data.Base preBnD = targetActor.PlayData.GetEqualUniqueBnD(skillUnique);

		// A repeat of the same skill removes the earlier entry and reinitialises it, so effects of
		// one skill do not stack. With no free slot, nothing is applied.
		if (null == preBnD)
		{
			// 스킬 데이터가 많이 공유되기 때문에 일단 하나를 적용시키고 적용 시간 체크를 해서 스킬 결과를 없앤다
			// 해당 count에 초기화를 먼저 시켜야 현재 스킬을 넣어줄수있다.
			preBnD = targetActor.PlayData.GetEmptyBnD();
			if (null == preBnD)
			{
				return;
			}
			
			preBnD.Init();
		}
		else
		{
			// 스킬 발동시 이전에 걸려있는 스킬이면 삭제해줌(01.03);
			targetActor.PlayData.DelBnD(preBnD);
			preBnD.Init();
		}
		
		//< 스킬 info 가져 오기
		NrTableBattle_Skill_Info skill	  = foundation.NrTSingleton<TableBattle_Skill_Info>.Instance.Get( skillUnique );

		// The slot is already cleared before these table lookups, so a missing row still leaves
		// the earlier effect removed.
		if (null == skill)
			return;

		NrTableBattle_Skill_Code skillCode = foundation.NrTSingleton<TableBattle_Skill_Code>.Instance.Get( skill.siBattleSkillCodeUnique );

		if (null == skillCode)
			return;
		
		//< 스킬 detail 가져 오기
		// 스킬 등급을 적용한다.
		NrTableBattle_Skill_Detail skillDetail = foundation.NrTSingleton<TableBattle_Skill_Detail>.Instance.Get( skillUnique, skillGrade );
		if (null == skillDetail)
			return;
		
		SetEraseCondition(skillUnique, targetActor);
		
		preBnD.eTpye = type;
		preBnD.vTargetePos = pos;
		// Stores this actor, the caster, in the slot's TargetActor field.
		preBnD.TargetActor = this;
		preBnD.siSkillUnique = skillDetail.siSkillUnique;
		preBnD.siSkillGrade = skillDetail.siGrade;
		// Field skills take the dot interval as their apply time instead of the normal apply time.
		if (bFieldSkill)
		{
			preBnD.fApplyTime = skillDetail.fDotInterval;
		}
		else
		{
			preBnD.fApplyTime = skillDetail.fApplyTime;
		}
		
		preBnD.fDotInterval = skillDetail.fDotInterval;
		
		//< 상태 변화가 없는 스킬이거나 문제 적용 스킬일 때 능력치 적용
		if( skillCode.HitCharStateType == StateType.NONE || bProblem )
		{
			preBnD.bApplyBnD = true;

			// The _A variant receives the target's current stat as its base value, while the _B
			// calls below scale only the skill's values with the skill level.
			preBnD.fAttack_Min		= CBattleManager.Instance.GetBuffValue_A( targetActor.PlayData.MinAttack,	skillDetail.fAttack,		skillDetail.fInc_Attack,		skillLevel	);
			preBnD.fAttack_Max		= CBattleManager.Instance.GetBuffValue_A( targetActor.PlayData.MaxAttack,	skillDetail.fAttack,		skillDetail.fInc_Attack,		skillLevel	);
			
			preBnD.fP_Defense		= CBattleManager.Instance.GetBuffValue_A( targetActor.PlayData.P_Defense,	skillDetail.fP_Defense,		skillDetail.fInc_P_Defense,		skillLevel	);
			preBnD.fM_Defense		= CBattleManager.Instance.GetBuffValue_A( targetActor.PlayData.M_Defense,	skillDetail.fM_Defense,		skillDetail.fInc_M_Defense,		skillLevel	);
			
			preBnD.fP_Critical		= CBattleManager.Instance.GetBuffValue_B( skillDetail.fP_Critical,			skillDetail.fInc_P_Critical,	skillLevel	);
			preBnD.fM_Critical		= CBattleManager.Instance.GetBuffValue_B( skillDetail.fM_Critical,			skillDetail.fInc_M_Critical,	skillLevel	);
			preBnD.fP_EvadeRate		= CBattleManager.Instance.GetBuffValue_B( skillDetail.fP_EvadeRate,			skillDetail.fInc_P_EvadeRate,	skillLevel	);
			preBnD.fP_HitRate		= CBattleManager.Instance.GetBuffValue_B( skillDetail.fP_HitRate,			skillDetail.fInc_P_HitRate,		skillLevel	);
			
			if (targetActor.PlayData.CharInfo != null)
			{
				// Characters flagged NOT_APPLY_ATTACK_SPEED or NOT_APPLY_MOVE_SPEED keep these two
				// fields at their reset values.
				if (!targetActor.PlayData.CharInfo.IsCharAtb(((Int64)CHAR_ATB.NOT_APPLY_ATTACK_SPEED)))
				{
					preBnD.fAttackSpeed		= CBattleManager.Instance.GetBuffValue_A( targetActor.PlayData.AttackSpeed, skillDetail.fAttackSpeed, skillDetail.fInc_AttackSpeed, skillLevel	);
				}

				if (!targetActor.PlayData.CharInfo.IsCharAtb(((Int64)CHAR_ATB.NOT_APPLY_MOVE_SPEED)))
				{
					preBnD.fMoveSpeed		= CBattleManager.Instance.GetBuffValue_A( targetActor.PlayData.MoveSpeed,	skillDetail.fMoveSpeed,		skillDetail.fInc_MoveSpeed,		skillLevel	);
				}
			}
			
			preBnD.fModelSize		= skillDetail.fModel_Size;
		
			preBnD.ePose			= skillDetail.ePose;
	
			// 몬스터 스킬 전용, 공포 시간 감소 수치(?)
			preBnD.fReduceProblemTime	=		CBattleManager.Instance.GetBuffValue_A( skillDetail.fReduceProblemTime, skillDetail.fInc_ReduceProblemTime, skillLevel );
			
			preBnD.fAddDamage				=	CBattleManager.Instance.GetBuffValue_A(skillDetail.fAddDamage, skillDetail.fInc_AddDamage, skillLevel);
			preBnD.fReduceHitDamage = CBattleManager.Instance.GetBuffValue_A(skillDetail.fReduceHitDamage, skillDetail.fInc_ReduceHitDamage, skillLevel);
			
			preBnD.fAddPhyCriDamage  =	CBattleManager.Instance.GetBuffValue_A(skillDetail.fAddPhyCriDamage, skillDetail.fInc_AddPhyCriDamage, skillLevel);
			preBnD.fAddSkillCriDamage  =	CBattleManager.Instance.GetBuffValue_A(skillDetail.fAddSkillCriDamage, skillDetail.fInc_AddSkillCriDamage, skillLevel);
			
			preBnD.fAddPhyHPDrain = CBattleManager.Instance.GetBuffValue_A(skillDetail.fAddPhyHPDrain, skillDetail.fInc_AddPhyHPDrain, skillLevel);
			preBnD.fAddSkillHPDrain = CBattleManager.Instance.GetBuffValue_A(skillDetail.fAddSkillHPDrain, skillDetail.fInc_AddSkillHPDrain, skillLevel);
			
			preBnD.fReducePhyCriHitChance = CBattleManager.Instance.GetBuffValue_B(skillDetail.fReducePhyCriHitChance, skillDetail.fInc_ReducePhyCriHitChance, skillLevel);
			preBnD.fReduceSkillCriHitChance = CBattleManager.Instance.GetBuffValue_B(skillDetail.fReduceSkillCriHitChance, skillDetail.fInc_ReduceSkillCriHitChance, skillLevel);
			
			preBnD.fIgnorePhyDefDamage = CBattleManager.Instance.GetBuffValue_B(skillDetail.fIgnorePhyDefDamage, skillDetail.fInc_IgnorePhyDefDamage, skillLevel);
			preBnD.fIgnoreSkillDefDamage =	CBattleManager.Instance.GetBuffValue_B(skillDetail.fIgnoreSkillDefDamage, skillDetail.fInc_IgnoreSkillDefDamage, skillLevel);
			
			preBnD.fReflectPhyDamage = CBattleManager.Instance.GetBuffValue_A(skillDetail.fReflectPhyDamage, skillDetail.fInc_ReflectPhyDamage, skillLevel);
			preBnD.fReflectSkillDamage =	CBattleManager.Instance.GetBuffValue_A(skillDetail.fReflectSkillDamage, skillDetail.fInc_ReflectSkillDamage, skillLevel);
			
			preBnD.fReduceCoolTime =	CBattleManager.Instance.GetBuffValue_A(skillDetail.fReduceCoolTime, skillDetail.fInc_ReduceCoolTime, skillLevel);

			preBnD.i32HPRegen = (int)CBattleManager.Instance.GetBuffValue_B(skillDetail.fHPRegen, skillDetail.fInc_HPRegen, skillLevel);
			
			preBnD.fReduceProblem			= CBattleManager.Instance.GetBuffValue_B( skillDetail.fReduceProblem, skillDetail.fInc_ReduceProblem, skillLevel );		// 문제 발생 확률 감소
		}
		// Both ends of the caster's damage range come from its current and buffed attack scaled by
		// the skill's attack ratio and level; the DoT and heal branches below use them.
		float damage_Min = COMMON_Type.GetSkillDamage_P_atk(PlayData.MinAttack, PlayData.BUFF_MinAttack, skillLevel, skillDetail.damage_p_atk, skillDetail.fInc_damage_p_atk);
		float damage_Max = COMMON_Type.GetSkillDamage_P_atk(PlayData.MaxAttack, PlayData.BUFF_MaxAttack, skillLevel, skillDetail.damage_p_atk, skillDetail.fInc_damage_p_atk);
		
		// 데미지를 주는 스킬(대미지타입 == MAGIC)
		preBnD.eHitType = HitType.ATTACK;		// 별 다른 타입이 없을 경우 여기로 옴.
		
		// Damage over time takes precedence: a skill with both DoT and heal values only gets the
		// damage branch.
		if (skillDetail.fDotDamage > 0 || skillDetail.fInc_DotDamage > 0)
		{
			#region 도트 데미지.
			preBnD.eHitType = HitType.MAGIC;
			
			float DotDamage = CBattleManager.Instance.GetBuffValue_B( skillDetail.fDotDamage, skillDetail.fInc_DotDamage, skillLevel );
			
			float DotDamage_Min = ( ( DotDamage ) + damage_Min );
			float DotDamage_Max = ( ( DotDamage ) + damage_Max );
			
			// Defense is the target's skill defense plus its buff, reduced by the caster's
			// skill-tree penetration before the random roll is turned into battle damage.
			float Defense = targetActor.PlayData.M_Defense + targetActor.PlayData.BUFF_M_Defense;
			
			// 시전자의 스킬 방어 무시
			Defense -= foundation.NrTSingleton< SkillTreeManager >.Instance.ActorSkillTreeSkillDefPenetrateApply( this, Defense );
			
			float fDamage = foundation.NrTSingleton<Teldetec.COMMON.clRandom>.Instance.GetRandomMin_Max( DotDamage_Min, DotDamage_Max );
			
			float original_damage_Min = COMMON_Type.GetSkillDamage_P_atk(PlayData._OriginalAbilities.MinAttack, 0, skillLevel, skillDetail.damage_p_atk, skillDetail.fInc_damage_p_atk);
			float original_damage_Max = COMMON_Type.GetSkillDamage_P_atk(PlayData._OriginalAbilities.MaxAttack, 0, skillLevel, skillDetail.damage_p_atk, skillDetail.fInc_damage_p_atk);
			// The item reflect option is computed from the caster's unbuffed average damage, added
			// to the roll, and stored as fReflectDamage before defense is applied.
			float origianl_DotDamage_Avg = (original_damage_Min + original_damage_Max) * (float)0.5;
			
			// 아이템 반사 체크
			//--------------------------------------------------------------------------------------------
			float fItemReflectDamage = foundation.NrTSingleton<ItemManager>.Instance.GetBattleDamageItemOptionApply( this, targetActor, origianl_DotDamage_Avg );
			preBnD.fReflectDamage = fDamage + fItemReflectDamage;
			
			fDamage += fItemReflectDamage;
			//--------------------------------------------------------------------------------------------
			
			fDamage = CBattleManager.Instance.GetMagBattleDamage( fDamage, (float)Defense );
			// Without a critical hit this stays the post-defense value; a critical replaces it
			// entirely.
			double damage = fDamage;
			
			//< 크리티컬 여부 판단
			float totCritical = PlayData.M_Critical + PlayData.BUFF_M_Critical;
			// Critical chance is lowered by the target's item option, its current reduction and
			// its original reduction, then kept at 0 or above.
			totCritical		  = foundation.NrTSingleton< ItemManager >.Instance.ActorRateReduceSkillCriHitChanceApply( targetActor, totCritical ); 	// 상대 크리 히트 확률 감소
			totCritical		  -= targetActor.PlayData.ReduceSkillCriHitChance;	// 상대 크리 히트 확률 감소
			totCritical		  -= targetActor.PlayData._OriginalAbilities.ReduceSkillCriHitChance;	// 상대 크리 히트 확률 감소
			totCritical		  = Math.Max( totCritical, 0.0f ); // 크리티컬 감소 0보다 작아지지 않도록
			
			if( CBattleManager.Instance.IsMagCritiCal( totCritical ) )
			{
				preBnD.eHitType = HitType.CRITICAL;
				
				//패시브 스킬 크리티컬 적용(스킬 Damage 적용)
				foundation.NrTSingleton< PassiveManager >.Instance.PassiveSkillHitCriticalApply( this );
				
				//< 크리티컬 추가 대미지
				float itemAdd			= foundation.NrTSingleton< ItemManager >.Instance.ActorSkillCriAttackApply( this, HitType.CRITICAL, fDamage );
				float skillTreeAdd		= foundation.NrTSingleton< SkillTreeManager >.Instance.ActorAttackCriDamageSkillTreeApply( this, HitType.CRITICAL, fDamage );
				float addSkillCriDamage		= fDamage * PlayData.AddSkillCriDamage;
				float original_addSkillCriDamage = 0.01f * fDamage * PlayData._OriginalAbilities.AddSkillCriDamage;
				
				// Critical damage is 1.5 times the base plus additions. The original-ability bonus
				// is a percentage (times 0.01) while the current one is a fraction. Example: base
				// 100, original 10 and current 0.2 give 10 + 150 + 20 = 180 before item and
				// skill-tree additions.
				damage = original_addSkillCriDamage + ( fDamage * 1.5f ) + itemAdd + addSkillCriDamage + skillTreeAdd;
			}
			
			//< 지금 크리티컬치는 공격력 quitdamage 에 가저옴 
			preBnD.fDotDamage      = GetTotalDamage( damage, targetActor, preBnD.eHitType );
			// GetTotalDamage adds the modifiers and the floor of 1, then
			// Battle.Instance.Recommend_BattlePower adjusts the final per-tick damage.
			preBnD.fDotDamage = Battle.Instance.Recommend_BattlePower( this, preBnD.fDotDamage );
			#endregion 도트 데미지.
		}
		else if (skillDetail.fDotHeal > 0 || skillDetail.fInc_DotHeal > 0) //회복
		{
			preBnD.eHitType = HitType.HEAL;
			
			// The heal rolls uniformly within the caster's damage range and adds the level-scaled
			// heal value; no defense or critical applies.
			float DotHeal = UnityEngine.Random.Range(damage_Min, damage_Max);
			float DotHealBuff = CBattleManager.Instance.GetBuffValue_B( skillDetail.fDotHeal, skillDetail.fInc_DotHeal, skillLevel );
			preBnD.fDotHeal = DotHealBuff + DotHeal;
		}
		
		preBnD.eStateType = skillCode.HitCharStateType;
		
		preBnD.fAggro = CBattleManager.Instance.GetBuffValue_B(skillDetail.fAggro, skillDetail.fInc_Aggro, skillLevel);

		// The state type, aggro and drain target are written for every branch, including pure stat
		// buffs.
		preBnD.i64DrainTargetUnique = drainTargetUnique;
		
		//< bnd 정보를 현재 액터에 세팅 한다.
		targetActor.PlayData.ApplyAbilitySingle( preBnD );
	}

	/// <summary>
	/// Gets the total damage.
	/// </summary>
	/// <returns>The total damage.</returns>
	/// <param name="baseDamage">Base damage.</param>
	private double GetTotalDamage(double baseDamage, Actor targetActor, HitType hitType)
	{
		// 공격자 패시브 스킬 공격
		//--------------------------------------------------------------------------------------------
		foundation.NrTSingleton< PassiveManager >.Instance.PassiveSkillHitApply( this );
		
		//< 패시브 스킬 액터 방어력 적용 ( 방어 타입에 대한 처리만 수행 )
		foundation.NrTSingleton< PassiveManager >.Instance.PassiveSkillDefenseApply( this, targetActor, hitType );
		//--------------------------------------------------------------------------------------------
		
		double skillatk = baseDamage;
		
		//< 아이템 평타 공격력 추가 / 계산 적용
		skillatk += foundation.NrTSingleton< ItemManager >.Instance.ActorAttackItemOptionApply( this, targetActor, hitType, baseDamage );
		
		// Adds the caster's modifiers to the base after the passive-skill calls. AddDamage is a
		// fraction and the original AddDamage a percentage. Example: base 100 with 0.1 and 5 gives
		// 100 + 10 + 5 = 115 before item additions.
		skillatk += baseDamage * this.PlayData.AddDamage;
		
		//< 피추 방어력 별
		skillatk += baseDamage * 0.01f * this.PlayData._OriginalAbilities.AddDamage;

		//< 아이템 평타 방어력 추가 / 계산 적용
		double ItemDefc = foundation.NrTSingleton< ItemManager >.Instance.ActorDefenseItemOptionApply(targetActor, skillatk);
		// The defense side is computed from the running total. Continuing the example with
		// ReduceHitDamage 0.2 and original 10: -23 - 11.5 = -34.5, so 115 becomes 80.5 before the
		// item defense option.
		ItemDefc -= skillatk * targetActor.PlayData.ReduceHitDamage;
		ItemDefc -= skillatk * 0.01f * targetActor.PlayData._OriginalAbilities.ReduceHitDamage;
		skillatk += ItemDefc;
	
		//< 아이템 스킬 공격력 추가
		float itemSkillAdd = foundation.NrTSingleton<ItemManager>.Instance.ActorSkillAddAttackApply(this);
		// Flat bonuses from items, the current and original ignore-defense values and the skill
		// tree are added after the percentage steps, so they are not scaled.
		itemSkillAdd += this.PlayData.IgnoreSkillDefDamage;
		itemSkillAdd += foundation.NrTSingleton< SkillTreeManager >.Instance.ActorSkillAddAttackApply( this );
		itemSkillAdd += this.PlayData._OriginalAbilities.IgnoreSkillDefDamage;
		skillatk += itemSkillAdd;

		// 속성 데미지 보너스
		skillatk = CBattleManager.Instance.GetElementDamage(skillatk, this, targetActor);
		
		// 원거리 데미지 보정
		if (targetActor.PlayData.CharInfo.eChartype == eCharType.Player)
		{
			// Player targets get a multiplier from the battle constant table for their weapon
			// type; a weapon mapping to enum value 0 is left unscaled.
			eBattleConstantType nWeaponType = COMMON_Type.GetWeaponTypeByBattleConstantType(targetActor.PlayData.CharInfo.eWeaponType);
			if (nWeaponType != 0)
			{
				skillatk *= foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(nWeaponType).Value;
			}
		}

		// 데미지 최소 보장
		if (skillatk < 1)
		{
			// Any total below 1, including negatives from large reductions, becomes 1, so a hit
			// always does at least 1 damage.
			skillatk = 1;
		}

		return skillatk;
	}

	/// <summary>
	/// 스킬에 의해 지워지는 문제 상태 해제.
	/// </summary>
	private void SetEraseCondition( long skillUnique, Actor targetActor )
	{
		// Only single battles erase states here. The else-if chain stops at the first matching
		// erase attribute, so a skill with several erase bits clears at most one state per call.
		if ( false == User.Instance.IsBattleSingle() )
		{
			return;
		}
		
		NrTableBattle_Skill_Info skill_tb = foundation.NrTSingleton<TableBattle_Skill_Info>.Instance.Get( skillUnique );
		if( null == skill_tb )
		{
			return;
		}
		
		// 문제 상태일 때 스킬로 지워지는 것은 해당 문제의 action을 비워줌
		
		// 공포
		if( skill_tb.IsEraseAtb((Int64)SKILL_PROBLEM_ATB.MENT))
		{
			if( targetActor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PROBLEM )
			{	// 몸부림 상태였다면
				targetActor.MonoSpuSingle.ChangeState(MonoSpuSingle.spuStay);	// 상태도 끈다.
			}
			targetActor.InitProblemState();
			if( null != targetActor.MonoSpuSingle._problemEffect )
			{
				targetActor.MonoSpuSingle._problemEffect.Delete();
			}
		}
		// 공포
		else if (skill_tb.IsEraseAtb((Int64)SKILL_PROBLEM_ATB.MENT2) && targetActor.ProblemState == StateType.Terror)
		{			
			targetActor.InitProblemState();
			if( null != targetActor.MonoSpuSingle._problemEffect )
			{
				targetActor.MonoSpuSingle._problemEffect.Delete();
			}
		}
		// 도발
		else if (skill_tb.IsEraseAtb((Int64)SKILL_PROBLEM_ATB.PROVOKE) && targetActor.MonoSpuSingle.eStateType == StateType.Provoke)
		{
			targetActor.MonoSpuSingle.ChangeState(MonoSpuSingle.spuStay);	// 도발 해제
		}
		// 붙잡기
		else if (skill_tb.IsEraseAtb((Int64)SKILL_PROBLEM_ATB.HOLD) && targetActor.MonoSpuSingle.eStateType == StateType.HOLD)
		{
			targetActor.MonoSpuSingle.ChangeState(MonoSpuSingle.spuStay);	// 붙잡기 해제
		}
		// 기절
		else if( skill_tb.IsEraseAtb((Int64)SKILL_PROBLEM_ATB.STUN) && targetActor.MonoSpuSingle.eStateType == StateType.Stun )
		{
			targetActor.MonoSpuSingle.ChangeState(MonoSpuSingle.spuStay);	// 기절 해제
		}
		// 수면
		else if( skill_tb.IsEraseAtb((Int64)SKILL_PROBLEM_ATB.SLEEP) && targetActor.MonoSpuSingle.eStateType == StateType.Sleep )
		{
			targetActor.MonoSpuSingle.ChangeState(MonoSpuSingle.spuStay);	// 수면 해제
		}
		// 혼란
		else if( skill_tb.IsEraseAtb((Int64)SKILL_PROBLEM_ATB.CONFUSION) && targetActor.MonoSpuSingle.eStateType == StateType.CONFUSION )
		{
			targetActor.MonoSpuSingle.ChangeState(MonoSpuSingle.spuStay);	// 혼란 해제
		}
		// 빙결
		else if( skill_tb.IsEraseAtb((Int64)SKILL_PROBLEM_ATB.ICE) && targetActor.MonoSpuSingle.eStateType == StateType.ICE )
		{
			targetActor.MonoSpuSingle.ChangeState(MonoSpuSingle.spuStay);	// 빙결 해제
		}
		// 충격
		else if( skill_tb.IsEraseAtb((Int64)SKILL_PROBLEM_ATB.MENT_SHOCK) && targetActor.ProblemState == StateType.Shock )
		{
			if( targetActor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PROBLEM )
			{	// 몸부림 상태였다면
				targetActor.MonoSpuSingle.ChangeState(MonoSpuSingle.spuStay);	// 상태도 끈다.
			}

			targetActor.InitProblemState();
			if( null != targetActor.MonoSpuSingle._problemEffect )
			{
				targetActor.MonoSpuSingle._problemEffect.Delete();
			}
		}
		// 속박
		else if( skill_tb.IsEraseAtb((Int64)SKILL_PROBLEM_ATB.BIND) && targetActor.ProblemState == StateType.Bind )
		{
			targetActor.InitProblemState();
			if( null != targetActor.MonoSpuSingle._problemEffect )
			{
				targetActor.MonoSpuSingle._problemEffect.Delete();
			}
		}
		// 침묵
		else if( skill_tb.IsEraseAtb((Int64)SKILL_PROBLEM_ATB.SILENCE) && targetActor.ProblemState == StateType.Silence )
		{
			targetActor.InitProblemState();
			if( null != targetActor.MonoSpuSingle._problemEffect )
			{
				targetActor.MonoSpuSingle._problemEffect.Delete();
			}
		}
		// 감속
		else if( skill_tb.IsEraseAtb((Int64)SKILL_PROBLEM_ATB.SUBSPEED) && targetActor.ProblemState == StateType.DASH )
		{
			targetActor.InitProblemState();
			if( null != targetActor.MonoSpuSingle._problemEffect )
			{
				targetActor.MonoSpuSingle._problemEffect.Delete();
			}
		}
	}
}
