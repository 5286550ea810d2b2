/*
 * Plays the week boss's intro cutscene and then hands control back to normal battle. Start saves
 * and closes the open panels and switches fog to production. Update waits for a WeekBoss enemy to
 * appear, then waits for it to finish loading, and then runs _StartAction. That method mounts the
 * camera on the boss and plays its appear animation. When the animation raises PRODUCTIONEND,
 * StartNameProduction layers extra cameras and shows the boss-name effects. CheckNameProduction
 * calls _onFinish after 3 s, which restores the camera, fog and UI, reports the event scene as
 * NONE, and destroys the component.
 */
using MelreLix;
using static MelreLix.TimesUtility;
using Teldetec.COMMON;
using UnityEngine;
using PROTOCOL;
using PROTOCOL.BATTLE;


class WeekBoss_IntroAction : MonoBehaviour
{
	UIRaid_BattleIntro _uiIntro;
	Transform _actionCam = null;

	Actor _bossActor = null;
	/// <summary>
	/// Starts in Start. When it expires 1.5 s later, Update puts a provocation effect on the
	/// allies.
	/// </summary>
	CDelayTime _cShowFxTime = new CDelayTime();
	CDelayTime _cNamePlayTime = new CDelayTime();
	/// <summary>
	/// Runs for 3 s from StartNameProduction. Its expiry triggers _onFinish.
	/// </summary>
	CDelayTime _cProduceEndTime = new CDelayTime();
	/// <summary>
	/// Set by _StartAction so that the intro starts only once.
	/// </summary>
	bool _bStartIntro = false;
	int _mapID = 0;
	int _floor = 0;

	/// <summary>
	/// Lets AnimationEvent run only once, since two separate paths can trigger it.
	/// </summary>
	bool _bCheckEnd = false;

	/// <summary>
	/// Holds the vignette state read in Start. _onFinish writes it back after StartNameProduction
	/// turns the vignette off.
	/// </summary>
	bool _bIsVignete = false;
	StgFogControll _mFogController;

	/// <summary>
	/// Holds the panels that were active in Start. _onFinish reopens them, except the loading page
	/// and intro login.
	/// </summary>
	System.Collections.Generic.List<UIForm> _uiLists = new System.Collections.Generic.List<UIForm>();
	TsFadeRayCaster _fadeRay;

	private bool _bNameProduction = false;

	ImageEffect _imageEffect;
	GameObject _CameraObj;
	Camera _CameraBack;
	Camera _Cam2D;
	/// <summary>
	/// These four fields are captured in _StartAction before the camera is reparented and are
	/// restored in _onFinish.
	/// </summary>
	Quaternion _oriCamRotation;
	Vector3 _oriCamPosition;
	CameraClearFlags _oriCamClearFlags;
	int _oriCamCullingMask;


	void Start()
	{
		UIFormManager.Instance.GetAllActivePanel(ref _uiLists);

		for (int i = _uiLists.Count, i2 = 0; i2 < i; ++i2)
		{
			if (_uiLists[i2].GetType().Equals(typeof(UIFadeIO))) continue;
			if (_uiLists[i2].GetType().Equals(typeof(UIRaid_BattleIntro))) continue;
			if (_uiLists[i2].GetType().Equals(typeof(UILoadingPage))) continue;
			if (_uiLists[i2].GetType().Equals(typeof(UIIntroLogin))) continue;
			if (_uiLists[i2].GetType().Equals(typeof(UINotifyMessage))) continue;
			// Only panels whose own GameObject is active are closed; the types listed above are
			// skipped.
			if (_uiLists[i2].gameObject.activeSelf)
			{
				_uiLists[i2].Close();
			}
		}

		GroupCenter.Instance.ClearGroup();
		CameraBattle.Instance.SetCameraZoomIn(false);
		CameraBattle.Instance.GetCameraShake.ShakeInit();

		Camera cam = Camera.main;
		if (cam != null)
		{
			GameObject go = cam.gameObject;
			ImageEffect ie = go.GetComponent<ImageEffect>();
			if (ie != null)
			{
				// Turning enabled off and on after changing the flag makes Unity call OnDisable
				// and then OnEnable on the effect.
				ie.isOn[(int)EnumImageEffect.PostEffect_VignetteDestroy] = false;
				ie.enabled = false;
				ie.enabled = true;
			}
		}

		_bCheckEnd = false;

		_mFogController = StgFogControll.m_Object.GetComponent<StgFogControll>();
		if (_mFogController)
			_mFogController.FogDistanceControll(StgFogControll.eFOG_TYPE.FOG_PRODUCTION);

		// The provocation effect fires 1.5 s after Start, separately from the boss search.
		_cShowFxTime.Set(1.5f);
		_cShowFxTime.Play();

		_imageEffect = Camera.main.GetComponent<ImageEffect>();
		if (_imageEffect != null)
		{
			_bIsVignete = _imageEffect.isOn[(int)EnumImageEffect.PostEffect_Vignette];
		}
	}

	/// <summary>
	/// The level argument is ignored. _StartAction uses the map id and floor for the table lookup,
	/// so they must be set before the boss finishes loading; otherwise both stay 0.
	/// </summary>
	public void SetMapInfo(int mapid, int floor, int level)
	{
		_mapID = mapid;
		_floor = floor;
	}

	void Update()
	{
		// Stop makes this block run once. Only allies that pass IsValidActor get the 4-second
		// effect.
		if (_cShowFxTime.CheckTime())
		{
			_cShowFxTime.Stop();

			System.Collections.Generic.List<Actor> list = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
			for (int i = 0; i < list.Count; ++i)
			{
				Actor actor = list[i];
				if (IsValidActor(actor) == false)
				{
					continue;
				}

				SFXEffect.BaseData data = EffectUtility.MakeEffectBaseData(actor.gameObject, 4.0f, "FX_DEBUFF_PROVOCATION");
				EffectManager.Instance.CreateEffect(data, new SFXEffect.CallBack(EffectUtility.OnCallbak));
			}
		}

		// The boss search repeats every frame until it finds one, and each pass returns early. If
		// the first WeekBoss found has no animator yet, the loop breaks and the search tries again
		// next frame.
		if (_bossActor == null)
		{
			System.Collections.Generic.List<Actor> list = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
			if (list == null)
				return;

			for (int i = 0; i < list.Count; ++i)
			{
				Actor actor = list[i];
				if (actor == null)
					continue;

				if (actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.WeekBoss)
				{
					if (actor.animator == null)
					{
						break;
					}
					_bossActor = actor;
					// AlwaysAnimate keeps the boss animating even when it is off screen during the
					// cutscene.
					_bossActor.animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

					ScreenUtility.FadeOut(0.5f);
					_LookAtMyAlly(_bossActor.Position);

					Camera cam = Camera.main;
					if (cam != null)
					{
						_fadeRay = cam.GetComponent<TsFadeRayCaster>();
						if (_fadeRay != null)
							_fadeRay.enabled = false;
					}
					break;
				}
			}
			return;
		}

		// This runs only after StartNameProduction, which is reached through the PRODUCTIONEND
		// animation event.
		if( _bNameProduction )
			CheckNameProduction();
		

		// The intro starts only after the boss's FinishLoad. This fades back in from the fade-out
		// started when the boss was found.
		if (_bossActor != null && _bStartIntro == false && _bossActor.FinishLoad)
		{
			ScreenUtility.FadeIn(0.5f, 0f);

			_StartAction();
			return;
		}

	}

	void CheckNameProduction()
	{
        if (_cNamePlayTime.CheckTime())
        {
            _cNamePlayTime.Stop();
            // The intro form is requested again here, 0.3 s after StartNameProduction first opened
            // it.
            _uiIntro = UIFormManager.Instance.OpenUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro", TsLoadRequest.LoadType.None, "UI Root (2D)");
        }

        // _onFinish ends in Destroy(this), so the expired timer is not checked again.
        if (_cProduceEndTime.CheckTime())
        {
            _bossActor.SetAnimation(Char_Define.eCharAnimationType.BStay1);
            if (_bossActor.animator)
                _bossActor.animator.enabled = true;
            _onFinish();
        }
	}

	/// <summary>
	/// An actor counts as valid only if it is non-null, fighting and not dead.
	/// </summary>
	bool IsValidActor(Actor actor)
	{
		if (actor == null)
		{
			return false;
		}

		if (actor.PlayData.IsFighting == false)
			return false;
		
		if (actor.PlayData.isDie())
		{
			return false;
		}

		return true;
	}
	void _StartAction()
	{
		// CommonSound
		var info = foundation.NrTSingleton<TableRaidBoss_SoundInfo>.Instance.Get(_bossActor.PlayData.Kind);
		// Intro uses the same format as Die: "NONE", or at least three '#'-separated parts that
		// are passed to the audio request.
		if (!info.Intro.Equals("NONE"))
		{
			string[] arg = info.Intro.Split('#');
			TsAudioManager.Instance.AudioContainer.RequestAudioClip(
				arg[0], arg[1], arg[2], true,
				NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay
				);
		}

		// The shadow stays off for the cutscene; _onFinish turns it back on.
		_bossActor.SetShadowActive(false);


		_actionCam = ScreenUtility.GetChild(_bossActor.Root3DGameObject.transform, "dmaction1");
		if (_actionCam != null)
		{
			_actionCam.gameObject.SetActive(true);
		}

		_oriCamRotation = Camera.main.transform.localRotation;
		// Position is saved in world space and rotation in local space. _onFinish unparents the
		// camera before applying them, so both apply relative to the world.
		_oriCamPosition = Camera.main.transform.position;
		_oriCamClearFlags = Camera.main.clearFlags;
		_oriCamCullingMask = Camera.main.cullingMask;

		if (_actionCam != null)
		{
			Camera.main.gameObject.transform.parent = _actionCam.transform;
			Camera.main.transform.localPosition = Vector3.zero;
			Camera.main.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
		}
		if (TsAudioManager.Instance.CurrentAudioListener != null && _actionCam != null)
		{
			TsAudioManager.Instance.CurrentAudioListener.gameObject.transform.parent = _actionCam;
			TsAudioManager.Instance.CurrentAudioListener.gameObject.transform.localPosition = Vector3.zero;
		}

		UIBattle_Main uiBattle = UIFormManager.Instance.FindUIForm<UIBattle_Main>("Battle_Main");
		if (uiBattle != null)
		{
			uiBattle.HideBossHP();
			if (uiBattle.gameObject.activeSelf)
			{
				// The main battle UI is closed for the cutscene; _onFinish reopens it and shows
				// the boss HP again.
				uiBattle.Close();
			}
		}

		_bStartIntro = true;

		// The area row is read with the FREE dungeon kind and the map and floor from SetMapInfo.
		// Its Boss_Appear_Rot_Y is added to the boss's yaw, so a yaw of 90 with an offset of 45
		// becomes 135.
		NrTableBattle_Map_Area mapArea = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get((int)eDungeonKind.FREE, _mapID, _floor);
		Vector3 euler = _bossActor.transform.rotation.eulerAngles;
		euler.y += mapArea.Boss_Appear_Rot_Y;
		_bossActor.transform.rotation = Quaternion.Euler(euler);

		_bossActor.SetAnimation(Char_Define.eCharAnimationType.appear1);

		NmAnimationEventFunction nmAniEventFunc = _bossActor.Root3DGameObject.GetComponent<NmAnimationEventFunction>();
		if (nmAniEventFunc == null)
			nmAniEventFunc = _bossActor.Root3DGameObject.AddComponent<NmAnimationEventFunction>();

		// This routes the appear animation's events to CharAnimationEventFunc. _onFinish later
		// points the same component at the boss's MonoSPU handler.
		nmAniEventFunc.InitFunc(CharAnimationEventFunc);
	}

	public void CharAnimationEventFunc(Char_Define.eCharAnimationEventType eEventType, object o)
	{
		// Only PRODUCTIONEND matters; all other event types are ignored.
		if (eEventType == Char_Define.eCharAnimationEventType.PRODUCTIONEND)
		{
			StartNameProduction();
		}
	}

	private void StartNameProduction()
	{
		_bNameProduction = true;

		if( _imageEffect != null )
			_imageEffect.isOn[(int)EnumImageEffect.PostEffect_Vignette] = false;

		// The cameras are stacked by depth: the new background camera at 1, the main camera at 2
		// clearing only depth, and "Camera 2D" at 3. As a result, the boss and the UI draw over a
		// black background.
		Camera.main.clearFlags = CameraClearFlags.Depth;
		Camera.main.depth = 2;
		Camera.main.cullingMask = 1024;

		// The boss freezes on its current pose until CheckNameProduction re-enables the animator.
		if (_bossActor.animator)
			_bossActor.animator.enabled = false;
		
		_cNamePlayTime.Set(0.3f);
		_cNamePlayTime.Play();

		_cProduceEndTime.Set(3f);
		_cProduceEndTime.Play();

		_CameraObj = new GameObject();
		_CameraBack = _CameraObj.AddComponent<Camera>();

		// If a camera named "Camera 2D" is found, the background camera copies its projection and
		// clip planes. The culling mask copied here is replaced a few lines below.
		foreach(Camera camera in Camera.allCameras)
		{
			if (camera.name.Equals("Camera 2D"))
			{
				_Cam2D = camera;
				_Cam2D.depth = 3;
				_CameraBack.cullingMask = camera.cullingMask;
				_CameraBack.projectionMatrix = camera.projectionMatrix;
				_CameraBack.orthographic = camera.orthographic;
				_CameraBack.nearClipPlane = camera.nearClipPlane;
				_CameraBack.farClipPlane = camera.farClipPlane;
				break;
			}
		}

		_CameraBack.depth = 1;
		_CameraBack.cullingMask = 262144;
		_CameraBack.backgroundColor = new Color(0, 0, 0);
		_CameraBack.clearFlags = CameraClearFlags.SolidColor;

		_uiIntro = UIFormManager.Instance.OpenUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro", TsLoadRequest.LoadType.None, "UI Root (2D)");
		GameObject parent = _uiIntro.GetNameParent().gameObject;

		SFXEffect.BaseData data;
		SFXEffect effect;

		data = EffectUtility.MakeEffectBaseData(parent, "FX_UI_BOSSEFFECT_FRONT");
		// The front effect's delete callback is AnimationEvent. So removing this effect also ends
		// the name display, which the effect's own animation event can end as well.
		effect = EffectManager.Instance.CreateEffect(data, new SFXEffect.CallBack(_CreateCallBack), new SFXEffect.DeleteCallBack(AnimationEvent));
		effect.transform.localScale = Vector3.one;

		data = EffectUtility.MakeEffectBaseData(parent, "FX_UI_BOSSEFFECT_BACK");
		effect = EffectManager.Instance.CreateEffect(data, new SFXEffect.CallBack(_UI2DCallback));
		effect.transform.localScale = Vector3.one;
	}

	void _CreateCallBack(SFXEffect sfxEffect)
	{
		// These steps re-parent the effect under the intro's name anchor and reset its scale.
		// Setting position after localPosition moves it to the world origin whatever the parent's
		// position.
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;
		sfxEffect.gameObject.layer = (int)TsLayer.DEFAULT;
		MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 2999);

		if(_uiIntro != null)
		{
            string bossName = _bossActor.PlayData.CharInfo.strName;			
			_uiIntro.setDungenonChapterBossName(true, bossName);
		}

		// If the effect carries an animation-event component, that component's event also leads to
		// AnimationEvent.
		EffectDirectAnimationEventFunction en = sfxEffect.gameObject.GetComponentInChildren<EffectDirectAnimationEventFunction>();
		if (en != null)
		{
			en.InitFunc(AnimationEventFunc);
		}
	}

	void _UI2DCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;
		sfxEffect.gameObject.layer = (int)TsLayer.DEFAULT;
	}
	void AnimationEventFunc(GameObject go)
	{
		AnimationEvent();
	}

	void AnimationEvent()
	{
		if (_bCheckEnd)
		{
			return;
		}
		_bCheckEnd = true;

		// This restores normal animator speed, hides the boss name and turns off the action
		// camera.
		_bossActor.animator.speed = 1.0f;
		_uiIntro.setDungeonBossName(false, string.Empty);
		if (_actionCam != null)
			_actionCam.gameObject.SetActive(false);
	}

	void _onFinish()
	{
		if (_mFogController)
			_mFogController.FogDistanceControll(StgFogControll.eFOG_TYPE.FOG_STAGE);

		// This returns the boss to the culling mode that lets the animator skip updates while off
		// screen.
		_bossActor.animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;

		Camera.main.depth = 0;
		Camera.main.gameObject.transform.parent = null;
		Camera.main.transform.localRotation = _oriCamRotation;
		Camera.main.transform.position = _oriCamPosition;
		Camera.main.clearFlags = _oriCamClearFlags;
		Camera.main.cullingMask = _oriCamCullingMask;

		// The request comes from an object pool, is sent, and is returned to the pool at once. The
		// local User event scene is then set to match.
		BS_BATTLE_ROOM_USER_EVENTSCENE_REQ kPacket = Core.Memory.ObjectPools.Acquire<BS_BATTLE_ROOM_USER_EVENTSCENE_REQ>();
		kPacket.BattleRoomUnique = User.Instance.BattleRoomUnique;
		kPacket.byEventScene = (byte)eBattleRoomEventScene.NONE;
		SendBattlePacket.GetInstance().SendObject(268435765, kPacket);
		Core.Memory.ObjectPools.Release(kPacket);
		User.Instance.EventScene = eBattleRoomEventScene.NONE;

		_bossActor.SetShadowActive(true);

		if (_actionCam != null)
		{
			_actionCam.gameObject.SetActive(false);
		}

		if (TsAudioManager.Instance.CurrentAudioListener != null)
		{
			TsAudioManager.Instance.CurrentAudioListener.gameObject.transform.parent = null;
		}

		if (_bossActor.navMeshAgent != null)
		{
			_bossActor.navMeshAgent.enabled = true;
		}

		CameraBattle.Instance.SetAutoCameraMoveUse(true);

		// This clears the group and then replays a touch down, up and end on the user's focus
		// unique.
		GroupCenter.Instance.ClearGroup();
		GroupCenter.Instance.TouchDown(User.Instance.FocusUnique);
		GroupCenter.Instance.TouchUp(User.Instance.FocusUnique);
		GroupCenter.Instance.TouchEnd();

		UINames uiNames = UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)");
		UICharacters uiCharacters = UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (uiCharacters != null)
		{
			uiCharacters.Show();
		}

		UIBattle_Main uiBattle = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (uiBattle != null)
		{
			uiBattle.Show();
			uiBattle.ShowBossHP();
		}

		UIBattle_Raid_Main_Contribute uiRaid = UIFormManager.Instance.OpenUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute", TsLoadRequest.LoadType.None, "UI Root (2D)");

		if (uiRaid != null)
		{
			uiRaid.Show();
		}

		UIBattle_Skill_Message uiSkillMessage = UIFormManager.Instance.OpenUIForm<UIBattle_Skill_Message>("Skill_Message", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (uiSkillMessage != null)
		{
			uiSkillMessage.Show();
		}

		UIPlayCount uiPlayCount = UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (uiPlayCount != null)
		{
			uiPlayCount.Show();
			uiPlayCount.StartBattle();
		}

		_uiIntro = UIFormManager.Instance.CloseUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro");
		if (_uiIntro != null) _uiIntro.gameObject.SetActive(false);

		// The panels saved in Start are reopened, including those that Start skipped.
		for (int i = _uiLists.Count, i2 = 0; i2 < i; ++i2)
		{
			if (_uiLists[i2].GetType().Equals(typeof(UILoadingPage))) continue;
			if (_uiLists[i2].GetType().Equals(typeof(UIIntroLogin))) continue;
			_uiLists[i2].Open();
		}

		UIFadeIO fadeIO = UIFormManager.Instance.FindUIForm<UIFadeIO>("FADE_INOUT");
		if (fadeIO != null && fadeIO.gameObject.activeInHierarchy)
		{
			UIFormManager.Instance.CloseUIForm<UIFadeIO>("FADE_INOUT");
		}

		NmAnimationEventFunction nmAniEventFunc = _bossActor.Root3DGameObject.GetComponent<NmAnimationEventFunction>();
		if (nmAniEventFunc == null)
			nmAniEventFunc = _bossActor.Root3DGameObject.AddComponent<NmAnimationEventFunction>();

		// Boss animation events go back to its MonoSPU from here on.
		nmAniEventFunc.InitFunc(_bossActor.MonoSPU.AnimationEventFunc);

		_bossActor.SetAnimationAttack(Char_Define.eCharAnimationType.BStay1);

		_imageEffect = Camera.main.GetComponent<ImageEffect>();
		if (_imageEffect != null)
		{
			_imageEffect.isOn[(int)EnumImageEffect.PostEffect_Vignette] = _bIsVignete;
		}

		if (_Cam2D != null)
		{
			// "Camera 2D" returns to depth 1 from the 3 set during the name production.
			_Cam2D.depth = 1;
		}

		if (_CameraObj)
		{
			// DestroyImmediate removes the background camera at once, instead of at the end of the
			// frame.
			DestroyImmediate(_CameraObj);
		}

		if (_actionCam != null)
			_actionCam.gameObject.SetActive(false);
		if (_fadeRay != null)
		{
			_fadeRay.enabled = true;
		}

		if (User.Instance.GuildBattleType != eGuildBattleType.NON_GUILD_BATTLE)
		{
			User.Instance.ShowGuildProduceInfo();
		}

		Destroy(this);
	}

	/// <summary>
	/// Turns each valid ally to face lookPos. Outside single-battle rooms it also switches each
	/// one's MonoSPU to its stay state.
	/// </summary>
	void _LookAtMyAlly(Vector3 lookPos)
	{
		System.Collections.Generic.List<Actor> list = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
		for (int i = 0; i < list.Count; ++i)
		{
			Actor actor = list[i];
			if (actor == null)
			{
				continue;
			}
			if (IsValidActor(actor) == false)
			{
				continue;
			}
			
			actor.gameObject.transform.LookAt(lookPos, Vector3.up);
			
			if (!COMMON_Type.IsBattleSingle(User.Instance.eRoomType) && actor.MonoSPU != null)
			{
				actor.MonoSPU.ChangeState( actor.MonoSPU.spuStay );
			}
		}
	}


	/// <summary>
	/// This runs whenever the component is destroyed, including after _onFinish. It resets camera
	/// shake and turns UI touch back on.
	/// </summary>
	private void OnDestroy()
	{
		CameraBattle.Instance.GetCameraShake.ShakeInit();
		UIFormManager.Instance.EnableUITouch(true);
	}
}
