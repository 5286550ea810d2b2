/*
 * Holds a share of the User character data class: guild and mail text lookups, attendance schedule
 * queries, rank battle state flags, guild network requests, and the flow that moves the player
 * into the shop. Shop entry starts from OpenMessageBox_ForEnterShop, whose confirm callback either
 * opens the shop building directly through SetOpenBuiding (outside a battle room) or records the
 * shop as the target through OpenShotTap. SetOpenBuiding first runs _onCloseUI_ForEnterShop, which
 * closes a long list of lobby windows and returns the fade time used for the indoor transition.
 * Attendance queries all delegate to m_AttendanceReward, adding the current leader level and
 * corrected server time where the caller does not pass them. Guild requests follow one pattern:
 * acquire a pooled packet, fill it, send it, release it, then register the send with
 * SetSendPacket.
 */
using UnityEngine;
using PROTOCOL;
using System.Collections.Generic;
using PROTOCOL.GAME;
using foundation;
using MelreLix;
using InHouse.Framework;
using Core.Memory;
using Teldetec.COMMON;
using ID = PROTOCOL.GAME.ID;

/// <summary>
/// 게임 캐릭터에 대한 Data를 가지고 있는 클래스
/// </summary>
public partial class User : MonoBehaviour
{
	/// <summary>
	/// Turns a guild member class byte into its display title by looking up a fixed key in the
	/// system text table, one key per class.
	/// </summary>
	public string GetStringByGuildMemberClass(byte byClass)
	{
		switch (byClass)
		{
			case (byte)COMMON_Type.eGUILD_MEMBER_CLASS.ENUM_GUILD_MEMBER_CLASS_GUILD_MASTER:
				{
					return NrTSingleton<TableText>.Instance.GetTextBySystem("31");
				}
			case (byte)COMMON_Type.eGUILD_MEMBER_CLASS.ENUM_GUILD_MEMBER_CLASS_GUILD_VICE_MASTER:
				{
					return NrTSingleton<TableText>.Instance.GetTextBySystem("27");
				}
			case (byte)COMMON_Type.eGUILD_MEMBER_CLASS.ENUM_GUILD_MEMBER_CLASS_GUILD_JOB:
				{
					return NrTSingleton<TableText>.Instance.GetTextBySystem("25");
				}
			case (byte)COMMON_Type.eGUILD_MEMBER_CLASS.ENUM_GUILD_MEMBER_CLASS_GUILD_SENIOR:
				{
					return NrTSingleton<TableText>.Instance.GetTextBySystem("24");
				}
			case (byte)COMMON_Type.eGUILD_MEMBER_CLASS.ENUM_GUILD_MEMBER_CLASS_GUILD_JUNIOR:
				{
					return NrTSingleton<TableText>.Instance.GetTextBySystem("23");
				}
			default:
				// Any byte outside the five known classes gives an empty string, so the result is
				// never null.
				return string.Empty;
		}
	}

	/// <summary>
	/// The current leader level is passed along, so the schedule returned for the same type can
	/// differ as the leader levels up.
	/// </summary>
	public NrTableAttendance_Schedule_Info GetAttendanceSchedule(byte byType)
	{
		return m_AttendanceReward.GetAttendanceSchedule(byType, GetLeaderLevel());
	}

	/// <summary>
	/// 상점으로 이동 메세지 박스
	/// </summary>
	public void OpenMessageBox_ForEnterShop(eSTORE_TAP eStoreTap)
	{
		// Only GOLD and HEARTS open a box; any other tab does nothing. Both boxes use the same
		// title text and differ only in body text and callback.
		switch (eStoreTap)
		{
			case eSTORE_TAP.GOLD:
				{
					UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("976"), NrTSingleton<TableText>.Instance.GetTextByInterface("851"), _onOpenShopMsgBox_Gold, null);
				}
				break;

			case eSTORE_TAP.HEARTS:
				{
					UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("976"), NrTSingleton<TableText>.Instance.GetTextByInterface("850"), _onOpenShopMsgBox_Hearts, null);
				}
				break;
		}
	}

	/// <summary>
	/// 골드 상점으로 이동 확인
	/// </summary>
	void _onOpenShopMsgBox_Gold(GameObject obj)
	{
		// Outside a battle room the shop building is opened in place; inside one, OpenShotTap
		// closes the battle-side windows and records the shop as the destination instead.
		if (Instance.IsBattleType(eBattleRoomType.eBattleRoomType_NONE))
		{
			NrTableBuildInfo Info = NrTSingleton<TableBuildInfo>.Instance.Get((int)Define.eBuildingType.Shop);

			// With no Shop row in the building table the confirm does nothing.
			if (Info == null)
				return;

			SetOpenBuiding(Info, eSTORE_TAP.GOLD);
		}
		else
		{
			OpenShotTap(eSTORE_TAP.GOLD);
		}
	}

	/// <summary>
	/// 하트 상점으로 이동 확인
	/// </summary>
	void _onOpenShopMsgBox_Hearts(GameObject obj)
	{
		// Same branching as the gold callback, with the HEARTS tab passed through.
		if (Instance.IsBattleType(eBattleRoomType.eBattleRoomType_NONE))
		{
			NrTableBuildInfo Info = NrTSingleton<TableBuildInfo>.Instance.Get((int)Define.eBuildingType.Shop);

			if (Info == null)
				return;

			SetOpenBuiding(Info, eSTORE_TAP.HEARTS);
		}
		else
		{
			OpenShotTap(eSTORE_TAP.HEARTS);
		}
	}

	/// <summary>
	/// Opens the indoor shop on the given tab, or only switches tabs when the shop window is
	/// already showing.
	/// </summary>
	public void SetOpenBuiding(NrTableBuildInfo buildInfo, eSTORE_TAP eStoreTap)
	{
		UIIndoorStore ui = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");

		//이미 상점이 열려있다면...
		if (ui != null && ui.Visible == true)
		{
			//해당 탭을 선택하고 다른 처리 없이 리턴
			ui.SelectTap(eStoreTap);
			// Returning here skips the window closing and the fade, so an open shop is never
			// reopened.
			return;
		}

		// Other windows must be closed before the state below is set; the returned time is 0.3
		// seconds, or 0.45 when the barracks window was open.
		float FadeTime = _onCloseUI_ForEnterShop();

		// The open tab, AutoBuyGoldUIOpen and BuildingInfo are all set before the fade starts, so
		// they are in place when the indoor building opens.
		NrTSingleton<TableItem_Store_Tap_Info>.Instance.SetOpenTap(eStoreTap);
		Instance.AutoBuyGoldUIOpen = true;
		UILobby.Instance.BuildingInfo = buildInfo;

		// Unity's Invoke finds the method by its name string, so renaming _onCloseUI_AfterFadeOut
		// without updating this string silently stops the call.
		Invoke("_onCloseUI_AfterFadeOut", FadeTime);

		// The same FadeTime drives both the fade and the delayed call, so they finish together.
		UILobby.Instance.OpenBuildingIndoorFadeInOut(false, FadeTime);
	}

	/// <summary>
	/// _onCloseUI_AfterFadeOut
	/// 페이트인 아웃 끝나고 처리에 필요한 것들을 처리
	/// </summary>
	void _onCloseUI_AfterFadeOut()
	{
	}

	/// <summary>
	/// OpenShotTap
	/// 상점으로 이동할 때 상점에 있는 UI를 제외한 모든 창을 끈다
	/// </summary>
	private void OpenShotTap(eSTORE_TAP tap)
	{
		// 각 클래스 정보
		UIHeroManagement_Main UIHeroClass = UIFormManager.Instance.FindUIForm<UIHeroManagement_Main>("HeroManagement_Main");
		// The hero management window is closed through its manager rather than through the form
		// itself.
		if (UIHeroClass != null && UIHeroClass.Visible)
			NrTSingleton<UIHeroManagement_Manager>.Instance._onClose_ForEnterShop();

		// The destination building and tab are stored before any window is closed, so they are set
		// even when the battle branch below returns early.
		Instance.EnterLobbyState = Define.eBuildingType.Shop;
		Instance.EnterShopTap = tap;

		// 탐험대 정보
		UIExpedition_Info UIExpeditionClass = UIFormManager.Instance.FindUIForm<UIExpedition_Info>("Expedition_Info");
		if (UIExpeditionClass != null && UIExpeditionClass.gameObject.activeSelf)
		{
			UIExpeditionClass.CallbackClose();
		}

		// 미로선택창
		UIMazeBattle_StageSelect UIMazeBattle_StageSelectClass = UIFormManager.Instance.FindUIForm<UIMazeBattle_StageSelect>("Lobby_MazeBattle_StageSelect");
		if (UIMazeBattle_StageSelectClass != null && UIMazeBattle_StageSelectClass.gameObject.activeSelf)
		{
			UIMazeBattle_StageSelectClass.CallbackClose();
		}

		// 레이드 입장 
		UIEnterBattle_Raid UIEnterBattleClass = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
		// The raid windows are tested with activeInHierarchy, which is false when any parent is
		// inactive, while most other windows test only activeSelf.
		if (UIEnterBattleClass != null && UIEnterBattleClass.gameObject.activeInHierarchy)
		{
			UIEnterBattleClass.CallbackClose();
		}

		// 레이드 날짜 선택
		UIRaid_DaySelect UIRaidDayClass = UIFormManager.Instance.FindUIForm<UIRaid_DaySelect>("Raid_DaySelect");
		if (UIRaidDayClass != null && UIRaidDayClass.gameObject.activeInHierarchy)
		{
			UIRaidDayClass.CallbackClose();
		}

		// 월드 레이드 선택
		UIRaid_WorldSelect UIRaidWorldClass = UIFormManager.Instance.FindUIForm<UIRaid_WorldSelect>("WorldRaid_Select");
		if (UIRaidWorldClass != null && UIRaidWorldClass.gameObject.activeInHierarchy)
		{
			UIRaidWorldClass.CallbackClose();
		}

		// PVP
		UIPVP_LobbyMain UIPVpClass = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
		if (UIPVpClass != null && UIPVpClass.gameObject.activeSelf)
		{
			UIPVpClass.CallbackClose();
		}

		// 배틀
		int CurrentStageID = StageSystem.GetCurrentStageID();
		// In the Battle stage every form is closed and the player is sent to town; the early
		// return skips the challenge window step.
		switch (CurrentStageID)
		{
			case (int)Stage.eSTAGELIST.Battle:
			{
				UIFormManager.Instance.CloseCallBackAll();

				UIBattle.Instance.BtnClick_GoToTown();
				return;
			}

			default:
				break;
		}

		// 챌린지
		UILobbyChallenge UILobbyChallengeClass = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
		// The challenge window is closed whenever it exists, with no check that it is showing.
		if (UILobbyChallengeClass != null)
		{
			UILobbyChallengeClass.CallbackClose();
		}
	}

	/// <summary>
	/// _onCloseUI_ForEnterShop
	/// 상점으로 이동할 때 상점에 있는 UI를 제외한 모든 창을 끈다
	/// 그리고 FadeTime을 return 한다
	/// </summary>
	private float _onCloseUI_ForEnterShop()
	{
		// Default fade length in seconds; only the barracks branch below changes it.
		float FadeTime = 0.3f;

		//채팅창 닫기
		NrTSingleton<NrChattingManager>.Instance.BtnClick_CloseChattingBox();

		UIExpedition_Info UIExpeditionClass = UIFormManager.Instance.FindUIForm<UIExpedition_Info>("Expedition_Info");

		if (UIExpeditionClass != null && UIExpeditionClass.gameObject.activeSelf)
		{
			UIExpeditionClass.CallbackClose();
		}

		UILobby_Camp_Upgrade UICampUpgradeClass = UIFormManager.Instance.FindUIForm<UILobby_Camp_Upgrade>("Lobby_Camp_Upgrade");
		if (UICampUpgradeClass != null && UICampUpgradeClass.gameObject.activeSelf)
		{
			UICampUpgradeClass.BtnClick_Close();
		}

		UILobby_Camp_AddHero UIHeroCampClass = UIFormManager.Instance.FindUIForm<UILobby_Camp_AddHero>("Lobby_Camp_AddHero");
		if (UIHeroCampClass != null && UIHeroCampClass.gameObject.activeSelf)
		{			
			UIHeroCampClass.BtnClick_Close();
		}

		UILobby_Camp_Main UICampClass = UIFormManager.Instance.FindUIForm<UILobby_Camp_Main>("Lobby_Camp_Main");
		if (UICampClass != null && UICampClass.gameObject.activeSelf)
		{
			UICampClass.BtnClick_Close();
		}
		
		UIIndoorBarracks UIIndoorBarrackClass = UIFormManager.Instance.FindUIForm<UIIndoorBarracks>("Lobby_InDoor_Barracks");
		if (UIIndoorBarrackClass != null && UIIndoorBarrackClass.gameObject.activeSelf)
		{
			UIIndoorBarrackClass.Click_Close();
			// This is the only place FadeTime is changed, so the result is either 0.3 or 0.45.
			FadeTime = 0.45f; //병영은 업데이트 시간이 다른 UI보다 길어서 시간을 300->450으로 변경시켜줌!!
		}

		// Unlike the other windows, this one is fetched through GetUIForm with an explicit root
		// and load type.
		UIPVP_LobbyBattleMatch UIPVPLobbyBattleMatchClass = UIFormManager.Instance.GetUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (UIPVPLobbyBattleMatchClass != null && UIPVPLobbyBattleMatchClass.gameObject.activeSelf)
		{
			UIPVPLobbyBattleMatchClass.CallbackClose();
		}

		UIPVP_LobbyMain UIPVpClass = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
		if (UIPVpClass != null && UIPVpClass.gameObject.activeSelf)
		{
			UIPVpClass.CallbackClose();
		}

		//입장 전 UI 닫기.
		UIEnterBattle_Raid UIEnterBattleClass = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
		if (UIEnterBattleClass != null && UIEnterBattleClass.gameObject.activeInHierarchy)
		{
			UIEnterBattleClass.CallbackClose();
		}

		// raid day select ui
		UIRaid_DaySelect UIRaidDayClass = UIFormManager.Instance.FindUIForm<UIRaid_DaySelect>("Raid_DaySelect");
		if (UIRaidDayClass != null && UIRaidDayClass.gameObject.activeInHierarchy)
		{
			UIRaidDayClass.CallbackClose();
		}

		// raid worldselect ui
		UIRaid_WorldSelect UIRaidWorldClass = UIFormManager.Instance.FindUIForm<UIRaid_WorldSelect>("WorldRaid_Select");
		if (UIRaidWorldClass != null && UIRaidWorldClass.gameObject.activeInHierarchy)
		{
			UIRaidWorldClass.CallbackClose();
		}
		
		UILobbyChallenge UILobbyChallengeClass = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
		if (UILobbyChallengeClass != null && UILobbyChallengeClass.gameObject.activeSelf)
		{
			UILobbyChallengeClass.CallbackClose();
		}

		UIBattleStageSelect UIBattleStageSelectClass = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
		if (UIBattleStageSelectClass != null && UIBattleStageSelectClass.gameObject.activeSelf)
		{
			UIBattleStageSelectClass.CallbackClose();
		}

		// The full-inventory box is closed whenever it exists, without checking whether it is
		// active.
		UIInventoryBox UIInventoryBoxClass = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full");
		if (UIInventoryBoxClass != null)
		{
			UIInventoryBoxClass.BtnClick_Close();
		}

		UISmithy_Item_Compose UISmithyItemComposeClass = UIFormManager.Instance.FindUIForm<UISmithy_Item_Compose>("Lobby_Smithy_Item_Compose");
		if (UISmithyItemComposeClass != null && UISmithyItemComposeClass.gameObject.activeSelf)
		{
			UISmithyItemComposeClass.CallbackClose();
		}

		UISmithy_Item_Evolution UISmithyItemEvolutionClass = UIFormManager.Instance.FindUIForm<UISmithy_Item_Evolution>("Lobby_Smithy_Item_Evolution");
		if (UISmithyItemEvolutionClass != null && UISmithyItemEvolutionClass.gameObject.activeSelf)
		{
			UISmithyItemEvolutionClass.CallbackClose();
		}

		UISmithy_Item_Transcend UISmithyTranscendClass = UIFormManager.Instance.FindUIForm<UISmithy_Item_Transcend>("Smithy_Item_Transcend");
		if (UISmithyTranscendClass != null && UISmithyTranscendClass.gameObject.activeSelf)
		{
			UISmithyTranscendClass.CallbackClose();
		}

		UISmithy_Item_Awake UISmithyAwakeClass = UIFormManager.Instance.FindUIForm<UISmithy_Item_Awake>("Smithy_Item_Awake");
		if (UISmithyAwakeClass != null && UISmithyAwakeClass.gameObject.activeSelf)
		{
			UISmithyAwakeClass.CallbackClose();
		}

		UISmithy_SetChange UISmithySetClass = UIFormManager.Instance.FindUIForm<UISmithy_SetChange>("Smithy_Item_Set_Change");
		if (UISmithySetClass != null && UISmithySetClass.gameObject.activeSelf)
		{
			UISmithySetClass.CallbackClose();
		}

		UISmithy_Item_Option UISmithyOptionClass = UIFormManager.Instance.FindUIForm<UISmithy_Item_Option>("Smithy_Item_Option");
		if (UISmithyOptionClass != null && UISmithyOptionClass.gameObject.activeSelf)
		{
			UISmithyOptionClass.CallbackClose();
		}

		UISmithy_Item_Dismantle UISmithyDismantleClass = UIFormManager.Instance.FindUIForm<UISmithy_Item_Dismantle>("Smithy_Item_Item_Dismantle");
		if (UISmithyDismantleClass != null && UISmithyDismantleClass.gameObject.activeSelf)
		{
			UISmithyDismantleClass.CallbackClose();
		}

		UISmithy_Stone_Evolution UISmithyStoneClass = UIFormManager.Instance.FindUIForm<UISmithy_Stone_Evolution>("Lobby_Smithy_Stone_Evolution");
		if (UISmithyStoneClass != null && UISmithyStoneClass.gameObject.activeSelf)
		{
			UISmithyStoneClass.CallbackClose();
		}

		UISmithy_WeaponChange UISmithyWeaponClass = UIFormManager.Instance.FindUIForm<UISmithy_WeaponChange>("Lobby_InDoor_Smithy_WeaponChange");
		if (UISmithyWeaponClass != null && UISmithyWeaponClass.gameObject.activeSelf)
		{
			UISmithyWeaponClass.CallbackClose();
		}

		UISmithy_Strength3 UISmithyStrengthClass = UIFormManager.Instance.FindUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3");
		if (UISmithyStrengthClass != null && UISmithyStrengthClass.gameObject.activeSelf)
		{
			UISmithyStrengthClass.CallbackClose();
		}

		// The smithy sub-windows are all closed ahead of the main smithy window, which is closed
		// next.
		UISmithy_Item_Select2 UISmithyItemSelectClass = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
		if (UISmithyItemSelectClass != null && UISmithyItemSelectClass.gameObject.activeSelf)
		{
			UISmithyItemSelectClass.CallbackClose();
		}		

		UIIndoorSmithy UISmithyClass = UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
		if (UISmithyClass != null && UISmithyClass.gameObject.activeSelf)
		{
			UISmithyClass.BtnClick_Close();
		}

		UISecretStore_Reset UISecretResetClass = UIFormManager.Instance.FindUIForm<UISecretStore_Reset>("Lobby_Indoor_SecretShop_Reset");
		if (UISecretResetClass != null && UISecretResetClass.gameObject.activeSelf)
		{
			UISecretResetClass.CallbackClose();
		}

		UISecretStore UISecretClass = UIFormManager.Instance.FindUIForm<UISecretStore>("Lobby_InDoor_SecretShop");
		if (UISecretClass != null && UISecretClass.gameObject.activeSelf)
		{
			UISecretClass.CallbackClose();
		}

		// 정보 창
		UIItemDetailViewManager Details = UIFormManager.Instance.FindUIForm<UIItemDetailViewManager>("Popup_ItemDetailView");
		if (Details != null && Details.gameObject.activeSelf)
		{
			Details.CallbackClose();
		}

		// 대장간 아이템 정보 창
		UISmithyItemDetail UISmDetailsClass = UIFormManager.Instance.CloseUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL");
		if (UISmDetailsClass != null && UISmDetailsClass.gameObject.activeSelf)
		{
			UISmDetailsClass.CallbackClose();
		}

		UIHeroManagement_Main UIHeroClass = UIFormManager.Instance.FindUIForm<UIHeroManagement_Main>("HeroManagement_Main");
		if (UIHeroClass != null && UIHeroClass.Visible)
			NrTSingleton<UIHeroManagement_Manager>.Instance._onClose_ForEnterShop();

		// 친구창
		UIFriend UIFriendClass = UIFormManager.Instance.FindUIForm<UIFriend>("Lobby_Community_FriendsList");
		if (UIFriendClass != null && UIFriendClass.Visible)
		{
			UIFriendClass.CallbackClose();
		}

		// 메일창
		UIMail UIMailClass = UIFormManager.Instance.FindUIForm<UIMail>("Lobby_Community_Mail");
		if (UIMailClass != null && UIMailClass.Visible)
		{
			UIMailClass.CallbackClose();
		}

		// 야영지 창
		NrTSingleton<UIAgit_Manager>.Instance.CloseAllMenu();

		UIIndoorGuildCamp uiIndoorGuildCamp = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
		if (uiIndoorGuildCamp != null && uiIndoorGuildCamp.gameObject.activeSelf)
		{
            uiIndoorGuildCamp.Click_Close();
		}

		UIGuildInfo_Window uiGuildInfo_Window = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
		// When the window is in the OTHER_GUILD state, close is called a second time, as the
		// existing comment describes.
		if (uiGuildInfo_Window != null && uiGuildInfo_Window.gameObject.activeSelf)
		{			
			uiGuildInfo_Window.OnClick_Close();

			//다른 길드에 지원하는 경우 타이머 효과 넣으니 처리가 2번
            if( uiGuildInfo_Window.GetState == UIGuildInfo_Window.eSTATE.OTHER_GUILD )
            {
				uiGuildInfo_Window.OnClick_Close();
            }
		}

		// The achievement content is not closed; only its left menu is hidden.
		UILobbyContent_Achievement uiLobbyContent_Achievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
		if (uiLobbyContent_Achievement != null)
		{
			uiLobbyContent_Achievement.SetLeftMenu(false);
		}
		
		// After the specific closes, every remaining form with a close callback is closed, and the
		// chosen fade time is returned to SetOpenBuiding.
		UIFormManager.Instance.CloseCallBackAll();
		return FadeTime;
	}

	/// <summary>
	/// SetToggleLabel
	/// 해당하는 토글과 라벨을 바꿔준다
	/// </summary>
	public void SetToggleLabel(UIToggle[] uiToggles, UILabel[] uiLabels, int i32SelectNum)
	{
		// Selects one toggle and recolors the labels; this overload leaves sprites untouched.
		_setToggle(uiToggles, i32SelectNum);
		_setToggleLabel(uiLabels, i32SelectNum);
	}

	/// <summary>
	/// SetToggleLabel
	/// 해당하는 토글과 라벨을 바꿔준다
	/// </summary>
	public void SetToggleLabel(UIToggle[] uiToggles, UILabel[] uiLabels, UISprite[] uiToggleSprites, int i32SelectNum)
	{
		// Same as the two-array overload, and also shows the selected sprite while hiding the
		// others.
		_setToggle(uiToggles, i32SelectNum);
		_setToggleLabel(uiLabels, i32SelectNum);
		_setToggleSprite(uiToggleSprites, i32SelectNum);
	}

	/// <summary>
	/// _setToggle
	/// 해당하는 토글을 변경
	/// </summary>
	private void _setToggle(UIToggle[] uiToggles, int i32SelectNum)
	{
		// Only the chosen toggle is set; other toggles are not cleared here. When the array is
		// non-null, i32SelectNum must be a valid index into it or indexing throws.
		if (uiToggles != null && uiToggles[i32SelectNum] != null)
		{
			uiToggles[i32SelectNum].value = true;
		}
	}

	/// <summary>
	/// _setToggleLabel
	/// 해당하는 라벨을 변경
	/// </summary>
	private void _setToggleLabel(UILabel[] uiLabels, int i32SelectNum)
	{
		if (uiLabels != null)
		{
			// Every non-null label is recolored: the selected index gets one fixed color and all
			// others another. For example, with three labels and i32SelectNum 1, label 1 gets the
			// first color and labels 0 and 2 the second; an out-of-range index leaves all of them
			// in the second color.
			for (int i = 0; i < uiLabels.Length; i++)
			{
				if (uiLabels[i] != null)
				{
					if (i == i32SelectNum)
					{
						uiLabels[i].color = new Color(0.98039f, 0.9686274f, 0.8745098f, 1);
					}
					else
					{
						uiLabels[i].color = new Color(0.8235294f, 0.7254092f, 0.64705884f, 1);
					}
				}
			}
		}
	}

	/// <summary>
	/// 해당하는 sprite의 alpha값을 수정해준다.
	/// </summary>
	private void _setToggleSprite(UISprite[] uiToggleSprites, int i32SelectNum)
	{
		if (uiToggleSprites != null)
		{
			// Sprites stay white and only alpha changes: 1 for the selected index, 0 for every
			// other one, so only one sprite is visible.
			for (int i = 0; i < uiToggleSprites.Length; i++)
			{
				if (uiToggleSprites[i] != null)
				{
					if (i == i32SelectNum)
					{
						uiToggleSprites[i].color = new Color(1f, 1f, 1f, 1);
					}
					else
					{
						uiToggleSprites[i].color = new Color(1f, 1f, 1f, 0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Requests details of one guild by ID; the method always returns true once the packet is sent.
	/// </summary>
	public bool Send_GS_GUILD_DETAIL_INFO_REQ(long i64GuildID)
	{
		GS_GUILD_DETAIL_INFO_REQ GuildInfoReq = ObjectPools.Acquire<GS_GUILD_DETAIL_INFO_REQ>();
		GuildInfoReq.i64GuildID = i64GuildID;
		SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_DETAIL_INFO_REQ, GuildInfoReq);
		// The pooled packet goes back to the pool right after sending, so it must not be used
		// after this line.
		ObjectPools.Release(GuildInfoReq);
		Instance.SetSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_DETAIL_INFO_REQ, 1.0f);

		return true;
	}

	/// <summary>
	/// PVP모드 서바이벌에 참여한 유저들의 그리드 좌표 정보 제거.
	/// </summary>
	public void SetOffDefaultGrid_PVP()
	{
		// Works only in a PVP battle room, clearing the default PVP grid flag on every non-null
		// actor of the player's ally type.
		if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_PVP)
		{
			List<Actor> ActorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
			for (int i = 0; i < ActorList.Count; ++i)
			{
				if (ActorList[i] != null)
					ActorList[i].PlayData.SetDefaultGrid_PVP(false);
			}
		}
	}

	/// <summary>
	/// SetGuildRankBattleState
	/// </summary>
	public void SetGuildRankBattleState(byte byIsSTOP, long battleStartTime)
	{
		// Stores the guild rank battle stop flag and start time, which IsGuildBattleRank reads.
		_GuildRankBattleState.byIsBattleSTOP = byIsSTOP;
		_GuildRankBattleState.RankBattleStartTime = battleStartTime;
	}

	/// <summary>
	/// SetAllRankBattleState
	/// </summary>
	public void SetAllRankBattleState(clRankBattleState guildRankBattleState, clRankBattleState[] rankBattleState)
	{
		_GuildRankBattleState.byIsBattleSTOP = guildRankBattleState.byIsBattleSTOP;
		_GuildRankBattleState.RankBattleStartTime = guildRankBattleState.RankBattleStartTime;

		// Exactly two entries are copied, so rankBattleState must hold at least two elements and
		// _RankBattleState at least two slots.
		for (int i = 0; i < 2; i++)
		{
			_RankBattleState[i].byIsBattleSTOP = rankBattleState[i].byIsBattleSTOP;
			_RankBattleState[i].RankBattleStartTime = rankBattleState[i].RankBattleStartTime;
		}
	}

	/// <summary>
	/// SetRankBattleState
	/// </summary>
	public void SetRankBattleState(int rankType, byte byIsSTOP, long battleStartTime)
	{
		// rankType is 1-based: rankType 1 writes slot 0 and rankType 2 writes slot 1; 0 would
		// index -1 and throw.
		_RankBattleState[rankType - 1].byIsBattleSTOP = byIsSTOP;
		_RankBattleState[rankType - 1].RankBattleStartTime = battleStartTime;
	}

	/// <summary>
	/// IsGuildBattleRank
	/// </summary>
	public bool IsGuildBattleRank()
	{
		// Returns true when the stored flag byte is 0 and false for any non-zero value.
		bool bIsBattleSTOP = (_GuildRankBattleState.byIsBattleSTOP == 0) ? true : false;

		return bIsBattleSTOP;
	}

	/// <summary>
	/// IsBattleRank
	/// </summary>
	public bool IsBattleRank(eBattleRANK_Type type)
	{
		// The enum value is also treated as 1-based, mapping to the same slots SetRankBattleState
		// writes.
		bool bIsBattleSTOP = (_RankBattleState[(int)type - 1].byIsBattleSTOP == 0) ? true : false;

		return bIsBattleSTOP;
	}

	/// <summary>
	/// AddGuildMakeItemWorkLoad
	/// 길드제작 공헌도 서포트 리스트에 항목 추가
	/// </summary>
	public void AddGuildMakeItemWorkLoad(cl_GuildMakeItemWorkLoad _GuildMakeItemWorkLoad, long i64TargetUserID)
	{
		// A target user who is not in the guild member list is ignored, and nothing is added.
		cl_GuildMemberInfo GuildMemberInfo = Instance.GuildInfo.GetGuildMemberInfoByUserID(i64TargetUserID);
		
		if (GuildMemberInfo == null)
		{
			return;
		}

		GUILD_MAKE_SUPPORT_INFO SupportInfo = new GUILD_MAKE_SUPPORT_INFO();
		// The name is taken from the guild member record, not from the work load packet.
		SupportInfo.strName = TKString.NEWString(GuildMemberInfo.strName);
		SupportInfo.i64WorkLoad = _GuildMakeItemWorkLoad.i64AddWorkLoad;
		SupportInfo.i64UserID = i64TargetUserID;

		// The list is capped at 20: with 20 entries the oldest (index 0) is removed before the
		// add, so it keeps the newest 20 in arrival order.
		if (m_ListGuildMakeSupportInfo.Count >= 20)
		{
			m_ListGuildMakeSupportInfo.RemoveAt(0);
		}
		m_ListGuildMakeSupportInfo.Add(SupportInfo);
	}

	/// <summary>
	/// InitListGuildMakeSupportInfo
	/// 길드제작 공헌도 서포트 리스트 처리.
	/// </summary>
	public void InitListGuildMakeSupportInfo()
	{
		// Empties the support list, so AddGuildMakeItemWorkLoad starts filling it again from zero.
		m_ListGuildMakeSupportInfo.Clear();
	}

	public byte GetAttendance_MaxRewardDayByType(byte byAttendanceType)
	{
		// Uses corrected time ticks and the leader level to find the next schedule of this type,
		// then reads that schedule's maximum reward day; no matching schedule gives 0.
		long i64NowTimeTicks = COMMON_Type.GetCorrectTimeTicks();

		NrTableAttendance_Schedule_Info InputData = m_AttendanceReward.GetNextAttendanceScheduleInfo(byAttendanceType, i64NowTimeTicks, GetLeaderLevel());

		if (InputData == null)
		{
			return 0;
		}

		short i16AttendanceIndex = InputData.i16AttendanceIndex;
		
		return m_AttendanceReward.GetAttendance_MaxRewardDay(i16AttendanceIndex);
	}

	/// <summary>
	/// Same lookup with the time and level supplied by the caller, so it can be evaluated for a
	/// time or level other than now.
	/// </summary>
	public byte GetAttendance_MaxRewardDayByType(byte byAttendanceType, long i64NowTimeTicks, short i16Level)
	{
		NrTableAttendance_Schedule_Info InputData = m_AttendanceReward.GetNextAttendanceScheduleInfo(byAttendanceType, i64NowTimeTicks, i16Level);
		if (InputData == null)
		{
			return 0;
		}

		short i16AttendanceIndex = InputData.i16AttendanceIndex;

		return m_AttendanceReward.GetAttendance_MaxRewardDay(i16AttendanceIndex);
	}
	
	public List<ATTENDANCE_REWARD_INFO> GetListAttendance_Reward(short i16AttendanceIndex)
	{
		return m_AttendanceReward.GetListAttendance_Reward(i16AttendanceIndex);
	}

	public ATTENDANCE_REWARD_INFO GetAttendance_Reward(short i16AttendanceIndex, byte byDay)
	{
		return m_AttendanceReward.GetAttendance_Reward(i16AttendanceIndex, byDay);
	}

	public byte GetAttendance_MaxRewardDay(short i16AttendanceIndex)
	{
		return m_AttendanceReward.GetAttendance_MaxRewardDay(i16AttendanceIndex);
	}

	/// <summary>
	/// Uses the same corrected time and leader level as GetAttendance_MaxRewardDayByType, so both
	/// pick the same schedule for a given type.
	/// </summary>
	public NrTableAttendance_Schedule_Info GetNextAttendanceScheduleInfo(byte byAttendanceType)
	{
		long i64NowTimeTicks = COMMON_Type.GetCorrectTimeTicks();
		
		return m_AttendanceReward.GetNextAttendanceScheduleInfo(byAttendanceType, i64NowTimeTicks, GetLeaderLevel());
	}

	public NrTableAttendance_Schedule_Info GetAttendanceScheduleInfo(short i16AttendanceIndex)
	{
		return m_AttendanceReward.GetAttendanceScheduleInfo(i16AttendanceIndex);
	}
	
	public NrTableAttendance_Schedule_Info GetAttendanceScheduleInfo(short i16AttendanceIndex, short i16Level)
	{
		return m_AttendanceReward.GetAttendanceScheduleInfo(i16AttendanceIndex, i16Level);
	}

	public bool CheckTeamMember(eBattleStateType battleStateType)
	{
		bool bTeam = false;

		// cl_BATTLESTATE_HERO holds hero IDs per battle state type; a team is counted only when
		// both of the first two slots are positive.
		cl_BATTLESTATE_HERO HeroBattleState = Instance.HerosInvetory.GET_BATTLESTATE_HERO(battleStateType);
		// For example, IDs [5, 0] give false and [5, 7] give true; a missing battle state also
		// gives false.
		if (HeroBattleState != null && HeroBattleState.i64HeroID[0] > 0 && HeroBattleState.i64HeroID[1] > 0)
		{
			bTeam = true;
		}
		return bTeam;
	}

	/// <summary>
	/// These set the flag that marks the free pass as in use.
	/// </summary>
	public void StartFreePass() { _UsingFreePass = true; }
	public void StopFreePass() { _UsingFreePass = false; }

	public bool Send_GS_GUILD_INVITE_REQ( GUILD_INVITE_USER_DATA _GuildInviteUserData )
	{
		// When the member count has reached the cap for the current guild level, a notify shows
		// for 2.5 seconds, no packet is sent, and false is returned.
		if (Instance.GuildInfo.GetGuildMemberNum() >= NrTSingleton<TableGuild_Level_Exp>.Instance.GetGuildMemberByLevel(Instance.GuildInfo.GetGuildLevel()))
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("363"), 2.5f, 0);
			return false;
		}

		GS_GUILD_INVITE_REQ GuildInviteReq = ObjectPools.Acquire<GS_GUILD_INVITE_REQ>();
		GuildInviteReq.i64TargetUserID = _GuildInviteUserData.i64UserID;
		// The name is copied into the packet's own name field by reference before sending.
		COMMON_Type.CharChar( _GuildInviteUserData.strName ,ref GuildInviteReq.strName );
		
		SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_INVITE_REQ, GuildInviteReq);
		ObjectPools.Release(GuildInviteReq);
		Instance.SetSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_INVITE_REQ, 1.0f);
		
		return true;
	}

	public bool Send_GS_GUILD_INVITE_INFO_REQ( string strName )
	{
		GS_GUILD_INVITE_INFO_REQ GuildInviteInfoReq = ObjectPools.Acquire<GS_GUILD_INVITE_INFO_REQ>();
		// Looks up invite information by user name; always returns true after sending.
		TKString.StringChar( strName, ref GuildInviteInfoReq.strName );
		SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_INVITE_INFO_REQ, GuildInviteInfoReq);
		ObjectPools.Release(GuildInviteInfoReq);
		Instance.SetSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_INVITE_INFO_REQ, 1.0f);
		return true;
	}

	public string GetMessageText( int i32MessageIndex  )
	{
		// Every index, including the guild invite one, is resolved by the same mail message table
		// lookup.
		switch( i32MessageIndex )
		{
		// 길드 가입 메세지
		case (int)eMAIL_GUILD_INVITE.MAIL_GUILD_INVITE_MESSAGE_INDEX:
			return NrTSingleton<TableMail_Message>.Instance.GetMessageText( i32MessageIndex );
		}

		return NrTSingleton<TableMail_Message>.Instance.GetMessageText( i32MessageIndex );
	}

	public string GetMailMessage( clMailInfo _MailInfo )
	{
		string strMessage = string.Empty;
		// Normal mail uses its inline message when MessageIndex is 0 and the table text otherwise.
		// A guild invite fills the guild name and the player's name into a mail text template, and
		// any other subtype leaves the string empty.
		switch( _MailInfo.BaseData.i16MailSubType )
		{
		case (short)eMAIL_SUB_TYPE.NORMAL:
			{
				if( _MailInfo.BaseData.MessageIndex == 0 )
				{
					strMessage = TKMarshal.NEWString( _MailInfo.MessageData.Message );
				}
				else
				{
					strMessage = GetMessageText( _MailInfo.BaseData.MessageIndex );
				}
			}			
			break;
		case (short)eMAIL_SUB_TYPE.GUILD_INVITE:
			{				
				strMessage = StringBuilder.Replace( NrTSingleton<TableText>.Instance.GetTextByMailText( "118" ), "@GUILDNAME@",TKString.NEWString( _MailInfo.MessageData.Message ), "@NAME@", Instance.Name );			
			}
			break;
		}
		
		// Line breaks become spaces so the message shows on one line; an empty message stays
		// empty.
		strMessage = strMessage.Replace( "\n", " " );

		return strMessage;
	}

	public bool Send_GS_GUILD_INVITE_JOIN_REQ( long i64GuildID, long i64MailID )
	{
		// The request carries both the guild ID and the mail ID of the invite being accepted; like
		// the other sends, it always returns true.
		GS_GUILD_INVITE_JOIN_REQ GuildInviteJoinReq = ObjectPools.Acquire<GS_GUILD_INVITE_JOIN_REQ>();
		GuildInviteJoinReq.i64TargetGuildID = i64GuildID;
		GuildInviteJoinReq.i64MailID = i64MailID;
		SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_INVITE_JOIN_REQ, GuildInviteJoinReq);
		ObjectPools.Release(GuildInviteJoinReq);
		Instance.SetSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_INVITE_JOIN_REQ, 1.0f);
		return true;
	}
}
