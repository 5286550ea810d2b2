/*
 * Hosts two NotificationWork columns, mapped to CN_CAMP and CN_RAID, and passes the form's bind,
 * init, open and per-frame update calls on to both. Outside notice calls reach a column only
 * through that kind lookup. The form also keeps pending raid invites keyed by inviter ID and shows
 * one at a time on a UIInvitedRaid_CMovePanel. It replays an icon effect after random delays.
 * BindUIControls must run before Init and Open, because the workers' Init and the effect creation
 * both use bound controls.
 */
using MelreLix;
using static MelreLix.TimesUtility;
using foundation;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIContentsNotification : UIForm
{
	private NotificationWork[] _NotificationWork = new NotificationWork[2];

	private UIContentViewInfo_GuideQuest _NotificationWork_GuideQuest;

	private UIContentViewInfo_Achievement _NotificationWork_Achievement;

	private UIContentViewInfo_Mission _NotificationWork_Mission;

	/// <summary>
	/// Filled by Init. Before that, RefreshContentInfo, RemoveNotice and ShowContentInfo find no
	/// key and do nothing.
	/// </summary>
	private Dictionary<Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE, NotificationWork> _dicNotificationWork = new Dictionary<Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE, NotificationWork>();

	/// <summary>
	/// Holds one entry per inviter and is cleared on every Open that is not skipped.
	/// </summary>
	private Dictionary<long, RaidInviteInfo> _dicRaidInvite = new Dictionary<long, RaidInviteInfo>();

	private UIInvitedRaid_CMovePanel _uiInviteRaid;

	private CDelayTime _cDelayTime = new CDelayTime();

	private Transform _trEffectButtonIcon;

	private SFXEffect _effectButtonIcon;

	/// <summary>
	/// Set once the first delay is armed and never cleared, so later Opens leave the running timer
	/// alone.
	/// </summary>
	private bool m_bLoadButtonEffect;

	public UIContentsNotification()
	{
		this._NotificationWork[0] = new NotificationWork(this);
		this._NotificationWork[1] = new NotificationWork(this);
	}

	/// <summary>
	/// Dictionary.Add throws on a repeated key, so Init must run only once per instance.
	/// </summary>
	public override void Init()
	{
		base.Init();
		for (int i = 0; i < 2; i++)
		{
			this._NotificationWork[i].Init((eNotificationWorkType)i);
		}
		this._dicNotificationWork.Add(Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE.CN_CAMP, this._NotificationWork[0]);
		this._dicNotificationWork.Add(Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE.CN_RAID, this._NotificationWork[1]);
		if (this._uiInviteRaid == null)
		{
			this._uiInviteRaid = new UIInvitedRaid_CMovePanel();
		}
		this._uiInviteRaid.Init(this);
	}

	/// <summary>
	/// While the shop form is active the whole open is skipped, so the workers, invites and effect
	/// keep their earlier state.
	/// </summary>
	public override void Open()
	{
		UIIndoorStore uIIndoorStore = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");
		if (uIIndoorStore != null && uIIndoorStore.gameObject.activeSelf)
		{
			return;
		}
		base.Open();
		for (int i = 0; i < 2; i++)
		{
			this._NotificationWork[i].Open();
		}
		this._dicRaidInvite.Clear();
		this._initButtonIconEffect();
	}

	/// <summary>
	/// Each pass lets both workers poll and makes sure the effect exists. When the delay check
	/// passes, it replays the effect and arms the next delay. Random.Next excludes its upper bound,
	/// so that delay is 10 to 19.
	/// </summary>
	public override void UpdateForm()
	{
		for (int i = 0; i < 2; i++)
		{
			this._NotificationWork[i].Update();
		}
		this.CreateButtonEffect();
		if (this._cDelayTime.CheckTime())
		{
			System.Random random = new System.Random();
			int num = random.Next(10, 20);
			this._effectButtonIcon.PlayAnimation(string.Empty);
			this._cDelayTime.Set((float)num);
			this._cDelayTime.Play();
		}
	}

	public void CreateButtonEffect()
	{
		if (this._effectButtonIcon == null)
		{
			SFXEffect.BaseData effectBaseData = EffectUtility.MakeEffectBaseData(this._trEffectButtonIcon.gameObject, "FX_UI_LOBBY_ICON_TRAINING");
			this._effectButtonIcon = EffectManager.Instance.CreateEffect(effectBaseData, new SFXEffect.CallBack(this._buttonEffectCallback));
		}
	}

	/// <summary>
	/// Parenting comes first because the localPosition and localScale that follow are relative to
	/// the new parent. The effect then moves to the UI layer, gets a fixed render queue and is
	/// dropped from the manager's list by ID. The first Animator found under the form is disabled.
	/// </summary>
	private void _buttonEffectCallback(SFXEffect sfxEffect)
	{
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.position = Vector3.zero;
		sfxEffect.transform.localPosition = Vector3.zero;
		sfxEffect.transform.localScale = Vector3.one;
		ScreenUtility.ChangeLayerWithAllChildren(sfxEffect.transform, (int)TsLayer.UI);
		ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.Root3DGameObject, 3012);
		Animator componentInChildren = base.gameObject.GetComponentInChildren<Animator>();
		if (componentInChildren != null)
		{
			componentInChildren.enabled = false;
		}
		if (sfxEffect != null)
		{
			EffectManager.Instance.RemoveFromList(sfxEffect.ID);
		}
	}

	/// <summary>
	/// Creates the effect if needed and arms the first replay delay of 5 to 19, so the first replay
	/// can come sooner than later ones.
	/// </summary>
	public void _initButtonIconEffect()
	{
		if (this.m_bLoadButtonEffect)
		{
			return;
		}
		SFXEffect.BaseData effectBaseData;
		if (this._effectButtonIcon == null)
		{
			effectBaseData = EffectUtility.MakeEffectBaseData(this._trEffectButtonIcon.gameObject, "FX_UI_LOBBY_ICON_TRAINING");
			this._effectButtonIcon = EffectManager.Instance.CreateEffect(effectBaseData, new SFXEffect.CallBack(this._buttonEffectCallback));
		}
		System.Random random = new System.Random();
		int num = random.Next(5, 20);
		this._cDelayTime.Set((float)num);
		this._cDelayTime.Play();
		this.m_bLoadButtonEffect = true;
	}

	public override void BindUIControls()
	{
		base.BindUIControls();
		this._NotificationWork[0].BindUIControls("Content_Normal");
		this._NotificationWork[1].BindUIControls("Content_Raid");
		this.BindControl<UIContentViewInfo_GuideQuest>(ref this._NotificationWork_GuideQuest, "Content_GuideQuest");
		this.BindControl<UIContentViewInfo_Achievement>(ref this._NotificationWork_Achievement, "Content_Achievement");
		this.BindControl<UIContentViewInfo_Mission>(ref this._NotificationWork_Mission, "Content_Mission");
		// Anchor for the icon effect. Both effect-creating methods read its gameObject, so it must
		// be bound first.
		this.BindControl<Transform>(ref this._trEffectButtonIcon, "Hero_Pot (1)");
	}

	public override void BindUIEvents()
	{
		base.BindUIEvents();
		for (int i = 0; i < 2; i++)
		{
			this._NotificationWork[i].BindUIEvents();
		}
	}

	public override void Close()
	{
		base.Close();
	}

	public void RefreshContentInfo(Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE eContentNotice)
	{
		if (this._dicNotificationWork.ContainsKey(eContentNotice))
		{
			this._dicNotificationWork[eContentNotice].RefreshContentInfo(eContentNotice);
		}
	}

	public void RemoveNotice(ContentsNotificationData notificationData)
	{
		if (!this._dicNotificationWork.ContainsKey(notificationData.ContentNotice))
		{
			return;
		}
		this._dicNotificationWork[notificationData.ContentNotice].RemoveNotice(notificationData);
	}

	public void ShowContentInfo(Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE eContentNotice)
	{
		if (this._dicNotificationWork.ContainsKey(eContentNotice))
		{
			this._dicNotificationWork[eContentNotice].ShowContentInfo();
		}
	}

	/// <summary>
	/// A repeat from the same inviter is ignored, but the panel is still refreshed. A new entry is
	/// stored as its own RaidInviteInfo, filled from the argument through Set.
	/// </summary>
	public void AddContentsNotification_Raid(Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE eContentNotice, RaidInviteInfo raidInviteInfo)
	{
		if (!this._dicRaidInvite.ContainsKey(raidInviteInfo.InviteUserID))
		{
			RaidInviteInfo raidInviteInfo2 = new RaidInviteInfo();
			raidInviteInfo2.Set(raidInviteInfo);
			this._dicRaidInvite.Add(raidInviteInfo2.InviteUserID, raidInviteInfo2);
		}
		this._setRaidInfo();
	}

	/// <summary>
	/// Shows the invite under the first key in the dictionary's enumeration, which Dictionary does
	/// not promise is insertion order. With no invites the panel is hidden.
	/// </summary>
	private void _setRaidInfo()
	{
		if (this._dicRaidInvite.Count > 0)
		{
			this._uiInviteRaid.SetRaidInfo(this._dicRaidInvite[this._dicRaidInvite.Keys.ToArray<long>()[0]]);
		}
		else
		{
			this._uiInviteRaid.SetActive(false);
		}
	}

	/// <summary>
	/// An unknown inviter leaves the dictionary unchanged, yet the panel is still reset and the
	/// next invite, if any, is shown.
	/// </summary>
	public void RemoveRaidInviteInfo(RaidInviteInfo raidInviteInfo)
	{
		if (this._dicRaidInvite.ContainsKey(raidInviteInfo.InviteUserID))
		{
			this._dicRaidInvite.Remove(raidInviteInfo.InviteUserID);
		}
		this._uiInviteRaid.InitRaidInviteInfo();
		this._setRaidInfo();
	}

	public void HideIcon()
	{
	}
}
