/*
 * Drives the new-character screen. At Init it builds one leader model per body style, places each
 * at its fixed preview pose and loads its parts asynchronously; the part-load callback marks each
 * model loaded. CameraStart plays the opening camera move and hides the form until a timer set to
 * 5, polled by UpdateForm, expires. A choose button records the body style and plays a transition
 * effect, and that effect's animation event either moves the chosen model into the view-camera
 * setup and opens the hero menu, or, after the back button, returns the model to its preview pose.
 * The _isOpenSelectMenu flag, set before each effect is created, decides which branch the shared
 * effect callback takes, and eCameraClearFlag carries the view camera's clear flags from opening
 * to closing.
 */
using UnityEngine;
using Teldetec.COMMON;
using foundation;

using MelreLix;
using StringBuilder = MelreLix.StringBuilder;
using TimesUtility = MelreLix.TimesUtility;

public class UINewCharacter : UIForm
{
	/// <summary>
	/// World position handed to the view camera when the selection menu opens; the camera's
	/// rotation is passed as zero.
	/// </summary>
	public const float CAMERA_POS_X = 48.74722f;
	public const float CAMERA_POS_Y = 37.425f;
	public const float CAMERA_POS_Z = -129.139f;

	/// <summary>
	/// Preview poses for the female and male models in the selection scene; HERO_POS_SEL is the
	/// spot a chosen model moves to while the hero menu is open, and the close handler moves it
	/// back to the matching preview pose.
	/// </summary>
	private readonly Vector3 HERO_POS_F = new Vector3(17.96f, 99.971f, 19.845f);
	private readonly Vector3 HERO_POS_M = new Vector3(20.987f, 99.874f, 19.913f);
	private readonly Vector3 HERO_POS_SEL = new Vector3(48.691f, 36.37f, -122.6f);

	private UIButton _btnChooseF = null;
	private UIButton _btnChooseM = null;

	private Transform _cha_Select = null;
	private Transform _viewportTopLeft = null;
	private Transform _viewportBottomRight = null;
	private AudioSource _eventAudioSource = null;
	private Camera _mainCamera = null;
	/// <summary>
	/// One entry per body style, indexed by the eBodyStyle value cast to int; entries are created
	/// only in Init, so IsFinishLoad and the event handlers need Init to have run.
	/// </summary>
	private LeaderModel[] _leaderModelInfo = new LeaderModel[(int)eBodyStyle.eMax];
	/// <summary>
	/// Delay started in CameraStart; UpdateForm polls it each frame to reveal the form once the
	/// camera move is done.
	/// </summary>
	private TimesUtility.CDelayTime _tAniTime = new TimesUtility.CDelayTime();

	/// <summary>
	/// Body style picked by the last choose button; the open and close handlers and
	/// _FinishSwitchAnimation index _leaderModelInfo with it.
	/// </summary>
	private eBodyStyle _eBodyStyle;

	private UIHeroSelect_Menu _uiHeroSelect_Menu = null;
	/// <summary>
	/// Filled by _GetPartFilePath, so _LoadLeaderModel must call that before it reads the character
	/// kinds from this field.
	/// </summary>
	private NrTableHeroStatus _heroStatus = null;

	/// <summary>
	/// True after a choose button and false after back; _EffectCallback reads it to pick the open
	/// or close handler for the shared transition effect.
	/// </summary>
	private bool _isOpenSelectMenu = false;
	/// <summary>
	/// Holds the view camera's clear flags, saved just before the open handler switches them to
	/// Color, so the close handler and CloseAll can restore them; it stays Depth if the menu was
	/// never opened.
	/// </summary>
	private CameraClearFlags eCameraClearFlag = CameraClearFlags.Depth;

	/// <summary>
	/// Scene shadow object turned off while the menu view is shown and back on when it closes; it
	/// may be null, so every use checks it first.
	/// </summary>
	private GameObject _goSelectShadow = null;

	/// <summary>
	/// Per-body-style state: the model root, its part loader, the animator and fake shadows filled
	/// in by the load callback, and the load-complete flag.
	/// </summary>
	public class LeaderModel
	{
		public GameObject Leader3DModel = null;
		public ActorPartLoad PartLoad = null;
		public Animator ModelAnimator = null;
		public FakeShadowMesh[] FakeShadow = null;
		public bool IsFinishLoad = false;
	}

	public override void BindUIControls()
	{
		BindControl(ref _btnChooseF, "Btn_ChooseF");
		BindControl(ref _btnChooseM, "Btn_ChooseM");
		BindControl(ref _cha_Select, "Cha_Select");
		BindControl(ref _viewportTopLeft, "viewportTopLeft");
		BindControl(ref _viewportBottomRight, "viewportBottomRight");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnChooseF, BtnClick_ChooseF);
		BindEvent(_btnChooseM, BtnClick_ChooseM);
	}

	/// <summary>
	/// Looks up the ambient select sound and the scene shadow once; either may stay null, and the
	/// menu handlers then skip muting or hiding them.
	/// </summary>
	override public void Open()
	{
		base.Open();

		GameObject eventAudioGO = GameObject.Find("Battle/SOUND/SOUND-AMB-CHARACTER-SELECT-01");
		if (null != eventAudioGO)
		{
			_eventAudioSource = eventAudioGO.GetComponent<AudioSource>();
		}

		_goSelectShadow = GameObject.Find("@map_event/shadow");
	}

	override public void UpdateForm()
	{
		base.UpdateForm();

		// Fires once when the CameraStart timer elapses. Stopping it first keeps later frames from
		// repeating the reveal; then the form reappears, the camera blends to its idle shot and
		// the buttons work again.
		if (_tAniTime.CheckTime())
		{
			_tAniTime.Stop();

			Show();

			Animator cameraAU = _mainCamera.GetComponent<Animator>();
			cameraAU.CrossFade("stay1", 0.1f);

			_btnChooseF.enabled = true;
			_btnChooseM.enabled = true;
		}
	}

	public override void Init()
	{
		base.Init();

		// The camera is cached here, so CameraStart and the open and close handlers require Init
		// to have run first.
		_mainCamera = Camera.main;

		// Starts loading every body style up front so both models are ready to pick; each load
		// finishes later through _PartLoadCallBack.
		for (int i = 0; i < (int)eBodyStyle.eMax; i++)
		{
			_leaderModelInfo[i] = new LeaderModel();
			_LoadLeaderModel(_leaderModelInfo[i], (eBodyStyle)i);
		}
	}

	public void CameraStart()
	{
		// Fades the screen in over 3 while the camera plays its opening move.
		UIFadeIO fadeIO = UIFormManager.Instance.OpenUIForm<UIFadeIO>("FADE_INOUT", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (null != fadeIO)
		{
			fadeIO.FadeIn(3f, null);
		}

		Animator cameraAU = _mainCamera.GetComponent<Animator>();
		// Without a camera Animator, nothing is disabled or hidden and the timer never starts, so
		// UpdateForm has nothing to reveal.
		if (null != cameraAU)
		{
			cameraAU.Play("start1");

			_tAniTime.Set(5);
			_tAniTime.Play();

			_btnChooseF.enabled = false;
			_btnChooseM.enabled = false;

			Hide();
		}
	}

	public bool IsFinishLoad()
	{
		// Scans every entry without stopping early and returns true only if all body styles have
		// finished loading.
		bool isFinishLoad_t = true;

		for (int i = 0; i < (int)eBodyStyle.eMax; i++)
		{
			if (!_leaderModelInfo[i].IsFinishLoad)
			{
				isFinishLoad_t = false;
			}
		}

		return isFinishLoad_t;
	}

	private void _LoadLeaderModel(LeaderModel leaderModel, eBodyStyle bodyStyle)
	{
		// Creates an empty root, then poses it: male at HERO_POS_M turned 256.2212 degrees and
		// scaled 1.05, and any other style at HERO_POS_F turned 180 degrees at scale 1.
		leaderModel.Leader3DModel = new GameObject();
		leaderModel.PartLoad = leaderModel.Leader3DModel.AddComponent<ActorPartLoad>();

		leaderModel.Leader3DModel.transform.position = bodyStyle == eBodyStyle.eHumanMale ? HERO_POS_M : HERO_POS_F;
		leaderModel.Leader3DModel.transform.rotation = bodyStyle == eBodyStyle.eHumanMale ? Quaternion.AngleAxis(256.2212f, Vector3.up) : Quaternion.AngleAxis(180f, Vector3.up);

		if (bodyStyle == eBodyStyle.eHumanMale)
			leaderModel.Leader3DModel.transform.localScale = Vector3.one * 1.05f;

		leaderModel.PartLoad.SetParam(bodyStyle);
		// The callback receives the root part and an object that _PartLoadCallBack casts to the
		// _leaderModelInfo index.
		leaderModel.PartLoad.OnCallback += (GameObject root, object obj) => { _PartLoadCallBack(root, obj); };
		// _GetPartFilePath also sets _heroStatus, which the kind lookup below depends on, so this
		// call must come first.
		string[] setCharPath = _GetPartFilePath(bodyStyle);
		leaderModel.PartLoad.SetPartPath(setCharPath);

		int kindF = _heroStatus.FemaleCharKind;
		int kindM = _heroStatus.MaleCharKind;
		int kind = bodyStyle == eBodyStyle.eHumanMale ? kindM : kindF;
		leaderModel.PartLoad.LoadNewChar(kind, false);

		// Cleared after LoadNewChar is requested; only _PartLoadCallBack sets it to true.
		leaderModel.IsFinishLoad = false;
	}

	private string[] _GetPartFilePath(eBodyStyle bodyStyle)
	{
		// The array is sized for every part type, but only the armor, boots, glove and helmet
		// slots are filled. The other slots stay null, and for a style that is neither human male
		// nor human female every slot stays null.
		string[] setCharPath = new string[(int)PartSystem.ePartType.total];

		// The status for the two-hand weapon type is looked up on every call and kept in the
		// field.
		_heroStatus = NrTSingleton<TableHeroStatus>.Instance.Get(eWEAPON_TYPE.TWO_HAND);

		if (bodyStyle == eBodyStyle.eHumanMale)
		{
			// Each path joins a body-specific folder with the file name from the status table, so
			// an armor entry named X becomes bundle/hero/humanm/parts/X.
			setCharPath[(int)PartSystem.ePartType.armor] = StringBuilder.StringFormat("bundle/hero/humanm/parts/{0}", _heroStatus.HM_ArmorPath);
			setCharPath[(int)PartSystem.ePartType.boots] = StringBuilder.StringFormat("bundle/hero/humanm/parts/{0}", _heroStatus.HM_BootsPath);
			setCharPath[(int)PartSystem.ePartType.glove] = StringBuilder.StringFormat("bundle/hero/humanm/parts/{0}", _heroStatus.HM_GlovePath);
			setCharPath[(int)PartSystem.ePartType.helmet] = StringBuilder.StringFormat("bundle/hero/humanm/parts/{0}", _heroStatus.HM_HelmetPath);
		}
		else if (bodyStyle == eBodyStyle.eHumanFemale)
		{
			setCharPath[(int)PartSystem.ePartType.armor] = StringBuilder.StringFormat("bundle/hero/humanf/parts/{0}", _heroStatus.HF_ArmorPath);
			setCharPath[(int)PartSystem.ePartType.boots] = StringBuilder.StringFormat("bundle/hero/humanf/parts/{0}", _heroStatus.HF_BootsPath);
			setCharPath[(int)PartSystem.ePartType.glove] = StringBuilder.StringFormat("bundle/hero/humanf/parts/{0}", _heroStatus.HF_GlovePath);
			setCharPath[(int)PartSystem.ePartType.helmet] = StringBuilder.StringFormat("bundle/hero/humanf/parts/{0}", _heroStatus.HF_HelmetPath);
		}

		return setCharPath;
	}

	private void _PartLoadCallBack(GameObject rootPart, object obj)
	{
		// obj is unboxed straight to int, so any other type throws, and the value must be a valid
		// index into _leaderModelInfo.
		int idx = (int)obj;

		_leaderModelInfo[idx].ModelAnimator = rootPart.GetComponent<Animator>();
		Char_Define.eCharAnimationType setAnimationType = Char_Define.eCharAnimationType.select_stay1;
		string characterAni = ActorManager.Instance.GetCharAniType(setAnimationType);
		_leaderModelInfo[idx].ModelAnimator.Play(characterAni);

		// Shader settings are reapplied only when running in the editor.
		if (TsPlatform.IsEditor)
			ShaderUtility.SetShaderSetting<Renderer>(rootPart);

		// Fake shadows get a 0.01 height offset and stay hidden in the preview; the open handler
		// shows them.
		_leaderModelInfo[idx].FakeShadow = rootPart.GetComponentsInChildren<FakeShadowMesh>();
		int count = _leaderModelInfo[idx].FakeShadow.Length;
		for (int i = 0; i < count; i++)
		{
			_leaderModelInfo[idx].FakeShadow[i].SetShadowHeightOffset(0.01f);
			_leaderModelInfo[idx].FakeShadow[i].gameObject.SetActive(false);
		}

		// Marks the model loaded for IsFinishLoad; the open and close handlers also use the
		// FakeShadow and ModelAnimator values set above.
		_leaderModelInfo[idx].IsFinishLoad = true;

		// Preview models use light-probe power 2.0; the open handler lowers it to 1.5 and the
		// close handler restores 2.0.
		ShaderUtility.SetShaderPropertyLightProbePower(rootPart, 2.0f);
	}

	/// <summary>
	/// Sets the flag before creating the effect so _EffectCallback takes the open path, then
	/// disables both buttons until the close handler or the camera timer re-enables them.
	/// </summary>
	public void BtnClick_ChooseF()
	{
		_isOpenSelectMenu = true;

		SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(UIObject, "FX_UI_VIEWTRANSITION");
		SFXEffect sfxEffect = EffectManager.Instance.CreateEffect(baseData, _EffectCallback);
		sfxEffect.transform.localScale = Vector3.one;

		_eBodyStyle = eBodyStyle.eHumanFemale;

		_btnChooseF.enabled = false;
		_btnChooseM.enabled = false;
	}

	public void BtnClick_ChooseM()
	{
		_isOpenSelectMenu = true;

		SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(UIObject, "FX_UI_VIEWTRANSITION");
		SFXEffect sfxEffect = EffectManager.Instance.CreateEffect(baseData, _EffectCallback);
		sfxEffect.transform.localScale = Vector3.one;

		_eBodyStyle = eBodyStyle.eHumanMale;

		_btnChooseF.enabled = false;
		_btnChooseM.enabled = false;
	}

	/// <summary>
	/// Reparents the effect under its base-data parent, resets it to the world origin on the view
	/// UI layer with render queue 3310, and hooks the open or close handler into its animation
	/// event; if no event component is found, neither handler runs.
	/// </summary>
	private void _EffectCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;

		sfxEffect.gameObject.layer = (int)TsLayer.VIEW_UI;
		ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3310);

		EffectDirectAnimationEventFunction effectDirectAnim = sfxEffect.gameObject.GetComponentInChildren<EffectDirectAnimationEventFunction>();
		if (null != effectDirectAnim)
		{
			if (_isOpenSelectMenu)
			{
				// Hides the choice UI before the menu opens; the close branch shows it again.
				_cha_Select.gameObject.SetActive (false);
				effectDirectAnim.InitFunc (_AnimationEventFunc_Open);
			}
			else
			{
				_cha_Select.gameObject.SetActive (true);
				effectDirectAnim.InitFunc (_AnimationEventFunc_Close);
			}
		}

		// The scene-change sound is requested on both the open and the close transition.
		TsAudioManager.Container.RequestAudioClip("UI_SFX","SCENE-CHANGE","LEAVES", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	/// <summary>
	/// Called from the transition effect's animation event; the event type is ignored.
	/// </summary>
	private void _AnimationEventFunc_Open (EffectDirectAnimationEventFunction.EventType eventType)
	{

		// Moves the chosen model to HERO_POS_SEL facing 180 degrees, and resets the male model's
		// 1.05 preview scale to 1.
		_leaderModelInfo[(int)_eBodyStyle].Leader3DModel.transform.position    = HERO_POS_SEL;
		_leaderModelInfo[(int)_eBodyStyle].Leader3DModel.transform.rotation    = Quaternion.AngleAxis(180f, Vector3.up);

		if (_eBodyStyle == eBodyStyle.eHumanMale)
			_leaderModelInfo[(int)_eBodyStyle].Leader3DModel.transform.localScale = Vector3.one;

		int count = _leaderModelInfo[(int)_eBodyStyle].FakeShadow.Length;
		for (int i = 0; i < count; i++)
			_leaderModelInfo[(int)_eBodyStyle].FakeShadow[i].gameObject.SetActive(true);

		ShaderUtility.SetShaderPropertyLightProbePower(_leaderModelInfo[(int)_eBodyStyle].Leader3DModel, 1.5f);

		LightProbeSwitcher.Instance.SwitchProbe (LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Char_View);

		NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow (QualityManager.eShadow.HERO_MANAGEMENT, true);

		// main 카메라 off
		_mainCamera.gameObject.SetActive(false);

		// view 카메라 켜기.
		NrTSingleton<ViewUIManager>.Instance.SetEnable_Camera(true);
		NrTSingleton<ViewUIManager>.Instance.SetCamera(new Vector3(CAMERA_POS_X, CAMERA_POS_Y, CAMERA_POS_Z), Vector3.zero);
		NrTSingleton<ViewUIManager>.Instance.SetViewPort(_viewportTopLeft, _viewportBottomRight);
		NrTSingleton<ViewUIManager>.Instance.SetFOV(30);
		// Saved before the overwrite below; swapping these two lines would store Color and lose
		// the original flags.
		eCameraClearFlag = NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags;
		NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags = CameraClearFlags.Color;
		NrTSingleton<ViewUIManager>.Instance.ViewCamera.backgroundColor = new Color(0f, 0f, 0f, 1f);

		_uiHeroSelect_Menu = UIFormManager.Instance.OpenUIForm<UIHeroSelect_Menu>("Hero_Select_Menu", TsLoadRequest.LoadType.None, "UI Root (2D)");
		// The menu receives the chosen model, its animator and its part loader so it can work on
		// that model directly.
		_uiHeroSelect_Menu.SettingDefault(_leaderModelInfo[(int)_eBodyStyle].Leader3DModel, _leaderModelInfo[(int)_eBodyStyle].ModelAnimator, _leaderModelInfo[(int)_eBodyStyle].PartLoad, _eBodyStyle, UIHeroSelect_Menu.eEnterType.eSelectChar);

		string strHeroSelectTitle = NrTSingleton<TableText>.Instance.GetTextByInterface("431");
		UIFormManager.Instance.OpenNewTitle(strHeroSelectTitle, new UIPanelTitle.ClickDelegateBack(_ClickDelegateBack),name
		                                          ,string.Empty, UIPanelTitle.eNotifyTransformePosition.eLeft);

		RenderSettings.fog = false;

		// Parents the audio listener to the model at zero local offset, so sound is heard from the
		// hero's position.
		if (null != TsAudioManager.Instance.CurrentAudioListener)
		{
			TsAudioManager.Instance.CurrentAudioListener.transform.parent = _leaderModelInfo[(int)_eBodyStyle].Leader3DModel.transform;
			TsAudioManager.Instance.CurrentAudioListener.transform.localPosition = Vector3.zero;
		}

		if (null != _eventAudioSource)
		{
			_eventAudioSource.mute = true;
		}

		if (null != _goSelectShadow)
		{
			_goSelectShadow.SetActive(false);
		}
	}

	/// <summary>
	/// Reverses the open handler: restores the preview pose and scale, hides the fake shadows, sets
	/// light-probe power back to 2.0, and turns the main camera and fog back on.
	/// </summary>
	private void _AnimationEventFunc_Close (EffectDirectAnimationEventFunction.EventType eventType)
	{
		LightProbeSwitcher.Instance.SwitchProbe (LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Choose_Char);

		_leaderModelInfo[(int)_eBodyStyle].Leader3DModel.transform.position = _eBodyStyle == eBodyStyle.eHumanMale ? HERO_POS_M : HERO_POS_F;
		_leaderModelInfo[(int)_eBodyStyle].Leader3DModel.transform.rotation = _eBodyStyle == eBodyStyle.eHumanMale ? Quaternion.AngleAxis(256.2212f, Vector3.up) : Quaternion.AngleAxis(180f, Vector3.up);

		if (_eBodyStyle == eBodyStyle.eHumanMale)
			_leaderModelInfo[(int)_eBodyStyle].Leader3DModel.transform.localScale = Vector3.one * 1.05f;

		int count = _leaderModelInfo[(int)_eBodyStyle].FakeShadow.Length;
		for (int i = 0; i < count; i++)
			_leaderModelInfo[(int)_eBodyStyle].FakeShadow[i].gameObject.SetActive(false);

		ShaderUtility.SetShaderPropertyLightProbePower(_leaderModelInfo[(int)_eBodyStyle].Leader3DModel, 2.0f);

		// Reloads animations from the character table's model path for the chosen kind;
		// _FinishSwitchAnimation then restarts the idle select animation.
		int kindF = _heroStatus.FemaleCharKind;
		int kindM = _heroStatus.MaleCharKind;
		int kind = _eBodyStyle == eBodyStyle.eHumanMale ? kindM : kindF;

		string szAniKind = NrTSingleton<TableCharInfo>.Instance.Get(kind).szModelpath;
		_leaderModelInfo[(int)_eBodyStyle].PartLoad.SwitchAnimation(szAniKind, kind, true, _FinishSwitchAnimation);

		NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow (QualityManager.eShadow.HERO_MANAGEMENT, false);

		// main 카메라 on
		NrTSingleton<ViewUIManager>.Instance.SetEnable_Camera(false);
		// Restores the clear flags saved in the open handler before the main camera is re-enabled.
		NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags = eCameraClearFlag;
		_mainCamera.gameObject.SetActive(true);

		_btnChooseF.enabled = true;
		_btnChooseM.enabled = true;

		// Removes the model's weapon part before it returns to the preview.
		_leaderModelInfo[(int)_eBodyStyle].PartLoad.RemoveWeapon();
		
		RenderSettings.fog = true;

		if (null != TsAudioManager.Instance.CurrentAudioListener)
		{
			// The listener is detached from the model and placed at the world origin.
			TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
			TsAudioManager.Instance.CurrentAudioListener.transform.position = Vector3.zero;
		}

		if (null != _eventAudioSource)
		{
			_eventAudioSource.mute = false;
		}

		if (null != _goSelectShadow)
		{
			_goSelectShadow.SetActive(true);
		}
	}

	private void _FinishSwitchAnimation()
	{
		Char_Define.eCharAnimationType setAnimationType = Char_Define.eCharAnimationType.select_stay1;
		string characterAni = ActorManager.Instance.GetCharAniType(setAnimationType);
		_leaderModelInfo[(int)_eBodyStyle].ModelAnimator.Play(characterAni);
	}

	/// <summary>
	/// Back button on the title bar. It clears the flag first so the new transition effect runs the
	/// close handler, then hides the hero menu.
	/// </summary>
	public void _ClickDelegateBack()
	{
		UIFormManager.Instance.MoveBackTitle();
		_isOpenSelectMenu = false;

		SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(UIObject, "FX_UI_VIEWTRANSITION");
		SFXEffect sfxEffect = EffectManager.Instance.CreateEffect(baseData, _EffectCallback);
		sfxEffect.transform.localScale = Vector3.one;

		if (null != _uiHeroSelect_Menu)
		{
			_uiHeroSelect_Menu.Hide();
		}
	}

	/// <summary>
	/// Tears down the menu, the name-creation form and the view camera, deletes this form, and
	/// restores the view camera's clear flags last.
	/// </summary>
	public void CloseAll()
	{
		if (null != _uiHeroSelect_Menu)
			_uiHeroSelect_Menu.Delete();

		UIGameNameCreation uiGameNameCreation = UIFormManager.Instance.FindUIForm<UIGameNameCreation>("LOGIN_GAMENAME");
		if (null != uiGameNameCreation)
			uiGameNameCreation.Delete();

		NrTSingleton<ViewUIManager>.Instance.SetEnable_Camera(false);

		Delete();
		UIFormManager.Instance.MoveBackTitle();

		NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags = eCameraClearFlag;
	}

	public void CreateEffect()
	{
		// Adds a looping target-select effect at each model's dmname child; entries with no model
		// yet are skipped.
		for (int i = 0; i < (int)eBodyStyle.eMax; i++)
		{
			// 캐릭터 로드가 끝나지 않았을 때는 무시.
			if (_leaderModelInfo[i] == null) continue;
			if (_leaderModelInfo[i].Leader3DModel == null) continue;

			Transform dummyTr = ScreenUtility.GetChild(_leaderModelInfo[i].Leader3DModel.transform, "dmname");
			if (null != dummyTr)
			{
				GameObject effectAsset = ResourcesUtility.CreatePrefab("Mobile/Prefabs/Picking/fx_target_select_loop/fx_target_select_loop", false);

				// 효과 위치 잡기
				float confOffset_Y = (i == (int)eBodyStyle.eHumanFemale ? -0.6f : -0.75f);
				float confOffset_X = dummyTr.position.x + (i == (int)eBodyStyle.eHumanFemale ? 0f : -0.3f);
				float p_Y = dummyTr.position.y + confOffset_Y;
				effectAsset.transform.position = new Vector3(confOffset_X, p_Y, dummyTr.position.z);

				// 효과 회전 잡기
				effectAsset.transform.localRotation = Quaternion.identity;

				// 효과 크기 잡기
				effectAsset.transform.localScale = new Vector3(0.8f, 0.6f, 0.0f);
			}
		}
	}
}
