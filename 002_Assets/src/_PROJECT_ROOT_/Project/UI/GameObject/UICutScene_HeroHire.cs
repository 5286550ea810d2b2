/*
 * Plays the cut-scene shown when a hero is hired. StartDirectHeroHire turns off the main camera,
 * closes or hides lobby panels it will later restore, attaches two hero-get effects and requests
 * the hero model bundle. When the download lands, the model is placed at a fixed point. After 0.2
 * s it plays Victory1 while _tAniTime counts that clip's length, and UpdateForm then shows the
 * hero's line in the HeroTalkBox and drops to Stay1. Only after that, or after a failed load, does
 * a background tap or close request start a view-transition effect; its animation event tears the
 * scene down and restores the lobby, and its removal closes the form.
 */
using UnityEngine;
using static MelreLix.TimesUtility;
using MelreLix;

public class UICutScene_HeroHire : UIForm
{
	UIButton _btnBG;
	UILabel _labelName;

	Transform _viewportTopLeft;
	Transform _viewportBottomRight;

	GameObject _goCharacter3DModel;
	SFXEffect _fxHeroGet_Back;
	SFXEffect _fxHeroGet_Front;
	Animator _charAnimator;

	/// <summary>
	/// Set in StartDirectHeroHire when the lobby user-info form or the title panel was visible, so
	/// _AnimationEventFunc_View can reopen or reshow exactly those.
	/// </summary>
	bool _isOpenUserInfo;
	bool _isOpenTatle;

	/// <summary>
	/// Counts the length of the hero's Victory1 clip; it is started in _CharAnimation and polled
	/// every frame by UpdateForm.
	/// </summary>
	CDelayTime _tAniTime = new CDelayTime();
	int _i32CharKind;

	/// <summary>
	/// Gate for leaving the scene: true once the victory clip has finished or the model failed to
	/// load. Btn_BG sets it back to false, so repeated taps start only one transition.
	/// </summary>
	bool _isAnimationEnd;

	/// <summary>
	/// Camera.main as captured and deactivated at start; _AnimationEventFunc_View reactivates and
	/// releases it.
	/// </summary>
	Camera _mainCamera = null;

	public override void BindUIControls()
	{
		BindControl (ref _btnBG, "Btn_BG");
		BindControl (ref _labelName, "Label_Name");

		BindControl (ref _viewportTopLeft, "viewportTopLeft");
		BindControl (ref _viewportBottomRight, "viewportBottomRight");
	}
	
	public override void BindUIEvents()
	{
		BindEvent (_btnBG, Btn_BG);
	}

	public override void UpdateForm()
	{
		// Fires once: stopping the timer straight away keeps later frames from reopening the
		// message box.
		if(_tAniTime.CheckTime())
		{
			_tAniTime.Stop();
			_isAnimationEnd = true;

			// The dialog line is found in two steps: char kind to hero code key, then key to hero
			// list row, whose text type and key give the shown string.
			string charKey = foundation.NrTSingleton<TableCharInfo>.Instance.Get_HeroCodeTypeByKind(_i32CharKind);
			NrTableHeroList heroData = foundation.NrTSingleton<TableHeroList>.Instance.Get(charKey);
			string chatText = foundation.NrTSingleton<TableText>.Instance.GetText(heroData.Text_type_name, heroData.Text_key_name);

			UIHeroMessageBox messageBox = UIFormManager.Instance.OpenUIForm<UIHeroMessageBox>("HeroTalkBox");
			messageBox.SetMessage(chatText, string.Empty, TutorialManager.eMessageType.Right, _i32CharKind);
			messageBox.EnableBG(true);

			// After the victory clip, blends over 0.1 s into the Stay1 clip.
			string charAniType_Fail = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Stay1);
			_charAnimator.CrossFade(charAniType_Fail, 0.1f);
		}
	}

	public override void CallbackClose()
	{
		// Clears Closing and, only after the animation has ended, sends the close request down the
		// same exit path as a background tap; before that the request is dropped.
		Closing = false;

		if( _isAnimationEnd == true)
		{
			Btn_BG();
		}
		else
		{
			return;
		}
	}

	#region UIButtonMessage_Function
	public void Btn_BG()
	{
		if(_isAnimationEnd == true)
		{
			_isAnimationEnd = false;

			// Exit transition effect: its create callback places it, and its delete callback
			// closes this form.
			SFXEffect.BaseData baseEffectData = EffectUtility.MakeEffectBaseData(UIObject, "FX_UI_VIEWTRANSITION");
			SFXEffect effect = EffectManager.Instance.CreateEffect( baseEffectData, _ViewTransitionEffectCallback, _ViewTransitionEffectCallback_Del );
			effect.transform.localScale = Vector3.one;
		}
	}

	private void _ViewTransitionEffectCallback(SFXEffect sfxEffect)
	{
		// Parents the effect under its base-data parent, resets scale and position, and sets its
		// layers and render queue 3105.
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;
		sfxEffect.gameObject.layer = (int)TsLayer.VIEW_UI;
		ScreenUtility.ChangeLayerWithAllChildren(sfxEffect.transform, (int)TsLayer.EventUI);

		ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3105);

		// The teardown is tied to the effect's animation event rather than being done in this
		// callback.
		EffectDirectAnimationEventFunction eventEffect = sfxEffect.gameObject.GetComponentInChildren<EffectDirectAnimationEventFunction>();
		if(eventEffect != null)
		{
			eventEffect.InitFunc(_AnimationEventFunc_View);
		}
		
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "SCENE-CHANGE", "LEAVES", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	private void _AnimationEventFunc_View(EffectDirectAnimationEventFunction.EventType eventType)
	{
		// Switches back to the lobby view with the view camera at depth 2, down from the 3 set for
		// the cut-scene in _CompleteDownloadCallback.
		foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.depth = 2.0f;
		foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby);
		
		UIHeroMessageBox messageBox = UIFormManager.Instance.GetUIForm<UIHeroMessageBox>("HeroTalkBox");
		messageBox.HideMessage(TutorialManager.eMessageType.Max);

		// Destroys the model and both hero-get effects and nulls their fields, so a later
		// StartDirectHeroHire starts with none left over.
		if(_goCharacter3DModel != null)
		{
			GameObject.Destroy(_goCharacter3DModel);
		}
		_goCharacter3DModel = null;
		
		if(_fxHeroGet_Back != null)
		{
			GameObject.Destroy(_fxHeroGet_Back.gameObject);
		}
		_fxHeroGet_Back = null;
		
		if(_fxHeroGet_Front != null)
		{
			GameObject.Destroy(_fxHeroGet_Front.gameObject);
		}
		_fxHeroGet_Front = null;

		_charAnimator = null;
		
		// Restores only the panels that StartDirectHeroHire closed or hid.
		if(true == _isOpenUserInfo)
		{
			UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo");
		}
		
		if(true == _isOpenTatle)
		{
			UIFormManager.Instance.ShowUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
		}

		// Undoes the listener move made in StartDirectHeroHire.
		if(TsAudioManager.Instance.CurrentAudioListener != null)
		{
			TsAudioManager.Instance.CurrentAudioListener.transform.localPosition = Vector3.zero;
		}

		if (null != _mainCamera)
		{
			_mainCamera.gameObject.SetActive(true);
		}
		_mainCamera = null;
	}

	private void _ViewTransitionEffectCallback_Del()
	{
		// Runs when the transition effect is removed: unblocks the battle pause popup if one
		// exists, reactivates the map character, then closes this form.
		UIBattle_Pause _Pause = UIFormManager.Instance.FindUIForm<UIBattle_Pause>("Pause_Popup");
		if( _Pause != null)
		{
			_Pause.BlockBattlePause(false);
		}
		
		if( null != User.Instance.Map_Char)
		{
			User.Instance.Map_Char.SetActive(true);
		}

		Close();
	}
	#endregion
	
	public void StartDirectHeroHire(int i32CharKind)
	{
		// The main camera is switched off for the cut-scene, and the reference is kept so it can
		// be turned back on.
		_mainCamera = Camera.main;
		if (null != _mainCamera)
		{
			_mainCamera.gameObject.SetActive(false);
		}
		LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Char_View);
		_isAnimationEnd = false;
		_i32CharKind = i32CharKind;
		// The model download is asynchronous, so the rest of the setup goes on while it loads.
		_Load3DModel();

		SFXEffect.BaseData baseEffectData = null;
		// A pooled effect is reused when one exists: it is re-parented to this form's UIObject and
		// its callback is called directly. Otherwise CreateEffect is given the callback.
		SFXEffect effect = EffectManager.Instance.GetEffectPool("FX_DIRECT_HERO_GET_BACK");
		if (effect == null)
		{
			baseEffectData = EffectUtility.MakeEffectBaseData(UIObject, "FX_DIRECT_HERO_GET_BACK");
			effect = EffectManager.Instance.CreateEffect( baseEffectData, _HeroGetEffectCallback_Back );
			effect.transform.localScale = Vector3.one;
		}
		else
		{
			baseEffectData = effect.baseData;
			baseEffectData.ParentGameObject = UIObject;
			_HeroGetEffectCallback_Back( effect );
		}

		effect = EffectManager.Instance.GetEffectPool("FX_DIRECT_HERO_GET_FRONT");
		if (effect == null)
		{
			baseEffectData = EffectUtility.MakeEffectBaseData(UIObject, "FX_DIRECT_HERO_GET_FRONT");
			effect = EffectManager.Instance.CreateEffect( baseEffectData, _HeroGetEffectCallback_FRONT );
		}
		else
		{
			baseEffectData = effect.baseData;
			baseEffectData.ParentGameObject = UIObject;
			_HeroGetEffectCallback_FRONT(effect);
		}

		if(TsAudioManager.Instance.CurrentAudioListener != null)
		{
			// This is the same point where _CompleteDownloadCallback puts the hero model.
			TsAudioManager.Instance.CurrentAudioListener.transform.position = new Vector3(48.691f, 36.37f, -122.6f);
		}

		// The cut-scene view is framed by the two viewport corner transforms.
		foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_CutScene, _viewportTopLeft, _viewportBottomRight);

		// Active lobby panels are closed or hidden, and that is remembered in _isOpenUserInfo and
		// _isOpenTatle.
		UILobbyUserInfo uiLobbyUserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
		if(uiLobbyUserInfo != null && uiLobbyUserInfo.gameObject.activeInHierarchy == true)
		{
			_isOpenUserInfo = true;
			UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");
		}
		
		UIPanelTitle uiPanelTitle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
		if(uiPanelTitle != null && uiPanelTitle.gameObject.activeInHierarchy == true)
		{
			_isOpenTatle = true;
			UIFormManager.Instance.HideUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
		}
	}

	private void _HeroGetEffectCallback_FRONT(SFXEffect sfxEffect)
	{
		_fxHeroGet_Front = sfxEffect;

		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;

		// The name label starts transparent; _LabelFadeIn fills it in and shows it 0.3 s later.
		_labelName.color = new Color(_labelName.color.r, _labelName.color.g, _labelName.color.b, 0);
		Invoke("_LabelFadeIn", 0.3f);
	}

	private void _HeroGetEffectCallback_Back(SFXEffect sfxEffect)
	{
		_fxHeroGet_Back = sfxEffect;

		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
	}

	private void _LabelFadeIn()
	{
		_labelName.text = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_i32CharKind).strName;
		_labelName.color = new Color(_labelName.color.r, _labelName.color.g, _labelName.color.b, 1);
		// The label stays fully visible through the 1.2 s delay, then fades to alpha 0 over 1 s
		// (about 2.2 s in all), following Time.timeScale. _CallWhenFinished then clears the text.
		TweenAlpha tmpLabelFade = TweenAlpha.Begin(_labelName.gameObject, 1.0f, 0.0f);
		tmpLabelFade.delay = 1.2f;
		tmpLabelFade.ignoreTimeScale = false;
		tmpLabelFade.callWhenFinished = "_CallWhenFinished";
		tmpLabelFade.eventReceiver = gameObject;
	}

	private void _CallWhenFinished()
	{
		_labelName.text = string.Empty;
	}

	void _Load3DModel()
	{
		NrTableCharInfo charData = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_i32CharKind);
		// With no table row, no download is requested and _CompleteDownloadCallback never runs.
		if (charData == null)
		{
			return;
		}
		string strFullName = MelreLix.StringBuilder.StringFormat("{0}{1}.assetbundle", charData.szModelpath, TsPlatform.GetPlatformfix());
		TsBundle.WWWItem tmpItem = TsBundle.Holder.TryGetOrCreateBundle(strFullName);
		tmpItem.SetCallback(_CompleteDownloadCallback, null);
		tmpItem.SetItemType(TsBundle.ItemType.USER_ASSETB);
		TsImmortal.bundleService.RequestDownloadCoroutine(tmpItem, default(TsBundle.DownGroup), true);
	}

	void _CharAnimation()
	{
		string charAniType = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Victory1);
		_charAnimator = _goCharacter3DModel.GetComponent<Animator>();
		_charAnimator.Play(charAniType, 0, 0);

		// Without a table row the time stays 0, so the timer is set to 0 s.
		float time = 0;
		NrTableCharInfo tmpCharData = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_i32CharKind);
		if(tmpCharData != null)
		{
			time = tmpCharData._CharAniInfo.AniTime(charAniType);
		}
		_tAniTime.Set(time);
		_tAniTime.Play();
	}

	void _CompleteDownloadCallback(TsBundle.IDownloadedItem wItem, object obj)
	{
		// The view camera is enabled and placed before the bundle is checked, so it is switched on
		// even when loading fails.
		foundation.NrTSingleton<ViewUIManager>.Instance.SetEnable_Camera(true);
		foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform.localPosition = new Vector3( 19349.0f, 15334.0f, -46194.01f );
		foundation.NrTSingleton<ViewUIManager>.Instance.ViewCamera.depth = 3.0f;

		if(wItem.canAccessAssetBundle)
		{
			// Any earlier model is destroyed so that only one is live.
			if( _goCharacter3DModel != null)
			{
				GameObject.Destroy(_goCharacter3DModel);
			}
			
			_goCharacter3DModel = GameObject.Instantiate(wItem.mainAsset) as GameObject;
			if( _goCharacter3DModel != null)
			{
				_goCharacter3DModel.transform.Rotate(0, 180, 0);
				_goCharacter3DModel.transform.position = new Vector3(48.691f, 36.37f, -122.6f);
				
				// The victory clip starts 0.2 s after the model is placed.
				Invoke("_CharAnimation", 0.2f);

				if(TsPlatform.IsEditor)
				{
					ShaderUtility.SetShaderSetting<Renderer>(_goCharacter3DModel);
				}
			}
			else
			{
				// On either failure path the scene is unlocked for exit, but no victory clip or
				// message box follows.
				Debug.LogError("_root3DGameObject is null");
				_isAnimationEnd = true;
			}
		}
		else
		{
			Debug.LogError("Hero model bundle could not be loaded");
			_isAnimationEnd = true;
		}
	}
}
