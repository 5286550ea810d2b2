/*
 * Plays the hero-compose cut-scene. StartDirectHeroMix spawns the compose effect, stops the UI
 * music, switches to the cut-scene view and requests the hero model bundle. The effect's create
 * callback starts a tint that UpdateForm eases toward orange each frame. The effect's animation
 * event calls AnimationEventFunc, which ends the tint, spawns the star aura (starting a 3 s close
 * timer) and plays a victory clip whose length times the return to idle. When the close timer runs
 * out, BtnClick_BG removes the model, stars and effect and restores the lobby view and music; a
 * tap before then jumps the compose animation ahead instead.
 */
using UnityEngine;
using static MelreLix.TimesUtility;
using MelreLix;

public class UICutScene_HeroMix : UIForm
{
	UITexture _uiTextureBG;
	UIButton _btnBG;

	int _i32CharKind;
	GameObject _goCharacter3DModel;
	Transform _viewportTopLeft;
	Transform _viewportBottomRight;
	GameObject _goTicketEffect;

	Transform _starParent;
	/// <summary>
	/// _tStartDirect, _tTimeToCloseDlg and _tComposeEffect are given 1.5 s, 3 s and 6.5 s in
	/// BindUIControls.
	/// </summary>
	CDelayTime _tStartDirect = new CDelayTime();
	CDelayTime _tTimeToCloseDlg = new CDelayTime();
	/// <summary>
	/// Set only when the close timer expires; it makes BtnClick_BG tear the scene down.
	/// </summary>
	bool _bDirectEnd = false;

	CDelayTime _tComposeEffect = new CDelayTime();
	/// <summary>
	/// Running tint colour, eased toward orange in UpdateForm and reset to black by
	/// AnimationEventFunc.
	/// </summary>
	Color _color;
	CDelayTime _tAniTime = new CDelayTime();
	/// <summary>
	/// Animator of the compose effect, used by the skip branch of BtnClick_BG.
	/// </summary>
	Animator _animator;
	/// <summary>
	/// Set once the compose animation has been skipped or its event has fired, so a second skip
	/// does nothing.
	/// </summary>
	bool _bSkip = false;

	public override void BindUIControls()
	{
		BindControl (ref _uiTextureBG, "Texture");
		BindControl (ref _btnBG, "Btn_BG");

		BindControl (ref _viewportTopLeft, "viewportTopLeft");
		BindControl (ref _viewportBottomRight, "viewportBottomRight");

		BindControl (ref _starParent, "Star");

		_tStartDirect.Set(1.5f);
		_tTimeToCloseDlg.Set(3.0f);
		_tComposeEffect.Set(6.5f);
		// The background button stays hidden until StartDirectHeroMix, so taps before the scene
		// starts do nothing.
		_btnBG.gameObject.SetActive(false);
	}
	
	public override void BindUIEvents()
	{
		BindEvent(_btnBG, BtnClick_BG);
	}

	public override void Init()
	{
		_LoadBGImage();
	}

	private void _LoadBGImage()
	{
		// The empty middle argument leaves the name as base path plus platform postfix plus
		// ".assetbundle".
		string strPath = MelreLix.StringBuilder.StringFormat("{0}{1}{2}.assetbundle",
		                                                     "bundle/ui_image/bg/texture_lobby_indoor_pubbg",
		                                                     "",
		                                                     TsPlatform.GetPlatformPostfix());
		
		// If no texture comes back, the UITexture keeps its current texture.
		Texture2D TextureBG = MelreLix.ScreenUtility.GetTextureAtFile(strPath, _uiTextureBG);
		if (null != TextureBG)
		{
			_uiTextureBG.mainTexture = TextureBG;
		}
	}

	public override void UpdateForm()
	{
		if(_tAniTime.CheckTime())
		{
			_tAniTime.Stop();

			//char animation
			Char_Define.eCharAnimationType charAniKind = Char_Define.eCharAnimationType.Stay1;

			NrTableCharInfo tableCharInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_i32CharKind);
			// Falls back to BStay1 when the character has no Stay1 clip; with no animation info,
			// Stay1 is kept.
			if(tableCharInfo._CharAniInfo != null && tableCharInfo._CharAniInfo.IsAnimation(ActorManager.Instance.GetCharAniType(charAniKind)) == false)
			{
				charAniKind = Char_Define.eCharAnimationType.BStay1;
			}
			string charAniType = ActorManager.Instance.GetCharAniType(charAniKind);
			if(_goCharacter3DModel != null)
			{
				Animator mAnimator = _goCharacter3DModel.GetComponent<Animator>();
				if(mAnimator != null)
				{
					mAnimator.CrossFade(charAniType, 0.1f, 0, 0f);
				}
			}
		}

		// While the compose timer plays, each frame moves the tint and power part of the way
		// toward orange and -0.5. At 60 fps (deltaTime ≈ 0.0167), the colour covers about 1.7% of
		// the remaining gap per frame and the power about 0.8%.
		if(_tComposeEffect.isPlay())
		{
			if( _goCharacter3DModel == null)
			{
				// Returning here also skips the close-timer check below for this frame.
				return;
			}

			Color tmpColor = ShaderUtility.NewHSV(255, 164, 0, 255);
			float tmpPowerValue = ShaderUtility.GetShaderPropertySelectPower_NoRightProbe( _goCharacter3DModel );
			tmpPowerValue = Mathf.Lerp(tmpPowerValue, -0.5f, Time.deltaTime / 2.0f);

			_color.r = Mathf.Lerp(_color.r, tmpColor.r, Time.deltaTime);
			_color.g = Mathf.Lerp(_color.g, tmpColor.g, Time.deltaTime);
			_color.b = Mathf.Lerp(_color.b, tmpColor.b, Time.deltaTime);

			ShaderUtility.SetShaderPropertySelectColor(_goCharacter3DModel, _color, tmpPowerValue, true);
		}

		// The close timer is started by LoadStarAuraEffect; when it expires, the scene tears
		// itself down through BtnClick_BG.
		if(_tTimeToCloseDlg.CheckTime())
		{
			_tTimeToCloseDlg.Stop();

			_bDirectEnd = true;
			BtnClick_BG();
		}
	}

	public void BtnClick_BG()
	{
		if( _bDirectEnd == true)
		{
			// Teardown is held back while the quest-complete display is shown; _bDirectEnd stays
			// true, so a later tap tries again.
			if (User.Instance.ShowQuestComplete() == true)
			{
				return;
			}
			_animator = null;
			_bSkip = true;
			_bDirectEnd = false;

			int count = _starParent.transform.childCount;
			// Destroy is deferred to the end of the frame, so the child count and indices stay
			// valid during the loop.
			for(int i=0; i < count; i++)
			{
				Transform tmpTransform = _starParent.transform.GetChild(i);
				UnityEngine.Object.Destroy(tmpTransform.gameObject);
			}

			if(_goCharacter3DModel != null)
			{
				UnityEngine.Object.Destroy(_goCharacter3DModel);
			}
			
			if(_goTicketEffect != null)
			{
				UnityEngine.Object.Destroy(_goTicketEffect);
			}

			_btnBG.gameObject.SetActive(false);

			NrAudioClipDownloaded.Play_UIBGM();

			foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby);
			TutorialManager.Instance.HideText(TutorialManager.eMessageType.Max);
		}
		else if(_animator != null)
		{
			// Before the end, a tap skips the compose animation once: the final tint is applied
			// and the clip jumps to 81.5% of its length.
			if(_bSkip)
			{
				return;
			}
			Color tmpColor = ShaderUtility.NewHSV(255, 164, 0, 255);
			ShaderUtility.SetShaderPropertySelectColor(_goCharacter3DModel, tmpColor, -0.5f);
			_animator.Play("fx_direct_herocompose", 0, 0.815f);
			_bSkip = true;
		}
	}

	public void AnimationEventFunc(GameObject go)
	{
		// Marks the compose phase as done, so later taps no longer skip.
		_bSkip = true;

		// Stops the orange ease and sets the model to black at power 0.5.
		_tComposeEffect.Stop();
		Color tmpColor = Color.black;
		_color = tmpColor;
		ShaderUtility.SetShaderPropertySelectColor(_goCharacter3DModel, _color, 0.5f, true);

		LoadStarAuraEffect();
		float time = 0f;
		NrTableCharInfo tableCharInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_i32CharKind);
		// Victory1 is used if the character has it, otherwise Attack1; that clip's length times
		// the return to idle in UpdateForm.
		string charAniType = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Victory1);
		if (!tableCharInfo._CharAniInfo.IsAnimation(charAniType))
		{
			charAniType = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Attack1);
		}
		time = tableCharInfo._CharAniInfo.AniTime(charAniType);
		_tAniTime.Set(time);
		_tAniTime.Play();

		Animator mAnimator = _goCharacter3DModel.GetComponent<Animator>();
		if(mAnimator != null)
		{
			mAnimator.Play(charAniType, 0, 0);
		}
	}

	public void StartDirectHeroMix(int kind)
	{
		_animator = null;
		_bSkip = false;

		_i32CharKind = kind;
		SFXEffect.BaseData baseEffectData = EffectUtility.MakeEffectBaseData(UIObject, "FX_DIRECT_HERO_COMPOSE");
		SFXEffect effect = EffectManager.Instance.CreateEffect( baseEffectData, MixHeroCallback );
		effect.transform.localScale = Vector3.one;

		NrAudioClipDownloaded.Stop_UIBGM();

		TurnOnEmployCamera();
		_LoadAsync();

		_tStartDirect.Play();
		// The background button becomes active here, so skip and teardown taps can reach
		// BtnClick_BG.
		_btnBG.gameObject.SetActive(true);
	}

	private void TurnOnEmployCamera()
	{
		foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_CutScene, _viewportTopLeft, _viewportBottomRight);
	}

	public void MixHeroCallback(SFXEffect sfxEffect)
	{
		_goTicketEffect = sfxEffect.gameObject;
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;
		sfxEffect.gameObject.layer = (int)TsLayer.UI;

		Vector3 tmpPos = sfxEffect.transform.localPosition;
		// Pushes the effect to local z -5 while x and y stay at zero.
		sfxEffect.transform.localPosition = new Vector3(tmpPos.x, tmpPos.y, -5);

		ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3024);

		EffectDirectAnimationEventFunction eventEffect = sfxEffect.gameObject.GetComponentInChildren<EffectDirectAnimationEventFunction>();
		if(eventEffect != null)
		{
			// AnimationEventFunc, the only place stars are spawned, is wired to the effect's
			// animation event here.
			eventEffect.InitFunc(AnimationEventFunc);
		}

		// Star effect is generated only in EventFunction.
		_tComposeEffect.Play();

		// The animator is captured for the skip in BtnClick_BG.
		_animator = sfxEffect.Root3DGameObject.GetComponentInChildren<Animator>();
	}

	public void LoadStarAuraEffect()
	{
		SFXEffect.BaseData baseEffectData = EffectUtility.MakeEffectBaseData(_starParent.gameObject, "FX_DIRECT_HERO_COMMON");
		SFXEffect effect = EffectManager.Instance.CreateEffect( baseEffectData, StarCallback );
		effect.transform.localScale = Vector3.one;

		// Starting the close timer here means the scene ends 3 s after the stars appear.
		_tTimeToCloseDlg.Play();
	}

	private void StarCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;

		// The stars render at queue 3025, one above the compose effect's 3024.
		ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.Root3DGameObject, 3025);
	}

	void _LoadAsync()
	{
		NrTableCharInfo tableCharInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_i32CharKind);
		if(tableCharInfo == null)
		{
			Debug.LogError("character info is null!!");
			return ;
		}
		
		// Loads the "_mobile" variant of the model with the leader platform suffix, a different
		// bundle name from the one the hire cut-scene builds.
		string strFullName = MelreLix.StringBuilder.StringFormat("{0}_mobile{1}.assetbundle",
		                                                         tableCharInfo.szModelpath,
		                                                         TsPlatform.GetPlatformfixByLeader());
		TsBundle.WWWItem tmpItem = TsBundle.Holder.TryGetOrCreateBundle(strFullName);
		tmpItem.SetCallback(_CompleteDownloadCallback, null);
		tmpItem.SetItemType(TsBundle.ItemType.USER_ASSETB);
		TsImmortal.bundleService.RequestDownloadCoroutine(tmpItem, default(TsBundle.DownGroup), true);
	}
	
	void _CompleteDownloadCallback(TsBundle.IDownloadedItem wItem, object obj)
	{
		// If the bundle cannot be accessed, nothing else happens and no model appears.
		if(wItem.canAccessAssetBundle)
		{
			if( _goCharacter3DModel != null)
			{
				GameObject.Destroy(_goCharacter3DModel);
			}
			
			_goCharacter3DModel = GameObject.Instantiate(wItem.mainAsset) as GameObject;
			if( _goCharacter3DModel != null)
			{
				//char animation
				Char_Define.eCharAnimationType charAniKind = Char_Define.eCharAnimationType.Stay1;

				NrTableCharInfo tableCharInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(_i32CharKind);
				if(tableCharInfo._CharAniInfo != null && tableCharInfo._CharAniInfo.IsAnimation(ActorManager.Instance.GetCharAniType(charAniKind)) == false)
				{
					charAniKind = Char_Define.eCharAnimationType.BStay1;
				}

				string charAniType = ActorManager.Instance.GetCharAniType(charAniKind);
				Animator mAnimator = _goCharacter3DModel.GetComponent<Animator>();
				if(mAnimator != null)
				{
					mAnimator.Play(charAniType, 0, 0);
				}

				// The model is instantiated without a parent, so this local position is its world
				// position; it is then turned 180° about Y.
				_goCharacter3DModel.transform.localPosition = new Vector3( -5.0f, -6.2f, 7.2f );
				_goCharacter3DModel.transform.Rotate(0, 180, 0);
				
				if(TsPlatform.IsEditor)
				{
					ShaderUtility.SetShaderSetting<Renderer>(_goCharacter3DModel);
				}
			}
			else
			{
				Debug.LogError("_root3DGameObject is null");
			}
		}
	}
}
