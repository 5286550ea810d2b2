/*
 * Runs a team-editing screen. It lists the user's heroes in a scrolling grid and shows the current
 * battle team in one of three slot layouts, chosen by battle room type: seven slots for
 * PersonalWarFive, three slots plus a friend hero for the depravity temple, and four slots
 * otherwise, with only the first two shown for guild suppression. The user places or removes
 * heroes through a context menu or by drag and drop. OpenHeroList must run first, because it
 * stores the room type that every later layout branch reads. Team changes are sent to the server
 * as a request rather than applied locally, and the public RefreshHeroList redraws the grid and
 * team from the user's stored battle state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MelreLix;

using foundation;

using Core.Memory;
using Teldetec.COMMON;
using Teldetec.Memory;

public class UIBattleTeamEdit2 : UIForm
{
	/// <summary>
	/// The order of these values matters: _SetContextMenu shows every button whose index is at most
	/// the chosen value. eDetailInfo shows only the details button, eSetTeamMember shows details
	/// and place, and eRemoveTeamMember shows all three. eMax only sizes the button array.
	/// </summary>
	public enum eContextMenu
	{
		eDetailInfo = 0,
		eSetTeamMember,
		eRemoveTeamMember,
		eMax
	}
	
	public const int siMaxThreeTeamSlot = 3;
		
	private UIScrollViewEx		_svHeroList;
	private ScrollGrid.CustomGrid _grHeroList;
	
	private Transform 			_dragDropPanel;      	// drag & drop УГИЎ Panel
	
	private UILabel				_labelLeaderName_Four;	// 荤挤 CP饭骇 捞抚(4貢)
	private UILabel				_labelLeaderName_Seven;	// 荤挤 CP饭骇 捞抚(7貢)
	private UILabel				_labelLeaderName_Three;	// 荤挤 CP饭骇 捞抚(3檬@5幅)
	
	private UILabel				_labelEfficiency;
	
	private Transform			_tfTeamFour;			// 疙婆函版
	private Transform			_tfTeamSeven;			// 絞钢
	private Transform			_tfTeamTree;			// 3檬 @ 技疙傅
	
	private Transform			_tfSolContextMenu;		// 牢拜 皋春
	private UIButton			_btnCloseContextMenu;	// 皋春 摧扁
	/// <summary>
	/// Indexed by eContextMenu, so the button order must match the enum order that _SetContextMenu
	/// relies on.
	/// </summary>
	private UIButton[] 			_btnContextMenu = new UIButton[(int)eContextMenu.eMax];
	
	private UIButton			m_btnOpenFirendList;
	private UIButton			m_btnAutoSelectFriend;
	private UILabel				m_lbFriendName;
	private UILabel				m_lbFriendAP;
	private Transform			m_tfFriendParent;
	
	/// <summary>
	/// Fight power labels for each layout, indexed by the edit slot enum values;
	/// _SetSoldierFightPower writes into whichever array matches the current layout.
	/// </summary>
	private UILabel[]			_labelTeam_Four_FightPower 		= new UILabel[4];
	private UILabel[]			_labelTeam_Seven_FightPower 	= new UILabel[7];
	private UILabel[]			_labelTeam_Three_FightPower 	= new UILabel[3];
	
	/// <summary>
	/// Slot highlight markers that _EnableArrow shows while a hero is waiting to be placed and
	/// hides once placement ends.
	/// </summary>
	private Transform[]			_arrowTeam_Four = new Transform[(int)COMMON_Type.eEditSlot.Four_Max];		// 拳攫啊机f 痢荐锭 蜡埃办硅 拳攫浅策腐俊肺 唱坎抄 力累力肯
	private Transform[]			_arrowTeam_Seven = new Transform[(int)COMMON_Type.eEditSlot.Seven_Max];
	private Transform[]			_arrowTeam_Three = new Transform[(int)COMMON_Type.eEditSlot.ThirdFourthFifth_Max];
	
	/// <summary>
	/// DragDropEnd fires the onClick of whichever of these buttons the hero is dropped on, which
	/// routes into the matching BtnClick handler.
	/// </summary>
	private UIButton[]			_battleTeam_Four		= new UIButton[(int)COMMON_Type.eEditSlot.Four_Max];	// 疙婆函版 滚瓢苞 傲牢傅 (4貢)
	private UIButton[]			_battleTeam_Seven		= new UIButton[(int)COMMON_Type.eEditSlot.Seven_Max];
	private UIButton[]			_battleTeam_Three		= new UIButton[(int)COMMON_Type.eEditSlot.ThirdFourthFifth_Max];
	
	
	/// <summary>
	/// These defaults are overwritten in _OpenFilter by the option stored under the
	/// HeroSortTeamEdit key, and each sort writes them back there.
	/// </summary>
	private eFILTER_SORT_OPTION	_eFilterOption	= eFILTER_SORT_OPTION.FIGHT_POWER;
	private eSORT_WAY			_eSortWay		= eSORT_WAY.DESCENDING;
	
	
	private UIButton	_btnFilterOrder;		// 沥氰 滚瓢

	private Transform 	_filterOption;
	private UIButton	_btnFilterAttack;
	private UIButton	_btnFilterLife;
	private UIButton	_btnFilterMagicDefence;
	private UIButton	_btnFilterDefence;
	private UIButton	_btnFilterFightingPower;
	private UIButton	_btnFilterLevel;
	private UILabel		_uiLabelFilterOrder;
	private UIButton	_btnSortUpOrDown;			// 快具 困瘤 眉亲
	private UIButton	_filterOptionCollider;
	
	// 碌鞭, " " 积己 
	private UIButton		_btnSortGrade;
	private UIButton		_btnSortRarity;
	
	
	/// <summary>
	/// Indexed by eFILTER_SORT_OPTION. BindUIControls binds these toggles to the same named objects
	/// as the filter buttons, so one object carries both the toggle state and the click event.
	/// </summary>
	private UIToggle[]	_toggleFilterOption	= new UIToggle[(int)eFILTER_SORT_OPTION.MAX];
	private UIToggle	_toggleSortType;
	
	/// <summary>
	/// One card per team position, shared by all three layouts. OpenMyTeam creates cards lazily
	/// from _objHeroItem, reparents them under the active layout's slot transforms, and deactivates
	/// cards whose slot is empty.
	/// </summary>
	private UISoldierCard[]	_soldierCard = new UISoldierCard[(int)COMMON_Type.eEditSlot.Seven_Max];
	private Transform[]	_tfBattleTeam_Four	= new Transform[(int)COMMON_Type.eEditSlot.Four_Max];	// 疙婆滚瓢 罐篮 函版 傈捧
	private Transform[]	_tfBattleTeam_Seven	= new Transform[(int)COMMON_Type.eEditSlot.Seven_Max];	// 絞钢捞悼饭合
	private Transform[]	_tfBattleTeam_Three	= new Transform[(int)COMMON_Type.eEditSlot.ThirdFourthFifth_Max];

	// 技轰傈傅倒搁辑 [苞脚 概历付胶磐] & [档馆扁] 滚瓢 摧绰 巴 贸府
	private bool	showFilterOption = false;

	/// <summary>
	/// Holds the leader actor position saved by Event_ContextMenuDetail before the actor is moved
	/// to CHAR_POSITION_HIDE. Vector3.zero means nothing was saved: Close only restores when it
	/// differs from zero, while Show writes it back whenever a leader actor exists. Open resets it
	/// to zero.
	/// </summary>
	private Vector3		_vLeaderCharOriPos = Vector3.zero;
	private readonly Vector3	CHAR_POSITION_HIDE = new Vector3(0, 36.37f, -122.6f);
	
	/// <summary>
	/// Backing list passed to the grid's Init. _OpenHeroList removes as many grid entries as this
	/// list holds before it inserts the rebuilt list.
	/// </summary>
	private List<System.Object>	_listHeroInfo = new List<System.Object>();
	
	/// <summary>
	/// Card prefab loaded in Init and used both for the scrolling grid items and for the team and
	/// friend cards instantiated in OpenMyTeam and SetSelectFriend.
	/// </summary>
	private GameObject			_objHeroItem = null;

	private eBattleRoomType	_eBattleRoomType;
	
	/// <summary>
	/// The hero picked for the next slot action; zero means nothing is selected, and every BtnClick
	/// slot handler returns early then. The context menus and DragDropEnd set it, while
	/// Event_CloseContextMenu and _ChangeBattleTeam clear it.
	/// </summary>
	private Int64			_i64SelectSoldierCardHeroID;
	private UISoldierCard	_uiSelectSoldierCard;				// 急琶等 uisoldiercard
	
	/// <summary>
	/// Sum of fight power over the heroes shown in the team. OpenMyTeam rebuilds it on each call,
	/// and _SetLeaderName prints it into the efficiency label.
	/// </summary>
	private int	_i32MyFightPower;

	/// <summary>
	/// Records which guild forms Event_ContextMenuDetail closed to make room for the hero
	/// management menu, so that Show can reopen them. Open clears all three.
	/// </summary>
	private bool	_isOpenGuildCamp	= false;
	private bool	_isOpenGuildPVP		= false;
	private bool	_isOpenGuildSuppression	= false;
	
	/// <summary>
	/// Card for the friend hero in the three-slot layout, created on first use by SetSelectFriend
	/// and parented under m_tfFriendParent.
	/// </summary>
	private UISoldierCard	_soldierCard_Friend		= null;

	public eBattleRoomType BattleRoomType
	{
		get { return _eBattleRoomType; }
	}

	#region UIBase reimplementation 巢
	public override void Init()
	{
		base.Init();
		
		// The cast yields null if the resource is missing or is not a GameObject, and every later
		// Instantiate and grid Init depends on this prefab.
		_objHeroItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/SolCard") as GameObject;
	}
	
	/// <summary>
	/// Binds child controls by object name. Btn_UpOrDown is bound as both a button and a toggle,
	/// and the filter buttons are bound again as toggles further down, so renaming one of these
	/// objects breaks both bindings.
	/// </summary>
	public override void BindUIControls()
	{
		// List 技牢
		BindControl(ref _svHeroList, "Scroll View_SolList");
		
		// List Grid
		BindControl(ref _grHeroList, "Grid_Sol");
		
		// drag & drop Panel
		BindControl(ref _dragDropPanel, "Panel_DragObject");
		
		// hero
		BindControl(ref _tfTeamFour, "4_Hero");
		BindControl(ref _tfTeamSeven, "7_Hero");
		BindControl(ref _tfTeamTree, "3_Hero_1_Friend");
		
		// 疙婆 獺盔
		BindControl(ref _tfBattleTeam_Four[0], "4_Leader");
		BindControl(ref _tfBattleTeam_Four[1], "4_Partner");
		BindControl(ref _tfBattleTeam_Four[2], "4_Suporter1");
		BindControl(ref _tfBattleTeam_Four[3], "4_Suporter2");
		
		// Each slot transform bound above must already be set, because its button is looked up
		// under it by the shared child name Sprite_SolIcnSlot.
		for (int i = 0; i < _battleTeam_Four.Length; ++i)
		{
			BindControl(_tfBattleTeam_Four[i], ref _battleTeam_Four[i], "Sprite_SolIcnSlot");
		}
		// 拳攫啊机f 矫具
		BindControl( _tfBattleTeam_Four[0], ref _arrowTeam_Four[0], "Arrow_Here_4_Leader" );
		BindControl( _tfBattleTeam_Four[1], ref _arrowTeam_Four[1], "Arrow_Here_4_Partner" );
		BindControl( _tfBattleTeam_Four[2], ref _arrowTeam_Four[2], "Arrow_Here_4_Suporter1" );
		BindControl( _tfBattleTeam_Four[3], ref _arrowTeam_Four[3], "Arrow_Here_4_Suporter2" );
		

		// 絞钢 获磊府
		BindControl(ref _tfBattleTeam_Seven[0], "7_Leader");
		BindControl(ref _tfBattleTeam_Seven[1], "7_1st");
		BindControl(ref _tfBattleTeam_Seven[2], "7_2nd");
		BindControl(ref _tfBattleTeam_Seven[3], "7_3rd");
		BindControl(ref _tfBattleTeam_Seven[4], "7_4th");
		BindControl(ref _tfBattleTeam_Seven[5], "7_5th");
		BindControl(ref _tfBattleTeam_Seven[6], "7_6th");
		for (int i = 0; i < _battleTeam_Seven.Length; ++i)
		{
			BindControl(_tfBattleTeam_Seven[i], ref _battleTeam_Seven[i], "Sprite_SolIcnSlot");
		}
		// 拳攫啊机f 矫具
		BindControl( _tfBattleTeam_Seven[0], ref _arrowTeam_Seven[0], "Arrow_Here_7_1st" );
		BindControl( _tfBattleTeam_Seven[1], ref _arrowTeam_Seven[1], "Arrow_Here_7_1st" );
		BindControl( _tfBattleTeam_Seven[2], ref _arrowTeam_Seven[2], "Arrow_Here_7_2nd" );
		BindControl( _tfBattleTeam_Seven[3], ref _arrowTeam_Seven[3], "Arrow_Here_7_3rd" );
		BindControl( _tfBattleTeam_Seven[4], ref _arrowTeam_Seven[4], "Arrow_Here_7_4th" );
		BindControl( _tfBattleTeam_Seven[5], ref _arrowTeam_Seven[5], "Arrow_Here_7_5th" );
		BindControl( _tfBattleTeam_Seven[6], ref _arrowTeam_Seven[6], "Arrow_Here_7_6th" );
		
		
		// 恩怎 . . . 
		BindControl(ref _tfBattleTeam_Three[0], "3_Hero_1_Friend_Leader");
		BindControl(ref _tfBattleTeam_Three[1], "3_Hero_1_Friend_Suporter1");
		BindControl(ref _tfBattleTeam_Three[2], "3_Hero_1_Friend_Suporter2");
		
		for (int i = 0; i < _battleTeam_Three.Length; ++i)
		{
			BindControl(_tfBattleTeam_Three[i], ref _battleTeam_Three[i], "Sprite_SolIcnSlot");
		}
		// 拳攫啊机f 矫具
		BindControl( _tfBattleTeam_Three[0], ref _arrowTeam_Three[0], "Arrow_Here_3_Leader" );
		BindControl( _tfBattleTeam_Three[1], ref _arrowTeam_Three[1], "Arrow_Here_3_Suporter1" );
		BindControl( _tfBattleTeam_Three[2], ref _arrowTeam_Three[2], "Arrow_Here_3_Suporter2" );
		
		
		// 涝仿 皋春
		BindControl(ref _tfSolContextMenu, "SolContextMenu");
		BindControl(_tfSolContextMenu, ref _btnCloseContextMenu, "SolContext_Collider");
		BindControl(_tfSolContextMenu, ref _btnContextMenu[(int)eContextMenu.eDetailInfo], "Button_Details");
		BindControl(_tfSolContextMenu, ref _btnContextMenu[(int)eContextMenu.eSetTeamMember], "Button_Place");
		BindControl(_tfSolContextMenu, ref _btnContextMenu[(int)eContextMenu.eRemoveTeamMember], "Button_Remove");
		

		// 疙婆 CP饭骇 捞抚
		BindControl(_tfBattleTeam_Four[0], ref _labelLeaderName_Four, "Label_Leader");
		
		// 絞钢 傈捧 CP饭骇 捞抚
		BindControl(_tfBattleTeam_Seven[0], ref _labelLeaderName_Seven, "7_Label_Leader");
		
		// 3檬@5幅 抛胶飘传俊 2檬 CP饭骇 捞抚으肺 80狼窜马. 弊冲 异啊父 秦淋.
		BindControl(_tfBattleTeam_Three[0], ref _labelLeaderName_Three, "Label_Leader");
		
		
		// 技凯铆 瘤荐
		BindControl(ref _labelEfficiency, "Label_Efficiency");
		
		// 傈捧件 傈捧仿利蔼
		BindControl(_tfTeamFour, ref _labelTeam_Four_FightPower[(int)COMMON_Type.eEditSlot.Four_Leader], "Label_Leader_Num");
		BindControl(_tfTeamFour, ref _labelTeam_Four_FightPower[(int)COMMON_Type.eEditSlot.Four_Partner], "Label_Partner_Num");
		BindControl(_tfTeamFour, ref _labelTeam_Four_FightPower[(int)COMMON_Type.eEditSlot.Four_Suporter1], "Label_Suporter2_Num");
		BindControl(_tfTeamFour, ref _labelTeam_Four_FightPower[(int)COMMON_Type.eEditSlot.Four_Suporter2], "Label_2nd_Num");
		
		// 絞钢 傈捧仿利
		BindControl(_tfTeamSeven, ref _labelTeam_Seven_FightPower[(int)COMMON_Type.eEditSlot.Seven_Leader], "Label_Leader_Num");
		BindControl(_tfTeamSeven, ref _labelTeam_Seven_FightPower[(int)COMMON_Type.eEditSlot.Seven_1st], "Label_1st_Num");
		BindControl(_tfTeamSeven, ref _labelTeam_Seven_FightPower[(int)COMMON_Type.eEditSlot.Seven_2nd], "Label_2nd_Num");
		BindControl(_tfTeamSeven, ref _labelTeam_Seven_FightPower[(int)COMMON_Type.eEditSlot.Seven_3rd], "Label_3rd_Num");
		BindControl(_tfTeamSeven, ref _labelTeam_Seven_FightPower[(int)COMMON_Type.eEditSlot.Seven_4th], "Label_4th_Num");
		BindControl(_tfTeamSeven, ref _labelTeam_Seven_FightPower[(int)COMMON_Type.eEditSlot.Seven_5th], "Label_5th_Num");
		BindControl(_tfTeamSeven, ref _labelTeam_Seven_FightPower[(int)COMMON_Type.eEditSlot.Seven_6th], "Label_6th_Num");
		
		
		// 恩怎 傈捧仿利
		BindControl(_tfTeamTree, ref _labelTeam_Three_FightPower[(int)COMMON_Type.eEditSlot.ThirdFourthFifth_Leader], "Label_Leader_Num");			// 1盔@ 府恫
		BindControl(_tfTeamTree, ref _labelTeam_Three_FightPower[(int)COMMON_Type.eEditSlot.ThirdFourthFifth_Fourth], "Label_Suporter2_Num");		// 3檬@5幅 府恫 (+窜绊)
		BindControl(_tfTeamTree, ref _labelTeam_Three_FightPower[(int)COMMON_Type.eEditSlot.ThirdFourthFifth_Third], "Label_2nd_Num");			// 2檬@4幅 府恫 (+父瘤阜) 
		
		// 恩怎 阿府电滚瓢
		BindControl(_tfTeamTree, ref m_btnOpenFirendList, "Btn_FriendsList");
		BindControl(_tfTeamTree, ref m_btnAutoSelectFriend, "Btn_Auto");
		
		// 恩怎流烦靛捞抚
		BindControl(_tfTeamTree, ref m_lbFriendName, "Label_Friend");
		BindControl(_tfTeamTree, ref m_lbFriendAP, "Label_Friend_CurrentAp");
		BindControl(_tfTeamTree, ref m_tfFriendParent, "3_Hero_1_Friend_Friend");
		
		// 沥氰
		BindControl(ref _btnFilterOrder, "Btn_Order");
		// Both bindings resolve to the same object, which serves as the ascending or descending
		// switch; _OpenFilter sets its toggle value from the stored sort way.
		BindControl(ref _btnSortUpOrDown, "Btn_UpOrDown");
		BindControl(ref _toggleSortType, "Btn_UpOrDown");
		BindControl(ref _uiLabelFilterOrder, "Label_Order");
		
		// 沥氰 职ぷ
		BindControl(ref _filterOption, "Filter_Option");
		BindControl(ref _btnFilterLife, "Btn_Life");
		BindControl(ref _btnFilterMagicDefence, "Btn_MagicDefence");
		BindControl(ref _btnFilterDefence, "Btn_Defence");
		BindControl(ref _btnFilterAttack, "Btn_Attack");
		BindControl(ref _btnFilterFightingPower, "Btn_FightingPower");
		BindControl(ref _btnFilterLevel, "Btn_Level");
		BindControl(ref _btnSortGrade, "Btn_Grade");		// 碌鞭
		BindControl(ref _btnSortRarity, "Btn_Rarity");		// " "
		BindControl(_filterOption, ref _filterOptionCollider, "Sprite_Slot");
		
		// 沥氰 滚瓢
		BindControl(ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.LEVEL], "Btn_Level");						// 饭骇
		BindControl(ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.HEALTH_POINT], "Btn_Life");						// 眉仿仿利
		BindControl(ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.ATTACK_POINT], "Btn_Attack");					// 傍拜仿利
		BindControl(ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL], "Btn_Defence");				// 规绢仿利
		BindControl(ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.DIFFENSE_MAGIC], "Btn_MagicDefence");		// 付过规绢仿利
		BindControl(ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.FIGHT_POWER], "Btn_FightingPower");				// 傈捧仿利
		BindControl(ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.GRADE], "Btn_Grade");						// 碌鞭
		BindControl(ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.RARITY], "Btn_Rarity");					// " "
	}

	/// <summary>
	/// Each slot button has its own handler that passes a fixed edit slot index to
	/// _ChangeBattleTeam. The seven-slot handler names do not follow the slot names, so
	/// BtnClick_BattleTeam_Seven_Partner serves Seven_1st.
	/// </summary>
	public override void BindUIEvents()
	{
		// 涝仿 皋春
		BindEvent(_btnCloseContextMenu, Event_CloseContextMenu);
		BindEvent(_btnContextMenu[(int)eContextMenu.eDetailInfo], Event_ContextMenuDetail);
		BindEvent(_btnContextMenu[(int)eContextMenu.eSetTeamMember], Event_ContextMenuPlace);
		BindEvent(_btnContextMenu[(int)eContextMenu.eRemoveTeamMember], Event_ContextMenuRemove);
		
		// 疙婆函版
		BindEvent(_battleTeam_Four[(int)COMMON_Type.eEditSlot.Four_Leader], BtnClick_BattleTeam_Four_Leader);
		BindEvent(_battleTeam_Four[(int)COMMON_Type.eEditSlot.Four_Partner], BtnClick_BattleTeam_Four_Partner);
		BindEvent(_battleTeam_Four[(int)COMMON_Type.eEditSlot.Four_Suporter1], BtnClick_BattleTeam_Four_Suporter1);
		BindEvent(_battleTeam_Four[(int)COMMON_Type.eEditSlot.Four_Suporter2], BtnClick_BattleTeam_Four_Suporter2);
		
		// 絞钢
		BindEvent(_battleTeam_Seven[(int)COMMON_Type.eEditSlot.Seven_Leader], BtnClick_BattleTeam_Seven_Leader);
		BindEvent(_battleTeam_Seven[(int)COMMON_Type.eEditSlot.Seven_1st], BtnClick_BattleTeam_Seven_Partner);
		BindEvent(_battleTeam_Seven[(int)COMMON_Type.eEditSlot.Seven_2nd], BtnClick_BattleTeam_Seven_Suporter1);
		BindEvent(_battleTeam_Seven[(int)COMMON_Type.eEditSlot.Seven_3rd], BtnClick_BattleTeam_Seven_Suporter2);
		BindEvent(_battleTeam_Seven[(int)COMMON_Type.eEditSlot.Seven_4th], BtnClick_BattleTeam_Seven_Suporter3);
		BindEvent(_battleTeam_Seven[(int)COMMON_Type.eEditSlot.Seven_5th], BtnClick_BattleTeam_Seven_Suporter4);
		BindEvent(_battleTeam_Seven[(int)COMMON_Type.eEditSlot.Seven_6th], BtnClick_BattleTeam_Seven_Suporter5);
		
		// 恩怎
		BindEvent(_battleTeam_Three[(int)COMMON_Type.eEditSlot.ThirdFourthFifth_Leader], BtnClick_BattleTeam_Three1);
		BindEvent(_battleTeam_Three[(int)COMMON_Type.eEditSlot.ThirdFourthFifth_Fourth], BtnClick_BattleTeam_Three2);
		BindEvent(_battleTeam_Three[(int)COMMON_Type.eEditSlot.ThirdFourthFifth_Third], BtnClick_BattleTeam_Three3);
		
		// 沥氰 滚瓢
		BindEvent(_filterOptionCollider, Event_CloseFilter);
		BindEvent(_btnFilterOrder, Event_FilterOrder);
		BindEvent(_btnFilterLife, Event_FilterLife);
		BindEvent(_btnFilterMagicDefence, Event_FilterMagicDef);
		BindEvent(_btnFilterDefence, Event_FilterDefence);
		BindEvent(_btnFilterAttack, Event_FilterAttack);
		BindEvent(_btnFilterFightingPower, Event_FilterFightingPower);
		BindEvent(_btnFilterLevel, Event_FilterLevel);
		BindEvent(_btnSortUpOrDown, Event_UpOrDown);
		BindEvent(_btnSortGrade, Event_FilterGrade);
		BindEvent(_btnSortRarity, Event_FilterRarity);
		
		// 恩怎
		BindEvent(m_btnOpenFirendList, BtnClick_OpenFirendList);
		BindEvent(m_btnAutoSelectFriend, BtnClick_AutoSelectFriend);
	}
	
	/// <summary>
	/// Resets the selection, the power total, the guild flags and the saved leader position, then
	/// hides the left menu of the achievement content form. Show calls this again after reopening
	/// guild forms, so those flags are cleared right after use.
	/// </summary>
	public override void Open()
	{
		base.Open();

		_uiSelectSoldierCard = null;
		_i64SelectSoldierCardHeroID = 0;
		
		_i32MyFightPower = 0;
		
		_isOpenGuildCamp = false;
		_isOpenGuildPVP = false;
		_isOpenGuildSuppression = false;
		
		_vLeaderCharOriPos = Vector3.zero;

		// UILobbyContent_Achievement 家戈 见败敌
		UILobbyContent_Achievement uiLobbyContent_Achievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
		if( uiLobbyContent_Achievement != null )
		{
			uiLobbyContent_Achievement.SetLeftMenu( false );
		}
	}

	/// <summary>
	/// When the hero management manager does not report a back-button close, the close is
	/// cancelled: the title's BackClick is cleared, Closing is set false and the form stays open.
	/// Otherwise the same check runs again inside _onCloseTeamEdit before the form closes.
	/// </summary>
	public override void CallbackClose()
	{
		if (!NrTSingleton<UIHeroManagement_Manager>.Instance.IsBackButton())
		{
			// UILobbyContent_Achievement 夫陛 救焊捞霸
			UIPanelTitle uititle = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
			if (uititle != null)
			{
				uititle.BackClick = false;
			}
			Closing = false;
			return;
		}
		
		_onCloseTeamEdit();
	}

	/// <summary>
	/// Runs when the form becomes visible again. It puts the leader actor back and, if
	/// Event_ContextMenuDetail closed the guild camp, reopens the camp, hides chat and user info,
	/// and reopens suppression or guild PVP hidden as they were. It then calls Open to reset state.
	/// </summary>
	public override void Show()
	{
		base.Show();
		
		Actor actor = ActorManager.Instance.GetLeaderActor();
		if (actor != null)
		{
			actor.Position = _vLeaderCharOriPos;
		}
		
		if (_isOpenGuildCamp)
		{
			UIFormManager.Instance.OpenUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp", TsLoadRequest.LoadType.None,"UI Root (2D)");
			NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
			UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");
			
			if (_isOpenGuildSuppression)
			{
				UIGuild_Suppression uiGuild_Suppression = UIFormManager.Instance.OpenUIForm<UIGuild_Suppression>("Guild_Suppression", TsLoadRequest.LoadType.None, "UI Root (2D)");
				uiGuild_Suppression.JustHide();
			}
			
			if (_isOpenGuildPVP)
			{
				UIPVP_Guild uiPVP_Guild = UIFormManager.Instance.OpenUIForm<UIPVP_Guild>("Guild_PVP", TsLoadRequest.LoadType.None, "UI Root (2D)");
				uiPVP_Guild.JustHide();
			}
			
			this.Open();
		}
	}
	
	/// <summary>
	/// Arrows and the slot layers are reset before base.Close. After that, the forms underneath are
	/// restored, the launching form is shown again and the context menu is closed, which also
	/// clears the selection. The leader position is restored only if one was saved.
	/// </summary>
	public override void Close()
	{
		// 傈捧古 历厘惑怕甫 府悸矫挪促.(拳攫阑 谂霖促. )
		_EnableArrow( false );
		
		// 啊厘牢 拳攫 棵副荐 积扁绰 历捞绢 》 2廉啊档 橇府萍
		_ChangeBattleTeamLayer(false);
		
		base.Close();
		
		_SetTeamEditStateFromBackButton();
		
		_EnableUIForm(true);
		
		// menu盒馆
		Event_CloseContextMenu();
		
		if (_vLeaderCharOriPos != Vector3.zero)
		{
			Actor actor = ActorManager.Instance.GetLeaderActor();
			if (actor != null)
			{
				actor.Position = _vLeaderCharOriPos;
			}
		}
	}
	#endregion
	
	
	/// <summary>
	/// Entry point for the screen. The room type is stored first because _TeamSetting,
	/// _OpenHeroList, _EnableUIForm and the title text all branch on it. _OpenHeroList builds the
	/// grid and, through RefreshHeroList, the team display; _OpenFilter then sorts it. Finally the
	/// launching form is hidden and a title is opened with _onCloseTeamEdit as its back action.
	/// </summary>
	public void OpenHeroList(eBattleRoomType battleRoomType)
	{
		// 皋春甫 摧绊 哆扼林绊
		Event_CloseContextMenu();
		
		_eBattleRoomType = battleRoomType;

		// TeamFight_Type 狼 葛靛俊 蝶扼 甸绢啊绰 傅捍 刚历 函版
		_TeamSetting();
		
		_OpenHeroList();
		
		_OpenFilter();
		
		// 拳攫啊机f 何具
		_EnableArrow(false);

		// ui controller 夸技夸!
		_EnableUIForm(false);

		UIFormManager.Instance.OpenNewTitle(_GetTitleTextByRoomType(), _onCloseTeamEdit, this.gameObject.name, string.Empty, UIPanelTitle.eNotifyTransformePosition.eLeft);
	}
	
	/// /////////////////////////////////////////////////////////////////////////// ///
	/// 技泼 / 檬扁拳 / 肮埃荐 / 包访凋
	
	private void _TeamSetting()
	{
		// 疙婆 函版 UI蓖 on/off 甸阑阜 阜扁付 父滴促.
		_tfTeamSeven.gameObject.SetActive(false);
		_tfTeamFour.gameObject.SetActive(false);
		_tfTeamTree.gameObject.SetActive(false);
		_tfBattleTeam_Four[2].gameObject.SetActive(false);
		_tfBattleTeam_Four[3].gameObject.SetActive(false);
		
		
		if ( _eBattleRoomType == eBattleRoomType.PersonalWarFive )
		{
			_tfTeamSeven.gameObject.SetActive(true);
		}
		else if ( _eBattleRoomType == eBattleRoomType.GUILD_SUPPRESSION )
		{
			_tfTeamFour.gameObject.SetActive(true);
		}
		else if ( _eBattleRoomType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE )
		{
			_tfTeamTree.gameObject.SetActive(true);
		}
		else
		{
			_tfTeamFour.gameObject.SetActive(true);
			_tfBattleTeam_Four[2].gameObject.SetActive(true);
			_tfBattleTeam_Four[3].gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Shows or hides the form that launched team editing, chosen by room type. Each case acts only
	/// when that form exists and is active in the hierarchy, and room types with no case, such as
	/// guild war, do nothing here.
	/// </summary>
	private void _EnableUIForm(bool enable)
	{
		// 技泼茄 规俊 蝶扼 甸绢啊绰 粱 ui包访档 沥府茄促.(肚 阜啊甫 公锭 利栏肺)
		switch (_eBattleRoomType)
		{
		case eBattleRoomType.eBattleRoomType_RAID:
			{
				UIEnterBattle_MazeBattle uIEnterBattle_MazeBattle = UIFormManager.Instance.FindUIForm<UIEnterBattle_MazeBattle>("Maze_Battle_EnterInfo");
				if(uIEnterBattle_MazeBattle != null && uIEnterBattle_MazeBattle.gameObject.activeInHierarchy)
				{
					if (enable)
						uIEnterBattle_MazeBattle.Show();
					else
						uIEnterBattle_MazeBattle.Hide();
				}
			}
			break;
		case eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE :
			{
				UIDepravityTemplePopup uIDepravityTemplePopup = UIFormManager.Instance.FindUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");
				if(uIDepravityTemplePopup != null && uIDepravityTemplePopup.gameObject.activeInHierarchy)
				{
					if (enable)
						uIDepravityTemplePopup.Show();
					else
						uIDepravityTemplePopup.Hide();
				}
				
			}
			break;
		case eBattleRoomType.PersonalWarFive:
			{
				UIPVP_Guild uIPVP_Guild = UIFormManager.Instance.FindUIForm<UIPVP_Guild>("Guild_PVP");
				if(uIPVP_Guild!= null && uIPVP_Guild.gameObject.activeInHierarchy)
				{
					if (enable)
						uIPVP_Guild.Show();
					else
						uIPVP_Guild.Hide();
				}
			}
			break;
		case eBattleRoomType.GUILD_SUPPRESSION:
			{
				UIGuild_Suppression uIGuild_Suppression = UIFormManager.Instance.FindUIForm<UIGuild_Suppression>("Guild_Suppression");
				if(uIGuild_Suppression!= null && uIGuild_Suppression.gameObject.activeInHierarchy)
				{
					if (enable)
						uIGuild_Suppression.Show();
					else
						uIGuild_Suppression.Hide();
				}
			}
			break;
		case eBattleRoomType.SocialConData1:
			{
				UIEnterBattle_Scenario uIEnterBattle_Scenario = UIFormManager.Instance.FindUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");
				if(uIEnterBattle_Scenario!= null && uIEnterBattle_Scenario.gameObject.activeInHierarchy)
				{
					if (enable)
						uIEnterBattle_Scenario.Show();
					else
						uIEnterBattle_Scenario.Hide();
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Back action given to the title. It closes only when the manager reports a back-button close,
	/// then moves the title stack back one step.
	/// </summary>
	private void _onCloseTeamEdit()
	{
		if (!NrTSingleton<UIHeroManagement_Manager>.Instance.IsBackButton())
		{
			return;
		}
			
		Close();
		
		UIFormManager.Instance.MoveBackTitle();
	}

	/// <summary>
	/// Maps the room type to an interface text key; room types without a case, including any added
	/// later, get the text for key 1010.
	/// </summary>
	private string _GetTitleTextByRoomType()
	{
		switch(_eBattleRoomType)
		{
		case eBattleRoomType.SocialConData1:
			return NrTSingleton<TableText>.Instance.GetTextByInterface("987");

		case eBattleRoomType.GUILD_SUPPRESSION:
			return NrTSingleton<TableText>.Instance.GetTextByInterface("988");
			
		case eBattleRoomType.eBattleRoomType_GUILDWAR:
			return NrTSingleton<TableText>.Instance.GetTextByInterface("989");
			
		case eBattleRoomType.eBattleRoomType_RAID:
			return NrTSingleton<TableText>.Instance.GetTextByInterface("990");
			
		case eBattleRoomType.PersonalWarFive:
			return NrTSingleton<TableText>.Instance.GetTextByInterface("2399");

		case eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE:
			return NrTSingleton<TableText>.Instance.GetTextByInterface("2400");
			
		default:
			return NrTSingleton<TableText>.Instance.GetTextByInterface("1010");
		}
	}

	/// <summary>
	/// Writes a formatted fight power into the label for slot index in the active layout; a value
	/// of zero clears the label. In the four-slot layout OpenMyTeam still loops over Seven_Max
	/// positions, so the Length check skips indices past the four labels.
	/// </summary>
	private void _SetSoldierFightPower(int index, int fightPower)
	{
		// 絞钢老锭
		if ( _IsSevenTeam() )
		{
			if (fightPower != 0)
			{
				_labelTeam_Seven_FightPower[index].text = StringUtility.ConvertStringToMoney(fightPower);
			}
			else
			{
				_labelTeam_Seven_FightPower[index].text = string.Empty;
			}
		}
		// 恩怎老锭
		else if ( _IsThreeTeam() )
		{
			if (fightPower != 0)
			{
				_labelTeam_Three_FightPower[index].text = StringUtility.ConvertStringToMoney(fightPower);
			}
			else
			{
				_labelTeam_Three_FightPower[index].text = string.Empty;
			}
		}
		// 2犬堪 (index count才梳府家蜡)
		else
		{
			if( _labelTeam_Four_FightPower.Length > index )
			{
				if (fightPower != 0)
				{
					_labelTeam_Four_FightPower[index].text = StringUtility.ConvertStringToMoney(fightPower);
				}
				else
				{
					_labelTeam_Four_FightPower[index].text = string.Empty;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Returns the slot transform that a team card is parented to, choosing the array by the active
	/// layout.
	/// </summary>
	private Transform _GetSoldierCardParent(int index)
	{
		// 絞钢老锭
		if ( _IsSevenTeam() )
		{
			return _tfBattleTeam_Seven[index];
		}
		// 恩怎老锭
		else if ( _IsThreeTeam() )
		{
			return _tfBattleTeam_Three[index];
		}
		
		// 2犬堪 
		return _tfBattleTeam_Four[index];
	}
	
	/// <summary>
	/// Must run after OpenMyTeam has summed _i32MyFightPower. It puts the user's name on the leader
	/// label of the active layout and fills interface text 1956, replacing its num parameter with
	/// the formatted total.
	/// </summary>
	private void _SetLeaderName()
	{
		// 傈捧 戮 汲沥
		// 絞钢老锭
		if ( _IsSevenTeam() )
		{
			_labelLeaderName_Seven.text = User.Instance.Name;
		}
		// 恩怎老锭
		else if ( _IsThreeTeam() )
		{
			_labelLeaderName_Three.text = User.Instance.Name;
		}
		// 2犬堪
		else
		{
			_labelLeaderName_Four.text = User.Instance.Name;
		}
		
		// 技凯薯齿 谗捞宪傈
		string str = string.Empty;
		NrTSingleton<TextParser>.Instance.ReplaceParam(ref str, NrTSingleton<TableText>.Instance.GetTextByInterface("1956"),
			"num", StringUtility.ConvertStringToMoney(_i32MyFightPower));
		_labelEfficiency.text = str;
	}
	
	/// /////////////////////////////////////////////////////////////////////////// ///
	/// List 积己 / 沥氰 / 碍拳

	public void OpenMyTeam()
	{
		// Rebuilds the team display from the user's stored battle state for this room type; if no
		// state exists, the display is left as it is. One pooled clHeroInfo is reused for every
		// slot, cleared by Init before each lookup, and released at the end.
		eBattleStateType eState = COMMON_Type.GetBattleStateType(_eBattleRoomType);
		cl_BATTLESTATE_HERO battleState = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eState);
		if (battleState == null)
		{
			return;
		}
		
		_i32MyFightPower = 0;
		
		clHeroInfo heroInfo = ObjectPools.Acquire<clHeroInfo>();
		
		// Three positions are read for the temple layout and Seven_Max positions for the others;
		// positions the four-slot layout cannot show are filtered later by _SetSoldierFightPower.
		byte currentTeamSlotCount = (byte)COMMON_Type.eEditSlot.Seven_Max;
		if ( _IsThreeTeam() )
		{
			currentTeamSlotCount = (byte)COMMON_Type.eEditSlot.ThirdFourthFifth_Max;
		}
		
		for (byte i = 0; i < currentTeamSlotCount; ++i)
		{
			heroInfo.Init();
			User.Instance.HerosInvetory.GetHeroInfoByID(battleState.i64HeroID[i], ref heroInfo);

			// A hero ID of zero or below marks an empty position: its card, if active, is reset
			// and deactivated, and its power label is cleared.
			if (battleState.i64HeroID[i] > 0)
			{
				if (_soldierCard[i] == null)
				{
					GameObject go = (GameObject)Instantiate(_objHeroItem);
					_soldierCard[i] = go.GetComponent<UISoldierCard>();
					_soldierCard[i].gameObject.layer = (int)TsLayer.VIEW_UI;
				}
				else if (_soldierCard[i] != null && !_soldierCard[i].gameObject.activeInHierarchy)
				{
					// 沥焊绰 厘厚利栏肺 公炼扒 乞绊乐栏聪 规绊
					_soldierCard[i].gameObject.SetActive(true);
				}
	
				_soldierCard[i].transform.parent = _GetSoldierCardParent(i);
				_soldierCard[i].transform.localPosition = Vector3.zero;
				_soldierCard[i].transform.localScale = Vector3.one;
				// The slot number passed to the card is one-based (i + 1), the same convention
				// RefreshHeroList uses for BattleSlot, and the context menus subtract one to get
				// back to the edit slot index.
				_soldierCard[i].SetCharacter(heroInfo.Kind, heroInfo.i64HeroID, (byte)(i + 1), heroInfo.GetLevel(), eUIPanelType.eUIPanelType_UILobbyTeamEdit);
				
				_soldierCard[i].Click = _openContextMenu_Team;
				
				_SetSoldierFightPower(i, heroInfo.GetFightPower());
				// Only heroes that are actually shown add to the total, so empty positions
				// contribute nothing.
				_i32MyFightPower += heroInfo.GetFightPower();
				
				// 1000绞备屈捞
				if (_eBattleRoomType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE &&
					User.Instance.m_NewDepravityTempleManager.IsDeadHero(heroInfo.i64HeroID))
				{
					_soldierCard[i].SetDeadState(true);
				}
				else
				{
					_soldierCard[i].SetDeadState(false);
				}
				
				// 秦措 某腐磐 加己俊 蝶侩秦辑 懦狼 檬扁拳
				NrTableCharInfo cInfo = NrTSingleton<TableCharInfo>.Instance.Get(heroInfo.Kind);
				// A hero with element NONE in position 0 or 1 borrows the element of the other of
				// these two positions. For example, if the leader has NONE and position 1 holds a
				// hero with an element, the leader card shows that element. NONE heroes at
				// positions 2 and up keep their own element.
				if (cInfo != null && cInfo.ElementType == eElementType.NONE)
				{
					clHeroInfo heroInfoTemp1 = User.Instance.HerosInvetory.GetHeroInfoByID(battleState.i64HeroID[0]);
					clHeroInfo heroInfoTemp2 = User.Instance.HerosInvetory.GetHeroInfoByID(battleState.i64HeroID[1]);
					if (i == 0 && heroInfoTemp2 != null)
					{
						NrTableCharInfo friend = NrTSingleton<TableCharInfo>.Instance.Get(heroInfoTemp2.Kind);
						if (friend != null)
						{
							_soldierCard[i].SetHeroElement(friend.ElementType);
						}
					}
					else if (i == 1 && heroInfoTemp1 != null)
					{
						NrTableCharInfo leader = NrTSingleton<TableCharInfo>.Instance.Get(heroInfoTemp1.Kind);
						if (leader != null)
						{
							_soldierCard[i].SetHeroElement(leader.ElementType);
						}
					}
				}
			}
			else
			{
				if (_soldierCard[i] != null && _soldierCard[i].gameObject.activeInHierarchy)
				{
					_soldierCard[i].Initialize();
					_soldierCard[i].gameObject.SetActive(false);
				}
				
				_SetSoldierFightPower(i, 0);
			}
		}

		_SetLeaderName();
		
		ObjectPools.Release(heroInfo);
	}

	/// <summary>
	/// Fills the friend area of the temple layout from the friend the temple manager has selected.
	/// A user ID above zero creates or reactivates the friend card and sets the name and fight
	/// power text; otherwise the card is hidden and both labels become empty. RefreshHeroList calls
	/// this for every layout.
	/// </summary>
	public void SetSelectFriend()
	{
		Int64 i64SelectFriendUserID	=  User.Instance.m_NewDepravityTempleManager.GetSelectFriendUserID();
		string strFriendName 		= string.Empty;
		string strFriendHeroAP = string.Empty;
		
		if (i64SelectFriendUserID > 0)
		{
			if (_soldierCard_Friend == null)
			{
				GameObject go = (GameObject)Instantiate(_objHeroItem);
				_soldierCard_Friend = go.GetComponent<UISoldierCard>();
				_soldierCard_Friend.gameObject.layer = (int)TsLayer.VIEW_UI;
			}
			else if (_soldierCard_Friend != null && !_soldierCard_Friend.gameObject.activeInHierarchy)
			{
				// 沥焊绰 厘厚利栏肺 公炼扒 乞绊乐栏聪 规绊
				_soldierCard_Friend.gameObject.SetActive(true);
			}
			
			strFriendName = User.Instance.FriendManager.GetFriendNameByFriendUserID(i64SelectFriendUserID);
			
			clHeroInfo heroInfo = User.Instance.m_NewDepravityTempleManager.GetSelectFriendHeroInfo();
			strFriendHeroAP = StringUtility.ConvertStringToMoney(heroInfo.GetFightPower());
			
			_soldierCard_Friend.transform.parent = m_tfFriendParent;
			_soldierCard_Friend.transform.localPosition = Vector3.zero;
			_soldierCard_Friend.transform.localScale = Vector3.one;
			_soldierCard_Friend.Initialize();
			_soldierCard_Friend.Setcharacter_Other(heroInfo.Kind, heroInfo.GetLevel(), heroInfo.GetGrade(), heroInfo.byRarity);
		}
		else
		{
			if (_soldierCard_Friend != null && _soldierCard_Friend.gameObject.activeInHierarchy)
			{
				_soldierCard_Friend.Initialize();
				_soldierCard_Friend.gameObject.SetActive(false);
			}
		}
		
		m_lbFriendName.text = strFriendName;
		m_lbFriendAP.text = strFriendHeroAP;
	}
	
	/// <summary>
	/// Rebuilds the grid data from the hero inventory. Each kept hero becomes a SoldierInfo
	/// carrying its sort stats, current battle slot, dead flag for the temple, and a click handler
	/// that opens the list context menu. The grid is then reset to the top, and RefreshHeroList
	/// marks team members and redraws the team.
	/// </summary>
	private void _OpenHeroList( )
	{
		if ( _grHeroList != null )
			_grHeroList.RemoveRange(0, _listHeroInfo.Count);
		
		List<System.Object> listHeroInfo = new List<System.Object>();
		
		// 沥瘤茄 scroll甸阑 焊咯林磊.
		clHeroInfo clInfo = null;
		eBattleStateType eState = COMMON_Type.GetBattleStateType(_eBattleRoomType);
		const int siStartPos = 0;
		const int siStopPos = 100;
		// Only inventory indices 0 to 99 are scanned, and slots that are null or have no kind or
		// ID are skipped.
		for (short i = siStartPos; i < siStopPos; ++i)
		{
			clInfo = User.Instance.HerosInvetory.GetHeroInfoByIndex(i);
			
			if (clInfo == null)
			{
				continue;
			}
			
			if (clInfo.Kind == 0 || clInfo.i64HeroID == 0)
			{
				continue;
			}
			
			// In SocialConData1 the user's leader hero is left out of the list, so it cannot be
			// picked from the grid.
			if (clInfo.i64HeroID == User.Instance.GetLeaderHeroID() && _eBattleRoomType == eBattleRoomType.SocialConData1)
			{
				continue;
			}
			
			UISoldierCard.SoldierInfo clData = new UISoldierCard.SoldierInfo( );
			clData._HeroSortData.Kind				= clInfo.Kind;
			clData._HeroSortData.i64HeroID			= clInfo.i64HeroID;
			clData.BattleSlot						= User.Instance.HerosInvetory.GetBattleSlotBySerialNumber(eState, clInfo.i64HeroID);
			clData._HeroSortData.Level				= clInfo.GetLevel();
			clData.PanelType						= eUIPanelType.eUIPanelType_None;
			clData._HeroSortData.FightPower			= clInfo.GetFightPower();
			clData._HeroSortData.byGrade			= clInfo.GetGrade();
			clData._HeroSortData.i32HeroRarity		= clInfo.byRarity;
			clData.IsDead							= false;
			
			if (_eBattleRoomType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE &&
				User.Instance.m_NewDepravityTempleManager.IsDeadHero(clInfo.i64HeroID))
			{
				clData.IsDead = true;
			}
			
			clData.Click							= _openContextMenu_List;
			// 小飘 沥焊 岿殿
			User.Instance.CalcHeroSortData(clData._HeroSortData);

			listHeroInfo.Add(clData);
			
		}
		
		if ( _grHeroList != null )
		{
			_grHeroList.Init( _listHeroInfo, _objHeroItem );
			_grHeroList.InsertRange(0, listHeroInfo);
			_grHeroList.CenterOnTarget(0, true);
		}
		
		_svHeroList.ResetPosition();

		RefreshHeroList();
	}
	
	#region 窍靛府胶飘 皋春 乐阑锭 汲沥等 uisoldiercard甫 火汲喘
	/// <summary>
	/// Opens the context menu for a grid card. Null cards and cards with no positive serial number
	/// are ignored. The hero is stored as the selection so that a following place, remove or
	/// details action knows which hero it applies to.
	/// </summary>
	private void _openContextMenu_List(UISoldierCard uiSoldierCard)
	{
		if (uiSoldierCard == null)
		{
			return;
		}
		
		if (uiSoldierCard.HeroSerialNumber <= 0)
		{
			return;
		}
		
		// 靛扼捞
		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		
		_uiSelectSoldierCard = uiSoldierCard;
		
		_i64SelectSoldierCardHeroID = uiSoldierCard.HeroSerialNumber;
		
		eBattleStateType eState = COMMON_Type.GetBattleStateType(_eBattleRoomType);
		byte slot = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber(eState, _i64SelectSoldierCardHeroID);
		eContextMenu eMenu = eContextMenu.eDetailInfo;
		
		// BattleSlot is one-based, so subtracting one gives the edit slot index. The leader case
		// offers removal, except for the user's own leader in SocialConData1, which only gets
		// details. Any value that matches no case, such as a hero outside the team, falls to the
		// default and offers placement.
		switch((COMMON_Type.eEditSlot)slot - 1)
		{
		case COMMON_Type.eEditSlot.Four_Leader:
			{
				if (User.Instance.GetLeaderHeroID() == _i64SelectSoldierCardHeroID &&
					_eBattleRoomType == eBattleRoomType.SocialConData1)
				{
					eMenu = eContextMenu.eDetailInfo;
				}
				else
				{
					eMenu = eContextMenu.eRemoveTeamMember;
				}
			}
			break;
		case COMMON_Type.eEditSlot.Seven_1st:
		case COMMON_Type.eEditSlot.Seven_2nd:
		case COMMON_Type.eEditSlot.Seven_3rd:
		case COMMON_Type.eEditSlot.Seven_4th:
		case COMMON_Type.eEditSlot.Seven_5th:
		case COMMON_Type.eEditSlot.Seven_6th:
			{
				eMenu = eContextMenu.eRemoveTeamMember;
			}
			break;
		default:			// 傈捧肺 人拌登瘤 臼疽促搁
			{
				eMenu = eContextMenu.eSetTeamMember;
			}
			break;
		}

		// 甘 困摹
		_tfSolContextMenu.position = uiSoldierCard.transform.position;
		
		// 昏力啊 技樊
		_SetContextMenu(eMenu);
		
		// Opening a new menu cancels any placement in progress, so the slot buttons drop back to
		// their normal layer and the arrows hide.
		_ChangeBattleTeamLayer(false);
		_EnableArrow( false );
	}
	
	/// <summary>
	/// Shows the menu and every button up to and including maxContextMenu, hiding the rest; see
	/// eContextMenu for which buttons each value yields.
	/// </summary>
	private void _SetContextMenu(eContextMenu maxContextMenu)
	{
		// 皋春 哆扼林扁
		_tfSolContextMenu.gameObject.SetActive(true);
		
		// 颊碍 滚瓢付 斥惑 盔坷扁
		for (int i = 0; i < (int)eContextMenu.eMax; ++i)
		{
			if (i <= (int)maxContextMenu)
			{
				_btnContextMenu[i].gameObject.SetActive(true);
			}
			else
			{
				_btnContextMenu[i].gameObject.SetActive(false);
			}
		}
	}
	#endregion

	#region 傈捧颇萍俊辑 括阑 贸银疽阑锭
	/// <summary>
	/// Same menu logic as the list version, with two differences. In SocialConData1 the leader slot
	/// always shows details only, whatever hero is in it, and the menu is raised 0.1 above the
	/// card. It also leaves the slot layers and arrows untouched.
	/// </summary>
	private void _openContextMenu_Team(UISoldierCard uiSoldierCard)
	{
		if (uiSoldierCard == null)
		{
			return;
		}
		
		if (uiSoldierCard.HeroSerialNumber <= 0)
		{
			return;
		}
		
		_uiSelectSoldierCard = uiSoldierCard;
		
		_i64SelectSoldierCardHeroID = uiSoldierCard.HeroSerialNumber;
		
		// 靛扼捞
		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		
		eBattleStateType eState = COMMON_Type.GetBattleStateType(_eBattleRoomType);
		byte slot = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber(eState, _i64SelectSoldierCardHeroID);
		eContextMenu eMenu = eContextMenu.eDetailInfo;
		
		switch((COMMON_Type.eEditSlot)slot - 1)
		{
		case COMMON_Type.eEditSlot.Four_Leader:
			{
				if (_eBattleRoomType == eBattleRoomType.SocialConData1)
				{
					eMenu = eContextMenu.eDetailInfo;
				}
				else
				{
					eMenu = eContextMenu.eRemoveTeamMember;
				}
			}
			break;
		case COMMON_Type.eEditSlot.Seven_1st:
		case COMMON_Type.eEditSlot.Seven_2nd:
		case COMMON_Type.eEditSlot.Seven_3rd:
		case COMMON_Type.eEditSlot.Seven_4th:
		case COMMON_Type.eEditSlot.Seven_5th:
		case COMMON_Type.eEditSlot.Seven_6th:
			{
				eMenu = eContextMenu.eRemoveTeamMember;
			}
			break;
		default:			// 傈捧肺 人拌登瘤 臼疽促搁
			{
				eMenu = eContextMenu.eSetTeamMember;
			}
			break;
		}

		// 甘 困摹
		Vector3 cardPosition = uiSoldierCard.transform.position;
		cardPosition.y += 0.1f;
		_tfSolContextMenu.position = cardPosition;
		
		// 昏力啊 技樊
		_SetContextMenu(eMenu);
	}
	#endregion

	#region 扁格扁 积己 / 沥氰

	/// <summary>
	/// Syncs the grid with the stored battle state, then redraws the team and the friend area. If
	/// no battle state exists, nothing is refreshed, not even the team.
	/// </summary>
	public void RefreshHeroList( )
	{
		eBattleStateType eState = COMMON_Type.GetBattleStateType(_eBattleRoomType);
		cl_BATTLESTATE_HERO battleState = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eState);
		if (battleState == null)
		{
			return;
		}
		
		clHeroInfo heroInfo = ObjectPools.Acquire<clHeroInfo>();
		// Only the grid's rolling objects, the instantiated and recycled items, are visited. Data
		// entries not currently bound to an object keep their stored BattleSlot until they are
		// shown again.
		for (int i = _grHeroList._rollingObjManager._rollingObjList.Count, j = 0; j < i; j++)
		{
			UISoldierCard unitRollingObjWnd = _grHeroList._rollingObjManager._rollingObjList[j]._obj.GetComponent<UISoldierCard>();
			if (unitRollingObjWnd == null)
			{
				continue;
			}
			
			heroInfo.Init();
			User.Instance.HerosInvetory.GetHeroInfoByID(unitRollingObjWnd.HeroSerialNumber, ref heroInfo);
			short prev_grade	= unitRollingObjWnd.HeroGrade;
			short prev_rarity	= heroInfo.byRarity;

			// The card is redrawn only when its stored grade or rarity no longer matches the
			// inventory.
			if (prev_rarity  != unitRollingObjWnd.HeroRarity || prev_grade != heroInfo.GetGrade() )
			{
				unitRollingObjWnd.SetCharacter(heroInfo.Kind, heroInfo.i64HeroID, unitRollingObjWnd.BattleSlot, heroInfo.GetLevel(), eUIPanelType.eUIPanelType_UILobbyTeamEdit);
			}
			
			bool isMember = false;
			for (byte k = 0; k < (byte)COMMON_Type.eEditSlot.Seven_Max; ++k)
			{
				if (battleState.i64HeroID[k] == 0)
				{
					continue;
				}
				
				// A member found at position k gets BattleSlot k + 1; for example, a hero at
				// position 2 gets slot 3. The value is written into both the card and its
				// SoldierInfo at DataIndex, so it survives when the grid recycles the object for
				// other data.
				if (unitRollingObjWnd.HeroSerialNumber == battleState.i64HeroID[k])
				{
					isMember = true;
					unitRollingObjWnd.SetMember(true);
					byte slot = (byte)k;
					slot += 1;
					
					if (unitRollingObjWnd.BattleSlot != slot)
					{
						if (unitRollingObjWnd.DataIndex < _grHeroList._dataManager._TotalDataList.Count)
						{
							UISoldierCard.SoldierInfo result = _grHeroList._dataManager._TotalDataList[unitRollingObjWnd.DataIndex] as UISoldierCard.SoldierInfo;
							if (result != null)
							{
								result.BattleSlot = slot;
								unitRollingObjWnd.BattleSlot = slot;
							}
						}
					}
					break;
				}
			}
			
			// A hero missing from every position is unmarked, and its data entry's BattleSlot is
			// reset to 0 if it was set.
			if (false == isMember)
			{
				unitRollingObjWnd.SetMember(false);
				
				if (unitRollingObjWnd.BattleSlot != 0)
				{
					if (unitRollingObjWnd.DataIndex < _grHeroList._dataManager._TotalDataList.Count)
					{
						UISoldierCard.SoldierInfo result = _grHeroList._dataManager._TotalDataList[unitRollingObjWnd.DataIndex] as UISoldierCard.SoldierInfo;
						if(result != null)
						{
							result.BattleSlot = 0;
						}
					}
				}
			}
		}
		ObjectPools.Release(heroInfo);
		
		// 技泼 沥焊甫 阿 聪绢飘 秦淋.
		OpenMyTeam();
		
		// 恩怎 吝俊 流烦靛 碍拳
		SetSelectFriend();
	}
	
	#endregion
	
    /// <summary>
    /// While a placement is pending, click true puts the active layout's slot buttons on the
    /// EventUI layer; false returns them to VIEW_UI. Nothing changes while EventManager reports an
    /// active event.
    /// </summary>
    private void _ChangeBattleTeamLayer(bool click)
    {
        if (EventManager.Instance.IsEventActive)
        {
            return;
        }

        if (click)
        {
            // 绞钢老锭
            if ( _IsSevenTeam() )
            {
                for (int i = 0; i < _battleTeam_Seven.Length; i++)
                    _battleTeam_Seven[i].gameObject.layer = (int)TsLayer.EventUI;
            }
            // 恩怎老锭
            else if ( _IsThreeTeam() )
            {
                for (int i = 0; i < _battleTeam_Three.Length; i++)
                    _battleTeam_Three[i].gameObject.layer = (int)TsLayer.EventUI;
            }
            // 2犬堪第
            else
            {
                for (int i = 0; i < _battleTeam_Four.Length; i++)
                    _battleTeam_Four[i].gameObject.layer = (int)TsLayer.EventUI;
            }
        }
        else
        {
            // 絞钢老锭
            if ( _IsSevenTeam() )
            {
                for (int i = 0; i < _battleTeam_Seven.Length; i++)
                    _battleTeam_Seven[i].gameObject.layer = (int)TsLayer.VIEW_UI;
            }
            // 恩怎老锭
            else if ( _IsThreeTeam() )
            {
                for (int i = 0; i < _battleTeam_Three.Length; i++)
                    _battleTeam_Three[i].gameObject.layer = (int)TsLayer.VIEW_UI;
            }
            // 2犬堪第
            else
            {
                for (int i = 0; i < _battleTeam_Four.Length; i++)
                    _battleTeam_Four[i].gameObject.layer = (int)TsLayer.VIEW_UI;
            }
        }
    }
	
	
	#region Context Menu(menu盒具啊 唱坷绰 events)
	// 皋春 摧扁
	private void Event_CloseContextMenu()
	{
		_i64SelectSoldierCardHeroID = 0;
		_uiSelectSoldierCard = null;
		_tfSolContextMenu.gameObject.SetActive(false);
	}

	// 概历付胶磐 飘父橇赣
	private void Event_ContextMenuDetail()
	{
		UIIndoorGuildCamp uiIndoorGuildCamp = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
		if (uiIndoorGuildCamp != null && uiIndoorGuildCamp.gameObject.activeInHierarchy)
		{
			_isOpenGuildCamp = true;
			uiIndoorGuildCamp.Close();
			
			UIPVP_Guild uiPVP_Guild = UIFormManager.Instance.FindUIForm<UIPVP_Guild>("Guild_PVP");
			if (uiPVP_Guild != null && uiPVP_Guild.gameObject.activeInHierarchy)
			{
				_isOpenGuildPVP = true;
				uiPVP_Guild.Close();
			}
			
			UIGuild_Suppression uiGuild_Suppression = UIFormManager.Instance.FindUIForm<UIGuild_Suppression>("Guild_Suppression");
			if (uiGuild_Suppression != null && uiGuild_Suppression.gameObject.activeSelf)
			{
				_isOpenGuildSuppression = true;
				uiGuild_Suppression.Close();
			}
			
			UIObject.SetActive(false);
		}

		UIHeroManagement_TeamEdit uiHeroManagement_TeamEdit = UIFormManager.Instance.FindUIForm<UIHeroManagement_TeamEdit>("HeroManagement_TeamEdit");
		if (uiHeroManagement_TeamEdit != null && uiHeroManagement_TeamEdit.gameObject.activeInHierarchy)
		{
			uiHeroManagement_TeamEdit.Hide();
		}
		
		NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu_ForTeamEdit(_i64SelectSoldierCardHeroID);

		Actor actor = ActorManager.Instance.GetLeaderActor();
		if (actor != null)
		{
			_vLeaderCharOriPos = actor.Position;
			actor.Position = CHAR_POSITION_HIDE;
		}

		_tfSolContextMenu.gameObject.SetActive(false);
	}

	// ぱ⑾聪菩 犢橇榄沥侩
	private void Event_ContextMenuPlace()
	{
		_ChangeBattleTeamLayer(true);
		if (_eBattleRoomType == eBattleRoomType.SocialConData1)
		{
			// 廉犁 俺 疙拳利栏肺 荤夸篮歹 焊捞扁父 窍绊
			_EnableArrow( true, false );
		}
		else
		{
			_EnableArrow( true );
		}
		
		_tfSolContextMenu.gameObject.SetActive(false);
	}
	
	// 傈捧俊辑 利寇
	private void Event_ContextMenuRemove()
	{
		int slot = _uiSelectSoldierCard.BattleSlot - 1;
		
		_i64SelectSoldierCardHeroID = 0;
		_uiSelectSoldierCard = null;
		
		_ChangeBattleTeam(slot);
		
		_tfSolContextMenu.gameObject.SetActive(false);
	}
	#endregion

	/// <summary>
	/// Decides whether to show the achievement content form again after this screen closes. Stage
	/// select and challenge forms are shown again if hidden. isOpen becomes true when stage select
	/// is active, when challenge is active without the temple popup, or when the guild camp is
	/// active. The later checks for raid, maze, PVP lobby or hero management forms then force it
	/// back to false.
	/// </summary>
	private void _SetTeamEditStateFromBackButton()
	{
		bool isOpen = false;
		
		UIBattleStageSelect uiBattleStageSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
		if (uiBattleStageSelect != null)
		{
			if (!uiBattleStageSelect.Visible)
			{
				uiBattleStageSelect.Show();
			}
			
			if (uiBattleStageSelect.gameObject.activeSelf)
			{
				isOpen = true;
			}
		}
		
		UILobbyChallenge uiLobbyChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
		if (uiLobbyChallenge != null)
		{
			if (!uiLobbyChallenge.Visible)
			{
				uiLobbyChallenge.Show();
			}
			
			if (uiLobbyChallenge.gameObject.activeSelf)
			{
				UIDepravityTemplePopup uIDepravityTemplePopup = UIFormManager.Instance.FindUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");
				if(uIDepravityTemplePopup == null || !uIDepravityTemplePopup.gameObject.activeSelf)
				{
					isOpen = true;
				}
			}
		}
		
		// 阿厘巩/芭废傅档角 . . --- 
		UIIndoorGuildCamp uiIndoorGuildCamp = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
		if (uiIndoorGuildCamp != null && uiIndoorGuildCamp.gameObject.activeInHierarchy)
		{
			if (_isOpenGuildCamp)
			{
				// When the guild camp had been closed by the details view, its camera rotation is
				// switched back on.
				NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.GuildCamp, true);
			}
			isOpen = true;
		}
		
		UIEnterBattle_Raid uiEnterBattle_Raid = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
		if (uiEnterBattle_Raid != null && uiEnterBattle_Raid.gameObject.activeInHierarchy)
		{
			isOpen = false;
		}
		
		UIEnterBattle_MazeBattle uiEnterBattle_Maze = UIFormManager.Instance.FindUIForm<UIEnterBattle_MazeBattle>("Maze_Battle_EnterInfo");
		if (uiEnterBattle_Maze != null && uiEnterBattle_Maze.gameObject.activeInHierarchy)
		{
			isOpen = false;
		}
		
		UIPVP_LobbyMain uiPVP_LobbyMain = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
		if (uiPVP_LobbyMain != null && uiPVP_LobbyMain.gameObject.activeInHierarchy)
		{
			isOpen = false;
		}
		
		// 检付农府扁/昏力傈捧
		UIHeroManagement_Main uiHeroManagement_Main = UIFormManager.Instance.FindUIForm<UIHeroManagement_Main>("HeroManagement_Main");
		if (uiHeroManagement_Main != null && uiHeroManagement_Main.gameObject.activeInHierarchy)
		{
			isOpen = false;
		}
		
		if (isOpen)
		{
			UILobbyContent_Achievement uiLobbyContent_Achievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
			if (uiLobbyContent_Achievement == null)
			{
				uiLobbyContent_Achievement = UIFormManager.Instance.OpenUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement", TsLoadRequest.LoadType.None,"UI Root (2D)");
			}
			else if (!uiLobbyContent_Achievement.gameObject.activeSelf)
			{
				uiLobbyContent_Achievement.Open();
			}

			if (uiLobbyContent_Achievement != null)
			{
				uiLobbyContent_Achievement.SetLeftMenu(true);
			}
		}
	}
	
	/// <summary>
	/// Builds a full replacement team and sends it to the server; nothing local changes until the
	/// battle state is updated. The target slot receives the selected ID. If the selected hero was
	/// already in the team, its old position receives the target's previous occupant, so the two
	/// swap. For example, with team [A,B,C,D], selecting C and clicking slot 0 sends [C,B,A,D].
	/// Selecting E from outside the team into slot 1 sends [A,E,C,D].
	/// </summary>
	private void _ChangeBattleTeam(int slot)
	{
		User.clBattleState_Info battleState = new User.clBattleState_Info();
		eBattleStateType eState = COMMON_Type.GetBattleStateType(_eBattleRoomType);
		battleState.i32BattleStateType = (int)eState;
		cl_BATTLESTATE_HERO myBattleState = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eState);
		
		// 急琶等 某腐磐啊 挥 祸救俊 乐绰瘤 魄窜 < 乐栏搁 index备窃. >
		int selectedHeroIndex = -1;
		// selectedHeroIndex stays -1 when the selection is zero or not in the team, so no swap
		// happens and only the target slot changes.
		for (int i = 0; i < myBattleState.i64HeroID.Length; ++i)
		{
			if (_i64SelectSoldierCardHeroID != 0 && _i64SelectSoldierCardHeroID == myBattleState.i64HeroID[i]) 
			{
				selectedHeroIndex = i;
			}
		}
		
		for (int i = 0; i < battleState.arrI64HeroID.Length; ++i)
		{
			if (i == slot)
			{
				battleState.arrI64HeroID[i] = _i64SelectSoldierCardHeroID;
			}
			else if (_eBattleRoomType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE)
			{
				// n000 绞备屈 傈捧夸没矫 裹困俊 蝶扼 傈捧 slot 以 荐沥.
				if (i >= 0 && i == selectedHeroIndex)
				{
					battleState.arrI64HeroID[i] = myBattleState.i64HeroID[slot];
				}
				else
				{
					battleState.arrI64HeroID[i] = myBattleState.i64HeroID[i];
				}
				
				// 恩怎
				if (i >= 3)
				{
					battleState.arrI64HeroID[i] = 0;
				}
			}
			else if (_eBattleRoomType == eBattleRoomType.SocialConData1)
			{
				// 传捧颇萍 傈捧夸没矫 裹困俊 蝶扼 傈捧 slot 栏肺 荐沥.
				if (i > 0 && i == selectedHeroIndex)
				{
					battleState.arrI64HeroID[i] = myBattleState.i64HeroID[slot];
				}
				else
				{
					battleState.arrI64HeroID[i] = myBattleState.i64HeroID[i];
				}
			}
			else
			{
				if (i == selectedHeroIndex)
				{
					battleState.arrI64HeroID[i] = myBattleState.i64HeroID[slot];
				}
				else
				{
					battleState.arrI64HeroID[i] = myBattleState.i64HeroID[i];
				}
			}
		}

		User.Instance.Send_GS_BATTLESTATE_HERO_REQ(battleState);
		
		_i64SelectSoldierCardHeroID = 0;
		_uiSelectSoldierCard = null;
		
		// 拳攫啊机f 备氢
		_EnableArrow( false );
	
		// 靛扼捞
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "MENU", "MID-OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}
	
	/// <summary>
	/// Slot handlers need a pending selection. The leader slot is locked in SocialConData1. The
	/// layer is reset before the request is sent.
	/// </summary>
	private void BtnClick_BattleTeam_Four_Leader()
	{
		if (_i64SelectSoldierCardHeroID == 0)
		{
			return;
		}

		if (_eBattleRoomType == eBattleRoomType.SocialConData1)
		{
			return;
		}
		
		int slot = (int)COMMON_Type.eEditSlot.Four_Leader;
		
		_ChangeBattleTeamLayer(false);
		
		_ChangeBattleTeam(slot);
	}

	/// <summary>
	/// Same flow as the leader handler but without the SocialConData1 lock; the other four-slot and
	/// seven-slot handlers below differ only in the slot index they pass.
	/// </summary>
	private void BtnClick_BattleTeam_Four_Partner()
	{
		if (_i64SelectSoldierCardHeroID == 0)
		{
			return;
		}
		
		int slot = (int)COMMON_Type.eEditSlot.Four_Partner;
		
		_ChangeBattleTeamLayer(false);
		
		_ChangeBattleTeam(slot);
	}

	private void BtnClick_BattleTeam_Four_Suporter1()
	{
		if (_i64SelectSoldierCardHeroID == 0)
		{
			return;
		}
		
		int slot = (int)COMMON_Type.eEditSlot.Four_Suporter1;
		
		_ChangeBattleTeamLayer(false);
		
		_ChangeBattleTeam(slot);
	}

	private void BtnClick_BattleTeam_Four_Suporter2()
	{
		if (_i64SelectSoldierCardHeroID == 0)
		{
			return;
		}
		
		int slot = (int)COMMON_Type.eEditSlot.Four_Suporter2;
		
		_ChangeBattleTeamLayer(false);
		
		_ChangeBattleTeam(slot);
	}

	/// <summary>
	/// The seven-slot leader uses the same SocialConData1 lock as the four-slot leader.
	/// </summary>
	private void BtnClick_BattleTeam_Seven_Leader()
	{
		if (_i64SelectSoldierCardHeroID == 0)
		{
			return;
		}

		if (_eBattleRoomType == eBattleRoomType.SocialConData1)
		{
			return;
		}
		
		int slot = (int)COMMON_Type.eEditSlot.Seven_Leader;
		
		_ChangeBattleTeamLayer(false);
		
		_ChangeBattleTeam(slot);
	}

	private void BtnClick_BattleTeam_Seven_Partner()
	{
		if (_i64SelectSoldierCardHeroID == 0)
		{
			return;
		}
		
		int slot = (int)COMMON_Type.eEditSlot.Seven_1st;
		
		_ChangeBattleTeamLayer(false);
		
		_ChangeBattleTeam(slot);
	}

	private void BtnClick_BattleTeam_Seven_Suporter1()
	{
		if (_i64SelectSoldierCardHeroID == 0)
		{
			return;
		}
		
		int slot = (int)COMMON_Type.eEditSlot.Seven_2nd;
		
		_ChangeBattleTeamLayer(false);
		
		_ChangeBattleTeam(slot);
	}

	private void BtnClick_BattleTeam_Seven_Suporter2()
	{
		if (_i64SelectSoldierCardHeroID == 0)
		{
			return;
		}
		
		int slot = (int)COMMON_Type.eEditSlot.Seven_3rd;
		
		_ChangeBattleTeamLayer(false);
		
		_ChangeBattleTeam(slot);
	}

	private void BtnClick_BattleTeam_Seven_Suporter3()
	{
		if (_i64SelectSoldierCardHeroID == 0)
		{
			return;
		}
		
		int slot = (int)COMMON_Type.eEditSlot.Seven_4th;
		
		_ChangeBattleTeamLayer(false);
		
		_ChangeBattleTeam(slot);
	}

	private void BtnClick_BattleTeam_Seven_Suporter4()
	{
		if (_i64SelectSoldierCardHeroID == 0)
		{
			return;
		}
		
		int slot = (int)COMMON_Type.eEditSlot.Seven_5th;
		
		_ChangeBattleTeamLayer(false);
		
		_ChangeBattleTeam(slot);
	}

	private void BtnClick_BattleTeam_Seven_Suporter5()
	{
		if (_i64SelectSoldierCardHeroID == 0)
		{
			return;
		}
		
		int slot = (int)COMMON_Type.eEditSlot.Seven_6th;
		
		_ChangeBattleTeamLayer(false);
		
		_ChangeBattleTeam(slot);
	}


	/// <summary>
	/// Three-slot handlers pass the ThirdFourthFifth slot indices, which index both the battle
	/// state array and _tfBattleTeam_Three.
	/// </summary>
	private void BtnClick_BattleTeam_Three1()
	{
		if (_i64SelectSoldierCardHeroID == 0)
		{
			return;
		}
		
		int slot = (int)COMMON_Type.eEditSlot.ThirdFourthFifth_Leader;
		
		_ChangeBattleTeamLayer(false);
		
		_ChangeBattleTeam(slot);
	}
	
	private void BtnClick_BattleTeam_Three2()
	{
		if (_i64SelectSoldierCardHeroID == 0)
		{
			return;
		}
		
		int slot = (int)COMMON_Type.eEditSlot.ThirdFourthFifth_Fourth;
		
		_ChangeBattleTeamLayer(false);
		
		_ChangeBattleTeam(slot);
	}

	private void BtnClick_BattleTeam_Three3()
	{
		if (_i64SelectSoldierCardHeroID == 0)
		{
			return;
		}
		
		int slot = (int)COMMON_Type.eEditSlot.ThirdFourthFifth_Third;
		
		_ChangeBattleTeamLayer(false);
		
		_ChangeBattleTeam(slot);
	}

	
	/// <summary>
	/// Loads the stored sort way and option for HeroSortTeamEdit and syncs the toggles. Only
	/// options below CONSTELLATION have their toggles set here. The filter panel is kept active but
	/// pushed to z -10000 to hide it, and the list is then sorted.
	/// </summary>
	private void _OpenFilter()
	{		
		_eSortWay		= User.Instance.GetHeroSortWayOption("HeroSortTeamEdit");
		_eFilterOption	= User.Instance.GetHeroFilterSortOption("HeroSortTeamEdit");
		
		if (_eSortWay == eSORT_WAY.ASCENDING)
		{
			_toggleSortType.value = true;
		}
		else
		{
			_toggleSortType.value = false;
		}
		
		for (int i = 0; i < (int)eFILTER_SORT_OPTION.CONSTELLATION; ++i)
		{
			if (i == (int)_eFilterOption)
			{
				_toggleFilterOption[i].value = true;
			}
			else
			{
				_toggleFilterOption[i].value = false;
			}
		}
		
		showFilterOption = false;
		if (_filterOption.gameObject.activeSelf == false)
		{
			_filterOption.gameObject.SetActive(true);
		}
		
		_filterOption.localPosition = new Vector3(_filterOption.localPosition.x, _filterOption.localPosition.y, -10000);
		
		_SortHeroCard(_eFilterOption, _eSortWay);
	}
	
	/// <summary>
	/// Shows or hides the filter panel by moving its z between 0 and -10000 instead of deactivating
	/// it, and tracks the current state in showFilterOption.
	/// </summary>
	private void Event_FilterOrder()
	{
		showFilterOption = !showFilterOption;
		
		if (showFilterOption == false)
		{
			_filterOption.localPosition = new Vector3(_filterOption.localPosition.x, _filterOption.localPosition.y, -10000);
		}
		else
		{
			_filterOption.localPosition = new Vector3(_filterOption.localPosition.x, _filterOption.localPosition.y, 0);
		}
	}
	
	private void Event_FilterLife()
	{
		_eFilterOption = eFILTER_SORT_OPTION.HEALTH_POINT;
		
		_SelectFilter();
	}
	
	private void Event_FilterMagicDef()
	{
		_eFilterOption = eFILTER_SORT_OPTION.DIFFENSE_MAGIC;
		
		_SelectFilter();
	}
	
	private void Event_FilterDefence()
	{
		_eFilterOption = eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL;
		
		_SelectFilter();
	}
	
	private void Event_FilterAttack()
	{
		_eFilterOption = eFILTER_SORT_OPTION.ATTACK_POINT;
		
		_SelectFilter();
	}
	
	private void Event_FilterFightingPower()
	{
		_eFilterOption = eFILTER_SORT_OPTION.FIGHT_POWER;
		
		_SelectFilter();
	}

	private void Event_FilterLevel()
	{
		_eFilterOption = eFILTER_SORT_OPTION.LEVEL;
		
		_SelectFilter();
	}
	
	
	private void Event_FilterGrade()
	{
		_eFilterOption = eFILTER_SORT_OPTION.GRADE;
		
		_SelectFilter();
	}
	
	private void Event_FilterRarity()
	{
		_eFilterOption = eFILTER_SORT_OPTION.RARITY;
		
		_SelectFilter();
	}
	
	/// <summary>
	/// The backdrop collider reuses the toggle, so clicking it while the panel is shown hides the
	/// panel.
	/// </summary>
	private void Event_CloseFilter()
	{
		Event_FilterOrder();
	}
	
	/// <summary>
	/// Flips the sort direction and re-sorts at once, leaving the filter panel as it is.
	/// </summary>
	private void Event_UpOrDown()
	{
		if (_eSortWay == eSORT_WAY.DESCENDING)
		{
			_eSortWay = eSORT_WAY.ASCENDING;
		}
		else if (_eSortWay == eSORT_WAY.ASCENDING)
		{
			_eSortWay = eSORT_WAY.DESCENDING;
		}
		
		_SortHeroCard(_eFilterOption, _eSortWay);
	}



	 // 臭钧硅 困挤 亲格  (33控 捞惑 绢衬瘤. . 捞扒 棱捞 货 倒嚼父屈)
	private void BtnClick_OpenFirendList()
	{
		if (User.Instance.m_NewDepravityTempleManager.IsFullFriendUseCount())
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("392"), 2.5f, 0.0f);
			return;
		}
		
		UIFormManager.Instance.OpenUIForm<UIBattleTeam_FriendsSelect>("TeamFriends_Select", TsLoadRequest.LoadType.None,"UI Root (2D)");
	}
	
	// 堪悼急琶
	private void BtnClick_AutoSelectFriend()
	{
		if (User.Instance.m_NewDepravityTempleManager.IsFullFriendUseCount() == true)
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("392"), 2.5f, 0.0f);
			return;
		}
		
		List<UIFriendListItem.FriendItemInfo> friendItemSortList = User.Instance.FriendManager.GetFriendListByType(Define.eFriendListType.ALL);
		if (friendItemSortList == null)
		{
			return;
		}
		
		Int64				i64FriendUserID = 0;
		Int64 			i64Power = 0;
		for (int i = 0; i < friendItemSortList.Count; ++i)
		{
			if (friendItemSortList[i].FriendID <= 0)
			{
				continue;
			}

			// PC罚待捞搁傈捧俊辑
			if (friendItemSortList[i].FriendInfo.FriendState != 1)
			{
				continue;
			}
			
			// 技泼茄 流烦靛绰荤侩且荐绝带
			if( User.Instance.m_NewDepravityTempleManager.IsValidFriend( friendItemSortList[i].FriendInfo.UserID ) == false )
			{
				continue;
			}
			
			// 葛脚磊 傈捧仿利蜡橇
			if (friendItemSortList[i].FriendInfo.LeaderPower > i64Power)
			{
				i64FriendUserID = friendItemSortList[i].FriendInfo.UserID;
				i64Power = friendItemSortList[i].FriendInfo.LeaderPower;
			}
		}
		
		if( i64FriendUserID > 0 )
		{
			// The packet object is pooled: it is filled, sent and returned to the pool right away.
			PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_FRIEND_HERO_REQ kData = ObjectPools.Acquire<PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_FRIEND_HERO_REQ>();
			kData.FriendUserID = i64FriendUserID;
			PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_DEPRAVITY_TEMPLE_FRIEND_HERO_REQ, kData );
			ObjectPools.Release( kData );
		}
	}

	/// <summary>
	/// Option buttons sit inside the filter panel, so the toggle call here closes the panel before
	/// the list is sorted.
	/// </summary>
	private void _SelectFilter()
	{
		Event_FilterOrder();
		
		_SortHeroCard(_eFilterOption, _eSortWay);
	}
	
	/// <summary>
	/// Sorts the grid's full data list in place with the comparator for the option, and stores the
	/// choice for the next opening. Descending keeps the comparator's order, while ascending
	/// reverses the list afterwards. An option with no branch leaves the order as it was, apart
	/// from that reversal. The grid is then refreshed and scrolled back to the first entry.
	/// </summary>
	private void _SortHeroCard(eFILTER_SORT_OPTION sortFilter, eSORT_WAY sortType)
	{
		if (sortFilter == eFILTER_SORT_OPTION.HEALTH_POINT)
		{
			_grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoLife);
		}
		else if (sortFilter == eFILTER_SORT_OPTION.DIFFENSE_MAGIC)
		{
			_grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoMagicDef);
		}
		else if (sortFilter == eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL)
		{
			_grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoDefence);
		}
		else if (sortFilter == eFILTER_SORT_OPTION.ATTACK_POINT)
		{
			_grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoAttack);
		}
		else if (sortFilter == eFILTER_SORT_OPTION.FIGHT_POWER)
		{
			_grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoFightPower);
		}
		else if (sortFilter == eFILTER_SORT_OPTION.LEVEL)
		{
			_grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoLevel);
		}
		else if (sortFilter == eFILTER_SORT_OPTION.GRADE)
		{
			_grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoGrade);
		}
		else if (sortFilter == eFILTER_SORT_OPTION.RARITY)
		{
			_grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoRarity);
		}

		if (sortType == eSORT_WAY.ASCENDING)
		{
			_grHeroList._dataManager._TotalDataList.Reverse();
		}
		
		_grHeroList._initializer.RefreshData();
		_grHeroList.CenterOnTarget(0, true);
		
		User.Instance.SetHeroSortValue("HeroSortTeamEdit", _eSortWay);
		User.Instance.SetHeroSortValue("HeroSortTeamEdit", _eFilterOption);

		_uiLabelFilterOrder.text = User.Instance.GetStringByFilterSortOption(_eFilterOption);
	}
	
	/// <summary>
	/// Shows or hides the slot arrows of the active layout, calling SetActive only when the state
	/// differs. bLeader false skips index 0 in the seven-slot and four-slot layouts; the three-slot
	/// layout ignores it.
	/// </summary>
	private void _EnableArrow(bool enable, bool bLeader = true)
	{
		//启冉绞钢
		if ( _IsSevenTeam() )
		{
			for(int i = 0; i < _arrowTeam_Seven.Length; ++i)
			{
				if (i == 0 && !bLeader)
				{
					continue;
				}

				if (_arrowTeam_Seven[i].gameObject.activeInHierarchy != enable)
					_arrowTeam_Seven[i].gameObject.SetActive(enable);
			}
		}
		//启3檬
		else if ( _IsThreeTeam() )
		{
			for(int i = 0; i < _arrowTeam_Three.Length; ++i)
			{
				if (_arrowTeam_Three[i].gameObject.activeInHierarchy != enable)
					_arrowTeam_Three[i].gameObject.SetActive(enable);
			}
		}
		else
		{
			for(int i = 0; i < _arrowTeam_Four.Length; ++i)
			{
				if (i == 0 && !bLeader)
				{
					continue;
				}

				if (_arrowTeam_Four[i].gameObject.activeInHierarchy != enable)
					_arrowTeam_Four[i].gameObject.SetActive(enable);
			}
		}
	}
	
	// 絞钢 沥焊牢啊?
	private bool _IsSevenTeam()
	{
		if (_eBattleRoomType == eBattleRoomType.PersonalWarFive)
		{
			return true;
		}
		
		return false;
	}
	
	// 恩怎 沥焊牢啊?
	private bool _IsThreeTeam()
	{
		if (_eBattleRoomType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE)
		{
			return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Starts a drag with the same layer and arrow setup as the place menu, and returns a copy of
	/// clone parented to the drag panel so it is drawn there.
	/// </summary>
	public GameObject DragDropStart(GameObject clone)
	{
		_ChangeBattleTeamLayer(true);
		
		if (_eBattleRoomType == eBattleRoomType.SocialConData1)
		{
			// 廉犁 俺 疙拳利栏肺 荤夸篮歹 焊捞扁父 窍绊 2
			_EnableArrow(true, false);
		}
		else
		{
			_EnableArrow(true);
		}
		
		return NGUITools.AddChild(_dragDropPanel.gameObject, clone);
	}
	
	/// <summary>
	/// Ends a drag by resetting the layer and arrows. If the drop surface has a UIButton, the
	/// dragged hero becomes the selection and the button's onClick runs, so a slot button handles
	/// the drop through its BtnClick handler and _ChangeBattleTeam. A surface without a button
	/// leaves the selection unchanged.
	/// </summary>
	public void DragDropEnd(GameObject surface, Int64 heroID)
	{
		_ChangeBattleTeamLayer(false);
		
		_EnableArrow(false);
	
		UIButton button = surface.GetComponent<UIButton>();
		if (button != null)
		{
			_i64SelectSoldierCardHeroID = heroID;
			EventDelegate.Execute(button.onClick);
		}
	}
}
