/*
 * A grid cell that shows one equipment item through a child inventory-item control, plus a label
 * with the fight-power gain for the selected hero. Row data arrives through SetGridData and is
 * kept in _ItemInfo. This can happen before Start creates the child control, and Start then
 * replays the stored item. Clicks on the child go through _ItemClick to the caller's callback with
 * the cell's own ITEM.
 */
using System;

using UnityEngine;

using MelreLix;
using Teldetec.Framework.Stage;
using Teldetec.Framework;
using Teldetec.Memory;
using Teldetec.COMMON;
using foundation;

public class UIHeroManagement_WearableItem : MonoBehaviour
{
	
	/// <summary>
	/// Row payload for this cell. Set copies its fields into the cell's stored copy. SetGridData
	/// fills the back-reference field.
	/// </summary>
	public class WearableItemInfo
	{
		public ITEM clItem;
		public clHeroInfo heroInfo;
		public Int16 i16ItemInvenIdx;
		public DelegateClick OnClick;
		public UIHeroManagement_WearableItem _UIHeroManagement_WearableItem;
		public bool IsBlockStateDT;
		
		public WearableItemInfo()
		{
			clItem = new ITEM();
			heroInfo = new clHeroInfo();
		}

		/// <summary>
		/// An i16ItemInvenIdx of -1 marks the info as empty, and Start then skips replaying it.
		/// </summary>
		public void Init()
		{
			clItem.Init();
			heroInfo.OnAcquire();
			i16ItemInvenIdx = -1;
			IsBlockStateDT = false;
			OnClick = null;
		}
		
		public void Set(WearableItemInfo item)
		{
			clItem.AddItem(item.clItem);
			heroInfo.Set(item.heroInfo);
			i16ItemInvenIdx = item.i16ItemInvenIdx;
			IsBlockStateDT = item.IsBlockStateDT;
			OnClick = item.OnClick;
		}
	}
	
	public delegate void DelegateClick(ITEM item);
	
	private UIInventory_Item _uiInventoryItem;
	[SerializeField]
	private UILabel _labelBattlePowerText;
	
	private DelegateClick _onClick;
	private ITEM _item = new ITEM();
	
	private
		WearableItemInfo _ItemInfo = new WearableItemInfo();
	public DelegateClick Click{ set {_onClick = value;} }
	
	/// <summary>
	/// If SetGridData ran first, SetItem found no child control to update. Start therefore replays
	/// the stored item once the child exists, but only for a non-negative inventory index.
	/// </summary>
	void Start()
	{
		// Init
		if (_uiInventoryItem == null)
		{
			GameObject go = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/InventoryItem", this.transform, false);			
			go.transform.localPosition = Vector3.zero;
			_uiInventoryItem = go.GetComponent<UIInventory_Item>();
			_uiInventoryItem.Initialize(eEQUIPITEM_POSTYPE.MAX);
			
			if (_ItemInfo.i16ItemInvenIdx >= 0)
			{
				SetItem(_ItemInfo.clItem, _ItemInfo.heroInfo, _ItemInfo.i16ItemInvenIdx);
				_uiInventoryItem.Click = _ItemClick;
			}
		}
	}
	
	public void SetGridData(object[] obj)
	{
		// The payload is expected at index 1. Anything else resets the stored info, while the
		// control already displayed keeps its last item.
		WearableItemInfo item = obj[1] as WearableItemInfo;
		if (item == null)
		{
			_ItemInfo.Init();
			return;	
		}
		
		_ItemInfo.Set(item);
		_onClick = item.OnClick;
		
		SetItem(item.clItem, item.heroInfo, item.i16ItemInvenIdx);
		item._UIHeroManagement_WearableItem = this;
	}
	
	/// <summary>
	/// Gain is computed as before and after fight power. When the hero already wears an item in
	/// that slot, it uses the swap ability; otherwise it uses the power with the item added. With
	/// no hero both values stay 0 and the label is hidden. A rise from 1200 to 1350 shows "+150"
	/// after a colour tag.
	/// </summary>
	public void SetItem(ITEM item, clHeroInfo _selectedHeroInfo, Int16 itemInvenIdx)
	{
		_item.AddItem(item);
		if (_uiInventoryItem != null)
		{
			_uiInventoryItem.SetData(item, false, false, eEQUIPITEM_POSTYPE.MAX);
			_uiInventoryItem.Click = _ItemClick;
			_uiInventoryItem.SetBlockStateDT(_ItemInfo.IsBlockStateDT);
		}
			
		ITEM_INFO iteminfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(item.i32ItemUnique);
		int beforeHeroScore = 0;
		int afterHeroScore = 0;
		ITEM checkitem = null;
				
		if (_selectedHeroInfo != null)
		{
			beforeHeroScore = CBattleManager.Instance.GetFightPower(_selectedHeroInfo.i64HeroID);
			eEQUIPITEM_POSTYPE type = Define_Item.GetEquipPosTypeByItemType(iteminfo.eItemType);
			checkitem = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(_selectedHeroInfo.i64HeroID,type);
			if (checkitem != null && checkitem.i32ItemUnique > 0)
			{
				afterHeroScore = CBattleManager.Instance.GetChangeEquipItemAbility(_selectedHeroInfo.i64HeroID, checkitem.i64ItemID, _item);
			}
			else
			{			
				afterHeroScore = CBattleManager.Instance.GetFightPowerByAddItem(_selectedHeroInfo.i64HeroID, _item);
			}
		}

		if (afterHeroScore > beforeHeroScore)
		{
			_labelBattlePowerText.gameObject.SetActive(true);
			_labelBattlePowerText.text = StringBuilder.StringFormat("{0}{1}", "[0AF70B]+", afterHeroScore - beforeHeroScore);		
		}
		else
		{
			_labelBattlePowerText.gameObject.SetActive(false);
		}
	}
	
	private void _ItemClick(UIInventory_Item item)
	{	
		if (_onClick != null)
		{
			_onClick(_item);
		}
	}
	
	/// <summary>
	/// Returns false without changes when the ID is not this cell's item. Otherwise it updates the
	/// state attribute both here and in the child control.
	/// </summary>
	public bool RefreshItemInfo(long i64ItemID, long i64StateAtb)
	{
		if (_item.i64ItemID != i64ItemID)
			return false;
		
		_item.i64StateAtb = i64StateAtb;
		_uiInventoryItem.RefreshItemInfo(i64ItemID, i64StateAtb);
		
		return true;
	}
}
