/*
 * Keeps several kinds of per-player state on the User component and sends the matching game-server
 * requests. Item recommendations form a list: AddItemRecommend filters and appends items,
 * CheckAutoEquipHeroSub tests only the head entry against the auto-equip hero list through
 * IsAutoEquipHero, and either opens the recommend popup or drops the entry. Camp helpers read and
 * write a four-slot hero array, while camp grade and slot-open flags are unpacked from the
 * CAMP_INFO user sub data. Request senders follow one pattern: check IsSendPacket, fill a pooled
 * packet, send it, release it, then call SetSendPacket. Pack and hero cut scenes can play at once
 * or be reserved in a field and shown later.
 */
using System;
using Teldetec.COMMON;
using Teldetec.Framework.Stage;
using Core.Memory;
using foundation;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using UnityEngine;

public partial class User : MonoBehaviour
{
	public bool CheckAutoEquipHeroSub()
	{
		// Only the head of the recommendation list is examined on each call.
		ITEM_RECOMMEND_DATA itemRecommend = User.Instance.GetItemRecommend(0);
		if (itemRecommend == null)
		{
			return false;
		}
		ITEM item = null;
		item = User.Instance.ItemInventory.GetItemByPosTypeItemPos(itemRecommend.i16PosType, itemRecommend.i16ItemPos);
		ITEM_INFO iTEM_INFO = (item != null) ? NrTSingleton<ItemManager>.Instance.GetItemInfo(item.i32ItemUnique) : null;
		// A recommendation whose item is no longer in the inventory, or has no item info, is
		// logged and dropped so the next call can move on to the following entry.
		if (item == null || iTEM_INFO == null)
		{
			Debug.LogError("CheckAutoEquipHero Item == null ID:" + itemRecommend.i64ItemID + " :" + itemRecommend.i16PosType + " :" + itemRecommend.i16ItemPos);
			RemoveItemRecommend(itemRecommend.i64ItemID);
			return false;
		}
		int i32AddFightPower = 0;
		for (int i = 0; i < this.m_ListAutoEquipHeros.Count; i++)
		{
			// The first hero that gains fight power gets the popup and the method returns at once.
			// The entry is not removed on this path, so it stays at index 0.
			if (this.IsAutoEquipHero(item, this.m_ListAutoEquipHeros[i], ref i32AddFightPower))
			{
				eEQUIPITEM_POSTYPE equipPosTypeByItemType = Define_Item.GetEquipPosTypeByItemType(iTEM_INFO.eItemType);
				UIItem_Recommend uIItem_Recommend = UIFormManager.Instance.OpenUIForm<UIItem_Recommend>("Item_Recommend", TsLoadRequest.LoadType.None, "UI Root (2D)");
				if (uIItem_Recommend != null && !uIItem_Recommend.SetItem_Recommend(iTEM_INFO, item, this.m_ListAutoEquipHeros[i], i32AddFightPower, (short)equipPosTypeByItemType))
				{
				}
				return true;
			}
		}
		// No hero would gain power from this item, so the recommendation is discarded.
		RemoveItemRecommend(itemRecommend.i64ItemID);
		return false;
	}
	/// <summary>
	/// Returns true only when equipping the item would raise the hero's fight power. On success it
	/// writes the gain to i32AddFightPower; on failure the ref value is left as it was.
	/// </summary>
	public bool IsAutoEquipHero(ITEM _Item, clHeroInfo _HeroInfo, ref int i32AddFightPower)
	{
		ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(_Item.i32ItemUnique);
		if (itemInfo == null)
		{
			return false;
		}
		eEQUIPITEM_POSTYPE equipPosTypeByItemType = Define_Item.GetEquipPosTypeByItemType(itemInfo.eItemType);
		int num = 0;
		eWEAPON_TYPE weaponType = eWEAPON_TYPE.MAX_WEAPON_NUM;
		// Weapons are rejected when the hero's character table entry uses a different weapon type.
		// If that table entry is missing, the weapon check is skipped.
		if (itemInfo.GetItemRankType() == eITEM_RANK_TYPE.WEAPON)
		{
			weaponType = itemInfo.GetWeaponType();
			NrTableCharInfo charInfo = NrTSingleton<TableCharInfo>.Instance.Get(_HeroInfo.Kind);
			if (charInfo != null && charInfo.eWeaponType != weaponType)
			{
				return false;
			}
		}
		ITEM heroEquipItemDataByHeroID = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(_HeroInfo.i64HeroID, equipPosTypeByItemType);
		// When the slot already holds an item, the projected power assumes a swap. Otherwise it
		// assumes the item is added to an empty slot.
		if (heroEquipItemDataByHeroID != null && heroEquipItemDataByHeroID.i32ItemUnique > 0)
		{
			num = CBattleManager.Instance.GetChangeEquipItemAbility(_HeroInfo.i64HeroID, heroEquipItemDataByHeroID.i64ItemID, _Item);
		}
		else
		{
			num = CBattleManager.Instance.GetFightPowerByAddItem(_HeroInfo.i64HeroID, _Item);
		}
		// For example, a current power of 1000 and a projected 1150 give i32AddFightPower 150 and
		// return true. A projected 1000 returns false, because equal power is not a gain.
		if (num > _HeroInfo.GetFightPower())
		{
			i32AddFightPower = num - _HeroInfo.GetFightPower();
			// In the editor only, this logs the case where a lower-grade item still raises power
			// over the equipped higher-grade one.
			if (TsPlatform.IsEditor && heroEquipItemDataByHeroID != null && heroEquipItemDataByHeroID.i32ItemUnique > 0 && heroEquipItemDataByHeroID.byItemGrade > _Item.byItemGrade)
			{
				Debug.LogError(string.Concat(new object[]
				{
					"FindAutoEquipHero ",
					_HeroInfo.Kind,
					" CurFightPowr:",
					_HeroInfo.GetFightPower(),
					" :",
					num,
					" AddFightPower:",
					i32AddFightPower,
					" :",
					heroEquipItemDataByHeroID.byItemGrade,
					" :",
					heroEquipItemDataByHeroID.i32ItemUnique,
					" :",
					_Item.byItemGrade,
					" : ",
					_Item.i32ItemUnique
				}));
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Comparison delegate that orders recommendations by byItemGrade, highest grade first.
	/// </summary>
	private static int Sort_Item_Recommend(ITEM_RECOMMEND_DATA _A, ITEM_RECOMMEND_DATA _B)
	{
		return _B.byItemGrade.CompareTo(_A.byItemGrade);
	}
	/// <summary>
	/// Appends an item to the recommendation list unless it duplicates an entry or is outranked by
	/// one. Each item type keeps at most one recommendation, and weapons are also kept apart by
	/// weapon type.
	/// </summary>
	public void AddItemRecommend(ITEM _Item, ITEM_INFO _ItemInfo, bool bCheckEvent = true)
	{
		// Setting the "ItemRecomand" preference to 1 turns recommendations off entirely.
		if (PlayerPrefs.GetInt("ItemRecomand", 0) == 1)
		{
			return;
		}
		// While an event is active, recommendations are skipped unless the caller passes
		// bCheckEvent as false.
		if (bCheckEvent && EventManager.Instance.IsEventActive)
		{
			return;
		}
		eWEAPON_TYPE eWEAPON_TYPE = eWEAPON_TYPE.MAX_WEAPON_NUM;
		if (_ItemInfo.GetItemRankType() == eITEM_RANK_TYPE.WEAPON)
		{
			eWEAPON_TYPE = _ItemInfo.GetWeaponType();
		}
		ITEM_INFO itemInfo;
		for (int i = 0; i < this.m_ListItemRecommend.Count; i++)
		{
			// The same item ID already in the list ends the call without adding anything.
			if (this.m_ListItemRecommend[i].i64ItemID == _Item.i64ItemID)
			{
				return;
			}
			itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(this.m_ListItemRecommend[i].i32ItemUnique);
			// If an existing entry has no item info, the whole add is abandoned rather than only
			// skipping that entry.
			if (itemInfo == null)
			{
				return;
			}
			if (_ItemInfo.eItemType == itemInfo.eItemType)
			{
				if (_ItemInfo.GetItemRankType() == eITEM_RANK_TYPE.WEAPON)
				{
					// For weapons, an entry of a different weapon type does not compete with the
					// new item, so the loop moves on.
					if (eWEAPON_TYPE != itemInfo.GetWeaponType())
					{
						continue;
					}
				}
				// For example, an existing grade 3 entry blocks a new grade 3 item. A new grade 4
				// item removes the grade 3 entry, and the new item is appended after the loop.
				if (_ItemInfo.byItemGrade <= itemInfo.byItemGrade)
				{
					return;
				}
				RemoveItemRecommend(this.m_ListItemRecommend[i].i64ItemID);
			}
		}
		ITEM_RECOMMEND_DATA iTEM_RECOMMEND_DATA = new ITEM_RECOMMEND_DATA();
		iTEM_RECOMMEND_DATA.Add(_Item);
		this.m_ListItemRecommend.Add(iTEM_RECOMMEND_DATA);
	}
	public ITEM_RECOMMEND_DATA GetItemRecommend(int i32Index)
	{
		// Any index outside the list yields null, so callers can probe index 0 on an empty list.
		if (i32Index < 0 || i32Index >= this.m_ListItemRecommend.Count)
		{
			return null;
		}
		return this.m_ListItemRecommend[i32Index];
	}
	/// <summary>
	/// Removes only the first entry with this item ID.
	/// </summary>
	public void RemoveItemRecommend(long i64ItemID)
	{
		for (int i = 0; i < this.m_ListItemRecommend.Count; i++)
		{
			if (this.m_ListItemRecommend[i].i64ItemID == i64ItemID)
			{
				this.m_ListItemRecommend.RemoveAt(i);
				break;
			}
		}
	}
	/// <summary>
	/// Clears every pending recommendation and closes the popup that may be showing one of them.
	/// </summary>
	public void RemoveItemRecommendAll()
	{
		this.m_ListItemRecommend.Clear();
		UIFormManager.Instance.CloseUIForm<UIItem_Recommend>("Item_Recommend");
	}
	public void AddCampHeroData(byte byIndex, CAMP_HERO_DATA _CampHeroData)
	{
		// byIndex is a byte, so only the upper bound can reject a value. Indices 4 to 255 are
		// ignored silently.
		if (byIndex < 0 || byIndex >= 4)
		{
			return;
		}
		this.m_CampHeroData[(int)byIndex].Set(_CampHeroData);
	}
	public void SetCampHeroData(byte byIndex, long i64HeroID, long _i64StartTimeSec)
	{
		if (byIndex < 0 || byIndex >= 4)
		{
			return;
		}
		this.m_CampHeroData[(int)byIndex].Set(byIndex, i64HeroID, _i64StartTimeSec);
	}
	/// <summary>
	/// Resets the first slot holding this hero, which frees that camp slot.
	/// </summary>
	public void InitCampHeroData(long i64HeroID)
	{
		for (int i = 0; i < 4; i++)
		{
			if (this.m_CampHeroData[i].i64HeroID == i64HeroID)
			{
				this.m_CampHeroData[i].Init();
				return;
			}
		}
	}
	public bool IsCampHero(long i64HeroID)
	{
		// Hero IDs of zero or below are never matched, so an empty slot cannot match a zero ID.
		if (i64HeroID <= 0L)
		{
			return false;
		}
		for (int i = 0; i < 4; i++)
		{
			if (this.m_CampHeroData[i].i64HeroID == i64HeroID)
			{
				return true;
			}
		}
		return false;
	}
	public CAMP_HERO_DATA GetCampHeroData(byte byIndex)
	{
		if (byIndex < 0 || byIndex >= 4)
		{
			return null;
		}
		return this.m_CampHeroData[(int)byIndex];
	}
	public CAMP_HERO_DATA GetCampHeroDataByHeroID(long i64HeroID)
	{
		if (i64HeroID <= 0L)
		{
			return null;
		}
		for (byte b = 0; b < 4; b += 1)
		{
			if (this.m_CampHeroData[(int)b].i64HeroID == i64HeroID)
			{
				return this.m_CampHeroData[(int)b];
			}
		}
		return null;
	}
	/// <summary>
	/// Returns the slot index from 0 to 3, or -1 when the ID is invalid or the hero is not in camp.
	/// </summary>
	public int GetCampIndexByHeroID(long i64HeroID)
	{
		if (i64HeroID <= 0L)
		{
			return -1;
		}
		for (byte b = 0; b < 4; b += 1)
		{
			if (this.m_CampHeroData[(int)b].i64HeroID == i64HeroID)
			{
				return (int)b;
			}
		}
		return -1;
	}
	/// <summary>
	/// Completion for one hero depends on the camp table of the current grade and on that hero's
	/// start time.
	/// </summary>
	public bool IsCampComplete(long i64HeroID)
	{
		if (i64HeroID <= 0L)
		{
			return false;
		}
		CAMP_HERO_DATA campHeroDataByHeroID = this.GetCampHeroDataByHeroID(i64HeroID);
		if (campHeroDataByHeroID == null)
		{
			return false;
		}
		byte campGrade = this.GetCampGrade();
		NrTableCamp_Data_Table campDataTable = NrTSingleton<TableCamp_Data_Table>.Instance.GetCampDataTable((int)campGrade);
		return campDataTable != null && campDataTable.IsCampComplete(campHeroDataByHeroID.i64StartTimeSec);
	}
	/// <summary>
	/// Returns true as soon as any occupied slot is finished. A slot counts as finished when its
	/// elapsed time reaches the table maximum, or when the experience earned so far would lift the
	/// hero to the level limit of its grade.
	/// </summary>
	public bool IsCampComplete()
	{
		byte campGrade = this.GetCampGrade();
		NrTableCamp_Data_Table campDataTable = NrTSingleton<TableCamp_Data_Table>.Instance.GetCampDataTable((int)campGrade);
		if (campDataTable == null)
		{
			return false;
		}
		long l = 0L;
		long correctTimeSec = COMMON_Type.GetCorrectTimeSec();
		long num = 0L;
		short lv_LevelLimit = 1;
		clHeroInfo heroInfoByID;
		short lv_LevelLimit_Max = 1;
		for (int i = 0; i < 4; i++)
		{
			if (this.m_CampHeroData[i].i64HeroID > 0L)
			{
				// Elapsed seconds are measured against the corrected time from COMMON_Type rather
				// than the local clock.
				l = correctTimeSec - this.m_CampHeroData[i].i64StartTimeSec;
				if (l >= campDataTable.i64MaxTimeSec)
				{
					return true;
				}
				heroInfoByID = User.Instance.HerosInvetory.GetHeroInfoByID(this.m_CampHeroData[i].i64HeroID);
				// A hero missing from the hero inventory skips the level test, so only the time
				// limit can complete that slot.
				if (heroInfoByID != null)
				{
					num = campDataTable.GetAddExp(l);
					// For example, if the earned experience plus the current experience maps to
					// level 30 and the grade's limit is 30, the slot counts as complete.
					lv_LevelLimit = NrTSingleton<TableLevel_Exp>.Instance.GetLevelByExp(num + heroInfoByID.Exp, heroInfoByID.GetGrade());
					lv_LevelLimit_Max = NrTSingleton<TableHero_Level_Limit>.Instance.GetHero_Level_Limit(heroInfoByID.GetGrade());
					if (lv_LevelLimit_Max <= lv_LevelLimit)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	public int GetCampHeroCount()
	{
		int num = 0;
		for (int i = 0; i < 4; i++)
		{
			if (this.m_CampHeroData[i].i64HeroID > 0L)
			{
				num++;
			}
		}
		return num;
	}
	public int GetCampCompleteHeroCount()
	{
		int num = 0;
		// Each occupied slot is checked through IsCampComplete(long), which finds the slot again
		// by hero ID.
		for (byte b = 0; b < 4; b += 1)
		{
			if (this.m_CampHeroData[(int)b].i64HeroID > 0L && this.IsCampComplete(this.m_CampHeroData[(int)b].i64HeroID))
			{
				num++;
			}
		}
		return num;
	}
	/// <summary>
	/// The camp grade is read from the first byte field of the CAMP_INFO sub data. A stored 0 is
	/// treated as grade 1, so table lookups always get a grade of at least 1.
	/// </summary>
	public byte GetCampGrade()
	{
		long userSubDataValue = this.GetUserSubDataValue(eUSERSUBDATA_TYPE.CAMP_INFO);
		// The pooled union is used only to split the packed long into fields, and it is released
		// before returning.
		SUBDATA_UNION sUBDATA_UNION = ObjectPools.Acquire<SUBDATA_UNION>();
		sUBDATA_UNION.nSubData = userSubDataValue;
		byte b = (byte)sUBDATA_UNION.n8SubData_1;
		if (b == 0)
		{
			b = 1;
		}
		ObjectPools.Release(sUBDATA_UNION);
		return b;
	}
	/// <summary>
	/// SLOT_2 is open when the second sub-data byte is non-zero, and SLOT_3 when the third is
	/// non-zero. Every other slot value always reports open.
	/// </summary>
	public bool IsCampSlotOpen(eCAMP_SLOT eCampSlot)
	{
		long userSubDataValue = User.Instance.GetUserSubDataValue(eUSERSUBDATA_TYPE.CAMP_INFO);
		SUBDATA_UNION sUBDATA_UNION = ObjectPools.Acquire<SUBDATA_UNION>();
		sUBDATA_UNION.nSubData = userSubDataValue;
		byte b = (byte)sUBDATA_UNION.n8SubData_2;
		byte b2 = (byte)sUBDATA_UNION.n8SubData_3;
		// The bytes are copied into locals first, so releasing the union here does not affect the
		// checks below.
		ObjectPools.Release(sUBDATA_UNION);
		if (eCampSlot == eCAMP_SLOT.SLOT_2)
		{
			if (b == 0)
			{
				return false;
			}
		}
		else if (eCampSlot == eCAMP_SLOT.SLOT_3 && b2 == 0)
		{
			return false;
		}
		return true;
	}
	public bool Send_GS_CAMP_UPGRADE_REQ(byte byGrade)
	{
		// The request is refused while IsSendPacket rejects this packet ID. In that case nothing
		// is sent and false is returned.
		if (!User.Instance.IsSendPacket(ePACKET_ID.GS_CAMP_UPGRADE_REQ, true))
		{
			return false;
		}
		GS_CAMP_UPGRADE_REQ gS_CAMP_UPGRADE_REQ = ObjectPools.Acquire<GS_CAMP_UPGRADE_REQ>();
		gS_CAMP_UPGRADE_REQ.byGrade = byGrade;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CAMP_UPGRADE_REQ, gS_CAMP_UPGRADE_REQ);
		// The pooled packet goes back to the pool right after SendObject, so this method keeps no
		// reference to it.
		ObjectPools.Release(gS_CAMP_UPGRADE_REQ);
		// The packet ID is recorded with 1f. The other senders use the same call, and the camp set
		// request passes 0.2f.
		User.Instance.SetSendPacket(ePACKET_ID.GS_CAMP_UPGRADE_REQ, 1f);
		return true;
	}
	public bool Send_GS_CAMP_SLOT_OPEN_REQ(byte bySlotIndex)
	{
		if (!User.Instance.IsSendPacket(ePACKET_ID.GS_CAMP_SLOT_OPEN_REQ, true))
		{
			return false;
		}
		GS_CAMP_SLOT_OPEN_REQ gS_CAMP_SLOT_OPEN_REQ = ObjectPools.Acquire<GS_CAMP_SLOT_OPEN_REQ>();
		gS_CAMP_SLOT_OPEN_REQ.bySlotIndex = bySlotIndex;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CAMP_SLOT_OPEN_REQ, gS_CAMP_SLOT_OPEN_REQ);
		ObjectPools.Release(gS_CAMP_SLOT_OPEN_REQ);
		User.Instance.SetSendPacket(ePACKET_ID.GS_CAMP_SLOT_OPEN_REQ, 1f);
		return true;
	}
	public bool Send_GS_CAMP_SET_REQ(byte bySlotIndex, long i64HeroID, byte byHeroPosType)
	{
		if (!User.Instance.IsSendPacket(ePACKET_ID.GS_CAMP_SET_REQ, true))
		{
			return false;
		}
		GS_CAMP_SET_REQ gS_CAMP_SET_REQ = ObjectPools.Acquire<GS_CAMP_SET_REQ>();
		gS_CAMP_SET_REQ.bySlotIndex = bySlotIndex;
		gS_CAMP_SET_REQ.byHeroPosType = byHeroPosType;
		gS_CAMP_SET_REQ.i64HeroID = i64HeroID;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CAMP_SET_REQ, gS_CAMP_SET_REQ);
		ObjectPools.Release(gS_CAMP_SET_REQ);
		// This request records 0.2f, a smaller value than the 1f that the other senders here pass.
		User.Instance.SetSendPacket(ePACKET_ID.GS_CAMP_SET_REQ, 0.2f);
		return true;
	}
	public long GetItemNumByUnique(int i32ItemUnique)
	{
		// Four fixed unique values return user resources kept outside the inventory. Every other
		// value is counted in ItemInventory.
		switch (i32ItemUnique)
		{
		case 420001:
			return this.GetAgitWood();
		case 420002:
			return this.GetAgitIron();
		case 999999:
			return this.Money();
		case 988888:
			return this.Hearts;
		default:
			return this.ItemInventory.GetItemNumByItemUnique(i32ItemUnique);
		}
	}
	/// <summary>
	/// Always returns false as written.
	/// </summary>
	public bool IsStartMazeBattle()
	{
		return false;
	}
	/// <summary>
	/// The finish request reads its floor from this stored info, so this must be set before
	/// Send_GS_MAZE_BATTLE_FINISH_REQ is called.
	/// </summary>
	public void SetMazeBattleInfo(int i32FloorID, long i64StartTimeSec)
	{
		this.m_MazeBattleInfo.i32FloorID = i32FloorID;
		this.m_MazeBattleInfo.i64StartTimeSec = i64StartTimeSec;
	}
	public MAZE_BATTLE_INFO GetMazeBattleInfo()
	{
		return this.m_MazeBattleInfo;
	}
	public bool Send_GS_MAZE_BATTLE_START_REQ(int i32FloorID)
	{
		// With no maze action power left, a text-table notice is shown for 2.5 seconds and no
		// request is sent.
		if (User.Instance.GetActionPower(eACTIONPOWER_TYPE.MAZE) <= 0)
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", 25.ToString()), 2.5f, 0f);
			return false;
		}
		if (!User.Instance.IsSendPacket(ePACKET_ID.GS_MAZE_BATTLE_START_REQ, true))
		{
			return false;
		}
		GS_MAZE_BATTLE_START_REQ gS_MAZE_BATTLE_START_REQ = ObjectPools.Acquire<GS_MAZE_BATTLE_START_REQ>();
		gS_MAZE_BATTLE_START_REQ.i32FloorID = i32FloorID;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_MAZE_BATTLE_START_REQ, gS_MAZE_BATTLE_START_REQ);
		ObjectPools.Release(gS_MAZE_BATTLE_START_REQ);
		User.Instance.SetSendPacket(ePACKET_ID.GS_MAZE_BATTLE_START_REQ, 1f);
		return true;
	}
	public bool Send_GS_MAZE_BATTLE_FINISH_REQ(bool bWin, byte byGiveUp)
	{
		if (!User.Instance.IsSendPacket(ePACKET_ID.GS_MAZE_BATTLE_FINISH_REQ, true))
		{
			return false;
		}
		GS_MAZE_BATTLE_FINISH_REQ gS_MAZE_BATTLE_FINISH_REQ = ObjectPools.Acquire<GS_MAZE_BATTLE_FINISH_REQ>();
		// A win is sent as 1 and a loss as 0. The floor ID comes from m_MazeBattleInfo rather than
		// from a parameter.
		gS_MAZE_BATTLE_FINISH_REQ.byClear = (byte)(bWin ? 1 : 0);
		gS_MAZE_BATTLE_FINISH_REQ.i32FloorID = User.Instance.GetMazeBattleInfo().i32FloorID;
		gS_MAZE_BATTLE_FINISH_REQ.LogbIsAutoBattle = (int)User.Instance.LogbIsAutoBattle_Maze;
		gS_MAZE_BATTLE_FINISH_REQ.byGiveUp = byGiveUp;
		// Copies three use-item slots from UserUseItem. Each slot must hold a non-null Item for
		// this loop to read it.
		for (int i = 0; i < 3; i++)
		{
			gS_MAZE_BATTLE_FINISH_REQ.i32UseItemUnique[i] = User.Instance.UserUseItem[i].Item.i32ItemUnique;
			gS_MAZE_BATTLE_FINISH_REQ.i64UseItemNum[i] = User.Instance.UserUseItem[i].i64ItemUseCount;
		}
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_MAZE_BATTLE_FINISH_REQ, gS_MAZE_BATTLE_FINISH_REQ);
		ObjectPools.Release(gS_MAZE_BATTLE_FINISH_REQ);
		User.Instance.SetSendPacket(ePACKET_ID.GS_MAZE_BATTLE_FINISH_REQ, 1f);
		return true;
	}
	public void StartItemRecommend(float fDelayTime)
	{
		// Unity's Invoke looks up the method by this string after the delay, so the name must
		// match a method on this component.
		base.Invoke("CheckAutoEquipHero", fDelayTime);
	}
	public void SetPackItemEffect_Reservation(COMMON_Type.eITEMPACK_GETTPYE gettype, PACK_ITEM_SHOW_DATA_INFO[] item_bundle, bool bSendGiftMail, bool bShowDirect, COMMON_Type.OnCloseCallback callbackClose = null)
	{
		// Only box, add-item and polymorphing pack types are reserved. Any other type leaves the
		// current reservation untouched.
		if (gettype == COMMON_Type.eITEMPACK_GETTPYE.eITEMPACK_BOX || gettype == COMMON_Type.eITEMPACK_GETTPYE.eITEMPACK_ADDITEM || gettype == COMMON_Type.eITEMPACK_GETTPYE.eITEMPACK_POLYMORPHING)
		{
			// Initialize runs before SetInfo, so a new reservation replaces the previous one
			// instead of merging with it.
			this._ItemRandomCutSceneInfo.Initialize();
			this._ItemRandomCutSceneInfo.SetInfo(gettype, item_bundle, bSendGiftMail, bShowDirect, callbackClose);
		}
	}
	public bool IsPackItemEffect_Reservation()
	{
		return this._ItemRandomCutSceneInfo.IsActive;
	}
	/// <summary>
	/// Plays the reserved cut scene once and then clears the reservation. It does nothing when no
	/// reservation is active.
	/// </summary>
	public void ShowPackItemEffect_Reservation(GameObject obj)
	{
		if (!this._ItemRandomCutSceneInfo.IsActive)
		{
			return;
		}
		if (this._ItemRandomCutSceneInfo.ItemGetType == COMMON_Type.eITEMPACK_GETTPYE.eITEMPACK_BOX)
		{
			UICutScene_ItemRandomBox uICutScene_ItemRandomBox = UIFormManager.Instance.OpenUIForm<UICutScene_ItemRandomBox>("Lobby_Direct_ItemRandomBox", TsLoadRequest.LoadType.None, "UI Root (2D)");
			if (uICutScene_ItemRandomBox != null)
			{
				// Box packs play the whole bundle, while add-item and polymorphing packs play only
				// the first bundle element.
				uICutScene_ItemRandomBox.StartDirectRandomBox_Bundle(this._ItemRandomCutSceneInfo.item_bundle, this._ItemRandomCutSceneInfo.bSendGiftMail, this._ItemRandomCutSceneInfo.bShowDirect, this._ItemRandomCutSceneInfo.CloseCallback);
			}
		}
		else if (this._ItemRandomCutSceneInfo.ItemGetType == COMMON_Type.eITEMPACK_GETTPYE.eITEMPACK_ADDITEM || this._ItemRandomCutSceneInfo.ItemGetType == COMMON_Type.eITEMPACK_GETTPYE.eITEMPACK_POLYMORPHING)
		{
			UICutScene_ItemRandomBox uICutScene_ItemRandomBox2 = UIFormManager.Instance.OpenUIForm<UICutScene_ItemRandomBox>("Lobby_Direct_ItemRandomBox", TsLoadRequest.LoadType.None, "UI Root (2D)");
			if (uICutScene_ItemRandomBox2 != null)
			{
				uICutScene_ItemRandomBox2.StartDirectRandomBox(this._ItemRandomCutSceneInfo.item_bundle[0], this._ItemRandomCutSceneInfo.bSendGiftMail, this._ItemRandomCutSceneInfo.bShowDirect, this._ItemRandomCutSceneInfo.CloseCallback);
			}
		}
		// The reservation is cleared even if the form failed to open, so it is never shown twice.
		this._ItemRandomCutSceneInfo.Initialize();
	}
	public void ShowPackItemEffect(ITEM_INFO _ItemInfo, PACK_ITEM_SHOW_DATA_INFO[] item_bundle, int i32ItemIndex, bool bSendGiftMail, bool bShowDirect, COMMON_Type.OnCloseCallback callbackClose = null)
	{
		// Plays only for item infos that carry attribute bit 512 and when i32ItemIndex is zero or
		// more. Apart from this gate, the index is not used.
		if (_ItemInfo.IsItemAtb(512L) && i32ItemIndex >= 0)
		{
			if (_ItemInfo.eItemPack_GetType == COMMON_Type.eITEMPACK_GETTPYE.eITEMPACK_BOX)
			{
				UICutScene_ItemRandomBox uICutScene_ItemRandomBox = UIFormManager.Instance.OpenUIForm<UICutScene_ItemRandomBox>("Lobby_Direct_ItemRandomBox", TsLoadRequest.LoadType.None, "UI Root (2D)");
				if (uICutScene_ItemRandomBox != null)
				{
					uICutScene_ItemRandomBox.StartDirectRandomBox_Bundle(item_bundle, bSendGiftMail, bShowDirect, callbackClose);
				}
			}
			else if (_ItemInfo.eItemPack_GetType == COMMON_Type.eITEMPACK_GETTPYE.eITEMPACK_ADDITEM || _ItemInfo.eItemPack_GetType == COMMON_Type.eITEMPACK_GETTPYE.eITEMPACK_POLYMORPHING)
			{
				UICutScene_ItemRandomBox uICutScene_ItemRandomBox2 = UIFormManager.Instance.OpenUIForm<UICutScene_ItemRandomBox>("Lobby_Direct_ItemRandomBox", TsLoadRequest.LoadType.None, "UI Root (2D)");
				if (uICutScene_ItemRandomBox2 != null)
				{
					// Only item_bundle[0] is shown for these types, so the array must contain at
					// least one element.
					uICutScene_ItemRandomBox2.StartDirectRandomBox(item_bundle[0], bSendGiftMail, bShowDirect, callbackClose);
				}
			}
		}
	}
	/// <summary>
	/// Acts only on add-item packs. Other pack types are ignored, and the recommend popup stays
	/// open for them.
	/// </summary>
	public void ShowPackItemRandom(ITEM_INFO _ItemInfo, ITEM item_bundle, bool bSendGiftMail, bool bShowDirect, string strNotify = "")
	{
		if (_ItemInfo.eItemPack_GetType == COMMON_Type.eITEMPACK_GETTPYE.eITEMPACK_ADDITEM)
		{
			if (bShowDirect)
			{
				UICutScene_ItemRandom uICutScene_ItemRandom = UIFormManager.Instance.OpenUIForm<UICutScene_ItemRandom>("Lobby_Direct_ItemRandom", TsLoadRequest.LoadType.None, "UI Root (2D)");
				if (uICutScene_ItemRandom != null)
				{
					uICutScene_ItemRandom.StartDirectRandom(item_bundle, bSendGiftMail, bShowDirect, strNotify);
				}
			}
			else
			{
				// Without a direct showing, the item and its flags are stored in
				// m_ReserveItemRandomEffect so they can be played later.
				this.m_ReserveItemRandomEffect._Item.AddItem(item_bundle);
				this.m_ReserveItemRandomEffect.bSendGiftMail = bSendGiftMail;
				this.m_ReserveItemRandomEffect.bShowDirect = bShowDirect;
				this.m_ReserveItemRandomEffect.strNotify = strNotify;
			}
			// The recommend popup is closed whether the effect plays now or is stored for later.
			UIFormManager.Instance.CloseUIForm<UIItem_Recommend>("Item_Recommend");
		}
	}
	public void ShowPackHeroRandom(int showCount, HERO_GET_SHOW_DATA[] heroGetShowDataList, HERO_GET_SHOW_DATA heroGetShowData)
	{
		UICutScene_HeroRandomBox uICutScene_HeroRandomBox = UIFormManager.Instance.OpenUIForm<UICutScene_HeroRandomBox>("Lobby_Direct_HeroRandomBox", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (uICutScene_HeroRandomBox != null)
		{
			// A count above 1 plays the list as a bundle. Otherwise only the single
			// heroGetShowData entry is shown.
			if (showCount > 1)
			{
				uICutScene_HeroRandomBox.StartDirectRandomBox_Bundle(heroGetShowDataList);
			}
			else
			{
				uICutScene_HeroRandomBox.StartDirectRandomBox(heroGetShowData);
			}
		}
	}
	/// <summary>
	/// PVP and raid lists require the matching battle rank, and then a minimum user count. Other
	/// rank types skip the rank checks and return false at the final test.
	/// </summary>
	public bool IsShowRankingList(eBattleRANK_Type rankType)
	{
		if (rankType == eBattleRANK_Type.eRANK_Type_PVP && !this.IsBattleRank(eBattleRANK_Type.eRANK_Type_PVP))
		{
			return false;
		}
		if (rankType == eBattleRANK_Type.eRANK_Type_RAID && !this.IsBattleRank(eBattleRANK_Type.eRANK_Type_RAID))
		{
			return false;
		}
		// The threshold is 10 users, or 3 in the editor. For example, 9 PVP users hide the list on
		// a device but show it in the editor.
		int num = 10;
		if (TsPlatform.IsEditor)
		{
			num = 3;
		}
		return (rankType == eBattleRANK_Type.eRANK_Type_PVP && User.Instance.i32MaxAIPVP_UserNum >= num) || (rankType == eBattleRANK_Type.eRANK_Type_RAID && User.Instance.i32MaxRaid_UserNum >= num);
	}
	public bool IsOnedayRewardCheckATB(long _ATB, eONEDAY_BATTLE_TYPE onedayType)
	{
		// Valid types lie strictly between eNONE and eMAX. OneDay_BattleRewardInfo is indexed by
		// the type value minus one, and the result is true when any bit of _ATB is set in that
		// entry's mask.
		return onedayType > eONEDAY_BATTLE_TYPE.eNONE && onedayType < eONEDAY_BATTLE_TYPE.eMAX && 0L != (this.OneDay_BattleRewardInfo[(int)(onedayType - 1)].RewardCheckATB & _ATB);
	}
	public void SetOnedayRewardATB(long _ATB, eONEDAY_BATTLE_TYPE onedayType)
	{
		if (onedayType <= eONEDAY_BATTLE_TYPE.eNONE || onedayType >= eONEDAY_BATTLE_TYPE.eMAX)
		{
			return;
		}
		// The whole mask is replaced with _ATB rather than having bits added. After that, the
		// lobby form for the matching battle type rebuilds its reward button.
		this.OneDay_BattleRewardInfo[(int)(onedayType - 1)].RewardCheckATB = _ATB;
		if (onedayType == eONEDAY_BATTLE_TYPE.ePVP)
		{
			UIPVP_LobbyMain uIForm = UIFormManager.Instance.GetUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN", "UI Root (2D)", TsLoadRequest.LoadType.None);
			uIForm.InitRewardButton();
			return;
		}
		if (onedayType == eONEDAY_BATTLE_TYPE.eGUILD_PVP)
		{
			UIPVP_Guild uIForm2 = UIFormManager.Instance.GetUIForm<UIPVP_Guild>("Guild_PVP", "UI Root (2D)", TsLoadRequest.LoadType.None);
			uIForm2.InitRewardButton();
			return;
		}
		if (onedayType == eONEDAY_BATTLE_TYPE.eRAID)
		{
			UIEnterBattle_Raid uIForm3 = UIFormManager.Instance.GetUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE", "UI Root (2D)", TsLoadRequest.LoadType.None);
			uIForm3.InitRewardButton();
		}
	}
	public byte GetAttendanceDay(byte byAttendanceType)
	{
		// byAttendanceType is a byte, so only values of 11 and above are rejected. Out-of-range
		// types and missing attendance data both return day 0.
		if (byAttendanceType < 0 || byAttendanceType >= 11)
		{
			return 0;
		}
		ATTENDANCE_DATA attendanceDataByType = this.GetAttendanceDataByType(byAttendanceType);
		if (attendanceDataByType != null)
		{
			return attendanceDataByType.byDay;
		}
		return 0;
	}
	/// <summary>
	/// Unlike the other senders, this one has no IsSendPacket or SetSendPacket step, so it always
	/// sends and always returns true.
	/// </summary>
	public bool Send_GS_ABUSE_LOG_REQ(COMMON_Type.eABUSESEARCHTYPE detailType, float finalDistance, string msg)
	{
		GS_ABUSE_LOG_REQ gS_ABUSE_LOG_REQ = ObjectPools.Acquire<GS_ABUSE_LOG_REQ>();
		gS_ABUSE_LOG_REQ.AbuseType = (byte)detailType;
		gS_ABUSE_LOG_REQ.FinalDistance = finalDistance;
		// The message string is copied into the packet's LogMsg field by TKString.StringChar
		// before sending.
		TKString.StringChar(msg, ref gS_ABUSE_LOG_REQ.LogMsg);
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ABUSE_LOG_REQ, gS_ABUSE_LOG_REQ);
		ObjectPools.Release(gS_ABUSE_LOG_REQ);
		return true;
	}
}
