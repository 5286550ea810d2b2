/*
 * Stages a raid boss's entrance cutscene in the middle of a battle, then puts the battle back as
 * it was. Start hides the fighting allies and their effects, closes most UI panels, pauses the
 * battle timer and widens the camera's cull settings. Update polls for a raid-kind enemy and calls
 * _StartAction once that enemy has loaded. _StartAction parents the main camera to the boss's
 * action node and plays the appear animation. From then on, animation events drive the sequence:
 * speed lines, the claw effect, then a timed name display. After three seconds, or when skip is
 * pressed, _onFinish restores the saved camera, UI, actor, effect and cull state and destroys the
 * component.
 */
using com.ootii.Messages;
using foundation;
using Teldetec.COMMON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageBoss_AppearAction : MonoBehaviour
{
	//--------------------------------------------------------------------------
	private List<Actor> _listActor = new List<Actor>();
	/// <summary>
	/// Set once OnOffBossAura has managed to toggle the aura, which stops ShowAndHideBoss from
	/// switching it off again every frame.
	/// </summary>
	private bool _bIsOffAura = false;
	private Vector3 _oriRotation = Vector3.zero;
	private Vector3 _oriPosition = Vector3.zero;
	private List<UIForm> _uiLists = new List<UIForm>();
	/// <summary>
	/// Countdown in seconds for ShowAndHideBoss; once it drops to zero or below, _bossMesh is
	/// enabled.
	/// </summary>
	private float _fSetingTime = 0.0f;
	private SkinnedMeshRenderer _bossMesh = null;
	/// <summary>
	/// Main camera state saved in _StartAction and written back in _onFinish.
	/// </summary>
	private Quaternion _oriCamRotation;
	private Vector3 _oriCamPosition;
	private CameraClearFlags _oriCamClearFlags;
	private int _oriCamCullingMask;
	private UIRaid_BattleIntro _uiIntro = null;
	private Transform _actionCam = null;
	private Actor _bossActor = null;

	//--------------------------------------------------------------------------
	private MelreLix.TimesUtility.CDelayTime _cNamePlayTime = new MelreLix.TimesUtility.CDelayTime();
	/// <summary>
	/// Started in StartNameProduction: _cNamePlayTime runs 0.3 s before the intro form is reopened,
	/// and this one runs 3 s before the cutscene ends.
	/// </summary>
	private MelreLix.TimesUtility.CDelayTime _cProduceEndTime = new MelreLix.TimesUtility.CDelayTime();
	/// <summary>
	/// Set in _StartAction. It keeps that method to a single run and holds back the skip button
	/// until the intro has begun.
	/// </summary>
	private bool _bStartIntro = false;
	/// <summary>
	/// Keeps AnimationEvent to a single run, even though both the effect's animation event and its
	/// delete callback can reach it.
	/// </summary>
	private bool _bCheckEnd = false;
	/// <summary>
	/// While true, Update polls the two name timers through CheckNameProduction.
	/// </summary>
	private bool _bNameProduction = false;

	private SFXEffect _fxBossEffectBack = null;
	private SFXEffect _fxBossEffectFront = null;

	//--------------------------------------------------------------------------
	private GameObject _CameraObj;
	private Camera _CameraBack;
	private Camera _Cam2D;

	//--------------------------------------------------------------------------
	private int _iRenderQueue = 2999;

	//--------------------------------------------------------------------------
	private GameObject _objClowEffect = null;
	private GameObject _objButtonEffect = null;
	private GameObject _objAvoidLoop = null;
	private GameObject _objavoidRing = null;
	private GameObject _objSpeedLine = null;

	//--------------------------------------------------------------------------
	private Camera mainCam = null;
	private UIPlayCount _uiPlayCount = null;
	/// <summary>
	/// Buff effects that Start switched off. _onFinish switches back on only those still flagged
	/// IsPlay.
	/// </summary>
	private List<SFXEffect> _listSFXEffect = new List<SFXEffect>();

	/// <summary>
	/// Cull distances and far clip plane saved in Start and restored at the end of _onFinish.
	/// </summary>
	private float _fSmallDist;
	private float _fMediumDist;
	private float _fFarClipPlan;

	/// <summary>
	/// Background appear objects that _onFinish hides when the cutscene ends.
	/// </summary>
	private List<GameObject> _listObj = new List<GameObject>();

	/// <summary>
	/// Sets every SFXEffect under the actor active or inactive. Effects switched off are added to
	/// _listSFXEffect so _onFinish can turn them back on.
	/// </summary>
	private void OnOffActorBuff(Actor tempActor, bool bActive)
	{
		SFXEffect[] childrneneffect = tempActor.gameObject.GetComponentsInChildren<SFXEffect>();
		int iCount = childrneneffect.Length;
		for (int i = 0; i < iCount; i++)
		{
			childrneneffect[i].gameObject.SetActive(bActive);

			if (bActive == false)
				_listSFXEffect.Add(childrneneffect[i]);
		}
	}

	private void Start()
	{
		mainCam = Camera.main;
        mainCam.nearClipPlane = 0.3f;

        // The far clip plane is saved and forced to 150. The near clip plane is set to 0.3 and
        // never restored.
        _fFarClipPlan = mainCam.farClipPlane;
		mainCam.farClipPlane = 150.0f;

		_listActor = ActorManager.Instance.GetActorList(eAllyType.eAllyType_Ally2);
		// Cleared before the loop below refills it through OnOffActorBuff.
		_listSFXEffect.Clear();

		for (int i = 0; i < _listActor.Count; i++)
		{
			Actor tempActor = _listActor[i];
			// Dead actors are skipped. Living actors that are not fighting only lose their
			// direction grid. Fighting actors are hidden, lose their default grid and have their
			// buff effects switched off.
			if (tempActor.PlayData.isDie())
			{
				continue;
			}

			tempActor.PlayData.SetActiveDirectionGrid(false);

			if (tempActor.PlayData.IsFighting == false)
				continue;

			tempActor.Root3DGameObject.gameObject.SetActive(false);
			tempActor.PlayData.SetDefaultGrid(false);
			OnOffActorBuff(tempActor, false);
		}

		if(NrTSingleton<NrChattingManager>.Instance.IsShowChattiBox())
		{
			UIFormManager.Instance.CloseUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
			UIFormManager.Instance.RemoveAllTitleData();

			MelreLix.ShaderUtility.EnabledBlur(false);
		}

		// The panel list is kept so _onFinish can reopen the same panels. The fade, play-count and
		// battle-main panels stay open here; battle main is closed separately just below.
		UIFormManager.Instance.GetAllActivePanel(ref _uiLists);
		for (int i = _uiLists.Count, j = 0; j < i; ++j)
		{
			if (_uiLists[j].GetType().Equals(typeof(UIFadeIO)) == true)
				continue;

			if (_uiLists[j].GetType().Equals(typeof(UIPlayCount)) == true)
				continue;

			if (_uiLists[j].GetType().Equals(typeof(UIBattle_Main)) == true)
				continue;

			_uiLists[j].Close();
		}

		GroupCenter.Instance.ClearGroup();
		CameraBattle.Instance.SetCameraZoomIn(false);
		CameraBattle.Instance.GetCameraShake.ShakeInit();
		CameraBattle.Instance.SetAutoCameraMoveUse(false);

		_bCheckEnd = false;

		UIFormManager.Instance.CloseUIForm<UIBattle_Main>("Battle_Main");

		// Colliders are switched off for every actor in the list, dead or not fighting included.
		// _onFinish switches them back on.
		for (int i = 0; i < _listActor.Count; i++)
		{
			Actor tempActor = _listActor[i];
			CapsuleCollider charCollider = tempActor.GetCapsuleCollider();
			if (charCollider)
			{
				charCollider.enabled = false;
			}
		}

		_uiPlayCount = UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT");
		if (_uiPlayCount != null)
		{
			_uiPlayCount.OnOffSkipBuotton(true);
			_uiPlayCount.InitEvasion();
		}

		// Battle table row, keyed by the current scenario, map, floor and difficulty. The same
		// lookup is repeated throughout this class.
		string szEvasionEffect = NrTSingleton<TableBattleInfo>.Instance.Get(
									SpawnManager.Instance.CurrentScenarioID,
									SpawnManager.Instance.CurrentBattleMapID,
									SpawnManager.Instance.CurrentFloorUnique,
									SpawnManager.Instance.CurrentBattleMapDifficultLevel).strBossHitEffect;

		// "NONE" means no hit effect is set for this battle. Otherwise the effect is built now,
		// kept hidden, and shown by BossEventResult.
		if (szEvasionEffect.Equals("NONE") == false && _uiPlayCount != null)
		{
			SFXEffect.BaseData effectBase = EffectUtility.MakeEffectBaseData(_uiPlayCount.gameObject
																				, szEvasionEffect);

			SFXEffect eff = EffectManager.Instance.CreateEffect(effectBase, new SFXEffect.CallBack(EffectUtility.UI2DCallback));
			eff.transform.localScale = Vector3.one;
			
			_objClowEffect = eff.gameObject;
			_objClowEffect.SetActive(false);
		}		

		EffectManager.Instance.EffectGroup.SetActive(false);
		if(Battle.Instance != null)
			Battle.Instance.StopTimer = true;		
		
		// Both distances are raised to 100 for the close-up camera. Refresh applies the new
		// values; the saved ones are restored in _onFinish.
		TsMobileObjectLayerCull mobileObjectLayerCull = mainCam.gameObject.GetComponent<TsMobileObjectLayerCull>();

		_fSmallDist = mobileObjectLayerCull.smallDist;
		_fMediumDist = mobileObjectLayerCull.mediumDist;

		mobileObjectLayerCull.smallDist = 100.0f;
		mobileObjectLayerCull.mediumDist = 100.0f;

		mobileObjectLayerCull.Refresh();
	}

	private void Update()
	{
		// A skip click is acted on only after the intro has started. The flag is not cleared here
		// before then, so a click made while the boss is loading ends the cutscene on the first
		// frame after _StartAction.
		if (_uiPlayCount != null)
		{
			_uiPlayCount.SetAlarmColor();
			if( _uiPlayCount._isSkipClicked && _bStartIntro )
			{
				_uiPlayCount._isSkipClicked = false;
				_onFinish();
			}
		}

		ShowAndHideBoss();

		// Until a boss is found, each frame scans the enemy list and takes the first raid-kind
		// enemy. The loop breaks after it, so any further raid enemies are ignored.
		if (_bossActor == null)
		{
			List<Actor> lstEnemyActors = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
			if (lstEnemyActors == null)
				return;

			for (int i = 0; i < lstEnemyActors.Count; i++)
			{
				Actor actor = lstEnemyActors[i];
				if (actor == null)
					continue;

				if (actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.eEnemyKind_Raid)
				{
					_bossActor = actor;
					// AlwaysAnimate keeps the boss animating even when its renderers are culled.
					// _onFinish changes the mode to CullUpdateTransforms.
					_bossActor.animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
					_bossActor.SetShadowActive(false);

					MelreLix.ScreenUtility.FadeOut(0.5f);
					
					// A value of 1 adds a full-screen background effect over the play-count UI. It
					// is tracked in _listObj so _onFinish hides it.
					if (NrTSingleton<TableBattleInfo>.Instance.Get(
										SpawnManager.Instance.CurrentScenarioID,
										SpawnManager.Instance.CurrentBattleMapID,
										SpawnManager.Instance.CurrentFloorUnique,
										SpawnManager.Instance.CurrentBattleMapDifficultLevel).i16BossAppearBGEffect == 1 && _uiPlayCount != null)
					{
						if (_uiPlayCount.gameObject.activeInHierarchy == true)
						{
							SFXEffect.BaseData effectBase = EffectUtility.MakeEffectBaseData(_uiPlayCount.gameObject
																								, "FX_BG_APPEAR");

							SFXEffect eff = EffectManager.Instance.CreateEffect(effectBase, new SFXEffect.CallBack(EffectUtility.UI2DCallback));
							eff.transform.localScale = Vector3.one;
							_listObj.Add(eff.gameObject);
						}
					}
					break;
				}
			}
		}
		else
		{
			// 보스가 생성이 될 경우
			if (_bossActor.SkinnedMesh.gameObject.activeInHierarchy == false)
			{
				// This runs every frame while the boss is set, so the skinned mesh object is
				// switched back on even if something else turns it off.
				_bossActor.SkinnedMesh.gameObject.SetActive(true);
			}

			// 보스 인트로 액션 시작.
			if (_bStartIntro == false && _bossActor.FinishLoad)
			{
				// _StartAction sets _bStartIntro, so this fade-in and start happen only once, on
				// the first frame after loading completes.
				MelreLix.ScreenUtility.FadeIn(0.5f, 0.0f);
				_StartAction();
			}
		}

		if (_bNameProduction)
		{
			CheckNameProduction();
		}
	}

	/// <summary>
	/// Runs after the Destroy(this) at the end of _onFinish. It closes a fade form that is still
	/// showing and, in PVE or maze rooms, resets the battle's event scene.
	/// </summary>
	private void OnDestroy()
	{
		UIFadeIO fade = UIFormManager.Instance.FindUIForm<UIFadeIO>("FADE_INOUT");

		if (fade != null && fade.gameObject.activeInHierarchy == true)
		{
			UIFormManager.Instance.CloseUIForm<UIFadeIO>("FADE_INOUT");
		}

		if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_PVE || User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_MAZE)
		{
			Battle.Instance.SetEventScene(eBattleRoomEventScene.NONE);
		}
	}

	/// <summary>
	/// The boss root must have a child named "dmaction1"; the audio listener and main camera are
	/// parented to it so they follow its animation.
	/// </summary>
	private void _StartAction()
	{
		_actionCam = MelreLix.ScreenUtility.GetChild(_bossActor.Root3DGameObject.transform, "dmaction1");
		_actionCam.gameObject.SetActive(true);

		if (TsAudioManager.Instance.CurrentAudioListener != null)
		{
			TsAudioManager.Instance.CurrentAudioListener.gameObject.transform.parent = _actionCam;
			TsAudioManager.Instance.CurrentAudioListener.gameObject.transform.localPosition = Vector3.zero;
		}

		// The camera values saved here are written back in _onFinish. Local rotation is saved, but
		// world position.
		_oriCamRotation = mainCam.transform.localRotation;
		_oriCamPosition = mainCam.transform.position;

		_oriCamClearFlags = mainCam.clearFlags;
		_oriCamCullingMask = mainCam.cullingMask;

		mainCam.gameObject.transform.parent = _actionCam.transform;
		mainCam.transform.localPosition = Vector3.zero;
		// The camera sits at the node's origin, turned 180 degrees about Y, so it looks back along
		// the node's forward axis.
		mainCam.transform.localRotation = Quaternion.AngleAxis(180.0f, Vector3.up);

		UIBattle_Main battle_Main = UIFormManager.Instance.CloseUIForm<UIBattle_Main>("Battle_Main");

		if (battle_Main != null)
		{
			battle_Main.HideBossHP();
		}

		_bStartIntro = true;
		Vector3 bossRot = _bossActor.transform.rotation.eulerAngles;
		_bossActor.transform.rotation = Quaternion.Euler(bossRot);

		SetAnimationAndPosition();

		// Reuses or adds the event component and routes the boss's animation events to
		// CharAnimationEventFunc. _onFinish routes them back to the boss's own handler.
		NmAnimationEventFunction animatinEvent = _bossActor.Root3DGameObject.GetComponent<NmAnimationEventFunction>();

		if (animatinEvent == null)
		{
			animatinEvent = _bossActor.Root3DGameObject.AddComponent<NmAnimationEventFunction>();
		}

		animatinEvent.InitFunc(new AnimationEventFunc(CharAnimationEventFunc));

        NrTableRaidBoss_SoundInfo soundTable = foundation.NrTSingleton<TableRaidBoss_SoundInfo>.Instance.Get(_bossActor.PlayData.Kind);
        if (soundTable != null)
        {
            if (!soundTable.Intro.Equals("NONE"))
            {
                // Intro is split on '#', and its first three fields are passed to the audio
                // request, which plays the clip once it has downloaded.
                string[] AudioClip = soundTable.Intro.Split('#');
                TsAudioManager.Instance.AudioContainer.RequestAudioClip(AudioClip[0], AudioClip[1], AudioClip[2], true, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }
        }
    }

	/// <summary>
	/// The boss animation drives the cutscene: SLOWSTART adds speed lines, SLOWEND shows the claw
	/// result, and PRODUCTIONEND starts the name display. EFFECTEND does nothing.
	/// </summary>
	public void CharAnimationEventFunc(Char_Define.eCharAnimationEventType eEventType, object o)
	{
		if (eEventType == Char_Define.eCharAnimationEventType.SLOWSTART)
		{
			if (_uiPlayCount != null && _uiPlayCount.gameObject.activeInHierarchy == true)
			{
				SFXEffect.BaseData effectBase = EffectUtility.MakeEffectBaseData(_uiPlayCount.gameObject
																									, "FX_UI_SPEEDLINE");

				SFXEffect speedLine = EffectManager.Instance.CreateEffect(effectBase
																			, new SFXEffect.CallBack(EffectUtility.UI2DCallback));

				speedLine.transform.localScale = Vector3.one;
				_objSpeedLine = speedLine.gameObject;
			}
		}
		else if (eEventType == Char_Define.eCharAnimationEventType.SLOWEND)
		{
			// 이벤트 종료시 
			BossEventResult();
			UIFormManager.Instance.CloseUIForm<UIBattle_Main>("Battle_Main");
			foundation.NrTSingleton<ViewUIManager>.Instance.SetActiveCamera_ViewUI(true);
		}
		else if (eEventType == Char_Define.eCharAnimationEventType.EFFECTEND)
		{
		}
		else if (eEventType == Char_Define.eCharAnimationEventType.PRODUCTIONEND)
		{
			StartNameProduction();
		}
	}

	private void StartNameProduction()
	{
		// From here the main camera clears depth only and draws just layer 10 (1024 = 1 << 10), so
		// the boss is drawn over a black background.
		_bNameProduction = true;

		//------------------------------------------------------------------------
		mainCam.clearFlags = CameraClearFlags.Depth;
		mainCam.depth = 2;
		mainCam.cullingMask = 1024;

		// The animator is disabled to freeze the boss's pose while the name is shown.
		// CheckNameProduction enables it again.
		if (_bossActor.animator)
			_bossActor.animator.enabled = false;

		_cNamePlayTime.Set(0.3f);
		_cNamePlayTime.Play();

		_cProduceEndTime.Set(3.0f);
		_cProduceEndTime.Play();
		
		// A temporary background camera at depth 1 fills the screen with black and draws layer 18
		// (262144 = 1 << 18). The main camera draws at depth 2 and "Camera 2D" at depth 3.
		_CameraObj = new GameObject();
		_CameraBack = _CameraObj.AddComponent<Camera>();
		Camera[] cams = Camera.allCameras;

		// If "Camera 2D" is found, its projection and clip settings are copied. If it is not,
		// _Cam2D stays null and the back camera keeps its defaults. The copied culling mask is
		// overwritten below either way.
		for (int i = 0; i < cams.Length; i++)
		{
			if (cams[i].name.Equals("Camera 2D"))
			{
				_Cam2D = cams[i];
				_Cam2D.depth = 3;
				_CameraBack.cullingMask = cams[i].cullingMask;
				_CameraBack.projectionMatrix = cams[i].projectionMatrix;
				_CameraBack.orthographic = cams[i].orthographic;
				_CameraBack.nearClipPlane = cams[i].nearClipPlane;
				_CameraBack.farClipPlane = cams[i].farClipPlane;
				break;
			}
		}
        
		_CameraBack.depth = 1;
        	
		_CameraBack.cullingMask = 262144;
		_CameraBack.backgroundColor = new Color(0, 0, 0);
		_CameraBack.clearFlags = CameraClearFlags.SolidColor;

		
		_uiIntro = UIFormManager.Instance.OpenUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro");

		GameObject objectParent = _uiIntro.GetNameParent().gameObject;
		
		// The front effect uses _CreateCallBack and also calls AnimationEvent when it is deleted.
		// The back effect only uses _UI2DCallback.
		SFXEffect.BaseData effectBase = EffectUtility.MakeEffectBaseData(objectParent
																			, "FX_UI_BOSSEFFECT_FRONT");

		SFXEffect eff = EffectManager.Instance.CreateEffect(effectBase
															, new SFXEffect.CallBack(_CreateCallBack)
															, new SFXEffect.DeleteCallBack(this.AnimationEvent));

		eff.transform.localScale = Vector3.one;

		effectBase = EffectUtility.MakeEffectBaseData(objectParent
														, "FX_UI_BOSSEFFECT_BACK");

		eff = EffectManager.Instance.CreateEffect(effectBase, new SFXEffect.CallBack(_UI2DCallback));

		eff.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// The 0.3 s timer is stopped after it fires, so the intro form is reopened only once. The 3 s
	/// timer ends the cutscene by returning the boss to BStay1 with its animator enabled, then
	/// calling _onFinish.
	/// </summary>
	private void CheckNameProduction()
	{
		if (_cNamePlayTime.CheckTime())
		{
			_cNamePlayTime.Stop();
			_uiIntro = UIFormManager.Instance.OpenUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro");
		}

		if (_cProduceEndTime.CheckTime())
		{
			_bossActor.SetAnimation(Char_Define.eCharAnimationType.BStay1, 0.04f);

			if (_bossActor.animator)
				_bossActor.animator.enabled = true;

			MelreLix.ScreenUtility.FadeOut(0.5f);

			_onFinish();
		}
	}

	/// <summary>
	/// Parents the back effect under its base-data parent. The world position is set last, so the
	/// effect ends up at the world origin.
	/// </summary>
	private void _UI2DCallback(SFXEffect sfxEffect)
	{
		_fxBossEffectBack = sfxEffect;
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;
		sfxEffect.gameObject.layer = (int)TsLayer.DEFAULT;
	}


	/// <summary>
	/// Like _UI2DCallback for the front effect, but it also sets render queue 2999, shows the boss
	/// name on the intro form, and sends the effect's animation events to AnimationEventFunc.
	/// </summary>
	private void _CreateCallBack(SFXEffect sfxEffect)
	{
		_fxBossEffectFront = sfxEffect;
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;
		sfxEffect.gameObject.layer = (int)TsLayer.DEFAULT;

		MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, _iRenderQueue);

		if (_uiIntro != null)
		{
			string monsterName = _bossActor.PlayData.CharInfo.strName;
			_uiIntro.setDungenonChapterBossName(true, monsterName);
		}

		EffectDirectAnimationEventFunction animatinEvent = sfxEffect.gameObject.GetComponentInChildren<EffectDirectAnimationEventFunction>();
		if (animatinEvent != null)
		{
			animatinEvent.InitFunc(new EffectDirectAnimationEventFunc(this.AnimationEventFunc));
		}
	}

	private void AnimationEventFunc(GameObject go)
	{
		AnimationEvent();
	}

	/// <summary>
	/// Returns the boss animator to normal speed and hides the name; only the first call has any
	/// effect.
	/// </summary>
	private void AnimationEvent()
	{
		if (_bCheckEnd == true)
			return;
		
		_bCheckEnd = true;
		_bossActor.animator.speed = 1.0f;

		_uiIntro.setDungeonBossName(false, string.Empty); 
	}

	/// <summary>
	/// Ends the cutscene, whether from skip or from the 3 s timer. It undoes Start and
	/// _StartAction, then removes this component.
	/// </summary>
	private void _onFinish()
	{
		if (_objClowEffect != null)
			_objClowEffect.SetActive(false);

		if (_objButtonEffect != null)
			_objButtonEffect.SetActive(false);

		if (_objAvoidLoop != null)
			_objAvoidLoop.SetActive(false);

		if (_objavoidRing != null)
			_objavoidRing.SetActive(false);

		if (_objSpeedLine != null)
			_objSpeedLine.SetActive(false);

		if (_fxBossEffectBack != null)
			GameObject.Destroy(_fxBossEffectBack);

		if (_fxBossEffectFront != null)
			GameObject.Destroy(_fxBossEffectFront);
		
		// Hides the tracked background objects, skipping any that have already been destroyed.
		for(int i= _listObj.Count, j =0 ;j<i; j++)
		{
			if (_listObj[j] != null)
				_listObj[j].SetActive(false);
		}

		_uiPlayCount.EvasiongButtonOff();
		_uiPlayCount.CloseAlarm();

		if (_Cam2D != null)
			_Cam2D.depth = 1;

		mainCam.depth = 0;

		// The camera is detached from the action node before the saved rotation and position are
		// applied.
		mainCam.gameObject.transform.parent = null;
		mainCam.transform.localRotation = _oriCamRotation;
		mainCam.transform.position = _oriCamPosition;
		mainCam.clearFlags = _oriCamClearFlags;
		mainCam.cullingMask = _oriCamCullingMask;
		User.Instance.EventScene = eBattleRoomEventScene.NONE;

		_bossActor.SetShadowActive(true);
		_bossActor.animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;

		if (TsAudioManager.Instance.CurrentAudioListener != null)
			TsAudioManager.Instance.CurrentAudioListener.gameObject.transform.parent = null;

		CameraBattle.Instance.SetAutoCameraMoveUse(true);

		// Reopens the panels Start recorded, except the fade and play-count panels.
		for (int i = _uiLists.Count, j = 0; j < i; ++j)
		{
			if (_uiLists[j].GetType().Equals(typeof(UIFadeIO)) == true)
				continue;

			if (_uiLists[j].GetType().Equals(typeof(UIPlayCount)) == true)
				continue;

			_uiLists[j].Open();
		}

		// The battle timer is shown for scenario battles and for maze battles with a survival
		// clear condition.
		bool boHasTimer = false;
		if (User.Instance.IsBattletypeScenario())
			boHasTimer = true;
		if (User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_MAZE) && Battle.Instance.MazeBattleInfo.eClearCondition == eCLEARCONDITION.SURVIVAL)
			boHasTimer = true;
		

		if (boHasTimer == true)
			ActorManager.Instance.GetUIBattle_Main.ShowTimer(boHasTimer);

		UIBattle_Main battle_Main = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main");
		if (battle_Main != null)
		{
			battle_Main.Show();
			battle_Main.ShowBossHP();
		}

		if (_uiPlayCount != null)
		{
			_uiPlayCount.OnOffSkipBuotton(false);
		}
		// Routes boss animation events back to the boss's own handler now that the cutscene no
		// longer needs them.
		NmAnimationEventFunction animatinEvent = _bossActor.Root3DGameObject.GetComponent<NmAnimationEventFunction>();
		if (animatinEvent == null)
		{
			animatinEvent = _bossActor.Root3DGameObject.AddComponent<NmAnimationEventFunction>();
		}
		animatinEvent.InitFunc(new AnimationEventFunc(_bossActor.MonoSpuSingle.AnimationEventFunc));

		_bossActor.SetAnimationAttack(Char_Define.eCharAnimationType.BStay1);

		UIFormManager.Instance.EnableUITouch(true);

		// Returns the boss to the position and rotation saved in SetAnimationAndPosition and
		// switches its aura back on.
		SetEndTransform();
		EffectManager.Instance.EffectGroup.SetActive(true);
		DontDestroyOnLoad(EffectManager.Instance.EffectGroup);

		// Every actor in the list is shown and given its default grid, including those Start left
		// untouched.
		for (int i = 0; i < _listActor.Count; i++)
		{
			Actor tempActor = _listActor[i];
			tempActor.Root3DGameObject.gameObject.SetActive(true);
			tempActor.PlayData.SetDefaultGrid(true);
		}

		// Only effects still flagged as playing are switched back on.
		for (int i = 0; i < _listSFXEffect.Count; i++)
		{
			if (_listSFXEffect[i].IsPlay == false)
				continue;

			_listSFXEffect[i].SetActive(true);
		}

		for (int i = 0; i < _listActor.Count; i++)
		{
			Actor tempActor = _listActor[i];
			CapsuleCollider tempCollider = tempActor.GetComponent<CapsuleCollider>();
			if (tempCollider)
			{
				tempCollider.enabled = true;
			}
		}

		_actionCam.gameObject.SetActive(false);
		_uiIntro = UIFormManager.Instance.CloseUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro");

		if (_CameraObj)
		{
			// DestroyImmediate removes the temporary back camera within this frame.
			UnityEngine.Object.DestroyImmediate(_CameraObj);
		}

		if (Battle.Instance != null)
			Battle.Instance.StopTimer = false;

		if (_bossMesh != null)
			_bossMesh.enabled = true;

		NrTSingleton<NrChattingManager>.Instance.InitChattingUI();

		var mobileObjectLayerCull = mainCam.gameObject.GetComponent<TsMobileObjectLayerCull>();

		mobileObjectLayerCull.smallDist = _fSmallDist;
		mobileObjectLayerCull.mediumDist = _fMediumDist;

		mobileObjectLayerCull.Refresh();

		mainCam.farClipPlane = _fFarClipPlan;

		// Removes only this component, which then triggers OnDestroy.
		Destroy(this);
	}

	/// <summary>
	/// Saves the boss's current transform for SetEndTransform, starts the background appear
	/// objects, and places the boss at the table's intro position and rotation.
	/// </summary>
	private void SetAnimationAndPosition()
	{
		_oriRotation = _bossActor.transform.rotation.eulerAngles;
		_oriPosition = _bossActor.transform.position;

		FindObjectAndPlay();

		_bossActor.SetAnimation(Char_Define.eCharAnimationType.appear2, 0.04f);
		_bossActor.transform.position = NrTSingleton<TableBattleInfo>.Instance.Get(
							SpawnManager.Instance.CurrentScenarioID,
							SpawnManager.Instance.CurrentBattleMapID,
							SpawnManager.Instance.CurrentFloorUnique,
							SpawnManager.Instance.CurrentBattleMapDifficultLevel).vPosition;
		_bossActor.transform.localEulerAngles = NrTSingleton<TableBattleInfo>.Instance.Get(
							SpawnManager.Instance.CurrentScenarioID,
							SpawnManager.Instance.CurrentBattleMapID,
							SpawnManager.Instance.CurrentFloorUnique,
							SpawnManager.Instance.CurrentBattleMapDifficultLevel).vRotation;
	}

	private void SetEndTransform()
	{
		_bossActor.transform.position = _oriPosition;
		_bossActor.transform.localEulerAngles = _oriRotation;
		OnOffBossAura(true);
	}

	/// <summary>
	/// Does nothing if the boss, its play data or its aura is missing. Any successful call, on or
	/// off, sets _bIsOffAura.
	/// </summary>
	private void OnOffBossAura(bool isOn = true)
	{
		if (_bossActor == null || _bossActor.PlayData == null
			|| _bossActor.PlayData.BossAura == null || _bossActor.PlayData.BossAura.gameObject == null)
		{
			return;
		}

		_bossActor.PlayData.BossAura.gameObject.SetActive(isOn);
		_bIsOffAura = true;
	}

	/// <summary>
	/// Looks for objects named fx_bg_boss01 up to the table count, for example fx_bg_boss01 to
	/// fx_bg_boss03 for a count of 3. Each is searched for under the boss first, then across the
	/// scene. The loop returns at the first name it cannot find, so later indices are skipped. Each
	/// object found has its "start" state played.
	/// </summary>
	private void FindObjectAndPlay()
	{
		int iAppearEffectCount = NrTSingleton<TableBattleInfo>.Instance.Get(
			SpawnManager.Instance.CurrentScenarioID,
			SpawnManager.Instance.CurrentBattleMapID,
			SpawnManager.Instance.CurrentFloorUnique,
			SpawnManager.Instance.CurrentBattleMapDifficultLevel).i16BossAppearEffectCnt;
		for (int i = 1; i < iAppearEffectCount + 1; i++)
		{
			string effectName = MelreLix.StringBuilder.StringFormat("fx_bg_boss0{0}", i);
			Transform sd = MelreLix.ScreenUtility.GetChild(this._bossActor.transform, effectName);
			GameObject findObject = null;
			if (sd != null)
			{
				findObject = sd.gameObject;
			}
			else
			{
				findObject = GameObject.Find(effectName);
			}

			if (findObject == null)
				return;
			_listObj.Add(findObject);
			Animator anim = findObject.GetComponent<Animator>();
			if( anim == null )
				anim = findObject.GetComponentInChildren<Animator>();
				
			if (anim)
				anim.Play("start");
		}
	}

	/// <summary>
	/// Called every frame. It keeps switching the aura off until that succeeds, and runs the
	/// _fSetingTime countdown.
	/// </summary>
	private void ShowAndHideBoss()
	{
		if (_bIsOffAura == false)
		{
			OnOffBossAura(false);
		}

		if (_fSetingTime > 0.0f)
		{
			_fSetingTime -= Time.deltaTime;
			if (_fSetingTime <= 0.0f && _bossMesh)
			{
				_bossMesh.enabled = true;
			}
		}
	}

	/// <summary>
	/// Same placement as _UI2DCallback, but puts the effect on the UI layer and keeps no reference
	/// to it.
	/// </summary>
	private void Avoid_UI2DCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;
		sfxEffect.gameObject.layer = (int)TsLayer.UI;
	}

	/// <summary>
	/// At SLOWEND, shows the claw effect prepared in Start and plays its sound, but only if the
	/// play-count UI is active and the effect was created.
	/// </summary>
	private void BossEventResult()
	{
		if (_uiPlayCount != null && _uiPlayCount.gameObject.activeInHierarchy == true && _objClowEffect)
		{

			_objClowEffect.SetActive(true);
			TsAudioManager.Container.RequestAudioClip("UI_SFX", "DIRECTION", "EFFECT-CRAW"
										, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		}
	}
}
