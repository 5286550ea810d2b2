/*
 * Static receive handlers for game-server packets: each deserializes its packet from btBuffer at
 * iIndex with ReceivePakcet.DeserializePacket, applies the contents to shared singletons
 * (User.Instance, UIFormManager, StageSystem and others), and returns how many bytes it read. The
 * caller uses that count to advance to the next packet. The four inventory handlers read a header
 * followed by subPacketCnt records and return the total length. Some handlers depend on each other
 * through User.Instance: GS_USER_DATA_CHECK_NFY sets IsNewGameName, which GS_USER_DATA_NFY reads
 * before choosing an event kind. Several login handlers also close the auth connection and pick
 * the next stage.
 */
using Core.Memory;
using System;
using System.Net.Sockets;
using System.Text;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.Framework.Stage;
using UnityEngine;
using Teldetec.COMMON;
using IgaworksUnityAOS;
using InHouse.Framework;


namespace PROTOCOL
{
    internal partial class NrReceiveGame : BaseReceive
    {
        // GS/GAME
        // GS_NET_CHECK_ACK
        public static int GS_NET_CHECK_ACK(byte[] btBuffer, int iIndex)
        {
            int iOutIndex = 0;

            object objPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOutIndex, typeof(GS_NET_CHECK_ACK));

            GS_NET_CHECK_ACK recvData = (GS_NET_CHECK_ACK)objPacket;

            // Elapsed time is the current tick count minus the tick count echoed back in the
            // packet.
            long ms = Teldetec.COMMON.COMMON_Type.GetNowTimeTicks() - recvData.Ticks;
            // The division is on long values, so the fraction is dropped before the float
            // conversion: a difference of 123456 ticks gives 12, not 12.3456.
            float ping = ms / 10000;

            // Runs on every ack in every build type, so Net_GameCheck records the reply even when
            // no ping is shown.
            foundation.NrTSingleton<Net_GameCheck>.Instance.Type = Teldetec.COMMON.COMMON_Type.ePingResponseType.eRecv;

            // The FPS form and its ping label are handled only in the two develop build types.
            if (TsPlatform.BuildType == TsPlatform.eBuildType.DEVELOP || TsPlatform.BuildType == TsPlatform.eBuildType.DEVELOP_OPTIMIZATION)
            {
                if (User.Instance.ShowFPS)
                {
                    // _uiFps is a static field kept across calls, so the form is opened once and
                    // reused. On the call that opens it, the ping is not written; later calls
                    // update it.
                    if (_uiFps == null)
                        _uiFps = UIFormManager.Instance.OpenUIForm<UIFPS>("FPS");
                    else
                    {
                        // A form that exists but is hidden is opened again through UIFormManager,
                        // and the returned instance replaces _uiFps.
                        if (_uiFps.Visible == false)
                            _uiFps = UIFormManager.Instance.OpenUIForm<UIFPS>("FPS");

                        // The label text is rebuilt only when the value changes, so repeated equal
                        // pings cause no string formatting.
                        if (_uiFps.Ping != ping)
                        {
                            _uiFps.Ping = ping;
                            _uiFps.LabelPing.text = MelreLix.StringBuilder.StringFormat("Ping is {0}", ping);
                        }
                    }
                }
                else
                    UIFormManager.Instance.CloseUIForm<UIFPS>("FPS");
            }

            // The value returned is the byte count DeserializePacket reports for this packet.
            return iOutIndex;
        }

        // GS_GAME_SERVER_CONNECT_ACK
        public static int GS_GAME_SERVER_CONNECT_ACK(byte[] btBuffer, int iIndex)
        {
            int iOutIndex = 0;

            object objPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOutIndex, typeof(GS_GAME_SERVER_CONNECT_ACK));

            GS_GAME_SERVER_CONNECT_ACK recvData = (GS_GAME_SERVER_CONNECT_ACK)objPacket;

            Debug.LogWarning("GS_GAME_SERVER_CONNECT_ACK=" + recvData.Result);

            // Result 0 is the success path; any other value goes to the failure branch below.
            if (recvData.Result == 0)
            {
                // On success the auth connection is closed before any further requests go to the
                // game server.
                BaseNet_Auth.GetInstance().Quit();

                // In these four stages, login finishes through NrAttemptLogin's callback, and no
                // battle request is sent or stage change made here.
                if (StageSystem.GetCurrentStageID() == enSTAGE.STAGE_CHAMPIONSHIP ||
                    StageSystem.GetCurrentStageID() == enSTAGE.STAGE_ABYSS_PREP ||
                    StageSystem.GetCurrentStageID() == enSTAGE.STAGE_PVP_LOBBY ||
                    StageSystem.GetCurrentStageID() == enSTAGE.STAGE_WORLDBOSS)
                {
                    if (NrAttemptLogin.Instance != null)
                    {
                        NrAttemptLogin.Instance.PostProcLoginCallback();
                    }
                }
                else
                {
                    // A saved item-use record takes priority: it is reported to the server instead
                    // of starting a fresh single-battle init.
                    bool bSaveUserItem = User.Instance.SaveUserItem.IsSaveUserItem();

                    if (bSaveUserItem)
                    {
                        // Pooled packet: it is filled, sent, then returned to ObjectPools, so it
                        // must not be touched after Release.
                        GS_PREVIOUS_BATTLE_USE_ITEM_REQ packet = ObjectPools.Acquire<GS_PREVIOUS_BATTLE_USE_ITEM_REQ>();

                        User.Instance.SaveUserItem.GetUseUserItemUnique(ref packet.ItemUnique);
                        User.Instance.SaveUserItem.GetUseUserItemNum(ref packet.useIteNum);

                        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_PREVIOUS_BATTLE_USE_ITEM_REQ, packet);

                        ObjectPools.Release(packet);
                    }
                    else
                    {
                        GS_SINGLE_BATTLE_INIT_REQ packet = ObjectPools.Acquire<GS_SINGLE_BATTLE_INIT_REQ>();

                        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_SINGLE_BATTLE_INIT_REQ, packet);

                        ObjectPools.Release(packet);
                    }

                    // In this branch the patch launcher stage is entered after whichever request
                    // was sent.
                    StageSystem.MoveStage<GameStage.StgNPatchLauncher>();
                }
            }
            else
            {
                // This stage list differs from the success branch. Only these stages are popped
                // before the message box opens and the stage moves to login.
                if (StageSystem.GetCurrentStageID() == enSTAGE.STAGE_CHAMPIONSHIP ||
                    StageSystem.GetCurrentStageID() == enSTAGE.STAGE_WORLDBOSS ||
                    StageSystem.GetCurrentStageID() == enSTAGE.STAGE_WORLDBOSS_LOBBY ||
                    StageSystem.GetCurrentStageID() == enSTAGE.STAGE_ABYSS_PREP ||
                    StageSystem.GetCurrentStageID() == enSTAGE.STAGE_ABYSS_LOBBY ||
                    StageSystem.GetCurrentStageID() == enSTAGE.STAGE_PVP_LOBBY_ROOM)
                {
                    StageSystem.PopStage();
                }

                UIFormManager.Instance.OpenSystemMsgBox(foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("35"),
                foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("100"));

                StageSystem.MoveStage<GameStage.StgLogin>();
            }

            return iOutIndex;
        }

        // GS_USER_DATA_CHECK_NFY
        public static int GS_USER_DATA_CHECK_NFY(byte[] btBuffer, int iIndex)
        {
            int iOutIndex = 0;

            object objPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOutIndex, typeof(GS_USER_DATA_CHECK_NFY));

            GS_USER_DATA_CHECK_NFY recvData = (GS_USER_DATA_CHECK_NFY)objPacket;

            // A nonzero result sets IsNewGameName to true and may start character creation. The
            // value stored here is what GS_USER_DATA_NFY reads later.
            if (recvData.result != 0)
            {
                // 중복된 이름이 없는 경우..
                if (User.Instance.IsNewUser)
                {
                    // CreateCharacter runs only for a new user whose LOGIN form is currently open.
                    // Otherwise only the flag is set.
                    UILogin ui = UIFormManager.Instance.GetUIForm<UILogin>("LOGIN");
                    if (ui != null)
                        ui.CreateCharacter();
                }

                User.Instance.IsNewGameName = true;
            }
            else
            {
                // 중복된 이름이 있는 경우..
                User.Instance.IsNewGameName = false;
            }

            // In the PvP lobby, login finishes through the NrAttemptLogin callback without a stage
            // change. In any other stage the patch launcher is entered.
            if (StageSystem.GetCurrentStageID() == enSTAGE.STAGE_PVP_LOBBY)
            {
                if (NrAttemptLogin.Instance != null)
                {
                    NrAttemptLogin.Instance.PostProcLoginCallback();
                }
            }
            else
            {
                StageSystem.MoveStage<GameStage.StgNPatchLauncher>();
            }

            // The auth connection is closed on every path, after the stage decision.
            BaseNet_Auth.GetInstance().Quit();

            return iOutIndex;
        }

        // GS_USER_NAME_SET_ACK
        public static int GS_USER_NAME_SET_ACK(byte[] btBuffer, int iIndex)
        {
            int iOutIndex = 0;

            object objPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOutIndex, typeof(GS_USER_NAME_SET_ACK));

            GS_USER_NAME_SET_ACK recvData = (GS_USER_NAME_SET_ACK)objPacket;

            // Result 0 closes the New_Character form. Each known failure code shows its own error
            // label on the LOGIN_GAMENAME form, if that form is found.
            if (recvData.result == 0)
            {
                // The analytics event is sent only on an Android device, never in the editor.
                if (!TsPlatform.IsEditor)
                {
                    if (TsPlatform.IsAndroid)
                    {
                        IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Game Name Complete");
                    }
                }

                UINewCharacter ui = UIFormManager.Instance.FindUIForm<UINewCharacter>("New_Character");
                if (ui != null)
                {
                    ui.CloseAll();
                }
            }
            // eDBRESULT.FAIL_NAME_DUPLICATN : 중복 됨.
            else if (recvData.result == (int)eRESULT.R_FAIL_ALREADY_NAME)
            {
                UIGameNameCreation ui = UIFormManager.Instance.FindUIForm<UIGameNameCreation>("LOGIN_GAMENAME");
                if (ui != null)
                {
                    ui.ShowErrorLabel_AlreadyName();
                }
            }
            else if (recvData.result == (int)eRESULT.R_FAIL_NO_NAME)
            {
                UIGameNameCreation ui = UIFormManager.Instance.FindUIForm<UIGameNameCreation>("LOGIN_GAMENAME");
                if (ui != null)
                {
                    ui.ShowErrorLabel_NoName();
                }
            }
            else if (recvData.result == (int)eRESULT.R_FAIL_DB_PROCEDURES_ERROR)
            {
                // The DB procedure error and the final else both show ShowErrorLabel_Fail, so
                // unknown codes look the same to the user as this one.
                UIGameNameCreation ui = UIFormManager.Instance.FindUIForm<UIGameNameCreation>("LOGIN_GAMENAME");
                if (ui != null)
                {
                    ui.ShowErrorLabel_Fail();
                }  
            }
            else if (recvData.result == (int)eRESULT.R_FAIL_RESERVED)
            {
                UIGameNameCreation ui = UIFormManager.Instance.FindUIForm<UIGameNameCreation>("LOGIN_GAMENAME");
                if (ui != null)
                {
                    ui.ShowErrorLabel_ReservedName();
                }
            }
            else if (recvData.result == (int)eRESULT.R_FAIL_NAME_LENGTH)
            {
                UIGameNameCreation ui = UIFormManager.Instance.FindUIForm<UIGameNameCreation>("LOGIN_GAMENAME");
                if (ui != null)
                {
                    ui.ShowErrorLabel_NameLengthFail();
                }
            }
            else    // eDBRESULT.FAIL ...
            {
                UIGameNameCreation ui = UIFormManager.Instance.FindUIForm<UIGameNameCreation>("LOGIN_GAMENAME");
                if (ui != null)
                {
                    ui.ShowErrorLabel_Fail();
                }
            }

            // Runs on every result path, so GS_USER_NAME_SET_REQ is set enabled in
            // CheckPacketManager after both success and failure.
            foundation.NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_USER_NAME_SET_REQ);

            return iOutIndex;
        }

        // GS_USER_NO_LEADER_HERO_NFY
        public static int GS_USER_NO_LEADER_HERO_NFY(byte[] btBuffer, int iIndex)
        {
            int iOutIndex = 0;

            object objPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOutIndex, typeof(GS_USER_NO_LEADER_HERO_NFY));

            // Only while the tutorial is in use does this notification turn on event updates and
            // check the tutorial event.
            if (TutorialManager.Instance.UsingTutorial == true)
            {
                EventManager.Instance.ActiveUpdate = true;
                EventManager.Instance.EventVerify(typeof(Event_Tutorial));
            }

            return iOutIndex;
        }

        // GS_OTHER_USER_LOGIN_ATTEMPT_NFY 로그인시도(로그인상태 질의)
        public static int GS_OTHER_USER_LOGIN_ATTEMPT_NFY(byte[] btBuffer, int iIndex)
        {
            int iOutIndex = 0;

            object objPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOutIndex, typeof(GS_OTHER_USER_LOGIN_ATTEMPT_NFY));

            GS_OTHER_USER_LOGIN_ATTEMPT_NFY recvData = (GS_OTHER_USER_LOGIN_ATTEMPT_NFY)objPacket;

            // 중복 로그인 초기화
            if (recvData.result == 49)
            {
                // The local session is logged out and Net_GameCheck is marked before the message
                // box opens. Closing the box calls GoToStgLogin.
                YUI.Instance.Logout();
                foundation.NrTSingleton<Net_GameCheck>.Instance.SetOtherUser();

                UIFormManager.Instance.OpenMsgBox(foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("91"),
                    foundation.NrTSingleton<TableTextBeforePatch>.Instance.GetText("92"), foundation.NrTSingleton<Net_GameCheck>.Instance.GoToStgLogin);

                // All three connections, auth, game and battle, are closed after the box is shown.
                BaseNet_Auth.GetInstance().Quit();
                BaseNet_Game.GetInstance().Quit();
                BaseNet_Battle.GetInstance().Quit();
            }

            return iOutIndex;
        }

        // GS_USER_DATA_NFY
        public static int GS_USER_DATA_NFY(byte[] btBuffer, int iIndex)
        {
            int iOutIndex = 0;

            object objPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOutIndex, typeof(GS_USER_DATA_NFY));

            GS_USER_DATA_NFY recvData = (GS_USER_DATA_NFY)objPacket;

            int i = 0;

            // Attendance rewards are reset first, before attendance entries are added further down
            // from this same packet.
            User.Instance.InitAttendanceReward();

            User.Instance.SSNID = recvData.SSNID;

            User.Instance.Name = TKString.NEWString(recvData.UserName);
            User.Instance.SetMoney(recvData.Money, true);
            User.Instance.byPortrait = recvData.byPortrait;

            // With the tutorial off, the trigger data is forced to episode 1, event 99, trigger 0
            // and step long.MaxValue. It is written both into recvData, so SetUserEvntTrigger
            // below stores the forced values, and into a request sent to the server.
            if (TutorialManager.Instance.UsingTutorial == false)
            {
                recvData.EventTriggerData.Episode = 1;
                recvData.EventTriggerData.EventIdx = 99;
                recvData.EventTriggerData.TriggerIdx = 0;
                recvData.EventTriggerData.TutorialStep = long.MaxValue;

                GS_EVENTTRIGGER_DATA_REQ packet = ObjectPools.Acquire<GS_EVENTTRIGGER_DATA_REQ>();

                packet.data.Episode = 1;
                packet.data.EventIdx = 99;
                packet.data.TriggerIdx = 0;
                packet.data.TutorialStep = long.MaxValue;
                SendPacket.GetInstance().SendObject(ePACKET_ID.GS_EVENTTRIGGER_DATA_REQ, packet);
                ObjectPools.Release(packet);
            }

            // Must follow the override above; the unchanged server values would be stored if this
            // came first.
            User.Instance.SetUserEvntTrigger(recvData.EventTriggerData);

            // The event kind is set only when GS_USER_DATA_CHECK_NFY marked the game name as new.
            if (User.Instance.IsNewGameName)
                EventManager.Instance.SetEventKIND(User.Instance.m_EventTrigger);

            User.Instance.GuideQuestManager.UpdateGuideQuest(recvData.GuideQuest, eQUEST_TYPE.QUEST_GUIDE);
            User.Instance.GuideQuestManager.UpdateGuideQuest(recvData.GuideQuest_Guild, eQUEST_TYPE.QUEST_GUIDE_GUILD);

            // Five action-power slots are read, and each one's LastUpdateActionPowerTime entry is
            // reset to 0.
            for (i = 0; i < 5; i++)
            {
                User.Instance.SetActionPower(recvData._ActionPower[i]);
                User.Instance.LastUpdateActionPowerTime[i] = 0;
            }

            // Slot i is stored as eUSERSUBDATA_TYPE i, so the packet array must follow the enum
            // order for indexes 0 to 17.
            for (i = 0; i < 18; i++) // USERSUBDATA
            {
                User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)i, recvData.i64UserSubDataValue[i]);
            }

            for (i = 0; i < 4; i++)
            {
                // Camp slots with hero id 0 or less are skipped. Each filled slot also schedules a
                // camp push for slot index i, which may differ from the packet's bySlotIndex.
                if (recvData._CampHeroData[i].i64HeroID > 0)
                {
                    User.Instance.SetCampHeroData(recvData._CampHeroData[i].bySlotIndex, recvData._CampHeroData[i].i64HeroID, recvData._CampHeroData[i].i64StartTimeSec);
                    foundation.NrTSingleton<LocalPushManager>.Instance.Send_Push_Camp((byte)i);
                }
            }

            // Server time correction is applied here, before the later setters in this method run.
            COMMON_Type.SetControlServerTimeTicks(recvData.i64CorrectTime);

            User.Instance.SetHearts(recvData.i64Hearts);
            User.Instance.SetGuildID(recvData.i64GuildID);

            // These run after SSNID and Name have been assigned above.
            User.Instance.MailManager.SetPlayerPrefKey();
            User.Instance.FriendManager.SetPlayerPrefKey();

            for (i = 0; i < 100; i++)
            {
                // Of the 100 maze slots, only those with a positive floor id are stored.
                if (recvData._MazeBattleData[i].i32FloorID <= 0)
                    continue;

                User.Instance.SetMazeBattleData(recvData._MazeBattleData[i]);                
            }

            User.Instance.SetRouletteData(recvData.clRouletteData);

            // 교역소
            for (i = 0; i < 100; ++i)
            {
                // Store slots with a store index of 0 or less are skipped.
                if (recvData._StoreData[i].i16StoreIndex <= 0)
                    continue;
                User.Instance.AddStoreData(recvData._StoreData[i]);
            }

            User.Instance.AddChatBlockData(recvData._ChatBlockData);

            //출석정보
            for (i = 0; i < 10; ++i)
            {
                // Attendance slots with byType 0 are skipped. The list was cleared by
                // InitAttendanceReward at the start of this method.
                if (recvData._AttendanceData[i].byType <= 0)
                    continue;

                User.Instance.AddAttendanceData(recvData._AttendanceData[i]);
            }

            User.Instance.SetExpeditionInfo(recvData._ExpeditionInfo);

            User.Instance.m_ExpeditionData_Now.Set(recvData._ExpeditionData_Now);

            // Four expedition entries are copied with Set into the existing objects in
            // m_ExpeditionData.
            for (i = 0; i < 4; i++)
                User.Instance.m_ExpeditionData[i].Set(recvData._ExpeditionData[i]);


            // Uses the byGroup of the current expedition data set just above, so it must come
            // after that Set.
            foundation.NrTSingleton<LocalPushManager>.Instance.Send_Push_Expedition(User.Instance.m_ExpeditionData_Now.byGroup);

            // Eight battle-state hero entries are passed to the hero inventory without any filter.
            for (i = 0; i < 8; i++)
                User.Instance.HerosInvetory.SET_BATTLESTATE_HERO(recvData._BattleStateHero[i]);

            for (i = 0; i < 2; i++)
            {
                User.Instance.SetUserDetailValue((byte)i, recvData.i64UserDetailValue[i]);
            }

            User.Instance.SetLeaderSkill(recvData.i64LeaderSkill);

            // 비밀상점
            User.Instance.m_SecretStorManager.SetSecretStoreData(recvData.USER_SECRETSTORE_DATA);

            User.Instance.m_UserDayRaidManager.SetData(recvData.USER_DAYRAID_DATA);

            // All 100 exchange entries are added with their index, including any empty ones.
            for (i = 0; i < 100; ++i)
            {
                User.Instance.AddItemExchangeInfo(i, recvData._ItemExchangeInfo[i]);
            }

            // Runs last, once every User field above has been filled from the packet.
            foundation.NrTSingleton<NrUpdaeProcessor>.Instance.AddUpdate(User.Instance.Action, 1f);

            return iOutIndex;
        }

        // GS_PACKAGE_INFO_NFY
        public static int GS_PACKAGE_INFO_NFY(byte[] btBuffer, int iIndex)
        {
            int iOutIndex = 0;

            object objPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOutIndex, typeof(GS_PACKAGE_INFO_NFY));

            GS_PACKAGE_INFO_NFY recvData = (GS_PACKAGE_INFO_NFY)objPacket;

            // 타입정보 남은 시간 등...
            for (int i = 0; i < 3; ++i)
            {
                // All three type-info entries are added without any check.
                User.Instance.PackageData.AddTypeInfo(recvData.PackageTypeInfo[i]);
            }

            // 판매그룹 ID
            for (int i = 0; i < 200; ++i)
            {
                // Of the 200 buy-info slots, those with sell group id 0 are skipped.
                if (recvData.PackageBuyInfo[i].i32Package_SellGroupID == 0)
                    continue;
                User.Instance.PackageData.AddBuyInfo(recvData.PackageBuyInfo[i]);
            }

            return iOutIndex;
        }

        // GS_USER_INFO_ACK
        public static int GS_USER_INFO_ACK(byte[] btBuffer, int iIndex)
        {
            int iOutIndex = 0;

            object objPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOutIndex, typeof(GS_USER_INFO_ACK));

            GS_USER_INFO_ACK recvData = (GS_USER_INFO_ACK)objPacket;

            User.Instance.MASTER_LEVEL = recvData.MasterLevel;
            // IsUserInfo is set to true on every ack, before the auth connection is closed.
            User.Instance.IsUserInfo = true;
            User.Instance.byIsPushOff = recvData.byIsPushOff;
            User.Instance.byNightPushOff = recvData.byNightPushOff;
            User.Instance.byconsent = recvData.byconsent;

            BaseNet_Auth.GetInstance().Quit();

            bool bSaveUserItem = User.Instance.SaveUserItem.IsSaveUserItem();

            // A saved item-use record is reported first. Otherwise the single-battle init is sent
            // only when byIsReLogin is 0, so a relogin sends neither request.
            if (bSaveUserItem)
            {
                GS_PREVIOUS_BATTLE_USE_ITEM_REQ packet = ObjectPools.Acquire<GS_PREVIOUS_BATTLE_USE_ITEM_REQ>();

                User.Instance.SaveUserItem.GetUseUserItemUnique(ref packet.ItemUnique);
                User.Instance.SaveUserItem.GetUseUserItemNum(ref packet.useIteNum);

                SendPacket.GetInstance().SendObject(ePACKET_ID.GS_PREVIOUS_BATTLE_USE_ITEM_REQ, packet);

                ObjectPools.Release(packet);
            }
            else
            {
                if (recvData.byIsReLogin == 0)
                {
                    // The room type is reset to NONE only on this fresh-login path.
                    User.Instance.eRoomType = eBattleRoomType.eBattleRoomType_NONE;
                    GS_SINGLE_BATTLE_INIT_REQ packet = ObjectPools.Acquire<GS_SINGLE_BATTLE_INIT_REQ>();

                    SendPacket.GetInstance().SendObject(ePACKET_ID.GS_SINGLE_BATTLE_INIT_REQ, packet);

                    ObjectPools.Release(packet);
                }
            }

            // In the PvP lobby stage the user's lobby room entry request is also sent, whichever
            // branch ran above.
            if (StageSystem.GetCurrentStageID() == enSTAGE.STAGE_PVP_LOBBY)
            {
                User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
            }            

            return iOutIndex;
        }

        // GS_USER_HEROS_CONSTELLATION_NFY
        public static int GS_USER_HEROS_CONSTELLATION_NFY(byte[] btBuffer, int iIndex)
        {
            int iOutIndex = 0;
            int iTmpIndex = 0;
            uint i;

            object objPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOutIndex, typeof(GS_USER_HEROS_CONSTELLATION_NFY));

            GS_USER_HEROS_CONSTELLATION_NFY recvData = (GS_USER_HEROS_CONSTELLATION_NFY)objPacket;

            // iTmpIndex counts bytes from iIndex. Each record is read at iIndex + iTmpIndex, and
            // its length is then added to it.
            iTmpIndex = iOutIndex;

            User.Instance.SetLeaderConstellation(recvData.LeaderConstellation);

            // Example: a 12-byte header and two 20-byte records are read at offsets 12 and 32, and
            // the method returns 52.
            for (i = 0; i < recvData.subPacketCnt; i++)
            {
                object objPacket1 = ReceivePakcet.DeserializePacket(btBuffer, iIndex + iTmpIndex, out iOutIndex, typeof(clHeroConstellation));

                iTmpIndex += iOutIndex;

                clHeroConstellation _HeroConstellation = (clHeroConstellation)objPacket1;

                User.Instance.HerosInvetory.SetHeroConstellation(_HeroConstellation);
            }

            // Returns the header plus all records. Returning iOutIndex here would give only the
            // last record's length.
            return iTmpIndex;
        }

        // GS_USER_HEROS_INFO_NFY
        public static int GS_USER_HEROS_INFO_NFY(byte[] btBuffer, int iIndex)
        {
            int iOutIndex = 0;
            int iTmpIndex = 0;
            uint i;

            object objPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOutIndex, typeof(GS_USER_HEROS_INFO_NFY));

            GS_USER_HEROS_INFO_NFY recvData = (GS_USER_HEROS_INFO_NFY)objPacket;

            iTmpIndex = iOutIndex;

            // Heroes can arrive over several packets; only the one whose first index is 0 clears
            // the inventory, so later batches add to it.
            if (recvData.subFitstIndx == 0)
                User.Instance.HerosInvetory.InitHeroInfo(false);

            for (i = 0; i < recvData.subPacketCnt; i++)
            {
                object objPacket1 = ReceivePakcet.DeserializePacket(btBuffer, iIndex + iTmpIndex, out iOutIndex, typeof(clHeroInfo));

                iTmpIndex += iOutIndex;

                clHeroInfo _HeroInfo = (clHeroInfo)objPacket1;

                User.Instance.HerosInvetory.SetHero(_HeroInfo);
            }

            // Sorting runs once per packet, after every record in it has been applied.
            User.Instance.HerosInvetory.SortListHero();

            // Uses the leader level after this batch's heroes are set.
            foundation.NrTSingleton<FiveRocksEventManager>.Instance.GameTrand(User.Instance.Name,((int)User.Instance.GetLeaderLevel()));
            return iTmpIndex;
        }

        // GS_USER_ITEMS_INFO_NFY
        public static int GS_USER_ITEMS_INFO_NFY(byte[] btBuffer, int iIndex)
        {
            int iOutIndex = 0;
            int iTmpIndex = 0;
            uint i;

            object objPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOutIndex, typeof(GS_USER_ITEMS_INFO_NFY));

            GS_USER_ITEMS_INFO_NFY recvData = (GS_USER_ITEMS_INFO_NFY)objPacket;

            iTmpIndex = iOutIndex;

            // Each record is a clClient_Item_Info, and only its Item is added to the inventory.
            // Offsets advance the same way as in the constellation handler.
            for (i = 0; i < recvData.subPacketCnt; i++)
            {
                object objPacket1 = ReceivePakcet.DeserializePacket(btBuffer, iIndex + iTmpIndex, out iOutIndex, typeof(clClient_Item_Info));

                iTmpIndex += iOutIndex;

                clClient_Item_Info _ItemInfo = (clClient_Item_Info)objPacket1;

                User.Instance.ItemInventory.AddItem(_ItemInfo.Item);
            }

            return iTmpIndex;
        }

        // GS_USER_HERO_EQUIPITEM_INFO_NFY
        public static int GS_USER_HERO_EQUIPITEM_INFO_NFY(byte[] btBuffer, int iIndex)
        {
            int iOutIndex = 0;
            int iTmpIndex = 0;
            uint i;

            object objPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOutIndex, typeof(GS_USER_HERO_EQUIPITEM_INFO_NFY));

            GS_USER_HERO_EQUIPITEM_INFO_NFY recvData = (GS_USER_HERO_EQUIPITEM_INFO_NFY)objPacket;

            iTmpIndex = iOutIndex;

            // The three user equip slots come from the header, before the per-hero records that
            // follow it.
            for (i = 0; i < 3; i++)
            {
                User.Instance.ItemInventory.SetUserEquipItem((short)i, recvData.UserEquipItem.EQUIPITEM[i]);
            }

            for (i = 0; i < recvData.subPacketCnt; i++)
            {
                object objPacket1 = ReceivePakcet.DeserializePacket(btBuffer, iIndex + iTmpIndex, out iOutIndex, typeof(clCHAR_EQUIPITEM_DATA));

                iTmpIndex += iOutIndex;

                clCHAR_EQUIPITEM_DATA _HeroEquipInfo = (clCHAR_EQUIPITEM_DATA)objPacket1;

                User.Instance.ItemInventory.SetHeroEquipItem(_HeroEquipInfo);
            }

            return iTmpIndex;
        }

        // GS_ACTIONPOW_ADDACTIONPOW_NFY
        public static int GS_ACTIONPOW_ADDACTIONPOW_NFY(byte[] btBuffer, int iIndex)
        {
            int iOutIndex = 0;

            object objPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOutIndex, typeof(GS_ACTIONPOW_ADDACTIONPOW_NFY));

            GS_ACTIONPOW_ADDACTIONPOW_NFY recvData = (GS_ACTIONPOW_ADDACTIONPOW_NFY)objPacket;

            // Money and sub-data are applied only when the main result is R_OK, and each one also
            // needs its own result to be R_OK.
            if (recvData.i32Result == (int)eRESULT.R_OK)
            {
                User.Instance.SetActionPower(recvData._ActionPower);

                // The money result is checked only when i64Money_Need is positive; otherwise money
                // is left unchanged.
                if (recvData.i64Money_Need > 0)
                {
                    if (recvData.i32Result_Money == (int)eRESULT.R_OK)
                    {
                        User.Instance.SetMoney(recvData.i64Money_After, true);
                    }
                    else
                    {
                        Debug.LogError("GS_ACTIONPOW_ADDACTIONPOW_NFY Step1 " + recvData.i32Result_Money + " : "
                            + recvData._ActionPower.byActionPowerType);
                    }
                }

                // A sub-data type of 0 or less means no sub-data change in this packet.
                if (recvData.i16UserSubDataType > 0)
                {
                    if (recvData.i32Result_UserSubData == (int)eRESULT.R_OK)
                    {
                        User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)recvData.i16UserSubDataType, recvData.i64UserSubDataValue);
                    }
                    else
                    {
                        Debug.LogError("GS_ACTIONPOW_ADDACTIONPOW_NFY Step2 " + recvData.i32Result_UserSubData + " : "
                            + recvData._ActionPower.byActionPowerType);
                    }
                }
            }
            else
            {
                // On failure the PvP battle-match form is closed, but only if it exists and is
                // active.
                UIPVP_LobbyBattleMatch ui = UIFormManager.Instance.GetUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch");
                if ((ui != null) && ui.isActiveAndEnabled)
                {
                    ui._onClose();
                }

                Debug.LogError("GS_ACTIONPOW_ADDACTIONPOW_NFY Step3 " + recvData.i32Result + " : "
                    + recvData._ActionPower.byActionPowerType);
            }

            return iOutIndex;
        }

        // GS_POSITION_CHECK_NFY
        public static int GS_POSITION_CHECK_NFY(byte[] btBuffer, int iIndex)
        {
            int iOutIndex = 0;

            object objPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOutIndex, typeof(GS_POSITION_CHECK_NFY));

            GS_POSITION_CHECK_NFY recvData = (GS_POSITION_CHECK_NFY)objPacket;

            Actor actor = ActorManager.Instance.GetActor(recvData.Unique);
            if (actor != null)
            {
                // The server position keeps the actor's current height and replaces only x and z.
                Vector3 serverPos = new Vector3(recvData.x, actor.Position.y, recvData.z);

                // Nothing changes when the client target matches the server's TargetX/TargetZ.
                bool bSkipWarp = true;
                bool bMoveTo = false;
                if ((actor.MonoSPU.TargetPosition.x != recvData.TargetX) || (actor.MonoSPU.TargetPosition.z != recvData.TargetZ))
                {
                    bSkipWarp = false;
                }

                if (actor.MonoSPU.StateID == MonoSPU.eStateID.MOVETO)
                {
                    bMoveTo = true;
                }

                if (bSkipWarp == false)
                {
                    // A mismatch is still accepted when the client target equals ChangeX/ChangeZ;
                    // only a mismatch with both adopts the server target.
                    bSkipWarp = true;

                    // 클라에선 타겟 포지션과 보낸것과 다름.
                    if ((actor.MonoSPU.TargetPosition.x != recvData.ChangeX) || (actor.MonoSPU.TargetPosition.z != recvData.ChangeZ))
                    {
                        bSkipWarp = false;

                        Debug.LogError("GS_POSITION_CHECK_NFY() 1 Time:" + Time.time + " TargetX:" + recvData.TargetX
                            + " TargetZ:" + recvData.TargetZ + " CTargetX:" + actor.MonoSPU.TargetPosition.x + " CTargetZ:" + actor.MonoSPU.TargetPosition.z);
                    }

                    if (actor.MonoSPU.StateID == MonoSPU.eStateID.MOVETO)
                    {
                        bMoveTo = true;
                    }

                    int iDebug = 0;
                    if (bSkipWarp == false)
                    {
                        actor.MonoSPU.TargetPosition.x = recvData.TargetX;
                        actor.MonoSPU.TargetPosition.z = recvData.TargetZ;

                        iDebug = 1;

                        // Position is snapped only when the actor is not in MOVETO. Example:
                        // client target (5,5), server target (8,8), change (6,6), idle at (1,1)
                        // with server x,z (2,2); the target becomes (8,8) and the actor moves to
                        // (2, y, 2).
                        if (bMoveTo == false)
                        {
                            if ((recvData.x != actor.Position.x) || (recvData.z != actor.Position.z))
                            {
                                actor.Position = serverPos;

                                // Warp moves the nav agent to the new position as well, so the
                                // agent and actor.Position agree after the snap.
                                if (actor.navMeshAgent != null)
                                {
                                    actor.navMeshAgent.Warp(actor.Position);
                                }

                                iDebug = 2;
                            }
                        }
                    }

                    // iDebug is 1 when only the target was replaced and 2 when the position was
                    // also snapped.
                    if (iDebug != 0)
                    {
                        Debug.LogError("GS_POSITION_CHECK_NFY() 2 Time:" + Time.time + " Step:" + iDebug
                            + " TargetX:" + recvData.TargetX + " TargetZ:" + recvData.TargetZ);

                    }
                }
            }

            return iOutIndex;
        }

        // GS_LOBBYROOM_MOVE_ACK
        public static int GS_LOBBYROOM_MOVE_ACK(byte[] btBuffer, int iIndex)
        {
            int iOutIndex = 0;

            object objPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOutIndex, typeof(GS_LOBBYROOM_MOVE_ACK));

            GS_LOBBYROOM_MOVE_ACK recvData = (GS_LOBBYROOM_MOVE_ACK)objPacket;

            // GotoLobby records the result either way. The Lobby_Channel form closes only on R_OK.
            if (recvData.i32Result == (int)eRESULT.R_OK)
            {
                User.Instance.GotoLobby = true;
                UIFormManager.Instance.CloseUIForm<UILobbyChannel>("Lobby_Channel");
            }
            else
            {
                User.Instance.GotoLobby = false;
            }

            return iOutIndex;
        }

    }
}
