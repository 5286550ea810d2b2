using System.Collections.Generic;
using Core.Memory;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.COMMON;

/// <summary>The menus of the agit (the player's base): opens the menu form of the building chosen on the agit
/// main, keeps which one is open, and sends the forge's item make requests.</summary>
public class UIAgit_Manager : foundation.NrTSingleton<UIAgit_Manager>
{
	public enum eAGIT_UI_TYPE
	{
		NONE = 0,
		BUILDING_MAKEITEM,
		BUILDING_MAKESKILL_UPGRADE,
		BUILDING_MATERIAL_INVENTORY,
	}

	const string AGIT_MAIN = "Agit_Main_MyAgit";

	// form name and class of each menu
	static readonly Dictionary<eAGIT_UI_TYPE, string[]> s_forms = new Dictionary<eAGIT_UI_TYPE, string[]>
	{
		{ eAGIT_UI_TYPE.BUILDING_MAKEITEM, new string[] { "Agit_Menu_Forge", "UIAgit_ItemMakeMain" } },
		{ eAGIT_UI_TYPE.BUILDING_MAKESKILL_UPGRADE, new string[] { "Agit_Menu_MakeSkill_Upgrade", "UIAgit_MakeSkillUpgrade" } },
		{ eAGIT_UI_TYPE.BUILDING_MATERIAL_INVENTORY, new string[] { "Agit_Menu_MaterialBox", "UIAgit_MaterialBox" } },
	};

	eAGIT_UI_TYPE _eOpenMenu = eAGIT_UI_TYPE.NONE;
	eAGIT_BUILDING_TYPE _eBuilding = eAGIT_BUILDING_TYPE.NONE;

	private UIAgit_Manager()
	{
	}

	public eAGIT_UI_TYPE OpenMenu { get { return _eOpenMenu; } }
	public eAGIT_BUILDING_TYPE CurrentBuilding { get { return _eBuilding; } }

	// enters the agit: its main form
	public void OpenAgit()
	{
		CloseAllMenu();
		UIFormManager.Instance.OpenUIForm(AGIT_MAIN, "UIMyAgitMain");
	}

	public UIForm OpenAgitMenu(eAGIT_UI_TYPE eType, eAGIT_BUILDING_TYPE eBuilding)
	{
		string[] form;
		if (!s_forms.TryGetValue(eType, out form))
			return null;
		if (_eOpenMenu != eAGIT_UI_TYPE.NONE && _eOpenMenu != eType)
			CloseAgitMenu(_eOpenMenu);
		_eOpenMenu = eType;
		_eBuilding = eBuilding;
		return UIFormManager.Instance.OpenUIForm(form[0], form[1]);
	}

	// the menu form of this kind if it was made, else null
	public UIForm GetUIForm(eAGIT_UI_TYPE eType)
	{
		string[] form;
		if (!s_forms.TryGetValue(eType, out form))
			return null;
		return UIFormManager.Instance.FindUIForm<UIForm>(form[0]);
	}

	public void CloseAgitMenu(eAGIT_UI_TYPE eType)
	{
		string[] form;
		if (s_forms.TryGetValue(eType, out form))
			UIFormManager.Instance.CloseUIForm<UIForm>(form[0]);
		if (_eOpenMenu == eType)
		{
			_eOpenMenu = eAGIT_UI_TYPE.NONE;
			_eBuilding = eAGIT_BUILDING_TYPE.NONE;
		}
	}

	public void CloseAllMenu()
	{
		foreach (eAGIT_UI_TYPE eType in s_forms.Keys)
			CloseAgitMenu(eType);
	}

	// the building chosen on the agit main opens its menu; NONE goes back to the agit main
	public void SetAgitMenu(eAGIT_BUILDING_TYPE eBuilding)
	{
		switch (eBuilding)
		{
			case eAGIT_BUILDING_TYPE.FORGE:
				OpenAgitMenu(eAGIT_UI_TYPE.BUILDING_MAKEITEM, eBuilding);
				break;
			case eAGIT_BUILDING_TYPE.ACADEMY:
				OpenAgitMenu(eAGIT_UI_TYPE.BUILDING_MAKESKILL_UPGRADE, eBuilding);
				break;
			default:
				CloseAllMenu();
				_eBuilding = eBuilding;
				break;
		}
	}

	// the buildings changed (built, upgraded): the agit main shows them anew
	public void RefreshEntranceMenu()
	{
		UIForm main = UIFormManager.Instance.FindUIForm<UIForm>(AGIT_MAIN);
		if (main != null && main.Visible)
			main.gameObject.SendMessage("InitBuildingObj", UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	// the title's back button leaves the agit
	public void SetBackButtonForExitAgit()
	{
		UIFormManager.Instance.OpenNewTitle(string.Empty, _ExitAgit);
	}

	void _ExitAgit()
	{
		CloseAllMenu();
		UIFormManager.Instance.CloseUIForm<UIForm>(AGIT_MAIN);
	}

	public bool Send_GS_AGIT_ITEM_MAKE_SLOT_OPEN_REQ(byte bySlotIndex)
	{
		GS_AGIT_ITEM_MAKE_SLOT_OPEN_REQ req = ObjectPools.Acquire<GS_AGIT_ITEM_MAKE_SLOT_OPEN_REQ>();
		req.bySlotIndex = bySlotIndex;
		bool sent = SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AGIT_ITEM_MAKE_SLOT_OPEN_REQ, req);
		ObjectPools.Release(req);
		return sent;
	}

	public bool Send_GS_AGIT_ITEM_MAKE_START_REQ(byte byMakeSkillType, byte byMakeSkillLevel, byte bySlotIndex, short i16MakeGroup)
	{
		GS_AGIT_ITEM_MAKE_START_REQ req = ObjectPools.Acquire<GS_AGIT_ITEM_MAKE_START_REQ>();
		req.bySlotIndex = bySlotIndex;
		req.byMakeSkillType = byMakeSkillType;
		req.byMakeSkillLevel = byMakeSkillLevel;
		req.i16MakeGroup = i16MakeGroup;
		bool sent = SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AGIT_ITEM_MAKE_START_REQ, req);
		ObjectPools.Release(req);
		return sent;
	}
}
