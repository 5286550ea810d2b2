/*
 * Plays a hero-recruit cutscene over a pub background. StartDirectHeroGet stores the hero's kind
 * and grade, spawns the ticket effect, and downloads both the new model and an optional earlier
 * model. The earlier model is shown idle and, after 3 seconds, is tinted gradually toward a warm
 * color. The ticket animation's event then hides it and, after short Invoke delays, shows the new
 * model playing a victory or attack clip, adds star effects and finally opens the hero's speech
 * box. UpdateForm polls the CDelayTime timers each frame to move through these stages, and Btn_BG
 * either jumps the ticket animation ahead or, once the speech box is up, tears everything down.
 */
using static MelreLix.TimesUtility;
using foundation;
using System;
using TsBundle;
using UnityEngine;

public class UICutScene_HeroEmploy : UIForm
{
	#region private member

    private UITexture                   _uiTextureBG;				//Background Image
    private UIButton                    _btnBG;						//Direct End Button
	
    /// <summary>
    /// Runs for the length of the new model's victory or attack clip; when it expires, UpdateForm
    /// cross-fades the model to an idle clip.
    /// </summary>
    private readonly CDelayTime         _tAniTime = new CDelayTime();			//Play fx_direct_heroget, Character Animation Sync Delay Time
    private readonly CDelayTime	        _tStartDirect = new CDelayTime();		//Play fx_direct_heroget, Start Sync Delay Time
    /// <summary>
    /// Started when the stars appear; when it expires, the speech box opens and the next button
    /// press ends the scene.
    /// </summary>
    private readonly CDelayTime         _tHeroText = new CDelayTime();			//Play fx_direct_heroget, Text Delay Time
    /// <summary>
    /// While this timer is playing, UpdateForm tints the earlier model each frame.
    /// AnimationEventFunc stops it.
    /// </summary>
    private readonly CDelayTime         _tEmployEffect = new CDelayTime();		//Play fx_direct_heroget, Employ Effect
	
    //Texture Color
    private Color                       _color = Color.black;
	
    /// <summary>
    /// A value of 0 or below means there is no earlier model, so no second download and no tint
    /// take place.
    /// </summary>
    private int                         _i32BeforeCharKind;						//Before Applied Character Model Kind
    private int                         _i32CharKind;							//Character Model Kind
    /// <summary>
    /// Taken from the grade byte. Ranks 1 to 4 choose which star animation StarCallback plays.
    /// </summary>
    private int                         _i32CharRank;							//Character Model Rank
    private GameObject                  _goCharacter3DModel;					//Current Character 3D Model
    private GameObject                  _goCharacter3DModelBefore;				//Before Applied Character 3D Model

    private Transform                   _viewportTopLeft;						//3DModel Viewport Left Top Transform
    private Transform                   _viewportBottomRight;					//3DModel Viewport Right Bottom Transform

    /// <summary>
    /// Captured in GetHeroCallback so that Btn_BG can destroy it at the end.
    /// </summary>
    private GameObject                  _goTicketEffect;						//Current Ticket Effect
	
    private Transform                   _starParent;				            //Star Rank
    /// <summary>
    /// Set once the speech box has opened. It switches Btn_BG from skipping the animation to ending
    /// the scene, and CallbackClose uses it to decide whether to run that teardown.
    /// </summary>
    private bool                        _bDirectEnd;						    //Skip Direct
    /// <summary>
    /// Set by SetLoadStartEffect. When UpdateForm's clip timer fires, it checks this flag so that
    /// the stars and the text timer are not started a second time.
    /// </summary>
    private bool                        _bCheckAnimaionEvent;					//Animation Event Check
	
    #region eEnterPath - enum
    public enum eEnterPath
    {
        ePub,
        eInven,
    }
    /// <summary>
    /// ePub makes the teardown resume the UI background music. eInven does nothing extra.
    /// </summary>
    private eEnterPath _eEnterPath = eEnterPath.ePub;
    #endregion
    #endregion

    #region Bind UI Controls
    public override void BindUIControls()
	{
		BindControl<UIButton>(ref _btnBG, "Btn_BG");								//Skip
		BindControl<UITexture>(ref _uiTextureBG, "Texture");						//Background Image
		
		BindControl<Transform>(ref _viewportTopLeft, "viewportTopLeft");			//Viewport TopLeft Transform
		BindControl<Transform>(ref _viewportBottomRight, "viewportBottomRight");	//Viewport RightBottom Transform
		
        BindControl<Transform>(ref _starParent, "Star");			                //Star Parent Transform
		
		// The values in seconds are read later by Play(). The text appears 1.2 seconds after the
		// stars.
		_tStartDirect.Set(1.5f);													//Start End Wait Time Tweak
		_tHeroText.Set(1.2f);														//Start End Wait Time Tweak
		_tEmployEffect.Set(5.0f);													//Employ Effect Time
		
		// Stays hidden until StartDirectHeroGet, so the scene cannot be skipped or ended before it
		// starts.
		_btnBG.gameObject.SetActive(false);											//Skip Button Inactive in Start
	}
	#endregion

	#region BindUIEvents
	public override void BindUIEvents()
	{
		BindEvent(_btnBG, Btn_BG);
	}
	#endregion

	#region Init
	public override void Init()
	{
		_LoadBGImage();
	}
	#endregion

	#region Close Func
	public override void Close()
	{
		base.Close();
		// Runs after the base close, so the quest-complete display comes after the cutscene.
		User.Instance.ShowQuestComplete();
	}
	#endregion
	
	#region Load Background Image
	private void _LoadBGImage()
	{
		// The path is the bundle folder plus a fixed texture name plus the current platform's
		// postfix. When the texture is not found, the existing texture is kept.
		var szBGPath = MelreLix.StringBuilder.StringFormat("{0}texture_lobby_indoor_pubbg{1}.assetbundle", "bundle/ui_image/bg/", TsPlatform.GetPlatformPostfix());
		var tempTexture = MelreLix.ScreenUtility.GetTextureAtFile(szBGPath, _uiTextureBG, null);
		if (tempTexture != null)
		{
			_uiTextureBG.mainTexture = tempTexture;
		}
	}
	#endregion

	#region MainProcess
	public override void UpdateForm()
	{
		// While the form is hidden, every timer check is skipped, so no stage can advance.
		if (Visible == false)
			return;

		// Stopped straight away so that this block runs only once per Play.
		if (_tAniTime.CheckTime())
		{
            _tAniTime.Stop();
			
			// This branch normally does not run, because SetLoadStartEffect has already set the
			// flag. It only starts the stars and text when that step has not happened.
			if (_bCheckAnimaionEvent == false)
			{
				LoadStarEffect();
				
				_tHeroText.Play();
			}

			var AnimationType = Char_Define.eCharAnimationType.Stay1;
			var charKind = TableCharInfo.Instance.Get(_i32CharKind).charKey;
			var charinfo = TableCharAniInfo.Instance.Get(charKind);
			// Uses Stay1 as the idle clip unless the character's animation table lacks it, in
			// which case BStay1 is used. When there is no table, Stay1 is kept.
			if (charinfo != null && !charinfo.IsAnimation(ActorManager.Instance.GetCharAniType(AnimationType)))
			{
				AnimationType = Char_Define.eCharAnimationType.BStay1;
			}

			var szFuture = ActorManager.Instance.GetCharAniType(AnimationType);
			if (_goCharacter3DModel != null)
			{
				Animator animator = _goCharacter3DModel.GetComponent<Animator>();
				if (animator != null)
				{
					// A 0.1-second cross-fade on layer 0 from the finished victory or attack clip
					// into the idle clip.
					animator.CrossFade(szFuture, 0.1f, 0, 0f);
				}
			}
		}

		if (_tHeroText.CheckTime())
		{
			_tHeroText.Stop();
			
			var key = TableCharInfo.Instance.Get_HeroCodeTypeByKind(_i32CharKind);
			var table = TableHeroList.Instance.Get(key);
			var message = TableText.Instance.GetText(table.Text_type_name, table.Text_key_name);
			
			var dialog = UIFormManager.Instance.OpenUIForm<UIHeroMessageBox>("HeroTalkBox",TsLoadRequest.LoadType.None, "UI Root (2D)");
			// Shows the hero's name text from TableHeroList on the right side. The portrait uses
			// the new character kind.
			dialog.SetMessage(message, string.Empty, TutorialManager.eMessageType.Right, _i32CharKind, Char_Define.ePortraitExpression.none, null,false);

			_bDirectEnd = true;
		}
		
		// Lerps toward the target by the fraction deltaTime/2 of the remaining distance each
		// frame. At 60 fps that is about 0.83%, so the color eases in and slows as it nears the
		// target. The shader power is read back each frame and eased toward -0.5 at half that
		// rate.
		if (_tEmployEffect.isPlay())
		{
			// This return is safe only because this block is the last one in UpdateForm. Without
			// an earlier model there is nothing to tint.
			if (_goCharacter3DModelBefore == null)
				return;
			
			var temp = MelreLix.ShaderUtility.NewHSV(255, 234, 197, 255);
			var power = MelreLix.ShaderUtility.GetShaderPropertySelectPower_NoRightProbe(_goCharacter3DModelBefore);
			
			power = Mathf.Lerp(power, -0.5f, Time.deltaTime / 4f);
			_color.r = Mathf.Lerp(_color.r, temp.r, Time.deltaTime / 2f);
			_color.g = Mathf.Lerp(_color.g, temp.g, Time.deltaTime / 2f);
			_color.b = Mathf.Lerp(_color.b, temp.b, Time.deltaTime / 2f);
			MelreLix.ShaderUtility.SetShaderPropertySelectColor_NoRightProbe(_goCharacter3DModelBefore, _color, power, 1f);
		}
	}
	#endregion

	#region Btn_BG
	public void Btn_BG()
	{
        // The teardown branch runs only after the speech box has opened. Before that, a press only
        // fast-forwards the ticket animation.
        if (_bDirectEnd)
        {
			_bDirectEnd = false;
			// Clearing the animator and setting the skip flag stops any later press from replaying
			// the ticket animation.
			_animator = null;
			_bSkip = true;
			_bCheckAnimaionEvent = false;
			
			var starCount = _starParent.transform.childCount;
			// Object.Destroy takes effect at the end of the frame, so childCount and the child
			// indices stay valid while the loop runs.
			for (int count = 0; count < starCount; count++)
			{
				var star = _starParent.transform.GetChild(count);
				UnityEngine.Object.Destroy(star.gameObject);
			}
			if (_goTicketEffect != null)
			{
				UnityEngine.Object.Destroy(_goTicketEffect);
			}
			
			_btnBG.gameObject.SetActive(false);

			if (_eEnterPath == eEnterPath.ePub)
			{
				NrAudioClipDownloaded.Play_UIBGM();
			}
			else if (_eEnterPath == eEnterPath.eInven)
			{
			}

			if (_goCharacter3DModel != null)
			{
				UnityEngine.Object.Destroy(_goCharacter3DModel);
			}
			if (_goCharacter3DModelBefore != null)
			{
				UnityEngine.Object.Destroy(_goCharacter3DModelBefore);
			}

			// Passing null viewport corners switches the hero-unlock view off, undoing the setup
			// done in SetLoad3DModel.
			ViewUIManager.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_HeroUnlock, null, null);
			var messageBox = UIFormManager.Instance.GetUIForm<UIHeroMessageBox>("HeroTalkBox", "UI Root (2D)", TsLoadRequest.LoadType.None);
			messageBox.HideMessage(TutorialManager.eMessageType.Max, false);
			
			_tAniTime.Stop();
			_tStartDirect.Stop();
			_tHeroText.Stop();
			
			// Moves the audio listener back under the lobby character with zero local pose,
			// undoing the move to the view UI made in StartDirectHeroGet.
			var lobbyActor = ActorManager.Instance.GetActor(User.Instance.LobbyCharacterUnique);
			if (lobbyActor != null && TsAudioManager.Instance.CurrentAudioListener != null)
			{
				TsAudioManager.Instance.CurrentAudioListener.transform.parent = lobbyActor.transform;
				TsAudioManager.Instance.CurrentAudioListener.transform.localPosition = Vector3.zero;
				TsAudioManager.Instance.CurrentAudioListener.transform.localRotation = Quaternion.identity;
			}

			User.Instance.UseTicket = false;
        }
		else
		{
			// Jumps the ticket animation on layer 0 to normalized time 0.7451. This happens only
			// once, only after GetHeroCallback has found the animator, and not while an event is
			// active. The ticket's animation event also sets _bSkip, so a press after that event
			// does nothing here.
			if (!EventManager.Instance.IsEventActive && _animator != null && !_bSkip)
            {
                _animator.Play("fx_direct_heroget", 0, 0.7451f);
                _bSkip = true;
            }
		}
	}
	#endregion

	#region Animation Event
	/// <summary>
	/// Registered in GetHeroCallback and called from the ticket effect's animation event. The
	/// 0.25-second and 0.3-second Invokes show the new model first and then start the stars and the
	/// text timer.
	/// </summary>
	public void AnimationEventFunc(GameObject go)
	{
		_bSkip = true;
		
		_tEmployEffect.Stop();
		_color = Color.black;
		
		if (_goCharacter3DModelBefore != null)
		{
			_goCharacter3DModelBefore.gameObject.SetActive(false);
		}
		// Invoke looks up the method by name, so renaming SetLoad3DModel breaks this call
		// silently.
		Invoke("SetLoad3DModel", 0.25f);
		
		LoadStarAuraEffect();
		Invoke("SetLoadStartEffect", 0.3f);
	}
    #endregion

    #region Load 3DModel
	public void SetLoad3DModel()
    {
        if (_goCharacter3DModel != null)
        {
            _goCharacter3DModel.gameObject.SetActive(true);
        }
		
        // Gives the view camera the on-screen rectangle between the two bound corner transforms.
        ViewUIManager.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_HeroUnlock, _viewportTopLeft, _viewportBottomRight);

        //Set Animation Sync Time
        float afTime = 0f;
        var tableCharInfo = TableCharInfo.Instance.Get(_i32CharKind);
        var szFuture = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Victory1);
        // Plays Victory1 when the character has it, otherwise Attack1. The timer is set to that
        // clip's length, so UpdateForm switches to idle exactly when the clip ends.
        if (!tableCharInfo._CharAniInfo.IsAnimation(szFuture))
        {
            szFuture = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Attack1);
        }
        afTime = tableCharInfo._CharAniInfo.AniTime(szFuture);

        _tAniTime.Set(afTime);
        _tAniTime.Play();

        var tempAnimator = _goCharacter3DModel.GetComponent<Animator>();
        if (tempAnimator != null)
        {
            tempAnimator.Play(szFuture, 0, 0f);
        }
    }

    public void SetLoadStartEffect()
    {
		LoadStarEffect();
        // Together with the star effect, this starts the 1.2-second countdown to the speech box.
        _tHeroText.Play();
        _bCheckAnimaionEvent = true;
    }
    #endregion

    #region Start Effect (Ticket)
    private Animator        _animator;						    //fx_direct_heroget Animator
    private bool            _bSkip;						        //fx_direct_heroget Until End Play

	public void StartDirectHeroGet(
	    short iHeroUnique, 
	    byte iGrade, 
	    int kind,
		int beforeCharKind,
	    eEnterPath enterPath = eEnterPath.ePub
	    )
	{
        // Resets the skip state, because the animator is captured again only when the ticket
        // effect's load callback runs.
        _animator = null;
        _bSkip = false;

		_i32BeforeCharKind = beforeCharKind;
		_i32CharKind = kind;
		_i32CharRank = iGrade;
		
		_eEnterPath = enterPath;

        // UI music stops here and resumes at teardown only when entering from the pub.
        NrAudioClipDownloaded.Stop_UIBGM();
		
		var baseData = EffectUtility.MakeEffectBaseData(UIObject, "FX_DIRECT_HERO_GET");
        var sfxEffect = EffectManager.Instance.CreateEffect(baseData, GetHeroCallback);
        sfxEffect.transform.localScale = Vector3.one;
		
		_LoadAsync();

        // The tint of the earlier model starts 3 seconds into the ticket effect.
        Invoke("StartEmployEffect", 3.0f);
		
		_btnBG.gameObject.SetActive(true);
		
		
		if (ViewUIManager.Instance.ViewCamera != null && TsAudioManager.Instance.CurrentAudioListener != null)
		{
			// Moves the audio listener under the view UI object with zero local pose while the
			// cutscene plays.
			TsAudioManager.Instance.CurrentAudioListener.transform.parent = ViewUIManager.Instance.UIObject.transform;
			TsAudioManager.Instance.CurrentAudioListener.transform.localRotation = Quaternion.identity;
			TsAudioManager.Instance.CurrentAudioListener.transform.localPosition = Vector3.zero;
		}
		
		
	}
	
    public void StartEmployEffect()
    {
        _tEmployEffect.Play();
    }
    #endregion

    #region Load Star Aura Effect

    public void LoadStarAuraEffect()
    {
        var baseData = EffectUtility.MakeEffectBaseData(_starParent.gameObject, "FX_DIRECT_HERO_COMMON");
        var sfxEffect = EffectManager.Instance.CreateEffect(baseData, AuraEffectCallback);
        sfxEffect.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Attaches the aura under the star parent at the world origin and draws it with render queue
    /// 4006. That is after the ticket effect (4005) and before the stars (4007).
    /// </summary>
    private void AuraEffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = Vector3.zero;
        sfxEffect.transform.position = Vector3.zero;
        NGUITools.SetActive(sfxEffect.gameObject, true);
		
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.Root3DGameObject, 4006);
    }

    #endregion

    #region Start Effect (Ticket) Load Callback
    /// <summary>
    /// Called when the ticket effect has loaded. It places the effect under the form's UI object on
    /// the UI layer, hooks the animation event that triggers the model swap, and captures the
    /// animator that Btn_BG uses for skipping.
    /// </summary>
    public void GetHeroCallback(SFXEffect sfxEffect)
	{
	    _goTicketEffect = sfxEffect.gameObject;
	    sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
	    sfxEffect.transform.localScale = Vector3.one;
	    sfxEffect.transform.localPosition = Vector3.zero;
	    sfxEffect.transform.position = Vector3.zero;
		sfxEffect.gameObject.layer = (int)TsLayer.UI;
		
		//Ticket Effect Position
		var position = sfxEffect.transform.localPosition;
		// Keeps x and y but moves the effect to local z of -5.
		sfxEffect.transform.localPosition = new Vector3(position.x , position.y , -5.0f);
		
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 4005);

        //AnimationEvent
        var eventFunction = sfxEffect.gameObject.GetComponentInChildren<EffectDirectAnimationEventFunction>();

        if (eventFunction != null)
        {
            eventFunction.InitFunc(AnimationEventFunc);
        }
		
		//Play Button Animation
		_animator = sfxEffect.Root3DGameObject.GetComponentInChildren<Animator>();
    }
    #endregion

    #region Start Effect (Star)
    public void LoadStarEffect()
    {
        var baseData = EffectUtility.MakeEffectBaseData(_starParent.gameObject, "FX_TWINKLE_STAR");
        var sfxEffect = EffectManager.Instance.CreateEffect(baseData, StarCallback);
        sfxEffect.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Places each star effect at a fixed offset under the star parent, with render queue 4007 so
    /// it draws over the aura and the ticket.
    /// </summary>
    private void StarCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = new Vector3(-481.2f, 13.6f, 0);
        NGUITools.SetActive(sfxEffect.gameObject, true);

        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 4007);

        var starStr = string.Empty;
        // Any rank other than 1 to 4 leaves the clip name empty.
        switch (_i32CharRank)
        {
            case 1:
                starStr = "fx_star01_start";
                break;
            case 2:
                starStr = "fx_star02_start";
                break;
            case 3:
                starStr = "fx_star03_start";
                break;
            case 4:
                starStr = "fx_star04_start";
                break;
        }
        var animator = sfxEffect.Root3DGameObject.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.Play(starStr, 0, 0f);
        }
    }
    #endregion
	
    #region Load
    private void _LoadAsync()
    {
        // The new model is requested first. If the earlier kind has no table entry, the method
        // returns after that request, so the new model still loads.
        var tableCharInfo = TableCharInfo.Instance.Get(_i32CharKind);
        if (tableCharInfo == null)
        {
            Debug.LogError("character info is null!!");
            return;
        }
		
        var szPathName = MelreLix.StringBuilder.StringFormat("{0}_mobile{1}.assetbundle", tableCharInfo.szModelpath, TsPlatform.GetPlatformfixByLeader());
        // Loading is asynchronous. The models are created only in the completion callbacks, which
        // may run after the ticket effect has already started.
        var wItem = TsBundle.Holder.TryGetOrCreateBundle(szPathName, TsBundle.Option.defaultStackName);
		wItem.SetCallback(_CompleteDownloadCallback, null);
		wItem.SetItemType(ItemType.GAMEOBJECT);
        TsImmortal.bundleService.RequestDownloadCoroutine(wItem, DownGroup.RUNTIME, true);
		
		if (_i32BeforeCharKind > 0)
		{
			var beforetableCharInfo = TableCharInfo.Instance.Get(_i32BeforeCharKind);
			if (beforetableCharInfo == null)
			{
				Debug.LogError("character info is null!!");
				return;
			}
			
			var beforeszPathName = MelreLix.StringBuilder.StringFormat("{0}_mobile{1}.assetbundle", beforetableCharInfo.szModelpath, TsPlatform.GetPlatformfixByLeader());
			var beforewItem = TsBundle.Holder.TryGetOrCreateBundle(beforeszPathName, TsBundle.Option.defaultStackName);
			beforewItem.SetCallback(_CompleteDownloadCallbackBefore, null);
			beforewItem.SetItemType(ItemType.GAMEOBJECT);
			TsImmortal.bundleService.RequestDownloadCoroutine(beforewItem, DownGroup.RUNTIME, true);
		}
    }

    /// <summary>
    /// Destroys any previous instance before creating a new one, so a repeated callback does not
    /// leave two models. The model is created inactive and shown only by SetLoad3DModel.
    /// </summary>
    private void _CompleteDownloadCallback(IDownloadedItem wItem, object obj)
    {
        if (wItem.canAccessAssetBundle)
        {
            if (_goCharacter3DModel != null)
            {
                Destroy(_goCharacter3DModel);
            }

            _goCharacter3DModel = Instantiate(wItem.mainAsset) as GameObject;
            if (_goCharacter3DModel != null)
            {
                _goCharacter3DModel.transform.localPosition = new Vector3(-5f, -6.4f, 7.2f);
                // Both models use the same position and the same 180-degree turn about Y, so the
                // new model takes the earlier model's place on screen.
                _goCharacter3DModel.transform.Rotate(0.0f, 180.0f, 0.0f);

                if (TsPlatform.IsEditor)
                {
                    // The shader settings are reapplied to the renderers only when running in the
                    // editor.
                    MelreLix.ShaderUtility.SetShaderSetting<Renderer>(_goCharacter3DModel);
                }
                _goCharacter3DModel.gameObject.SetActive(false);
            }
            else
            {
                Debug.LogError("_root3DGameObject is null");
            }
        }
    }
	
	
    /// <summary>
    /// Unlike the new model, the earlier model is made visible as soon as it loads, playing an idle
    /// clip so it can be tinted before the swap.
    /// </summary>
    private void _CompleteDownloadCallbackBefore(IDownloadedItem wItem, object obj)
    {
        if (wItem.canAccessAssetBundle)
        {
            if (_goCharacter3DModelBefore != null)
            {
                Destroy(_goCharacter3DModelBefore);
            }

            _goCharacter3DModelBefore = Instantiate(wItem.mainAsset) as GameObject;
            if (_goCharacter3DModelBefore != null)
            {
                _goCharacter3DModelBefore.transform.localPosition = new Vector3(-5f, -6.4f, 7.2f);
                _goCharacter3DModelBefore.transform.Rotate(0.0f, 180.0f, 0.0f);

                if (TsPlatform.IsEditor)
                {
                    MelreLix.ShaderUtility.SetShaderSetting<Renderer>(_goCharacter3DModelBefore);
                }
				
				var CharAnimationType = Char_Define.eCharAnimationType.Stay1;
                var tableCharInfo = TableCharInfo.Instance.Get(_i32BeforeCharKind);
                // Uses the same idle choice as UpdateForm: Stay1, or BStay1 when the character's
                // animation table lacks Stay1.
                if (tableCharInfo._CharAniInfo != null && !tableCharInfo._CharAniInfo.IsAnimation(ActorManager.Instance.GetCharAniType(CharAnimationType)))
                {
					CharAnimationType = Char_Define.eCharAnimationType.BStay1;
                }
				var szFuture = ActorManager.Instance.GetCharAniType(CharAnimationType);

				if (_goCharacter3DModelBefore != null)
				{
					Animator animator = _goCharacter3DModelBefore.GetComponent<Animator>();
					if (animator != null)
					{
						animator.Play(szFuture, 0, 0);
					}
				}
				
                _goCharacter3DModelBefore.gameObject.SetActive(true);
            }
            else
            {
                Debug.LogError("_root3DGameObject is null");
            }
        }
    }
    #endregion

    public void CharAnimationEventFunc(Char_Define.eCharAnimationEventType eEventType, object o)
    {
        switch (eEventType)
        {
            case Char_Define.eCharAnimationEventType.EFFECTSTART:
                {
                }
                break;
        }
    }

    public override void CallbackClose()
    {
		// The teardown runs only once the speech box has opened. Before that point, closing just
		// clears the flag and leaves the scene objects in place.
		Closing = false;
		if (!_bDirectEnd)
            return;

		Btn_BG();
	}
}
