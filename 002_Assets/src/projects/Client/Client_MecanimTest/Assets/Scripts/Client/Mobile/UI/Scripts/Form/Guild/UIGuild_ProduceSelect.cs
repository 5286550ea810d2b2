/*
 * Runs the guild item-production form: the player picks an owned item as the target, compares its
 * materials with what the inventory holds, and sends start, cancel or collect requests whose
 * answers arrive through the Result methods. The form has three panels: a personal panel with the
 * target's details, material slots or a progress bar and one visible action button; a list of
 * guild production slots still in progress; and an inventory panel with one scroll grid per item
 * category. Open picks the starting button from the player's saved production data, fills every
 * list and shows the guild list. The produce button swaps in the inventory panel, and closing
 * swaps it back before the form itself closes. The click handlers share the selection state
 * (chosen cell, its design row and the can-make flag), and InitMakeItemInfo clears it all
 * together.
 */
using UnityEngine;
using System.Collections.Generic;
using Teldetec.Memory;
using Teldetec.Framework.Stage;

public class UIGuild_ProduceSelect : UIForm {
	/// <summary>
	/// Each value indexes m_btMakeState, so the order here must match the buttons bound in
	/// BindUIControls. MAX is both the array size and the value m_eMakeState holds when no button
	/// has been recorded.
	/// </summary>
	public enum eMAKE_STATE : int 
	{
		PRODUCE = 0,
		DEFULT,
		ENTER,
		CANCEL,
		GET,
		MAX,
	}
	/// <summary>
	/// Values index the per-category button, toggle, scroll view, grid and list arrays. MAX is
	/// their size and, when passed to RefreshItemList, means every category.
	/// </summary>
	public enum eSORT_ITEM : int
	{
		WEAPON = 0, 
		DEFENSE,
		ACCESSORY,
		MAX,
	}
	const int MAX_SORT_ITEM = (int)eSORT_ITEM.MAX;
	const int MAX_MATERIAL_SLOT = 4;
	const int MAX_GUILD_MAKE_ITEM = 30;
	Transform m_tfDLG_MyProduce;
	Transform m_tfDLG_GuildProduce;
	Transform m_tfDLG_ProduceInventory;

	// Item Info Window
	UIAcquirableItem m_UIAcquirableItem;
	UILabel m_lbMakeItemName;
	UILabel m_lbMakeItemExplain;
	
	Transform m_tfMakeItemProgress;
	UILabel m_lbMakeItemPercent;
	UISprite m_spMakeItemProgress;
	UILabel m_lbMakeItemProgress;
	
	/// <summary>
	/// The four material-slot arrays are filled in step, so index i in each refers to the same slot
	/// object.
	/// </summary>
	Transform[] m_tfItem = new Transform[MAX_MATERIAL_SLOT];
	UISprite[] m_spMaterialIcon = new UISprite[MAX_MATERIAL_SLOT];
	UILabel[] m_lbMaterialName = new UILabel[MAX_MATERIAL_SLOT];
	UILabel[] m_lbMaterialNum = new UILabel[MAX_MATERIAL_SLOT];

	Transform m_tfMaterialList;
	
	Transform m_tfBtn;
	UIButton[] m_btMakeState = new UIButton[(int)eMAKE_STATE.MAX];

	// Guild Member produce View
	UIScrollViewEx m_svGuildPeople;
	ScrollGrid.CustomGrid m_cgGuildPeople;
	GameObject m_goGuildPeople;
	
	// inventory 
	UIButton[] m_btSortItem = new UIButton[MAX_SORT_ITEM];
	UIToggle[] m_tgSortItem = new UIToggle[MAX_SORT_ITEM];
	UIScrollViewEx[] m_svSortItem = new UIScrollViewEx[MAX_SORT_ITEM];
	ScrollGrid.CustomGrid[] m_cgSortItem = new ScrollGrid.CustomGrid[MAX_SORT_ITEM];
	GameObject m_goInvenItem;

	UIButton _btnHelpInfo;

	// item select 
	UIInventory_Item m_SelectInvenItem;
	cl_GuildMakeItemData m_GuildMakeItemData;
	NrTableItem_Design m_MakeItemDesign;
	Teldetec.COMMON.ITEM m_ItemDesign;
	bool m_bMakeItem;

	/// <summary>
	/// Per category, m_ListSortItem is the row list handed to that category's grid and m_ListItem
	/// holds the raw inventory items that RefreshItemList sorts into it. Both are created in Init,
	/// so nothing may read them before Init runs.
	/// </summary>
	List<object>[] m_ListSortItem = new List<object>[MAX_SORT_ITEM];
	List<Teldetec.COMMON.ITEM>[] m_ListItem = new List<Teldetec.COMMON.ITEM>[MAX_SORT_ITEM];

	List<object> m_ListGuildPeople = new List<object>();

	/// <summary>
	/// Button state currently shown. It starts at MAX so the first SetButtonMakeState call is never
	/// skipped by its same-state check.
	/// </summary>
	eMAKE_STATE m_eMakeState = eMAKE_STATE.MAX;
	
	string m_strText = string.Empty;
	public override void BindUIControls()
	{
		#region MyProduce
		BindControl(ref m_tfDLG_MyProduce, "DLG_MyProduce");
		BindControl(m_tfDLG_MyProduce, ref m_UIAcquirableItem, "Show_ItemList");
		BindControl(m_tfDLG_MyProduce, ref m_lbMakeItemName, "Label_ProduceItem");
		BindControl(m_tfDLG_MyProduce, ref m_lbMakeItemExplain, "Label_ItemInfo");
		
		BindControl(m_tfDLG_MyProduce, ref m_tfMakeItemProgress, "MyProgress_BG");
		BindControl(m_tfMakeItemProgress, ref m_lbMakeItemPercent, "Label_Percent");
		BindControl(m_tfMakeItemProgress, ref m_spMakeItemProgress, "GuildClan_Progress_Sprite");
		BindControl(m_tfMakeItemProgress, ref m_lbMakeItemProgress, "GuildClan_Progress_Label");
		
		BindControl(m_tfDLG_MyProduce, ref m_tfMaterialList, "ItemList_Gagebar");
		for( int i=0; i<MAX_MATERIAL_SLOT; ++i )
		{
			// Child names are one-based: slot 0 binds Item1 and Label_ItemName1, and slot 3 binds
			// Item4 and Label_ItemName4.
			BindControl(m_tfMaterialList, ref m_tfItem[i], MelreLix.StringBuilder.StringFormat("Item{0}",i+1));
			BindControl(m_tfItem[i], ref m_spMaterialIcon[i], "Sprite_Item");
			m_strText = MelreLix.StringBuilder.StringFormat("Label_ItemName{0}",i+1);
			BindControl(m_tfItem[i], ref m_lbMaterialName[i], m_strText);
			BindControl(m_tfItem[i], ref m_lbMaterialNum[i], "Label_Num");
		}
		
		BindControl(m_tfDLG_MyProduce, ref m_tfBtn, "Btn");
		BindControl(m_tfBtn, ref m_btMakeState[(int)eMAKE_STATE.PRODUCE], "Btn_Produce");
		BindControl(m_tfBtn, ref m_btMakeState[(int)eMAKE_STATE.DEFULT], "Btn_Default");
		BindControl(m_tfBtn, ref m_btMakeState[(int)eMAKE_STATE.ENTER], "Btn_Enter");
		BindControl(m_tfBtn, ref m_btMakeState[(int)eMAKE_STATE.CANCEL], "Btn_Cancel");
		BindControl(m_tfBtn, ref m_btMakeState[(int)eMAKE_STATE.GET], "Btn_Get");
		#endregion


		#region GuildProduce	
		BindControl(ref m_tfDLG_GuildProduce, "DLG_GuildProduce");
		BindControl(m_tfDLG_GuildProduce, ref m_svGuildPeople, "ScrollView_GuildPeoples");
		BindControl(m_tfDLG_GuildProduce, ref m_cgGuildPeople, "Grid_GuildClan");
		#endregion


		#region GuildProduce
		BindControl(ref m_tfDLG_ProduceInventory, "DLG_ProduceInventory");
		// A category's button and toggle are bound from the same object name. The button raises
		// the click event, while SelectSortItem writes the toggle values.
		BindControl(m_tfDLG_ProduceInventory, ref m_btSortItem[(int)eSORT_ITEM.WEAPON], "Btn_Weapon");
		BindControl(m_tfDLG_ProduceInventory, ref m_tgSortItem[(int)eSORT_ITEM.WEAPON], "Btn_Weapon");
		
		BindControl(m_tfDLG_ProduceInventory, ref m_btSortItem[(int)eSORT_ITEM.DEFENSE], "Btn_Armour");
		BindControl(m_tfDLG_ProduceInventory, ref m_tgSortItem[(int)eSORT_ITEM.DEFENSE], "Btn_Armour");
		
		BindControl(m_tfDLG_ProduceInventory, ref m_btSortItem[(int)eSORT_ITEM.ACCESSORY], "Btn_Accessory");
		BindControl(m_tfDLG_ProduceInventory, ref m_tgSortItem[(int)eSORT_ITEM.ACCESSORY], "Btn_Accessory");
		
		BindControl(m_tfDLG_ProduceInventory, ref m_svSortItem[(int)eSORT_ITEM.WEAPON], "Inventory_Weapon");
		// The grid is looked up under the scroll view bound on the line above, so each scroll view
		// must be bound before its grid.
		BindControl(m_svSortItem[(int)eSORT_ITEM.WEAPON].transform, ref m_cgSortItem[(int)eSORT_ITEM.WEAPON], "Item_WindowNormal");
		
		BindControl(m_tfDLG_ProduceInventory, ref m_svSortItem[(int)eSORT_ITEM.DEFENSE], "Inventory_Armour");
		BindControl(m_svSortItem[(int)eSORT_ITEM.DEFENSE].transform, ref m_cgSortItem[(int)eSORT_ITEM.DEFENSE], "Item_WindowNormal");
		
		BindControl(m_tfDLG_ProduceInventory, ref m_svSortItem[(int)eSORT_ITEM.ACCESSORY], "Inventory_Accessory");
		BindControl(m_svSortItem[(int)eSORT_ITEM.ACCESSORY].transform, ref m_cgSortItem[(int)eSORT_ITEM.ACCESSORY], "Item_WindowNormal");

		BindControl(ref _btnHelpInfo, "Btn_HelpInfo");
		#endregion
	}

	public override void BindUIEvents()
	{
		#region MyProduce		
		BindEvent(m_btMakeState[(int)eMAKE_STATE.PRODUCE], OnClick_MakeItemProduce);
		BindEvent(m_btMakeState[(int)eMAKE_STATE.DEFULT], OnClick_MakeItemDefault);
		BindEvent(m_btMakeState[(int)eMAKE_STATE.ENTER], OnClick_MakeItemEnter);
		BindEvent(m_btMakeState[(int)eMAKE_STATE.CANCEL], OnClick_MakeItemCancel);
		BindEvent(m_btMakeState[(int)eMAKE_STATE.GET], OnClick_MakeItemGet);
		#endregion


		#region Inventory
		BindEvent(m_btSortItem[(int)eSORT_ITEM.WEAPON], OnClick_Weapon);
		BindEvent(m_btSortItem[(int)eSORT_ITEM.DEFENSE], OnClick_Defense);
		BindEvent(m_btSortItem[(int)eSORT_ITEM.ACCESSORY], OnClick_Accessory);
		
		
		BindEvent(_btnHelpInfo, BtnClick_HelpInfo);
		#endregion
	}
	public override void Init()
	{
		// Row prefabs for the guild list and the inventory grids, passed later to each grid's
		// Init.
		m_goGuildPeople = ResourceCache.LoadFromResources("Mobile/UI/Controls/Guild_People") as GameObject;
		m_goInvenItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/InventoryItem") as GameObject;
		
		for( int i=0; i<MAX_SORT_ITEM; ++i)
		{
			m_ListSortItem[i] = new List<object>();
			m_ListItem[i] = new List<Teldetec.COMMON.ITEM>();
		}
	}

	/// <summary>
	/// Re-enables every action button, since a request handler disables one while it waits for a
	/// reply. It also resets the recorded state so that Open's SetButtonMakeState call always
	/// applies its layout.
	/// </summary>
	void InitButton()
	{
		for( int i = 0; i < ((int)eMAKE_STATE.MAX); ++i )
		{
			m_btMakeState[i].isEnabled = true;
		}

		m_eMakeState = eMAKE_STATE.MAX;
	}

	public override void Open()
	{
		base.Open();
		InitButton();

		m_GuildMakeItemData = User.Instance.GuildInfo.GetGuildMakeItemData(User.Instance.UserID);
		UIFormManager.Instance.OpenNewTitle(TableText.Instance.GetTextByInterface("1898"), 
		                                    OnClick_Close, 
		                                    gameObject.name,
		                                    string.Empty, 
		                                    UIPanelTitle.eNotifyTransformePosition.eLeft);
		
		// button state
		eMAKE_STATE eMakeState = eMAKE_STATE.PRODUCE;
		// The starting button follows the saved data: no data, or a unique of zero or less, keeps
		// PRODUCE; an active target gives DEFULT; a workload that has reached the design's gives
		// GET. For example, a design workload of 500 with a saved 500 gives GET, and a saved 499
		// gives DEFULT.
		if (m_GuildMakeItemData != null && m_GuildMakeItemData.i32ItemUnique > 0 )
		{
			eMakeState = eMAKE_STATE.DEFULT;
			NrTableItem_Design Item_Design = TableItem_Design.Instance.GetItem_Design( m_GuildMakeItemData.i32ItemUnique );
			if( Item_Design != null )
			{
				if( m_GuildMakeItemData.i64WorkLoad >= Item_Design.i64WorkLoad )
				{
					eMakeState = eMAKE_STATE.GET;
				}
			}
		}
		
		// The guild list is rebuilt while its panel is active.
		m_tfDLG_GuildProduce.gameObject.SetActive(true);
		SetMakeItemInfoGuildMember();
		
		// The inventory panel is active only while its grids are rebuilt and is hidden again
		// afterwards, so the form opens on the guild list.
		m_tfDLG_ProduceInventory.gameObject.SetActive (true);

		// inventory 
		SetMakeItemInfo(m_GuildMakeItemData);
		RefreshItemList(eSORT_ITEM.MAX);

		m_tfDLG_ProduceInventory.gameObject.SetActive (false);
		
		SetButtonMakeState(eMakeState);

		// Clears any selection left from earlier. SetMakeItemInfo above has already drawn the
		// saved target, so only the selection fields reset here.
		InitMakeItemInfo();

		UIFormManager.Instance.CloseUIForm<UIGuild_Produce_Info>("Guild_Produce_Info");
	}
	
	void InitMakeItemInfo()
	{
		m_SelectInvenItem = null;
		m_MakeItemDesign = null;
		m_ItemDesign = null;
		m_bMakeItem = false;
	}
	
	/// <summary>
	/// Sorts the normal inventory into the three category lists by the design table's rank type,
	/// skipping items with no design row and logging any rank outside the three. With MAX every
	/// grid is rebuilt; with one category only that grid is, though all three lists are re-sorted
	/// either way.
	/// </summary>
	public void RefreshItemList(eSORT_ITEM eSortItem)
	{
		for( int i=0; i<MAX_SORT_ITEM; ++i )
		{
			m_ListItem[i].Clear();
		}
		
		Teldetec.COMMON.ITEM[] clItemList = User.Instance.ItemInventory.GetItemsByItemPosType(Teldetec.COMMON.eITEM_POSTYPE.INVEN_NORMAL);
		int iSize = clItemList.Length;
		NrTableItem_Design tbItem_Design = null;
		for( int i=0; i<iSize; ++i )
		{
			tbItem_Design = TableItem_Design.Instance.GetItem_Design( clItemList[i].i32ItemUnique );
			if( tbItem_Design == null )
				continue;

			if( tbItem_Design.eItemRankType == Teldetec.COMMON.eITEM_RANK_TYPE.WEAPON)
			{
				m_ListItem[(int)eSORT_ITEM.WEAPON].Add(clItemList[i]);
			}
			else if( tbItem_Design.eItemRankType == Teldetec.COMMON.eITEM_RANK_TYPE.ACCESSORY)
			{
				m_ListItem[(int)eSORT_ITEM.ACCESSORY].Add(clItemList[i]);				
			}
			else if( tbItem_Design.eItemRankType == Teldetec.COMMON.eITEM_RANK_TYPE.DEFENSE)
			{
				m_ListItem[(int)eSORT_ITEM.DEFENSE].Add(clItemList[i]);
			}
			else
			{
				Debug.LogError( MelreLix.StringBuilder.StringFormat("RefreshItemList {0}:{1}", tbItem_Design.i32ItemUnique, tbItem_Design.eItemRankType));
			}
		}

		if( eSortItem == eSORT_ITEM.MAX )
		{
			for( int i=0; i<MAX_SORT_ITEM; ++i )
			{
				SortItem( m_svSortItem[i], m_cgSortItem[i], m_ListSortItem[i], m_ListItem[i] );
			}
		}
		else
		{
			for( int i=0; i<MAX_SORT_ITEM; ++i )
			{
				if( (int)eSortItem == i )
				{
					SortItem( m_svSortItem[i], m_cgSortItem[i], m_ListSortItem[i], m_ListItem[i] );
				}
			}
		}
	}
	
	#region MyMakeItemState
	/// <summary>
	/// Swaps the guild list for the inventory on the weapon tab and replaces the title. The
	/// personal panel keeps the DEFULT button until a cell is chosen.
	/// </summary>
	void OnClick_MakeItemProduce()
	{
		// 제작 시작
		m_tfDLG_GuildProduce.gameObject.SetActive(false);
		
		m_tfDLG_ProduceInventory.gameObject.SetActive(true);
		
		SelectSortItem(eSORT_ITEM.WEAPON);
		SetButtonMakeState(eMAKE_STATE.DEFULT);			

		UIFormManager.Instance.OpenNewTitle(TableText.Instance.GetTextByInterface("1906"), 
		                                    OnClick_Close, 
		                                    gameObject.name,
		                                    string.Empty, 
		                                    UIPanelTitle.eNotifyTransformePosition.eLeft);
	}
	
	void OnClick_MakeItemDefault()
	{
	}
	
	/// <summary>
	/// Needs a fully stocked selection. SelectMakeItem sets m_ItemDesign only when every material
	/// suffices, and while m_bMakeItem is false a notice is shown instead. ENTER is disabled only
	/// once the request is sent and ResultMakeItemStart turns it back on, so it cannot be pressed
	/// again while a reply is pending.
	/// </summary>
	void OnClick_MakeItemEnter()
	{ 
		if( m_ItemDesign == null )
		{
			Debug.LogError("OnClick_MakeItemEnter m_ItemDesign == null;");
			return;
		}
		if( m_bMakeItem == false )
		{
			UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("156"), 2.5f, 0);
			return;
		}
		if( User.Instance.Send_GS_GUILD_MAKE_ITEM_START_REQ(m_ItemDesign) )
		{
			m_btMakeState[(int)eMAKE_STATE.ENTER].isEnabled = false;
		}
		
	}
	
	/// <summary>
	/// Needs saved production data, yet passes a fixed 0 rather than any field from it. As with
	/// ENTER, the button stays disabled until ResultMakeItemCancel runs.
	/// </summary>
	void OnClick_MakeItemCancel()
	{
		if( m_GuildMakeItemData == null )
		{
			Debug.LogError("OnClick_MakeItemCancel m_GuildMakeItemData == null");
			return;
		}
		
		if( User.Instance.Send_GS_GUILD_MAKE_ITEM_CANCEL_REQ(0) )
		{
			m_btMakeState[(int)eMAKE_STATE.CANCEL].isEnabled = false;
		}
	}
	
	/// <summary>
	/// The collect request names the saved slot index and item unique. GET is re-enabled by
	/// ResultMyMakeItemComplete.
	/// </summary>
	void OnClick_MakeItemGet()
	{ 
		if( m_GuildMakeItemData == null )
		{
			Debug.LogError("OnClick_MakeItemGet m_GuildMakeItemData == null");
			return;
		}

		if( User.Instance.Send_GS_GUILD_MAKE_ITEM_COMPLETE_REQ(m_GuildMakeItemData.bySlotIndex, m_GuildMakeItemData.i32ItemUnique) )
		{
			m_btMakeState[(int)eMAKE_STATE.GET].isEnabled = false;
		}
	}
	#endregion

	#region Invenotry
	void OnClick_Weapon()
	{
		SelectSortItem(eSORT_ITEM.WEAPON);
	}
	
	void OnClick_Defense()
	{
		SelectSortItem(eSORT_ITEM.DEFENSE);
	}
	
	void OnClick_Accessory()
	{
		SelectSortItem(eSORT_ITEM.ACCESSORY);
	}
	
	/// <summary>
	/// Ignores empty cells (unique 0) and clicks on the already selected item, matched by item ID.
	/// Otherwise it moves the highlight, loads the target's materials and shows the ENTER button.
	/// </summary>
	void OnClick_InvenItem( UIInventory_Item _InvenItem )
	{
		if( _InvenItem.ItemUnique == 0 )
			return;
		
		if( m_SelectInvenItem != null )
		{
			if( m_SelectInvenItem.Item.i64ItemID == _InvenItem.Item.i64ItemID )
			 return;

			m_SelectInvenItem.SetSelect(false);
		}
		
		m_SelectInvenItem = _InvenItem;
		_InvenItem.SetSelect(true);
		
		
		SelectMakeItem(m_SelectInvenItem.Item);
		SetButtonMakeState(eMAKE_STATE.ENTER);

	}

	/// <summary>
	/// Shows only the chosen category's scroll view, rebuilds its grid from the current list and
	/// sets the toggles to match. Any earlier selection is dropped and the personal panel cleared,
	/// because the selected cell belonged to a grid that has just been rebuilt or hidden.
	/// </summary>
	public void SelectSortItem(eSORT_ITEM eSortItem)
	{
		for( int i=0; i<MAX_SORT_ITEM; ++i )
		{
			if( i == (int)eSortItem )
			{
				m_svSortItem[i].gameObject.SetActive(true);
				SortItem( m_svSortItem[i], m_cgSortItem[i], m_ListSortItem[i], m_ListItem[i] );
				m_tgSortItem[i].value = true;
			}
			else
			{
				m_svSortItem[i].gameObject.SetActive(false); 
				m_tgSortItem[i].value = false;
			}
		}
		
		if( m_SelectInvenItem != null )
		{
			m_SelectInvenItem.SetSelect(false);
			m_SelectInvenItem = null;

			InitMakeItemInfo();
			SetMakeItemInfo(null);
		}		
		
		switch(eSortItem)
		{
		case eSORT_ITEM.WEAPON:
			break;
		case eSORT_ITEM.DEFENSE:
			break;
		case eSORT_ITEM.ACCESSORY:
			break;
		}
	}

	/// <summary>
	/// Rebuilds one grid. The old rows are removed using the row list's count before that list is
	/// cleared. Each item is then wrapped in a cell record whose click goes to OnClick_InvenItem,
	/// and the grid is re-initialised on the emptied list and given the new rows. A null grid skips
	/// the grid work, but the scroll view is still reset to its start.
	/// </summary>
	void SortItem( UIScrollViewEx _sv, ScrollGrid.CustomGrid _cg, List<object> _List, List<Teldetec.COMMON.ITEM> _ListItem )
	{
		if( _cg != null )
		{
			_cg.RemoveRange( 0, _List.Count );
		}

		List<object> ListItem = new List<object>();
		_List.Clear();
		for( int i = 0; i < _ListItem.Count; ++i )
		{
			UIInventory_Item.InventoryItemInfo clInvenItem = new UIInventory_Item.InventoryItemInfo();
			clInvenItem.clItem.AddItem(_ListItem[i]);
			
			clInvenItem.OnClick = OnClick_InvenItem;
			clInvenItem.bIsNotEquip = false;
			clInvenItem.bIsEquipItem = false;
			ListItem.Add(clInvenItem);
		}
		if( _cg != null )
		{
			_cg.Init( _List, m_goInvenItem );
			_cg.InsertRange( 0, ListItem );
			_cg.CenterOnTarget(0, true);
		}

		_sv.ResetPosition();
	}
	#endregion
	/// <summary>
	/// With an item, shows its info and each material slot as held / needed, then sets m_bMakeItem
	/// and the ENTER button from whether every used slot is covered. Example: needing 5 and holding
	/// 3 shows 3 / 5 in the shortage colour and disables ENTER; needing 5 and holding 7 shows 7 /
	/// 5. Slots whose unique or count is zero or less stay on the empty sprite and do not count
	/// against the flag. A null item clears the panel.
	/// </summary>
	public void SelectMakeItem(Teldetec.COMMON.ITEM _Item)
	{
		if ( _Item != null )
		{
			m_MakeItemDesign = TableItem_Design.Instance.GetItem_Design(_Item.i32ItemUnique);
			if ( m_MakeItemDesign == null )
			{
				Debug.LogError("SelectMakeItem NrTableItem_Design == null ItemUnqiue :" + _Item.i32ItemUnique );
				return;
			}
			Teldetec.COMMON.ITEM_INFO item_Info = ItemManager.Instance.GetItemInfo(_Item.i32ItemUnique);
			if( item_Info == null )
			{
				// Returning here leaves m_bMakeItem and m_ItemDesign as they were.
				return;
			}

			m_UIAcquirableItem.SetData(item_Info);
			m_lbMakeItemName.text = item_Info.strName;
			m_lbMakeItemExplain.text = item_Info.strExplain;			

			// 재료 보여주기
			long Num = 0;
			// Starts true, and any short slot below turns it false.
			m_bMakeItem = true;
			for( int i=0; i<MAX_MATERIAL_SLOT; ++i )
			{
				m_spMaterialIcon[i].spriteName = "Win_T_Empty";
				m_lbMaterialName[i].text = string.Empty;
				m_lbMaterialNum[i].text = string.Empty;

				if( m_MakeItemDesign._MaterialItem[i].i32ItemUnique <= 0 || m_MakeItemDesign._MaterialItem[i].i64ItemNum <= 0 )
					continue;

				item_Info = ItemManager.Instance.GetItemInfo(m_MakeItemDesign._MaterialItem[i].i32ItemUnique);
				if( item_Info == null )
					continue;

				m_spMaterialIcon[i].spriteName = item_Info.strIconFile;
				m_lbMaterialName[i].text = item_Info.strName;
				Num = User.Instance.ItemInventory.GetItemNumByItemTypeItemUnique(Teldetec.COMMON.eITEM_POSTYPE.INVEN_NORMAL, m_MakeItemDesign._MaterialItem[i].i32ItemUnique );
				if( m_MakeItemDesign._MaterialItem[i].i64ItemNum <= Num )
				{
					m_lbMaterialNum[i].text = MelreLix.StringBuilder.StringFormat("{0} / {1}", Num, 
					                                                              m_MakeItemDesign._MaterialItem[i].i64ItemNum);
				}
				else
				{
					m_lbMaterialNum[i].text = MelreLix.StringBuilder.StringFormat("[ff381d]{0} / {1}", Num, 
					                                                              m_MakeItemDesign._MaterialItem[i].i64ItemNum);
					m_bMakeItem = false;
				}
			}
			if( m_bMakeItem == false )
			{
				m_btMakeState[(int)eMAKE_STATE.ENTER].isEnabled = false;				
			}
			else
			{
				m_btMakeState[(int)eMAKE_STATE.ENTER].isEnabled = true;
				// Stored only when all materials are held, so OnClick_MakeItemEnter sees null if
				// no complete selection has been made since the last reset.
				m_ItemDesign = _Item;
			}
		}
		else
		{
			m_UIAcquirableItem.Initialize();
			m_lbMakeItemName.text = string.Empty;
			m_lbMakeItemExplain.text = string.Empty;

			for( int i=0; i<MAX_MATERIAL_SLOT; ++i )
			{
				m_spMaterialIcon[i].spriteName = string.Empty;
				m_lbMaterialName[i].text = string.Empty;
				m_lbMaterialNum[i].text = string.Empty;
			}
		}

	}
	
	#region SetMakeItemInfo
    /// <summary>
    /// Draws the saved production target. With none (null, or a unique of zero or less) the panel
    /// is cleared and the material slots shown. Otherwise the target's info and a progress bar
    /// replace the slots.
    /// </summary>
    public void SetMakeItemInfo(cl_GuildMakeItemData _GuildMakeItemData )
    {
        if (_GuildMakeItemData == null || _GuildMakeItemData.i32ItemUnique <= 0 )
        {
			m_UIAcquirableItem.Initialize();
			m_lbMakeItemName.text = string.Empty;
			m_lbMakeItemExplain.text = string.Empty;
			
			for( int i=0; i<MAX_MATERIAL_SLOT; ++i )
			{
				m_spMaterialIcon[i].spriteName = string.Empty;
				m_lbMaterialName[i].text = string.Empty;
				m_lbMaterialNum[i].text = string.Empty;
			}
		
			m_tfMaterialList.gameObject.SetActive(true);
			m_tfMakeItemProgress.gameObject.SetActive(false);
        }
        else
        {
            NrTableItem_Design Item_Design = TableItem_Design.Instance.GetItem_Design(_GuildMakeItemData.i32ItemUnique);
            if (Item_Design == null)
            {
                Debug.LogError("SetMakeItem NrTableItem_Design == null ItemUnqiue :" + _GuildMakeItemData.i32ItemUnique);
                return;
            }

			Teldetec.COMMON.ITEM_INFO item_Info = ItemManager.Instance.GetItemInfo(_GuildMakeItemData.i32ItemUnique);

			m_UIAcquirableItem.SetData(item_Info);
			m_lbMakeItemName.text = item_Info.strName;
			m_lbMakeItemExplain.text = item_Info.strExplain;

			m_tfMaterialList.gameObject.SetActive(false);
			m_tfMakeItemProgress.gameObject.SetActive(true);
			
			// progress
			long i64WorkLoad = Item_Design.i64WorkLoad;
			double dPercent = 0.0;
			// A reached workload shows 100% and a full bar. A positive workload shows a
			// two-decimal percent, and zero or less shows the raw value with an empty bar.
			if(_GuildMakeItemData.i64WorkLoad >= i64WorkLoad)
			{
				m_lbMakeItemPercent.text = MelreLix.StringBuilder.StringFormat("{0}%",100);
				m_spMakeItemProgress.fillAmount = 1.0f;
			}
			else if ( _GuildMakeItemData.i64WorkLoad > 0 )				
			{
				dPercent = (double)_GuildMakeItemData.i64WorkLoad / (double)i64WorkLoad;
				dPercent *= 100;
				// Takes 0.0049 off before two-decimal formatting so the label does not round up.
				// For 99999 of 100000, 99.999 less 0.0049 is 99.9941, shown as 99.99 rather than
				// 100.00; 1 of 3 gives 33.3284, shown as 33.33.
				dPercent -= 0.0049f;
				m_lbMakeItemPercent.text = MelreLix.StringBuilder.StringFormat("{0}%", dPercent.ToString("#0.00") );
				// The bar uses the unadjusted ratio, from 0 to 1.
				m_spMakeItemProgress.fillAmount = (float)((double)_GuildMakeItemData.i64WorkLoad / (double)i64WorkLoad);
			}
			else
			{
					m_lbMakeItemPercent.text = MelreLix.StringBuilder.StringFormat("{0}%",_GuildMakeItemData.i64WorkLoad);
					m_spMakeItemProgress.fillAmount = 0;
			}
			// Raw counts, for example 250 / 500.
			m_lbMakeItemProgress.text = MelreLix.StringBuilder.StringFormat("{0} / {1}", _GuildMakeItemData.i64WorkLoad, i64WorkLoad);
		}
	}

	/// <summary>
	/// Lists each guild production slot, over indexes 0 to 29, that has a target with a design row
	/// and has not yet reached its workload. Kept rows are numbered from 1 in index order: with
	/// slots 0 and 2 in progress and slot 1 finished, they get 1 and 2.
	/// </summary>
	public void SetMakeItemInfoGuildMember()
	{
		// 지부 인원 List 가져오기 
		// 삭제
		if( m_cgGuildPeople != null )
		{
			// Uses the count from the last fill, so it must run before the clear below.
			m_cgGuildPeople.RemoveRange( 0, m_ListGuildPeople.Count );
		}
		
		List<object> ListGuildPeople = new List<object>();
		m_ListGuildPeople.Clear();
		cl_GuildMakeItemData      GuildMakeItemData = null;
		NrTableItem_Design		Item_Design = null;
		int Order = 1;

		for( int i=0; i<MAX_GUILD_MAKE_ITEM; ++i )
		{
			GuildMakeItemData = User.Instance.GuildInfo.GetGuildMakeItemDataByIndex(i);
			if( GuildMakeItemData == null )
				continue;
			if( GuildMakeItemData.i32ItemUnique <= 0)
				continue;

			Item_Design = TableItem_Design.Instance.GetItem_Design(GuildMakeItemData.i32ItemUnique);
			if( Item_Design == null )
				continue;	
			if( GuildMakeItemData.i64WorkLoad >= Item_Design.i64WorkLoad )
				continue;
			
			UIGuild_People.clGuild_People clGuildPeople = new UIGuild_People.clGuild_People();
			clGuildPeople._GuildMakeItemData = GuildMakeItemData;
			clGuildPeople.i32Order= Order;
			ListGuildPeople.Add(clGuildPeople);
			++Order;
		}
		if( m_cgGuildPeople != null )
		{
			m_cgGuildPeople.Init(m_ListGuildPeople, m_goGuildPeople);
			m_cgGuildPeople.InsertRange(0, ListGuildPeople);
			m_cgGuildPeople.CenterOnTarget(0, true);
		}
		m_svGuildPeople.ResetPosition();
    }
	#endregion	

	/// <summary>
	/// Shows only the button for the given state and hides the others. A repeat of the recorded
	/// state returns at once, which is why InitButton resets it to MAX.
	/// </summary>
	public void SetButtonMakeState( eMAKE_STATE eMakeState )
	{  
		if( m_eMakeState == eMakeState )
			return;

		m_eMakeState = eMakeState;
		for( int i = 0; i < ((int)eMAKE_STATE.MAX); ++i )
		{
			if( i == (int)m_eMakeState )
			{
				m_btMakeState[i].gameObject.SetActive(true);
			}
			else
			{
				m_btMakeState[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Back handler for both the title and CallbackClose. While the item-making cutscene form is
	/// visible, the close is cancelled by setting Closing false and turning the title's back-click
	/// off. If the inventory panel is up, this steps back to the guild list and the PRODUCE button
	/// and re-registers the form as a popup instead of closing. Otherwise the form closes and the
	/// guild camp form's buttons are turned back on.
	/// </summary>
	public void OnClick_Close()
	{
		// npc cutscene check
		UICutScene_ItemMake form = UIFormManager.Instance.FindUIForm<UICutScene_ItemMake>( "Lobby_Direct_ItemMake" );
		if( form != null && form.Visible == true )
		{
			UIPanelTitle panelTitle =  UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
			if( panelTitle != null )
			{
				panelTitle.BackClick = false;
			}
			Closing = false;
			return;
		}
		
		// The title steps back in both branches below.
		UIFormManager.Instance.MoveBackTitle();
		
		if (m_tfDLG_ProduceInventory.gameObject.activeSelf)
		{
			if (m_SelectInvenItem != null)
			{
				m_SelectInvenItem.SetSelect(false);
			}
			
			InitMakeItemInfo();
			SetMakeItemInfo(null);
			SetButtonMakeState(eMAKE_STATE.PRODUCE);

			m_tfDLG_GuildProduce.gameObject.SetActive(true);
			m_tfDLG_ProduceInventory.gameObject.SetActive(false);
			
			UIFormManager.Instance.AddUIPopupList(this, true);
		}
		else
		{			
			Close();
			
			// close indoor guildcamp
			UIIndoorGuildCamp form_indoor_guildCamp = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
			if( form_indoor_guildCamp != null )
			{
				form_indoor_guildCamp.SetButtonActive(true);
			}

			User.Instance.ShowGuildProduceInfo();
			User.Instance.ShowQuestComplete();
		}
		User.Instance.ShowGuildProduceInfo();
	}
	
	public override void CallbackClose()
	{
		OnClick_Close();
	}
	
	// net
	public void ResultMakeItemStart( eRESULT eResult, cl_GuildMakeItemData _GuildMakeItemData )
	{
		// Re-enabled whatever the result, pairing with the disable in OnClick_MakeItemEnter.
		m_btMakeState[(int)eMAKE_STATE.ENTER].isEnabled = true;
		// On success the inventory panel is still up, so OnClick_Close first returns to the guild
		// list. The lines after it then draw the new target's progress, rebuild all category lists
		// and refresh the guild list.
		if( eResult == eRESULT.R_OK )
		{
			// 성공
			OnClick_Close();
			InitMakeItemInfo();
			SetMakeItemInfo(_GuildMakeItemData);
			SetButtonMakeState(eMAKE_STATE.DEFULT);
			RefreshItemList(eSORT_ITEM.MAX);

			m_tfDLG_GuildProduce.gameObject.SetActive(true);
			SetMakeItemInfoGuildMember();
		}
	}
	public void ResultMakeItemCancel( eRESULT eResult)
	{
		// Re-enabled whatever the result. On success the saved target is gone, so the panel is
		// cleared and PRODUCE shown.
		m_btMakeState[(int)eMAKE_STATE.CANCEL].isEnabled = true;
		if( eResult == eRESULT.R_OK )
		{
			InitMakeItemInfo();
			SetMakeItemInfo(null);
			SetButtonMakeState( eMAKE_STATE.PRODUCE );
		}
	}
	
	public void ResultMyMakeItemComplete( eRESULT eResult)
	{
		// Re-enabled whatever the result. On success the panel resets to PRODUCE and the guild
		// list is rebuilt.
		m_btMakeState[(int)eMAKE_STATE.GET].isEnabled = true;
		if( eResult == eRESULT.R_OK )
		{	// 제작이 완료된 아이템 
			InitMakeItemInfo();
			SetMakeItemInfo(null);
			SetButtonMakeState( eMAKE_STATE.PRODUCE );
			SetMakeItemInfoGuildMember();
		}
	}	

	/// <summary>
	/// Only the guild list changes when another member's item completes.
	/// </summary>
	public void ResultMemberMakeItemComplete( eRESULT eResult)
	{
		if( eResult == eRESULT.R_OK )
		{
			
			SetMakeItemInfoGuildMember();
		}
	}

	/// <summary>
	/// activeSelf reads the panel's own flag, not whether its parents are active.
	/// </summary>
	public bool IsProduceInventoryActive()
	{
		if (m_tfDLG_ProduceInventory.gameObject.activeSelf )
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Opens the help form under the named root and passes it a fixed help entry number.
	/// </summary>
	void BtnClick_HelpInfo()
	{
		UIHelpInfo form_help_info = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
		
		if( form_help_info != null )
		{
			form_help_info.OpenHelpInfo(303, false);
		}
	}
}
