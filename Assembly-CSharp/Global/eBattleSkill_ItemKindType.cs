// The kinds of item skill that CUserSkillManager.CreateItemSkill makes; the battle stages make the skills of
// the battle items that the team takes in (the others pass its number, 1).
public enum eBattleSkill_ItemKindType
{
	NONE = 0,
	BATTLE_SKILL_ITEM_USE = 1,
}
