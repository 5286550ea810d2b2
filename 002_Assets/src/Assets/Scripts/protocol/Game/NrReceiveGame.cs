/*
 * Handles raid party, camp and hero constellation responses and notices from the game server, one
 * static handler per packet type, and each returns the byte count it consumed so the caller can
 * move through the buffer. Every handler first deserializes a packet struct from btBuffer at
 * iIndex with ReceivePakcet.DeserializePacket, then branches on the packet's result code. On
 * success it writes the new values into the User singleton and its hero inventory before it
 * refreshes or opens UI forms looked up by name through UIFormManager. On failure it shows a
 * TableText notice or only writes a log line. The handlers keep no state of their own;
 * User.Instance, UIFormManager.Instance and the object pools are shared by all of them.
 */
using System;
using UnityEngine;
using PROTOCOL;
using PROTOCOL.GAME;
using Teldetec.Memory;
using Teldetec.Framework.Stage;
using InHouse.Framework;
using Teldetec.COMMON;

namespace PROTOCOL
{
    partial class NrReceiveGame : BaseReceive
    {
        /// <summary>
        /// Answers a raid party invitation. On success, and only when the party unique, leader user
        /// ID and battle map ID are all positive and the current stage is Lobby or Battle, it opens
        /// the invitation form and adds an entry built from the packet; otherwise the invitation is
        /// dropped without any UI. Failure codes are mapped to notices below.
        /// </summary>
        public static int GS_RAID_PARTY_INVITE_ACK(Byte[] btBuffer, int iIndex)
        {
            int iSize = 0;

            // DeserializePacket fills the struct from btBuffer starting at iIndex and reports the
            // bytes it read in iSize, which is the value this handler returns.
            PROTOCOL.GAME.GS_RAID_PARTY_INVITE_ACK ack = (PROTOCOL.GAME.GS_RAID_PARTY_INVITE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSize, typeof(PROTOCOL.GAME.GS_RAID_PARTY_INVITE_ACK));

            if (ack.result == (int)eRESULT.R_OK)
            {
                // A zero or negative value in any of the three IDs skips the popup entirely, with
                // no message.
                if (ack.PartyUnique > 0 && ack.PartyReaderUserID > 0 && ack.BattleMapID > 0)
                {
                    if ((StageSystem.GetCurrentStageID() == (int)Stage.eSTAGELIST.Lobby || StageSystem.GetCurrentStageID() == (int)Stage.eSTAGELIST.Battle)) // 로비 or 바틀맵
                    {
                        // The form is opened by name, and the null check covers the case where the
                        // open returns nothing, so no entry is built.
                        UIRaid_Invitation ui = UIFormManager.Instance.OpenUIForm<UIRaid_Invitation>("Raid_Invitation", TsLoadRequest.LoadType.None);
                        if (ui != null)
                        {
                            // The info object comes from the shared pool and goes back with the
                            // Release at the end of this block, after both UI calls, so the two
                            // calls must stay between Acquire and Release.
                            RaidInviteInfo _info = Core.Memory.ObjectPools.Acquire<RaidInviteInfo>();
                            _info.RaidUnique = ack.PartyUnique;
                            _info.MapID = ack.BattleMapID;
                            _info.FloorID = ack.FloorID;
                            _info.DifficultID = ack.DifficultyLevel;
                            _info.InviteUserID = ack.PartyReaderUserID;
                            // The packet's raid type value is cast straight to eRaidPartyType, so
                            // it must match that enum's numbering.
                            _info.RaidType = (eRaidPartyType)ack.RaidType;


                            // CharChar copies the packet's name field into the pooled object's
                            // Name by reference.
                            COMMON_Type.CharChar(ack.Name, ref _info.Name);

                            ui.AddContentsNotification_Raid(_info);
                            ui.CheckInvitationInfo(false);

                            Core.Memory.ObjectPools.Release(_info);
                        }
                    }

                }
            }
            else
            {
                // The two codes with shared labels both show notify text 315 with the inviter's
                // name, USER_COND_CONT opens a system message box, and every other failure code
                // shows nothing.
                switch (ack.result)
                {
                    case (int)eRESULT.R_FAIL_RAID_PARTY_NO_REWARD_TABLE: //이미 받았음
                    case (int)eRESULT.R_FAIL_FEATURE_OPEN_LIMIT:
                        string strText = "";
                        strText = TableText.Instance.GetText("notify", "315"); //@@님이 전투중입니다.
                        // The "@user@" token in the table text is replaced by the name from the
                        // packet, converted to a string by NEWString; if the text has no such
                        // token, it is shown unchanged.
                        strText = strText.Replace("@user@", TKMarshal.NEWString(ack.Name));
                        UIFormManager.Instance.OpenNotify(strText);
                        break;
                    case (int)eRESULT.R_FAIL_USER_COND_CONT: //유저가 조건에 적합하지 않음
                        UIFormManager.Instance.OpenSystemMsgBox(TableText.Instance.GetTextByInterface("1793"), TableText.Instance.GetTextByInterface("74"));
                        break;
                    default:
                        break;
                }
            }

            return iSize;
        }
        /// <summary>
        /// 레이드 파티 초대 거절에 대한 결과
        /// </summary>
        /// <param name="btBuffer"></param>
        /// <param name="iIndex"></param>
        /// <returns></returns>
        public static int GS_RAID_PARTY_INVITE_REFUSAL_ACK(Byte[] btBuffer, int iIndex)
        {
            int iSize = 0;

            PROTOCOL.GAME.GS_RAID_PARTY_INVITE_REFUSAL_ACK ack = (PROTOCOL.GAME.GS_RAID_PARTY_INVITE_REFUSAL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSize, typeof(PROTOCOL.GAME.GS_RAID_PARTY_INVITE_REFUSAL_ACK));

            string strText = string.Empty;

            // Failure codes pick their notice here. Any code that is not listed, including
            // success, falls to the default branch, which shows notify text 316 with the inviter's
            // name and logs the party and inviter IDs.
            switch (ack.result)
            {
                // This case uses notify text 314 with the same "@user@" substitution as the other
                // branches.
                case (int)eRESULT.R_FAIL_FRIEND_INVITE_TARGET_STATE_IGNOR:
                    strText = TableText.Instance.GetText("notify", "314"); //@@님에게 친구 신청을 할 수 없습니다
                    strText = strText.Replace("@user@", TKMarshal.NEWString(ack.PartyInviteName));
                    UIFormManager.Instance.OpenNotify(strText);
                    break;
                case (int)eRESULT.R_FAIL_RAID_PARTY_NO_REWARD_TABLE: //이미 받았음
                case (int)eRESULT.R_FAIL_FEATURE_OPEN_LIMIT:
                    strText = TableText.Instance.GetText("notify", "315"); //@@님이 전투중입니다.
                    strText = strText.Replace("@user@", TKMarshal.NEWString(ack.PartyInviteName));
                    UIFormManager.Instance.OpenNotify(strText);
                    break;
                case (int)eRESULT.R_FAIL_USER_COND_CONT: //유저가 조건에 적합하지 않음
                    UIFormManager.Instance.OpenSystemMsgBox(TableText.Instance.GetTextByInterface("1793"), TableText.Instance.GetTextByInterface("74"));
                    break;
                default:
                    {
                        // The name is converted once and used both for the notice text and for the
                        // log line.
                        string strName = TKMarshal.NEWString(ack.PartyInviteName);
                        strText = TableText.Instance.GetText("notify", "316");
                        strText = strText.Replace("@user@", strName);
                        UIFormManager.Instance.OpenNotify(strText);

                        Debug.LogError("GS_RAID_PARTY_INVITE_REFUSAL_ACK ack : " + ack.PartyUnique + " , " + ack.PartyInviteUserID + " , " + strName);
                    }
                    break;
            }

            return iSize;
        }
        /// <summary>
        /// 레이드 파티에 가입
        /// </summary>
        /// <param name="btBuffer"></param>
        /// <param name="iIndex"></param>
        /// <returns></returns>
        public static int GS_RAID_PARTY_ADD_ACK(Byte[] btBuffer, int iIndex)
        {
            int iSize = 0;

            PROTOCOL.GAME.GS_RAID_PARTY_ADD_ACK ack = (PROTOCOL.GAME.GS_RAID_PARTY_ADD_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSize, typeof(PROTOCOL.GAME.GS_RAID_PARTY_ADD_ACK));

            // The offset starts just past the header. Member records follow it in the buffer, and
            // each one moves the offset forward. For example, a 40-byte header with three 24-byte
            // members reads at iIndex+40, +64 and +88 and returns 112.
            int iOffSet = iSize;

            if (ack.result == (int)eRESULT.R_OK)
            {
                // For an event raid nothing below runs and iOffSet stays at the header size, so
                // the member records are not walked.
                if(!User.Instance.IsEventRaid)
                {
                    UIRaid_Matching ui = UIFormManager.Instance.GetUIForm<UIRaid_Matching>("Battle_Raid_Matching");
                    if (ui != null)
                    {
                        // Initialize comes before the map, unique and member setters and before
                        // Open, so the form starts from a clean state before this party's data
                        // goes in.
                        ui.Initialize();
                        // The first map-info argument is fixed at 0, and the difficulty is
                        // narrowed to short to fit the setter.
                        ui.SetRaidMapInfo(0, ack.BattleMapID, ack.FloorID, (short)ack.DifficultLevel);
                        ui.SetRaidPartyUnique(ack.Unique);
                        ui.Open();

                        // The member loop runs only when the matching form exists. Without the
                        // form the records are not read, and the returned offset covers only the
                        // header.
                        for (int i = 0; i < ack.subPacketCnt; i++)
                        {
                            Teldetec.COMMON.cl_RAIDPARTY_MEMBER_DATA memberData = (Teldetec.COMMON.cl_RAIDPARTY_MEMBER_DATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iOffSet, out iSize, typeof(Teldetec.COMMON.cl_RAIDPARTY_MEMBER_DATA));
                            iOffSet += iSize;
                            ui.SetRaidPartyUserInfo(memberData);
                        }
                    }

                    //로비에서 들어오니 로비 맵 닫아준다
                    UILobbyMap lobbyMapUi = UIFormManager.Instance.FindUIForm<UILobbyMap>("Lobby_LobbyMap");
                    if(lobbyMapUi != null && lobbyMapUi.Visible == true)
                    {
                        lobbyMapUi.BtnClick_Down();
                    }

                    //인비테이션 있으면 닫아준다
                    UIRaid_Invitation invitationUi = UIFormManager.Instance.FindUIForm<UIRaid_Invitation>("Raid_Invitation");
                    if (invitationUi != null)
                    {
                        invitationUi.ClearList();
                    }
                }
            }
            else
            {
                // Each failure code gets its own notice text; any unlisted code gets notify text
                // 143.
                switch (ack.result)
                {
                    case (int)eRESULT.R_FAIL_RAID_PARTY_EXPIRED: //만료기간 지남  
                        UIFormManager.Instance.OpenNotify(TableText.Instance.GetText("notify", "173"));
                        break;
                    case (int)eRESULT.R_FAIL_FRIEND_INVITE_TARGET_STATE_IGNOR:
                        UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("76"));
                        break;
                    case (int)eRESULT.R_FAIL_FEATURE_OPEN_LIMIT:
                        UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("63"));
                        break;
                    default:
                        {
                            string strText = TableText.Instance.GetTextByNotify("143");

                            UIFormManager.Instance.OpenNotify(strText);
                        }
                        break;
                }
                // The fail sound is requested after every failure branch, whatever the code.
                TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }
            
            // This returns iOffSet instead of iSize because it also counts the member records read
            // in the loop.
            return iOffSet;
        }
        /// <summary>
        /// Adds the newly joined member's data to the matching form, but only when that form exists
        /// and is visible; otherwise the notice is only logged.
        /// </summary>
        public static int GS_RAID_PARTY_ADD_NFY(Byte[] btBuffer, int iIndex)
        {
            int iSize = 0;

            PROTOCOL.GAME.GS_RAID_PARTY_ADD_NFY nfy = (PROTOCOL.GAME.GS_RAID_PARTY_ADD_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSize, typeof(PROTOCOL.GAME.GS_RAID_PARTY_ADD_NFY));

            Debug.LogError("GS_RAID_PARTY_ADD_NFY nfy : " + nfy.Unique + " , " + nfy.RaidUserData.UserID);

            UIRaid_Matching ui = UIFormManager.Instance.GetUIForm<UIRaid_Matching>("Battle_Raid_Matching");
            if (ui != null && ui.Visible)
            {
                ui.SetRaidPartyUserInfo(nfy.RaidUserData);
            }

            return iSize;
        }
        /// <summary>
        /// 내가 속해있는 레이드 파티 유저가 다른 영웅으로 교체되었을때 본인을 제외한 나머지 팀원들에게 보내는 패킷
        /// </summary>
        /// <param name="btBuffer"></param>
        /// <param name="iIndex"></param>
        /// <returns></returns>
        public static int GS_RAID_PARTY_HERO_CHANGE_NFY(Byte[] btBuffer, int iIndex)
        {
            int iSize = 0;

            PROTOCOL.GAME.GS_RAID_PARTY_HERO_CHANGE_NFY nfy = (PROTOCOL.GAME.GS_RAID_PARTY_HERO_CHANGE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSize, typeof(PROTOCOL.GAME.GS_RAID_PARTY_HERO_CHANGE_NFY));

            Debug.LogError("GS_RAID_PARTY_HERO_CHANGE_NFY nfy : " + nfy.PartyUnique + " , " + nfy.MemberData.UserID + " , " + nfy.MemberData.HeroInfo);

            // This acts only while the team edit dialog is visible. The hero change is applied
            // first, and then the single member record is wrapped in a pooled member-data object
            // through Add, because SetRaidPartyUserInfo takes that type. The object goes back to
            // the pool right after the call.
            UIBattleTeamEdit ui = UIFormManager.Instance.GetUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
            if (ui != null && ui.Visible)
            {
                ui.SetRaidPartyHeroChange(nfy.PartyUnique, nfy.MemberData.UserID, nfy.MemberData.HeroInfo);

                Teldetec.COMMON.cl_RAIDPARTY_MEMBER_DATA data = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.cl_RAIDPARTY_MEMBER_DATA>();
                data.Add(nfy.MemberData);
                ui.SetRaidPartyUserInfo(data);
                Core.Memory.ObjectPools.Release(data);
            }

            return iSize;
        }

        /// <summary>
        /// Applies the local user's ready-state change to the team edit dialog, and only on R_OK
        /// with that dialog visible; a failure result has no UI effect beyond the log line.
        /// </summary>
        public static int GS_RAID_PARTY_USER_STATE_CHANGE_ACK(Byte[] btBuffer, int iIndex)
        {
            int iSize = 0;

            PROTOCOL.GAME.GS_RAID_PARTY_USER_STATE_CHANGE_ACK ack = (PROTOCOL.GAME.GS_RAID_PARTY_USER_STATE_CHANGE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSize, typeof(PROTOCOL.GAME.GS_RAID_PARTY_USER_STATE_CHANGE_ACK));

            Debug.LogError("GS_RAID_PARTY_USER_STATE_CHANGE_ACK ack : " + ack.PartyUnique + " , " + ack.state);

            if (ack.result == (int)eRESULT.R_OK)
            {
                UIBattleTeamEdit ui = UIFormManager.Instance.GetUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
                if (ui != null && ui.Visible)
                {
                    ui.SetReadyState(ack.PartyUnique, ack.state);
                }
            }

            return iSize;
        }

        /// <summary>
        /// Applies another member's ready state. Unlike the ACK handler, this checks only that the
        /// dialog exists, not that it is visible.
        /// </summary>
        public static int GS_RAID_PARTY_USER_STATE_CHANGE_NFY(Byte[] btBuffer, int iIndex)
        {
            int iSize = 0;

            PROTOCOL.GAME.GS_RAID_PARTY_USER_STATE_CHANGE_NFY nfy = (PROTOCOL.GAME.GS_RAID_PARTY_USER_STATE_CHANGE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSize, typeof(PROTOCOL.GAME.GS_RAID_PARTY_USER_STATE_CHANGE_NFY));

            Debug.LogError("GS_RAID_PARTY_USER_STATE_CHANGE_NFY nfy : " + nfy.PartyUnique + " , " + nfy.UserID + " , " + nfy.state);

            UIBattleTeamEdit ui = UIFormManager.Instance.GetUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
            if (ui != null)
            {
                ui.SetRaidPartyUserReady(nfy.PartyUnique, nfy.UserID, nfy.state);
            }

            return iSize;
        }

        public static int GS_RAIDPARTY_OUT_NFY(Byte[] btBuffer, int iIndex)
        {
            int iSize = 0;

            PROTOCOL.GAME.GS_RAIDPARTY_OUT_NFY nfy = (PROTOCOL.GAME.GS_RAIDPARTY_OUT_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSize, typeof(PROTOCOL.GAME.GS_RAIDPARTY_OUT_NFY));

            // Only the three listed results do anything, and each acts only when the matching form
            // is visible; any other result passes through with nothing done.
            switch ((eRESULT)nfy.result)
            {
                case eRESULT.R_OK_RAIDPARTY_OUT_MEMBER:
                    {
                        Debug.LogError("GS_RAIDPARTY_OUT_NFY :: R_OK_RAIDPARTY_OUT_MEMBER");

                        UIRaid_Matching ui = UIFormManager.Instance.GetUIForm<UIRaid_Matching>("Battle_Raid_Matching");
                        if (ui != null && ui.Visible)
                        {
                            // If the user who was removed is the local user, the form closes,
                            // notice 109 is shown and the UI moves back to the title. Any other
                            // user only has their slot cleared, and notice 110 is shown with their
                            // name.
                            if (nfy.OutUserID == User.Instance.UserID)
                            {
                                ui.Close();

                                UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("109"));

                                UIFormManager.Instance.MoveBackTitle();
                            }
                            else
                            {
                                ui.InitRaidSlot(nfy.i64Unique, nfy.OutUserID);

                                string strText = TableText.Instance.GetTextByNotify("110");
                                string strName = TKMarshal.NEWString(nfy.OutUserName);
                                // This notice uses the "@name@" token, not the "@user@" token used
                                // by the invite handlers.
                                strText = strText.Replace("@name@", strName);

                                UIFormManager.Instance.OpenNotify(strText);
                            }
                        }
                    }
                    break;
                case eRESULT.R_OK_RAIDPARTY_OUT_READER:
                    {
                        Debug.LogError("GS_RAIDPARTY_OUT_NFY :: R_OK_RAIDPARTY_OUT_READER");

                        UIRaid_Matching ui = UIFormManager.Instance.GetUIForm<UIRaid_Matching>("Battle_Raid_Matching");
                        if (ui != null && ui.Visible)
                        {
                            // When the leader leaves, the form closes and notice 111 is shown,
                            // whoever the local user is.
                            ui.Close();

                            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("111"));
                        }
                    }
                    break;
                case eRESULT.R_OK_RAIDPARTY_SELF_OUT_MEMBER:
                    {
                        Debug.LogError("GS_RAIDPARTY_OUT_NFY :: R_OK_RAIDPARTY_SELF_OUT_MEMBER");
                        UIRaid_Matching ui = UIFormManager.Instance.GetUIForm<UIRaid_Matching>("Battle_Raid_Matching");
                        if (ui != null && ui.Visible)
                        {
                            // A member leaving by choice only clears that slot, with no notice.
                            ui.InitRaidSlot(nfy.i64Unique, nfy.OutUserID);
                        }
                    }
                    break;
            }


            return iSize;
        }

        public static int GS_RAIDPARTY_OUT_ACK(Byte[] btBuffer, int iIndex)
        {
            int iSize = 0;

            PROTOCOL.GAME.GS_RAIDPARTY_OUT_ACK ack = (PROTOCOL.GAME.GS_RAIDPARTY_OUT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSize, typeof(PROTOCOL.GAME.GS_RAIDPARTY_OUT_ACK));

            // On success the leaving user's slot is cleared in the visible matching form. The
            // three named failure codes are only logged, and any other failure is ignored.
            if (ack.result == (int)eRESULT.R_OK)
            {
                Debug.LogError("GS_RAIDPARTY_OUT_ACK :: R_OK");

                UIRaid_Matching ui = UIFormManager.Instance.GetUIForm<UIRaid_Matching>("Battle_Raid_Matching");
                if (ui != null && ui.Visible)
                {
                    ui.InitRaidSlot(ack.i64Unique, ack.OutUserID);
                }
            }
            else
            {
                switch ((eRESULT)ack.result)
                {
                    case eRESULT.R_FAIL_RAID_PARTY_NO_PARTY:
                        Debug.LogError("GS_RAIDPARTY_OUT_ACK :: R_FAIL_RAID_PARTY_NO_PARTY");
                        break;
                    case eRESULT.R_FAIL_RAID_PARTY_NO_READER:
                        Debug.LogError("GS_RAIDPARTY_OUT_ACK :: R_FAIL_RAID_PARTY_NO_READER");
                        break;
                    case eRESULT.R_FAIL_RAID_PARTY_NO_USER:
                        Debug.LogError("GS_RAIDPARTY_OUT_ACK :: R_FAIL_RAID_PARTY_NO_USER");
                        break;
                    default:
                        break;
                }
            }


            return iSize;
        }

        public static int GS_CAMP_SET_ACK(Byte[] btBuffer, int iIndex)
        {
            int iSize = 0;
            PROTOCOL.GAME.GS_CAMP_SET_ACK pktRecv = (PROTOCOL.GAME.GS_CAMP_SET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSize, typeof(PROTOCOL.GAME.GS_CAMP_SET_ACK));

            // The hero's position type is set first on both branches. NORMAL takes the hero out of
            // the camp slot, and any other type puts the hero into it. Failures are only logged.
            if (pktRecv.i32Result == (int)eRESULT.R_OK)
            {
                User.Instance.HerosInvetory.SetHeroPosType((eHEROPOSTYPE)pktRecv.byHeroPosType, pktRecv.i64HeroID);

                UILobby_Camp_Main ui = UIFormManager.Instance.FindUIForm<UILobby_Camp_Main>("Lobby_Camp_Main");

                if (pktRecv.byHeroPosType == (byte)eHEROPOSTYPE.NORMAL)
                {
                    // Each reward value is applied only when it is positive. For example,
                    // i64AddMoney of 0 leaves the money untouched even if i64AfterMoney is set,
                    // and the EXP and fight power updates are gated the same way.
                    if (pktRecv.i64AddMoney > 0)
                        User.Instance.SetMoney(pktRecv.i64AfterMoney);

                    if (pktRecv.i64AfterExp > 0)
                        User.Instance.HerosInvetory.SetExp(pktRecv.i64HeroID, pktRecv.i64AfterExp, pktRecv.i16Level);

                    if (pktRecv.i32FightPower > 0)
                        User.Instance.HerosInvetory.SetFightPower(pktRecv.i64HeroID, pktRecv.i32FightPower);

                    // The hero's camp data is reset before the slot is shown as EMPTY in the camp
                    // form.
                    User.Instance.InitCampHeroData(pktRecv.i64HeroID);

                    if (ui != null)
                    {
                        ui.RefreshSlotInfo(pktRecv.bySlotIndex, eCAMP_SLOT_STATE.EMPTY, null);
                    }

                    UILobbyChallenge ui_Challenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
                    // The challenge form's alarm is refreshed only when its game object is active.
                    if(ui_Challenge != null && ui_Challenge.gameObject.activeSelf == true)
                    {
                        ui_Challenge.UpdateNotifyAlarm();
                    }
                }
                else
                {
                    User.Instance.SetCampHeroData(pktRecv.bySlotIndex, pktRecv.i64HeroID, pktRecv.i64StartTimeSec);

                    //현재 파티원이 나갈때. 
                    for (int i = 0; i < 8; i++)
                    {
                        if (!pktRecv.bBattleStateHero[i])
                        {
                            continue;
                        }

                        if (pktRecv.i32Result_battleStateHero[i] != (int)eRESULT.R_OK)
                        { // 에러.
                            continue;
                        }

                        User.Instance.HerosInvetory.SET_BATTLESTATE_HERO(pktRecv.BattleStateHero[i]);
                    }

                    if (ui != null)
                    {
                        // The camp data read here is the data SetCampHeroData stored above, so
                        // that call must come first for the slot to show the new hero and start
                        // time.
                        Teldetec.COMMON.CAMP_HERO_DATA campHeroData = User.Instance.GetCampHeroData(pktRecv.bySlotIndex);
                        ui.RefreshSlotInfo(pktRecv.bySlotIndex, eCAMP_SLOT_STATE.USE, campHeroData);
                    }
                }
                // The camp push for this slot is sent on both branches, after the user data has
                // been updated.
                foundation.NrTSingleton<LocalPushManager>.Instance.Send_Push_Camp(pktRecv.bySlotIndex);
            }
            else
            {
                Debug.LogError("GS_CAMP_SET_ACK Result:" + (eRESULT)pktRecv.i32Result + " SubResult:" + pktRecv.i32SubResult + " HeroPosType:" + pktRecv.byHeroPosType +
                    " HeroID:" + pktRecv.i64HeroID + " AfterMoney:" + pktRecv.i64AfterMoney);
            }

            return iSize;
        }
        
        /// <summary>
        /// 캠프 업그레이드 응답
        /// </summary>
        /// <param name="btBuffer"></param>
        /// <param name="iIndex"></param>
        /// <returns></returns>	
        public static int GS_CAMP_UPGRADE_ACK(Byte[] btBuffer, int iIndex)
        {
            int iSize = 0;
            PROTOCOL.GAME.GS_CAMP_UPGRADE_ACK pktRecv = (PROTOCOL.GAME.GS_CAMP_UPGRADE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSize, typeof(PROTOCOL.GAME.GS_CAMP_UPGRADE_ACK));

            if (pktRecv.i32Result == (int)eRESULT.R_OK)
            {
                //내부 User 데이터 셋.
                User.Instance.SetUserSubData((Teldetec.COMMON.eUSERSUBDATA_TYPE)pktRecv.i16UserSubDataType, pktRecv.i64UserSubDataValue);
                // The sub-data value and the packet's item record are written into User before the
                // camp form is refreshed and the upgrade effect is played.
                User.Instance.SetItemAddDec(pktRecv._clItem, true);


                UILobby_Camp_Main ui = UIFormManager.Instance.FindUIForm<UILobby_Camp_Main>("Lobby_Camp_Main");
                if (ui != null)
                {
                    ui.SetUpgradeInfo();
                    ui.ShowCampUpgradeEffect();
                }
            }
            else
            {
                Debug.LogError("GS_CAMP_UPGRADE_ACK Result:" + (eRESULT)pktRecv.i32Result +
                                              " SubResult:" + pktRecv.i32SubResult + " Grade : " + pktRecv.byGrade);
            }


            return iSize;
        }

        /// <summary>
        /// 캠프 슬롯 오픈 응답
        /// </summary>
        /// <param name="btBuffer"></param>
        /// <param name="iIndex"></param>
        /// <returns></returns>	
        public static int GS_CAMP_SLOT_OPEN_ACK(Byte[] btBuffer, int iIndex)
        {
            int iSize = 0;


            PROTOCOL.GAME.GS_CAMP_SLOT_OPEN_ACK pktRecv = (PROTOCOL.GAME.GS_CAMP_SLOT_OPEN_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSize, typeof(PROTOCOL.GAME.GS_CAMP_SLOT_OPEN_ACK));

            if (pktRecv.i32Result == (int)eRESULT.R_OK)
            {
                //내부 User 데이터 셋.
                User.Instance.SetUserSubData((Teldetec.COMMON.eUSERSUBDATA_TYPE)pktRecv.i16UserSubDataType, pktRecv.i64UserSubDataValue);
                User.Instance.SetItemAddDec(pktRecv._clItem, true);

                UILobby_Camp_Main ui = UIFormManager.Instance.FindUIForm<UILobby_Camp_Main>("Lobby_Camp_Main");
                if (ui != null)
                {
                    // The newly opened slot is shown as EMPTY, since no hero has been placed in it
                    // yet.
                    ui.RefreshSlotInfo(pktRecv.bySlotIndex, eCAMP_SLOT_STATE.EMPTY, null);
                    ui.ShowCampSlotOpenEffect();
                }
            }
            else
            {
                Debug.LogError("GS_CAMP_SLOT_OPEN_ACK Result:" + (eRESULT)pktRecv.i32Result +
                                              " SubResult:" + pktRecv.i32SubResult + " SlotIndex : " + pktRecv.bySlotIndex);
            }


            return iSize;
        }

        public static int GS_HERO_CONSTELLATION_POTENTIAL_ACK(Byte[] btBuffer, int iIndex)
        {
            int iSize = 0;
            GS_HERO_CONSTELLATION_POTENTIAL_ACK pktRecv = (GS_HERO_CONSTELLATION_POTENTIAL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSize, typeof(GS_HERO_CONSTELLATION_POTENTIAL_ACK));

            if (pktRecv.Result == (int)eRESULT.R_OK)
            {
                // The required item record is applied and the hero's potential is set to the
                // absolute count from the packet, not changed by a delta. The two forms are then
                // refreshed only if they are active in the hierarchy.
                User.Instance.SetItemAddDec(pktRecv.ItemData_Need, true);
                User.Instance.HerosInvetory.SetPotential(pktRecv.HeroID, pktRecv.CurPotentialCount);

                UIHeroManagement_Constellation ui = null;

                ui = UIFormManager.Instance.FindUIForm<UIHeroManagement_Constellation>("HeroManagement_Constellation");
                if (ui != null && ui.gameObject.activeInHierarchy == true)
                {
                    ui.RefreshHeroInfo();
                }

                UIConstellation_Process ui_Process = UIFormManager.Instance.FindUIForm<UIConstellation_Process>("HeroManagement_Constellation_Process");
                if (ui_Process != null && ui_Process.gameObject.activeInHierarchy == true)
                {
                    ui_Process.SetInfo(pktRecv.HeroID);
                    ui_Process.ShowEffect();
                }
            }
            else if(pktRecv.Result == (int)eRESULT.R_FAIL_CONSTELLATION_POTENTIAL)
            {
                Debug.LogError("R_FAIL_CONSTELLATION_PORENTIAL Result:" + (eRESULT)pktRecv.Result +
                    " SubResult:" + pktRecv.SubResult + " HeroID : " + pktRecv.HeroID);
            }
            return iSize;
        }

        public static int GS_HERO_POTENTIAL_REDUCTION_ACK(Byte[] btBuffer, int iIndex)
        {
            int iSize = 0;
            GS_HERO_POTENTIAL_REDUCTION_ACK pktRecv = (GS_HERO_POTENTIAL_REDUCTION_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSize, typeof(GS_HERO_POTENTIAL_REDUCTION_ACK));

            if (pktRecv.Result == (int)eRESULT.R_OK)
            {
                // This follows the same steps as the potential handler but applies the received
                // item record and refreshes the star process form instead. Only
                // R_FAIL_POTENTIAL_REDUCTION is logged.
                User.Instance.SetItemAddDec(pktRecv.ItemData_Recv, true);
                User.Instance.HerosInvetory.SetPotential(pktRecv.HeroID, pktRecv.CurPotentialCount);

                UIHeroManagement_Constellation ui = null;

                ui = UIFormManager.Instance.FindUIForm<UIHeroManagement_Constellation>("HeroManagement_Constellation");
                if (ui != null && ui.gameObject.activeInHierarchy == true)
                {
                    ui.RefreshHeroInfo();
                }

                UIConstellation_Process_Star ui_Process = UIFormManager.Instance.FindUIForm<UIConstellation_Process_Star>("HeroManagement_Constellation_Process_Star");
                if (ui_Process != null && ui_Process.gameObject.activeInHierarchy == true)
                {
                    ui_Process.SetInfo(pktRecv.HeroID);
                    ui_Process.ShowEffect();
                }
            }
            else if (pktRecv.Result == (int)eRESULT.R_FAIL_POTENTIAL_REDUCTION)
            {
                Debug.LogError("R_FAIL_CONSTELLATION_PORENTIAL Result:" + (eRESULT)pktRecv.Result +
                    " SubResult:" + pktRecv.SubResult + " HeroID : " + pktRecv.HeroID);
            }
                return iSize;
        }

        public static int GS_HERO_CONSTELLATION_TIER_UP_INIT_ACK(Byte[] btBuffer, int iIndex)
        {
            int iSize = 0;
            GS_HERO_CONSTELLATION_TIER_UP_INIT_ACK pktRecv = (GS_HERO_CONSTELLATION_TIER_UP_INIT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSize, typeof(GS_HERO_CONSTELLATION_TIER_UP_INIT_ACK));

            if (pktRecv.Result == (int)eRESULT.R_OK)
            {
               // Hearts are set to the server's current total, and the hero's constellation, fight
               // power and potential are reset to the packet values. A hero who is the leader also
               // has the leader constellation reset, using the character kind from the packet.
               User.Instance.SetHearts(pktRecv.i64CurHearts);
               User.Instance.HerosInvetory.InitHeroConstellation(pktRecv.i64HeroID);
               User.Instance.HerosInvetory.SetFightPower(pktRecv.i64HeroID, pktRecv.i32FightPower);
               User.Instance.HerosInvetory.SetPotential(pktRecv.i64HeroID, pktRecv.i32CurPotential);

               if(User.Instance.HerosInvetory.IsLeader (pktRecv.i64HeroID))
               {
                   User.Instance.InitLeaderConstellation(pktRecv.i64HeroID, pktRecv.i32CharKind);
               }

                UIHeroManagement_Constellation ui = UIFormManager.Instance.FindUIForm<UIHeroManagement_Constellation>("HeroManagement_Constellation");
                if (ui != null && ui.gameObject.activeInHierarchy == true)
                { 
                    // RefreshInfo is called before RefreshHeroInfo, and both run only when the
                    // constellation form is active.
                    ui.RefreshInfo(true, 0, 0);
                    ui.RefreshHeroInfo();
                }

                UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("389")); // 분신 강화가 리셋되었습니다.

                // The confirm popup is closed after the success notice is shown; on failure it
                // stays open.
                UIFormManager.Instance.CloseUIForm<UIConfirmUseArtPopup>("Confirm_Use_Art_Popup");
            }
            else if (pktRecv.Result == (int)eRESULT.R_FAIL_CONSTELLATION_TIER_UP_INIT)
            {
                Debug.LogError("GS_HERO_CONSTELLATION_TIER_UP_INIT_ACK Result:" + (eRESULT)pktRecv.Result +
                    " SubResult:" + pktRecv.SubResult + " HeroID : " + pktRecv.i64HeroID);
            }

            return iSize;
        }

        public static int GS_HERO_RARITY_UP_ACK(Byte[] btBuffer, int iIndex)
        {
            int iSize = 0;
            GS_HERO_RARITY_UP_ACK pktRecv = (GS_HERO_RARITY_UP_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSize, typeof(GS_HERO_RARITY_UP_ACK));

            if (pktRecv.Result == (int)eRESULT.R_OK)
            {
                // Potential, rarity and fight power are all set to absolute values from the
                // packet. The new-card flag on the management singleton is then raised.
                User.Instance.HerosInvetory.SetPotential(pktRecv.HeroID, pktRecv.CurPotential);
                User.Instance.HerosInvetory.SetRarity(pktRecv.HeroID, pktRecv.CurRarity);
                User.Instance.HerosInvetory.SetFightPower(pktRecv.HeroID, pktRecv.FightPower);

				foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.IsNewSoldierCard_Flag = true;

                UIConstellation_Awake ui = UIFormManager.Instance.FindUIForm<UIConstellation_Awake>("HeroManagement_Constellation_Awake");
                if (ui != null && ui.gameObject.activeInHierarchy == true)
                {
                    // The awake form is closed only if it is active in the hierarchy. The
                    // constellation form is refreshed after that, and the success popup opens last
                    // with the hero ID.
                    UIFormManager.Instance.CloseUIForm<UIConstellation_Awake>("HeroManagement_Constellation_Awake");
                }

                UIHeroManagement_Constellation ui_constellation = UIFormManager.Instance.FindUIForm<UIHeroManagement_Constellation>("HeroManagement_Constellation");
                if (ui_constellation != null && ui_constellation.gameObject.activeInHierarchy == true)
                {
                    ui_constellation.RefreshHeroInfo();
                }

                UIConstellation_Awake_Success ui_Success = UIFormManager.Instance.OpenUIForm<UIConstellation_Awake_Success>("HeroManagement_Constellation_Awake_Popup", TsLoadRequest.LoadType.None);
                if(ui_Success != null)
                {
                    ui_Success.SetInfo(pktRecv.HeroID);
                }
            }

            // A non-OK result falls straight through to this return, with no log or notice.
            return iSize;
        }
	}
}
