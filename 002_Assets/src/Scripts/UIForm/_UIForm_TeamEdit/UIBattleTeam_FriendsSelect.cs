/*
 * Shows a selectable list of friends for a temple team and sends the chosen friend to the server.
 * Open reads the currently selected friend from the temple manager. SetFriendList then builds one
 * record per eligible friend, inserts the records into the grid and reapplies the sort way and
 * stat saved under one preference key. Each row's select or cancel button calls SelectFriend with
 * a user ID or 0. btnClick_Confirm either sends the stored ID or, for 0, clears the selection in
 * the manager and in the open team forms, and then closes.
 */
using UnityEngine;
using System.Collections.Generic;
using Teldetec.Memory;
using MelreLix;
using eSORT_WAY = Teldetec.COMMON.eSORT_WAY;
using eFILTER_SORT_OPTION = Teldetec.COMMON.eFILTER_SORT_OPTION;

public class UIBattleTeam_FriendsSelect : UIForm
{
	private UnityEngine.GameObject	_goFriendObject;
	private UIButton				m_btnClose;
	private UIButton				m_btnConfirm;
	private ScrollGrid.CustomGrid	m_cgFriendList;
	private UIScrollViewEx			m_svFriendList;

	private UIButton	_btnSortWay;
	private UIButton	_btnOpenFilter;
	private UIButton	_btnCloseFilter;
	private Transform	_trFilterOption;
	private UILabel		_lbSortWay_Up;
	private UILabel		_lbFilterOption;
	/// <summary>
	/// Indexed to match the integer values of eFILTER_SORT_OPTION: ChangeFilterValue turns on the
	/// toggle whose index equals the option cast to int, so the bindings below must follow the enum
	/// order.
	/// </summary>
	private UIButton[]	_btnSortFilter	= new UIButton[8];
	private UIToggle[]  _toggleFilterOption = new UIToggle[8];

	/// <summary>
	/// User ID of the chosen friend; 0 or less means none is chosen, and btnClick_Confirm then
	/// clears the selection.
	/// </summary>
	private long										m_i64SelectFriendUserID;
	private eSORT_WAY		_eSortWay = eSORT_WAY.DESCENDING;
	private eFILTER_SORT_OPTION	_eFilterOption = eFILTER_SORT_OPTION.LEVEL;

	private List<object>		_ListFriendObject = new List<object> ();

	public long i64SelectFriendUserID
	{
		get { return m_i64SelectFriendUserID; }
	}

	public override void BindUIControls()
	{
        this.BindControl(ref m_btnClose, "Button_Close");
		this.BindControl( ref m_btnConfirm, "Button_OK");
		this.BindControl( ref m_cgFriendList, "Grid_Friends_List");
		this.BindControl( ref m_svFriendList, "Scroll View_Friends_List");

		//	Sort
		this.BindControl<UIButton>( ref _btnSortWay, "Btn_UpOrDown" );
		this.BindControl<Transform> ( ref _trFilterOption, "Filter_Option" );
		this.BindControl<UIButton>( ref _btnOpenFilter, "Btn_Order" );
		// The close button is looked up under the filter panel rather than under the form root.
		this.BindControl<UIButton>( _trFilterOption, ref _btnCloseFilter, "Sprite_Slot", 0 );
		this.BindControl<UIButton>( ref _btnSortFilter[0], "Btn_Life" );
		this.BindControl<UIButton>( ref _btnSortFilter[1], "Btn_MagicDefence" );
		this.BindControl<UIButton>( ref _btnSortFilter[2], "Btn_Defence" );
		this.BindControl<UIButton>( ref _btnSortFilter[3], "Btn_Attack" );
		this.BindControl<UIButton>( ref _btnSortFilter[4], "Btn_FightingPower" );
		this.BindControl<UIButton>( ref _btnSortFilter[5], "Btn_Level" );
		this.BindControl<UIButton>( ref _btnSortFilter[6], "Btn_Grade" );
		this.BindControl<UIButton>( ref _btnSortFilter[7], "Btn_Rarity" );
		this.BindControl<UIToggle>( ref _toggleFilterOption[0], "Btn_Life" );
		this.BindControl<UIToggle>( ref _toggleFilterOption[1], "Btn_MagicDefence" );
		this.BindControl<UIToggle>( ref _toggleFilterOption[2], "Btn_Defence" );
		this.BindControl<UIToggle>( ref _toggleFilterOption[3], "Btn_Attack" );
		this.BindControl<UIToggle>( ref _toggleFilterOption[4], "Btn_FightingPower" );
		this.BindControl<UIToggle>( ref _toggleFilterOption[5], "Btn_Level" );
		this.BindControl<UIToggle>( ref _toggleFilterOption[6], "Btn_Grade" );
		this.BindControl<UIToggle>( ref _toggleFilterOption[7], "Btn_Rarity" );
		this.BindControl<UILabel>( ref _lbSortWay_Up, "Label_Up" );
		this.BindControl<UILabel>( ref _lbFilterOption, "Label_Order" );
	}

	public override void BindUIEvents()
	{
		BindEvent( m_btnConfirm, new EventDelegate.Callback(btnClick_Confirm));
        BindEvent(m_btnClose, new EventDelegate.Callback(this.CallbackClose));

		BindEvent( _btnSortWay, new EventDelegate.Callback(_onSortWay));
		BindEvent( _btnOpenFilter, new EventDelegate.Callback(_onOpenFilter));
		BindEvent( _btnCloseFilter, new EventDelegate.Callback(_onCloseFilter));
		BindEvent( _btnSortFilter[0], new EventDelegate.Callback(_onSortFilter_HealthPoint));
		BindEvent( _btnSortFilter[1], new EventDelegate.Callback(_onSortFilter_DiffenseMagic));
		BindEvent( _btnSortFilter[2], new EventDelegate.Callback(_onSortFilter_DiffensePhysical));
		BindEvent( _btnSortFilter[3], new EventDelegate.Callback(_onSortFilter_AttackPoint));
		BindEvent( _btnSortFilter[4], new EventDelegate.Callback(_onSortFilter_FightPower));
		BindEvent( _btnSortFilter[5], new EventDelegate.Callback(_onSortFilter_Level));
		BindEvent( _btnSortFilter[6], new EventDelegate.Callback(_onSortFilter_Grade));
		BindEvent( _btnSortFilter[7], new EventDelegate.Callback(_onSortFilter_Rarity));
	}

	public override void Init()
	{
		// Row prefab handed to the grid for each friend record.
		_goFriendObject = ResourceCache.LoadFromResources( "Mobile/UI/Controls/TeamFriends_List" ) as GameObject;
	}
	
	public override void Open()
	{
		base.Open ();

		// Read before the rows are built, because each row's SetInfo compares its user ID with
		// this value to decide whether it starts in the selected state.
		m_i64SelectFriendUserID = User.Instance.m_NewDepravityTempleManager.GetSelectFriendUserID();
		SetFriendList();
	}

	public override void CallbackClose()
	{
		Close ();
	}

	//------------------------------------------------------------
	void		_InitGrid()
	{
		// Empties the grid, re-initialises it with the record list and row prefab, and scrolls
		// back to the first row.
		m_cgFriendList.RemoveRange( 0, _ListFriendObject.Count );
		m_cgFriendList.Init( _ListFriendObject, _goFriendObject);		
		m_cgFriendList.CenterOnTarget(0, true );
	}
	
	public void	SetFriendList()
	{
		_InitGrid();

		List<UIFriendListItem.FriendItemInfo> listFriendInfo = User.Instance.FriendManager.GetFriendListByType(Define.eFriendListType.ALL);
		// Without a friend list the grid stays empty and the saved sort is not reapplied.
		if( listFriendInfo == null ) return;
		List<object> list=new List<object>();		
		for( int i=0; i<listFriendInfo.Count; i++)
		{
			//	기본 유효 체크
			if( listFriendInfo[i].FriendID <= 0 ) continue;		
			// A record is kept only when the friend ID is positive, the friend state equals 1 and
			// the temple manager accepts the friend's user ID.
			if( listFriendInfo[i].FriendInfo.FriendState != 1 ) continue;
			if( User.Instance.m_NewDepravityTempleManager.IsValidFriend(listFriendInfo[i].FriendInfo.UserID) == false )
				continue;

			//	유효 정보 추가
			UIBattleTeam_FriendsList.clFriendInfo clFriendInfo = new UIBattleTeam_FriendsList.clFriendInfo();
			clFriendInfo.FriendID = listFriendInfo[i].FriendID;
			clFriendInfo.FriendInfo.AddInfo( listFriendInfo[i].FriendInfo );
			clFriendInfo.FriendName = listFriendInfo[i].FriendName;
			// Each row's buttons reach SelectFriend through this callback, passing a user ID or 0.
			clFriendInfo.callback += SelectFriend;
            // Sort data comes from the friend's leader stats, with hero ID 0, and is handed to
            // CalcHeroSortData before the record is added.
            clFriendInfo._HeroSortData.i64HeroID = 0;
            clFriendInfo._HeroSortData.Kind = clFriendInfo.FriendInfo.LeaderKind;
            clFriendInfo._HeroSortData.Level = clFriendInfo.FriendInfo.LeaderLevel;
            clFriendInfo._HeroSortData.FightPower = clFriendInfo.FriendInfo.LeaderPower;
            clFriendInfo._HeroSortData.byGrade = clFriendInfo.FriendInfo.LeaderGrade;
            clFriendInfo._HeroSortData.i32HeroRarity = clFriendInfo.FriendInfo.LeaderRarity;
            User.Instance.CalcHeroSortData(clFriendInfo._HeroSortData);
			list.Add( clFriendInfo );
		}

		// All records go in at position 0 in one call, and OpenInitializeFilter then replaces
		// their arrival order with the saved sort.
		m_cgFriendList.InsertRange( 0, list );
		m_cgFriendList.CenterOnTarget(0, true);

		OpenInitializeFilter();
	}
	/// <summary>
	/// Only records already bound to a row through FriendItem change their buttons: the matching
	/// user ID shows cancel and all others show select. Example: choosing user 42 shows cancel on
	/// that row, and pressing cancel passes 0, which matches no row.
	/// </summary>
	public void SelectFriend( long selectFriendID )
	{
		m_i64SelectFriendUserID = selectFriendID;
		for( int i = 0; i < _ListFriendObject.Count; ++i )
		{
			UIBattleTeam_FriendsList.clFriendInfo Info = (UIBattleTeam_FriendsList.clFriendInfo)_ListFriendObject[i];
			if( Info == null)
				continue;

			if(Info.FriendItem == null)
				continue;

			if( Info.FriendInfo.UserID == selectFriendID )
				Info.FriendItem.SetSelectState( true );
			else
				Info.FriendItem.SetSelectState(false);
		}
	}

	public void btnClick_Confirm()
	{
		// A positive ID sends the friend-hero request; the packet is taken from the object pool
		// and returned to it right after sending.
		if( m_i64SelectFriendUserID > 0)
		{
			PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_FRIEND_HERO_REQ Packet = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_FRIEND_HERO_REQ>();
			Packet.FriendUserID = m_i64SelectFriendUserID;
			PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_DEPRAVITY_TEMPLE_FRIEND_HERO_REQ, Packet );
			Core.Memory.ObjectPools.Release( Packet );
		}
		else
		{
			// With no friend chosen, the manager's selection is cleared. The team edit form and
			// the temple popup then refresh their friend display when they are found and active.
			User.Instance.m_NewDepravityTempleManager.InitSelectFriendInfo();

			UIBattleTeamEdit2 uiBattleTeamEdit = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>( "HeroList_TeamEdit2");
			if(uiBattleTeamEdit != null && uiBattleTeamEdit.isActiveAndEnabled)
				uiBattleTeamEdit.SetSelectFriend();

			UIDepravityTemplePopup uiDepravityTemplePopup = UIFormManager.Instance.FindUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");
			if(uiDepravityTemplePopup != null && uiDepravityTemplePopup.isActiveAndEnabled)
				uiDepravityTemplePopup.SetSelectFriend();

		}


		CallbackClose();
	}

	//------------------------------------------------------------ 
	public void Initialize()
	{
		OpenInitializeFilter();
	}
	
	/// <summary>
	/// Returns at once when both values equal the current ones. Otherwise it saves them under the
	/// key that OpenInitializeFilter reads, sorts the grid, updates both labels and syncs the
	/// toggles, which also closes the filter panel.
	/// </summary>
	private void _onSort( eSORT_WAY eSortWay, eFILTER_SORT_OPTION eFilterOption )
	{
		if( _eSortWay == eSortWay && _eFilterOption == eFilterOption) return;
		_eSortWay = eSortWay;
		_eFilterOption = eFilterOption;
		
		User.Instance.SetHeroSortValue("HeroSortBattleTeamFriendList", _eSortWay );
		User.Instance.SetHeroSortValue("HeroSortBattleTeamFriendList", _eFilterOption );
		
		_onSortStart( _eSortWay, _eFilterOption );
		
		_lbSortWay_Up.text = User.Instance.GetStringBySortWay( _eSortWay );
		_lbFilterOption.text = User.Instance.GetStringByFilterSortOption( _eFilterOption );
		
		ChangeFilterValue( _eFilterOption );
	}
	
	private void _onSortStart( eSORT_WAY eSortWay, eFILTER_SORT_OPTION eFilterOption )
	{
		// The comparator's own order is used for every sort way except ASCENDING, which reverses
		// it. An option with no matching branch leaves the order unchanged.
		if( eFilterOption == eFILTER_SORT_OPTION.HEALTH_POINT )
			m_cgFriendList._dataManager._TotalDataList.Sort( MelreLix.SortUtility.SortByHeroInfoLife );
		else if( eFilterOption == eFILTER_SORT_OPTION.DIFFENSE_MAGIC )
			m_cgFriendList._dataManager._TotalDataList.Sort( SortUtility.SortByHeroInfoMagicDef );
		else if( eFilterOption == eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL )
			m_cgFriendList._dataManager._TotalDataList.Sort( SortUtility.SortByHeroInfoDefence );
		else if( eFilterOption == eFILTER_SORT_OPTION.ATTACK_POINT )
			m_cgFriendList._dataManager._TotalDataList.Sort( SortUtility.SortByHeroInfoAttack );
		else if( eFilterOption == eFILTER_SORT_OPTION.FIGHT_POWER )
			m_cgFriendList._dataManager._TotalDataList.Sort( SortUtility.SortByHeroInfoFightPower );
		else if( eFilterOption == eFILTER_SORT_OPTION.LEVEL )
			m_cgFriendList._dataManager._TotalDataList.Sort( SortUtility.SortByHeroInfoLevel );
		else if( eFilterOption == eFILTER_SORT_OPTION.GRADE )
			m_cgFriendList._dataManager._TotalDataList.Sort( SortUtility.SortByHeroInfoGrade );
		else if( eFilterOption == eFILTER_SORT_OPTION.RARITY )
			m_cgFriendList._dataManager._TotalDataList.Sort( SortUtility.SortByHeroInfoRarity );
		
		if( eSortWay == eSORT_WAY.ASCENDING )
			m_cgFriendList._dataManager._TotalDataList.Reverse();
		
		// The grid's full data list was sorted in place, so the visible rows are refreshed from it
		// and the view jumps back to the first row.
		m_cgFriendList._initializer.RefreshData();
		m_cgFriendList.CenterOnTarget(0, true );
	}
	
	private void _onSortWay()
	{
		// Switches between ascending and descending, and SORT_ORDER moves to ASCENDING; the
		// current stat is kept.
		switch( _eSortWay )
		{
		case eSORT_WAY.SORT_ORDER:
			_onSort(eSORT_WAY.ASCENDING, _eFilterOption);
			break;
			
		case eSORT_WAY.ASCENDING:
			_onSort(eSORT_WAY.DESCENDING, _eFilterOption);
			break;

		case eSORT_WAY.DESCENDING:
			_onSort(eSORT_WAY.ASCENDING, _eFilterOption);
			break;
		}
	}
	
	private void _onOpenFilter()
	{
		_trFilterOption.gameObject.SetActive( true );
	}
	
	private void _onCloseFilter()
	{
		_trFilterOption.gameObject.SetActive( false );
	}
	
	public void OpenInitializeFilter()
	{
		_eSortWay = User.Instance.GetHeroSortWayOption("HeroSortBattleTeamFriendList");
		// Resetting the option to MAX makes _onSort's equality check fail for any stored stat
		// other than MAX. The saved sort is therefore reapplied even when it matches the previous
		// one, for example saved LEVEL against current MAX.
		_eFilterOption = eFILTER_SORT_OPTION.MAX;
		
		eFILTER_SORT_OPTION findOption = User.Instance.GetHeroFilterSortOption("HeroSortBattleTeamFriendList");
		_onSort( _eSortWay, findOption );
	}
	
	public void ChangeFilterValue( eFILTER_SORT_OPTION eFilterOption )
	{
		// Only the chosen toggle is switched on, and every other toggle is switched off with its
		// active sprite hidden at alpha 0. Example: an option whose value is 5 turns on toggle 5,
		// which is bound to Btn_Level.
		for( int i=0; i<8; i++ )
		{
			if( i == (int)eFilterOption ) { _toggleFilterOption[i].value = true; }
			else { _toggleFilterOption[i].value=false; _toggleFilterOption[i].activeSprite.alpha=0f; }
		}
		_onCloseFilter();
	}
	
	/// <summary>
	/// Each filter button keeps the current sort way and changes only the stat.
	/// </summary>
	private void _onSortFilter_HealthPoint()
	{
		_onSort(_eSortWay, eFILTER_SORT_OPTION.HEALTH_POINT );
	}
	
	private void _onSortFilter_DiffenseMagic()
	{
		_onSort(_eSortWay, eFILTER_SORT_OPTION.DIFFENSE_MAGIC );
	}
	
	private void _onSortFilter_DiffensePhysical()
	{
		_onSort(_eSortWay, eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL );
	}
	
	private void _onSortFilter_AttackPoint()
	{
		_onSort(_eSortWay, eFILTER_SORT_OPTION.ATTACK_POINT );
	}
	
	private void _onSortFilter_FightPower()
	{
		_onSort(_eSortWay, eFILTER_SORT_OPTION.FIGHT_POWER );
	}
	
	private void _onSortFilter_Level()
	{
		_onSort(_eSortWay, eFILTER_SORT_OPTION.LEVEL );
	}
	
	private void _onSortFilter_Grade()
	{
		_onSort(_eSortWay, eFILTER_SORT_OPTION.GRADE );
	}
	
	private void _onSortFilter_Rarity()
	{
		_onSort(_eSortWay, eFILTER_SORT_OPTION.RARITY );
	}
}
