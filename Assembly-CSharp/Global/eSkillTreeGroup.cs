/// <summary>The slots of a hero's skill tree on the hero skill screen: five skills that the player
/// raises (buttons Sprite_Skill01..05) and the two final skills that follow from them.</summary>
public enum eSkillTreeGroup
{
	ATK_BAS = 0,
	ATK_UP,
	ATK_DOWN,
	HP_HIGH,
	HP_LOW,
	ATK_FINAL,
	HP_FINAL,
	MAX_SKILL,
}
