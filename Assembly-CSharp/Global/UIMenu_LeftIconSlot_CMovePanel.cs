using UnityEngine;

/// <summary>
/// The left icon-slot menu of a hero screen (constellation): slides in beside the screen for the hero shown
/// and out when the screen closes.
/// </summary>
public class UIMenu_LeftIconSlot_CMovePanel : CMovePanel
{
	private long _i64HeroID = 0;

	public void Init(UIForm form)
	{
		form.BindControl<Transform>(ref _trMovePanel, "Menu_LeftIconSlot");
	}

	public void SetHeroInfo(long i64HeroID)
	{
		_i64HeroID = i64HeroID;
		Show();
	}
}
