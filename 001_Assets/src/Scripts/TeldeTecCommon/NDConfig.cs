namespace Teldetec.COMMON
{
	public enum AIPatternType
	{
		none,
		SKILL_Once,
		SKILL_afterMOVE,
		SKILL_MultiDamage,
		SKILL_Line,
		SKILL_Line_Spot,
		SKILL_SUMMON,
		SKILL_Sector,
		SKILL_Pierce,
		MySelf_Groggy,
		Return_RandomPos,
		Animation_Warp,
		Warp_Attack,
		SKILL_Dash,
		SKILL_DEBUFF_FIELD_MOVE,
		
		/// <summary>
		/// MAX is 15, one past SKILL_DEBUFF_FIELD_MOVE. Members added above it raise it.
		/// </summary>
		MAX,
	}
	
	public enum BATTLE_AUTOTYPE
	{
		NONE,
		AUTO_BATTLE,
		AUTO_SKILL,		
		MAX,
		/// <summary>
		/// Every name from here on is an alias of NONE, AUTO_BATTLE or AUTO_SKILL, so only 0 to 3
		/// exist. ToString on a shared value may return any of its names.
		/// </summary>
		AUTO_ALL = AUTO_SKILL,
		AUTO_OFF = NONE,
		AutoBattle_Attack = AUTO_BATTLE,
		AutoBattle_AttackSkill = AUTO_SKILL,
		BATTLE_AUTOTYPE_ATK = AUTO_BATTLE,
		BATTLE_AUTOTYPE_OFF = NONE,
		BATTLE_AUTOTYPE_SKILL = AUTO_SKILL,
		BATTLE_AUTO_NO = NONE,
		MANUAL = NONE,
		ManualBattle = NONE,
		NORMAL = NONE,
		NOTUSE = NONE,
		eAUTONONE = NONE,
	}
	
	public enum CastingEffectPos
	{
		CHAR,
		GROUND,
		MAX
	}

	public enum DashOnOff
	{
		/// <summary>
		/// On is 0, so an unset DashOnOff reads as On.
		/// </summary>
		On,
		Off
	}
	
	public enum DashType
	{
		HERO,
		MONSTER,
		/// <summary>
		/// MAX is 2. DASH is 3, outside the range below MAX.
		/// </summary>
		MAX,
		DASH,
	}
	
	public enum HitType
	{
		ATTACK,		// 일          반 공격
		CRITICAL,	// 치명타 공격
		HEAL,		// 힐
		BUFF,       // 버프
		TOTAL,      // 토탈 뎀지 표시			
		MISS,		// 놓침 문구
		ITEM,       // 아이템 사용
		SKILL,      // 모든 스킬.
		STATE,      // DeBuff State (기절, 슬립, CC기 etc..)
		REVIVAL,	// 아이템 부활
		PHASE_DAMAGE,
		STRONG,		// 강인		
		AreaDamage,
		AreaHeal,
		Critical_Skill_Miss,
		DODGE,
		DamageUp,
		GroggyCritical,
		GroggyMiss,
		HEAL_CRITICAL,
		HT_DEFENSE_END,
		HT_HP_DRAIN,
		MAGIC,
		eHitType_FinalStrikeCritical,
	}
	
	
	public enum PassiveConditionType
	{
		/// <summary>
		/// Passive 설정 조건 타입
		/// </summary>
		
		NONE,
		COND_ATTACK,						// 일반 공격을 할 때
		COND_ATTACK_CRITICAL,				// 치명타 공격을 할 때
		COND_DEFENSE,						// 일반 공격을 받을 때
		COND_DEFENSE_CRITICAL,				// 치명타 공격을 받을 때
		COND_SKILL_USE,						// 스킬을 사용할 때
		COND_SKILL_HIT,						// 스킬이 일반 히트할 때
		COND_SKILL_HIT_CRITICAL,			// 스킬이 치명타 히트할 때
		COND_SKILL_DEFENSE_BYFRIEND,		// 아군이 스킬을 받을 때
		COND_SKILL_DEFENSE_CRITICAL_BYFRIEND,	// 아군이 치명타 스킬을 받을 때
		COND_SKILL_DEFENSE_BYENEMY,				// 적이 스킬을 받을 때
		COND_SKILL_DEFENSE_CRITICAL_BYENEMY,	// 적이 치명타 스킬을 받을 때
		COND_HP_UP_MYSELF,					// 내 HP가 이하로 떨어졌을 때
		COND_HP_DOWN_MYSELF,				// 내 HP가 이상일 때
		COND_HP_UP_FRIEND,					// 아군 HP가 이하로 떨어졌을 때
		COND_HP_DOWN_FRIEND,				// 아군 HP가 이상일 때
		COND_HP_UP_ENEMY,					// 적 HP가 이하로 떨어졌을 때
		COND_HP_DOWN_ENEMY,					// 적 HP가 이상일 때
		COND_INPROBLEM_MYSELF,
		COND_INPROBLEM_FRIEND,
		COND_INPROBLEM_ENEMY,
		COND_HIT_DEATHBLOW,					// 죽을 뻔 했을 때
		COND_HIT_HP_OVER,					// 충분히 기습적으로 타격 받았을 때		
		COND_TAG,							// 태그에 걸렸을 때
		COND_GROGGYEVENT_SUCCESS,			// 그로기 이벤트 발동 성공했을 때		
		COND_DIE_TO_ENEMY,					// 적에 의해 죽었을 때
		COND_DIE_TO_LIFETIME,				// 시간에 의해 죽었을 때
		COND_DIE,							// 죽었을 때.
		COND_CREATE_CHARACTER,				// 캐릭터가 탄생했을 때
		/// <summary>
		/// MAX is 29, one past COND_CREATE_CHARACTER. PASSIVE_TARGET is 30, beyond it.
		/// </summary>
		MAX,
		PASSIVE_TARGET,
	};
	
	public enum PassiveEffectType
	{
		NONE,
		PS_RATE_ADD_ATTACK,					// 공격력 증가				(*a*)
		PS_RATE_ADD_DAMAGE,					// 대미지 증가				(*a*)
		PS_ADD_PHY_DEFENSE,					// 물리 방어력 무시			(*b*)
		PS_ADD_SKILL_DEFENSE,				// 스킬 방어력 무시			(*b*)
		PS_RATE_REDUCE_HIT_DAMAGE,			// 대미지 감소				(*a*)
		PS_RATE_ADD_ATTACK_SPEED,			// 전투 공격 속도 증가		(*a*)
		PS_RATE_ADD_MOVE_SPEED,				// 대형 이동 속도 증가		(*a*)
		PS_RATE_ADD_HIT,					// 명중률 증가 				(*a*)
		PS_RATE_ADD_EVASION,				// 회피율 증가				(*a*)
		PS_RATE_ADD_PHY_CRI_CHANCE,			// 일반 공격 치명타 확률 증가(*a*)
		PS_RATE_ADD_SKILL_CRI_CHANCE,		// 스킬 치명타 확률 증가	(*a*)
		PS_RATE_ADD_PHY_CRI_DAMAGE,			// 일반 공격 치명타 데미지 증가(*a*)
		PS_RATE_ADD_SKILL_CRI_DAMAGE,		// 스킬 치명타 데미지 증가	(*a*)
		PS_RATE_ADD_PHY_HP_DRAIN,			// 일반 공격 HP 흡수 증가	(*a*)
		PS_RATE_ADD_SKILL_HP_DRAIN,			// 스킬 HP 흡수 증가		(*a*)
		PS_RATE_REDUCE_PHY_CRI_HIT_CHANCE,	// 일반 공격 치명타 적중률 감소(*b*)
		PS_RATE_REDUCE_SKILL_CRI_HIT_CHANCE,// 스킬 치명타 적중률 감소(*b*)
		PS_ADD_IGNORE_PHY_DEFENSE_DAMAGE,	// 일반 공격 관통 대미지	(*a*)
		PS_ADD_IGNORE_SKILL_DEFENSE_DAMAGE,	// 스킬 공격 관통 대미지	(*a*)
		PS_RATE_ADD_REFLECT_PHY_DAMAGE,		// 반사 대미지				(*a*)
		PS_RATE_ADD_REFLECT_SKILL_DAMAGE,	// 스킬 반사 대미지 증가	(*a*)
		PS_RATE_REDUCE_COOLTIME,			// 스킬 쿨타임 감소			(*b*)
		PS_ADD_HP_REGEN,					// Hp 지속 회복 추가		(*a*)
		PS_ADD_REDUCE_PROBLEM,				// 상태이상 감소
		PS_RATE_REDUCE_PROBLEM_TIME,		// 상태이상 시간 감소
		/// <summary>
		/// MAX is 26, one past PS_RATE_REDUCE_PROBLEM_TIME.
		/// </summary>
		MAX,
	};
	
	public enum PassiveTargetType
	{
		MYSELF,
		FRIEND,
		WE,
		ENEMY,
		PARENT,				// 내가 먼저니라 타겟이 됐을 때
		/// <summary>
		/// MAX is 5.
		/// </summary>
		MAX,
	};

	public enum Pose
	{
		Base,
		Guard,
		/// <summary>
		/// MAX is 2. The members after it are 3 and up.
		/// </summary>
		MAX,
		/// <summary>
		/// BATTLE/Battle and NORMAL/Normal are separate values that differ only in case, so a
		/// case-insensitive Enum.Parse cannot be relied on to choose between them.
		/// </summary>
		BATTLE,
		Back,
		Battle,
		Dash,
		EST,
		Front,
		Move,
		NORMAL,
		Normal,
		STF,
	};
	
	public enum ProjectorType
	{
		NONE,							//. 없음
		CIRCLE_A,		//. 타점이 A원
		CIRCLE_H,		//. 타점이 H원
		CIRCLE_M,		//. 타점이 M원
		CIRCLE_S,		//. 타점이 S원
		LINE,			//. 직선
		LINE2,		//. 직선2 (사각 프러스텀)
		SECTOR,			//. 부채꼴	
		SECTOR2,		//. 부채꼴2
		SECTOR3,
		DASH,
		/// <summary>
		/// MAX is 11. DONUT_HALF onward are 12 and up.
		/// </summary>
		MAX,
		DONUT_HALF,
		DONUT_SPREAD_HALF,
		FAN0_HALF,
		FAN1_HALF,
		FORWARD,
		PROJECTOR_BOX,
		PROJECTOR_BOX_TYPE,
		PROJECTOR_BOX_TYPE2,
		PROJECTOR_DOUBLE_CIRCLE,
		PROJECTOR_LINE_BOMB,
		PROJECTOR_PARTICLE,
		PROJECTOR_PIERCE_BOX,
		RECT,
		RECT0_HALF,
		TrangleLine,
	}
	
	public enum RaidMapOpenTestControl
	{		
		/// <summary>
		/// pass is 0, the default value.
		/// </summary>
		pass,
		open,
		close,
		MAX
	}
	
	public enum RaidMapOpenType
	{
		eRaidDayType,
		eRaidWorldType,
		GUILD_RAID,
	}
	
	public enum RaidMapState
	{
		/// <summary>
		/// 0 is the default, so an unset state reads as not open.
		/// </summary>
		eRaidMap_NOT_Open,
		eRaidMap_Open
	}	
	
	public enum SKILL_TARGET
	{
		none,
		long_distance,
		short_distance,
		user,	
		low_hp,	
		/// <summary>
		/// MAX is 5.
		/// </summary>
		MAX,
	}

	public enum SkillGetOutType
	{
		NONE,
		Touch,		//. 만지면 도망감.
		Shake,		//. 흔들면 도망감.
		Tag,		//. Tag하면 도망감. -테이블 추가 설정이 필요함.
		/// <summary>
		/// MAX is 4. ESCAPE_AUTO onward are 5 and up.
		/// </summary>
		MAX,
		ESCAPE_AUTO,
		ESCAPE_USER,
		SkillGetOutType_HitClose,
		SkillGetOutType_HitOpen,
	}
	
	public enum SkillType
	{
		DAMAGE,				//. 데미지 효과
		DAMAGE_DASH,
		DAMAGE_WARPACTOR,	//. 워프하면서 데미지
		DAMAGE_AFTER_DIE,	//	죽은후 데미지
		DAMAGE_APPEAR,		//. 워프 등장 데미지
		HEAL,				//. 힐 효과
		BUFF,				//. 버프 효과
		DEBUFF,				//. 디버프 효과		
		BUFF_POSITION,		//. 버프 위치 효과
		SUMMON,				//. 소환 효과
		SUMMON_NDTPos,		//. 소환 NDTPos 좌표를기준으로 소환
		DASH,				//. 돌진 효과
		DASH_BULLET,		//. 투사체와 함께 돌진하는 돌진
		After,				// After 후 스킬 발동.
		PROBLEM_AFTERDAMAGE,	// After로 걸리는 상태이상(sleep,stun) 후 스킬 발동
		PROVOKE,
		MULTIDAMAGE,			// 여러명에게 데미지
		MULTIDAMAGE_TARGET,		// 여러명 타겟에게 데미지 (방사형)
		REVIVAL,				// 부활
		
		BUFF_FIELD,
		BUFF_FIELD_FOLLOWACTOR,	
		DEBUFF_FIELD,		
		DEBUFF_FIELD_FOLLOWACTOR,
		DEBUFF_FIELD_MOVE,
		DEBUFF_FIELD_ACTION,
		
		SKILLBULLET,			// 투사체
		SKILLBULLET_HIT4,		// 투사체
		SKILLBULLET_DEBUFF,		// 투사체
		
		RAIDBOSS_MOVESECTOR,	// 레이드 보스 -> 왼쪽으로 숨으면서 맵을 이동
		
		MULTISHOT_TARGET,
		
		/// <summary>
		/// MAX is 30, one past MULTISHOT_TARGET. AREA_BELOW_TARGET onward are 31 and up, and DAMAGE
		/// (0) is the default.
		/// </summary>
		MAX,
		AREA_BELOW_TARGET,
		AREA_BELOW_TARGET_PARENT,
		ATTACK_CHARGE_TOGLE_SKILL,
		BUFF_TO_CHARHP,
		BUFF_TO_PARTY,
		Body4,
		CASTING_SKILL,
		DEBUFF_TO_CHARHP,
		DEBUFF_TO_ENEMY,
		DEBUFF_U_SKILL,
		DEFAULT_ATTACT,
		DRAG_OBJECT,
		DROP_ATTRIBUTE_TAKE_DOTDAMAGE,
		Destroy1,
		FixedBullet1,
		HERO_EFFECT,
		HIDEANDSEEK,
		INSTANTANEOUS_USE,
		LEADER,
		LINK_ATTACK_SKILL,
		Latent1,
		Latent2,
		MOVETOSKILL,
		NORMAL_ATTACK,
		NOT_RETURNING_OR_BINDING,
		PROJECTILE_EFFECT_TARGET,
		PROJECTILE_TARGET,
		RAID_BOSS_SKILL,
		SKILLTYPE_EVASION,
		SKILLTYPE_UNKOWN,
		SKILL_TYPE_CHARAGGRO_UP,
		SKILL_TYPE_CONTINUOUS,
		SKILL_TYPE_FATALITY,
		SKILL_TYPE_FIELD_ATTACK,
		SKILL_TYPE_FIELD_BUFF_TOGGLE,
		SKILL_TYPE_MAGIC,
		SKILL_TYPE_MAGIC_ATTACK,
		SKILL_TYPE_MAGIC_BUFF,
		SKILL_TYPE_MAGIC_DEBUFF,
		SKILL_TYPE_MAGIC_DOT,
		SKILL_TYPE_MAGIC_FIELD_BUFF,
		SKILL_TYPE_MAGIC_FIELD_SKILL_ATTACK,
		SKILL_TYPE_MAGIC_FIELD_WEAPON,
		SKILL_TYPE_MAGIC_MULTIPLE_PIERCE,
		SKILL_TYPE_MAGIC_PIERCE,
		SKILL_TYPE_MAGIC_SINGLE_PIERCE,
		SKILL_TYPE_MULTI_CIRCLE_DAMAGE,
		SKILL_TYPE_MULTI_SECTOR,
		SKILL_TYPE_PASSIVE_ATTACK,
		SKILL_TYPE_PASSIVE_SPECIAL,
		SKILL_TYPE_SUMMON_RANDOM,
		SKILL_TYPE_SUMMON_REBORN,
		SKILL_TYPE_WARP,
		SKILL_TYPE_WEPONMAGIC_BUFF,
		SMASH_ATTACK,
		SPRINT_ATTACK_SKILL,
		ST_TYPE_MOVE_DASH,
		ST_TYPE_MOVE_DASH2,
		ST_TYPE_USER_SKILL_METEO,
		ST_TYPE_USER_SKILL_THUNDER,
		SkillTree,
		SummonGatling,
		TOGLE_ATTRIBUTE_AND_PARTICLECOLLISION,
		TOGLE_ATTRIBUTE_TAKE_DAMAGE,
		TRANSFORM,
	};

	public enum SkillUseType
	{
		HERO_ACTIVE,
		HERO_PASSIVE,
		HERO_COMBINATION,
		FINISH_ATTACK_SKILL,
		/// <summary>
		/// MAX is 4. HERO_ACTIVE (0) is the default.
		/// </summary>
		MAX,
		AI,
		ALL_TARGET,
		Ally,
		Attack,
		Common,
		LEADERSKILL,
		Normal_Skill,
		SKILL_AUTO_USE,
		SKILL_TREE_PLAYER_USER,
		TYPE_3,
	}

	public enum StateType
	{
		NONE,
		Stun,       
		Sleep,
		Charm,      
		Airborne,
		Knockback,  
		Pull,       
		Groggy,     
		Silence,    
		Terror,     
		Cognition,  
		Rigor,		
		Flying,
		Tag_Scene,  
		Oppression, 
		Bind,	 
		Norecover,
		Shock,
		Provoke,
		Debuff,
		/// <summary>
		/// MAX is 20, one past Debuff. ACTOR_COMA onward are 21 and up.
		/// </summary>
		MAX,
		ACTOR_COMA,
		ACTOR_TARGET_FIND,
		Already_RunAway,
		CONFUSION,
		DASH,
		DOWN,
		EscapeRegion,
		FROZEN,
		ForceAttack,
		ForceMove,
		HOLD,
		ICE,
		NOT_USE_SKILL,
		PROBLEM_CLEAR_CONTINUE,
		PROBLEM_KNOCKBACK_ANOTHER,
		SKILL_ATTACK,
		STATE_FREEZE,
		STONE,
		ST_ATKDOWN,
		ST_BLIND_WHOLE,
		ST_CONFUSION,
		UNTARGETABLE,
		WORD,
		s_Armor,
		s_AttackGuardOff,
		s_Drag,
		s_Fear,
		s_Helpless,
		s_KnockbackFromObject,
		s_Paralyze,
		s_Poison,
		s_Sacrifice,
		s_StandUp,
		s_UpperSmash,
	};	

	public enum TargetType
	{
		TERRAIN,				//. 지정 범위 데미지
		MULTI,					//. 다수 지정 데미지
		SINGLE,					//. 단일 지정 데미지
		NOW_CHARPOS,			//. 현재 시전한 캐릭터의 위치 - 회복 스킬
		ONLY_MYSELF,			//. 자기 자신
		NONTARGET_HIT,			//	논타겟 스킬( 충돌판정 ) 애니에만 따라다니는 형식. 투사체 
		NONTARGET_PASS,			//	논타겟 스킬( 충돌무시 ) 애니에만 따라다니는 형식. 투사체
		NONTARGET_CURVE,		//	논타겟 스킬( 곡선운동 ) 장판 형식. 투사체 ( X로 날아간 후 Z좌표 위치로 이동 )
		NONTARGET_MULTISHOT_HIT,	//	논타겟 스킬( 충돌무시 ) 여러개 생성, 잠시 멈췄다가
		NONTARGET_MULTISHOT_PASS,	//	논타겟 스킬( 충돌무시 ) 여러개 생성, 잠시 멈췄다가 충돌무시
		NONTARGET_FOLLOW_ACTOR,
		/// <summary>
		/// MAX is 11, one past NONTARGET_FOLLOW_ACTOR.
		/// </summary>
		MAX,
		ALLY_ALL,
		Ally2,
		Ally3,
		Area_AllAlone,
		Area_Alone,
		ENEMY_ALL,
		ENEMY_TARGET,
		ETT_LOCKON_BULLET,
		ETT_LOCKON_TARGET,
		ETT_LOCKON_TARGET_NONE,
		ETT_STRIGHT,
		ETT_TARGET,
		EnemeyArea,
		LAST_DIRECTION,
		MULTI_PROJECTILE_TARGET,
		MULTI_PROJECTILE_TARGET_SUMMON,
		/// <summary>
		/// NONE is 28, not 0, so an unset TargetType reads as TERRAIN rather than NONE.
		/// </summary>
		NONE,
		PARTY,
		RELEASE_AREA_TARGET_SKILL,
		TAGET_PROJECTOR,
		TARGET_CIRCLE,
		TARGET_CONE,
		TARGET_CONE_MULTI_SHOT,
		TARGET_ONETOUCH,
		TARGET_PROJECTOR_MULTI_SHOT,
		TARGET_SELFTOUCH,
		TOUCH_ALLY,
		TOUCH_ENEMY,
		Zone1,
	};
	
	public enum UseType
	{
		CHAR,//영웅spc 레벨업재료 
		ITEM,//아이템 
		/// <summary>
		/// MAX is 2.
		/// </summary>
		MAX
	}

	public enum eACHIEVEMENT_TERM
	{
		all_complete,
		send_point,
		raid_challenge,
		adventure_clear,
		adventure_stage_clear,
		adventure_level_clear,
		maze_clear,
		maze_stage_clear,
		pvp_challenge,
		pvp_victory,
		pvp_defeat,
		pvp_grade,
		monster_kill,
		item_collection,
		equip_collection,
		equip_grade_collection,
		equip_upgrade,
		equip_evolution,
		item_sell,
		item_awake_achieve,
		item_transcendence_achieve,
		item_compose_achieve,
		sol_hire,
		sol_levelup,
		skill_upgrade,
		camp_use,
		guild_make_item,
		guild_conquer_complete,
		guild_pvp_win,
		use_roulette,
		depravity_temple_challenge_achieve,
		expedition_challenge_achieve,
		secret_store_reset,
		/// <summary>
		/// MAX is 33, one past secret_store_reset.
		/// </summary>
		MAX
	}

	public enum eACHIEVEMENT_TYPE
	{
		BATTLE,
		SOLDIER,
		EQUIPMENT,
		GENERAL,
		/// <summary>
		/// UIACHIEVE_MAX (4) closes BATTLE to GENERAL (0 to 3). EVENT and NEW (5, 6) are closed by
		/// UIACHIEVE_EVENT_MAX (7).
		/// </summary>
		UIACHIEVE_MAX,
		EVENT,
		NEW,
		UIACHIEVE_EVENT_MAX,
		/// <summary>
		/// Jumps to 100, so 8 to 99 are unused. DAILY to MONTHLY are 100 to 102, UIMISSION_MAX is
		/// 103 and MAX is 104. Later members continue from 105.
		/// </summary>
		DAILY = 100,
		WEEKLY,
		MONTHLY,
		UIMISSION_MAX,
		MAX,
		AGIT_BUILDING_LEVEL,
		AGIT_BUILDING_LEVEL_COUNT,
		AGIT_BUILDING_LEVEL_COUNT_TOP,
		AGIT_BUILDING_LEVEL_TOP,
		AGIT_HEROBOX_CLEAR_COUNT,
		AGIT_LEVELUP,
		ATTENDANCE_COUNT,
		COMP_COLLECTION,
		DONATION_BOSS,
		DT_STAGEPAKAGE_LEVELUP,
		DUNGEON_BUY_COUNT,
		DUNGEON_REWARD_COUNT,
		DUNGEON_TAKE_COUNT,
		GETNEW_SCACHIEVEMENT,
		GETRESULT_SCACHIEVEMENT,
		GUILDWAR_ATKCOUNT,
		GUILDWAR_HIGH_SCORE_WIN_RATE,
		GUILDWAR_MERCENARY,
		GUILDWAR_WIN_COUNT,
		HEROLEVELUP_COUNT,
		ITEM_ENCHANT_COUNT,
		ITEM_UPGRADE_COUNT,
		LEAGUEPOINT_MAX,
		LEAGUEPOINT_TOTAL,
		QUEST_CATEGORY_CLEAR_COUNT,
		RAID_CUR_KILLCOUNT,
		STAGE_ALL_CLEAR,
		STAGE_CHALLENGEMODE,
		STAGE_MAX_STEP,
		STAGE_STEP_CLEAR,
		STAGE_STEP_CLEARCOUNT,
		STAGE_STEP_CURCLEARCOUNT,
		TOTAL_ACHIEVEMNET_COUNT,
		TOTAL_AGIT_BUILDINGLEVEL_SUM,
		TOTAL_AGIT_LEVEL_SUM,
		TOTAL_BOSS_KILLCOUNT,
		TOTAL_BOSS_MAX_KILLCOUNT,
		TOTAL_DMGPRESS_COUNT,
		TOTAL_DMGRECV_COUNT,
		TOTAL_DTPACKETLEVEUP_COUNT,
		TOTAL_EVENT_COUNT,
		TOTAL_FEELLOVE_COUNT,
		TOTAL_GTBATTLECLEAR,
		TOTAL_HEROLEVEUP_COUNT,
		TOTAL_KILLCOUNT,
		TOTAL_MONEY_COUNT,
		TOTAL_QUEST_COUNT,
		TOTAL_RANKING_MAX_FLOOR,
		TOTAL_WEEK_BATTLECLEAR,
		WORLD_BOSS_DAMAGE
	}

	public enum eACTIONPOWER_TYPE
	{
		SCENARIO,
		RAID,
		PVP,
		MAZE,
		SKILLPOINT,
		/// <summary>
		/// MAX is 5. DAYRAID onward are 6 and up.
		/// </summary>
		MAX,
		DAYRAID
		,
		ACTIONPOWER_STAT_NORMAL,
		ACTIONPOWER_TYPE_ALL,
		BATTLE_STAGE_SEL,
		CHALLENGE,
		CONTENT,
		DEPRAVITY_TEMPLE,
		DREAM,
		EACTIONPOWER_TYPE_LOBBY,
		GUILD_STATION,
		HEART,
		NONE,
		NORMAL,
		NORMAL_BATTLE,
		NULL,
		ROUND,
		STAMINA,
		WAKAN1,
		WAKAN2,
		eACTIONPOWER_BATTLE_MATCHING,
		eACTIONPOWER_TYPE_DUNGION,
		eACTIONPOWER_TYPE_TITLE,
		eACTION_COUNT,
		eACTION_POWER_HERO_INFO,
	}

	public enum eAGIT_BUILDING_TYPE
	{
		NONE,
		GOVERNMENT,
		FORGE,
		ACADEMY,
		BARRACKS,
		WOOD,
		IRON,
		CRYSTAL,
		/// <summary>
		/// MAX is 8. The lowercase none (9) is a different value from NONE (0).
		/// </summary>
		MAX,
		none
		,
		AGIT_DEFENSE,
		BUILDING_POP,
		END,
		ENVIRONMENT_LAB,
		MINE,
		PUB,
		BUILDER_HUT,
		TOWER,
		/// <summary>
		/// Alias of WOOD (5), not a new value. ToString on 5 may return either name.
		/// </summary>
		STORAGE = WOOD,
	}

	public enum eAGIT_INVEN_ADD_TYPE
	{
		NONE,
		PRODUCTION,
		BATTLE,
		/// <summary>
		/// MAX is 3. CRAFTING is 4.
		/// </summary>
		MAX,
		CRAFTING,
	}

	public enum eAGIT_RESEARCH
	{
		TYPE_1,
		TYPE_2,
		/// <summary>
		/// MAX is 2.
		/// </summary>
		MAX
	}

	public enum eAGIT_RESEARCH_VALUETYPE
	{
		PERCENT,
		NUM,
		MAX
	}
}
