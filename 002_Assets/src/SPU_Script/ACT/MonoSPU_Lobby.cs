/*
 * Drives one lobby actor through a five-state machine (stay, move, timed animation, patrol,
 * scripted cutscene move) held in a StateProcessUnit that Update ticks every frame. Each state is
 * built in SPUInit from Enter/Update/Exit callbacks, and ChangeState records the previous and new
 * state IDs. Trigger callbacks react only for the local lobby character. Capsule triggers collect
 * nearby buildings so the nearest can be highlighted and shown on the enter button, and box
 * triggers mark the character as inside a building and consume pending enter or tutorial
 * reservations. Patrol is not a loop of its own: it hands off to MoveTo, whose arrival check
 * re-enters Patrol with the other end point.
 */
using UnityEngine;
using System.Collections.Generic;
using MelreLix;
using static MelreLix.TimesUtility;
using InHouse.Framework;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Core.Memory;
using SPU.Plugins;
using Teldetec.COMMON;
using foundation;

public class MonoSPU_Lobby : MonoBehaviour {
	//--------------------------------------------------------------------------------------
	// Enumulator

	public enum eStateID {
		STAY,
		MOVETO,
		PLAYANIMATION,
		PATROL,			// 비전투중 길따라 이동
		EVENT_MOVETO,	// 인트로 컷신 캐릭터 이동 상황
	}
	//
	//--------------------------------------------------------------------------------------
	// Member variable
	//
	// StateProcessingUnit component
	// * profit state pattern으로 구현된 plugin3.0(spu) component
	private StateProcessUnit	_stateProcessingUnit;


	//--------//
	// STATE  //
	//--------//
	// idle상태, 더이상 진행할 상태 코드가 없음
	// state를 enter, update, exit를 손쉽게 세팅가능
	public StateDelegate spuStay { get; private set; }

	// target에 이동하는 상태
	public StateDelegate spuMoveTo { get; private set; }

	// 인트로 cut 3에서만 사용하는 event 이동
	public StateDelegate spuEventMoveTo { get; private set; }

	// animation 강제 실행
	public StateDelegate spuPlayAni { get; private set; }

	// patrol 이동
	public StateDelegate spuPatrol { get; private set; }

	// state id
	private eStateID			_eStateID;
	/// <summary>
	/// If ChageState runs the new state's Enter synchronously and that Enter calls ChangeState
	/// again, as EnterPatrol does, this outer assignment runs last and leaves _eStateID at the
	/// outer state's ID.
	/// </summary>
	public eStateID StateID { get { return _eStateID; } }
	/// <summary>
	/// Read by EnterStay so the nav obstacle is turned off only when Stay follows MOVETO.
	/// </summary>
	private eStateID			_ePreStateID;

	private Actor				_myActor;
	private NavGridAgent		_navGridAgent;

	/// <summary>
	/// Holds the requested destination until EnterMoveTo replaces it with the agent's EndPnt.
	/// UpdateMoveTo then measures arrival against it on the XZ plane.
	/// </summary>
	private Vector3 _v3TargetPos;		// stay to move param
	private short _skillIndex;			// attack to skill param
	/// <summary>
	/// Chooses whether MoveTo falls back to Stay on arrival or when no path is found. EnterMoveTo
	/// resets it to true on every entry unless lists[1] supplies a value.
	/// </summary>
	private bool _bForcedStay = true;

	/// <summary>
	/// Holds the capsule triggers currently in range. OnTriggerEnter, OnTriggerStay and SetBuilding
	/// add to it, OnTriggerExit removes from it, and FindFarCollider empties it.
	/// </summary>
	private List<Collider> _colliderList;
	private UILobby_EnterBuilding EnterBuilding;

	// animation
	private MelreLix.TimesUtility.CDelayTime	_cPlayAniTime = new MelreLix.TimesUtility.CDelayTime();
	/// <summary>
	/// Five-second delay before the guide-quest move notice is pushed to the achievement UI.
	/// ExitStay stops it.
	/// </summary>
	private MelreLix.TimesUtility.CDelayTime _cPlayMoveNotiTime = new MelreLix.TimesUtility.CDelayTime();
	private bool _bStopSocialAni = false;

	// 건물 안에 들어가 있는지 확인하는 플래그
	private bool _bTrigerState = false;

	// 건물 안에 들어가기를 예약했는지 확인하는 플래그
	private bool _bReservationEnterBuilding = false;
	public bool StopSocialAni
	{
		set { _bStopSocialAni = value; }
	}

	/// <summary>
	/// Set true by any box trigger enter or stay, and false on box trigger exit.
	/// </summary>
	public bool TrigerState { get { return _bTrigerState; } set { _bTrigerState = value; } }
	public bool ReservationEnterBuilding { get { return _bReservationEnterBuilding; } set { _bReservationEnterBuilding = value; } }

	private bool _bReservationTutorial = false;
	public bool ReservationTutorial { get { return _bReservationTutorial; } set { _bReservationTutorial = value; } }

	public void TurnOffEnterBuildingButton()
	{
		UILobbyMain uIFormScript = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3");
		uIFormScript.SetEnterBuildingButton(false);
	}

	#region spu event

	/// <summary>
	/// SPUInit must run here, before the first Update, because Update only ticks the unit once it
	/// exists. EnterBuilding stays null if the Lobby_Main3 form is not found, and SetBuildingButton
	/// checks for that.
	/// </summary>
	private void Awake()
	{
		_myActor = gameObject.GetComponent<Actor>();
		if (_myActor.navGridAgent != null)
		{
			_navGridAgent = _myActor.navGridAgent.GridAgent;
			// Speed is copied once at Awake, so later changes to the actor's move speed do not
			// reach the agent through this class.
			_navGridAgent.speed = _myActor.PlayData.GetTotalMoveSpeed();
		}
        SPUInit();

		_colliderList = new List<Collider>();
		UILobbyMain uiLobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3");
		if (uiLobbyMain != null)
		{
			EnterBuilding = uiLobbyMain.EnterBuilding;
		}
	}

	private void OnDestroy()
	{
		_myActor = null;
	}

	private void SPUInit()
	{
		spuStay = new StateDelegate(
									(int)eStateID.STAY,
									EnterStay,
									UpdateStay,
									ExitStay
									);

		spuMoveTo = new StateDelegate(
									(int)eStateID.MOVETO,
									EnterMoveTo,
									UpdateMoveTo,
									ExitMoveTo
									);

		spuPlayAni = new StateDelegate(
									(int)eStateID.PLAYANIMATION,
									EnterPlayAni,
									UpdatePlayAni,
									null
									);

		spuPatrol = new StateDelegate(
									(int)eStateID.PATROL,
									EnterPatrol,
									UpdatePatrol,
									ExitPatrol
									);
		spuEventMoveTo = new StateDelegate(
									(int)eStateID.EVENT_MOVETO,
									EnterEventMoveTo,
									UpdateEventMoveTo,
									ExitEventMoveTo
									);

		// The unit starts in spuStay. _eStateID is set directly rather than through ChangeState,
		// so no previous state is recorded.
		_stateProcessingUnit = new StateProcessUnit(spuStay);		// default idle;
		_eStateID = eStateID.STAY;
		_ePreStateID = _eStateID;

		// A zero patrol index tells UpdateMoveTo not to resume a patrol on arrival.
		m_i32ParolIndex = 0;
	}

	public void ChangeState(StateDelegate state, params System.ValueType[] lists)
	{
		_ePreStateID = _eStateID;
		_stateProcessingUnit.ChageState(state, lists);
		_eStateID = (eStateID)state.StateID;
	}

	/// <summary>
	/// 콜라이더있는 건물에 부딪혔을 때
	/// </summary>
	/// <param name="collider"></param>
	private void OnTriggerEnter(Collider collider)
	{
		// Only the character the user controls in the lobby reacts. Other actors carrying this
		// component ignore triggers.
		if (_myActor.CharUnique == User.Instance.LobbyCharacterUnique)
		{
			if (collider.gameObject != null)
			{
				// Building 12 is never enterable. Buildings 1 and 4 are skipped only while their
				// content limit is active.
				int Buildunique = collider.gameObject.GetComponent<BuildingUnique>().BuildUnique;
				if (Buildunique == 12)
					return;		// 환경설정 입장불가

				// 대전, 공개방이 BUILD_RESTRICTION에 걸렸으면 
				if (Buildunique == 1 && NrTSingleton<ContentLimit>.Instance.IsLimitPVP()) return;
				if (Buildunique == 4 && NrTSingleton<ContentLimit>.Instance.IsLimitPub()) return;
			}

			// 맵이 켜졌다면 무시
			UILobbyMap lobby_map = UIFormManager.Instance.FindUIForm<UILobbyMap>("Lobby_LobbyMap");
			if (lobby_map != null && lobby_map.Visible)
			{
				return;
			}

			// A capsule trigger marks approach range and is only recorded here. Highlighting and
			// the enter button are handled in OnTriggerStay. A box trigger marks being inside a
			// building.
			if (collider is CapsuleCollider)
			{
				_colliderList.Add(collider);
			}
			else if (collider is BoxCollider)
			{
				TrigerState = true;
				// Building 8 with a pending tutorial reservation clears both reservations and
				// sends a stop request instead of opening the indoor view.
				if (collider.gameObject.GetComponent<BuildingUnique>().BuildUnique == 8 && ReservationTutorial == true)
				{
					ReservationTutorial = false;
					ReservationEnterBuilding = false;

					UILobby.Instance.SendToServerForStop();
				}
				else
				{
					// For any other box trigger, a pending enter reservation opens the indoor
					// fade. The reservation is cleared either way.
					if (ReservationEnterBuilding == true)
						UILobby.Instance.OpenBuildingIndoorFadeInOut(false);
					ReservationEnterBuilding = false;
				}
			}
		}
	}

	/// <summary>
	/// 콜라이더있는 건물에 머물러 있을 때(?)
	/// </summary>
	/// <param name="collider"></param>
	private void OnTriggerStay(Collider collider)
	{
		if (_myActor.CharUnique != User.Instance.LobbyCharacterUnique)
		{
			return;
		}

		// Highlighting is suspended while the user is already inside a building.
		if (User.Instance.IsEnterBuilding)
		{
			return;
		}

		// 맵이 켜졌다면 무시
		UILobbyMap lobby_map = UIFormManager.Instance.FindUIForm<UILobbyMap>("Lobby_LobbyMap");
		if (lobby_map != null && lobby_map.Visible)
		{
			return;
		}

		if(collider.gameObject != null)
		{
			BuildingUnique buildinguniquecomponent = collider.gameObject.GetComponent<BuildingUnique>();
			if (buildinguniquecomponent != null)
			{
				int buildingunique = buildinguniquecomponent.BuildUnique;
				if (buildingunique == 12)
					return;		// 환경설정 입장불가

				// 대전, 공개방이 BUILD_RESTRICTION에 걸렸으면 
				if (buildingunique == 1 && NrTSingleton<ContentLimit>.Instance.IsLimitPVP()) return;
				if (buildingunique == 4 && NrTSingleton<ContentLimit>.Instance.IsLimitPub()) return;
			}
		}

		if (collider is CapsuleCollider)
		{
			// Re-adding here rebuilds the list each frame after FindFarCollider has cleared it.
			if (!_colliderList.Contains(collider))
			{
				_colliderList.Add(collider);
			}

			Collider near_collider = collider;

			// When two or more capsules overlap, every outline is cleared and the nearest one is
			// chosen. For example, buildings at 3 and 5 units from the actor give the one at 3.
			// FindFarCollider also empties the list, and still-overlapping colliders are re-added
			// on later frames.
			if (_colliderList.Count > 1)
			{
				if (MelreLix.HighlightingSystem.UseHighlightingSystem == false)
				{
					for (int i = _colliderList.Count, j = 0; j < i; j++)
						OutlineOnOff(_colliderList[j], false);
				}
				near_collider = FindFarCollider();
			}

			if (near_collider != null)
			{
				if (MelreLix.HighlightingSystem.UseHighlightingSystem == false)
					OutlineOnOff(near_collider, true);

				int buildingUnique = near_collider.gameObject.GetComponent<BuildingUnique>().BuildUnique;
				UILobby.Instance.SelectedBuildingUnique = buildingUnique;


				SetBuildingButton(buildingUnique);

				UILobbyMain uiForm = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3");
				uiForm.SetEnterBuildingButton(true);

				// Building 6 plays an open animation. OnTriggerExit plays close_action when the
				// selected building is 6.
				if (buildingUnique == 6)
				{
					Animator buildingAnim = near_collider.gameObject.GetComponent<Animator>();
					if (buildingAnim != null)
						buildingAnim.CrossFade("open_action", 0f);
				}

				if (MelreLix.HighlightingSystem.UseHighlightingSystem == true)
					MelreLix.HighlightingSystem.SetOutlineFlashing(collider.gameObject, new Color(1f, 0.58f, 0f), true, 0.4f);
			}
		}
		else if (collider is BoxCollider)
		{
			// Unlike OnTriggerEnter, this branch clears a tutorial reservation for any building
			// and sends no stop request.
			TrigerState = true;
			if (ReservationTutorial == true)
			{
				ReservationTutorial = false;
				ReservationEnterBuilding = false;
			}
			else
			{
				if (ReservationEnterBuilding == true)
				{
					UILobby.Instance.OpenBuildingIndoorFadeInOut(false);
					ReservationEnterBuilding = false;
				}
			}
		}
	}

	/// <summary>
	/// 콜라이더있는 건물에서 멀어졌을 때
	/// </summary>
	/// <param name="collider"></param>
	private void OnTriggerExit(Collider collider)
	{
		if (_myActor.CharUnique != User.Instance.LobbyCharacterUnique)
		{
			return;
		}

		if (collider is CapsuleCollider)
		{
			// The Contains check after Remove keeps the outline and button on while a duplicate
			// entry of the same collider is still listed. The button is hidden only once the list
			// is empty.
			_colliderList.Remove(collider);
			if (_colliderList.Contains(collider) == false)
			{
				if (MelreLix.HighlightingSystem.UseHighlightingSystem == false)
					OutlineOnOff(collider, false);

				if (_colliderList.Count == 0)
				{
					UILobbyMain uiForm = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3");
					uiForm.SetEnterBuildingButton(false);
				}
			}

			// The close animation is chosen by the currently selected building unique, not by the
			// leaving collider's own unique.
			if (UILobby.Instance.SelectedBuildingUnique == 6)
			{
				Animator buildingAnim = collider.gameObject.GetComponent<Animator>();
				if (buildingAnim != null)
					buildingAnim.CrossFade("close_action", 0f);
			}
			
			if (MelreLix.HighlightingSystem.UseHighlightingSystem == true)
				MelreLix.HighlightingSystem.SetOutlineFlashing(collider.gameObject, new Color(1f, 0.58f, 0f), false, 0.4f);
		}
		else if (collider is BoxCollider)
		{
			TrigerState = false;
		}
	}
	#endregion
	// SPU로 동작하는 모든상태를 업데이트
	// component사용법은 OnTrigger, OnCollision같은 생명주기함수와 동일하다.
	// active가 false상태라면 이함수는 실행되지않음 update에서 pause로 변경하면
	// SPU가 일시정지됨
	private void Update()
	{
		// Null until SPUInit has run in Awake.
		if (_stateProcessingUnit != null)
		{
			_stateProcessingUnit.Update();
		}
	}

	#region MonsterCharacter
	//--------------------------------------------------------------------------------------
	//[내부기능]_CharRotate(Character 회전함수)
	private readonly float ROTATE_SPEED = 10.0f;
	/// <summary>
	/// Turns a fixed fraction of the remaining angle each frame. At 60 fps that is 10 × 0.0167 ≈
	/// 0.17, clamped so it never exceeds 1. A zero vector is skipped because LookRotation needs a
	/// nonzero direction.
	/// </summary>
	private void _CharRotate(Vector3 vMoveDir)
	{
		if (vMoveDir == Vector3.zero)
			return;

		// 실제 몹 회전부분
		Quaternion _dq = Quaternion.LookRotation(vMoveDir);
		transform.rotation = Quaternion.Slerp(transform.rotation, _dq,
												Mathf.Clamp01(ROTATE_SPEED * Time.deltaTime));
	}

	/// <summary>
	/// Adds fRotate degrees about the Y axis, relative to the current rotation.
	/// </summary>
	public void SetRotate(float fRotate)
	{
		transform.Rotate(new Vector3(0.0f, fRotate, 0.0f));
	}

	#endregion

	/// <summary>
	/// Outline shader 키고 끄기
	/// </summary>
	/// <param name="collider"></param>
	/// <param name="bValue"></param>
	private void OutlineOnOff(Collider collider, bool bValue)
	{
		if (collider == null) // Bird
			return;

		// Buildings with unique 2 or less never get an outline change.
		if (collider.gameObject != null && collider.gameObject.GetComponent<BuildingUnique>().BuildUnique <= 2)
			// 로비에서 내리면 바닥 참조에러발생
			return;

		// Turning the outline on touches only renderers active in the hierarchy, while turning it
		// off resets every renderer found. Renderer.material gives each renderer its own material
		// instance.
		Renderer[] arr_render = collider.GetComponentsInChildren<Renderer>();
		if (bValue == true)
		{
			if (arr_render != null)
			{
				for (int i = 0; i < arr_render.Length; ++i)
				{
					if (arr_render[i].gameObject.activeInHierarchy)
					{
						if (arr_render[i].material.shader != null)
						{
							arr_render[i].material.shader = Shader.Find("AT2/AT2_Unlit_Outline_mobile");
							arr_render[i].material.SetColor("_OutLineColor", new Color(1f, 0.4745f, 0f));
							arr_render[i].material.SetFloat("_RimPower", 2.5f);
						}
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < arr_render.Length; ++i)
			{
				if (arr_render[i].material.shader != null)
				{
					arr_render[i].material.shader = Shader.Find("AT2/AT2_Unlit_mobile");
				}
			}
		}
	}

	/// <summary>
	/// 주인공과 가장 가까운 콜라이더 찾기
	/// </summary>
	/// <returns></returns>
	private Collider FindFarCollider()
	{
		// Returns the collider with the smallest distance to the actor, or null when the list is
		// empty. It also clears every outline in the list and then empties the list.
		Collider far = null;
		float far_dist = float.MaxValue;
		int length = _colliderList.Count;
		for (int i = 0; i < length; ++i)
		{
			OutlineOnOff(_colliderList[i], false);
			float dist = Vector3.Distance(_myActor.Position, _colliderList[i].transform.position);
			if (far_dist > dist)
			{
				far_dist = dist;
				far = _colliderList[i];
			}
		}
		_colliderList.Clear();
		return far;
	}

	/// <summary>
	/// 건물 진입 버튼 활성화
	/// </summary>
	/// <param name="buildingUnique"></param>
	private void SetBuildingButton(int buildingUnique)
	{
		// While the auto-buy gold UI is open, the building info is left unchanged.
		if (User.Instance.AutoBuyGoldUIOpen)
		{
			return;
		}

		if (EnterBuilding != null)
		{
			EnterBuilding.SetBuildingInfo(buildingUnique);
		}
	}

	/// <summary>
	/// 건물 진입, 하이라이트 콜라이더 추가로 처리
	/// </summary>
	public void SetBuilding(Collider collider)
	{
		_colliderList.Add(collider);
		OutlineOnOff(collider, true);

		UILobbyMain uiForm = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3");
		uiForm.SetEnterBuildingButton(true);

		int buildingUnique = collider.gameObject.GetComponent<BuildingUnique>().BuildUnique;
		UILobby.Instance.SelectedBuildingUnique = buildingUnique;

		SetBuildingButton(buildingUnique);

	}

	//--------------------------------------------------------------------------------------
	#region state main

	/// <summary>
	/// 가만히 있을때는 idle_animation을 재생한다.
	/// </summary>
	/// <param name="lists"></param>
	private void EnterStay(params System.ValueType[] lists)
	{
		// Calling with no arguments halts the agent. Passing any argument leaves the agent's
		// current movement alone.
		if (_navGridAgent != null && lists.Length == 0)
		{
			_navGridAgent.SetMovingTarget(null);
			_navGridAgent.Stop();
		}
		Char_Define.eCharAnimationType eIdleAnimType = Char_Define.eCharAnimationType.Stay1;

		// A lobby player entering Stay from MOVETO disables its nav obstacle. ExitStay enables it
		// again.
		if((_myActor.AllyType == eAllyType.LobbyPlayer) && (_myActor.navGridObs != null) && (_ePreStateID == eStateID.MOVETO) )
			_myActor.navGridObs.EnableObstacle(false);

		if (_myActor.AllyType != eAllyType.Patch_NPC)
		{
			if (_myActor.PlayData.CharInfo._CharAniInfo != null)
			{
				// Falls back to BStay1 when the animation info lacks Stay1. A Patch_NPC always
				// uses Stay1.
				if (_myActor.PlayData.CharInfo._CharAniInfo.IsAnimation(ActorManager.Instance.GetCharAniType(eIdleAnimType)) == false)
				{
					eIdleAnimType = Char_Define.eCharAnimationType.BStay1;
				}
			}
		}

		_myActor.SetAnimation(eIdleAnimType, 0.04f);

		// Only the user's own leader character on stage 8 starts the 20-second social animation
		// timer.
		if (StageSystem.GetCurrentStageID() == 8 && _myActor.PlayData.CharInfo.IsLeader() && User.Instance.UserID == _myActor.UserID)
		{
			_cPlayAniTime.Set(20.0f);
			_cPlayAniTime.Play();
		}
	}

	/// <summary>
	/// Stay는 아무것도 하지않으며 오직 이벤트위주로 처리한다
	/// </summary>
	private bool UpdateStay()
	{
		UILobbyContent_Achievement uiContentAchievement = UIFormManager.Instance.GetUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
		// While the social timer runs and no notice timer is running, the achievement UI decides
		// whether to start the 5-second notice timer. Otherwise, once that timer elapses, it is
		// stopped and the notice is shown if the UI is active.
		if(_cPlayMoveNotiTime.isPlay() == false
			&& _cPlayAniTime.isPlay() == true)
		{
			if(uiContentAchievement.IsStartGuideQuestNotiMoveTimer())
			{
				_cPlayMoveNotiTime.Set(5.0f);
				_cPlayMoveNotiTime.Play();
			}
		}
		else
		{
			if( _cPlayMoveNotiTime.CheckTime())
			{
				_cPlayMoveNotiTime.Stop();
				if (uiContentAchievement != null && uiContentAchievement.isActiveAndEnabled)
				{
					uiContentAchievement.SetGuideQuestNotifyMove(true);
				}
			}
		}

		// On each elapse the timer restarts. Random.Range(0, 3) with int arguments yields 0, 1 or
		// 2, which is cast to a social animation. That animation is crossfaded by its enum name
		// and announced to the server.
		if (_cPlayAniTime.CheckTime() && !_bStopSocialAni)
		{
			_cPlayAniTime.Play();
			int nRandom = Random.Range(0, 3);
			Char_Define.eCharSocialAnimationType eSocialType = (Char_Define.eCharSocialAnimationType)nRandom;
		
			_myActor.animator.CrossFade(eSocialType.ToString(), 0.2f);
	
			// None marks that the current clip was not set through SetAnimation.
			_myActor.CurrentAniType = Char_Define.eCharAnimationType.None;

			// 변경된 애니메이션 처리
			GS_LOBBYCHAR_ANI_REQ _packet = ObjectPools.Acquire<GS_LOBBYCHAR_ANI_REQ>();
			_packet.CharUnique = _myActor.CharUnique;
			_packet.LobbyUnique = User.Instance.LobbyUnique;
			_packet.AniType = (byte)eSocialType;
			SendPacket.GetInstance().SendObject(ePACKET_ID.GS_LOBBYCHAR_ANI_REQ, _packet);
			ObjectPools.Release(_packet);
		}

		return true;
	}

	private void ExitStay()
	{
		if (_myActor.AllyType == eAllyType.LobbyPlayer)
		{
			if (_myActor.navGridObs != null)
				_myActor.navGridObs.EnableObstacle(true);

			_cPlayMoveNotiTime.Stop();
		}
	}

	// MoveTo Begin, target position
	// stay -> moveto , 함수 호출 방식

	// lists[0] : Vector3 type, world position
	// lists[1] : bool type, boss's forced stay state
	// ex) MonoSPU_Lobby.spuMoveTo lists[0] == Vector3.Position, lists[1] == bool(bGo)
	private void EnterMoveTo(params System.ValueType[] lists)
	{
		if (lists.Length == 0)
		{
			UnityEngine.Debug.LogError("EnterMoveTo() params is null!");
		}
		// lists[0] must be a boxed Vector3 and lists[1] a boxed bool. Unboxing to any other type
		// throws InvalidCastException.
		_v3TargetPos = (Vector3)lists[0];
		_bForcedStay = true;
		if (lists.Length >= 2)
		{
			_bForcedStay = (bool)lists[1];
		}

		// The moving target is cleared before the new destination is set. The target is then
		// replaced by the path's end point, so arrival is measured against the reachable end.
		_navGridAgent.SetMovingTarget(null);
		_navGridAgent.SetDestination(_v3TargetPos, false);
		_v3TargetPos = _navGridAgent.EndPnt;

		_myActor.SetAnimation(Char_Define.eCharAnimationType.Run1, 0.04f);

		// With no path, the state returns to Stay when forced, and the user's own character still
		// reports the target. With a path, the report is rate-limited by CheckSendPacketTime.
		if (!_navGridAgent.isFindPath)
		{
			if (_bForcedStay)
			{
				ChangeState(spuStay);
			}

			if (_myActor.UserID == User.Instance.UserID)
			{
				EPUEventLobbyMoveTo moveEvent = ObjectPools.Acquire<EPUEventLobbyMoveTo>();
				moveEvent.Set(User.Instance.LobbyCharacterUnique, _v3TargetPos.x, _v3TargetPos.y, _v3TargetPos.z);
				moveEvent.SendPacket();
			}
		}
		else if (_myActor.UserID == User.Instance.UserID)
		{
			UILobbyMain uiForm = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3");
			if (uiForm != null)
			{
				if (uiForm.CheckSendPacketTime())
				{
					EPUEventLobbyMoveTo moveEvent = ObjectPools.Acquire<EPUEventLobbyMoveTo>();
					moveEvent.Set(User.Instance.LobbyCharacterUnique, _v3TargetPos.x, _v3TargetPos.y, _v3TargetPos.z);
					moveEvent.SendPacket();
				}
			}
		}
	}

	private bool UpdateMoveTo()
	{
		// Arrival is checked only after the agent's path stack is empty. 0.15 is a squared XZ
		// distance: an offset of 0.3 in x and 0.2 in z gives 0.09 + 0.04 = 0.13, which counts as
		// arrived.
		if (_navGridAgent.pathStack.Count == 0)
		{
			Vector3 v3dir = _v3TargetPos;
			Vector3 v3Pos = transform.position;
			v3dir.y = 0f;
			v3Pos.y = 0f;

			Vector3 vMove = v3dir - v3Pos;
			float sqrd = Vector3.SqrMagnitude(v3dir - v3Pos);
			float fNearDist = 0.15f;

			if (sqrd > fNearDist)
			{
				vMove.Normalize();
				_CharRotate(vMove);
			}
			else
			{
				// 목적지에 도착하면 파라매터인덱스를 이용해 패트롤계속 반복
				if (m_i32ParolIndex > 0)
				{
					// Index 1 was heading to the second point, so the next leg starts Patrol with
					// 2 toward the first. Because the index keeps its value, any later MoveTo
					// arrival re-enters Patrol until EnterPatrol receives an index of 0 or less.
					if (m_i32ParolIndex == 1)
					{
						ChangeState(spuPatrol, m_vPos_First, m_vPos_Second, 2);
					}
					else
					{
						ChangeState(spuPatrol, m_vPos_First, m_vPos_Second, 1);
					}
				}
				else
				{
					// When not forced, the state stays in MoveTo, idle at the target.
					if (_bForcedStay)		// 보스 강제 종료
						ChangeState(spuStay);
				}
			}
		}

		return true;
	}

	private void ExitMoveTo()
	{
	}
	// state main
	//--------------------------------------------------------------------------------------

	//--------------------------------------------------------------------------------------
	// enter, update, exit

	// cutscene 배경 앞에서 애니만 플레이할떄
	private void EnterPlayAni(params System.ValueType[] lists)
	{
		// lists[0] must be a boxed eCharAnimationType and lists[1] a boxed float in seconds.
		Char_Define.eCharAnimationType eAnimType = (Char_Define.eCharAnimationType)lists[0];

		_myActor.SetAnimation(eAnimType, 0.25f);

		float fTime = (float)lists[1];

		_cPlayAniTime.Set(fTime);
		_cPlayAniTime.Play();
	}

	private bool UpdatePlayAni()
	{
		// When the duration ends the actor returns to Stay, and a Patch_NPC also triggers the
		// patch page fade-out.
		if (_cPlayAniTime.CheckTime())
		{
			_cPlayAniTime.Stop();
			ChangeState(spuStay);

			if (_myActor.AllyType == eAllyType.Patch_NPC)
			{
				NrTSingleton<PatchPage>.Instance.FadeOut();
			}
		}

		return true;
	}
	#endregion // stay idle

	/// <summary>
	/// 줌인과 줌아웃 애니메이션(패치 컷신)
	/// </summary>
	void _ZoomIn()
	{
		// Narrows the main camera's field of view to 30 over 0.4 seconds. The finish callback is
		// looked up by name on this GameObject.
		TweenFOV zoom = TweenFOV.Begin(Camera.main.gameObject, 0.4f, 30.0f);
		zoom.eventReceiver = this.gameObject;
		zoom.callWhenFinished = "_FinishZoomIn";
	}

	void _FinishZoomIn()
	{
	}

	/// <summary>
	/// Patrol state shared with UpdateMoveTo. EnterEventMoveTo also reuses both positions for its
	/// start and target.
	/// </summary>
	private int m_i32ParolIndex = 0;
	private Vector3 m_vPos_First = new Vector3(0, 0, 0);
	private Vector3 m_vPos_Second = new Vector3(0, 0, 0); 

		// Patrol (길찾기 테스트)
	// patroll Begin, target two position
	// 무한 반복
	// stay -> patroll -> stay(강제정지전)

	// lists[0], [1] : Vector3
	// lists[2] : patrol index
	// ex) monoSpu_Lobby.spuPatrol list[0] == Vector3.Postiion,
	//										list[1] == Vector3.Postion
	//										list[2] == 2	패트롤2부터 호출
	private void EnterPatrol(params System.ValueType[] lists)
	{
		m_vPos_First = (Vector3)lists[0];
		m_vPos_Second = (Vector3)lists[1];
		// Index 1 sends MoveTo to the second point and index 2 to the first. Any other value
		// returns to Stay but still stores the index.
		m_i32ParolIndex = (int)lists[2];

		switch (m_i32ParolIndex)
		{
			case 1:
				ChangeState(spuMoveTo, m_vPos_Second);
				break;
			case 2:
				ChangeState(spuMoveTo, m_vPos_First);
				break;
			default:
				ChangeState(spuStay);
				break;
		}
	}

	private bool UpdatePatrol()
	{		
		return true;
	}

	private void ExitPatrol()
	{
		// patrol 끝
	}
	// ~Patroll

	// Begin MoveTo
	// 연출 캐릭터 이동 전용
	// 서버 실질적인 제어 없음
	//--------------------------------------------------------------------------------------
	// 인트로 cut 3 캐릭터 이동 처리 전용
	private float speedTemp;
		/// <summary>
		/// Speed is set so the straight-line move takes about 3 seconds. For example, 6 units gives
		/// 2 units per second. The state then holds until the 7.83-second timer ends.
		/// </summary>
		private void EnterEventMoveTo(params System.ValueType[] lists)
	{
		if (_myActor.AllyType == eAllyType.Patch_NPC)
		{
			if (NrTSingleton<PatchPage>.Instance.Step == 0)
			{
                // Step is compared with the literal 0, which C# converts implicitly to the enum.
                _myActor.transform.rotation = Quaternion.AngleAxis( 15, Vector3.up);
			}
			else if (NrTSingleton<PatchPage>.Instance.Step == PatchPage.eStep.Setp_2)
			{
                _myActor.transform.rotation = Quaternion.AngleAxis(38, Vector3.up);
			}
		}

		m_vPos_First = _myActor.Position;
		m_vPos_Second = (Vector3)lists[0];

		float dist = Vector3.Distance(_myActor.Position, m_vPos_Second);
		speedTemp = dist / 3.0f;
		_myActor.SetAnimation(Char_Define.eCharAnimationType.book1, 0.25f);

		_cPlayAniTime.Set(7.83f);
		_cPlayAniTime.Play();
	}

	private bool UpdateEventMoveTo()
	{
		Vector3 viewPos = m_vPos_Second - _myActor.Position;
		Vector3 norDir = viewPos;
		norDir.Normalize();
		norDir *= (speedTemp * Time.deltaTime);
		Vector3 nextPos = _myActor.Position + norDir;

		Vector3 DestVec = _myActor.Position - nextPos;
		// A negative result means this frame's step is longer than the remaining distance, so the
		// actor snaps to the target. For example, 0.02 remaining with a 0.032 step gives 0.0004 −
		// 0.001 < 0.
		float fAfterLateDistance = viewPos.sqrMagnitude - DestVec.sqrMagnitude;

		if (fAfterLateDistance < 0.0f)
			_myActor.Position = m_vPos_Second;
		else
			_myActor.Position = nextPos;

		// Ending the timer returns to Stay and fades out the patch page for any actor type.
		if (_cPlayAniTime.CheckTime())
		{
			_cPlayAniTime.Stop();
			ChangeState(spuStay);
			NrTSingleton<PatchPage>.Instance.FadeOut();
		}

		return true;
	}

	private void ExitEventMoveTo()
	{
	}
}
