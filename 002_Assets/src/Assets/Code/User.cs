/*
 * Handles building shortcuts and several user-data helpers for the user object. ShortCutContent
 * closes whichever lobby, smithy, guild, raid and PVP windows are open, and works out whether the
 * jump should only record EnterLobbyState or open the target building right away. It then branches
 * on the building type and on whether the current stage is the lobby. Its guild-window cleanup is
 * done by _ShortCut_GuildCamp. The other methods pack item-flag and guild auto-join requests into
 * pooled packets, unpack combination-skill levels from user sub-data, keep the per-leader skill
 * and constellation arrays indexed by eLEADER_SKILL_INDEX, look up change skills in the skill-tree
 * table, and close attendance windows whose schedule has ended.
 */
using UnityEngine;
using System;
using System.Text;

using InHouse.Framework;
using Teldetec.COMMON;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using foundation;
using PROTOCOL;
using Core.Memory;

public partial class User : MonoBehaviour
{
    /// <summary>
    /// eType is the target building. ShortCutScene_Info is only passed on to OpenScenario. The
    /// three forms looked up first are kept for the whole method, and their activeSelf is re-read
    /// at each later check. bIsEnterLobby starts from the user's IsEnterBuilding flag and drives
    /// the final branch: true only records EnterLobbyState, false opens the building at once.
    /// </summary>
    public void ShortCutContent(Define.eBuildingType eType, short ShortCutScene_Info)
    {
        // Trace output is written only in the editor.
        if (TsPlatform.IsEditor)
            Debug.Log(MelreLix.StringBuilder.StringFormat("ShorCutContent:{0}", eType));

        // 마을 길드캠프
        UIIndoorGuildCamp pGuildCampUI = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");

        // 전투지역 선택
        UIBattleStageSelect pBattleStageSelectUI = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");

        // 선전포고
        UILobbyChallenge pChallengeUI = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");

        // This starting value is always replaced by IsEnterBuilding below.
        bool bIsEnterLobby = true;

        // Later branches call UILobby.Instance.OpenIndoor, so a GameObject carrying a UILobby
        // component is created when none exists yet.
        if (UILobby.Instance == null)
        {
            new GameObject("UILobby", typeof(UILobby));
        }
        
        // From here on, every assignment to bIsEnterLobby is false, so the checks below can only
        // clear it, never set it again.
        bIsEnterLobby = Instance.IsEnterBuilding;

        // If the battle stage selection or the challenge window is showing, the building is opened
        // directly instead of only being recorded.
        if (pBattleStageSelectUI != null && pBattleStageSelectUI.gameObject.activeSelf == true)
        {
            bIsEnterLobby = false;
        }

        if (pChallengeUI != null && pChallengeUI.gameObject.activeSelf == true)
        {
            bIsEnterLobby = false;
        }

        // 업적 창이 열려있는 경우 닫아준다.
        UIAchievementList pAchievementList = UIFormManager.Instance.FindUIForm<UIAchievementList>("Achievement_List");
        if (pAchievementList != null && pAchievementList.gameObject.activeSelf)
        {
            pAchievementList._onClose();
        }

        UIAchievementEventList pEventList = UIFormManager.Instance.FindUIForm<UIAchievementEventList>("QuestGuide_Event");
        if (pEventList != null && pEventList.gameObject.activeSelf)
        {
            pEventList._onClose();
        }

        // 미션 창이 열려있는 경우 닫아준다.
        UIMissionList pMissionList = UIFormManager.Instance.FindUIForm<UIMissionList>("Mission_List");
        if (pMissionList != null && pMissionList.gameObject.activeSelf)
        {
            pMissionList._onClose();
        }

        // 메신저 창이 열려있는 경우 닫아준다.
        UIFriend pMessenger = UIFormManager.Instance.FindUIForm<UIFriend>("Lobby_Community_FriendsList");
        if (pMessenger != null && pMessenger.gameObject.activeSelf)
        {
            pMessenger.CallbackClose();
        }

        // Each open hero-management window costs one BtnClick_Back step. The three checks run in
        // sequence and read activeSelf again after each step, so if the skill window sits over the
        // main window, two back steps can happen in one call.
        var HeroSkil = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroSkill>("HeroManagement_HeroSkill");
        if (HeroSkil != null && HeroSkil.gameObject.activeSelf)
        {
            UIFormManager.Instance.BtnClick_Back();
            bIsEnterLobby = false;
        }

        var ExpBook = UIFormManager.Instance.FindUIForm<UIHeroManagement_ExpBook>("HeroManagement_EXPBook");
        if (ExpBook != null && ExpBook.gameObject.activeSelf)
        {
            UIFormManager.Instance.BtnClick_Back();
            bIsEnterLobby = false;
        }

        var Managment = UIFormManager.Instance.FindUIForm<UIHeroManagement_Main>("HeroManagement_Main");
        if (Managment != null && Managment.gameObject.activeSelf)
        {
            UIFormManager.Instance.BtnClick_Back();
            bIsEnterLobby = false;
        }

        // The evolution cut scene is dismissed through its background-click handler instead of a
        // close callback.
        var ItmEvolution = UIFormManager.Instance.FindUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");
        if (ItmEvolution != null && ItmEvolution.gameObject.activeSelf)
        {
            ItmEvolution.Btn_BG();
        }

		// In the lobby stage a blacksmith shortcut records EnterLobbyState before the smithy
		// windows are closed. The later lobby branch may set it again or open the smithy directly.
		if(InHouse.Framework.StageSystem.GetCurrentStageID() == (int)Stage.eSTAGELIST.Lobby)
		{
			switch(eType)
			{
				case Define.eBuildingType.BlackSmith:
					EnterLobbyState = Define.eBuildingType.BlackSmith;
					break;
			}
		}
		
        // Each smithy sub-window is closed whatever the target. Only a BlackSmith target clears
        // bIsEnterLobby. Example: in the lobby with the compose window open and eType BlackSmith,
        // the flag ends false, so the lobby branch closes the challenge window and calls
        // OpenIndoor(BlackSmith).
        var itemPersonnelExpand = UIFormManager.Instance.FindUIForm<UISmithy_Item_Compose>("Lobby_Smithy_Item_Compose");
        if (itemPersonnelExpand != null && itemPersonnelExpand.gameObject.activeSelf)
        {
            itemPersonnelExpand.CallbackClose();
            if (eType == Define.eBuildingType.BlackSmith)
            {
                bIsEnterLobby = false;
            }
        }

        var itemIOS2 = UIFormManager.Instance.FindUIForm<UISmithy_Item_Evolution>("Lobby_Smithy_Item_Evolution");
        if (itemIOS2 != null && itemIOS2.gameObject.activeSelf)
        {
            itemIOS2.CallbackClose();
            if (eType == Define.eBuildingType.BlackSmith)
            {
                bIsEnterLobby = false;
            }
        }

        var itemPersonnelExpand3 = UIFormManager.Instance.FindUIForm<UISmithy_Item_Transcend>("Smithy_Item_Transcend");
        if (itemPersonnelExpand3 != null && itemPersonnelExpand3.gameObject.activeSelf)
        {
            itemPersonnelExpand3.CallbackClose();
            if (eType == Define.eBuildingType.BlackSmith)
            {
                bIsEnterLobby = false;
            }
        }

        var itemIOSOption = UIFormManager.Instance.FindUIForm<UISmithy_Item_Option>("Smithy_Item_Option");
        if (itemIOSOption != null && itemIOSOption.gameObject.activeSelf)
        {
            itemIOSOption.CallbackClose();
            if (eType == Define.eBuildingType.BlackSmith)
            {
                bIsEnterLobby = false;
            }
        }

        var awakeItem = UIFormManager.Instance.FindUIForm<UISmithy_Item_Awake>("Smithy_Item_Awake");
        if (awakeItem != null && awakeItem.gameObject.activeSelf)
        {
            awakeItem.CallbackClose();
            if (eType == Define.eBuildingType.BlackSmith)
            {
                bIsEnterLobby = false;
            }
        }

        var stoneEvolution = UIFormManager.Instance.FindUIForm<UISmithy_Stone_Evolution>("Lobby_Smithy_Stone_Evolution");
        if (stoneEvolution != null && stoneEvolution.gameObject.activeSelf)
        {
            stoneEvolution.CallbackClose();
            if (eType == Define.eBuildingType.BlackSmith)
            {
                bIsEnterLobby = false;
            }
        }
        
        var itemPersonnelExpand2 = UIFormManager.Instance.FindUIForm<UISmithy_WeaponChange>("Lobby_InDoor_Smithy_WeaponChange");
        if (itemPersonnelExpand2 != null && itemPersonnelExpand2.gameObject.activeSelf)
        {
            itemPersonnelExpand2.CallbackClose();
			if (eType == Define.eBuildingType.BlackSmith)
			{
                bIsEnterLobby = false;
            }
        }

        // 강화 3 창이 열려있는 경우 닫아준다.
        var rebuilding = UIFormManager.Instance.FindUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3");
        // Besides its own close callback, this window also makes the form manager move back one
        // title.
        if (rebuilding != null && rebuilding.gameObject.activeSelf)
        {
            rebuilding.CallbackClose();

            UIFormManager.Instance.MoveBackTitle();

			if (eType == Define.eBuildingType.BlackSmith)
			{
                bIsEnterLobby = false;
            }
        }

        // 재료 장비 선택 창이 열려있는 경우 닫아준다.
        var selectItem = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
        // Closing the material selection window does not change bIsEnterLobby.
        if (selectItem != null && selectItem.gameObject.activeSelf)
        {
            selectItem.CallbackClose();
        }

        // 대장간 창이 열려있는 경우 닫아준다.
        var smithy = UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
        // The background position is reset before the close callback runs.
        if (smithy != null && smithy.gameObject.activeSelf)
        {
            smithy.InitBackgroundPosition();
            smithy.CallbackClose();

			if (eType == Define.eBuildingType.BlackSmith)
			{
                bIsEnterLobby = false;
            }
        }

        // 행운의 룰렛 획득을 닫아준다.
        UIFormManager.Instance.CloseUIForm<UILuckyRoulette_ItemGet>("Inn_LuckyRoulette_ItemGet");

        var roulette = UIFormManager.Instance.FindUIForm<UILuckyRoulette>("Inn_LuckyRoulette");
        if (roulette != null && roulette.gameObject.activeSelf)
        {
            roulette.CallbackClose();
        }

        // 여관 창이 열려있는 경우 닫아준다
        var indoor = UIFormManager.Instance.FindUIForm<UIIndoorInn>("Lobby_InDoor_Inn");
        if (indoor != null && indoor.gameObject.activeSelf)
        {
            indoor.CallbackClose();
        }

        // 상점 창이 열려있는 경우 닫아준다
        var shop = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");
        if (shop != null && shop.gameObject.activeSelf)
        {
            shop.CallbackClose();
        }

        // 길드 생산시설 UI가 열려있을 경우 닫아준다.
        UIGuild_ProduceSelect guildProduceCloseUI = UIFormManager.Instance.FindUIForm<UIGuild_ProduceSelect>( "Guild_ProduceSelect" );
        // When IsProduceInventoryActive is true, OnClick_Close runs twice; otherwise it runs once.
        if ( guildProduceCloseUI != null && guildProduceCloseUI.gameObject.activeSelf == true )
        {
            if ( guildProduceCloseUI.IsProduceInventoryActive() )
                guildProduceCloseUI.OnClick_Close();

            guildProduceCloseUI.OnClick_Close();
        }

        // 길드 상세정보 창이 열려있을 경우 닫아준다.
        UIGuildInfo_Window guildInfoUI = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>( "GuildInfo_Window" );
        // GetState is read after the first close. A second close runs only when the window then
        // reports OTHER_GUILD.
        if ( guildInfoUI != null && guildInfoUI.gameObject.activeSelf == true )
        {
            guildInfoUI.OnClick_Close();

            if ( guildInfoUI.GetState == UIGuildInfo_Window.eSTATE.OTHER_GUILD )
                guildInfoUI.OnClick_Close();
        }

        // 특정 던전 입장 매진창이 열려있을 경우 닫아준다.
        UIEnterBattle_Raid enterBattleRaidUI = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>( "PVP_RAID_ENTERBATTLE" );
        // These raid windows are checked with activeInHierarchy, so a window whose parent is
        // inactive is left alone.
        if ( enterBattleRaidUI != null && enterBattleRaidUI.gameObject.activeInHierarchy == true )
        {
            enterBattleRaidUI.CallbackClose();
        }

        // 레이지 일자 선택 창이 열려있을 경우 닫아준다.
        UIRaid_DaySelect raidDaySelectUI = UIFormManager.Instance.FindUIForm<UIRaid_DaySelect>( "Raid_DaySelect" );
        if ( raidDaySelectUI != null && raidDaySelectUI.gameObject.activeInHierarchy == true )
        {
            raidDaySelectUI.CallbackClose();
        }

        // 월드레이드 선택 창이 열려있을 경우 닫아준다.
        UIRaid_WorldSelect worldRaidUI = UIFormManager.Instance.FindUIForm<UIRaid_WorldSelect>( "WorldRaid_Select" );
        if ( worldRaidUI != null && worldRaidUI.gameObject.activeInHierarchy == true )
        {
            worldRaidUI.CallbackClose();
        }

        // PVP 서브 메인 창이 열려있을 경우 닫아준다.
        UIPVP_LobbyMain pvpMainUI = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>( "PVP_LOBBY_MAIN" );
        if ( pvpMainUI != null && pvpMainUI.gameObject.activeSelf == true )
        {
            pvpMainUI.CallbackClose();
        }


        // 도깨비길 스테이지 선택 UI가 열려있을 경우 닫아준다.
        UIMazeBattle_StageSelect mazeBattleStageSelect = UIFormManager.Instance.FindUIForm<UIMazeBattle_StageSelect>( "Lobby_MazeBattle_StageSelect" );
        if( mazeBattleStageSelect != null && mazeBattleStageSelect.gameObject.activeSelf == true )
        {
            mazeBattleStageSelect.CallbackClose();
        }

        //길드캠프 UI 처리
        _ShortCut_GuildCamp( eType );


        // Some targets can end the method here. Guild, PVP, LOOT and Raid return only when
        // bIsEnterLobby is false, after closing the guild camp and calling OpenChallange.
        // NormalBattle always returns after OpenScenario. BlackSmith and TOWNHALL return only when
        // the guild camp is showing. Every other case falls through to the shared code below.
        switch(eType)
        {
            case Define.eBuildingType.Guild:
            case Define.eBuildingType.PVP:
            case Define.eBuildingType.LOOT:
            case Define.eBuildingType.Raid:                     // 레이드 추가

                // With bIsEnterLobby still true, these targets fall through to the shared code
                // below.
                if( bIsEnterLobby == false )
                {
                    if (pGuildCampUI != null && pGuildCampUI.gameObject.activeSelf)
                    {
                        pGuildCampUI.Close();

                        // After closing the camp, the title data is removed and the lobby view
                        // type is enabled again.
                        UIFormManager.Instance.RemoveTitleData();

                        // 타이틀 배경 하이트 원상복귀
                        foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby);
                    }
                    OpenChallange();
                    return;
                }
                break;            

            case Define.eBuildingType.NormalBattle:

                if (pGuildCampUI != null && pGuildCampUI.gameObject.activeSelf)
                {
                    pGuildCampUI.Close();
                    UIFormManager.Instance.RemoveTitleData();

                    // 타이틀 배경 하이트 원상복귀
                    foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby);
                }

                // Every NormalBattle shortcut ends here, whatever the stage.
                OpenScenario(ShortCutScene_Info);

                return;

            case Define.eBuildingType.BlackSmith:
                if (pGuildCampUI != null && pGuildCampUI.gameObject.activeSelf)
                {
                    pGuildCampUI.Close();
                    UIFormManager.Instance.RemoveTitleData();

                    UILobby.Instance.OpenIndoor(Define.eBuildingType.BlackSmith);

					// IsShowGuildCamp is set from whether the current stage ID equals 17.
					if( InHouse.Framework.StageSystem.GetCurrentStageID() == 17 )
					{
                        IsShowGuildCamp = true;
					}
					else
					{
						IsShowGuildCamp = false;
					}

					return;

				}
				break;


			// 대연금 
			case Define.eBuildingType.TOWNHALL:
			{
				// The town hall opens on top of a showing guild camp without closing it.
				if (pGuildCampUI != null && pGuildCampUI.gameObject.activeSelf)
				{
					UILobby.Instance.OpenIndoor (Define.eBuildingType.TOWNHALL);
					return;
				}
				break;
			}
						
        }

        // A showing guild camp is kept only for a GuildCamp target, and the method stops there.
        // Any other target closes it through Click_Close and continues.
        if (pGuildCampUI != null && pGuildCampUI.gameObject.activeSelf)
        {
            if (eType == Define.eBuildingType.GuildCamp)
            {
                return;
            }

            pGuildCampUI.Click_Close();
        }

        // 난투장
		if (InHouse.Framework.StageSystem.GetCurrentStageID() == (int)Stage.eSTAGELIST.Lobby)
        {
            switch (eType)
            {
                case Define.eBuildingType.NormalBattle:
                {
                    if (pBattleStageSelectUI != null)
                    {
                        NrTableBattleInfo BattleInfo = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex( ShortCutScene_Info );

    					if( BattleInfo != null )
    					{
    						SpawnManager.Instance.CurrentScenarioID = BattleInfo.ScenarioID;

    						pBattleStageSelectUI.Open();
    						pBattleStageSelectUI.AddBackButton();
    					}
                    }
                }

                    break;

                // These targets close the battle stage selection window if it is showing.
                case Define.eBuildingType.ITEMCOMPOSE:
                case Define.eBuildingType.Evolution:
                case Define.eBuildingType.Guild:
                case Define.eBuildingType.BlackSmith:
                case Define.eBuildingType.GuildCamp:
                    if ( pBattleStageSelectUI != null && pBattleStageSelectUI.gameObject.activeSelf == true )
                    {
                        pBattleStageSelectUI.CallbackClose();
                    }
                    break;
            }

            // 난투장에서 뒤로 가는 상황일 경우!
            if( bIsEnterLobby == true )
            {
                // bIsEnterLobby is true only when none of the windows above cleared it. The
                // building is then recorded, not opened.
                EnterLobbyState = eType;
            }
            else
            {
				if (pChallengeUI != null && pChallengeUI.gameObject.activeSelf)
                {
                    // A TOWNHALL target keeps the challenge window open while the building is
                    // opened.
                    if (eType != Define.eBuildingType.TOWNHALL)
                    {
                        pChallengeUI.CallbackClose();
                    }
                }

                UILobby.Instance.OpenIndoor(eType);
            }
        }
        else
        {
            // Outside the lobby stage, ITEMCOMPOSE, Evolution, Guild and GuildCamp record
            // EnterLobbyState and take the guild branch. That branch only closes the challenge and
            // stage selection windows and never calls OpenIndoor.
            bool bIsGuildFlag = false;
            switch (eType)
            {
                case Define.eBuildingType.ITEMCOMPOSE:
                case Define.eBuildingType.Evolution:
                case Define.eBuildingType.Guild:
                case Define.eBuildingType.GuildCamp:
                    bIsGuildFlag = true;
                    EnterLobbyState = eType;
                    break;

                default:
                    break;
            }

            // 길드 캠프에서 뒤로 가는 상황일 경우!
            if (eType == Define.eBuildingType.GuildCamp)
            {
                if (pGuildCampUI != null && pGuildCampUI.gameObject.activeSelf)
                {
                    EnterLobbyState = Define.eBuildingType.GuildCamp;
                    bIsGuildFlag = false;
                    return;
                }
            }

            // Example: eType Guild outside the lobby gives EnterLobbyState Guild, the challenge
            // and stage selection windows close, and the method ends with no building opened.
            if (bIsGuildFlag)
            {
                if (pChallengeUI != null && pChallengeUI.gameObject.activeSelf)
                {
                    pChallengeUI.CallbackClose();
                }

                // 전투 시작지점 창이 켜졌는데 선전포고로 들어갈경우. 창을 닫아준다.
                if( pBattleStageSelectUI != null && pBattleStageSelectUI.gameObject.activeSelf )
                {
                    pBattleStageSelectUI.BtnClick_Close();
                }
            }
            else
            {
                // All other targets outside the lobby close stage selection for Raid, PVP and
                // RAID_WORLD. They then re-activate Map_Char if it exists, and open the building
                // through UILobby.
                if( eType == Define.eBuildingType.Raid || eType == Define.eBuildingType.PVP || eType == Define.eBuildingType.RAID_WORLD )
                {
                    if( pBattleStageSelectUI != null && pBattleStageSelectUI.gameObject.activeSelf )
                    {
                        pBattleStageSelectUI.Close();
                    }
                }

                if( null != Map_Char )
                {
                    if( false == Map_Char.activeInHierarchy )
                    {
                        Map_Char.SetActive(true);
                    }
                }

                switch (eType)
                {
				    case Define.eBuildingType.NormalBattle:
					{
						// 결과창이 계속 떠 있는 현상에 대한 조치
                        UIFormManager.Instance.CloseUIForm< UIBattleFinishNormal_Renew >("Battle_Normal_Finish2");//일단 결과창 닫기
                        
                        if ( pChallengeUI != null && pChallengeUI.gameObject.activeInHierarchy == true )
                        {
                            pChallengeUI.Close();
                        }

                        // 브론즈 UI 활동 하지 못하도록 수정
                        UILobbyUserInfo pLobbyUser = UIFormManager.Instance.FindUIForm< UILobbyUserInfo >( "Lobby_UserInfo" );
                        if( null != pLobbyUser )
                            pLobbyUser.SetActionPower( eACTIONPOWER_TYPE.eACTIONPOWER_TYPE_DUNGION, false );



						// 전투 시작지점은 SetActive는 B단계에서 활성화/비활성화시키기 때문에
						// 해당 시점에서 Open Close를 하면 UI와 진행로직에 약간의 오류가 있다.
						if( pBattleStageSelectUI != null)
						{
							pBattleStageSelectUI.Open();
							pBattleStageSelectUI.AddBackButton();
						}
					}

                        return;
                }

				// Reached for every non-guild target here except NormalBattle, which returns
				// earlier.
				UILobby.Instance.OpenIndoor(eType);
            }
        } 
    }

    /// <summary>
    /// First closes the guild camp UI of the battle PVP screen when a guild PVP battle is running.
    /// For a GuildCamp target it returns false at once. For any other target it closes each of the
    /// four guild dungeon and production windows that is showing and returns true.
    /// </summary>
    bool _ShortCut_GuildCamp( Define.eBuildingType eType )
    {
        if( null != UIBattlePVP.Instance && IsBattleGuildPVP() == true )
        {
            UIBattlePVP.Instance.OpenGuildCampUI( false );
        }

        if( eType == Define.eBuildingType.GuildCamp )
            return false;

        //길드캠프가 아닌곳 진입 시 원래 켜져있던 길드 던전 UI를 끈다.

        //길드 PVP UI가 켜져있을 경우
        UIPVP_Guild pGuildPVPUI = UIFormManager.Instance.FindUIForm< UIPVP_Guild >( "Guild_PVP" );
        if( null != pGuildPVPUI && pGuildPVPUI.gameObject.activeSelf )
            pGuildPVPUI.BtnClick_Close();

        //길드 RAID UI가 켜져있을 경우
        UIGuild_Raid pGuildRaidUI = UIFormManager.Instance.FindUIForm< UIGuild_Raid >( "Guild_Raid" );
        if( null != pGuildRaidUI && pGuildRaidUI.gameObject.activeSelf )
            pGuildRaidUI.BtnClick_Close();

        //길드 토벌전 UI가 켜져있을 경우
        UIGuild_Suppression pGuildSuppressionUI = UIFormManager.Instance.FindUIForm< UIGuild_Suppression >( "Guild_Suppression" );
        if( null != pGuildSuppressionUI && pGuildSuppressionUI.gameObject.activeSelf )
            pGuildSuppressionUI.BtnClick_Close();

        //길드 생산시설 UI가 켜져있을 경우
        UIGuild_ProduceSelect pGuildProduceUI = UIFormManager.Instance.FindUIForm< UIGuild_ProduceSelect >( "Guild_ProduceSelect" );
        if( null != pGuildProduceUI && pGuildProduceUI.gameObject.activeSelf )
            pGuildProduceUI.OnClick_Close();

        return true;
    }

    /// <summary>
    /// Three riding-pet subtypes are mapped to ITEM_RIDING_PET_SP only for the inventory new-item
    /// check. The packet carries eItemType as passed in. Returns true only when a packet was sent;
    /// an INVALID position or an item not marked new returns false. The pooled packet is released
    /// right after SendObject returns.
    /// </summary>
    public bool Send_GS_ITEM_STATEATB_DEL_NEW_REQ(eITEM_POSTYPE eItemPosType, eItem_Type eItemType)
    {
        if (eItemPosType != eITEM_POSTYPE.INVALID)
        {
            var ItemType = eItemType;
            if (eItemType == eItem_Type.eITEM_RIDE_PET_TITLE || eItemType == eItem_Type.eITEM_RIDE_PET_DE || eItemType == eItem_Type.eITEM_RIDE_PET_LETHA)
            {
                ItemType = eItem_Type.ITEM_RIDING_PET_SP;
            }

            var IsNewAddItem = Instance.ItemInventory.IsNewAddItemByItemPosType(eItemPosType, ItemType);

            if (IsNewAddItem)
            {
                GS_ITEM_STATEATB_DEL_NEW_REQ pPacket = ObjectPools.Acquire<GS_ITEM_STATEATB_DEL_NEW_REQ>();
                pPacket.i16ItemPosType = (short) eItemPosType;
                pPacket.i16ItemType = (short) eItemType;

                SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_STATEATB_DEL_NEW_REQ, pPacket);
                ObjectPools.Release(pPacket);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The 64-bit COMBINATION_SKILLLEVEL sub-data is loaded into a pooled SUBDATA_UNION. The index
    /// picks one of the n8SubData_0 to n8SubData_4 fields, cast to a byte. Any other index leaves
    /// the level at 0. The union is released before returning.
    /// </summary>
    public byte GetCombinationSkillLevel(eCOMBINATION_SKILL_INDEX eCombinationSkillIndex)
    {
        var i64CombinationSkillLevel = GetUserSubDataValue(eUSERSUBDATA_TYPE.COMBINATION_SKILLLEVEL);

        SUBDATA_UNION subData = ObjectPools.Acquire<SUBDATA_UNION>();
        subData.nSubData = i64CombinationSkillLevel;

        byte byCombinationSkillLevel = 0;

        switch (eCombinationSkillIndex)
        {
            case eCOMBINATION_SKILL_INDEX.SWORD:
                byCombinationSkillLevel = (byte)subData.n8SubData_0;
                break;
            case eCOMBINATION_SKILL_INDEX.eCOMBINATION_SKILL_INDEX_ONEHAND:
                byCombinationSkillLevel = (byte)subData.n8SubData_1;
                break;
            case eCOMBINATION_SKILL_INDEX.eCOMBINATION_SKILL_INDEX_HELMET:
                byCombinationSkillLevel = (byte)subData.n8SubData_2;
                break;
            case eCOMBINATION_SKILL_INDEX.eCOMBINATION_SKILL_INDEX_ARMOR:
                byCombinationSkillLevel = (byte)subData.n8SubData_3;
                break;
            case eCOMBINATION_SKILL_INDEX.eCOMBINATION_SKILL_INDEX_ACCESSORY:
                byCombinationSkillLevel = (byte)subData.n8SubData_4;
                break;
            default:
                break;
        }

        // Since the value is a byte, this only catches 0. A stored 0 or an unmatched index both
        // return 1, so callers always get at least 1.
        if (byCombinationSkillLevel <= 0)
            byCombinationSkillLevel = 1;

        ObjectPools.Release(subData);




        return byCombinationSkillLevel;
    }

    /// <summary>
    /// Maps the five equipment weapon types onto the matching combination-skill index. Any other
    /// type returns NONE, and GetCombinationSkillLevel gives NONE the default level 1.
    /// </summary>
    public eCOMBINATION_SKILL_INDEX ConvertWeponToCombination(eWEAPON_TYPE WeponType)
    {
        var eCombinationSkillIndex = eCOMBINATION_SKILL_INDEX.NONE;

        switch (WeponType)
        {
            case eWEAPON_TYPE.WEAPON_SWORD:
                eCombinationSkillIndex = eCOMBINATION_SKILL_INDEX.SWORD;
                break;

            case eWEAPON_TYPE.eWEAPON_TYPE_ONEHAND:
                eCombinationSkillIndex = eCOMBINATION_SKILL_INDEX.eCOMBINATION_SKILL_INDEX_ONEHAND;
                break;

            case eWEAPON_TYPE.eWEAPON_TYPE_HELMET:
                eCombinationSkillIndex = eCOMBINATION_SKILL_INDEX.eCOMBINATION_SKILL_INDEX_HELMET;
                break;

            case eWEAPON_TYPE.eWEAPON_TYPE_ARMOR:
                eCombinationSkillIndex = eCOMBINATION_SKILL_INDEX.eCOMBINATION_SKILL_INDEX_ARMOR;
                break;

            case eWEAPON_TYPE.eWEAPON_TYPE_ACCESSORY:
                eCombinationSkillIndex = eCOMBINATION_SKILL_INDEX.eCOMBINATION_SKILL_INDEX_ACCESSORY;
                break;
        }

        return eCombinationSkillIndex;
    }

    // 리더 진각
    public void SetLeaderSkill(long[] i64LeaderSkill)
    {
	    // Copies indexes 0 through MAX minus 1, so the source array must hold at least MAX
	    // entries. Unlike the single-index setter, slots at or below NONE are copied too.
	    for( int i=0; i<(int)eLEADER_SKILL_INDEX.MAX; ++i )
		    m_i64LeaderSkill[i]	= i64LeaderSkill[i];
    }

    public void SetLeaderSkill(eLEADER_SKILL_INDEX eLeaderSkillIndex, long i64LeaderSkill)
    {
	    // Indexes at or below NONE, or at or above MAX, are ignored, and the stored array is left
	    // unchanged.
	    if( eLeaderSkillIndex	<= eLEADER_SKILL_INDEX.NONE	||
            eLeaderSkillIndex   >= eLEADER_SKILL_INDEX.MAX )
            return;

        m_i64LeaderSkill[(int)eLeaderSkillIndex] = i64LeaderSkill;
    }

    public long GetLeaderSkill(eLEADER_SKILL_INDEX eLeaderSkillIndex)
    {
	    // Out-of-range indexes read as 0 instead of touching the array.
	    if( eLeaderSkillIndex	<= eLEADER_SKILL_INDEX.NONE	||
            eLeaderSkillIndex   >= eLEADER_SKILL_INDEX.MAX )
		    return 0;

        return m_i64LeaderSkill[(int)eLeaderSkillIndex];
    }

    public void SetLeaderConstellation(clHeroConstellation[] heroConstellation)
    {
        // Each stored entry takes the matching incoming one through clHeroConstellation.Add
        // instead of having its reference replaced. The stored entries must already exist, and the
        // source array must hold at least MAX items.
        for (int i = 0; i < (int)eLEADER_SKILL_INDEX.MAX; ++i)
            m_clLeaderConstellation[i].Add(heroConstellation[i]);
    }

    /// <summary>
    /// A slot matches only when both heroID and charKind are equal. Only the first match is reset:
    /// its used potential, constellation level, and tier counts 0 through 18. With no match,
    /// nothing changes.
    /// </summary>
    public void InitLeaderConstellation(long heroID, int charKind)
    {
        // 전체 리더들 중 변경하려는 인벤에 있는 리더를 찾는다.
        for (int i = 0; i < (int)eLEADER_SKILL_INDEX.MAX; ++i)
        {
            if (m_clLeaderConstellation[i].i64HeroID == heroID && m_clLeaderConstellation[i].i32LeaderCharKind == charKind)
            {
                // 찾은 리더의 별자리 데이터를 초기화 한다.
                m_clLeaderConstellation[i].i64TotalUsePotential = 0;
                m_clLeaderConstellation[i].byConstellationLv = 0;
                for (int j = 0; j < 19; j++)
                {
                    m_clLeaderConstellation[i].byTierCount[j] = 0;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Same hero-and-kind match as InitLeaderConstellation. The first matching slot takes the given
    /// data through Add; with no match, nothing is stored.
    /// </summary>
    public void SetLeaderConstellation(long heroID, int charKind, clHeroConstellation heroConstellation)
    {
        // 전체 리더들 중 변경하려는 인벤에 있는 리더를 찾는다.
        for (int i = 0; i < (int)eLEADER_SKILL_INDEX.MAX; ++i)
        {
            if (m_clLeaderConstellation[i].i64HeroID == heroID && m_clLeaderConstellation[i].i32LeaderCharKind == charKind)
            {
                m_clLeaderConstellation[i].Add(heroConstellation);
                // 찾았으니 탈출~
                break;
            }
        }
    }

    /// <summary>
    /// Copies from the first matching slot into the caller's object through Add. With no match,
    /// heroConstellation is left as it was.
    /// </summary>
    public void GetLeaderConstellation(long heroID, int charKind, ref clHeroConstellation heroConstellation)
    {
        // 전체 리더들 중 인벤에 있는 리더를 찾는다.
        for (int i = 0; i < (int)eLEADER_SKILL_INDEX.MAX; ++i)
        {
            if (m_clLeaderConstellation[i].i64HeroID == heroID && m_clLeaderConstellation[i].i32LeaderCharKind == charKind)
            {
                heroConstellation.Add(m_clLeaderConstellation[i]);
                // 찾았으니 탈출~
                break;
            }
        }
    }

    /// <summary>
    /// Only the first skill-tree row, in indexes 0 through 18, whose first tier type equals
    /// tierType decides the result. If the hero has a non-zero tier count at that index,
    /// skillUnique gets the row's change skill and the method returns true; a zero count returns
    /// false. Example: a match at row 4 with byTierCount[4] = 2 returns row 4's ChangeSkillUnique.
    /// skillUnique is untouched whenever the result is false.
    /// </summary>
    public bool IsChangeSkillUnique(clHeroConstellation heroConstellation, string treeGroup, eSkillTreeTierType tierType, ref short skillUnique)
    {
        // 오러 티어가 아니면 변경계통이 아니므로 넘어간다.
        if (tierType < eSkillTreeTierType.ACTIVE1_SKILL_CHANGE || tierType > eSkillTreeTierType.PASSIVE_SKILL_CHANGE)
            return false;

        var SkillTree = foundation.NrTSingleton<TableSkillTree_Info>.Instance.Get(treeGroup);
        if (SkillTree == null)
            return false;

        for (int i = 0; i < 19; i++)
        {
            // 찾으려는 타입이랑 같을 경우
            if (SkillTree[i].eSkillTierType[0] == tierType)
            {
                // 영웅의 별자리 테이블에서 찾으려는 계통의 타입일 경우
                if (heroConstellation.byTierCount[i] != 0)
                {
                    // 해당하는 스킬을 찾는다.
                    skillUnique = SkillTree[i].ChangeSkillUnique;
                    SkillTree = null;
                    return true;
                }
                //영웅의 별자리에 없는 찾고자하는 타입일 경우
                else
                {
                    SkillTree = null;
                    return false;
                }
            }
        }

        SkillTree = null;
        return false;
    }

    /// <summary>
    /// Same search as the overload above, but the constellation is built here in a pooled object.
    /// For a leader it comes from the leader slots; otherwise it comes from the hero inventory.
    /// Every return after the Acquire releases that object, so no path keeps it.
    /// </summary>
    public bool IsChangeSkillUnique( long i64HeroID, int i32CharKind, string treeGroup, eSkillTreeTierType tierType, ref short skillUnique )
    {
        // 오러 티어가 아니면 변경계통이 아니므로 넘어간다.
        if( tierType < eSkillTreeTierType.ACTIVE1_SKILL_CHANGE || tierType > eSkillTreeTierType.PASSIVE_SKILL_CHANGE )
            return false;

        var SkillTree = foundation.NrTSingleton<TableSkillTree_Info>.Instance.Get( treeGroup );
        if( SkillTree == null )
            return false;

        clHeroConstellation heroConstellation = ObjectPools.Acquire<clHeroConstellation>();
        // IsLeader decides the source because leader constellations are kept in this user's own
        // array, matched by hero ID and character kind.
        if(HerosInvetory.IsLeader(i64HeroID) == true){
            GetLeaderConstellation(i64HeroID, i32CharKind, ref heroConstellation);
        }else{
            HerosInvetory.GetHeroConstellationbyHeroID(i64HeroID, ref heroConstellation);
        }

        for( int i = 0; i < 19; i++ )
        {
            // 찾으려는 타입이랑 같을 경우
            if( SkillTree[i].eSkillTierType[0] == tierType )
            {
                // 영웅의 별자리 테이블에서 찾으려는 계통의 타입일 경우
                if( heroConstellation.byTierCount[i] != 0 )
                {
                    // 해당하는 스킬을 찾는다.
                    skillUnique = SkillTree[i].ChangeSkillUnique;
                    SkillTree = null;
                    ObjectPools.Release( heroConstellation );
                    return true;
                }
                //영웅의 별자리에 없는 찾고자하는 타입일 경우
                else
                {
                    SkillTree = null;
                    ObjectPools.Release( heroConstellation );
                    return false;
                }
            }
        }

        SkillTree = null;
        ObjectPools.Release( heroConstellation );
        return false;
    }

    public void InitAttendanceReward()
    {
        // Attendance data is held in m_AttendanceReward; these four methods only pass calls
        // through to it.
        m_AttendanceReward.Init();
    }

    public void AddAttendanceScheduleInfo(NrTableAttendance_Schedule_Info _AttendanceScheduleInfo)
    {
        m_AttendanceReward.AddAttendanceScheduleInfo(_AttendanceScheduleInfo);
    }

    public void AddAttendanceRewardInfo(ATTENDANCE_REWARD_INFO _AttendanceRewardInfo)
    {
        m_AttendanceReward.AddAttendanceRewardInfo(_AttendanceRewardInfo);
    }

    /// <summary>
    /// IsAttendanceReward fills byType, and its roulette default holds only if the call leaves it
    /// alone. Windows for schedules that are no longer current are closed. NORMAL is checked again
    /// on its own after the byType check. If either check found an ended schedule, the lobby main
    /// window re-evaluates which attendance window to show.
    /// </summary>
    public void CheckAttendanceSchedule()
    {
        byte byType = (byte)eATTENDANCE_TYPE.eATTENDANCE_TYPE_ROULETTE;
        byte byAccumulated = 0;
        short byDalyAttendance = 0;

        Instance.IsAttendanceReward(ref byType, ref byAccumulated, ref byDalyAttendance);

        bool bUpdate = false;
        // 만약 현재 스케쥴이 아니라면 창을 닫고 메인의 스케쥴을 새로 열어야 하기 때문에  갔따온다
        if (IsAttendanceSchedule(byType) == false)
        {
            // A roulette schedule uses its own form. Other types share the Attendance_Reward form,
            // which is closed only if the type it shows is one whose schedule ended.
            if (byType == (byte)eATTENDANCE_TYPE.eATTENDANCE_TYPE_ROULETTE)
            {
                UIAttendance pAttendanceUI = UIFormManager.Instance.FindUIForm<UIAttendance>("Attendance_Reward_02");
                if (pAttendanceUI != null && pAttendanceUI.gameObject.activeSelf)
                {
                    pAttendanceUI.Close();
                }
            }
            else
            {
                UIAttendanceReward pAttendanceRewardUI = UIFormManager.Instance.FindUIForm<UIAttendanceReward>("Attendance_Reward");
                if (pAttendanceRewardUI != null && pAttendanceRewardUI.gameObject.activeSelf)
                {
                    if (IsAttendanceSchedule((byte)eATTENDANCE_TYPE.NORMAL) == false && pAttendanceRewardUI.AttendanceType == (byte)eATTENDANCE_TYPE.NORMAL)
                    {
                        pAttendanceRewardUI.Close();
                    }

                    if (IsAttendanceSchedule(byType) == false && byType == pAttendanceRewardUI.AttendanceType)
                    {
                        pAttendanceRewardUI.Close();
                    }
                }
            }

            bUpdate = true;
        }

        // 노말은 계속 갱신돼야하기 때문에 이벤트 스케쥴에 과거 것이 아닌 것일 수도 있으니 따로 체크한다.
        if (IsAttendanceSchedule((byte)eATTENDANCE_TYPE.NORMAL) == false)
        {
            UIAttendanceReward pAttendanceRewardUI = UIFormManager.Instance.FindUIForm<UIAttendanceReward>("Attendance_Reward");
            if (pAttendanceRewardUI != null && pAttendanceRewardUI.gameObject.activeSelf)
            {
                if (IsAttendanceSchedule((byte)eATTENDANCE_TYPE.NORMAL) == false && pAttendanceRewardUI.AttendanceType == (byte)eATTENDANCE_TYPE.NORMAL)
                {
                    pAttendanceRewardUI.Close();
                }

                if (IsAttendanceSchedule(byType) == false && byType == pAttendanceRewardUI.AttendanceType)
                {
                    pAttendanceRewardUI.Close();
                }
            }

            bUpdate = true;
        }

        if (bUpdate == true)
        {
            UILobbyMain pmainUI = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
            if (pmainUI != null)
            {
                pmainUI.CheckShowAttendance();
            }
        }
    }

	// 자동 가입 설정 업데이트
	public bool Send_GS_GUILD_AUTO_JOIN_REQ(byte byAutoJoin, Int32 i32JoinFightPower, Int16 i16JoinLevel)
    {
        if (!Instance.IsSendPacket(ePACKET_ID.GS_GUILD_AUTO_JOIN_REQ))
        {
            return false;
        }

        // Packet 생성 및 Send
        GS_GUILD_AUTO_JOIN_REQ packet = ObjectPools.Acquire<GS_GUILD_AUTO_JOIN_REQ>();
        packet.byAutoJoin = byAutoJoin;
		packet.i32JoinFightPower = i32JoinFightPower;
		packet.i16JoinLevel = i16JoinLevel;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_GUILD_AUTO_JOIN_REQ, packet);
        ObjectPools.Release(packet);

        // Packet을 보낸 시간을 기록
        Instance.SetSendPacket(ePACKET_ID.GS_GUILD_AUTO_JOIN_REQ);

        return true;
    }
}
