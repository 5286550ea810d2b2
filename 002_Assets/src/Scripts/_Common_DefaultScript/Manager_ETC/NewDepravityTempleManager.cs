/*
 * Holds the client-side state of the temple mode: one base record plus fixed pools of boss,
 * bonus-stage, friend, used-hero and used-item records, all allocated once in the constructor and
 * reset in place by InIt. Server packets fill these pools through the SET_ methods, with
 * UserDataSet for the full snapshot and the restart and finish handlers for partial updates. The
 * query methods then answer stage, reward, hero, item and friend questions from the pools.
 * Progress is the LastArea/LastStage pair in the base record, mapped to a boss slot by
 * COMMON_Type.GET_DT_AREA_STAGE_INDEX; when that slot's BossHP is zero or less, the table stage
 * after it becomes available. The byte byIsDayRewardCheck selects between the play, restart and
 * reward states.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Teldetec.Memory;
using Teldetec.Framework.Stage;

using foundation;
using PROTOCOL.GAME;
using Teldetec.COMMON;

public class NewDepravityTempleManager
{
	/// <summary>
	/// Cleared to false by InIt; nothing else in this class reads or sets it.
	/// </summary>
	public bool m_bStartBattle;						// 전투가 시작 했는가
	public long BattleStartTime;					// 전투 시작 시간
	
	/// <summary>
	/// These sizes fix the pool lengths, and each array overload of the SET_ methods reads exactly
	/// this many entries from its input, so packet arrays must be at least this long or indexing
	/// throws.
	/// </summary>
	public const int MAX_DT_BOSSINFO = 100;			// 최대 보스 정보 갯수
	public const int MAX_DT_BONUSSTAGE = 20;		// 최대 주간 보스 보상 갯수
	public const int MAX_DT_HERO = 100;				// 최대 사용 영웅 정보 갯수
	public const int MAX_DT_ITEM = 900;				// 최대 사용 아이템 정보 갯수
	public const int MAX_DT_FRIEND = 10;			// 최대 선발대 친구 원정대 개수 10;


	/// <summary>
	/// Holds LastArea/LastStage progress, the day and week reset times as DateTime ticks, the daily
	/// reset count and the state byte read by the Is...State methods.
	/// </summary>
	private NEW_DEPRAVITY_TEMPLE_BASE m_DepravityTempleBaseData = new NEW_DEPRAVITY_TEMPLE_BASE();
	private NEW_DEPRAVITY_TEMPLE_BOSSINFO[] m_DepravityTempleBossInfo = new NEW_DEPRAVITY_TEMPLE_BOSSINFO[MAX_DT_BOSSINFO];
	private NEW_DEPRAVITY_TEMPLE_BONUSSTAGE[] m_DepravityTempleBonusStage = new NEW_DEPRAVITY_TEMPLE_BONUSSTAGE[MAX_DT_BONUSSTAGE];
	/// <summary>
	/// A slot counts as free when its FriendUserID is zero or less.
	/// </summary>
	private NEW_DEPRAVITY_TEMPLE_FRIEND[] m_DepravityTempleFrind = new NEW_DEPRAVITY_TEMPLE_FRIEND[MAX_DT_FRIEND];
	/// <summary>
	/// A slot counts as free when its HeroID is zero or less; any positive id stored here makes
	/// IsDeadHero report that hero.
	/// </summary>
	private NEW_DEPRAVITY_TEMPLE_USEHERO[] m_DepravityTempleHero = new NEW_DEPRAVITY_TEMPLE_USEHERO[MAX_DT_HERO];
	/// <summary>
	/// A slot counts as free when its ItemID is zero or less; any positive id stored here makes
	/// IsDisableItem report that item.
	/// </summary>
	private NEW_DEPRAVITY_TEMPLE_USEITEM[] m_DepravityTempleItem = new NEW_DEPRAVITY_TEMPLE_USEITEM[MAX_DT_ITEM];	
	/// <summary>
	/// The one friend hero picked for the next battle, filled by DepravityTemple_SelectFriendSet
	/// and cleared by InitSelectFriendInfo.
	/// </summary>
	private SELECT_FRIEND_INFO m_SelectFriendInfo = new SELECT_FRIEND_INFO();

	/// <summary>
	/// Allocates every slot up front, so later code can index any pool entry without null checks;
	/// InIt never allocates and only resets these objects.
	/// </summary>
	public NewDepravityTempleManager()
	{	
		m_DepravityTempleBaseData.OnAcquire();

		for( int i = 0; i < MAX_DT_BOSSINFO; i++ )
		{
			m_DepravityTempleBossInfo[i] = new NEW_DEPRAVITY_TEMPLE_BOSSINFO();
		}

		for( int i = 0; i < MAX_DT_BONUSSTAGE; i++ )
		{
			m_DepravityTempleBonusStage[i] = new NEW_DEPRAVITY_TEMPLE_BONUSSTAGE();
		}

		for( int i = 0; i < MAX_DT_FRIEND; i++ )
		{
			m_DepravityTempleFrind[i] = new NEW_DEPRAVITY_TEMPLE_FRIEND();
		}

		for( int i = 0; i < MAX_DT_ITEM; i++ )
		{
			m_DepravityTempleItem[i] = new NEW_DEPRAVITY_TEMPLE_USEITEM();
		}

		for( int i = 0; i < MAX_DT_HERO; i++ )
		{
			m_DepravityTempleHero[i] = new NEW_DEPRAVITY_TEMPLE_USEHERO();
		}
	}

	/// <summary>
	/// Resets every record in place rather than replacing it, so references handed out earlier by
	/// the getters stay valid and now show reset values; it also clears the selected friend and the
	/// battle flag.
	/// </summary>
	public void InIt()
	{
		m_DepravityTempleBaseData.Init();

		for( int i = 0; i < MAX_DT_BOSSINFO; i++ )
		{
			m_DepravityTempleBossInfo[i].Init();
		}

		for( int i = 0; i < MAX_DT_BONUSSTAGE; i++ )
		{
			m_DepravityTempleBonusStage[i].Init();
		}

		for( int i = 0; i < MAX_DT_FRIEND; i++ )
		{
			m_DepravityTempleFrind[i].Init();
		}

		for( int i = 0; i < MAX_DT_ITEM; i++ )
		{
			m_DepravityTempleItem[i].Init();
		}

		for( int i = 0; i < MAX_DT_HERO; i++ )
		{
			m_DepravityTempleHero[i].Init();
		}

		InitSelectFriendInfo();

		m_bStartBattle = false;
	}

	/// <summary>
	/// Returns the first free slot as a live reference that the caller fills in place, or null when
	/// all 100 slots hold a hero.
	/// </summary>
	public NEW_DEPRAVITY_TEMPLE_USEHERO GetEmptyDEPRAVITY_TEMPLE_USEHERO()
	{
		for( int i = 0; i < MAX_DT_HERO; i++)
		{
			if( m_DepravityTempleHero[i].HeroID <= 0 )
				return m_DepravityTempleHero[i];
		}

		return null;	
	}

	/// <summary>
	/// Same first-free-slot search over the 900 item slots; null when all are taken.
	/// </summary>
	public NEW_DEPRAVITY_TEMPLE_USEITEM GetEmptyDEPRAVITY_TEMPLE_USEITEM()
	{
		for( int i = 0; i < MAX_DT_ITEM; i++)
		{
			if( m_DepravityTempleItem[i].ItemID <= 0 )
				return m_DepravityTempleItem[i];
		}

		return null;
	}

	/// <summary>
	/// Same first-free-slot search over the 10 friend slots; null when all are taken.
	/// </summary>
	public NEW_DEPRAVITY_TEMPLE_FRIEND GetEmptyDEPRAVITY_TEMPLE_FRIEND()
	{
		for( int i = 0; i < MAX_DT_FRIEND; i++ )
		{
			if( m_DepravityTempleFrind[i].FriendUserID <= 0 )
				return m_DepravityTempleFrind[i];
		}

		return null;
	}

	/// <summary>
	/// Writes the state byte directly; 1 selects the restart state, 0 the reward state, and any
	/// other value counts only as play state.
	/// </summary>
	public void SetDayRewardCheck(byte _IsDayReward)
	{
		m_DepravityTempleBaseData.byIsDayRewardCheck = _IsDayReward;
	}

	/// <summary>
	/// Returns false when the stored reset times are behind the server date. On the weekday given
	/// by DT_WEEKINIT_DAY (compared with DayOfWeek as an int, Sunday being 0), the result is false
	/// unless WeekReSetTime falls on today's calendar date; zero counts as behind. Example: reset
	/// day 1 and a Monday server date, with WeekReSetTime on the previous Monday, gives false.
	/// </summary>
	public bool IsTimeCheck()
	{
		DateTime serverDate = Teldetec.COMMON.COMMON_Type.GetCorrectTime();

		int WeekResetTime = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.DT_WEEKINIT_DAY);
		if( (int)serverDate.DayOfWeek == WeekResetTime )
		{
			bool bReset = false;

			if( m_DepravityTempleBaseData.WeekReSetTime != 0 )
			{
				DateTime dtWeekReSetTime = new DateTime(m_DepravityTempleBaseData.WeekReSetTime);

				// 초기화 체크
				if( (dtWeekReSetTime.Year != serverDate.Year) ||
					(dtWeekReSetTime.Month != serverDate.Month) ||
					(dtWeekReSetTime.Day != serverDate.Day) )
				{
					bReset = true;
				}
			}
			else
				bReset = true;

			if( bReset == true )
				return false;
		}

		// A zero DayReSetTime, or state 2 as written by DepravityTemple_ReStartSet, skips the
		// daily date comparison.
		if(m_DepravityTempleBaseData.DayReSetTime != 0 && m_DepravityTempleBaseData.byIsDayRewardCheck != 2)
		{
			DateTime DayReSetTime = new DateTime(m_DepravityTempleBaseData.DayReSetTime);

			// 초기화 체크
			if(	DayReSetTime.Year != serverDate.Year ||
				DayReSetTime.Month != serverDate.Month ||
				DayReSetTime.Day != serverDate.Day )
			{
				return false;
			}
		}

		return true;
	}

	// 도전 상태 : 장비변경은 가능하고 영웅의 경우는 추가만 가능하고 제거는 불가능 하다.
	public bool IsPlayState()
	{
		// Only state 1 is excluded, so state 0 makes both this and IsRecvRewardState true.
		if(m_DepravityTempleBaseData.byIsDayRewardCheck == 1)
		{
			return false;
		}

		return true;
	}

	// 재시작 상태 : 전투 완료후 보상 받기 전 다시 도전하는 단계 이며 : 아이템 영웅 모두 가능.
	public bool IsRestartState()
	{
		// Always the exact opposite of IsPlayState.
		if(m_DepravityTempleBaseData.byIsDayRewardCheck == 1)
		{
			return true;
		}

		return false;
	}

	// 보상 받기 상태 : 영웅 아이템 장비 해제 및 추가 가능상태
	public bool IsRecvRewardState()
	{
		if(m_DepravityTempleBaseData.byIsDayRewardCheck == 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns a live reference into the pool, or null for an index outside 0 to 99.
	/// </summary>
	public NEW_DEPRAVITY_TEMPLE_BOSSINFO GET_NEW_DEPRAVITY_TEMPLE_BOSSINFO( int index )
	{
		if( 0 > index || MAX_DT_BOSSINFO <= index)
		{
			return null;
		}

		return m_DepravityTempleBossInfo[index];
	}

	public void SET_NEW_DEPRAVITY_TEMPLE_BASE( NEW_DEPRAVITY_TEMPLE_BASE _BASE_DATA )
	{
		m_DepravityTempleBaseData.Add(_BASE_DATA);
	}

	/// <summary>
	/// Fills the slots index for index from the first 100 array entries, so the input needs at
	/// least 100 elements.
	/// </summary>
	public void SET_NEW_DEPRAVITY_TEMPLE_BOSSINFO( NEW_DEPRAVITY_TEMPLE_BOSSINFO[] _BOSSINFO_DATA )
	{
		for( int i = 0; i < MAX_DT_BOSSINFO; i++ )
		{
			m_DepravityTempleBossInfo[i].Add(_BOSSINFO_DATA[i]);
		}
	}


	/// <summary>
	/// Needs at least 20 input entries.
	/// </summary>
	public void SET_NEW_DEPRAVITY_TEMPLE_BONUSSTAGE( NEW_DEPRAVITY_TEMPLE_BONUSSTAGE[] _BONUSSTAGE_DATA )
	{
		for( int i = 0; i < MAX_DT_BONUSSTAGE; i++ )
		{
			m_DepravityTempleBonusStage[i].Add(_BONUSSTAGE_DATA[i]);
		}
	}

	public NEW_DEPRAVITY_TEMPLE_BONUSSTAGE GET_NEW_DEPRAVITY_TEMPLE_BONUSSTAGE( int index )
	{
		if( 0 > index || MAX_DT_BONUSSTAGE <= index)
		{
			return null;
		}

		return m_DepravityTempleBonusStage[index];
	}

	/// <summary>
	/// Needs at least 10 input entries.
	/// </summary>
	public void SET_NEW_DEPRAVITY_TEMPLE_FRIEND( NEW_DEPRAVITY_TEMPLE_FRIEND[] _FRIEND_DATA )
	{
		for( int i = 0; i < MAX_DT_FRIEND; i++ )
		{
			m_DepravityTempleFrind[i].Add(_FRIEND_DATA[i]);
		}
	}

	/// <summary>
	/// Needs at least 100 input entries.
	/// </summary>
	public void SET_NEW_DEPRAVITY_TEMPLE_USEHERO( NEW_DEPRAVITY_TEMPLE_USEHERO[] _USEHERO_DATA )
	{
		for( int i = 0; i < MAX_DT_HERO; i++ )
		{
			m_DepravityTempleHero[i].Add(_USEHERO_DATA[i]);
		}
	}

	/// <summary>
	/// Needs at least 900 input entries.
	/// </summary>
	public void SET_NEW_DEPRAVITY_TEMPLE_USEITEM( NEW_DEPRAVITY_TEMPLE_USEITEM[] _USEITEM_DATA )
	{
		for( int i = 0; i < MAX_DT_ITEM; i++ )
		{
			m_DepravityTempleItem[i].Add(_USEITEM_DATA[i]);
		}
	}
	
	/// <summary>
	/// List entries past index 899 are skipped, and slots beyond the list's count keep whatever
	/// values they already held.
	/// </summary>
	public void SET_NEW_DEPRAVITY_TEMPLE_USEITEM( List<NEW_DEPRAVITY_TEMPLE_USEITEM> _USEITEM_DATA )
	{
		for( int i = 0; i < _USEITEM_DATA.Count; i++ )
		{
			if (i >= MAX_DT_ITEM) continue;
			m_DepravityTempleItem[i].Add(_USEITEM_DATA[i]);
		}
	}

	/// <summary>
	/// Puts the id into the first free hero slot; there is no duplicate check, and the id is
	/// dropped when the pool is full.
	/// </summary>
	public void SET_NEW_DEPRAVITY_TEMPLE_USEHERO(long UseHeroID)
	{
		NEW_DEPRAVITY_TEMPLE_USEHERO emptyData = GetEmptyDEPRAVITY_TEMPLE_USEHERO();
		if (null != emptyData)
		{
			emptyData.HeroID = UseHeroID;
		}
	}
	
	/// <summary>
	/// Both indices are computed from the stored LastArea before the ACK values overwrite it. Boss
	/// slots from stage 1 of that area to the end are cleared, so earlier areas keep their boss
	/// records. All friend, hero and item slots are cleared, and the state becomes 2, which also
	/// skips the daily check in IsTimeCheck.
	/// </summary>
	public void DepravityTemple_ReStartSet(GS_DEPRAVITY_TEMPLE_RESTART_ACK ACK)
	{
		int SetStartIndex = COMMON_Type.GET_DT_AREA_STAGE_INDEX(m_DepravityTempleBaseData.LastArea, 1);
		int LastBossIndex = COMMON_Type.GET_DT_AREA_STAGE_INDEX(m_DepravityTempleBaseData.LastArea, m_DepravityTempleBaseData.LastStage);

		for(int i = SetStartIndex; i < MAX_DT_BOSSINFO; i++)
		{
			m_DepravityTempleBossInfo[i].Init();
		}

		for( int i = 0; i < MAX_DT_FRIEND; i++ )
		{
			m_DepravityTempleFrind[i].Init();
		}

		for (int i = 0; i < MAX_DT_HERO; i++)
		{
			m_DepravityTempleHero[i].Init();
		}


		for (int i = 0; i < MAX_DT_ITEM; i++)
		{
			m_DepravityTempleItem[i].Init();
		}

		m_DepravityTempleBaseData.LastArea = ACK.LastArea;
		m_DepravityTempleBaseData.LastStage = ACK.LastStage;
		m_DepravityTempleBaseData.DayReSetCnt = ACK.CurReStartCnt;
		m_DepravityTempleBaseData.byIsDayRewardCheck = 2;
	}

	/// <summary>
	/// Writes into the existing selection object rather than replacing it, so it must have been
	/// created by the field initializer.
	/// </summary>
	public void DepravityTemple_SelectFriendSet(GS_DEPRAVITY_TEMPLE_FRIEND_HERO_ACK ACK)
	{
		m_SelectFriendInfo.FriendUserID = ACK.FriendUserID;
		m_SelectFriendInfo.Heroinfo.Set(ACK.Heroinfo);
		m_SelectFriendInfo.HeroEquipItemData.Set(ACK.HeroEquipItemData);
		m_SelectFriendInfo.HeroConstellation.Add(ACK.HeroConstellation);
	}

	/// <summary>
	/// Fills the first free item slot through Add; the item is dropped when all 900 slots are used.
	/// </summary>
	public void SET_NEW_DEPRAVITY_TEMPLE_USEITEM( NEW_DEPRAVITY_TEMPLE_USEITEM _USEITEM_DATA )
	{
		NEW_DEPRAVITY_TEMPLE_USEITEM emptyData = GetEmptyDEPRAVITY_TEMPLE_USEITEM();
		if (null != emptyData)
		{
			emptyData.Add(_USEITEM_DATA);
		}
	}

	/// <summary>
	/// The boss slot is updated only when the area/stage index is in range; the progress, reset
	/// ticks and state byte are overwritten from the ACK either way.
	/// </summary>
	public void DEPRAVITY_TEMPLE_FINISH_SET( GS_DEPRAVITY_TEMPLE_FINISH_ACK ACK )
	{
		int index = COMMON_Type.GET_DT_AREA_STAGE_INDEX(ACK.Area, ACK.Stage);
		NEW_DEPRAVITY_TEMPLE_BOSSINFO bossInfo = GET_NEW_DEPRAVITY_TEMPLE_BOSSINFO(index);
		if( null != bossInfo )
		{
			bossInfo.Area = ACK.Area;
			bossInfo.Stage = ACK.Stage;
			bossInfo.BossHP = ACK.BossHP;
		}

		m_DepravityTempleBaseData.LastArea = ACK.LastArea;
		m_DepravityTempleBaseData.LastStage = ACK.LastStage;
		m_DepravityTempleBaseData.DayReSetTime = ACK.DayTimeTick;
		m_DepravityTempleBaseData.WeekReSetTime = ACK.WeekTimeTick;
		m_DepravityTempleBaseData.byIsDayRewardCheck = ACK.isIsDayRewardCheck;
	}

	// 유저데이터 세팅
	
	public void UserDataSet(GS_DEPRAVITYTEMPLE_DATA_GET_NFY PACKET, List<NEW_DEPRAVITY_TEMPLE_USEITEM> _USEITEM_DATA)
	{
		SET_NEW_DEPRAVITY_TEMPLE_BASE(PACKET.BASE);
		SET_NEW_DEPRAVITY_TEMPLE_BOSSINFO(PACKET.BOSSINFO);
		SET_NEW_DEPRAVITY_TEMPLE_BONUSSTAGE(PACKET.BONUSSTAGE);
		SET_NEW_DEPRAVITY_TEMPLE_FRIEND(PACKET.FRIEND);
		SET_NEW_DEPRAVITY_TEMPLE_USEHERO(PACKET.UseHero);
		SET_NEW_DEPRAVITY_TEMPLE_USEITEM(_USEITEM_DATA);
	}

	/// <summary>
	/// A stage is open when it is 1-1, lies in an earlier area, or lies in LastArea at or before
	/// LastStage. Otherwise only the entry that GetNextBattleInfoByBattleIndex returns for
	/// LastArea/LastStage qualifies, and only if the boss slot still records that area and stage
	/// with BossHP zero or less. Example: with progress (2,3), any area-1 stage and (2,3) are open,
	/// and (2,4) is open only once the (2,3) boss has zero HP.
	/// </summary>
	public bool IsOpenStage(int Area, int Stage)
	{
		if(Area == 1 && Stage == 1)
			return true;

		if(Area < m_DepravityTempleBaseData.LastArea)
			return true;

		if(Area == m_DepravityTempleBaseData.LastArea && Stage <= m_DepravityTempleBaseData.LastStage)
			return true;

		int index = COMMON_Type.GET_DT_AREA_STAGE_INDEX(m_DepravityTempleBaseData.LastArea, m_DepravityTempleBaseData.LastStage);

		if(index < 0 || index >= m_DepravityTempleBossInfo.Length)
			return false;

		if( (m_DepravityTempleBossInfo[index].Area != m_DepravityTempleBaseData.LastArea) ||
			(m_DepravityTempleBossInfo[index].Stage != m_DepravityTempleBaseData.LastStage) )
		{
			return false;
		}

		if(m_DepravityTempleBossInfo[index].BossHP <= 0)
		{
			NrTableDepravity_Temple_Info prevTableInfo = NrTSingleton<TableDepravity_Temple_Info>.Instance.GetNextBattleInfoByBattleIndex((short)m_DepravityTempleBaseData.LastArea, m_DepravityTempleBaseData.LastStage);

			if(prevTableInfo != null)
			{
				if(prevTableInfo.i16AreaID == Area && prevTableInfo.i32StageID == Stage)
					return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Unlike IsOpenStage, earlier stages are never playable here. The current stage stays playable
	/// while its boss HP is above zero, and only the looked-up following stage becomes playable
	/// once that HP reaches zero. A fresh record at (0,0) allows only 1-1.
	/// </summary>
	public bool IsPlayStage(int Area, int Stage)
	{
		if( m_DepravityTempleBaseData.LastArea == 0 &&
			m_DepravityTempleBaseData.LastStage == 0 &&
			Area == 1 && Stage == 1 )
			return true;

		int index = COMMON_Type.GET_DT_AREA_STAGE_INDEX(m_DepravityTempleBaseData.LastArea, m_DepravityTempleBaseData.LastStage);

		if(index < 0 || index >= m_DepravityTempleBossInfo.Length)
			return false;

		if( m_DepravityTempleBaseData.LastArea == Area &&
			m_DepravityTempleBaseData.LastStage == Stage )
		{
			if( m_DepravityTempleBossInfo[index].BossHP > 0 )
				return true;
		}
		else if( m_DepravityTempleBossInfo[index].BossHP <= 0 )
		{
			NrTableDepravity_Temple_Info prevTableInfo = NrTSingleton<TableDepravity_Temple_Info>.Instance.GetNextBattleInfoByBattleIndex((short)m_DepravityTempleBaseData.LastArea, m_DepravityTempleBaseData.LastStage);

			if(prevTableInfo != null)
			{
				if(prevTableInfo.i16AreaID == Area && prevTableInfo.i32StageID == Stage)
					return true;
			}
		}

		return false;
	}

	// 해당 보스잡고 매주 보상 보스일 경우
	public bool IsOpenWeekReward(int Area, int Stage)
	{
		if( m_DepravityTempleBaseData.LastArea == 0 || m_DepravityTempleBaseData.LastStage == 0 )
			return false;

		NrTableDepravity_Temple_Info battleInfo = NrTSingleton<TableDepravity_Temple_Info>.Instance.Get((short)Area, Stage);

		if( battleInfo == null )
			return false;

		if( battleInfo.StageType != eDT_StageType.boss )
			return false;

		if(Area < m_DepravityTempleBaseData.LastArea)
			return true;

		if(Area == m_DepravityTempleBaseData.LastArea && Stage <= m_DepravityTempleBaseData.LastStage)
			return true;

		NrTableDepravity_Temple_Info prevTableInfo = NrTSingleton<TableDepravity_Temple_Info>.Instance.GetByBattleIndex(battleInfo.i16PrevIndex);

		if( prevTableInfo == null )
			return false;

		int index = COMMON_Type.GET_DT_AREA_STAGE_INDEX(prevTableInfo.i16AreaID, prevTableInfo.i32StageID);

		if( ( m_DepravityTempleBossInfo[index].Area != m_DepravityTempleBaseData.LastArea ) ||
			( m_DepravityTempleBossInfo[index].Stage != m_DepravityTempleBaseData.LastStage ) )
		{
			return false;
		}

		if( m_DepravityTempleBossInfo[index].BossHP <= 0 )
		{
			return true;
		}

		return false;
	}

	// 진행중인 스테이지의 전투 Index
	public short GetClearBattleIndex()
	{
		// Returns -1 when the table has no entry for the current progress.
		NrTableDepravity_Temple_Info battleInfo = NrTSingleton<TableDepravity_Temple_Info>.Instance.Get((short)m_DepravityTempleBaseData.LastArea, m_DepravityTempleBaseData.LastStage);
		if( battleInfo == null ) return (-1);

		int index = COMMON_Type.GET_DT_AREA_STAGE_INDEX(m_DepravityTempleBaseData.LastArea, m_DepravityTempleBaseData.LastStage);

		// A defeated current boss yields its own battle index; otherwise the index of the battle
		// before it is returned.
		if( m_DepravityTempleBossInfo[index].BossHP <= 0L )
		{
			return battleInfo.i16BattleIndex;
		}

		return battleInfo.i16PrevIndex;
	}

	/// <summary>
	/// Ids of zero or less return false at once, so empty slots never match.
	/// </summary>
	public bool IsDeadHero(long heroID)
	{
		if( heroID <= 0 )
			return false;

		for( int i = 0; i < MAX_DT_HERO; i++)
		{
			if(m_DepravityTempleHero[i].HeroID == heroID)
				return true;
		}

		return false;
	}

	public bool IsDisableItem(long itemID)
	{
		if( itemID <= 0 )
			return false;

		for( int i = 0; i < MAX_DT_ITEM; i++)
		{
			if(m_DepravityTempleItem[i].ItemID == itemID)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Scans the first nine equipment entries of the hero; false when the hero has no equipment
	/// data.
	/// </summary>
	public bool IsEquipDisableItem(long heroID)
	{
		clCHAR_EQUIPITEM_DATA equipItem = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(heroID);

		if( equipItem == null )
			return false;

		for( int i = 0; i < 9; ++i )
		{
			if(IsDisableItem(equipItem.EQUIPITEM[i].i64ItemID))
				return true;
		}

		return false;
	}

	/// <summary>
	/// Zero and negative stored HP are both reported as -1, so callers see one value for no
	/// remaining HP.
	/// </summary>
	public long GetBossHP(int Area, int Stage)
	{
		int index = COMMON_Type.GET_DT_AREA_STAGE_INDEX(Area, Stage);

		if(m_DepravityTempleBossInfo[index].BossHP > 0)
			return m_DepravityTempleBossInfo[index].BossHP;

		return -1;
	}

	/// <summary>
	/// A negative index falls back to area 1. When the last boss is defeated, the area of the table
	/// entry at i16NextIndex is returned, so clearing an area's final stage reports the next area.
	/// </summary>
	public int GetLastArea()
	{
		int index = COMMON_Type.GET_DT_AREA_STAGE_INDEX(m_DepravityTempleBaseData.LastArea, m_DepravityTempleBaseData.LastStage);

		if(index < 0)
			return 1;

		if(m_DepravityTempleBossInfo[index].BossHP <= 0)
		{
			NrTableDepravity_Temple_Info curTableInfo = NrTSingleton<TableDepravity_Temple_Info>.Instance.Get((short)m_DepravityTempleBaseData.LastArea, m_DepravityTempleBaseData.LastStage);

			if(curTableInfo != null)
			{
				NrTableDepravity_Temple_Info nexTableInfo = NrTSingleton<TableDepravity_Temple_Info>.Instance.GetByBattleIndex(curTableInfo.i16NextIndex);

				if(nexTableInfo != null)
					return nexTableInfo.i16AreaID;
			}
		}

		return m_DepravityTempleBaseData.LastArea;
	}

	// 전체 보스의 남은 총 HP
	public long GetTotalBossHP()
	{
		long result = 0;

		for( int i = 0; i < MAX_DT_BOSSINFO; i++ )
		{
			if( m_DepravityTempleBossInfo[i].Area == 0 || m_DepravityTempleBossInfo[i].Stage == 0 )
				continue;

			if( m_DepravityTempleBossInfo[i].BossHP < 0)
			{
				short BattleIndex = NrTSingleton<TableDepravity_Temple_Info>.Instance.GetBattleIndex( (short)m_DepravityTempleBossInfo[i].Area, m_DepravityTempleBossInfo[i].Stage );

				result += WaveManager.Instance.GetWaveBossHP( BattleIndex );
			}
			else
			{
				result +=  m_DepravityTempleBossInfo[i].BossHP;
			}
		}

		return result;
	}

	// 유효한 보상 보스 여부
	public bool IsValidWeekReward(short i16BattleIndex)
	{
		NrTableDepravity_Temple_Reward tableInfo = NrTSingleton<TableDepravity_Temple_Reward>.Instance.GetByBattleIndex( i16BattleIndex );

		if( tableInfo == null )
			return false;

		if( tableInfo.StageType != eDT_StageType.boss )
			return false;

		if(!IsOpenWeekReward(tableInfo.i16AreaID, tableInfo.i32StageID))
			return false;

		if(IsAlreadyGetWeekReward(tableInfo.i16AreaID, tableInfo.i32StageID))
			return false;

		return true;
	}

	/// <summary>
	/// Scans all 20 bonus-stage slots for a matching area and stage pair.
	/// </summary>
	public bool IsAlreadyGetWeekReward(short areaID, int stageID)
	{
		for (int i = 0; i < MAX_DT_BONUSSTAGE; i++)
		{
			if( m_DepravityTempleBonusStage[i].Area == areaID && m_DepravityTempleBonusStage[i].Stage == stageID)
				return true;
		}

		return false;
	}

	public void InitSelectFriendInfo()
	{
		m_SelectFriendInfo.Init();
	}

	public long GetSelectFriendUserID()
	{
		return m_SelectFriendInfo.FriendUserID;
	}

	public long GetSelectFriendAP()
	{
		return m_SelectFriendInfo.Heroinfo.GetFightPower();
	}

	/// <summary>
	/// Returns a newly created object filled from the stored selection, not the stored object
	/// itself; the next two getters do the same.
	/// </summary>
	public clHeroInfo GetSelectFriendHeroInfo()
	{
		clHeroInfo heroInfo = new clHeroInfo();

		heroInfo.Init();
		heroInfo.Set(m_SelectFriendInfo.Heroinfo);

		return heroInfo;
	}

	public clCHAR_EQUIPITEM_DATA GetSelectFriendHeroEquipItemData()
	{
		clCHAR_EQUIPITEM_DATA heroEquipItemData = new clCHAR_EQUIPITEM_DATA();

		heroEquipItemData.OnAcquire();
		heroEquipItemData.Set( m_SelectFriendInfo.HeroEquipItemData );

		return heroEquipItemData;
	}

	public clHeroConstellation GetSelectFriendHeroConstellation()
	{
		clHeroConstellation heroConstellation = new clHeroConstellation();

		heroConstellation.OnAcquire();
		heroConstellation.Add( m_SelectFriendInfo.HeroConstellation );

		return heroConstellation;
	}

	/// <summary>
	/// False once the configured call limit is reached, or when the id already sits in the friend
	/// pool.
	/// </summary>
	public bool IsValidFriend(long i64FriendUserID)
	{
		if(IsFullFriendUseCount())
			return false;

		for(int i = 0; i < MAX_DT_FRIEND; i++)
		{
			if(m_DepravityTempleFrind[i].FriendUserID == i64FriendUserID)
				return false;
		}

		return true;
	}

	/// <summary>
	/// Counts every slot with a positive id, without assuming the used slots are packed at the
	/// front.
	/// </summary>
	public int GetFriendUseCount()
	{
		int nCount = 0;

		for(int i = 0; i < MAX_DT_FRIEND; i++)
		{
			if(m_DepravityTempleFrind[i].FriendUserID > 0)
				nCount++;
		}

		return nCount;
	}

	public bool IsFullFriendUseCount()
	{
		int nUseCount = GetFriendUseCount();

		// With a limit of zero or less, the pool always counts as full.
		int nMaxCount = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.DT_FRIENDCALL_CNT);

		if(nMaxCount <= nUseCount)
			return true;

		return false;
	}
}
