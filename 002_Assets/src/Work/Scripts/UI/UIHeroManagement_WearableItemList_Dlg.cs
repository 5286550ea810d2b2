// 이 클래스는 인벤토리에 있는 아이템을 표시해 주기 위한 뷰입니다.
using foundation;
using Teldetec.Memory;
using UnityEngine;

/// <summary>
/// Slides in a scrollable list of the inventory items that the selected hero can equip in one slot,
/// and builds one card entry per item. Card clicks go either to an equip request or to a comparison
/// popup. Movement comes from CMovePanel, whose show and hide completion hooks forward to the
/// callbacks set by the hosting form.
/// </summary>
public class UIHeroManagement_WearableItemList_Dlg : CMovePanel
{
	public delegate void DelegateCallbackHide();
	public delegate void DelegateCallbackShow();

	/// <summary>
	/// Passed to IsItemAtb. In every filter in SetItemList, an item with this attribute is kept
	/// only when the hero is the leader.
	/// </summary>
	private const long ITEM_ATB_HERO_ALONE		= 2048;
	/// <summary>
	/// Required attribute for items in the sticker branch of SetItemList.
	/// </summary>
	private const long ITEM_ATB_F_COMPOSE		= 32;
	/// <summary>
	/// State attribute checked on each item in Send_GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ to pick the
	/// entries for the request.
	/// </summary>
	private const long ITEM_STATEATB_NEW		= 1;
	/// <summary>
	/// Upper bound on entries written into one request message. Further qualifying items are left
	/// out of that message.
	/// </summary>
	private const int MAX_NEW_GROUP_DEL_COUNT	= 30;
	
	private Transform						_trPanel;
	private UIButton						_btnClose;
	
	private ScrollGrid.CustomGrid		_gridItemList;
	private UIScrollViewEx				_scrollView;
	
	
	/// <summary>
	/// Allocated once and overwritten through Set on each fill. Both click handlers ignore clicks
	/// while its i64HeroID is zero.
	/// </summary>
	private Teldetec.COMMON.clHeroInfo	_selectedHeroInfo = new Teldetec.COMMON.clHeroInfo();
	private Teldetec.COMMON.ITEM			_equipItem;
	private Teldetec.COMMON.eEQUIPITEM_POSTYPE _equipItemPosType;

	private ePanelPosition  _ePanelPosition;
	
	private DelegateCallbackHide		_delegateCallbackHide;
	private DelegateCallbackHide		_delegateCallbackShow;
	
	private Vector3 _vTargetPos2 = Vector3.zero;

	private GameObject _objWearableItem = null;
	/// <summary>
	/// The backing list handed to the grid in Init. Its Count decides how many rows RemoveRange
	/// clears on the next fill or close.
	/// </summary>
	System.Collections.Generic.List<object> _listItemInfo = new System.Collections.Generic.List<object>();

	public enum ePanelPosition : int
	{
		ePosLeft = 0,
		ePosRight,
	};

	//======================================================================
	/// <summary>
	/// 히어로 하위 패널 닫기 델리게이트 적용
	/// </summary>
	public DelegateCallbackHide CallbackHide
	{
		set
		{
			_delegateCallbackHide = value;
		}
	}

	/// <summary>
	/// 히어로 하위 패널 열기 델리게이트 적용
	/// </summary>
	public DelegateCallbackHide CallbackShow
	{
		set
		{
			_delegateCallbackShow = value;
		}
	}

	/// <summary>
	/// 컨트롤할 UI 컨트롤러 바인딩
	/// </summary>
	/// <param name="form">현재 UI Form</param>
	public void BindControls( UIForm form )
	{
		// The move panel transform is bound first because the later lookups search under it.
		// _initialize runs last so the slide endpoints and the card prefab are ready before any
		// move or fill.
		form.BindControl( ref _trMovePanel, 		"DLG_ItemList" );
		form.BindControl( _trMovePanel,	ref _trPanel,							"DLG_ItemList",					0 );
		form.BindControl( _trMovePanel,ref _gridItemList,			"Grid_Item",					0 );
		form.BindControl( _trMovePanel,ref _scrollView,			"Scroll View_ItemList",			0 );
		
		BindEvents( form );
		_initialize();
	}

	//======================================================================================
	public void BindEvents( UIForm form )
	{
	}

	//======================================================================================
	protected override void _Callback_MoveShow()
	{
		// Base handling runs before the host is notified. On the hosting form this callback clears
		// its move guard.
		base._Callback_MoveShow();
		
		if( _delegateCallbackShow != null )
		{
			_delegateCallbackShow();
		}
	}

	//======================================================================================
	protected override void _Callback_MoveHide()
	{
		// When the host has wired this to Close, finishing a slide-out closes the whole form.
		base._Callback_MoveHide();

		if( _delegateCallbackHide != null )
		{
			_delegateCallbackHide();
		}
	}
	
	//========================================================================================
	private void _initialize()
	{
		// Fixed slide endpoints written into fields inherited from CMovePanel.
		_vBasePos   = new Vector3(1550.2f	, 58.2f, 0);
		_vTargerPos = new Vector3(1066.82f	, 58.2f, 0);
		_vTargetPos2 = new Vector3(712f		, 28f	, 0);
		
		// Card prefab the grid clones for each entry. The as cast leaves it null if the loaded
		// resource is missing or is not a GameObject.
		_objWearableItem			= ResourceCache.LoadFromResources( "Mobile/UI/Controls/UIHeroManagement_WearableItem" ) as GameObject;
	}

	//======================================================================================
	public void Initialize()
	{
		// Called from the hosting form's Open, so each opening starts scrolled to the top.
		if( _scrollView != null )
		{
			_scrollView.ResetPosition();	// 스크롤뷰를 제일 위로 이동
		}
	}
	
	public void CloseDelete()
	{
		if( _gridItemList != null )
		{
			// Clears as many rows as _listItemInfo holds, the list the grid was initialised with.
			_gridItemList.RemoveRange( 0, _listItemInfo.Count );
		}
	}
	
	public void Open()
	{
		_trPanel.gameObject.SetActive(true);
	}

	//======================================================================
	public void ShowDirectLeft()
	{
	}

	/// <summary>
	/// 해당 패널에 대한 아이템 리스트 보여주기
	/// </summary>
	/// <param name="heroinfo">영웅 정보</param>
	/// <param name="equipItemPosType">장비 슬롯 위치( 무기, 방어구 등 )</param>
	/// <param name="panelPosition">패널 위치 (왼쪽/오른쪽 )</param>
	/// <returns>장비 착용가능한 아이템이 하나라도 있으면 True</returns>
	public bool SetItemList( Teldetec.COMMON.clHeroInfo heroinfo, Teldetec.COMMON.eEQUIPITEM_POSTYPE equipItemPosType, ePanelPosition panelPosition = ePanelPosition.ePosLeft )
	{
		// Resets the stored hero and slot first. With a null heroinfo nothing new is stored, no
		// cards are built and the method returns false.
		RemoveItem();
		_ePanelPosition = panelPosition;

		int i32Count = 0;
		
		if( _gridItemList != null )
		{
			// Old rows are removed before any lookup, so a null hero still leaves the grid
			// cleared.
			_gridItemList.RemoveRange(0, _listItemInfo.Count);
		}

		System.Collections.Generic.List<object> _listWearableItemInfo = new System.Collections.Generic.List<object>();
		System.Collections.Generic.List<Teldetec.COMMON.ITEM> _listItem = new System.Collections.Generic.List<Teldetec.COMMON.ITEM>();
			
		if(heroinfo != null )
		{
			_selectedHeroInfo.Set( heroinfo);
			_equipItemPosType = equipItemPosType;
			
			// A pooled ITEM is borrowed only to learn whether the slot is already occupied, and is
			// released once that flag is known.
			Teldetec.COMMON.ITEM heroItem = Core.Memory.ObjectPools.Acquire< Teldetec.COMMON.ITEM >();
			User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(heroinfo.i64HeroID, equipItemPosType, ref heroItem );		// 이전 아이템 정보
			
			// 장착된 아이템 정보에 있는지
			bool IsExistHeroItem = false;
			// A nonzero unique number means the slot is occupied. In that case every card opens
			// the comparison popup instead of equipping directly.
			if( heroItem.i32ItemUnique != 0 )
			{
				IsExistHeroItem = true;
			}
			
			// 아이템이 장착가능한 헤로 타입별 아이템 타입을 가져온다.
			Teldetec.COMMON.eItem_Type eTempItemType = Define_Item.GetItemTypeByEquipPosType( equipItemPosType );
			Core.Memory.ObjectPools.Release( heroItem );
			Teldetec.COMMON.ITEM_INFO						tempItemInfo = null;

			// Every branch scans the same INVEN_EQUIPMENT array and differs only in its filters.
			// Weapons are matched on WEAPON rank, the leader-only attribute, use level and the
			// hero's weapon type from the character table, not on eTempItemType.
			if( equipItemPosType == Teldetec.COMMON.eEQUIPITEM_POSTYPE.WEAPON )
			{
				Teldetec.COMMON.ITEM[] arrItem = User.Instance.ItemInventory.GetItemsByItemPosType( Teldetec.COMMON.eITEM_POSTYPE.INVEN_EQUIPMENT );

				if( arrItem != null )
				{
					int heroLevel = User.Instance.HerosInvetory.GetHeroLevel( heroinfo.i64HeroID );
					int count = arrItem.Length;
					
					for( short i = 0; i < count; i++ )
					{
						// Empty inventory entries, with a unique number of zero or less, are
						// skipped.
						if( arrItem[i].i32ItemUnique <= 0 ) continue;
						tempItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo( arrItem[i].i32ItemUnique );
						if( tempItemInfo == null ) continue;
						if( tempItemInfo.GetItemRankType() != Teldetec.COMMON.eITEM_RANK_TYPE.WEAPON ) continue;
						
						// 대표 영웅 전용 장비 확인
						if( tempItemInfo.IsItemAtb( ITEM_ATB_HERO_ALONE )
						    && User.Instance.HerosInvetory.IsLeader( heroinfo.i64HeroID ) == false )
							continue;
						
						// Equal levels pass: an item with use level 10 is listed for a level 10
						// hero but not for a level 9 one.
						if( tempItemInfo.i16UseLevel <= heroLevel ) 
						{
							NrTableCharInfo table = NrTSingleton< TableCharInfo >.Instance.Get( heroinfo.Kind );
							// The character table row is fetched for each item inside the loop. If
							// the row is missing, that item is skipped.
							if( table == null ) continue;
							if( table.eWeaponType == tempItemInfo.GetWeaponType() )
							{
								_listItem.Add( arrItem[i] );
							}
						}
					}
				}

				// Called after the scan with the whole array, including filtered-out items.
				// Opening the list therefore requests removal of the new mark from up to
				// MAX_NEW_GROUP_DEL_COUNT equipment items, not only the listed ones.
				Send_GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ( arrItem, Teldetec.COMMON.eITEM_POSTYPE.INVEN_EQUIPMENT );

			}
			// 옷 방어구 - 서브 무기 유저 자리
			else if( equipItemPosType == Teldetec.COMMON.eEQUIPITEM_POSTYPE.ARMOR ||
			         equipItemPosType == Teldetec.COMMON.eEQUIPITEM_POSTYPE.EQUIPITEM_POSTYPE_SUBWEAPON_B ||
			         equipItemPosType == Teldetec.COMMON.eEQUIPITEM_POSTYPE.EQUIPITEM_POSTYPE_SUBWEAPON_L||
			         equipItemPosType == Teldetec.COMMON.eEQUIPITEM_POSTYPE.EQUIPITEM_POSTYPE_SUBWEAPON_G )
			{
				// Armor and the three sub-weapon slots share one filter: the item type from
				// GetItemTypeByEquipPosType, use level, DEFENSE rank and the leader-only
				// attribute.
				Teldetec.COMMON.ITEM[] arrItem = User.Instance.ItemInventory.GetItemsByItemPosType( Teldetec.COMMON.eITEM_POSTYPE.INVEN_EQUIPMENT );
				if( arrItem != null )
				{
					int heroLevel = User.Instance.HerosInvetory.GetHeroLevel( heroinfo.i64HeroID );
					int itemUsage = arrItem.Length;
					for( short i = 0; i < itemUsage; i++ )
					{
						if( arrItem[i].i32ItemUnique <= 0 ) continue;

						tempItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo( arrItem[i].i32ItemUnique );
						if( tempItemInfo == null ) continue;
						if( tempItemInfo.eItemType != eTempItemType ) continue;
						// 아이템의 가능 레벨이 우선
						if( tempItemInfo.i16UseLevel > heroLevel ) continue;
						// 아이템의 Rank 가 방어구인지 판별

						if( tempItemInfo.GetItemRankType() != Teldetec.COMMON.eITEM_RANK_TYPE.DEFENSE ) continue;
						
						// 대표 영웅 전용 장비 확인
						if( tempItemInfo.IsItemAtb( ITEM_ATB_HERO_ALONE )
						    && User.Instance.HerosInvetory.IsLeader( heroinfo.i64HeroID ) == false )
							continue;
						
						// 리스트에 추가

						_listItem.Add( arrItem[i] );
					}
				}

				Send_GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ( arrItem, Teldetec.COMMON.eITEM_POSTYPE.INVEN_EQUIPMENT );

			}
			else if( equipItemPosType == Teldetec.COMMON.eEQUIPITEM_POSTYPE.RING ||
			         equipItemPosType == Teldetec.COMMON.eEQUIPITEM_POSTYPE.BRACELET )
			{
				// Rings and bracelets use the same checks as armor but require ACCESSORY rank.
				Teldetec.COMMON.ITEM[] arrItem = User.Instance.ItemInventory.GetItemsByItemPosType( Teldetec.COMMON.eITEM_POSTYPE.INVEN_EQUIPMENT );
				if( arrItem != null )
				{
					int heroLevel = User.Instance.HerosInvetory.GetHeroLevel( heroinfo.i64HeroID );
					int itemUsage = arrItem.Length;
					for( short i = 0; i < itemUsage; i++ )
					{
						if( arrItem[i].i32ItemUnique <= 0 ) continue;
						tempItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo( arrItem[i].i32ItemUnique );
						if( tempItemInfo == null ) continue;

						if( tempItemInfo.eItemType != eTempItemType ) continue;			// 장비 아이템 타입이 아니면 제외
						if( tempItemInfo.i16UseLevel > heroLevel ) continue;			// 레벨에 못미치면 제외
						// 아이템의 Rank 가 액세서리인지 판별
						if( tempItemInfo.GetItemRankType() != Teldetec.COMMON.eITEM_RANK_TYPE.ACCESSORY ) continue;

						// 대표 영웅 전용 장비 확인
						if( tempItemInfo.IsItemAtb( ITEM_ATB_HERO_ALONE )
						    && User.Instance.HerosInvetory.IsLeader( heroinfo.i64HeroID ) == false )
							continue;


						_listItem.Add( arrItem[i] );
					}
				}

				Send_GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ( arrItem, Teldetec.COMMON.eITEM_POSTYPE.INVEN_EQUIPMENT );

			}
			else
			{ // sticker 
				// Any other slot is treated as a sticker slot. An item must carry
				// ITEM_ATB_F_COMPOSE, pass the leader and level checks and be of sticker type.
				// eTempItemType is not consulted.
				Teldetec.COMMON.ITEM[] arrItem = User.Instance.ItemInventory.GetItemsByItemPosType( Teldetec.COMMON.eITEM_POSTYPE.INVEN_EQUIPMENT );
				if( arrItem != null )
				{
					int heroLevel 	= User.Instance.HerosInvetory.GetHeroLevel( heroinfo.i64HeroID );
					int itemUsage 	= arrItem.Length;
					for( short i = 0; i < itemUsage; i++ )
					{
						if( arrItem[i].i32ItemUnique != 0 )
						{
							tempItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo( arrItem[i].i32ItemUnique );
							if( tempItemInfo == null ) continue;
							// 아이템이 F_COMPOSE 달려 있느지 확인
							if( tempItemInfo.IsItemAtb( ITEM_ATB_F_COMPOSE ) == false ) continue;
							// 대표 영웅 전용 장비 확인
							if( tempItemInfo.IsItemAtb( ITEM_ATB_HERO_ALONE )
							    && User.Instance.HerosInvetory.IsLeader( heroinfo.i64HeroID ) == false )
								continue;
							
							// Temp Item Level smaller than heroLevel
							if( tempItemInfo.i16UseLevel > heroLevel ) continue;
							// 스티커 타입이면 리스트에 추가
							if( tempItemInfo.eItemType == Teldetec.COMMON.eItem_Type.ITEM_TYPE_STICKER )
								_listItem.Add( arrItem[i] );
						}
					}
				}

				Send_GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ( arrItem, Teldetec.COMMON.eITEM_POSTYPE.INVEN_EQUIPMENT );
			}
			
			// 등급순, 랭크순 정렬
			if( _listItem.Count > 1 )	_listItem.Sort(SortItemGrade);

			// _listItem is already sorted best first by SortItemGrade, so grid order follows grade
			// and then rank.
			for( int i = 0; i < _listItem.Count; ++i )
			{
				// 아이템 정보 할당 검사
				UIHeroManagement_WearableItem.WearableItemInfo wItemInfo = new UIHeroManagement_WearableItem.WearableItemInfo();
				// Each card gets its own WearableItemInfo holding the item and hero data set from
				// _selectedHeroInfo.
				wItemInfo.clItem.AddItem( _listItem[ i ] );
				wItemInfo.heroInfo.Set( _selectedHeroInfo );

				if( IsExistHeroItem )
					wItemInfo.OnClick	= BtnClick_CompareItem;
				else
					wItemInfo.OnClick	= BtnClick_ItemCard;
				
				// 리스트 정보
				_listWearableItemInfo.Add(wItemInfo);
				// Counts built cards. The return value depends only on this count.
				++i32Count;
			}
			
			//=========================================================
			if( _gridItemList != null )
			{
				// The grid is given _listItemInfo and the card prefab. The new entries are then
				// inserted at index 0 and the view is centred on the first one.
				_gridItemList.Init(_listItemInfo, _objWearableItem );
				_gridItemList.InsertRange( 0, _listWearableItemInfo );
				
				_gridItemList.CenterOnTarget( 0, true );
			}
			_scrollView.ResetPosition();	// 스크롤뷰를 제일 위로 이동
		}
		
		// True when at least one card was built. A null hero or an empty filter result gives
		// false.
		if( i32Count > 0 ) return true;
		else return false;
	}

	//========================================================================================
	// 등급순, 랭크순 정렬
	private int SortItemGrade( Teldetec.COMMON.ITEM _A, Teldetec.COMMON.ITEM _B )
	{
		// Sorts in descending order because B is compared to A. For example, grade 5 rank 1
		// precedes grade 4 rank 9, and grade 5 rank 3 precedes grade 5 rank 1.
		if( _B.byItemGrade == _A.byItemGrade )
		{
			return _B.byItemRank.CompareTo( _A.byItemRank );
		}
		return _B.byItemGrade.CompareTo( _A.byItemGrade );
	}

	//========================================================================================
	private void RemoveItem()
	{
		// Resets the hero through its pooling hook and the slot back to WEAPON until SetItemList
		// stores new values.
		_selectedHeroInfo.OnAcquire();
		_equipItemPosType = Teldetec.COMMON.eEQUIPITEM_POSTYPE.WEAPON;
	}

	//========================================================================================
	private void AddItem( Teldetec.COMMON.ITEM item, short itemInvenIdx, bool IsItemEquip )
	{
		
		// 아이템 정보 할당 검사
		UIHeroManagement_WearableItem.WearableItemInfo wItemInfo = new UIHeroManagement_WearableItem.WearableItemInfo();

		wItemInfo.clItem.AddItem( item );
		wItemInfo.heroInfo.Set( _selectedHeroInfo );

		if( IsItemEquip )
			wItemInfo.OnClick	= BtnClick_CompareItem;
		else
			wItemInfo.OnClick	= BtnClick_ItemCard;
	}
	
	//========================================================================================
	// 아이템체인지
	private void BtnClick_ItemCard( Teldetec.COMMON.ITEM item )
	{
		// A click does nothing unless both a hero and a real item are present.
		if( _selectedHeroInfo.i64HeroID == 0 ) return;
		if( item.i32ItemUnique == 0 ) return;

		// Requests moving the clicked item into the hero's equipped area, at the slot remembered
		// by SetItemList, with NORMAL move content.
		User.Instance.Send_GS_ITEM_MOVE_REQ( _selectedHeroInfo.i64HeroID, (short)Teldetec.COMMON.eITEM_POSTYPE.HEROEQUIPPED, (short)_equipItemPosType, item, Teldetec.COMMON.eITEM_MOVE_CONTENT.NORMAL );
	}

	
	//=====================================================================================
	// 아이템 착용창으로 이동
	private void BtnClick_CompareItem( Teldetec.COMMON.ITEM item )
	{
		if( _selectedHeroInfo.i64HeroID == 0 ) return;
		if( item.i32ItemUnique == 0 ) return;

		Teldetec.COMMON.ITEM_INFO iteminfo = NrTSingleton<ItemManager>.Instance.GetItemInfo( item.i32ItemUnique );
		if( iteminfo == null ) return;

		// Opens the item detail popup under the 2D UI root. If no popup is returned, the click
		// does nothing.
		UIItemDetailViewManager dlg = UIFormManager.Instance.OpenUIForm< UIItemDetailViewManager >( "Popup_ItemDetail", TsLoadRequest.LoadType.None, "UI Root (2D)" );
		if( dlg != null )
		{
			NrTableCharInfo herotable = NrTSingleton<TableCharInfo>.Instance.Get( _selectedHeroInfo.Kind );
			Teldetec.COMMON.ITEM compareItem = Core.Memory.ObjectPools.Acquire< Teldetec.COMMON.ITEM >();
			// compareItem is filled with whatever currently sits in the hero's remembered slot.
			User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(_selectedHeroInfo.i64HeroID, _equipItemPosType, ref compareItem );
			
			dlg.SelectHeroSerial = _selectedHeroInfo.i64HeroID;
			// The popup's slot type is derived from the clicked item's own type, while compareItem
			// comes from the stored _equipItemPosType.
			Teldetec.COMMON.eEQUIPITEM_POSTYPE eEquipItemType = Define_Item.GetEquipPosTypeByItemType( iteminfo.eItemType );
			dlg.SetItemCompare( item, compareItem, herotable.eWeaponType, eEquipItemType );

			Teldetec.COMMON.ITEM_ABILITY heroBeforeAbill = Core.Memory.ObjectPools.Acquire< Teldetec.COMMON.ITEM_ABILITY >();
			User.Instance.ItemInventory.GetEquipItemAbility(_selectedHeroInfo.i64HeroID, heroBeforeAbill );
			
			Teldetec.COMMON.ITEM_ABILITY changeItemState = Core.Memory.ObjectPools.Acquire< Teldetec.COMMON.ITEM_ABILITY >();
			// Abilities are computed twice: once for the hero's present equipment, and once for
			// swapping compareItem's ID for the clicked item. The popup receives both.
			User.Instance.ItemInventory.GetChangeEquipItemAbility(_selectedHeroInfo.i64HeroID, compareItem.i64ItemID, item, changeItemState );	// 이전 아이템에 대한 능력치

			dlg.SetCompareAbillity( changeItemState, heroBeforeAbill );

			// The three pooled objects go back to the pool only after SetItemCompare and
			// SetCompareAbillity have received them.
			Core.Memory.ObjectPools.Release( compareItem );
			Core.Memory.ObjectPools.Release( heroBeforeAbill );
			Core.Memory.ObjectPools.Release( changeItemState );
		}
	}

	public void Send_GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ( Teldetec.COMMON.ITEM[] Items, Teldetec.COMMON.eITEM_POSTYPE eItemPosType )
	{
		// A null array sends nothing. The first loop only checks whether any item is marked new,
		// so no message is acquired or sent when none is.
		if( Items == null )		return;
		bool needPacketRequest = false;
		for( int i = 0; i < Items.Length; ++i )
		{
			if( Items[i].IsStateAtb( ITEM_STATEATB_NEW ) == false ) continue;
			needPacketRequest = true;
			break;
		}

		if( needPacketRequest == false ) return;
		
		PROTOCOL.GAME.GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ clReqMsg = Core.Memory.ObjectPools.Acquire< PROTOCOL.GAME.GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ >();
		
		int i32ItemCount = 0;
		for( int i = 0; i < Items.Length; ++i )
		{
			// NEW 상태가 아니면 스킵
			if( Items[i].IsStateAtb( ITEM_STATEATB_NEW ) == false ) continue;
			
			// Entries are packed from index 0 whatever their position in Items. With 45 new items,
			// slots 0 to 29 are filled and the other 15 are not in this message.
			clReqMsg.i64ItemUnique[i32ItemCount] = Items[i].i32ItemUnique;
			clReqMsg.i64ItemID[i32ItemCount] = Items[i].i64ItemID;
			i32ItemCount++;
			
			// 30 갯수 요청했다면 중단
			if( i32ItemCount >= MAX_NEW_GROUP_DEL_COUNT )
				break;
		}

		// One position type covers every entry. The pooled message is released as soon as
		// SendObject returns.
		clReqMsg.i16ItemPosType = (short)eItemPosType;
		PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ, clReqMsg );
		Core.Memory.ObjectPools.Release( clReqMsg );
	}

	/// <summary>
	/// 컨트롤의 포지션 좌표 설정
	/// </summary>
	/// <param name="vecPos">포지션 좌표</param>
	public void SetPosition( Vector3 vecPos )
	{
		// Sets the local position directly, without the slide. The hosting form calls this with a
		// slot-based position before filling the list.
		_trMovePanel.localPosition = vecPos;
	}
}
