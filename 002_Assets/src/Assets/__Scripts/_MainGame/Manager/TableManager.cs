/*
 * Converts text keys into the game's enum values through one shared TableManager instance. Most
 * lookups walk a readonly string array in step with the enum and return the enum whose ordinal is
 * the index of the first entry equal to the text. Others compare against the enum's own member
 * names, some lowercased first, or call Enum.TryParse, and achievement types scan a dictionary.
 * The methods share only the readonly fields, never modify them, and need no call order. A failed
 * lookup returns a sentinel, usually the enum's MAX member, which callers must check for.
 */
using System;
using System.Collections.Generic;
using Teldetec.COMMON;
using UnityEngine;

/// <summary>
/// Every field is a readonly table filled by its initializer, and no method here writes to one. The
/// methods can therefore be called in any order, and repeat calls with the same text give the same
/// result.
/// </summary>
public class TableManager : foundation.NrTSingleton<TableManager>
{
    /// <summary>
    /// Maps each achievement type to its text key, and GetAchievementTypeByString searches the
    /// values, not the keys. Most texts equal the member name, but TOTAL_FEELLOVE_COUNT is paired
    /// with "TOTAL_SYNC_COUNT", so only that text finds it. The MAX pair means the text "MAX"
    /// resolves to MAX, the same value a miss returns. A new achievement type needs a pair here, or
    /// its text will not be found.
    /// </summary>
    readonly Dictionary<eACHIEVEMENT_TYPE, string> m_dicAchievementType = new Dictionary<eACHIEVEMENT_TYPE, string>()
    {
        { eACHIEVEMENT_TYPE.BATTLE, "BATTLE" },
        { eACHIEVEMENT_TYPE.SOLDIER, "SOLDIER" },
        { eACHIEVEMENT_TYPE.EQUIPMENT, "EQUIPMENT" },
        { eACHIEVEMENT_TYPE.GENERAL, "GENERAL" },
        { eACHIEVEMENT_TYPE.EVENT, "EVENT" },
        { eACHIEVEMENT_TYPE.NEW, "NEW" },
        { eACHIEVEMENT_TYPE.DAILY, "DAILY" },
        { eACHIEVEMENT_TYPE.WEEKLY, "WEEKLY" },
        { eACHIEVEMENT_TYPE.MONTHLY, "MONTHLY" },
        { eACHIEVEMENT_TYPE.STAGE_ALL_CLEAR, "STAGE_ALL_CLEAR" },
        { eACHIEVEMENT_TYPE.STAGE_STEP_CLEAR, "STAGE_STEP_CLEAR" },
        { eACHIEVEMENT_TYPE.QUEST_CATEGORY_CLEAR_COUNT, "QUEST_CATEGORY_CLEAR_COUNT" },
        { eACHIEVEMENT_TYPE.COMP_COLLECTION, "COMP_COLLECTION" },
        { eACHIEVEMENT_TYPE.AGIT_LEVELUP, "AGIT_LEVELUP" },
        { eACHIEVEMENT_TYPE.STAGE_MAX_STEP, "STAGE_MAX_STEP" },
        { eACHIEVEMENT_TYPE.STAGE_STEP_CLEARCOUNT, "STAGE_STEP_CLEARCOUNT" },
        { eACHIEVEMENT_TYPE.AGIT_BUILDING_LEVEL, "AGIT_BUILDING_LEVEL" },
        { eACHIEVEMENT_TYPE.AGIT_BUILDING_LEVEL_COUNT, "AGIT_BUILDING_LEVEL_COUNT" },
        { eACHIEVEMENT_TYPE.STAGE_STEP_CURCLEARCOUNT, "STAGE_STEP_CURCLEARCOUNT" },
        { eACHIEVEMENT_TYPE.STAGE_CHALLENGEMODE, "STAGE_CHALLENGEMODE" },
        { eACHIEVEMENT_TYPE.TOTAL_HEROLEVEUP_COUNT, "TOTAL_HEROLEVEUP_COUNT" },
        { eACHIEVEMENT_TYPE.AGIT_HEROBOX_CLEAR_COUNT, "AGIT_HEROBOX_CLEAR_COUNT" },
        { eACHIEVEMENT_TYPE.TOTAL_DTPACKETLEVEUP_COUNT, "TOTAL_DTPACKETLEVEUP_COUNT" },
        { eACHIEVEMENT_TYPE.TOTAL_MONEY_COUNT, "TOTAL_MONEY_COUNT" },
        { eACHIEVEMENT_TYPE.RAID_CUR_KILLCOUNT, "RAID_CUR_KILLCOUNT" },
        { eACHIEVEMENT_TYPE.TOTAL_DMGPRESS_COUNT, "TOTAL_DMGPRESS_COUNT" },
        { eACHIEVEMENT_TYPE.TOTAL_DMGRECV_COUNT, "TOTAL_DMGRECV_COUNT" },
        { eACHIEVEMENT_TYPE.TOTAL_KILLCOUNT, "TOTAL_KILLCOUNT" },
        { eACHIEVEMENT_TYPE.TOTAL_BOSS_KILLCOUNT, "TOTAL_BOSS_KILLCOUNT" },
        { eACHIEVEMENT_TYPE.TOTAL_BOSS_MAX_KILLCOUNT, "TOTAL_BOSS_MAX_KILLCOUNT" },
        { eACHIEVEMENT_TYPE.TOTAL_RANKING_MAX_FLOOR, "TOTAL_RANKING_MAX_FLOOR" },
        { eACHIEVEMENT_TYPE.TOTAL_ACHIEVEMNET_COUNT, "TOTAL_ACHIEVEMNET_COUNT" },
        { eACHIEVEMENT_TYPE.TOTAL_QUEST_COUNT, "TOTAL_QUEST_COUNT" },
        { eACHIEVEMENT_TYPE.TOTAL_AGIT_LEVEL_SUM, "TOTAL_AGIT_LEVEL_SUM" },
        { eACHIEVEMENT_TYPE.TOTAL_AGIT_BUILDINGLEVEL_SUM, "TOTAL_AGIT_BUILDINGLEVEL_SUM" },
        { eACHIEVEMENT_TYPE.LEAGUEPOINT_MAX, "LEAGUEPOINT_MAX" },
        { eACHIEVEMENT_TYPE.LEAGUEPOINT_TOTAL, "LEAGUEPOINT_TOTAL" },
        { eACHIEVEMENT_TYPE.TOTAL_FEELLOVE_COUNT, "TOTAL_SYNC_COUNT" },
        { eACHIEVEMENT_TYPE.TOTAL_GTBATTLECLEAR, "TOTAL_GTBATTLECLEAR" },
        { eACHIEVEMENT_TYPE.TOTAL_WEEK_BATTLECLEAR, "TOTAL_WEEK_BATTLECLEAR" },
        { eACHIEVEMENT_TYPE.DUNGEON_TAKE_COUNT, "DUNGEON_TAKE_COUNT" },
        { eACHIEVEMENT_TYPE.DUNGEON_BUY_COUNT, "DUNGEON_BUY_COUNT" },
        { eACHIEVEMENT_TYPE.DUNGEON_REWARD_COUNT, "DUNGEON_REWARD_COUNT" },
        { eACHIEVEMENT_TYPE.AGIT_BUILDING_LEVEL_COUNT_TOP, "AGIT_BUILDING_LEVEL_COUNT_TOP" },
        { eACHIEVEMENT_TYPE.AGIT_BUILDING_LEVEL_TOP, "AGIT_BUILDING_LEVEL_TOP" },
        { eACHIEVEMENT_TYPE.GETRESULT_SCACHIEVEMENT, "GETRESULT_SCACHIEVEMENT" },
        { eACHIEVEMENT_TYPE.GETNEW_SCACHIEVEMENT, "GETNEW_SCACHIEVEMENT" },
        { eACHIEVEMENT_TYPE.GUILDWAR_WIN_COUNT, "GUILDWAR_WIN_COUNT" },
        { eACHIEVEMENT_TYPE.DONATION_BOSS, "DONATION_BOSS" },
        { eACHIEVEMENT_TYPE.ATTENDANCE_COUNT, "ATTENDANCE_COUNT" },
        { eACHIEVEMENT_TYPE.HEROLEVELUP_COUNT, "HEROLEVELUP_COUNT" },
        { eACHIEVEMENT_TYPE.DT_STAGEPAKAGE_LEVELUP, "DT_STAGEPAKAGE_LEVELUP" },
        { eACHIEVEMENT_TYPE.ITEM_UPGRADE_COUNT, "ITEM_UPGRADE_COUNT" },
        { eACHIEVEMENT_TYPE.ITEM_ENCHANT_COUNT, "ITEM_ENCHANT_COUNT" },
        { eACHIEVEMENT_TYPE.GUILDWAR_MERCENARY, "GUILDWAR_MERCENARY" },
        { eACHIEVEMENT_TYPE.GUILDWAR_ATKCOUNT, "GUILDWAR_ATKCOUNT" },
        { eACHIEVEMENT_TYPE.GUILDWAR_HIGH_SCORE_WIN_RATE, "GUILDWAR_HIGH_SCORE_WIN_RATE" },
        {eACHIEVEMENT_TYPE.TOTAL_EVENT_COUNT, "TOTAL_EVENT_COUNT" }, 
        { eACHIEVEMENT_TYPE.WORLD_BOSS_DAMAGE, "WORLD_BOSS_DAMAGE" },
        { eACHIEVEMENT_TYPE.MAX, "MAX" },
    };

    readonly string[] m_strQuestCategory = { "STAGE", "FRIEND", "DAILY", "WEEKLY", "NEWBIE", "GUILD", "ACHIEVEMENT", "TEMPLE", "PVP", "GUILD_EVENT", "RAID", "TOWER", "RANKING", "WORLD_BOSS", "EVENT_DAILY", "EVENT_ACHIEVEMENT", "EVENT","MAX" };
    readonly string[] m_strAchievementTerm = { "DAY", "WEEK", "TRIAL", "NOTLIMIT", "FIRST_PLAY", "CONTINUE", "FIRST_GUILD_PLAY", "CONTINUE_GUILD", "CONDITION_DIRECT", "CONTINUE_WEEK", "CONTINUE_GUILD_WEEK", "FIRST_MONTH", "CONTINUE_MONTH", "SYNC_EVENT_DONATION_1", "SYNC_EVENT_DONATION_2", "SYNC_EVENT_DONATION_3", "SYNC_EVENT_DONATION_4", "SYNC_EVENT_DONATION_5", "SYNC_EVENT_NORMAL_DONATION_1", "SYNC_EVENT_NORMAL_DONATION_2", "SYNC_EVENT_NORMAL_DONATION_3", "SYNC_EVENT_NORMAL_DONATION_4", "SYNC_EVENT_NORMAL_DONATION_5", "SYNC_EVENT_NORMAL_DONATION_DIRECT", "SYNC_EVENT_DUELS_1", "SYNC_EVENT_DUELS_2", "SYNC_EVENT_DUELS_3", "SYNC_EVENT_GUILDWAR_1", "SYNC_EVENT_GUILDWAR_2", "SYNC_EVENT_GUILDWAR_3", "SYNC_EVENT_GUILDWAR_4", "FIRST_EVENT_PLAY" };
    /// <summary>
    /// Position i must name Define.eBuildingType member i, because GetBuildingTypeByString casts
    /// the matched index straight to that enum. Reordering either side maps texts to other
    /// buildings without any error. The loop runs up to BuildingTypeMAX, so the array needs at
    /// least that many entries.
    /// </summary>
    readonly string[] m_strBuildingType = { "COLLECTING", "CAFETERIA", "CONFERENCE", "ACADEMY", "STORE", "CLANBUILDING", "WORKSHOP", "GATE", "ALTAR", "WEAPONSMITH", "BLACKSMITH", "AMROSMITH", "RESEARCHINSTITUTE", "TOWER", "RAID", "RANKING", "MINING", "INVASION", "WORLD", "BATTLE_METEOR", "DATATOWER" };
    readonly string[] m_strAchievementCondition = { "GUILD_MAX_PLAYER_COUNT", "MAX" };
    readonly string[] m_strMakeSkillType = { "AGIT_WORKSHOP", "AGIT_WEAPONSMITH", "AGIT_BLACKSMITH", "AGIT_ARMORMITH", "AGIT_RESEARCHINSTITUTE", "AGIT_TOWER", "AGIT_RAID", "AGIT_RANKING", "AGIT_MINING", "AGIT_WORLDRAID", "AGIT_BATTLE_METEOR", "MAX" };
    readonly string[] m_strMapType = { "DUNGEON", "TOWER", "RAID", "MAX" };
    readonly string[] m_strBattleMapType = { "DEFAULT", "FRIEND_GUILD_QUEST", "FRIEND_GUILD_DONATION", "FRIEND_GUILD_RAID", "FRIEND_GUILD_TOWER", "FRIEND_GUILD_TOWER_BOSS", "EVENT_RAID", "MAX" };
    /// <summary>
    /// Entries mix upper case and mixed case ("IgnoreCritical", "SpeedRate"). GetStateTypeByString
    /// compares ordinally, so the source text must match each entry's exact casing.
    /// </summary>
    readonly string[] m_strStateType = { "ATTACK", "MAGICK", "HP", "CRITICAL", "CRITICAL_DMG", "AGILITY", "DV", "HIT", "DEF", "IgnoreCritical", "DMGReductionRate", "SpeedRate", "GoldIncreaseRate", "ExpIncreaseRate", "DMGIncreaseRate", "HealIncreaseRate", "HealReceiveRate", "CTDmgIncreaseRate", "CTDmgIncrease", "MAX" };
    readonly string[] m_strEnemyKind = { "NORMAL", "SPECIAL", "BOSS", "NAMED", "RARE", "RAID", "RAID_BOSS", "RAID2_BOSS", "SPEICAL_BOSS", "WORLD_BOSS", "MAX" };
    readonly string[] m_strElementType = { "FIRE", "WATER", "WOOD", "LIGHT", "DARKNESS", "MAX" };
    readonly string[] m_strStageBossType = { "NONE", "NORMAL", "TIME", "MAX" };
    readonly string[] m_strStageSpecializeType = { "NONE", "EXP", "GOLD", "MAX" };
    readonly string[] m_strSkillGetType = { "SKILLEVOLVE_ITEM", "STAGEPACK", "QUEST", "MAX" };
    readonly string[] m_strSummonType = { "NORMAL", "PROMOTION", "MAX" };
    readonly string[] m_strPos = { "POSE_1", "MAX" };
    readonly string[] m_strSkillUseType = { "PHYSIC", "MAGIC", "SUPPORT", "MAX" };
    /// <summary>
    /// Entries differ in the case of x, as in "SQUAR_3X3" versus "SQUAR_3x3_SMALL". Matching is
    /// exact, so each text must be spelled as stored here to resolve.
    /// </summary>
    readonly string[] m_strSkillType = { "NORMAL_ATTACK", "CIRCULATION", "INTER_CROSS", "INTER_VERTICAL_2x3", "INTER_VERTICAL_3x3", "CROSS_2x2", "CROSS_FOWORD_3x3", "SQUAR_3x3_SMALL", "BAKWARD_FIRST_BACK", "CROSS_FOWORD_4x2", "CIRCULATION_BACK", "CURVE_SHAPE_1", "CURVE_SHAPE_2", "CIRCULATION_MIDDLE", "SQUAR_3X3", "CURVE_SHAPE_3", "ELECTRIC_SHAPE", "L_SHAPE_INVERT", "L_SHAPE_3x3", "CROSS_3x3_SKEW", "FOWORD_4x4_SMALL", "CIRCULATION_FORWORD", "ROUND_3_2", "ROUND_3_3", "ROUND_3_4", "CIRCULATION_MIDDLE_4", "SQUAR_3X3_PERFORATED", "CROSS_4x1", "WATERFALL_SHAPE", "MAX" };
    readonly string[] m_strDashType = { "NONE", "FOWARD", "MAX" };
    readonly string[] m_strProjectorType = { "BULLET", "THUNDER", "METEO", "STRIKE", "RAIN", "PROJECTILE", "LIGHT", "DEBUFF", "CIRCLEMAGIC", "STRAIGHT", "MAX" };
    readonly string[] m_strTargetType = { "ENEMY_TARGET", "ENEMY_CUR_TARGET", "MY_TARGET_SINGLE", "MY_TARGET_SAME_LINE", "MY_TARGET_PALAYER", "MY_TARGET_ALL", "ENEMY_TARGET_VERT", "ENEMY_TARGET_HORIZ", "WORLD_TARGET", "WORLD_OBJECT", "MAX" };
    readonly string[] m_strShakingPower = { "VERY_SMALL", "SMALL", "MIDDLE", "BIG", "VERY_BIG", "MAX" };
    readonly string[] m_strShakeRot = { "Z_AXIS", "X_AXIS", "Y_AXIS", "ALL_AXIS", "MAX" };
    readonly string[] m_strAIPatternType = { "NEAR_ENEMY_MOVE_CYCLE", "NEAR_ENEMY_MOVE_CYCLE_MIDDLE_ATTACK", "NEAR_ENEMY_MOVE_CYCLE_ALL_ATTACK", "NEAR_ENEMY_MOVE_CYCLE_ATTACK", "NEAR_ENEMY_MOVE_CHARGING", "LONG_ATTCAK_MOVE_CHARGING", "NEAR_ENEMY_TARGER_MAGICK", "LONG_ATTACK_TARGETING", "LONG_ATTACK", "HOLE_ENGAGE_ALL_MAGIC", "SILENCING_MAGIC", "RANDOM_MOVE_BOSS", "NEAR_ENEMY_TARGET_TO_PARTY", "DIRECT_MOVE_BOSS", "MAX" };
    readonly string[] m_strSkillTarget = { "SELF", "FRONT", "FROENT_SINLGE", "BACK", "MAX" };
    readonly string[] m_strUseType = { "AUTO", "TOGGLE", "MAX" };
    readonly string[] m_strDamageType = { "DAMAGE", "DAMAGE_PER_MAX_HP", "MAX" };
    readonly string[] m_strBulletMoveType = { "STRAIGHT", "BACKSTEP", "BOOMERANG", "MAX" };
    readonly string[] m_strBulletHitType = { "DIES", "BOUNCE", "BOUNCE2", "MAX" };
    readonly string[] m_strAttackStat = { "ATTACK", "MAGICK", "HP", "MAX" };
    readonly string[] m_strHeroRace = { "HUMAN", "ELVES", "BEAST", "MONSTER", "HP", "MAX" };
    readonly string[] m_strCharType = { "WARRIOR", "ARCHER", "SORCERER", "PRIEST", "FIGHTER", "PRODUCER", "MAX" };
    readonly string[] m_strWeaponType = { "ONEHAND_SWORD", "BOW", "BLUNT_WEAPON", "STAFF", "DAGGER", "LANCE", "POLEARM", "GAULTLET", "WAND", "MAX" };
    readonly string[] m_strGuildBattleType = { "PVP", "GVG", "MAX" };
    readonly string[] m_strOccupational = { "WARRIOR", "ARCHER", "SORCERER", "PRIEST", "FIGHTER", "MAX" };
    readonly string[] m_strHeroRarity = { "NORMAL", "PERSONAL", "MAX" };
    /// <summary>
    /// Unlike most arrays here, this one has no trailing "MAX". GetHeroViewSizeByString reads only
    /// indices below eHERO_VIEW_SIZE.MAX, so the array must hold at least that many names.
    /// </summary>
    readonly string[] m_strHeroViewSize = { "LARGE", "MIDDLE" };
    readonly string[] m_strContentNotice = { "TEMPLE", "TOWER", "MAX" };
    readonly string[] m_strHeroDetailStat = { "ATTACK", "DEF", "MAGICK", "MAGICK_DEF", "AGILITY", "PHY_ATK_CRITICAL_CHANCE", "MAGIC_ATK_CRITICAL_CHANCE", "PHY_ATK_CRITICAL_POWER", "MAGIC_ATK_CRITICAL_POWER", "HP_REFILL", "PHY_AIRBONE_PERFORM", "MAGIC_AIRBONE_PERFORM", "FRONT_PHY_DMG_REDUCTION", "FRONT_MAGIC_DMG_REDUCTION", "BACK_DMG_REDUCTION", "COOL_DOWN", "HP", "HIT", "DV", "SPEED_DEF", "PATAL_DEAD", "FIRE_ACC", "FIRE_RESIST", "WATER_ACC", "WATER_RESIST", "GREEN_ACC", "GREEN_RESIST", "LIGHT_ACC", "LIGHT_RESIST", "DARK_ACC", "DARK_RESIST", "CONTINUOS_HIT_ATK", "CONTINUOS_MISS", "RUNNING_SPEED", "SUPERARMOR", "ACC", "RESIST", "MAX_FRIENDLINSS", "FRIENDLINSS_BONUS", "DMG_INCREASE", "HEAL_INCREASE", "HEAL_RECEIVE", "MAX" };
    readonly string[] m_strEffectType = { "MOVE", "EFFECT_POS", "EVENT", "MAX" };
    readonly string[] m_strEffectPos = { "TOPLEFT", "TOPRIGHT", "TOPMIDDLE", "MIDDLELEFT", "MIDDLERIGHT", "MIDDLE", "BOTTOM", "MAX" };
    readonly string[] m_strEventRepeatWeekType = { "NONE", "EVERY_WEEK", "INTERVAL_WEEK", "EVERY_MONTH", "EVERYDAY", "EVERY_DATE_TIME", "MAX" };
    readonly string[] m_strEventRepeatWeekName = { "SEASON1_2015", "SEASON1_2016", "CHEOTBANG_QUEST", "2015_ATTENDANCE_EVENT", "2016_NEW_YEAR_SHOP", "2016_ATTENDANCE", "2017_UPPER_QUEST", "HAPPY_TIME_EVENT", "INFLITRATION", "HAPPY_CHUSEOK_EVENT", "DICE", "MAX" };
    readonly string[] m_strPlayerLocation = { "NONE", "TENT", "BED", "SIT", "MAKE_SKILL_WORKSHOP", "MAKE_SKILL_WEAPONSMITH", "MAKE_SKILL_BLACKSMITH", "MAKE_SKILL_ARMORSMITH", "MAKE_SKILL_RESEARCH", "EPIC_STATUE", "HEAL", "PERSONALITY_QUEST", "GUILD_MEETING", "STATUE", "STAND1", "STAND2", "MAX" };
    readonly string[] m_strGuideQuestTerm = { "STAGE1", "FRIEND", "DAILY", "WEEKLY", "NEWBIE", "GUILD", "ACHIEVEMENT", "TEMPLE_ENTER", "PVP_ENTER", "GUILD_EVENT_ENTER", "RAID_ENTER", "TOWER_ENTER", "RANKING_ENTER", "STAGE1_CLEAR", "STAGE_HARD", "STAGE_EXPERT", "TEMPLE_NORAML_CLEAR", "TEMPLE_DIFF_CLEAR", "TEMPLE_HELL_CLEAR", "PVP_WIN", "GUILD_EVENT_CLEAR", "RAID_CLEAR", "TOWER_REACH_FLOOR", "TOWER_CLEAR", "TOWER_FAST_CLEAR", "GUILD_UNION_CLEAR", "TOWER_SAME_CLEAR_1", "TOWER_SAME_CLEAR_2", "TOWER_SAME_CLEAR_3", "GUILD_RAID_CLEAR_1", "GUILD_RAID_CLEAR_2", "GUILD_RAID_CLEAR_3", "STAGE1_CLEAR_LINK", "STAGE_HARD_CLEAR_LINK", "STAGE_EXPERT_CLEAR_LINK", "ITEM_ENCHANT", "ITEM_UPGRADE", "HERO_MAX_LVEVEL", "DUNGEON_START", "MAX" };
    readonly string[] m_strGuildWarGrade = { "CLASS", "GRAND_MASTER", "MASTER", "COUNCIL", "MAX" };
    readonly string[] m_strUnlockCondition = { "NONE", "STAGE_STEP_CLEAR", "QUEST_IN_CLEAR_COUNT", "STAGE_MAX_CLEAR", "DONATION_GUILD", "PVP_CLEAR", "TEMPLE_CLEAR_COUNT", "WEEK_BATTLE_COUNT", "RAID_MAX_HIT", "TOWER_MAX_FLOOR", "HERO_LEVEL", "HEROLEVEL_LEVELUP_COUNT", "AGIT_BUILDING_LEVELUP", "AGIT_BUILDING_LEVELUP_COUNT", "HERO_SUMMON_COUNT", "EQUIPMENT_SLOT_OPEN", "HERO_PROMOTION_COUNT", "HERO_EVOLVE_COUNT", "ATTENDANCE_COUNT", "DUNGEON_STAGE_STEP", "MAX" };
    readonly string[] m_strItemType = { "EQUIP_WEAPON", "EQUIP_UNDERWEAR", "EQUIP_OUTERWEAR", "EQUIP_ARMORPIECE", "EQUIP_HEADGEAR", "EQUIP_FACE", "EQUIP_ACCESSORIES_NECK", "EQUIP_ACCESSORIES_FINGER", "EQUIP_BOOT", "EQUIP_ARM", "CONSUM_POTION", "CONSUM_DIAMOND", "CONSUM_ETC", "MYSTERIOUSBOX", "ORDINARYBOX", "POINT_GOLD", "POINT_EXP", "POINT_HONOR", "INGREDIENT_WEAPON", "INGREDIENT_ARMORPIECE", "INGREDIENT_METAL", "MAX" };
    readonly string[] m_strItemRarity = { "COMMON", "RARE", "MAX" };
    readonly string[] m_strItemOptionType = { "REMOVE_DEBUFF_BY_TYPE", "DMG_INCREASE", "DMG_DECREASE", "HP_MAX", "ATTACK", "MAGICK", "DEF", "MAGICK_DEF", "HP_REFILL", "AGILITY", "PHY_ATK_CRITICAL_CHANCE", "MAGIC_ATK_CRITICAL_CHANCE", "PHY_ATK_CRITICAL_POWER", "MAGIC_ATK_CRITICAL_POWER", "COUNTER_CHANCE", "COUNTER_CHANCE_POWER", "HIT", "DV", "HP_REFIIL_DIE_TIMES", "CONTINUOUS_ATTACK", "CONTINUOUS_ATTACK_POWER", "REDUCE_SKILL_COOL_TIME", "REDUCE_SKILL_COOL_TIME_POWER", "HEAL_POWER", "HEMOGLOBIN_ABSORP", "EVADE_CONTINOUS_ATTACK", "EVADE_CONTINOUS_ATTACK_POWER", "PVP_EQUIPMENT_WEIGHT", "GUILD_BATTLE_ITEM_PRICE", "GUILD_BATTLE_ITEM_CHOICE_COUNT", "GUILD_BATTLE_INGREDIENTS_PRICE", "GUILD_BATTLE_INGREDIENTS_CHOICE_COUNT", "GUILD_BATTLE_WEAPON_EQUIP_COUNT", "STR_INCREASE", "AGI_INCREASE", "INT_INCREASE", "DMGIncrease", "CTDmgIncrease", "ExpIncrease", "GoldIncrease", "DMGIncreaseRate", "CTDmgIncreaseRate", "MAX" };
    readonly string[] m_strItemPackGetType = { "STAGE", "STAGEPACK", "GACHA", "REWARD", "MAX" };
    readonly string[] m_strStoreTap = { "FIRST", "ATTENDANCE", "PACKAGE", "GOLD", "GEAR", "JEWELRY", "BOOTS", "GLOVE", "RESOURCE", "BOX", "POINT", "MAX" };
    readonly string[] m_strClearCondition = { "STAGE", "DONATION", "YUT", "MAX" };
    readonly string[] m_strNpcTalkCondition = { "QUEST_ID", "FIRST_ITEM", "FIRST_SKILL_GOTCHA", "FIRST_HERO_GOTCHA", "QUESTID_STAGE1CLEAR_STAGE2CLEAR_STAGE3CLEAR","MAX" };
    readonly string[] m_strNPCBuilding = { "CAFETERIA", "CONFERENCE","AGIT_STORE", "AGIT_GOTCHA", "WORLD_WORLDBOSS" ,"MAX" };
    readonly string[] m_strNPCBuildingAction = { "BEGIN", "TOUCH_NPC", "TOUCH_BUILDING", "ACTION_SUCCESS", "MAX" };
    readonly string[] m_strContentsType = { "COMMON", "AGIT", "GUILD_HOWL", "GUILD_TEMPLE", "GUILD_BATTLE", "GUILD_SUMMONER", "GUILD_MISSION", "GUILD_RAID", "STAGE_NORMAL", "STAGE_KEY", "STAGE_DUNGEON", "WORLD_BATTLE", "EVENT", "HERO_BOX", "TOWER", "SKILL_ARENA", "WORLD_BOSS", "RAID_INSVASION_HELL", "RAID_INSVASION_HURRICANE", "CHALLENGE", "ITEM_FACTORY", "CONSUM_SYSTEM", "STORE_SALE", "GOTCHA", "HEROHUNT", "ITEM_PACK", "EVENT_WEBPAGE", "GUILD_WAR", "GUILD_CAMPAIGN", "GUILD_SCOUT", "GUILD_SCOUT_DEFENSE_REGISTER", "WORLD_RAID", "WORLD_ATTACK_METEOR", "WORLD_DEFENSE_METEOR", "GUILD_INVASION", "MAX" };
    readonly string[] m_strPassiveConditionType = { "ALWAYS", "OVER_TURN", "UNDER_TURN", "MYHERO_LIVE", "MYHERO_DIE", "ENEMY_HERO_LIVE", "ENEMY_HERO_DEAD", "OVER_TURN_RANDOM_OCCUR", "UNDER_TURN_RANDOM_OCCUR", "MY_FRONT_HERO_ALIVE", "MY_FRONT_HERO_DEAD", "ALREADY_FORMATION", "ENACTMENT_BEFORE", "THIE_OCCUR", "MY_BACK_HERO_ALIVE", "MY_BACK_HERO_DEAD", "OVER_RATE", "UNDER_RATE", "OVER_AGILITY", "UNDER_AGILITY", "ENEMY_CASTING", "ENEMY_DEATHBLOW", "ENEMY_CRITICAL", "ENEMY_DMG", "ENEMY_HEAL", "ENEMY_IGNORE_CRITICAL", "MAX" };
    readonly string[] m_strPassiveEffectType = { "NORMAL_ATTACK", "SKILL_ATTACK", "HEAL", "MAGICK_HIT", "PHYSICS_HIT", "MAGICK_HIT_RANDOM", "PHYSICS_HIT_RANDOM", "MAGICK_HIT_RAND_2", "MAGICK_HIT_RAND_3", "MAGICK_HIT_RATE", "PHYSICS_HIT_RATE", "SPELL", "SPELL_CT_RESET", "SPELL_SUMMON", "EXP_ACQUISITION", "GOLD_ACQUISITION", "DAMAGE_REDUCTION", "COOLTIME_REDUCTION", "MOVE_SPEED", "STAT_BALANCE_CONTROL", "ENEMY_ITEM_ACQUISITION", "SPELL_SUMMON_TO_GRAVE", "SPELL_SUMMON_TO_MY_FRONT", "SPELL_SUMMON_TO_MY_BACK", "SPELL_HIT_OVER_TIME", "MAX" };
    readonly string[] m_strPassiveTargetType = { "TARGET", "TARGET_FRONT", "TARGET_BACK", "NEAR", "MAX" };
    readonly string[] m_strRaidMapOpenTestControl = { "GENERAL", "CLOSE_TEST", "OPEN_TEST", "MAX" };
    readonly string[] m_strRuneType = { "NORMAL", "SPECIAL", "SKILL", "PERSONAL", "MAX" };
    readonly string[] m_strSummonerSkillCode = { "GOLD_10PER_UP_1", "GOLD_10PER_UP_2", "GOLD_10PER_UP_3", "EXP_10PER_UP_1", "EXP_10PER_UP_2", "PVP_SOLT_UP_1", "SUMMON_COLLECT_UP_1", "WORKOUT_UP_1", "WORKOUT_UP_2", "WORKOUT_UP_3", "GOLD_20PER_UP_1", "EXP_20PER_UP_1", "GRAND_GOLD_UP", "GRAND_EXP_UP", "GRAND_ENHANCE", "GRAND_KILL_MONSTER", "MAX" };
    readonly string[] m_strRunePageCondition = { "STAGE_STEP_CLEAR", "HERO_LEVEL_UP", "MAX" };
    readonly string[] m_strAttendanceReward = { "ONE_TIME", "PERIOD", "MAX" };
    /// <summary>
    /// Has no "MAX" entry. GetSkillIndexTypeByString returns eSKILL_INDEX.NONE, not MAX, when
    /// nothing matches.
    /// </summary>
    readonly string[] m_strSkillIndex = { "ATTACK_POWER1", "ATTACK_POWER2", "ATTACK_POWER3", "ATTACK_POWER4", "SPECIAL_POWER1", "SPECIAL_POWER2", "SUPPORT_POWER1", "SUPPORT_POWER2" };
    readonly string[] m_strItemRankType = { "LOW", "MIDDLE", "HIGH", "MAX" };
    readonly string[] m_strStoreBuyType = { "SILVER_COIN", "GOLD_COIN", "MAX" };
    readonly string[] m_strHelpType = { "TEXT", "IMG", "MAX" };
    readonly string[] m_strPopupViewLocation = { "CENTER", "CAMPAIGN", "MAX" };
    readonly string[] m_strPopupType = { "RAID", "ARAS_BASE", "ARAS_BOSS", "WORLD_BOSS", "NPC", "EVENT", "MAX" };
    readonly string[] m_strCastingEffectPosType = { "MAP", "UI", "MAX" };
    readonly string[] m_strDTStageType = { "STORY", "KEY", "MAX" };

    /// <summary>
    /// Finds the achievement type whose text in m_dicAchievementType equals strCompare exactly. It
    /// scans the pairs linearly because the dictionary is keyed by enum, not text. For "BATTLE" the
    /// matching pair returns eACHIEVEMENT_TYPE.BATTLE. For "battle", an unknown text or null, no
    /// pair matches and MAX is returned.
    /// </summary>
    public eACHIEVEMENT_TYPE GetAchievementTypeByString(string strCompare)
    {
        // Each call costs one pass over the pairs. The first pair whose value matches wins, so a
        // repeated text would resolve to whichever pair enumeration reaches first.
        foreach (var pair in m_dicAchievementType)
        {
            // String.Equals(string) is an ordinal, case-sensitive comparison and returns false for
            // a null argument, so null input does not throw here.
            if (pair.Value.Equals(strCompare) == true)
                return pair.Key;
        }

        // MAX is both the miss result and a real pair, so callers cannot tell the text "MAX" apart
        // from an unknown text.
        return eACHIEVEMENT_TYPE.MAX;
    }

    /// <summary>
    /// Compares strCompare with the lowercased name of each eQUEST_CATEGORY member below MAX, so
    /// the input must already be lowercase. For a member named STAGE, "stage" matches and "STAGE"
    /// does not.
    /// </summary>
    public eQUEST_CATEGORY GetQuestCategoryByString(string strCompare)
    {
        for (int i = 0; i < (int)eQUEST_CATEGORY.MAX; ++i)
        {
            // ToString builds the member name on every pass, and ToLower follows the current
            // culture's casing rules. The result depends only on the enum's member names, not on
            // any string array.
            if (((eQUEST_CATEGORY)i).ToString().ToLower().Equals(strCompare) == true)
                return (eQUEST_CATEGORY)i;
        }

        return eQUEST_CATEGORY.MAX;
    }

    /// <summary>
    /// Matches strCompare against each eACHIEVEMENT_TERM member name exactly, with case kept. It
    /// returns the first member below MAX whose name is equal. Other text, including null, yields
    /// MAX.
    /// </summary>
    public eACHIEVEMENT_TERM GetAchievementTermByString(string strCompare)
    {
        for (int i = 0; i < (int)eACHIEVEMENT_TERM.MAX; ++i)
        {
            if (((eACHIEVEMENT_TERM)i).ToString().Equals(strCompare) == true)
                return (eACHIEVEMENT_TERM)i;
        }

        return eACHIEVEMENT_TERM.MAX;
    }

    /// <summary>
    /// Scans m_strBuildingType from index 0 up to BuildingTypeMAX and casts the first matching
    /// index to the enum. For "CAFETERIA", index 0 "COLLECTING" fails and index 1 matches, giving
    /// (Define.eBuildingType)1.
    /// </summary>
    public Define.eBuildingType GetBuildingTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)Define.eBuildingType.BuildingTypeMAX; ++i)
        {
            // Equals is called on the array entry, not on strCompare, so a null argument fails
            // every comparison instead of throwing.
            if (m_strBuildingType[i].Equals(strCompare) == true)
                return (Define.eBuildingType)i;
        }

        // Unknown text falls through to BuildingTypeMAX, the enum's upper bound, which serves as
        // the not-found value.
        return Define.eBuildingType.BuildingTypeMAX;
    }
    /// <summary>
    /// Uses the same index scan over m_strPlayerLocation. "TENT" stops at index 1 and returns
    /// (ePlayerLocation)1, while lowercase "tent" matches nothing and returns MAX.
    /// </summary>
    public ePlayerLocation GetPlayerLocationByString(string strCompare)
    {
        for (int i = 0; i < (int)ePlayerLocation.MAX; ++i)
        {
            if (m_strPlayerLocation[i].Equals(strCompare) == true)
                return (ePlayerLocation)i;
        }

        return ePlayerLocation.MAX;
    }

    /// <summary>
    /// Scans m_strAchievementCondition below eAchievementCondition.MAX. "GUILD_MAX_PLAYER_COUNT"
    /// sits at index 0, so it returns the enum's zero member.
    /// </summary>
    public eAchievementCondition GetAchievementConditionByString(string strCompare)
    {
        for (int i = 0; i < (int)eAchievementCondition.MAX; ++i)
        {
            if (m_strAchievementCondition[i].Equals(strCompare) == true)
                return (eAchievementCondition)i;
        }

        return eAchievementCondition.MAX;
    }

    /// <summary>
    /// Ignores strCompare and returns eAGIT_BUILDING_TYPE.MAX for every input, so callers receive
    /// the not-found value from this method.
    /// </summary>
    public eAGIT_BUILDING_TYPE GetAgitBuildingTypeByString(string strCompare)
    {
        return eAGIT_BUILDING_TYPE.MAX;
    }

    /// <summary>
    /// Parses with Enum.TryParse and ignoreCase true, so "agit_workshop" and "AGIT_WORKSHOP"
    /// resolve alike when eMAKE_SKILL_TYPE has a member by that name. No string array is consulted.
    /// </summary>
    public eMAKE_SKILL_TYPE GetMakeSkillTypeByString(string strCompare)
    {
        eMAKE_SKILL_TYPE eType;
        // TryParse also accepts numeric text and returns false for null. The extra bound rejects
        // the MAX member and any parsed value at or above it, so "MAX" ends in the fallback.
        if (Enum.TryParse(strCompare, true, out eType) == true && eType < eMAKE_SKILL_TYPE.MAX)
            return eType;

        // Reached when parsing fails or when the parsed value is not below MAX.
        return eMAKE_SKILL_TYPE.MAX;
    }
    /// <summary>
    /// Returns eAGIT_RESEARCH_VALUETYPE.MAX whatever text is passed, and strCompare is not read.
    /// </summary>
    public eAGIT_RESEARCH_VALUETYPE GetAgitResearchValueTypeByString(string strCompare)
    {
        return eAGIT_RESEARCH_VALUETYPE.MAX;
    }
    /// <summary>
    /// Returns eAGIT_STRATEGY_OPTION.MAX for every input without reading strCompare.
    /// </summary>
    public eAGIT_STRATEGY_OPTION GetAgitStrategyOptionByString(string strCompare)
    {
        return eAGIT_STRATEGY_OPTION.MAX;
    }

    /// <summary>
    /// Returns eBattleConstant_Max for every input without reading strCompare, so no text maps to a
    /// battle constant through this method.
    /// </summary>
    public eBattleConstantType GetBattleConstantTypeByString(string strCompare)
    {
        return eBattleConstantType.eBattleConstant_Max;
    }

    /// <summary>
    /// Compares with lowercased eMapType member names, so map types must arrive in lowercase.
    /// Mixed-case or upper-case input returns MAX.
    /// </summary>
    public eMapType GetMapTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eMapType.MAX; ++i)
        {
            if (((eMapType)i).ToString().ToLower().Equals(strCompare) == true)
                return (eMapType)i;
        }

        return eMapType.MAX;
    }

    /// <summary>
    /// Runs an exact, case-sensitive scan of m_strBattleMapType. "DEFAULT" at index 0 gives the
    /// zero member, and "EVENT_RAID" at index 6 gives (eBATTLE_MAPTYPE)6.
    /// </summary>
    public eBATTLE_MAPTYPE GetBattleMapTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eBATTLE_MAPTYPE.MAX; ++i)
        {
            if (m_strBattleMapType[i].Equals(strCompare) == true)
                return (eBATTLE_MAPTYPE)i;
        }

        return eBATTLE_MAPTYPE.MAX;
    }

    /// <summary>
    /// Scans m_strStateType, where "CRITICAL_DMG" is found at index 4. "CRITICAL" at index 3 does
    /// not match it first, because Equals compares whole strings and never matches a prefix.
    /// </summary>
    public StateType GetStateTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)StateType.MAX; ++i)
        {
            if (m_strStateType[i].Equals(strCompare) == true)
                return (StateType)i;
        }

        return StateType.MAX;
    }

    /// <summary>
    /// Scans m_strEnemyKind with exact case. "BOSS" returns (eEnemyKind)2, while "Boss" returns
    /// MAX.
    /// </summary>
    public eEnemyKind GetEnemyKindByString(string strCompare)
    {
        for (int i = 0; i < (int)eEnemyKind.MAX; ++i)
        {
            if (m_strEnemyKind[i].Equals(strCompare) == true)
                return (eEnemyKind)i;
        }

        return eEnemyKind.MAX;
    }

    /// <summary>
    /// For "WATER", index 0 "FIRE" fails and index 1 matches, so (eElementType)1 is returned. Any
    /// name outside the array gives MAX.
    /// </summary>
    public eElementType GetElementTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eElementType.MAX; ++i)
        {
            if (m_strElementType[i].Equals(strCompare) == true)
                return (eElementType)i;
        }

        return eElementType.MAX;
    }

    /// <summary>
    /// Scans m_strStageBossType. "NONE" at index 0 is a real result, distinct from the MAX returned
    /// on a miss.
    /// </summary>
    public eStageBossType GetStageBossTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eStageBossType.MAX; ++i)
        {
            if (m_strStageBossType[i].Equals(strCompare) == true)
                return (eStageBossType)i;
        }

        return eStageBossType.MAX;
    }

    /// <summary>
    /// Works the same way for stage specialization. "NONE" yields the zero member and "GOLD" yields
    /// (eStage_Specialize)2.
    /// </summary>
    public eStage_Specialize GetStageSpecializeTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eStage_Specialize.MAX; ++i)
        {
            if (m_strStageSpecializeType[i].Equals(strCompare) == true)
                return (eStage_Specialize)i;
        }

        return eStage_Specialize.MAX;
    }

    /// <summary>
    /// Reads m_strSkillGetType, whose order sets the ordinal, so "STAGEPACK" becomes
    /// (SkillGetOutType)1.
    /// </summary>
    public SkillGetOutType GetSkillGetOutTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)SkillGetOutType.MAX; ++i)
        {
            if (m_strSkillGetType[i].Equals(strCompare) == true)
                return (SkillGetOutType)i;
        }

        return SkillGetOutType.MAX;
    }

    /// <summary>
    /// Scans m_strSummonType. "PROMOTION" returns (eSummonType)1, and unknown text returns MAX.
    /// </summary>
    public eSummonType GetSummonTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eSummonType.MAX; ++i)
        {
            if (m_strSummonType[i].Equals(strCompare) == true)
                return (eSummonType)i;
        }

        return eSummonType.MAX;
    }

    /// <summary>
    /// Looks up poses in m_strPos, where "POSE_1" at index 0 is the only pose name before the "MAX"
    /// entry.
    /// </summary>
    public Pose GetPoseByString(string strCompare)
    {
        for (int i = 0; i < (int)Pose.MAX; ++i)
        {
            if (m_strPos[i].Equals(strCompare) == true)
                return (Pose)i;
        }

        return Pose.MAX;
    }

    /// <summary>
    /// "SUPPORT" at index 2 of m_strSkillUseType returns (SkillUseType)2.
    /// </summary>
    public SkillUseType GetSkillUseTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)SkillUseType.MAX; ++i)
        {
            if (m_strSkillUseType[i].Equals(strCompare) == true)
                return (SkillUseType)i;
        }

        return SkillUseType.MAX;
    }

    /// <summary>
    /// Scans the long m_strSkillType array linearly. A text near the end, such as
    /// "WATERFALL_SHAPE", is found only after every earlier entry has been compared.
    /// </summary>
    public SkillType GetSkillTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)SkillType.MAX; ++i)
        {
            if (m_strSkillType[i].Equals(strCompare) == true)
                return (SkillType)i;
        }

        return SkillType.MAX;
    }

    /// <summary>
    /// Matching is exact, so "FOWARD" must be passed with that spelling to return (DashType)1.
    /// </summary>
    public DashType GetDashTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)DashType.MAX; ++i)
        {
            if (m_strDashType[i].Equals(strCompare) == true)
                return (DashType)i;
        }

        return DashType.MAX;
    }

    /// <summary>
    /// Returns the ProjectorType at the index of the matching m_strProjectorType entry; for
    /// example, "METEO" gives (ProjectorType)2.
    /// </summary>
    public ProjectorType GetProjectTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)ProjectorType.MAX; ++i)
        {
            if (m_strProjectorType[i].Equals(strCompare) == true)
                return (ProjectorType)i;
        }

        return ProjectorType.MAX;
    }

    /// <summary>
    /// "MY_TARGET_SINGLE" at index 2 of m_strTargetType returns (TargetType)2.
    /// </summary>
    public TargetType GetTargetTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)TargetType.MAX; ++i)
        {
            if (m_strTargetType[i].Equals(strCompare) == true)
                return (TargetType)i;
        }

        return TargetType.MAX;
    }
    /// <summary>
    /// Maps a camera-shake strength text to CameraShake.eShakingPower by its index in
    /// m_strShakingPower, so "MIDDLE" gives the value 2.
    /// </summary>
    public CameraShake.eShakingPower GetShakingPowerByString(string strCompare)
    {
        for (int i = 0; i < (int)CameraShake.eShakingPower.MAX; ++i)
        {
            if (m_strShakingPower[i].Equals(strCompare) == true)
                return (CameraShake.eShakingPower)i;
        }

        return CameraShake.eShakingPower.MAX;
    }

    /// <summary>
    /// Uses the same pattern for the shake axis: "ALL_AXIS" at index 3 returns
    /// (CameraShake.eShakeRot)3.
    /// </summary>
    public CameraShake.eShakeRot GetShakeRotByString(string strCompare)
    {
        for (int i = 0; i < (int)CameraShake.eShakeRot.MAX; ++i)
        {
            if (m_strShakeRot[i].Equals(strCompare) == true)
                return (CameraShake.eShakeRot)i;
        }

        return CameraShake.eShakeRot.MAX;
    }

    /// <summary>
    /// Scans m_strAIPatternType. Spellings such as "LONG_ATTCAK_MOVE_CHARGING" must be passed
    /// exactly as stored to resolve.
    /// </summary>
    public AIPatternType GetAIPatternTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)AIPatternType.MAX; ++i)
        {
            if (m_strAIPatternType[i].Equals(strCompare) == true)
                return (AIPatternType)i;
        }

        return AIPatternType.MAX;
    }

    /// <summary>
    /// "BACK" at index 3 of m_strSkillTarget gives (SKILL_TARGET)3.
    /// </summary>
    public SKILL_TARGET GetSkillTargetByString(string strCompare)
    {
        for (int i = 0; i < (int)SKILL_TARGET.MAX; ++i)
        {
            if (m_strSkillTarget[i].Equals(strCompare) == true)
                return (SKILL_TARGET)i;
        }

        return SKILL_TARGET.MAX;
    }

    /// <summary>
    /// "TOGGLE" returns (UseType)1, and unmatched text returns MAX.
    /// </summary>
    public UseType GetUseTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)UseType.MAX; ++i)
        {
            if (m_strUseType[i].Equals(strCompare) == true)
                return (UseType)i;
        }

        return UseType.MAX;
    }

    /// <summary>
    /// Matches whole strings only, so "DAMAGE_PER_MAX_HP" resolves to index 1 while "DAMAGE"
    /// resolves to index 0.
    /// </summary>
    public eDAMAGE_TYPE GetDamageTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eDAMAGE_TYPE.MAX; ++i)
        {
            if (m_strDamageType[i].Equals(strCompare) == true)
                return (eDAMAGE_TYPE)i;
        }

        return eDAMAGE_TYPE.MAX;
    }

    /// <summary>
    /// Uses eBULLET_MOVE_TYPE_MAX as both the loop bound and the fallback, instead of a member
    /// named MAX. "BOOMERANG" gives (eBulletMoveType)2.
    /// </summary>
    public eBulletMoveType GetBulletMoveTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eBulletMoveType.eBULLET_MOVE_TYPE_MAX; ++i)
        {
            if (m_strBulletMoveType[i].Equals(strCompare) == true)
                return (eBulletMoveType)i;
        }

        return eBulletMoveType.eBULLET_MOVE_TYPE_MAX;
    }

    /// <summary>
    /// "BOUNCE" and "BOUNCE2" are distinct whole strings, resolving to indexes 1 and 2.
    /// </summary>
    public eBulletHitType GetBulletHitTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eBulletHitType.MAX; ++i)
        {
            if (m_strBulletHitType[i].Equals(strCompare) == true)
                return (eBulletHitType)i;
        }

        return eBulletHitType.MAX;
    }

    /// <summary>
    /// "MAGICK" at index 1 of m_strAttackStat returns (eAttack_Stat)1.
    /// </summary>
    public eAttack_Stat GetAttackStatByString(string strCompare)
    {
        for (int i = 0; i < (int)eAttack_Stat.MAX; ++i)
        {
            if (m_strAttackStat[i].Equals(strCompare) == true)
                return (eAttack_Stat)i;
        }

        return eAttack_Stat.MAX;
    }

    /// <summary>
    /// Looks up a hero race by its position in m_strHeroRace, so "BEAST" returns
    /// (COMMON_Type.eHERORACE)2.
    /// </summary>
    public COMMON_Type.eHERORACE GetHeroRaceByString(string strCompare)
    {
        for (int i = 0; i < (int)COMMON_Type.eHERORACE.MAX; ++i)
        {
            if (m_strHeroRace[i].Equals(strCompare) == true)
                return (COMMON_Type.eHERORACE)i;
        }

        return COMMON_Type.eHERORACE.MAX;
    }

    /// <summary>
    /// "PRIEST" at index 3 of m_strCharType returns (eCharType)3.
    /// </summary>
    public eCharType GetCharTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eCharType.MAX; ++i)
        {
            if (m_strCharType[i].Equals(strCompare) == true)
                return (eCharType)i;
        }

        return eCharType.MAX;
    }

    /// <summary>
    /// Uses MAX_WEAPON_NUM as the loop bound and the miss value. "STAFF" at index 3 returns
    /// (eWEAPON_TYPE)3.
    /// </summary>
    public eWEAPON_TYPE GetWeaponTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eWEAPON_TYPE.MAX_WEAPON_NUM; ++i)
        {
            if (m_strWeaponType[i].Equals(strCompare) == true)
                return (eWEAPON_TYPE)i;
        }

        return eWEAPON_TYPE.MAX_WEAPON_NUM;
    }

    /// <summary>
    /// Uses eGuildBattleType_MAX as both the loop bound and the miss value. "GVG" returns
    /// (eGuildBattleType)1.
    /// </summary>
    public eGuildBattleType GetGuildBattleTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eGuildBattleType.eGuildBattleType_MAX; ++i)
        {
            if (m_strGuildBattleType[i].Equals(strCompare) == true)
                return (eGuildBattleType)i;
        }

        return eGuildBattleType.eGuildBattleType_MAX;
    }

    /// <summary>
    /// m_strOccupational has the same first five entries as m_strCharType, but the index is cast to
    /// eOccupational, so the two enums are parsed separately.
    /// </summary>
    public eOccupational GetOccupationalByString(string strCompare)
    {
        for (int i = 0; i < (int)eOccupational.MAX; ++i)
        {
            if (m_strOccupational[i].Equals(strCompare) == true)
                return (eOccupational)i;
        }

        return eOccupational.MAX;
    }

    /// <summary>
    /// "PERSONAL" returns (COMMON_Type.eHERO_RARITY)1.
    /// </summary>
    public COMMON_Type.eHERO_RARITY GetHeroRarityByString(string strCompare)
    {
        for (int i = 0; i < (int)COMMON_Type.eHERO_RARITY.MAX; ++i)
        {
            if (m_strHeroRarity[i].Equals(strCompare) == true)
                return (COMMON_Type.eHERO_RARITY)i;
        }

        return COMMON_Type.eHERO_RARITY.MAX;
    }

    /// <summary>
    /// Reads m_strHeroViewSize, which has no "MAX" entry. "MIDDLE" returns the value 1.
    /// </summary>
    public COMMON_Type.eHERO_VIEW_SIZE GetHeroViewSizeByString(string strCompare)
    {
        for (int i = 0; i < (int)COMMON_Type.eHERO_VIEW_SIZE.MAX; ++i)
        {
            if (m_strHeroViewSize[i].Equals(strCompare) == true)
                return (COMMON_Type.eHERO_VIEW_SIZE)i;
        }

        return COMMON_Type.eHERO_VIEW_SIZE.MAX;
    }

    /// <summary>
    /// Parses with Enum.TryParse, which is case-sensitive here. No range check follows, so whatever
    /// TryParse yields is returned as is, including numeric text. Null or unknown names return
    /// eCommonConstant_Max.
    /// </summary>
    public eCommonConstantType GetCommonConstantTypeByString(string strCompare)
    {
        eCommonConstantType eType;
        if (System.Enum.TryParse(strCompare, out eType))
            return eType;
        return eCommonConstantType.eCommonConstant_Max;
    }

    /// <summary>
    /// Compares with lowercased COMMON_Type.eCONTENTNOTICE member names, so the input must be
    /// lowercase to match.
    /// </summary>
    public COMMON_Type.eCONTENTNOTICE GetContentNoticeByString(string strCompare)
    {
        for (int i = 0; i < (int)COMMON_Type.eCONTENTNOTICE.MAX; ++i)
        {
            if (((COMMON_Type.eCONTENTNOTICE)i).ToString().ToLower().Equals(strCompare) == true)
                return (COMMON_Type.eCONTENTNOTICE)i;
        }

        return COMMON_Type.eCONTENTNOTICE.MAX;
    }

    /// <summary>
    /// Uses the same lowercased-name comparison for eHERO_DETAIL_STAT. Underscores survive ToLower,
    /// so a member named HP_REFILL is matched by "hp_refill".
    /// </summary>
    public eHERO_DETAIL_STAT GetHeroDetailStatByString(string strCompare)
    {
        for (int i = 0; i < (int)eHERO_DETAIL_STAT.MAX; ++i)
        {
            if (((eHERO_DETAIL_STAT)i).ToString().ToLower().Equals(strCompare) == true)
                return (eHERO_DETAIL_STAT)i;
        }

        return eHERO_DETAIL_STAT.MAX;
    }

    /// <summary>
    /// "EVENT" at index 2 of m_strEffectType returns (eEFFECT_TYPE)2.
    /// </summary>
    public eEFFECT_TYPE GetEffectTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eEFFECT_TYPE.MAX; ++i)
        {
            if (m_strEffectType[i].Equals(strCompare) == true)
                return (eEFFECT_TYPE)i;
        }

        return eEFFECT_TYPE.MAX;
    }

    /// <summary>
    /// "MIDDLE" resolves to index 5, distinct from "MIDDLELEFT" and "MIDDLERIGHT", because only
    /// whole strings match.
    /// </summary>
    public eEFFECT_POS GetEffectPosByString(string strCompare)
    {
        for (int i = 0; i < (int)eEFFECT_POS.MAX; ++i)
        {
            if (m_strEffectPos[i].Equals(strCompare) == true)
                return (eEFFECT_POS)i;
        }

        return eEFFECT_POS.MAX;
    }

    /// <summary>
    /// "EVERYDAY" at index 4 returns (COMMON_Type.eEVENT_REPEAT_WEEK_TYPE)4.
    /// </summary>
    public COMMON_Type.eEVENT_REPEAT_WEEK_TYPE GetEventRepeatWeekTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)COMMON_Type.eEVENT_REPEAT_WEEK_TYPE.MAX; ++i)
        {
            if (m_strEventRepeatWeekType[i].Equals(strCompare) == true)
                return (COMMON_Type.eEVENT_REPEAT_WEEK_TYPE)i;
        }

        return COMMON_Type.eEVENT_REPEAT_WEEK_TYPE.MAX;
    }

    /// <summary>
    /// Maps an event name text to COMMON_Type.eEVENT_REPEAT_WEEK_NAME by its index in
    /// m_strEventRepeatWeekName. The text must match the stored entry character for character.
    /// </summary>
    public COMMON_Type.eEVENT_REPEAT_WEEK_NAME GetEventRepeatWeekNameByString(string strCompare)
    {
        for (int i = 0; i < (int)COMMON_Type.eEVENT_REPEAT_WEEK_NAME.MAX; ++i)
        {
            if (m_strEventRepeatWeekName[i].Equals(strCompare) == true)
                return (COMMON_Type.eEVENT_REPEAT_WEEK_NAME)i;
        }

        return COMMON_Type.eEVENT_REPEAT_WEEK_NAME.MAX;
    }

    /// <summary>
    /// "STAGE1" and "STAGE1_CLEAR" are separate entries at indexes 0 and 13, and each is resolved
    /// only by an exact match.
    /// </summary>
    public eGUIDE_QUEST_TERM GetGuideQuestTermByString(string strCompare)
    {
        for (int i = 0; i < (int)eGUIDE_QUEST_TERM.MAX; ++i)
        {
            if (m_strGuideQuestTerm[i].Equals(strCompare) == true)
                return (eGUIDE_QUEST_TERM)i;
        }

        return eGUIDE_QUEST_TERM.MAX;
    }

    /// <summary>
    /// "MASTER" at index 2 is distinct from "GRAND_MASTER" at index 1, because Equals compares
    /// whole strings.
    /// </summary>
    public eGUILDWAR_GRADE GetGuildWarGradeByString(string strCompare)
    {
        for (int i = 0; i < (int)eGUILDWAR_GRADE.MAX; ++i)
        {
            if (m_strGuildWarGrade[i].Equals(strCompare) == true)
                return (eGUILDWAR_GRADE)i;
        }

        return eGUILDWAR_GRADE.MAX;
    }

    /// <summary>
    /// "HERO_LEVEL" at index 10 returns (COMMON_Type.eUNLOCK_CONDTION)10. "HEROLEVEL_LEVELUP_COUNT"
    /// is a separate entry.
    /// </summary>
    public COMMON_Type.eUNLOCK_CONDTION GetUnlockConditionByString(string strCompare)
    {
        for (int i = 0; i < (int)COMMON_Type.eUNLOCK_CONDTION.MAX; ++i)
        {
            if (m_strUnlockCondition[i].Equals(strCompare) == true)
                return (COMMON_Type.eUNLOCK_CONDTION)i;
        }

        return COMMON_Type.eUNLOCK_CONDTION.MAX;
    }

    /// <summary>
    /// Compares with eItem_Type member names in their own case, without lowercasing, so the text
    /// must equal a member name exactly.
    /// </summary>
    public eItem_Type GetItemTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eItem_Type.MAX; ++i)
        {
            if (((eItem_Type)i).ToString().Equals(strCompare) == true)
                return (eItem_Type)i;
        }

        return eItem_Type.MAX;
    }

    /// <summary>
    /// "RARE" returns (eItem_Rarity)1.
    /// </summary>
    public eItem_Rarity GetItemRarityByString(string strCompare)
    {
        for (int i = 0; i < (int)eItem_Rarity.MAX; ++i)
        {
            if (m_strItemRarity[i].Equals(strCompare) == true)
                return (eItem_Rarity)i;
        }

        return eItem_Rarity.MAX;
    }

    /// <summary>
    /// Compares exact member names like GetItemTypeByString. A miss returns
    /// default(eItemOption_Type), the enum's zero value, which is the same value a match on the
    /// zero member produces.
    /// </summary>
    public eItemOption_Type GetItemOptionTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eItemOption_Type.MAX; ++i)
        {
            if (((eItemOption_Type)i).ToString().Equals(strCompare) == true)
                return (eItemOption_Type)i;
        }

        return default(eItemOption_Type);
    }

    /// <summary>
    /// Compares with lowercased member names, so the input must be lowercase to match a
    /// COMMON_Type.eITEMPACK_GETTPYE member.
    /// </summary>
    public COMMON_Type.eITEMPACK_GETTPYE GetItemPackGetTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)COMMON_Type.eITEMPACK_GETTPYE.MAX; ++i)
        {
            if (((COMMON_Type.eITEMPACK_GETTPYE)i).ToString().ToLower().Equals(strCompare) == true)
                return (COMMON_Type.eITEMPACK_GETTPYE)i;
        }

        return COMMON_Type.eITEMPACK_GETTPYE.MAX;
    }

    /// <summary>
    /// Compares with lowercased eSTORE_TAP member names, so upper-case text returns MAX.
    /// </summary>
    public eSTORE_TAP GetStoreTapByString(string strCompare)
    {
        for (int i = 0; i < (int)eSTORE_TAP.MAX; ++i)
        {
            if (((eSTORE_TAP)i).ToString().ToLower().Equals(strCompare) == true)
                return (eSTORE_TAP)i;
        }

        return eSTORE_TAP.MAX;
    }

    /// <summary>
    /// "DONATION" at index 1 returns (eCLEARCONDITION)1.
    /// </summary>
    public eCLEARCONDITION GetClearConditionByString(string strCompare)
    {
        for (int i = 0; i < (int)eCLEARCONDITION.MAX; ++i)
        {
            if (m_strClearCondition[i].Equals(strCompare) == true)
                return (eCLEARCONDITION)i;
        }

        return eCLEARCONDITION.MAX;
    }

    /// <summary>
    /// The last entry before "MAX", "QUESTID_STAGE1CLEAR_STAGE2CLEAR_STAGE3CLEAR", is a single
    /// string and matches only in full.
    /// </summary>
    public Define.eNpcTalkCondition GetNpcTalkConditionByString(string strCompare)
    {
        for (int i = 0; i < (int)Define.eNpcTalkCondition.MAX; ++i)
        {
            if (m_strNpcTalkCondition[i].Equals(strCompare) == true)
                return (Define.eNpcTalkCondition)i;
        }

        return Define.eNpcTalkCondition.MAX;
    }
    /// <summary>
    /// "AGIT_STORE" at index 2 returns (Define.NPC_Building)2.
    /// </summary>
    public Define.NPC_Building GetNPCBuildingByString(string strCompare)
    {
        for (int i = 0; i < (int)Define.NPC_Building.MAX; ++i)
        {
            if (m_strNPCBuilding[i].Equals(strCompare) == true)
                return (Define.NPC_Building)i;
        }
        return Define.NPC_Building.MAX;
    }

    /// <summary>
    /// "TOUCH_NPC" at index 1 returns (Define.NPC_Building_Action)1.
    /// </summary>
    public Define.NPC_Building_Action GetNPCBuildingActionByString(string strCompare)
    {
        for (int i = 0; i < (int)Define.NPC_Building_Action.MAX; ++i)
        {
            if (m_strNPCBuildingAction[i].Equals(strCompare) == true)
                return (Define.NPC_Building_Action)i;
        }
        return Define.NPC_Building_Action.MAX;
    }

    /// <summary>
    /// Scans the long m_strContentsType array. "AGIT" at index 1 returns (Define.eContentsType)1.
    /// </summary>
    public Define.eContentsType GetContentsTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)Define.eContentsType.MAX; ++i)
        {
            if (m_strContentsType[i].Equals(strCompare) == true)
                return (Define.eContentsType)i;
        }

        return Define.eContentsType.MAX;
    }

    /// <summary>
    /// "OVER_TURN" at index 1 returns 1, while "OVER_TURN_RANDOM_OCCUR" is a separate entry at
    /// index 7.
    /// </summary>
    public PassiveConditionType GetPassiveConditionTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)PassiveConditionType.MAX; ++i)
        {
            if (m_strPassiveConditionType[i].Equals(strCompare) == true)
                return (PassiveConditionType)i;
        }

        return PassiveConditionType.MAX;
    }

    /// <summary>
    /// "HEAL" at index 2 returns (PassiveEffectType)2.
    /// </summary>
    public PassiveEffectType GetPassiveEffectTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)PassiveEffectType.MAX; ++i)
        {
            if (m_strPassiveEffectType[i].Equals(strCompare) == true)
                return (PassiveEffectType)i;
        }

        return PassiveEffectType.MAX;
    }

    /// <summary>
    /// A miss returns default(PassiveTargetType), the value 0, which is also what "TARGET" at index
    /// 0 produces. An unknown text therefore reads as the first target type.
    /// </summary>
    public PassiveTargetType GetPassiveTargetTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)PassiveTargetType.MAX; ++i)
        {
            if (m_strPassiveTargetType[i].Equals(strCompare) == true)
                return (PassiveTargetType)i;
        }

        return default(PassiveTargetType);
    }

    /// <summary>
    /// "OPEN_TEST" at index 2 returns (RaidMapOpenTestControl)2.
    /// </summary>
    public RaidMapOpenTestControl GetRaidMapOpenTestControlByString(string strCompare)
    {
        for (int i = 0; i < (int)RaidMapOpenTestControl.MAX; ++i)
        {
            if (m_strRaidMapOpenTestControl[i].Equals(strCompare) == true)
                return (RaidMapOpenTestControl)i;
        }

        return RaidMapOpenTestControl.MAX;
    }

    /// <summary>
    /// Parses with Enum.TryParse and ignores case, so "normal" and "NORMAL" both work when such a
    /// member exists. There is no bound check, so numeric text is returned as parsed.
    /// </summary>
    public COMMON_Type.eRUNETYPE GetRuneTypeByString(string strCompare)
    {
        COMMON_Type.eRUNETYPE eType;
        if (System.Enum.TryParse(strCompare, true, out eType))
            return eType;

        return COMMON_Type.eRUNETYPE.MAX;
    }

    /// <summary>
    /// Compares with lowercased COMMON_Type.eSummonerSkillCode member names, so the input must be
    /// lowercase. For example, "gold_10per_up_1" matches a member named GOLD_10PER_UP_1.
    /// </summary>
    public COMMON_Type.eSummonerSkillCode GetSummonerSkillCodeByString(string strCompare)
    {
        for (int i = 0; i < (int)COMMON_Type.eSummonerSkillCode.MAX; ++i)
        {
            if (((COMMON_Type.eSummonerSkillCode)i).ToString().ToLower().Equals(strCompare) == true)
                return (COMMON_Type.eSummonerSkillCode)i;
        }

        return COMMON_Type.eSummonerSkillCode.MAX;
    }

    /// <summary>
    /// "HERO_LEVEL_UP" at index 1 returns (COMMON_Type.eRUNEPAGE_CONDITION)1.
    /// </summary>
    public COMMON_Type.eRUNEPAGE_CONDITION GetRunePageConditionByString(string strCompare)
    {
        for (int i = 0; i < (int)COMMON_Type.eRUNEPAGE_CONDITION.MAX; ++i)
        {
            if (m_strRunePageCondition[i].Equals(strCompare) == true)
                return (COMMON_Type.eRUNEPAGE_CONDITION)i;
        }

        return COMMON_Type.eRUNEPAGE_CONDITION.MAX;
    }

    /// <summary>
    /// "PERIOD" returns (eATTENDANCE_REWARD)1.
    /// </summary>
    public eATTENDANCE_REWARD GetAttendanceRewardByString(string strCompare)
    {
        for (int i = 0; i < (int)eATTENDANCE_REWARD.MAX; ++i)
        {
            if (m_strAttendanceReward[i].Equals(strCompare) == true)
                return (eATTENDANCE_REWARD)i;
        }

        return eATTENDANCE_REWARD.MAX;
    }

    /// <summary>
    /// A miss returns eSKILL_INDEX.NONE rather than MAX. "SPECIAL_POWER1" at index 4 returns
    /// (eSKILL_INDEX)4.
    /// </summary>
    public eSKILL_INDEX GetSkillIndexTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eSKILL_INDEX.MAX; ++i)
        {
            if (m_strSkillIndex[i].Equals(strCompare) == true)
                return (eSKILL_INDEX)i;
        }

        return eSKILL_INDEX.NONE;
    }

    /// <summary>
    /// "HIGH" at index 2 returns (eITEM_RANK_TYPE)2.
    /// </summary>
    public eITEM_RANK_TYPE GetItemRankTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eITEM_RANK_TYPE.MAX; ++i)
        {
            if (m_strItemRankType[i].Equals(strCompare) == true)
                return (eITEM_RANK_TYPE)i;
        }

        return eITEM_RANK_TYPE.MAX;
    }

    /// <summary>
    /// "GOLD_COIN" returns (eSTORE_BUY_TYPE)1.
    /// </summary>
    public eSTORE_BUY_TYPE GetStoreBuyTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eSTORE_BUY_TYPE.MAX; ++i)
        {
            if (m_strStoreBuyType[i].Equals(strCompare) == true)
                return (eSTORE_BUY_TYPE)i;
        }

        return eSTORE_BUY_TYPE.MAX;
    }

    /// <summary>
    /// "IMG" returns (eHELP_TYPE)1.
    /// </summary>
    public eHELP_TYPE GetHelpTypeByString(string strCompare)
    {
        for (int i = 0; i < (int)eHELP_TYPE.MAX; ++i)
        {
            if (m_strHelpType[i].Equals(strCompare) == true)
                return (eHELP_TYPE)i;
        }

        return eHELP_TYPE.MAX;
    }

    /// <summary>
    /// Lacks "ByString" in its name but works like the other array scans. "CAMPAIGN" returns
    /// (ePOPUP_VIEW_LOCATION)1.
    /// </summary>
    public ePOPUP_VIEW_LOCATION GetPopupViewLocation(string strCompare)
    {
        for (int i = 0; i < (int)ePOPUP_VIEW_LOCATION.MAX; ++i)
        {
            if (m_strPopupViewLocation[i].Equals(strCompare))
                return (ePOPUP_VIEW_LOCATION)i;
        }

        return ePOPUP_VIEW_LOCATION.MAX;
    }

    /// <summary>
    /// "WORLD_BOSS" at index 3 returns (ePOPUP_TYPE)3.
    /// </summary>
    public ePOPUP_TYPE GetPopupType(string strCompare)
    {
        for(int i = 0; i < (int)ePOPUP_TYPE.MAX; ++i)
        {
            if (m_strPopupType[i].Equals(strCompare))
                return (ePOPUP_TYPE)i;
        }

        return ePOPUP_TYPE.MAX ;
    }

    /// <summary>
    /// "UI" returns (CastingEffectPos)1, and text other than "MAP" or "UI" returns MAX.
    /// </summary>
    public CastingEffectPos GetCastingEffectPosType(string strCompare)
    {
        for(int i=0;i<(int)CastingEffectPos.MAX;++i)
        {
            if(m_strCastingEffectPosType[i].Equals(strCompare))
            {
                return (CastingEffectPos)i;
            }
        }

        return CastingEffectPos.MAX;
    }
    /// <summary>
    /// "KEY" returns (eDT_StageType)1, and unmatched text returns MAX.
    /// </summary>
    public eDT_StageType GetDTStageType(string strCompare)
    {
        for (int i = 0; i < (int)eDT_StageType.MAX; ++i)
        {
            if (m_strDTStageType[i].Equals(strCompare))
            {
                return (eDT_StageType)i;
            }
        }

        return eDT_StageType.MAX;
    }

}
