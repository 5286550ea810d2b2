using UnityEngine;

/// <summary>The hero list window of the constellation tab of hero management ("HeroManagement_HeroList_Constellation"):
/// its panel (UIConstellationList_CMovePanel) lists the player's heroes, and a hero's card opens its constellations.</summary>
public class UIHeroManagement_ConstellationList : UIForm
{
	private UIConstellationList_CMovePanel _tHeroList = null;

	public UIConstellationList_CMovePanel HeroList
	{
		get { return _tHeroList; }
	}

	public override void Init()
	{
		base.Init();

		if (_tHeroList == null)
			_tHeroList = new UIConstellationList_CMovePanel();
		_tHeroList.Init(this);
	}

	public override void Open()
	{
		base.Open();

		if (_tHeroList == null)
			Init();

		// the list is filled first, then sorted by the saved sort option
		_tHeroList.SetHeroList();
		_tHeroList.Initialize();
	}

	public GameObject Get_Tutorial_GetConstellationHero()
	{
		return _tHeroList != null ? _tHeroList.Get_Tutorial_GetConstellationHero() : null;
	}

	public GameObject Get_Tutorial_GetPotentialHero()
	{
		return _tHeroList != null ? _tHeroList.Get_Tutorial_GetPotentialHero() : null;
	}
}
