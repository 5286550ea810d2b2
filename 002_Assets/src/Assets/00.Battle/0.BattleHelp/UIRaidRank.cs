/*
 * Drives a raid ranking panel with two parallel tabs: index 0 lists all players and index 1 the
 * player's own ranking, and each tab has its own CustomGrid, backing list and toggle. Init loads
 * the row prefab and creates the lists, then binds the controls and the tab events, and Open fills
 * in the season countdown. InitRankingList clears both grids, asks the server for the player's own
 * rank and for page 1 of the full list, and registers a scroll-end callback that requests further
 * pages. Server replies come back through AddRankingList, which appends rows, tracks the last page
 * loaded and updates the player's percentile label. The no-rank message stays hidden until a
 * My-type reply arrives while the ranking list is hidden.
 */
using Teldetec.Memory;
using ScrollGrid;
using foundation;
using UnityEngine;
using System.Collections.Generic;

public class UIRaidRank
{
	/// <summary>
	/// One backing list per tab, indexed by the RankType value cast to int. Its Count is the insert
	/// position in AddRankingList and the range that _InitGrid removes.
	/// </summary>
	private System.Collections.Generic.List<object>[] _ListRankObject = new System.Collections.Generic.List<object>[2];
	/// <summary>
	/// The last page of the full ranking that arrived with data. The scroll-end callback requests
	/// this page plus one.
	/// </summary>
	private int m_i32Page = 1;

	/// <summary>
	/// Set only by a My-type reply that arrives while the ranking list is hidden, and cleared by
	/// InitRankingList. Until it is set, _ShowNoRankMessage keeps the message hidden.
	/// </summary>
	private bool m_bCompleteLoad_RankingList = false;

	#region UI Var
	private Transform _tfRankInfo = null;
	private UIToggle[] _tgRank = new UIToggle[2];
	private UIButton[] _btRank = new UIButton[2];
	private UILabel[] _lbRank = new UILabel[2];
	private UIButton[] _btnMatching = new UIButton[2];
	private CustomGrid[] _cgRankList = new CustomGrid[2];
	private UIScrollViewEx _svRankList = null;
	private UILabel _lbSeasonTime = null;
	private UILabel _lbRankPoint = null;
	private GameObject _goRankObject = null;
	private UILabel _lbNoRankMessage = null;
	#endregion
	

	public void Init(UIForm form)
	{
		_Initialize();
		_bindUIControls(form);
		_bindUIEvents(form);
	}

	void _bindUIControls(UIForm form)
	{
		form.BindControl<Transform>(ref _tfRankInfo, "RankInfo");

        form.BindControl<UIToggle>(ref _tgRank[0], "Btn_Ranking_All");
        form.BindControl<UIToggle>(ref _tgRank[1], "Btn_Ranking_User");

        form.BindControl<UIButton>(ref _btRank[0], "Btn_Ranking_All");
		form.BindControl<UIButton>(ref _btRank[1], "Btn_Ranking_User");

        // These labels are looked up under the toggles' transforms, so the toggles bound above
        // must be found first.
        form.BindControl<UILabel>(_tgRank[0].transform, ref _lbRank[0], "Label_AddFriend");
        form.BindControl<UILabel>(_tgRank[1].transform, ref _lbRank[1], "Label_AddFriend");

        form.BindControl<UIButton>(ref _btnMatching[0], "Btn_Raid_Enter");
		form.BindControl<UIButton>(ref _btnMatching[1], "Btn_Raid_Create");

		form.BindControl<CustomGrid>(ref _cgRankList[0], "Grid_RankingList_All");
		form.BindControl<CustomGrid>(ref _cgRankList[1], "Grid_RankingList_My");
		form.BindControl<UIScrollViewEx>(ref _svRankList, "Ranking_List");
		form.BindControl<UILabel>(ref _lbSeasonTime, "Label_SeasonInfo");
		form.BindControl<UILabel>(ref _lbRankPoint, "Label_Rank");
        form.BindControl<UILabel>(ref _lbNoRankMessage, "Label_NoRank");
    }

    void _bindUIEvents(UIForm form)
    {
        form.BindEvent(_btRank[1], _onSortRank_FriendRank);
        form.BindEvent(_btRank[0], _onSortRank_All);
    }

    public void Open()
    {
        _SetSeasonTime();
        _lbNoRankMessage.gameObject.SetActive(false);
	}

    public void SetActiveUI(bool bValue)
	{
		_tfRankInfo.gameObject.SetActive (bValue);
		_lbRankPoint.gameObject.SetActive (bValue);
	}

	void _Initialize()
	{
		// The row template for both grids. _Initialize runs before binding, so it is ready when
		// _InitGrid hands it to the grids.
		_goRankObject = ResourceCache.LoadFromResources ("Mobile/UI/Controls/Raid_Ranking_List2") as GameObject;

		for (int i = 0; i < 2; i++)
		{
			_ListRankObject [i] = new System.Collections.Generic.List<object> ();
		}
	}

	#region ====================================== Raid Ranking ======================================
	/// <summary>
	/// Ranking List Init
	/// </summary>
	public void InitRankingList()
	{
		_InitGrid ();
		//	UI
		User.Instance.SetToggleLabel( _tgRank, _lbRank, (int)Teldetec.COMMON.COMMON_Type.RankType.All );

		// Only the full-ranking grid pages. When its scroll passes the rear limit,
		// _CallbackRear_AllRank asks for the next page.
		_cgRankList[0].SetLimitOverCallback(null, _CallbackRear_AllRank);
		m_bCompleteLoad_RankingList = false;
		_SendRankingListREQ_MyRank ();
		_SendRankingListREQ_AllRank (m_i32Page);
	}

	void _InitGrid()
	{
		// Paging restarts at 1, which also lets the page-1 reply through the duplicate check in
		// AddRankingList.
		m_i32Page = 1;

		//	All Rank
		for (int i =0; i < 2; i++)
		{
			// Removes rows left from an earlier opening before the grid is reinitialised with the
			// same list.
			_cgRankList[i].RemoveRange(0, _ListRankObject[i].Count);
			_cgRankList[i].Init(_ListRankObject[i], _goRankObject);
			_cgRankList[i].CenterOnTarget(0);
			_svRankList.ResetPosition ();
		}
	}

	void _CallbackRear_AllRank()
	{
		_SendRankingListREQ_AllRank (m_i32Page + 1);
	}

	void _SendRankingListREQ_AllRank(int page)
	{
		PROTOCOL.GAME.GS_RANK_PAGE_REQ req = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_RANK_PAGE_REQ>();
		req.Page = page;
		req.RankType = (int)Teldetec.COMMON.eBattleRANK_Type.eRANK_Type_RAID;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RANK_PAGE_REQ, req);
		// The pooled request goes back to the pool straight after SendObject, so nothing here
		// keeps a reference to it.
		Core.Memory.ObjectPools.Release(req);
	}

	void _SendRankingListREQ_MyRank()
	{
		PROTOCOL.GAME.GS_RANK_BY_MYRANK_REQ req = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_RANK_BY_MYRANK_REQ>();
		req.range = 2;
		req.RankType = (int)Teldetec.COMMON.eBattleRANK_Type.eRANK_Type_RAID;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RANK_BY_MYRANK_REQ, req);
		Core.Memory.ObjectPools.Release(req);
	}

	public void AddRankingList(System.Collections.Generic.List<Teldetec.COMMON.RANK_USER_BATTLEDATA_INFO> data, Teldetec.COMMON.COMMON_Type.RankType rankingType, int page)
	{
		if (rankingType == Teldetec.COMMON.COMMON_Type.RankType.All)
		{
			// A repeated reply for the current page is dropped. For example, with m_i32Page 3, a
			// second page-3 reply returns here, while page 4 passes. Page 1 is exempt so that a
			// fresh load always gets through.
			if (m_i32Page != 1 && m_i32Page == page)
			{
				return;
			}

			// An empty page does not advance m_i32Page, so the next scroll-end request asks for
			// the same page number again.
			if (data.Count != 0)
				m_i32Page = page;
		}


		if (User.Instance.IsShowRankingList (Teldetec.COMMON.eBattleRANK_Type.eRANK_Type_RAID))
		{
			System.Collections.Generic.List<object> Temp = new System.Collections.Generic.List<object>();
			for (int i = 0; i< data.Count; i++)
			{
				Temp.Add(data[i]);

				// The player's own row updates the stored My battle data and the rank-percent
				// label.
				if (User.Instance.UserID == data[i].UserID)
				{
					User.Instance.Rank_BattleInfo[(int)Teldetec.COMMON.COMMON_Type.RankType.My].Set( data[i].BATTLEDATA );
					if (User.Instance.i32MaxRaid_UserNum != 0)
					{
						// The percentile is rounded up to a tenth of a percent. For example, rank
						// 37 of 1000 gives 37, ceil 37, times 0.1 = "3.7", and rank 1 of 3000
						// gives 0.33, ceil 1, so "0.1". The check above skips this when the total
						// is 0.
						float value = (float)data [i].Rank / (float)User.Instance.i32MaxRaid_UserNum * 1000 ;
						value = Mathf.Ceil(value) * 0.1f;
				
						string message = "-";
						foundation.NrTSingleton<TextParser>.Instance.ReplaceParam(ref message, new object[]{
							foundation.NrTSingleton<TableText>.Instance.GetTextByInterface( "2291" ),
							"rank", data[i].Rank,
							"percent", value.ToString("N1")});

						_lbRankPoint.text = message;
					}
				}
			}			

			_cgRankList[(int)rankingType].gameObject.SetActive (true);
			_cgRankList[(int)rankingType].InsertRange(_ListRankObject[(int)rankingType].Count, Temp);
			if (page == 1)
				_cgRankList[(int)rankingType].CenterOnTarget(0);

			_cgRankList[(int)rankingType].gameObject.SetActive (_tgRank[(int)rankingType].value);
			// With fewer than 10 rows the scroll view is snapped back to its start.
			if (_ListRankObject [(int)rankingType].Count < 10)
			{
				_svRankList.ResetPosition();
			}
			
			if (_lbNoRankMessage.gameObject.activeInHierarchy == true)
				_lbNoRankMessage.gameObject.SetActive (false);
		}
		else
		{
			if (rankingType == Teldetec.COMMON.COMMON_Type.RankType.My)
			{
				// Only a My-type reply enables the no-rank message, and only on this hidden-list
				// path.
				m_bCompleteLoad_RankingList = true;
			}
			_ShowNoRankMessage ();
		}
		

		
		//	Rank Set Name
		if (rankingType == Teldetec.COMMON.COMMON_Type.RankType.All)
		{
			User.Instance.SetToggleLabel( _tgRank, _lbRank, (int)Teldetec.COMMON.COMMON_Type.RankType.All );
		}

	}

	void _onSortRank_All()
	{
		// Tab handler: jumps the grid to its first row, relabels the toggles for that tab and
		// re-evaluates the no-rank message.
		_cgRankList[(int)Teldetec.COMMON.COMMON_Type.RankType.All].CenterOnTarget( 0 );
		_svRankList.ResetPosition ();
		User.Instance.SetToggleLabel( _tgRank, _lbRank, (int)Teldetec.COMMON.COMMON_Type.RankType.All );
		_ShowNoRankMessage ();
    }


	void _onSortRank_FriendRank()
	{
		_cgRankList[(int)Teldetec.COMMON.COMMON_Type.RankType.My].CenterOnTarget( 0 );
		_svRankList.ResetPosition ();
		User.Instance.SetToggleLabel( _tgRank, _lbRank, (int)Teldetec.COMMON.COMMON_Type.RankType.My );
		_ShowNoRankMessage ();
	}

	void _ShowNoRankMessage()
	{
		// The message is shown when the ranking list is hidden, or on the My tab when its list is
		// empty. Either way it stays hidden while m_bCompleteLoad_RankingList is false.
		bool Value = false;
		if (User.Instance.IsShowRankingList (Teldetec.COMMON.eBattleRANK_Type.eRANK_Type_RAID) == false)
		{
			Value = true;
		}

		//	모두
		if(_tgRank[0].value == true)
		{
			_lbNoRankMessage.text = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("921");
		}
		else if (_tgRank[1].value == true)
		{	//	나의 랭킹
			_lbNoRankMessage.text = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("922");

			if (_ListRankObject [1].Count == 0)
			{
				Value = true;
			}
		}

		if(m_bCompleteLoad_RankingList == false)
		{
			Value =false;
		}

		_lbNoRankMessage.gameObject.SetActive (Value);
	}
	#endregion

	/// <summary>
	/// Counts down to the next weekly ranking event, and shows 0 for every unit if the schedule is
	/// inactive. For example, with the event on Wednesday (3) at hour 10 and now Monday 22:15, day
	/// is 2, the hour is past so time = 24-22+10-1 = 11, day becomes 1 and min = 45, which gives 1d
	/// 11h 45m.
	/// </summary>
	void _SetSeasonTime()
	{
		int day = 0;
		int time = 0;
		int min = 0;
		string message = string.Empty;
		NrTableEvent_Schedule_Info tableEventSchedule = foundation.NrTSingleton<TableEvent_Schedule_Info>.Instance.GetByEventName(Teldetec.COMMON.COMMON_Type.eEVENT_REPEAT_WEEK_NAME.BATTLE_RANKING);
		
		if(tableEventSchedule.bActive == true)
		{
			System.DateTime now = System.DateTime.Now;
			day = 0;
			time = 0;
			min = 0;
			// The schedule's week type is subtracted from the DayOfWeek number (Sunday 0), and a
			// negative result wraps forward by 7.
			day = (int)tableEventSchedule.eEventRepeatWeekType - (int)now.DayOfWeek;
			if (day < 0)
			{
				day = 7 + day;
			}
			
			// Once today's event hour has passed, a same-day target moves to next week. One day is
			// then folded into the hours count, which spans midnight.
			if (now.Hour >= tableEventSchedule.i16Repeat_Hours_value)
			{
				if (day == 0)
				{
					day = 7 + day;
				}

				time = (24 - now.Hour) + tableEventSchedule.i16Repeat_Hours_value - 1;
				if (day > 0)
					day--;
			}
			else
			{
				time = tableEventSchedule.i16Repeat_Hours_value - now.Hour - 1;
			}
			
			// The current minute counts toward the hour total, so the hour values above subtract 1
			// and the remaining minutes are added here.
			min = 60 - now.Minute;
		}
		
		foundation.NrTSingleton<TextParser>.Instance.ReplaceParam( ref message, new object[]{
			foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("788"),
			"Day", day.ToString(),
			"Hour", time.ToString(),
			"Min", min.ToString() }
		);
		_lbSeasonTime.text = message;

	}
}
