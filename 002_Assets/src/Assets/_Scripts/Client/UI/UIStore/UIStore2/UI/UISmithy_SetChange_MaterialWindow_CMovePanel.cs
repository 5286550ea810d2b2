/*
 * Runs the material picker that sits next to the set-change panel. SetMaterialItemList rebuilds a
 * grid of the user's material items that carry a given item-attribute bit, leaving out the clicked
 * item, and sorts them with the inventory's sort. Clicking a cell checks with the owning
 * UISmithy_SetChange form that it is the needed material and rejects items with state attribute 2.
 * It then toggles a single selection. The selected item ID, or 0 after a deselect, goes to the
 * OnChangeMaterial delegate.
 */
using System;
using foundation;
using UnityEngine;
using Teldetec.Memory;
using MelreLix;
using ScrollGrid;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.COMMON;
using PROTOCOL;
using System.Collections.Generic;


public class UISmithy_SetChange_MaterialWindow_CMovePanel : CMovePanel
{
	private bool _isInit = false;


	private UIScrollViewEx _svMaterialItem = null;
	private CustomGrid _cgMaterialItem = null;

	/// <summary>
	/// Taken from the form in _init; the click handler asks it whether a clicked item is the
	/// required material.
	/// </summary>
	private UISmithy_SetChange _uiSmithySetChange = null;

	private GameObject _objHeroItem = null;
	/// <summary>
	/// Backing list handed to the grid's Init; the grid is cleared by its count before each
	/// rebuild.
	/// </summary>
	private List<object> _listHeroInfo = new List<object>();

	public DelegateMaterialItemChange OnChangeMaterial
	{
		set
		{
			_onChangeMaterial = value;
		}
	}
	/// <summary>
	/// Set only through OnChangeMaterial; it receives the new selection's item ID after every
	/// accepted click.
	/// </summary>
	private DelegateMaterialItemChange _onChangeMaterial = null;

	private UIInventory_Item _uiInventoryItem_SelectedMaterial = null;
	private long _i64ItemID_SelectedMaterial = 0;

	/// <summary>
	/// Has no guard against repeated calls, so each call binds again and reloads the cell prefab.
	/// </summary>
	public void Init(UIForm form)
	{
		_bindUIControls(form);
		_bindUIEvents(form);
		_init(form);
	}
	
	
	private void _init(UIForm form)
	{
		_vBasePos = _trMovePanel.localPosition;
		_vTargerPos = _trMovePanel.localPosition;
		
		_objHeroItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/InventoryItem") as GameObject;
		
		_uiSmithySetChange = form as UISmithy_SetChange;
	}
	
	private void _bindUIControls(UIForm form)
	{
		form.BindControl(ref _trMovePanel, "DLG_Inven");
		
		form.BindControl(_trMovePanel, ref _svMaterialItem, "Scroll View_Material");
		form.BindControl(_trMovePanel, ref _cgMaterialItem, "Grid_InventoryMaterial");
	}
	
	private void _bindUIEvents(UIForm form)
	{
	}
	
	public void Initialize()
	{
	}
	
	
	/// <summary>
	/// Clears the remembered selection and unhighlights the previously selected cell before the
	/// list is rebuilt.
	/// </summary>
	private void _initialize()
	{
		_i64ItemID_SelectedMaterial = 0;
		
		if (_uiInventoryItem_SelectedMaterial != null)
		{
			_uiInventoryItem_SelectedMaterial.SetSelect(false);
		}
	}
	
	/** @Desc: 주어진 unique의 아이템이 _listHeroInfo에서 몇번 째 것인지 조사
	*  @param[in] itemunique : 찾을 아이템의 unique
	*  @param[out] index   :  아이템의 index
	*/
	public int GetMaterialItemIndex(int itemunique)
	{
		int index = -1;
		for (int i = 0; i < _listHeroInfo.Count; i++)
		{
			if (_listHeroInfo[i] == null)
				continue;
			
			UIInventory_Item.InventoryItemInfo heroInfo = (UIInventory_Item.InventoryItemInfo)_listHeroInfo[i];
			
			if (heroInfo.clItem.i32ItemUnique == itemunique)
			{
				index = i;
				break;
			}
		}
		
		return index;
	}
	
	
	
	/// <summary>
	/// The grid is cleared before the source item is looked up, so an unknown clickItem leaves an
	/// empty list.
	/// </summary>
	public void SetMaterialItemList(ITEM clickItem)
	{
		_initialize();
		
		_svMaterialItem.gameObject.SetActive(true);
		_cgMaterialItem.gameObject.SetActive(true);
		if (_cgMaterialItem != null)
			_cgMaterialItem.RemoveRange(0, _listHeroInfo.Count);
		
		List<object> _itemInfo = new List<object>();
		List<ITEM> _materials = new List<ITEM>();
	
		Teldetec.COMMON.ITEM_INFO _itemInfo_Src = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clickItem.i32ItemUnique);		
		if (_itemInfo_Src == null)
		{
			return;
		}

		ITEM[] _items = User.Instance.ItemInventory.GetItemsByItemType(eItem_Type.MATERIAL);
		ITEM_INFO _itemInfo_Material = null;
		if (_items != null)
		{
			for (int i = 0; i < _items.Length; i++)
			{
				if (_items[i] == null)
						continue;
			
				_itemInfo_Material = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_items[i].i32ItemUnique);
				if (_itemInfo_Material == null)
					continue;
			
				// Keeps only materials whose item info has this attribute bit; the clicked item
				// itself is skipped by ID.
				if (_itemInfo_Material.IsItemAtb(1099511627776L) == false)
					continue;
			
				if (clickItem != null)
				{
					if (clickItem.i64ItemID == _items[i].i64ItemID)
						continue;
				}
				
				_materials.Add(_items[i]);
			}
		}
		
		User.Instance.ItemInventory.SetSortInventory(_materials);
		
		for (int i = 0; i < _materials.Count; i++)
		{
			UIInventory_Item.InventoryItemInfo info = new UIInventory_Item.InventoryItemInfo();
			info.clItem.AddItem(_materials[i]);
			info.bIsNotEquip = false;
			info.bIsEquipItem = false;
			// Every entry is marked as a non-equipped material and routes clicks to
			// _onClick_MaterialItem.
			info.bIsStrengthMaterial = true;
			
			info.OnClick = _onClick_MaterialItem;
			
			_itemInfo.Add(info);
		}
		
		// This request is sent on every rebuild, before the grid is refilled.
		User.Instance.Send_GS_ITEM_STATEATB_DEL_NEW_REQ(eITEM_POSTYPE.INVEN_NORMAL, Teldetec.COMMON.eItem_Type.ENCHANT_VALUE);
		
		if (_cgMaterialItem != null)
		{
			_cgMaterialItem.Init(_listHeroInfo, _objHeroItem);
			_cgMaterialItem.InsertRange(0, _itemInfo);
			_cgMaterialItem.CenterOnTarget(0, true);
		}
	}
	
	/// <summary>
	/// Clicking the selected cell again clears it and reports 0. Clicking another cell moves the
	/// highlight and reports the new ID. A rejected click leaves the selection unchanged and sends
	/// no report.
	/// </summary>
	public void _onClick_MaterialItem(UIInventory_Item uiInventoryItem)
	{
		if (uiInventoryItem.Item == null || uiInventoryItem.Item.i32ItemUnique <= 0)
			return;

		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		if (_uiSmithySetChange.IsMaterialItem(uiInventoryItem.Item.i32ItemUnique) == false)
		{
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("282"),2.5f,0);

			return;
		}
		
		if (uiInventoryItem.Item.IsStateAtb(2L) == true)
		{
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("196"),2.5f,0);

			return;
		}

		
		if (_i64ItemID_SelectedMaterial == uiInventoryItem.ItemID)
		{
			_i64ItemID_SelectedMaterial = 0;
			uiInventoryItem.SetSelect(false);
			_uiInventoryItem_SelectedMaterial = null;
		}
		else
		{
			_i64ItemID_SelectedMaterial = uiInventoryItem.ItemID;
			if (_uiInventoryItem_SelectedMaterial != null)
			{
				_uiInventoryItem_SelectedMaterial.SetSelect(false);
			}
			
			uiInventoryItem.SetSelect(true);
			_uiInventoryItem_SelectedMaterial = uiInventoryItem;
		}
		
		if (_onChangeMaterial != null)
		{
			_onChangeMaterial(_i64ItemID_SelectedMaterial);
		}
	}

	
	
	public delegate void DelegateMaterialItemChange(long i64ItemID);
}
