/*
 * Decodes server packets for friends, friendship-point exchange, roulette, mail, raid sub-data and
 * battle HP sync, and applies them to the User singleton's managers and to open UI forms. Each
 * handler reads a fixed header at iIndex through ReceivePakcet.DeserializePacket. The list
 * handlers then read subPacketCnt records laid out directly after that header, advancing a running
 * offset by each record's size. Every handler returns the bytes it consumed, so for list packets
 * the value is the header plus all records. Most request acks finish by passing true to
 * CheckPacketManager.SetPacketEnable for their own packet ID, after both success and failure; the
 * notify handlers and the roulette, GM, raid and HP handlers do not.
 */
using PROTOCOL;
using PROTOCOL.GAME;
using System;
using UnityEngine;
using Teldetec.Memory;
using Teldetec.COMMON;
using MelreLix;
using foundation;

namespace PROTOCOL
{
	internal partial class NrReceiveGame : BaseReceive
	{
        //-----------------------------------------------------------------------------------------------------
        public static int GS_FRIEND_REQUEST_ACK(byte[] btBuffer, int iIndex)
		{
            // Receives the header's byte size from DeserializePacket; this packet has no trailing
            // records, so that size alone is returned.
            int iLocalSize = 0;
            GS_FRIEND_REQUEST_ACK packetData = (GS_FRIEND_REQUEST_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_FRIEND_REQUEST_ACK));



            // Logs the result code and target name through the error channel on every response,
            // successful or not.
            Debug.LogError("GS_FRIEND_REQUEST_ACK = " + (eRESULT)packetData.iResult + " " + packetData.Info.Name);

            if (packetData.iResult == (int)eRESULT.R_OK)
            {
                // On success the returned friend info is added, the new-friend check time is
                // refreshed and a notify text is shown for 2.5 seconds.
                User.Instance.FriendManager.AddFriend(packetData.Info);
                User.Instance.FriendManager.UpdateNewFriendCheckTime();
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("232"), 2.5f, 0);   //232_Friend_Apply
            }
            else
            {
                TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", true, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
                // Failure plays the common fail sound and records the result with state NONE,
                // passing the target name converted by TKMarshal.NEWString.
                User.Instance.FriendManager.SetRequestResult(packetData.iResult, eFRIEND_STATE.eFRIEND_STATE_NONE, TKMarshal.NEWString(packetData.Info.Name));
            }
            // Sits outside the branch, so the target leaves the recommended list whether the
            // request succeeded or failed.
            User.Instance.FriendManager.RemoveRecommandInfo(TKMarshal.NEWString(packetData.Info.Name));
            // Passes true for this packet ID after either outcome, so a failed request ends the
            // same way as a successful one.
            NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_FRIEND_REQUEST_ACK, true);
            return iLocalSize;

        }

        public static int GS_FRIEND_ACCEPT_ACK(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;
            GS_FRIEND_ACCEPT_ACK packetData = (GS_FRIEND_ACCEPT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_FRIEND_ACCEPT_ACK));

            if (packetData.iResult == (int)eRESULT.R_OK)
            {
                // An accepted friend already has an entry, so it is switched to FRIEND state by
                // FriendID rather than added again.
                User.Instance.FriendManager.ChangeState(packetData.FriendID, eFRIEND_STATE.eFRIEND_STATE_FRIEND);
                User.Instance.FriendManager.UpdateNewFriendCheckTime();
            }
            else
            {
                UIFriendListItem.FriendItemInfo sInfo = User.Instance.FriendManager.GetFriendInfo(packetData.FriendID);
                // If no local entry matches FriendID, an empty name is used so the failure can
                // still be reported.
                string strFriendName = (sInfo != null) ? TKMarshal.NEWString(sInfo.FriendInfo.Name) : string.Empty;
                // The ACCEPT state tells the result reporter which action failed.
                User.Instance.FriendManager.SetRequestResult(packetData.iResult, eFRIEND_STATE.eFRIEND_STATE_ACCEPT, strFriendName);
            }
            NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_FRIEND_ACCEPT_ACK, true);
            return iLocalSize;
        }

        public static int GS_FRIEND_DELETE_ACK(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;
            GS_FRIEND_DELETE_ACK packetData = (GS_FRIEND_DELETE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_FRIEND_DELETE_ACK));

            if (packetData.iResult == (int)eRESULT.R_OK)
            { //성공
                User.Instance.FriendManager.DeleteFriend(packetData.FriendID);
                User.Instance.FriendManager.UpdateNewFriendCheckTime();
            }
            else
            {
                // Failure is recorded with state DELETE and no name; on success the entry was
                // removed by FriendID above.
                User.Instance.FriendManager.SetRequestResult(packetData.iResult, eFRIEND_STATE.eFRIEND_STATE_DELETE);
            }
            NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_FRIEND_DELETE_ACK, true);
            return iLocalSize;
        }

        public static int GS_FRIEND_RECOMMANDLIST_GET_ACK(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;
            GS_FRIEND_RECOMMANDLIST_GET_ACK packetData = (GS_FRIEND_RECOMMANDLIST_GET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_FRIEND_RECOMMANDLIST_GET_ACK));
            // iSize accumulates the header plus each record, while iLocalSize is reused as the out
            // size of each single record.
            int iSize = iLocalSize;
            // Cleared before any record is read, so the list holds only this response's entries
            // and stays empty when subPacketCnt is 0.
            User.Instance.FriendManager.ClearRecommandList();
            for (short j = 0; j < packetData.subPacketCnt; j++)
            {
                // Each record starts where the previous one ended: with a 20-byte header and
                // 40-byte records, the first is read at iIndex+20, the second at iIndex+60, and
                // 20+40×N is returned.
                cl_GS_FriendInfo packetSubData = (cl_GS_FriendInfo)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iSize, out iLocalSize, typeof(cl_GS_FriendInfo));
                iSize += iLocalSize;
                
                // The short loop counter becomes the slot index, so three records land in slots 0,
                // 1 and 2.
                User.Instance.FriendManager.AddRecommandList(j, packetSubData);

            }
            // Shown once, after every record has been stored.
            User.Instance.FriendManager.ShowRecommandList();
            NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_FRIEND_RECOMMANDLIST_GET_ACK, true);
            return iSize;
        }

        public static int GS_FRIEND_SEND_POINT_ACK(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;
            GS_FRIEND_SEND_POINT_ACK packetData = (GS_FRIEND_SEND_POINT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_FRIEND_SEND_POINT_ACK));
            int iSize = iLocalSize;
            for (int j = 0; j < packetData.subPacketCnt; j++)
            {
                FRIEND_POINT_WORK_INFO packetSubData = (FRIEND_POINT_WORK_INFO)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iSize, out iLocalSize, typeof(FRIEND_POINT_WORK_INFO));
                iSize += iLocalSize;
                // Each record carries its own Result, checked apart from the header's iResult, so
                // one friend's failure does not stop the others from being updated.
                if (packetSubData.Result == (int)eRESULT.R_OK)
                {
                    UIFriendListItem.FriendItemInfo friendInfo = User.Instance.FriendManager.GetFriendInfo(packetSubData.FriendID);
                    if (friendInfo != null)
                    {
                        Debug.LogError(string.Format("GS_FRIEND_SEND_POINT_ACK - {0}", packetSubData.FriendID));
                        // Every successful record gets the same SendTime from the header.
                        friendInfo.FriendInfo.SendPointTime = packetData.SendTime;
                        // The stored info is updated even without a list item; the visible row is
                        // refreshed only when one is attached.
                        if (friendInfo.FriendListItem != null)
                        {
                            friendInfo.FriendListItem.SetInfo();
                        }
                    }
                }
            }
            if (packetData.iResult == (int)eRESULT.R_OK)
            {
                // Must be read before SetFriendshipPoint overwrites it, because the notify shows
                // the gain: stored 100 and packet 130 give @count1@ = 30.
                short friendShipPoint = User.Instance.FriendManager.GetFriendShipPoint();

                string strText = NrTSingleton <TableText>.Instance.GetTextByNotify("230");
                // @count@ is subPacketCnt, which counts every record, including those whose own
                // Result failed.
                strText = strText.Replace("@count@", packetData.subPacketCnt.ToString());
                strText = strText.Replace("@count1@", (packetData.FriendShipPoint - friendShipPoint).ToString());
                UIFormManager.Instance.OpenNotify(strText, 2.5f, 0);
                User.Instance.FriendManager.UpdateFriendPointButton();
                User.Instance.SetFriendshipPoint(packetData.FriendShipPoint);
            }
            else
            {
                // On failure this handler only logs; the per-record updates above have already
                // been applied.
                Debug.LogError(StringBuilder.StringFormat("GS_FRIEND_SEND_POINT_ACK --- {0} ---", ((eRESULT)packetData.iResult).ToString()));
            }
            NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_FRIEND_SEND_POINT_ACK, true);
            return iSize;
        }

        public static int GS_FRIEND_RECEIVE_POINT_ACK(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;
            GS_FRIEND_RECEIVE_POINT_ACK packetData = (GS_FRIEND_RECEIVE_POINT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_FRIEND_RECEIVE_POINT_ACK));
            int iSize = iLocalSize;
            for (int j = 0; j < packetData.subPacketCnt; j++)
            {
                FRIEND_POINT_WORK_INFO packetSubData = (FRIEND_POINT_WORK_INFO)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iSize, out iLocalSize, typeof(FRIEND_POINT_WORK_INFO));
                iSize += iLocalSize;
                if (packetSubData.Result == (int)eRESULT.R_OK)
                {
                    UIFriendListItem.FriendItemInfo friendInfo = User.Instance.FriendManager.GetFriendInfo(packetSubData.FriendID);
                    if (friendInfo != null)
                    {
                        Debug.LogError(string.Format("GS_FRIEND_RECEIVE_POINT_ACK - {0}", packetSubData.FriendID));
                        // Clears ReceivePoint for each friend whose record succeeded, then
                        // refreshes that friend's row if one is attached.
                        friendInfo.FriendInfo.ReceivePoint = false;
                        if (friendInfo.FriendListItem != null)
                        {
                            friendInfo.FriendListItem.SetInfo();
                        }
                    }
                }
            }
            if (packetData.iResult == (int)eRESULT.R_OK)
            {
                string strText = NrTSingleton<TableText>.Instance.GetTextByNotify("231");
                // The amount shown is computed locally as subPacketCnt times the
                // FRIEND_POINT_GET_NUMBER constant (4 records with a constant of 10 show 40),
                // while the stored total comes from the packet's FriendShipPoint.
                int iFriendshipPoint = packetData.subPacketCnt * NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.FRIEND_POINT_GET_NUMBER);
                strText = strText.Replace("@count@", iFriendshipPoint.ToString());
                UIFormManager.Instance.OpenNotify(strText, 2.5f, 0);
                User.Instance.FriendManager.UpdateFriendPointButton();
                User.Instance.SetFriendshipPoint(packetData.FriendShipPoint);
            }
            else
            {
                // Unlike the send handler, a failure here is reported through SetRequestResult
                // with state NONE as well as logged.
                User.Instance.FriendManager.SetRequestResult(packetData.iResult, eFRIEND_STATE.eFRIEND_STATE_NONE);
                Debug.LogError(StringBuilder.StringFormat("GS_FRIEND_RECEIVE_POINT_ACK --- {0} ---", ((eRESULT)packetData.iResult).ToString()));
            }

            NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_FRIEND_RECEIVE_POINT_ACK, true);
            return iSize;
        }


        /// <summary>
        /// A server-pushed list of friend records, with no CheckPacketManager call at the end.
        /// </summary>
        public static int GS_FRIEND_INFO_NFY(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;
            GS_FRIEND_INFO_NFY packetData = (GS_FRIEND_INFO_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_FRIEND_INFO_NFY));
            int iSize = iLocalSize;

            for (int j = 0; j < packetData.subPacketCnt; j++)
            {
                cl_GS_FriendInfo packetSubData = (cl_GS_FriendInfo)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iSize, out iLocalSize, typeof(cl_GS_FriendInfo));
                iSize += iLocalSize;

                // A record in DELETE state removes the friend by FriendID; any other state passes
                // the whole record to AddFriend.
                if (packetSubData.FriendState == (int)eFRIEND_STATE.eFRIEND_STATE_DELETE)
                {
                    User.Instance.FriendManager.DeleteFriend(packetSubData.FriendID);
                }
                else
                {
                    User.Instance.FriendManager.AddFriend(packetSubData);
                }
            }
            return iSize;

        }

        public static int GS_FRIEND_FIND_ACK(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;
            // This packet's result field is Result, not iResult as in the other friend acks.
            GS_FRIEND_FIND_ACK packetData = (GS_FRIEND_FIND_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_FRIEND_FIND_ACK));

            if (packetData.Result == (int)eRESULT.R_OK)
            {
                // On success the single found entry in Info is handed to the find list; on failure
                // only the result is recorded.
                User.Instance.FriendManager.ShowFindList(packetData.Info);
            }
            else
            {
                User.Instance.FriendManager.SetRequestResult(packetData.Result, eFRIEND_STATE.eFRIEND_STATE_NONE);
            }
            NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_FRIEND_FIND_ACK, true);
            return iLocalSize;
        }

        public static int GS_ROULETTE_PLAY_ACK(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;
            GS_ROULETTE_PLAY_ACK packetData = (GS_ROULETTE_PLAY_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_ROULETTE_PLAY_ACK));

            Debug.LogError("GS_ROULETTE_PLAY_ACK = " + (eRESULT)packetData.i32Result +" , " +packetData.clItemData.clItem.i32ItemUnique);

            // Looked up before branching because both the success and failure paths report to the
            // inn form.
            UIIndoorInn uiIndoorInn = UIFormManager.Instance.FindUIForm<UIIndoorInn>("Lobby_InDoor_Inn");

            if (packetData.i32Result == (int)eRESULT.R_OK)
            {
                User.Instance.SetFriendshipPoint(packetData.i16FriendshipPoint_Result);
                // Read before SetItemAddDec changes the stored count, because i64ItemNum is used
                // as the new total: 5 held and a total of 8 give a delta of 3.
                long itemCount = User.Instance.GetItemNum(packetData.clItemData.clItem.i32ItemUnique);
                long itemAmountDelta = packetData.clItemData.clItem.i64ItemNum - itemCount;

                // Friendship points, item count and roulette data are stored before the form is
                // told, so they are kept even when the form is missing.
                User.Instance.SetItemAddDec(packetData.clItemData, false);
                User.Instance.SetRouletteData(packetData.clRouletteData);

                if (uiIndoorInn != null)
                {
                    // The form receives the item, the gained amount and the slot index chosen by
                    // the server.
                    uiIndoorInn.SetRouletteResult(packetData.i32Result, packetData.clItemData, itemAmountDelta, packetData.i16SlotIdx);

                }
                else
                {
                    Debug.LogError("uiIndoorInn == null !!!");
                }
            }
            else
            {
                if (uiIndoorInn != null)
                {
                    // On failure no user data changes and the form is given a delta of 0 and slot
                    // 0.
                    uiIndoorInn.SetRouletteResult(packetData.i32Result, packetData.clItemData, 0, 0);
                }
            }
            return iLocalSize;
        }

        public static int GS_ROULETTE_COUNT_SET_ACK(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;
            GS_ROULETTE_COUNT_SET_ACK packetData = (GS_ROULETTE_COUNT_SET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_ROULETTE_COUNT_SET_ACK));

            Debug.LogError("GS_ROULETTE_COUNT_SET_ACK = " + (eRESULT)packetData.i32Result);

            if (packetData.i32Result == (int)eRESULT.R_OK)
            {
                // Only the roulette data is replaced, and only on success.
                User.Instance.SetRouletteData(packetData.clRouletteData);
            }
            return iLocalSize;
        }

        public static int GS_GM_FRIENDSHIPPOINT_SET_ACK(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;
            GS_GM_FRIENDSHIPPOINT_SET_ACK packetData = (GS_GM_FRIENDSHIPPOINT_SET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_GM_FRIENDSHIPPOINT_SET_ACK));

            Debug.LogError("GS_GM_FRIENDSHIPPOINT_SET_ACK = " + (eRESULT)packetData.i32Result);

            if (packetData.i32Result == (int)eRESULT.R_OK)
            {
                // On success the stored friendship points are set to the value the server returns.
                User.Instance.SetFriendshipPoint(packetData.i16FriendshipPoint_Update);
            }
            return iLocalSize;
        }

        public static int GS_BATTLE_SYNCHRO_HP_NFY(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;
            GS_BATTLE_SYNCHRO_HP_NFY packetData = (GS_BATTLE_SYNCHRO_HP_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_BATTLE_SYNCHRO_HP_NFY));

            // Targets the actor by its i64CharUnique; if no actor matches, the update is dropped.
            Actor actor = ActorManager.Instance.GetActor(packetData.i64CharUnique);
            if (actor != null)
            {
                // The new HP is applied with the ATTACK hit type.
                actor.PlayData.SetHP(packetData.fHP, HitType.ATTACK);
            }

            return iLocalSize;
        }

        public static int GS_GAME_GSTAR_USER_INIT_ACK(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;

            // Deserialized only so its size can be returned; no field is used.
            GS_GAME_GSTAR_USER_INIT_ACK packetData = (GS_GAME_GSTAR_USER_INIT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_GAME_GSTAR_USER_INIT_ACK));

            return iLocalSize;
        }

        public static int GS_MAIL_GETLIST_ACK(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;
            GS_MAIL_GETLIST_ACK packetData = (GS_MAIL_GETLIST_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_MAIL_GETLIST_ACK));

            int iSize = iLocalSize;

            // An empty page ends the update without touching the stored list or the refresh delay.
            if (packetData.subPacketCnt > 0)
            {
                // StartIndex 0 marks the first page, so stored mail of this type is cleared before
                // the new records are added.
                if (packetData.StartIndex == 0)
                {
                    User.Instance.MailManager.RemoveMailInfo_All((eMailType)packetData.MailType);
                }

                //버퍼에 들어차 있는 리스트가 처음부터 꽉들어차 있지않다. 
                //지우고 StartIndex를 시작으로 추가.
                int startIndex = (packetData.StartIndex + packetData.subMaxCnt) - (packetData.subPacketCnt + packetData.ResiduumPacketCnt);
                // Records fill slots from startIndex up to endIndex: with StartIndex 0, subMaxCnt
                // 20, 15 records and ResiduumPacketCnt 0, startIndex is 5 and endIndex is 20; with
                // ResiduumPacketCnt 5 the range becomes 0 to 15.
                int endIndex = startIndex + packetData.subPacketCnt;


                for (int i = startIndex; i < endIndex; i++)
                {
                    // Records are read one after another from the buffer, while the slot passed to
                    // AddMailInfo follows i.
                    clMailInfo packetSubData = (clMailInfo)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iSize, out iLocalSize, typeof(clMailInfo));
                    User.Instance.MailManager.AddMailInfo(packetSubData, i);
                    iSize += iLocalSize;
                }

                Debug.LogError(string.Format("GS_MAIL_GETLIST_ACK - {0}", packetData.MailType.ToString()));

                //현재 리스트의 인덱스와 패킷의 값이 같다는것은 마지막.
                if (packetData.StartIndex + packetData.subPacketCnt == packetData.NowListCount)
                {
                    // The last page is found when StartIndex plus subPacketCnt equals NowListCount
                    // (20 + 7 == 27). Only then does the state become FinishUpdate and this type's
                    // refresh delay reset to 600; earlier pages leave the state as it was.
                    Debug.LogError("GS_MAIL_GETLIST_ACK - Finish!!!!!!!");
                    User.Instance.MailManager.UpdateMailState = CMailManager.eUpdateMailState.FinishUpdate;
                    User.Instance.MailManager.ResetUpdateDelay((eMailType)packetData.MailType, 600.0f);
                }
            }
            else
            {
                User.Instance.MailManager.UpdateMailState = CMailManager.eUpdateMailState.FinishUpdate;
            }
            NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_MAIL_GETLIST_ACK, true);
            return iSize;
        }

        public static int GS_MAIL_SEND_ACK(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;
            GS_MAIL_SEND_ACK packetData = (GS_MAIL_SEND_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_MAIL_SEND_ACK));

            UIMailInfo uiMailInfo = UIFormManager.Instance.FindUIForm<UIMailInfo>("Lobby_Community_MailInfo");
            // The result goes to the mail-info form only when it exists and is visible.
            if (uiMailInfo != null && uiMailInfo.Visible == true)
            {
                uiMailInfo.SendMailResult((eRESULT)packetData.result);
            }
            if (packetData.result != (int)eRESULT.R_OK) // 메일 전송이 실패했을때
            {
                // The fail sound plays for any non-OK result, whether or not the form is shown.
                TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }

            NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_MAIL_SEND_ACK, true);
            return iLocalSize;
        }

        public static int GS_MAIL_READ_ACK(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;
            GS_MAIL_READ_ACK packetData = (GS_MAIL_READ_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_MAIL_READ_ACK));

            if (packetData.result == (int)eRESULT.R_OK)
            {
                // On success the mail is marked read with the value 1; on failure nothing changes.
                User.Instance.MailManager.SetMailRead(packetData.MailID, 1);
            }

            NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_MAIL_READ_ACK, true);
            return iLocalSize;
        }

        public static int GS_MAIL_DELETE_ACK(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;
            GS_MAIL_DELETE_ACK packetData = (GS_MAIL_DELETE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_MAIL_DELETE_ACK));

            UIMail sceneMail = UIFormManager.Instance.GetUIForm<UIMail>("Lobby_Community_Mail");
            // When the mail form exists, the mail is removed from it and the mail-info form is
            // closed.
            if (sceneMail != null)
            {
                sceneMail.RemoveMail((eMailType)packetData.MailType, packetData.MailID,true);
                UIFormManager.Instance.CloseUIForm<UIMailInfo>("Lobby_Community_MailInfo");
            }

            // Removed from MailManager whether or not the mail form exists; no result field is
            // read in this handler.
            User.Instance.MailManager.RemoveMailInfo((eMailType)packetData.MailType, packetData.MailID);

            NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_MAIL_DELETE_ACK, true);
            return iLocalSize;
        }


        public static int GS_RAID_USER_SUB_DATA_NFY(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;
            GS_RAID_USER_SUB_DATA_NFY packetData = (GS_RAID_USER_SUB_DATA_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_RAID_USER_SUB_DATA_NFY));

            // Only positive type values are applied; a type of 0 or less is ignored.
            if (packetData.i16UserSubDataType > 0)
            {
                User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)packetData.i16UserSubDataType, packetData.i64UserSubDataValue);
            }

            return iLocalSize;
        }

        public static int GS_MAIL_DELETE_ALL_ACK(byte[] btBuffer, int iIndex)
        {
            int iLocalSize = 0;
            GS_MAIL_DELETE_ALL_ACK packetData = (GS_MAIL_DELETE_ALL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLocalSize, typeof(PROTOCOL.GAME.GS_MAIL_DELETE_ALL_ACK));

            if (packetData.Result == (int)eRESULT.R_OK)
            {
                // On success the stored mail of the packet's MailType is cleared; on failure
                // nothing changes.
                User.Instance.MailManager.RemoveMailInfo_All((eMailType)packetData.MailType);

                UIMail sceneMail = UIFormManager.Instance.GetUIForm<UIMail>("Lobby_Community_Mail");
                if (sceneMail != null)
                {
                    // The open form clears its REC_MAIL list and closes the mail-info form.
                    sceneMail.RemoveMail_All(eMailType.REC_MAIL);
                    UIFormManager.Instance.CloseUIForm<UIMailInfo>("Lobby_Community_MailInfo");
                }
            }

            NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_MAIL_DELETE_ALL_ACK, true);
            return iLocalSize;
        }
    }
}
