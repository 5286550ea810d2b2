/*
 * Creates its submenu panel once in Init and forwards hero IDs to it; SetHeroInfo does nothing
 * before Init.
 */
using UnityEngine;

public class UIHeroManagement_SubMenu : UIForm
{
	UIHeroManagement_SubMenu_CMovePanel _uiSubMenu;

	public override void BindUIControls()
	{
		base.BindUIControls();
	}

	public override void BindUIEvents()
	{
		base.BindUIEvents();
	}

	public override void Init()
	{
		if (null == _uiSubMenu)
		{
			_uiSubMenu = new UIHeroManagement_SubMenu_CMovePanel();
			_uiSubMenu.Init(this);
		}
	}
	
	public void SetHeroInfo(long i64HeroID)
	{
		if ( null != _uiSubMenu )
		{ 
			_uiSubMenu.SetHeroInfo(i64HeroID);
		}

	}



}
