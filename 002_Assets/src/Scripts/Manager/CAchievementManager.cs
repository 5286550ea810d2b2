/*
 * Keeps the client-side copy of a character's missions, achievements and two sets of event
 * achievements. Server records fill fixed slot arrays and are joined with table details, and their
 * states become per-type counters of entries that are complete but not yet rewarded. Server data
 * comes in through Process_AddAchievementData and SetCompleteInfo, while
 * Process_RestoreAchievementData and UpdateNewNotify rebuild the counters from the stored arrays.
 * The counters feed the badge properties, the list forms and the lobby widget. A pending
 * completion is held until ShowCompleteNotify hands it to the slide form and clears it, and each
 * Send_ method closes its packet gate after sending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Core.Memory;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.COMMON;
using static Define;
using foundation;
using MelreLix;
using InHouse.Framework;

public class CAchievementManager
{
	/// <summary>
	/// Fixed slot arrays, with 15 missions, 100 achievements, 70 NEW-type and 140 EVENT-type
	/// entries. Slots are created lazily by Process_AddAchievementData and are reused after Init
	/// instead of being freed, so a record that finds no free or matching slot is not stored.
	/// </summary>
	private AchievementInfo[]		 _Mission = new AchievementInfo[15];
	private AchievementInfo[]		 _Achievement = new AchievementInfo[100];
	private AchievementInfo[]		 _Achievement_Event_New = new AchievementInfo[70];
	private AchievementInfo[]		 _Achievement_Event_Event = new AchievementInfo[140];
	/// <summary>
	/// Detail of the most recent completion waiting to be shown, paired with _CompleteCount.
	/// ShowCompleteNotify shows nothing unless both are set.
	/// </summary>
	private NrAchieve_Detail         _CompleteInfo;
	private int                      _CompleteCount;
	private UIAchievementList        _uiAchievement;
	private	UIAchievementFinish_Notify _uiFinishNotify;
	private UIMissionList            _uiMission;
	private UIAchievementEventList   _uiAchievement_Event;
	private Achievement_Event_Info   _Event_Info = new Achievement_Event_Info();
	private Achievement_Event_Info   _New_Info = new Achievement_Event_Info();
	/// <summary>
	/// Set by Init and cleared by Receive_AllAchievementInfo_Get when the server answers with
	/// result 0.
	/// </summary>
	private bool                     _RefreshAllAchievementData;
	/// <summary>
	/// Counts complete, unrewarded entries per type. Only the keys seeded by InitNewNotify exist,
	/// so any code that indexes this dictionary directly throws for other types.
	/// </summary>
	private Dictionary<eACHIEVEMENT_TYPE, int> _NewNotify = new Dictionary<eACHIEVEMENT_TYPE, int>();
	/// <summary>
	/// Scratch list reused by GetAchievementDataByType to sort entries before they are appended to
	/// the caller's list.
	/// </summary>
	private List<AchievementInfo> _sortList = new List<AchievementInfo>();
	public CAchievementManager()
	{
		_CompleteInfo = null;
		_CompleteCount = 0;
		_RefreshAllAchievementData = false;
		// Seeds the counter keys here so the IsNewNotify properties can index them before any data
		// arrives.
		InitNewNotify();
	}

	public short Event_Index
	{
		// A value of 0 is treated as "no event running" by ShowLobbyAchievement_Event_Icon.
		get { return _Event_Info.AchievementIndex; }
	}

	public short New_Index
	{
		get { return _New_Info.AchievementIndex; }
	}

	public bool IsNewNotify
	{
		get {
			// True when at least one of the four achievement categories has an entry waiting for
			// its reward.
			if( _NewNotify[eACHIEVEMENT_TYPE.BATTLE]
				+ _NewNotify[eACHIEVEMENT_TYPE.SOLDIER]
				+ _NewNotify[eACHIEVEMENT_TYPE.EQUIPMENT]
				+ _NewNotify[eACHIEVEMENT_TYPE.GENERAL] > 0 )
			{
				return true;
			}
			return false;
		}
	}

	public bool IsNewNotify_Mission
	{
		get {
			// Same test across the daily, weekly and monthly mission counters.
			if( _NewNotify[eACHIEVEMENT_TYPE.DAILY]
				+ _NewNotify[eACHIEVEMENT_TYPE.WEEKLY]
				+ _NewNotify[eACHIEVEMENT_TYPE.MONTHLY] > 0 )
			{
				return true;
			}
			return false;
		}
	}

	public bool IsNewNotify_Event
	{
		get {
			if( _NewNotify[eACHIEVEMENT_TYPE.NEW] + _NewNotify[eACHIEVEMENT_TYPE.EVENT] > 0 )
			{
				return true;
			}
			return false;
		}
	}

	public bool RefreshAllAchievementData
	{
		get {
			return _RefreshAllAchievementData;
		}
	}

    /// <summary>
    /// 해당 캐릭터의 업적 및 미션정보를 리셋한다.
    /// </summary>
	public void Init()
	{
		// Entries stay allocated and are only reset through AchievementInfo.Init, so later adds
		// fill the same slots again.
		_InitMissionInfo();
		_InitAchievementInfo();
		_InitAchievementEventInfo();
		InitNewNotify();
		_CompleteInfo = null;
		_CompleteCount = 0;
		_sortList.Clear();
		// Marks the data as stale until the server confirms a full reload.
		_RefreshAllAchievementData = true;
	}

	public void InitAchievementInfo(bool IsMission)
	{
		// Resets only one group: missions when true, otherwise regular and both event achievement
		// arrays. Counters and the pending completion are left untouched.
		if (IsMission)
			_InitMissionInfo();
		else
		{
			_InitAchievementInfo();
			_InitAchievementEventInfo();
		}
	}

    /// <summary>
    /// 미션정보만 리셋한다.
    /// </summary>
	private void _InitMissionInfo()
	{
		for( int i = 0; i < 15; ++i )
		{
			if( _Mission[i] == null )
				continue;
            _Mission[i].Init();
		}
	}

    /// <summary>
    /// 업적정보만 리셋한다.
    /// </summary>
	private void _InitAchievementInfo()
	{
		for( int i = 0; i < 100; ++i )
		{
			if( _Achievement[i] == null )
				continue;
            _Achievement[i].Init();
		}
	}

    /// <summary>
    /// 이벤트 업적 정보만 리셋한다.
    /// </summary>
	private void _InitAchievementEventInfo()
	{
		for( int i = 0; i < 70; ++i )
		{
			if( _Achievement_Event_New[i] == null )
				continue;
			_Achievement_Event_New[i].Init();
		}
		for( int i = 0; i < 140; ++i )
		{
			if( _Achievement_Event_Event[i] == null )
				continue;
			_Achievement_Event_Event[i].Init();
		}
	}

	public void InitNewNotify()
	{
		// Seeds or zeroes three ranges of enum values: 0 to 3, 5 to 6 and 100 to 104. Value 4 and
		// every value between 7 and 99 get no key.
		for( int i = 0; i < 4; ++i )
		{
			if( _NewNotify.ContainsKey( (eACHIEVEMENT_TYPE)i ) )
			{
				_NewNotify[(eACHIEVEMENT_TYPE)i] = 0;
			}
			else
			{
				_NewNotify.Add( (eACHIEVEMENT_TYPE)i, 0 );
			}
		}
		for( int i = 5; i < 7; ++i )
		{
			if( _NewNotify.ContainsKey( (eACHIEVEMENT_TYPE)i ) )
			{
				_NewNotify[(eACHIEVEMENT_TYPE)i] = 0;
			}
			else
			{
				_NewNotify.Add( (eACHIEVEMENT_TYPE)i, 0 );
			}
		}
		for( int i = 100; i <= 104; ++i )
		{
			if( _NewNotify.ContainsKey( (eACHIEVEMENT_TYPE)i ) )
			{
				_NewNotify[(eACHIEVEMENT_TYPE)i] = 0;
			}
			else
			{
				_NewNotify.Add( (eACHIEVEMENT_TYPE)i, 0 );
			}
		}
	}

	public void Process_Action( AchievementInfo data )
	{
		// NOT_COMPLETE jumps to the content that advances the entry, COMPLETE asks the server for
		// the reward, and any other state does nothing.
		if( data.info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.NOT_COMPLETE )
		{
			Process_MoveInWorkPlace( data );
		}
		else if( data.info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.COMPLETE )
		{
			Send_GetReward( data.info.ACHIEVEMENT_Type, data.info.ACHIEVEMENT_Index );
		}
	}

	/// <summary>
	/// Rebuilds the counters and the pending completion from the stored arrays, for example after a
	/// reconnect. Missing details are looked up from the matching table first, and entries whose
	/// detail or type cannot be resolved are logged and skipped.
	/// </summary>
	public void Process_RestoreAchievementData()
	{
		try
		{
			InitNewNotify();
			_CompleteInfo = null;
			// After the four scans, _CompleteInfo holds the last complete entry in scan order
			// (missions, achievements, NEW, EVENT) and _CompleteCount holds their total. For
			// example, 2 complete missions and 1 complete achievement leave the count at 3 with
			// the achievement's detail.
			_CompleteCount = 0;

			// mission
			for( int i = 0; i < 15; ++i )
			{
				if( _Mission[i] == null )
					continue;
				if( _Mission[i].detail == null )
				{
					_Mission[i].detail = NrTSingleton<TableMission_Detail>.Instance.GetByIndex( _Mission[i].info.ACHIEVEMENT_Index );
					if( _Mission[i].detail == null )
					{
						Debug.LogError( StringBuilder.StringFormat( "Process_RestoreAchievementData Mission Detailinfo is null!! {0}", _Mission[i].info.ACHIEVEMENT_Index ) );
						continue;
					}
				}
				if( _Mission[i].info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.COMPLETE )
				{
					var completetype = _Mission[i].detail.AchievementType;
					if( !_NewNotify.ContainsKey( completetype ) )
					{
						Debug.LogError( StringBuilder.StringFormat( "Process_RestoreAchievementData Mission AchieveType {0}",
							completetype ) );
						continue;
					}
					_NewNotify[completetype] += 1;

					if( _Mission[i].detail != null )
					{
						_CompleteInfo = _Mission[i].detail;
						if( _CompleteInfo != null )
						{
							_CompleteCount += 1;
						}
					}
				}
			}
			// Achievement
			for( int i = 0; i < 100; ++i ) {
				if( _Achievement[i] == null )
					continue;
				if( _Achievement[i].detail == null )
				{
					// Regular achievements are resolved by group and position in the group, unlike
					// the other arrays, which are looked up by index alone.
					_Achievement[i].detail = NrTSingleton<TableAchieve_Detail>.Instance.GetByGroup( _Achievement[i].info.ACHIEVEMENT_Index , _Achievement[i].info.ACHIEVEMENT_IndexInGroup );
					if( _Achievement[i].detail == null )
					{
						Debug.LogError( StringBuilder.StringFormat( "Process_RestoreAchievementData Achievement Detailinfo is null!! {0}, {1}", _Achievement[i].info.ACHIEVEMENT_Index, _Achievement[i].info.ACHIEVEMENT_IndexInGroup ) );
						continue;
					}
				}
				if( _Achievement[i].info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.COMPLETE ) {
					var completetype = _Achievement[i].detail.AchievementType;
					if( !_NewNotify.ContainsKey( completetype ) )
					{
						Debug.LogError( StringBuilder.StringFormat( "Process_RestoreAchievementData Achievement AchieveType {0}",
							completetype ) );
						continue;
					}
					_NewNotify[completetype] += 1;

					_CompleteInfo = _Achievement[i].detail;
					if( _CompleteInfo != null ) {
						_CompleteCount += 1;
					}
				}
			}

			// Achievement Event
			for( int i = 0; i < 70; ++i ) {
				if( _Achievement_Event_New[i] == null )
					continue;
				if( _Achievement_Event_New[i].detail == null )
				{
					_Achievement_Event_New[i].detail = NrTSingleton<TableAchieve_Event_Detail>.Instance.GetByIndex( _Achievement_Event_New[i].info.ACHIEVEMENT_Index  );
					if( _Achievement_Event_New[i].detail == null )
					{
						Debug.LogError( StringBuilder.StringFormat( "Process_RestoreAchievementData Achievement_Event_New Detailinfo is null!! {0}", _Achievement_Event_New[i].info.ACHIEVEMENT_Index ) );
						continue;
					}
				}
				if( _Achievement_Event_New[i].info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.COMPLETE ) {
					var completetype = _Achievement_Event_New[i].detail.AchievementType;
					if( !_NewNotify.ContainsKey( completetype ) )
					{
						Debug.LogError( StringBuilder.StringFormat( "Process_RestoreAchievementData Achievement_Event_New AchieveType {0}",
							completetype ) );
						continue;
					}
					_NewNotify[completetype] += 1;

					_CompleteInfo = _Achievement_Event_New[i].detail;
					if( _CompleteInfo != null ) {
						_CompleteCount += 1;
					}
				}
			}
			// Achievement Event
			for( int i = 0; i < 140; ++i ) {
				if( _Achievement_Event_Event[i] == null )
					continue;
				if( _Achievement_Event_Event[i].detail == null )
				{
					// EVENT entries use the same event detail table as NEW entries.
					_Achievement_Event_Event[i].detail = NrTSingleton<TableAchieve_Event_Detail>.Instance.GetByIndex( _Achievement_Event_Event[i].info.ACHIEVEMENT_Index );
					if( _Achievement_Event_Event[i].detail == null )
					{
						Debug.LogError( StringBuilder.StringFormat( "Process_RestoreAchievementData Achievement_Event_New Detailinfo is null!! {0}", _Achievement_Event_Event[i].info.ACHIEVEMENT_Index ) );
						continue;
					}
				}
				if( _Achievement_Event_Event[i].info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.COMPLETE ) {
					var completetype = _Achievement_Event_Event[i].detail.AchievementType;
					if( !_NewNotify.ContainsKey( completetype ) )
					{
						Debug.LogError( StringBuilder.StringFormat( "Process_RestoreAchievementData Achievement_Event_New AchieveType {0}",
							completetype ) );
						continue;
					}
					_NewNotify[completetype] += 1;

					_CompleteInfo = _Achievement_Event_Event[i].detail;
					if( _CompleteInfo != null ) {
						_CompleteCount += 1;
					}
				}
			}
		}
		catch( Exception e )
		{
			Debug.LogError( e.ToString() );
		}
	}

	/// <summary>
	/// Stores one server record in its array. A record of type DAILY or higher goes to missions,
	/// and EVENT, NEW and everything else each have their own array. The record takes the first
	/// slot that is empty (index 0) or already holds the same key, so an update overwrites its
	/// earlier copy. With bCompleteNotify, a COMPLETE record also raises its type's counter and
	/// becomes the pending completion.
	/// </summary>
	public void Process_AddAchievementData( ACHIEVEMENT_QUEST_INFO data, bool bCompleteNotify = false )
	{
		if( data.ACHIEVEMENT_Type >= (byte)eACHIEVEMENT_TYPE.DAILY )
		{
			for( int i = 0; i < 15; ++i )
			{
				if( _Mission[i] == null )
				{
					_Mission[i] = new AchievementInfo();
				}
				if( _Mission[i].info.ACHIEVEMENT_Index == 0 || _Mission[i].info.ACHIEVEMENT_Index == data.ACHIEVEMENT_Index )
				{
					_Mission[i].info.Set( data );
					_Mission[i].detail = NrTSingleton<TableMission_Detail>.Instance.GetByIndex( data.ACHIEVEMENT_Index  );

					// Refreshes the list row bound to this entry only if that row still reports
					// showing this type and index.
					if( _Mission[i].AchievementListItem != null && _Mission[i].AchievementListItem.CheckAchievementItem( _Mission[i].info.ACHIEVEMENT_Type, _Mission[i].info.ACHIEVEMENT_Index ) )
					{
						_Mission[i].AchievementListItem.SetAchievementInfo( _Mission[i] );
					}

					if( bCompleteNotify )
					{
						if( data.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.COMPLETE )
						{
							if( _Mission[i].detail != null )
							{
								// The mission counter key comes from the table detail, not from
								// the record's own type byte, so it must be one of the seeded
								// keys.
								_NewNotify[_Mission[i].detail.AchievementType] += 1;
								_CompleteInfo = _Mission[i].detail;
								if( _CompleteInfo != null )
								{
									_CompleteCount += 1;
								}
							}
						}
					}
					break;
				}
			}
		}
		else if( data.ACHIEVEMENT_Type == (byte)eACHIEVEMENT_TYPE.EVENT )
		{
			for( int i = 0; i < 140; ++i )
			{
				if( _Achievement_Event_Event[i] == null )
				{
					_Achievement_Event_Event[i] = new AchievementInfo();
				}
				if( _Achievement_Event_Event[i].info.ACHIEVEMENT_Index == 0 || _Achievement_Event_Event[i].info.ACHIEVEMENT_Index == data.ACHIEVEMENT_Index )
				{
					_Achievement_Event_Event[i].info.Set( data );
					_Achievement_Event_Event[i].detail = NrTSingleton<TableAchieve_Event_Detail>.Instance.GetByIndex( data.ACHIEVEMENT_Index );

					if( _Achievement_Event_Event[i].AchievementListItem != null && _Achievement_Event_Event[i].AchievementListItem.CheckAchievementItem( _Achievement_Event_Event[i].info.ACHIEVEMENT_Type, _Achievement_Event_Event[i].info.ACHIEVEMENT_Index ) )
					{
						_Achievement_Event_Event[i].AchievementListItem.SetAchievementInfo( _Achievement_Event_Event[i] );
					}

					if( bCompleteNotify )
					{
						if( data.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.COMPLETE )
						{
							if( _Achievement_Event_Event[i].detail != null )
							{
								_NewNotify[_Achievement_Event_Event[i].detail.AchievementType] += 1;
								_CompleteInfo = _Achievement_Event_Event[i].detail;
								if( _CompleteInfo != null )
								{
									_CompleteCount += 1;
								}
							}
						}
					}
					break;
				}
			}
		}
		else if( data.ACHIEVEMENT_Type == (byte)eACHIEVEMENT_TYPE.NEW )
		{
			for( int i = 0; i < 70; ++i )
			{
				if( _Achievement_Event_New[i] == null )
				{
					_Achievement_Event_New[i] = new AchievementInfo();
				}
				if( _Achievement_Event_New[i].info.ACHIEVEMENT_Index == 0 || _Achievement_Event_New[i].info.ACHIEVEMENT_Index == data.ACHIEVEMENT_Index )
				{
					_Achievement_Event_New[i].info.Set( data );
					_Achievement_Event_New[i].detail = NrTSingleton<TableAchieve_Event_Detail>.Instance.GetByIndex( data.ACHIEVEMENT_Index );

					if( _Achievement_Event_New[i].AchievementListItem != null && _Achievement_Event_New[i].AchievementListItem.CheckAchievementItem( _Achievement_Event_New[i].info.ACHIEVEMENT_Type, _Achievement_Event_New[i].info.ACHIEVEMENT_Index ) )
					{
						_Achievement_Event_New[i].AchievementListItem.SetAchievementInfo( _Achievement_Event_New[i] );
					}

					if( bCompleteNotify )
					{
						if( data.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.COMPLETE )
						{
							if( _Achievement_Event_New[i].detail != null )
							{
								_NewNotify[_Achievement_Event_New[i].detail.AchievementType] += 1;
								_CompleteInfo = _Achievement_Event_New[i].detail;
								if( _CompleteInfo != null )
								{
									_CompleteCount += 1;
								}
							}
						}
					}
					break;
				}
			}
		}
		else
		{
			for( int i = 0; i < 100; ++i )
			{
				if( _Achievement[i] == null )
				{
					_Achievement[i] = new AchievementInfo();
				}
				// Regular achievements are matched by ACHIEVEMENT_ID rather than by index, because
				// several entries in one group can share an index and differ by IndexInGroup.
				if( _Achievement[i].info.ACHIEVEMENT_ID == 0 || _Achievement[i].info.ACHIEVEMENT_ID == data.ACHIEVEMENT_ID )
				{
					_Achievement[i].info.Set( data );
					_Achievement[i].detail = NrTSingleton<TableAchieve_Detail>.Instance.GetByGroup( data.ACHIEVEMENT_Index , data.ACHIEVEMENT_IndexInGroup );

					if( _Achievement[i].AchievementListItem != null && _Achievement[i].AchievementListItem.CheckAchievementItem( _Achievement[i].info.ACHIEVEMENT_Type, _Achievement[i].info.ACHIEVEMENT_Index ) )
					{
						_Achievement[i].AchievementListItem.SetAchievementInfo( _Achievement[i] );
					}

					if( bCompleteNotify )
					{
						if( data.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.COMPLETE )
						{
							// Here the counter key is the record's type byte cast to the enum, and
							// it must be a seeded key.
							_NewNotify[(eACHIEVEMENT_TYPE)data.ACHIEVEMENT_Type] += 1;
							_CompleteInfo = _Achievement[i].detail;
							if( _CompleteInfo != null )
							{
								_CompleteCount += 1;
							}
						}
					}
					break;
				}
			}
		}
	}

    /// <summary>
    /// Marks an already stored entry as complete with the server's updated count. If the
    /// achievement table is not loaded, only _CompleteCount is raised, so ShowCompleteNotify still
    /// needs an earlier _CompleteInfo to show anything.
    /// </summary>
    public void SetCompleteInfo(ACHIEVEMENT_COMPLETE_INFO completeInfo)
    {
        if( NrTSingleton<TableAchieve_Detail>.Instance.IsLoaded )
        {
            AchievementInfo updateData = GetAchievementDataByIndex( (eACHIEVEMENT_TYPE)completeInfo.AchievementType, completeInfo.Index );
            // Unknown entries, and entries filtered out by GetAchievementDataByIndex (no detail or
            // UIOption 0), are ignored completely, including the count.
            if( updateData == null || updateData.detail == null )
                return;

            updateData.info.ACHIEVEMENT_Count = completeInfo.UpdateValue;
            updateData.info.ACHIEVEMENT_State = (byte)eACHIEVEMENT_STATE.COMPLETE;

            if( updateData.AchievementListItem != null )
            {
                updateData.AchievementListItem.SetAchievementInfo( updateData );
            }

            _CompleteInfo = updateData.detail;
            _NewNotify[updateData.detail.AchievementType] += 1;
        }

        _CompleteCount += 1;
    }

	public void ShowCompleteNotify()
	{
		// Needs both a detail and a count. The slide shows the last completed detail together with
		// how many completions have built up since it was last shown.
		if( _CompleteInfo == null || _CompleteCount < 1 )
			return;

		if( _uiFinishNotify == null )
		{
			_uiFinishNotify = UIFormManager.Instance.OpenUIForm<UIAchievementFinish_Notify>( "Complete_Slide" );
			if( _uiFinishNotify == null )
				return;
		}
		// A form that exists but is hidden is reopened by name. The cached reference is then used,
		// on the assumption that the form manager returns the same instance.
		if( !_uiFinishNotify.Visible )
			UIFormManager.Instance.OpenUIForm<UIAchievementFinish_Notify>( "Complete_Slide" );
		_uiFinishNotify.SetCompleteInfoAndStart( _CompleteInfo, _CompleteCount );

		// Clearing both fields makes each completion appear in at most one slide.
		_CompleteInfo = null;
		_CompleteCount = 0;
	}

	/// <summary>
	/// Reports whether a pending completion exists and the current screen allows the slide to
	/// appear.
	/// </summary>
	public bool Check_ShowCompleteNotify()
	{
		if( _CompleteInfo == null || _CompleteCount == 0 )
			return false;

		if( !Check_ShowNotify() )
			return false;
		
		return true;
	}

	public bool Check_ShowNotify()
	{
		int CurStageID = StageSystem.GetCurrentStageID();

        // Screen_Lobby을 벗어나면 패스.
        if (CurStageID != (int)Stage.eSTAGELIST.Lobby) // 8
            return false;

        // Loading UI가 켜져 있으면 패스.
        if (UIFormManager.Instance.GetUIForm<UILoadingPage>("Loading_Renewal").Visible == true)
			return false;

		// FreePass 구매후. 다음로비로 넘어갈때 Notify가 노출되는것 방지
		if( User.Instance.UsingFreePass )
			return false;

		return true;
	}

	/// <summary>
	/// Called when a reward is taken. The count never drops below zero, and types without a key are
	/// logged and ignored.
	/// </summary>
	public void RemoveQuestCompleteCount( eACHIEVEMENT_TYPE type )
	{
		if( !_NewNotify.ContainsKey(type) )
		{
			Debug.LogError( StringBuilder.StringFormat( "RemoveQuestCompleteCount Error!!!!!!!!!! {0}", type ) );
			return;
		}
		if( _NewNotify[type] > 0 )
			_NewNotify[type]--;
	}

	/// <summary>
	/// With bReset, recounts complete entries from entries that already have details, without
	/// changing the pending completion. In both cases it then pushes the counters to any open list
	/// forms and the lobby widget.
	/// </summary>
	public void UpdateNewNotify(bool bReset=false)
	{
		if( bReset )
		{
			InitNewNotify();

			for( int i = 0; i < 15; ++i )
			{
				if( _Mission[i] == null )
					continue;
				if( _Mission[i].detail == null )
					continue;
				if( _Mission[i].info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.COMPLETE )
				{
					_NewNotify[_Mission[i].detail.AchievementType] += 1;
				}
			}
			for( int i = 0; i < 100; ++i )
			{
				if( _Achievement[i] == null )
					continue;
				if( _Achievement[i].detail == null )
					continue;
				if( _Achievement[i].info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.COMPLETE )
				{
					_NewNotify[_Achievement[i].detail.AchievementType] += 1;
				}
			}
			for( int i = 0; i < 70; ++i )
			{
				if( _Achievement_Event_New[i] == null )
					continue;
				if( _Achievement_Event_New[i].detail == null )
					continue;
				if( _Achievement_Event_New[i].info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.COMPLETE )
				{
					_NewNotify[_Achievement_Event_New[i].detail.AchievementType] += 1;
				}
			}
			for( int i = 0; i < 140; ++i )
			{
				if( _Achievement_Event_Event[i] == null )
					continue;
				if( _Achievement_Event_Event[i].detail == null )
					continue;
				if( _Achievement_Event_Event[i].info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.COMPLETE )
				{
					_NewNotify[_Achievement_Event_Event[i].detail.AchievementType] += 1;
				}
			}

		}

		if( _check_UIAchievement() )
		{
			// Sends the counters for enum values 0 to 3 to the achievement list.
			for( int i = 0; i < 4; ++i )
				_uiAchievement.SetNewNotify( (eACHIEVEMENT_TYPE)i, _NewNotify[(eACHIEVEMENT_TYPE)i] );
		}
		if( _check_UIMission() )
		{
			// Mission tab i reads counter key i + 100, so tab 0 maps to key 100 and tab 2 maps to
			// key 102.
			for( int i = 0; i < 3; ++i )
				 _uiMission.SetNewNotify( (eMISSION_TYPE)i, _NewNotify[(eACHIEVEMENT_TYPE)(i+100)] );
		}
		// Only finds and caches the event list form reference.
		_check_UIAchievementEvent();

        UILobbyContent_Achievement lobbyAchievement = UIFormManager.Instance.GetUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
        if (lobbyAchievement != null)
        {
            lobbyAchievement.UpdateQuestComplete();
        }
    }

	/// <summary>
	/// Returns 0 for types that have no counter key instead of throwing.
	/// </summary>
	public int GetNewNotify( eACHIEVEMENT_TYPE type ) 
	{
		if( !_NewNotify.ContainsKey(type) )
			return 0;
		else return _NewNotify[type];
	}

	/// <summary>
	/// Opens the content shown by the entry's shortcut. A NormalBattle shortcut whose first clear
	/// term is positive also looks up a battle row from the four term values, with the second term
	/// lowered by one, and passes that row's index as the difficulty. Otherwise the difficulty is
	/// 0.
	/// </summary>
	private void Process_MoveInWorkPlace( AchievementInfo data )
	{
		short Difficulty = 0;
		if( data.detail.ShortCutScene == Define.eBuildingType.NormalBattle 
         && data.detail.QuestClearTermValue[ 0 ] > 0 )
		{
			NrTableBattleInfo table = NrTSingleton<TableBattleInfo>.Instance.Get(data.detail.QuestClearTermValue[ 0 ], data.detail.QuestClearTermValue[ 1 ] - 1, data.detail.QuestClearTermValue[ 2 ] , (short)data.detail.QuestClearTermValue[ 3 ]);
			if( table != null )
				Difficulty = table.i16Index;
		}
        User.Instance.ShortCutContent( data.detail.ShortCutScene, Difficulty );

		// Looks up the list forms again and caches their references after the shortcut call.
		_check_UIAchievement();

		_check_UIMission();

		_check_UIAchievementEvent();
	}

	/// <summary>
	/// Appends the visible entries of one type to the caller's list, which is not cleared first.
	/// Entries with UIOption 0 or no detail are skipped. Missions with the all_complete term go
	/// first in array order, and the rest follow sorted by SortUtility.SortByAchievementInfo. The
	/// row binding of each scanned entry is cleared so the list can bind new rows.
	/// </summary>
	public void GetAchievementDataByType( eACHIEVEMENT_TYPE type, ref List<object> lists, short groupindex = 0  )
	{
		_sortList.Clear();
		if( type >= eACHIEVEMENT_TYPE.DAILY )
		{
			for( int i = 0; i < 15; ++i )
			{
				if( _Mission[i] == null )
					continue;
				if( _Mission[i].detail == null )
					continue;
				if( _Mission[i].detail.UIOption == 0 )
					continue;
				if( _Mission[i].detail.AchievementType != type )
					continue;
				if( _Mission[i].detail.AchievementTerm == eACHIEVEMENT_TERM.all_complete)
				{
					lists.Add( _Mission[i] );
				}
				else
				{
					_sortList.Add( _Mission[i] );
				}
				// For missions, only entries of the requested type lose their row binding. In the
				// other branches, every entry that passes the earlier filters loses it, even if
				// its type does not match.
				_Mission[i].AchievementListItem = null;
			}
		}
		else if( type == eACHIEVEMENT_TYPE.EVENT )
		{
			for( int i = 0; i < 140; ++i )
			{
				if( _Achievement_Event_Event[i] == null )
					continue;
				if( _Achievement_Event_Event[i].detail == null )
					continue;
				if( _Achievement_Event_Event[i].detail.UIOption == 0 )
					continue;
				// 컬리지 번호로 확인하기
				if( _Achievement_Event_Event[i].detail.GroupIndex != groupindex )
					continue;
				if( _Achievement_Event_Event[i].detail.AchievementType == type  )
				{
				    _sortList.Add( _Achievement_Event_Event[i] );
				}
				_Achievement_Event_Event[i].AchievementListItem = null;
			}
		}
		else if( type == eACHIEVEMENT_TYPE.NEW )
		{
			for( int i = 0; i < 70; ++i )
			{
				if( _Achievement_Event_New[i] == null )
					continue;
				if( _Achievement_Event_New[i].detail == null )
					continue;
				if( _Achievement_Event_New[i].detail.UIOption == 0 )
					continue;
				if( _Achievement_Event_New[i].detail.AchievementType == type  )
				{
					_sortList.Add( _Achievement_Event_New[i] );
				}
				_Achievement_Event_New[i].AchievementListItem = null;
			}
		}
		else
		{
			for( int i = 0; i < 100; ++i )
			{
				if( _Achievement[i] == null )
					continue;
				if( _Achievement[i].detail == null )
					continue;
				if( _Achievement[i].detail.UIOption == 0 )
					continue;
				if( _Achievement[i].detail.AchievementType == type )
				{
					_sortList.Add( _Achievement[i] );
				}
				_Achievement[i].AchievementListItem = null;
			}
		}
		_sortList.Sort( MelreLix.SortUtility.SortByAchievementInfo );
		for( int i = 0; i < _sortList.Count; ++i )
		{
			lists.Add( _sortList[i] );
		}
    }

	/// <summary>
	/// Returns the first entry in the type's array whose table detail Index matches, or null.
	/// Entries without a detail or with UIOption 0 are never found, and any type of DAILY or higher
	/// searches the mission array.
	/// </summary>
	public AchievementInfo GetAchievementDataByIndex( eACHIEVEMENT_TYPE type, int achievementIndex )
	{
		if( type >= eACHIEVEMENT_TYPE.DAILY )
		{
			for( int i = 0; i < 15; ++i )
			{
				if( _Mission[i] == null )
					continue;
				if( _Mission[i].detail == null )
					continue;
				if( _Mission[i].detail.UIOption == 0 )
					continue;
				if( _Mission[i].detail.Index == achievementIndex  )
				{
					return _Mission[i];
				}
			}
		}
		else if( type == eACHIEVEMENT_TYPE.EVENT )
		{
			for( int i = 0; i < 140; ++i )
			{
				if( _Achievement_Event_Event[i] == null )
					continue;
				if( _Achievement_Event_Event[i].detail == null )
					continue;
				if( _Achievement_Event_Event[i].detail.UIOption == 0 )
					continue;
				if( _Achievement_Event_Event[i].detail.Index == achievementIndex  )
				{
                   	return _Achievement_Event_Event[i];
				}
			}
		}
		else if( type == eACHIEVEMENT_TYPE.NEW )
		{
			for( int i = 0; i < 70; ++i )
			{
				if( _Achievement_Event_New[i] == null )
					continue;
				if( _Achievement_Event_New[i].detail == null )
					continue;
				if( _Achievement_Event_New[i].detail.UIOption == 0 )
					continue;
				if( _Achievement_Event_New[i].detail.Index == achievementIndex   )
				{
					return _Achievement_Event_New[i];
				}
			}
		}
		else
		{
			for( int i = 0; i < 100; ++i )
			{
				if( _Achievement[i] == null )
					continue;
				if( _Achievement[i].detail == null )
					continue;
				if( _Achievement[i].detail.UIOption == 0 )
					continue;
				if( _Achievement[i].detail.Index == achievementIndex  )
				{
                    return _Achievement[i];
				}
			}
		}
		return null;
	}

	private bool _check_UIAchievement()
	{
		if( _uiAchievement == null )
			_uiAchievement = UIFormManager.Instance.FindUIForm<UIAchievementList>("Achievement_List");
		if( _uiAchievement == null )
			return false;
		return true;
	}

	private bool _check_UIMission()
	{
		if( _uiMission == null )
			_uiMission = UIFormManager.Instance.FindUIForm<UIMissionList>("Mission_List");
		if( _uiMission == null )
			return false;
		return true;
	}

	private bool _check_UIAchievementEvent()
	{
		if( _uiAchievement_Event == null )
			_uiAchievement_Event = UIFormManager.Instance.FindUIForm<UIAchievementEventList>("QuestGuide_Event");
		if( _uiAchievement_Event == null )
			return false;
		return true;
	}

	public void Show_AchievementFinish_Notify()
	{
		if( _uiFinishNotify == null )
		{
			_uiFinishNotify = UIFormManager.Instance.FindUIForm<UIAchievementFinish_Notify>("Complete_Slide");
			if( _uiFinishNotify == null )
				return;
		}
	}

	/// <summary>
	/// Replaces the placeholder tokens in the text with values from the table row.
	/// QuestClearTermValue must have at least five elements, otherwise indexing throws.
	/// </summary>
	public void GetAchievementText( ref string achievementText, NrAchieve_Detail tableInfo )
	{
		achievementText = achievementText.Replace("@in_group_num@", tableInfo.IndexInGroup.ToString());
		achievementText = achievementText.Replace("@clear_num@", tableInfo.QuestClearValue.ToString());
		achievementText = achievementText.Replace("@param_1@", tableInfo.QuestClearTermValue[0].ToString());
		achievementText = achievementText.Replace("@param_2@", tableInfo.QuestClearTermValue[1].ToString());
		achievementText = achievementText.Replace("@param_3@", tableInfo.QuestClearTermValue[2].ToString());
		achievementText = achievementText.Replace("@param_4@", tableInfo.QuestClearTermValue[3].ToString());
		achievementText = achievementText.Replace("@param_5@", tableInfo.QuestClearTermValue[4].ToString());
	}

	/// <summary>
	/// Counts entries in the END state for EVENT or NEW, and returns 0 for any other type. A
	/// groupindex of 0 counts every group. Otherwise it compares against detail.GroupIndex, which
	/// is read only in that case.
	/// </summary>
	public int GetCompleteCount_Event( eACHIEVEMENT_TYPE type, short groupindex = 0 )
	{
		int cnt = 0;
		if( type == eACHIEVEMENT_TYPE.EVENT )
		{
			for( int i = 0; i < 140; ++i )
			{
				if( _Achievement_Event_Event[i] == null ) continue;
                if( _Achievement_Event_Event[i].info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.END )
				{
					if( groupindex == 0 
					   || groupindex == _Achievement_Event_Event[i].detail.GroupIndex )
					cnt++;
				}
			}
		}
		// 뉴 다이브
		else if( type == eACHIEVEMENT_TYPE.NEW )
		{
			for( int i = 0; i < 70; ++i )
			{
				if( _Achievement_Event_New[i] == null ) continue;
				if( _Achievement_Event_New[i].info.ACHIEVEMENT_State == (byte)eACHIEVEMENT_STATE.END )
				{
					if( groupindex == 0 
					   || groupindex == _Achievement_Event_New[i].detail.GroupIndex )
						cnt++;
				}
			}
		}
		return cnt;
	}

	/// <summary>
	/// Replaces both event headers from one server reply, then refreshes the event list only if it
	/// is active and enabled.
	/// </summary>
	public void SetAchievementEventInfo( GS_ACHIEVEMENT_EVENT_INFO_ACK ack )
	{
		_Event_Info.Set( ack.Event_Info );
		_New_Info.Set( ack.New_Info );

		UIAchievementEventList ui = UIFormManager.Instance.FindUIForm<UIAchievementEventList>("QuestGuide_Event");
		if( ui != null && ui.isActiveAndEnabled )
		{
			ui.SetUP_EventInfo( _Event_Info.AchievementIndex, _New_Info.AchievementIndex );
		}
	}

	public void SetAchievementEventData_FinalReward( Achievement_Event_Info event_info)
	{
		// Updates only the header whose type matches. The event list is still refreshed for any
		// other type.
		if( event_info.AchievementType == (byte)eACHIEVEMENT_TYPE.EVENT )
		{
			_Event_Info.Set( event_info );
		}
		// 뉴 다이브
		else if( event_info.AchievementType == (byte)eACHIEVEMENT_TYPE.NEW )
		{
			_New_Info.Set( event_info );
		}

		UIAchievementEventList ui = UIFormManager.Instance.FindUIForm<UIAchievementEventList>("QuestGuide_Event");
		if( ui != null && ui.isActiveAndEnabled )
		{
			ui.SetAchievementEventData_FinalReward();
		}
	}

	public void ShowLobbyAchievement_Event_Icon()
	{
		// Shows nothing when neither event header has an index.
		if( Event_Index == 0 && New_Index == 0 )
			return;
		
		UILobbyContent_Achievement ui = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement >("Lobby_Content_Achievement");
		if (ui != null)
		{
			ui.ShowAchievement_Event();
		}
	}

	/// <summary>
	/// Returns whole days elapsed since the event start plus one, where StartTime is in ticks. A
	/// start of 0 gives 1. For example, 36 hours after the start gives 36 / 24 = 1 whole day, so
	/// the result is 2.
	/// </summary>
	public short GetRemainDay_AchievementEvent(eACHIEVEMENT_TYPE type)
	{
		long RemainTime = 0;
		if( type == eACHIEVEMENT_TYPE.NEW )
		{
			if( _New_Info.StartTime == 0 )
				return 1;
			RemainTime = ( COMMON_Type.GetCorrectTimeTicks() - _New_Info.StartTime );
		}
		else {
			if( _Event_Info.StartTime == 0 )
				return 1;
			RemainTime = ( COMMON_Type.GetCorrectTimeTicks() - _Event_Info.StartTime );
		}

		short RemainDay = (short)((RemainTime / (long)TimeSpan.TicksPerDay)+1);
		return RemainDay;
	}

	/// <summary>
	/// Returns the manager's own header object, so changes made by the caller affect the stored
	/// state. Types other than EVENT and NEW get null.
	/// </summary>
	public Achievement_Event_Info GetAchevementEventInfo(eACHIEVEMENT_TYPE type)
	{
		Achievement_Event_Info info = null;
		if( type == eACHIEVEMENT_TYPE.EVENT )
		{
			info = this._Event_Info;
		}
		else if( type == eACHIEVEMENT_TYPE.NEW )
		{
			info = this._New_Info;
		}
		return info;
	}

//-------------------------------------------------------------//
// 패킷 관련 함수들
//-------------------------------------------------------------//
	public bool Send_CheckMission()
	{
		// Every Send_ method follows the same order: check the gate, take a pooled request, fill
		// and send it, release it, then close the gate. A second call before the gate is enabled
		// again returns false without sending.
		if( !NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable( ePACKET_ID.GS_MISSION_CHECK_REQ ) )
			return false;

		GS_MISSION_CHECK_REQ req = ObjectPools.Acquire<GS_MISSION_CHECK_REQ>();
		req.MissionType = 0;
		SendPacket.GetInstance().SendObject( ePACKET_ID.GS_MISSION_CHECK_REQ, req );
		ObjectPools.Release( req );

		NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable( ePACKET_ID.GS_MISSION_CHECK_REQ, false );
		return true;
	}

	/// <summary>
	/// The groupindex argument is sent as the AchievementIndex field of the request.
	/// </summary>
	public bool Send_GetReward( byte type, int groupindex )
	{
		if( !NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable( ePACKET_ID.GS_ACHIEVEMENT_REWARD_REQ ) )
			return false;

		GS_ACHIEVEMENT_REWARD_REQ req = ObjectPools.Acquire<GS_ACHIEVEMENT_REWARD_REQ>();
		req.AchievementType = type;
		req.AchievementIndex = groupindex;
		SendPacket.GetInstance().SendObject( ePACKET_ID.GS_ACHIEVEMENT_REWARD_REQ, req );
		ObjectPools.Release( req );

		NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable( ePACKET_ID.GS_ACHIEVEMENT_REWARD_REQ, false );
		return true;
	}

	public bool Send_GetAchievementEventInfo()
	{
		if( !NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable( ePACKET_ID.GS_ACHIEVEMENT_EVENT_INFO_REQ ) )
			return false;

		GS_ACHIEVEMENT_EVENT_INFO_REQ req = ObjectPools.Acquire<GS_ACHIEVEMENT_EVENT_INFO_REQ>();
		req.param = 0;
		SendPacket.GetInstance().SendObject( ePACKET_ID.GS_ACHIEVEMENT_EVENT_INFO_REQ, req );
		ObjectPools.Release( req );

		NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable( ePACKET_ID.GS_ACHIEVEMENT_EVENT_INFO_REQ, false );
		return true;
	}

	public bool Send_Complete_AchievementEvent(eACHIEVEMENT_TYPE type, short eventindex )
	{
		if( !NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable( ePACKET_ID.GS_COMPLETE_ACHIEVEMENT_EVENT_REQ ) )
			return false;

		GS_COMPLETE_ACHIEVEMENT_EVENT_REQ req = ObjectPools.Acquire<GS_COMPLETE_ACHIEVEMENT_EVENT_REQ>();
		req.AchievementType = (byte)type;
		req.EventIndex = eventindex;
		SendPacket.GetInstance().SendObject( ePACKET_ID.GS_COMPLETE_ACHIEVEMENT_EVENT_REQ, req );
		ObjectPools.Release( req );

		NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable( ePACKET_ID.GS_COMPLETE_ACHIEVEMENT_EVENT_REQ, false );
		return true;
	}

	public void Receive_AllAchievementInfo_Get(int result)
	{
		// Any nonzero result leaves the data marked as needing a full refresh.
		if( result == 0 )
		{
			_RefreshAllAchievementData = false;
		}
	}

	public void Receive_GetReward()
	{
		// do nothing
	}
}
