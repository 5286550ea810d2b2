/*
 * Holds four content views: guide quest, achievement, event achievement and mission. It forwards
 * refresh and alarm calls to them. Open refreshes all four and arms a delay timer. Each UpdateForm
 * call that finds the timer due plays the icon effect of either the guide quest or the achievement
 * view, picked at random, and rearms the timer. The guide quest alarm bubble is hidden when the
 * Lobby_Challenge or Lobby_Bat_StageSelect form is active.
 */
using MelreLix;
using foundation;
using Teldetec.Memory;
using System;
using UnityEngine;

public class UILobbyContent_Achievement : UIForm
{
	private UIContentViewInfo_GuideQuest _content_GuideQuest;

	private UIContentViewInfo_Achievement _content_Achievement;

	private UIContentViewInfo_Achievement_Event _content_Achievement_Event;

	private UIContentViewInfo_Mission _content_Mission;

	private UIAnchor _anchorLeft;

	/// <summary>
	/// Drives the random icon effect; it is armed in Open, checked on every UpdateForm and rearmed
	/// after each effect.
	/// </summary>
	private TimesUtility.CDelayTime _cDelayTime = new TimesUtility.CDelayTime();

	public UIContentViewInfo_GuideQuest uiGuideQuest
	{
		get
		{
			return this._content_GuideQuest;
		}
	}

	public UIContentViewInfo_Achievement uiAchievement
	{
		get
		{
			return this._content_Achievement;
		}
	}

	public UIContentViewInfo_Achievement_Event uiAchievement_Event
	{
		get
		{
			return this._content_Achievement_Event;
		}
	}

	public UIContentViewInfo_Mission uiMission
	{
		get
		{
			return this._content_Mission;
		}
	}

	public override void BindUIControls()
	{
		base.BindControl<UIAnchor>(ref this._anchorLeft, "Anchor_Left");
		base.BindControl<UIContentViewInfo_GuideQuest>(ref this._content_GuideQuest, "Content_GuideQuest");
		base.BindControl<UIContentViewInfo_Achievement>(ref this._content_Achievement, "Content_Achievement");
		base.BindControl<UIContentViewInfo_Achievement_Event>(ref this._content_Achievement_Event, "Content_Event");
		base.BindControl<UIContentViewInfo_Mission>(ref this._content_Mission, "Content_Mission");
	}

	public override void Open()
	{
		base.Open();
		this._content_Achievement.SetContentViewInfo();
		this._content_Achievement_Event.SetContentViewInfo();
		this._content_GuideQuest.SetContentViewInfo(true);
		this._content_Mission.SetContentViewInfo();
		System.Random random = new System.Random();
		// Next(5, 10) excludes the upper bound, so the delay is 5 to 9 seconds.
		int seconds = random.Next(5, 10);
		this._cDelayTime.Set(seconds);
		this._cDelayTime.Play();
		this._ShowGuideQuest_AlramBubble();
		this.SetGuideQuestNotifyMove(false);
	}

	/// <summary>
	/// Hides the mission view while the achievement content limit is on and shows it otherwise.
	/// </summary>
	public void ShowAchivement()
	{
		if (NrTSingleton<ContentLimit>.Instance.IsLimitAchivement())
		{
			this._content_Mission.gameObject.SetActive(false);
		}
		else
		{
			this._content_Mission.gameObject.SetActive(true);
		}
	}

	public void SetGuideQuestNotifyMove(bool isEnable)
	{
		this._content_GuideQuest.SetGuideQuestNotifyMove(isEnable);
	}

	public void ShowAchievement_Event()
	{
		this._content_Achievement_Event.SetContentViewInfo();
	}

	public bool IsStartGuideQuestNotiMoveTimer()
	{
		return this._content_GuideQuest.IsStartGuideQuestNotiMoveTimer();
	}

	/// <summary>
	/// Only ever hides the bubble, when the challenge or stage-select form exists and is active in
	/// the hierarchy; otherwise the bubble is left as it is.
	/// </summary>
	private void _ShowGuideQuest_AlramBubble()
	{
		UILobbyChallenge uILobbyChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
		if (uILobbyChallenge != null && uILobbyChallenge.gameObject.activeInHierarchy)
		{
			this.ShowGuideQuest_AlramBubble(false);
		}
		UIBattleStageSelect uIBattleStageSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
		if (uIBattleStageSelect != null && uIBattleStageSelect.gameObject.activeInHierarchy)
		{
			this.ShowGuideQuest_AlramBubble(false);
		}
	}

	public void UpdateQuestComplete()
	{
		this._content_Achievement.UpdateCompleteAlram();
		this._content_Achievement_Event.UpdateCompleteAlram();
		this._content_GuideQuest.UpdateCompleteAlram();
		this._content_Mission.UpdateCompleteAlram();
	}

	public void UpdateQuestInfoAlram()
	{
		this._content_GuideQuest.UpdateQuestInfoAlram();
		this._ShowGuideQuest_AlramBubble();
	}

	public void CheckQuestInfoAlram()
	{
		this._content_GuideQuest.CheckQuestInfoAlram();
		this._ShowGuideQuest_AlramBubble();
	}

	public void SetLeftMenu(bool bActive)
	{
		// Skips a missing anchor and calls SetActive only when the state would change.
		if (this._anchorLeft != null && this._anchorLeft.gameObject.activeInHierarchy != bActive)
		{
			this._anchorLeft.gameObject.SetActive(bActive);
		}
	}

	public override void UpdateForm()
	{
		// Returns early until the delay set in Open or at the last effect has elapsed.
		if (!this._cDelayTime.CheckTime())
		{
			return;
		}
		System.Random random = new System.Random();
		int seconds = random.Next(5, 10);
		// Next(0, 2) yields 0 or 1, so 0 plays the guide quest icon and 1 the achievement icon.
		int num = random.Next(0, 2);
		if (num == 0)
		{
			this._content_GuideQuest.SetIconEffectPlay();
		}
		else
		{
			this._content_Achievement.SetIconEffectPlay();
		}
		this._cDelayTime.Set(seconds);
		this._cDelayTime.Play();
	}

	public void ShowGuideQuest_AlramBubble(bool show)
	{
		this._content_GuideQuest.ShowGuideQuest_AlramBubble(show);
	}

	public override void Close()
	{
		base.Close();
	}
}
