/*
 * Holds each player's PvP battle-room state and drives the PvP battle scene's UI. PvPBattlRoomUser
 * is a pooled record that resets itself on acquire and keeps a PVPBattleInfo of kills, deaths,
 * damage and heals. CompareByContributionDESC ranks those records by a weighted score whose
 * weights come from the battle constant table. UIBattlePVP opens the battle forms in Start and
 * points the focus actor's direction grid at the nearest enemy every frame. On SetFinish it either
 * starts a victory camera or arms a delay that Update polls before opening the finish panel;
 * OpenPVPEnterUI and OpenGuildCampUI tear battle forms down through _CloseUI before opening
 * lobby-side screens.
 */
using UnityEngine;
using Core;
using Core.Memory;
using System.Collections.Generic;
using Teldetec.Memory;
using foundation;
using Teldetec.COMMON;
using MelreLix;
using static MelreLix.TimesUtility;
using System.Linq;
using System;

/// <summary>
/// Pool object whose OnAcquire runs init, so every acquired instance starts zeroed. The constructor
/// only allocates the three item slots; init resets them with Init rather than replacing them.
/// </summary>
public class PvPBattlRoomUser : IPoolable
{
	public long								UID;								// 유니크 ID
	/// <summary>
	/// Fixed 21-char buffer that init clears to '\0', so a shorter name ends at the first null
	/// character.
	/// </summary>
	public char[]							name = new char[21];								// 이름 (멀티유저 상태창에 쓰임)
	public eBattleUserState			state;
	public float							ManaPool;
	public long								i64TagCoolTime;						// 태그 (응원 / 이동) 쿨타임
	public int								i32ContinueKillCount;
	public int								UserLv;
	/// <summary>
	/// The constructor fills all three slots, so init can call Init on each one without a null
	/// check. The constructor loop and the init loop both hard-code 3, which must stay equal to
	/// this array's length.
	/// </summary>
	public clBATTLEROOM_USER_USE_ITEM[]			m_UserUseItem = new clBATTLEROOM_USER_USE_ITEM[3];
	public bool								isMoveTouch;
	public PVPBattleInfo					pvpBattleInfo = new PVPBattleInfo();
	public BattleItemOption					m_BattleItemOption = new BattleItemOption();

	public short		CurComboCount;

	// 이전 사용 정보(자동전투 체크에 이용한다.)
	public long			ComboLimitTime;
	public int			PreviousWID;
	public int			PreviousCHID;
	public int			TouchCount;

	public ushort SSNID; // int를 그대로 넘겨주자,, 쓰고 싶은 대로 쓸 수 있도록,,


	// LogBook 이용
	public Teldetec.COMMON.BATTLE_AUTOTYPE		m_bIsAutoBattle;
	public Teldetec.COMMON.BATTLE_AUTOTYPE		LogbIsAutoBattle;		// LogBook용에 쓰임
	public byte									allyType;						// 편성된 유져 아군 (0) 적군(1)
	public byte									IsActionPowerUse;
	public long									i64UserLimitTime;
	public long									i64BattleUserRoomOutTime;

	public PvPBattlRoomUser()
	{
		for ( int i = 0; i < 3; ++i )
			m_UserUseItem[i] = new clBATTLEROOM_USER_USE_ITEM();
	}

	/// <summary>
	/// Returns every field to its start value. UserLv restarts at 1, not 0. m_BattleItemOption and
	/// pvpBattleInfo are reset in place, so the same objects live on across pool reuses.
	/// </summary>
	public void	init()
	{
		UID				= 0;	//무효
        SSNID = 0;
		allyType		= 0;
		state			= eBattleUserState.eBattleUser_NoReady;

		ManaPool		= 0;
		i64TagCoolTime			= 0;
		i32ContinueKillCount	= 0;
		UserLv					= 1;
		isMoveTouch				= false;
		PreviousWID		= 0;
		PreviousCHID	= 0;	
		TouchCount		= 0;

        m_BattleItemOption.OnAcquire();

        // The bound 21 must match the size of the name array.
        for ( int i = 0; i < 21; ++i )
            name[i] = '\0';

        for ( int i = 0; i < 3; ++i )
        {
			m_UserUseItem[i].Init();
		}

		pvpBattleInfo.Init();

		CurComboCount				= 0;
		ComboLimitTime				= 0;
		IsActionPowerUse            = 0;
		i64UserLimitTime			= 0;
		i64BattleUserRoomOutTime	= 0;
	}

	public void OnAcquire()
	{
		init();
	}

	public void OnRelease()
	{
		
	}

	/// <summary>
	/// Comparison suitable for List.Sort that puts higher contribution first: it returns -1 when a
	/// scores higher. Example: a scores 230 and b scores 80, so -1 puts a first. Equal scores
	/// return 0, so the sort decides how ties are ordered. Each call computes two scores, which is
	/// six constant-table lookups.
	/// </summary>
	public static int CompareByContributionDESC( PvPBattlRoomUser a, PvPBattlRoomUser b )
	{
		double 	aContribution	= GetContributionValue( a.pvpBattleInfo.fSendDamage, a.pvpBattleInfo.fSendHeal, a.pvpBattleInfo.siKill );
		double 	bContribution	= GetContributionValue( b.pvpBattleInfo.fSendDamage, b.pvpBattleInfo.fSendHeal, b.pvpBattleInfo.siKill );

		if( aContribution > bContribution )
			return -1;
		else if( aContribution < bContribution )
			return 1;
		else
			return 0;
	}

	/// <summary>
	/// Weighted sum of damage dealt, healing dealt and kills, with each weight read from the
	/// constant table on every call. Example with weights of 0.1, 0.5 and 10: 1000 damage gives
	/// 100, 200 heal gives 100 and 3 kills give 30, for 230 in total.
	/// </summary>
	public static double GetContributionValue( double damage, double heal, int kill )
	{
		double	value	= damage *	NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo( eBattleConstantType.PVP_DAMAGE_CONTRIBUTION		).Value +
						  heal *	NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo( eBattleConstantType.PVP_HEAL_CONTRIBUTION		).Value +
						  kill *	NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo( eBattleConstantType.PVP_KILL_CONTRIBUTION		).Value;
		return value;
	}
}

/// <summary>
/// Per-player battle totals that init zeroes. Of these, only fSendDamage, fSendHeal and siKill feed
/// the contribution score, so deaths and amounts received never change the ranking.
/// </summary>
public class PVPBattleInfo
{
	public int		siKill;				// PVP 경험치로 사용하기도 하며 레이드 기여도
	public int		siDeath;			// PVP 리그에서 점수 오르내림에 사용할 것으로 보임
	public double	fSendDamage;		// 내가 준 데미지
	public double	fRcvDamage;			// 내가 받은 데미지
	public double	fSendHeal;			// 내가 준 힐량
	public double	fRcvHeal;			// 내가 받은 힐량

	public PVPBattleInfo()
	{
	}

	public void Init()
	{
		siKill			= 0;
		siDeath			= 0;
		fSendDamage		= 0;
		fRcvDamage		= 0;
		fSendHeal		= 0;
		fRcvHeal		= 0;
	}
}

/// <summary>
/// Battle UI Interface
/// </summary>
public class UIBattlePVP :  MonoBehaviour
{
	#region ============= C# 속성(Property) 구현 부분 =============
	/// <summary>
	/// The GameObject name that both the Instance getter and Start look up with GameObject.Find.
	/// </summary>
	public const string NAME = "UIBattlePVP";

	/// <summary>
	/// Allocated in Start with 7 entries, so it is null before Start runs.
	/// </summary>
	public bool[] CharacterLoad;
	#endregion

	#region ============= 멤버 변수 =============
	private bool _bIsVictory;
	private bool _bIsFinish;
	private bool		m_bStopTimer;

	private GameObject	_goTrail;
	private TrailRenderer _Trail_Drag;

	public float ManaPool;

	// TEAM EDIT
	private GameObject				_goEdit;
	// SMITHY
	private GameObject				_goSmithy;
	// BARRACK
	private GameObject				_goBarrack;
	// GUILD_CAMP			GUILD_ADD
	private GameObject				_goGuildCamp;

	/// <summary>
	/// Armed by _PlayBattleResult when no victory camera plays; Update polls it to open the finish
	/// panel.
	/// </summary>
	CDelayTime						_cWaitFinishPanel	= new CDelayTime();
	#endregion

	#region ============= UnityEngine Methods 부분 =============
	public static UIBattlePVP _instance = null;
	/// <summary>
	/// Lazy lookup by GameObject name. If the object is absent it logs and returns null; _instance
	/// then stays null, so the Find runs again on the next access.
	/// </summary>
	public static UIBattlePVP Instance
	{
		get
		{
			if (_instance != null)
				return _instance;

			GameObject go = GameObject.Find(NAME);
			if ( go != null )
			{
				_instance = go.GetComponent<UIBattlePVP>( );
			}
			else
				Debug.Log( "UIBattlePVP Instance is null!"  );

			return _instance;
		}
	}

	public bool IsVictory
	{
		get { return _bIsVictory; }
	}

	public bool IsFinish
	{
		get { return _bIsFinish; }
	}

	public bool StopTimer
	{
		get { return m_bStopTimer; }
		set { m_bStopTimer = value; }
	}

	/// <summary>
	/// Needs a GameObject named NAME in the scene, because the Find result is used without a check.
	/// The forms open in sequence, Battle_Main is initialised with true, and practice rooms skip
	/// the CHARACTERS form.
	/// </summary>
	void Start()
	{
		CharacterLoad = new bool[ 7 ];

		GameObject go = GameObject.Find(NAME);
		_instance = go.GetComponent<UIBattlePVP>( );

		UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)");
		UIFormManager.Instance.OpenUIForm<UIBattlePVP_Panel>("Battle_PVP_Main", TsLoadRequest.LoadType.None, "UI Root (2D)");
		UIBattle_Main	main	= UIFormManager.Instance.OpenUIForm<UIBattle_Main>( "Battle_Main", TsLoadRequest.LoadType.None, "UI Root (2D)");

		if( main != null ) {
			main.InitBattleMain( true );
		}

		if ( User.Instance.eRoomType != eBattleRoomType.eBattleRoomType_PVP_PRACTICE )
		{
			UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS", TsLoadRequest.LoadType.None, "UI Root (2D)").Initialize();
		}

		UIFormManager.Instance.OpenUIForm<UIBattle_Skill_Message>("Skill_Message", TsLoadRequest.LoadType.None, "UI Root (2D)");

		// If the prefab fails to load, _Trail_Drag stays null and DragTrailObject then does
		// nothing.
		_goTrail		= ResourcesUtility.CreatePrefab("Mobile/UI/Prefabs/Trail_Drag", false);
		if( _goTrail != null ) {
			_goTrail.transform.parent		= this.gameObject.transform;
			_goTrail.transform.position		= Vector3.zero;
			_goTrail.transform.localScale	= Vector3.one;
			
			_Trail_Drag						= _goTrail.GetComponent< TrailRenderer >();
		}


		// Looked up and then hidden straight away. If "@map_edit" isn't in the scene, this and
		// every later SetActiveTeamEdit call log an error and return.
		_goEdit			= GameObject.Find( "@map_edit" );
		SetActiveTeamEdit( false );

		// Looked up only for these three guild battle types; for any other type _goGuildCamp stays
		// null and SetActiveGuildCamp logs an error.
		if (User.Instance.GuildBattleType == eGuildBattleType.PVP ||
		    User.Instance.GuildBattleType == eGuildBattleType.RAID ||
		    User.Instance.GuildBattleType == eGuildBattleType.GUILD_BATTLE_LAIDS)
			_goGuildCamp	= GameObject.Find( "@map_guild_camp" );

		_bIsFinish			= false;

		m_bStopTimer		= false;

		UIRaid_Invitation invitaion = UIFormManager.Instance.FindUIForm<UIRaid_Invitation>("Raid_Invitation");
		if (invitaion)
			invitaion.ClearList();
        
		// Resets the contribution soldier data each time the battle scene starts.
		ActorManager.Instance.GetUIBattleRaidMainContribute.InitSoldier_DT();
	}

	/// <summary>
	/// Closes battle forms and lobby forms by name so that none outlive the battle scene.
	/// </summary>
	void OnDestroy()
	{
		UIFormManager.Instance.CloseUIForm<UIBattle_Main>("Battle_Main");
		UIFormManager.Instance.CloseUIForm<UIBattlePVP_Panel>("Battle_PVP_Main");
		UIFormManager.Instance.CloseUIForm<UICharacters>("CHARACTERS");
		UIFormManager.Instance.CloseUIForm<UIRaid_WatchingGame>("Battle_Raid_WatchingGame");
		UIFormManager.Instance.CloseUIForm<UIBattle_Skill_Message>("Skill_Message");
		UIFormManager.Instance.CloseUIForm<UIRaid_GroogyGauge>("Groogy_Gauge");
		UIFormManager.Instance.CloseUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");
		UIFormManager.Instance.CloseUIForm<UIItemDetailViewManager>("Popup_ItemDetailView");
		UIFormManager.Instance.CloseUIForm<UILobbyMap>("Lobby_LobbyMap");
		UIFormManager.Instance.CloseUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
		UIFormManager.Instance.CloseUIForm<UIRaid_MatchingStandby>("Battle_Raid_Matching_StandBy_New");
		UIFormManager.Instance.CloseUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
		UIFormManager.Instance.CloseUIForm<UIChattingWindow>("Lobby_Community_Chatting");
		UIFormManager.Instance.CloseUIForm<UIChattingSubMenu>("Lobby_Community_Chatting_SubMenu");
		UIFormManager.Instance.CloseUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3");
		UIFormManager.Instance.CloseUIForm<UIInventoryBox>("Lobby_Inventory_Full");
		UIFormManager.Instance.CloseUIForm<UIInventory_Equip2>("Lobby_EquipChange_2");
		UIFormManager.Instance.CloseUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
		UIFormManager.Instance.CloseUIForm<UILobbyMain>("Lobby_Main3");
		UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");
		UIFormManager.Instance.CloseUIForm<UIIndoorBarracks>("Lobby_InDoor_Barracks");
		UIFormManager.Instance.CloseUIForm<UIMyAgitMain>("Agit_Main_MyAgit");
		UIFormManager.Instance.CloseUIForm<UILobbyChallenge>("Lobby_Challenge");
		UIFormManager.Instance.CloseUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
		UIFormManager.Instance.CloseUIForm<UIPVP_MatchingStandby>("Battle_PVP_Matching_StandBy");

		// 고대의 신전에서 PVP 도전을 해서 왔을 때
		var pvpLobbyBattleMatch = UIFormManager.Instance.GetUIForm<UIPVP_LobbyBattleMatch>( "PVP_LOBBY_BattleMatch", "UI Root (2D)", TsLoadRequest.LoadType.None );
		// These two match forms are not closed by name: each is closed through its own
		// _onClose(false), and only if it exists and is active.
		if( pvpLobbyBattleMatch != null && pvpLobbyBattleMatch.isActiveAndEnabled ) {
			pvpLobbyBattleMatch._onClose( false );
		}

		UIFormManager.Instance.CloseUIForm<UIPVP_Guild>("Guild_PVP");

		// GuildPVP 에서 넘어 왔을 때
		var guildBattleMatch = UIFormManager.Instance.GetUIForm<UIPVP_GuildBattleMatch>( "Guild_PVP_BattleMatch", "UI Root (2D)", TsLoadRequest.LoadType.None );
		if( guildBattleMatch != null && guildBattleMatch.isActiveAndEnabled ) {
			guildBattleMatch._onClose( false );
		}

		UIFormManager.Instance.CloseUIForm<UIGuild_Suppression>("Guild_Suppression");
		UIFormManager.Instance.CloseUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");

		// 일반 전투에서 GP 총동웬 lobby로 나올 때 UIEnterBattle_Scenario 가 살아 있는 문제 해결
		UIFormManager.Instance.CloseUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");

		UIFormManager.Instance.CloseUIForm<UIDepravityTemple>("Depravity_Temple");
		UIFormManager.Instance.CloseUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");

		UIFormManager.Instance.CloseUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");

        UIFormManager.Instance.CloseUIForm<UIEnterBattle_MazeBattle>("Maze_Battle_EnterInfo");
		UIFormManager.Instance.CloseUIForm<UIMazeBattle_StageSelect>("Lobby_MazeBattle_StageSelect");
	}

	/// <summary>
	/// Checks the finish-panel timer first, then refreshes the direction grid every frame.
	/// </summary>
	void Update()
	{
		// 전투가 끝나고 Panel을 온닝해야 하는 시간
		if( _cWaitFinishPanel.CheckTime() ) {
			// Stop runs before the panel opens, so the timer is disarmed before the finish forms
			// open. OpenFinishUI then requests the same form again to get its instance and call
			// BattleServerQuit.
			_cWaitFinishPanel.Stop();

			UIFormManager.Instance.OpenUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2", TsLoadRequest.LoadType.None, "UI Root (2D)");
			OpenFinishUI();
		}

		_SetDirectionGrid();
	}

	/// <summary>
	/// Shows or hides the focus actor's direction grid. The grid points at the nearest enemy that
	/// is alive and not of the raid kind.
	/// </summary>
	void _SetDirectionGrid()
	{
		// 대쉬 정보 넘겨주자,,,

		var focusActor = ActorManager.Instance.GetActor( User.Instance.FocusUnique );

		// The grid waits until the focus actor exists and has finished loading.
		if( focusActor == null || focusActor.FinishLoad == false )
			return;

		// 포커스 유저가 죽었으면 방향 표시 안 하기
		if( focusActor.PlayData.isDie() == true ) {
			focusActor.PlayData.SetActiveDirectionGrid( false );
			return;
		}

		var enemyActorList = ActorManager.Instance.GetEnemyActorList( User.Instance.MyAllyType );

		if( enemyActorList == null || enemyActorList.Count <= 0 ) {
			focusActor.PlayData.SetActiveDirectionGrid( false );
			return;
		}

		// 가장 가까운 적을 찾는다. ㅡㅡㅛ

		Vector3	enemyPos		= Vector3.zero;
		// float.MaxValue marks that no candidate enemy has been found yet.
		float	distance		= float.MaxValue;

		int		listCount		= enemyActorList.Count;
		for( int i = 0; i < listCount; i++ ) {
			// 보스는 검색 제외
			// 2015-07-15 원정대도 체크하기로 함
			// 적이 붙잡혀 있는 상태이기 때문에 너무 이상하다. ㄷㄷ;;
			if( enemyActorList[i].PlayData.isDie() == true )
				continue;

			// Raid-kind enemies are never chosen as the grid target.
			if( enemyActorList[i].PlayData.CharInfo.eEnemyKind == eEnemyKind.eEnemyKind_Raid )
				continue;

			var curDistance	= Vector3.Distance( focusActor.Position, enemyActorList[i].Position );
			if( curDistance < distance ) {
				enemyPos	= enemyActorList[i].Position;
				distance	= curDistance;
			}
		}

		// Nearby or missing targets hide the grid. Example: a nearest enemy at 3.5 hides it, while
		// one at 6 shows it aimed at that enemy's position. If every enemy was skipped, distance
		// is still MaxValue and the grid is hidden.
		if( distance < 4.0f || distance == float.MaxValue ) {
			focusActor.PlayData.SetActiveDirectionGrid( false );
		}
		else {
			focusActor.PlayData.SetActiveDirectionGrid( true );
			focusActor.ActorController.DrawDirectionGrid( enemyPos );
		}
	}

	public void SetFinishInfo(List<PvPBattlRoomUser> userList, int BattleResult, long AddMoney, long currentMoney)
	{}

	/// <summary>
	/// Both flags are set before _PlayBattleResult runs, so IsFinish already reads true during it.
	/// On a defeat, grayscale turns on and the automatic camera move is disabled.
	/// </summary>
	public void SetFinish(bool result, long dieActorUnique)
	{
		_bIsVictory				= result;
		_bIsFinish				= true;

		_PlayBattleResult(dieActorUnique);

		if (!_bIsVictory)
		{
			MelreLix.ShaderUtility.EnabledGrayScale(true);
			CameraBattle.Instance.SetAutoCameraMoveUse(false);
		}
	}

	/// <summary>
	/// Resets the non-target area position of skill indices 0 to 19 for every actor. Indices
	/// without a skill return null and are skipped.
	/// </summary>
	void SetProjectorInit()
	{
		Skill skill				= null;

		var actorList			= ActorManager.Instance.GetAllActorList();
		int actorCount			= actorList.Count;
		for( int i = 0; i < actorCount; i++ ) {
			for( short j = 0; j < 20; j++ ) {
				skill			= actorList[i].SkillMgr.GetSkillByIndex(j);

				if( skill == null ) {
					continue;
				}

				skill.InitNonTargetAreaPos();
			}
		}
	}

	public void OpenFinishUI()
	{
		UIBattleFinishNormal_Renew BattleFinish_ui		= UIFormManager.Instance.OpenUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if( BattleFinish_ui != null ) {
			BattleFinish_ui.BattleServerQuit();
		}
	}

	/// <summary>
	/// Clears skill area positions and closes the play-count form. A victory with a main camera
	/// adds an ActionCameraController for the dying actor and arms no delay here. A defeat, or a
	/// missing main camera, arms a delay of 2 so that Update opens the finish panel.
	/// </summary>
	void _PlayBattleResult(long dieActorUnique)
	{
		SetProjectorInit();
		UIFormManager.Instance.CloseUIForm<UIPlayCount>("BATTLE_PLAYCOUNT");

		if (_bIsVictory && Camera.main != null)
		{
			// AddComponent attaches a new controller to the main camera on each call.
			var cameraController = Camera.main.gameObject.AddComponent< ActionCameraController >();
			if( cameraController != null )
			{
				cameraController.BattleResult = _bIsVictory;
				var die = ActorManager.Instance.GetActor( dieActorUnique );
				if (die != null)
				{
	                //승전 장면 연출에서 림라이트를 댓글은 것을 되돌림
					die.MonoSPU.RimLightOff();
					cameraController.SetDieActor( die );
				}
			}
		}
		else
		{
			_cWaitFinishPanel.Set(2);
			_cWaitFinishPanel.Play();
		}
	}

	/// <summary>
	/// Auto Battle 설정값 전달
	/// </summary>
	public void SetAutoBattle(BATTLE_AUTOTYPE AutoType)
	{
		// Does nothing if ActorManager has no UIBattle_Main.
		UIBattle_Main main	= ActorManager.Instance.GetUIBattle_Main;

		if (main != null)
			main.SetAutoBattle(AutoType);
	}

	/// <summary>
	/// DragTrail Object Change
	/// </summary>
	public void DragTrailObject(Vector3 touchPos)
	{
		// Maps the screen touch to the viewport, then to world space through the current UI
		// camera, and fixes z at -1. Example: a touch at the screen centre gives viewport (0.5,
		// 0.5), which becomes the world point at the camera's centre.
		if (_Trail_Drag != null)
		{
			Vector3 worldPos		= UICamera.currentCamera.ScreenToViewportPoint( touchPos );
			worldPos				= UICamera.currentCamera.ViewportToWorldPoint( worldPos );
			worldPos.z				= -1;

			_Trail_Drag.transform.position	= worldPos;
		}
	}
	#endregion

	#region ============= User Methods 부분 =============
	public void OpenPVPEnterUI()
	{
		// The lobby map objects are shown before _CloseUI removes the battle forms.
		SetActiveTeamEdit( true );
		SetActiveSmithy( true );
		SetActiveBarrack( true );
		_CloseUI();

		if( User.Instance.IsBattlePVP() ) {
			UILobbyChallenge	work	= UIFormManager.Instance.OpenUIForm<UILobbyChallenge>("Lobby_Challenge", TsLoadRequest.LoadType.None, "UI Root (2D)");
			if( work != null ) {
				// The shortcut building type is PVP only for the duration of SendReqOpenStage and
				// is reset to BuildingTypeMAX straight afterwards.
				User.Instance.ShortCutInfo.eEnterBuildingType	= Define.eBuildingType.PVP;

				work.SendReqOpenStage( true );

				User.Instance.ShortCutInfo.eEnterBuildingType	= Define.eBuildingType.BuildingTypeMAX;
			}
		}
		else if( User.Instance.IsBattlePVP_Practice() ) {
			// 2015-09-27 대전 목록에서 목표로 하는 유저를 지정해줘야 하므로
			// 조금 다른 방식으로 돌아가야 하지만
			// 지금은 문서를 업뎃할 수 있는 상황이 아니므로 패쓰_-_;;;
			// 영웅정비소와 비슷한 느낌으로 풀이하자ㅡㅡㅛ
			var userInfo	= Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_OTHER_USER_DETAIL_INFO_REQ>();

			// The request is taken from the object pool, filled with the hero-management target
			// user ID, sent, and then released back to the pool after SendObject returns.
			userInfo.i64TargetUserID	= foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.TargetUserID;

			PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_OTHER_USER_DETAIL_INFO_REQ, userInfo );

			Core.Memory.ObjectPools.Release( userInfo );
		}
	}

	// CampMain 에서 Camp로 진입 할 때
	public void OpenGuildCampUI(bool isOpenGuildPVP = true)
	{
		// Shows the edit and guild-camp map objects, closes the battle forms, and then opens the
		// guild camp form.
		SetActiveTeamEdit( true );
		SetActiveGuildCamp( true );
		_CloseUI();

		// 요왼이 가끔 끌 때가 안 끄져진다~
		UIFormManager.Instance.CloseUIForm<UIBattleFinishNormal_Renew>( "Battle_Normal_Finish2" );

		UIIndoorGuildCamp	work	= UIFormManager.Instance.OpenUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp", TsLoadRequest.LoadType.None, "UI Root (2D)");
		// When isOpenGuildPVP is true the PvP button click is simulated; when false only the panel
		// title is set. If the form fails to open, neither happens.
		if( work != null && isOpenGuildPVP ) {
			work.BtnClick_PvP();
		}
        else if (work != null && !isOpenGuildPVP)
        {
            // 길드탐색에서 열릴때 오픈타이틀만 설정하기
            work.SetPanelTitle();
        }

		// 길드캠프 들어가면 모든 채팅창 닫기
		NrTSingleton< NrChattingManager >.Instance.SetActiveAllChattingUI( false );
	}
	#endregion

	#region ============= Internal Methods 부분 =============
	/// <summary>
	/// Closes the battle-phase forms, turns off the automatic camera move and deselects every
	/// player. Both Open methods call it after toggling the map objects.
	/// </summary>
	void _CloseUI()
	{
		UIFormManager.Instance.CloseUIForm<UICharacters>("CHARACTERS");
		UIFormManager.Instance.CloseUIForm<UIBattle_Main>("Battle_Main");
		UIFormManager.Instance.CloseUIForm<UINames>("NAMES");
		UIFormManager.Instance.CloseUIForm<UIBattleGetOutCommand>("Battle_GetOut_Command");
		UIFormManager.Instance.CloseUIForm<UIBattlePVP_Panel>("Battle_PVP_Main");
		UIFormManager.Instance.CloseUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");
		UIFormManager.Instance.CloseUIForm<UIBattle_Skill_Message>("Skill_Message");
		UIFormManager.Instance.CloseUIForm<UIPlayCount>("BATTLE_PLAYCOUNT");
		UIFormManager.Instance.CloseUIForm<UIRaid_GroogyGauge>("Groogy_Gauge");
		UIFormManager.Instance.CloseUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");

		// 게임모드 끝나면 초기화 시켜준다.
		CameraBattle.Instance.SetAutoCameraMoveUse(false);
		GroupCenter.Instance.AllPlayerisNoSelect();
	}

	/// <summary>
	/// Logs an error and returns if the map object was never found. It calls SetActive only when
	/// activeSelf differs from the requested state.
	/// </summary>
	public void SetActiveTeamEdit(bool active)
	{// TEAM EDIT
		if( _goEdit == null ) {
			Debug.LogError( "@map_edit is null!!!! " + active );
			return;
		}

		if( _goEdit.activeSelf != active ) {
			_goEdit.SetActive(active);
		}
	}

	public void SetActiveSmithy(bool active)
	{// SMITHY
		// Same guard as SetActiveTeamEdit, applied to the smithy map object.
		if( _goSmithy == null ) {
			Debug.LogError( "@map_smithy is null!!!! " + active );
			return;
		}

		if( _goSmithy.activeSelf != active ) {
			_goSmithy.SetActive(active);
		}
	}

	public void SetActiveBarrack(bool active)
	{// BARRACK
		// Same guard as SetActiveTeamEdit, applied to the barrack map object.
		if( _goBarrack == null ) {
			Debug.LogError( "@map_barrack is null!!!! " + active );
			return;
		}

		if( _goBarrack.activeSelf != active ) {
			_goBarrack.SetActive(active);
		}
	}

	public void SetActiveGuildCamp(bool active)
	{// GUILD_CAMP			GUILD_ADD
		// Same guard, applied to the guild camp object, which Start assigns only for the three
		// guild battle types.
		if( _goGuildCamp == null ) {
			Debug.LogError( "@map_guild_camp is null!!!! " + active );
			return;
		}

		if( _goGuildCamp.activeSelf != active ) {
			_goGuildCamp.SetActive(active);
		}
	}
	#endregion
}
