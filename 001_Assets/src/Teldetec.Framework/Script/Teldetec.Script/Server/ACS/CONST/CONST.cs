namespace Teldetec.COMMON
{
	/// <summary>
	/// The members keep the same order as the STRATEGY_ block of eAGIT_WORK_TYPE. Reordering one
	/// enum without the other breaks the offset shown there.
	/// </summary>
	public enum eAGIT_STRATEGY_OPTION : int
	{
		RATE_ADD_ATTACK,
		RATE_ADD_PHY_CRI_CHANCE,
		RATE_ADD_ATTACK_SPEED,
		RATE_ADD_HIT,
		ADD_PHY_DEFENSE,
		RATE_ADD_EVASION,
		ADD_MAX_HP,
		RATE_ADD_MOVE_SPEED,
		MAX
	}
	/// <summary>
	/// Nearly every value here is positional. Inserting or removing a member shifts the number of
	/// every member after it, including the aliases at the end, which take the shifted numbers of
	/// their targets.
	/// </summary>
	public enum eAGIT_WORK_TYPE : int
	{
		NONE,
		UPGRADE_GOVERNMENT,
		UPGRADE_FORGE,
		UPGRADE_ACADEMY,
		UPGRADE_BARRACKS,
		UPGRADE_WOOD,
		UPGRADE_IRON,
		UPGRADE_CRYSTAL,
		/// <summary>
		/// Research pairs follow the UPGRADE_ building order, two per building, so RESEARCH_x_1 is
		/// 8 + 2 * (UPGRADE_x - 1). For example, UPGRADE_IRON is 6, so RESEARCH_IRON_1 is 18 and
		/// RESEARCH_IRON_2 is 19.
		/// </summary>
		RESEARCH_GOVERNMENT_1,
		RESEARCH_GOVERNMENT_2,
		RESEARCH_FORGE_1,
		RESEARCH_FORGE_2,
		RESEARCH_ACADEMY_1,
		RESEARCH_ACADEMY_2,
		RESEARCH_BARRACKS_1,
		RESEARCH_BARRACKS_2,
		RESEARCH_WOOD_1,
		RESEARCH_WOOD_2,
		RESEARCH_IRON_1,
		RESEARCH_IRON_2,
		RESEARCH_CRYSTAL_1,
		RESEARCH_CRYSTAL_2,
		MAKE_SKILL_MAKE_HELMET,
		MAKE_SKILL_MAKE_ARMOR,
		MAKE_SKILL_MAKE_GLOVE,
		MAKE_SKILL_MAKE_BOOTS,
		MAKE_SKILL_MAKE_ACCESSORY,
		MAKE_SKILL_MAKE_WEAPON_SWORD,
		MAKE_SKILL_MAKE_WEAPON_SPEAR,
		MAKE_SKILL_MAKE_WEAPON_AXE,
		MAKE_SKILL_MAKE_WEAPON_BOW,
		MAKE_SKILL_MAKE_WEAPON_STAFF,
		ITEM_MAKE_1,
		ITEM_MAKE_2,
		ITEM_MAKE_3,
		ITEM_MAKE_4,
		ITEM_MAKE_5,
		/// <summary>
		/// This block runs from 37 to 44 in eAGIT_STRATEGY_OPTION order. STRATEGY_RATE_ADD_ATTACK
		/// plus an option value gives the matching work type, e.g. 37 + ADD_PHY_DEFENSE (4) = 41 =
		/// STRATEGY_ADD_PHY_DEFENSE.
		/// </summary>
		STRATEGY_RATE_ADD_ATTACK,
		STRATEGY_RATE_ADD_PHY_CRI_CHANCE,
		STRATEGY_RATE_ADD_ATTACK_SPEED,
		STRATEGY_RATE_ADD_HIT,
		STRATEGY_ADD_PHY_DEFENSE,
		STRATEGY_RATE_ADD_EVASION,
		STRATEGY_ADD_MAX_HP,
		STRATEGY_RATE_ADD_MOVE_SPEED,
		/// <summary>
		/// MAX is 45 and counts only the members above it. The AGIT_STRATEGY_ and later members
		/// continue at 46 through 62 (UPGRADE_MINE), so a bound of MAX excludes them.
		/// </summary>
		MAX,
		AGIT_STRATEGY_BENEFIT_1,
		AGIT_STRATEGY_BENEFIT_2,
		AGIT_STRATEGY_BOW,
		AGIT_STRATEGY_CATAPULT,
		AGIT_STRATEGY_DALTA,
		AGIT_STRATEGY_GATE,
		AGIT_STRATEGY_MATCH,
		AGIT_STRATEGY_OIL,
		ENVIRMENT_1_TYPE,
		ENVIRMENT_2_TYPE,
		UPGRADE_1_TYPE_AGIT_DEFENSE,
		UPGRADE_1_TYPE_MINE,
		UPGRADE_2_TYPE_AGIT_DEFENSE,
		UPGRADE_2_TYPE_MINE,
		UPGRADE_AGIT_DEFENSE,
		UPGRADE_ENVIRMENT_LAB,
		UPGRADE_MINE,
		// the agit main's names of the work slots above (a building's upgrade and research)
		UPGRADE_COMMAND = UPGRADE_GOVERNMENT,
		UPGRADE_WORKSHOP = UPGRADE_FORGE,
		UPGRADE_RESERECH_LAB = UPGRADE_ACADEMY,
		RESEARCH_1_TYPE_COMMAND = RESEARCH_GOVERNMENT_1,
		RESEARCH_2_TYPE_COMMAND = RESEARCH_GOVERNMENT_2,
		UPGRADE_STORAGE = UPGRADE_WOOD,
		UPGRADE_1_TYPE_STORAGE = RESEARCH_WOOD_1,
		UPGRADE_2_TYPE_STORAGE = RESEARCH_WOOD_2,
		MAKING_1_TYPE = RESEARCH_FORGE_1,
		MAKING_2_TYPE = RESEARCH_FORGE_2,
		RESEARCH_1_TYPE = RESEARCH_ACADEMY_1,
		RESEARCH_2_TYPE = RESEARCH_ACADEMY_2,
	}
	public enum eAPK_TYPE_TYPE : int
	{
		eAPK_TYPE_SIGNATURE,
		ePAK_TYPE_HASH,
		eAPK_TYPE_MAX
	}
	public enum eATB_KIND : int
	{
		eATB_KIND_ITEM,
		eATB_KIND_RUNE,
		eATB_KIND_CHAR,
		eATB_KIND_AGITBUILDING,
		eATB_KIND_ACHIEVEMENT,
		eATB_KIND_ERASECONDITION,
		eMAX_ATB_KIND
	}
	public enum eATTENDANCE_REWARD : int
	{
		NORMAL,
		SPECIAL,

		MAX
	}
	public enum eATTENDANCE_TYPE : int
	{
		NONE = 0,
		NORMAL = 1,
		LEVEL = 2,
		SPECIAL = 10,
		MAX = 11,
		/// <summary>
		/// Follows the explicit MAX = 11, so it is 12. The aliases below do not move it.
		/// </summary>
		eATTENDANCE_TYPE_ROULETTE,
		/// <summary>
		/// EVENT is 1, MARBLE_GAME_BUY is 10 and TOWER_BUY is 2. Each is the same value as its
		/// target, so parsing and printing cannot tell them apart.
		/// </summary>
		EVENT = NORMAL,
		MARBLE_GAME_BUY = SPECIAL,
		TOWER_BUY = LEVEL,
	}
	public enum eAchievementCondition : int
	{
		SUMMONER_LEVELUP,

		MAX
	}
	/// <summary>
	/// The shared names carry different numbers here and in eCharType: LobbyPlayer is 4 here and 3
	/// there, NPC is 5 here and 4 there. Converting between the two enums through int changes the
	/// meaning.
	/// </summary>
	public enum eAllyType : int
	{
		None,
		eAllyType_Ally1,
		eAllyType_Ally2,
		eAllyType_Ally3,
		LobbyPlayer,
		NPC,
		Patch_NPC,
		DummyGuildMember,
		eAllyType_END,
		AI_ENEMY,
		ALL,
		NOT_COMBATANT,
		PVP_ENEMY,
		TRIGGER,
		eNet,
	}
	public enum eAttack_Stat : int
	{
		STR,
		DEX,
		VIT,
		INT,
		MAX,
		STAT,
	}
	public enum eBATTLE_DIFFICULTYLEVEL : int
	{
		/// <summary>
		/// Starts at 1, so 0, the default of this enum, has no name. MAX is 4, and EASY comes after
		/// it as 5, numerically above VERYHARD.
		/// </summary>
		NORMAL = 1,
		HARD,
		VERYHARD,
		MAX,
		EASY,
	}
	public enum eBATTLE_MAPTYPE : int
	{
		scenario,
		dayraid,
		worldraid,
		pvp,
		tutorial,
		defense,
		eventraid,
		temple,
		/// <summary>
		/// MAX is 8, the count of the map types before it. OUTDOOR through REDICT_MAP run from 9 to
		/// 12.
		/// </summary>
		MAX,
		OUTDOOR,
		RAID,
		RAID_RESOURCE,
		REDICT_MAP,
	}
	/// <summary>
	/// Every value is positional from eBattleConstant_NONE = 0. Adding a member anywhere but just
	/// before eBattleConstant_Max renumbers everything below it.
	/// </summary>
	public enum eBattleConstantType
	{
		eBattleConstant_NONE,
		PVP_RATING_VICTORY_BASE,
		PVP_RATING_DEFEAT_BASE,
		PVP_RATING_RATE,
		DAMAGE_BY_DEFENSE,
		MDAMAGE_BY_MDEFENSE,
		MIN_DAMAGE_RATE,
		MIN_MDAMAGE_RATE,
		HIT_EXP_RATE,
		ANGERPOINT_ADD_RETREAT_VALUE,
		ANGERPOINT_MAX_VALUE,
		ANGERPOINT_MAXHP_RATE,
		ANGERPOINT_ADD_ATTACK_VALUE,
		ANGERPOINT_DAMAGE_RATE,
		ANGERPOINT_ADD_HIT_RATE,
		ANGERPOINT_ADD_STAT_INT_RATE,
		ANGERPOINT_ADD_STAT_INT_SEC,
		RAID_BOSS_ATTACK_RATE,
		RAID_BOSS_DAMAGE_RATE,
		MONSTER_ATTACK_RATE,
		MONSTER_DAMAGE_RATE,
		HERO_HEAL_RATE,
		SKILL_POINT,
		ITEM_POINT,
		STR_HERO_SIGHT,
		DEX_HERO_SIGHT,
		VIT_HERO_SIGHT,
		INT_HERO_SIGHT,
		PVP_RECOVERY_INTERVAL,
		PVP_RECOVERY_RATE,
		PVP_DAMAGE_CONTRIBUTION,
		PVP_HEAL_CONTRIBUTION,
		PVP_KILL_CONTRIBUTION,
		PVP_SIGHT_RANGE,
		NORMAL_SPEED_RATE,
		RAID_SPEED_RATE,
		PVP_SPEED_RATE,
		PVP_HERO_LEVEL,
		MCRITICAL_MAX_VALUE,
		PCRITICAL_MAX_VALUE,
		MIN_PHITRATE,
		BATTLEPOWER_PATTACK_RATE,
		BATTLEPOWER_MATTACK_RATE,
		PVE_RECOVERY_INTERVAL,
		PVE_RECOVERY_RATE,
		BATTLE_WAIT_WARP_TIME,
		PDAMAGE_AGGRO_RATE,
		MAX_PDAMAGE_AGGRO_VALUE,
		MDAMAGE_AGGRO_RATE,
		MAX_MDAMAGE_AGGRO_VALUE,
		MHEAL_AGGRO_RATE,
		MAX_MHEAL_AGGRO_VALUE,
		CLOSE_RANGE_ZOOM_DISTANCE,
		LONG_RANGE_ZOOM_DISTANCE,
		LONG_CAMERA_VIEW_DISTANCE,
		ATTACK_DELAY,
		MONSTER_VIEW,
		AI_ATTACK_SCOPE,
		AI_MOVE_SCOPE,
		COMBINATION_SKILL_MAX_GAUGE,
		COMBINATION_SKILL_CHARGE_RATE,
		CAMERA_MOVESPEED_VALUE,
		MAX_COUNT_USEITEM_SCENARIO,
		MAX_COUNT_USEITEM_RAID,
		PVP_VICTORY_POINT_BASE,
		PVP_VICTORY_POINT_1,
		PVP_VICTORY_POINT_2,
		PVP_VICTORY_POINT_3,
		PVP_VICTORY_POINT_4,
		PVP_VICTORY_POINT_5,
		PVP_VICTORY_POINT_6,
		PVP_VICTORY_POINT_7,
		PVP_VICTORY_POINT_8,
		PVP_VICTORY_POINT_9,
		PVP_LOSE_POINT,
		PVP_HP_CORRECTION_RATE,
		BATTLE_AI_SKILL_TERM,   // 스킬 사용 텀

		AUTO_SKILL_GOLD_NORMAL,
		AUTO_SKILL_GOLD_HARD,
		AUTO_SKILL_GOLD_VERYHARD,
		AUTO_SKILL_GOLD_MAZE,

		MAX_APPROACH_DASH_DISTANCE,
		DISTANCE_CORRECTION_VALUE,
		ACTIVE_DASH_DISTANCE,
		GLOBAL_SKILL_COOLTIME,
		REVIVE_HEARTS,
		REVIVE_LIMIT_ADVENTURE,
		REVIVE_LIMIT_RAID,

		BATTLEPOWER_ATTACK_RATE,              // 전투력 공격력 비율
		BATTLEPOWER_PDEFENSE_RATE,            // 전투력 물리 방어력 비율
		BATTLEPOWER_MDEFENSE_RATE,            // 전투력 마법 방어력 비율
		BATTLEPOWER_HP_RATE,                  // 전투력 HP 비율

		TAG_EFFECT_HP_RATE,					//소환마 전환시 체력보정비율

		GUILD_BATTLE_CONQUER_MAX_BATTLE_NUM,     // 길드전쟁 최대 점령 가능횟수
		GUILD_BATTLE_CONQUER_BATTLE_NUM_RESET_TIME,     // 길드전쟁 최대 점령 횟수 초기화 시간(시간)
		GUILD_BATTLE_MATCH_RESET_TIME,      // 길드 전쟁 매칭 횟수 리셋 타임

		GUILD_PVP_MAX_VALUE,				// 길드pvp 목표 수치

		DAMAGE_CORRECTION_RATE_SWORD,       // 소환구 타입별 추가 공격력 비율
		DAMAGE_CORRECTION_RATE_SPEAR,       // 소환구 타입별 추가 공격력 비율
		DAMAGE_CORRECTION_RATE_AXE,         // 소환구 타입별 추가 공격력 비율
		DAMAGE_CORRECTION_RATE_BOW,         // 소환구 타입별 추가 공격력 비율
		DAMAGE_CORRECTION_RATE_STAFF,       // 소환구 타입별 추가 공격력 비율

		SUMMON_MAX_COUNT,                   // 소환구 최대 수량

		RAIDPOINT_AICOUNT_CORRECTION_RATE,  // AI 2명 또는 3명 레벨던 클리어 시 RAIDPOINT 보정

		BATTLEPOWER_COMPARE_CONSTANT, //전투력비교기준 상수

		BATTLEROOM_USER_CONNECT_LIMITTIME, //전투 룸 최초 입장시간 제한
		BATTLEROOM_CONNECT_LIMITTIME, //전투 룸 재입장시간 제한

		BATTLEPOWER_SKILL_RATE, // 스킬 레벨 비율
		MAX_ATTACK_SPEED, // 공격 수치 최대제한
		MAX_MOVE_SPEED, // 이동 수치 최대제한


		PARTY_INVITE_MAX_NUM,              // 파티 초대 최대 인원 수

		REPEAT_BATTLE_COUNT,            //반복전투시 몇회 마다 한번씩 추가 아이템을 얻는가
		GUILD_PVP_HP_VALUE,             //길드 pvp 목표 수치 달성시 깍이는 hp수치

		GUILD_PVP_END_TIME,         // 길드 pvp 종료 시간
		GUILD_PVP_BATTLE_NUM_RESET_TIME,    // 길드 pvp 배틀 횟수 초기화 시간

		AI_GRADE_SET, // AI 등급 기준점 셋팅
		AI_REVIVE_TIME_SET, // AI 부활 시간 설정 (초 단위)

		RECOMMEND_BATTLEPOWER_ATTACK, // 몬스터 소환 전투력 경험치 공식 - 공격 계수 값.
		RECOMMEND_BATTLEPOWER_DEFENSE, // 몬스터 소환 전투력 경험치 공식 - 방어 계수 값.

		HP_DRAIN_LIMIT_ATTACK, //흡혈 최대 제한치_일반공격
		HP_DRAIN_LIMIT_SKILL, //흡혈 최대 제한치_스킬

		AGGRESSIVE_ATTACK_SET_LIMIT,
		AGGRESSIVE_ATTACK_SET_RATE,
		AGGRESSIVE_HEAL_SET_LIMIT,
		AGGRESSIVE_HEAL_SET_VALUE,
		BATTLE_CONSTANTTYPE_20_CAMERA_STARTZOOM,
		BATTLE_CONSTANT_AUTO_SKILL_MONEY_0,
		BATTLE_MAX_DAMAGE_CORRECTION,
		BATTLE_MAX_MAG_CORRECTION,
		BATTLE_SERVER_BATTLEMAP_RELOAD,
		BBT_STATE_POWER_DEGREE,
		BCT_BOAT_TOWER_BATTLE_VALUE,
		BC_WAVE_COUNT,
		BattleDashAttackRangePersent,
		EXP_COST,
		Keep_MaxDistance,
		MANUAL_SWAP_HP_MIN_RATE,
		RECOMMEND_BABOSS,
		RECOMMEND_BAMONSTER,
		TARGETLOCK,
		TARGETLOCK_MAXVALUE,
		TOWER_PARTY_COLLECT_RANGE_CLOSE,
		eBattleConstant_Max
	}
	public enum eBattleRANK_Type : int
	{
		eRANK_Type_NONE,
		eRANK_Type_PVP,
		eRANK_Type_RAID,
		/// <summary>
		/// Maxslot is an alias of RAID (2). A member after an alias continues from the alias's
		/// value, so eRANK_Type_MAX is 3.
		/// </summary>
		eRANK_Type_Maxslot = eRANK_Type_RAID,
		eRANK_Type_MAX,
		/// <summary>
		/// AI_PVP is 1, the same value as eRANK_Type_PVP.
		/// </summary>
		AI_PVP = eRANK_Type_PVP,	// the PvP rank battle, the hero duel's
	}
	public enum eBattleRaidUserState : int
	{
		eBattleRaid_AddUser,
		eBattleRaid_RemoveUser,
		eBattleRaid_FindBattleServerFail,
	}
	public enum eBattleRoomEventScene : int
	{
		NONE,
		INTRO,
		APPEAR,
		MAIN,
		PHASE,
		FINISH,
		EVENT
		,
		BATTLEROOM_GAME_TIMER,
		BATTLEROOM_START_COUNT,
		BATTLESCENE_TUTORIAL,
		ESCAPE,
		NEXT_AREA,
		ROOM1_REWARD,
		SCENE_TOWER_BOSS_CUTSCENE,
		ZONE_SUDDEN,
	}
	public enum eBattleRoomState : int
	{
		eBattleRoomState_None,
		eBattleRoomState_Wait,
		eBattleRoomState_Block,
		eBattleRoomState_Start,
		eBattleRoomState_Start_Phase1,
		eBattleRoomState_Start_Phase1_End,
		eBattleRoomState_Start_Phase2,
		eBattleRoomState_Start_Phase2_End,
		eBattleRoomState_End,
		ATTACK_TROOP,
		MONSTER_DROP_ITEM,
		Observer,
		PHASE_FIELD_MESSAGE,
		TUTORIAL_GIFT01,
		TUTORIAL_GIFT02,
	}
	public enum eBattleRoomType : int
	{
		eBattleRoomType_NONE,
		eBattleRoomType_PVE,
		eBattleRoomType_PVP,
		eBattleRoomType_PVP_3VS3,
		eBattleRoomType_PVP_GUILD,
		eBattleRoomType_PVP_GUILD_3VS3,
		eBattleRoomType_RAID,
		eBattleRoomType_TUTORIAL,
		eBattleRoomType_DUMMY,
		eBattleRoomType_DEFENSE,
		eBattleRoomType_PRE_PLAY,
		eBattleRoomType_MAZE,
		eBattleRoomType_DEPRAVITY_TEMPLE,
		eBattleRoomType_GUILDWAR,
		eBattleRoomType_GUILDWAR_OtherUser,
		eBattleRoomType_PVP_PRACTICE,
		Achieve,
		BATTLEROOM_INFOVIEW,
		BATTLEROOM_NORMAL,
		BATTLE_ROOM_1VS1,
		BATTLE_ROOM_5VS5,
		BATTLE_ROOM_CHALLENGE_LORD,
		BATTLE_ROOM_FULL3,
		BATTLE_ROOM_HOTTIME_BOSS,
		BATTLE_ROOM_NORMAL,
		BATTLE_ROOM_REVENGE,
		BATTLE_ROOM_SENDDAY,
		BATTLE_ROOM_WELCOME,
		BATTLE_SIEGE,
		BOSSBATTLE,
		BRT_COMMUNITY_BOSS,
		BRT_LEVELUP,
		Battle_JoyStickWithEngage,
		BlanktypeBattle,
		Consecutively,
		CoopBattleMap,
		Dungeon,
		ETC_BATTLE,
		EVENT_STAGE,
		EVENTradeSKILL,
		FromLevel,
		GUARDIAN_BATTLE,
		GUILD,
		GUILDRAID,
		GUILD_BATTLE,
		GUILD_PVP_DEFENCE,
		GUILD_SUPPRESSION,
		GUILD_WAR_AMBUSH_DEFENDER,
		IllusionScenario,
		MULTI_ARENA,
		PVP_REPLAY,
		PersonalWarFive,
		QUEST,
		ROOMTYPE_RAID_DRAGON,
		ROOM_TYPE_PVE_BALLOON,
		ROOM_TYPE_TOWER_BOSS,
		ROOM_TYPE_WATCHING,
		SINGLE_PRACTICE,
		SIN_ATAKA,
		SYNDICATEQUEST,
		SocialConData1,
		TOWER,
		Type_GameOptionTest,
		VSCPU,
		YATIN_TWO,
		_10_PVP,
		e12_EventDungeon,
		eBATTLE_ROOM_COUPLE_TOWER,
		eBATTLE_SCRIPT_NETWORK,
		eBRT_EDITOR,
		eEveryMap,
		eNewPlayerHelper,
		ePVPSingleKnockOutLeader,
		ePowerUp,
		eROOM_CHALLENGE,
		eROOM_GUILD_AUTO,
		eROOM_LEAGUE,
		/// <summary>
		/// This alias equals eBattleRoomType_PVP (2). As the last member it renumbers nothing.
		/// </summary>
		eBattleRoomType_AI_PVP = eBattleRoomType_PVP,
	}

	public enum eBattleSoltIndexType : int
	{
		eBattleSoltIndexType_NONE,
		eBattleSoltIndexType_SET1_HERO_1,	// 1번, 2번 영웅 동시
		eBattleSoltIndexType_SET1_HERO_2,	// 1번, 2번 영웅 동시
		/// <summary>
		/// Each alias here equals the member just before it, so numbering runs on unbroken:
		/// SET1_MAX 2, SET2_HERO 3, SET3_MAX 4, DT_MaxSolt 6, MaxSolt 7, MAX 8. An alias pointing
		/// elsewhere would renumber the members after it.
		/// </summary>
		eBattleSoltIndexType_SET1_MAX = eBattleSoltIndexType_SET1_HERO_2,
		eBattleSoltIndexType_SET2_HERO,		// 1번, 2번 영웅이 KO로 죽었을때 3명씩 나온다.
		eBattleSoltIndexType_SET3_HERO,
		eBattleSoltIndexType_SET3_MAX = eBattleSoltIndexType_SET3_HERO,	// DT 최대 Hero 수
		eBattleSoltIndexType_SET4_HERO,
		eBattleSoltIndexType_SET5_HERO,
		eBattleSoltIndexType_DT_MaxSolt = eBattleSoltIndexType_SET5_HERO,
		eBattleSoltIndexType_SET6_HERO,
		eBattleSoltIndexType_MaxSolt = eBattleSoltIndexType_SET6_HERO,
		eBattleSoltIndexType_MAX
	}
	public enum eBattleStateType : int
	{
		eBattleStateType_SingleBattle,
		eBattleStateType_RaidBattle,
		eBattleStateType_PvPBattle,
		eBattleStateType_DefenseBattle,
		eBattleStateType_MazeBattle,
		eBattleStateType_GuildPVPBattle,
		eBattleStateType_DepravityTemple,
		eBattleStateType_GuildRaidBattle,
		eBattleStateType_MAX,
		BATTLE_TYPE_FEARDUNGEON,
		CHALLENGE,
		League,
		QUEST,
		SYNDICATEQUEST,
		e6_PVE_NEBULA,
	}
	public enum eBillingManager_Type : int
	{
		None,
		BillingManager_Google,
		BillingManager_OneStore,
		BillingManager_IOS
	}
	public enum eBodyStyle : int
	{
		eHumanMale,
		eHumanFemale,
		eMax
	}
	public enum eBuffEffect_Progress : int
	{
		FIRST,
		ONGOING,
		LAST
	}
	public enum eBuffIcon : int
	{
		e01,
		e02,
		MAX
	}
	public enum eBulletHitType : int
	{
		NONE,
		HIT,
		PASS,
		SPLASH,
		MAX,
	}
	public enum eBulletMoveType : int
	{
		eBULLET_MOVE_TYPE_NONE,
		eBULLET_MOVE_TYPE_LINE,
		eBULLET_MOVE_TYPE_CURVE,
		eBULLET_MOVE_TYPE_PASS,
		eBULLET_MOVE_TYPE_MAX,
	}
	public enum eCAMP_SLOT : int
	{
		SLOT_1,
		SLOT_2,
		SLOT_3,
		SLOT_4,
		MAX,
		/// <summary>
		/// SLOT_5 is 5, past MAX (4). Anything sized or bounded by MAX covers only SLOT_1 to
		/// SLOT_4.
		/// </summary>
		SLOT_5,
	}
	public enum eCAMP_SLOT_STATE : int
	{
		EMPTY,
		LOCK,
		USE,
		MAX
	}
	public enum eCLEARCONDITION : int
	{
		NONE,
		BOSSKILL,
		WAVECOUNT,
		TIMEATTACK,
		MAX,
		ALLMONSTER,
		CLEAR,
		SURVIVAL,
	}
	public enum eCOMBINATION_SKILL_INDEX
	{
		/// <summary>
		/// NONE is -1, so default(eCOMBINATION_SKILL_INDEX) is SWORD, not NONE. SWORD to STAFF
		/// follow the same order as the MAKE_SKILL_MAKE_WEAPON_ and DAMAGE_CORRECTION_RATE_ weapon
		/// entries.
		/// </summary>
		NONE = -1,
		SWORD = 0,
		SPEAR,
		AXE,
		BOW,
		STAFF,
		/// <summary>
		/// MAX is 5. The members after it take 6 through 9.
		/// </summary>
		MAX,
		eCOMBINATION_SKILL_INDEX_ACCESSORY,
		eCOMBINATION_SKILL_INDEX_ARMOR,
		eCOMBINATION_SKILL_INDEX_HELMET,
		eCOMBINATION_SKILL_INDEX_ONEHAND,
	}
	public enum eCOMMUNITY_TYPE : int
	{
		FRIEND,
		GUILD,
		FRIEND_GUILD,
		MAX
	}
	public enum eCONTENTLIMIT : int
	{
		NONE,
		GUILD,
		RUNE,
		HEROUNLOCK,
		BARRACKS,
		SCENARIO,
		FRIEND,
		SHOP,
		CHANNELMOVE,
		GUILDWAR,
		SMITHY,
		CHALLENGE,
		PUB,
		MAIL,
		ACHIEVEMENT,
		ABUSE,
		ITEMEXCHANGE,
		MAX
	}
	public enum eCharType : int
	{
		None,
		Player,
		Enemy,
		LobbyPlayer,
		NPC,
		Patch_NPC,
		DummyGuildMember,
		MAX,
		NORMAL,
		REMOTE,
	}
	public enum eCommonConstantType
	{
		/// <summary>
		/// Values are positional from 0. The members below eCommonConstant_Max lie past it, so a
		/// count taken from eCommonConstant_Max leaves them out.
		/// </summary>
		eCommonConstant_NONE = 0,

		BATTLE_EPISODE_COUNT,   //한 스테이지에 몇개 Episode

		ACTIONPOW_UPDATE_MINUTE,    //액션파워 자동증감 시간(분)
		ACTIONPOW_NEWUSER_GIFT, //액션파워 최초 지급
		ACTIONPOW_BASE_VALUE,   //액션파워 보유 최대량

		RAIDWILL_BASE_VALUE,    //레이드의지 보유 최대량
		RAIDWILL_NEWUSER_GIFT,  //레이드의지 최초 지급
		RAIDWILL_UPDATE_MINUTE, //레이드의지 자동증가 시간(분)

		PVPWILL_BASE_VALUE, //pvp의지
		PVPWILL_NEWUSER_GIFT,   //pvp의지 지급
		PVPWILL_UPDATE_MINUTE,  //pvp의지 자동증가 시간(분)

		MAZEWILL_BASE_VALUE,
		MAZEWILL_NEWUSER_GIFT,
		MAZEWILL_UPDATE_MINUTE,

		SKILLPOINT_BASE_VALUE,  //기술포인트 보유 최대량
		SKILLPOINT_NEWUSER_GIFT,    //기술포인트 지급
		SKILLPOINT_UPDATE_MINUTE, //기술포인트 자동증가 시간(분)

		BATTLE_RAID_MATCH_WAIT_TIME,    //레이드 매치 대기 시간
		BATTLE_RAID_MATCH_START_TIME,   //레이드 매치 매칭 시간

		BATTLE_PVP_MATCH_WAIT_TIME, //pvp 매치 대기 시간
		BATTLE_PVP_MATCH_START_TIME,    //pvp 매치 매칭 시간
		BATTLE_PVP_BLOCK_TIME,  //pvp 매치 프리플레이 시간
		BATTLE_PVP_END_TIME,    //pvp 매치 종료 시간

		MAX_BATTLE_STAGE_NORMAL,    //일반전투 에피소드 최대 스테이지 수
		MAX_BATTLE_STAGE_TUTORIAL,
		MAX_EPISODE,

		SEND_MAIL_ENTER_PERIOD,

		// 우편
		SEND_MAIL_GIFT_PERIOD,
		MAIL_KEEP_COUNT,

		HERO_BATTLE_HEADCOUNT,

		// 시나리오
		MAX_DIFFICULT,

		//길드
		MAX_GUILD_LEVEL,    //길드 최대 레벨
		MIN_GUILD_CONTRIBUTION_POINT,   //최소 공헌도
		GUILD_MAKE_GOLD,        // 길드 생성 비용
		MIN_GUILD_MAKE_LEVEL,   // 길드 생성 가능 최소 레벨
		PROBATION_GUILD_DAY,   // 길드 가입 후 경과 일
		PROBATION_GUILD_MEMBER_COUNT,    //길드 가입 후 멤버 모집 수 
		MAX_CUR_GUILD_NUM,  //현재 없음
		MIN_GUILD_DISSOLUTION_POINT,    //길드 해체 가능 조건 (자신)
		GUILD_DISSOLUTION_LAST_LOGIN_DAY,   //길드 해체 가능 조건 (길드원)
		MAX_EVENT_RAID_INVITE_RECOMMANDPOWER,
		// guild war
		GUILDWAR_MIN_MEMBER_COUNT,  // 길드전쟁 가능 최소 인원
		GUILDWAR_MATCHING_MIN_TIME,  // 길드전쟁 가능 최소 시간
		GUILDWAR_MATCHING_MIN_GUILD_LEVEL,  // 길드전쟁 가능 최소 길드 단계
		GUILDWAR_BASIC_WIN_SCORE,          // 길드전쟁 기본 승리점수
		GUILDWAR_PLACEMENT_WIN_SCORE,          // 길드전쟁 배치전 승리 점수

		GUILDWAR_RATING_RATE, // 길드전쟁 
		GUILDWAR_VICTORY_POINT_MAX,     // 승점 최대 제한
		GUILDWAR_VICTORY_POINT_MIN,     // 승점 최소 제한
		GUILDWAR_VICTORIES_RATE_1,      // 승리점
		GUILDWAR_VICTORIES_RATE_2,      // 승리점
		GUILDWAR_VICTORIES_RATE_3,      // 승리점
		GUILDWAR_BASIC_DRAW_SCORE,          // 길드전쟁 무승부 점수

		//대장간
		AGIT_FORGE_MAKESLOT_BUY_HEARTS_4,   //대장간 4번슬롯 바로완료비용(하트)
		AGIT_FORGE_MAKESLOT_BUY_HEARTS_5,   //대장간 5번슬롯 바로완료비용(하트)
		AGIT_FORGE_MAKESLOT_TIME_LIMIT_4,   //대장간 4번슬롯 획득시간(초)
		AGIT_FORGE_MAKESLOT_TIME_LIMIT_5,   //대장간 5번슬롯 획득시간(초)

		//거점
		AGIT_RESOURCE_MAKE_MAX_TIMEBUFF,    //자원시간제 최대 보관일수(일)

		//가이드
		GUIDEQUEST_START_TERM,  // 가이드 퀘스트 시작 시 시간

		BASE_MAX_HERO_CNT, // 계정기본 영웅최대보유수
		AGIT_BASE_HELP_CNT, // 거점 소환수 대여 최대 횟수
		AGIT_BASE_HELP_TIME_SECOND, // 거점 소환수 대여 시간(초)
		AGIT_MAX_KEEP_CRYSTAL,  // 거점자원 최대 보유 수정 수치

		AGIT_MIN_HELP_TIME_SECOND,    // 거점 소환수 대여 시간 최소 (초)

		MAX_LEADER_LEVEL,

		CHANGE_LOBBYMAP_TIME,   //로비맵 넘어가는 시간

		CAMP_SLOT_EXTEND_01,
		CAMP_SLOT_EXTEND_02,

		//튜토리얼
		TUTORIAL_INPUT_WAIT_TIME,   // 튜토리얼 입력대기시간

		// 주간 랭킹
		RANK_SEND_MAIL_PERIOD_HOUR,			//주간 랭킹 우편 발송 주기

		// 친구
		FRIEND_COUNT_LIMIT, // 친구 수 제한
		FRIEND_REQUEST_LIMIT,   // 요청 목록 수 제한
		FRIEND_ACCEPT_LIMIT,    // 수락 목록 수 제한
		FRIEND_DAILY_DELETE,    // 하루 최대 친구 삭제 수
		FRIEND_POINT_LIMIT, // 우정 포인트 보유량 제한
		FRIEND_POINT_SEND_COOLTIME, // 우정 포인트 체력 사용 쿨다운 타임
		FRIEND_POINT_GET_NUMBER, // 우정 포인트 1회당 획득량 제한
		FRIEND_RECOMMAND_LIMIT, // 추천 친구 목록 수
		FRIEND_RECOMMAND_REFRESH_LIMIT, // 추천 친구 리스트 갱신 수
		FRIEND_DELETE_COOLTIME, // 친구가 1명 삭제 될때 마다 쿨다운 시간

		ROULETTE_USE_COOLTIME,
		ROULETTE_USE_LIMIT,
		ROULETTE_COST_FRIEND_POINT, // 친구 룰렛 1회당 소모되는 친구 포인트
		ROULETTE_POWER_MIN, // 룰렛 결과 랜덤값 최소
		ROULETTE_POWER_MAX, // 룰렛 결과 랜덤값 최대

		// 전투비용 올리기 상수
		WEAPON_CHANGE_COST, // 무기 변경 비용

		GUILD_MAKE_SUPPORT_POINT_GET_RATIO, //길드 제조 지원을 통한 공헌도 획득 비율
		GUILD_MAKE_SUPPORT_HISTORY, //길드 제조 지원 기록 최대 유지 카운터

		//기술트리 상수
		SKILL_RESET_ART,

		SINGLE_BATTLE_WAIT_TIME,
		MAZEWILL_DOOR_MOVE,

		CHAT_RESTRICT_CHECK_TIME, // 채팅 제재 체크 텀
		CHAT_RESTRICT_CHECK_COUNT, // 채팅 제재 체크 횟수
		CHAT_RESTRICT_TIME_1, // 채팅 제재 시간 1
		CHAT_RESTRICT_TIME_2, // 채팅 제재 시간 2

		FRIEND_POINT_SEND_NUMBER,

		MIN_BATTLEPOWER_COMPARE_VALUE, // 전투력 비교 최소 값
		MAX_BATTLEPOWER_COMPARE_VALUE, // 전투력 비교 최대 값

		NAME_LENGTH_MIN, // 캐릭터 이름 최소 글자수
		NAME_LENGTH_MAX, // 캐릭터 이름 최대 글자수

		GUILD_JOIN_COOLTIME, // 길드 가입신청 최소 쿨타임

		GUILD_PATTERN_COST, // 길드 문장 설정 가격

		EXPEDITION_SUCCESSRATE_LEVEL,	// 원정 성공확률 (레벨 차이에 따른 보정비율)
		EXPEDITION_SUCCESSRATE_GRADE,	// 원정 성공확률 (등급 차이에 따른 보정비율)

		GUILD_SUB_MASTER_MAX,			// 길드 부단장 최대 인원 수

		EXPEDITION_COMPLETE_COST,		// 원정 타임단축 비용
		EXPEDITION_COMPLETE_TIME,		// 원정 타임단축 시간

		SINGLE_BATTLE_RE_LOAD_TIME,			// 싱글 게임 재 접속 시간 

		GUILD_HISTORY_LIST_COUNT, // 길드 역사에 기록되는 아이템 갯수

		GUILD_MAKE_CONTRIBUTION_POINT_GET_RATIO,		//길드제조시 얻을수 있는 공헌도의 비율
		GUILD_MAKE_CONTRIBUTION_POINT_GET_LIMIT,		//길드제조를 통해 얻을 수 있는 최대 공헌도 제한

		// 패키지 재구매 쿨타임 : 30일  
		REPURCHASE_30DAYPACK, // 30일 

		GUILD_MAX_BOARDCOUNT,	// 길드게시물 최대 개수

		CPQ_NEXONPLAY_LEVEL, //넥슨플레이 친구 초대시 친구 레벨제한

		// 비밀상점 초기화 제한 시간
		SECRET_STORE_AUTO_RESET_TIME,

		// 기술트리 영웅 등급 제한
		SKILLTREE_HERO_GRADE_LIMITE,

		DAYRAIDWILL_USEPOINT_BUY,
		DAYRAIDWILL_USEPOINT_BUYLIMIT,
		DAYRAIDWILL_USEPOINT_INIT,
		DAYRAIDWILL_MAX_NUM,

		PVP_WIN_HONOR_POINT,        // pvp 승리시 명예점수 획득량
		PVP_LOSE_HONOR_POINT,        // pvp 패배시 명예점수 획득량

		ONCE_MAX_PURCHASE,			// 영웅 영혼석 상점 구매 제한

		DT_RECHALLENGE_COST,  // 시험의 탑 재도전 비용
		DT_RECHALLENGE_CNT,  // 시험의 탑 최대 재도전 가능횟수
		DT_FRIENDCALL_CNT,  // 시험의 탑 최대 우정포인트 대여횟수
		DT_WEEKINIT_DAY,  // 시험의 탑 기록 초기화 일


		PROPORTION_POTENTAIL_HERORARITY_NOMAL, // 잠재력 발현 확률 : 보통 등급
		PROPORTION_POTENTAIL_HERORARITY_RARE, // 잠재력 발현 확률 : 희귀 등급
		PROPORTION_POTENTAIL_HERORARITY_LEGEND, // 잠재력 발현 확률 : 전설 등급

		INSTANT_BATTLE_START_TIME_LIMITE,	//즉시전투 회당 쿨타임

		ACTIONPOW_UPDATE_NUMBER,    //액션파워 자동지급 수치

		RAID_VOTE_WAITTIME, // 레이드 투표 대기시간

		NORMAL_CONSTELLATION_HIDDEN_MAX, // 보통 등급 별자리 히든 상수 최대치
		RARE_CONSTELLATION_HIDDEN_MAX, //  희귀 등급 별자리 히든 상수 최대치
		LEGEND_CONSTELLATION_HIDDEN_MAX, //  전설 등급 별자리 히든 상수 최대치

		SOTRE_RARE_POTENTIAL_RATE, //비밀상점 등급영혼석 - 레전드 영혼석 확률 
		SOTRE_LEGEND_POTENTIAL_RATE, //비밀상점 등급영혼석 - 에픽레전드 영혼석 확률 
		REQUIRE_POTENTIAL_RARITY_UPGRADE_RARE, //히든 능력치 수치 초기화 비용
		REQUIRE_POTENTIAL_RARITY_UPGRADE_LEGEND, //히든 능력치 수치 초기화 비용
		NORMAL_CONSTELLATION_LEVEL_LIMIT, // 보통별자리 업그레이드 제한

		// 상수 잠재력 서버로 이동
		POTENTIAL_REDUCATION, // 히든 능력치 강화시 재료 필요 잠재력 감소량
		Leader_Potential_reduction, // 리더 잠재수치 사용량
		/// <summary>
		/// From here on the members follow the end marker and are numbered beyond it.
		/// </summary>
		eCommonConstant_Max,
		BOOK_INDICATE_IDLETIME,
		GOLD_HERO_POINT,
		INCAMP_SLOTMAX,
		RAID_READY_CHECK_TIME_DELAY,
		SILVER_HERO_POINT,
		eCommonConstant_GuildJoinWaitPoint_GuildLeave,
		eMazeStageShowCount,
	}

	public enum eConstellationType : int
	{
		/// <summary>
		/// Numbering starts at 1 and ends at Capricormus = 12. 0, the default, names no sign.
		/// </summary>
		Aquarius = 1,     //물병자리
		Pisces,			//물고기자리
		Aries,			//양자리
		Taurus,			//황소자리
		Gemini,			//쌍둥이자리
		Cancer,			//게자리
		Leo,			//사자자리
		Virgo,			//처녀자리
		Libra,			//저울자리
		Scorpio,		//전갈자리
		Sagittarius,	//사수자리
		Capricormus,	//염소자리
	}
	public enum eDAMAGE_TYPE : int
	{
		MAG, // 마법
		PHY, // 물리
		MAX,
		FINISH_ATK,
		NEAR_ATK,
	}
	public enum eDT_StageType : int
	{
		normal,		//일반 스테이지
		weekreward, // 주간 보상 스테이지
		boss,		// 보스 보상 스테이지
		MAX,
	}
	public enum eDefenseType
	{
		eNormal,
		eUnbeatable
		,
		BITTER,
		CANT_ATTACK,
		DEFENSE_TYPE1,
		DefenceStun,
		DefenseFront,
		PROTECTED,
		SUMMON,
		/// <summary>
		/// Non_Attackable is 1, the same value as eUnbeatable.
		/// </summary>
		Non_Attackable = eUnbeatable,
	}
	public enum eDropItemType
	{
		eNONE,
		eNOMAL,
		eEQUIP,
		eHERO,
		eMONEY,
		eRUNE,
		MATERIAL,

		eDROPITEMTYPE,
		BUNDLE,
		Drop_1,
		QUEST,
	}
	public enum eDungeonElementType
	{
		NONE = 0,
		eDEPRAVITYTEMPLE,
		/// <summary>
		/// The alias equals eDEPRAVITYTEMPLE (1), so eMAX is 2.
		/// </summary>
		eDungeonElement_Index_MAX = eDEPRAVITYTEMPLE,
		eMAX
	}
	public enum eENEMY_CREATE_TYPE : int
	{
		ARRANGE,
		AFTERDIE,
		ZONEENTER,
		PATROL,
		SUMMON
		,
		BATTLE_MANAGED,
		ENEMY_CRE_REBIRTHT,
		ENEMY_ENCOUNTER,
		INVOKE,
		NONE,
		ONCE,
		QUEST,
		TOTEM,
		VITALIZE,
		WAVE,
	}
	public enum eENTERCONTENT : int
	{
		NONE,
		CAMP,
		STORE_GOLD,
		GUILD_MAKEITEM,
		MAX,
		BARRACKS,
		GUARD_OPEN,
		OPEN,
		PACKAGE,
		PUSH_ENTER,
	}
	public enum eEQUIPITEM_POSTYPE : int
	{
		/// <summary>
		/// INVALID is -1, so default(eEQUIPITEM_POSTYPE) is WEAPON (0). MAX is 9 and counts WEAPON
		/// to DRESS. AMULET and the rest start at 10.
		/// </summary>
		INVALID = -1,
		WEAPON,
		HELMET,
		ARMOR,
		GLOVE,
		BOOTS,
		RING,
		BRACELET,
		CAP,
		DRESS,
		MAX,
		AMULET,
		BELT,
		DECO_SHIELD,
		EQUIPITEM_POSTYPE_PANTS,
		EQUIPITEM_POSTYPE_SHIRTS,
		EQUIPITEM_POSTYPE_SUBWEAPON_B,
		EQUIPITEM_POSTYPE_SUBWEAPON_G,
		EQUIPITEM_POSTYPE_SUBWEAPON_L,
		NECKLACE,
		POSTYPE_AMULET,
		POSTYPE_HEROMSG1,
		POSTYPE_HEROMSG2,
		POSTYPE_PROTECT,
		SHIELD,
		SUBWEAPON,
	}
	public enum eEVENT_DETAIL_TYPE : int
	{
		BUFF_EXP,
		BUFF_PROP,
		MAX
	}
	public enum eEXPEDITION_GROUP : int
	{
		NONE = 0,
		/// <summary>
		/// Each explicit value matches its suffix, and MAX follows as 5.
		/// </summary>
		_1 = 1,
		_2 = 2,
		_3 = 3,
		_4 = 4,
		MAX
	}
	public enum eElementType : int
	{
		NONE,
		WATER,
		FIRE,
		AIR,
		EARTH,
		MAX,
		ELEMENT_TYPE_ELECTRICITY,
		ELEMENT_TYPE_IRON,
		Elmt_Dark,
		Elmt_Light,
		Elmt_Wood,
		RAINBOW,
		eELEMENT_ANUBIS,
		eELEMENT_DIVA,
		eELEMENT_JETITO,
		eELEMENT_ORACLE,
	}
	public enum eEnemyKind : int
	{
		/// <summary>
		/// The explicit values fix None to MAX at 0 to 11 regardless of line order. The members
		/// after MAX are implicit from 12 on and shift if one is inserted among them.
		/// </summary>
		None = 0,
		Normal = 1,
		Summon = 2,
		Summon_Detect = 3,
		Summon_Unbeatable = 4,
		Box = 5,
		Debuff_Box = 6,
		MiddleBoss = 7,
		Boss = 8,
		WeekBoss = 9,
		WorldBoss = 10,
		MAX = 11
		,
		ATTACK_ROAMINGLAND,
		ATTACK_ROAMINGLONG,
		ATTACK_STAND,
		BATTLE_TRAP_CHEST,
		BATTLE_TRAP_DEVICE,
		BOSS_CREATURE_VALKYRIE3,
		BOSS_JIAN,
		BardEnemy,
		CANNON,
		CAPTAIN_BOSS,
		ControlObject,
		Crystal,
		FIRE_ARROW,
		FIRE_WALL,
		FIXED_TURRET,
		FOUNTAIN,
		GIMMICK,
		Gem,
		God,
		Group_Boss,
		MODULE,
		NPC,
		NPC_USER,
		NPC_VALKYRIE,
		Object,
		Obstacle,
		POISON_RING,
		Persistent_Super,
		RAIDBOSS_MONSTER,
		Rune,
		SOULLIGHT,
		Stone,
		TURRET_DROID,
		TYPE_ARDEAN_CIRCLE,
		TYPE_SAMSARA_SUMMON,
		Totem,
		eEnemyKind_Antlion,
		eEnemyKind_Burprup,
		eEnemyKind_Elite,
		eEnemyKind_Raid,
		eEnemyKind_TalkMonster,
		eGuildRaid_Enemy_Total,
		name,
	}
	public enum eEventRewardType : int
	{
		NONE,
		ITEM,
		HERO,
		RUNE,
		GROUP,
		MATERIAL,
		Max
	}
	public enum eFILTER_SORT_OPTION : int
	{
		HEALTH_POINT,
		DIFFENSE_MAGIC,
		DIFFENSE_PHYSICAL,
		ATTACK_POINT,
		FIGHT_POWER,
		LEVEL,
		GRADE,
		RARITY,
		CONSTELLATION,
		MAX,
		eFILTER_SORT_OPTION_ACQUIRE_DATE,
		eFILTER_SORT_OPTION_BASIC,
		eFILTER_SORT_OPTION_CAMP,
		eFILTER_SORT_OPTION_PRE_DEV,
	}
	public enum eFRIEND_STATE : int
	{
		/// <summary>
		/// The explicit values pin each state; eFRIEND_STATE_MAX follows as 5.
		/// </summary>
		eFRIEND_STATE_NONE = 0,
		eFRIEND_STATE_FRIEND = 1,
		eFRIEND_STATE_ACCEPT = 2,
		eFRIEND_STATE_REQUEST = 3,
		eFRIEND_STATE_DELETE = 4,
		eFRIEND_STATE_MAX
	}
	public enum eFriendSortType : int
	{
		SORT_NAME,
		SORT_LOGIN_DATE,
		SORT_POWER,
		MAX
	}
	public enum eGUIDE_QUEST_STATE : int
	{
		/// <summary>
		/// WAIT is 0 and is also the default value.
		/// </summary>
		WAIT = 0,	// 대시보드 생성 시 (대기)
		ING,		// 스타트미션 클릭 시 (진행)
		COMPLETE,	// 스타트미션 완료시 (완료)
		MAX
	}
}
