/*
 * Gathers client-side helpers that hang off the user singleton: pooled packet requests, store
 * purchase counts, item label text, hero list sort settings kept as bit flags in PlayerPrefs, hero
 * stat calculation for sorting, a 100-slot table of item exchange counts, and chat flood blocking.
 * Each Send_ method follows the same order: ask Instance.IsSendPacket for permission, take a
 * packet from Core.Memory.ObjectPools, send it, release it, then call SetSendPacket for that
 * packet ID. The sort-flag filter and sort-way setters share one PlayerPrefs integer per list key,
 * and the readers decode that same integer. The nested classes hold state that the partial User
 * keeps in fields.
 */
using System;
using MelreLix;
using static MelreLix.TimesUtility;
using foundation;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using UnityEngine;
using ID = PROTOCOL.GAME.ID;

public partial class User : MonoBehaviour
{
	public CPackageData PackageData = new CPackageData();
	public BattleRoomReLoad BattleReLaod = new BattleRoomReLoad();
	/// <summary>
	/// These per-user holders are created once with the component and are reset through their own
	/// Init or Remove methods rather than being replaced.
	/// </summary>
	public ReserveItemRandomEffect m_ReserveItemRandomEffect = new ReserveItemRandomEffect();
	public CUserBlockChatData m_ChatBlockData = new CUserBlockChatData();
	/// <summary>
	/// Pairs a packet ID with its own CDelayTime, so one packet type can carry its own resend
	/// timer.
	/// </summary>
	public class PACKET_SEND_INFO
	{
		public ID.ePACKET_ID ePacketID;
		public CDelayTime SendPacketCoolTime = new CDelayTime();
	}

	public void Send_GS_SCHEDULE_DATA_REFRESH_REQ()
	{
		// The send gate can refuse the request, and then nothing is sent and no send time is
		// recorded.
		if (Instance.IsSendPacket(ID.ePACKET_ID.GS_SCHEDULE_DATA_REFRESH_REQ, true) == false)
			return;

		var _Send = Core.Memory.ObjectPools.Acquire<GS_SCHEDULE_DATA_REFRESH_REQ>();
		SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_SCHEDULE_DATA_REFRESH_REQ, _Send);
		// The pooled packet goes back to the pool right after SendObject, so SendObject must have
		// finished using it by the time it returns.
		Core.Memory.ObjectPools.Release(_Send);
        // The send is recorded only after a send that went ahead, so a refused request never
        // restarts the gate for this packet ID.
        Instance.SetSendPacket(ID.ePACKET_ID.GS_SCHEDULE_DATA_REFRESH_REQ);
	}

	// 일정 패키지 구입 개수 가져오기
	public long GetCurrentBuyCount_StoreItem(NrTableItem_Store storeinfo)
	{
		// A null store row counts as zero purchases instead of throwing.
		if (storeinfo == null)
		{
			return 0;
		}

		long count = 0;
		// Rows with no schedule (index 0 or below) count purchases from the package buy info for
		// their sell group; scheduled rows read byCount from the store data for their own index. A
		// missing record in either source gives 0.
		if (storeinfo.i16Schedule_Index <= 0)
		{
			PACKAGE_BUY_INFO _PackageBuyInfo = Instance.PackageData.GetBuyInfo(storeinfo.i32SellGroup);
			if (_PackageBuyInfo == null)
			{
				return 0;
			}

			count = _PackageBuyInfo.i16BuyCount;
		}
		else
		{
			STORE_DATA _StoreData = GetStoreDataByStoreIndex(storeinfo.i16Index);
			if (_StoreData == null)
			{
				return 0;
			}
			
			count = _StoreData.byCount;
		}

		return count;
	}

	public bool Send_GS_GUILD_NOTICE_BOARD_SET_REQ(string strText)
	{
		// An empty notice is refused with a notify and sends nothing; strText must not be null,
		// since Equals is called on it.
		if (strText.Equals(string.Empty))
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("347"), 2.5f);
			return false;
		}

		if (Instance.IsSendPacket(ID.ePACKET_ID.GS_GUILD_NOTICE_BOARD_SET_REQ, true) == false)
			return false;

		// 금지어 체크
		strText = NrTSingleton<TableFiltering_Word>.Instance.CheckFilteringMessage(strText);

		// The text has already passed through the word filter, so the packet carries the filtered
		// string, copied into the packet's strText by TKMarshal.StringChar.
		var _Send = Core.Memory.ObjectPools.Acquire<GS_GUILD_NOTICE_BOARD_SET_REQ>();
		TKMarshal.StringChar(strText, ref _Send.strText);
		SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_GUILD_NOTICE_BOARD_SET_REQ, _Send);
		Core.Memory.ObjectPools.Release(_Send);
        Instance.SetSendPacket(ID.ePACKET_ID.GS_GUILD_NOTICE_BOARD_SET_REQ);

		return true;
	}

	public bool Send_GS_WEAPON_TYPE_CHANGE_REQ(Int16 i16ItemType, ITEM _Item, Int64 i64HeroID)
	{
		// Only item types 1 through 5 are accepted; 0, negatives and 6 or more show the same
		// notify and return false before the send gate is asked.
		if (i16ItemType <= 0 || i16ItemType > 5)
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("399"), 2.5f);
			return false;
		}

		// A positive hero ID is refused with the same notify, so only a hero ID of 0 or below
		// reaches the packet.
		if (i64HeroID > 0)
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("399"), 2.5f);
			return false;
		}

		if (Instance.IsSendPacket(ID.ePACKET_ID.GS_WEAPON_TYPE_CHANGE_REQ, true) == false)
			return false;

		var _Send = Core.Memory.ObjectPools.Acquire<GS_WEAPON_TYPE_CHANGE_REQ>();
		_Send.i64HeroID = i64HeroID;
		_Send.i16ItemType = i16ItemType;
		_Send.i16PosType = _Item.i16PosType;
		_Send.i16ItemPos = _Item.i16ItemPos;
		_Send.i64ItemID = _Item.i64ItemID;
		SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_WEAPON_TYPE_CHANGE_REQ, _Send);
		Core.Memory.ObjectPools.Release(_Send);
        // Unlike the other senders here, this one passes 0.2f as an extra argument when it records
        // the send.
        Instance.SetSendPacket(ID.ePACKET_ID.GS_WEAPON_TYPE_CHANGE_REQ, 0.2f);

		return true;
	}

	/// <summary>
	/// Writes an NGUI-style label made of a color tag, an optional +rank, the item name and, when a
	/// hero ID is given, an interface text suffix. For example, rank 3 on an item named Sword gives
	/// the color tag followed by "+3 Sword".
	/// </summary>
	public void SetItemName(ITEM_INFO _ItemInfo, ITEM _Item, UILabel _lb, Int64 i64HeroID = 0)
	{
		// Default color tag, kept for items that are neither equipment nor costume.
		string strColorCode = "[ff6410]";
		string strMountDesc = string.Empty;

		// 장착한 캐릭터 정보를 장비에 표시할 수 없는 곳에서는 "장착중"이라는 텍스트가 뜨지 않아야 한다.
		if (i64HeroID > 0)
		{
			strMountDesc = NrTSingleton<TableText>.Instance.GetTextByInterface("1125");
		}
		else
		{
			strMountDesc = string.Empty;
		}

		// Equipment and costume items replace the default tag with the grade color from
		// ItemManager.
		if (_ItemInfo.IsEquipItem() == true || _ItemInfo.IsCostumeItem() == true)
		{
			strColorCode = NrTSingleton<ItemManager>.Instance.GetEquipItemGradeColorCode(_ItemInfo.byItemGrade, true);
		}

		// A rank of 0 leaves out the "+N" part, not writing "+0".
		if (_Item.byItemRank > 0)
		{
			_lb.text = StringBuilder.StringFormat("{0}+{1} {2}{3}", strColorCode, _Item.byItemRank, _ItemInfo.strName, strMountDesc);
		}
		else
		{
			_lb.text = StringBuilder.StringFormat("{0} {1}{2}", strColorCode, _ItemInfo.strName, strMountDesc);
		}
	}

	/// <summary>
	/// Decodes the filter option stored in a list's PlayerPrefs integer. A stored 0 means nothing
	/// was saved yet, and then the default depends on the key: "HeroSortCampAdd" gets BASIC and
	/// every other key gets ACQUIRE_DATE.
	/// </summary>
	public eFILTER_SORT_OPTION GetHeroFilterSortOption(string strPlayerPrefsKey)
	{
		Int32 i32Atb = PlayerPrefs.GetInt(strPlayerPrefsKey, 0);
		if (i32Atb == 0)
		{
			// The listed Define keys all fall through to default, so naming them changes nothing;
			// they only document which lists use acquire date.
			switch (strPlayerPrefsKey)
			{
				// 각 분대 캐릭터리스트
				case "HeroSortCampAdd":
					return eFILTER_SORT_OPTION.eFILTER_SORT_OPTION_BASIC;
				case Define.HERO_SORT_SQUAD_ADD:
				case Define.HERO_SORT_RAID_BOSS_ADD:
				case Define.HERO_SORT_UPGRADE_ADD:
				case Define.HERO_SORT_SKILL_ADD:
				case Define.HERO_SORT_BOSS_1ST:
				case Define.HERO_SORT_BOSS_2ND:
				case Define.HERO_SORT_BOSS_3RD:
				case Define.HERO_SORT_DEPLOY_ADD_1:
				case Define.HERO_SORT_DEPLOY_ADD_2:
				case Define.HERO_SORT_DEPLOY_ADD_3:
				case Define.HERO_SORT_DEPLOY_ADD_4:
				case Define.HERO_SORT_DEPLOY_ADD_5:
				default:
					return eFILTER_SORT_OPTION.eFILTER_SORT_OPTION_ACQUIRE_DATE;
			}
		}
		else if (COMMON_Type.IsAtb(i32Atb, 0x04))
		{
			// The flags are tested from 0x04 upward and the first match wins, so a value with both
			// 0x04 and 0x40 set reads as GRADE. A nonzero value with only sort-way bits (0x01 or
			// 0x02) matches none of these and ends in the final ACQUIRE_DATE branch, whatever the
			// key.
			return eFILTER_SORT_OPTION.GRADE;
		}
		else if (COMMON_Type.IsAtb(i32Atb, 0x08))
		{
			return eFILTER_SORT_OPTION.LEVEL;
		}
		else if (COMMON_Type.IsAtb(i32Atb, 0x10))
		{
			return eFILTER_SORT_OPTION.eFILTER_SORT_OPTION_CAMP;
		}
		else if (COMMON_Type.IsAtb(i32Atb, 0x20))
		{
			return eFILTER_SORT_OPTION.RARITY;
		}
		else if (COMMON_Type.IsAtb(i32Atb, 0x40))
		{
			return eFILTER_SORT_OPTION.eFILTER_SORT_OPTION_ACQUIRE_DATE;
		}
		else if (COMMON_Type.IsAtb(i32Atb, 0x80))
		{
			return eFILTER_SORT_OPTION.eFILTER_SORT_OPTION_BASIC;
		}
		else if (COMMON_Type.IsAtb(i32Atb, 0x100))
		{
			return eFILTER_SORT_OPTION.eFILTER_SORT_OPTION_PRE_DEV;
		}
		else if (COMMON_Type.IsAtb(i32Atb, 0x200))
		{
			return eFILTER_SORT_OPTION.ATTACK_POINT;
		}
		else if (COMMON_Type.IsAtb(i32Atb, 0x400))
		{
			return eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL;
		}
		else
		{
			return eFILTER_SORT_OPTION.eFILTER_SORT_OPTION_ACQUIRE_DATE;
		}
	}

	/// <summary>
	/// Reads the sort direction from the same PlayerPrefs integer that holds the filter flag. An
	/// unsaved value (0) gives DESCENDING for "HeroSortCampAdd" and ASCENDING for any other key.
	/// </summary>
	public eSORT_WAY GetHeroSortWayOption(string strPlayerPrefsKey)
	{
		Int32 i32Atb = PlayerPrefs.GetInt(strPlayerPrefsKey, 0);
		if (i32Atb == 0)
		{
			switch (strPlayerPrefsKey)
			{
				// 각 분대 캐릭터리스트
				case "HeroSortCampAdd":
					return eSORT_WAY.DESCENDING;
				case Define.HERO_SORT_SQUAD_ADD:
				case Define.HERO_SORT_RAID_BOSS_ADD:
				case Define.HERO_SORT_UPGRADE_ADD:
				case Define.HERO_SORT_SKILL_ADD:
				case Define.HERO_SORT_BOSS_1ST:
				case Define.HERO_SORT_BOSS_2ND:
				case Define.HERO_SORT_BOSS_3RD:
				case Define.HERO_SORT_DEPLOY_ADD_1:
				case Define.HERO_SORT_DEPLOY_ADD_2:
				case Define.HERO_SORT_DEPLOY_ADD_3:
				case Define.HERO_SORT_DEPLOY_ADD_4:
				case Define.HERO_SORT_DEPLOY_ADD_5:
				default:
					return eSORT_WAY.ASCENDING;
			}
		}
		else if (COMMON_Type.IsAtb(i32Atb, 0x01))
		{
			// 0x01 is checked first, so a value with both direction bits set reads as DESCENDING;
			// a value with neither bit (only filter flags) falls to ASCENDING.
			return eSORT_WAY.DESCENDING;
		}
		else if (COMMON_Type.IsAtb(i32Atb, 0x02))
		{
			return eSORT_WAY.ASCENDING;
		}
		else
		{
			return eSORT_WAY.ASCENDING;
		}
	}

	/// <summary>
	/// Maps each filter option to its flag, the inverse of GetHeroFilterSortOption; any option not
	/// listed maps to 0. None of these flags overlap the direction bits 0x01 and 0x02, so filter
	/// and direction can share one integer.
	/// </summary>
	public Int32 GetHeroSortValueByFilterSortOption(eFILTER_SORT_OPTION eFilterSortOption)
	{
		Int32 i32Atb = 0;
		switch (eFilterSortOption)
		{
			case eFILTER_SORT_OPTION.GRADE:
				i32Atb = 0x04;
				break;
			case eFILTER_SORT_OPTION.LEVEL:
				i32Atb = 0x08;
				break;
			case eFILTER_SORT_OPTION.eFILTER_SORT_OPTION_CAMP:
				i32Atb = 0x10;
				break;
			case eFILTER_SORT_OPTION.RARITY:
				i32Atb = 0x20;
				break;
			case eFILTER_SORT_OPTION.eFILTER_SORT_OPTION_ACQUIRE_DATE:
				i32Atb = 0x40;
				break;
			case eFILTER_SORT_OPTION.eFILTER_SORT_OPTION_BASIC:
				i32Atb = 0x80;
				break;
			case eFILTER_SORT_OPTION.eFILTER_SORT_OPTION_PRE_DEV:
				i32Atb = 0x100;
				break;
			case eFILTER_SORT_OPTION.ATTACK_POINT:
				i32Atb = 0x200;
				break;
			case eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL:
				i32Atb = 0x400;
				break;
		}

		return i32Atb;
	}
	
	/// <summary>
	/// Maps a sort direction to its bit; MAX and any other value map to 0, which adds or removes
	/// nothing.
	/// </summary>
	public Int32 GetHeroSortValueBySortWay(eSORT_WAY eSortWay)
	{
		Int32 i32Atb = 0;
		switch (eSortWay)
		{
			case eSORT_WAY.DESCENDING:
				i32Atb = 0x01;
				break;
			case eSORT_WAY.ASCENDING:
				i32Atb = 0x02;
				break;
		}

		return i32Atb;
	}

	// 해당 분대 리스트의 필터 값을 설정 한다.
	public void SetHeroSortValue(string strPlayerPrefsKey, eFILTER_SORT_OPTION eFilterSortOption)
	{
		// Before the new flag is set, the flag of each enum value from 0 through 8 is removed, so
		// the key ends up holding the single chosen filter flag. The direction bits are untouched
		// because no filter option maps to 0x01 or 0x02.
		for (int i = 0; i < 9; ++i)
		{
			Int32 i32Atb = GetHeroSortValueByFilterSortOption((eFILTER_SORT_OPTION)i);
			DelHeroSortValue(strPlayerPrefsKey, i32Atb);
		}

		{
			Int32 i32Atb = GetHeroSortValueByFilterSortOption(eFilterSortOption);
			SetHeroSortValue(strPlayerPrefsKey, i32Atb);
		}
	}
	
	// 해당 분대 리스트의 정렬 값을 설정 한다.
	public void SetHeroSortValue(string strPlayerPrefsKey, eSORT_WAY eSortWay)
	{
		// Clears the bits of enum values 0 and 1 before setting the chosen one, so the key keeps
		// one direction bit and its filter flag stays as it was.
		for (int i = 0; i < 2; ++i)
		{
			Int32 i32Atb = GetHeroSortValueBySortWay((eSORT_WAY)i);
			DelHeroSortValue(strPlayerPrefsKey, i32Atb);
		}

		{
			Int32 i32Atb = GetHeroSortValueBySortWay(eSortWay);
			SetHeroSortValue(strPlayerPrefsKey, i32Atb);
		}
	}

	/// <summary>
	/// Read-modify-write on the stored integer: loads it (0 when the key is missing), passes it
	/// with the flag to COMMON_Type.SetAtb, and saves the result under the same key.
	/// </summary>
	public void SetHeroSortValue(string strPlayerPrefsKey, Int32 i32Atb)
	{
		Int32 i32Prefs = PlayerPrefs.GetInt(strPlayerPrefsKey, 0);
		i32Prefs = COMMON_Type.SetAtb(i32Prefs, i32Atb);
		PlayerPrefs.SetInt(strPlayerPrefsKey, i32Prefs);
	}
	
	// 해당 분대 리스트의 필터 값을 제거 한다.
	public void DelHeroSortValue(string strPlayerPrefsKey, eFILTER_SORT_OPTION eFilterSortOption)
	{
		Int32 i32Atb = GetHeroSortValueByFilterSortOption(eFilterSortOption);
		DelHeroSortValue(strPlayerPrefsKey, i32Atb);
	}

	// 해당 분대 리스트의 정렬 값을 제거 한다.
	public void DelHeroSortValue(string strPlayerPrefsKey, eSORT_WAY eSortWay)
	{
		Int32 i32Atb = GetHeroSortValueBySortWay(eSortWay);
		DelHeroSortValue(strPlayerPrefsKey, i32Atb);
	}

	/// <summary>
	/// Same read-modify-write as the setter, but the stored value and flag go through
	/// COMMON_Type.DelAtb; a flag of 0 is passed through unchanged to it.
	/// </summary>
	public void DelHeroSortValue(string strPlayerPrefsKey, Int32 i32Atb)
	{
		Int32 i32Prefs = PlayerPrefs.GetInt(strPlayerPrefsKey, 0);
		i32Prefs = COMMON_Type.DelAtb(i32Prefs, i32Atb);
		PlayerPrefs.SetInt(strPlayerPrefsKey, i32Prefs);
	}

	/// <summary>
	/// Returns the interface text for a direction, with MAX given the same text as DESCENDING and
	/// any other value giving an empty string.
	/// </summary>
	public string GetStringBySortWay(eSORT_WAY eSortWay)
	{
		switch (eSortWay)
		{
			case eSORT_WAY.DESCENDING:
				// 내림차순
				return NrTSingleton<TableText>.Instance.GetTextByInterface("1880");
			case eSORT_WAY.ASCENDING:
				// 오름차순
				return NrTSingleton<TableText>.Instance.GetTextByInterface("1881");
			case eSORT_WAY.MAX:
				// 내림차순
				return NrTSingleton<TableText>.Instance.GetTextByInterface("1880");
			default:
				return string.Empty;
		}
	}

	public string GetStringByFilterSortOption(eFILTER_SORT_OPTION eFilterSortOption)
	{
		switch (eFilterSortOption)
		{
			case eFILTER_SORT_OPTION.GRADE:
				// 등급
				return NrTSingleton<TableText>.Instance.GetTextByInterface("184");
			case eFILTER_SORT_OPTION.LEVEL:
				// 레벨
				return NrTSingleton<TableText>.Instance.GetTextByInterface("1063");
			case eFILTER_SORT_OPTION.eFILTER_SORT_OPTION_CAMP:
				// 진영
				return NrTSingleton<TableText>.Instance.GetTextByInterface("827");
			case eFILTER_SORT_OPTION.RARITY:
				// 레어
				return NrTSingleton<TableText>.Instance.GetTextByInterface("1060");
			case eFILTER_SORT_OPTION.eFILTER_SORT_OPTION_ACQUIRE_DATE:
				// 획득일
				return NrTSingleton<TableText>.Instance.GetTextByInterface("1565");
			case eFILTER_SORT_OPTION.eFILTER_SORT_OPTION_BASIC:
				// 기본
				return NrTSingleton<TableText>.Instance.GetTextByInterface("213");
			case eFILTER_SORT_OPTION.eFILTER_SORT_OPTION_PRE_DEV:
				// 프리뷰
				return NrTSingleton<TableText>.Instance.GetTextByInterface("2461");
			case eFILTER_SORT_OPTION.ATTACK_POINT:
				// 공격력
				return NrTSingleton<TableText>.Instance.GetTextByInterface("181");
			case eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL:
				// 방어력
				return NrTSingleton<TableText>.Instance.GetTextByInterface("2680");
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Uses the hero's equipped items only when the sort data carries a real hero ID (above 0);
	/// otherwise the stats are computed with no equipment.
	/// </summary>
	public void CalcHeroSortData(HERO_SORT_DATA _HeroSortData)
	{
		clCHAR_EQUIPITEM_DATA _CharEquipItemData = null;
		if (_HeroSortData.i64HeroID > 0)
			_CharEquipItemData = Instance.ItemInventory.GetHeroEquipItemDataByHeroID(_HeroSortData.i64HeroID);

        // 사용용도에 따라 정렬용 데이터를 계산할 때 장비가 장착되지 않은 기본 스탯을 사용하는 경우에는 _CharEquipItemData = null한 상태로 호출.
        CalcHeroSortData(_HeroSortData, _CharEquipItemData);
	}

	/// <summary>
	/// Fills MaxHP, Attack, Defence and MagicDef of the sort data. If the character row for Kind or
	/// its detail row for the grade is missing, the sort data is left unchanged, and the pooled
	/// HeroDetailInfo is still released at the end.
	/// </summary>
	public void CalcHeroSortData(HERO_SORT_DATA _HeroSortData, clCHAR_EQUIPITEM_DATA _CharEquipItemData)
	{
		HeroDetailInfo _HeroDetailInfo = Core.Memory.ObjectPools.Acquire<HeroDetailInfo>();
		// With equipment given, the equipped item abilities are loaded into the detail info before
		// the base ability calculation runs on it.
		if (_CharEquipItemData != null)
			_HeroDetailInfo.ItemAbility.Set_ABILITY(_CharEquipItemData);
		else
		{
		}

		NrTableCharInfo _CharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_HeroSortData.Kind);
		if (_CharInfo != null)
		{
			NrTableHero_Detail _HeroDetailData = NrTSingleton<TableHero_Detail>.Instance.Get(_CharInfo.siUnique, _HeroSortData.byGrade);
			if (_HeroDetailData != null)
			{
				// Scratch objects for the detail stat lookups; all of them are released together
				// at the end of this block, so each must be acquired and released in the same
				// branch.
				ITEM_ABILITY _DetailItemAbility = Core.Memory.ObjectPools.Acquire<ITEM_ABILITY>();
				clCHAR_ABILITY _DetailCharAbility = Core.Memory.ObjectPools.Acquire<clCHAR_ABILITY>();
				BattleItemOption _BattleItemOption = Core.Memory.ObjectPools.Acquire<BattleItemOption>();
				clHeroConstellation _HeroConstellation = Core.Memory.ObjectPools.Acquire<clHeroConstellation>();
				BattleSkillTree _BattleSkillTree = Core.Memory.ObjectPools.Acquire<BattleSkillTree>();

				clHeroInfo _HeroInfo = Core.Memory.ObjectPools.Acquire<clHeroInfo>();
				HerosInvetory.GetHeroInfoByID(_HeroSortData.i64HeroID, ref _HeroInfo);

				// First ability pass writes into _HeroDetailInfo, using the rarity stored in the
				// sort data; the stat formulas below take their base values from this result.
				Instance.HerosInvetory.GetHero_Ability(ref _HeroDetailInfo.ItemAbility, ref _HeroDetailInfo.CharAbility, _HeroSortData.Level, _HeroSortData.byGrade, _HeroSortData.Kind, (Byte)_HeroSortData.i32HeroRarity);

				if (_CharEquipItemData != null)
				{// _CharEquipItemData가 null일 경우 GetEquipItemAbility에서 문제 발생
					Instance.ItemInventory.GetEquipItemAbility(_CharEquipItemData, _DetailItemAbility);
					Instance.ItemInventory.GetEquipItemGradeOption(_CharEquipItemData, _BattleItemOption);
				}
				// Second ability pass fills the scratch item and char abilities with the rarity
				// from the hero record; this result feeds only the GetStatValue lookups, not the
				// base values.
				Instance.HerosInvetory.GetHero_Ability(ref _DetailItemAbility, ref _DetailCharAbility, _HeroSortData.Level, _HeroSortData.byGrade, _HeroSortData.Kind, _HeroInfo.byRarity);

				// Constellation and skill tree exist only for an owned hero; for ID 0 the skill
				// tree stays as acquired from the pool.
				if (_HeroSortData.i64HeroID > 0)
				{
					HerosInvetory.GetHeroConstellationbyHeroID(_HeroSortData.i64HeroID, ref _HeroConstellation);
					_BattleSkillTree.SkillTreeSet(_CharInfo.szSkillTreeGroup, _HeroConstellation, _HeroInfo.byRarity);
				}

				{
					// The HP bonus is added directly as a double to the base max HP, with no
					// percent scaling, unlike the stats below.
					double dblMaxHPpercent = CBattleManager.Instance.GetStatValue(_HeroDetailData, _DetailItemAbility, _DetailCharAbility, _BattleItemOption, _BattleSkillTree, Teldetec.COMMON.eHERO_DETAIL_STAT.INC_HP);
					_HeroSortData.MaxHP = _HeroDetailInfo.CharAbility.MaxHP + dblMaxHPpercent;
				}

				{
					// The bonus percent is cut to Int32 before use, so 12.7 becomes 12.
					Int32 i32HeroDetailAttackPercent = (Int32)CBattleManager.Instance.GetStatValue(_HeroDetailData, _DetailItemAbility, _DetailCharAbility, _BattleItemOption, _BattleSkillTree, Teldetec.COMMON.eHERO_DETAIL_STAT.INC_ATTACK);
					Int32 i32CharAttack = (Int32)_HeroDetailInfo.CharAbility.GetAttackValue();
					// Base plus a percentage of base, rounded. For example, base attack 1000 with
					// a 15 percent bonus gives 1000 + 150 = 1150.
					_HeroSortData.Attack = (Int32)Math.Round(i32CharAttack + (i32CharAttack * i32HeroDetailAttackPercent * 0.01f));
				}

				{
					Int32 i32HeroDetailDefencePercent = (Int32)CBattleManager.Instance.GetStatValue(_HeroDetailData, _DetailItemAbility, _DetailCharAbility, _BattleItemOption, _BattleSkillTree, Teldetec.COMMON.eHERO_DETAIL_STAT.INC_PDEFENSE_RATE);
					Int32 i32HeroDetailDefence = (Int32)CBattleManager.Instance.GetStatValue(_HeroDetailData, _DetailItemAbility, _DetailCharAbility, _BattleItemOption, _BattleSkillTree, Teldetec.COMMON.eHERO_DETAIL_STAT.INC_PDEFENSE);
					Int32 i32CharDefence = (Int32)_HeroDetailInfo.CharAbility.DEFENSE;
					// Percent bonus plus a flat bonus. For example, base 500, 10 percent and flat
					// 30 give 500 + 50 + 30 = 580.
					_HeroSortData.Defence = (Int32)Math.Round(i32CharDefence + (i32CharDefence * i32HeroDetailDefencePercent * 0.01f) + i32HeroDetailDefence);
				}

				{
					Int32 i32HeroDetailMagicDefPercent = (Int32)CBattleManager.Instance.GetStatValue(_HeroDetailData, _DetailItemAbility, _DetailCharAbility, _BattleItemOption, _BattleSkillTree, Teldetec.COMMON.eHERO_DETAIL_STAT.INC_MDEFENSE_RATE);
					Int32 i32HeroDetailMagicDef = (Int32)CBattleManager.Instance.GetStatValue(_HeroDetailData, _DetailItemAbility, _DetailCharAbility, _BattleItemOption, _BattleSkillTree, Teldetec.COMMON.eHERO_DETAIL_STAT.INC_MDEFENSE);
					Int32 i32CharMagicDef = (Int32)_HeroDetailInfo.CharAbility.MAG_DEFENSE;
					_HeroSortData.MagicDef = (Int32)Math.Round(i32CharMagicDef + (i32CharMagicDef * i32HeroDetailMagicDefPercent * 0.01f) + i32HeroDetailMagicDef);
				}

				// Returning every scratch object here keeps the pool balanced; an early return
				// added above this point would skip these releases.
				Core.Memory.ObjectPools.Release(_DetailItemAbility);
				Core.Memory.ObjectPools.Release(_DetailCharAbility);
				Core.Memory.ObjectPools.Release(_BattleItemOption);
				Core.Memory.ObjectPools.Release(_HeroConstellation);
				Core.Memory.ObjectPools.Release(_BattleSkillTree);

				Core.Memory.ObjectPools.Release(_HeroInfo);
			}
		}

		Core.Memory.ObjectPools.Release(_HeroDetailInfo);
	}

	/// <summary>
	/// Asks the server for exchange data with index 0 in the packet. Unlike the other senders, a
	/// refused send shows a notify to the user before returning false.
	/// </summary>
	public bool Send_GS_ITEM_EXCHANGE_INFO_REQ()
	{
		if (IsSendPacket(ID.ePACKET_ID.GS_ITEM_EXCHANGE_INFO_REQ, true) == false)
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("63"), 2.5f);
			return false;
		}

		var _Send = Core.Memory.ObjectPools.Acquire<GS_ITEM_EXCHANGE_INFO_REQ>();
        _Send.i16ExchangeIndex = 0;
		SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_ITEM_EXCHANGE_INFO_REQ, _Send);
		Core.Memory.ObjectPools.Release(_Send);

		SetSendPacket(ID.ePACKET_ID.GS_ITEM_EXCHANGE_INFO_REQ);

		return true;
	}

	/// <summary>
	/// Upsert into the 100 exchange slots: the first pass only updates the count of a slot with the
	/// same exchange index; failing that, the second pass copies the whole record into the first
	/// slot whose index is 0 or below.
	/// </summary>
	public void AddItemExchangeInfo(ITEM_EXCHANGE_INFO _ItemExchangeInfo)
	{
		for (int i = 0; i < 100; ++i)
		{
			if (m_ItemExchangeInfo[i].i16ExchangeIndex != _ItemExchangeInfo.i16ExchangeIndex)
				continue;

			m_ItemExchangeInfo[i].i64ExchangeNum = _ItemExchangeInfo.i64ExchangeNum;
			return;
		}

		// When every slot already holds a positive index and none matched, the record is dropped
		// with no signal to the caller.
		for (int i = 0; i < 100; ++i)
		{
			if (m_ItemExchangeInfo[i].i16ExchangeIndex > 0)
				continue;

			m_ItemExchangeInfo[i].Set(_ItemExchangeInfo);
			return;
		}
	}

	/// <summary>
	/// Writes straight into a given slot; indexes outside 0 to 99 are ignored, and any record
	/// already in that slot is overwritten.
	/// </summary>
	public void AddItemExchangeInfo(Int32 i32Index, ITEM_EXCHANGE_INFO _ItemExchangeInfo)
	{
		if (i32Index < 0 || i32Index >= 100)
			return;

		m_ItemExchangeInfo[i32Index].Set(_ItemExchangeInfo);
	}

	/// <summary>
	/// Updates the count of an existing exchange index only; an unknown index is ignored, with no
	/// new slot taken.
	/// </summary>
	public void AddItemExchangeInfo(Int16 i16ExchangeIndex, Int64 i64ExchangeNum)
	{
		for (int i = 0; i < 100; ++i)
		{
			if (m_ItemExchangeInfo[i].i16ExchangeIndex != i16ExchangeIndex)
				continue;

			m_ItemExchangeInfo[i].i64ExchangeNum = i64ExchangeNum;
			return;
		}
	}

	/// <summary>
	/// Resets every slot through its OnAcquire; the upsert above relies on that reset leaving empty
	/// slots with an index of 0 or below.
	/// </summary>
	public void InitItemExchangeInfo()
	{
		for (int i = 0; i < 100; ++i)
		{
			m_ItemExchangeInfo[i].OnAcquire();
		}
	}

	/// <summary>
	/// Returns the first slot whose exchange index matches, or null when no slot matches.
	/// </summary>
	public ITEM_EXCHANGE_INFO GetItemExchangeInfo(Int16 i16ExchangeIndex)
	{
		for (int i = 0; i < 100; ++i)
		{
			if (m_ItemExchangeInfo[i].i16ExchangeIndex != i16ExchangeIndex)
				continue;

			return m_ItemExchangeInfo[i];
		}

		return null;
	}

	/// <summary>
	/// Only ultra rare gets a label; every other rarity value returns an empty string.
	/// </summary>
	public string GetStringByHeroRarity(Int32 i32HeroRarity)
	{
		COMMON_Type.eHERO_RARITY eHeroRarity = (COMMON_Type.eHERO_RARITY)i32HeroRarity;

		switch (eHeroRarity)
		{
			case COMMON_Type.eHERO_RARITY.eHERO_RARITY_ULTRA_RARE:
				{
					// 초 레어
					return NrTSingleton<TableText>.Instance.GetTextByInterface("1893");
				}
		}

		return string.Empty;
	}

	/// <summary>
	/// Maps the three listed acquisition places to store texts; any other place returns an empty
	/// string.
	/// </summary>
	public string GetStringByHeroGetPlaceType(Define.eEquipMentItem_GetPlace eEquipMentItemGetPlace)
	{
		switch (eEquipMentItemGetPlace)
		{
			case Define.eEquipMentItem_GetPlace.eEquipMentItem_GetPlace_Normal:
				{
					return NrTSingleton<TableText>.Instance.GetTextByStore("18");
				}
			case Define.eEquipMentItem_GetPlace.eEquipMentItem_GetPlace_Nightmare:
				{
					return NrTSingleton<TableText>.Instance.GetTextByStore("19");
				}
			case Define.eEquipMentItem_GetPlace.eEquipMentItem_GetPlace_NightmareEnd:
				{
					return NrTSingleton<TableText>.Instance.GetTextByStore("1070");
				}
		}

		return string.Empty;
	}

	/// <summary>
	/// Only the THIRD skill tree button derives its limit from the hero's rarity through the common
	/// constants; any other button returns tierMax unchanged. A rarity outside NORMAL, RARE and
	/// ultra rare yields 0, and the hero must exist, since byRarity is read with no null check.
	/// </summary>
	public Int16 GetHiddenTierMax(Int64 heroID, eSKILL_TREE_BUTTON_TYPE eSkillTreeButtonType, Int16 tierMax)
	{
		Int16 i16MaxCount = 0;

		if (eSkillTreeButtonType == eSKILL_TREE_BUTTON_TYPE.THIRD)
		{
			clHeroInfo _HeroInfo = HerosInvetory.GetHeroInfoByID(heroID);

			if (_HeroInfo.byRarity == (byte)COMMON_Type.eHERO_RARITY.NORMAL)
			{
				i16MaxCount = (Int16)NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(eCommonConstantType.NORMAL_CONSTELLATION_HIDDEN_MAX);
			}
			else if (_HeroInfo.byRarity == (byte)COMMON_Type.eHERO_RARITY.RARE)
			{
				i16MaxCount = (Int16)NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(eCommonConstantType.RARE_CONSTELLATION_HIDDEN_MAX);
			}
			else if (_HeroInfo.byRarity == (byte)COMMON_Type.eHERO_RARITY.eHERO_RARITY_ULTRA_RARE)
			{
				i16MaxCount = (Int16)NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(eCommonConstantType.LEGEND_CONSTELLATION_HIDDEN_MAX);
			}
		}
		else
		{
			i16MaxCount = tierMax;
		}

		return i16MaxCount;
	}

    public void Process_MoveWorkPlace(params int[] data)
    {
        short nNextWorldTableIndex = 0;
        // Only a payload of exactly four values is used to find a battle entry; any other length,
        // or no matching entry, leaves the target index at 0.
        if (data.Length == 4)
        {
	        // The second value is passed one lower, so a value of 1 is looked up as 0.
	        NrTableBattleInfo info = NrTSingleton<TableBattleInfo>.Instance.Get(data[0], (data[1] - 1), data[2], (short)data[3]);
            if (null != info)
            {
                nNextWorldTableIndex = info.i16Index;
            }            
        }

        // close
	    UIFormManager.Instance.CloseUIForm<UIHeroManagement_Main>("HeroManagement_Main");
        UIFormManager.Instance.CloseUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4");
        
		var dlg = UIFormManager.Instance.GetUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2", "UI Root (2D)", TsLoadRequest.LoadType.None);
        UIFormManager.Instance.RemoveAllTitleData();

        // The hero management forms and title data are cleared first, so the shop shortcut opens
        // without them.
        Instance.ShortCutContent(Define.eBuildingType.Shop, nNextWorldTableIndex);
    }

    /// <summary>
    /// Holds the pending random-effect reward: the item plus flags and a notify text; Init resets
    /// all four together.
    /// </summary>
    public class ReserveItemRandomEffect
    {
        public ITEM _Item = new ITEM();
        public bool bSendGiftMail = false;
        public bool bShowDirect = false;
        public string strNotify = string.Empty;

        public void Init()
        {
            _Item.Init();
            bSendGiftMail = false;
            bShowDirect = false;
            strNotify = string.Empty;
        }
    }

    /// <summary>
    /// Tracks chat flooding on the client: counts messages within a check window and raises the
    /// block step when the count reaches the table limit.
    /// </summary>
    public class CUserBlockChatData
    {
        private CHAT_BLOCK_DATA m_ChatBlockData = new CHAT_BLOCK_DATA();
        /// <summary>
        /// Messages counted in the current check window; it starts at 1 for the message that opens
        /// the window.
        /// </summary>
        private Int16 m_i16MsgBlockCnt = 0;
        CDelayTime m_cBlockCheckTime = new CDelayTime();

        public CUserBlockChatData() { }

        public void Init()
        {
            m_ChatBlockData.Init();
            m_i16MsgBlockCnt = 0;
        }

        public void AddChatBlockData(CHAT_BLOCK_DATA _CharBlockData)
        {
            m_ChatBlockData.AddData(_CharBlockData);
        }

        public CHAT_BLOCK_DATA GetChatBlockData()
        {
            return m_ChatBlockData;
        }

        public void InitChatBlockData()
        {
            m_ChatBlockData.Init();
        }

        public byte GetBlockStep()
        {
            return m_ChatBlockData.byStep;
        }

        /// <summary>
        /// Block length in minutes comes from CHAT_RESTRICT_TIME_1 for step 1 or below and from
        /// CHAT_RESTRICT_TIME_2 once the step is above 1.
        /// </summary>
        private long _GetBlockMinute()
        {
            long lMinute;
            lMinute = (long)NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(eCommonConstantType.CHAT_RESTRICT_TIME_1);
            if (m_ChatBlockData.byStep > 1)
            {
                lMinute = (long)NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(eCommonConstantType.CHAT_RESTRICT_TIME_2);
            }
            return lMinute;
        }

        /// <summary>
        /// Step 0 means never blocked; a positive step counts as blocking only while the remaining
        /// time is above zero.
        /// </summary>
        public bool IsBlocking()
        {
            if (m_ChatBlockData.byStep > 0)
            {
                if (GetBlockingRemainingTime().Ticks > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Block end is the stored tick time plus the step's minutes, minus the corrected current
        /// time; the result turns negative once the block has passed.
        /// </summary>
        public TimeSpan GetBlockingRemainingTime()
        {
            DateTime dtBlockEndTime = new DateTime(m_ChatBlockData.i64BlockTime);
            dtBlockEndTime = dtBlockEndTime.AddMinutes((double)_GetBlockMinute());

            DateTime dtNow = COMMON_Type.GetCorrectTime();
            TimeSpan time = dtBlockEndTime - dtNow;
            return time;
        }

        /// <summary>
        /// Call once per message sent; returns true only on the message that triggers a new block.
        /// With a check count of 5, the first message opens the window at 1 and the fifth within
        /// the window reaches 5 and blocks.
        /// </summary>
        public bool IsBlockCheck()
        {
            if (m_cBlockCheckTime.isPlay())
            {
                // 설정한 시간이 지남 채팅메세지 체크 초기화
                if (m_cBlockCheckTime.CheckTime())
                {
                    // Once the window has expired, this message only stops the timer and is not
                    // counted; the next message opens a new window.
                    m_cBlockCheckTime.Stop();
                }
                else
                {
                    // 제한 시간내 메세지 횟수 제한 체크
                    m_i16MsgBlockCnt++;
                    Int32 i32MaxMsgCnt = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.CHAT_RESTRICT_CHECK_COUNT);
                    if (m_i16MsgBlockCnt >= i32MaxMsgCnt)
                    {
                        // The step stops rising at 2, so repeated floods past that point keep the
                        // longer block time but restart its start time.
                        if (m_ChatBlockData.byStep < 2)
                        {
                            m_ChatBlockData.byStep += 1;
                        }
                        m_ChatBlockData.i64BlockTime = COMMON_Type.GetCorrectTimeTicks();

                        m_i16MsgBlockCnt = 0;
                        _Send_GS_CHAT_NEXT_BLOCK_REQ();
                        return true;
                    }
                }
            }
            else
            {
                // No window running: this message opens one, counted as the first, timed by
                // CHAT_RESTRICT_CHECK_TIME.
                m_i16MsgBlockCnt = 1;
                m_cBlockCheckTime.Set((long)NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(eCommonConstantType.CHAT_RESTRICT_CHECK_TIME));
                m_cBlockCheckTime.Play();
            }
            return false;
        }

        /// <summary>
        /// Tells the server the next block step was reached; the packet carries no fields set here
        /// and skips the IsSendPacket gate.
        /// </summary>
        private void _Send_GS_CHAT_NEXT_BLOCK_REQ()
        {
            var _send = Core.Memory.ObjectPools.Acquire<GS_CHAT_NEXT_BLOCK_REQ>();
            SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_CHAT_NEXT_BLOCK_REQ, _send);
            Core.Memory.ObjectPools.Release(_send);
        }
    }

	/// <summary>
	/// Pairs an effect ID with the unique of the skill that made it.
	/// </summary>
	public class FieldEffect
	{
		public uint efffectID;
		public Int64 skillUnique;
	}


	/// <summary>
	/// Battle state kept for reloading a battle room; Remove returns every field to its default,
	/// including the actor and wall arrays.
	/// </summary>
	public class BattleRoomReLoad
	{
		public bool IsReLoad;
		public bool IsWarpGate;			// 게이트 에러 조치
		public bool IsWarpBoss;			// 보스방에서는 워프 못 하게
		public bool IsFinishBattle;		// 강제 종료 되었다.

		public Int64 StartBattleTime;

		public PROTOCOL.BATTLE.BS_SUB_RELOAD_CHAR[] HeroActor = null;
		public PROTOCOL.BATTLE.BS_SUB_RELOAD_CHAR[] EnemyActor = null;

		// 벽 정보
		public Int32[] WallIndex;
		public void Remove()
		{
            StartBattleTime = 0;
            IsWarpBoss = false;
            IsFinishBattle = false; 
            IsReLoad = false;
            IsWarpGate = false;
			HeroActor = null;
			EnemyActor = null;
			WallIndex = null;
		}
		
	}

    public class WallInfo
    {
        public Animator OpenAni = null;
        public EndOfAnimation EndAni = null;
        public BoxCollider collider = null;
    }

    /// <summary>
    /// Battle state record with a type, a party unique and seven hero ID slots.
    /// </summary>
    public class clBattleState_Info
    {
        /// <summary>
        /// The array initializer runs before this constructor body, so arrI64HeroID is already
        /// allocated with seven slots when it is zeroed here.
        /// </summary>
        public clBattleState_Info()
        {
            this.i32BattleStateType = 0;
            for (int i = 0; i < this.arrI64HeroID.Length; ++i)
                arrI64HeroID[i] = 0;

            this.i64PartyUnique = 0;
        }

        public Int32 i32BattleStateType;

        /// <summary>
        /// Copies all seven slots from the source, so its i64HeroID array must have at least seven
        /// entries.
        /// </summary>
        public void AddHeroID(cl_BATTLESTATE_HERO clBattleStateHero)
        {
			for (int i = 0; i < arrI64HeroID.Length; ++i)
				arrI64HeroID[i] = clBattleStateHero.i64HeroID[i];
        }

		/// <summary>
		/// Copies up to seven IDs from the list in order; with fewer heroes, the later slots keep
		/// their earlier values and are not zeroed.
		/// </summary>
		public void AddHeroID(System.Collections.Generic.List<clHeroInfo> listHeroInfo)
        {
            for (int i = 0; i < arrI64HeroID.Length; ++i)
            {
                if (listHeroInfo.Count <= i)
                    break;

                arrI64HeroID[i] = listHeroInfo[i].i64HeroID;
            }
        }

        public Int64[] arrI64HeroID = new Int64[7];
        public Int64 i64PartyUnique;
    }

    /// <summary>
    /// Value record of one damage event between an actor and a target, with its hit type and a PvE
    /// flag.
    /// </summary>
    public struct DATA
    {
        public Int64 ActorUnique;
        public Int64 TargetUnique;

        public Double Damage;
        public HitType HitType;

        public bool isPVE;
    }
}
