/*
 * Event variant of the achievement entry button: it hides itself when the achievement
 * content-limit check returns true or when the manager's Event_Index and New_Index are both zero.
 * Otherwise it shows the button and mirrors IsNewNotify_Event on the alarm sprite, and a click
 * opens the event achievement list form. SetIconEffectPlay plays the notify effect only after
 * _callbackCreateEffect has set _bEffectLoadComplete and the effect field holds an instance.
 */
using UnityEngine;

public class UIContentViewInfo_Achievement_Event : MonoBehaviour
{
	//--------------------------------------------------------------
	public delegate void DelegateClick(UIContentViewInfo_Achievement ViewInfo);

	//--------------------------------------------------------------
	protected void Start()
	{
		// Existing handlers are cleared first, so a click runs Click_Link once.
		if (Button_Click != null)
		{
			Button_Click.onClick.Clear();
			Button_Click.onClick.Add(new EventDelegate(Click_Link));
		}
	}

	//--------------------------------------------------------------
	public void SetIconEffectPlay()
	{
		// Returns early unless the creation callback has already set the load flag.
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

		// The button is hidden only when both indexes are zero; a non-zero value in either one
		// keeps it visible.
		if (User.Instance.AchievementManager.Event_Index == 0 && User.Instance.AchievementManager.New_Index == 0)
		{
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);

		if (Sprite_Alram_Complete != null)
			Sprite_Alram_Complete.gameObject.SetActive(User.Instance.AchievementManager.IsNewNotify_Event);


		if (Button_Click != null)
			NGUITools.SetActive(Button_Click.gameObject, true);

	}

	//--------------------------------------------------------------
	void _callbackCreateEffect(SFXEffect sfxEffect)
	{
		// Attaches the effect to its base data's parent at the local origin with unit scale, then
		// marks loading complete so SetIconEffectPlay can play it.
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.position = Vector3.zero;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.localScale = Vector3.one;

		MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.Root3DGameObject, 2999);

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
		UIFormManager.Instance.OpenUIForm<UIAchievementEventList>("QuestGuide_Event");
	}

	//--------------------------------------------------------------
	public void UpdateCompleteAlram()
	{
		if (Sprite_Alram_Complete != null)
			Sprite_Alram_Complete.gameObject.SetActive(User.Instance.AchievementManager.IsNewNotify_Event);
	}

	//--------------------------------------------------------------
	[SerializeField]	private UIButton Button_Click;
	[SerializeField]	private UISprite	Sprite_Alram_Complete;

	SFXEffect _effectNotifyIcon = null;
	bool _bEffectLoadComplete = false;
}
