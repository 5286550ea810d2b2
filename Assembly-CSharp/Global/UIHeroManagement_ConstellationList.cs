using UnityEngine;

/// <summary>
/// The hero list of the constellation tab ("HeroManagement_HeroList_Constellation"): holds the sorted list
/// panel and answers the tutorial which card to point at.
/// </summary>
public class UIHeroManagement_ConstellationList : UIForm
{
	private UIConstellationList_CMovePanel _tConstellationList;

	public override void Init()
	{
		base.Init();

		if (_tConstellationList == null) _tConstellationList = new UIConstellationList_CMovePanel();
		_tConstellationList.Init(this);
	}

	public override void Open()
	{
		base.Open();

		_tConstellationList.ShowDirect();
		_tConstellationList.SetHeroList();
		_tConstellationList.Initialize();
	}

	public override void CallbackClose()
	{
		foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.CallBackClose();
	}

	public GameObject Get_Tutorial_GetConstellationHero()
	{
		return _tConstellationList.Get_Tutorial_GetConstellationHero();
	}

	public GameObject Get_Tutorial_GetPotentialHero()
	{
		return _tConstellationList.Get_Tutorial_GetPotentialHero();
	}
}
