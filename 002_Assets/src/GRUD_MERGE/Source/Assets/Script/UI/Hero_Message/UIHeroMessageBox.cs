/*
 * Drives a dialogue overlay with four portrait slots and three message boxes, each a tweened
 * element built in the constructor and bound to this form in BindUIControls. SetMessage picks
 * which portrait and box to show for a message type and records the active box in _MessageBoxType.
 * ButtonTalkNext, UpdateForm, the talk-next click and ShakeUI all read that field to find the
 * current box. While a message is up, UpdateForm uses a shared timer to blink the talk-next
 * button, and HideMessage or Close tear the whole overlay down.
 */
using EventTriggerSystem;
using foundation;
using System.Runtime.CompilerServices;
using TsBundle;
using UnityEngine;

public class UIHeroMessageBox : UIForm
{
	public delegate void OnClick();

	private UISprite _spriteBG;

	private UIButton m_btClickEvent;

	private UIButton _buttonSkip;

	private UIHeroMessageBox.OnClick _DelegateClick;

	private eHeroMessageBoxType _MessageBoxType;

	/// <summary>
	/// Indexed by casting TutorialManager.eMessageType and MoveableType values to int, so the
	/// constructor's slot order must match those enums' integer values.
	/// </summary>
	private HeroMessagePortrait[] _HeroMessagePortrait = new HeroMessagePortrait[4];

	/// <summary>
	/// Indexed by (int)_MessageBoxType, so slots 0, 1 and 2 must stay in the order Normal, Npc and
	/// Npc_Left.
	/// </summary>
	private HeroMessageBox[] _HeroMessageBox = new HeroMessageBox[3];

	private float _fTweenMoveTime = 0.3f;

	/// <summary>
	/// One timer drives both the talk-next blink in UpdateForm and the restart in SetMessage;
	/// stopping it in HideMessage or OnlyHideMessageBox halts the blink.
	/// </summary>
	private MelreLix.TimesUtility.CDelayTime _cFinishTime = new MelreLix.TimesUtility.CDelayTime();

	private float btnTime_On = 0.5f;

	private float btnTime_Off = 0.2f;

	public UIButton ButtonTalkNext
	{
		// Returns the button of whichever box SetMessage last selected, so it changes with each
		// message type.
		get
		{
			return this._HeroMessageBox[(int)this._MessageBoxType].TalkNext;
		}
	}

	public UIButton ClickEvent
	{
		get
		{
			return this.m_btClickEvent;
		}
	}

	public bool Active
	{
		// Requires the left portrait to be active, plus either the right portrait or the NPC
		// portrait; the fourth portrait plays no part here.
		get
		{
			bool result = true;
			return this._HeroMessagePortrait[0].ACTIVE && (this._HeroMessagePortrait[1].ACTIVE || this._HeroMessagePortrait[2].ACTIVE == result);
		}
	}

	public UIHeroMessageBox()
	{
		this._HeroMessagePortrait[0] = new HeroMessagePortrait(MoveableType.Message_Portrait_Left, this._fTweenMoveTime);
		this._HeroMessagePortrait[1] = new HeroMessagePortrait(MoveableType.Message_Portrait_Right, this._fTweenMoveTime);
		this._HeroMessagePortrait[2] = new HeroMessagePortrait(MoveableType.Message_Portrait_Npc, this._fTweenMoveTime);
		this._HeroMessagePortrait[3] = new HeroMessagePortrait(MoveableType.Message_Portrait_Npc_Left, this._fTweenMoveTime);
		this._HeroMessageBox[0] = new HeroMessageBox(MoveableType.Message_Box, this._fTweenMoveTime);
		this._HeroMessageBox[1] = new HeroMessageBox(MoveableType.Message_Box_Npc, this._fTweenMoveTime);
		this._HeroMessageBox[2] = new HeroMessageBox(MoveableType.Message_Box_Npc_Left, this._fTweenMoveTime);
	}

	public override void Init()
	{
		base.Init();
		// All four portraits share one texture from a platform-specific bundle path. It is applied
		// at once if GetTextureAtFile returns it; otherwise the callback below fills it in later.
		string str_PATH = MelreLix.StringBuilder.StringFormat("{0}art_256{1}.assetbundle", new object[]
		{
			"bundle/ui_image/portrait/",
			TsPlatform.GetPlatformPostfix()
		});
		Texture2D mainTexture = MelreLix.ScreenUtility.GetTextureAtFile(str_PATH, null, new TsBundle.PostProcPerItem(this.LoadAsyncTextureCallback_Multiple));
		if (mainTexture != null)
		{
			this._HeroMessagePortrait[0].TextureBase = mainTexture;
			this._HeroMessagePortrait[1].TextureBase = mainTexture;
			this._HeroMessagePortrait[2].TextureBase = mainTexture;
			this._HeroMessagePortrait[3].TextureBase = mainTexture;
		}
	}

	public void LoadAsyncTextureCallback_Multiple(IDownloadedItem wItem, object obj)
	{
		if (wItem == null)
		{
			Debug.LogError("Error!! LoadAsyncTextureCallback_Multiple wItem is null");
			return;
		}
		// A main asset that is not a Texture2D yields null, and that null is still assigned to all
		// four portraits.
		Texture mainTexture = wItem.mainAsset as Texture2D;
		this._HeroMessagePortrait[0].TextureBase = mainTexture;
		this._HeroMessagePortrait[1].TextureBase = mainTexture;
		this._HeroMessagePortrait[2].TextureBase = mainTexture;
		this._HeroMessagePortrait[3].TextureBase = mainTexture;
	}

	public override void BindUIControls()
	{
		this._HeroMessagePortrait[0].SetContorl(this);
		this._HeroMessagePortrait[1].SetContorl(this);
		this._HeroMessagePortrait[2].SetContorl(this);
		this._HeroMessagePortrait[3].SetContorl(this);
		this._HeroMessageBox[0].SetContorl(this);
		this._HeroMessageBox[1].SetContorl(this);
		this._HeroMessageBox[2].SetContorl(this);
		base.BindControl<UISprite>(ref this._spriteBG, "MessageBG");
		base.BindControl<UIButton>(ref this.m_btClickEvent, "ClickEvent");
		// The background and the click-event button start hidden; EnableBG and Open control them
		// afterwards.
		NGUITools.SetActive(this._spriteBG.gameObject, false);
		NGUITools.SetActive(this.m_btClickEvent.gameObject, false);
		base.BindControl<UIButton>(ref this._buttonSkip, "Btn_Skip");
	}

	public override void BindUIEvents()
	{
		// All three boxes route their talk-next button to the same handler, so the box type does
		// not change what a click does.
		this._HeroMessageBox[0].BindUIEvent_TalkNext(this, new EventDelegate.Callback(this.BtnClick_TalkNext));
		this._HeroMessageBox[1].BindUIEvent_TalkNext(this, new EventDelegate.Callback(this.BtnClick_TalkNext));
		this._HeroMessageBox[2].BindUIEvent_TalkNext(this, new EventDelegate.Callback(this.BtnClick_TalkNext));
		base.BindEvent(this._buttonSkip, new EventDelegate.Callback(this.BtnClick_Skip));
	}

	public override void UpdateForm()
	{
		// The blink only runs while the Active condition holds and the timer has finished its
		// current phase.
		if (!this.Active)
		{
			return;
		}
		if (!this._cFinishTime.CheckTime())
		{
			return;
		}
		UIButton talkNext = this._HeroMessageBox[(int)this._MessageBoxType].TalkNext;
		if (talkNext == null)
		{
			return;
		}
		// Toggles the button on each expiry: after 0.5 s enabled it is disabled and the timer is
		// set to 0.2 s; when that runs out it is enabled again for 0.5 s, and so on.
		if (talkNext.isEnabled)
		{
			talkNext.isEnabled = false;
			this._cFinishTime.Set(this.btnTime_Off);
		}
		else
		{
			talkNext.isEnabled = true;
			this._cFinishTime.Set(this.btnTime_On);
		}
		this._cFinishTime.Play();
	}

	public override void Open()
	{
		base.Open();
		NGUITools.SetActive(this.m_btClickEvent.gameObject, false);
	}

	public override void Close()
	{
		// Passing Max hides every portrait and box, clears the click delegate and stops the blink
		// timer before the base close.
		this.HideMessage(TutorialManager.eMessageType.Max, false);
		base.Close();
	}

	public void SetMessage(string message, string name, TutorialManager.eMessageType type, int charcode, Char_Define.ePortraitExpression expression = Char_Define.ePortraitExpression.none, UIHeroMessageBox.OnClick delegateClick = null, bool useSkip = false)
	{
		// Resets to the Normal box on every call; only the Npc, Npc_Left and OnlyNpc branches
		// switch it away.
		this._MessageBoxType = eHeroMessageBoxType.Normal;
		if (type == TutorialManager.eMessageType.Left)
		{
			this._HeroMessagePortrait[(int)type].ShowPortrait(name, charcode, expression);
			this._HeroMessagePortrait[2].HidePortrait(false);
			this._HeroMessageBox[1].HideMessage(false);
			this._HeroMessageBox[2].HideMessage(false);
			this._HeroMessagePortrait[3].HidePortrait(false);
			// Scaling up the speaking side and scaling down the other side marks who is talking;
			// Right does the reverse.
			this._HeroMessagePortrait[0].SetScale(true);
			this._HeroMessagePortrait[1].SetScale(false);
		}
		else if (type == TutorialManager.eMessageType.Right)
		{
			this._HeroMessagePortrait[(int)type].ShowPortrait(name, charcode, expression);
			this._HeroMessagePortrait[2].HidePortrait(false);
			this._HeroMessageBox[1].HideMessage(false);
			this._HeroMessageBox[2].HideMessage(false);
			this._HeroMessagePortrait[3].HidePortrait(false);
			this._HeroMessagePortrait[0].SetScale(false);
			this._HeroMessagePortrait[1].SetScale(true);
		}
		else if (type == TutorialManager.eMessageType.Npc)
		{
			this._HeroMessagePortrait[3].HidePortrait(false);
			this._HeroMessagePortrait[(int)type].ShowPortrait(name, charcode, expression);
			this._HeroMessagePortrait[0].HidePortrait(false);
			this._HeroMessagePortrait[1].HidePortrait(false);
			// The type was reset to Normal at the top, so at this point the Normal box is hidden
			// before the switch to the Npc box.
			if (this._MessageBoxType == eHeroMessageBoxType.Normal)
			{
				this._HeroMessageBox[0].HideMessage(false);
			}
			this._MessageBoxType = eHeroMessageBoxType.Npc;
		}
		else if (type == TutorialManager.eMessageType.Npc_Left)
		{
			this._HeroMessagePortrait[(int)type].ShowPortrait(name, charcode, expression);
			this._HeroMessagePortrait[0].HidePortrait(false);
			this._HeroMessagePortrait[1].HidePortrait(false);
			if (this._MessageBoxType == eHeroMessageBoxType.Normal)
			{
				this._HeroMessageBox[0].HideMessage(false);
			}
			this._MessageBoxType = eHeroMessageBoxType.Npc_Left;
		}
		else if (type == TutorialManager.eMessageType.OnlyNpc)
		{
			// Shows the NPC portrait without its name and hides all three boxes, so no message
			// text appears; the box type is still set to Npc for the talk-next button below.
			this._HeroMessagePortrait[2].ShowPortrait(name, charcode, expression);
			this._HeroMessagePortrait[0].HidePortrait(false);
			this._HeroMessagePortrait[1].HidePortrait(false);
			this._HeroMessagePortrait[2].HideNPCName();
			this._HeroMessageBox[0].HideMessage(false);
			this._HeroMessageBox[1].HideMessage(false);
			this._HeroMessageBox[2].HideMessage(false);
			this._MessageBoxType = eHeroMessageBoxType.Npc;
		}
		else if (type == TutorialManager.eMessageType.OnlyMessage)
		{
			// Leaves the Npc_Left portrait as it was, and the Normal box then shows the text.
			this._HeroMessagePortrait[2].HidePortrait(false);
			this._HeroMessagePortrait[0].HidePortrait(false);
			this._HeroMessagePortrait[1].HidePortrait(false);
		}
		if (type != TutorialManager.eMessageType.OnlyNpc)
		{
			this._HeroMessageBox[(int)this._MessageBoxType].ShowMessage(message);
		}
		// Stops and restarts the blink so each new message begins with a full 0.5 s phase.
		this._cFinishTime.Stop();
		this._cFinishTime.Set(this.btnTime_On);
		this._cFinishTime.Play();
		NGUITools.SetActive(this._buttonSkip.gameObject, useSkip);
		this._DelegateClick = delegateClick;
		// The talk-next button of the current box is shown only when a click delegate is given,
		// because without one a click would do nothing.
		if (this._DelegateClick == null)
		{
			this._HeroMessageBox[(int)this._MessageBoxType].TalkNext.gameObject.SetActive(false);
		}
		else
		{
			this._HeroMessageBox[(int)this._MessageBoxType].TalkNext.gameObject.SetActive(true);
		}
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "PAGE", "FLIP", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
	}

	public void ShakeUI(MoveableType eMoveableType, eHeroMessageBoxType eMessageBoxType)
	{
		// The Max value of each enum means skip that part, so one call can shake a portrait, a box
		// or both.
		if (eMoveableType != MoveableType.Message_Portrait_Max)
		{
			// Adds a UIShake component only on first use and reuses it on later calls.
			UIShake uIShake = this._HeroMessagePortrait[(int)eMoveableType].MoveMain.GetComponent<UIShake>();
			if (uIShake == null)
			{
				uIShake = this._HeroMessagePortrait[(int)eMoveableType].MoveMain.gameObject.AddComponent<UIShake>();
			}
			uIShake.Shaking(UIShake.eSHAKING_POWER.HIGH, UIShake.eSHAKE_ROT.Rot_X, 1);
		}
		if (eMessageBoxType != eHeroMessageBoxType.Max)
		{
			UIShake uIShake2 = this._HeroMessageBox[(int)eMessageBoxType].MoveMain.GetComponent<UIShake>();
			if (uIShake2 == null)
			{
				uIShake2 = this._HeroMessageBox[(int)eMessageBoxType].MoveMain.gameObject.AddComponent<UIShake>();
			}
			uIShake2.Shaking(UIShake.eSHAKING_POWER.HIGH, UIShake.eSHAKE_ROT.Rot_X, 1);
		}
	}

	public void EnableBG(bool usebg)
	{
		if (this._spriteBG != null)
		{
			// When the current stage ID is 18 the background stays hidden whatever usebg asks.
			if (InHouse.Framework.StageSystem.GetCurrentStageID() == 18)
			{
				NGUITools.SetActive(this._spriteBG.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(this._spriteBG.gameObject, usebg);
			}
		}
	}

	public void HideMessage(TutorialManager.eMessageType type, bool bDirect = false)
	{
		// Max hides everything and also resets the background, timer and delegate; any other type
		// hides only the portrait at that index and leaves the boxes and delegate alone.
		if (type == TutorialManager.eMessageType.Max)
		{
			this._HeroMessagePortrait[0].HidePortrait(bDirect);
			this._HeroMessagePortrait[1].HidePortrait(bDirect);
			this._HeroMessagePortrait[2].HidePortrait(bDirect);
			this._HeroMessagePortrait[3].HidePortrait(bDirect);
			this._HeroMessageBox[0].HideMessage(bDirect);
			this._HeroMessageBox[1].HideMessage(bDirect);
			this._HeroMessageBox[2].HideMessage(bDirect);
			if (this._spriteBG != null)
			{
				NGUITools.SetActive(this._spriteBG.gameObject, false);
			}
			this._cFinishTime.Stop();
			this._DelegateClick = null;
		}
		else
		{
			this._HeroMessagePortrait[(int)type].HidePortrait(bDirect);
		}
		// The skip button and exit sound apply in both branches, even when only one portrait is
		// hidden.
		NGUITools.SetActive(this._buttonSkip.gameObject, false);
		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "TEXT", "PERSON-EXIT", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
	}

	/// <summary>
	/// Unlike HideMessage, portraits and the click delegate stay in place; only one box, the
	/// background and the blink timer are stopped.
	/// </summary>
	public void OnlyHideMessageBox(eHeroMessageBoxType type, bool bHideNPCName = false)
	{
		this._HeroMessageBox[(int)type].HideMessage(false);
		if (this._spriteBG != null)
		{
			NGUITools.SetActive(this._spriteBG.gameObject, false);
		}
		this._cFinishTime.Stop();
		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "TEXT", "PERSON-EXIT", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
		if (bHideNPCName)
		{
			this._HeroMessagePortrait[2].HideNPCName();
		}
	}

	public void BtnClick_TalkNext()
	{
		// Without a delegate the click is ignored; SetMessage also hides the button in that case.
		if (this._DelegateClick != null)
		{
			this._DelegateClick();
		}
	}

	private void BtnClick_Skip()
	{
		// Sets the event manager's skip flag before tearing down the overlay and removing voice
		// audio.
		NrTSingleton<EventTriggerManager>.Instance.SkipEvent = true;
		this.HideMessage(TutorialManager.eMessageType.Max, false);
		BugFixAudio.RemoveAudio_Voice();
	}
}
