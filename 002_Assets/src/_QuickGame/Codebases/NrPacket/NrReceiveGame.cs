/*
 * Handles the server's reply to a lookup of another user's heroes, and the closing of the panel
 * that reply opens. The handler reads a reply header, then subPacketCnt hero detail records, and
 * returns the total bytes it consumed. When DBsubFitstIndx and subFitstIndx are both zero, it
 * opens the detail panel and hides the forms of the current screen, noting in
 * User.Instance.BackGroundContentsType which sub-screen was showing; in all other cases it only
 * adds heroes. The close callback it registers leads to _setUIByContentsType, which uses
 * ContentsType and BackGroundContentsType to bring back what was hidden, so the hide and restore
 * branches must stay paired.
 */
using foundation;
using Teldetec.COMMON;
using PROTOCOL;
using Teldetec.Memory;
using PROTOCOL.GAME;
using UnityEngine;

namespace PROTOCOL
{
    partial class NrReceiveGame : BaseReceive
    {
        //유저 정보조회
        public static int GS_OTHER_USER_DETAIL_INFO_ACK(byte[] btBuffer, int iIndex)
        {
            // Each DeserializePacket call reports through this out value how many bytes it read.
            // After the header call it holds the header length.
            int iTempIndex = 0;
            GS_OTHER_USER_DETAIL_INFO_ACK pAck = (GS_OTHER_USER_DETAIL_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iTempIndex, typeof(GS_OTHER_USER_DETAIL_INFO_ACK));

            // Running offset relative to iIndex, and also the return value. For example, a 40-byte
            // header followed by two 100-byte hero records ends at 240, which tells the caller how
            // far to advance in btBuffer.
            int iCurrentIndex = iTempIndex;

            // On a non-OK result no hero records are read and no UI changes; the only action is
            // the log at the bottom.
            if (pAck.i32Result == (int)eRESULT.R_OK)
            {
                if (NrTSingleton<UIHeroManagement_Manager>.Instance.TargetUserID != pAck._OtherUserDetailData.i64TargetUserID) // Msg가 돌아왔을떈 이미 다른 유저를 선택했다
                {
                    // The records for a user who is no longer selected are still deserialized and
                    // thrown away, only so iCurrentIndex moves past them. Without this loop the
                    // returned length would cover just the header.
                    for (int nCount = 0; nCount < pAck.subPacketCnt; ++nCount)
                    {
                        ReceivePakcet.DeserializePacket(btBuffer, iIndex + iCurrentIndex, out iTempIndex, typeof(clHERO_DETAIL_DATA));
                        iCurrentIndex += iTempIndex;
                    }
                }
                else
                {
                    // Reused for every hero in the loops below; it holds the table row of the most
                    // recently looked-up Kind.
                    NrTableCharInfo transferCInfo = null;
                    // A nonzero value in either index field means this packet does not open the
                    // panel. Its heroes are appended to the list that AddOhterHeroList has been
                    // building.
                    if (pAck.DBsubFitstIndx != 0 || pAck.subFitstIndx != 0)
                    {
                        for (int nCount = 0; nCount < pAck.subPacketCnt; ++nCount)
                        {
                            clHERO_DETAIL_DATA heroData = (clHERO_DETAIL_DATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iCurrentIndex, out iTempIndex, typeof(clHERO_DETAIL_DATA));
                            iCurrentIndex += iTempIndex;
                            // Copies the hero's ID into its equipment data, so the equipment
                            // passed to AddOhterHeroList carries the same hero ID as the hero info
                            // beside it.
                            heroData._CharEquipItemData.i64HeroID = heroData._HeroInfo.i64HeroID;
                            // The leader hero keeps the grade the server sent. Every other hero
                            // has its grade replaced by the table grade for its Kind.
                            if (heroData._HeroInfo.i64HeroID != pAck._OtherUserDetailData.i64LeaderHeroID)
                            {
                                transferCInfo = NrTSingleton<TableCharInfo>.Instance.Get(heroData._HeroInfo.Kind);
                                if (transferCInfo != null)
                                {
                                    heroData._HeroInfo.iGrade = transferCInfo.iGrade;
                                }
                                else
                                {
                                    // When TableCharInfo has no row for the Kind, the hero keeps
                                    // the grade from the packet and is still added; the miss is
                                    // only logged.
                                    Debug.Log(MelreLix.StringBuilder.StringFormat("GS_OTHER_USER_DETAIL_INFO_ACK Fail Kind:{0}", heroData._HeroInfo.Kind));
                                }
                            }
                            NrTSingleton<UIHeroManagement_Manager>.Instance.AddOhterHeroList(heroData._HeroInfo, heroData._CharEquipItemData, heroData._HeroConstellation);
                        }

                        // SetOhterHeroList is called only when ResiduumPacketCnt is zero. A packet
                        // with a nonzero count only adds its heroes.
                        if (pAck.ResiduumPacketCnt == 0)
                        {
                            NrTSingleton<UIHeroManagement_Manager>.Instance.SetOhterHeroList();
                        }
                    }
                    else
                    {
                        // The panel is opened with the user's data before any hero is added, so
                        // the hero loop below fills a panel that is already open.
                        NrTSingleton<UIHeroManagement_Manager>.Instance.OpenOhterUserInfo(pAck._OtherUserDetailData);
                       
                        for (int nCount = 0; nCount < pAck.subPacketCnt; ++nCount)
                        {
                            clHERO_DETAIL_DATA heroData = (clHERO_DETAIL_DATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iCurrentIndex, out iTempIndex, typeof(clHERO_DETAIL_DATA));
                            iCurrentIndex += iTempIndex;
                            heroData._CharEquipItemData.i64HeroID = heroData._HeroInfo.i64HeroID;
                            if (heroData._HeroInfo.i64HeroID != pAck._OtherUserDetailData.i64LeaderHeroID)
                            {
                                transferCInfo = NrTSingleton<TableCharInfo>.Instance.Get(heroData._HeroInfo.Kind);
                                if (transferCInfo != null)
                                {
                                    heroData._HeroInfo.iGrade = transferCInfo.iGrade;
                                }
                                else
                                {
                                    Debug.Log(MelreLix.StringBuilder.StringFormat("GS_OTHER_USER_DETAIL_INFO_ACK Fail Kind:{0}", heroData._HeroInfo.Kind));
                                }
                            }
                            NrTSingleton<UIHeroManagement_Manager>.Instance.AddOhterHeroList(heroData._HeroInfo, heroData._CharEquipItemData, heroData._HeroConstellation);
                        }

                        if (pAck.ResiduumPacketCnt == 0)
                        {
                            NrTSingleton<UIHeroManagement_Manager>.Instance.SetOhterHeroList();
                        }

                        // Shows a title bar whose text comes from TableText by interface key and
                        // registers UIClose_OHTER_USER_DETAIL as its close callback. That callback
                        // is the path here that restores the forms hidden below.
                        UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface("1176"), UIClose_OHTER_USER_DETAIL, string.Empty, string.Empty, UIPanelTitle.eNotifyTransformePosition.eLeft);
                        // Each ContentsType branch hides the forms of its screen.
                        // _setUIByContentsType has a matching branch for every type handled here,
                        // so adding a type means adding both.
                        if (User.Instance.ContentsType == Define.eContentsType.None)
                        {
                            UIFormManager.Instance.HideUIForm<UILobbyMain>("Lobby_Main3");
                            UIFormManager.Instance.HideUIForm<UIChattingWindow>("Lobby_Community_Chatting");
                            UIFormManager.Instance.HideUIForm<UILobbyUserInfo>("Lobby_UserInfo");

                            UIGuildInfo_Window GuildInfo_Window = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
                            // BackGroundContentsType is set to Guild only when the guild info
                            // window is visible. On close, the None branch reshows that window
                            // when it reads Guild.
                            if (GuildInfo_Window != null && GuildInfo_Window.gameObject.activeInHierarchy)
                            {
                                User.Instance.BackGroundContentsType = Define.eContentsType.Guild;
                                UIFormManager.Instance.HideUIForm<UIGuildInfo_Window>("GuildInfo_Window");
                            }
                        }
                        else if (User.Instance.ContentsType == Define.eContentsType.Guild)
                        {
                            UIFormManager.Instance.HideUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
                            UIFormManager.Instance.HideUIForm<UIGuildInfo_Window>("GuildInfo_Window");
                            UIFormManager.Instance.HideUIForm<UIGuild_Produce_Info>("Guild_Produce_Info");

                            // Inside the guild screen, an open invite window is recorded as
                            // GUILD_STORE, which the Guild branch on close reads to reshow the
                            // invite window and its popup.
                            UIGuildPeople_Invite UIGuildPeople_Invite = UIFormManager.Instance.FindUIForm<UIGuildPeople_Invite>("GuildPeople_Invite");
                            if (UIGuildPeople_Invite != null && UIGuildPeople_Invite.gameObject.activeInHierarchy)
                            {
                                User.Instance.BackGroundContentsType = Define.eContentsType.GUILD_STORE;
                                UIFormManager.Instance.HideUIForm<UIGuildPeople_Invite>("GuildPeople_Invite");
                                UIFormManager.Instance.HideUIForm<UIGuildInfo_Window_Popup>("GuildInfo_Window_Popup");
                            }

                            // Guild camp camera rotation is turned off while the panel is up; the
                            // Guild branch on close turns it back on.
                            NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.GuildCamp, false);
                        }
                        else if (User.Instance.ContentsType == Define.eContentsType.INDOOR)
                        {
                            // All six indoor forms are looked up first and then checked in a fixed
                            // order, and the first visible one wins. For example, if stage select
                            // and inn were both visible, only stage select is hidden and
                            // NormalBattle is recorded, and the inn form stays up.
                            UIBattleStageSelect UIBattleStageSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
                            UILobbyChallenge UILobbyChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
                            UIIndoorGuildCamp UIIndoorGuildCamp = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
                            UIIndoorInn UIIndoorInn = UIFormManager.Instance.FindUIForm<UIIndoorInn>("Lobby_InDoor_Inn");
                            UIIndoorSmithy UIIndoorSmithy = UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
                            UIIndoorBarracks UIIndoorBarracks = UIFormManager.Instance.FindUIForm<UIIndoorBarracks>("Lobby_InDoor_Barracks");
                            if (UIBattleStageSelect != null && UIBattleStageSelect.gameObject.activeInHierarchy)
                            {
                                User.Instance.BackGroundContentsType = Define.eContentsType.NormalBattle;
                                UIFormManager.Instance.HideUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
                                UIFormManager.Instance.HideUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                            }
                            else if (UILobbyChallenge != null && UILobbyChallenge.gameObject.activeInHierarchy)
                            {
                                User.Instance.BackGroundContentsType = Define.eContentsType.BATTLE_STAGE_SEL;
                                UIFormManager.Instance.HideUIForm<UILobbyChallenge>("Lobby_Challenge");
                                UIFormManager.Instance.HideUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                            }
                            else if (UIIndoorGuildCamp != null && UIIndoorGuildCamp.gameObject.activeInHierarchy)
                            {
                                User.Instance.BackGroundContentsType = Define.eContentsType.Guild;
                                UIFormManager.Instance.HideUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
                                UIFormManager.Instance.HideUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                                UIFormManager.Instance.HideUIForm<UIGuild_Produce_Info>("Guild_Produce_Info");
                                NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.GuildCamp, false);
                            }
                            else if (UIIndoorInn != null && UIIndoorInn.gameObject.activeInHierarchy)
                            {
                                User.Instance.BackGroundContentsType = Define.eContentsType.Inn;
                                UIFormManager.Instance.HideUIForm<UIIndoorInn>("Lobby_InDoor_Inn");
                                UIFormManager.Instance.HideUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                            }
                            else if (UIIndoorSmithy != null && UIIndoorSmithy.gameObject.activeInHierarchy)
                            {
                                User.Instance.BackGroundContentsType = Define.eContentsType.BlackSmith;
                                UIFormManager.Instance.HideUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
                                UIFormManager.Instance.HideUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                            }
                            else if (UIIndoorBarracks != null && UIIndoorBarracks.gameObject.activeInHierarchy)
                            {
                                User.Instance.BackGroundContentsType = Define.eContentsType.Barracks;
                                UIFormManager.Instance.HideUIForm<UIIndoorBarracks>("Lobby_InDoor_Barracks");
                                UIFormManager.Instance.HideUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                            }
                            else
                            {
                                // When no indoor sub-screen is visible, None is recorded and only
                                // the lobby main form is hidden. On close, the final else of the
                                // INDOOR branch handles this case.
                                User.Instance.BackGroundContentsType = Define.eContentsType.None;
                                UIFormManager.Instance.HideUIForm<UILobbyMain>("Lobby_Main3");
                            }
                            // These three forms are hidden in every INDOOR case, and the INDOOR
                            // branch on close reshows all three after restoring the sub-screen.
                            UIFormManager.Instance.HideUIForm<UIChattingWindow>("Lobby_Community_Chatting");
                            UIFormManager.Instance.HideUIForm<UILobbyUserInfo>("Lobby_UserInfo");
                            UIFormManager.Instance.HideUIForm<UIFriend>("Lobby_Community_FriendsList");
                        }
                        else if (User.Instance.ContentsType == Define.eContentsType.Inn)
                        {
                            // For the inn, the pub camera rotation is stopped and the user info
                            // and friends list are hidden; the inn form itself is left as it is.
                            NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.Pub, false);
                            UIFormManager.Instance.HideUIForm<UILobbyUserInfo>("Lobby_UserInfo");
                            UIFormManager.Instance.HideUIForm<UIFriend>("Lobby_Community_FriendsList");
                        }
                        else if (User.Instance.ContentsType == Define.eContentsType.Challenge)
                        {
                            UIFormManager.Instance.HideUIForm<UILobbyUserInfo>("Lobby_UserInfo");
                            UIFormManager.Instance.HideUIForm<UILobbyChallenge>("Lobby_Challenge");
                            UIFormManager.Instance.HideUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
                            UIFormManager.Instance.HideUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                            // Switching the main camera off here is undone by SetMainCamera(true)
                            // in the Challenge branch on close.
                            if (UILobby.Instance != null)
                                UILobby.Instance.SetMainCamera(false);
                        }
                        else if (User.Instance.ContentsType == Define.eContentsType.BATTLE_STAGE_SEL || User.Instance.ContentsType == Define.eContentsType.Challenge_PVP || User.Instance.ContentsType == Define.eContentsType.Challenge_Raid_Day)
                        {
                            // Three content types share this branch, and they share one restore
                            // branch as well, which also reopens the raid form with a back button.
                            UIFormManager.Instance.HideUIForm<UILobbyUserInfo>("Lobby_UserInfo");
                            UIFormManager.Instance.HideUIForm<UILobbyChallenge>("Lobby_Challenge");
                            UIFormManager.Instance.HideUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
                            UIFormManager.Instance.HideUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                            if (UILobby.Instance != null)
                                UILobby.Instance.SetMainCamera(false);
                        }
                    }
                }
            }
            else
            {
                // Logs the result and sub result codes along with the target user ID, to show
                // which lookup failed.
                Debug.Log(MelreLix.StringBuilder.StringFormat("GS_OTHER_USER_DETAIL_INFO_ACK Result:{0}:{1} UserID:{2}", (eRESULT)pAck.i32Result, pAck.i32SubResult, pAck._OtherUserDetailData.i64TargetUserID));
            }

            // On the OK path this covers the header plus every hero record, whether the heroes
            // were kept or skipped.
            return iCurrentIndex;
        }

        /// <summary>
        /// Close callback registered with OpenNewTitle. ContentsType changes here in one case only:
        /// stage ID 14, with both the battle finish form and the PVP match form present and a
        /// couple tower room type. There a None ContentsType becomes INDOOR, so
        /// _setUIByContentsType takes its INDOOR branch, which in stage 14 calls
        /// BtnClick_GoToLobbyPVP. On every other path _setUIByContentsType runs with ContentsType
        /// unchanged.
        /// </summary>
        public static void UIClose_OHTER_USER_DETAIL()
        {
            if(InHouse.Framework.StageSystem.GetCurrentStageID() == 14)
            {
                UIBattleFinishNormal_Renew UIBattleFinishNormal = UIFormManager.Instance.GetUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");
                if(UIBattleFinishNormal != null)
                {
                    UIPVP_LobbyBattleMatch UIPVP_LobbyBattleMatch = UIFormManager.Instance.GetUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch");
                    if (UIPVP_LobbyBattleMatch != null)
                    {
                        if (UIPVP_LobbyBattleMatch.BattleRoomType == Teldetec.COMMON.eBattleRoomType.eBATTLE_ROOM_COUPLE_TOWER)
                        {
                            // Only None is promoted. Any other ContentsType already set is kept,
                            // and that type's restore branch runs.
                            if (User.Instance.ContentsType == Define.eContentsType.None)
                                User.Instance.ContentsType = Define.eContentsType.INDOOR;
                            _setUIByContentsType();
                        }
                        else
                        {
                            _setUIByContentsType();
                        }
                    }
                    else
                        _setUIByContentsType();
                }
                else
                    _setUIByContentsType();
            }
            else
            {
                _setUIByContentsType();
            }
        }

        /// <summary>
        /// Restores the screen hidden when the detail panel opened. The branch is chosen by
        /// ContentsType, and within a branch BackGroundContentsType selects the sub-screen. A
        /// ContentsType with no branch gets only the close call and SetUILobbyMain(false).
        /// </summary>
        private static void _setUIByContentsType()
        {
            // Captured before onClose_OhterUserInfo and the UI calls, then written back as the
            // last step. ContentsType therefore leaves this method with the value it had on entry,
            // whatever the calls in between assign.
            Define.eContentsType beforeType = User.Instance.ContentsType;
            NrTSingleton<UIHeroManagement_Manager>.Instance.onClose_OhterUserInfo();

            if (UILobby.Instance != null)
                UILobby.Instance.SetUILobbyMain(false);

            // Undoes the None hiding: the lobby main, chat and user info come back with NORMAL
            // action power, and the guild window returns only if it had been recorded as visible.
            if (beforeType == Define.eContentsType.None)
            {
                UIFormManager.Instance.ShowUIForm<UILobbyMain>("Lobby_Main3");
                UIFormManager.Instance.ShowUIForm<UIChattingWindow>("Lobby_Community_Chatting");
                UILobbyUserInfo UILobbyUserInfo = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo");
                if (UILobbyUserInfo != null)
                    UILobbyUserInfo.SetActionPower(eACTIONPOWER_TYPE.NORMAL);
                if (User.Instance.BackGroundContentsType == Define.eContentsType.Guild)
                {
                    UIFormManager.Instance.ShowUIForm<UIGuildInfo_Window>("GuildInfo_Window");
                }
            }
            else if (beforeType == Define.eContentsType.Guild)
            {
                // Restores the guild camp camera at a 45 degree field of view with the main camera
                // off and rotation on, reversing the rotation stop made when the panel opened.
                NrTSingleton<ViewUIManager>.Instance.SetCamera(Define.eViewUICameraPosition.GuildCamp);
                NrTSingleton<ViewUIManager>.Instance.SetEnable_Camera(true);
                NrTSingleton<ViewUIManager>.Instance.SetFOV(45f);
                if (UILobby.Instance != null)
                    UILobby.Instance.SetMainCamera(false);
                NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.GuildCamp, true);
                // Each guild form is fetched with OpenUIForm, and Show is called only when Visible
                // is false, so a form already on screen is not shown a second time.
                UIIndoorGuildCamp UIIndoorGuildCamp = UIFormManager.Instance.OpenUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
                if (UIIndoorGuildCamp.Visible == false)
                    UIIndoorGuildCamp.Show();
                UIGuildInfo_Window UIGuildInfo_Window = UIFormManager.Instance.OpenUIForm<UIGuildInfo_Window>("GuildInfo_Window");
                if (UIGuildInfo_Window.Visible == false)
                    UIGuildInfo_Window.Show();
                UIGuild_Produce_Info UIGuild_Produce_Info = UIFormManager.Instance.OpenUIForm<UIGuild_Produce_Info>("Guild_Produce_Info");
                if (UIGuild_Produce_Info.Visible == false)
                    UIGuild_Produce_Info.Show();
                // GUILD_STORE was recorded only when the invite window was visible, so the popup
                // and invite window come back only in that case.
                if (User.Instance.BackGroundContentsType == Define.eContentsType.GUILD_STORE)
                {
                    UIFormManager.Instance.ShowUIForm<UIGuildInfo_Window_Popup>("GuildInfo_Window_Popup");
                    UIFormManager.Instance.ShowUIForm<UIGuildPeople_Invite>("GuildPeople_Invite");
                }
            }
            else if (beforeType == Define.eContentsType.INDOOR)
            {
                // Reached in stage 14 for an INDOOR ContentsType, including one promoted from None
                // by the close callback. There the battle finish form's go-to-PVP-lobby action
                // runs instead of the indoor restore, and only if that form exists.
                if(InHouse.Framework.StageSystem.GetCurrentStageID() == 14)
                {
                    UIBattleFinishNormal_Renew UIBattleFinishNormal = UIFormManager.Instance.GetUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");
                    if (UIBattleFinishNormal != null)
                    {
                        UIBattleFinishNormal.BtnClick_GoToLobbyPVP();
                    }
                }
                else
                {
                    // The shown lobby main form is kept so each sub-screen branch can set the
                    // player location on it. It is null-checked because ShowUIForm may return
                    // nothing.
                    UILobbyMain UILobbyMain = UIFormManager.Instance.ShowUIForm<UILobbyMain>("Lobby_Main3");
                    // Mirrors the hide order used on open: whichever sub-screen was recorded is
                    // shown again along with the achievement form.
                    if (User.Instance.BackGroundContentsType == Define.eContentsType.NormalBattle)
                    {
                        UIFormManager.Instance.ShowUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
                        UIFormManager.Instance.ShowUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                        if (UILobbyMain != null)
                            UILobbyMain.SwitchUI_PlayerLocation(ePlayerLocation.BATTLE_STAGE_SEL);
                    }
                    else if (User.Instance.BackGroundContentsType == Define.eContentsType.BATTLE_STAGE_SEL)
                    {
                        UIFormManager.Instance.ShowUIForm<UILobbyChallenge>("Lobby_Challenge");
                        UIFormManager.Instance.ShowUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                        if (UILobbyMain != null)
                            UILobbyMain.SwitchUI_PlayerLocation(ePlayerLocation.Location_Challenge);
                    }
                    else if (User.Instance.BackGroundContentsType == Define.eContentsType.Guild)
                    {
                        UIFormManager.Instance.ShowUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
                        UIFormManager.Instance.ShowUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                        UIFormManager.Instance.ShowUIForm<UIGuild_Produce_Info>("Guild_Produce_Info");
                        if (UILobbyMain != null)
                            UILobbyMain.SwitchUI_PlayerLocation(ePlayerLocation.INDOOR_OBJ_CENTER);

                        // The guild camp restore inside INDOOR repeats the camera setup of the
                        // Guild branch: GuildCamp position, camera on, 45 degree field of view,
                        // main camera off and rotation on.
                        NrTSingleton<ViewUIManager>.Instance.SetCamera(Define.eViewUICameraPosition.GuildCamp);
                        NrTSingleton<ViewUIManager>.Instance.SetEnable_Camera(true);
                        NrTSingleton<ViewUIManager>.Instance.SetFOV(45f);
                        if (UILobby.Instance != null)
                            UILobby.Instance.SetMainCamera(false);
                        NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.GuildCamp, true);
                    }
                    else if (User.Instance.BackGroundContentsType == Define.eContentsType.Inn)
                    {
                        UIFormManager.Instance.ShowUIForm<UIIndoorInn>("Lobby_InDoor_Inn");
                        UIFormManager.Instance.ShowUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                        // The inn, smithy and barracks restores all set the BATTLE_STAGE_SEL
                        // player location; each one differs only in its form and camera position.
                        if (UILobbyMain != null)
                            UILobbyMain.SwitchUI_PlayerLocation(ePlayerLocation.BATTLE_STAGE_SEL);
                        NrTSingleton<ViewUIManager>.Instance.SetCamera(Define.eViewUICameraPosition.Pub);
                        NrTSingleton<ViewUIManager>.Instance.SetEnable_Camera(true);
                        NrTSingleton<ViewUIManager>.Instance.SetFOV(45f);
                        if (UILobby.Instance != null)
                            UILobby.Instance.SetMainCamera(false);
                    }
                    else if (User.Instance.BackGroundContentsType == Define.eContentsType.BlackSmith)
                    {
                        
                            UIFormManager.Instance.ShowUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
                            UIFormManager.Instance.ShowUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                            if (UILobbyMain != null)
                                UILobbyMain.SwitchUI_PlayerLocation(ePlayerLocation.BATTLE_STAGE_SEL);
                            NrTSingleton<ViewUIManager>.Instance.SetCamera(Define.eViewUICameraPosition.Smithy);
                            NrTSingleton<ViewUIManager>.Instance.SetEnable_Camera(true);
                            NrTSingleton<ViewUIManager>.Instance.SetFOV(45f);
                            if (UILobby.Instance != null)
                                UILobby.Instance.SetMainCamera(false);
                    }
                    else if (User.Instance.BackGroundContentsType == Define.eContentsType.Barracks)
                    {
                        UIFormManager.Instance.ShowUIForm<UIIndoorBarracks>("Lobby_InDoor_Barracks");
                        UIFormManager.Instance.ShowUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                        if (UILobbyMain != null)
                            UILobbyMain.SwitchUI_PlayerLocation(ePlayerLocation.BATTLE_STAGE_SEL);
                        NrTSingleton<ViewUIManager>.Instance.SetCamera(Define.eViewUICameraPosition.Barrack);
                        NrTSingleton<ViewUIManager>.Instance.SetEnable_Camera(true);
                        NrTSingleton<ViewUIManager>.Instance.SetFOV(45f);
                        if (UILobby.Instance != null)
                            UILobby.Instance.SetMainCamera(false);
                    }
                    else
                    {
                        // A None background means nothing indoor was visible on open. The lobby
                        // main stays shown, with its hero info, left menu and bottom right menu
                        // switched off.
                        if (UILobbyMain != null)
                        {
                            UILobbyMain.ShowHeroInfo(false);
                            UILobbyMain.SetLeftMenu(false);
                            UILobbyMain.SetBottomRightMenu(false, 0);
                        }
                    }
                    // Reshows the chat, user info and friends list, which were hidden in every
                    // INDOOR case on open.
                    UIFormManager.Instance.ShowUIForm<UIChattingWindow>("Lobby_Community_Chatting");
                    UILobbyUserInfo UILobbyUserInfo = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo");
                    UILobbyUserInfo.SwitchUI_Friend(true, true);
                    UIFormManager.Instance.ShowUIForm<UIFriend>("Lobby_Community_FriendsList");
                }
            }
            else if (beforeType == Define.eContentsType.Inn)
            {
                // Inn restore: sets the pub camera at 45 degrees and brings back the user info and
                // friends list hidden on open.
                NrTSingleton<ViewUIManager>.Instance.SetCamera(Define.eViewUICameraPosition.Pub);
                NrTSingleton<ViewUIManager>.Instance.SetEnable_Camera(true);
                NrTSingleton<ViewUIManager>.Instance.SetFOV(45f);
                UILobbyUserInfo UILobbyUserInfo = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo");
                UILobbyUserInfo.SwitchUI_Friend(true, true);
                UIFormManager.Instance.ShowUIForm<UIFriend>("Lobby_Community_FriendsList");
            }
            else if (beforeType == Define.eContentsType.Challenge)
            {
                UILobbyChallenge UILobbyChallenge = UIFormManager.Instance.OpenUIForm<UILobbyChallenge>("Lobby_Challenge");
                if (UILobbyChallenge != null)
                {
                    // The enter building type is set to PVP only for the duration of
                    // SendReqOpenStage. Afterwards it is INDOOR, whatever it held before this
                    // branch.
                    User.Instance.ShortCutInfo.eEnterBuildingType = Define.eBuildingType.PVP;
                    UILobbyChallenge.SendReqOpenStage(true);
                    User.Instance.ShortCutInfo.eEnterBuildingType = Define.eBuildingType.INDOOR;
                }
                // Opens the PVP indoor and sets CHALLENGE action power before showing the four
                // forms hidden in the Challenge case on open.
                if (UILobby.Instance != null)
                    UILobby.Instance.OpenIndoor(Define.eBuildingType.PVP, eENTERCONTENT.OPEN, true);
                UILobbyUserInfo UILobbyUserInfo = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo");
                if (UILobbyUserInfo != null)
                    UILobbyUserInfo.SetActionPower(eACTIONPOWER_TYPE.CHALLENGE);
                UIFormManager.Instance.ShowUIForm<UILobbyUserInfo>("Lobby_UserInfo");
                UIFormManager.Instance.ShowUIForm<UILobbyChallenge>("Lobby_Challenge");
                UIFormManager.Instance.ShowUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
                UIFormManager.Instance.ShowUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                // Turns the main camera back on, reversing SetMainCamera(false) from the Challenge
                // hide branch.
                if (UILobby.Instance != null)
                    UILobby.Instance.SetMainCamera(true);
            }
            else if (beforeType == Define.eContentsType.BATTLE_STAGE_SEL || beforeType == Define.eContentsType.Challenge_PVP || beforeType == Define.eContentsType.Challenge_Raid_Day)
            {
                // Same sequence as the Challenge branch, but with BATTLE_STAGE_SEL action power
                // and the raid entry form in place of the PVP lobby main.
                UILobbyChallenge UILobbyChallenge = UIFormManager.Instance.OpenUIForm<UILobbyChallenge>("Lobby_Challenge");
                if (UILobbyChallenge != null)
                {
                    User.Instance.ShortCutInfo.eEnterBuildingType = Define.eBuildingType.PVP;
                    UILobbyChallenge.SendReqOpenStage(true);
                    User.Instance.ShortCutInfo.eEnterBuildingType = Define.eBuildingType.INDOOR;
                }
                if (UILobby.Instance != null)
                    UILobby.Instance.OpenIndoor(Define.eBuildingType.PVP, eENTERCONTENT.OPEN, true);
                UILobbyUserInfo UILobbyUserInfo = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo");
                if (UILobbyUserInfo != null)
                    UILobbyUserInfo.SetActionPower(eACTIONPOWER_TYPE.BATTLE_STAGE_SEL);
                UIFormManager.Instance.ShowUIForm<UILobbyUserInfo>("Lobby_UserInfo");
                UIFormManager.Instance.ShowUIForm<UILobbyChallenge>("Lobby_Challenge");
                UIEnterBattle_Raid UIEnterBattle_Raid = UIFormManager.Instance.OpenUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
                // The back button is added before the raid form is shown; if OpenUIForm returns
                // nothing, the show call still runs.
                if (UIEnterBattle_Raid != null)
                    UIEnterBattle_Raid.AddBackButton();
                UIFormManager.Instance.ShowUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
                UIFormManager.Instance.ShowUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                if (UILobby.Instance != null)
                    UILobby.Instance.SetMainCamera(true);
            }

            // Writing the captured value back undoes any change to ContentsType made by
            // onClose_OhterUserInfo or the UI calls above.
            User.Instance.ContentsType = beforeType;
        }
    }
}
