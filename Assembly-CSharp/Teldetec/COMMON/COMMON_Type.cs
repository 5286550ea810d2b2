/*
 * Only the server-time pair is state. SetControlServerTimeTicks stores a server tick count
 * together with the engine's real time, and GetCorrectTimeTicks, GetCorrectTime and
 * GetCorrectTimeSec run that count forward, using the local clock until it is set. Everything else
 * is pure: bit-mask helpers, room-kind tests built on IsBattleSingle and IsBattlePVP, packed-value
 * and damage arithmetic, and offsets into eAGIT_WORK_TYPE. Those offsets rely on that enum listing
 * its entries in the order of the small enums here.
 */
using System;
using UnityEngine;

namespace Teldetec.COMMON
{
    /// <summary>
    /// Rules shared by client and server: server-corrected time, attribute bits, battle room kinds,
    /// skill and damage formulas, the agit work slots, and the small enums the screens index with.
    /// </summary>
    public static partial class COMMON_Type
    {
        public delegate void OnCloseCallback();

        // ---- enums ---------------------------------------------------------------------------------
        public enum AGIT_WORK_Type : byte { NONE = 0, BUILDING = 0, RESEARCH = 1, MAKE_SKILL = 2, ITEM_MAKE = 3, STRATEGY = 4, ARRAY_MAX = (byte)eAGIT_WORK_TYPE.MAX }    // one work slot per eAGIT_WORK_TYPE, as the agit packets send them
        /// <summary>
        /// GOVERNMENT starts at 1. GetAgitWorkTypeByBuildingType subtracts 1, so GOVERNMENT maps to
        /// UPGRADE_GOVERNMENT and CRYSTAL (7) to six entries after it; ARRAY_MAX is 8.
        /// </summary>
        public enum BUILDING_Type : byte { NONE = 0, GOVERNMENT, FORGE, ACADEMY, BARRACKS, WOOD, IRON, CRYSTAL, ARRAY_MAX }
        /// <summary>
        /// Two research slots per building, numbered 0 and 1; GetAgitWorkTypeByResearchType steps
        /// by 2 per building and adds this value.
        /// </summary>
        public enum BUILDING_RESEARCH_Type : byte { NONE = 0, RESEARCH_1 = 0, RESEARCH_2 = 1, ARRAY_MAX = 2 }
        /// <summary>
        /// HELMET is 1 and WEAPON_STAFF is 10. GetAgitWorkTypeByMakeSkillType subtracts 1, so
        /// HELMET lands on MAKE_SKILL_MAKE_HELMET.
        /// </summary>
        public enum MAKESKILL_Type : byte { NONE = 0, HELMET, ARMOR, GLOVE, BOOTS, ACCESSORY, WEAPON_SWORD, WEAPON_SPEAR, WEAPON_AXE, WEAPON_BOW, WEAPON_STAFF, ARRAY_MAX }
        /// <summary>
        /// Five item-making slots. GetAgitWorkTypeBySlotIndex takes a 0-based slot, so slot 4 is
        /// ITEM_MAKE_1 + 4.
        /// </summary>
        public enum ITEM_MAKE : byte { NONE = 0, ARRAY_MAX = 5 }
        /// <summary>
        /// Eight strategy options; AGIT_STRATEGY_OPTION_MAX in COMMON_CONSTANT is this ARRAY_MAX.
        /// </summary>
        public enum STRATEGY_Type : byte { NONE = 0, ARRAY_MAX = 8 }
        public enum DB_AGIT_CNT { AGIT_INVENTORY_MAX = 100 }
        public enum SUPPORT { MAX_SUPPORT_CNT = 5 }
        /// <summary>
        /// Me and My are the same value 1, as are several aliases below, so a switch can't use both
        /// as separate case labels.
        /// </summary>
        public enum RankType { All = 0, Me = 1, My = 1, DAY_RAID = 2, MAX = 3 }
        public enum eRANK_TYPE { NONE = 0, ALL, ME, MAX }

        /// <summary>
        /// Several slot layouts share one number space. LEADER, Four_Leader, Seven_Leader,
        /// ThirdFourthFifth_Leader and others are all 0, so a slot value only has meaning once you
        /// know which layout it came from. TEAMEDIT_SCENARIO_RIVAL_END (9) is the bound IsMyChar
        /// uses in single battles.
        /// </summary>
        public enum eEditSlot
        {
            LEADER = 0, SLOT0, SLOT1, SLOT2, SLOT3, SLOT4, SLOT5,
            Four_Leader = 0, Four_Partner, Four_Suporter1, Four_Suporter2, Four_Max,
            Seven_Leader = 0, Seven_1st, Seven_2nd, Seven_3rd, Seven_4th, Seven_5th, Seven_6th, Seven_Max,
            ThirdFourthFifth_Leader = 0, ThirdFourthFifth_Third, ThirdFourthFifth_Fourth, ThirdFourthFifth_Max,
            EDITSLOT_SOLDIER_ALL = 0, EDITSLOT_SOLDIER_JMC, EDITSLOT_SOLDIER_TWO,
            TEAMEDIT_SCENARIO_PLAYER_START = 0, TEAMEDIT_COMMON_PLAYER_END = 4, TEAMEDIT_FULL3_PLAYER_END = 2,
            TEAMEDIT_SCENARIO_RIVAL_END = 9, TEAMEDIT_COMMON_RIVAL_END = 9,
        }

        public enum eABUSESEARCHTYPE { NONE = 0, MOVE_DISTANCE, ATTACK_DISTANCE, SKILL_DISTANCE, MAX }
        /// <summary>
        /// Three values, not two: a check for == TRUE_ does not match GREAT_SUCCESS_ (2).
        /// </summary>
        public enum eBOOL_TYPE : byte { FALSE_ = 0, TRUE_ = 1, GREAT_SUCCESS_ = 2 }
        public enum eCONTENTNOTICE { NONE = 0, CN_NONE = 0, CN_CAMP, CN_RAID, MAGICBOX, MAX, eCONTENTNOTICE_MAX = MAX }
        public enum eCONTENTNOTICESTATE { CNS_NONE = 0, CNS_SHOW, NOT_COMPLETE = CNS_SHOW, COMPLETE, eCONTENTNOTICENSTATE_NOT_CHECK, eCONTENTNOTICESTATE_CHECK, MAX, eCONTENTNOTICENSTATE_MAX = MAX }
        public enum eEVENT_REPEAT_WEEK_NAME { BATTLE_RANKING = 0, GUILD_RANK, ePVP_AI_SEASON_ID, MAX }
        public enum eEVENT_REPEAT_WEEK_TYPE { NONE = 0, MAX }
        public enum eFONT_COLOR
        {
            BASIC = 0, WHITE, WHITE_FADED, Grey, RED, GREEN, ORANGE, GOLD, AP, BW, CM, LIMT, NUM,
            eFONT_COLOR_BLUE, eFONT_COLOR_ITEM_AWAKE_STATE_BEFORE, eFONT_COLOR_ITEM_AWAKE_STATE_AFTER,
            ePC_BATTLE_GET, ePC_BATTLE_WARNING, ePC_CBT0023, MAX
        }
        public enum eGUILDBATTLETYPE { eGBT_NONE = 0, eGBT_PVP, eGBT_WITHDRAGON, MAX }
        public enum eGUILD_MEMBER_CLASS
        {
            ENUM_GUILD_MEMBER_CLASS_GUILD_JUNIOR = 0, ENUM_GUILD_MEMBER_CLASS_GUILD_SENIOR, ENUM_GUILD_MEMBER_CLASS_GUILD_JOB,
            ENUM_GUILD_MEMBER_CLASS_GUILD_VICE_MASTER, ENUM_GUILD_MEMBER_CLASS_GUILD_MASTER,
        }
        public enum eGUILD_MEMBER_GRADE { eGUILD_MEMBER_GRADE_NORMAL = 1, eGUILD_MEMBER_GRADE_SUBMASTER, eGUILD_MEMBER_GRADE_MASTER }
        public enum eHEROCLASS { HEROCLASS_EMPTY = 0, Hero = 0, Troop, MAX }
        public enum eHEROEQUIPITEM_CHECKSTATE { NONE = 0, Normal = 0, EMPTY, NONE_HAVE_EQUIP, IS_EQUIP_ITEM, NOT_ENOUGH_LEVEL, Level = NOT_ENOUGH_LEVEL, Hero }
        public enum eHERORACE { PANDRA = 0, BARASHA, ANKIRAS, LEGEND, OTHERS, MAX }
        public enum eHEROSUBDATA_USECONTENTS { NONE = 0, MAX }
        /// <summary>Why a hero can't be unlocked yet (each has its notify text).</summary>
        public enum eHEROUNLOCKRESULT
        {
            eHEROUNLOCKRESULT_SUCCESS = 0,
            eHEROUNLOCKRESULT_LIMITLEVEL,
            eHEROUNLOCKRESULT_NOHAVEHERO,
            eHEROUNLOCKRESULT_NOHAVECHAR,
            eHEROUNLOCKRESULT_NOHAVECHARMINLEVEL,
            eHEROUNLOCKRESULT_NOHAVECHARMAXLEVEL,
            eHEROUNLOCKRESULT_NOHAVECHARPLUS,
            eHEROUNLOCKRESULT_NOHAVECHARGRADE,
            eHEROUNLOCKRESULT_NOHAVEHEROMINLEVEL,
            eHEROUNLOCKRESULT_NOHAVEHEROMAXLEVEL,
            eHEROUNLOCKRESULT_NOHAVEHEROPLUS,
            HEROUNLOCK_DENY_NOTUNLOCK,
            MAX
        }
        /// <summary>
        /// The aliases after MAX take the values they name, so MAX stays 5 and a loop up to MAX
        /// covers NORMAL through LEGEND once. EPIC alone has three other names.
        /// </summary>
        public enum eHERO_RARITY
        {
            NORMAL = 0, RARE, EPIC, UNIQUE, LEGEND, MAX,
            HERO_RARITY_N = NORMAL, HERO_RARITY_R = RARE, HERO_RARITY_SR = EPIC,
            eHERO_RARITY_ULTRA_RARE = EPIC, ePURPLE = EPIC, eYELLOW = LEGEND,
        }
        public enum eHERO_VIEW_SIZE { SMALL = 0, NORMAL, BIG, MAX }
        public enum eITEMPACK_GETTPYE
        {
            NONE = 0, RANDOM, ONE_RANDOM_ITEM, LOTTERY, WHEEL, MAIL,
            eITEMPACK_ADDITEM, eITEMPACK_BOX, eITEMPACK_POLYMORPHING, MAX
        }
        public enum eITEM_RANKING { NORMAL_ = 0, RARE_, EPIC_, UNIQUE_, LEGEND_ }
        public enum eMILITIARESULT { OK = 0, CHAR_CAMPSET_FAIL_NUM, MAX }
        public enum eOPTION_KEEP_SLOT { SLOT_01 = 0, SLOT_02, SLOT_03, MAX }
        public enum ePVP_KD_NOTIFY
        {
            NONE = 0, KILL_MYPLAYER, KILL_OTHERSPLAYER, KILL_OTHERSPLAYERMAINHERO, KILL_OTHERSPLAYERSUPPORT,
            KILL_OTHERSPLAYERSUMMONER, KILL_MYPET, KILL_OTHERSPET, SELF_DIE, SYNC_SUICIDE, STAGE_TIMEOUT, MAX
        }
        public enum ePingResponseType { NONE = 0, REQUEST, WAIT_RESPONSE, eRecv, E_PING_HIGH }
        public enum eRUNEPAGE_CONDITION { USER_LEVEL = 0, MAX }
        public enum eRUNERESULT
        {
            OK = 0, FAIL, INSUF_MONEY, INSUF_CASH, NOT_ENOUGH_HEARTS, NOT_ENOUGH_ITEM, NOT_EXIST_ITEM, NOT_ENOUGH_EMPTYSPACE,
            EXCESSIONS_INVEN, DIFFERENT_RUNE_SLOT, DIFFERENT_RUNE_TYPE, WRONG_RUNE_SLOT, WRONG_PACKET_DATA, DEFENSE_GT_HP,
        }
        /// <summary>
        /// RUNETYPE_NULL is -1, so check for it before using a rune type as an array index. The
        /// four real types are 0 to 3, and Max, COUNT and MAX are all 4; UTILITY is another name
        /// for RUNETYPE_HP.
        /// </summary>
        public enum eRUNETYPE
        {
            RUNETYPE_NULL = -1, RUNETYPE_ATTACK = 0, RUNETYPE_DEFENCE, RUNETYPE_HP, RUNETYPE_SPECIAL, Max,
            eRUNETYPE_NONE = RUNETYPE_NULL, ATTACK = RUNETYPE_ATTACK, DEFENSE = RUNETYPE_DEFENCE, UTILITY = RUNETYPE_HP, SPECIAL = RUNETYPE_SPECIAL,
            COUNT = Max, MAX = Max,
        }
        public enum eRuneManageState
        {
            EQUIP = 0, COMPOSE, EVOLUTION, MAX,
            RuneManageState_All = EQUIP, RuneManageState_Upgrade = COMPOSE, RuneManageState_Evolution = EVOLUTION,
        }
        public enum eSmithyItemType
        {
            UPGRADE = 0, EVOLUTION, AWAKE, OPTION, OPTION_CHANGE = OPTION, SET, DISMANTLE,
            eItemDismantle = DISMANTLE, eItemWeaponChange, eItemWeaponLevelUp,
        }
        public enum eSummonerSkillCode
        {
            ATTACK = 0, DEFENCE, MOVESPEED, GET_HP, GET_MP, CALL_TIME, ACQUIRED_GOLD, ACQUIRED_TREASURE, TROLL_TREASURE,
            OFFENCE_SKILL, OPEN_DOORCHECK, CTRL_SHIELD, CTRL_ARCHER, CTRL_WIZARD, CTRL_PRIEST, CTRL_MONSTER, COUNT, MAX = COUNT,
        }
        public enum eSummonerSkillGroup { NONE = 0, MAX }
        /// <summary>What a hero unlock condition (hero_unlock_condition) asks for; the value is the number of its text in "unlock_condition".</summary>
        public enum eUNLOCK_CONDTION
        {
            NONE = 0, DEFAULT = 0,
            UNLOCK_HERO_CONDITION_HAVECHARACTER = 1, CHAR_HAVE = 1,
            UNLOCK_HERO_CONDITION_HAVECHARLEVEL = 2, CHAR_HAVE_LEVEL = 2,
            UNLOCK_HERO_CONDITION_HAVECHARENCHANT = 3, CHAR_HAVE_ENCHANT = 3,
            UNLOCK_HERO_CONDITION_HAVECHARLEVELENCHANT = 4, CHAR_HAVE_LEVEL_ENCHANT = 4,
            UNLOCK_HERO_CONDITION_HAVEHEROGRADE = 5, GRADE_HAVE = 5,
            UNLOCK_HERO_CONDITION_HAVEHEROLEVEL = 6, GRADE_HAVE_LEVEL = 6,
            UNLOCK_HERO_CONDITION_HAVEHEROENCHANT = 7, GRADE_HAVE_ENCHANT = 7,
            UNLOCK_HERO_CONDITION_HAVEHEROLEVELENCHANT = 8, GRADE_HAVE_LEVEL_ENCHANT = 8,
            UNLOCK_HERO_CONDITION_HAVEALLHEROLEVEL = 9, LEVEL_HAVE = 9,
            UNLOCK_HERO_CONDITION_HAVEALLHEROENCHANTLEVEL = 10, LEVEL_HAVE_ENCHANT = 10,
            UNLOCK_HERO_CONDITION_HAVEALLHEROENCHANT = 11, ENCHANT_HAVE = 11,
            UNLOCK_HERO_CONDITION_LEVEL = 12, LEADER_LEVEL = 12,
            UNLOCK_HERO_CONDITION_HEROSTARTLEVEL = 13, CHAR = 13,
            UNLOCK_HERO_CONDITION_HEROSTARTDIFF = 14, CHAR_AND_LEVEL = 14,
            UNLOCK_HERO_CONDITION_HEROSTARTMAP = 15,
            UNLOCK_HERO_CONDITION_HEROSTARTFLOOR = 16,
            UNLOCK_HERO_CONDITION_MAXDIFFICULTY = 17, BATTLE_DIFFICULT = 17,
            UNLOCK_HERO_CONDITION_CURDIFFICULTY = 18, BATTLE_DIFFICULT_MAPNUM = 18,
            UNLOCK_HERO_CONDITION_MAXFLOORBYCHAPTER = 19, BATTLE_DIFFICULT_MAP_FLOOR = 19,
            UNLOCK_NEEDTUTORIAL = 20, DAILY_REGULAR_QUEST_CLEAR = 20,
            MAX,
            /// <summary>
            /// The numbered aliases restart at 1, so each eConditionNN equals NN (eCondition07 is
            /// 7, the same as GRADE_HAVE_ENCHANT). None of them changes MAX, which is 21.
            /// </summary>
            eCondition01 = 1, eCondition02, eCondition03, eCondition04, eCondition05, eCondition06, eCondition07, eCondition08,
            eCondition09, eCondition10, eCondition11, eCondition12, eCondition13, eCondition14, eCondition15, eCondition16,
            eCondition17, eCondition18, eCondition19, eCondition20,
        }
        public enum eUSERSUBDATA_USECONTENTS { eUSERSUBDATA_NONE = 0, eUSERSUBDATA_USECONTENTS_RUNEPAGE, eUSERSUBDATA_USECONTENTS_RUNESUMMONERATB, MAX }
        /// <summary>
        /// NONE is -1 and the four positions are 0 to 3, with MAX 4. MAX works as an array length,
        /// but NONE must be checked before indexing.
        /// </summary>
        public enum eUser_EquipItem_Pos { NONE = -1, POS_0 = 0, POS_1, POS_2, POS_3, MAX }

        // ---- values --------------------------------------------------------------------------------
        public static readonly Color COLOR_TAP_NOSELECT = new Color(0.5f, 0.5f, 0.5f, 1f);
        /// <summary>
        /// A single bit (value 2) of an item's state attributes; test it with IsAtb, and set or
        /// clear it with SetAtb and DelAtb.
        /// </summary>
        public const long ITEM_STATEATB_SELL = 0x02;

        // ---- time, corrected by the server's clock -------------------------------------------------
        // The server's clock as the log in gave it, run on by the engine's real time since then.
        private static long s_i64ServerTicks;
        private static float s_fServerTicksRealtime;

        /// <summary>
        /// Calling again rebases the clock: the server count and the realtime stamp are replaced
        /// together, so the time run on from the earlier value is dropped.
        /// </summary>
        public static void SetControlServerTimeTicks(long i64ServerTicks)
        {
            s_i64ServerTicks = i64ServerTicks;
            s_fServerTicksRealtime = UnityEngine.Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Local device clock with no server correction, unlike GetCorrectTimeTicks.
        /// </summary>
        public static long GetNowTimeTicks()
        {
            return DateTime.Now.Ticks;
        }

        public static long GetCorrectTimeTicks()
        {
            // Zero means SetControlServerTimeTicks hasn't stored a value yet, so the local clock
            // stands in.
            if (s_i64ServerTicks == 0)
                return DateTime.Now.Ticks;
            // Elapsed real seconds are scaled by TicksPerSecond (10,000,000). If server ticks T
            // were set at realtime 10.0, a call at realtime 12.5 returns T + 25,000,000.
            return s_i64ServerTicks + (long)((UnityEngine.Time.realtimeSinceStartup - s_fServerTicksRealtime) * TimeSpan.TicksPerSecond);
        }

        public static DateTime GetCorrectTime()
        {
            // new DateTime(long) has DateTimeKind.Unspecified, so the result is marked as neither
            // local nor UTC.
            return new DateTime(GetCorrectTimeTicks());
        }

        public static long GetCorrectTimeSec()
        {
            // Whole seconds counted from DateTime's tick zero, not Unix time; integer division
            // drops the fraction of a second.
            return GetCorrectTimeTicks() / TimeSpan.TicksPerSecond;
        }

        public static DateTime GetDateTimeByTicks(long i64Ticks)
        {
            return new DateTime(i64Ticks);
        }

        public static DateTime GetDateTimeBySeconds(double seconds)
        {
            // Reverses GetCorrectTimeSec: seconds times 10,000,000 ticks, with any fraction of a
            // tick cut off by the long cast.
            return new DateTime((long)(seconds * TimeSpan.TicksPerSecond));
        }

        public static long GetMinuteByTicks(long i64Ticks)
        {
            // A minute is 600,000,000 ticks, and the division truncates toward zero.
            return i64Ticks / TimeSpan.TicksPerMinute;
        }

        public static bool IsSameDay(DateTime dateTime, long i64Ticks)
        {
            // Only the calendar dates are compared; the time of day and DateTimeKind are ignored.
            return dateTime.Date == new DateTime(i64Ticks).Date;
        }

        // ---- strings and attribute bits -------------------------------------------------------------
        public static void InItChar(ref char[] str)
        {
            // Zeroes every char in place and keeps the array's length; a null array is left as it
            // is.
            if (str != null)
                Array.Clear(str, 0, str.Length);
        }

        public static void CharChar(char[] src, ref char[] dest)
        {
            TKMarshal.CharChar(src, ref dest);
        }

        public static bool IsAtb(long i64Atb, long i64Check)
        {
            // True when any bit of the mask is set: 0x06 checked against 0x02 gives true, and a
            // two-bit mask 0x03 is true if either bit is set.
            return (i64Atb & i64Check) != 0;
        }

        public static int SetAtb(int i32Atb, int i32Add)
        {
            return i32Atb | i32Add;
        }

        public static long SetAtb(long i64Atb, long i64Add)
        {
            return i64Atb | i64Add;
        }

        public static int DelAtb(int i32Atb, int i32Del)
        {
            // Clears the given bits and keeps the rest: 0x07 with 0x02 gives 0x05.
            return i32Atb & ~i32Del;
        }

        public static long DelAtb(long i64Atb, long i64Del)
        {
            return i64Atb & ~i64Del;
        }

        public static string GetFontColor(eFONT_COLOR eColor)
        {
            // Returns an NGUI colour tag to put before label text. Several members share a colour,
            // and any member without a case, such as BASIC or AP, gets white.
            switch (eColor)
            {
                case eFONT_COLOR.WHITE: return "[ffffff]";
                case eFONT_COLOR.WHITE_FADED: return "[c8c8c8]";
                case eFONT_COLOR.Grey: return "[808080]";
                case eFONT_COLOR.RED:
                case eFONT_COLOR.eFONT_COLOR_ITEM_AWAKE_STATE_BEFORE:
                case eFONT_COLOR.ePC_BATTLE_WARNING: return "[ff3c3c]";
                case eFONT_COLOR.GREEN:
                case eFONT_COLOR.eFONT_COLOR_ITEM_AWAKE_STATE_AFTER:
                case eFONT_COLOR.ePC_BATTLE_GET: return "[64ff64]";
                case eFONT_COLOR.ORANGE: return "[ff9b28]";
                case eFONT_COLOR.GOLD: return "[ffd700]";
                case eFONT_COLOR.eFONT_COLOR_BLUE: return "[50b4ff]";
                default: return "[ffffff]";
            }
        }

        public static int GetHpPercent(double fillAmount)
        {
            // Rounds up, so any fill above zero shows at least 1: 0.001 gives 0.1, which rounds up
            // to 1.
            return (int)Math.Ceiling(fillAmount * 100.0);
        }

        // ---- battle room kinds ---------------------------------------------------------------------
        public static bool IsBattleSingle(eBattleRoomType eType)
        {
            // Exactly these seven room kinds are single. NONE and every other kind are not, which
            // makes IsBattleMulti true for all kinds except these and NONE.
            return eType == eBattleRoomType.eBattleRoomType_PVE || eType == eBattleRoomType.eBattleRoomType_TUTORIAL
                || eType == eBattleRoomType.eBattleRoomType_DEFENSE || eType == eBattleRoomType.eBattleRoomType_MAZE
                || eType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE || eType == eBattleRoomType.eBattleRoomType_PRE_PLAY
                || eType == eBattleRoomType.eBattleRoomType_DUMMY;
        }

        public static bool IsBattleMulti(eBattleRoomType eType)
        {
            // NONE is excluded here as well, so a NONE room is neither single nor multi.
            return !IsBattleSingle(eType) && eType != eBattleRoomType.eBattleRoomType_NONE;
        }

        public static bool IsBattlePVP(eBattleRoomType eType)
        {
            // Guild kinds are included through IsBattleGuildPVP, so a kind added there becomes PVP
            // too.
            return eType == eBattleRoomType.eBattleRoomType_PVP || eType == eBattleRoomType.eBattleRoomType_PVP_3VS3
                || eType == eBattleRoomType.eBattleRoomType_PVP_PRACTICE || IsBattleGuildPVP(eType);
        }

        public static bool IsBattleGuildPVP(eBattleRoomType eType)
        {
            return eType == eBattleRoomType.eBattleRoomType_PVP_GUILD || eType == eBattleRoomType.eBattleRoomType_PVP_GUILD_3VS3
                || eType == eBattleRoomType.eBattleRoomType_GUILDWAR || eType == eBattleRoomType.eBattleRoomType_GUILDWAR_OtherUser;
        }

        public static bool IsBattlePVE(eBattleRoomType eType)
        {
            // Everything that is neither PVP nor NONE counts as PVE, so a raid is both PVE and
            // multi.
            return !IsBattlePVP(eType) && eType != eBattleRoomType.eBattleRoomType_NONE;
        }

        public static bool IsBattletypeScenario(eBattleRoomType eType)
        {
            return eType == eBattleRoomType.eBattleRoomType_PVE || eType == eBattleRoomType.eBattleRoomType_TUTORIAL;
        }

        public static bool IsBattleTypeDepravityTemple(eBattleRoomType eType)
        {
            return eType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE;
        }

        public static eBattleStateType GetBattleStateType(eBattleRoomType eType)
        {
            switch (eType)
            {
                case eBattleRoomType.eBattleRoomType_RAID: return eBattleStateType.eBattleStateType_RaidBattle;
                case eBattleRoomType.eBattleRoomType_DEFENSE: return eBattleStateType.eBattleStateType_DefenseBattle;
                case eBattleRoomType.eBattleRoomType_MAZE: return eBattleStateType.eBattleStateType_MazeBattle;
                case eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE: return eBattleStateType.eBattleStateType_DepravityTemple;
            }
            // Guild PVP is tested before plain PVP because IsBattlePVP is also true for guild
            // kinds; swapping the two tests would send guild rooms to PvPBattle.
            if (IsBattleGuildPVP(eType))
                return eBattleStateType.eBattleStateType_GuildPVPBattle;
            if (IsBattlePVP(eType))
                return eBattleStateType.eBattleStateType_PvPBattle;
            // Everything left, including NONE, PVE and the tutorial, gets the single battle state.
            return eBattleStateType.eBattleStateType_SingleBattle;
        }

        /// <summary>In a single battle every actor of the slot range of the player is his; else only his own user id.</summary>
        public static bool IsMyChar(long i64MyUserID, long i64ActorUserID, eBattleRoomType eType, int i32BattleSlot)
        {
            // In a single battle the user id must match and the slot must also be below
            // TEAMEDIT_SCENARIO_RIVAL_END (9), so my actor in slot 9 counts as not mine. In other
            // rooms the slot is ignored.
            if (IsBattleSingle(eType))
                return i64ActorUserID == i64MyUserID && i32BattleSlot < (int)eEditSlot.TEAMEDIT_SCENARIO_RIVAL_END;
            return i64ActorUserID == i64MyUserID;
        }

        /// <summary>Hard mode maps are the 900s, as the hard world raid's (900, UILobbyChallenge); the normal world raids
        /// (the 300s) and the tutorial, defense and maze maps (10000 on) are not.</summary>
        public static bool IsHardMode(int i32BattleMapID)
        {
            // Half-open range: 900 and 999 are hard, 1000 is not.
            return i32BattleMapID >= 900 && i32BattleMapID < 1000;
        }

        public static int ConvertPVPCharKind_Player(int i32Kind)
        {
            // Keeps the last four digits: 10123 gives 123. C#'s remainder keeps the sign of a
            // negative kind.
            return i32Kind % 10000;
        }

        public static eONEDAY_BATTLE_TYPE GetGuildOneDayBattleTypeByMapID(eGuildBattleType eType)
        {
            switch (eType)
            {
                case eGuildBattleType.PVP: return eONEDAY_BATTLE_TYPE.eGUILD_PVP;
                case eGuildBattleType.CONQUER: return eONEDAY_BATTLE_TYPE.eGUILD_CONQUER;
                case eGuildBattleType.RAID: return eONEDAY_BATTLE_TYPE.eGUILD_RAID;
            }
            // Any other eGuildBattleType gives eNONE.
            return eONEDAY_BATTLE_TYPE.eNONE;
        }

        public static long GetOneDayRewardByIndex(byte byIndex)
        {
            if (byIndex == 0)
                return 0;
            // Index n selects bit n - 1: index 1 gives 1 and index 3 gives 4, while index 0 above
            // gives no bit.
            return 1L << (byIndex - 1);
        }

        public static int GetPvpKDNotifyIndex(int i32KillCount)
        {
            // The count is used as the index unchanged, and the enum overload below passes the
            // member's value the same way.
            return i32KillCount;
        }

        public static int GetPvpKDNotifyIndex(ePVP_KD_NOTIFY eNotify)
        {
            return GetPvpKDNotifyIndex((int)eNotify);
        }

        // ---- depravity temple area/stage index ---------------------------------------------------------
        // the slot of a stage in the temple's boss list (NewDepravityTempleManager.MAX_DT_BOSSINFO: 10 areas of 10 stages)
        public static int GET_DT_AREA_STAGE_INDEX(int i32Area, int i32Stage)
        {
            // Area and stage are 1-based and the result is 0-based: area 1 stage 1 gives 0, and
            // area 2 stage 3 gives 12. A stage outside 1 to 10 spills into a neighbouring area's
            // slots.
            return (i32Area - 1) * 10 + i32Stage - 1;
        }

        public static int GET_DT_BONUSS_AREA_STAGE_INDEX(int i32Area, int i32Stage)
        {
            // Bonus slots sit 10000 above the ordinary ones, so area 1 stage 1 gives 10000.
            return 10000 + GET_DT_AREA_STAGE_INDEX(i32Area, i32Stage);
        }

        // ---- skills and damage ---------------------------------------------------------------------
        /// <summary>Skill levels are packed one byte a skill into one 64-bit value.</summary>
        public static int GetSkillLevelByUnion(long i64SkillLevel, int i32Index)
        {
            // Eight byte-wide slots fit in 64 bits, so any index outside 0 to 7 reads as level 0.
            if (i32Index < 0 || i32Index > 7)
                return 0;
            // Index 0 is the lowest byte: 0x0302 at index 1 gives 3.
            return (int)((i64SkillLevel >> (i32Index * 8)) & 0xFF);
        }

        public static float GetSkillDamage_P_atk(double attack, double buffAttack, double skillLevel, double damageRate, double incDamageRate)
        {
            // The level is clamped to at least 1, so level 0 or below gets the base rate and no
            // negative step.
            double level = Math.Max(1.0, skillLevel);
            // The damage is (attack + buff) times (rate + incRate * (level - 1)). With 100 + 20,
            // rate 1.5, increment 0.1 and level 3, that is 120 * 1.7 = 204.
            return (float)((attack + buffAttack) * (damageRate + incDamageRate * (level - 1.0)));
        }

        public static float GetComboPhyCritical(double combo)
        {
            // Combo is capped at 100, so the bonus peaks at 0.1; a combo of 50 gives 0.05.
            return (float)(Math.Min(combo, 100.0) * 0.001);
        }

        public static eBattleConstantType GetWeaponTypeByBattleConstantType(eWEAPON_TYPE eWeapon)
        {
            switch (eWeapon)
            {
                case eWEAPON_TYPE.WEAPON_SWORD: return eBattleConstantType.DAMAGE_CORRECTION_RATE_SWORD;
                case eWEAPON_TYPE.WEAPON_SPEAR: return eBattleConstantType.DAMAGE_CORRECTION_RATE_SPEAR;
                case eWEAPON_TYPE.WEAPON_AXE: return eBattleConstantType.DAMAGE_CORRECTION_RATE_AXE;
                case eWEAPON_TYPE.WEAPON_BOW: return eBattleConstantType.DAMAGE_CORRECTION_RATE_BOW;
                case eWEAPON_TYPE.WEAPON_STAFF: return eBattleConstantType.DAMAGE_CORRECTION_RATE_STAFF;
            }
            // Any other weapon type yields eBattleConstant_NONE.
            return eBattleConstantType.eBattleConstant_NONE;
        }

        public static string GetSpriteNameByAttackStat(eAttack_Stat eStat)
        {
            // The sprite name is built from the enum member's name, so renaming an eAttack_Stat
            // member changes which sprite is looked up.
            return "Portrait_" + eStat.ToString();
        }

        public static eITEM_RANK_TYPE GetItemRankType(eItem_Type eType)
        {
            // Several item types map to one rank group, and any type not listed gives NONE.
            switch (eType)
            {
                case eItem_Type.SWORD:
                case eItem_Type.SPEAR:
                case eItem_Type.AXE:
                case eItem_Type.BOW:
                case eItem_Type.STAFF:
                case eItem_Type.WEAPON:
                case eItem_Type.Weapon: return eITEM_RANK_TYPE.WEAPON;
                case eItem_Type.HELMET:
                case eItem_Type.ARMOR:
                case eItem_Type.GLOVE:
                case eItem_Type.BOOTS: return eITEM_RANK_TYPE.DEFENSE;
                case eItem_Type.RING:
                case eItem_Type.BRACELET:
                case eItem_Type.ACCESSORY_1:
                case eItem_Type.NECKLACE:
                case eItem_Type.Jewelry: return eITEM_RANK_TYPE.ACCESSORY;
                case eItem_Type.CAP:
                case eItem_Type.DRESS:
                case eItem_Type.Costume_Production: return eITEM_RANK_TYPE.COSTUME;
            }
            return eITEM_RANK_TYPE.NONE;
        }

        public static int GetActionPowerUnique(eACTIONPOWER_TYPE eType)
        {
            // Action power uniques are 90000 plus the type's value, so a type of 3 gives 90003.
            return 90000 + (int)eType;
        }

        // ---- 2D lines on the battle floor (x, z) ---------------------------------------------------
        /// <summary>The point at distance fRange from (x1, z1) toward (x2, z2).</summary>
        public static Vector3 Math_Line1(float x1, float z1, float x2, float z2, float fRange)
        {
            float dx = x2 - x1, dz = z2 - z1;
            float len = (float)Math.Sqrt(dx * dx + dz * dz);
            // Coincident points have no direction, so the start point is returned instead of
            // dividing by zero.
            if (len <= 0f)
                return new Vector3(x1, 0f, z1);
            // Unit direction times range: from (0, 0) toward (3, 4) with range 10 gives (6, 0, 8).
            // A negative range goes backward, and y is always 0.
            return new Vector3(x1 + dx / len * fRange, 0f, z1 + dz / len * fRange);
        }

        /// <summary>(x2, z2) turned around (x1, z1) by fAngle degrees.</summary>
        public static Vector3 Math_Line2(float x1, float z1, float x2, float z2, float fAngle)
        {
            double rad = fAngle * Math.PI / 180.0;
            double dx = x2 - x1, dz = z2 - z1;
            double cos = Math.Cos(rad), sin = Math.Sin(rad);
            // Standard 2D rotation of the offset, where positive angles turn x toward z: (1, 0)
            // turned about the origin by 90 gives about (0, 0, 1).
            return new Vector3((float)(x1 + dx * cos - dz * sin), 0f, (float)(z1 + dx * sin + dz * cos));
        }

        /// <summary>The point at distance fRange from (x1, z1) away from (x2, z2).</summary>
        public static Vector3 Math_Line3(float x1, float z1, float x2, float z2, float fRange)
        {
            // Mirrors (x2, z2) through (x1, z1) and heads that way with Math_Line1; coincident
            // points give the start point.
            return Math_Line1(x1, z1, x1 + (x1 - x2), z1 + (z1 - z2), fRange);
        }

        // ---- agit work slots ----------------------------------------------------------------------
        public static byte GetAgitWorkTypeByBuildingType(byte byBuildingType)
        {
            // Relies on eAGIT_WORK_TYPE listing one upgrade entry per building, in BUILDING_Type
            // order, from UPGRADE_GOVERNMENT on: FORGE (2) gives UPGRADE_GOVERNMENT + 1. A type of
            // 0 falls one entry before UPGRADE_GOVERNMENT.
            return (byte)((byte)eAGIT_WORK_TYPE.UPGRADE_GOVERNMENT + byBuildingType - 1);
        }

        public static byte GetAgitWorkTypeByResearchType(byte byBuildingType, byte byResearchType)
        {
            // Two entries per building from RESEARCH_GOVERNMENT_1 on: building 2 with research 1
            // gives RESEARCH_GOVERNMENT_1 + 2 + 1, that is + 3.
            return (byte)((byte)eAGIT_WORK_TYPE.RESEARCH_GOVERNMENT_1 + (byBuildingType - 1) * 2 + byResearchType);
        }

        public static byte GetAgitWorkTypeByMakeSkillType(byte byMakeSkillType)
        {
            // MakeSkill types are 1-based, so HELMET (1) gives MAKE_SKILL_MAKE_HELMET itself.
            return (byte)((byte)eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_HELMET + byMakeSkillType - 1);
        }

        public static byte GetAgitWorkTypeBySlotIndex(byte bySlotIndex)
        {
            // Slot indexes are 0-based, so slot 0 is ITEM_MAKE_1.
            return (byte)((byte)eAGIT_WORK_TYPE.ITEM_MAKE_1 + bySlotIndex);
        }

        public static byte GetAgitWorkTypeByStrategy(byte byAgitStrategyOption)
        {
            return (byte)((byte)eAGIT_WORK_TYPE.STRATEGY_RATE_ADD_ATTACK + byAgitStrategyOption);
        }

        public static byte GetAgitStrategyOptionByAgitWorkData(byte byWorkType)
        {
            // Inverse of GetAgitWorkTypeByStrategy: a work type made from option o gives back o.
            return (byte)(byWorkType - (byte)eAGIT_WORK_TYPE.STRATEGY_RATE_ADD_ATTACK);
        }

        public static byte GetItemOptionTypeByAgitStrategyOption(byte byAgitStrategyOption)
        {
            eAGIT_STRATEGY_OPTION eOption = (eAGIT_STRATEGY_OPTION)byAgitStrategyOption;
            eItemOption_Type eType;
            // Matches by member name. The strategy option's name must also exist in
            // eItemOption_Type, with the same spelling and case, or the result is NONE; renaming
            // either member breaks the link.
            if (!Enum.TryParse(eOption.ToString(), out eType))
                eType = eItemOption_Type.NONE;
            return (byte)eType;
        }

        public static int GetLocalPushIDByAgitWorkType(byte byWorkType)
        {
            // Local push ids are 1000 plus the work type, so work type 5 gives 1005 and each work
            // type gets its own id.
            return 1000 + byWorkType;
        }
    }
}
