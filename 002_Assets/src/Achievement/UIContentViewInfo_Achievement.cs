/*
 * Drives the achievement entry button: when the content-limit check for achievements returns true
 * it hides itself, otherwise it shows the button, mirrors the manager's new-notify flag on an
 * alarm sprite and opens the achievement list form on click. SetContentViewInfo requests a trophy
 * effect on the button once, and the effect manager reports back through _callbackCreateEffect,
 * which attaches the effect and sets _bEffectLoadComplete. SetIconEffectPlay needs that flag, so
 * it does nothing until the callback has run.
 */
using UnityEngine;

public class UIContentViewInfo_Achievement : MonoBehaviour
{
	//--------------------------------------------------------------
	public delegate void DelegateClick(UIContentViewInfo_Achievement ViewInfo);

	//--------------------------------------------------------------
	protected void Start()
	{
		// Clearing first drops any handlers already on the button, so a click runs only
		// Click_Link.
		if (Button_Click != null)
		{
			Button_Click.onClick.Clear();
			Button_Click.onClick.Add(new EventDelegate(Click_Link));
		}
	}

	//--------------------------------------------------------------
	public void SetIconEffectPlay()
	{
		// The flag is set only by the creation callback, so a play request before the callback
		// arrives is skipped.
		if (!_bEffectLoadComplete)
			return;

		if (_effectNotifyIcon == null)
			return;

		_effectNotifyIcon.PlayAnimation(string.Empty);
	}

	//--------------------------------------------------------------
	public void SetContentViewInfo()
	{
		bool IsLocked = foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(Teldetec.COMMON.eHEROCONTENTLIMIT.Achievement);
		if (IsLocked)
		{
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);

		if (Sprite_Alram_Complete != null)
			Sprite_Alram_Complete.gameObject.SetActive(User.Instance.AchievementManager.IsNewNotify);

		if (Button_Click != null)
			NGUITools.SetActive(Button_Click.gameObject, true);

		// The effect is requested only once; later refreshes keep the existing instance while the
		// field is non-null.
		if (_effectNotifyIcon == null)
		{
			SFXEffect.BaseData data = EffectUtility.MakeEffectBaseData(Button_Click.gameObject, "FX_UI_TROPHY");
			_effectNotifyIcon = EffectManager.Instance.CreateEffect(data, _callbackCreateEffect);
		}
	}

	//--------------------------------------------------------------
	void _callbackCreateEffect(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.position = Vector3.zero;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.localScale = Vector3.one;

		MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.Root3DGameObject, 2999);

		// Once the effect exists, the first Animator found on this object or its children is
		// switched off.
		Animator _notifyAnimator = gameObject.GetComponentInChildren<Animator>();
		if (_notifyAnimator != null)
			_notifyAnimator.enabled = false;

		if (sfxEffect != null)
			EffectManager.Instance.RemoveFromList(sfxEffect.ID);

		_bEffectLoadComplete = true;
	}

	//--------------------------------------------------------------
	public void Click_Link()
	{
		UIFormManager.Instance.OpenUIForm<UIAchievementList>("Achievement_List");
	}

	//--------------------------------------------------------------
	public void UpdateCompleteAlram()
	{
		if (Sprite_Alram_Complete != null)
			Sprite_Alram_Complete.gameObject.SetActive(User.Instance.AchievementManager.IsNewNotify);
	}

	//--------------------------------------------------------------
	[SerializeField]	private UIButton Button_Click;
	[SerializeField]	private UISprite	Sprite_Alram_Complete;

	SFXEffect _effectNotifyIcon = null;
	bool _bEffectLoadComplete = false;
}
