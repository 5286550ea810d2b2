/*
 * Runs one notification column: an icon button with a count label and alarm sprites, plus a grid
 * of notice rows that slides in from the left and back out. Update polls on a two-step timer. For
 * the NORMAL type it builds camp notice data and adds or removes a row, then refreshes the icon
 * widgets. Clicking the icon toggles the SHOW/HIDE state and forces a grid reposition, whose
 * callback lays rows out and tweens the visible ones. Row data and row views sit in two lists that
 * the code reads by the same index. BindUIControls must come before Init, which uses the bound
 * grid.
 */
using foundation;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotificationWork
{
	private UISprite m_spAlramComplete;

	private UISprite m_spAlramIng;

	private UILabel m_lbNumber;

	private UIButton m_btIcon;

	private Transform m_trNotication;

	private UIGrid _gridNotice;

	private UIScrollView _svNotice;

	private UIForm _uiForm;

	private Transform _trBase;

	/// <summary>
	/// Notice data behind each row. Its count feeds the number label, and entry i is paired with
	/// view i in m_ListTransformNotice.
	/// </summary>
	private List<ContentsNotificationData> m_ListContentNotice = new List<ContentsNotificationData>();

	/// <summary>
	/// Transforms of the row views created under the grid. Layout, tweens and removal all read them
	/// by index.
	/// </summary>
	private List<Transform> m_ListTransformNotice = new List<Transform>();

	private eNotificationWorkType m_eWorkType;

	/// <summary>
	/// Starts at HIDE. ShowContentInfo toggles it, and HideIcon forces it back to HIDE.
	/// </summary>
	private eNoticePositionState m_eNoticeState = eNoticePositionState.HIDE;

	private NrTableBuildInfo _BuildInfo_BattleSelect;

	/// <summary>
	/// Shared buffer for ReplaceParam. Each text build overwrites it, and the result is copied into
	/// the data's Text right after.
	/// </summary>
	private string m_strText = string.Empty;

	/// <summary>
	/// While true, ShowContentInfo ignores clicks. _Callback_MoveShow clears it.
	/// </summary>
	private bool _bIsMove;

	/// <summary>
	/// Reset on every poll and set from IsCampComplete only when a camp notice kind is found. It
	/// picks which alarm sprite shows.
	/// </summary>
	private bool m_bContentComplete;

	private MelreLix.TimesUtility.CDelayTime m_DelayTime = new MelreLix.TimesUtility.CDelayTime();

	/// <summary>
	/// Set by RemoveNotice so the next _onReposition only re-lays rows and skips the slide tweens.
	/// </summary>
	private bool _bJustReposition;

	public eNoticePositionState NoticeState
	{
		get
		{
			return this.m_eNoticeState;
		}
	}

	public NrTableBuildInfo BuildInfo_BattleSelect
	{
		get
		{
			return this._BuildInfo_BattleSelect;
		}
	}

	public NotificationWork(UIForm form)
	{
		this._uiForm = form;
	}

	/// <summary>
	/// strBase names the column root. If it is missing, the child bindings are skipped, and Update
	/// and BindUIEvents later return early on the same null check.
	/// </summary>
	public void BindUIControls(string strBase)
	{
		this._uiForm.BindControl<Transform>(ref this._trBase, strBase);
		if (this._trBase == null)
		{
			return;
		}
		this._uiForm.BindControl<UISprite>(this._trBase, ref this.m_spAlramComplete, "Sprite_Alram_complete", 0);
		this._uiForm.BindControl<UISprite>(this._trBase, ref this.m_spAlramIng, "Sprite_Alram_ing", 0);
		this._uiForm.BindControl<UILabel>(this._trBase, ref this.m_lbNumber, "Number", 0);
		this._uiForm.BindControl<UIButton>(this._trBase, ref this.m_btIcon, "NotifyIcon", 0);
		this._uiForm.BindControl<Transform>(this._trBase, ref this.m_trNotication, "Notification", 0);
		this._uiForm.BindControl<UIGrid>(this._trBase, ref this._gridNotice, "Notification", 0);
		this._uiForm.BindControl<UIScrollView>(this._trBase, ref this._svNotice, "View_Info", 0);
	}

	public void BindUIEvents()
	{
		if (this._trBase == null)
		{
			return;
		}
		this._uiForm.BindEvent(this.m_btIcon, new EventDelegate.Callback(this.Click_Icon));
	}

	/// <summary>
	/// Swaps the grid's reposition callback to RepositionGridChild, so _gridNotice must already be
	/// bound. The build info is always table entry 0.
	/// </summary>
	public void Init(eNotificationWorkType worktype)
	{
		this.m_eWorkType = worktype;
		this._BuildInfo_BattleSelect = TableBuildInfo.Instance.Get(0);
		this._gridNotice.onReposition = new UIGrid.OnReposition(this.RepositionGridChild);
	}

	/// <summary>
	/// Does nothing until the timer check passes. It then re-arms the timer at 2, so the work below
	/// runs once per interval, not every frame.
	/// </summary>
	public void Update()
	{
		if (this._trBase == null)
		{
			return;
		}
		if (!this.m_DelayTime.CheckTime())
		{
			return;
		}
		this.m_DelayTime.Set(2f);
		this.m_DelayTime.Play();
		this.m_bContentComplete = false;
		if (this.m_eWorkType == eNotificationWorkType.NORMAL)
		{
			Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE eContentNotice = Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE.CN_NONE;
			// Casts 0, 1 and 2 to the notice enum, and only the value equal to CN_CAMP does any
			// work.
			for (int i = 0; i < 3; i++)
			{
				eContentNotice = (Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE)i;
				if (eContentNotice == Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE.CN_CAMP)
				{
					ContentsNotificationData contentsNotificationData = this.MakeContentsNotificationData(eContentNotice);
					if (contentsNotificationData.ContentNotice != Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE.CN_NONE)
					{
						this.m_bContentComplete = User.Instance.IsCampComplete();
						// Acts only when no matching SHOW entry exists. A SHOW state adds a row,
						// and any other state removes the row of that kind.
						if (!this._isContainsNotifyData(contentsNotificationData))
						{
							if (contentsNotificationData.ContentNoticeState == Teldetec.COMMON.COMMON_Type.eCONTENTNOTICESTATE.CNS_SHOW)
							{
								if (this._addNotification(contentsNotificationData))
								{
								}
							}
							else if (this._delNotification(contentsNotificationData))
							{
							}
						}
					}
				}
			}
		}
		// The count text is refreshed on every poll. The branches below decide which widgets are
		// active.
		this.m_lbNumber.text = this.m_ListContentNotice.Count.ToString();
		if (this.m_ListContentNotice.Count > 0)
		{
			NGUITools.SetActive(this.m_btIcon.gameObject, true);
			// Only a completed camp turns on the complete sprite. The in-progress sprite stays off
			// in both branches.
			if (this.m_bContentComplete)
			{
				NGUITools.SetActive(this.m_spAlramComplete.gameObject, true);
				NGUITools.SetActive(this.m_spAlramIng.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(this.m_spAlramComplete.gameObject, false);
				NGUITools.SetActive(this.m_spAlramIng.gameObject, false);
			}
			NGUITools.SetActive(this.m_lbNumber.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(this.m_btIcon.gameObject, false);
			NGUITools.SetActive(this.m_spAlramComplete.gameObject, false);
			NGUITools.SetActive(this.m_spAlramIng.gameObject, false);
			NGUITools.SetActive(this.m_lbNumber.gameObject, false);
		}
	}

	/// <summary>
	/// Counts as present only when an entry is Equal to the data and its stored state is CNS_SHOW.
	/// </summary>
	private bool _isContainsNotifyData(ContentsNotificationData data)
	{
		for (int i = 0; i < this.m_ListContentNotice.Count; i++)
		{
			if (this.m_ListContentNotice[i].Equals(data) && this.m_ListContentNotice[i].ContentNoticeState == Teldetec.COMMON.COMMON_Type.eCONTENTNOTICESTATE.CNS_SHOW)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Stacks rows downward from y 0. Each row is placed at the running offset, and the offset then
	/// drops 177 for a raid row or 75 for any other. Example: camp, raid, camp gives y 0, -75,
	/// -252. Only indices that also have a transform are placed.
	/// </summary>
	public void RepositionGridChild()
	{
		if (this.m_ListContentNotice != null)
		{
			Vector3 zero = Vector3.zero;
			float num = 0f;
			for (int i = 0; i < this.m_ListContentNotice.Count; i++)
			{
				if (this.m_ListTransformNotice.Count > i)
				{
					if (this.m_ListTransformNotice[i] != null)
					{
						this.m_ListTransformNotice[i].localPosition = zero;
					}
					if (this.m_ListContentNotice[i].ContentNotice == Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE.CN_RAID)
					{
						num -= 177f;
					}
					else
					{
						num -= 75f;
					}
					zero.y = num;
				}
			}
		}
	}

	/// <summary>
	/// Hides the alarm sprites and label and snaps the grid to the hidden position. The timer is
	/// armed at 0, so the next Update polls at once.
	/// </summary>
	public void Open()
	{
		NGUITools.SetActive(this.m_spAlramComplete.gameObject, false);
		NGUITools.SetActive(this.m_spAlramIng.gameObject, false);
		NGUITools.SetActive(this.m_lbNumber.gameObject, false);
		this.HideIcon();
		this.m_DelayTime.Set(0f);
		this.m_DelayTime.Play();
	}

	/// <summary>
	/// A raid notice is built directly as SHOW, and other kinds go through
	/// MakeContentsNotificationData. It stops if the list already holds an Equal entry or the state
	/// is CNS_NONE. The second Contains check is needed because _addNotiNormal already appends the
	/// data itself, while _addNotiRaid does not.
	/// </summary>
	public void AddContentsNotification(Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE eContentNotice, RaidInviteInfo raidInviteInfo)
	{
		ContentsNotificationData contentsNotificationData = new ContentsNotificationData();
		if (eContentNotice == Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE.CN_RAID)
		{
			contentsNotificationData.ContentNotice = eContentNotice;
			contentsNotificationData.ContentNoticeState = Teldetec.COMMON.COMMON_Type.eCONTENTNOTICESTATE.CNS_SHOW;
		}
		else
		{
			contentsNotificationData = this.MakeContentsNotificationData(eContentNotice);
		}
		contentsNotificationData.m_RaidInviteInfo = raidInviteInfo;
		if (this.m_ListContentNotice.Contains(contentsNotificationData))
		{
			return;
		}
		if (contentsNotificationData.ContentNoticeState == Teldetec.COMMON.COMMON_Type.eCONTENTNOTICESTATE.CNS_NONE)
		{
			return;
		}
		if (!this._isContainsNotifyData(contentsNotificationData) && contentsNotificationData.ContentNoticeState == Teldetec.COMMON.COMMON_Type.eCONTENTNOTICESTATE.CNS_SHOW && this._addNotification(contentsNotificationData))
		{
			if (!this.m_ListContentNotice.Contains(contentsNotificationData))
			{
				this.m_ListContentNotice.Add(contentsNotificationData);
			}
		}
	}

	/// <summary>
	/// Dispatches by kind, and any kind other than CN_CAMP or CN_RAID yields false.
	/// </summary>
	private bool _addNotification(ContentsNotificationData contentsNotificationData)
	{
		bool result = false;
		if (contentsNotificationData.ContentNotice == Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE.CN_CAMP)
		{
			result = this._addNotiNormal(contentsNotificationData);
		}
		else if (contentsNotificationData.ContentNotice == Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE.CN_RAID)
		{
			result = this._addNotiRaid(contentsNotificationData);
		}
		return result;
	}

	/// <summary>
	/// CN_CAMP and CN_RAID both go through _delNotiMessage, and other kinds return false.
	/// </summary>
	private bool _delNotification(ContentsNotificationData contentsNotificationData)
	{
		bool result = false;
		if (contentsNotificationData.ContentNotice != Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE.CN_CAMP)
		{
			if (contentsNotificationData.ContentNotice == Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE.CN_RAID)
			{
				result = this._delNotiMessage(contentsNotificationData);
			}
		}
		else
		{
			result = this._delNotiMessage(contentsNotificationData);
		}
		return result;
	}

	/// <summary>
	/// Matches on notice kind alone, unlike _isContainsNotifyData, which needs Equals and a SHOW
	/// state.
	/// </summary>
	private bool _isContainsNotice(ContentsNotificationData contentsNotificationData)
	{
		if (this.m_ListContentNotice != null)
		{
			for (int i = 0; i < this.m_ListContentNotice.Count; i++)
			{
				if (this.m_ListContentNotice[i].ContentNotice == contentsNotificationData.ContentNotice)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Pushes the new data into the existing row view of the same kind, found at the same index in
	/// the transform list.
	/// </summary>
	private void _setContainsData(ContentsNotificationData contentsNotificationData)
	{
		if (this.m_ListContentNotice != null)
		{
			for (int i = 0; i < this.m_ListContentNotice.Count; i++)
			{
				if (this.m_ListContentNotice[i].ContentNotice == contentsNotificationData.ContentNotice)
				{
					UIContentViewInfo_Normal component = this.m_ListTransformNotice[i].GetComponent<UIContentViewInfo_Normal>();
					component.SetContentViewInfo(contentsNotificationData);
				}
			}
		}
	}

	/// <summary>
	/// An exact SHOW match returns false. A row of the same kind is refreshed in place and also
	/// returns false. Only a new kind creates a view under the grid and appends both its transform
	/// and its data.
	/// </summary>
	private bool _addNotiNormal(ContentsNotificationData contentsNotificationData)
	{
		if (this._isContainsNotifyData(contentsNotificationData))
		{
			return false;
		}
		if (this._isContainsNotice(contentsNotificationData))
		{
			this._setContainsData(contentsNotificationData);
			return false;
		}
		ContentView_Normal contentView_Normal = new ContentView_Normal(this._uiForm, contentsNotificationData, this._gridNotice.transform);
		if (contentView_Normal != null)
		{
			this.m_ListTransformNotice.Add(contentView_Normal.ObjViewInfo.transform);
			this.m_ListContentNotice.Add(contentsNotificationData);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Creates the row view under the grid, appends its transform and activates the parent of the
	/// Notification node. The data entry is appended by the caller.
	/// </summary>
	private bool _addNotiRaid(ContentsNotificationData contentsNotificationData)
	{
		if (this._isContainsNotifyData(contentsNotificationData))
		{
			return false;
		}
		ContentView_Raid contentView_Raid = new ContentView_Raid(this._uiForm, contentsNotificationData, this._gridNotice.transform);
		if (contentView_Raid != null)
		{
			UnityEngine.Debug.LogError("contentsViewRaid != null");
			this.m_ListTransformNotice.Add(contentView_Raid.ObjViewInfo.transform);
			this.m_trNotication.parent.gameObject.SetActive(true);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Removes the first entry of the same kind together with the view at that index, destroying
	/// its game object. It returns true after that one removal.
	/// </summary>
	private bool _delNotiMessage(ContentsNotificationData contentsNotificationData)
	{
		if (this._isContainsNotice(contentsNotificationData))
		{
			for (int i = 0; i < this.m_ListContentNotice.Count; i++)
			{
				if (this.m_ListContentNotice[i].ContentNotice == contentsNotificationData.ContentNotice)
				{
					this.m_ListContentNotice.Remove(this.m_ListContentNotice[i]);
					if (this.m_ListTransformNotice[i] != null)
					{
						UnityEngine.Object.Destroy(this.m_ListTransformNotice[i].gameObject);
						this.m_ListTransformNotice.Remove(this.m_ListTransformNotice[i]);
					}
					UnityEngine.Debug.LogError(string.Concat("_delNotiNormal(", contentsNotificationData.ContentNotice, ")"));
					return true;
				}
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// With no table row, it returns initialized SHOW data for the kind. A CN_CAMP row goes to
	/// AddContentCamp. Any other kind with a row gets a new ContentsNotificationData whose kind and
	/// state are left as constructed.
	/// </summary>
	public ContentsNotificationData MakeContentsNotificationData(Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE eContentNotice)
	{
		NrTableContent_Notice contentNotice = TableContent_Notice.Instance.GetContentNotice(eContentNotice);
		ContentsNotificationData result;
		if (contentNotice == null)
		{
			result = new ContentsNotificationData();
			result.Init();
			result.ContentNotice = eContentNotice;
			result.ContentNoticeState = Teldetec.COMMON.COMMON_Type.eCONTENTNOTICESTATE.CNS_SHOW;
		}
		else
		{
			Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE eCONTENTNOTICE = eContentNotice;
			if (eCONTENTNOTICE == Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE.CN_CAMP)
			{
				return this.AddContentCamp(eContentNotice, contentNotice);
			}
			result = new ContentsNotificationData();
		}
		return result;
	}

	/// <summary>
	/// At scenario 1, map 0, floor 0 and difficulty 0, the next battle is fixed as Get(1, 0, 1, 1).
	/// Otherwise the current battle is looked up and its i16NextIndex gives the next one. A failed
	/// lookup returns the bare data.
	/// </summary>
	public ContentsNotificationData AddContentScenario(Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE eContentNotice, NrTableContent_Notice _ContentNotice)
	{
		ContentsNotificationData contentsNotificationData = new ContentsNotificationData();
		NrTableBattleInfo nrTableBattleInfo = null;
		NrTableBattleInfo nrTableBattleInfo2 = null;
		if (User.Instance.i32NowScenarioID == 1 && User.Instance.i32NowMapID == 0 && User.Instance.i32NowFloorID == 0 && User.Instance.i16NowDifficultyLevel == 0)
		{
			nrTableBattleInfo2 = TableBattleInfo.Instance.Get(1, 0, 1, 1);
		}
		else
		{
			nrTableBattleInfo = TableBattleInfo.Instance.Get(User.Instance.i32NowScenarioID, User.Instance.i32NowMapID, User.Instance.i32NowFloorID, User.Instance.i16NowDifficultyLevel);
			if (nrTableBattleInfo == null)
			{
				return contentsNotificationData;
			}
		}
		if (nrTableBattleInfo2 == null)
		{
			nrTableBattleInfo2 = TableBattleInfo.Instance.GetBattleInfoByNextIndex(nrTableBattleInfo.i16NextIndex);
		}
		if (nrTableBattleInfo2 == null)
		{
			return contentsNotificationData;
		}
		int scenarioBattleMapLimitValue = ContentLimit.Instance.GetScenarioBattleMapLimitValue();
		int scenarioScenarioLimitValue = ContentLimit.Instance.GetScenarioScenarioLimitValue();
		// The floor limit is checked only when the map limit is positive. Example: with a map
		// limit of 3, a next MapID of 4 returns the bare data, with no kind or SHOW state set.
		if (scenarioBattleMapLimitValue > 0)
		{
			if (scenarioBattleMapLimitValue < nrTableBattleInfo2.MapID)
			{
				return contentsNotificationData;
			}
			if (scenarioScenarioLimitValue > 0 && scenarioScenarioLimitValue < nrTableBattleInfo2.FloorID)
			{
				return contentsNotificationData;
			}
		}
		contentsNotificationData.ContentNotice = eContentNotice;
		contentsNotificationData.ContentNoticeState = Teldetec.COMMON.COMMON_Type.eCONTENTNOTICESTATE.CNS_SHOW;
		// The text's count and count1 parameters become the next battle's MapID and FloorID.
		TextParser.Instance.ReplaceParam(ref this.m_strText, new object[]
		{
			TableText.Instance.GetText(_ContentNotice.strTextGroup, _ContentNotice.strIndex_Ing),
			"count",
			nrTableBattleInfo2.MapID,
			"count1",
			nrTableBattleInfo2.FloorID
		});
		contentsNotificationData.Text = this.m_strText;
		return contentsNotificationData;
	}

	/// <summary>
	/// The state is CNS_NONE for zero or negative hero counts and CNS_SHOW otherwise. The text is
	/// built either way, so 2 heroes gives count 2 and count1 4.
	/// </summary>
	public ContentsNotificationData AddContentCamp(Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE eContentNotice, NrTableContent_Notice _ContentNotice)
	{
		int campHeroCount = User.Instance.GetCampHeroCount();
		ContentsNotificationData contentsNotificationData = new ContentsNotificationData();
		contentsNotificationData.ContentNotice = eContentNotice;
		if (campHeroCount <= 0)
		{
			contentsNotificationData.ContentNoticeState = Teldetec.COMMON.COMMON_Type.eCONTENTNOTICESTATE.CNS_NONE;
		}
		else
		{
			contentsNotificationData.ContentNoticeState = Teldetec.COMMON.COMMON_Type.eCONTENTNOTICESTATE.CNS_SHOW;
		}
		TextParser.Instance.ReplaceParam(ref this.m_strText, new object[]
		{
			TableText.Instance.GetText(_ContentNotice.strTextGroup, _ContentNotice.strIndex_Ing),
			"count",
			campHeroCount,
			"count1",
			4
		});
		contentsNotificationData.Text = this.m_strText;
		return contentsNotificationData;
	}

	public void Click_Icon()
	{
		this.ShowContentInfo();
	}

	/// <summary>
	/// Flips the state, resets the scroll view and swaps the grid callback to _onReposition before
	/// forcing a reposition. That callback therefore stays in place for later grid repositions too.
	/// </summary>
	public void ShowContentInfo()
	{
		if (this._bIsMove)
		{
			return;
		}
		if (this.m_eNoticeState == eNoticePositionState.SHOW)
		{
			this.m_eNoticeState = eNoticePositionState.HIDE;
		}
		else
		{
			this.m_eNoticeState = eNoticePositionState.SHOW;
		}
		this._svNotice.ResetPosition();
		this._gridNotice.onReposition = new UIGrid.OnReposition(this._onReposition);
		this._gridNotice.repositionNow = true;
		this._gridNotice.Reposition();
	}

	/// <summary>
	/// Lays rows out first. A pending _bJustReposition is consumed here and stops any tweening. The
	/// panel's view height decides which rows count as visible, meaning their absolute y is below
	/// that height.
	/// </summary>
	private void _onReposition()
	{
		this.RepositionGridChild();
		if (this._bJustReposition)
		{
			this._bJustReposition = false;
			return;
		}
		if (this.m_ListTransformNotice.Count <= 0)
		{
			return;
		}
		float num = 0f;
		UIPanel uIPanel = this._svNotice.gameObject.GetComponent<UIPanel>();
		if (uIPanel != null)
		{
			num = uIPanel.GetViewSize().y;
		}
		// Visible rows are pushed 370 left, and the last visible index is kept. The grid is then
		// moved to 0, and rows 0 through that index tween back to x 0. Example: view height 200
		// with rows at 0, -75 and -252 tweens rows 0 and 1 with delays 0 and 0.1. Row 0 is tweened
		// even if nothing is visible.
		if (this.m_eNoticeState == eNoticePositionState.SHOW)
		{
			int num2 = 0;
			for (int i = 0; i < this.m_ListTransformNotice.Count; i++)
			{
				float num3 = 0f;
				num3 = this.m_ListTransformNotice[i].localPosition.y;
				if (num3 < 0f)
				{
					num3 *= -1f;
				}
				if (num3 >= 0f && num3 < num)
				{
					Vector3 localPosition = this.m_ListTransformNotice[i].localPosition;
					localPosition.x -= 370f;
					this.m_ListTransformNotice[i].localPosition = localPosition;
					num2 = i;
				}
			}
			this._setGridNoticePosition(eNoticePositionState.SHOW);
			for (int j = 0; j <= num2; j++)
			{
				TweenPosition tweenPosition = this.m_ListTransformNotice[j].GetComponent<TweenPosition>();
				if (tweenPosition == null)
				{
					tweenPosition = this.m_ListTransformNotice[j].gameObject.AddComponent<TweenPosition>();
				}
				Vector3 localPosition2 = this.m_ListTransformNotice[j].localPosition;
				localPosition2.x = 0f;
				tweenPosition.@from = this.m_ListTransformNotice[j].localPosition;
				tweenPosition.to = localPosition2;
				tweenPosition.duration = 0.5f;
				tweenPosition.delay = 0.1f * (float)j;
				tweenPosition.method = UITweener.Method.EaseIn;
				// Clearing onFinished drops any _callBackMoveHide that an earlier hide left on
				// this tween, so showing does not end with the grid snapping back to the hidden
				// spot.
				tweenPosition.onFinished.Clear();
				tweenPosition.ResetToBeginning();
				tweenPosition.PlayForward();
			}
		}
		else
		{
			// Rows from the last visible index down to 0 tween out to x -370. The delay grows
			// toward row 0, so the top row leaves last, and its finish moves the grid to the
			// hidden position.
			int num4 = 0;
			for (int k = 0; k < this.m_ListTransformNotice.Count; k++)
			{
				float num5 = 0f;
				num5 = this.m_ListTransformNotice[k].localPosition.y;
				if (num5 < 0f)
				{
					num5 *= -1f;
				}
				if (num5 >= 0f && num5 < num)
				{
					num4 = k;
				}
			}
			for (int l = num4; l >= 0; l--)
			{
				TweenPosition tweenPosition2 = this.m_ListTransformNotice[l].GetComponent<TweenPosition>();
				if (tweenPosition2 == null)
				{
					tweenPosition2 = this.m_ListTransformNotice[l].gameObject.AddComponent<TweenPosition>();
				}
				Vector3 localPosition3 = this.m_ListTransformNotice[l].localPosition;
				localPosition3.x = -370f;
				tweenPosition2.@from = this.m_ListTransformNotice[l].localPosition;
				tweenPosition2.to = localPosition3;
				tweenPosition2.duration = 0.5f;
				tweenPosition2.delay = 0.1f * (float)(num4 - l);
				tweenPosition2.method = UITweener.Method.EaseOut;
				tweenPosition2.ResetToBeginning();
				tweenPosition2.PlayForward();
				if (l == 0)
				{
					tweenPosition2.onFinished.Add(new EventDelegate(new EventDelegate.Callback(this._callBackMoveHide)));
				}
			}
		}
	}

	/// <summary>
	/// Runs when the hide tween of row 0 finishes and snaps the grid to the hidden position.
	/// </summary>
	public void _callBackMoveHide()
	{
		this._setGridNoticePosition(eNoticePositionState.HIDE);
	}

	/// <summary>
	/// Forces the hidden state without tweening the rows.
	/// </summary>
	public void HideIcon()
	{
		this.m_eNoticeState = eNoticePositionState.HIDE;
		this._setGridNoticePosition(eNoticePositionState.HIDE);
	}

	/// <summary>
	/// HIDE puts the grid at x -370, and SHOW puts it at the origin.
	/// </summary>
	private void _setGridNoticePosition(eNoticePositionState noticePositionState)
	{
		if (noticePositionState == eNoticePositionState.HIDE)
		{
			this._gridNotice.transform.localPosition = new Vector3(-370f, 0f, 0f);
		}
		else if (noticePositionState == eNoticePositionState.SHOW)
		{
			this._gridNotice.transform.localPosition = Vector3.zero;
		}
	}

	public void _Callback_MoveShow()
	{
		this._bIsMove = false;
	}

	public void Click_Link(UIContentViewInfo _UIContentViewInfo)
	{
		Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE contentNotice = _UIContentViewInfo.ContentNotice;
	}

	/// <summary>
	/// Drops only the data entry. Its row view is left in place.
	/// </summary>
	public void RemoveRaidNotice(ContentsNotificationData notificationData)
	{
		if (this.m_ListContentNotice.Contains(notificationData))
		{
			this.m_ListContentNotice.Remove(notificationData);
		}
	}

	/// <summary>
	/// Removes the Equal data entry and the view at the same index, destroying its game object. It
	/// then asks the grid to reposition with _bJustReposition set, so the rows close up without
	/// sliding.
	/// </summary>
	public void RemoveNotice(ContentsNotificationData notificationData)
	{
		if (this.m_ListContentNotice.Contains(notificationData))
		{
			for (int i = 0; i < this.m_ListContentNotice.Count; i++)
			{
				if (this.m_ListContentNotice[i].Equals(notificationData))
				{
					this.m_ListContentNotice.Remove(notificationData);
					if (this.m_ListTransformNotice.Count > i)
					{
						UnityEngine.Object.Destroy(this.m_ListTransformNotice[i].gameObject);
						this.m_ListTransformNotice.Remove(this.m_ListTransformNotice[i]);
					}
				}
			}
			this._bJustReposition = true;
			this._gridNotice.repositionNow = true;
		}
	}

	/// <summary>
	/// Only while the column is shown, it replaces every entry of the given kind with freshly built
	/// data. The row views are not updated here.
	/// </summary>
	public void RefreshContentInfo(Teldetec.COMMON.COMMON_Type.eCONTENTNOTICE eContentNotice)
	{
		if (this.m_eNoticeState != eNoticePositionState.SHOW)
		{
			return;
		}
		for (int i = 0; i < this.m_ListContentNotice.Count; i++)
		{
			if (this.m_ListContentNotice[i].ContentNotice == eContentNotice)
			{
				this.m_ListContentNotice[i] = this.MakeContentsNotificationData(eContentNotice);
			}
		}
	}
}
