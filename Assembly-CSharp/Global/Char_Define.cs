using System;

/// <summary>
/// Character definitions shared by actors, animations and cut-scenes.
/// The animator state of each animation is the lower-case name of its eCharAnimationType
/// ("Base Layer.stay1"), so the order of the values is the index into ActorManager's tables (at most 64).
/// </summary>
public static class Char_Define
{
	public enum eCharAnimationType
	{
		/// <summary>
		/// None is 0, so an unset animation plays no state. Add new values only at the end, since
		/// renaming or reordering one changes the state it plays and the table slot it uses.
		/// </summary>
		None = 0,
		Stay1,
		BStay1,
		BStay2,
		Run1,
		BRun1,
		Attack1,
		Attack2,
		Skill1,
		casting1,
		bfcasting1,
		breath_mid_attack1,
		Damage1,
		Die1,
		Victory1,
		Dash1,
		Dash_Walk1,
		tag1,
		appear1,
		appear2,
		revivedown1,
		reviveup1,
		select_stay1,
		book1,
		Tired1,
		FlyingIdle,
	}

	/// <summary>Events sent by animation clips to AnimationEventFunc of the listening script.</summary>
	public enum eCharAnimationEventType
	{
		HIT = 0,
		HIT0,
		HIT1,
		HIT2,
		HIT4,
		ATTACK_HIT1,
		USE_ACTOR_HIT4,
		EFFECTSTART,
		EFFECTEND,
		SLOWSTART,
		SLOWEND,
		PRODUCTIONEND,
		AlwaysCull,
		UpdateCull,
	}

	/// <summary>Lobby social animations; the animator state is the name of the value.</summary>
	public enum eCharSocialAnimationType
	{
		/// <summary>
		/// Renaming a value renames the animator state it plays.
		/// </summary>
		social1 = 0,
		social2,
		social3,
	}

	/// <summary>Character attribute bits (NrTableCharInfo.i64CharAtb).</summary>
	public enum eCharATB : long
	{
		/// <summary>
		/// A bit in i64CharAtb, tested as (i64CharAtb &amp; (long)CloseRange) != 0.
		/// </summary>
		CloseRange = 0x0000000000000001,
	}

	/// <summary>What an AI unit does with its target (same values as MonoAPU.eActionType).</summary>
	public enum eActionType
	{
		eNO_USE = 0,
		eATTACK,
		eATTACKnSKILL,
		eSUPPORT,
	}

	public enum ePortraitExpression
	{
		none = 0,
		General_0,
	}

	public enum eRuneAnimationType
	{
		INSTALL_1 = 0,
		INSTALL_2,
		COMPOSE_1,
		COMPOSE_2,
		COMPOSE_3,
		EVOLUTION_1,
		EVOLUTION_2,
		EVOLUTION_3,
	}

	public enum eMaterialSortType
	{
		NAME = 0,
		LEVEL_HIGH,
		LEVEL_LOW,
		GARDE_HIGH,
		GRADE_LOW,
		COMMON_SOLDIERLIST,
	}

	/// <summary>Skill level that a character of the given level uses until the server sends the real one.</summary>
	public static int TempGetSkillLevel(short level)
	{
		// A level below 1 counts as 1: 0 gives 1, 7 gives 7.
		return level < 1 ? 1 : level;
	}
}
