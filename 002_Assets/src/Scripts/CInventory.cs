/*
 * Holds a player's item state and answers queries on it: three inventory tabs of item slots, three
 * user-equip slots, and a per-hero record of equipment slots keyed by hero ID. Most readers and
 * writers reach a tab through GetItemsByItemPosType, which returns null for position types outside
 * 0..2; item-type lookups first map the type to a tab through Define_Item. Many getters hand back
 * the live slot objects, so a caller's edits land directly in the inventory, while the ref
 * overloads push a slot into a caller-owned ITEM through AddItem. Changes arrive through AddItem,
 * SetItem, RemoveItem and SetItemMove, and the hero equipment records feed the ability and
 * battle-option totals gathered onto an Actor or option object.
 */
using System;
using System.Collections.Generic;
using foundation;
using COMMON = Teldetec.COMMON;

public class CInventory
{
	/// <summary>
	/// Per-hero equipment keyed by hero ID; each record's EQUIPITEM array is indexed by
	/// eEQUIPITEM_POSTYPE and the slot-checking methods accept 0..8. SetHeroEquipItem(data) stores
	/// the caller's record object itself, so later edits to that object show up here.
	/// </summary>
	private Dictionary<long, COMMON.clCHAR_EQUIPITEM_DATA> m_HeroEquipItem;

	/// <summary>
	/// One tab per eITEM_POSTYPE value 0..2; every position-type method checks that range before
	/// indexing this array.
	/// </summary>
	private COMMON.CInvenTap[] m_InvenTap;

	/// <summary>
	/// Slot capacity per tab, passed to each CInvenTap when it is built.
	/// </summary>
	private int[] m_InvenTapMaxSlot;

	/// <summary>
	/// Three user-equip slots indexed by eUser_EquipItem_Pos; the constructor fills each one, so
	/// the slot methods can call AddItem and Init on them without null checks.
	/// </summary>
	private COMMON.ITEM[] m_UserEquipItem;

	/// <summary>
	/// Scratch list reused by GetBestItemFightPower; it is cleared at the start of each call, so
	/// its contents only hold until the next call.
	/// </summary>
	private List<COMMON.ITEM> m_ListItem;

	public CInventory()
	{
		this.m_HeroEquipItem = new Dictionary<long, COMMON.clCHAR_EQUIPITEM_DATA>();
		this.m_InvenTap = new COMMON.CInvenTap[3];
		this.m_InvenTapMaxSlot = new int[3];
		this.m_UserEquipItem = new COMMON.ITEM[3];
		this.m_ListItem = new List<COMMON.ITEM>();
		// Tab 1 gets 200 slots and tabs 0 and 2 get 100; these counts are handed to the CInvenTap
		// constructors below.
		this.m_InvenTapMaxSlot[0] = 100;
		this.m_InvenTapMaxSlot[1] = 200;
		this.m_InvenTapMaxSlot[2] = 100;
		for (int i = 0; i < 3; i++)
		{
			this.m_InvenTap[i] = new COMMON.CInvenTap(this.m_InvenTapMaxSlot[i]);
		}
		// Pre-creating the user-equip slots lets SetUserEquipItem and GetAllUserEquipItem write
		// into them directly.
		for (int j = 0; j < 3; j++)
		{
			this.m_UserEquipItem[j] = new COMMON.ITEM();
		}
	}

	/// <summary>
	/// Resets all three tabs and all three user-equip slots through Init. The hero equipment
	/// dictionary is emptied only when bClearEquipItem is true, so passing false keeps each hero's
	/// equipped items across the reset.
	/// </summary>
	public void InitInvenInfo(bool bClearEquipItem = true)
	{
		if (bClearEquipItem)
		{
			this.m_HeroEquipItem.Clear();
		}
		for (int i = 0; i < 3; i++)
		{
			this.m_InvenTap[i].Init();
		}
		for (int j = 0; j < 3; j++)
		{
			this.m_UserEquipItem[j].Init();
		}
	}

	/// <summary>
	/// Resets the tabs only; user-equip slots and hero equipment are left as they are.
	/// </summary>
	public void InitInvenTap()
	{
		for (int i = 0; i < 3; i++)
		{
			this.m_InvenTap[i].Init();
		}
	}

	/// <summary>
	/// A position type outside 0..2 is ignored without error.
	/// </summary>
	public void InitInvenByPosType(COMMON.eITEM_POSTYPE PosType)
	{
		if ((int)PosType <= -1 || (int)PosType >= 3)
		{
			return;
		}
		this.m_InvenTap[(int)PosType].Init();
	}

	/// <summary>
	/// Returns the live slot object, so edits by the caller change the inventory. Both the tab and
	/// the slot position are range-checked; for a tab reporting 100 slots, position 150 returns
	/// null.
	/// </summary>
	public COMMON.ITEM GetItemByPosTypeItemPos(short i16PosType, short i16ItemPos)
	{
		if (i16PosType <= -1 || i16PosType >= 3)
		{
			return null;
		}
		int maxItemSlotNum = this.m_InvenTap[(int)i16PosType].GetMaxItemSlotNum();
		if (i16ItemPos < 0 || i16ItemPos >= (short)maxItemSlotNum)
		{
			return null;
		}
		return this.m_InvenTap[(int)i16PosType].m_Items[(int)i16ItemPos];
	}

	/// <summary>
	/// Fills the caller's _Item from the slot through AddItem; on a bad tab or position the
	/// caller's item is left untouched.
	/// </summary>
	public void GetItemByPosTypeItemPos(short i16PosType, short i16ItemPos, ref COMMON.ITEM _Item)
	{
		if (i16PosType <= -1 || i16PosType >= 3)
		{
			return;
		}
		int maxItemSlotNum = this.m_InvenTap[(int)i16PosType].GetMaxItemSlotNum();
		if (i16ItemPos < 0 || i16ItemPos >= (short)maxItemSlotNum)
		{
			return;
		}
		_Item.AddItem(this.m_InvenTap[(int)i16PosType].m_Items[(int)i16ItemPos]);
	}

	/// <summary>
	/// Picks a slot for an incoming item. For tabs that are not equipment tabs, a slot already
	/// holding the same unique wins, so the item can stack; otherwise the first slot whose unique
	/// is exactly 0 is used. For uniques [5, 0, 7] and a request for 7, a non-equipment tab gives 2
	/// and an equipment tab gives 1. Returns -1 for an invalid tab or when no slot qualifies.
	/// </summary>
	public short GetItemsEmptyItemPos(int i32ItemUnique, COMMON.eITEM_POSTYPE eItemPosType)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType(eItemPosType);
		if (itemsByItemPosType == null)
		{
			return -1;
		}
		int itemCount = itemsByItemPosType.Length;
		if (!NrTSingleton<ItemManager>.Instance.IsEquipItem(eItemPosType))
		{
			for (short samePos = 0; samePos < (short)itemCount; samePos += 1)
			{
				if (itemsByItemPosType[(int)samePos].i32ItemUnique == i32ItemUnique)
				{
					return samePos;
				}
			}
		}
		for (short emptyPos = 0; emptyPos < (short)itemCount; emptyPos += 1)
		{
			if (itemsByItemPosType[(int)emptyPos].i32ItemUnique == 0)
			{
				return emptyPos;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns true when tab 0 or tab 1 has no slot with unique &lt;= 0. The loop fills only
	/// isFull[0] and isFull[1]; isFull[2] stays false, so tab 2 does not affect the result.
	/// </summary>
	public bool IsInventoryFull()
	{
		bool[] isFull = new bool[3];
		for (int i = 0; i <= 1; i++)
		{
			isFull[i] = true;
			for (int j = 0; j < this.m_InvenTap[i].m_Items.Length; j++)
			{
				if (this.m_InvenTap[i].m_Items[j].i32ItemUnique <= 0)
				{
					isFull[i] = false;
					break;
				}
			}
		}
		for (int k = 0; k < isFull.Length; k++)
		{
			if (isFull[k])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Counts slots whose unique is exactly 0 and reports full when fewer than i32EmptyCount are
	/// free: with 3 free slots, a request for 5 gives true and a request for 3 gives false. An
	/// invalid tab reports not full.
	/// </summary>
	public bool IsItenvetoryFullByItemPosType(COMMON.eITEM_POSTYPE eItemPosType, int i32EmptyCount)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType(eItemPosType);
		if (itemsByItemPosType == null)
		{
			return false;
		}
		int itemCount = itemsByItemPosType.Length;
		int emptyCount = 0;
		for (short pos = 0; pos < (short)itemCount; pos += 1)
		{
			if (itemsByItemPosType[(int)pos].i32ItemUnique == 0)
			{
				emptyCount++;
			}
		}
		if (emptyCount < i32EmptyCount)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The index is checked against the array length rather than GetMaxItemSlotNum; a rejected
	/// index leaves _item unchanged.
	/// </summary>
	public void GetItembyIdx(COMMON.eITEM_POSTYPE PosType, short Idx, ref COMMON.ITEM _item)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType(PosType);
		if (itemsByItemPosType == null)
		{
			return;
		}
		int itemCount = itemsByItemPosType.Length;
		if (Idx >= (short)itemCount || Idx < 0)
		{
			return;
		}
		_item.AddItem(itemsByItemPosType[(int)Idx]);
	}

	/// <summary>
	/// Returns the live slot of the first match on item ID within the tab's slot count, or null.
	/// </summary>
	public COMMON.ITEM GetItembyItemID(short i16PosType, long i64ItemID)
	{
		if (i16PosType <= -1 || i16PosType >= 3)
		{
			return null;
		}
		int maxItemSlotNum = this.m_InvenTap[(int)i16PosType].GetMaxItemSlotNum();
		for (int i = 0; i < maxItemSlotNum; i++)
		{
			if (this.m_InvenTap[(int)i16PosType].m_Items[i].i64ItemID == i64ItemID)
			{
				return this.m_InvenTap[(int)i16PosType].m_Items[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first slot holding this unique; when one unique sits in several stacks, later
	/// ones are not reached.
	/// </summary>
	public COMMON.ITEM GetItemByItemUnique(short i16PosType, int i32ItemUnique)
	{
		if (i16PosType <= -1 || i16PosType >= 3)
		{
			return null;
		}
		int maxItemSlotNum = this.m_InvenTap[(int)i16PosType].GetMaxItemSlotNum();
		for (int i = 0; i < maxItemSlotNum; i++)
		{
			if (this.m_InvenTap[(int)i16PosType].m_Items[i].i32ItemUnique == i32ItemUnique)
			{
				return this.m_InvenTap[(int)i16PosType].m_Items[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The target tab and slot come from the item's own i16PosType and i16ItemPos. A bad tab or
	/// position is logged and dropped, and an item with unique &lt;= 0 resets the slot instead of
	/// filling it, so an empty item can be sent to clear a slot.
	/// </summary>
	public void AddItem(COMMON.ITEM _item)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType((COMMON.eITEM_POSTYPE)_item.i16PosType);
		if (itemsByItemPosType == null)
		{
			UnityEngine.Debug.LogError("AddItem PosType:" + _item.i16PosType);
			return;
		}
		int itemCount = itemsByItemPosType.Length;
		if (_item.i16ItemPos < 0 || _item.i16ItemPos >= (short)itemCount)
		{
			UnityEngine.Debug.LogError("AddItem PosType:" + _item.i16PosType + " ItemPos:" + _item.i16ItemPos);
			return;
		}
		if (_item.i32ItemUnique <= 0)
		{
			itemsByItemPosType[(int)_item.i16ItemPos].Init();
		}
		else
		{
			itemsByItemPosType[(int)_item.i16ItemPos].AddItem(_item);
		}
	}

	/// <summary>
	/// Overwrites user-equip slot 0..2 with the item through AddItem; other positions are ignored.
	/// </summary>
	public void SetUserEquipItem(short i16ItmePos, COMMON.ITEM item)
	{
		if (i16ItmePos <= -1 || i16ItmePos >= 3)
		{
			return;
		}
		this.m_UserEquipItem[(int)i16ItmePos].AddItem(item);
	}

	/// <summary>
	/// When the slot already holds the same unique, the counts are added; otherwise the incoming
	/// item replaces the slot. A slot with unique 300 and count 4 that receives unique 300 with
	/// count 6 ends with count 10.
	/// </summary>
	public void SetUserEquipItemOverlapCheck(short EquipPosType, COMMON.ITEM _ITEM)
	{
		if (EquipPosType <= -1 || EquipPosType >= 3)
		{
			return;
		}
		if (this.m_UserEquipItem[(int)EquipPosType].i32ItemUnique == _ITEM.i32ItemUnique)
		{
			this.m_UserEquipItem[(int)EquipPosType].i64ItemNum += _ITEM.i64ItemNum;
		}
		else
		{
			this.m_UserEquipItem[(int)EquipPosType].AddItem(_ITEM);
		}
	}

	/// <summary>
	/// The enum value is not range-checked here, so a value outside 0..2 throws
	/// IndexOutOfRangeException, unlike the overload below, which returns null. The Init branch
	/// runs only for a null slot.
	/// </summary>
	public void GetUserEquipItem(COMMON.COMMON_Type.eUser_EquipItem_Pos eUserEquipItemPos, ref COMMON.ITEM item)
	{
		if (this.m_UserEquipItem[(int)eUserEquipItemPos] != null)
		{
			item.AddItem(this.m_UserEquipItem[(int)eUserEquipItemPos]);
		}
		else
		{
			item.Init();
		}
	}

	/// <summary>
	/// Returns the live user-equip slot, or null outside 0..2.
	/// </summary>
	public COMMON.ITEM GetUserEquipItem(COMMON.COMMON_Type.eUser_EquipItem_Pos eUserEquipItemPos)
	{
		if ((int)eUserEquipItemPos <= -1 || (int)eUserEquipItemPos >= 3)
		{
			return null;
		}
		return this.m_UserEquipItem[(int)((short)eUserEquipItemPos)];
	}

	/// <summary>
	/// The caller's array needs at least three non-null ITEM entries, because each one receives a
	/// slot through AddItem.
	/// </summary>
	public void GetAllUserEquipItem(ref COMMON.ITEM[] items)
	{
		for (int i = 0; i < 3; i++)
		{
			items[i].AddItem(this.m_UserEquipItem[i]);
		}
	}

	/// <summary>
	/// Matches on unique only, so any item with that unique in any of the three slots counts,
	/// whatever its ID.
	/// </summary>
	public bool IsUserItemEquip(int unique)
	{
		for (int i = 0; i < 3; i++)
		{
			if (this.m_UserEquipItem[i].i32ItemUnique == unique)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Writes only into a hero that already has a record; an unknown hero is ignored, whereas
	/// SetHeroEquipItem would create a record.
	/// </summary>
	public void AddEquipItem(long i64HeroID, COMMON.eEQUIPITEM_POSTYPE EquipitemIndex, COMMON.ITEM _item)
	{
		if (this.m_HeroEquipItem.ContainsKey(i64HeroID))
		{
			this.m_HeroEquipItem[i64HeroID].EQUIPITEM[(int)EquipitemIndex].AddItem(_item);
		}
	}

	/// <summary>
	/// Returns true only when the hero exists and the copied slot has unique &gt; 0. For an
	/// existing hero, _item is filled even when the slot is empty and the result is false.
	/// </summary>
	public bool GetHeroEquipItemDataByHeroID(long i64HeroID, COMMON.eEQUIPITEM_POSTYPE EquipitemIndex, ref COMMON.ITEM _item)
	{
		if ((int)EquipitemIndex <= -1 || (int)EquipitemIndex >= 9)
		{
			return false;
		}
		if (this.m_HeroEquipItem.ContainsKey(i64HeroID))
		{
			_item.AddItem(this.m_HeroEquipItem[i64HeroID].EQUIPITEM[(int)EquipitemIndex]);
			return _item.i32ItemUnique > 0;
		}
		return false;
	}

	/// <summary>
	/// Only an item whose position type is 20 is looked up. Its item type is mapped to an equipment
	/// slot, and each hero's slot at that index is compared by item ID; the first matching hero ID
	/// is returned, and 0 when there is none.
	/// </summary>
	public long GetEquipHero(COMMON.ITEM item)
	{
		if (item.i16PosType != 20)
		{
			return 0L;
		}
		COMMON.ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(item.i32ItemUnique);
		if (itemInfo != null)
		{
			COMMON.eEQUIPITEM_POSTYPE equipPosTypeByItemType = Define_Item.GetEquipPosTypeByItemType(itemInfo.eItemType);
			foreach (KeyValuePair<long, COMMON.clCHAR_EQUIPITEM_DATA> pair in this.m_HeroEquipItem)
			{
				if (pair.Value.EQUIPITEM[(int)equipPosTypeByItemType].i64ItemID == item.i64ItemID)
				{
					return pair.Key;
				}
			}
		}
		return 0L;
	}

	/// <summary>
	/// Returns the live equipment slot, or null when the position is outside 0..8 or the hero has
	/// no record.
	/// </summary>
	public COMMON.ITEM GetHeroEquipItemByItemPos(long i64HeroID, short i16ItemPos)
	{
		if (i16ItemPos <= -1 || i16ItemPos >= 9)
		{
			return null;
		}
		COMMON.clCHAR_EQUIPITEM_DATA heroEquipItemDataByHeroID = this.GetHeroEquipItemDataByHeroID(i64HeroID);
		if (heroEquipItemDataByHeroID == null)
		{
			return null;
		}
		return heroEquipItemDataByHeroID.EQUIPITEM[(int)i16ItemPos];
	}

	/// <summary>
	/// An unknown hero resets the caller's _item through Init; PosType is not range-checked in this
	/// overload.
	/// </summary>
	public void GetHeroEquipItemByItemPos(long i64HeroID, COMMON.eEQUIPITEM_POSTYPE PosType, ref COMMON.ITEM _item)
	{
		COMMON.clCHAR_EQUIPITEM_DATA heroEquipItemDataByHeroID = this.GetHeroEquipItemDataByHeroID(i64HeroID);
		if (heroEquipItemDataByHeroID == null)
		{
			_item.Init();
			return;
		}
		_item.AddItem(heroEquipItemDataByHeroID.EQUIPITEM[(int)PosType]);
	}

	/// <summary>
	/// True when all nine slots of the hero have item ID 0, and also true when the hero has no
	/// record at all.
	/// </summary>
	public bool IsDisarmedByHeroSerialNum(long i64HeroID)
	{
		if (this.m_HeroEquipItem.ContainsKey(i64HeroID))
		{
			for (int i = 0; i < 9; i++)
			{
				if (this.m_HeroEquipItem[i64HeroID].EQUIPITEM[i].i64ItemID != 0L)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// The slot is reset only when its item ID matches itemSerialNumber, so a request for an item
	/// that has since left the slot does not clear what now occupies it.
	/// </summary>
	public void RemoveItem(COMMON.eITEM_POSTYPE posType, short inven, long itemSerialNumber)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType(posType);
		if (itemsByItemPosType == null)
		{
			return;
		}
		if (inven >= (short)itemsByItemPosType.Length || inven < 0)
		{
			return;
		}
		if (itemsByItemPosType[(int)inven].i64ItemID == itemSerialNumber)
		{
			itemsByItemPosType[(int)inven].Init();
		}
	}

	/// <summary>
	/// Applies the count left after a sale: selling 3 of 10 sends 7 and the slot keeps 7; a
	/// remaining count of 0 or less resets the slot.
	/// </summary>
	public void RemoveItem(COMMON.clSELLITEM_DATA data)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType((COMMON.eITEM_POSTYPE)data.i16PosType);
		if (itemsByItemPosType == null)
		{
			return;
		}
		if (data.i16ItemPos >= (short)itemsByItemPosType.Length || data.i16ItemPos < 0)
		{
			return;
		}
		if (data.i64CurrentItemNum <= 0L)
		{
			itemsByItemPosType[(int)data.i16ItemPos].Init();
		}
		else
		{
			itemsByItemPosType[(int)data.i16ItemPos].i64ItemNum = data.i64CurrentItemNum;
		}
	}

	/// <summary>
	/// Acts only when the slot still holds i64ItemID. A count of exactly 0 resets the slot; any
	/// other value, including a negative one, is stored as the count.
	/// </summary>
	public void SetItemNum(long i64ItemID, COMMON.eITEM_POSTYPE posType, short i16ItemPos, long i64ItemNum)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType(posType);
		if (itemsByItemPosType == null)
		{
			return;
		}
		if (i16ItemPos >= (short)itemsByItemPosType.Length || i16ItemPos < 0)
		{
			return;
		}
		if (itemsByItemPosType[(int)i16ItemPos].i64ItemID == i64ItemID)
		{
			if (i64ItemNum == 0L)
			{
				itemsByItemPosType[(int)i16ItemPos].Init();
			}
			else
			{
				itemsByItemPosType[(int)i16ItemPos].i64ItemNum = i64ItemNum;
			}
		}
	}

	/// <summary>
	/// Central tab accessor used by most methods here; it returns the tab's live slot array, and
	/// its null for positions outside 0..2 is how callers reject bad input.
	/// </summary>
	public COMMON.ITEM[] GetItemsByItemPosType(COMMON.eITEM_POSTYPE eItemPosType)
	{
		if ((int)eItemPosType <= -1 || (int)eItemPosType >= 3)
		{
			return null;
		}
		return this.m_InvenTap[(int)eItemPosType].m_Items;
	}

	/// <summary>
	/// Clears ListItem first, so an invalid tab yields an empty list. Slots with item ID &lt;= 0 or
	/// without item info are skipped, and the remaining items are filtered as below and sorted by
	/// SortInventory.
	/// </summary>
	public void GetItemsByItemPosTypeAndSort(COMMON.eITEM_POSTYPE eItemPosType, COMMON.eItem_Type eItemType, List<COMMON.ITEM> ListItem)
	{
		ListItem.Clear();
		if ((int)eItemPosType <= -1 || (int)eItemPosType >= 3)
		{
			return;
		}
		COMMON.ITEM_INFO itemInfo = null;
		int maxItemSlotNum = this.m_InvenTap[(int)eItemPosType].GetMaxItemSlotNum();
		for (int i = 0; i < maxItemSlotNum; i++)
		{
			if (this.m_InvenTap[(int)eItemPosType].m_Items[i].i64ItemID <= 0L)
			{
				continue;
			}
			itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(this.m_InvenTap[(int)eItemPosType].m_Items[i].i32ItemUnique);
			if (itemInfo == null)
			{
				continue;
			}
			// When the requested type maps to rank type NONE, COMMON or QUEST, or lies beyond MAX,
			// items are matched by rank category; any other requested type needs an exact
			// item-type match.
			if (COMMON.COMMON_Type.GetItemRankType(eItemType) == COMMON.eITEM_RANK_TYPE.NONE || COMMON.COMMON_Type.GetItemRankType(eItemType) == COMMON.eITEM_RANK_TYPE.COMMON || COMMON.COMMON_Type.GetItemRankType(eItemType) == COMMON.eITEM_RANK_TYPE.QUEST || eItemType > COMMON.eItem_Type.MAX)
			{
				if (itemInfo.GetItemRankType() != COMMON.COMMON_Type.GetItemRankType(eItemType))
				{
					continue;
				}
			}
			else if (itemInfo.eItemType != eItemType)
			{
				continue;
			}
			ListItem.Add(this.m_InvenTap[(int)eItemPosType].m_Items[i]);
		}
		// Sorting is skipped for zero or one result.
		if (eItemPosType != COMMON.eITEM_POSTYPE.INVALID && ListItem.Count > 1)
		{
			ListItem.Sort(new Comparison<COMMON.ITEM>(CInventory.SortInventory));
		}
	}

	/// <summary>
	/// Hands the item to the tab chosen by its i16PosType and lets the tab's SetItem place it;
	/// returns false without change for a tab outside 0..2.
	/// </summary>
	public bool SetInvenItem(COMMON.ITEM _Item)
	{
		if (_Item.i16PosType < 0 || (int)_Item.i16PosType >= 3)
		{
			return false;
		}
		this.m_InvenTap[(int)_Item.i16PosType].SetItem(_Item);
		return true;
	}

	/// <summary>
	/// Adds the hero's record or replaces the existing one with the same object reference.
	/// </summary>
	public void SetHeroEquipItem(COMMON.clCHAR_EQUIPITEM_DATA data)
	{
		if (!this.m_HeroEquipItem.ContainsKey(data.i64HeroID))
		{
			this.m_HeroEquipItem.Add(data.i64HeroID, data);
		}
		else
		{
			this.m_HeroEquipItem[data.i64HeroID] = data;
		}
	}

	/// <summary>
	/// Creates a record for an unknown hero before writing, so this also registers new heroes. A
	/// null item or one with unique &lt;= 0 resets the slot; otherwise the slot is filled through
	/// AddItem.
	/// </summary>
	public void SetHeroEquipItem(long i64HeroID, short i16ItemPos, COMMON.ITEM item)
	{
		if (i16ItemPos <= -1 || i16ItemPos >= 9)
		{
			return;
		}
		if (!this.m_HeroEquipItem.ContainsKey(i64HeroID))
		{
			COMMON.clCHAR_EQUIPITEM_DATA equipItemData = new COMMON.clCHAR_EQUIPITEM_DATA();
			equipItemData.i64HeroID = i64HeroID;
			if (item == null || item.i32ItemUnique <= 0)
			{
				equipItemData.EQUIPITEM[(int)i16ItemPos].Init();
			}
			else
			{
				equipItemData.EQUIPITEM[(int)i16ItemPos].AddItem(item);
			}
			this.m_HeroEquipItem.Add(i64HeroID, equipItemData);
		}
		else if (item == null || item.i32ItemUnique <= 0)
		{
			this.m_HeroEquipItem[i64HeroID].EQUIPITEM[(int)i16ItemPos].Init();
		}
		else
		{
			this.m_HeroEquipItem[i64HeroID].EQUIPITEM[(int)i16ItemPos].AddItem(item);
		}
	}

	/// <summary>
	/// Like SetHeroEquipItem with an empty item: an unknown hero gets a new record even though only
	/// a slot is being cleared.
	/// </summary>
	public void SetEquipItemEmpty(long i64HeroID, short i16ItemPos)
	{
		if (i16ItemPos <= -1 || i16ItemPos >= 9)
		{
			return;
		}
		if (!this.m_HeroEquipItem.ContainsKey(i64HeroID))
		{
			COMMON.clCHAR_EQUIPITEM_DATA equipItemData = new COMMON.clCHAR_EQUIPITEM_DATA();
			equipItemData.i64HeroID = i64HeroID;
			equipItemData.EQUIPITEM[(int)i16ItemPos].Init();
			this.m_HeroEquipItem.Add(i64HeroID, equipItemData);
		}
		else
		{
			this.m_HeroEquipItem[i64HeroID].EQUIPITEM[(int)i16ItemPos].Init();
		}
	}

	/// <summary>
	/// Returns the live record, or null for an unknown hero.
	/// </summary>
	public COMMON.clCHAR_EQUIPITEM_DATA GetHeroEquipItemDataByHeroID(long i64HeroID)
	{
		if (this.m_HeroEquipItem.ContainsKey(i64HeroID))
		{
			return this.m_HeroEquipItem[i64HeroID];
		}
		return null;
	}

	/// <summary>
	/// Returns the live slot, or null for a position outside 0..8 or an unknown hero.
	/// </summary>
	public COMMON.ITEM GetHeroEquipItemDataByHeroID(long i64HeroID, COMMON.eEQUIPITEM_POSTYPE eEquipItemPosType)
	{
		if ((int)eEquipItemPosType < 0 || (int)eEquipItemPosType >= 9)
		{
			return null;
		}
		if (this.m_HeroEquipItem.ContainsKey(i64HeroID))
		{
			return this.m_HeroEquipItem[i64HeroID].EQUIPITEM[(int)eEquipItemPosType];
		}
		return null;
	}

	public void RemoveOldEquipItem(long i64HeroID, long OldSerialNumber, long OldItemUnique, short oldItemtype)
	{
	}

	/// <summary>
	/// Looks across every hero for a slot holding this unique at this rank. The item's type selects
	/// the slot: SWORD, AXE, SPEAR, BOW and STAFF check slot 0, HELMET 1, ARMOR 2, GLOVE 3, BOOTS
	/// 4, RING 5 and BRACELET 6; other types never match. A RING with unique 900 and rank 2 is
	/// checked against EQUIPITEM[5] of each hero.
	/// </summary>
	public bool IsItemEquip(int unique, int rank)
	{
		COMMON.ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(unique);
		if (itemInfo == null)
		{
			return false;
		}
		foreach (COMMON.clCHAR_EQUIPITEM_DATA equipItemData in this.m_HeroEquipItem.Values)
		{
			switch (itemInfo.eItemType)
			{
			case COMMON.eItem_Type.SWORD:
			case COMMON.eItem_Type.AXE:
			case COMMON.eItem_Type.SPEAR:
			case COMMON.eItem_Type.BOW:
			case COMMON.eItem_Type.STAFF:
			{
				COMMON.ITEM equipItem = equipItemData.EQUIPITEM[0];
				if (equipItem != null && equipItem.i32ItemUnique == unique && (int)equipItem.byItemRank == rank)
				{
					return true;
				}
				break;
			}
			case COMMON.eItem_Type.HELMET:
			{
				COMMON.ITEM equipItem = equipItemData.EQUIPITEM[1];
				if (equipItem != null && equipItem.i32ItemUnique == unique && (int)equipItem.byItemRank == rank)
				{
					return true;
				}
				break;
			}
			case COMMON.eItem_Type.ARMOR:
			{
				COMMON.ITEM equipItem = equipItemData.EQUIPITEM[2];
				if (equipItem != null && equipItem.i32ItemUnique == unique && (int)equipItem.byItemRank == rank)
				{
					return true;
				}
				break;
			}
			case COMMON.eItem_Type.GLOVE:
			{
				COMMON.ITEM equipItem = equipItemData.EQUIPITEM[3];
				if (equipItem != null && equipItem.i32ItemUnique == unique && (int)equipItem.byItemRank == rank)
				{
					return true;
				}
				break;
			}
			case COMMON.eItem_Type.BOOTS:
			{
				COMMON.ITEM equipItem = equipItemData.EQUIPITEM[4];
				if (equipItem != null && equipItem.i32ItemUnique == unique && (int)equipItem.byItemRank == rank)
				{
					return true;
				}
				break;
			}
			case COMMON.eItem_Type.RING:
			{
				COMMON.ITEM equipItem = equipItemData.EQUIPITEM[5];
				if (equipItem != null && equipItem.i32ItemUnique == unique && (int)equipItem.byItemRank == rank)
				{
					return true;
				}
				break;
			}
			case COMMON.eItem_Type.BRACELET:
			{
				COMMON.ITEM equipItem = equipItemData.EQUIPITEM[6];
				if (equipItem != null && equipItem.i32ItemUnique == unique && (int)equipItem.byItemRank == rank)
				{
					return true;
				}
				break;
			}
			}
		}
		return false;
	}

	/// <summary>
	/// Checks only slot 0 of the given hero, and needs both unique and rank to match.
	/// </summary>
	public bool IsWeaponEquip(int unique, byte rank, long heroID)
	{
		if (!this.m_HeroEquipItem.ContainsKey(heroID))
		{
			return false;
		}
		COMMON.ITEM weapon = this.m_HeroEquipItem[heroID].EQUIPITEM[0];
		if (weapon == null)
		{
			return false;
		}
		if (weapon.i32ItemUnique == unique && weapon.byItemRank == rank)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// ItemSolt is not range-checked, so an index outside the tab throws IndexOutOfRangeException;
	/// the slot is returned only when its unique equals Itemunique.
	/// </summary>
	public COMMON.ITEM GetItemInvByItemPosTypeIndex(COMMON.eITEM_POSTYPE eItemPosType, long Itemunique, int ItemSolt)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType(eItemPosType);
		if (itemsByItemPosType == null)
		{
			return null;
		}
		if (itemsByItemPosType[ItemSolt].i32ItemUnique == Itemunique)
		{
			return itemsByItemPosType[ItemSolt];
		}
		return null;
	}

	/// <summary>
	/// Same as the position-type version, after mapping the item type to its tab.
	/// </summary>
	public COMMON.ITEM GetItemInvByIndex(COMMON.eItem_Type Itemtype, long Itemunique, int ItemSolt)
	{
		COMMON.ITEM[] itemsByItemType = this.GetItemsByItemType(Itemtype);
		if (itemsByItemType == null)
		{
			return null;
		}
		if (itemsByItemType[ItemSolt].i32ItemUnique == Itemunique)
		{
			return itemsByItemType[ItemSolt];
		}
		return null;
	}

	/// <summary>
	/// Needs both unique and serial number to match. InvenIdx is written only on success, so on a
	/// miss the caller's value stays unchanged.
	/// </summary>
	public COMMON.ITEM GetItemInvBySerialNumber(COMMON.eItem_Type Itemtype, long SerialNumber, long Itemunique, ref short InvenIdx)
	{
		COMMON.ITEM[] itemsByItemType = this.GetItemsByItemType(Itemtype);
		if (itemsByItemType == null)
		{
			return null;
		}
		int itemCount = itemsByItemType.Length;
		for (short pos = 0; pos < (short)itemCount; pos += 1)
		{
			if (itemsByItemType[(int)pos] != null)
			{
				if (itemsByItemType[(int)pos].i32ItemUnique == Itemunique)
				{
					if (itemsByItemType[(int)pos].i64ItemID == SerialNumber)
					{
						InvenIdx = pos;
						return itemsByItemType[(int)pos];
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Matches on serial number alone and returns the first hit.
	/// </summary>
	public COMMON.ITEM GetItemInvBySerialNumber(COMMON.eItem_Type Itemtype, long SerialNumber)
	{
		COMMON.ITEM[] itemsByItemType = this.GetItemsByItemType(Itemtype);
		if (itemsByItemType == null)
		{
			return null;
		}
		int itemCount = itemsByItemType.Length;
		for (short pos = 0; pos < (short)itemCount; pos += 1)
		{
			if (itemsByItemType[(int)pos] != null)
			{
				if (itemsByItemType[(int)pos].i64ItemID == SerialNumber)
				{
					return itemsByItemType[(int)pos];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// For each slot with item ID &gt; 0, adds the item's stats to the actor's ability and its
	/// grade options to the actor's option set. When at least one item is counted, the set options
	/// for the whole record are applied too. The agit strategy options are applied last, and they
	/// are applied even when the hero has no record.
	/// </summary>
	public void GetEquipItemAbility(long i64HeroID, Actor _Actor)
	{
		COMMON.clCHAR_EQUIPITEM_DATA heroEquipItemDataByHeroID = this.GetHeroEquipItemDataByHeroID(i64HeroID);
		if (heroEquipItemDataByHeroID != null)
		{
			int equipCount = 0;
			COMMON.ITEM item = null;
			for (int i = 0; i < 9; i++)
			{
				item = null;
				item = heroEquipItemDataByHeroID.EQUIPITEM[i];
				if (item.i64ItemID > 0L)
				{
					if (item != null)
					{
						_Actor.m_ItemAbility.Add_ABILITY(item);
						_Actor.m_BattleItemGradeOption.ItemOptionSetByItem(item);
						equipCount++;
					}
				}
			}
			if (equipCount > 0)
			{
				COMMON.cl_ITEM_OPTION[] setOptions = NrTSingleton<TableItem_Set_Option>.Instance.ItemSetOption(heroEquipItemDataByHeroID);
				if (setOptions != null)
				{
					_Actor.m_BattleItemGradeOption.ItemOptionSet(setOptions);
				}
			}
		}
		_Actor.m_BattleItemGradeOption.ItemOptionSet(User.Instance.GetAgitStrategyOptionArray());
	}

	/// <summary>
	/// Same totals as the hero-ID overload but for a record passed in, which lets a record not held
	/// in this inventory be evaluated; a null record still gets the agit options.
	/// </summary>
	public void GetEquipItemAbility(COMMON.clCHAR_EQUIPITEM_DATA _CharEquipitemData, Actor _Actor)
	{
		if (_CharEquipitemData != null)
		{
			int equipCount = 0;
			COMMON.ITEM item = null;
			for (int i = 0; i < 9; i++)
			{
				item = null;
				item = _CharEquipitemData.EQUIPITEM[i];
				if (item.i64ItemID > 0L)
				{
					if (item != null)
					{
						_Actor.m_ItemAbility.Add_ABILITY(item);
						_Actor.m_BattleItemGradeOption.ItemOptionSetByItem(item);
						equipCount++;
					}
				}
			}
			if (equipCount > 0)
			{
				COMMON.cl_ITEM_OPTION[] setOptions = NrTSingleton<TableItem_Set_Option>.Instance.ItemSetOption(_CharEquipitemData);
				if (setOptions != null)
				{
					_Actor.m_BattleItemGradeOption.ItemOptionSet(setOptions);
				}
			}
		}
		_Actor.m_BattleItemGradeOption.ItemOptionSet(User.Instance.GetAgitStrategyOptionArray());
	}

	/// <summary>
	/// Adds only the item stats, not options, into the caller's ability; an unknown hero leaves it
	/// untouched.
	/// </summary>
	public void GetEquipItemAbility(long i64HeroID, COMMON.ITEM_ABILITY ability)
	{
		if (!this.m_HeroEquipItem.ContainsKey(i64HeroID))
		{
			return;
		}
		COMMON.ITEM item = null;
		for (int i = 0; i < 9; i++)
		{
			item = null;
			item = this.m_HeroEquipItem[i64HeroID].EQUIPITEM[i];
			if (item.i64ItemID > 0L)
			{
				if (item != null)
				{
					ability.Add_ABILITY(item);
				}
			}
		}
	}

	/// <summary>
	/// Record-based form of the stats-only total; a null record or ability returns without change.
	/// </summary>
	public void GetEquipItemAbility(COMMON.clCHAR_EQUIPITEM_DATA _CharEquipItemData, COMMON.ITEM_ABILITY ability)
	{
		if (_CharEquipItemData == null || ability == null)
		{
			return;
		}
		COMMON.ITEM item = null;
		for (int i = 0; i < 9; i++)
		{
			item = null;
			item = _CharEquipItemData.EQUIPITEM[i];
			if (item.i64ItemID > 0L)
			{
				if (item != null)
				{
					ability.Add_ABILITY(item);
				}
			}
		}
	}

	/// <summary>
	/// Grade and set options only; unlike the Actor overloads, no agit strategy options are added.
	/// </summary>
	public void GetEquipItemGradeOption(long i64HeroID, BattleItemOption _BattleItemGradeOption)
	{
		COMMON.clCHAR_EQUIPITEM_DATA heroEquipItemDataByHeroID = this.GetHeroEquipItemDataByHeroID(i64HeroID);
		if (heroEquipItemDataByHeroID != null)
		{
			int equipCount = 0;
			COMMON.ITEM item = null;
			for (int i = 0; i < 9; i++)
			{
				item = null;
				item = heroEquipItemDataByHeroID.EQUIPITEM[i];
				if (!(item == null) && item.i64ItemID > 0L)
				{
					_BattleItemGradeOption.ItemOptionSetByItem(item);
					equipCount++;
				}
			}
			if (equipCount > 0)
			{
				COMMON.cl_ITEM_OPTION[] setOptions = NrTSingleton<TableItem_Set_Option>.Instance.ItemSetOption(heroEquipItemDataByHeroID);
				if (setOptions != null)
				{
					_BattleItemGradeOption.ItemOptionSet(setOptions);
				}
			}
		}
	}

	/// <summary>
	/// Record-based form of the option total; returns at once when either argument is null.
	/// </summary>
	public void GetEquipItemGradeOption(COMMON.clCHAR_EQUIPITEM_DATA _CharEquipitemData, BattleItemOption _BattleItemGradeOption)
	{
		if (_CharEquipitemData == null || _BattleItemGradeOption == null)
		{
			return;
		}
		if (_CharEquipitemData != null)
		{
			int equipCount = 0;
			COMMON.ITEM item = null;
			for (int i = 0; i < 9; i++)
			{
				item = null;
				item = _CharEquipitemData.EQUIPITEM[i];
				if (!(item == null) && item.i64ItemID > 0L)
				{
					_BattleItemGradeOption.ItemOptionSetByItem(item);
					equipCount++;
				}
			}
			if (equipCount > 0)
			{
				COMMON.cl_ITEM_OPTION[] setOptions = NrTSingleton<TableItem_Set_Option>.Instance.ItemSetOption(_CharEquipitemData);
				if (setOptions != null)
				{
					_BattleItemGradeOption.ItemOptionSet(setOptions);
				}
			}
		}
	}

	/// <summary>
	/// Skips the per-item options of slots whose unique equals i32ExceptItemUnique, but the set
	/// options are still computed from the full record, including the skipped item. If every filled
	/// slot is skipped, equipCount stays 0 and no set options are applied.
	/// </summary>
	public void GetEquipItemGradeOptionByExceptItemUnique(long i64HeroID, int i32ExceptItemUnique, BattleItemOption _BattleItemGradeOption)
	{
		COMMON.clCHAR_EQUIPITEM_DATA heroEquipItemDataByHeroID = this.GetHeroEquipItemDataByHeroID(i64HeroID);
		if (heroEquipItemDataByHeroID != null)
		{
			int equipCount = 0;
			COMMON.ITEM item = null;
			for (int i = 0; i < 9; i++)
			{
				item = null;
				item = heroEquipItemDataByHeroID.EQUIPITEM[i];
				if (!(item == null) && item.i64ItemID > 0L)
				{
					if (i32ExceptItemUnique != item.i32ItemUnique)
					{
						_BattleItemGradeOption.ItemOptionSetByItem(item);
						equipCount++;
					}
				}
			}
			if (equipCount > 0)
			{
				COMMON.cl_ITEM_OPTION[] setOptions = NrTSingleton<TableItem_Set_Option>.Instance.ItemSetOption(heroEquipItemDataByHeroID);
				if (setOptions != null)
				{
					_BattleItemGradeOption.ItemOptionSet(setOptions);
				}
			}
		}
	}

	/// <summary>
	/// Adds one extra item's options on top of the equipped ones without placing it in the record,
	/// so the set options still come from the unchanged record. With no record for the hero,
	/// nothing is applied, even for _AddItem.
	/// </summary>
	public void GetEquipItemGradeOptionByAddItem(long i64HeroID, COMMON.ITEM _AddItem, BattleItemOption _BattleItemGradeOption)
	{
		COMMON.clCHAR_EQUIPITEM_DATA heroEquipItemDataByHeroID = this.GetHeroEquipItemDataByHeroID(i64HeroID);
		if (heroEquipItemDataByHeroID != null)
		{
			int equipCount = 0;
			COMMON.ITEM item = null;
			for (int i = 0; i < 9; i++)
			{
				item = null;
				item = heroEquipItemDataByHeroID.EQUIPITEM[i];
				if (!(item == null) && item.i64ItemID > 0L)
				{
					_BattleItemGradeOption.ItemOptionSetByItem(item);
					equipCount++;
				}
			}
			if (_AddItem != null)
			{
				_BattleItemGradeOption.ItemOptionSetByItem(_AddItem);
				equipCount++;
			}
			if (equipCount > 0)
			{
				COMMON.cl_ITEM_OPTION[] setOptions = NrTSingleton<TableItem_Set_Option>.Instance.ItemSetOption(heroEquipItemDataByHeroID);
				if (setOptions != null)
				{
					_BattleItemGradeOption.ItemOptionSet(setOptions);
				}
			}
		}
	}

	/// <summary>
	/// Swaps _Item in for the equipped slot whose item ID matches i64ItemID when adding per-item
	/// options; the set options still use the stored record.
	/// </summary>
	public void GetEquipItemGradeOptionChangeEquipItemAbility(long i64HeroID, long i64ItemID, COMMON.ITEM _Item, BattleItemOption _BattleItemGradeOption)
	{
		COMMON.clCHAR_EQUIPITEM_DATA heroEquipItemDataByHeroID = this.GetHeroEquipItemDataByHeroID(i64HeroID);
		if (heroEquipItemDataByHeroID != null)
		{
			int equipCount = 0;
			COMMON.ITEM item = null;
			for (int i = 0; i < 9; i++)
			{
				item = null;
				item = heroEquipItemDataByHeroID.EQUIPITEM[i];
				if (!(item == null) && item.i64ItemID > 0L)
				{
					if (i64ItemID == item.i64ItemID)
					{
						item = _Item;
					}
					_BattleItemGradeOption.ItemOptionSetByItem(item);
					equipCount++;
				}
			}
			if (equipCount > 0)
			{
				COMMON.cl_ITEM_OPTION[] setOptions = NrTSingleton<TableItem_Set_Option>.Instance.ItemSetOption(heroEquipItemDataByHeroID);
				if (setOptions != null)
				{
					_BattleItemGradeOption.ItemOptionSet(setOptions);
				}
			}
		}
	}

	/// <summary>
	/// Returns a new ability object, empty for an unknown hero. The item unique is widened to long
	/// for the comparison with i64ExceptItemUnique.
	/// </summary>
	public COMMON.ITEM_ABILITY GetEquipItemAbilityByExceptItemUnique(long i64HeroID, long i64ExceptItemUnique)
	{
		COMMON.ITEM_ABILITY itemAbility = new COMMON.ITEM_ABILITY();
		if (!this.m_HeroEquipItem.ContainsKey(i64HeroID))
		{
			return itemAbility;
		}
		COMMON.ITEM item = null;
		for (int i = 0; i < 9; i++)
		{
			item = null;
			item = this.m_HeroEquipItem[i64HeroID].EQUIPITEM[i];
			if (item.i64ItemID > 0L)
			{
				if (item != null)
				{
					if ((long)item.i32ItemUnique != i64ExceptItemUnique)
					{
						itemAbility.Add_ABILITY(item);
					}
				}
			}
		}
		return itemAbility;
	}

	/// <summary>
	/// Totals stats as if _ChangeItem replaced the equipped item with ID i64EquipedItemID; a null
	/// _ChangeItem keeps the original. Results accumulate into the caller's ability, which is not
	/// reset here.
	/// </summary>
	public void GetChangeEquipItemAbility(long i64HeroID, long i64EquipedItemID, COMMON.ITEM _ChangeItem, COMMON.ITEM_ABILITY ability)
	{
		if (!this.m_HeroEquipItem.ContainsKey(i64HeroID))
		{
			return;
		}
		COMMON.ITEM item = null;
		for (int i = 0; i < 9; i++)
		{
			item = null;
			item = this.m_HeroEquipItem[i64HeroID].EQUIPITEM[i];
			if (item.i64ItemID > 0L)
			{
				if (item.i64ItemID == i64EquipedItemID && _ChangeItem != null)
				{
					item = _ChangeItem;
				}
				if (item != null)
				{
					ability.Add_ABILITY(item);
				}
			}
		}
	}

	/// <summary>
	/// InvenIdx is not range-checked; an item type whose tab is invalid gives 0.
	/// </summary>
	public long GetItemNumByItemTypeInveIdx(COMMON.eItem_Type Itemtype, short InvenIdx)
	{
		COMMON.ITEM[] itemsByItemType = this.GetItemsByItemType(Itemtype);
		if (itemsByItemType == null)
		{
			return 0L;
		}
		return itemsByItemType[(int)InvenIdx].i64ItemNum;
	}

	/// <summary>
	/// The short is cast straight to eITEM_POSTYPE; returns the count of the first slot with this
	/// item ID, or 0.
	/// </summary>
	public long GetItemNumByItemPosTypeItemID(short i16PosType, long i64ItemID)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType((COMMON.eITEM_POSTYPE)i16PosType);
		if (itemsByItemPosType == null)
		{
			return 0L;
		}
		for (int i = 0; i < itemsByItemPosType.Length; i++)
		{
			if (itemsByItemPosType[i].i64ItemID == i64ItemID)
			{
				return itemsByItemPosType[i].i64ItemNum;
			}
		}
		return 0L;
	}

	public long GetItemNumByItemTypeItemID(COMMON.eItem_Type Itemtype, long i64ItemID)
	{
		COMMON.ITEM[] itemsByItemType = this.GetItemsByItemType(Itemtype);
		if (itemsByItemType == null)
		{
			return 0L;
		}
		for (int i = 0; i < itemsByItemType.Length; i++)
		{
			if (itemsByItemType[i].i64ItemID == i64ItemID)
			{
				return itemsByItemType[i].i64ItemNum;
			}
		}
		return 0L;
	}

	/// <summary>
	/// Returns a new ITEM filled through AddItem rather than the slot itself, so edits to the
	/// result do not reach the inventory.
	/// </summary>
	public COMMON.ITEM GetItemByItemTypeItemID(COMMON.eItem_Type Itemtype, long i64ItemID)
	{
		COMMON.ITEM[] itemsByItemType = this.GetItemsByItemType(Itemtype);
		if (itemsByItemType == null)
		{
			return null;
		}
		for (int i = 0; i < itemsByItemType.Length; i++)
		{
			if (itemsByItemType[i].i64ItemID == i64ItemID)
			{
				COMMON.ITEM copy = new COMMON.ITEM();
				copy.AddItem(itemsByItemType[i]);
				return copy;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the count of the first stack with this unique; further stacks of the same unique are
	/// not summed.
	/// </summary>
	public long GetItemNumByItemPosTypeItemUnique(COMMON.eITEM_POSTYPE eItemPosType, int i32ItemUnique)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType(eItemPosType);
		if (itemsByItemPosType == null)
		{
			return 0L;
		}
		for (int i = 0; i < itemsByItemPosType.Length; i++)
		{
			if (itemsByItemPosType[i].i32ItemUnique == i32ItemUnique)
			{
				return itemsByItemPosType[i].i64ItemNum;
			}
		}
		return 0L;
	}

	/// <summary>
	/// Attribute flags are tested in a fixed order, and the first flag that matches returns a User
	/// resource value instead of an inventory count, so an item carrying two of these flags is
	/// answered by the earlier test. Without any of them, the count of the first stack in the tab
	/// for its item type is returned; an unknown unique gives 0.
	/// </summary>
	public long GetItemNumByItemUnique(int i32ItemUnique)
	{
		COMMON.ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(i32ItemUnique);
		if (itemInfo == null)
		{
			return 0L;
		}
		if (itemInfo.IsItemAtb(4096L))
		{
			return User.Instance.GetActionPower(COMMON.eACTIONPOWER_TYPE.SCENARIO);
		}
		if (itemInfo.IsItemAtb(8192L))
		{
			return User.Instance.GetActionPower(COMMON.eACTIONPOWER_TYPE.RAID);
		}
		if (itemInfo.IsItemAtb(16384L))
		{
			return User.Instance.GetActionPower(COMMON.eACTIONPOWER_TYPE.PVP);
		}
		if (itemInfo.IsItemAtb(2097152L))
		{
			return User.Instance.GetActionPower(COMMON.eACTIONPOWER_TYPE.MAZE);
		}
		if (itemInfo.IsItemAtb(4194304L))
		{
			return User.Instance.GetActionPower(COMMON.eACTIONPOWER_TYPE.SKILLPOINT);
		}
		if (itemInfo.IsItemAtb(16777216L))
		{
			return User.Instance.GetCash(UILobbyUserInfo.eResourceType.FriendPoint);
		}
		return this.GetItemNumByItemTypeItemUnique(itemInfo.eItemType, i32ItemUnique);
	}

	/// <summary>
	/// Maps the item type to its tab and delegates to the position-type overload.
	/// </summary>
	public long GetItemNumByItemTypeItemUnique(COMMON.eItem_Type eItemType, int i32ItemUnique)
	{
		COMMON.eITEM_POSTYPE itemPosTypeByItemType = Define_Item.GetItemPosTypeByItemType(eItemType);
		return this.GetItemNumByItemTypeItemUnique(itemPosTypeByItemType, i32ItemUnique);
	}

	/// <summary>
	/// Returns the count of the first stack with this unique in the tab, or 0.
	/// </summary>
	public long GetItemNumByItemTypeItemUnique(COMMON.eITEM_POSTYPE eItemPosType, int i32ItemUnique)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType(eItemPosType);
		if (itemsByItemPosType == null)
		{
			return 0L;
		}
		for (int i = 0; i < itemsByItemPosType.Length; i++)
		{
			if (itemsByItemPosType[i].i32ItemUnique == i32ItemUnique)
			{
				return itemsByItemPosType[i].i64ItemNum;
			}
		}
		return 0L;
	}

	/// <summary>
	/// Returns the live array of the tab for this item type, or null when the mapped position is
	/// outside 0..2.
	/// </summary>
	public COMMON.ITEM[] GetItemsByItemType(COMMON.eItem_Type eItemType)
	{
		return this.GetItemsByItemPosType(Define_Item.GetItemPosTypeByItemType(eItemType));
	}

	/// <summary>
	/// Gives the same result as GetItemsByItemType.
	/// </summary>
	public COMMON.ITEM[] GetAllTypeItemsByItemType(COMMON.eItem_Type eItemType)
	{
		return this.GetItemsByItemPosType(Define_Item.GetItemPosTypeByItemType(eItemType));
	}

	/// <summary>
	/// Reports whether the equipment tab holds a candidate for this slot of one of the user's
	/// heroes. A candidate needs a use level at or below the hero's level and an item type that
	/// maps to eEquipItemPosType; for the weapon slot with a known equipped item, the weapon types
	/// must also match.
	/// </summary>
	public bool IsEquipItemByHeroInfo(COMMON.clHeroInfo _HeroInfo, COMMON.eEQUIPITEM_POSTYPE eEquipItemPosType, COMMON.ITEM _EquipItem)
	{
		if (!User.Instance.IsMyHero(_HeroInfo.i64HeroID))
		{
			return false;
		}
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType(COMMON.eITEM_POSTYPE.INVEN_EQUIPMENT);
		if (itemsByItemPosType == null)
		{
			return false;
		}
		COMMON.ITEM_INFO equipItemInfo = null;
		if (_EquipItem != null)
		{
			equipItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_EquipItem.i32ItemUnique);
		}
		COMMON.ITEM_INFO itemInfo = null;
		bool isBetter = false;
		for (int i = 0; i < itemsByItemPosType.Length; i++)
		{
			if (itemsByItemPosType[i].i32ItemUnique > 0)
			{
				itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(itemsByItemPosType[i].i32ItemUnique);
				if (!(itemInfo == null))
				{
					if ((int)itemInfo.i16UseLevel <= _HeroInfo.GetLevel())
					{
						if (Define_Item.GetEquipPosTypeByItemType(itemInfo.eItemType) == eEquipItemPosType)
						{
							// With no item info for the equipped item, any weapon type is
							// accepted.
							if (eEquipItemPosType != COMMON.eEQUIPITEM_POSTYPE.WEAPON || equipItemInfo == null || itemInfo.GetWeaponType() == equipItemInfo.GetWeaponType())
							{
								// When the slot is empty, _IsItemByHeroInfo alone decides; when
								// something is equipped, the fight power check below overrides it.
								isBetter = this._IsItemByHeroInfo(COMMON.eITEM_POSTYPE.INVEN_EQUIPMENT, itemsByItemPosType[i], _HeroInfo);
								// The swapped-in fight power from CBattleManager must beat the
								// current one strictly: current 1500 and swapped 1520 gives true,
								// while equal values give false.
								if (_EquipItem != null && _EquipItem.i32ItemUnique > 0)
								{
									int fightPower = _HeroInfo.GetFightPower();
									int changedFightPower = CBattleManager.Instance.GetChangeEquipItemAbility(_HeroInfo.i64HeroID, _EquipItem.i64ItemID, itemsByItemPosType[i]);
									if (fightPower < changedFightPower)
									{
										isBetter = true;
									}
									else
									{
										isBetter = false;
									}
								}
								if (isBetter)
								{
									return true;
								}
							}
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Items of rank type NONE must match the weapon type that the character table gives for the
	/// hero's kind; other rank types pass, and an unknown unique fails.
	/// </summary>
	public bool _IsItemByHeroInfo(COMMON.eITEM_POSTYPE eItemPosType, COMMON.ITEM _Item, COMMON.clHeroInfo _HeroInfo)
	{
		COMMON.ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item.i32ItemUnique);
		if (itemInfo == null)
		{
			return false;
		}
		if (itemInfo.GetItemRankType() == COMMON.eITEM_RANK_TYPE.NONE)
		{
			NrTableCharInfo nrTableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_HeroInfo.Kind);
			return nrTableCharInfo != null && nrTableCharInfo.eWeaponType == itemInfo.GetWeaponType();
		}
		return true;
	}

	/// <summary>
	/// Calls DelStateAtb with the mask on occupied slots, stopping after 30 of them; with 45
	/// occupied slots, the last 15 are untouched.
	/// </summary>
	public void DelItemStateAtbByItemPosType(COMMON.eITEM_POSTYPE eItemPosType, long i64DelStateAtb)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType(eItemPosType);
		if (itemsByItemPosType == null)
		{
			return;
		}
		int count = 0;
		for (int i = 0; i < itemsByItemPosType.Length; i++)
		{
			if (itemsByItemPosType[i].i32ItemUnique > 0)
			{
				if (count >= 30)
				{
					break;
				}
				itemsByItemPosType[i].DelStateAtb(i64DelStateAtb);
				count++;
			}
		}
	}

	/// <summary>
	/// True as soon as any occupied slot in any tab carries state bit 1. The loop also tries
	/// position 3, which the accessor returns as null, so it is skipped.
	/// </summary>
	public bool CheckNewAddItem()
	{
		for (int i = 0; i <= 3; i++)
		{
			COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType((COMMON.eITEM_POSTYPE)i);
			if (itemsByItemPosType != null)
			{
				for (int j = 0; j < itemsByItemPosType.Length; j++)
				{
					if (itemsByItemPosType[j].i32ItemUnique > 0)
					{
						if (itemsByItemPosType[j].IsStateAtb(1L))
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Looks for an occupied slot with state bit 1 that passes the type filter. For eItemType below
	/// 17: NORMAL excludes box items, types of rank NONE or COMMON match by rank category, and
	/// other types need an exact item type except in the costume tab; values of 17 and above apply
	/// no filter.
	/// </summary>
	public bool IsNewAddItemByItemPosType(COMMON.eITEM_POSTYPE eItemPosType, COMMON.eItem_Type eItemType)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType(eItemPosType);
		COMMON.ITEM_INFO itemInfo = null;
		if (itemsByItemPosType != null)
		{
			for (int i = 0; i < itemsByItemPosType.Length; i++)
			{
				if (itemsByItemPosType[i].i32ItemUnique <= 0)
				{
					continue;
				}
				itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(itemsByItemPosType[i].i32ItemUnique);
				if (itemInfo == null)
				{
					continue;
				}
				if ((int)eItemType < 17)
				{
					if (eItemType == COMMON.eItem_Type.NORMAL)
					{
						if (itemInfo.eItemType == COMMON.eItem_Type.ITEM_TYPE_BOX)
						{
							continue;
						}
					}
					else if (COMMON.COMMON_Type.GetItemRankType(eItemType) == COMMON.eITEM_RANK_TYPE.NONE || COMMON.COMMON_Type.GetItemRankType(eItemType) == COMMON.eITEM_RANK_TYPE.COMMON)
					{
						if (itemInfo.GetItemRankType() != COMMON.COMMON_Type.GetItemRankType(eItemType))
						{
							continue;
						}
					}
					else if (eItemPosType != COMMON.eITEM_POSTYPE.INVEN_COSTUME && itemInfo.eItemType != eItemType)
					{
						continue;
					}
				}
				if (itemsByItemPosType[i].IsStateAtb(1L))
				{
					return true;
				}
			}
		}
		return false;
	}

	public void SetStateAtb(COMMON.eITEM_POSTYPE eItemPosType, short i16ItemPos, long i64ItemID, long i64StateAtb)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType(eItemPosType);
		if (itemsByItemPosType == null)
		{
			return;
		}
		if (i16ItemPos < 0 || i16ItemPos >= (short)itemsByItemPosType.Length)
		{
			return;
		}
		if (itemsByItemPosType[(int)i16ItemPos].i32ItemUnique == i64ItemID)
		{
			itemsByItemPosType[(int)i16ItemPos].i64StateAtb = i64StateAtb;
		}
		else
		{
			// The fallback scans the whole tab and writes the state to every slot whose positive
			// item ID equals i64ItemID, not just the first.
			for (int i = 0; i < itemsByItemPosType.Length; i++)
			{
				if (itemsByItemPosType[i].i64ItemID > 0L)
				{
					if (itemsByItemPosType[i].i64ItemID == i64ItemID)
					{
						itemsByItemPosType[i].i64StateAtb = i64StateAtb;
					}
				}
			}
		}
	}

	/// <summary>
	/// Delegates to the record's SetStateAtb; an unknown hero is ignored.
	/// </summary>
	public void SetEquipItemStateAtb(long i64HeroID, short i16ItemPos, long i64StateAtb)
	{
		COMMON.clCHAR_EQUIPITEM_DATA heroEquipItemDataByHeroID = this.GetHeroEquipItemDataByHeroID(i64HeroID);
		if (heroEquipItemDataByHeroID == null)
		{
			return;
		}
		heroEquipItemDataByHeroID.SetStateAtb(i16ItemPos, i64StateAtb);
	}

	/// <summary>
	/// Tries the slot at i16InvIndex first and then the first occupied slot with the same unique,
	/// setting the grade and returning that live slot; null when nothing matches.
	/// </summary>
	public COMMON.ITEM SetItemGrade(COMMON.eITEM_POSTYPE eItemPosType, short i16InvIndex, long i64ItemUnique, byte iItemGrade)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType(eItemPosType);
		if (itemsByItemPosType == null)
		{
			return null;
		}
		// Only an index at or past the end is rejected here; a negative index throws
		// IndexOutOfRangeException at the array access.
		if (itemsByItemPosType.Length <= (int)i16InvIndex)
		{
			return null;
		}
		if ((long)itemsByItemPosType[(int)i16InvIndex].i32ItemUnique == i64ItemUnique)
		{
			itemsByItemPosType[(int)i16InvIndex].byItemGrade = iItemGrade;
			return itemsByItemPosType[(int)i16InvIndex];
		}
		for (int i = 0; i < itemsByItemPosType.Length; i++)
		{
			if (itemsByItemPosType[i].i32ItemUnique > 0)
			{
				if ((long)itemsByItemPosType[i].i32ItemUnique == i64ItemUnique)
				{
					itemsByItemPosType[i].byItemGrade = iItemGrade;
					return itemsByItemPosType[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Delegates to the record's SetItemGrade; returns null for an unknown hero.
	/// </summary>
	public COMMON.ITEM SetEquipItemGrade(long i64HeroID, short i16ItemPos, byte iItemGrade)
	{
		COMMON.clCHAR_EQUIPITEM_DATA heroEquipItemDataByHeroID = this.GetHeroEquipItemDataByHeroID(i64HeroID);
		if (heroEquipItemDataByHeroID == null)
		{
			return null;
		}
		return heroEquipItemDataByHeroID.SetItemGrade(i16ItemPos, iItemGrade);
	}

	public COMMON.ITEM SetItemInscription(COMMON.eITEM_POSTYPE eItemPosType, short i16InvIndex, long i64ItemUnique, int i32SkillUnique, byte iInscriptionLevel)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType(eItemPosType);
		if (itemsByItemPosType == null)
		{
			return null;
		}
		if (itemsByItemPosType.Length <= (int)i16InvIndex)
		{
			return null;
		}
		if ((long)itemsByItemPosType[(int)i16InvIndex].i32ItemUnique == i64ItemUnique)
		{
			return itemsByItemPosType[(int)i16InvIndex];
		}
		for (int i = 0; i < itemsByItemPosType.Length; i++)
		{
			if (itemsByItemPosType[i].i32ItemUnique > 0)
			{
				if ((long)itemsByItemPosType[i].i32ItemUnique == i64ItemUnique)
				{
					return itemsByItemPosType[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Delegates to the record, which finds the item by unique and serial number; returns null for
	/// an unknown hero.
	/// </summary>
	public COMMON.ITEM SetEquipItemInscription(long i64HeroID, long i64ItemUnique, long i64ItemSerialNumber, int i32SkillUnique, byte iInscriptionLevel)
	{
		COMMON.clCHAR_EQUIPITEM_DATA heroEquipItemDataByHeroID = this.GetHeroEquipItemDataByHeroID(i64HeroID);
		if (heroEquipItemDataByHeroID == null)
		{
			return null;
		}
		return heroEquipItemDataByHeroID.SetItemInscription(i64ItemUnique, i64ItemSerialNumber, i32SkillUnique, iInscriptionLevel);
	}

	/// <summary>
	/// Overwrites the given slot through AddItem after checking both the tab and the position.
	/// </summary>
	public void SetItem(short i16PosType, short i16ItemPos, COMMON.ITEM _Item)
	{
		if (i16PosType <= -1 || i16PosType >= 3)
		{
			return;
		}
		int maxItemSlotNum = this.m_InvenTap[(int)i16PosType].GetMaxItemSlotNum();
		if (i16ItemPos < 0 || i16ItemPos >= (short)maxItemSlotNum)
		{
			return;
		}
		this.m_InvenTap[(int)i16PosType].m_Items[(int)i16ItemPos].AddItem(_Item);
	}

	/// <summary>
	/// Takes the tab and slot from the item itself. Unlike AddItem, a bad position is dropped
	/// without logging, and an item with unique &lt;= 0 is still passed to AddItem instead of
	/// resetting the slot.
	/// </summary>
	public void SetItem(COMMON.ITEM _Item)
	{
		if (_Item.i16PosType <= -1 || _Item.i16PosType >= 3)
		{
			return;
		}
		int maxItemSlotNum = this.m_InvenTap[(int)_Item.i16PosType].GetMaxItemSlotNum();
		if (_Item.i16ItemPos < 0 || _Item.i16ItemPos >= (short)maxItemSlotNum)
		{
			return;
		}
		this.m_InvenTap[(int)_Item.i16PosType].m_Items[(int)_Item.i16ItemPos].AddItem(_Item);
	}

	/// <summary>
	/// An existing stack with the same unique anywhere in the tab absorbs the count, whatever
	/// i16ItemPos says; the item goes into i16ItemPos only when no such stack exists. With unique
	/// 42 and count 5 in slot 9, an incoming 42 with count 3 aimed at slot 0 leaves slot 9 at 8 and
	/// slot 0 untouched.
	/// </summary>
	public void SetItemOverlapCheck(short i16PosType, short i16ItemPos, COMMON.ITEM _Item)
	{
		if (i16PosType <= -1 || i16PosType >= 3)
		{
			return;
		}
		int maxItemSlotNum = this.m_InvenTap[(int)i16PosType].GetMaxItemSlotNum();
		if (i16ItemPos < 0 || i16ItemPos >= (short)maxItemSlotNum)
		{
			return;
		}
		for (int i = 0; i < maxItemSlotNum; i++)
		{
			if (this.m_InvenTap[(int)i16PosType].m_Items[i].i32ItemUnique > 0)
			{
				if (this.m_InvenTap[(int)i16PosType].m_Items[i].i32ItemUnique == _Item.i32ItemUnique)
				{
					this.m_InvenTap[(int)i16PosType].m_Items[i].i64ItemNum += _Item.i64ItemNum;
					return;
				}
			}
		}
		this.m_InvenTap[(int)i16PosType].m_Items[(int)i16ItemPos].AddItem(_Item);
	}

	/// <summary>
	/// Dispatches on the source position type: 0..2 goes to the inventory handler, 20 to the
	/// hero-equipped handler and 30 to the user-equipped handler; any other value returns 0 with no
	/// change. Each handler returns 0, or its own nonzero code when the origin item cannot be
	/// found.
	/// </summary>
	public int SetItemMove(PROTOCOL.GAME.GS_ITEM_MOVE_ACK ack, COMMON.ITEM _Item_src, COMMON.ITEM _Item_dst)
	{
		if (ack.i16PosType_src > -1 && ack.i16PosType_src < 3)
		{
			return this.SetItemMove_Inventory(ack, _Item_src, _Item_dst);
		}
		if (ack.i16PosType_src == 20)
		{
			return this.SetItemMove_HeroEquipped(ack, _Item_src, _Item_dst);
		}
		if (ack.i16PosType_src == 30)
		{
			return this.SetItemMove_UserEquipped(ack, _Item_src, _Item_dst);
		}
		return 0;
	}

	/// <summary>
	/// Moves an equipped item back into a tab. The source is the live equip slot, taken from the
	/// hero record when i64HeroID_Origin &gt; 0 and from the user-equip slots otherwise; a missing
	/// slot returns 11.
	/// </summary>
	public int SetItemMove_Inventory(PROTOCOL.GAME.GS_ITEM_MOVE_ACK ack, COMMON.ITEM _Item_src, COMMON.ITEM _Item_dst)
	{
		if (ack.i64HeroID_Origin > 0L)
		{
			_Item_src = this.GetHeroEquipItemByItemPos(ack.i64HeroID_Origin, ack.i16ItemPos_Origin);
		}
		else
		{
			_Item_src = this.GetUserEquipItem((COMMON.COMMON_Type.eUser_EquipItem_Pos)ack.i16ItemPos_Origin);
		}
		if (_Item_src != null)
		{
			_Item_src.i64StateAtb = ack.i64StateAtb_src;
			_Item_src.i16PosType = ack.i16PosType_src;
			_Item_src.i16ItemPos = ack.i16ItemPos_src;
			// SetInvenItem must run before Init, because Init resets the same object that was just
			// handed to the tab.
			this.SetInvenItem(_Item_src);
			_Item_src.Init();
		}
		else
		{
			return 11;
		}
		return 0;
	}

	/// <summary>
	/// Equips an inventory item on a hero, swapping with whatever the hero had. _Item_src becomes
	/// the live origin inventory slot, and the caller's non-null _Item_dst is filled with the
	/// hero's current slot, or reset when the hero has no record; a missing origin slot returns 22.
	/// </summary>
	public int SetItemMove_HeroEquipped(PROTOCOL.GAME.GS_ITEM_MOVE_ACK ack, COMMON.ITEM _Item_src, COMMON.ITEM _Item_dst)
	{
		_Item_src = this.GetItemByPosTypeItemPos(ack.i16PosType_Origin, ack.i16ItemPos_Origin);
		this.GetHeroEquipItemByItemPos(ack.i64HeroID_Origin, (COMMON.eEQUIPITEM_POSTYPE)ack.i16ItemPos_src, ref _Item_dst);
		if (_Item_src != null)
		{
			_Item_src.i64StateAtb = ack.i64StateAtb_src;
			_Item_src.i16PosType = ack.i16PosType_src;
			_Item_src.i16ItemPos = ack.i16ItemPos_src;
			// A displaced item is given the origin tab and slot, so the two items trade places.
			if (_Item_dst.i64ItemID > 0L)
			{
				_Item_dst.i16PosType = ack.i16PosType_Origin;
				_Item_dst.i16ItemPos = ack.i16ItemPos_Origin;
			}
			// The hero slot must take the source before the displaced item is written into the
			// origin slot, because _Item_src is that same origin slot object.
			this.SetHeroEquipItem(ack.i64HeroID_Origin, _Item_src.i16ItemPos, _Item_src);
			if (_Item_dst.i64ItemID > 0L)
			{
				this.SetItem(_Item_dst.i16PosType, _Item_dst.i16ItemPos, _Item_dst);
			}
			else
			{
				_Item_src.Init();
			}
			// When the merge flag is 1, the origin slot is reset after the other steps, whatever
			// was placed there.
			if (ack.byIsMerge_dst == 1)
			{
				_Item_src.Init();
			}
		}
		else
		{
			return 22;
		}
		return 0;
	}

	/// <summary>
	/// Equips an inventory item in a user-equip slot. The current occupant is read into _Item_dst
	/// only when the ack carries a positive destination ID; otherwise the caller's _Item_dst
	/// decides the swap branch below. A missing origin slot returns 33.
	/// </summary>
	public int SetItemMove_UserEquipped(PROTOCOL.GAME.GS_ITEM_MOVE_ACK ack, COMMON.ITEM _Item_src, COMMON.ITEM _Item_dst)
	{
		_Item_src = this.GetItemByPosTypeItemPos(ack.i16PosType_Origin, ack.i16ItemPos_Origin);
		if (ack.i64ItemID_dst > 0L)
		{
			this.GetUserEquipItem((COMMON.COMMON_Type.eUser_EquipItem_Pos)ack.i16ItemPos_src, ref _Item_dst);
		}
		if (_Item_src != null)
		{
			_Item_src.i64StateAtb = ack.i64StateAtb_src;
			_Item_src.i16PosType = ack.i16PosType_src;
			_Item_src.i16ItemPos = ack.i16ItemPos_src;
			if (_Item_dst.i64ItemID > 0L)
			{
				// Unlike the hero path, a displaced item takes its position from the ack's
				// destination fields.
				_Item_dst.i16PosType = ack.i16PosType_dst;
				_Item_dst.i16ItemPos = ack.i16ItemPos_dst;
			}
			// Both writes use the overlap-check setters, so matching uniques stack instead of
			// being replaced.
			this.SetUserEquipItemOverlapCheck(_Item_src.i16ItemPos, _Item_src);
			if (_Item_dst.i64ItemID > 0L)
			{
				this.SetItemOverlapCheck(_Item_dst.i16PosType, _Item_dst.i16ItemPos, _Item_dst);
			}
			else
			{
				_Item_src.Init();
			}
			// Either merge flag resets the origin slot after the moves.
			if (ack.byIsMerge_src == 1 || ack.byIsMerge_dst == 1)
			{
				_Item_src.Init();
			}
		}
		else
		{
			return 33;
		}
		return 0;
	}

	/// <summary>
	/// Orders by grade descending, then rank descending, then unique ascending. For A with grade 3,
	/// rank 1 and unique 50 and B with grade 3, rank 2 and unique 10, B sorts first. List.Sort is
	/// not stable, so items with identical keys may end up in any order.
	/// </summary>
	public static int SortInventory(COMMON.ITEM _A, COMMON.ITEM _B)
	{
		if ((int)_B.byItemGrade == (int)_A.byItemGrade)
		{
			if ((int)_B.byItemRank == (int)_A.byItemRank)
			{
				return _A.i32ItemUnique.CompareTo(_B.i32ItemUnique);
			}
			return _B.byItemRank.CompareTo(_A.byItemRank);
		}
		else
		{
			return _B.byItemGrade.CompareTo(_A.byItemGrade);
		}
	}

	/// <summary>
	/// Lists with zero or one item are returned as they are; the same guard is used by the other
	/// sort helpers.
	/// </summary>
	public void SetSortInventory(List<COMMON.ITEM> _ListItem)
	{
		if (_ListItem.Count <= 1)
		{
			return;
		}
		_ListItem.Sort(new Comparison<COMMON.ITEM>(CInventory.SortInventory));
	}

	/// <summary>
	/// Counts occupied slots (unique &gt; 0), whereas GetItemsCountByItemPosType returns the tab's
	/// capacity.
	/// </summary>
	public int GetItemCountByItemPosType(COMMON.eITEM_POSTYPE eItemPosType)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType(eItemPosType);
		if (itemsByItemPosType == null)
		{
			return 0;
		}
		int count = 0;
		for (int i = 0; i < itemsByItemPosType.Length; i++)
		{
			if (itemsByItemPosType[i].i32ItemUnique > 0)
			{
				count++;
			}
		}
		return count;
	}

	public int GetItemsCountByItemPosType(COMMON.eITEM_POSTYPE eItemPosType)
	{
		if ((int)eItemPosType <= -1 || (int)eItemPosType >= 3)
		{
			return 0;
		}
		return this.m_InvenTap[(int)eItemPosType].GetMaxItemSlotNum();
	}

	/// <summary>
	/// Ascending by the material table's add count; the table is queried twice per comparison.
	/// </summary>
	public static int SortItemMaterial(COMMON.ITEM _A, COMMON.ITEM _B)
	{
		int addCount = NrTSingleton<TableItem_Material>.Instance.GetAddCount(_B.i32ItemUnique);
		return NrTSingleton<TableItem_Material>.Instance.GetAddCount(_A.i32ItemUnique).CompareTo(addCount);
	}

	/// <summary>
	/// Highest fight power first.
	/// </summary>
	public static int SortItemFightPower(COMMON.ITEM _A, COMMON.ITEM _B)
	{
		return _B.i32FightPower.CompareTo(_A.i32FightPower);
	}

	public void SetSortItemMaterial(List<COMMON.ITEM> _ListItem)
	{
		if (_ListItem.Count <= 1)
		{
			return;
		}
		_ListItem.Sort(new Comparison<COMMON.ITEM>(CInventory.SortItemMaterial));
	}

	/// <summary>
	/// Ascending by unique only.
	/// </summary>
	public static int SortItemNormal(COMMON.ITEM _A, COMMON.ITEM _B)
	{
		return _A.i32ItemUnique.CompareTo(_B.i32ItemUnique);
	}

	public void SetSortItemNormal(List<COMMON.ITEM> _ListItem)
	{
		if (_ListItem.Count <= 1)
		{
			return;
		}
		_ListItem.Sort(new Comparison<COMMON.ITEM>(CInventory.SortItemNormal));
	}

	public void SetSortItemFightPower(List<COMMON.ITEM> _ListItem)
	{
		if (_ListItem.Count <= 1)
		{
			return;
		}
		_ListItem.Sort(new Comparison<COMMON.ITEM>(CInventory.SortItemFightPower));
	}

	/// <summary>
	/// Collects tab items that fit the equipment slot and the weapon type (WEAPON_NONE accepts
	/// any). Items with attribute 2048 need the hero to be leader, and in depravity-temple mode
	/// items flagged as disabled there are skipped. The list is sorted by fight power and the top
	/// live slot is returned, or null; ties may come back in either order.
	/// </summary>
	public COMMON.ITEM GetBestItemFightPower(COMMON.eWEAPON_TYPE eWeaponType, COMMON.eITEM_POSTYPE eItemPosType, COMMON.eEQUIPITEM_POSTYPE eEquipItemPosType, long i64HeroID, bool isDepravityTemple = false)
	{
		COMMON.ITEM[] itemsByItemPosType = this.GetItemsByItemPosType(eItemPosType);
		if (itemsByItemPosType == null)
		{
			return null;
		}
		int itemCount = itemsByItemPosType.Length;
		COMMON.ITEM_INFO itemInfo = null;
		this.m_ListItem.Clear();
		for (int i = 0; i < itemCount; i++)
		{
			itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(itemsByItemPosType[i].i32ItemUnique);
			if (itemInfo != null)
			{
				if (Define_Item.GetEquipPosTypeByItemType(itemInfo.eItemType) == eEquipItemPosType)
				{
					if (eWeaponType == COMMON.eWEAPON_TYPE.WEAPON_NONE || eWeaponType == itemInfo.GetWeaponType())
					{
						if (!itemInfo.IsItemAtb(2048L) || User.Instance.HerosInvetory.IsLeader(i64HeroID))
						{
							if (!isDepravityTemple || !User.Instance.m_NewDepravityTempleManager.IsDisableItem(itemsByItemPosType[i].i64ItemID))
							{
								this.m_ListItem.Add(itemsByItemPosType[i]);
							}
						}
					}
				}
			}
		}
		this.SetSortItemFightPower(this.m_ListItem);
		if (this.m_ListItem.Count > 0)
		{
			return this.m_ListItem[0];
		}
		return null;
	}

	/// <summary>
	/// Unlike SetHeroEquipItem, an unknown hero is ignored rather than given a record; a count of 0
	/// or less resets the slot.
	/// </summary>
	public void SetEquipItemNum(long i64HeroID, short i16ItemPos, long i64ItemNum)
	{
		if (i16ItemPos <= -1 || i16ItemPos >= 9)
		{
			return;
		}
		if (this.m_HeroEquipItem.ContainsKey(i64HeroID))
		{
			if (i64ItemNum <= 0L)
			{
				this.m_HeroEquipItem[i64HeroID].EQUIPITEM[(int)i16ItemPos].Init();
			}
			else
			{
				this.m_HeroEquipItem[i64HeroID].EQUIPITEM[(int)i16ItemPos].i64ItemNum = i64ItemNum;
			}
		}
	}
}
