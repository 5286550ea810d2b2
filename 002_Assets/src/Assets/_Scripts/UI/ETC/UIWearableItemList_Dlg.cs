/*
 * Slide-in panel that lists the inventory items one hero could put into one equipment slot, and
 * either sends a move request for a chosen item or opens a comparison popup for it. BindControls
 * must run first: it binds the panel's controls, hooks the close button and sets the slide and
 * left-side positions. SetItemList then clears the grid, filters the user's equipment or costume
 * inventory for the chosen slot, and afterwards sends a group request for any scanned items
 * carrying state attribute 1. When the move animation finishes showing or hiding, the optional
 * callbacks are invoked.
 */
using UnityEngine;
using Core.Memory;
using Teldetec.COMMON;
using foundation;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

public class UIWearableItemList_Dlg : CMovePanel
{	
	private Transform	_trPanel;
	private UIButton	_btnClose;
	private UIGrid	    _gridItemList;
	private UIScrollBar	_scrollBar;
	private UIScrollView _scrollView;
	private ITEM		_equipItem;
	private clHeroInfo					_selectedHeroInfo = new clHeroInfo();
	/// <summary>
	/// Panel position used when the list opens on the left; set in _initialize.
	/// </summary>
	private Vector3 _vTargetPos2 = Vector3.zero;
	private eEQUIPITEM_POSTYPE   _equipItemPosType;
	private ePanelPosition		_ePanelPosition;

	/// <summary>
	/// Only ePosLeft moves the panel; ePosRight keeps its current place.
	/// </summary>
	public enum ePanelPosition
	{
		ePosLeft,
		ePosRight
	}

	//---------------------------------------------
	private DelegateCallbackHide _delegateCallbackHide = null;
	public DelegateCallbackHide CallbackHide
	{
		set
		{
			_delegateCallbackHide = value;	
		}
	}

	//---------------------------------------------
	private DelegateCallbackHide _delegateCallbackShow = null;
	public DelegateCallbackHide CallbackShow
	{
		set
		{
			_delegateCallbackShow = value;	
		}
	}
	public delegate void DelegateCallbackHide();
	public delegate void DelegateCallbackShow();
	
	public void BindControls(UIForm form)
	{	
		form.BindControl(ref _trMovePanel, "DLG_ItemList");
		form.BindControl(this._trMovePanel, ref _trPanel, "DLG_ItemList", 0);
		form.BindControl(this._trMovePanel, ref _btnClose, "Btn_Close", 0);
		form.BindControl(this._trMovePanel, ref _gridItemList, "Grid_Item", 0);
		form.BindControl(this._trMovePanel, ref _scrollBar, "Scroll Bar_ItemList", 0);
		form.BindControl(this._trMovePanel, ref _scrollView, "Scroll View_ItemList", 0);

		this.BindEvents(form);
		this._initialize();
	}

	public void BindEvents(UIForm form)
	{
		form.BindEvent(this._btnClose, new EventDelegate.Callback(Close));
	}
	
	/// <summary>
	/// Base handling runs before the optional callback, as it does in the hide override.
	/// </summary>
	protected override void _Callback_MoveShow()
	{
		base._Callback_MoveShow();
		if(_delegateCallbackShow != null)
			_delegateCallbackShow();
	}

	protected override void _Callback_MoveHide()
	{
		base._Callback_MoveHide();
		if(_delegateCallbackHide != null)
			_delegateCallbackHide();
	}

	private void _initialize()
	{
		// Start and end points for the slide, plus the panel's own spot for left placement.
		this._vBasePos = new Vector3(1550.2f, 58.2f, 0.0f);
		this._vTargerPos = new Vector3(1066.82f, 58.2f, 0.0f);
		_vTargetPos2 = new Vector3(387.47f, -55.6f, 0.0f);
	}
	/// <summary>
	/// Returns the list to its top: scroll bar at 0, grid re-laid out on its next update, scroll
	/// view reset.
	/// </summary>
	public void Initialize()
	{
		if( _scrollBar != null )
			this._scrollBar.value = 0.0f;

		if( _gridItemList != null )
			_gridItemList.repositionNow = true;

		if( _scrollView != null )
			_scrollView.ResetPosition();
	}

	public void DeleteChild()
	{
			// Destroy takes effect at the end of the frame, so childCount stays fixed during the
			// loop and every child gets scheduled.
			for(int i = 0; i < _gridItemList.transform.childCount; i++ )
			{
				UnityEngine.Object.Destroy(_gridItemList.transform.GetChild(i).gameObject);
			}
	}

	public void ShowDirectLeft()
	{
	}

	
	public bool	SetItemList(clHeroInfo heroinfo, eEQUIPITEM_POSTYPE equipItemPosType,ePanelPosition panelPosition = ePanelPosition.ePosLeft )
	{
		// Clears the previous list and forgets the previous hero before anything else, so a null
		// hero yields an empty list and false.
		RemoveItem();

		_ePanelPosition = panelPosition;
		if(_ePanelPosition == ePanelPosition.ePosLeft)
			_trPanel.localPosition = _vTargetPos2;

		int nCountOfAddItem = 0;
		if( heroinfo != null)
		{
			this._selectedHeroInfo.Set(heroinfo);
			this._equipItemPosType = equipItemPosType;
			ITEM  equipItem = ObjectPools.Acquire<ITEM>();

			// The return value is ignored; only whether the slot holds an item is kept, and that
			// flag goes to every added entry.
			User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(heroinfo.i64HeroID,equipItemPosType,ref equipItem);

			bool bItemEquip = false;
			if(equipItem.i32ItemUnique != 0)
				bItemEquip = true;
			
			// Item type expected for the slot, used by the armor and accessory filters.
			eItem_Type equipItemType = Define_Item.GetItemTypeByEquipPosType(equipItemPosType);
			ObjectPools.Release(equipItem);
			ITEM_INFO itemInfo = null; 
			// Each branch scans one inventory array and keeps the entries that pass its filter,
			// passing the array index as the entry's inventory index. It then sends the state
			// request for the whole array, kept or not.
			if( equipItemPosType == eEQUIPITEM_POSTYPE.WEAPON )
			{
				ITEM[]  equipableItems = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT);
				int heroLevel = User.Instance.HerosInvetory.GetHeroLevel(heroinfo.i64HeroID);
				int lenght = equipableItems.Length;

				for(short i = 0; i<lenght;i++)
				{
					if(equipableItems[i].i32ItemUnique > 0)
					{
						itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(equipableItems[i].i32ItemUnique);
						if(itemInfo == null) 
							continue;

						// Weapon filter: rank type must be NONE, items with attribute 2048 only
						// for a leader hero, use level at most the hero's level, and weapon type
						// equal to the hero's in the character table; for example, a level 10 hero
						// skips a level 12 weapon.
						if(itemInfo.GetItemRankType () != eITEM_RANK_TYPE.NONE) 
							continue;
						
						if(itemInfo.IsItemAtb(2048L) && User.Instance.HerosInvetory.IsLeader(heroinfo.i64HeroID) == false)
							continue;

						if(itemInfo.i16UseLevel > heroLevel)
							continue;

						NrTableCharInfo info = NrTSingleton<TableCharInfo>.Instance.Get(heroinfo.Kind);
						if(info != null && info.eWeaponType == itemInfo.GetWeaponType())
						{
							AddItem(equipableItems[i],i,bItemEquip);
							nCountOfAddItem++;
						}
					}
				}
				this.Send_GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ(equipableItems,eITEM_POSTYPE.INVEN_EQUIPMENT);
			}
			else if( equipItemPosType == eEQUIPITEM_POSTYPE.HELMET || equipItemPosType == eEQUIPITEM_POSTYPE.ARMOR ||
				equipItemPosType == eEQUIPITEM_POSTYPE.GLOVE || equipItemPosType == eEQUIPITEM_POSTYPE.BOOTS )
			{
				ITEM[]  equipableItems = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT);
				int heroLevel = User.Instance.HerosInvetory.GetHeroLevel(heroinfo.i64HeroID);
				int lenght = equipableItems.Length;

				for(short i = 0; i<lenght;i++)
				{
					if(equipableItems[i].i32ItemUnique > 0)
					{
						itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(equipableItems[i].i32ItemUnique);
						if(itemInfo == null)  continue;
						// Both type checks must hold: the item's type equals the slot's type and
						// maps back to the same slot.
						if(itemInfo.eItemType != equipItemType) continue;
						if(itemInfo.i16UseLevel > heroLevel) continue;
						if(Define_Item.GetEquipPosTypeByItemType( itemInfo.eItemType) != equipItemPosType) continue;

						AddItem(equipableItems[i],i,bItemEquip);
						nCountOfAddItem++;
					}
				}
				this.Send_GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ(equipableItems,eITEM_POSTYPE.INVEN_EQUIPMENT);
			}
			else if( equipItemPosType == eEQUIPITEM_POSTYPE.RING || equipItemPosType == eEQUIPITEM_POSTYPE.BRACELET)
			{
				ITEM[]  equipableItems = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT);
				int heroLevel = User.Instance.HerosInvetory.GetHeroLevel(heroinfo.i64HeroID);
				int lenght = equipableItems.Length;

				for(short i = 0; i<lenght;i++)
				{
					if(equipableItems[i].i32ItemUnique > 0)
					{
						itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(equipableItems[i].i32ItemUnique);
						if(itemInfo == null)  continue;
						// Same filter as the armor slots, applied with the ring or bracelet type.
						if(itemInfo.eItemType != equipItemType) continue;
						if(itemInfo.i16UseLevel > heroLevel) continue;
						if(Define_Item.GetEquipPosTypeByItemType( itemInfo.eItemType) != equipItemPosType) continue;

						AddItem(equipableItems[i],i,bItemEquip);
						nCountOfAddItem++;
					}
				}
				this.Send_GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ(equipableItems,eITEM_POSTYPE.INVEN_EQUIPMENT);
			}	
			else
			{
				// Any other slot reads the costume inventory and keeps only potion-type items with
				// attribute 32 whose use level fits the hero.
				ITEM[] equipableItems = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_COSTUME);

				int heroLevel = User.Instance.HerosInvetory.GetHeroLevel(heroinfo.i64HeroID);
				int lenght = equipableItems.Length;
				for(short i = 0; i<lenght;i++)
				{
					if(equipableItems[i].i32ItemUnique != 0)
					{
						itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(equipableItems[i].i32ItemUnique);
					if(itemInfo == null)  
						continue;
					
					if(itemInfo.IsItemAtb(32L) == false) 
						continue;

					if(itemInfo.i16UseLevel <= heroLevel && itemInfo.eItemType == eItem_Type.ITEM_TYPE_POTION)
					{
						AddItem(equipableItems[i],i,bItemEquip);
						nCountOfAddItem++;
					}
					}
				}
				this.Send_GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ(equipableItems,eITEM_POSTYPE.INVEN_COSTUME);
			}
			// Re-lays out the grid once, after all entries are added.
			_gridItemList.repositionNow = true;
		}
		// True only if at least one entry was added.
		if( nCountOfAddItem > 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	private void RemoveItem()
	{
		if(_gridItemList.transform.childCount != 0)
		{
			for(int i = 0; i < _gridItemList.transform.childCount; i++ )
			{
				UnityEngine.Object.Destroy(_gridItemList.transform.GetChild(i).gameObject);
			}
		}

		// Resets the stored hero and slot; WEAPON is only the starting value until SetItemList
		// records the real slot.
		this._selectedHeroInfo.OnAcquire();
		this._equipItemPosType = eEQUIPITEM_POSTYPE.WEAPON;
	}

	private void AddItem(ITEM item,short itemInvenIdx,bool IsItemEquip)
	{
	}

	private void BtnClick_ItemCard(ITEM item)
	{
		if( this._selectedHeroInfo.i64HeroID == 0 )
			return;
		if(item.i32ItemUnique == 0)
			return;

		// Skipped without a selected hero or a real item; otherwise moves the item into the hero's
		// slot recorded by SetItemList, cast to short.
		User.Instance.Send_GS_ITEM_MOVE_REQ(this._selectedHeroInfo.i64HeroID,20,(short)this._equipItemPosType,item,eITEM_MOVE_CONTENT.NORMAL);
	}

	private void BtnClick_CompareItem(ITEM item)
	{
		if( _selectedHeroInfo.i64HeroID == 0 )
			return;
		if(item.i32ItemUnique == 0)
			return;

		ITEM_INFO newItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(item.i32ItemUnique);
		
		if(newItemInfo == null)
			return;

		// The comparison popup opens under the 2D UI root; if it can't be created, nothing else
		// happens.
		UIItemDetailViewManager detailViewManager = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView",TsLoadRequest.LoadType.None,"UI Root (2D)");
		if(detailViewManager != null)
		{
			ITEM equipItem= ObjectPools.Acquire<ITEM>();
			User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(_selectedHeroInfo.i64HeroID,_equipItemPosType,ref equipItem);
			detailViewManager.SelectHeroSerial = _selectedHeroInfo.i64HeroID;

			ITEM_ABILITY curItenAbillity = ObjectPools.Acquire<ITEM_ABILITY>();
			User.Instance.ItemInventory.GetEquipItemAbility(_selectedHeroInfo.i64HeroID, curItenAbillity);
			ITEM_ABILITY newItemAbillity = ObjectPools.Acquire<ITEM_ABILITY>();
			// Current totals come from what the hero wears now; the new totals assume the item
			// replaces the one worn in the recorded slot, identified by its item ID.
			User.Instance.ItemInventory.GetChangeEquipItemAbility(_selectedHeroInfo.i64HeroID,equipItem.i64ItemID,item,newItemAbillity);
			detailViewManager.SetCompareAbillity(newItemAbillity,curItenAbillity);

			// The three pooled objects are released right after SetCompareAbillity, so that call
			// must take what it needs before returning.
			ObjectPools.Release(equipItem);
			ObjectPools.Release(curItenAbillity);
			ObjectPools.Release(newItemAbillity);

		}
	}

	public void Send_GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ(ITEM[] Items,eITEM_POSTYPE eItemPosType)
	{
		if(Items == null) 
			return;
		
		// The first pass only decides whether any item has state attribute 1; if none does, no
		// packet is sent.
		bool IsTemp = false;
		
		for(int ii = 0;ii < Items.Length;ii++)
		{
			if(Items[ii].IsStateAtb(1L))
			{
				IsTemp=true;
				break;
			}
		}

		if(IsTemp)
		{
			GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ req = ObjectPools.Acquire<GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ>();
			
			int count = 0;
			for(int ii = 0;ii < Items.Length;ii++)
			{
				// At most 30 items go into one request; with 45 flagged items, only the first 30
				// in array order are sent.
				if(count >= 30)
					break;
				
				if(!Items[ii].IsStateAtb(1L))
					continue;
				
				// Entries are packed from index 0 by count, so skipped items leave no gaps.
				req.i64ItemUnique[count] = Items[ii].i32ItemUnique;
				req.i64ItemID[count] = Items[ii].i64ItemID;
				count++;
			}
			req.i16ItemPosType = (short)eItemPosType;
			PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_STATEATB_GROUP_DEL_NEW_REQ, req);
			ObjectPools.Release(req);
		}
	}
}
