/*
 * Drives the smithy panel that changes an equipment item's set type. An item is chosen from the
 * inventory or from a hero through SetSelectItem or OnClick_Hero. That choice looks up the
 * set-change table row for the item's grade, which gives the material item needed, its count and
 * its gold cost. It also fills a grid with the other set types in the item's group.
 * SetMaterialItem then records the picked material stack, and _setOptionCost recomputes the
 * "have/need" display. _SetChange checks the material, table row, count, gold and send gate in
 * order before sending the change request with the base item's ID, position and hero ID.
 */
using System;
using System.Collections.Generic;
using Core.Memory;
using foundation;
using UnityEngine;
using Teldetec.Memory;
using MelreLix;
using ScrollGrid;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.COMMON;
using PROTOCOL;


public class UISmithy_SetChange_CMovePanel : CMovePanel
{
	/// <summary>
	/// Indexes the two slot arrays below: slot 0 shows the item being changed and slot 1 shows the
	/// material; MAX is the array length.
	/// </summary>
	public enum eItemSlot
	{
		BASE_ITEM,
		MATERIAL_ITEM,
		MAX,
	};

	private UILabel _lbItemName;
	private UILabel _lbMaterialName;
	private UILabel _lbMaterialCnt;
	private UISprite _spMaterialItem_BlockIcon;

	private UIButton _btnSetChange;

	private UILabel _lbMoney_Cost;
	private UILabel _lbMoney_User;


	// 효과 창
	private UILabel[] _arrLabelSetName = new UILabel[6];
	private UISprite[] _arrSpriteSet = new UISprite[6];


	private Transform _trChangeSet;
	
	
	private bool _isInit = false;

	/// <summary>
	/// Parent transforms bound by name in _bindUIControls; each gets one InventoryItem prefab
	/// instance stored in the matching _uiInventoryItem entry.
	/// </summary>
	private Transform[] _trInventoryItem = new Transform[(int)(eItemSlot.MAX)];
	private UIInventory_Item[] _uiInventoryItem = new UIInventory_Item[(int)(eItemSlot.MAX)];

	/// <summary>
	/// Curr is refreshed from the user's count of the required material in _setOptionCost, and Need
	/// comes from the set-change table row; _SetChange refuses when Curr &lt; Need.
	/// </summary>
	private long _i64MaterialNum_Curr = 0;
	private long _i64MaterialNum_Need = 0;

	// 가공시 사용되는 총 비용
	private long _i64Money_Cost = 0;


	/// <summary>
	/// Both are reused instances: AddItem copies a selection into them and Init clears them, so
	/// callers never replace these references.
	/// </summary>
	private ITEM _clItem_BaseItem = new ITEM();
	private ITEM _clItem_Material = new ITEM();
	

	public ITEM GetSelectedItem
	{
		get
		{
			return _clItem_BaseItem;
		}
	}

	/// <summary>
	/// Unique ID of the material the current base item needs; 0 until an item with a valid
	/// set-change row is selected, so IsMaterialItem then only matches 0.
	/// </summary>
	private int _i32ItemUnique_Material = 0;

	/// <summary>
	/// Stays 0 for items picked from the inventory and holds the hero's ID when picked through
	/// OnClick_Hero; it is sent in the request as is.
	/// </summary>
	private long _i64HeroID = 0;


	private CustomGrid _setTypeGrid = new CustomGrid();
	private List<object> _listSet = new List<object>();

	/// <summary>
	/// Prefab for each set-type cell of _setTypeGrid; _init loads it again after binding.
	/// </summary>
	private GameObject _setObj = ResourceCache.LoadFromResources("Mobile/UI/Controls/Item_Set_Change") as GameObject;



	/// <summary>
	/// Runs binding, event hookup and position setup once; later calls return at once because of
	/// _isInit.
	/// </summary>
	public void Init(UIForm form)
	{
		if (true == _isInit)
			return;
		
		_bindUIControls(form);
		_bindUIEvents(form);
		_init(form);

		_isInit = true;
	}


	private void _init(UIForm form)
	{
		// The panel's start position serves as both its base and its target position.
		_vBasePos = _trMovePanel.localPosition;
		_vTargerPos = _trMovePanel.localPosition;

		_setObj = ResourceCache.LoadFromResources("Mobile/UI/Controls/Item_Set_Change") as GameObject;
	}
	
	private void _bindUIControls(UIForm form)
	{
		form.BindControl(ref _trMovePanel, "DLG_Item_Set_Change");
		// Slot order here must match eItemSlot: "InventoryItem" is the base item and
		// "InventoryItem_2" is the material.
		form.BindControl(_trMovePanel, ref _trInventoryItem[0], "InventoryItem");
		form.BindControl(_trMovePanel, ref _trInventoryItem[1], "InventoryItem_2");
		for (int i = 0; i < _uiInventoryItem.Length; ++i)
		{
			GameObject objInventoryItem = MelreLix.ResourcesUtility.CreatePrefab("Mobile/UI/Controls/InventoryItem", false);
			objInventoryItem.layer = (int) TsLayer.EventUI;
			objInventoryItem.transform.parent = _trInventoryItem[i];
			objInventoryItem.transform.localPosition = Vector3.zero;
			objInventoryItem.transform.localScale = Vector3.one * 1.54f;
			objInventoryItem.transform.localRotation = Quaternion.AngleAxis(0, Vector3.up);
			_uiInventoryItem[i] = objInventoryItem.GetComponent<UIInventory_Item>();
		}
		form.BindControl(_trInventoryItem[0], ref _lbItemName, "Label_ItemName");
		form.BindControl(_trInventoryItem[1], ref _lbMaterialName, "Label_ItemName");
		form.BindControl(_trInventoryItem[1], ref _lbMaterialCnt, "Label_Num");
		form.BindControl(_trMovePanel, ref _spMaterialItem_BlockIcon, "Sprite_Item");
		form.BindControl(_trMovePanel, ref _btnSetChange, "Btn_Item_Set_Change_Start");
		form.BindControl(_trMovePanel, ref _lbMoney_Cost, "Label_Evolution_Gold");
		form.BindControl(_trMovePanel, ref _lbMoney_User, "Label_My_Gold");
		// The same "Grid_ItemSet" node is bound twice: as a Transform, so its children can be
		// scanned, and as the CustomGrid that creates those children.
		form.BindControl(_trMovePanel, ref _trChangeSet, "Grid_ItemSet");

		form.BindControl(_trMovePanel, ref _setTypeGrid, "Grid_ItemSet");

	}
	private void _bindUIEvents(UIForm form)
	{
		form.BindEvent(_btnSetChange, _SetChange);

	}
	
	/// <summary>
	/// Resets both slots and both ITEM copies. _initCost first reads the inventory count for the
	/// current material unique, but _initMaterialInfo then zeroes both counts, so the panel ends
	/// with counts 0, cost 0 and no material unique.
	/// </summary>
	public void Initialize()
	{
		for (int i = 0; i < (int)(eItemSlot.MAX); i++)
		{
			_uiInventoryItem[i].Initialize(eEQUIPITEM_POSTYPE.MAX);
		}

		_clItem_BaseItem.Init();
		_clItem_Material.Init();
		_i64HeroID = 0;

		_initCost();
		_initMaterialInfo();
		_initMaterialUnique();
	}
		
	private void _initCost()
	{
		long _i64MaterialItemNum = User.Instance.ItemInventory.GetItemNumByItemTypeItemUnique(eItem_Type.MATERIAL, (int)_i32ItemUnique_Material);

		_i64MaterialNum_Need = 0;
		_i64MaterialNum_Curr = _i64MaterialItemNum;

		_i64Money_Cost = 0;		

		_lbMoney_Cost.text = "0";
		_lbMoney_User.text = MelreLix.StringUtility.ConvertStringToMoney(User.Instance.Money());
	}


	private void _initMaterialInfo()
	{
		_i64MaterialNum_Curr = 0;
		_i64MaterialNum_Need = 0;
		
		_lbMaterialName.text = string.Empty;
	}

	private void _initMaterialUnique()
	{
		_i32ItemUnique_Material = 0;
	}


	/// <summary>
	/// Rebuilds the material count label from the user's current holdings. With need 3 and 5 held,
	/// a chosen material shows "3/3" and the slot's stack is set to 3. With 1 held, it shows
	/// "[ff0000]1/3". With no material chosen, it shows a white "0/3". If the base item has no item
	/// info, the cost and material display are reset instead.
	/// </summary>
	private void _setOptionCost()
	{	
		ITEM_INFO _item_Info = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
		if (null == _item_Info)
		{
			_initCost();
			_setMaterialInfo();
			return;
		}
		
		NrTableItem_Set_Change _itemSetChange = NrTSingleton<TableItem_Set_Change>.Instance.GetItem_Set_Change(_clItem_BaseItem.byItemGrade);
		if (null != _itemSetChange)
		{
			// 교체용구를 가지고 있는 갯수
			long _i64MaterialItemNum_Curr = User.Instance.GetItemNumByUnique(_itemSetChange.i32NeedItemUnique);
			_i64MaterialNum_Curr = _i64MaterialItemNum_Curr;

			// 재료템 박스 부분 갯수
			if (_i64MaterialNum_Curr >= _i64MaterialNum_Need)
			{
				if (null == _clItem_Material || _clItem_Material.i32ItemUnique <= 0)
				{
					_lbMaterialCnt.text = MelreLix.StringBuilder.StringFormat("[{0}]{1}/{2}", "ffffff", 0, _i64MaterialNum_Need);
				}
				else
				{
					_lbMaterialCnt.text = MelreLix.StringBuilder.StringFormat("{0}/{1}", _i64MaterialNum_Need, _i64MaterialNum_Need);
					_clItem_Material.i64ItemNum = _i64MaterialNum_Need;
					_uiInventoryItem[(int)eItemSlot.MATERIAL_ITEM].SetData(_clItem_Material, false, false, eEQUIPITEM_POSTYPE.MAX);
				}

			}
			else
			{
				if (null == _clItem_Material || _clItem_Material.i32ItemUnique <= 0)
				{
					_lbMaterialCnt.text = MelreLix.StringBuilder.StringFormat("[{0}]{1}/{2}", "ffffff", 0, _i64MaterialNum_Need);
				}
				else
				{
					_lbMaterialCnt.text = MelreLix.StringBuilder.StringFormat("[{0}]{1}/{2}", "ff0000", _i64MaterialNum_Curr, _i64MaterialNum_Need);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Each check that fails returns before anything is sent. A missing material or a short count
	/// shows a notice. Too little gold opens the gold store prompt. The gold check uses
	/// _i64Money_Cost from the last selection, and the count check uses the Curr value from the
	/// last _setOptionCost call.
	/// </summary>
	private void _SetChange()
	{
		if (null == _clItem_Material || _clItem_Material.i32ItemUnique <= 0)
		{
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("319"), 2.5f, 0);
			return;
		}

		ITEM_INFO _item_Info = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
		if (null == _item_Info)
		{
			return;
		}
		
		NrTableItem_Set_Change _itemSetChange = NrTSingleton<TableItem_Set_Change>.Instance.GetItem_Set_Change(_clItem_BaseItem.byItemGrade);
		if (null == _itemSetChange)
		{
			return;
		}
		
		if (_i64MaterialNum_Curr < _i64MaterialNum_Need)
		{
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("284"), 2.5f, 0);

			return;
		}

		
		if (_i64Money_Cost > User.Instance.Money())
		{
			
			User.Instance.OpenMessageBox_ForEnterShop(eSTORE_TAP.GOLD);
			return;
		}


		// IsSendPacket must return true for this packet ID before sending; SetSendPacket is called
		// with 1f after the send.
		if (User.Instance.IsSendPacket(ePACKET_ID.GS_ITEM_SET_CHANGE_REQ, true) == false)
		{
			return;
		}
		
		ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
		if (itemInfo == null)
		{
			return;
		}



		// The request comes from an object pool and is released back right after SendObject, so
		// nothing may keep a reference to _Req past this point.
		GS_ITEM_SET_CHANGE_REQ _Req = Core.Memory.ObjectPools.Acquire<GS_ITEM_SET_CHANGE_REQ>();
		{
			_Req.i64HeroID = _i64HeroID;
			_Req.i64ItemID = _clItem_BaseItem.i64ItemID;
			_Req.i16PosType = _clItem_BaseItem.i16PosType;
			_Req.i16ItemPos = _clItem_BaseItem.i16ItemPos;	
		}
	
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_SET_CHANGE_REQ, _Req);
		Core.Memory.ObjectPools.Release(_Req);
		User.Instance.SetSendPacket(ePACKET_ID.GS_ITEM_SET_CHANGE_REQ, 1f);

	}





	/** @brief 입력된 재료가 옵션 변경용인지 확인
	 *  @param[in] i32ItemUnique : 확인할 재료의 unique
	*/
	public bool IsMaterialItem(int i32ItemUnique)
	{
		if (_i32ItemUnique_Material == i32ItemUnique)
			return true;

		return false;
	}

	/** @brief 인벤토리에서 클릭했을 시 불림
	*/
	public void SetSelectItem(ITEM clItem)
	{
		if (null == clItem)
			return;
		
		if (clItem.i32ItemUnique <= 0 || clItem.i64ItemID <= 0)
			return;


		_i64HeroID = 0;

		_setSelectItem_byITEM(clItem);


	}


	/// <summary>
	/// Fills the set-type grid with every set type in the item's group except its own. Weapon
	/// through pants walk from 1 up to below AMULET, and ring through necklace walk from RING up to
	/// below MAX. For example, group 2 in the first range yields 1, 3, 4 and so on. The grid is
	/// cleared and refilled, and then its active children are labelled with the same skipped
	/// sequence. This relies on the grid having created one active child per entry, in order.
	/// Groups outside both ranges get an empty grid.
	/// </summary>
	private void _Check_Changable_Set(ITEM_INFO itemInfo)
	{
		List<object> arr = new List<object>();

		if (_setTypeGrid != null)
		{
			_setTypeGrid.RemoveRange(0, _listSet.Count);
		}
		if ((int) eSetType.WEAPON <= itemInfo.bySetGroup && itemInfo.bySetGroup <= (int) eSetType.PANTS)
		{
			for (int i = 1; i < (int) eSetType.AMULET; ++i)
			{
				if (itemInfo.bySetGroup == i)
				{
					continue;
				}

				UISmithy_SetChange_Grid.SetInfo set = new UISmithy_SetChange_Grid.SetInfo();
				set.eType = (eSetType) itemInfo.bySetGroup;
				arr.Add(set);
			}
		}
		else if ((int) eSetType.RING <= itemInfo.bySetGroup && itemInfo.bySetGroup <= (int) eSetType.NECKLACE)
		{
			for (int i = (int) eSetType.RING; i < (int) eSetType.MAX; ++i)
			{
				if (itemInfo.bySetGroup == i)
				{
					continue;
				}

				UISmithy_SetChange_Grid.SetInfo set = new UISmithy_SetChange_Grid.SetInfo();
				set.eType = (eSetType) itemInfo.bySetGroup;
				arr.Add(set);
			}
		}

		if (null != _setTypeGrid)
		{
			_setTypeGrid.Init(_listSet, _setObj);



			_setTypeGrid.InsertRange(0, arr);
			_setTypeGrid.CenterOnTarget(0, true);
		}



		// Only children active in the hierarchy are collected, so inactive cells left over from
		// the grid are not labelled.
		List<UISmithy_SetChange_Grid> arr_grid = new List<UISmithy_SetChange_Grid>();
		for (int i = 0; i < _trChangeSet.childCount; ++i)
		{
			UISmithy_SetChange_Grid component = _trChangeSet.GetChild(i).gameObject.GetComponent<UISmithy_SetChange_Grid>();
			if (component != null && component.gameObject.activeInHierarchy)
			{
				arr_grid.Add(component);
			}

		}

		// n counts only the types that are not skipped, so arr_grid[n] lines up with the n-th
		// entry inserted above.
		int n = 0;
		if ((int) eSetType.WEAPON <= itemInfo.bySetGroup && itemInfo.bySetGroup <= (int) eSetType.PANTS)
		{
			for (int i = 1; i < (int) eSetType.AMULET; ++i)
			{
				if (itemInfo.bySetGroup == i)
				{
					continue;
				}

				arr_grid[n].SetLabelAndSprite((eSetType)i);
				++n;
			}
		}
		else if ((int) eSetType.RING <= itemInfo.bySetGroup && itemInfo.bySetGroup <= (int) eSetType.NECKLACE)
		{
			for (int i = (int)eSetType.RING; i < (int)eSetType.MAX; ++i)
			{
				if (itemInfo.bySetGroup == i)
				{
					continue;
				}

				arr_grid[n].SetLabelAndSprite((eSetType)i);

				++n;
			}
		}
	}

	/** @brief 아이템이 선택 됨
	*  @param[in] clItem : 선택된 아이템
	*/
	private void _setSelectItem_byITEM(ITEM clItem)
	{
		ITEM_INFO _item_Info = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);
		// The grade colour code comes with its bracket markup and is placed before the name, so
		// the name is drawn in the grade colour.
		string _item_colorCode = NrTSingleton<ItemManager>.Instance.GetEquipItemGradeColorCode(_item_Info.byItemGrade, addBracket: true);
		_lbItemName.text = MelreLix.StringBuilder.StringFormat("{0} {1}", _item_colorCode, _item_Info.strName);
		_Check_Changable_Set(_item_Info);
		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		
	
		// The base slot and _clItem_BaseItem are set before the table lookups, so an item without
		// a set-change row still shows as selected while the material fields keep their earlier
		// values.
		_uiInventoryItem[(int)eItemSlot.BASE_ITEM].SetData(clItem, false, false, eEQUIPITEM_POSTYPE.MAX);
		
		_clItem_BaseItem.AddItem(clItem);

		TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
		// Clears the material slot display whenever the base item changes; _clItem_Material itself
		// is not cleared here.
		_uiInventoryItem[(int)eItemSlot.MATERIAL_ITEM].Initialize(eEQUIPITEM_POSTYPE.MAX);

		ITEM_INFO _item_Info_Base = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(clItem.i32ItemUnique);
		if (null == _item_Info_Base)
		{
			return;
		}

		// The table row is keyed by the grade copied into _clItem_BaseItem by AddItem above, so
		// that copy must come first.
		NrTableItem_Set_Change _itemSetChange = NrTSingleton<TableItem_Set_Change>.Instance.GetItem_Set_Change(_clItem_BaseItem.byItemGrade);
		if (null == _itemSetChange)
		{
			return;
		}

		ITEM_INFO _item_Info_Changable = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_itemSetChange.i32NeedItemUnique);
		if (null == _item_Info_Changable)
		{
			return;
		}

		_i32ItemUnique_Material = _item_Info_Changable.i32ItemUnique;

		Debug.LogError("_i32ItemUnique_Material = " + _i32ItemUnique_Material);

		_spMaterialItem_BlockIcon.spriteName = _item_Info_Changable.strIconFile;
		_spMaterialItem_BlockIcon.gameObject.SetActive(true);
		_lbMaterialName.text = _item_Info_Changable.strName;
		// Need count and gold cost both come from the same table row; _setOptionCost below then
		// replaces the plain "0/need" label with the user's actual holdings.
		_i64MaterialNum_Need = _itemSetChange.i64NeedItemNum;
		_lbMaterialCnt.text = MelreLix.StringBuilder.StringFormat("{0}/{1}", 0, _i64MaterialNum_Need);
		_lbMoney_Cost.text = MelreLix.StringUtility.ConvertStringToMoney(_itemSetChange.i64NeedGold);

		_i64Money_Cost = _itemSetChange.i64NeedGold;

		_setOptionCost();
	}


	/// <summary>
	/// Optionally copies a new base item in, then recomputes the material count display; a null
	/// argument just refreshes from current state.
	/// </summary>
	public void SetOptionButton(ITEM _Item)
	{
		if (null != _Item)
		{
			_clItem_BaseItem.AddItem(_Item);
		}
		
		_setOptionCost();

	}
	
	/// <summary>
	/// hero 선택
	/// </summary>
	/// <param name="clItem">Cl item.</param>
	public void OnClick_Hero(long i64HeroID, ITEM clItem)
	{
		if (i64HeroID == 0)
			return;

		if (null == clItem)
			return;
		
		if (clItem.i32ItemUnique == 0 || clItem.i64ItemID == 0)
			return;

		_i64HeroID = i64HeroID;

		_setSelectItem_byITEM(clItem);
	}



	/// <summary>
	/// Looks the material up in the normal inventory by ID and copies it in, capping the stack at
	/// the needed count. For example, a stack of 10 with need 3 becomes 3. Clearing state attribute
	/// 1 before display changes only the panel's copy.
	/// </summary>
	public void SetMaterialItem(long i64ItemID)
	{
		ITEM _selectMaterial = User.Instance.ItemInventory.GetItembyItemID((short)eITEM_POSTYPE.INVEN_NORMAL, i64ItemID);
		if (_selectMaterial == null)
			return;

		_clItem_Material.AddItem(_selectMaterial);
	
		if (_clItem_Material.i64ItemNum > _i64MaterialNum_Need)
		{
			_clItem_Material.i64ItemNum = _i64MaterialNum_Need;
		}
				
		if (_clItem_Material != null)
		{
			_clItem_Material.DelStateAtb(1L);
			_uiInventoryItem[(int)eItemSlot.MATERIAL_ITEM].SetData(_clItem_Material, false, false, eEQUIPITEM_POSTYPE.MAX);
		}

		_setMaterialInfo();
		_setOptionCost();

	}


	/// <summary>
	/// Shows the picked material's name and hides the placeholder icon once a valid material is
	/// set. If the material has no item info, it shows "0/need" and keeps the placeholder icon
	/// visible.
	/// </summary>
	private void _setMaterialInfo()
	{
		if (null == _clItem_Material)
		{
			return;
		}

		ITEM_INFO _item_Info = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_BaseItem.i32ItemUnique);
		if (null == _item_Info)
		{
			return;
		}

		ITEM_INFO _item_Info_Material = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(_clItem_Material.i32ItemUnique);
		if (null == _item_Info_Material)
		{
			_lbMaterialCnt.text = MelreLix.StringBuilder.StringFormat("{0}/{1}", 0, _i64MaterialNum_Need);
			_spMaterialItem_BlockIcon.gameObject.SetActive(true);
			return;
		}

		NrTableItem_Set_Change _itemSetChange = NrTSingleton<TableItem_Set_Change>.Instance.GetItem_Set_Change(_item_Info.byItemGrade);
		if (null == _itemSetChange)
		{
			return;
		}

		_spMaterialItem_BlockIcon.gameObject.SetActive(false);
		_lbMaterialName.text = _item_Info_Material.strName;
	}
}
