using foundation;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.COMMON;

/// <summary>The agit (the player's home base) screens: the agit main form and the menus of its buildings
/// (item making in the forge, making skill upgrade, the material box). Opens and closes the menus by kind,
/// sends the forge's making requests, and gives the game server's answers the open menu to refresh.</summary>
public class UIAgit_Manager : NrTSingleton<UIAgit_Manager>
{
	public enum eAGIT_UI_TYPE
	{
		BUILDING_MAKEITEM,
		BUILDING_MAKESKILL_UPGRADE,
		BUILDING_MATERIAL_INVENTORY,
		MAX,
	}

	public const string AGIT_MAIN = "Agit_Main_MyAgit";

	static readonly string[] FORM_NAME = { "Agit_Menu_Forge_ItemMake", "Agit_Menu_Forge_SkillUpgrade", "Agit_Menu_MaterialBox" };
	static readonly string[] FORM_CLASS = { "UIAgit_ItemMakeMain", "UIAgit_MakeSkillUpgrade", "UIAgit_MaterialBox" };

	eAGIT_BUILDING_TYPE _eCurrentBuilding = eAGIT_BUILDING_TYPE.NONE;

	private UIAgit_Manager()
	{
	}

	public void OpenAgit()
	{
		_eCurrentBuilding = eAGIT_BUILDING_TYPE.NONE;
		UIFormManager.Instance.OpenUIForm(AGIT_MAIN, "UIMyAgitMain");
	}

	public UIForm GetUIForm(eAGIT_UI_TYPE eType)
	{
		if (eType >= eAGIT_UI_TYPE.MAX)
			return null;
		return UIFormManager.Instance.FindUIForm<UIForm>(FORM_NAME[(int)eType]);
	}

	public UIForm OpenAgitMenu(eAGIT_UI_TYPE eType, eAGIT_BUILDING_TYPE eBuilding)
	{
		if (eType >= eAGIT_UI_TYPE.MAX)
			return null;
		_eCurrentBuilding = eBuilding;
		return UIFormManager.Instance.OpenUIForm(FORM_NAME[(int)eType], FORM_CLASS[(int)eType]);
	}

	// A building's menu closed in the agit: the agit main's camera goes back from the building and its menus show again.
	public void CloseAgitMenu(eAGIT_UI_TYPE eType)
	{
		UIForm form = GetUIForm(eType);
		if (form == null || !form.Visible)
			return;
		form.Close();
		UIMyAgitMain agitMain = UIFormManager.Instance.FindUIForm<UIMyAgitMain>(AGIT_MAIN);
		if (agitMain != null && agitMain.Visible && _eCurrentBuilding > eAGIT_BUILDING_TYPE.NONE && _eCurrentBuilding < eAGIT_BUILDING_TYPE.MAX)
			agitMain.BtnClick_BackMenu();
	}

	public void CloseAllMenu()
	{
		for (eAGIT_UI_TYPE eType = 0; eType < eAGIT_UI_TYPE.MAX; ++eType)
			CloseAgitMenu(eType);
		_eCurrentBuilding = eAGIT_BUILDING_TYPE.NONE;
	}

	// The menus of the building chosen on the agit main; NONE goes back to the agit main with no menu.
	public void SetAgitMenu(eAGIT_BUILDING_TYPE eBuilding)
	{
		CloseAllMenu();
		switch (eBuilding)
		{
			case eAGIT_BUILDING_TYPE.FORGE:
				OpenAgitMenu(eAGIT_UI_TYPE.BUILDING_MAKEITEM, eBuilding);
				break;
			case eAGIT_BUILDING_TYPE.ACADEMY:
				OpenAgitMenu(eAGIT_UI_TYPE.BUILDING_MAKESKILL_UPGRADE, eBuilding);
				break;
			case eAGIT_BUILDING_TYPE.STORAGE:
				OpenAgitMenu(eAGIT_UI_TYPE.BUILDING_MATERIAL_INVENTORY, eBuilding);
				break;
			default:
				RefreshEntranceMenu();
				break;
		}
	}

	// The agit main lays out its buildings again (their levels and work changed).
	public void RefreshEntranceMenu()
	{
		UIForm agitMain = UIFormManager.Instance.FindUIForm<UIForm>(AGIT_MAIN);
		if (agitMain != null && agitMain.Visible)
			agitMain.SendMessage("InitBuildingObj");
	}

	// The title's back button leaves the agit for the lobby (the lobby main's way out, under its loading effect).
	public void SetBackButtonForExitAgit()
	{
		UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface("agit"), ExitAgit);
	}

	void ExitAgit()
	{
		UIFormManager.Instance.RemoveAllTitleData();
		UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3").ExitAgit();
	}

	public void Send_GS_AGIT_ITEM_MAKE_START_REQ(byte byMakeSkillType, byte byMakeSkillLevel, byte bySlotIndex, short i16MakeGroup)
	{
		if (!User.Instance.IsSendPacket(ePACKET_ID.GS_AGIT_ITEM_MAKE_START_REQ))
			return;

		GS_AGIT_ITEM_MAKE_START_REQ req = Core.Memory.ObjectPools.Acquire<GS_AGIT_ITEM_MAKE_START_REQ>();
		req.bySlotIndex = bySlotIndex;
		req.byMakeSkillType = byMakeSkillType;
		req.byMakeSkillLevel = byMakeSkillLevel;
		req.i16MakeGroup = i16MakeGroup;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AGIT_ITEM_MAKE_START_REQ, req);
		Core.Memory.ObjectPools.Release(req);
		User.Instance.SetSendPacket(ePACKET_ID.GS_AGIT_ITEM_MAKE_START_REQ, 1f);
	}

	public void Send_GS_AGIT_ITEM_MAKE_SLOT_OPEN_REQ(byte bySlotIndex)
	{
		if (!User.Instance.IsSendPacket(ePACKET_ID.GS_AGIT_ITEM_MAKE_SLOT_OPEN_REQ))
			return;

		GS_AGIT_ITEM_MAKE_SLOT_OPEN_REQ req = Core.Memory.ObjectPools.Acquire<GS_AGIT_ITEM_MAKE_SLOT_OPEN_REQ>();
		req.bySlotIndex = bySlotIndex;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AGIT_ITEM_MAKE_SLOT_OPEN_REQ, req);
		Core.Memory.ObjectPools.Release(req);
		User.Instance.SetSendPacket(ePACKET_ID.GS_AGIT_ITEM_MAKE_SLOT_OPEN_REQ, 1f);
	}
}
