/// <summary>
/// The hero list window opened for the skill tab of hero management ("HeroManagement_HeroList_Skill"):
/// the manager opens and closes it through its window slot. Its panel lists the player's heroes in the
/// skill state, where a hero's card opens that hero's skills.
/// </summary>
public class UIHeroManagement_HeroSkillList : UIForm
{
	private UIHeroManagement_HeroList_CMovePanel _tHeroList = null;

	public override void Init()
	{
		base.Init();

		if (_tHeroList == null)
			_tHeroList = new UIHeroManagement_HeroList_CMovePanel();
		_tHeroList.Init(this);
	}

	public override void Open()
	{
		base.Open();

		if (_tHeroList == null)
			Init();

		_tHeroList.ShowDirect();
		_tHeroList.SetHeroList(UIHeroManagement_HeroList.eHERO_LIST_STATE.HEROSKILL);
	}
}
