/*
 * Shared integer codes for the Teldetec.COMMON namespace, naming quest terms, guild war, items,
 * heroes, stores, mail, popups, skills and locations. There are only enum types here, with no
 * methods or state. Most members take implicit values counting up from 0 or from the last explicit
 * value, so declaration order fixes each number. Many enums place a MAX sentinel one past the last
 * real member and then list further members after it, which therefore get values above MAX. Some
 * set NONE to -1, some declare aliases sharing another member's value, and two are bit sets.
 */
using UnityEngine;
namespace Teldetec.COMMON
{
	/// <summary>
	/// Values are implicit from visit = 0, one per line, so a term's number is its position;
	/// inserting or moving a term renumbers every term after it.
	/// </summary>
	public enum eGUIDE_QUEST_TERM
	{
		visit = 0, // 가보고 싶은 장소 방문
		battle_clear, // 시련의 광장 플레이 결과가 승리인 경우
		dayraid_challenge, // 나날의 시련 도전 1번이라도
		worldraid_challenge, // 세계의 시련 도전 1번이라도
		weapon_make, // 무구 제작
		armor_make, // 방어구 제작
		weapon_upgrade, // 무구 강화
		armor_upgrade, // 방어구 강화
		hero_hire, // 영웅 고용
		hero_evolution, // 영웅 진화
		hero_rebirth, // 영웅 전직
		agit_upgrade, // 아지트 전체 합성 1회
		steel_get, // 정련 재료 득
		tree_get, // 나무 재료 득
		crystal_get, // 수정 재료 득
		hero_training, // 영웅 훈련
		tatic_lab_use, // 지하 실험실을 사용함
		item_buy, // 해당장소(상점구매) 구입
		pvp_6_challenge, // 6vs6 대결
		pvp_3_challenge, // 3vs3 대결
		friends_make, // 길드 가입 (그룹용어 수정 됨)
		total_reward, // 보상받기
		item_upgrade, // 아이템 강화
		item_evolution, // 아이템 진화
		item_collecting, // 아이템 제련
		item_transcendence_guide, // 초월진화
		pvp_challenge_win,
		pvp_challenge_count,
		maze_challenge, // 격전지
		camp_register, // 야영지 거점 해금
		camp_upgrade, // 야영지 거점 업그레이드
		event_complete, // 새로운 영웅 이벤트 완료
		guild_create, // 길드 창설
		guild_join, // 다른 길드 가입
		guild_create_item, // 길드 아이템 제작
		guild_raid,
		guild_conquer,
		guild_pvp,
		depravity_temple_challenge,
		depravity_temple_clear,
		expedition_challenge, // 원정 플레이 1회
		expedition_clear, // 원정 스테이지 클리어 1회
		/// <summary>
		/// MAX is 42, one past expedition_clear at 41, so a term value v is in range when 0 &lt;= v
		/// &lt; MAX.
		/// </summary>
		MAX
	}
	public enum eGUIDE_QUEST_TERM_NUMBER
	{
		TERM1,
		TERM2,
		TERM3,
		MAX,
	}
	/// <summary>
	/// NONE is -1, so DIAMOND, the first grade, gets 0 and BRONZE 4, with MAX at 5;
	/// default(eGUILDWAR_GRADE) is therefore DIAMOND, not NONE.
	/// </summary>
	public enum eGUILDWAR_GRADE
	{
		NONE = -1,
		DIAMOND,
		PLATINUM,
		GOLD,
		SILVER,
		BRONZE,
		MAX
	}

	/// <summary>
	/// Same layout as the grade: NONE -1, STEP_1 to STEP_3 at 0 to 2, MAX 3, and the default value
	/// is STEP_1.
	/// </summary>
	public enum eGUILDWAR_GRADE_TIER
	{
		NONE = -1,
		STEP_1,
		STEP_2,
		STEP_3,
		MAX
	}

	/// <summary>
	/// NONE is 0 and thus the default; JOIN through WAR_END run 1 to 5 in declaration order, and
	/// MAX is 6.
	/// </summary>
	public enum eGUILDWAR_STATE
	{
		NONE,
		JOIN,
		MATCHING,
		WAR_READY,
		WAR,
		WAR_END,
		MAX

	}
	public enum eGUILDWAR_TYPE
	{
		eNORMAL,
		MAX
	}
	public enum eGUILD_HISTORY_TYPE
	{
		CHANGE_GRADE,
		FORCE_MEMBER_DELETE,
		MEMBER_DELETE,
		MEMBER_JOIN,
		MAKE_ITEM,
		MEMBER_AUTO_JOIN,
		CREATE,
		MAX
	}
	/// <summary>
	/// The explicit 0, 1 and 2 match what implicit numbering would give, and MAX follows as 3.
	/// </summary>
	public enum eGUILD_JOIN_TYPE
	{
		JOIN = 0,
		AUTO_JOIN	= 1,
		INVITE_JOIN	= 2,
		MAX,
}
	/// <summary>
	/// MAX is 2, but GUILD_SEARCH_LEADER_TYPE, GUILD_SEARCH_NAME_TYPE and NAME come after it as 3,
	/// 4 and 5, so a test v &lt; MAX leaves them out.
	/// </summary>
	public enum eGUILD_SEARCH_TPYE
	{
		NORMAL,
		RANK,
		MAX,
		GUILD_SEARCH_LEADER_TYPE,
		GUILD_SEARCH_NAME_TYPE,
		NAME,
	}

	public enum eGetItem
	{
		_eItem_1,
		_eItem_2,
		_eItem_3,

		_eItem_Max,
	}

	/// <summary>
	/// NONE is -1, CONQUER 0, PVP 1, RAID 2 and eGuildBattleType_MAX 3; the names after MAX
	/// continue from GUILD_BATTLE_LAIDS at 4 to eGuildBattleType_Normal at 14.
	/// </summary>
	public enum eGuildBattleType
	{
		NONE = -1,
		CONQUER,
		PVP,
		RAID,

		eGuildBattleType_MAX,
		GUILD_BATTLE_LAIDS,
		GUILD_DAYRAID,
		Guild_Normal,
		Guild_Peak,
		Invalidation,
		NON_GUILD_BATTLE,
		WorldBoss,
		_NONE_GUILD_BATTLE_ID,
		count,
		eGuildBattleType_Attack,
		eGuildBattleType_Normal,
		/// <summary>
		/// NORMAL has PVP's value 1, so the two names are the same value; Enum.ToString on 1 may
		/// return either name, so compare values, not strings.
		/// </summary>
		NORMAL = PVP,	// the guild PvP, the battle the Guild_PVP form asks for
	}

	/// <summary>
	/// eGuild_RANK_Type_Maxslot is set to 1, the same value as eGuildRankType_PVP, and numbering
	/// resumes from it, so eGuildRankType_MAX is 2.
	/// </summary>
	public enum eGuildRankType
	{
		eGuildRank_NONE = 0,
		eGuildRankType_PVP,
		eGuild_RANK_Type_Maxslot = 1,
		eGuildRankType_MAX,
	}
	public enum eHELP_TYPE
	{
		MAIN,
		SUB,
		MAX,
	}
	/// <summary>
	/// NONE is -1 and the content kinds start at WORLDRAID 0, so default(eHEROCONTENTLIMIT) is
	/// WORLDRAID, not NONE.
	/// </summary>
	public enum eHEROCONTENTLIMIT
	{
		NONE = -1,
		WORLDRAID,
		DAYRAID,
		MAZEBATTLE,
		PVP,
		BARRACKS,
		BlackSmith,
		GuideQuest,
		Achievement,
		Attendance,
		Tag,
		AutoBattle,
		SkillUp,
		Promotion,
		EXPEDITION,
		DEPRAVITYTEMPLE,
		ITEM_AWAKEN,
		ITEM_OPTION_CHANGE,
		ITEM_TRANSEND,
		SHOP_CASH,
		Scenario_2,
		Secret_Store,
		Scenario_3,
		//addtype 하신다면...꼭 컨텐츠 COmmon유틸에 잠금여부 확인하는방법 추가해주세요
		HERO_CONTENTLIMIT_FRIEND,
		HERO_CONTENTLIMIT_PACKAGE_EVENT,
		HerolimitType_ScenarioBattle,
		LIMIT_MARBLE_CLOSE,
		LIMIT_TOWER_HARD_MODE_CLOSE,
		PACAKGE,
		SHOW_BONUSPACKAGE,
		S_TEMPLE,
		UI_EXHIBIT,
		UNUSUAL_STATE,
		/// <summary>
		/// The kinds above run consecutively from 0, so MAX equals their count; adding a kind
		/// anywhere above moves MAX up by one.
		/// </summary>
		MAX
		
	}

	public enum eHEROCONTENTLIMIT_TYPE
	{
		NONE,
		LEVEL,
		SENARIO,
		READY,
		EVENT,
		GUIDEQUEST,
	}
	public enum eHEROPOSTYPE
	{
		NORMAL = 0,
		CAMP,
		HEROPOS_READY,
		HERO_POST_TYPE_INDOOR,
		POSTYPE_HERO,
		MAX,
	}
	/// <summary>
	/// The stats from PCRITICAL 0 to ATTACK_TO_PLAYER are consecutive and MAX sits right after
	/// them; every name below MAX takes a value above it.
	/// </summary>
	public enum eHERO_DETAIL_STAT
	{
		PCRITICAL = 0,
		MCRITICAL,
		INC_PCRITICAL_DAMAGE,
		INC_MCRITICAL_DAMAGE,
		INC_DAMAGE,
		HITRATE,
		ATTACKSPEED,
		INC_ATTACKSPEED,
		PDRAIN,
		MDRAIN,
		IGNORE_PDEFENSE_DAMAGE,
		IGNORE_MDEFENSE_DAMAGE,
		PREFLECT_DAMAGE,
		MREFLECT_DAMAGE,
		REDUCE_HIT_DAMAGE,
		EVADERATE,
		REDUCE_HIT_PCRITICAL,
		REDUCE_HIT_MCRITICAL,
		HP_REGEN,
		MOVESPEED,
		INC_MOVESPEED,
		INC_EXP,
		INC_GOLD,
		REDUCE_COOLTIME,
		INC_ATTACK,
		INC_PDEFENSE,
		INC_MDEFENSE,
		INC_HP,
		INC_PDEFENSE_RATE,
		INC_MDEFENSE_RATE,
		REDUCE_PROBLEM,
		REDUCE_PROBLEM_TIME,
		RESIST_SILENCE,
		RESIST_OPPRESSION,
		RESIST_KNOCKBACK,
		RESIST_PULL,
		RESIST_STUN,
		RESIST_BIND,
		RESIST_AIRBORNE,
		RESIST_TERROR,
		RESIST_SLEEP,
		RESIST_SHOCK,
		RESIST_NORECOVER,
		RESIST_PROVOKE,
		RESIST_DEBUFF,
		REDUCE_MELEE_DAMAGE,
		REDUCE_RANGE_DAMAGE,
		ELEMENTAL_DAMAGE,
		INCREASE_PROBLEM_TIME,
		PHY_DEFFENSE_PENETRATE,
		SKILL_DEFFENSE_PENETRATE,
		ATTACK_TO_WORLDBOSS,
		ATTACK_TO_PLAYER,
		MAX,
		/// <summary>
		/// From here on each name is MAX + 1 and upward, so adding a stat above MAX shifts all of
		/// these values too.
		/// </summary>
		ADDCOMBOATK,
		BOSS_DAMAGE,
		BOSS_DEFENSE,
		COMBOATKPROB,
		CRITICAL_RESIST,
		CRIT_RATE,
		ELEMENTRESIST,
		ELEMENT_DARK,
		ELEMENT_EARTH,
		ELEMENT_FIRE,
		ELEMENT_LIGHT,
		ELEMENT_WATER,
		ELITE_DAMAGE,
		ELITE_DEFENSE,
		HIT_RECOVER_ABSORPTION,
		HIT_RECOVER_MAT,
		HIT_RECOVER_MAX_HP,
		HP,
		HP_DRAIN_RATE,
		MAG_ATTACK_SPEED,
		MAG_CRIRATE,
		MAG_CRI_DMAGE,
		MAG_DEFENSE,
		MAG_REFLECT_DAMAGE,
		MAT_FLAT,
		MAX_ATTACK,
		MIN_ATTACK,
		MOVE_DASH_SPEED,
		MP,
		M_CRIRATE_RDUCTION,
		M_CRITICAL_RESIST,
		M_DEFENSE_IGNORE,
		PHY_ATTACK,
		PHY_ATTACK_SPEED,
		PHY_CRIRATE,
		PHY_CRIRATE_RDUCTION,
		PHY_CRI_DMAGE,
		PHY_DEFENSE,
		PHY_DMG_RDUCTION,
		PHY_REFLECT_DAMAGE,
		P_CRI_R,
		P_DEFENSE_IGNORE,
		REGEN_HP,
		REGEN_MP,
		TEAM_AP_UP,
		TEAM_DP_UP,
		TEAM_MP_UP,
		TEAM_MR_UP,
		T_Dash_Jump,
		T_Mr_Jump,
		T_Rolling_Rate,
		T_Rolling_Speed,
		T_Stun_Ato,
		T_Stun_Time,
	}
	/// <summary>
	/// Each sort key has its DESC value at an even number and ASC one above, so value / 2 gives the
	/// key (LEVEL 0, GRADE 1, FIGHTPOWER 2) and value % 2 is 1 for ascending.
	/// </summary>
	public enum eHERO_SORT
	{
		LEVEL_DESC = 0,
		LEVEL_ASC,
		GRADE_DESC,
		GRADE_ASC,
		FIGHTPOWER_DESC,
		FIGHTPOWER_ASC,
		MAX
	}
    public enum eITEMSUBDATA_TYPE
    {
        RANK_EXP,

        MAX
    }
	/// <summary>
	/// DAY is 1 and LIMITED_COUNT 2; the blank line leaves no gap, since only explicit values skip
	/// numbers.
	/// </summary>
	public enum eITEM_EXCHANGE_LIMIT_TYPE
    {
        NONE,
        DAY,
        
        LIMITED_COUNT,
        MAX
    }
	/// <summary>
	/// HERO_EQUIP and HERO_UNEQUIP alias AUTO_EQUIP (3) and AUTO_UNEQUIP (4), while CHANGE, EQUIP,
	/// EQUIP_POS_TO_INVEN_POS and the weapon-release entry follow MAX (5) as 6 to 9.
	/// </summary>
	public enum eITEM_MOVE_CONTENT
	{
		NORMAL 	= 0,
		ITEM_RECOMMEND,
		LEADER_WEAPON_TYPE_CHANGE,
		AUTO_EQUIP,
		AUTO_UNEQUIP,

		MAX,
		CHANGE,
		EQUIP,
		EQUIP_POS_TO_INVEN_POS,
		eITEM_MOVE_CONTENT_WEAPON_RELEASE,
		HERO_EQUIP = AUTO_EQUIP,
		HERO_UNEQUIP = AUTO_UNEQUIP,
	}
	/// <summary>
	/// Inventory kinds 0 to 2 sit below MAX_INVEN (3), so v is an inventory position when 0 &lt;= v
	/// &lt; MAX_INVEN; equipped positions jump to 20 and 30 and MAX ends at 31, leaving 4 to 19 and
	/// 21 to 29 unnamed.
	/// </summary>
	public enum eITEM_POSTYPE
	{
		INVALID = -1,
		INVEN_NORMAL = 0,
		INVEN_EQUIPMENT = 1,
		INVEN_COSTUME = 2,

		MAX_INVEN,

		HEROEQUIPPED = 20,
		USEREQUIPPED = 30,
		MAX
	}
	/// <summary>
	/// Implicit numbering gives WEAPON 0 to COSTUME 3, MAX 4, then COMMON 5 to QUEST 9; NORMAL,
	/// RARE and UNCOMMNMON alias NONE (-1), DEFENSE (1) and WEAPON (0).
	/// </summary>
	public enum eITEM_RANK_TYPE
	{
		NONE = -1,
		WEAPON,
		DEFENSE,
		ACCESSORY,
		COSTUME,
		MAX,
		COMMON,
		OVER,
		XP_ITEM,
		eRT_MAGIC,
		QUEST,
		NORMAL = NONE,
		RARE = DEFENSE,
		UNCOMMNMON = WEAPON,
	}
    /// <summary>
    /// WEAPON 0 through ACCESSORY 5 are six sale kinds, so MAX is 6.
    /// </summary>
    public enum eITEM_SALE_KIND
    {
        WEAPON = 0,
        HELMET,
        ARMOR,
        GLOVE,
        BOOTS,
        ACCESSORY,		
        MAX		
    }
	public enum eITEM_SET_OPTION_PIECE
	{		
      SET_1 = 0,
	  SET_2,       
      SET_3,    
      MAX                
	}
	/// <summary>
	/// NONE 0 through ADD_RESIST_DEBUFF are consecutive, so an option's number is its position
	/// counted from NONE; MAX follows them.
	/// </summary>
	public enum eItemOption_Type
	{
		NONE = 0, // 없음
		RATE_ADD_EXP, // 경험치획득 %
		RATE_ADD_GOLD, // 골드획득 %
		ADD_MAX_HP, // 최대체력 n
		RATE_ADD_ATTACK, // 공격력(물리&마법) %
		RATE_ADD_DAMAGE, // 대미지 %
		ADD_PHY_DEFENSE, // 물리방어력 %
		RATE_REDUCE_HIT_DAMAGE, // 타격방어력 %
		RATE_ADD_ATTACK_SPEED, // 공격속도 %
		RATE_ADD_MOVE_SPEED, // 이동속도 %
		ADD_SKILL_LEVEL, // 스킬레벨 n
		ADD_SKILL_DEFENSE, // 스킬방어력 n
		RATE_ADD_HIT, // 명중 %
		RATE_ADD_EVASION, // 회피 %
		RATE_ADD_PHY_CRI_CHANCE, // 물리크확률 %
		RATE_ADD_SKILL_CRI_CHANCE, // 마법크확률 %
		RATE_ADD_PHY_CRI_DAMAGE, // 물리크데미지 %
		RATE_ADD_SKILL_CRI_DAMAGE, // 마법크데미지 %
		RATE_REDUCE_COOLTIME, // 쿨타임변경 %
		RATE_ADD_PHY_HP_DRAIN, // 물리HP드레인 %
		RATE_ADD_SKILL_HP_DRAIN, // 마법HP드레인 %
		RATE_REDUCE_PHY_CRI_HIT_CHANCE, // 물리크리피격확률 %
		RATE_REDUCE_SKILL_CRI_HIT_CHANCE, // 마법크리피격확률 %
		ADD_IGNORE_PHY_DEFENSE_DAMAGE, // 물리방어력 무시 대미지 n
		ADD_IGNORE_SKILL_DEFENSE_DAMAGE, // 마법방어력 무시 대미지 n
		ADD_HP_REGEN, // HP 재생 n
		RATE_ADD_REFLECT_PHY_DAMAGE, // 반사 대미지 %
		RATE_ADD_REFLECT_SKILL_DAMAGE, // 반사 대미지 %
		RATE_ADD_PHY_DEFENSE, // 물리방어력 %
		RATE_ADD_SKILL_DEFENSE, // 스킬방어력 %
		ADD_REDUCE_PROBLEM, // 상태이상지속시간 n
		RATE_REDUCE_PROBLEM_TIME, // 디버프 시간감소 %
		RATE_ADD_ATTACK_TO_DEMONGORGON, // 악마이상 대미지 %
		RATE_ADD_ATTACK_TO_STORMKODIAK, // 폭풍곰 대미지 %
		RATE_ADD_ATTACK_TO_MAMON, // 맘몬 대미지 %
		ADD_RESIST_SILENCE, // 침묵 저항 n
		ADD_RESIST_OPPRESSION, // 압도 저항 n
		ADD_RESIST_KNOCKBACK, // 넉백 저항 n
		ADD_RESIST_PULL, // 끌기 저항 n
		ADD_RESIST_STUN, // 기절 저항 n
		ADD_RESIST_BIND, // 속박 저항 n
		ADD_RESIST_AIRBORNE, // 에어본 저항 n
		ADD_RESIST_TERROR, // 공포 저항 n
		ADD_RESIST_SLEEP, // 수면 저항 n
		ADD_RESIST_SHOCK, // 쇼크 저항 n
		ADD_RESIST_NORECOVER, // 회복불가 저항 n
		ADD_RESIST_PROVOKE, // 도발 저항 n
		ADD_RESIST_DEBUFF, // 디버프 저항 n
		MAX,
		/// <summary>
		/// These options take values past MAX, so an option added above MAX renumbers every name
		/// from here to the end.
		/// </summary>
		AddRateBoss_Damage,
		AddRateElite_Damage,
		AddRateTeam_PDamage,
		Big_Boss_Damage,
		Big_Boss_Reduce,
		Boss_Damage,
		Dash_Jump,
		Elite_Damage,
		Elite_Reduce,
		ItemOption_AdditionalComboDamage,
		ItemOption_ComboAttackChance,
		ItemOption_ElementResist,
		ItemOption_ElementalDamage,
		ItemOption_MAT_Flat,
		ItemOption_M_CriticalResist,
		ItemOption_PhyCriticalResist,
		Rolling_Rate,
		Rolling_Speed,
		Skill_Jump,
		UNIT_DAMAGE_UP,
		eItemOption_Type_AbnormalDefPlus,
		eItemOption_Type_Act_Attack,
		eItemOption_Type_Act_Def,
		eItemOption_Type_Act_Heal,
		eItemOption_Type_AddATK,
		eItemOption_Type_AddCritical,
		eItemOption_Type_AddDEF,
		eItemOption_Type_AddElementalDamage,
		eItemOption_Type_AddElementalDefense,
		eItemOption_Type_AddHP,
		eItemOption_Type_AddMP,
		eItemOption_Type_AddMaxHP30Per,
		eItemOption_Type_AddMaxHP50Per,
		eItemOption_Type_AddMaxMP30Per,
		eItemOption_Type_AddMaxMP50Per,
		eItemOption_Type_AddPhysicalDamage,
		eItemOption_Type_AddPhysicalDefense,
		eItemOption_Type_AllBackStab,
		eItemOption_Type_AttackSpeedUp,
		eItemOption_Type_BarrierPlus,
		eItemOption_Type_Critical,
		eItemOption_Type_CriticalPreventReflective,
		eItemOption_Type_Diligc,
		eItemOption_Type_Doubledamages_Up,
		eItemOption_Type_ExpGainPlus,
		eItemOption_Type_ExpGainPlusPremiumChar,
		eItemOption_Type_FlyingMonsterATK,
		eItemOption_Type_GoldGainPlus,
		eItemOption_Type_GroundMonsterATK,
		eItemOption_Type_HPAbsorption,
		eItemOption_Type_HealAmp,
		eItemOption_Type_InstantHPRecovery,
		eItemOption_Type_Magnification_Attack,
		eItemOption_Type_Magnification_DefenseATK,
		eItemOption_Type_Magnification_UpHP,
		eItemOption_Type_Magnification_UpMP,
		eItemOption_Type_MoveSpeedUp,
		eItemOption_Type_PetAddATK,
		eItemOption_Type_PetAddDEF,
		eItemOption_Type_PetAddHP,
		eItemOption_Type_PetAddMP,
		eItemOption_Type_PotionHPRate,
		eItemOption_Type_PotionMPRate,
		eItemOption_Type_ReviveHP,
		eItemOption_Type_SuccessElixir,
		eItemOption_Type_UniqueMonsterATK,
		eItemOption_Type_Vampire,
	}
	/// <summary>
	/// MAX is pinned to 2, right after RARE (1), and DP0 and SET continue as 3 and 4.
	/// </summary>
	public enum eItem_Rarity
	{
		NORMAL 	= 0,
		RARE,
		MAX	= 2,
		DP0,
		SET,
	}
	/// <summary>
	/// Two sentinels: eITEM_TYPE_MAX is 17, after DRESS at 16, and MAX is 22, after FRIENDSHIPPOINT
	/// at 21. SWORD to STAFF are 1 to 5, one above the same weapons in eLEADER_SKILL_INDEX and
	/// eSTORE_SELECT_WEAPON.
	/// </summary>
	public enum eItem_Type
	{
		NORMAL = 0,
		SWORD,
		SPEAR,
		AXE,
		BOW,
		STAFF,
		HELMET,
		ARMOR,
		GLOVE,
		BOOTS,
		RING,
		MATERIAL,//2014-09-15 현재 사용안함 (강화재료)
		BRACELET,
		TICKET,
		USEITEM,
		CAP,
		DRESS,
		eITEM_TYPE_MAX,
		RUNE,
		AGIT_MATERIAL,
		WILL,
		FRIENDSHIPPOINT,
		MAX,		
		ACCESSORY_1,
		ACC_Cape,
		ACC_Leg_Armor,
		ACC_Necklace,
		ACC_Pendant,
		ACC_Shoes,
		AMULET,
		ARMOR_SHEILD,
		ArmorHeadUpper,
		ArmorLeftLower,
		ArmorLeftUpper,
		ArmorRightUpper,
		CHEER,
		Costume_Production,
		Costume_Recovery,
		ELEMENTPOISION,
		ENCHANT_VALUE,
		ENHENCE_MATERIAL,
		EQUIP_ARTIFACTITEM,
		EQUIP_MATERIAL_POTATAIO,
		EXP,
		GOLD,
		ITEMTYPE_EQUIP_CLOAK,
		ITEMTYPE_EQUIP_FAIRY,
		ITEMTYPE_EQUIP_MACE,
		ITEMTYPE_EQUIP_MANA,
		ITEMTYPE_EQUIP_STICK,
		ITEMTYPE_GACHA_AVATAR,
		ITEMTYPE_GACHA_MONSTER,
		ITEM_CLASS_EQUIP,
		ITEM_CLASS_GUILD_MOVE_TICKET,
		ITEM_RIDING_PET_SP,
		ITEM_TYPE_26,
		ITEM_TYPE_EXTEND_WEAPON1,
		ITEM_TYPE_NORMAL_HAMMER,
		ITEM_TYPE_NORMAL_PISTOL,
		ITEM_TYPE_POTION,
		ITEM_TYPE_SACRED_SWORD,
		ITEM_TYPE_SACRED_WEAPON1,
		ITEM_TYPE_SACRED_WEAPON2,
		ITEM_TYPE_STICKER,
		ItemType_Miscellaneous,
		JEWEL,
		JEWELRY_GEM,
		Jewelry,
		MATERIAL_REGIST,
		MarkingNewItem,
		NECKLACE,
		OPTION_SMITHY,
		Orb,
		REINFORCE_STONE,
		SKILL,
		SUPPLIES,
		USE_STAMP,
		WEAPON,
		WEAPON_DEFAULT,
		WEAPON_GUN_DEFAULT,
		WEAPON_OP,
		/// <summary>
		/// Weapon and WEAPON are separate members with different values, because enum member names
		/// are case-sensitive.
		/// </summary>
		Weapon,
		Weapon_Gatling,
		Weapon_Melee1H,
		Weapon_Melee2H,
		Weapon_Sniper,
		_CASH_DOTEVIL,
		eITEM_HERO_EFFECT_UP,
		eITEM_RIDE_PET_DE,
		eITEM_RIDE_PET_LETHA,
		eITEM_RIDE_PET_TITLE,
		ITEM_TYPE_BOX,
		EQUIP,
		ALL,
	}

	/// <summary>
	/// SWORD to STAFF are 0 to 4 here, while eItem_Type and eWEAPON_TYPE number the sword as 1, so
	/// converting between them means adding or subtracting one.
	/// </summary>
	public enum eLEADER_SKILL_INDEX
	{
		NONE = -1,
		SWORD = 0,
		SPEAR,
		AXE,
		BOW,
		STAFF,
		MAX,
	}
	
    public enum eLOCALPUSH_ID
    {
        NONE = 0,
        CAMP = 1, //1 ~ 10 까지 로컬푸시 예약 ID
        CAMP_MAX = 10,
        /// <summary>
        /// EXPEDITION is 11, directly after the camp range ends at CAMP_MAX, and MAX is 12.
        /// </summary>
        EXPEDITION = 11,
        MAX,
    }

	public enum eLobbyEnterMessage
	{
		None,
		BattleOut,
		BattleFailRetry,
		BattlePause
		,
		BATTLE_NOCONNECTION,
		BATTLE_TIMEOVER,
		ENTER_DUNGEON,
		ENTER_PVP,
		ENTER_RAID,
		SINGLE_NOCONNECTION_TIMEOUT,
	}
	public enum eMAIL_SUB_TYPE
	{		
  		NORMAL,				
		GUILD_INVITE,
		MAX				
	}		
	/// <summary>
	/// The armor makes take 1 to 5, so MAKE_WEAPON_SWORD is 6 and MAKE_WEAPON_STAFF 10, and
	/// ITEM_SKILL_NO equals NONE (0).
	/// </summary>
	public enum eMAKE_SKILL_TYPE
	{
		NONE = 0,
		MAKE_HELMET,
		MAKE_ARMOR,
		MAKE_GLOVE,
		MAKE_BOOTS,
		MAKE_ACCESSORY,
		MAKE_WEAPON_SWORD,
		MAKE_WEAPON_SPEAR,
		MAKE_WEAPON_AXE,
		MAKE_WEAPON_BOW,
		MAKE_WEAPON_STAFF,		
		MAX,
		ITEM_SKILL_NO = NONE,
	}
	public enum eMASTER_LEVEL
	{
		NONE = 0,
		LOGIN = 99, // LOGIN 시는 레벨 99
		MASTER = 101,
		MAX = 102  //  ( 1 ~ 100 은 영웅 레벨과 별도이다.)  	
	}
    /// <summary>
    /// NONE is -1, the two slots are 0 and 1, and eMatchingSlot_MAX (2) is the slot count.
    /// </summary>
    public enum eMATCHING_SLOT
    {
		eMatchingSlot_NONE = -1,
        eMatchingSlot_1,
        eMatchingSlot_2,
        eMatchingSlot_MAX,
    }
	public enum eMISSION_TYPE
	{
		DAILY = 0,
		WEEKLY,
		MONTHLY,
		MAX,
	}
	public enum eMailInfoType
	{
		ReadMail,		
		WriteMail,
        WriteMail_Guild,
		MIT_NONE,
		Max
	}
	/// <summary>
	/// MT_NORMAL and REC_MAIL alias Message (0). MYMAIL is pinned to 11 and SYSTEM to 13, so 10 and
	/// 12 have no name, and eCount, whisper and Max continue as 14, 15 and 16.
	/// </summary>
	public enum eMailType
	{
		Message,		
		Gift_Gift,
		Gift_Point,
		Gift_RandomBox,
		Gift_Normal,
		ADMIN,
		ALL,
		CashItem,
		FRIEND,
		ITEM,
		MT_NORMAL = Message,
		MYMAIL = 11,
		REC_MAIL = Message,
		SYSTEM = 13,
		eCount,
		whisper,
		Max
	}
	/// <summary>
	/// START is 0 and NONE is 1, so default(eMapType) is START, not NONE; INDOOR is 5, after MAX 4.
	/// </summary>
	public enum eMapType
	{
		START,
		NONE,
		BOSS,
		PHASE,
		MAX,
		INDOOR
	}

	public enum eNEW_DEPRAVITY_TEMPLE_ISDAYREWARD
	{
		e_REWARD = 0,
		eNOT_REWARD,

		eISDAYREWARD_RESET,
	}

	/// <summary>
	/// eMAX is 6; CHALLENGEMODE_REWARD and ONEDAY_VALSIEGE both take eRAID's value 5, so all three
	/// names are one value.
	/// </summary>
	public enum eONEDAY_BATTLE_TYPE
    {
        eNONE = 0,
        ePVP,
        eGUILD_PVP,
        eGUILD_CONQUER,
		eGUILD_RAID,
		eRAID,
        eMAX
        ,
        CHALLENGEMODE_REWARD = eRAID,	// the raid's daily challenge reward
        ONEDAY_VALSIEGE = eRAID,
    }
    /// <summary>
    /// Each index is one bit, so several rewards fit in one int by OR: rewards 1 and 3 give 1 | 4 =
    /// 5, and all eleven give 2047. There is no [Flags] attribute, so ToString on a combination
    /// returns the number, not a list of names.
    /// </summary>
    public enum eONEDAY_REWARD_INDEX
    {
        eONEDAY_REWARD_NONE         = 0,
        eONEDAY_REWARD_1            = (1 << 0),
        eONEDAY_REWARD_2            = (1 << 1),
        eONEDAY_REWARD_3            = (1 << 2),
        eONEDAY_REWARD_4            = (1 << 3),
        eONEDAY_REWARD_5            = (1 << 4),
        eONEDAY_REWARD_6            = (1 << 5),
        eONEDAY_REWARD_7            = (1 << 6),
        eONEDAY_REWARD_8            = (1 << 7),
        eONEDAY_REWARD_9            = (1 << 8),
        eONEDAY_REWARD_10           = (1 << 9),
        eONEDAY_REWARD_11           = (1 << 10),
    }
	public enum eOccupational
	{
		NONE = 0,
		TANKER,
		MELEE_DEALER,
		RANGE_DEALER,
		WIZARD,
		HEALER,
		DETECTER,
		DIGGER,
		FIGHTER,
		HELPER,
		MAX
	}
	/// <summary>
	/// GET, OPENED and RECEIVE alias Completed (0), NoReady (2) and NextTarget (1), so the aliases
	/// are not in declared order.
	/// </summary>
	public enum ePACKAGE_GROWTH_STATE
	{
		Completed = 0,
		NextTarget,
		NoReady,
		MAX,
		GET = Completed,
		OPENED = NoReady,
		RECEIVE = NextTarget
	}

	/// <summary>
	/// NONE and PackageStore come after MAX (4), as 5 and 6.
	/// </summary>
	public enum ePACKAGE_POPUP_TYPE
    {
        PREMIUM = 0,
        DAYS_30,
        GROWTH,
        LEVEL,
        MAX,
        NONE,
        PackageStore,
    }
	/// <summary>
	/// NONE is 7 and PACKAGE_TYPE_NONE 8, so default(ePACKAGE_TYPE) is PREMIUM, not either NONE.
	/// </summary>
	public enum ePACKAGE_TYPE
	{
		PREMIUM,
		DAYS_30,
		GROWTH,
		BASIC,
		EVENT,
		GACHA,
		HEIGHT,
		NONE,
		PACKAGE_TYPE_NONE,
		PERIOD,
		PERMANENT,
		SINGLE,
		eIn,
		MAX
	}
	/// <summary>
	/// ATTENDANCE_SPECIAL is 2 and ATTENDANCE 3; the popups after MAX (7) run from 8 to 10.
	/// </summary>
	public enum ePOPUP_TYPE
    {
        DAY30 = 0,
        GROWTH,
        // [UI/UX] 최초 1,2,3,5,10,25회에 보상차이
        // 각각 분리하는 구조는 할일이 너무많아서 기획의도대로 별도 오픈은 없고
        // 기존 01의 룰에 2배 적용
        ATTENDANCE_SPECIAL,

        ATTENDANCE,
        PREMIUM,
        POPUP_30DAY_REWARD,
        FINISH,
        MAX,
        POPUP_PACKAGE,
        POPUP_PACKAGE_PART,
        eMARKET_SINGLE,
	}

	public enum ePOPUP_VIEW_LOCATION
	{
		Lobby = 0,
		Store,
		None,
		PVL_CLOSE,
		MAX
	}

	/// <summary>
	/// Location_None 0 through Location_Unknown 16 are consecutive, with MAX 17; the names after
	/// MAX run from 18 upward.
	/// </summary>
	public enum ePlayerLocation
	{
		Location_None = 0,
		Location_Lobby,
		Location_GuildCamp,
		Location_Senario,
		Location_Challenge,
		Location_Raid,		
		Location_PVP,
		Location_Defense,
		Location_Agit,
		Location_Smithy,
		Location_Pub,
		Location_Shop,
		Location_Barracks,
		Location_MazeBattle,
		location_Hero,
		Location_SecretStore,
		Location_Unknown,
		MAX,
		AGIT_CONSTRUCT,
		AGIT_DESTROY,
		AGIT_GUARD_BUILD,
		AGIT_VISIT,
		AGIT_VISIT_BUILDING,
		BATTLE_STAGE_SEL,
		INDOOR,
		INDOOR_OBJ_CENTER,
		LOBBY_BATTLE,
		LOBBY_FRIEND,
		LOBBY_INDOOR,
		LOBBY_IN_BUILDING,
		LOCATION_TOWN,
		MATCH_SELECT,
		MERCENARY,
		MULTIPLAY,
		PLAYER_LOCATION_INDOOR_1LEVEL,
		ROAD_IN,
		Stage,
		TOP,
		TOWN,
		eLocation_Dungeon,
		eLocation_World,
	}
	/// <summary>
	/// Unlike most MAX members in this set, eSELECT_MAX equals the last real value
	/// (eSELECT_ENEMY_HERO_2, 1), so the valid range is 0 to eSELECT_MAX inclusive.
	/// </summary>
	public enum ePvP_AI_SELECT_ENEMY_HERO
	{
		eSELECT_NONE = -1,
		eSELECT_ENEMY_HERO_1,
		eSELECT_ENEMY_HERO_2,
		eSELECT_MAX = eSELECT_ENEMY_HERO_2,
	}
	public enum eQUEST_BATTLE_STATE
    {
        NONE = 0,
        START,
        SUCCESS,
        FAIL,
        MAX
    }
	public enum eQUEST_CATEGORY
	{
		BATTLE = 0,
		RAID,
		PVP,
		MAZE,
		ITEM,
		MONSTER,
		HERO,
		QUEST,
		CAMP,
		FRIEND,
		SKILL,
		EVENT,
		DEPRAVITY_TEMPLE,
		EXPEDITION,
		GUILD,
		GUILD_RAID,
		GUILD_PVP,
		ETC,
		MAX,
	}
	public enum eQUEST_CONTENTS_STATE
    {
        NONE = 0,
        GET,
        UPGRADE,
        LEVELUP,
        EVOLUTION,
		GET_OVER_GRADE,
        MAX
    }
	public enum eQUEST_ETC_TYPE
    {
        ROULETTE = 0,
        EXPBOOK,
		SECRETSTORE,
        MAX
    }
	public enum eQUEST_GUILD_TYPE
    {
        CREATE =  0,
        JOIN,
        ITEMMAKE,
        MAX
    }
	/// <summary>
	/// The values are hex digit positions 0x1, 0x10, 0x100, 0x1000, 0x10000, 0x100000 and
	/// 0x1000000, so groups are sums that OR also builds: EQUIPMENT 273 = 1 + 16 + 256 and
	/// DESIGN_ALL 1118208 = 4096 + 65536 + 1048576; (v &amp; WEAPON) != 0 finds the weapon bit in
	/// EQUIPMENT.
	/// </summary>
	public enum eQUEST_ITEM_TYPE
	{
		NONE = 0,						// 전체
		WEAPON = 1,						// 무기 (하나만을 대표)
		DEFENCE = 16,					// 방어구 (하나만을 대표)
		ACCESSORY = 256,				// 악세사리	(하나만을 대표)
		EQUIPMENT = 273,				// 장비아이템 (무기+방어구+악세사리)
		DESIGN_WEAPON = 4096,			// 무기설계도
		DESIGN_DEFENCE = 65536,			// 방어구설계도
		DESIGN_ACCESSORY = 1048576,		// 악세사리설계도
		DESIGN_ALL = 1118208,			// 설계도 (무기+방어구+악세사리)
		ETC = 16777216,					// 아이템(소비용, 재료, 티켓 등 모든 일반 아이템)
	}
	public enum eQUEST_PVP_TYPE
    {
        NONE = 0,
        GUILD,
        MAX
    }
	public enum eQUEST_RAID_TYPE
    {
        NONE = 0,
        WORLD,
        DAY,
        MAX
    }
	public enum eQUEST_STATE
    {
        PROGRESSION = 0,        
        COMPLETE_WAIT,
        COMPLETE_DONE,
        MAX
    }
    public enum eQUEST_TYPE
    {
        NONE = 0,
        QUEST_GUIDE,
        QUEST_ACHIEVEMENT,
        QUEST_GUIDE_GUILD,
        MAX
    }
	public enum eRANKREWARD_CHECK
	{
		eRANKREWARD_CHECK_NONE,
		eRANKREWARD_CHECK_NOT_REWARD,
		eRANKREWARD_CHECK_REWARD,
		eRANKREWARD_CHECK_MAX,
	}
	/// <summary>
	/// 서버와 클라에서 로컬 계산 할때 루트모션 타입 체크용. (서버에서 바로 가져와서 사용해도됨.)
	/// </summary>
	public enum eROOTMOTION_MOVETYPE
	{		
		START,
		HIT,
		END,
		MAX,
	}
	/// <summary>
	/// eNONE 0, eReader 1 and eReady 2, with no MAX member.
	/// </summary>
	public enum eRaidPartyMemberState_Type
	{
		eNONE = 0,
		eReader, // 준비.
		eReady, // 준비완료.

	}
	public enum eRaidPartyType
	{ 
		Multi = 0,
		Single,
		Event,
		GENERAL,
		RaidPartyType_,
		RaidPartyType_FriendRaid,
	}
	public enum eSCENARIO_NUM
	{
		SCENARIO_1 = 0,
		SCENARIO_2,
		SCENARIO_3,
		MAX
	}

	public enum eSECRET_STORE_SALE_KIND
	{
		NONE = 0,
		SPECIAL,

		MAX
	}

	/// <summary>
	/// MAX is set to 7 explicitly, equal to the seven slots ACTIVE_01 (0) through FINISHATTACK (6);
	/// the decoy and evasion indices follow as 8 and 9.
	/// </summary>
	public enum eSKILL_INDEX
	{
		NONE =-1,
		ACTIVE_01  = 0,
		ACTIVE_02,
		ACTIVE_03,
		PASSIVE_01,
		PASSIVE_02,
		DASH,
		FINISHATTACK,
		MAX	= 7,
		SKILL_INDEX_DECOY,
		SKILL_INDEX_EVASION,
	}
	/// <summary>
	/// NONE is -1, which makes START 0 the default.
	/// </summary>
	public enum eSKILL_TREE_BUTTON_TYPE
    {
        NONE = -1,
        START,
        BRONZE,
        SILVER,
        HIDDEN,
        GOLD,
        PARENTTIER,
        THIRD,
        TIER,
        eSTBT_CYCLE,
        eSTBT_SQUARE,
    }
	/// <summary>
	/// SORT_ORDER 2 and SORT_WAY_NONE 3 sit between the two directions and MAX (4).
	/// </summary>
	public enum eSORT_WAY
    {
        ASCENDING = 0,//오름차순
        DESCENDING,//내림차순
        SORT_ORDER,
        SORT_WAY_NONE,
        MAX
    }
	public enum eSTORE_BUY_TYPE
	{
		ITEM = 0,
		HERO,
		MAX
	}
	/// <summary>
	/// SWORD to STAFF share eLEADER_SKILL_INDEX's 0 to 4, and RANDOM is 5, MAX 6 and POINT 7.
	/// </summary>
	public enum eSTORE_SELECT_WEAPON
	{
		SWORD = 0,
		SPEAR,
		AXE,
		BOW,
		STAFF,
		RANDOM,
		MAX,
		POINT,
	}
	public enum eSTORE_TAP
	{
		PACKAGE = 0,//패키지 (Promotion)
		BONUSPACKAGE,//보너스패키지
		HONOR,//명예
		EQUIPMENT,//장비
		GOLD,//골드
		HEARTS,//하트
		ETC,//기타
		RAID,//시련
		PVP,//PVP
		/// <summary>
		/// GUILD = 9 and EVENT = 10 match the implicit count, with PVP at 8; a tab inserted above
		/// GUILD would make the member before it 9 as well, giving one value two names.
		/// </summary>
		GUILD = 9, // 길드
		EVENT = 10,//EVNET
		CRYSTAL,//크리스탈
		MAX,
		Adventure,
		HEROUPGRADE,
		MyAgit,
		STORE_TAP_Hero,
		STORE_TAP_Package_Hero,
		STORE_TAP_Package_Package,
		STORE_TAP_Package_Plane,
		STORE_TAP_Recommend,
		STORE_TAP_Resource
	}
	public enum eScenarioType
	{
		NONE = 0, 
		START,
		COUNT,
		REPEAT,
		END
	}
	public enum eSecretStoreCostItemType
	{
		GOLD, // 골드
		HEART, // 하트
		eMAX
	}

	/// <summary>
	/// No name has 0, so default(eSetType) is unnamed; 9 and 10 are unnamed too. AMULET = PAUNCH +
	/// 1 is 8 and MAX = STAR + 1 is 16; NECKLACE, PANTS, RING and WEAPON alias STAR 15, PAUNCH 7,
	/// EXCLAMATION 11 and SHIELD 1.
	/// </summary>
	public enum eSetType
	{
		SHIELD = 1,
		SWORD = 2,
		ARROWS = 3,
		MOON = 4,
		HEART = 5,
		THUNDER = 6,
		PAUNCH = 7,
		EXCLAMATION = 11,
		CROSS = 12,
		FIRE = 13,
		NOTE = 14,
		STAR = 15,


		AMULET = PAUNCH + 1,
		MAX = STAR + 1,
		NECKLACE = STAR,
		PANTS = PAUNCH,
		RING = EXCLAMATION,
		WEAPON = SHIELD,
	}
	public enum eSkillCameraActionStep
	{
		Up = 0, 
		FullDown = 1,
		Restore = 2,
		eStep_Max,
	}
	public enum eSkillTreeTierType
	{
		NONE = 0,
		ATTACK,
		ATTACK_SPEED,
		PHY_CRI_CHANCE,
		PHY_CRI_DAMAGE,
		IGNORE_PHY_DEFENSE_DAMAGE,
		IGNORE_SKILL_DEFENSE_DAMAGE,
		ELEMENTAL_DAMAGE,
		PHY_DEFENSE,
		SKILL_DEFENSE,
		REDUCE_PROBLEM,
		PHY_HP_DRAIN,
		SKILL_HP_DRAIN,
		HP_REGEN,
		HIT_RATE,
		EVASION,
		MOVE_SPEED,
		REFLECT_PHY_DAMAGE,
		REFLECT_SKILL_DAMAGE,
		ATTACK_TO_WORLDBOSS,
		ATTACK_TO_PLAYER,
		PHY_DEFFENSE_PENETRATE,
		SKILL_DEFFENSE_PENETRATE,
		ACTIVE1_SKILL_CHANGE,
		ACTIVE2_SKILL_CHANGE,
		ACTIVE3_SKILL_CHANGE,
		PASSIVE_SKILL_CHANGE,
		REDUCE_MELEE_DAMAGE,
		REDUCE_RANGE_DAMAGE,
		INCREASE_PROBLEM_TIME,
		SKILL_CRI_CHANCE,
		SKILL_CRI_DAMAGE,
		REDUCE_COOLTIME,
		HIDDEN,
		MAX,
		ABSORPTION_UP,
		COMBO_SKILL_BONUS_DAMAGE,
		ELEMENTAL_RESIST,
		ELEMENT_DARK,
		ELEMENT_EARTH,
		ELEMENT_FIRE,
		ELEMENT_LIGHT,
		ELEMENT_WATER,
		HIT_RECOVER_OF_ABSORPTION,
		HIT_RECOVER_OF_MAT,
		HIT_RECOVER_OF_MAX_HP,
		MAGIC_CRITICAL_DAMAGE_UP,
		MAGIC_CRITICAL_RESIST,
		PHYSICAL_CRITICAL,
		PHYSICS_CRITICAL_DAMAGE_UP,
		RESIST_CRITICAL_DAMAGE,
		SKILL_CRITICAL,
		/// <summary>
		/// Takes ACTIVE1_SKILL_CHANGE's value 23, the first of four consecutive skill-change tiers
		/// ending at PASSIVE_SKILL_CHANGE 26.
		/// </summary>
		eSKILL_TREE_TIER_TYPE_BASE_START = ACTIVE1_SKILL_CHANGE,
	}
	public enum eStageBossType
	{
		none = 0,
		midboss,
		finalboss,
		MAX,
		/// <summary>
		/// Aliases finalboss, so both names are 2.
		/// </summary>
		STAGE_BOSS_TYPE_BOSS = finalboss
	}
	public enum eStage_Specialize
	{
		NONE = 0,
		ITEM,
		EXP,
		HERO,
		STAGE_Bonus_Specialize,
		STAGE_Relic_Specialize,
		MAX,
	}

	public enum eStateText
	{
		e01,
		e02,
		e03,
		MAX
	}
	public enum eStore_Purchase_Type
	{
		// 무료 및 일반 구매제한
		FREE_ENABLE, // 무료구입 가능
		FREE_DISABLE_NORMAL_ENABLE, // 무료구입 불가, 일반구입 가능
		FREE_DISABLE, // 무료구입 불가
		// 일반 구매제한
		NORMAL_ENABLE, // 일반구매 가능
		NORMAL_DISABLE, // 일반구매 불가		
		/// <summary>
		/// Comments between the members do not affect numbering: FINITE_FREE_LIMIT continues as 5
		/// after NORMAL_DISABLE 4, up to LIMITED_OTR 9 and MAX 10.
		/// </summary>
		FINITE_FREE_LIMIT,
		FINITE_PAY,
		INFINITE_FREE,
		INFINITE_PAY_LIMIT,
		LIMITED_OTR,
		MAX
	}
	public enum eStore_Schedule_Type
	{
		// 판매 스케줄 type
		NONE = 0, // 없음
		DAY, // 매일
		/// <summary>
		/// WEEK_Sunday to WEEK_Saturday are 2 to 8, in the same Sunday-first order as
		/// System.DayOfWeek (0 to 6), so each weekly value is the DayOfWeek number plus 2.
		/// </summary>
		WEEK_Sunday, // Sunday 매주  
		WEEK_Monday, // Monday 매주
		WEEK_Tuesday, // Tuesday 매주
		WEEK_Wednesday, // Wednesday 매주
		WEEK_Thursday, // Thursday 매주
		WEEK_Friday, // Friday 매주
		WEEK_Saturday, // Saturday 매주	
		MONTH, // 매달
		COOLTIME, // 쿨타임 주기 일자별
		
		/// <summary>
		/// CHARGE_PACKAGE continues at 11 after COOLTIME 10, and DAY_10 precedes DAY_2, so these
		/// numbers do not follow the day counts.
		/// </summary>
		CHARGE_PACKAGE,
		DAY_10,
		DAY_2,
		DAY_3,
		DAY_5,
		DAY_6,
		FREEBUY,
		WEEKLY,
		WEEKLY_4_DAYS,
		WEEKLY_5_DAYS,
		MAX
	}
	/// <summary>
	/// 서버와 클라 공용.
	/// 소환에 사용되는 Type에 따라 현재 자신의 최대 횟수 플레이어 UI갱신.
	/// RENEW 일때는 리셋 시간도 보여주어야 함.
	/// </summary>
	public enum eSummonType
	{
		NONE = 0,
		ADD, // 추가 소환
		RENEW, // 일일 갱신
		SINGLE,
		SUMMON,
		SUMMON_COLLECT,
		MAX
	}
	public enum eTEAM_EDIT
	{
		SCENARIO = 0,
		RAID,
		PVP,
		MAZE,
		DEPRAVITY_TEMPLE,
		MAX
	}
	/// <summary>
	/// eUIForm_NONE is 7, not 0, so default(eUI_FORM) is INVENTORY.
	/// </summary>
	public enum eUI_FORM
	{
		INVENTORY = 0,
		LEADER_MANAGEMENT,
		HERO_MANAGEMENT,
		BATTLE_RESULT_REWARD,
		SMITHY_DIRECTION,
		UI_FORM_LOBBY,
		eAchievement,
		eUIForm_NONE,
		eUI_FORM_ENCHANT,
		eUI_FORM_EVOLUTION,
		eUI_FORM_STRENGTHEN,
		MAX,
	}

	public enum eUSERSUBDATA_TYPE
    {
        NONE = 0,
        /// <summary>
        /// HERO_UNLOCK_INFO_0 to _9 are 1 to 10, so info n has value n + 1; OPTIONMASK ends at 19
        /// and MAX is 20.
        /// </summary>
        HERO_UNLOCK_INFO_0,
        HERO_UNLOCK_INFO_1,
        HERO_UNLOCK_INFO_2,
        HERO_UNLOCK_INFO_3,
        HERO_UNLOCK_INFO_4,
        HERO_UNLOCK_INFO_5,
        HERO_UNLOCK_INFO_6,
        HERO_UNLOCK_INFO_7,
        HERO_UNLOCK_INFO_8,
        HERO_UNLOCK_INFO_9,
        RUNE_PAGE_INFO,
        COMMON_ATB,
        GUILD_JOIN_DELAY,        
        ITEM_MAKE_SLOT_4,
        ITEM_MAKE_SLOT_5,
		CAMP_INFO,
		COMBINATION_SKILLLEVEL,

        LAST_GUILD_RELEASE_TIME,
        OPTIONMASK,
        MAX
    }
	public enum eUSER_COMMON_ATB_TYPE
	{
		NONE = 0,
		AUTOBATTLE,
		AUTOSKILL,
		SHOW_COSTUME_CAP,
		SHOW_COSTUME_DRESS,
		USER_COMMON_ATB_FLAG_FREE_ACTIONPOWER_USE,
		MAX
	}
	public enum eUSER_DETAIL_TYPE
    {
        GUILD_MAKE_CONTRIBUTE = 0,
        SCENARIO_POINT_BUY_COUNT,
        MAX
    }
	public enum eVoteStarte
	{
		eNONE = 0,
		eOK,
		eNO,
	}
	public enum eWEAPON_TYPE
	{
		/// <summary>
		/// WEAPON_NONE 0, SWORD 1 to SPIT 9 and MAX_WEAPON_NUM 10; ALL and the grouped kinds after
		/// it start at 11.
		/// </summary>
		WEAPON_NONE = 0,
        WEAPON_SWORD,
        WEAPON_SPEAR,
		WEAPON_AXE,
		WEAPON_BOW,
		WEAPON_STAFF,
		WEAPON_CLAW,
		WEAPON_PUNCH,
		WEAPON_BUTTING,
		WEAPON_SPIT,
		MAX_WEAPON_NUM
		,
		ALL,
		CLOSE_RANGED,
		GREAT_SWORD,
		GUN,
		MAGIC,
		PIERCE,
		SIDE_BLADE,
		SLASH,
		STAR,
		TWO_HAND,
		WEAPON_MAGIC,
		eWEAPON_TYPE_ACCESSORY,
		eWEAPON_TYPE_ARMOR,
		eWEAPON_TYPE_CHAINSAW,
		eWEAPON_TYPE_HAMMER,
		eWEAPON_TYPE_HELMET,
		eWEAPON_TYPE_MAGIC,
		eWEAPON_TYPE_ONEHAND,
		eWEAPON_TYPE_SHIELD,
	}
	public enum eWaveMoveType
	{
		STAY = 0,
		MOVE
	}
	public enum eWorldRaidType
	{
		/// <summary>
		/// eHard is 0 and so the default, ahead of eNormal 1.
		/// </summary>
		eHard,
		eNormal,

		eMax
	}
}
