/*
 * Shows a hero card acquisition cut-scene and hands over to the hire cut-scene. StartDirect loads
 * the hero-get effect under the center anchor. Its load callback fills the hidden card with the
 * hero's illustration and name, and an animation event later reveals the card and the OK button.
 * The button plays a view-transition effect. That effect's animation event opens the hire form
 * with the stored kind, and its deletion callback clears the kind and closes this form.
 */
using UnityEngine;
using System.Linq.Expressions;
using Spine.Unity;
using System;
using MelreLix;
using foundation;

public class UICutScene_HeroGet : UIForm
{
	private UIButton _btnHeroGet;
	private Transform _anchorCenter;

	// Animation Object
	private HeroGet _heroGet;
	private SFXEffect _heroGetEffect;

	/// <summary>
	/// Set by StartDirect and read when the card is built and when the hire form opens. Reset to 0
	/// on deletion of the transition effect.
	/// </summary>
	private int _i32CharKind;

	#region override

	public override void BindUIControls()
	{
		this.BindControl(ref _btnHeroGet, "Btn_Ok");
		this.BindControl(ref _anchorCenter, "Anchor_Center");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnHeroGet, Btn_HeroGet);
	}

	// Button Event
	public void Btn_HeroGet()
	{
		// The transition effect gets two callbacks: one on load to set it up and one on deletion
		// to close this form. The hero-get effect itself is destroyed later, by the transition's
		// animation event.
		SFXEffect.BaseData kBaseData = EffectUtility.MakeEffectBaseData(UIObject, "FX_UI_VIEWTRANSITION");

		SFXEffect kSFXEffect = EffectManager.Instance.CreateEffect(kBaseData,
			_ViewTransitionEffectCallback, _ViewTransitionEffectCallback_Del);

		kSFXEffect.transform.localScale = Vector3.one;

		_heroGet = null;
	}

    /// <summary>
    /// Opens the shared background form, which the transition event closes again. The OK button
    /// stays hidden until the card is revealed.
    /// </summary>
    public override void Open()
    {
        base.Open();

		UIFormManager.Instance.OpenUIForm<UICutScene_BG>("Lobby_Direct_BG");

		_btnHeroGet.gameObject.SetActive(false);
    }

    #endregion

    #region override

	public void StartDirect(int charKind)
	{
		_i32CharKind = charKind;

		SFXEffect.BaseData kBaseData = EffectUtility.MakeEffectBaseData(_anchorCenter.gameObject, "FX_UI_HERO_GET");

		_heroGetEffect = EffectManager.Instance.CreateEffect(kBaseData, _EffectCallback);
		_heroGetEffect.transform.localScale = Vector3.one;

		UIBattle_Pause kUIBattle_Pause = 
			UIFormManager.Instance.GetUIForm<UIBattle_Pause>("Pause_Popup", "UI Root (2D)");
		
		if(kUIBattle_Pause != null)
		{
			// 연출중에 Hud를 클릭해서 팝업이 뜨는것을 방지
			kUIBattle_Pause.BlockBattlePause(true);
		}
	}

	// 이펙트 로드 완료 후 호출
	void _EffectCallback(SFXEffect sfxEffect)
	{
		// World position is assigned after localPosition, so the effect ends at the world origin
		// whatever its parent's position.
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;

		// 하위 Object에 있는 Script
		_heroGet = sfxEffect.gameObject.GetComponentInChildren<HeroGet>();

		// RenderQueue 조정
		ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3000);

		// The line glow at queue 2990 renders before the rest of the effect at 3000.
		Transform kLinGlow = ScreenUtility.GetChild(sfxEffect.transform, "fx_card_lineglow");
        ShaderUtility.SetRenderQueue<Renderer>(kLinGlow.gameObject, 2990);

		EffectDirectAnimationEventFunction kEDAEF = _heroGet.AniEventFunction;
		if(kEDAEF != null)
		{
			kEDAEF.InitFunc(_AnimationEventFunc);
		}

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "MERCENARY", "CARD", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		// Both controls go under CardFace and CardName. _AddTexture and _AddLabel deactivate those
		// parents until _AnimationEventFunc shows them.
		_AddTexture(_heroGet.CardFace.transform);
		_AddLabel(_heroGet.CardName.transform);
	}

	void _AddLabel(Transform parent)
	{
		// The parent is hidden first. The new label inherits that inactive state, so the name
		// appears only when the card is revealed.
		parent.gameObject.SetActive(false);

		GameObject kLabel = ResourcesUtility.CreatePrefab("Mobile/UI/Controls/UILabel", false);

		kLabel.transform.parent = parent;
		kLabel.transform.localPosition = Vector3.zero;
		kLabel.transform.localScale = Vector3.one;

		UILabel kUILabel = kLabel.GetComponent<UILabel>();
		if(kUILabel != null)
		{
			string szText = NrTSingleton<TableCharInfo>.Instance.GetCharNameByCharKind(this._i32CharKind);

			kUILabel.text = szText;
			kUILabel.fontSize = 30;
			kUILabel.depth = 2;
			// Depth 2 keeps the name above the illustration, which is at depth 1.
			kUILabel.SetDimensions(189, 64);
		}
		
	}

	void _AddTexture(Transform parent)
	{
		parent.gameObject.SetActive(false);

		GameObject kTexture = ResourcesUtility.CreatePrefab("Mobile/UI/Controls/UITexture", false);

		kTexture.transform.parent = parent;
		kTexture.transform.localPosition = new Vector3(0, 23, 0);
		kTexture.transform.localScale = Vector3.one;

		UITexture kUITexture = kTexture.GetComponent<UITexture>();
		if(kUITexture != null)
		{
			NrTableCharInfo kCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_i32CharKind);

			string szPath = kCharInfo.GetillustTextrurePath(Char_Define.ePortraitExpression.none);
		
			Texture2D kTexture2d = ScreenUtility.GetTextureAtFile(szPath, kUITexture);
			if(kTexture2d != null)
			{
				kUITexture.mainTexture = kTexture2d;
			}

			kUITexture.depth = 1;
			kUITexture.SetDimensions(300, 300);
		}
		
	}

	void _AnimationEventFunc(GameObject go)
	{
		// 히어로 정보가 나오도록 한다
		_heroGet.CardFace.SetActive(true);
		_heroGet.CardName.SetActive(true);

		_btnHeroGet.gameObject.SetActive(true);
	}

	/// <summary>
	/// Left empty, so nothing extra runs when this form is asked to close.
	/// </summary>
	public override void CallbackClose()
	{
	}

	#endregion

	/// <summary>
	/// 히어로겟 씬 끝나고 히어로 인사 씬으로 Change 
	/// </summary>
	void _ViewTransitionEffectCallback_Del()
	{
		_i32CharKind = 0;

		// 종료했다고 알려줌
		this.Close();
    }

    void _ViewTransitionEffectCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = Vector3.one;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.position = Vector3.zero;
		sfxEffect.gameObject.layer = (int)TsLayer.VIEW_UI;
		
		// 하위에있는 Layer도 다바꾼다
		MelreLix.ScreenUtility.ChangeLayerWithAllChildren(sfxEffect.transform, (int)TsLayer.EventUI);

        // Queue 3005 draws the transition over the hero-get effect at 3000.
        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3005);

		EffectDirectAnimationEventFunction aeff = 
			sfxEffect.gameObject.GetComponentInChildren<EffectDirectAnimationEventFunction>();

		if(aeff != null)
		{
			aeff.InitFunc(_AnimationEventFunc_View);
		}

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "SCENE-CHANGE", "LEAVES", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

	}

	/// <summary>
	/// Runs on any event type: hides the button and map character, destroys the hero-get effect,
	/// starts the hire cut-scene with the stored kind and closes the background. It reads
	/// _i32CharKind, which _ViewTransitionEffectCallback_Del resets to 0, so it relies on running
	/// before that callback.
	/// </summary>
	void _AnimationEventFunc_View(EffectDirectAnimationEventFunction.EventType eventType)
	{
		_btnHeroGet.gameObject.SetActive(false);

		if(User.Instance.Map_Char != null)
		{
			User.Instance.Map_Char.SetActive(false);
		}

		// HeroGet이펙트 삭제
		if(_heroGetEffect != null)
		{
			GameObject.Destroy(_heroGetEffect);
			_heroGetEffect = null;
		}

		// Hero Hire을 보여준다 2015.11.04
		UICutScene_HeroHire kCutScene_HeroHire =
				UIFormManager.Instance.OpenUIForm<UICutScene_HeroHire>("Lobby_Direct_HeroHire");
		if(kCutScene_HeroHire != null)
		{
			kCutScene_HeroHire.StartDirectHeroHire(_i32CharKind);
		}

		UIFormManager.Instance.CloseUIForm<UICutScene_BG>("Lobby_Direct_BG");

	}
}
