/*
 * Drives the main battle camera, as a MonoBehaviour expected to sit on Camera.main. A per-frame
 * coroutine, started in Awake or OnEnable and stopped in OnDisable, moves the camera each frame.
 * It follows one actor or the average of live actors in PvP, runs wave-clear and move-to-view
 * glides, eases the engage zoom and applies skill-camera distances. Touch input pans the camera by
 * hand when auto-follow is off, clamped to an optional limit box. View switching picks Quarter,
 * Long or Back view per battle type. _fDistance is a signed offset along the camera's forward
 * axis; many paths write it, and within a frame the skill camera action writes last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static MelreLix.TimesUtility;

public class CameraBattle : MonoBehaviour
{
	public const string NAME = "BattleCamera";

	public readonly float DEFAULT_DISTANCE = 14.0f;

	bool _bWaveClearEvent = false;
	/// <summary>
	/// When true, the coroutine follows actors every frame and touch panning is ignored.
	/// </summary>
	bool _bAutoCameraMoveUse = false;

	bool _bPVPMode = false;

	Vector3 _vCameraView = Vector3.zero;
	/// <summary>
	/// Set by CameraMoveToPos; cleared once the camera is within 0.2 units of its goal.
	/// </summary>
	bool _bCameraMoveView = false;
	bool _bCameraMoveState = false; //슬라이딩을 위한 카메라 이동체크
	bool _bCameraMove = false;
	bool _bUseCameraMove = true;

	bool _bIsCheckCamera = false;
	/// <summary>
	/// Half-extents and center of the limit box set by ChangeLimitArea; CheckCameraMovePos reads
	/// them only while _bIsCheckCamera is true.
	/// </summary>
	float _fLimit_x = 0;
	float _fLimit_z = 0;
	Vector3 _fCenter = Vector3.zero;
	private Vector3 _v3TouchDownPos = Vector3.zero; //카메라 드레그로 움직이기 위한 터치다운 위치

	/// <summary>
	/// Height added to the follow position: 0.7 by default, 2.0 for world boss or raid back view,
	/// and 1.5 for PvP back view.
	/// </summary>
	float _fCameraTargetRevise; //타겟 보정

	/// <summary>
	/// Actor followed during the wave-clear glide, set by SetWaveClearEvent.
	/// </summary>
	long _nAutoActorID = -1;

	public bool bDoZoom = true;

	[SerializeField]
	bool _ZoomInUse;

	/// <summary>
	/// Raid limits and distance are used by AutoZoom and AutoCameraMove instead of the normal ones
	/// when the room is a raid.
	/// </summary>
	[SerializeField]
	float _fRaidDistance = 18.0f;
	float _fRaidMaxZoom = 22.0f;
	float _fRaidMinZoom = 18.0f;

	/// <summary>
	/// Awake replaces this serialized value with the map table's Camera_Distance.
	/// </summary>
	[SerializeField]
	float _fDistance = 16.0f;
	float _fMaxZoom = 30.0f;
	float _fMinZoom = 14.0f;

	/// <summary>
	/// Goal that the engage timers ease _fDistance toward.
	/// </summary>
	float _fToDistance;

	/// <summary>
	/// Ground point under the screen center; zoom clamping measures distances from here.
	/// </summary>
	Vector3 _vOrigineCamPos = Vector3.zero; //기준점

	/// <summary>
	/// Largest range found by the previous AutoZoom pass, used to pick the step direction.
	/// </summary>
	float _oldRange = 13.0f;
	float _fDefaultFov=20;

	Vector3 _audioListenerPosition;
	AudioListener _audioListener = null;

	public bool IsWorldBoss = false;

	SkillCameraAction _skillCameraAction = new SkillCameraAction();

	bool _UseCutScene = false;

	/// <summary>
	/// Non-null while the update loop runs, so Awake and OnEnable never start a second one.
	/// </summary>
	Coroutine _updateCoroutine = null;

	/// <summary>
	/// Helper transform created on the first drag step, used only to rotate the drag direction by
	/// the camera yaw.
	/// </summary>
	GameObject goCameraPosCalc = null;

	public float _fCameraMoveSpeed = 0.1f;
	/// <summary>
	/// Joystick tilt in degrees per unit of JoyStickDir, and the slerp rates for tilting and
	/// returning.
	/// </summary>
	float Move_hAngle = 5f;
	float Move_vAngle = 5f;
	float Move_RotateSpeed = 1.5f;
	float Return_RotateSpeed = 1.5f;
	/// <summary>
	/// Base rotation that joystick tilt is built on and eased back to; set in Start and by
	/// ResetCameraRotate.
	/// </summary>
	Quaternion _SetRotateInit = Quaternion.identity;
	Quaternion _SetRotateTarget_H = Quaternion.identity;
	Quaternion _SetRotateTarget_V = Quaternion.identity;

	// 카메라 충격파
	CameraShake _CameraShake = null;

	// Engege 기능
    private CDelayTime _timeEngage = new CDelayTime();
	/// <summary>
	/// _timeEngage holds the zoom-in for 2 seconds and _timeEngageEnd eases back over 3 seconds.
	/// </summary>
	private CDelayTime _timeEngageEnd = new CDelayTime();

	long _i64CharacterUnique = 0;
	bool _bUseEngageCamera = true;
	bool _bIsEngage = false;
	/// <summary>
	/// Engage zoom goal distance, kept negative like _fDistance.
	/// </summary>
	float _fZoomIn = -12.0f;
	/// <summary>
	/// Distance restored when the engage zoom ends; _ZoomOut zeroes it after use.
	/// </summary>
	float _fOriZoom = 0.0f;

	CameraView _eCameraView = CameraView.QuarterView;

	UINames _uiNames = null;
	public static CameraBattle _instance = null;
	/// <summary>
	/// Caches the CameraBattle found on Camera.main, and returns null while there is no main
	/// camera.
	/// </summary>
	public static CameraBattle Instance
	{
		get
		{
			if (_instance != null)
				return _instance;

			if (Camera.main == null)
				return null;

			_instance = Camera.main.GetComponent<CameraBattle>();
			return _instance;
		}
	}

	// 외부에서 오토무브 모드를 물어볼때
	public bool AutoCameraMoveUse
	{
		get { return _bAutoCameraMoveUse; }
	}

	public bool CameraMoveView
	{
		set { _bCameraMoveView = value; }
	}

	public bool UseCameraMove
	{
		get
		{
			return _bUseCameraMove;
		}
		set
		{
			_bUseCameraMove = value;
		}
	}

	public float CameraTargetRevise
	{
		get { return _fCameraTargetRevise; }
	}

	public float ZoomMAX
	{
		get { return _fMaxZoom; }
	}

	public float ZoomMIN
	{
		get { return _fMinZoom; }
	}

	public float ZoomDistance
	{
		get { return _fDistance; }
		set
		{
			_fDistance = value;
		}
	}

	public float DefaultFOV
	{
		get
		{
			return _fDefaultFov;
		}
		set
		{
			_fDefaultFov = value;
		}
	}

	public void DisableSkillCameraAction()
	{
		_skillCameraAction.IsActive = false;
	}

	public bool UseSkillActionEditor
	{
		get;
		set;
	}
	public float CameraMoveSpeed { get { return _fCameraMoveSpeed; } set { _fCameraMoveSpeed = value; } }

	/// <summary>
	/// Gets the CameraShake on the main camera and adds one if it is missing, so the result is
	/// non-null whenever Camera.main exists.
	/// </summary>
	public CameraShake GetCameraShake
	{
		get
		{
			if (_CameraShake == null)
			{
				_CameraShake = Camera.main.gameObject.GetComponent<CameraShake>();

				if (_CameraShake == null)
				{
					_CameraShake = Camera.main.gameObject.AddComponent<CameraShake>();
				}
			}

			return _CameraShake;
		}
	}

	public bool IsPressedJoyStick
	{
		get; 
		set;
	}
	
	public Vector3 JoyStickDir
	{
		get;
		set;
	}

	/// <summary>
	/// Reads the map table for the current scenario, map and random index; the negated default
	/// distance is overwritten right away by the table's Camera_Distance.
	/// </summary>
	void Awake()
	{
		_fCameraTargetRevise = 0.7f;
		_fDistance = DEFAULT_DISTANCE * -1.0f;

		//각맵마다 카메라 위치가 달라 읽어와서 변경
		_fDistance = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex).Camera_Distance;

		_fCameraMoveSpeed=foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo (Teldetec.COMMON.eBattleConstantType.CAMERA_MOVESPEED_VALUE).Value;

		//줌인시 사정거리
		float tRange = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance
										.Get_BattleConstantInfo (Teldetec.COMMON.eBattleConstantType.LONG_RANGE_ZOOM_DISTANCE).Value;

		// Goes through Instance, so the value lands on the component of Camera.main, which is this
		// one when the component sits on the main camera.
		CameraBattle.Instance.EngageZoomInDistance = tRange * -1.0f;
		_bPVPMode = false;

		if (_updateCoroutine == null)
			_updateCoroutine = StartCoroutine (UpdateCoroutine ());
	}

	public void OnEnable()
	{
		if (_updateCoroutine == null)
			_updateCoroutine = StartCoroutine(UpdateCoroutine());
	}

	/// <summary>
	/// Clearing the handle lets a later OnEnable start the loop again.
	/// </summary>
	public void OnDisable()
	{
		if (_updateCoroutine != null)
		{
			StopCoroutine(_updateCoroutine);
			_updateCoroutine = null;
		}
	}

	/// <summary>
	/// Aligns the audio listener with the camera, takes the zoom reference point and captures the
	/// current rotation as the joystick base.
	/// </summary>
	void Start()
	{
		_audioListener = TsAudioManager.Instance.CurrentAudioListener;
		if (_audioListener != null)
		{
			_audioListener.transform.localRotation = transform.localRotation;
		}

		_SetReferencePointForZOOM();

		UseSkillActionEditor = false;

		_uiNames = UIFormManager.Instance.GetUIForm<UINames>("NAMES", "UI Root (2D)", TsLoadRequest.LoadType.None);

		// 진입 뷰 설정 
		_eCameraView = CameraView.QuarterView;

		_SetRotateInit = Camera.main.transform.rotation;
	}

	/// <summary>
	/// For PvP, PvP practice and guild PvP, it aims the camera from Camera_Rotation[0], sets the
	/// FOV and places the camera 30 units behind Camera_View along forward. With Camera_View at the
	/// origin and forward (0,0,1), the camera ends at (0,0,-30). It then turns auto-follow off and
	/// PvP mode on. If the table has no row, nothing changes.
	/// </summary>
	public void InitCameraSetting()
	{
		if (User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice() || User.Instance.IsBattleGuildPVP())
		{
			var tData = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get
				(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex);

			if (tData == null)
				return;

			var v1 = Quaternion.Euler(tData.Camera_Rotation[0]);
			var v2 = v1 * Vector3.forward;
			var v3 = Vector3.Normalize(v2);
			
			Camera.main.transform.forward = v3;
			Camera.main.fieldOfView = tData.CameraFov;
			Vector3 tFwd = Camera.main.transform.forward*-30.0f;

			tFwd += tData.Camera_View;
			
			Camera.main.transform.position = tFwd;

			//위치고정시키기
			SetAutoCameraMoveUse(false);
			_bPVPMode = true;

			//pvp 흔들림 초기화
			GetCameraShake.ShakeInit();

			Camera.main.backgroundColor = Color.black;


			// Lerp factor per frame: each frame the camera covers 10% of the remaining gap.
			CameraBattle.Instance.CameraMoveSpeed=0.1f;
		}
		if( User.Instance.eRoomType==Teldetec.COMMON.eBattleRoomType.ROOMTYPE_RAID_DRAGON)
		{
			//raid에서 dragon을 잡으면 보스등장 시점에 9시카메라로 들어왓다가 다시 원래 시점으로 변하는 경쟁이 있음
			//여기서 pvp모드로 체크를 하고 bAutoCameraMoveuse(SetAutoCameraMoveUSe)가 false가 될때를 체크하여 보스등장시나 다른 등장연출시에 자동카메라무브를 쓰지 못하도록 처리
			_bPVPMode = true;
		}
	}

	/// <summary>
	/// Runs once per frame until a cutscene flag stops it.
	/// </summary>
	IEnumerator UpdateCoroutine()
	{
		while(true)
		{
			//컷신인 경우
			if( _UseCutScene==true )
				yield break;

			// Auto-follow is skipped while a drag slide is in progress.
			if (_bAutoCameraMoveUse && !_bCameraMoveState)
			{
				if (_bPVPMode)
				{
					Vector3 position = Vector3.zero;
					// When no position is found, the camera stays where it is this frame.
					bool isMove = ActorManager.Instance.GetLiveActorPositionAVG(ref position);

					//PVP 위치 벗어나지 않도록 상하 좌우 체크
					if (isMove)
					{
						_AutoCameraMoveByPosition(position, _fDistance);
					}
				}
				else
				{
					long tActorUnique = _GetAutoCameraMoveTarget();

					SingleAutoCameraMove(tActorUnique);
				}

				_UpdateAudioListenerPosition();
			}

			// 웨이브 클리어 이벤트
			if (_bWaveClearEvent)
			{
				_MoveCameraForWaveClearEvent();
			}

			if (_bCameraMoveView)
			{
				_MoveToCameraPosition();
			}

			if (TsPlatform.IsEditor)
			{
				UpdateZoomIn_editor();
			}

			//Engage
			if (_timeEngage.isPlay())
			{
				if (_timeEngage.CheckTime())
				{
					DisableEngageZoom();
				}

				_fDistance = Mathf.Lerp(_fDistance, _fToDistance, Time.deltaTime * 10.0f);
			}

			if (_timeEngageEnd.isPlay())
			{
				_fDistance = Mathf.Lerp(_fDistance, _fToDistance, Time.deltaTime * 2.0f);
			}

			if (_timeEngageEnd.CheckTime())
			{
				_fDistance = _fToDistance;

				_timeEngageEnd.Stop();
			}

			// Runs last, so an active skill camera action overrides every distance set above.
			if (_skillCameraAction.IsActive)
			{
				_fDistance = _skillCameraAction.UpdateCameraDistance();
			}

			yield return null;
		}

		
	}

	/// <summary>
	/// Lifts the position last recorded by _AutoCameraMoveByPosition by one unit and puts the
	/// listener there; a listener with a parent is left where it is.
	/// </summary>
	void _UpdateAudioListenerPosition()
	{
		if (_audioListener == null)
		{
			return;
		}

		if (_audioListener.transform.parent != null)
		{
			return;
		}

		_audioListenerPosition.y += 1.0f;

		_audioListener.transform.position = _audioListenerPosition;
	}

	/// <summary>
	/// Returns the focused actor, except in a raid where all of the player's actors are dead; there
	/// it takes the top contributor from the raid UI, if that form exists.
	/// </summary>
	long _GetAutoCameraMoveTarget()
	{
		// 자동 카메라 조건
		long tActorUnique = User.Instance.FocusUnique;

		// 레이드이고 내 캐릭터가 다 사망했으면 
		// 제일 높은 딜량을 가진 캐릭터가 카메라를 가진다 
		if (User.Instance.IsBattleType(Teldetec.COMMON.eBattleRoomType.eBattleRoomType_RAID) && ActorManager.Instance.IsDieMyActors())
		{
			UIBattle_Raid_Main_Contribute tMainForm = UIFormManager.Instance.GetUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute", "UI Root (2D)", TsLoadRequest.LoadType.None);

			if (tMainForm != null)
				tActorUnique = tMainForm.GetTopContributeCharUnique();
		}

		return tActorUnique;
	}

	/// <summary>
	/// A speed of 10 makes the clamped Lerp snap straight to the target, and the table speed is
	/// restored afterward.
	/// </summary>
	public void SetDirectChangeCamera()
	{
		_fCameraMoveSpeed = 10.0f;
		SingleAutoCameraMove(User.Instance.FocusUnique);
		_fCameraMoveSpeed = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo (Teldetec.COMMON.eBattleConstantType.CAMERA_MOVESPEED_VALUE).Value;
	}

	/// <summary>
	/// Glides toward _vCameraView offset by -_fDistance along forward, at a slerp rate of
	/// 3*deltaTime, and stops once the squared gap drops below 0.04.
	/// </summary>
	void _MoveToCameraPosition()
	{
		Vector3 tCameraPos = Camera.main.transform.forward*-_fDistance;
		tCameraPos += _vCameraView;
		Camera.main.transform.position = Vector3.Slerp(Camera.main.transform.position, tCameraPos, Time.deltaTime * 3.0f);

		if ((Camera.main.transform.position - tCameraPos).sqrMagnitude < 0.04f)
		{
			_bCameraMoveView = false;
		}
	}

	/// <summary>
	/// Raycasts the screen center against terrain and UI and stores the hit as the zoom origin. If
	/// the actor is missing or the hit lies within 0.5 units of it, the camera does not move.
	/// Otherwise it slerps toward the clamped follow position for that actor.
	/// </summary>
	void _MoveCameraForWaveClearEvent()
	{
		Vector3 tVec = Vector3.zero;
		tVec.x = Screen.width * 0.5f;
		tVec.y = Screen.height * 0.5f;

		RaycastHit tHit;
		Vector3 tDest = Vector3.zero;
		if (MelreLix.InputUtility.Raycast(tVec, out tHit, 10000.0f, (int)(TsLayer.TERRAIN + TsLayer.UI)))
		{
			tDest = tHit.point;
			_vOrigineCamPos = tDest;

			// 자동 카메라 조건
			Actor tActor = ActorManager.Instance.GetActor(_nAutoActorID);
			if (tActor == null)
			{
				return;
			}

			Vector3 tActorPos = tActor.Position;

			if ((tDest - tActorPos).sqrMagnitude <= 0.25f)
			{
				return;
			}

			Vector3 tCameraPos = Camera.main.transform.forward * -_fDistance;
			tCameraPos += tActorPos;
			tCameraPos = CheckCameraMovePos(tCameraPos);

			Camera.main.transform.position = Vector3.Slerp(Camera.main.transform.position, tCameraPos, Time.deltaTime * 5.0f);
		}
	}

	public void CameraMoveToPos(Vector3 cameraView)
	{
		_vCameraView = cameraView;
		_bCameraMoveView = true;
	}

	public void InitCameraTrans(Quaternion rot)
	{
		Vector3 tFwd = rot * Vector3.forward;
		tFwd = Vector3.Normalize(tFwd);
		Camera.main.transform.forward = tFwd;

		CameraBattle.Instance.GetCameraShake.ShakeInit();
	}

	public void SetWaveClearEvent(bool start, long id = 0)
	{
		_bWaveClearEvent = start;
		_nAutoActorID = id;
	}


	/// <summary>
	/// Destroys only this component; the camera GameObject remains.
	/// </summary>
	public void Destory()
	{
		GameObject.Destroy(this);
	}

	/// <summary>
	/// Ignored during auto-follow; a touch on portrait UI records the position but does not arm
	/// panning.
	/// </summary>
	public void TouchDown(Vector3 touchPos)
	{
		if (_bAutoCameraMoveUse)
			return;

		_v3TouchDownPos = touchPos;

		if( !MelreLix.ScreenUtility.CheckPortraitUI(touchPos) )
			_bCameraMove = true;
					
	}

	/// <summary>
	/// Pans only when armed, allowed and not auto-following. The first 70 pixels of drag (4900
	/// squared) just start the slide. After that each event moves the camera 0.7 units in the
	/// finger's opposite screen direction, turned by the camera yaw. Example: a drag from (100,100)
	/// to (100,180) gives (0,0,-1), which moves the camera 0.7 toward -z at yaw 0.
	/// </summary>
	public void TouchMove(Vector3 touchPos)
	{
		if (!_bCameraMove)
		{
			return;
		}

		if (!_bUseCameraMove)
		{
			return; 
		}

		if (_bAutoCameraMoveUse)
		{
			return;
		}

		if (!_bCameraMoveState)
		{
			//터치하고 70픽셀 차이 날참인 슬라이딩으로 처리함
			if ((_v3TouchDownPos - touchPos).sqrMagnitude > 70.0f * 70.0f)
			{
				_bCameraMoveState = true;

				_v3TouchDownPos = touchPos;
			}
		}
		else
		{
			//화면에서 터치가 움직이는 방향 대로 캐릭터가 이동할 방향 구하기
			Vector3 tMoveDir = _v3TouchDownPos - touchPos;
			// Screen Y becomes world Z, so the move stays on the ground plane.
			tMoveDir.z = tMoveDir.y;
			tMoveDir.y = 0.0f;
			tMoveDir = Vector3.Normalize(tMoveDir);

			float tYAngle = Camera.main.transform.rotation.eulerAngles.y;

			//--------------- 구한 방향을 기준으로 카메라의 회전값 만큼 더해줌
			if (null == goCameraPosCalc)
			{
				goCameraPosCalc = new GameObject();
				goCameraPosCalc.name = "MoveCameraCalc";
				goCameraPosCalc.transform.parent = transform;
				goCameraPosCalc.transform.position = Vector3.zero;
			}

			// A zero direction cannot become a forward vector, so the step is skipped and the
			// anchor is not reset.
			if (tMoveDir != Vector3.zero)
			{
				goCameraPosCalc.transform.forward = tMoveDir;

				goCameraPosCalc.transform.Rotate(new Vector3(0.0f, tYAngle, 0.0f));

				float tdt = 0.7f;

				tMoveDir = goCameraPosCalc.transform.forward * tdt;

				//-------------------
				tMoveDir = Camera.main.transform.position + tMoveDir;
				Camera.main.transform.position = CheckCameraMovePos(tMoveDir);

				// Moving the anchor makes each step use only the new drag since the last event.
				_v3TouchDownPos = touchPos;
			}
		}
	}

	public void TouchUp()
	{
		_bCameraMoveState = false;
		_bCameraMove = false;
	}

	/// <summary>
	/// Clamps X and Z on their own to center ± limit; Y is left as is. Example: center x 0 and
	/// limit 10 turn x 12 into 10.
	/// </summary>
	Vector3 CheckCameraMovePos(Vector3 pos)
	{
		Vector3 _pos = pos;

		if (_bIsCheckCamera)
		{
			if (pos.x <= _fCenter.x - _fLimit_x)
			{
				_pos.x = _fCenter.x - _fLimit_x;
			}
			else if (pos.x >= _fCenter.x + _fLimit_x)
			{
				_pos.x = _fCenter.x + _fLimit_x;
			}

			if (pos.z <= _fCenter.z - _fLimit_z)
			{
				_pos.z = _fCenter.z - _fLimit_z;
			}
			else if (pos.z >= _fCenter.z + _fLimit_z)
			{
				_pos.z = _fCenter.z + _fLimit_z;
			}
		}

		return _pos;
	}

	/// <summary>
	/// Finds the object named Limit_Camera plus the index and uses half its BoxCollider size as the
	/// limits. An index of -1 leaves the current settings, and a missing object turns clamping off.
	/// </summary>
	public void ChangeLimitArea(int mapIdx)
	{
		if (mapIdx != -1)
		{
			string findObject = MelreLix.StringBuilder.StringFormat("Limit_Camera{0}", mapIdx);
			GameObject findObj = GameObject.Find(findObject);

			if (null != findObj)
			{
				BoxCollider box = findObj.GetComponent<BoxCollider>();

				_fCenter = findObj.transform.position;

				_fLimit_x = box.size.x * 0.5f;
				if (_fLimit_x < 0.0f)
					_fLimit_x *= -1;

				_fLimit_z = box.size.z * 0.5f;
				if (_fLimit_z < 0.0f)
					_fLimit_z *= -1;

				_bIsCheckCamera = true;
			}
			else
			{
				_bIsCheckCamera = false;
			}
		}
	}

	public long CharacterUnique
	{
		get { return _i64CharacterUnique; }
	}

	public void TouchZoomIn()
	{
	}

	void UpdateZoomIn_editor()
	{
	}


	/// <summary>
	/// Caps zoomVal at _min and then tests the moved position against the squared _min and _max
	/// distances from _vOrigineCamPos. Outside those bounds it snaps the camera to exactly _min or
	/// _max behind the origin. The result goes to the raid distance during auto-follow and to
	/// _fDistance otherwise.
	/// </summary>
	void _DoZoomIn(float zoomVal, float _min, float _max)
	{
		//지정된 최정 줌인보다 더 줌인이 안되도록
		if (zoomVal >= _min)
		{
			zoomVal = _min;
		}

		Vector3 tWorkMove = Camera.main.transform.forward;//0 방향

		tWorkMove *= zoomVal;

		Vector3 tOriginPos = _vOrigineCamPos;

		float tDistance = (tOriginPos - (Camera.main.transform.position + tWorkMove)).sqrMagnitude;

		//최대 줌인값보다 더 줌인이 안되도록
		if (tDistance <= _min*_min)
		{
			tDistance = _min;

			tWorkMove = Camera.main.transform.forward * -_min;
			Camera.main.transform.position = tOriginPos + tWorkMove;
		}
		else if (tDistance >= _max*_max)
		{
			tDistance = _max;

			tWorkMove = Camera.main.transform.forward * -_max;
			Camera.main.transform.position = tOriginPos + tWorkMove;
		}
		else
		{
			Camera.main.transform.position += tWorkMove;
		}

		if (_bAutoCameraMoveUse)
		{
			_fRaidDistance = tDistance;
		}
		else
		{
			_fDistance = tDistance;
		}
	}

	/// <summary>
	/// When the center ray misses, the previous reference point is kept.
	/// </summary>
	void _SetReferencePointForZOOM()
	{
		Vector3 mid = Vector3.zero;
		mid.x = Screen.width / 2.0f;
		mid.y = Screen.height / 2.0f;

		RaycastHit tHit;
		if (MelreLix.InputUtility.Raycast(mid, out tHit, 10000.0f, (int)(TsLayer.TERRAIN + TsLayer.UI)))
		{
			_vOrigineCamPos = tHit.point;
		}

	}

	public float GetCameraHeight()
	{
		return _fDistance;
	}

	public void ChangeCamera()
	{
	}

	public float GetFov()
	{
		return Camera.main.fieldOfView;
	}

	public bool isCameraMove()
	{
		return _bCameraMoveState;
	}

	public bool UseCameraZoomIn()
	{
		return _ZoomInUse;
	}

	public void SetCameraZoomIn(bool bUseZoom)
	{
		_ZoomInUse = bUseZoom;
	}

	public void SetAutoCameraMoveUse(bool bUse)
	{
		_bAutoCameraMoveUse = bUse;
	}

	public void SetUseCutScene(bool bUse)
	{
		_UseCutScene = bUse;
	}

	/// <summary>
	/// Does nothing for a missing, non-fighting or dead actor; otherwise it applies joystick tilt
	/// before the follow step.
	/// </summary>
	public void SingleAutoCameraMove(long unique)
	{
		Actor actor = ActorManager.Instance.GetActor(unique);
		if (null == actor)
		{
			return;
		}

		if (!actor.PlayData.IsFighting)
		{
			return;
		}

		if (actor.PlayData.isDie())
		{
			return;
		}

		// 카메라 바라보기 방향 구하기
		_RotateCameraForJoyStick(actor);
		_AutoCameraMoveByPosition(actor.Position, _fDistance);
	}

	/// <summary>
	/// The follow point is pos plus distance along the view direction, raised by
	/// _fCameraTargetRevise, and lerped by _fCameraMoveSpeed. Example: pos at the origin, forward
	/// (0,0,1), distance -14 and revise 0.7 give (0,0.7,-14). Joystick-engage rooms use the base
	/// rotation's forward, so tilt does not shift the follow point.
	/// </summary>
	private void _AutoCameraMoveByPosition(Vector3 pos, float distance)
	{
		Vector3 tWorkMove = Camera.main.transform.forward;//0 방향

		if (User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.Battle_JoyStickWithEngage)
		{
			tWorkMove = _SetRotateInit * Vector3.forward;
		}
			
		Vector3 World_Base = tWorkMove * distance;

		_audioListenerPosition = pos;

		World_Base += pos;
		World_Base.y += _fCameraTargetRevise;
		World_Base = Vector3.Lerp(Camera.main.transform.position, World_Base, _fCameraMoveSpeed);

		Camera.main.transform.position = World_Base;

		//Boss Auto Focus
		if (_eCameraView == CameraView.BackView)
		{
			
			// In back view outside PvP, only the yaw turns toward the boss; pitch and roll stay
			// the same.
			if (!User.Instance.IsBattlePVP() && !User.Instance.IsBattlePVP_Practice() && UIBattle.Instance.BossActor!=null)
			{
				

				Vector3 tNextLookAt = UIBattle.Instance.BossActor.Position - Camera.main.transform.position ;

				Quaternion rot = Quaternion.LookRotation (tNextLookAt);
				Quaternion tCurrentCamRot = Camera.main.transform.rotation ;

				Vector3 tCorrectedEuler  ;
				tCorrectedEuler.x= tCurrentCamRot.eulerAngles.x;
				tCorrectedEuler.y= rot.eulerAngles.y ;
				tCorrectedEuler.z= tCurrentCamRot.eulerAngles.z;


				Quaternion workRote = Camera.main.transform.rotation;
				workRote.eulerAngles = tCorrectedEuler;

				Camera.main.transform.rotation = workRote;
			}
		}
		else if (_eCameraView == CameraView.QuarterView)
		{
			_fCameraTargetRevise = IsWorldBoss ? 2.0f : 0.7f;
		}
	}

	/// <summary>
	/// Returns where the camera would follow the actor, using the table distance rather than the
	/// current _fDistance, and does not move the camera. It returns Ori for a missing, non-fighting
	/// or dead actor.
	/// </summary>
	public Vector3 GetSingleAutoCameraPos(Vector3 Ori, long unique)
	{
		Vector3 newV = Ori;
		Actor tActor = ActorManager.Instance.GetActor(unique);
		if (null == tActor)
		{
			return newV;
		}

		if (!tActor.PlayData.IsFighting)
		{
			return newV;
		}

		if (tActor.PlayData.isDie())
		{
			return newV;
		}


		float InitialDst = DEFAULT_DISTANCE * -1.0f;

		//각맵마다 카메라 위치가 달라 읽어와서 변경
		InitialDst = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex).Camera_Distance;

		newV = Camera.main.transform.forward * InitialDst;
		newV += tActor.Position;
		newV.y += _fCameraTargetRevise;

		return newV;
	}

	/// <summary>
	/// Averages X and Z over the player's living characters, while Y takes the last counted
	/// character's height. The camera eases there at deltaTime per frame, set back by the raid
	/// distance.
	/// </summary>
	void AutoCameraMove()
	{
		List<Actor> tActList = ActorManager.Instance.GetActorList_SummonExclusion(User.Instance.MyAllyType);
		if (null == tActList)
		{
			return;
		}

		Vector3 tVec3 = Vector3.zero;
		int nCount = 0;
		int nSize = tActList.Count;
		for (int i = 0; i < nSize; i++)
		{
			if (null == tActList[i])
			{
				continue;
			}

			if (tActList[i].PlayData.isDie())
			{
				continue;
			}

			// 대표 캐릭터는 User 유저아이디랑 Actor 유저아이디랑 동일함
			if (Teldetec.COMMON.COMMON_Type.IsMyChar(User.Instance.UserID, tActList[i].UserID, User.Instance.eRoomType, tActList[i].PlayData.BattleSlot))
			{
				tVec3.x += tActList[i].Position.x;
				tVec3.y = tActList[i].Position.y;
				tVec3.z += tActList[i].Position.z;
				nCount += 1;
			}
		}

		if (nCount != 0)
		{
			Vector3 tFindV = Camera.main.transform.forward * -_fRaidDistance;
			tFindV.x += tVec3.x / nCount;
			tFindV.y += tVec3.y;
			tFindV.z += tVec3.z / nCount;
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, tFindV, Time.deltaTime);
		}
	}

	/// <summary>
	/// The zoom step is at most 0.1 in either direction, and a change of 0.1 or less does nothing.
	/// Example: _oldRange 13 and a new range of 20 give -7, which is clamped to -0.1.
	/// </summary>
	void AutoZoom()
	{
		List<Actor> tActList = ActorManager.Instance.GetActorList_SummonExclusion(User.Instance.MyAllyType);
		if (null == tActList)
		{
			return;
		}

		_SetReferencePointForZOOM();

		float tMaxVal = 0.0f;
		int nSize = tActList.Count;
		for (int i = 0; i < nSize; i++)
		{
			if (Teldetec.COMMON.COMMON_Type.IsMyChar(User.Instance.UserID, tActList[i].UserID, User.Instance.eRoomType, tActList[i].PlayData.BattleSlot))
			{
				float tRange = (_vOrigineCamPos - tActList[i].Position).sqrMagnitude;
				if (tMaxVal*tMaxVal < tRange)
				{
					tMaxVal = tRange;
				}
			}
		}

		float tZoomVal = _oldRange - tMaxVal;

		if (tZoomVal > 0.1f)
		{
			tZoomVal = 0.1f;
		}
		else if (tZoomVal < -0.1f)
		{
			tZoomVal = -0.1f;
		}
		else
		{
			return;
		}

		_oldRange = tMaxVal;

		float _tMin = 0.0f;
		float _tMax = 0.0f;

		// 비교 적으로 레이드에서 보는 화면이 넓다 
		// 레이드 상에서 줌인 아웃과, PVE pvp 화면 줌인 아웃이 다르게 처리 될 수 있도록 수정 
		if (User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_RAID)
		{
			_tMin = _fRaidMinZoom;
			_tMax = _fRaidMaxZoom;	
		}
		else
		{
			_tMin = _fMinZoom;
			_tMax = _fMaxZoom;	
		}

		_DoZoomIn(tZoomVal, _tMin, _tMax);
	}

	/// <summary>
	/// Turns auto-follow and manual panning on or off together.
	/// </summary>
	public void SetCameraUse(bool bValue)
	{
		_bAutoCameraMoveUse = bValue;
		_bUseCameraMove = bValue;
	}


	/// <summary>
	/// Applies only in joystick-engage rooms, to actors with a MonoSpuSingle, and never in back
	/// view. A released joystick eases back to base. A held joystick tilts only in the move states
	/// listed below; any other state leaves the rotation as it is.
	/// </summary>
	void _RotateCameraForJoyStick(Actor actor)
	{
		// 레이드 일때는 이동방식이 달라 조이스틱 기능을 사용하지 않는다 
		if (User.Instance.eRoomType != Teldetec.COMMON.eBattleRoomType.Battle_JoyStickWithEngage)
		{
			return; 
		}

		if (null == actor || null == actor.MonoSpuSingle)
		{
			return;
		}

		if(_eCameraView == CameraView.BackView)
		{
			return; 
		}

		if (!IsPressedJoyStick)
		{
			_RotateCamera(false); 
			return;
		}
			
		//조이스틱을 세워두고 캐릭터 컨트롤 하는 경우는 예외처리;
		MonoSPU_Single.eStateID tState = actor.MonoSpuSingle.StateID;

		switch(tState)
		{
		case MonoSPU_Single.eStateID.MOVETO:
		case MonoSPU_Single.eStateID.FORCEMOVE:
		case MonoSPU_Single.eStateID.MOVEFOLLOW:
		case MonoSPU_Single.eStateID.MOVETOSKILL:
		case MonoSPU_Single.eStateID.MOVETOBACK:
			{
				_RotateCamera(true);
			}
			break;
		}
	}
	

	/// <summary>
	/// Yaw is 5 degrees times JoyStickDir.x around up and pitch is -5 times JoyStickDir.z around
	/// right, applied on top of the base rotation. Example: dir (1,0,1) gives +5 yaw and -5 pitch.
	/// </summary>
	void _RotateCamera(bool bMove)
	{
		_SetRotateTarget_H = Quaternion.AngleAxis (Move_hAngle * JoyStickDir.x, Vector3.up);
		_SetRotateTarget_V = Quaternion.AngleAxis (-Move_vAngle * JoyStickDir.z, Vector3.right);

		if (bMove)
		{
			Camera.main.transform.rotation = Quaternion.Slerp(Camera.main.transform.rotation , _SetRotateInit * _SetRotateTarget_H * _SetRotateTarget_V , Time.deltaTime * Move_RotateSpeed);
		}
		else
		{
			Camera.main.transform.rotation = Quaternion.Slerp(Camera.main.transform.rotation , _SetRotateInit , Time.deltaTime * Return_RotateSpeed);
		}
	}

	public void ResetCameraRotate()
	{
		_SetRotateInit =  Camera.main.transform.rotation;
	}


    /// <summary>
    /// Stops the ease-back; _fDistance stays wherever the lerp left it.
    /// </summary>
    public void StopZoom()
    {
        _timeEngageEnd.Stop();
    }

	public bool IsEngage
	{
		get { return _bIsEngage; }
	}

    /// <summary>
    /// Single battles only. The first call starts the zoom-in, and later calls while it holds only
    /// restart the 2-second timer, which extends the hold.
    /// </summary>
    public void EnableEngageZoom(float hitTime = 0.2f)
    {	
		if (!User.Instance.IsBattleSingle())
			return;

		if (!_bUseEngageCamera)
			return;

        if (!_timeEngage.isPlay())
        {
            _ZoomIn(hitTime, false);
        }

        _timeEngage.Set(2f);
        _timeEngage.Play();
		_bIsEngage = true;
	}


	public void DisableEngageZoom()
	{
		_ZoomOut();
		_timeEngage.Stop();
		_bIsEngage = false;
	}

	/// <summary>
	/// Turning it off stops the hold timer but not an ease-back already running.
	/// </summary>
	public void SetUseEngageZoom(bool bUse=true)
	{
		if(bUse)
		{
			_bUseEngageCamera = true;
		}
		else
		{
			_bUseEngageCamera = false;
			_timeEngage.Stop();
		}
	}


    public float EngageZoomInDistance
    {
        get { return _fZoomIn; }
        set { _fZoomIn = value; }
    }

    /// <summary>
    /// Stores the map table's Camera_Distance as the distance to return to and aims _fToDistance at
    /// the engage distance.
    /// </summary>
    void _ZoomIn(float hitTime, bool useFinish=true)
    {
        if (_fOriZoom > 1.0f)
        {
            _fOriZoom = _fDistance;
        }

		_fOriZoom = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex).Camera_Distance;


        _fToDistance = _fZoomIn;
    }

    /// <summary>
    /// Starts the 3-second ease back to the stored distance, then clears it.
    /// </summary>
    void _ZoomOut()
    {
        _timeEngageEnd.Set(3f);
        _timeEngageEnd.Play();

        _fToDistance = _fOriZoom;
        _fOriZoom = 0;
    }

    void _ZoomOut_Finish()
    {

    }

	/// <summary>
	/// Only the long-range case switches the view; the close-range case leaves it unchanged.
	/// </summary>
	public void InitCameraView(bool isCloseRange)
	{
		if(isCloseRange)
		{
		}
		else
		{
			_ChangeCameraView_Single ();
		}
	}

	public CameraView CameraViewType
	{
		get { return _eCameraView; }
	}

	/// <summary>
	/// Single battles toggle Long and Quarter view, PvP and practice toggle Back and Quarter, and
	/// all other battles use the raid toggle. Outside single battles, camera shake is disabled in
	/// back view.
	/// </summary>
	public void ChageCameraView()
	{
		if (User.Instance.IsBattleSingle ())
		{
			_ChangeCameraView_Single ();
		}
		else if (User.Instance.IsBattlePVP () || User.Instance.IsBattlePVP_Practice ())
		{
			_ChangeCameraView_PvP ();
		}
		else
		{
			_ChangeCameraView_Raid ();
		}

		// 엔케이지의 카메라 흔들림 초기화 시점으로 시점이 바뀔때 흔들림도 초기화 
		CameraBattle.Instance.GetCameraShake.ShakeInit ();

		if (User.Instance.IsBattleSingle () == false)
		{
			bool bSetRotation = _eCameraView == CameraView.BackView ? false : true;

			CameraBattle.Instance.GetCameraShake.IsSetRotation (bSetRotation);
			CameraBattle.Instance.GetCameraShake.enabled = bSetRotation;
		}
	}

	void _ChangeCameraView_Single()
	{
		_eCameraView = 
			_eCameraView == CameraView.LongView ? CameraView.QuarterView : CameraView.LongView;

		SetCameraView_Single (); 
	}

	/// <summary>
	/// Back view aims by Camera_Rotation[1] at distance -11 and height 1.5. Quarter view aims by
	/// Camera_Rotation[0] at the table distance.
	/// </summary>
	void _ChangeCameraView_PvP()
	{
		_eCameraView = _eCameraView == CameraView.BackView ? CameraView.QuarterView : CameraView.BackView;

		if (_eCameraView == CameraView.BackView)
		{
			Vector3 tCameraDir = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get
											(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex).Camera_Rotation[1];
			
			Vector3 tWorkRote = Vector3.Normalize(Quaternion.Euler(tCameraDir) * Vector3.forward);			
			Camera.main.gameObject.transform.forward = tWorkRote;

			_fDistance = -11.0f;
			_fCameraTargetRevise = 1.5f;
						
		}
		else if (_eCameraView == CameraView.QuarterView)
		{
			Vector3 tCameraDir = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get
											(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex).Camera_Rotation[0];
			
			Vector3 tWorkRote = Vector3.Normalize(Quaternion.Euler(tCameraDir) * Vector3.forward);			
			Camera.main.gameObject.transform.forward = tWorkRote;
			
			_fDistance = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get
											(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex).Camera_Distance;
		}
	}

	/// <summary>
	/// Same as the PvP toggle except for a back-view height of 2.0.
	/// </summary>
	void _ChangeCameraView_Raid()
	{
		_eCameraView = _eCameraView == CameraView.BackView ? CameraView.QuarterView : CameraView.BackView;

		if (_eCameraView == CameraView.BackView)
		{
			Vector3 tCameraDir = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get
				(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex).Camera_Rotation[1];

			Vector3 tWorkRote = Vector3.Normalize(Quaternion.Euler(tCameraDir) * Vector3.forward);			
			Camera.main.gameObject.transform.forward = tWorkRote;

			_fDistance = -11.0f;
			_fCameraTargetRevise = 2.0f;

		}
		else if (_eCameraView == CameraView.QuarterView)
		{
			Vector3 tCameraDir = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get
				(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex).Camera_Rotation[0];

			Vector3 tWorkRote = Vector3.Normalize(Quaternion.Euler(tCameraDir) * Vector3.forward);			
			Camera.main.gameObject.transform.forward = tWorkRote;

			_fDistance = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get
				(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex).Camera_Distance;
		}
	}

	/// <summary>
	/// Long view uses the negated long-view constant and turns engage off. Quarter view needs the
	/// focused actor, and returns with nothing changed when it is missing. It takes the engage
	/// distance from the close- or long-range constant, negated, and turns engage on.
	/// </summary>
	public void SetCameraView_Single()
	{
		if (_eCameraView == CameraView.LongView)
		{
			// 원근뷰는 엔개이지 시스템 자체가 없음
			_bIsEngage = false;
			_fDistance = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo (Teldetec.COMMON.eBattleConstantType.LONG_CAMERA_VIEW_DISTANCE).Value*-1;

			SetUseEngageZoom(false);
			_skillCameraAction.Step_Restore();
		}
		else if (_eCameraView == CameraView.QuarterView)
		{
			float tCharType;

			Actor tActor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);

			if(tActor==null)
				return;

			if (tActor.PlayData.CharInfo.IsCloseRange())
			{
				tCharType = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo (Teldetec.COMMON.eBattleConstantType.CLOSE_RANGE_ZOOM_DISTANCE).Value;
			}
			else
			{
				tCharType = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo (Teldetec.COMMON.eBattleConstantType.LONG_RANGE_ZOOM_DISTANCE).Value;
			}

			_fDistance = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get
								(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, User.Instance.RandomMapIndex).Camera_Distance;
			
			_fZoomIn = tCharType * -1.0f;
			_skillCameraAction.Step_Restore();

			_bIsEngage = true;
			SetUseEngageZoom(true);
		}
	}

	public void SetSkillCameraAction(Teldetec.COMMON.eSkillCameraActionStep step, NrTableBattle_SkillCamera_Info skillcamerainfo)
	{
		if (_skillCameraAction == null)
			return;

		_skillCameraAction.Start_SkillCameraAction(step, skillcamerainfo);
	}

	/// <summary>
	/// Single battles only, and skipped while the skill action editor is in use. The map light and
	/// name labels switch together, but names reopen only before the result screen.
	/// </summary>
	public void EnableMapByUsingSkill(bool bEnable)
	{
		if (!Teldetec.COMMON.COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
			return;

		if(UseSkillActionEditor)
			return;
		
		if (UIBattle.Instance != null)
		{
			UIBattle.Instance.SetBattleMapLight(bEnable);
		}

		if (_uiNames != null)
		{
			if (!bEnable)
			{
				_uiNames.Close();
			}
			else if (!UIBattle.Instance.FinishResult)
			{ 
				_uiNames.Open();
			}
		}
	}

	/// <summary>
	/// Battle view modes; single battles use Long and Quarter, and the other battle types use Back
	/// and Quarter.
	/// </summary>
	public enum CameraView
	{
		BackView = 0,
		QuarterView = 1,
		LongView = 2,
	}
}
