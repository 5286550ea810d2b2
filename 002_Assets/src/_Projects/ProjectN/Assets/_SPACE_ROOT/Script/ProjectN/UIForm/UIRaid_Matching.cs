/*
 * Drives the raid matching window: it binds five player slots, tracks the party id, the map
 * selection and whether the local user made the party, and turns button presses into server
 * requests, most of them throttled. Other code pushes state in through the public setters
 * (SetRaidMapInfo, SetRaidPartyUserInfo, SetMatchingStart, SetTimer, CancelPartyMatching). Several
 * of them redraw the slot widgets and button layout through _setButton. UpdateForm drives the
 * elapsed-time label from _i64MatchStartTime while _cTime plays, and gates the start-now button on
 * _fVoteTimeReady. BindUIControls must run first, because it creates the slot widgets and member
 * records that the reset and slot methods index without null checks.
 */
using UnityEngine;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using Teldetec.Framework.Stage;
using Core.Memory;
using ID = PROTOCOL.GAME.ID;

public class UIRaid_Matching : UIForm
{
	#region Members
	//	Binded controls.
	private UIButton	_btnClose;
	private Transform	_trButtons;
	private UIButton	_btnStartmatching;
    private UIButton _btnCancelMatching;
	private UIButton	_btnInviteFriend;
    private UIButton _btnStartNow;

	private UILabel		_lbMapName;
	private UILabel		_lbMatchingTimer;

	/// <summary>
	/// The three slot arrays are parallel: index i is the same slot in the transform, widget and
	/// member-data arrays. All three are sized by eMATCHING_SLOT.MAX, which is 5.
	/// </summary>
	private Transform[]			_trArrMatchingUser			= new Transform[ (int)eMATCHING_SLOT.MAX ];
	private UIUserMatchingInfo[] _uiArrMatchingUser			= new UIUserMatchingInfo[ (int)eMATCHING_SLOT.MAX ];
	/// <summary>
	/// A member record whose UserID is zero or below counts as an empty slot; _getEmptyRaidSlot and
	/// the member-removal path both rely on this rule.
	/// </summary>
	private cl_RAIDPARTY_MEMBER_DATA[]	_clRaidPartyMemberData = new cl_RAIDPARTY_MEMBER_DATA[ (int)eMATCHING_SLOT.MAX ];

	// Raid Unique
	private long		_raidPartyUnique			;
	private bool		_isRaidPartyMaker			= false;

	int					_iScenarioID				= 0;
	int					_iBattleMapID				= 0;
	int					_iFloor						= 0;
	short				_iDifficultLevel			= 0;

	/// <summary>
	/// Both values are in DateTime ticks; _i64MatchStartTime is the base that the elapsed-time
	/// label counts from.
	/// </summary>
	long				_i64MatchStartTime			;
	long				_i64StandardTime			;

	/// <summary>
	/// Last whole second written to the timer label. UpdateForm rewrites the label only when the
	/// computed second differs from it, and SetMatchingStart sets it to -1 so the first tick always
	/// draws.
	/// </summary>
	private long m_i64WaitTimeSec = 0;

    /// <summary>
    /// realtimeSinceStartup stamp of the last vote-ready event. Open sets it to zero, so start-now
    /// is enabled once the configured delay has passed since startup.
    /// </summary>
    private float _fVoteTimeReady = 0;

    private MelreLix.TimesUtility.CDelayTime _cTime = new MelreLix.TimesUtility.CDelayTime();

    /// <summary>
    /// SetTimer clears this once the server countdown begins, so CallbackClose refuses to close the
    /// form; Open sets it back to true.
    /// </summary>
    private bool m_bCallbackClose = true;
		
	public long		RaidPartyUnique
	{
		get { return _raidPartyUnique; }
	}

	public bool		IsRaidPartyMaker
	{
		get { return _isRaidPartyMaker; }
		set
		{
			_isRaidPartyMaker = value;
		}
	}
	#endregion


	#region Override Functions
	/// <summary>
	/// Slot transforms are looked up as User_1 to User_5. _init_Finish runs last because it needs
	/// those transforms already bound.
	/// </summary>
	public override void BindUIControls()
	{
		BindControl( ref _btnClose,				"Btn_Exit" );
		BindControl( ref _trButtons,				"MakeRaid_Btn" );
		BindControl( ref _btnStartmatching,		"Btn_Start" );
		BindControl( ref _btnCancelMatching,		"Btn_Cancel" );
		BindControl( ref _btnInviteFriend,		"Btn_Invite_Friend" );
        BindControl( ref _btnStartNow,		    "Btn_Start_2" );

		BindControl( ref _lbMapName,				"Label_Name" );
		BindControl( ref _lbMatchingTimer,			"Label_MatchingTime" );


		for ( int i = 0; i < (int)eMATCHING_SLOT.MAX; ++i )
		{
			BindControl( ref _trArrMatchingUser[i],	string.Format( "User_{0}", ( i + 1) ) );
		}

        _init_Finish();
	}

	public override void BindUIEvents()
	{
		BindEvent( _btnClose,	            new EventDelegate.Callback( _onClose ) );

        BindEvent( _btnStartmatching, new EventDelegate.Callback( _onStartMatching ) );
        BindEvent( _btnCancelMatching, new EventDelegate.Callback( _onCancelMatching ) );

        BindEvent( _btnInviteFriend, new EventDelegate.Callback( _onInviteFriend ) );

        BindEvent( _btnStartNow, new EventDelegate.Callback( _onStartNow ) );
	}


	/// <summary>
	/// After the base close, _initialize wipes map, party and slot state, so the next Open starts
	/// blank.
	/// </summary>
	public override void Close()
	{
		base.Close();
        _initialize();
	}

	/// <summary>
	/// Resets the close guard and the vote stamp, enables the start matching, invite and start-now
	/// buttons, and shows start-now; the visibility of the other buttons is left to _setButton.
	/// </summary>
	public override void Open()
	{		
		base.Open();

        m_bCallbackClose = true;
        _fVoteTimeReady = 0;

        SetButtonEnable(true);
        _btnStartNow.gameObject.SetActive( true );
	}

	/// <summary>
	/// Instantiates one User_Matching_Info prefab under each bound slot, centered at unit scale,
	/// and fills every null member record with a new one, so later code can index both arrays
	/// directly.
	/// </summary>
	private void _init_Finish()
	{
        for ( int i = 0; i < (int)eMATCHING_SLOT.MAX; ++i )
        {
            if ( _trArrMatchingUser[i] != null )
            {
                GameObject go = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/User_Matching_Info", _trArrMatchingUser[i], false);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                _uiArrMatchingUser[i] = go.GetComponent<UIUserMatchingInfo>();
                _uiArrMatchingUser[i].Initialize();
            }
        }

        for ( int i = 0; i < _clRaidPartyMemberData.Length; ++i )
        {
            if ( _clRaidPartyMemberData[i] == null )
                _clRaidPartyMemberData[i] = new cl_RAIDPARTY_MEMBER_DATA();
        }

        _trButtons.gameObject.SetActive( true );
	}

	public override void UpdateForm()
	{
        //텀이 적용됬는지 체크하여 Vote 버튼 Enable 체크 
        float fReadyDelay = foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(eCommonConstantType.RAID_READY_CHECK_TIME_DELAY);
        // Start-now stays disabled while fewer than RAID_READY_CHECK_TIME_DELAY seconds have
        // passed since SetVoteReadyTime. With a delay of 5 and a stamp at 100 s, it stays off
        // until realtimeSinceStartup reaches 105.
        if (fReadyDelay > Time.realtimeSinceStartup - _fVoteTimeReady)
        {
            _btnStartNow.isEnabled = false;
        }
        else
        {
            _btnStartNow.isEnabled = true;
        }

		// Timer	
		if ( _cTime.CheckDotInterval( ) )
		{
			long i64ServerTime	= COMMON_Type.GetCorrectTimeTicks();
			// Elapsed ticks since matching began are turned into whole seconds. If the minute
			// constant is 60, 125 seconds shows as 02 : 05.
			long i64DelaTime	= i64ServerTime - _i64MatchStartTime;
			i64DelaTime /= TimeSpanTicks.TICK_TO_SEC_NUM;

			if ( i64DelaTime != m_i64WaitTimeSec )
			{
				m_i64WaitTimeSec	= i64DelaTime;

				// A negative value means the start time lies ahead of the corrected server clock,
				// so the label is pinned at 00 : 00.
				if ( i64DelaTime >= 0 )
				{
					_lbMatchingTimer.text =	MelreLix.StringBuilder.StringFormat( "{0:00} : {1:00}", (i64DelaTime / TsTime.Sec.Minute), (i64DelaTime % TsTime.Sec.Minute) );
				}
				else
				{
					_lbMatchingTimer.text =	MelreLix.StringBuilder.StringFormat( "00 : 00" );
				}
			}
		}
	}
	/// <summary>
	/// While the countdown runs, setting Closing back to false cancels the pending close request.
	/// Otherwise the full leave path runs.
	/// </summary>
	public override void CallbackClose( )
	{
        if ( !m_bCallbackClose )
        {                        
			Closing	= false;

			return;
        }
		_onClose();
	}
    
	#endregion


	#region Buttons | Events
	/// <summary>
	/// Leave packets go out before Close, because Close triggers _initialize, which zeroes the
	/// _raidPartyUnique that the out request carries.
	/// </summary>
	void _onClose()
	{
		_onClose_MatchingState();
		Close();

        _cTime.Stop();
	}

	void _onClose_MatchingState()
    {
        // Only a player inside a party sends the leave request, which carries the party id, user
        // id and name.
        if ( _raidPartyUnique > 0 )
        {
            // If the out request is still throttled, the method returns here, so the cancel
            // request below is skipped too.
            if ( User.Instance.IsSendPacket( ID.ePACKET_ID.GS_RAIDPARTY_OUT_REQ ) == false )
                return;

            var send_packet = ObjectPools.Acquire< GS_RAIDPARTY_OUT_REQ >();
            send_packet.i64Unique = _raidPartyUnique;
            send_packet.OutUserID = User.Instance.UserID;
            TKMarshal.StringChar( User.Instance.Name, ref send_packet.OutUserName );
            SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_RAIDPARTY_OUT_REQ, send_packet);
            ObjectPools.Release( send_packet );

            User.Instance.SetSendPacket( ID.ePACKET_ID.GS_RAIDPARTY_OUT_REQ, 1.0f );
        }

        // The raid cancel request is sent whether or not a party existed.
        if ( User.Instance.IsSendPacket( ID.ePACKET_ID.GS_RAIDCANCEL_REQ ) == false )
            return;

        var package = ObjectPools.Acquire<GS_RAIDCANCEL_REQ>();
        package.param = 0;
        SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_RAIDCANCEL_REQ, package);
        ObjectPools.Release(package);
        Close();

        User.Instance.SetSendPacket( ID.ePACKET_ID.GS_RAIDCANCEL_REQ, 1.0f );
	}

	public NrTableBattle_Map_Info	GetBattleMapInfo()
	{
		// Uses the same scenario and map key pair as _setMapInfo and _onStartMatching; after
		// _initialize both ids are 0.
		NrTableBattle_Map_Info	mapInfo = foundation.NrTSingleton<TableBattle_Map_Info>.Instance.Get(_iScenarioID, _iBattleMapID);

		return mapInfo;
	}

    public void Initialize()
    {
        _initialize();
    }
    
    /// <summary>
    /// Resets the map selection, party id, maker flag, all slot records and widgets, both labels
    /// and the timer. The match times and the vote stamp are left untouched. It indexes every slot,
    /// so it must not run before _init_Finish.
    /// </summary>
    private void _initialize()
    {
        _iScenarioID                   = 0;
        _iBattleMapID                  = 0;
        _iFloor                        = 0;
        _iDifficultLevel               = 0;

        _raidPartyUnique               = 0;
        _isRaidPartyMaker              = false;

        for ( int i = 0; i < _clRaidPartyMemberData.Length; ++i )
        {
            _clRaidPartyMemberData[i].Initialize();
        }

        for ( int i = 0; i < _uiArrMatchingUser.Length; ++i )
        {
            _uiArrMatchingUser[i].Initialize();
        }

        _lbMapName.text = string.Empty;
        _lbMatchingTimer.text = string.Empty;

        _cTime.Stop();
    }

	public void SetRaidPartyUnique( long raidUnique )
	{
		_raidPartyUnique = raidUnique;
	}

    /// <summary>
    /// Stores the selection, shows the map name and clears the timer label. _setButton runs last,
    /// so the buttons reflect the new maker flag and the timer state.
    /// </summary>
    public void SetRaidMapInfo( int scenarioID, int battleMapID, int floorUnique, short difficultLevel, bool isRaidPartyMaker = false, bool isNowMatchingStart = false )
    {
        _iScenarioID                   = scenarioID;
        _iBattleMapID                  = battleMapID;
        _iFloor                        = floorUnique;
        _iDifficultLevel               = difficultLevel;
        _isRaidPartyMaker              = isRaidPartyMaker;

		_setMapInfo();
        _lbMatchingTimer.text = string.Empty;

        if ( _isRaidPartyMaker )    //매칭 중이라 변경할 여부가 없음.
        {
            ;
        }
        else
        {
            // A joining member can be told to begin matching at once; this runs the same checks
            // and requests as pressing start.
            if ( isNowMatchingStart)
                _onStartMatching();
        }        

        _setButton();

    }

	private void _setMapInfo()
	{
		NrTableBattle_Map_Info	mapInfo = foundation.NrTSingleton<TableBattle_Map_Info>.Instance.Get(_iScenarioID, _iBattleMapID);

		// Writes no text if the table has no row. The name gets a color tag prefix, and a
		// difficulty suffix only for levels above zero.
		if ( mapInfo != null )
		{
			if ( _iDifficultLevel > 0 )
				_lbMapName.text = MelreLix.StringBuilder.StringFormat( "[bfd5ff]{0} - {1} ", mapInfo.strMapName, User.Instance.GetStringByDifficultyLevel(_iDifficultLevel) );
			else
				_lbMapName.text = MelreLix.StringBuilder.StringFormat( "[bfd5ff]{0}", mapInfo.strMapName );
		}
	}

    /// <summary>
    /// Places or refreshes one member. The first phase drops an update whose user already sits in a
    /// slot with identical hero ids, unless it is a removal. The second phase reuses the slot that
    /// holds the same UserID, or else takes the first empty slot, and logs and returns when all
    /// five are full. With slots [7,0,0,0,0], user 9 lands in slot 1.
    /// </summary>
    public void SetRaidPartyUserInfo( cl_RAIDPARTY_MEMBER_DATA raidMemberData, bool isRemoveMember=false )
    {
        for ( int i = 0; i < (int)eMATCHING_SLOT.MAX; ++i )
        {
            // A record with no user id skips the duplicate check by leaving the loop, rather than
            // returning.
            if ( raidMemberData.UserID <= 0 )
                break;

            if ( _uiArrMatchingUser[i] != null && _uiArrMatchingUser[i].UserID == raidMemberData.UserID )
            {
                bool isEquip = true;
                // Hero ids are compared position by position, indexing the incoming record's
                // HeroInfo with the shown widget's length.
                for ( int j = 0; j < _uiArrMatchingUser[i].RaidMemberData.HeroInfo.Length; ++j )
                {
                    if ( _uiArrMatchingUser[i].RaidMemberData.HeroInfo[j].i64HeroID != raidMemberData.HeroInfo[j].i64HeroID )
                    {
                        isEquip = false;
                        break;
                    }
                }
                if ( isEquip == true && !isRemoveMember )
                {
                    Debug.LogError( "isEquip == true" );
                    return;
                }
            }
        }

        int iEquipedSlot = 0;
        bool isHaveSlot = false;
        for ( int i = 0; i < _clRaidPartyMemberData.Length; ++i )
        {
            if ( _clRaidPartyMemberData[i].UserID == raidMemberData.UserID )
            {
                // For a removal, the incoming record's UserID and name are cleared before Add, so
                // the slot counts as empty under the UserID <= 0 rule.
                if ( isRemoveMember )
                {
                    raidMemberData.UserID = 0;
                    COMMON_Type.InItChar( ref raidMemberData.name );
                }

                _clRaidPartyMemberData[i].Add( raidMemberData );
                iEquipedSlot = i;
                isHaveSlot = true;
                break;
            }
        }

        int iEmptySlot = 0;
        if ( isHaveSlot )
        {
            iEmptySlot = iEquipedSlot;
        }
        else
        {
            iEmptySlot = _getEmptyRaidSlot();
        }      

        if ( iEmptySlot < 0 )
        {
            Debug.LogError( "iEmptySlot < 0" );
            return;
        }

        if ( !isHaveSlot )
            _clRaidPartyMemberData[iEmptySlot].Add( raidMemberData );

		int isMaster = 0;

		if ( !_isRaidPartyMaker )
		{
			if ( iEmptySlot == 0 )
			{
				isMaster = 1;
			}
		}


        if ( isRemoveMember )
        {
            _uiArrMatchingUser[iEmptySlot].SetUserInfo( _clRaidPartyMemberData[iEmptySlot] );
        }
        else
        {
            _uiArrMatchingUser[iEmptySlot].SetUserInfo( _clRaidPartyMemberData[iEmptySlot] );
        }

        // Each update puts the slot widget back into its waiting display. The invite list, if
        // visible, is then refreshed with the whole member array.
        _uiArrMatchingUser[iEmptySlot].SetWait();
         
        UITeamEdit_InviteFriend uiInvite = UIFormManager.Instance.GetUIForm<UITeamEdit_InviteFriend>( "Lobby_Bat_TeamEdit_Invite_Friend", "UI Root (2D)" );
        if ( uiInvite != null && uiInvite.Visible )
        {
            uiInvite.SetInvitedMember( _clRaidPartyMemberData );
        }
    }

    /// <summary>
    /// Clears the first slot whose UserID matches, and refreshes its widget and the open invite
    /// list; nothing happens if no slot matches.
    /// </summary>
    public void InitRaidSlot(long raidUnique, long userID)
    {
        for (int i = 0; i < _clRaidPartyMemberData.Length; ++i)
        {
            if (_clRaidPartyMemberData[i].UserID == userID)
            {
                _clRaidPartyMemberData[i].Initialize();
                _uiArrMatchingUser[i].SetUserInfo(_clRaidPartyMemberData[i]);
                _uiArrMatchingUser[i].SetWait();

                int iEmptySlot = 0;
                iEmptySlot = 2 * (i + 1);

                UITeamEdit_InviteFriend uiInvite = UIFormManager.Instance.GetUIForm<UITeamEdit_InviteFriend>("Lobby_Bat_TeamEdit_Invite_Friend", "UI Root (2D)");
                if (uiInvite != null && uiInvite.Visible)
                {
                    uiInvite.SetInvitedMember(_clRaidPartyMemberData);
                }
                return;
            }
        }
    }

    /// <summary>
    /// There are three layouts. A maker with _cTime playing sees cancel and start-now. An idle
    /// maker sees start matching, invite and start-now, with invite and start-now re-enabled. A
    /// non-maker sees only cancel and start-now.
    /// </summary>
    private void _setButton()
    {
        // 버튼 제어        
        if ( _isRaidPartyMaker == true )
        {
            if ( _cTime.isPlay() == true )
            {
                _btnStartmatching.gameObject.SetActive( false );
                _btnInviteFriend.gameObject.SetActive( false );
                
                _btnCancelMatching.gameObject.SetActive( true );
                _btnStartNow.gameObject.SetActive( true );
            }
            else
            {
                _btnStartmatching.gameObject.SetActive( true );
                _btnInviteFriend.gameObject.SetActive( true );
                _btnInviteFriend.isEnabled = true;

                _btnCancelMatching.gameObject.SetActive( false );
                _btnStartNow.gameObject.SetActive( true );
                _btnStartNow.isEnabled = true;
            }
        }
        else
        {
            _btnStartmatching.gameObject.SetActive( false );
            _btnInviteFriend.gameObject.SetActive( false );

            _btnCancelMatching.gameObject.SetActive( true );
            _btnStartNow.gameObject.SetActive( true );
        }

        Debug.LogError( "_setButton() :: _isRaidPartyMaker = " + _isRaidPartyMaker );
    }
    
	#endregion

	#region Route Set Raid
	/// <summary>
	/// Checks run in order: raid rank for hard-mode maps, a known map, then action power for
	/// non-hard resource raids or else the daily raid count. Each failure shows a notice, plays the
	/// fail sound and returns.
	/// </summary>
	void _onStartMatching()
	{
		if ( COMMON_Type.IsHardMode(_iBattleMapID) == true )
        {
            if (User.Instance.IsBattleRank(eBattleRANK_Type.eRANK_Type_RAID) == false)
            {
                UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify( "345" ), 2.5f, 0);
				TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
                return;
            }
		}

		NrTableBattle_Map_Info	mapInfo		= foundation.NrTSingleton<TableBattle_Map_Info>.Instance.Get(_iScenarioID, _iBattleMapID);
		if ( mapInfo == null )
			return;

        if ( mapInfo.eMapType == eBATTLE_MAPTYPE.RAID_RESOURCE )
        {
            if ( COMMON_Type.IsHardMode(_iBattleMapID) == false && User.Instance.GetActionPower( eACTIONPOWER_TYPE.RAID ) <= 0 )
            {
                UIFormManager.Instance.OpenNotify( foundation.NrTSingleton<TableText>.Instance.GetText( "notify", 25.ToString() ), 2.5f, 0 );
                TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
                return;
            }
        }
        else
        {
            // A DayRaidUpdateTime of zero skips the daily count check entirely.
            if ( User.Instance.m_UserDayRaidManager.GetData().DayRaidUpdateTime != 0 )
            {
                if ( User.Instance.m_UserDayRaidManager.GetData().DayRaidNum <= 0 )
                {
                    UIFormManager.Instance.OpenNotify( foundation.NrTSingleton<TableText>.Instance.GetTextByNotify( "378" ), 2.5f, 0 );
                    TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
                    return;
                }
            }
        }

		// SpawnManager holds the current map selection, and the room request below reads its
		// fields back from there.
		SpawnManager.Instance.CurrentScenarioID				= _iScenarioID;
		SpawnManager.Instance.CurrentBattleMapID			= _iBattleMapID;
		SpawnManager.Instance.CurrentFloorUnique			= _iFloor;
		SpawnManager.Instance.CurrentBattleMapDifficultLevel= _iDifficultLevel;

        // A maker with an existing party switches the party into matching with byStartNow 0.
        // Everyone else asks for a general raid room with a raid id of 0.
        if ( _raidPartyUnique > 0 && _isRaidPartyMaker == true )
        {
            _btnStartNow.gameObject.SetActive( false );
            _btnInviteFriend.isEnabled = false;
            _btnStartNow.isEnabled = false;

            if(User.Instance.IsSendPacket(ID.ePACKET_ID.GS_RAID_PARTY_USER_STATE_CHANGE_REQ) == false)
                return;

            var var_send_packet = ObjectPools.Acquire<GS_RAID_PARTY_USER_STATE_CHANGE_REQ>();
            var_send_packet.PartyUnique	= _raidPartyUnique;
            var_send_packet.state		= (short)RAIDPARTY_MEMBER_STATE.RAIDPARTY_STATE_MATCHING;
            var_send_packet.byStartNow	= 0;
            SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_RAID_PARTY_USER_STATE_CHANGE_REQ, var_send_packet);
            ObjectPools.Release(var_send_packet);

            User.Instance.SetSendPacket( ID.ePACKET_ID.GS_RAID_PARTY_USER_STATE_CHANGE_REQ, 1.0f );
        }
        else
        {
            if ( User.Instance.IsSendPacket( ID.ePACKET_ID.GS_ADDRAIDBATTLEROOM_REQ ) == false )
                return;
            var var_send_packet = ObjectPools.Acquire<GS_ADDRAIDBATTLEROOM_REQ>();
            var_send_packet.BattleMapID      = SpawnManager.Instance.CurrentBattleMapID;
            var_send_packet.FloorID          = SpawnManager.Instance.CurrentFloorUnique;
            var_send_packet.DifficultyLevel  = SpawnManager.Instance.CurrentBattleMapDifficultLevel;
            // This tick is local DateTime.Now, not the corrected server time that drives the
            // label.
            var_send_packet.ClientNowTimeTick = System.DateTime.Now.Ticks;
			var_send_packet.byRaidPartyType = (byte)eRaidPartyType.GENERAL;
            var_send_packet.RaidUnique = 0;
            SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_ADDRAIDBATTLEROOM_REQ, var_send_packet);
            ObjectPools.Release(var_send_packet);

            User.Instance.SetSendPacket( ID.ePACKET_ID.GS_ADDRAIDBATTLEROOM_REQ, 1.0f );
        }
	}

    /// <summary>
    /// The throttle is checked first for both roles, so a non-maker's close is also held back while
    /// cancel is throttled. The maker sends cancel and clears the timer but keeps the form open; a
    /// non-maker leaves through _onClose.
    /// </summary>
    void _onCancelMatching()
    {		
		if(User.Instance.IsSendPacket(ID.ePACKET_ID.GS_RAIDCANCEL_REQ) == false)
			return;

        if ( _isRaidPartyMaker )
        {
            var var_send_packet = ObjectPools.Acquire<GS_RAIDCANCEL_REQ>();
            var_send_packet.param = 0;
            SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_RAIDCANCEL_REQ, var_send_packet);
            ObjectPools.Release(var_send_packet);

            User.Instance.SetSendPacket( ID.ePACKET_ID.GS_RAIDCANCEL_REQ, 1.0f );

            _cTime.Stop();
            _lbMatchingTimer.text = string.Empty;
        }
        else
        {
            _onClose();
        }        
    }
    
    /// <summary>
    /// Invites need a party id. The friend form is opened only when SetFriendListForInvite returns
    /// true, after it is given the current members.
    /// </summary>
    void _onInviteFriend()
    {
        if ( _raidPartyUnique <= 0 )
            return;        

        UITeamEdit_InviteFriend uiInviteFriend = UIFormManager.Instance.OpenUIForm<UITeamEdit_InviteFriend>("Lobby_Bat_TeamEdit_Invite_Friend", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if ( uiInviteFriend != null )
        {
            if ( uiInviteFriend.SetFriendListForInvite(_raidPartyUnique) )
            {
                uiInviteFriend.SetInvitedMember( _clRaidPartyMemberData );

                uiInviteFriend.Open();
            }
        }
    }

    /// <summary>
    /// For a maker with an open slot, a confirm box appears, and its callback sends the byStartNow
    /// 1 state change; a full party sends it directly. For a member, the press is ignored inside
    /// the ready delay; otherwise a start vote is sent, behind a confirm box when only one slot is
    /// filled.
    /// </summary>
    void _onStartNow()
    {
        if ( _isRaidPartyMaker )
        {
            int iEmptySlot = _getEmptyRaidSlot();
            if ( iEmptySlot >= 0 )
            {
                UIFormManager.Instance.OpenMsgBox(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface( "2558" ), foundation.NrTSingleton<TableText>.Instance.GetTextByInterface( "2556" ), Send_GS_RAID_PARTY_USER_STATE_CHANGE_REQ );
            }
            else
            {
                Send_GS_RAID_PARTY_USER_STATE_CHANGE_REQ(null);
            }
        }
        else
        {		
            float fReadyDelay = foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(eCommonConstantType.RAID_READY_CHECK_TIME_DELAY);
            if ( fReadyDelay > Time.realtimeSinceStartup - _fVoteTimeReady )
            {
                return;
            }

            // Counts filled slots by nonzero UserID; a count of 1 leads to the confirm box.
            int iJoin = 0;
            for ( int i = 0; i < _clRaidPartyMemberData.Length; ++i )
            {
                if ( _clRaidPartyMemberData[i].UserID != 0 )
                {
                    ++iJoin;
                }
            }

            if (iJoin == 1)
            {
                //게임 내 메시지 박스 출력
                UIFormManager.Instance.OpenMsgBox(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface( "2558" ), foundation.NrTSingleton<TableText>.Instance.GetTextByInterface( "2556" ), StartVote_SendPacket);
            }
            else
            {
                StartVote_SendPacket(null);
            }
        }
    }

    /// <summary>
    /// The GameObject parameter only matches the message box callback signature and is unused. This
    /// request skips the IsSendPacket throttle.
    /// </summary>
    void StartVote_SendPacket(GameObject go = null)
    {
        GS_RAID_START_VOTE_REQ vote_Package = ObjectPools.Acquire<GS_RAID_START_VOTE_REQ>();
        
        vote_Package.raidPartyUnique    = _raidPartyUnique;

        SendPacket.GetInstance().SendObject( ID.ePACKET_ID.GS_RAID_START_VOTE_REQ, vote_Package );

        ObjectPools.Release( vote_Package );
    }

    /// <summary>
    /// Stamps the time from which UpdateForm and _onStartNow measure the ready delay, and disables
    /// start-now at once.
    /// </summary>
    public void SetVoteReadyTime()
    {
        _fVoteTimeReady = Time.realtimeSinceStartup;
        _btnStartNow.isEnabled = false;
    }

    /// <summary>
    /// Sends the same request as the maker branch of _onStartMatching, but with byStartNow 1;
    /// invite and start matching are then disabled.
    /// </summary>
    void Send_GS_RAID_PARTY_USER_STATE_CHANGE_REQ(GameObject go)
    {
        if (User.Instance.IsSendPacket(ID.ePACKET_ID.GS_RAID_PARTY_USER_STATE_CHANGE_REQ) == false)
            return;

        var var_send_packet = ObjectPools.Acquire<GS_RAID_PARTY_USER_STATE_CHANGE_REQ>();
        var_send_packet.PartyUnique = _raidPartyUnique;
        var_send_packet.state = (short)RAIDPARTY_MEMBER_STATE.RAIDPARTY_STATE_MATCHING;
        var_send_packet.byStartNow = 1;
        SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_RAID_PARTY_USER_STATE_CHANGE_REQ, var_send_packet);
        ObjectPools.Release(var_send_packet);

        User.Instance.SetSendPacket( ID.ePACKET_ID.GS_RAID_PARTY_USER_STATE_CHANGE_REQ, 1.0f );

        _btnInviteFriend.isEnabled = false;
        _btnStartmatching.isEnabled = false;
    }

    void SetButtonEnable( bool bEnable )
    {
        SetButtonEnable( _btnStartmatching, bEnable );
        SetButtonEnable( _btnInviteFriend , bEnable );
        SetButtonEnable( _btnStartNow , bEnable );
    }

    /// <summary>
    /// Writes isEnabled only when it differs from the requested value.
    /// </summary>
    void SetButtonEnable(UIButton _btn, bool bEnable)
    {
        if ( _btn.isEnabled != bEnable )
            _btn.isEnabled = bEnable;
    }

    /// <summary>
    /// Returns the first slot index whose UserID is zero or below, or -1 when all five are taken.
    /// </summary>
    int _getEmptyRaidSlot()
    {
        for ( int i = 0; i < (int)eMATCHING_SLOT.MAX; ++i )
        {
            if ( _clRaidPartyMemberData[i].UserID <= 0 )
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Enters the matching state and starts _cTime with a 0.1 interval. The timer is based on the
    /// corrected current time rather than the time argument. The method then redraws the buttons,
    /// re-adds the local player's slot and sets every bound slot to waiting.
    /// </summary>
    public void SetMatchingStart(long time)
    {
        //매칭 상태로 변경.
        _btnInviteFriend.isEnabled      = false;
        _btnStartNow.isEnabled          = false;

        _btnStartNow.gameObject.SetActive( false );

        _cTime.SetDotInterval( 0.1f );
		_cTime.Play();

		// The constant is in seconds, and 10,000,000 converts it to DateTime ticks; a value of 60
		// gives 600,000,000.
		_i64StandardTime		= (long)( foundation.NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(eCommonConstantType.BATTLE_RAID_MATCH_WAIT_TIME).Value * 10000000f );;//매칭 상한 시간
		_i64MatchStartTime		= COMMON_Type.GetCorrectTimeTicks(); //매칭 시작시간
		m_i64WaitTimeSec				= -1;

        UIFormManager.Instance.OpenNotify( foundation.NrTSingleton<TableText>.Instance.GetTextByNotify( "124" ), 2.5f, 0 );

        _setButton();        
        _setUserSlot();
    

        for ( int i = 0; i < (int)eMATCHING_SLOT.MAX; ++i )
        {
            if ( _trArrMatchingUser[i] != null )
            {
                _uiArrMatchingUser[i].SetWait();
            }
        }
    }

    /// <summary>
    /// Builds the local player's record from hero battle slots 1 and 2 of the single-battle setup.
    /// It goes through SetRaidPartyUserInfo, so it keeps the player's existing slot or takes the
    /// first empty one.
    /// </summary>
    void _setUserSlot()
    {
        cl_RAIDPARTY_MEMBER_DATA raidMemberData = ObjectPools.Acquire<cl_RAIDPARTY_MEMBER_DATA>();
		clHeroInfo heroInfo = ObjectPools.Acquire<clHeroInfo>();
		User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_SingleBattle, 1, ref heroInfo);
		raidMemberData.HeroInfo[0].Set(heroInfo);
		User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_SingleBattle, 2, ref heroInfo);
		raidMemberData.HeroInfo[1].Set(heroInfo);
        raidMemberData.UserID = User.Instance.UserID;
        TKMarshal.StringChar( User.Instance.Name, ref raidMemberData.name );
        SetRaidPartyUserInfo( raidMemberData );
		ObjectPools.Release(heroInfo);
    }

    /// <summary>
    /// Always enables start matching, because isReady is fixed to true.
    /// </summary>
    void _setStartButton()
    {
        bool isReady = true;

		_btnStartmatching.isEnabled = isReady;
	}
    
    /// <summary>
    /// After a cancelled match, the slots are wiped and the local player is put back in. A new
    /// party is then requested for the same map, floor and difficulty.
    /// </summary>
    public void CancelPartyMatching()
    {
        _cTime.Stop();
        UIFormManager.Instance.OpenNotify( foundation.NrTSingleton<TableText>.Instance.GetTextByNotify( "125" ), 2.5f, 0 );

        for ( int i = 0; i < _clRaidPartyMemberData.Length; ++i )
        {
            _clRaidPartyMemberData[i].Initialize();
        }

        for ( int i = 0; i < _uiArrMatchingUser.Length; ++i )
        {
            _uiArrMatchingUser[i].Initialize();
        }

        _setButton();        
        _setUserSlot();

        if ( User.Instance.IsSendPacket( ID.ePACKET_ID.GS_RAID_PARTY_CREATE_REQ ) == false )
			return;

        var var_send_packet = ObjectPools.Acquire<GS_RAID_PARTY_CREATE_REQ>();
        var_send_packet.BattleMapID      = _iBattleMapID;
        var_send_packet.FloorID          = _iFloor;
        var_send_packet.DifficultyLevel  = _iDifficultLevel;

        Debug.LogError("GS_RAID_PARTY_CREATE_REQ : " + var_send_packet.BattleMapID + " , " + var_send_packet.FloorID + " , " + var_send_packet.DifficultyLevel);
        SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_RAID_PARTY_CREATE_REQ, var_send_packet);
        ObjectPools.Release(var_send_packet);

        User.Instance.SetSendPacket( ID.ePACKET_ID.GS_RAID_PARTY_CREATE_REQ, 1.0f );
    }

    /// <summary>
    /// Marks the start of the server countdown: closing is blocked and the given tick becomes the
    /// match start. When BATTLE_RAID_MATCH_START_TIME is positive, a notice is shown with that
    /// value as its text parameter and its duration argument. The countdown effect goes onto this
    /// form, or onto an active guild suppression form; the matching timer then stops and the start
    /// vote form closes.
    /// </summary>
    public void SetTimer( long time )
    {
		if ( TsPlatform.IsEditor )
        	Debug.LogError( MelreLix.StringBuilder.StringFormat( "SetTimer:{0}", time ) );

        m_bCallbackClose = false;

		_i64StandardTime		= (long)( foundation.NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(eCommonConstantType.BATTLE_RAID_MATCH_WAIT_TIME).Value * 10000000f );;//매칭 상한 시간
		_i64MatchStartTime		= time;//매칭 시작시간

		NrTableCommon_Constant	common_Constant = foundation.NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(eCommonConstantType.BATTLE_RAID_MATCH_START_TIME);
        if ( common_Constant != null && common_Constant.Value > 0 )
        {
            // 파서에서 세팅을 안해줘서 직접 만들어서 넣어준다.
            string strTemp = string.Empty;
            foundation.NrTSingleton<TextParser>.Instance.ReplaceParam( ref strTemp, foundation.NrTSingleton<TableText>.Instance.GetText( "notify", ((int)eTEXT.NOTYFY_RAID_READY).ToString() ),
                new object[] { "param1", common_Constant.Value } );            
            UIFormManager.Instance.OpenNotify( strTemp, common_Constant.Value, 0 );

            GameObject parent = UIObject;
            UIGuild_Suppression suppresion = UIFormManager.Instance.FindUIForm<UIGuild_Suppression>("Guild_Suppression");
            if ( suppresion != null && suppresion.isActiveAndEnabled )
            {
                parent = suppresion.UIObject;
            }

            var effect = EffectUtility.MakeEffectBaseData(parent, "FX_UI_RAID_BATTLECOUNT");
            EffectManager.Instance.CreateEffect(effect, _EffectCallBack, _DeleteCallBack);

            _cTime.Stop();
            _lbMatchingTimer.text = string.Empty;

            // 10초 카운트 전에 누가 vote로 시작했을 수 있으니 닫아줌.
            UIFormManager.Instance.CloseUIForm<UIRaid_Battle_Start_Vote>("Battle_Raid_StartNow");
        }
    }

    /// <summary>
    /// Parents the effect under its base object, resets its position and scale, and moves it to the
    /// UI layer and render queue. It then blocks UI touch and plays the countdown sound;
    /// _DeleteCallBack restores touch once the effect is removed.
    /// </summary>
    void _EffectCallBack(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = Vector3.zero;
        MelreLix.ScreenUtility.ChangeLayerWithAllChildren(sfxEffect.transform, (int)TsLayer.VIEW_UI );
        
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.Root3DGameObject, 3060);

        UIFormManager.Instance.EnableUITouch( false );

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "BATTLE", "COUNT-FIVE-SEC", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }

	void _DeleteCallBack()
    {
        UIFormManager.Instance.EnableUITouch( true );
    }

	/// <summary>
	/// USER and SLOT_1 share index 0; MAX is the slot count that sizes all three slot arrays.
	/// </summary>
	public enum eMATCHING_SLOT
	{
		USER		= 0,
		SLOT_1		= 0,
		SLOT_2		= 1,
		SLOT_3		= 2,
		SLOT_4		= 3,
		SLOT_5		= 4,
		MAX			= 5,
	}

	#endregion
}
