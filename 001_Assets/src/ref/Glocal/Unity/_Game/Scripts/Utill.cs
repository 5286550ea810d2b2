using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.IO;

using UnityEngine;
using Core.Memory;
using Teldetec.COMMON;

public static partial class Define
{
	#region 이중체크를 방지하기위한 flag
	//! 우편 목록 최대 갯수
	public const int MAIL_LIST_MAX = 100;
	//! 새 우편 체크 시간 (초)
	public const int MAIL_UPDATE_DELAY = 600; 
	//! 행운의 금화 슬롯 이름
	public const string strEmploySlotName = "EmploySlot(Clone)";
    // 타격관련 설정
    public const float ATTACKCOUNT_RESETTIME = 0.6f;
	
	// 아군 HP 설정값
	public const float MYTEAM_HP_SIZE = 1.2f;
	// 적 HP 설정값
    public const float HP_SIZE = 0.90f;
	
	public const string UI_IMAGE_PATH_BG = "bundle/ui_image/bg/";
	public const string UI_IMAGE_PATH_PORTRAIT = "bundle/ui_image/portrait/";

	//! 동행 보기 및 선택하기 가능한 친구 캐릭터 수
	public const int MaxFriendHeroType=3;

	public const string strNotify = "notify";
	#endregion

	// render queues of the 3D objects and effects shown over the UI (rune screen)
	public enum eShaderRenderQueue
	{
		/// <summary>
		/// Unity draws lower queues first. These sit above the Transparent queue (3000) and draw in
		/// the order object, effect, front effect.
		/// </summary>
		UI_Rune_Object = 3040,
		UI_Rune_Effect = 3042,
		UI_Rune_Effect_Front = 3044,
	}
	
	public enum e_PLATFORM_TYPE : byte
	{
		PLAYER_PLATFORMTYPE_NONE,
		PLAYER_PLATFORMTYPE_WEBPLAYER,
		PLAYER_PLATFORMTYPE_AND,
		PLAYER_PLATFORMTYPE_IOS,
		PLAYER_PLATFORMTYPE_MAX
	};
	
	// Common 폴더 내 Business_PacketUtil.cs에 정의된 ClientProtocol의 string과 같이 진행해야 한다. 
	public enum eSERVICE_AREA : int
	{  
		SERVICEAREA_TELDETEC_START,		//! 0번
		
		SERVICE_ANDROID_KOR_LOCAL = 1,	//! 1번
		SERVICE_ANDROID_KOR_QA = 2,	//! 2번
		
		SERVICE_ANDROID_GLOBAL_ENG_LOCAL = 3,///! 3번
		SERVICE_ANDROID_GLOBAL_ENG_QA = 4,	//! 4번
		
		SERVICE_IOS_KOR_LOCAL = 5,		//! 5번
		SERVICE_IOS_KOR_QA = 6,				//! 6번
	};
	
	public enum eChattingTabType
	{		
		eNormal_Tab,
		eWhisper_Tab,
		eTown_Tab,
		eGuild_Tab,
		eSystem_Tab,
		eMax_Tab,
	}

	/// <summary>
	/// Values after None are implicit, so inserting or reordering a member renumbers every later
	/// one.
	/// </summary>
	public enum eContentsType
	{
		None = 0,

		// Field
		NormalBattle,

		// Challenge
		Challenge,
		Challenge_PVP,
		Challenge_Raid_Day,
		Challenge_Raid_World,
		Challenge_Maze,
		Challenge_DepravityTemple,
		Challenge_Expedition,

		// BlackSmith
		BlackSmith,
		BlackSmith_StoneEvolution,
		BlackSmith_ItemStrength,
		BlackSmith_ItemCompose,
		BlackSmith_ItemFusion,
		BlackSmith_ItemTranscend,
		BlackSmith_ItemAwake,
		BlackSmith_ItemOptionChange,
		BlackSmith_ItemDismantle,
		BlackSmith_WeaponChange,

		// Pub
		Pub,
		Inn,
		Pub_HeroCompose,

		// HeroManagement 
		HeroManagement,
		HeroManagement_Leader,
		HeroManagement_Hero,
		HeroManagement_Employ,
		HeroManagement_TeamEdit,
		HeroManagement_HeroSkill,
		HeroManagement_EXPBook,
		HeroManagement_Constellation,

		// RuneManagement 
		RuneManagement,

		// Mail
		Mail,
		
		// Friend
		Friend,

		// Guild
		Guild,
		Guild_Invite,
		
		// Barracks
		Barracks,
		Barracks_Defence,
		Barracks_Militia,

		// Shop
		Shop,

		// Inventory
		Inventory,

		Guild_Suppression,

		// Lobby indoor buildings, stage select, guild store
		INDOOR,
		BATTLE_STAGE_SEL,
		GUILD_STORE,

		MAX,
	}

	/// <summary>
	/// INDOOR follows BuildingTypeMAX, so it equals BuildingTypeMAX + 1 and falls outside that
	/// count. Explicit blocks start at 100, 200, 2001, 2501 and 3001, and members without a value
	/// continue from the one before.
	/// </summary>
	public enum eBuildingType
	{
		//! 일반 전투
		NormalBattle,
		//! 도전(콜로세움)
		PVP,
		//! 도전(레이드)
		Raid,
		//!A 상점
		Shop,
		//! 주점
		Pub,
		//! 대장간
		BlackSmith,
		//! 가방
		Inventory,
		MailBox,
		Board,
		//! 길드
		Guild,
		//! 업적
		Achievement,
		Friend,
		Barracks,
		Channel,
		//! 영웅 강화
		Hero,
		//! 미궁
		Maze,
		//! 길드 영지
		GuildCamp,
		//! 환경 설정
		OptionSetting,
		//! 비밀 상점
		SecretStore,
		//! 타락의 신전
		DepravityTemple,
        
        // 조각교환
        //! 별의 조각
        ItemExchange,
        //! 광장 마법 상자
        Square_MagicBok,
		QUEST,

		//! 건물 타입 갯수
		BuildingTypeMAX,
		//! 로비 실내 (the lobby indoor, no building entered)
		INDOOR,

		//! 길드
		//! 일반 전투
		Guild_NormalBattle = 100,
		//! 도전(콜로세움)
		Guild_PVP,
		//! 도전(레이드)
		Guild_Raid,
		//!A 상점
		Guild_Shop,
		//! 주점
		Guild_Pub,
		//! 대장간
		Guild_BlackSmith,
		//! 가방
		Guild_Inventory,
		Guild_MailBox,
		Guild_Board,
		//! 길드
		Guild_Guild,
		//! 업적
		Guild_Achievement,
		Guild_Friend,
		Guild_Barracks,
		Guild_Channel,

		Strength = 200,
		Evolution = 201,
		Max = 202,
		none = 203,

		BlackSmith_ItemStrength = 2501,

		Pub_HeroEmploy = 2001,
		Pub_HeroCompose = 2002,

		//! 대연금
		TOWNHALL = 3001,
		//! 약탈
		LOOT = 3002,
		//! 아이템 합성
		ITEMCOMPOSE = 3003,
		//! 월드 레이드
		RAID_WORLD = 3004,
		//! 연구소
		DT_RESEARCH = 3005,
		//! 점령지
		DT_CAPTILE = 3006,
	};
	

    #region 채팅타입	
    public enum eChat_Type
	{
		eNOMAL_CHAT = 0,			// 일반채팅
		eLOBBY_ROOM_CHAT,			// 채팅방
		eBATTLE_ROOM_CHAT,
		ePVPBATTLE_ROOM_CHAT,
		eSYSTEM_CHAT,				//시스템채팅
		eGM_NT_CHAT,
		eWHISPER_CHAT,
		eGET_ITEM_CHAT,				//아이템 획득 채팅시 나오는 채팅
		eGUILD_CHAT,
		eMax,
	};
    #endregion 채팅타입

    #region 뉴스타입
    public enum eNotifyKind
	{
		e0_None = 0,
		e1_NoFury,            
		e2_NoSkillTime,		
		e3_NoSkillTarget,	
		e4_DieSkillTarget,
		e5_NoSkill,			
		e6_NoToAction,	
		e7_UseRevival,			
		e8_NoTarget,
		e9_EnterMember,		
		e10_ExitMember,		
		e11_NoMoreStrength,	
		e12_NoMoreCompare,	
		e13_SelectMaterialHero,
		e14_SelectBaseHero,
		e15_RaidStartTime,
		e16_CompleteTeamEdit,
		e17_StandBy,
		e18_TimerSecend,
		e19_MaxHeroInventory,
		e20_NoMoreBattle,
		e21_DontEquipItem,
		e22_NoSelectBaseHeroForMaterial,
		e23_NoMaterialItemEquipHero,
		e24_LackEnchantStone,
		e25_LackActionPower,
		e26_LackBattleMember,
		e27_NoRemoveLeader,
		e28_AlreadyBattleMember,
		e29_SameHero,
		e30_DontAutoSkill,		
		e31_NoMoreMaterial,
		e32_DontCompareLeader,
		e33_MinHeroCount,
		e34_NoMaterial,
		e35_CancelAllocate,
		e36_NoBeforeFloor,
		e37_NoItem,
		e38_NoHero,
		e39_LowLevel,		
		e40_ItemEquipFail,
		e41_SelectItemForStrength,
		e42_StandbyEnterPvP,
		e43_NoItemPos,
		e44_NoTicket,
		e45_NoInvenSlot,
		e46_NoEquipCancel,
		e47_NoEquipItem,
		e48_NoWearableHero,		
		e49_LessGold,
		e50_ClickBoss,
		e51_ItemChangeOk,
		e52_SendMessageFail,
		e53_NoMoreInventory,

		/// <summary>
		/// eMax aliases the last member, so it is an inclusive bound, not a count.
		/// </summary>
		eMax = e53_NoMoreInventory,
	};
    #endregion 뉴스타입

    public enum eTouchPointType
	{
		Default = 0,
		DefaultClick,
		Click,
		Drag,
		Max
	};

    public enum eProjector
    {
        LINE=0, // 직선
        CIRCLE, // 원
        SECTOR, // 부채꼴
    };

    #region 유저플레이타입
    public enum ePvPBattleUserState
    {
    	ePvPBattle_AddUser,
    	ePvPBattle_RemoveUser,
    }
	#endregion
   
    #region 벙커유저플레이타입
    public enum ePvpFinishState
    {
        ePvpFinishState_BASE,
        ePvpFinishState_DETAIL,
    };
	#endregion

	public enum ePVPHeroInfo_DetailValueType
	{
		ePVPHeroInfo_Detail_sendDamage = 0,
		ePVPHeroInfo_Detail_RcvDamage,
		ePVPHeroInfo_Detail_SendHeal,
		ePVPHeroInfo_Detail_RcvHeal,
	};

    public enum eRADIO_CHAT_TYPE
    {
        eRADIO_CHAT_NONE = 0,
        eRADIO_CHAT_OK = 1,
        eRADIO_CHAT_NO = 2,
        eRADIO_CHAT_ATTACK = 3,
        eRADIO_CHAT_HELP = 4,
        eRADIO_CHAT_RISK = 5,
        /// <summary>
        /// eRADIO_CHAT_MAX equals RISK, so COUNTER and RESCUE lie above it.
        /// </summary>
        eRADIO_CHAT_MAX = eRADIO_CHAT_RISK,
        COUNTER = 6,
        RESCUE = 7,
    }

    public enum eViewUILight
    {
        LIGHT_CUTSCENE = 0,
        //! 대장간
        LIGHT_SMITHY = 1,
		//! 문장
		LIGHT_RUNE = 2,

        //! 라이트 타입 끝
        LIGHT_MAX = 3,
    };

	public enum eViewUICameraPosition
	{		
		CutScene = 0,
		CharacterDetail,
		Inventory,
		Employ,
		TeamEdit_Normal_1,
		TeamEdit_Normal_2,
		TeamEdit_Normal_3,
		TeamEdit_Normal_4,
		TeamEdit_Normal_5,
		TeamEdit_Normal_6,
		TeamEdit_Normal_7,
		TeamEdit_Raid_1,
		TeamEdit_Raid_2,
		TeamEdit_Raid_3,
		TeamEdit_Raid_4,
		TeamEdit_Raid_5,
		HeroUnlock,
		Smithy,
		Barrack,
		GuildCamp,
		Pub,
		//! 로비 스테이지
		LobbyStage,

		Max
	};

    #region 컷씬 이벤트 목록
    public enum eCutScene
	{
		None = 0,

		// World Raid
		CutScene_WorldRaid_Start = 1,
		CutScene_WorldRaid_Appear = 2,
		CutScene_WorldRaid_Phase = 3,
		CutScene_WorldRaid_Finish = 4,



        // Fire Dragon
        CutScene_WorldRaid_FireDragon_Start = 5010,
		CutScene_WorldRaid_FireDragon_Appear = 5011,
		CutScene_WorldRaid_FireDragon_Phase = 5012,
		CutScene_WorldRaid_FireDragon_Finish = 5013,

        // Giant Stone
        CutScene_WorldRaid_GiantStone_Start = 5030,
		CutScene_WorldRaid_GiantStone_Appear = 5031,
		CutScene_WorldRaid_GiantStone_Phase = 5032,
		CutScene_WorldRaid_GiantStone_Finish = 5033,
        
        // Fire Dragon HardMode
        CutScene_WorldRaid_FireDragon_HardMode_Start = 9000,
		CutScene_WorldRaid_FireDragon_HardMode_Appear = 9001,
		CutScene_WorldRaid_FireDragon_HardMode_Phase = 9002,
		CutScene_WorldRaid_FireDragon_HardMode_Finish = 9003,
		MAX = 9004,
	}
	#endregion 컷씬 이벤트 목록

	public enum eEquipMentItem_GetPlace
	{
		NONE = -1,
		eEquip_Summon = 0,
		eEquip_Revolution,
		eEquip_Compose,
		eEquip_Transcend,
		eEquip_RewardPVE,
		eEquip_RewardRAID,
		eEquip_RewardMAZE,
		eEquip_RewardGUILDMAKE,
		eHero_Store_One,
		eHero_Store_Ten,
		eHero_Store_Legend,
		eEquipMentItem_GetPlace_Normal,
		eEquipMentItem_GetPlace_Nightmare,
		eEquipMentItem_GetPlace_NightmareEnd,
		CHEST,
		BOSS,
		COLLECTION,
		CASHSHOOP,
		KEEPWAR,
		RAID_BOSS_BATTLE,
		GUILD_SUPPRESSION,
		BLACKPRINCE_CASHSHOP,
		GACHA_ARTIFACT,
		GACHA_HERO_UNIQUE,
		GACHA_HERO_RANDOM,
	}

	/// <summary>
	/// All values are explicit, so declaration order means nothing and Expedition (999) sorts after
	/// Episode1.
	/// </summary>
	public enum eEventType
	{
		//! 튜토 리얼
		Tutorial = 0,

		//! 확장형 원정대
		Expedition = 999,

		//! 에피소드 1
		Episode1 = 1,
	}
	
	public enum eHeroComposeState
	{
		SelectBaseHero		= 0,
		ViewHeroInfo		= 1,
		ViewHeroInfoDetail	= 2,
		SelectMaterialHero	= 3,
		DoHeroCompose		= 4,		
		Max					= 5,
	};
	
	
	public enum eRaidStage
	{
		eRaidStage_Stage1		= 0,
		eRaidStage_World		= 1,
		eMax					= 2,
		
	}
	
	public enum eSupportHeroState
	{
		//! 지원 설정이 활성화 되지않은 상태.
		NotUse		= 0,
		//! 해당 영웅이 지원중.
		Use			= 1,
		//! 보상도 수령한 상태.
		GetReward	= 2
	}
	
	public enum eNpcTalkCondition
	{
		normal,
		employ,
		compose,
		upgradesuccess,
		upgradefail,
		MAX			
	}
	
	public enum eFriendListType
	{
		FRIEND_LIST_FRIEND	= 0,
		FRIEND_LIST_FIND	= 1,
		FRIEND_LIST_ACCEPT	= 2,
		FRIEND_LIST_REQUEST = 3,
		/// <summary>
		/// ALL shares value 0 with FRIEND_LIST_FRIEND, so a switch cannot have separate cases for
		/// both.
		/// </summary>
		ALL					= FRIEND_LIST_FRIEND,	// all the player's friends: the friend list
		FRIEND_LIST_MAX		= 4, 
	};

	public enum eHeroItemEquipState
	{
		Main				= 0,
		ViewHeroInfo		= 1,
		ViewHeroInfoDetail	= 2,
		ItemEquip			= 3,		// 장착		
		Max					= 4,
	};

	public enum NPC_Building
	{
		PUB			= 0,
		SHOP		= 1,
		GUILD		= 2,
		MAILBOX		= 3,
		BLACKSMITH	= 4,
		BARRACKS	= 5,
		MAX			= 6,
	};

	public enum NPC_Building_Action
	{
		GREETING	= 0,
		BYE			= 1,
		BUY			= 2,
		SUCCESS		= 3,
		FAIL		= 4,
		MAX			= 5,
	}

    public enum eFINISH_MODE
	{
		eTutorial = 0,
		eBattle,
	}

	#region 함수
	/// <summary>
	/// Offset cancels out, so the result is always i64ReferenceTime + NowTick.
	/// </summary>
	static private long _GetStartTimeByTick(long NowTick, long i64ReferenceTime, long i64ServerTime)
	{
		long Offset = NowTick - i64ServerTime;		
		long RealReferenceTime = i64ReferenceTime + Offset + i64ServerTime;
		return RealReferenceTime;
	}
	
	/// <summary>
	/// new DateTime(i64ServerTime).Ticks equals i64ServerTime, so _i64StartTime = reference +
	/// server time and the span is just i64ReferenceTime ticks. Example: reference 50 and server
	/// 1000 give start 1050 and a 50-tick span. new DateTime throws for negative or out-of-range
	/// ticks.
	/// </summary>
	static public TimeSpan GetTimeSpanWithSetUpTick(long i64ReferenceTime, long i64ServerTime,ref long _i64StartTime)		//! 최초 기준 시간을 받아 타임스팬으로 리턴 해주는 함수
	{	
		System.DateTime ServerTimeTicks = new System.DateTime (i64ServerTime);
		
		_i64StartTime = _GetStartTimeByTick(ServerTimeTicks.Ticks, i64ReferenceTime, i64ServerTime);		
				
		return new TimeSpan(_i64StartTime - i64ServerTime);	
	}

	/// <summary>
	/// This is the same arithmetic as above. Subtracting ServerTimeTicks.Ticks equals subtracting
	/// i64ServerTime, so the span is again i64ReferenceTime ticks.
	/// </summary>
	static public TimeSpan ClientStartGetTimeSpanWithSetUpTick(long i64ReferenceTime, long i64ServerTime,ref long _i64StartTime)		//! 최초 기준 시간을 받아 타임스팬으로 리턴 해주는 함수
	{	
		System.DateTime ServerTimeTicks = new System.DateTime (i64ServerTime);		
		_i64StartTime = _GetStartTimeByTick(ServerTimeTicks.Ticks, i64ReferenceTime, i64ServerTime);				
		return new TimeSpan(_i64StartTime - ServerTimeTicks.Ticks);	
	
	}
	
	/// <summary>
	/// Result = _StartSpan - _i64StartTime + corrected now + 1 s. Example: a span of 10 s, start at
	/// 100 s and now at 95 s give 10 - (100 - 95 - 1) = 6 s.
	/// </summary>
	static public TimeSpan GetTimeSpanByStartTime(TimeSpan _StartSpan,long _i64StartTime)				// 기준 최초 시간을 받아 타임스팬으로 리턴		(패킷 처리에 사용!)
	{		
	    TimeSpan _CheckSpan = new TimeSpan(_i64StartTime - COMMON_Type.GetCorrectTime().Ticks - System.TimeSpan.TicksPerSecond);
    	return _StartSpan - _CheckSpan;
	}
	
	/// <summary>
	/// This is the same as above, minus the one-second bias, and it uses local DateTime.Now instead
	/// of COMMON_Type.GetCorrectTime.
	/// </summary>
	static public TimeSpan GetTimeSpanByStartTime_ClientTiem(TimeSpan _StartSpan,long _i64StartTime)				// 기준 최초 시간을 받아 타임스팬으로 리턴		(패킷 처리에 사용!)
	{		
	    TimeSpan _CheckSpan = new TimeSpan(_i64StartTime - DateTime.Now.Ticks);
    	return _StartSpan - _CheckSpan;
	}
	
	/// <summary>
	/// TimeSpan.Seconds is only the seconds component (-59..59), not the total, so 75 s yields 15.
	/// </summary>
	static public int GetSecondByStartTime(TimeSpan _StartSpan,long _i64StartTime)						
	{	
		return GetTimeSpanByStartTime(_StartSpan,_i64StartTime).Seconds;
	}

	static public long GetTickByStartTime(TimeSpan _StartSpan,long _i64StartTime)						// 기준 최초 시간을 받아 타임스팬으로 리턴		(클라이언트에서 처리용)
	{			
		return GetTimeSpanByStartTime(_StartSpan,_i64StartTime).Ticks;
	}
	
	
	static public string GetDatarootPath()
	{		
		//1. 빌드된 게임
		//          data/../../Androidcache/Article
		//          data/../../iOScache/Article
		//
		//2. 유니티 에디터
		//          프로젝트 폴더의 ART_DATA/iOScache
		
		// 스트리밍 폴더까지 경로
		string strDefalutPath = string.Empty;
		// 작업중인 Root폴더
		string strRootPath = "ART_DATA";
		// 스트리밍 폴더
		string strCachePath = string.Empty;
		
		// On other platforms strCachePath stays empty, so a path found in a parent ends in
		// "ART_DATA/".
		if (TsPlatform.IsAndroid)
		{
			strCachePath = "Androidcache/";
		}
		else if (TsPlatform.IsIPhone)
		{
			strCachePath = "iOScache/";
		}
		
		//! 동적으로 루트 폴더를 찾는다.
		string strArtPath = string.Empty; 
		string CurrentDirectory = Directory.GetCurrentDirectory();
		strArtPath = string.Format("{0}/{1}", CurrentDirectory, strRootPath);
		
		// A folder found beside the working directory is returned without the cache-folder suffix.
		if (Directory.Exists(strArtPath))
		{
			return strArtPath;
		}
		else
		{			
			DirectoryInfo CurrentParentInfo = Directory.GetParent(CurrentDirectory);                        
			// This walks upward until a result is set or there is no parent left, in which case it
			// returns an empty string. A parent that is itself named ART_DATA is returned with no
			// suffix. A parent that holds ART_DATA gives ART_DATA/ plus the cache folder.
			while (strDefalutPath == string.Empty)
			{
				if (CurrentParentInfo == null)
				{
					break;
				}
				
				if (CurrentParentInfo.Name.CompareTo(strRootPath) == 0)
				{
					strDefalutPath = CurrentParentInfo.ToString();
				}
				else
				{
					strArtPath = string.Format("{0}/{1}", CurrentParentInfo.ToString(),strRootPath);
					if (Directory.Exists(strArtPath))
					{
						strDefalutPath = string.Format("{0}/{1}", strArtPath, strCachePath);
					}
					else
					{
						CurrentParentInfo = Directory.GetParent(CurrentParentInfo.ToString());
					}
				}
			}
			
			return strDefalutPath;
		}
		
	}
	#endregion
}

public class UpdataTime
{
	public UpdataTime()	
	{
		UpdataStartTime = 0; 
		UpdataTermTime = 0;
		m_spantime = 0;
	}
	/// <summary>
	/// Only the term is set here; the other fields stay at their default of 0.
	/// </summary>
	public UpdataTime (long _UpdataFrame)
	{
		// 10000000 is the number of TimeSpan ticks per second, so this is ticks per frame: 30
		// gives 333333 by integer division. A value of 0 throws DivideByZeroException.
		UpdataTermTime	= 10000000/_UpdataFrame; 
	}
	
	public void SetTermTime(long _UpdataFrame)
	{
		UpdataTermTime	= 10000000/_UpdataFrame; 
	}
	
	
	public void SetStartTime()
	{
		UpdataStartTime = DateTime.Now.Ticks;
	}
	
	public void GetSleepTime()
	{	
		long EndTime = DateTime.Now.Ticks;
		// The span is negative when the frame ran past its term.
		m_spantime = UpdataTermTime - (EndTime - UpdataStartTime);       
		// The start advances by a whole term instead of resetting to now, which keeps a fixed
		// schedule, so lateness carries into later frames.
		UpdataStartTime += UpdataTermTime;
	}
	public bool IscheckTime()
	{
		if (UpdataStartTime + m_spantime < DateTime.Now.Ticks)
		{
			return true;	
		}
		return false;
	}
	
	
	
	//-- Fields -----------------------
	public long UpdataStartTime;// 실행 시작시간 
	public long UpdataTermTime;	// 실행 목표 시간 
	public long m_spantime;		// Sleep 해야하는 양 
	//---------------------------------
};

public class BattleTeamHero
{
	public BattleTeamHero(short inven, long serialnum)
	{
		Inven = inven;
		SerialNumber = serialnum;
	}
	
	public long SerialNumber;
	public short Inven;
};

public class StregnthInfo : IPoolable
{
	//!강화결과
	public bool Result = false;
	//! 변경되는 영웅의 SerialNumber
	public long i64HeroID = 0;
	//! 변경되는 아이템의 고유번호
	public long ItemUnique = 0;
	//! 아이템 등급
	public int Rank = 0;
	//! 아이템 아이콘 이미지
	public string ItemIconName = string.Empty;
	//! 강화되는 장비의 슬롯위치
	public short i16PosType= -1;
	//! 강화되는 장비의 아이템 타입
	public Int16 ItemType = 0;
	//! 장비장착된 장비의 위치
	public short i16ItemPos= -1;
	//! 강화되는 장비의 Grade
	public int ItemGrade = 0;
	
	//! 강화전 주옵션의 수치
	public int MainStat_Base = 0;
	//! 강화후 주옵션의 증가치
	public int MainStat_Next = 0;
	//! 강화전 부스탯의 수치
	public int SubStat_Base = 0;
	//! 강화후 부스탯의 증가치
	public int SubStat_Next = 0;
	//! 각성창 구분
	public COMMON_Type.eSmithyItemType SmithyType=COMMON_Type.eSmithyItemType.EVOLUTION;
	//! 각성 결과
	public byte AwakeReslut = 0;

	/// <summary>
	/// Calls Init, so a fresh instance and a pooled one start in the same state. i16PosType and
	/// i16ItemPos start at -1, not 0.
	/// </summary>
	public StregnthInfo()
	{
		Init();
	}
	
	public void OnAcquire()
	{
		Init();
	}
	
	public void OnRelease()
	{

	}
	
	public void Init()
	{
		Result = false;
		//! 변경되는 영웅의 SerialNumber
		i64HeroID = 0;
		//! 변경되는 아이템의 고유번호
		ItemUnique = 0;
		//! 아이템 등급
		Rank = 0;
		//! 아이템 아이콘 이미지
		ItemIconName = string.Empty;
		//! 강화되는 장비의 아이템 타입
		ItemType = 0;
		//! 강화되는 장비의 Grade
		ItemGrade = 0;
		//! 강화되는 장비의 슬롯위치
		i16PosType= -1;
		//! 장비장착된 장비의 위치
		i16ItemPos= -1;
		//! 강화전 주옵션의 수치
		MainStat_Base = 0;
		//! 강화후 주옵션의 증가치
		MainStat_Next = 0;
		//! 강화전 부스탯의 수치
		SubStat_Base = 0;
		//! 강화후 부스탯의 증가치
		SubStat_Next = 0;
		SmithyType=COMMON_Type.eSmithyItemType.EVOLUTION;
		AwakeReslut = 0;
	}
	
	public void Set(StregnthInfo info)
	{
		Result = info.Result;
		//! 변경되는 영웅의 SerialNumber
		i64HeroID = info.i64HeroID;
		//! 변경되는 아이템의 고유번호
		ItemUnique = info.ItemUnique;
		//! 아이템 등급
		Rank = info.Rank;
		//! 아이템 아이콘 이미지
		ItemIconName = info.ItemIconName;
		//! 강화되는 장비의 아이템 타입
		ItemType = info.ItemType;
		//! 강화되는 장비의 Grade
		ItemGrade = info.ItemGrade;
		//! 강화되는 장비의 슬롯위치
		i16PosType= info.i16PosType;
		//! 장비장착된 장비의 위치
		i16ItemPos= info.i16ItemPos;
		//! 강화전 주옵션의 수치
		MainStat_Base = info.MainStat_Base;
		//! 강화후 주옵션의 증가치
		MainStat_Next = info.MainStat_Next;
		//! 강화전 부스탯의 수치
		SubStat_Base = info.SubStat_Base;
		//! 강화후 부스탯의 증가치
		SubStat_Next = info.SubStat_Next;
		SmithyType=info.SmithyType;
		AwakeReslut=info.AwakeReslut;
	}
};



public class EventKind : IPoolable
{
	public EventKind()
	{
	}
	public EventKind(string eventkind)
	{
		SetEventKind(eventkind);
	}

	public int Episode;
	public long EventNumber;
	private bool _IsTutorial;
	private string _EventKind = string.Empty;
	System.Text.StringBuilder m_sb = new System.Text.StringBuilder();

	public bool IsTutorial
	{
		get {return _IsTutorial;}
	}

	public void OnAcquire()
	{
		Episode = 0;
		EventNumber = 0;
		_IsTutorial = false;
		_EventKind = string.Empty;
	}
	
	public void OnRelease()
	{

	}

	public bool SetEventKind(string eventkind)
	{ 
		// The shortcut compares against the normalized "EP_xx.yyy" form built below, so only input
		// already in that form skips parsing.
		if (_EventKind.CompareTo(eventkind) == 0)
			return true;

		int index = 0;
		string[] parse = eventkind.Split(EventTriggerSystem.EventTriggerEditUtil.EVENTKIND_SEPERATOR);
		// With three fields, the first is skipped; with two, both are used. Any other count fails
		// before any field changes.
		if (parse.Length == 3)
		{ 
			index = 1;
		} 
		else if (parse.Length == 2) 
		{ 
			index = 0;
		}
		else 
		{ 
			UnityEngine.Debug.Log (string.Format ("EventManager::ParseKIND() - wrong size : {0}", parse.Length));
			return false;
		}
		
		// EP_01.001
		try 
		{ 
			// Episode is assigned before EventNumber is parsed, so a failure on the second field
			// leaves Episode updated and returns false.
			Episode = int.Parse(parse[index]);
		}
		catch 
		{ 
			UnityEngine.Debug.Log (string.Format ("EventManager::ParseKIND() - wrong format : {0}", parse[index]));
			return false;
		}
		
		index++;
		
		try 
		{ 
			EventNumber = long.Parse(parse[index]); 
		}
		catch 
		{ 
			UnityEngine.Debug.Log (string.Format ("EventManager::ParseKIND() - wrong format : {0}", parse[index])); 
			return false;
		}

		// This is only ever set true, never cleared here. A reused instance keeps it until
		// OnAcquire, and the other overloads never touch it.
		if (Episode == 0)
		{
			_IsTutorial = true;
		}

		m_sb.Remove(0, m_sb.Length);
		// The widths pad but never cut: episode 1 with event 5 gives "EP_01.005", and event 1234
		// gives "EP_01.1234".
		m_sb.AppendFormat ("EP_{0:00}.{1:000}", Episode, EventNumber);		
		_EventKind = m_sb.ToString(); 
		
		return true;
	}

	public bool SetEventKind(int episode, long eventnumber)
	{
		Episode = episode;
		EventNumber = eventnumber;

		m_sb.Remove(0, m_sb.Length);
		m_sb.AppendFormat ("EP_{0:00}.{1:000}", episode, eventnumber);		
		_EventKind = m_sb.ToString(); 
		return true;
	}

	public void SetEventKind(EventKind eventkind)
	{
		// A null argument leaves the current values unchanged.
		if (eventkind == null)
			return;

		SetEventKind(eventkind.Episode, eventkind.EventNumber);
	}

	public string GetEventKind()
	{
		return _EventKind;
	}
};

public static class AuthKey
{
	private static byte _ucKey1 = 103;
	private static byte _ucKey2 = 137;
	
	/// <summary>
	/// AE 연동 로그인때 인증받은결과(authKey)를 YMSDK와 비슷한 방식으로
	///  PlayerPrefs 에 string으로 저장.
	/// </summary>
	/// <param name="authKey">string type 인증키</param>
	public static void SaveAuthKey(string authKey)
	{
        // Encoding.Default depends on the platform, so the text only comes back unchanged when
        // GetAuthKey runs under the same encoding.
        byte[] keyByte = Encoding.Default.GetBytes(authKey);
		_Encode(keyByte);	
		
		// BitConverter yields "0A-FF-..." form. Dropping the dashes leaves exactly two hex digits
		// per byte, which GetAuthKey reads back in pairs.
		authKey = BitConverter.ToString(keyByte).Replace("-", string.Empty);
	    PlayerPrefs.SetString("AUTHKEY", authKey);
	}
	/// <summary>
	/// PlayerPref에 인코딩할때 인증시 받은결과(authKey)를 담았고 확인후 사용(YMSDK흉내 +_Encode처리)
	/// </summary>
	/// <returns></returns>
	public static string GetAuthKey()
	{
		try
		{
			string authKey = PlayerPrefs.GetString("AUTHKEY");

			// A stored value that is empty, such as the one RemoveAuthKey writes, is returned
			// unchanged without decoding.
			if (authKey != string.Empty)
			{
		      // There are two hex characters per byte. With an odd length, the last Substring runs
		      // past the end and throws. Any parse or decode exception lands in the catch, which
		      // wipes the stored key and returns an empty string.
		      int nLen = authKey.Length;
		      byte[] tempArr = new byte[nLen / 2];
		      for (int i = 0; i < nLen; i += 2)
		      {
		          tempArr[i / 2] = Convert.ToByte(authKey.Substring(i, 2), 16);
		      }
		      _Decode(tempArr, 0);
		      
		      authKey = Encoding.Default.GetString(tempArr);
			}

			return authKey;
		}
		catch
		{
			RemoveAuthKey();
		}

		return string.Empty;
	}

	public static void RemoveAuthKey()
	{
		// This clears the key by overwriting the entry rather than deleting it.
		PlayerPrefs.SetString("AUTHKEY", string.Empty);
	}

	/// <summary>
	/// Changes the array in place and leaves arrays of 3 bytes or fewer untouched. Bytes 0 and 1
	/// never change, and byte 2 gets _ucKey1 added. From index 3, each output depends on every
	/// earlier byte from index 3. Example: a first byte of 0 gives ucKey1 = 103 ^ 0 = 103 and an
	/// output of (103 + 137) &amp; 255 = 240.
	/// </summary>
	private static void _Encode(byte[] pData)
	{
		ushort ucLen = (ushort)pData.Length;
		if (3 < ucLen)
		{
			// 암호화식 2의 첫 키는 이 결과에 의존한다.
			// 임의의 값을 더한 것이므로 복호화하기 전에는 결과를 예측할 수 없다.
			byte ucH = (byte)(pData[2] + _ucKey1);	
			
			byte ucKey1 = _ucKey1;
			byte ucKey2 = _ucKey2;
			for (int i=3, nLen=ucLen; i<nLen; ++i)
			{
				// 이전의 입력 데이터를 기반으로 암호화한다.
				// 3번 인덱스부터 암호화를 시작한다.
				byte ucCur = pData[i];
			
				// ucKey1 takes in the plain byte before the output is formed, but ucKey2 only
				// after. _Decode relies on this same order.
				ucKey1 ^= ucCur;
				pData[i] = (byte)(ucKey1 + ucKey2);
				ucKey2 += ucCur;
			}
			
			// 첫 키에 의존하는 결과에 값을 대입하여 암호화를 완료한다.
			pData[2] = ucH;
		}
	}
	
	/// <summary>
	/// Reverses _Encode in place, starting at index. The byte at index+2 gets _ucKey1 taken back
	/// off. From offset 3 on, each byte becomes (stored - ucKey2) ^ ucKey1. Both keys then advance
	/// with the recovered byte exactly as _Encode advanced them, so the key chain stays in step. An
	/// array shorter than 3 bytes throws here, and the method always returns true.
	/// </summary>
	private static bool _Decode(byte[] pData, int index)
	{
		ushort ucLen = (ushort)pData.Length;
		pData[index+2] = (byte)(pData[index+2] - _ucKey1);
		
		byte ucKey1 = _ucKey1;
		byte ucKey2 = _ucKey2;
				
		ushort nLen = ucLen;
		for (int i=3; i<nLen; ++i)
		{
			byte real = pData[index+i];
			pData[index+i] = (byte)(real - ucKey2);
			pData[index+i] = (byte)(pData[index+i] ^ ucKey1);
									
			ucKey1 ^= pData[index+i];
			ucKey2 += pData[index+i];			
		}
	
		return true;
	}
	
}
