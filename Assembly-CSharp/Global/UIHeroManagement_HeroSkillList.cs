/// <summary>
/// The hero list window opened for the skill tab of hero management ("HeroManagement_HeroList_Skill"):
/// the manager opens and closes it through its window slot.
/// </summary>
public class UIHeroManagement_HeroSkillList : UIForm
{
}
