/*
 * Defines registration-number bounds and a long table of effect keys, all as compile-time
 * constants, with no fields, methods or state. Each string constant gives a symbolic name to a
 * key, and only the string value is ever passed on, so the name alone says nothing about what is
 * loaded. Several names do not match their values letter for letter. Any search across assets or
 * data must use the value. Because every member is const, C# substitutes the value into each using
 * line at compile time, so a changed value takes effect only in code compiled after the change.
 */
using UnityEngine;

public class EffectDefine
{
	/// <summary>
	/// Zero is the registration number reserved as invalid, so it must stay distinct from
	/// START_REGIST_NUM. Because the type is uint, no registration number can be negative, and zero
	/// is the only value below the start.
	/// </summary>
	public const uint	INVALID_REGIST_NUM	=	0;
	/// <summary>
	/// Numbering begins one above INVALID_REGIST_NUM. A counter that starts here and adds one each
	/// time would produce 1, 2, 3 and so on. It reaches INVALID_REGIST_NUM again only by wrapping
	/// past uint.MaxValue (4294967295) in an unchecked context.
	/// </summary>
	public const uint	START_REGIST_NUM	=	1;

	/// <summary>
	/// The two critical-hit constants hold different strings, BLOOD_CRITICAL and
	/// DEFAULT_CRITICAL_RED. Choosing between them is left entirely to the caller.
	/// </summary>
	public const string CODE_HIT_CRITICAL = "FX_HIT_BLOOD_CRITICAL"; //치명타
	public const string CODE_HIT_DEFAULT_CRITICAL_RED = "FX_HIT_DEFAULT_CRITICAL_RED";  //치명타.
	/// <summary>
	/// CODE_HIT and CODE_HIT_DEFAULT_CRITICAL_RED share the FX_HIT_DEFAULT_RED stem, but the
	/// critical value adds the word CRITICAL in the middle, so neither string is a prefix of the
	/// other.
	/// </summary>
	public const string CODE_HIT = "FX_HIT_DEFAULT_RED"; //일반타

	public const string CODE_HIT_BLUE = "FX_HIT_DEFAULT_BLUE"; //회피/블럭

	public const string CODE_COMPOSE_HERO = "FX_DIRECT_COMPOSE_HERO"; //영웅합성
	public const string CODE_DIRECT_REINFORCE = "FX_DIRECT_REINFORCE"; //무기강화	
	public const string CODE_SOLDIER_GET = "FX_DIRECT_SOLDIER_GET"; //무기획득	

	/// <summary>
	/// The BACK and FRONT keys and the bare CODE_HERO_GET key are three separate strings. Using one
	/// does not imply the others.
	/// </summary>
	public const string CODE_HERO_GET_BACK = "FX_DIRECT_HERO_GET_BACK"; //영웅획득(배경)
	public const string CODE_HERO_GET_FRONT = "FX_DIRECT_HERO_GET_FRONT"; //영웅획득(전경)
	public const string CODE_HERO_GET = "FX_DIRECT_HERO_GET"; //영웅획득

	public const string CODE_HERO_HIRE = "FX_HEROHIRE"; //영웅선택->고용팝업 이펙트

	public const string CODE_HERO_REBIRTH = "FX_HERO_REBIRTH"; //영웅분해
	public const string CODE_HERO_EVOLUTION = "FX_HERO_EVOLUTION"; //영웅진화

	public const string CODE_TWINKLE_STAR = "FX_TWINKLE_STAR"; //아기 별 이펙트 
	public const string CODE_TWINKLE_STAR1 = "FX_TWINKLE_STAR1"; //강화합성뽑기 별이펙트
	public const string CODE_TWINKLE_MARBLE = "FX_TWINKLE_MARBLE"; //영웅 블링블링

	/// <summary>
	/// The digit in the name does not follow the digit in the value. CODE_HERO_EMPLOY_1 holds
	/// TYPE_2 and CODE_HERO_EMPLOY_2 holds TYPE_1, while _3 and _4 line up. Renumbering either side
	/// changes which key a caller gets.
	/// </summary>
	public const string CODE_HERO_EMPLOY_1 = "FX_HEROEMPLOY_TYPE_2";
	public const string CODE_HERO_EMPLOY_2 = "FX_HEROEMPLOY_TYPE_1";
	public const string CODE_HERO_EMPLOY_3 = "FX_HEROEMPLOY_TYPE_3";
	public const string CODE_HERO_EMPLOY_4 = "FX_HEROEMPLOY_TYPE_4";

	public const string CODE_HERO_COMPOSE = "FX_DIRECT_HERO_COMPOSE"; //보통타입
	public const string CODE_HERO_COMMON = "FX_DIRECT_HERO_COMMON";   //윈도우 타입

	/// <summary>
	/// In this group each name is spelled exactly like its value.
	/// </summary>
	public const string FX_UI_GIVEITEM	=	"FX_UI_GIVEITEM";
	public const string FX_UI_ITEMBOX_GLOW	=	"FX_UI_ITEMBOX_GLOW";
	public const string FX_UI_MAP_KNIGHT	=	"FX_UI_MAP_KNIGHT";
	public const string FX_UI_MAP_FEMALE	=	"FX_UI_MAP_FEMALE";
	public const string FX_UI_MAP_MALE	=	"FX_UI_MAP_MALE";

	public const string FX_UI_RAID_BATTLECOUNT	=	"FX_UI_RAID_BATTLECOUNT";

	/// <summary>
	/// The four debuff keys share the FX_DEBUFF_ prefix in both name and value.
	/// </summary>
	public const string CODE_DEBUFF_DEATHSIGN		=	"FX_DEBUFF_DEATHSIGN";
	public const string CODE_DEBUFF_PROVOCATION	=	"FX_DEBUFF_PROVOCATION";
	public const string CODE_DEBUFF_STUN				=	"FX_DEBUFF_STUN";
	public const string CODE_DEBUFF_FRIGHT				=	"FX_DEBUFF_FRIGHT";

	public const string CODE_CAST_RUN = "FX_CAST_RUN";//무기 잔상	
	public const string CODE_HIT_DEATHSIGN = "FX_HIT_DEATHSIGN";

	/// <summary>
	/// These values start with ETC_ rather than FX_. Any code that expects every key to begin with
	/// FX_ would not match them.
	/// </summary>
	public const string ETC_ITEM_BOX						=	"ETC_ITEM_BOX";
	public const string ETC_ITEM_BOX_MOVE				=	"ETC_ITEM_BOX_MOVE";

	public const string ETC_ITEM_COIN					=	"ETC_ITEM_COIN";
	public const string ETC_ITEM_COIN_MOVE			=	"ETC_ITEM_COIN_MOVE";

	public const string ETC_ITEM_GET_COIN				=	"ETC_ITEM_GET_COIN";

	public const string CODE_TEAMEDIT_CHARCREATION			= "FX_TEAMEDIT_CHARCREATION";	

	/// <summary>
	/// The names and values cross here. ETC_HERO_WARP holds FX_HERO_TAG, and ETC_HERO_TAG holds
	/// FX_APPEARNACE, spelled exactly that way. Callers get the value written here, whatever the
	/// name suggests.
	/// </summary>
	public const string ETC_HERO_WARP				=	"FX_HERO_TAG";
	public const string ETC_HERO_TAG				=	"FX_APPEARNACE";

	public const string FX_UI_VERSUS	=	"FX_UI_VERSUS";

	public const string FX_UI_VERSUSBACK	=	"FX_UI_VERSUSBACK";
	public const string FX_UI_VERSUSBACK_NIGHT	=	"FX_UI_VERSUSBACK_NIGHT";

	public const string FX_UI_MAP_BOSS	=	"FX_UI_MAP_BOSS";
	public const string FX_UI_MAP_CHALLENGE	=	"FX_UI_MAP_CHALLENGE";
	public const string FX_UI_MAP_MIDDLEBOSS	=	"FX_UI_MAP_MIDDLEBOSS";

	/// <summary>
	/// The names read LOBBYICON, but the values read LOBBY_ICON with an underscore, so a value
	/// built from the name would not match.
	/// </summary>
	public const string FX_UI_LOBBYICON_ADVENTURE = "FX_UI_LOBBY_ICON_ADVENTURE";
	public const string FX_UI_LOBBYICON_CHALLENGE = "FX_UI_LOBBY_ICON_CHALLENGE";
	public const string FX_UI_LOBBYICON_WORLDMAP = "FX_UI_LOBBY_ICON_WORLDMAP";
	public const string FX_UI_LOBBYICON_INVENTORY = "FX_UI_LOBBY_ICON_INVENTORY";
	public const string FX_UI_LOBBYICON_HEROMANAGE = "FX_UI_LOBBY_ICON_HEROMANAGE";
	public const string FX_UI_LOBBYICON_FORGE = "FX_UI_LOBBY_ICON_FORGE";
	public const string FX_UI_LOBBYICON_TRAINING = "FX_UI_LOBBY_ICON_TRAINING";
	public const string FX_UI_LOBBYICON_GUILD = "FX_UI_LOBBY_ICON_GUILD";

	public const string FX_UI_LOADKNIGHT	=	"FX_UI_LOADKNIGHT";

	public const string FX_UI_TROPHY	=	"FX_UI_TROPHY";

	/// <summary>
	/// The COMMON01 suffix is part of the key itself and appears in both name and value.
	/// </summary>
	public const string FX_AVOID_COMMON01 = "FX_AVOID_COMMON01";//회피판정

	/// <summary>
	/// The three mana keys differ only in their last word: DEFAULT, USE and CREATE.
	/// </summary>
	public const string	FX_UI_MANA_DEFAULT	=	"FX_UI_MANA_DEFAULT";
	public const string	FX_UI_MANA_USE	=	"FX_UI_MANA_USE";
	public const string	FX_UI_MANA_CREATE	=	"FX_UI_MANA_CREATE";

	public const string	FX_UI_SMITHY_TWINKLE_STAR	=	"FX_UI_SMITHY_TWINKLE_STAR";
	/// <summary>
	/// The name says SMITHY, but the value reuses the FX_DIRECT_REINFORCE stem of
	/// CODE_DIRECT_REINFORCE with _RESULT appended.
	/// </summary>
	public const string	FX_UI_SMITHY_RESULT	=	"FX_DIRECT_REINFORCE_RESULT";
	public const string FX_UI_SMITHY_FAIL_STAR = "FX_UI_SMITHY_FAIL_STAR";

	/// <summary>
	/// The SMITHY_CLAIR value drops the word SMITHY, and the NPC_CLAIR value has no UI_ segment.
	/// The two keys differ only in UI versus NPC.
	/// </summary>
	public const string FX_UI_SMITHY_CLAIR = "FX_UI_CLAIR";
	public const string FX_UI_NPC_CLAIR = "FX_NPC_CLAIR";
	public const string FX_USER_LEVELUP = "FX_USER_LEVELUP";
	public const string FX_DIRECT_BOOKCOMP = "FX_DIRECT_BOOKCOMP";
	public const string FX_UI_HERO_GET = "FX_UI_HERO_GET";


// Overlay Effect

	public const string FX_UI_FINGER = "FX_UI_FINGER";
	/// <summary>
	/// These values keep the same spelling as their names.
	/// </summary>
	public const string FX_UI_LEVEL_UP = "FX_UI_LEVEL_UP";
	public const string FX_UI_TOUCHHIT = "FX_UI_TOUCHHIT";

	public const string ETC_FX_MONSTER_EMERGE = "ETC_FX_MONSTER_EMERGE";
	public const string ETC_FX_BOSS_AURA = "ETC_FX_BOSS_AURA";

	/// <summary>
	/// The wave key extends the stage key by _WAVE, so a prefix match on FX_UI_BATTLE_STAGE would
	/// catch both.
	/// </summary>
	public const string FX_UI_BATTLE_STAGE = "FX_UI_BATTLE_STAGE";
	public const string FX_UI_BATTLE_STAGE_WAVE = "FX_UI_BATTLE_STAGE_WAVE";

	/// <summary>
	/// Defeat and victory are separate keys, and neither is derived from the other at run time.
	/// </summary>
	public const string FX_UI_BATTLE_DEFEAT_RESULT = "FX_UI_BATTLE_DEFEAT_RESULT";
	public const string FX_UI_BATTLE_VICTORY_RESULT = "FX_UI_BATTLE_VICTORY_RESULT";
	public const string FX_UI_RESULT_STAR = "FX_UI_RESULT_STAR";

	public const string	FX_UI_ACTIVE_LEADERSKILL	=	"FX_UI_ACTIVE_LEADERSKILL";

	public const string FX_AREA_CAUTION = "FX_AREA_CAUTION";

	public const string FX_UI_AUTOBTTN_GLOW	=	"FX_UI_AUTOBTTN_GLOW";
	public const string FX_UI_SWITCH	=	"FX_UI_SWITCH";

	/// <summary>
	/// The character-creation keys all share the FX_UI_NEWCHARACTER_ prefix. They differ only by a
	/// suffix naming a hand, the cards, a stat or the gender.
	/// </summary>
	public const string FX_UI_NEWCHARACTER_BASE	=	"FX_UI_NEWCHARACTER_BASE";
	public const string FX_UI_NEWCHARACTER_LEFTHAND	=	"FX_UI_NEWCHARACTER_LEFTHAND";
	public const string FX_UI_NEWCHARACTER_RIGHTHAND	=	"FX_UI_NEWCHARACTER_RIGHTHAND";
	public const string FX_UI_NEWCHARACTER_SHOWCARDS	=	"FX_UI_NEWCHARACTER_SHOWCARDS";
	public const string FX_UI_NEWCHARACTER_STR	=	"FX_UI_NEWCHARACTER_STR";
	public const string FX_UI_NEWCHARACTER_DEX	=	"FX_UI_NEWCHARACTER_DEX";
	public const string FX_UI_NEWCHARACTER_VIT	=	"FX_UI_NEWCHARACTER_VIT";
	public const string FX_UI_NEWCHARACTER_INT	=	"FX_UI_NEWCHARACTER_INT";
	public const string FX_UI_NEWCHARACTER_GENDER	=	"FX_UI_NEWCHARACTER_GENDER";

	public const string	FX_UI_MAP_SCROLL	=	"FX_UI_MAP_SCROLL";

	/// <summary>
	/// The value carries an _1 suffix that the name lacks.
	/// </summary>
	public const string FX_UI_INTRO = "FX_UI_INTRO_1";

	public const string FX_STAGE_WARP = "FX_STAGE_WARP";

	/// <summary>
	/// The defense-battle keys match their names exactly.
	/// </summary>
	public const string	FX_DEFENSEBATTLE_WIN	=	"FX_DEFENSEBATTLE_WIN";
	public const string	FX_DEFENSEBATTLE_LOSE	=	"FX_DEFENSEBATTLE_LOSE";
	public const string	FX_DEFENSEBATTLE_TOUCH	=	"FX_DEFENSEBATTLE_TOUCH";
	public const string	FX_DEFENSEBATTLE_TAG	=	"FX_DEFENSEBATTLE_TAG";

	public const string FX_UI_SELL_ITEM	=	"FX_UI_SELL_ITEM";
	public const string	FX_UI_ANICOUNT	=	"FX_UI_ANICOUNT";
	
	public const string FX_UI_WEAPONSTAGE	=	"FX_UI_WEAPONSTAGE";

	public const string FX_UI_BOOK_INDICATE	=	"FX_UI_BOOK_INDICATE";
	public const string FX_UI_BOOK_INDICATE_SELECT	=	"FX_UI_BOOK_INDICATE_SELECT";

	public const string FX_LOADING_ROUND_READY	=	"FX_LOADING_ROUND_READY";
	public const string FX_DIRECT_HIDDENBOSS	=	"FX_DIRECT_HIDDENBOSS";
	public const string FX_UI_BOSSNAME	=	"FX_UI_BOSSNAME";

	public const string FX_UI_BG_FOG_MIST = "FX_UI_BG_FOG_MIST";

    public const string FX_UI_FACEHIT = "FX_UI_FACEHIT";
    public const string FX_UI_ATTACKBUTTON_ACTIVE = "FX_UI_ATTACKBUTTON_ACTIVE"; 
    public const string FX_UI_RING_AUTO = "FX_UI_RING_AUTO"; 
    public const string FX_UI_RING_AUTO_BLUE = "FX_UI_RING_AUTO_BLUE"; 
    public const string FX_UI_RING_BLUE = "FX_UI_RING_BLUE"; 
    public const string FX_UI_RING_GREEN = "FX_UI_RING_GREEN"; 
    public const string FX_UI_RING_RED = "FX_UI_RING_RED"; 
    public const string FX_UI_SKILLBUTTON_ACTIVE = "FX_UI_SKILLBUTTON_ACTIVE"; 
    public const string FX_UI_VIRUALBUTTON = "FX_UI_VIRUALBUTTON"; 
    public const string FX_VILLAGE_UPGRADE = "FX_VILLAGE_UPGRADE"; 
    public const string FX_UI_SMOKETRANSITION = "FX_UI_SMOKETRANSITION"; 
    public const string FX_TARGET_DIRECTION = "FX_TARGET_DIRECTION"; 
    public const string FX_TARGET_DIRECTION_ALLY = "FX_TARGET_DIRECTION_ALLY"; 
    /// <summary>
    /// These names include UI_, but their values do not: they start with FX_TARGET_, like
    /// FX_TARGET_DIRECTION above.
    /// </summary>
    public const string FX_UI_TARGET_BLUERING = "FX_TARGET_BLUERING"; 
    public const string FX_UI_TARGET_GREENRING = "FX_TARGET_GREENRING"; 
    public const string FX_UI_TARGET_REDRING = "FX_TARGET_REDRING"; 
    public const string FX_UI_AGITCRYSTAL = "FX_UI_AGITCRYSTAL";
    public const string FX_UI_AGITIRON = "FX_UI_AGITIRON";
    public const string FX_UI_AGITWOOD = "FX_UI_AGITWOOD";
    public const string FX_UI_VIEWTRANSITION = "FX_UI_VIEWTRANSITION"; 

    public const string FX_UI_NORMALCARD = "FX_UI_NORMALCARD"; 
    public const string FX_UI_DIRECT_ITEMBOX = "FX_UI_DIRECT_ITEMBOX"; 
    public const string FX_UI_DIRECT_HEROBOX = "FX_UI_DIRECT_HEROBOX"; 
    public const string FX_UI_DIRECT_ITEM = "FX_UI_DIRECT_ITEM"; 
    /// <summary>
    /// This key extends FX_UI_DIRECT_ITEMBOX by _10. Both are full keys on their own.
    /// </summary>
    public const string FX_UI_DIRECT_ITEMBOX_10 = "FX_UI_DIRECT_ITEMBOX_10"; 
    public const string FX_UI_EVOLUTION_STONE = "FX_UI_EVOLUTION_STONE"; 
    public const string FX_UI_DEVIDE_STONE = "FX_UI_DEVIDE_STONE"; 
    /// <summary>
    /// The name says ITEMMAKE, but the value is FX_DIRECT_GUILDITEM, which has no UI_ segment.
    /// </summary>
    public const string FX_UI_DIRECT_ITEMMAKE = "FX_DIRECT_GUILDITEM"; 
    public const string FX_UI_BUTTONACTIVE = "FX_UI_BUTTONACTIVE"; 
    public const string FX_UI_BUTTONON = "FX_UI_BUTTONON"; 
    public const string FX_UI_TAGBUTTONON = "FX_UI_TAGBUTTONON"; 
    public const string FX_UI_TAGBUTTONON_ACTIVE = "FX_UI_TAGBUTTONON_ACTIVE"; 
    public const string FX_UI_TAGSKILLBUTTON = "FX_UI_TAGSKILLBUTTON"; 
    public const string FX_UI_TUTOJOYPAD = "FX_UI_TUTOJOYPAD"; 
    public const string FX_UI_RECIVEBUTTON = "FX_UI_RECIVEBUTTON"; 
    public const string FX_UI_RECIVEBUTTON_WIDE = "FX_UI_RECIVEBUTTON_WIDE"; 

    public const string FX_UI_SCENARIO_FEATHER = "FX_UI_SCENARIO_FEATHER"; 
    public const string FX_UI_SCENARIO_WATCH = "FX_UI_SCENARIO_WATCH"; 

    /// <summary>
    /// Each card colour has a plain key, and some also have a LOOP variant. The two spellings must
    /// not be swapped, because they are different strings.
    /// </summary>
    public const string FX_UI_CARD_YELLOW = "FX_UI_CARD_YELLOW"; 
    public const string FX_UI_CARD_RED = "FX_UI_CARD_RED"; 
    public const string FX_UI_CARD_PURPLE = "FX_UI_CARD_PURPLE"; 
    public const string FX_UI_CARD_WHITE = "FX_UI_CARD_WHITE"; 
    public const string FX_UI_HEROWEAPON = "FX_UI_HEROWEAPON"; 
    public const string FX_UI_CARD_PURPLELOOP = "FX_UI_CARD_PURPLELOOP"; 
    public const string FX_UI_CARD_YELLOWLOOP = "FX_UI_CARD_YELLOWLOOP"; 
    public const string FX_UI_CARD_REDLOOP = "FX_UI_CARD_REDLOOP"; 
    public const string FX_UI_FURYBUTTON = "FX_UI_FURYBUTTON"; 

    public const string FX_UI_GAUGE_LEVELUP = "FX_UI_GAUGE_LEVELUP"; 
    public const string FX_UI_TRAININGLEVELUP = "FX_UI_TRAININGLEVELUP"; 
    public const string FX_UI_MAZEBATTLE_CLEAR = "FX_UI_MAZEBATTLE_CLEAR"; 
    public const string FX_UI_MAZEBATTLE_NEXTFLOOR = "FX_UI_MAZEBATTLE_NEXTFLOOR"; 
    public const string FX_UI_SCROLLARROW = "FX_UI_SCROLLARROW"; 
    public const string FX_UI_STAMP = "FX_UI_STAMP"; 
    /// <summary>
    /// There are five weapon-tag cast keys, and each value matches its name.
    /// </summary>
    public const string FX_CAST_TAG_STAFF = "FX_CAST_TAG_STAFF"; 
    public const string FX_CAST_TAG_SPEAR = "FX_CAST_TAG_SPEAR"; 
    public const string FX_CAST_TAG_SWORD = "FX_CAST_TAG_SWORD"; 
    public const string FX_CAST_TAG_AXE = "FX_CAST_TAG_AXE"; 
    public const string FX_CAST_TAG_ARROW = "FX_CAST_TAG_ARROW"; 
    public const string FX_STF_BOLL = "FX_STF_BOLL"; 
    public const string FX_UI_STARDUSTGLOW = "FX_UI_STARDUSTGLOW"; 
    public const string FX_UI_HERO_POTENTIAL = "FX_UI_HERO_POTENTIAL"; 
    /// <summary>
    /// Silver and gold extend the plain FX_UI_STARGLOW key by a suffix. A prefix test on
    /// FX_UI_STARGLOW would therefore match all three.
    /// </summary>
    public const string FX_UI_STARGLOW_SILVER = "FX_UI_STARGLOW_SILVER"; 
    public const string FX_UI_STARGLOW_GOLD = "FX_UI_STARGLOW_GOLD"; 
    public const string FX_UI_STARGLOW = "FX_UI_STARGLOW"; 
    /// <summary>
    /// The names read BOSSCLAW, but the values read BOSS_CLAW with an underscore.
    /// </summary>
    public const string FX_UI_BOSSCLAW = "FX_UI_BOSS_CLAW"; 
    public const string FX_UI_BOSSCLAW_BLUE = "FX_UI_BOSS_CLAW_BLUE"; 
    public const string FX_BG_APPEAR = "FX_BG_APPEAR"; 
    public const string FX_UI_SPEEDLINE = "FX_UI_SPEEDLINE"; 
    public const string FX_UI_SPEEDLINE_GRAY = "FX_UI_SPEEDLINE_GRAY"; 

    /// <summary>
    /// The FRONT and BACK keys for the boss effect are separate strings.
    /// </summary>
    public const string FX_UI_BOSSEFFECT_FRONT = "FX_UI_BOSSEFFECT_FRONT"; 
    public const string FX_UI_BOSSEFFECT_BACK = "FX_UI_BOSSEFFECT_BACK"; 
    public const string FX_UI_AVOIDBUTTON = "FX_UI_AVOIDBUTTON"; 
    public const string FX_DIRECT_UNLOCK = "FX_DIRECT_UNLOCK"; 
    public const string FX_BG_CHALLENGEMODE = "FX_BG_CHALLENGEMODE"; 


    public const string FX_HIT_DIE = "FX_HIT_DIE"; 
    public const string FX_UI_BATTLECOUNT = "FX_UI_BATTLECOUNT"; 

    public const string FX_BUFF_RESURRECTION = "FX_BUFF_RESURRECTION"; 

    /// <summary>
    /// The guild keys use the FX_UI_GUILD_ prefix in both name and value.
    /// </summary>
    public const string FX_UI_GUILD_MY = "FX_UI_GUILD_MY"; 
    public const string FX_UI_GUILD_FORGE = "FX_UI_GUILD_FORGE"; 
    public const string FX_UI_GUILD_PVP = "FX_UI_GUILD_PVP"; 
    public const string FX_UI_GUILD_RAID = "FX_UI_GUILD_RAID"; 
    public const string FX_UI_GUILD_WORLDRAID = "FX_UI_GUILD_WORLDRAID"; 
    public const string FX_UI_ARROWUP = "FX_UI_ARROWUP"; 
    public const string FX_UI_GUILDITEM_FIN = "FX_UI_GUILDITEM_FIN"; 


    /// <summary>
    /// A new key added here must match its target string exactly, including case. Under C#'s
    /// default string equality, a value that differs only in case or in one underscore is a
    /// different string.
    /// </summary>
    public const string FX_UI_TOUCHGLOW = "FX_UI_TOUCHGLOW"; 
    public const string FX_UI_REWARDITEM = "FX_UI_REWARDITEM"; 
}
