/*
 * Handles a group of game-server packets on the client. Each static handler deserializes its
 * packet from btBuffer at iIndex and applies the result to the shared User singleton, table
 * singletons and any open UI forms. It then returns how many bytes it consumed, so the caller can
 * step to the next packet. Handlers with sub-packets read a fixed header first, then subPacketCnt
 * records laid end to end after it, and return the combined length. Reward and purchase handlers
 * add items to the inventory, fill a reward list view and decide whether to play a pack animation
 * or show that list.
 */
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.COMMON;
using foundation;
using System;
using UnityEngine;
using TapjoyUnity;

namespace PROTOCOL
{
    partial class NrReceiveGame : BaseReceive
    {
        /// <summary>
        /// Applies the server's answer to an achievement reward claim: grants the reward items,
        /// records the achievement state and refreshes or closes the achievement lists.
        /// </summary>
        public static int GS_ACHIEVEMENT_REWARD_ACK(byte[] btBuffer, int iIndex)
        {
            int size;
            // DeserializePacket fills size with the packet's byte length; returning it tells the
            // caller where the next packet begins.
            GS_ACHIEVEMENT_REWARD_ACK achieveRes = (GS_ACHIEVEMENT_REWARD_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_ACHIEVEMENT_REWARD_ACK));

            // Zero is success. Any other value still records the achievement state the server
            // sent, then closes the lists and reports the error.
            if (achieveRes.i32Result == 0)
            {
                // 스토브리그 구글 플레이 업적 기록
                NrAchieve_Detail todayBattle = NrTSingleton<TableAchieve_Detail>.Instance.GetByGroup(achieveRes.AchievementInfo.ACHIEVEMENT_Index , achieveRes.AchievementInfo.ACHIEVEMENT_IndexInGroup);
                // The unlock is mirrored to the Google Play achievement record only when a table
                // row exists and its achievement ID is not empty.
                if(todayBattle != null && !todayBattle.achieveID.Equals(string.Empty))
                {
                    YUI.Instance.Google.SetAchievements(todayBattle.achieveID);
                }
                
                if (TsPlatform.IsEditor)
                {
                    // Editor-only trace that reads reward slot 0 whatever that slot contains.
                    Debug.Log("GS_ACHIEVEMENT_REWARD_ACK RewardItem  : " + achieveRes._RewardItem[0].clItem.i32ItemUnique + " ItemNum:" + achieveRes._RewardItem[0].clItem.i64ItemNum);
                }

                // The reward view is opened before the loop so each granted item can be appended
                // to it; whether it is shown or closed is decided after the loop.
                UIItemReward_View itemRewardView = UIFormManager.Instance.OpenUIForm<UIItemReward_View> ( "ItemReward_View" , TsLoadRequest.LoadType.None , UIFormManager.ROOT_2D );
                bool rewardPostItem = false;
                // reward_items is indexed by slot, so it mirrors the packet's 20 reward slots and
                // leaves slots that were not added as null.
                ITEM[] reward_items = new ITEM[20];
                // index ends as the last slot whose item was successfully added, or stays -1 if
                // none was; the animation check below depends on it.
                int index = -1;
                for ( int i = 0; i < 20; ++i )
                {
                    int itemUnique = achieveRes._RewardItem[i].clItem.i32ItemUnique;
                    if ( itemUnique <= 0 )
                        continue;

                    // The held count is read before SetItemAddDec so that the displayed amount can
                    // later be reduced to what this reward added.
                    long beforeCount = User.Instance.GetItemNumByUnique( itemUnique );
                    if ( User.Instance.SetItemAddDec ( achieveRes._RewardItem[i] , true ) )
                    {
                        index = i; // 영웅가챠 및 장착 영웅카드 확률가챠를 사용하기 위해 추가
                        reward_items[i] = achieveRes._RewardItem[i].clItem;
                        // A positive mail type marks an item delivered by mail; it later turns the
                        // single-item animation into a notify.
                        if ( achieveRes._RewardItem[i].i16MailType > 0 )
                            rewardPostItem = true;

                        ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo ( itemUnique );
                        if ( null != itemInfo )
                        {
                            ITEM item = new ITEM();
                            item.AddItem ( achieveRes._RewardItem[i].clItem );
                            eITEM_POSTYPE posType = Define_Item.GetItemPosTypeByItemType ( itemInfo.eItemType );
                            // For stackable types, the packet count is treated as the new total,
                            // so the count held before the add is subtracted to show only the
                            // gain. For example, holding 5 with a packet count of 8, the list
                            // shows 3. Equipment and costumes keep the packet count unchanged.
                            if ( eITEM_POSTYPE.INVEN_EQUIPMENT != posType && posType != eITEM_POSTYPE.INVEN_COSTUME )
                                item.i64ItemNum -= beforeCount;
                            itemRewardView.AddItemList ( item , achieveRes._RewardItem[i].i16MailType );
                        }
                    }
                }

                // 영웅 가챠티켓 또는 영웅 가챠 찬스/팩 1개 획득시 애니메이션 실행
                ITEM_INFO equippedReward = NrTSingleton<ItemManager>.Instance.GetItemInfo(achieveRes.i32RewardItemUnique);
                
                if(equippedReward != null)
                {
                    // The pack animation replaces the list only when three things hold: the
                    // achievement's reward item has the rare-percentage equip attribute, at least
                    // one slot was added, and the view holds exactly one entry. Otherwise the list
                    // is shown. When no item info exists for i32RewardItemUnique, neither happens.
                    if(equippedReward.IsItemAtb((long)eITEM_ATB.ITEM_ATB2_02_RARE_PCT_EQUIPE) && index >= 0 && itemRewardView.GetItemCount() == 1)
                    {
                        UIFormManager.Instance.CloseUIForm <UIItemReward_View>("ItemReward_View");
                        // When any reward went to mail, notify text 227 is shown instead of the
                        // pack animation.
                        if(rewardPostItem)
                        {
                            UIFormManager.Instance.OpenNotify (NrTSingleton<TableText>.Instance.GetTextByNotify ("227") , 1.5f);
                        }
                        else
                            User.Instance.ShowPackItemRandom(equippedReward, reward_items[index], rewardPostItem, true);
                    }
                    else
                    {
                        itemRewardView.ShowItemList(false);                            
                    }
                }
                
                // Achievement data is applied after the rewards and before the list refreshes, so
                // the refreshed lists read the updated state. The completion count for this
                // achievement type is decremented and the new-item notify is recomputed.
                User.Instance.AchievementManager.Process_AddAchievementData(achieveRes.AchievementInfo, false);
                User.Instance.AchievementManager.RemoveQuestCompleteCount ( (eACHIEVEMENT_TYPE)achieveRes.AchievementInfo.ACHIEVEMENT_Type );
                User.Instance.AchievementManager.UpdateNewNotify ( false );

                UIAchievementList achievement_list = UIFormManager.Instance.FindUIForm<UIAchievementList>("Achievement_List");
                // Each list is refreshed only when it exists and is active in the hierarchy.
                if(achievement_list != null && achievement_list.gameObject.activeInHierarchy) 
                    achievement_list.SetAchievementList();

                UIAchievementEventList achievement_event_list = UIFormManager.Instance.FindUIForm<UIAchievementEventList>("QuestGuide_Event");
                if(achievement_event_list != null && achievement_event_list.gameObject.activeInHierarchy)
                    achievement_event_list.SetAchievementEventData();

                UIMissionList mission_list = UIFormManager.Instance.FindUIForm<UIMissionList>("Mission_List");
                if(mission_list != null && mission_list.gameObject.activeInHierarchy)
                    mission_list.SetMissionList();
            }
            else
            {
                // On failure the server's achievement info is still applied. The completion count
                // is decremented only when that state is not COMPLETE, so an achievement still
                // marked complete keeps its place in the count.
                User.Instance.AchievementManager.Process_AddAchievementData(achieveRes.AchievementInfo, false);
                if ( achieveRes.AchievementInfo.ACHIEVEMENT_State != (byte)Teldetec.COMMON.eACHIEVEMENT_STATE.COMPLETE )
                {
                    User.Instance.AchievementManager.RemoveQuestCompleteCount ( (eACHIEVEMENT_TYPE)achieveRes.AchievementInfo.ACHIEVEMENT_Type );
                    User.Instance.AchievementManager.UpdateNewNotify ( false );
                }

		        // On failure all three achievement-related lists are closed rather than refreshed.
		        UIFormManager.Instance.CloseUIForm<UIAchievementList>("Achievement_List");
                UIFormManager.Instance.CloseUIForm<UIAchievementEventList>("QuestGuide_Event");
                UIFormManager.Instance.CloseUIForm<UIMissionList>("Mission_List");

                string strNotify = string.Empty;
                // Each known failure code maps to a notify text key, and R_FAIL_ACHIEVEMENT_EMPTY
                // shows its raw name. ALREADY_COLLECT_COMPLETE_ITEM opens a message box instead
                // and leaves strNotify empty. Codes not listed show nothing.
                switch ( (eRESULT)achieveRes.i32Result )
                {
                    case eRESULT.FAIL_NOT_ACHIEVEMENT_REWARD: strNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("211"); break; // 보상을 받을 수 없습니다.
                    case eRESULT.FAIL_UNABLE_ITEM_DEC:        strNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("64");  break; // 인벤토리에 여유공간이 부족합니다.
                    case eRESULT.INSUFFICENT_POTENTIAL:       strNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("63");  break; // 잠재력이 부족합니다.
                    case eRESULT.R_FAIL_ACHIEVEMENT_EMPTY:      strNotify = "FAIL_ACHIEVEMENT_EMPTY";                                         break;
                    case eRESULT.ALREADY_COLLECT_COMPLETE_ITEM: UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("934"), NrTSingleton<TableText>.Instance.GetTextByInterface("96"), null);  break; //이미 포인트를 획득하셨습니다.
                    
                }

                if ( strNotify != string.Empty) 
                    UINoticeMessageManager.Instance.SetNotify(strNotify , 2.5f , 0.0f );
            }
            
            // The packet ID is set back to enabled in CheckPacketManager after both branches, so
            // this reply leaves it enabled whatever the result.
            foundation.NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_ACHIEVEMENT_REWARD_ACK, true);

            return size;
        }

        /// <summary>
        /// Stores each completed achievement sent in the packet, then refreshes the new-item notify
        /// and shows the completion notice if the achievement manager asks for it.
        /// </summary>
        public static int GS_ACHIEVEMENT_COMPLETE_NFY(byte[] btBuffer, int iIndex)
        {
            int size;
            GS_ACHIEVEMENT_COMPLETE_NFY info = (GS_ACHIEVEMENT_COMPLETE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_ACHIEVEMENT_COMPLETE_NFY));

            // arraySize starts at the header length and grows by each record's length, so each
            // record is read right after the previous one. With a 12-byte header and three 20-byte
            // records, the records are read at offsets 12, 32 and 52, and 72 is returned.
            int arraySize = size;
            for (int i = 0; i < info.subPacketCnt; ++i)
            {
                ACHIEVEMENT_COMPLETE_INFO data = (ACHIEVEMENT_COMPLETE_INFO)ReceivePakcet.DeserializePacket(btBuffer, iIndex + arraySize, out size, typeof(ACHIEVEMENT_COMPLETE_INFO));
                arraySize += size;

                User.Instance.AchievementManager.SetCompleteInfo(data);
            }

            // The notify refresh and completion check run once, after all records are stored,
            // rather than once per record.
            User.Instance.AchievementManager.UpdateNewNotify ( false );
            if ( User.Instance.AchievementManager.Check_ShowCompleteNotify () )
                User.Instance.AchievementManager.ShowCompleteNotify ();

            return arraySize;
        }

        public static int GS_AI_PVP_BATTLE_RE_MATCHING_ACK(byte[] btBuffer, int iIndex)
        {
            int size;
            GS_AI_PVP_BATTLE_RE_MATCHING_ACK ai_pvp_battle_re_matching_ack = (GS_AI_PVP_BATTLE_RE_MATCHING_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_AI_PVP_BATTLE_RE_MATCHING_ACK));

            // Hearts and gold are replaced by the server's current values only on success; a
            // failed re-match leaves them untouched.
            if (ai_pvp_battle_re_matching_ack.i32Result == 0)
            {
                User.Instance.SetHearts ( ai_pvp_battle_re_matching_ack.CurHearts , true );
                User.Instance.SetMoney ( ai_pvp_battle_re_matching_ack.CurGold , true );
            }

            return size;
        }

        public static int GS_FRIEND_USERINFO_NFY(byte[] btBuffer, int iIndex)
        {
            int size;
            GS_FRIEND_USERINFO_NFY userinfo = (GS_FRIEND_USERINFO_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_FRIEND_USERINFO_NFY));

            User.Instance.FriendManager.SetFriendUserInfo ( userinfo.UserInfo );

            return size;
        }

        public static int GS_SINGLE_BATTLE_INIT_ACK ( byte[] btBuffer , int iIndex )
        {
            int size;
            // No field of this packet is applied. Deserializing it still yields the byte length
            // the caller needs to step past it.
            GS_SINGLE_BATTLE_INIT_ACK sbInitAck = (GS_SINGLE_BATTLE_INIT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_SINGLE_BATTLE_INIT_ACK));

            return size;
        }


        public static int GS_GUILD_PARTY_BATTLE_START_ACK ( byte[] btBuffer , int iIndex )
        {
            int size;
            // As with GS_SINGLE_BATTLE_INIT_ACK, only the returned length is used.
            GS_GUILD_PARTY_BATTLE_START_ACK gpbStartAck = (GS_GUILD_PARTY_BATTLE_START_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_GUILD_PARTY_BATTLE_START_ACK));

            return size;
        }


        public static int GS_RAID_GUILD_PARTY_ADD_NFY ( byte[]  btBuffer , int iIndex )
        {
            int size;
            // As with GS_SINGLE_BATTLE_INIT_ACK, only the returned length is used.
            GS_RAID_GUILD_PARTY_ADD_NFY gpbStartAck = (GS_RAID_GUILD_PARTY_ADD_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_RAID_GUILD_PARTY_ADD_NFY));

            return size;
        }


        // PUSH 서버 설정 변경 ACK
        public static int GS_PUSH_OFF_SET_ACK ( byte[] btBuffer , int iIndex )
        {
            int size;
            GS_PUSH_OFF_SET_ACK pushOffSetAck = (GS_PUSH_OFF_SET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_PUSH_OFF_SET_ACK));

            // On success both flags are stored on User and mirrored to PlayerPrefs as 1 or 0. A
            // flag value that matches neither enum member leaves its preference as it was.
            if ( pushOffSetAck.i32Result == 0 )
            {
                User.Instance.byIsPushOff      = pushOffSetAck.byIsPushOff;
                User.Instance.byNightPushOff   = pushOffSetAck.byNightPushOff;
                
                if(User.Instance.byIsPushOff == (int)eISPUSHOFF.ISPUSHOFF_ON) 
                    PlayerPrefs.SetInt("ServerPushSetting", 1);
                else if(User.Instance.byIsPushOff == (int)eISPUSHOFF.ISPUSHOFF_OFF) 
                    PlayerPrefs.SetInt("ServerPushSetting", 0);
                
                if(pushOffSetAck.byNightPushOff == (int)eNIGHTPUSHOFF.NIGHTPUSHOFF_ON) 
                    PlayerPrefs.SetInt("NightPushSetting", 1);
                else if(pushOffSetAck.byNightPushOff == (int)eNIGHTPUSHOFF.NIGHTPUSHOFF_OFF) 
                    PlayerPrefs.SetInt("NightPushSetting", 0);
            }
            else if ( pushOffSetAck.i32Result == (int)eRESULT.FAIL_PUSH_SERVER_INERROR )
            {
                // On a push-server error the server's flags are still copied to User but not
                // written to PlayerPrefs. Any other failure changes nothing.
                User.Instance.byIsPushOff    = pushOffSetAck.byIsPushOff;
                User.Instance.byNightPushOff = pushOffSetAck.byNightPushOff;
            }

            return size;
        }

        /// <summary>
        /// Applies guild score changes after a guild battle to the guild info, to the battle result
        /// screen and to the guild production list.
        /// </summary>
        public static int GS_GUILD_BATTLE_FINISH_G_C_POINT_NFY(byte[] btBuffer , int iIndex )
        {
            int size;
            GS_GUILD_BATTLE_FINISH_G_C_POINT_NFY nfy = (GS_GUILD_BATTLE_FINISH_G_C_POINT_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_GUILD_BATTLE_FINISH_G_C_POINT_NFY));

            if (nfy.i32Result == 0)
            {
                // 스토브리그 점령 채점시 길드 워크로딩 정보가 넘어왔을때 아이템을 제작하는 길드 개인 제작 정보 갱신
                if ( nfy._FirstGuildMakeItemWorkLoad.i64UserID > 0 || nfy._MyGuildMakeItemWorkLoad.i64UserID > 0 )
                    User.Instance.SetResultGuildMakeItemWorkLoad(nfy._FirstGuildMakeItemWorkLoad, nfy._MyGuildMakeItemWorkLoad);

                // Guild level and experience are rewritten only when experience was gained, while
                // the contributions below are written on every successful notice.
                if ( nfy.i64AddGuildExp > 0 )
                    User.Instance.GuildInfo.SetGuildLevelExp(nfy.byGuildLevel, nfy.i64AfterGuildExp);

                User.Instance.GuildInfo.SetGuildContribute(nfy.i64AfterGuildContribute, nfy.i64AfterTotalGuildContribute );
                User.Instance.GuildInfo.SetGuildMemberContribute(nfy.i64UserID, nfy.i64AfterContribute, nfy.i64AfterTotalContribute );
                
                // The result screen is updated only when the notice concerns the local user; the
                // guild-wide values above apply for any member.
                if ( nfy.i64UserID == User.Instance.UserID )
                {
                    //점령전 결과 화면에서 길드점수 증가양 설정하기(개인 길드 공헌도 반영)
                    UIBattleFinishNormal_Renew m_BattleResult_Normal = null;
                    m_BattleResult_Normal = UIFormManager.Instance.GetUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2" , UIFormManager.ROOT_2D , TsLoadRequest.LoadType.None );
                    if ( null != m_BattleResult_Normal )
                    {
                        // Conquest results pass the guild contribution total, while guild PvP also
                        // passes the member's own total. Other battle types leave the screen
                        // unchanged.
                        if (nfy.GuildBattleType == (byte)eGuildBattleType.CONQUER )
                        {
                            m_BattleResult_Normal.SetGuildConqurPoint(nfy.ADD_C_Point,  nfy.i64AfterGuildContribute ); //길드 점령전 결과 길드 점수 반영
                        }
                        else if (nfy.GuildBattleType == (byte)eGuildBattleType.PVP )    // 길드대전의 경우
                        {
                            m_BattleResult_Normal.SetGuildPVPPoint(  nfy.ADD_C_Point , nfy.i64AfterContribute, nfy.i64AfterGuildContribute );
                        }
                    }
                }

                UIGuild_Produce_List m_GuildList = null;
                m_GuildList = UIFormManager.Instance.GetUIForm<UIGuild_Produce_List>("Guild_Produce_List" , UIFormManager.ROOT_2D , TsLoadRequest.LoadType.None );
                // The production list receives the workload data even when both workload user IDs
                // are zero, unlike the User update above.
                if ( null != m_GuildList )
                    m_GuildList.SetGuildMakeItemWorkLoad(nfy._FirstGuildMakeItemWorkLoad, nfy._MyGuildMakeItemWorkLoad, nfy.i64UserID );
            }

            return size;
        }



        public static int GS_BATTLESERVER_CONNECT_FAIL_NFY(byte[] btBuffer, int iIndex)
        {
            int size;
            GS_BATTLESERVER_CONNECT_FAIL_NFY connect_fail_nfy = (GS_BATTLESERVER_CONNECT_FAIL_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_BATTLESERVER_CONNECT_FAIL_NFY));

            // A failed battle-server connection shows notify 286 and closes the team edit dialog.
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("286"), 2.5f);
            UIFormManager.Instance.CloseUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");

            return size;
        }

        public static int GS_USER_BATTLEROOM_IN_CHECK_NFY ( byte[] btBuffer , int iIndex )
        {
            int size;
            GS_USER_BATTLEROOM_IN_CHECK_NFY battle_room_in_check_nfy = (GS_USER_BATTLEROOM_IN_CHECK_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_USER_BATTLEROOM_IN_CHECK_NFY));

            Debug.LogWarning("GS_USER_BATTLEROOM_IN_CHECK_NFY nfy.Result=" + battle_room_in_check_nfy.Result);

            if ( 0 == battle_room_in_check_nfy.Result )
            {
                // The room type decides which pending unique is cleared and which battle server is
                // selected. Raid clears RaidUnique; every other type clears PVPUnique and selects
                // the PvP server.
                if(battle_room_in_check_nfy.BattleType == (byte)(eBattleRoomType.eBattleRoomType_RAID))
                {
                    User.Instance.RaidUnique = 0;
                    User.Instance._ConnectBattleServer = User.eConnectBattleServer.eRaidBattleServer;
                }
                else
                {
                    User.Instance.PVPUnique = 0;
                    User.Instance._ConnectBattleServer = User.eConnectBattleServer.ePvPBattleServer;
                }

                User.Instance.eRoomType = (eBattleRoomType)battle_room_in_check_nfy.BattleType;
                // The server address field is converted with TKMarshal.NEWString before it is
                // stored with the port.
                User.Instance.BattleServerIP = TKMarshal.NEWString(battle_room_in_check_nfy.BSIP);
                User.Instance.BattleServerPort = battle_room_in_check_nfy.BSPort;

                ActorCreateAgent.PreLoadEnemy = false;
            }

            // IsUserInfo is set whether or not the check succeeded.
            User.Instance.IsUserInfo = true;

            return size;
        }

        public static int GS_RAIDMATCHING_STATE_NFY(byte[] btBuffer , int iIndex )
        {
            int size;
            GS_RAIDMATCHING_STATE_NFY raidmatchingnfy = (GS_RAIDMATCHING_STATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_RAIDMATCHING_STATE_NFY));

            UIBattleTeamEdit team_edit_dlg = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
            // The battle start button is re-enabled only when the team edit dialog exists and is
            // active.
            if ( null != team_edit_dlg && team_edit_dlg.gameObject.activeInHierarchy)
                team_edit_dlg.BtnEnabledBattleStart();

            return size;
        }

        public static int GS_PVPMATCHING_STATE_NFY(byte[] btBuffer , int iIndex )
        {
            int size;
            // As with GS_SINGLE_BATTLE_INIT_ACK, only the returned length is used.
            GS_PVPMATCHING_STATE_NFY pvpmatchingnfy = (GS_PVPMATCHING_STATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_PVPMATCHING_STATE_NFY));

            return size;
        }

        public static int GS_BLOCK_MODE_NFY(byte[] btBuffer, int iIndex)
        {
            int size;
            GS_BLOCK_MODE_NFY blockModeNfy = (GS_BLOCK_MODE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_BLOCK_MODE_NFY));

            // The chat warning is shown only for block modes that have a row in the restriction
            // table; other modes are ignored.
            NrTableRestriction restriction = NrTSingleton<TableRestriction>.Instance.Get(blockModeNfy.BlockMode);
            if (restriction != null)
                NrTSingleton<NrChattingManager>.Instance.SetWarningBlockModeMessage ( blockModeNfy.BlockMode, blockModeNfy.ChatType );

            return size;
        }

        public static int GS_ALL_ONEDAY_REWARD_GET_NFY(byte[] btBuffer, int iIndex)
        {
            int size;
            GS_ALL_ONEDAY_REWARD_GET_NFY reward_nfy_Ack = (GS_ALL_ONEDAY_REWARD_GET_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_ALL_ONEDAY_REWARD_GET_NFY));

            for (int i = 0; i < reward_nfy_Ack.Info.Length; ++i)
            {
                // Entries are copied by position, so OneDay_BattleRewardInfo must have at least as
                // many elements as Info.
                User.Instance.OneDay_BattleRewardInfo[i].Set(reward_nfy_Ack.Info[i]);
            }

            return size;
        }


        public static int GS_MAIL_NEWCOUNT_GET_ACK(byte[] btBuffer, int iIndex)
        {
            int size;
            GS_MAIL_NEWCOUNT_GET_ACK getNewMailAck = (GS_MAIL_NEWCOUNT_GET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_MAIL_NEWCOUNT_GET_ACK));

            User.Instance.MailManager.SetNewMailNotify(ref getNewMailAck.NewMailCount);

            return size;
        }

        /// <summary>
        /// Handles the server's check of a store purchase; an R_OK result needs no action here.
        /// </summary>
        public static int GS_BILLING_CHECK_ACK ( byte[] btBuffer , int iIndex )
        {
            int size;
            GS_BILLING_CHECK_ACK stBillingCheckAck = (GS_BILLING_CHECK_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_BILLING_CHECK_ACK));

            // Any result other than R_OK shows the purchase error box, and only then is the
            // store-side recovery below considered.
            if ( (eRESULT)stBillingCheckAck.Result != eRESULT.R_OK )
            {
                UIFormManager.Instance.OpenSystemMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("2206"), NrTSingleton<TableText>.Instance.GetTextByInterface("2207"), null, true);
                // A hash-check failure gets only the error box. Every other failure goes on to
                // consume the product and record the outcome.
                if ( (eRESULT)stBillingCheckAck.Result != eRESULT.FAIL_BILLING_HASH_CHK_ERROR )//해킹 추적(동일계정으로 컴퓨터에서 결재시도)한 유저는 소모,재조정 필요없음 
                {
                    // The mall index is narrowed to short for the store table lookup. Recovery
                    // runs only for a known product under Google billing, and only when the
                    // billing component is found.
                    NrTableItem_Store shopProduct = NrTSingleton<TableItem_Store>.Instance.GetItem_Store((short)stBillingCheckAck.i64ItemMallIndex);
                    if ( null != shopProduct && BillingManager.eBillingType == eBillingManager_Type.BillingManager_Google )
                    {
                        BillingManager_Google billingManager = BillingManager_Google.Instance.GetComponent<BillingManager_Google>();
                        if ( null != billingManager )
                        {
	                        //구매요청과 서버의 grant-api체크간 오류시 소모,재구매

                            //구글에 소모요청
                            billingManager.ConsumeProduct(shopProduct.GetStorePid()); // 성공/실패 여부는 판단하지 않음.
	                        //패킷으로 실패처리 알림
                            GS_BILLING_ITEM_RECODE_REQ packet = new GS_BILLING_ITEM_RECODE_REQ();
                            // The record request echoes the mall index with the cash-buy-result
                            // type, the Google store type and R_OK. It is sent right after the
                            // consume request, without waiting for that request's outcome.
                            packet.byType = (byte)(eBILLING_RECORDING_TYPE.CASH_BUY_RESULT);
                            packet.byStoreType = (byte)(eBILLING_CHECK_STORE.STORECHK_GOOGLE);
                            packet.Result = (int)eRESULT.R_OK;
                            packet.i64ItemMallIndex = stBillingCheckAck.i64ItemMallIndex;
                            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_BILLING_ITEM_RECODE_REQ, packet);
                        }
                        // 구매 낙장 불입 대응
                        if (PlayerPrefs.GetString(PrefsKey.SHOP_PRODUCT_ID).Equals(stBillingCheckAck.i64ItemMallIndex.ToString()) == true)
                        {
                            // The saved product ID and receipt are cleared only when the saved ID
                            // equals this mall index as text, so a saved record for a different
                            // product is kept.
                            PlayerPrefs.SetString(PrefsKey.SHOP_PRODUCT_ID, string.Empty);
                            PlayerPrefs.SetString(PrefsKey.SHOP_RECEIPT,    string.Empty);
                        }
                    }
                }
            }

            return size;
        }

        /// <summary>
        /// Completes a purchase: it grants store data, packages, heroes, sub data and items,
        /// chooses how the reward is shown and reports the sale. On failure it consumes the Google
        /// product and shows the matching error.
        /// </summary>
        public static int GS_BILLING_MAKE_ITEM_NFY ( byte[] btBuffer , int iIndex )
        {
            int size;
            GS_BILLING_MAKE_ITEM_NFY billingMakeItemNfy = (GS_BILLING_MAKE_ITEM_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_BILLING_MAKE_ITEM_NFY));

            // The item records after the header are read before the result is checked, so the
            // returned length covers them even when the purchase failed.
            int arraySize = size;
            cl_ITEM_DATA[] items = new cl_ITEM_DATA[(int)billingMakeItemNfy.subPacketCnt];
            for ( int i = 0; i < billingMakeItemNfy.subPacketCnt; ++i )
            {
                items[i] = (cl_ITEM_DATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + arraySize, out size, typeof(cl_ITEM_DATA));
                arraySize += size;
            }

            if ( (eRESULT)billingMakeItemNfy.iResult != eRESULT.R_OK )  // 구매 실패일때만 이쪽을 타게됨.
            {
                // On failure under Google billing, the product is consumed by its store PID when
                // the mall index matches a store row.
                NrTableItem_Store shopProduct = NrTSingleton<TableItem_Store>.Instance.GetItem_Store(billingMakeItemNfy.i16MallIndex);
                if ( null != shopProduct && BillingManager.eBillingType == eBillingManager_Type.BillingManager_Google )
                {
                    BillingManager_Google billingManager = BillingManager_Google.Instance.GetComponent<BillingManager_Google>();
                    if ( null != billingManager )
                    {
                        billingManager.ConsumeProduct(shopProduct.GetStorePid()); // 캐쉬 지급 실패시 구글에서 소모가 안되서 처리해줌
                    }
                }
            }

            if ( billingMakeItemNfy.iResult == (int)eRESULT.R_OK )
            {
                //코인 추가
                if ( billingMakeItemNfy._StoreData.i16StoreIndex > 0 )
                    User.Instance.AddStoreData(billingMakeItemNfy._StoreData);
                //패키지 구매 정보 활성화 처리
                User.Instance.PackageData.AddBuyInfo(billingMakeItemNfy.PackageBuyInfo);
                //패키지 상품 리스트 정보 활성화 혹은 삭제
                User.Instance.PackageData.AddTypeInfo(billingMakeItemNfy.PackageTypeInfo);

                //트윈, 유니크만 넘어왔다면 보유 영웅은 스킵 처리
                int nCount = 0;
                clHeroInfo stHeroInfo = null;

                // Heroes arrive in MAX_BUY_HERO_COUNT fixed slots, and a slot with Kind 0 is
                // empty. A hero not yet owned is added together with the constellation from the
                // same slot, while an owned hero only takes the new potential.
                for ( int i = 0; i < (int)eHero_Inventory.MAX_BUY_HERO_COUNT; ++i )
                {
                    if ( billingMakeItemNfy._HeroInfo[i].Kind > 0 )
                    {
                        stHeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID( billingMakeItemNfy._HeroInfo[i].i64HeroID );
                        if ( null == stHeroInfo )
                        {
                            User.Instance.HerosInvetory.SetHero(billingMakeItemNfy._HeroInfo[i]);
                            User.Instance.HerosInvetory.SetHeroConstellation(billingMakeItemNfy._HeroConstellation[i]);
                        }
                        else
                        {
                            stHeroInfo.i32Potential = billingMakeItemNfy._HeroInfo[i].i32Potential;
                        }
                    }
                    
                    // Show entries are counted independently of the hero slots. The random hero
                    // reveal receives the count, the whole array and its first entry.
                    if ( billingMakeItemNfy._HeroGetShowData[i].i32CharKind > 0 )
                        nCount += 1;
                }

                if ( nCount > 0 )
                    User.Instance.ShowPackHeroRandom(nCount, billingMakeItemNfy._HeroGetShowData, billingMakeItemNfy._HeroGetShowData[0]);

                //잠재력
                if ( billingMakeItemNfy.i32Potential_Add_After > 0 )
                {
                    // A positive post-purchase potential is written to the leader hero, if there
                    // is one.
                    stHeroInfo = User.Instance.GetLeaderHeroInfo();
                    if ( null != stHeroInfo )
                        stHeroInfo.i32Potential = billingMakeItemNfy.i32Potential_Add_After;
                }

                //UserSubData (에픽영웅, 무기, 장신구 카드 획득갯수(4개,5개), 찬스 아이템, 절체절명 시리즈 포인트)
                for ( int i = 0; i < 10; ++i )
                {
                    // Sub data arrives as ten parallel type and value slots; a type of zero or
                    // less marks an unused slot.
                    if ( billingMakeItemNfy.m_i16UserSubDataType[i] <= 0 )
                        continue;

                    User.Instance.SetUserSubData ( (eUSERSUBDATA_TYPE)billingMakeItemNfy.m_i16UserSubDataType[i] , billingMakeItemNfy.m_i64UserSubDataValue[i] );
                }

                //아이템 획득 이펙트 연출
                ITEM_INFO stItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(billingMakeItemNfy.PackageTypeInfo.i32NowPackageID);
                // The reward view is opened before the item loop so that each granted item can be
                // added to it; how it is shown is chosen after the package type is checked.
                UIItemReward_View itemRewardView = UIFormManager.Instance.OpenUIForm<UIItemReward_View> ( "ItemReward_View" , TsLoadRequest.LoadType.None , UIFormManager.ROOT_2D );
                int nIndex = -1;
                int nMakeItemCnt = 0;
                bool bPostItem = false;
                cl_ITEM_DATA item = null;

                for ( int i = 0; i < items.Length; ++i )
                {
                    item  = items[i];
                    // A null record is logged and skipped without stopping the loop.
                    if ( null == item )
                    {
                        Debug.LogError("item == null");
                        continue;
                    }

                    long beforeCount = User.Instance.GetItemNumByUnique(item.clItem.i32ItemUnique);
                    if ( User.Instance.SetItemAddDec(item, true))
                    {
                        nIndex = i; // 영웅가챠 및 장착 영웅카드 확률가챠를 사용하기 위해 추가
                        nMakeItemCnt += 1;
                        if ( item.i16MailType > 0 )  //우편에서 서버 경유해서 추가된 아이템일경우
                        {
                            // Mailed items mark the reward as mailed, except for one sender and
                            // message pair. Every mailed item also has its item ID reset to 0.
                            if ( !( item.i32SenderIndex == 4 && item.i32MessageIndex == 18 ) )
                                bPostItem = true;
                                
                            item.clItem.i64ItemID = 0;
                        }

                        ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(item.clItem.i32ItemUnique);
                        if ( null != itemInfo )
                        {
                            ITEM tItem = new ITEM();
                            // tItem copies items[i].clItem after the mail branch, so mailed items
                            // appear in the list with item ID 0.
                            tItem.AddItem(items[i].clItem);
                            eITEM_POSTYPE posType = Define_Item.GetItemPosTypeByItemType ( itemInfo.eItemType );
                            // Unlike the achievement reward handler, the held count is subtracted
                            // only for stackable items with a negative mail type. Items with mail
                            // type zero or above show the packet count as it came.
                            if ( posType != eITEM_POSTYPE.INVEN_EQUIPMENT && posType != eITEM_POSTYPE.INVEN_COSTUME && item.i16MailType < 0 ) // MailType이 1이상이면 우편외 유니크 아이템 정보에 +만큼 Delta량을 더해서 줌.
                                tItem.i64ItemNum -= beforeCount;

                            itemRewardView.AddItemList ( tItem , item.i16MailType );
                            
                            // constant item name check
                            if ( item.clItem.i32ItemUnique == 977777 )
                            {
                                // One specific item unique triggers an extra notify, whose
                                // template placeholders are filled with the item name and count.
                                string strMsg = NrTSingleton<TableText>.Instance.GetTextByNotify("371");
                                strMsg = strMsg.Replace("@itemname@", itemInfo.strName);
                                strMsg = strMsg.Replace("@itemnum@" , item.clItem.i64ItemNum.ToString() );

                                UIFormManager.Instance.OpenNotify( strMsg, 4f);
                            }
                        }//if ( null != itemInfo )
                    }//if ( User.Instance.SetItemAddDec(item) )
                }//for ( int i = 0; i < items.Length; ++i )

                // Period packages close the package popup and set the 30-day purchase action to
                // run when the reward view closes. Permanent packages only close the popup.
                if ( billingMakeItemNfy.PackageTypeInfo.i16PackageType == (byte)ePACKAGE_TYPE.PERIOD )
                {
                    UIFormManager.Instance.CloseUIForm<UIPackagePopup>("Package_Popup");
                    itemRewardView.SetCloseCallback(PackagePopupManager.Instance.PackagePurchaseAction_30Day);
                }
                // 다함께 획득으로 변경하 BottomBtn 삭제 처리
                else if ( billingMakeItemNfy.PackageTypeInfo.i16PackageType == (byte)ePACKAGE_TYPE.PERMANENT )            
                {
                    UIFormManager.Instance.CloseUIForm<UIPackagePopup>("Package_Popup");
                }
                else
                {
                    //패키지창 사라지기
                    UIPackagePopup popup = UIFormManager.Instance.FindUIForm<UIPackagePopup>("Package_Popup");
                    // For other package types, the popup closes if it is active. When the package
                    // ID has item info, a pack effect is reserved, with the reward view's list
                    // display as its callback.
                    if ( null != popup && popup.gameObject.activeInHierarchy)
                        UIFormManager.Instance.CloseUIForm<UIPackagePopup>("Package_Popup");

                    if(null != stItemInfo)
                    {
                        User.Instance.SetPackItemEffect_Reservation(stItemInfo.eItemPack_GetType , billingMakeItemNfy._PackItemShowDataInfo , bPostItem, true , itemRewardView.ShowItemList_Callback );
                    }

                }

                //보상아이템 리스트 확인창은 항상 팝업되도록 한다.
                if(User.Instance.IsPackItemEffect_Reservation())
                    UIFormManager.Instance.OpenSystemMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("2135"), NrTSingleton<TableText>.Instance.GetTextByInterface("2136"), User.Instance.ShowPackItemEffect_Reservation);
                else
                    UIFormManager.Instance.OpenSystemMsgBox (NrTSingleton<TableText>.Instance.GetTextByInterface("2135") , NrTSingleton<TableText>.Instance.GetTextByInterface("2136") , itemRewardView.ShowItemList_Callback );
                
                // The store row for the mall index supplies the name and price used for purchase
                // reporting; without a row, nothing is reported.
                NrTableItem_Store shopProduct = NrTSingleton<TableItem_Store>.Instance.GetItem_Store(billingMakeItemNfy.i16MallIndex);
                if ( null != shopProduct )
                {
                    // Tapjoy tracking below also runs in the editor. It uses KRW with cost_aos
                    // under Google billing and USD with cost_ios under iOS billing; other billing
                    // types send nothing.
                    string strItemName = shopProduct.strItem;
                    // 국내결제 이니시스는 어드브릭스에서 별도처리하게 요청해서 플레이스토어 결제만 전송처리하도록한다.
                    if ( !TsPlatform.IsEditor && TsPlatform.IsAndroid )
                    {
                        // Adbrix purchase events are sent only on Android or iPhone devices, never
                        // in the editor.
                        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.buy(strItemName);
                    }
                    else if ( !TsPlatform.IsEditor && TsPlatform.IsIPhone )
                    {
                        AdBrixPluginIOS.Buy(strItemName);
                    }
                    
                    // for tapjoy
                    if ( BillingManager.eBillingType == eBillingManager_Type.BillingManager_Google)
                        Tapjoy.TrackPurchase(strItemName, "KRW", (double)shopProduct.cost_aos, null);
                    else if ( BillingManager.eBillingType == eBillingManager_Type.BillingManager_IOS)
                        Tapjoy.TrackPurchase(strItemName, "USD", (double)shopProduct.cost_ios, null);
                }

                UIIndoorStore storeWin = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");
                // The shop product list is rebuilt only when the indoor shop is found and visible.
                if ( storeWin != null && storeWin.Visible )
                {
                    storeWin.Reset_ProcductList();
                }
            }
            else
            {
                // Failed purchases of period or permanent packages are reported through
                // PackagePopupManager with the result code; any other package type gets the
                // generic purchase error box.
                if ( (byte)ePACKAGE_TYPE.PERIOD == billingMakeItemNfy.PackageTypeInfo.i16PackageType )
                {
                    PackagePopupManager.Instance.ShowResultNotify((eRESULT)billingMakeItemNfy.iResult, (ePACKAGE_TYPE)billingMakeItemNfy.PackageTypeInfo.i16PackageType);
                }
                else if ( (byte)ePACKAGE_TYPE.PERMANENT == billingMakeItemNfy.PackageTypeInfo.i16PackageType )
                {
                    PackagePopupManager.Instance.ShowResultNotify((eRESULT)billingMakeItemNfy.iResult, (ePACKAGE_TYPE)billingMakeItemNfy.PackageTypeInfo.i16PackageType);
                }
                else
                {
                    UIFormManager.Instance.OpenSystemMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("2206"), NrTSingleton<TableText>.Instance.GetTextByInterface("2207"), null);
                }
            }

            // arraySize is returned rather than size, because once any records are read, size
            // holds only the last record's length.
            return arraySize;
        }
    }
}
