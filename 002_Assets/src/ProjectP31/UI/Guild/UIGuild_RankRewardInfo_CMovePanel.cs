/*
 * Drives the guild rank reward window: it binds the window, close button, scroll view and grid,
 * then fills the grid with reward brackets. Init must run before SetRankList, because Init loads
 * the row prefab and binds the controls. SetRankList reads the rank table from its highest index
 * down to 0. It turns each entry's rank and percent thresholds into from/to ranges by carrying the
 * previous entry's values forward, then replaces the grid's rows.
 */
using System;
using System.Collections.Generic;
using foundation;
using UnityEngine;

public class UIGuild_RankRewardInfo_CMovePanel : CMovePanel
{
	private UIButton _btnClose;

	private UIScrollViewEx _svRewardList;

	private ScrollGrid.CustomGrid _grRewardList;

	private UIGuild_RankRewardInfo _uiGuildRankRewardInfo;

	private GameObject m_goRewardControl;

	private List<object> m_ListRewardObject = new List<object>();

	public void Init(UIForm form)
	{
		_init(form);
		_bindUIControls(form);
		_bindUIEvents(form);
	}

	private void _init(UIForm form)
	{
		if (_uiGuildRankRewardInfo == null)
		{
			_uiGuildRankRewardInfo = form as UIGuild_RankRewardInfo;
		}
		m_goRewardControl = MelreLix.ResourcesUtility.CreatePrefab("Mobile/UI/Controls/GuildReward_List", false);
		_vBasePos = Vector3.zero;
		_vTargerPos = Vector3.zero;
	}

	private void _bindUIControls(UIForm form)
	{
		form.BindControl(ref _trMovePanel, "RankingWindow");
		form.BindControl(_trMovePanel, ref _btnClose, "Btn_Exit", 0);
		form.BindControl(_trMovePanel, ref _svRewardList, "Scroll View_Request_List", 0);
		form.BindControl(_trMovePanel, ref _grRewardList, "Grid", 0);
	}

	private void _bindUIEvents(UIForm form)
	{
		form.BindEvent(_btnClose, _onClose);
	}

	private void _onClose()
	{
		_uiGuildRankRewardInfo.Close();
	}

	public void SetRankList()
	{
		if (_grRewardList != null)
		{
			// Removes the previous rows, counted through m_ListRewardObject, the list handed to
			// the grid below.
			_grRewardList.RemoveRange(0, m_ListRewardObject.Count);
		}
		_svRewardList.ResetPosition();
		List<object> list = new List<object>();
		int rankCount = NrTSingleton<TableGuildRankInfo>.Instance.GetRankCount();
		int prevRank = 0;
		int prevPercent = 0;
		// The loop runs from rankCount inclusive down to 0. Indices that return null are skipped
		// and do not advance prevRank or prevPercent.
		for (int index = rankCount; index >= 0; index--)
		{
			NrTableGuildRank rankInfo = NrTSingleton<TableGuildRankInfo>.Instance.GetRankInfo(index);
			if (rankInfo != null)
			{
				UIGuild_RankRewardControl.GuildRankInfo guildRankInfo = new UIGuild_RankRewardControl.GuildRankInfo();
				guildRankInfo.i32RankingUnique = rankInfo.i32RankingUnique;
				// Each range starts one past the previous threshold. Example: thresholds 1, 3, 10
				// give 1–1, 2–3, 4–10.
				guildRankInfo.i32RankingMin = prevRank + 1;
				guildRankInfo.i32RankingMax = rankInfo.i32RankingRank;
				// While prevPercent is 0 the range starts at 0; after that it starts one past it.
				// Example: percents 10, 30 give 0–10, 11–30.
				guildRankInfo.i32RankingPercentMin = ((prevPercent == 0) ? prevPercent : (prevPercent + 1));
				guildRankInfo.i32RankingPercentMax = rankInfo.i32RankingPercent;
				guildRankInfo.i32RewardArt = rankInfo.i32RewardHearts;
				guildRankInfo.i32RewardGold = rankInfo.i32RewardGold;
				list.Add(guildRankInfo);
				prevRank = rankInfo.i32RankingRank;
				prevPercent = rankInfo.i32RankingPercent;
			}
		}
		if (_grRewardList != null)
		{
			// The grid is bound to the member list and row prefab, the new rows are inserted at
			// the front, and the view is centered on the first row.
			_grRewardList.Init(m_ListRewardObject, m_goRewardControl);
			_grRewardList.InsertRange(0, list);
			_grRewardList.CenterOnTarget(0, true);
		}
	}
}
