/*
 * Applies server responses for the secret store, daily raid counts, raid start votes, the
 * depravity temple, achievement events and privacy consent to client state and open UI. Each
 * handler deserializes a header struct at the given buffer offset, then reads that header's
 * sub-packets back to back, each starting where the previous one ended. It returns the number of
 * bytes it consumed so the caller can move to the next packet. Handlers update the shared User
 * singleton first and only then refresh any open forms found through UIFormManager, so the forms
 * redraw from the new data.
 */
using UnityEngine;
using Teldetec.Memory;
using PROTOCOL;
using PROTOCOL.GAME;
using Teldetec.Framework;
using Teldetec.Framework.Stage;
using Teldetec.COMMON;
using System;
using System.Collections.Generic;
using PROTOCOL.GAME.ID;
using foundation;

namespace PROTOCOL
{
    //! Network Receive 로비
    internal partial class NrReceiveGame : BaseReceive
    {
        //! 비밀상점 구매 응답
        public static int GS_USER_SECRETSTORE_ITEM_BUY_ACK(byte[] btBuffer, int iIndex)
        {
            // Receives the byte length of each struct read by DeserializePacket and is overwritten
            // on every call.
            int iPacketSize = 0;
            PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEM_BUY_ACK kPacket = (PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEM_BUY_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEM_BUY_ACK));
            // iAddIndex holds the running byte count from iIndex; it starts at the header size and
            // grows by each sub-packet's size.
            int iAddIndex = iPacketSize;
            
            // The item sub-packets are read before the result is checked, so the returned length
            // covers them whatever the result. With subPacketCnt of 0 the array is empty and no
            // reward is listed.
            cl_ITEM_DATA[] pkItem = new cl_ITEM_DATA[kPacket.subPacketCnt];
            for (int i = 0; i < kPacket.subPacketCnt; ++i)
            {
                // Each item starts right after the previous one. With a 40-byte header and two
                // 30-byte items, reads happen at iIndex+40 and iIndex+70, and 100 is returned.
                pkItem[i] = (cl_ITEM_DATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iAddIndex, out iPacketSize, typeof(cl_ITEM_DATA));
                iAddIndex += iPacketSize;
            }

            // Success marks the slot as bought, applies the cost and the items, and then shows
            // either a mail notice or the reward view. Every failure code only shows a notice.
            if (kPacket.i32Result == (int)eRESULT.R_OK)
            {
                //보조 UI 닫기 
                UIFormManager.Instance.CloseUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL");
                // Closes the smithy detail and item detail popups before the reward view opens.
                UIFormManager.Instance.CloseUIForm<UIItemDetailViewManager>("Popup_ItemDetailView");

                //아이템 
                List<ITEM> pkRewardItemList = new List<ITEM>();
                // The purchased entry is found by the list index the server echoes back, and its
                // flag is changed in place.
                USER_SECRET_STORE_ITEM pkSecretData = User.Instance.m_SecretStorManager.GetSecretStoreDataByIndex(kPacket.ListIndex);
                // Setting the flag on the stored entry is what makes SetItemList further down draw
                // this slot as bought.
                pkSecretData.byIsBuy = 1; //구매 표시 

                //비용 소모 
                if (kPacket.CostType == (int)eMONEY_TYPE.GOLD)
                {
                    // CurUseItemNum is passed as the new balance for the currency named by
                    // CostType. A cost type other than GOLD or TICKET leaves both balances
                    // unchanged.
                    User.Instance.SetMoney(kPacket.CurUseItemNum);
                }
                else if (kPacket.CostType == (int)eMONEY_TYPE.TICKET)
                {
                    User.Instance.SetHearts(kPacket.CurUseItemNum);
                }

                // Becomes true if any item went to the mailbox, which switches the result display
                // from the reward view to a notice.
                bool bMailItem = false;
                for (int i = 0; i < pkItem.Length; ++i)
                {
                    if (pkItem[i] != null)
                    {
                        // The held count must be read before SetItemAddDec, because that call
                        // overwrites it with the server's total.
                        long iCurNum = User.Instance.ItemInventory.GetItemNumByItemPosTypeItemID(pkItem[i].clItem.i16PosType, pkItem[i].clItem.i64ItemID);
                        // The packet carries the new total, so the gained amount is the
                        // difference. If 3 are held and the packet says 8, the reward view shows
                        // 5.
                        long curAddItemNum = pkItem[i].clItem.i64ItemNum - iCurNum;
                        // Applies the server's item record to the inventory.
                        User.Instance.SetItemAddDec(pkItem[i]);

                        // Any mail type above zero counts as mailed, and one such item is enough
                        // to skip the reward view.
                        if (pkItem[i].i16MailType > 0)
                            bMailItem = true;

                        // A new ITEM is built for display so the quantity can be set to the gained
                        // amount without changing the inventory record.
                        ITEM kItem = new ITEM();
                        kItem.AddItem(pkItem[i].clItem);
                        kItem.i64ItemNum = curAddItemNum;
                        pkRewardItemList.Add(kItem);
                    }
                }

                // Only the mail notice is shown in this case, and the reward list built above is
                // not displayed.
                if (bMailItem == true)
                {
                    UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("205"), 2.5f);
                }
                else 
                {
                    //구매 지급 확인 
					UIItemReward_View pkItemReward = UIFormManager.Instance.GetUIForm<UIItemReward_View>("ItemReward_View", "UI Root (2D)", TsLoadRequest.LoadType.None );
                    // If the reward form cannot be obtained, the items are still applied and only
                    // the popup is skipped.
                    if (pkItemReward != null)
                    {
                        // The form is opened first, then filled, then ShowItemList is called to
                        // display the added entries.
                        pkItemReward.Open();
                        for (int i = 0; i < pkRewardItemList.Count; ++i)
                        {
                            pkItemReward.AddItemList(pkRewardItemList[i]);
                        }
                        pkItemReward.ShowItemList(); 
                    }
                }

                //UI 갱신 
                UISecretStore pkSecretShop = UIFormManager.Instance.FindUIForm<UISecretStore>("Lobby_InDoor_SecretShop");
                // The store list is redrawn only when its form is visible, so a hidden form keeps
                // its old list until it is refreshed elsewhere.
                if (pkSecretShop != null && pkSecretShop.Visible == true)
                {
                    pkSecretShop.SetItemList();
                    pkSecretShop.SetNPCText_BeforeBuy();
                }
            }
            else if (kPacket.i32Result == (int)eRESULT.ERR_SECRET_ITEM_BUYED) 
            {
                // The server reports that this slot was already bought.
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("206"), 2.5f);
            }
            else if (kPacket.i32Result == (int)eRESULT.FAIL_NO_LACK_GOLD)
            {
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("49"), 2.5f);
            }
            else if (kPacket.i32Result == (int)eRESULT.FAIL_NO_LACK_TICKET)
            {
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("361"), 2.5f);
            }
            else 
            {
                // Any other result code falls back to one generic notice.
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("335"), 2.5f);
            }

            // The total includes every item sub-packet, on success and on failure alike.
            return iAddIndex;
        }

        //GS_USER_DAYRAIDCNT_NFY
        public static int GS_USER_DAYRAIDCNT_NFY(byte[] btBuffer, int iIndex)
        {
            // Has no sub-packets, so only the header size is returned.
            int iPacketSize = 0;
            GS_USER_DAYRAIDCNT_NFY kPacket = (GS_USER_DAYRAIDCNT_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_USER_DAYRAIDCNT_NFY));
            // Replaces the daily raid data in the manager with the server's copy before either
            // form reads it.
            User.Instance.m_UserDayRaidManager.SetData(kPacket.RaidData);

            UIEnterBattle_Raid enbattleUI = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
            // The raid entry form shows remaining counts and is refreshed only while it is active.
            if (enbattleUI != null && enbattleUI.isActiveAndEnabled)
            {
                enbattleUI.SetDayRaidUsePointCnt();
            }

            UILobbyChallenge pkChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
            if (pkChallenge != null && pkChallenge.Visible == true)
            {
                // The challenge lobby alarm depends on the raid counts, so it is updated as well.
                pkChallenge.UpdateNotifyAlarm();
            }

            return iPacketSize;
        }

        //GS_DAYRAIDCNT_USEPOINT_BUY_ACK
        public static int GS_DAYRAIDCNT_USEPOINT_BUY_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;
            // Has no sub-packets, so the returned length is the header size.
            GS_DAYRAIDCNT_USEPOINT_BUY_ACK kPacket = (GS_DAYRAIDCNT_USEPOINT_BUY_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_DAYRAIDCNT_USEPOINT_BUY_ACK));

            if (kPacket.iResult == (int)eRESULT.R_OK)
            {
                // The manager's data object is changed field by field instead of being replaced.
                UserDayRaidData kData = User.Instance.m_UserDayRaidManager.GetData();
                kData.DayRaidNum = kPacket.DayRaidNum;
                kData.AddChargeCnt = kPacket.AddChargeCnt;
                // The server sends the hearts balance left after the purchase.
                User.Instance.SetHearts(kPacket.HEARTS_NUM);

                UIEnterBattle_Raid pkUI = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
                if (pkUI != null && pkUI.isActiveAndEnabled)
                {
                    pkUI.SetDayRaidUsePointCnt();
                }
            }
            else 
            {
                // Only the listed codes show a notice; any other failure code returns silently.
                switch ((eRESULT)kPacket.iResult)
                {
                    case eRESULT.FAIL_DAY_RAID_SUP_CNT_MAX: //구매 횟수 초과
                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("377"), 2.5f);
                        break;
                    // This case shares the message below, so both codes show the same notice.
                    case eRESULT.FAIL_DAY_RAID_COUNT_LT_0:
                    case eRESULT.FAIL_DAY_RAID_COUNT_EQ_MAX: //도전횟수에 변화 없음 
                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("375"), 2.5f);
                        break;
                    case eRESULT.FAIL_NO_LACK_HEARTS: //체력부족
                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("270"), 2.5f);
                        break;
                }
            }
            return iPacketSize;
        }

        //GS_RAID_START_VOTE_ACK
        public static int GS_RAID_START_VOTE_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;
            // The vote entries follow the header, but they are only read on success.
            GS_RAID_START_VOTE_ACK kPacket = (GS_RAID_START_VOTE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_RAID_START_VOTE_ACK));
            // On the failure paths no entries are read, so the returned length is the header size
            // alone.
            int iAddIndex = iPacketSize;

            switch ((eRESULT)kPacket.result)
            {
                case eRESULT.R_OK:
                    {
                        // OpenUIForm is used rather than FindUIForm so the vote window appears
                        // even if it was closed.
                        UIRaid_Battle_Start_Vote kUI = UIFormManager.Instance.OpenUIForm<UIRaid_Battle_Start_Vote>("Battle_Raid_StartNow", TsLoadRequest.LoadType.None);
                        // Clears earlier vote rows before the new list is added.
                        kUI.ResetVoteData();

                        for (int i = 0; i < kPacket.subPacketCnt; i++)
                        {
                            // Each vote entry is read at the running offset and passed to the
                            // form.
                            User_Raid_Vote voteInfo = (User_Raid_Vote)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iAddIndex, out iPacketSize, typeof(User_Raid_Vote));
                            iAddIndex += iPacketSize;
                            User_Raid_Vote pkVoteUser = Core.Memory.ObjectPools.Acquire<User_Raid_Vote>();

                            kUI.AddVoteList(voteInfo);
                        }
                        // User names are set only after every vote row has been added.
                        kUI.SettingUserNames(kPacket.userID);

                        //유저가 1명이면, 여기서 창을 닫아줍니다.
                        if (kPacket.subPacketCnt <= 1)
                        {
                            // With zero or one entries there is no one else to vote, so the window
                            // is closed right after filling it.
                            UIFormManager.Instance.CloseUIForm<UIRaid_Battle_Start_Vote>("Battle_Raid_StartNow");
                        }
                    }
                    break;
                // The full-room and member-left codes both close the vote window, the same as the
                // default case.
                case eRESULT.FAIL_RAID_VOTE_ROOM_ALREADY_FULL:
                case eRESULT.FAIL_RAID_VOTE_ROOM_MEMBER_LEAVE_3:
                    {
                        UIFormManager.Instance.CloseUIForm<UIRaid_Battle_Start_Vote>("Battle_Raid_StartNow");
                    }
                    break;
                default:
                    {
                        UIFormManager.Instance.CloseUIForm<UIRaid_Battle_Start_Vote>("Battle_Raid_StartNow");
                    }
                    break;
            }
            return iAddIndex;
        }

        //GS_RAID_VOTE_RESULT_ACK
        public static int GS_RAID_VOTE_RESULT_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;
            GS_RAID_VOTE_RESULT_ACK kPacket = (GS_RAID_VOTE_RESULT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_RAID_VOTE_RESULT_ACK));
            // GetUIForm may return null; every later use checks kUI, and the entries are read
            // either way so the byte count stays right.
            UIRaid_Battle_Start_Vote kUI = UIFormManager.Instance.GetUIForm<UIRaid_Battle_Start_Vote>("Battle_Raid_StartNow", "UI Root (2D)", TsLoadRequest.LoadType.None);
            int iAddIndex = iPacketSize;

            if (kUI != null)
            {
                // Passes false to ResetVoteData here, while the start-vote handler calls it
                // without an argument.
                kUI.ResetVoteData(false);
            }

            // The vote entries are read even without a form, because the caller needs the full
            // length returned.
            for (int i = 0; i < kPacket.subPacketCnt; i++)
            {
                User_Raid_Vote voteInfo = (User_Raid_Vote)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iAddIndex, out iPacketSize, typeof(User_Raid_Vote));
                iAddIndex += iPacketSize;

                if (kUI != null)
                {
                    kUI.AddVoteList(voteInfo);
                }
            }

            //잠시 후 창을 지워준다.
            if (kUI != null)
            {
                // Shows the vote outcome on the form once all entries have been added.
                kUI.SettingResults();
            }

            // Only a member-count mismatch takes extra action; any other result leaves the form
            // showing its results.
            switch ((eRESULT)kPacket.result)
            {
                // The room did not have its full member count, so the vote window is closed and
                // the matching form is told to reset its ready time.
                case eRESULT.FAIL_RAID_ROOM_MEMBER_CNT_NOT_EQ_MAX:
                    {
                        UIFormManager.Instance.CloseUIForm<UIRaid_Battle_Start_Vote>("Battle_Raid_StartNow");

                        UIRaid_Matching kMatching = UIFormManager.Instance.GetUIForm<UIRaid_Matching>("Battle_Raid_Matching", "UI Root (2D)", TsLoadRequest.LoadType.None);
                        if (kMatching != null)
                        {
                            kMatching.SetVoteReadyTime();
                        }
                    }
                    break;
            }
            return iAddIndex;
        }

        //! 타락의 사원
        public static int GS_DEPRAVITYTEMPLE_DATA_GET_NFY(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;
            // The header is passed on whole to the manager together with the list read below.
            GS_DEPRAVITYTEMPLE_DATA_GET_NFY kPacket = (GS_DEPRAVITYTEMPLE_DATA_GET_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_DEPRAVITYTEMPLE_DATA_GET_NFY));
            int iAddIndex = iPacketSize;

            List<NEW_DEPRAVITY_TEMPLE_USEITEM> useItemList = new List<NEW_DEPRAVITY_TEMPLE_USEITEM>();

            for (int i = 0; i < kPacket.subPacketCnt; i++)
            {
                // Each used-item record follows the previous one and is collected in order.
                NEW_DEPRAVITY_TEMPLE_USEITEM useItemInfo = (NEW_DEPRAVITY_TEMPLE_USEITEM)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iAddIndex, out iPacketSize, typeof(NEW_DEPRAVITY_TEMPLE_USEITEM));
                iAddIndex += iPacketSize;
                useItemList.Add(useItemInfo);
            }

            // Manager state is set before the form reloads, so the reload reads the new data.
            User.Instance.m_NewDepravityTempleManager.UserDataSet(kPacket, useItemList);

					// The temple form is refreshed only while it is active.
					UIDepravityTemple pkUI = UIFormManager.Instance.FindUIForm<UIDepravityTemple>("Depravity_Temple");
            if (pkUI != null && pkUI.isActiveAndEnabled == true)
            {
                pkUI.ReloadDepravityTempleInfo();
            }

            return iAddIndex;
        }

        //! 타락의 사원 초월
        public static int GS_DEPRAVITY_TEMPLE_BONUS_STAGE_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;

            // Reward items follow the header and are read before the result is checked.
            GS_DEPRAVITY_TEMPLE_BONUS_STAGE_ACK kPacket = (GS_DEPRAVITY_TEMPLE_BONUS_STAGE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_DEPRAVITY_TEMPLE_BONUS_STAGE_ACK));

            // The form is looked up once and used on both the success and failure branches.
            UIDepravityTemple pkUI = UIFormManager.Instance.FindUIForm<UIDepravityTemple>("Depravity_Temple");

            int iAddIndex = iPacketSize;

            //클리어 보상
            cl_ITEM_DATA[] pkRewardItemList = new cl_ITEM_DATA[kPacket.subPacketCnt];

            for (int i = 0; i < kPacket.subPacketCnt; ++i)
            {
                // Reads each reward item at the running offset.
                pkRewardItemList[i] = (cl_ITEM_DATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iAddIndex, out iPacketSize, typeof(cl_ITEM_DATA));
                iAddIndex += iPacketSize;
            }
            List<ITEM> rewardItemList = new List<ITEM>();

            // Success is tested against the literal 0, not eRESULT.R_OK as in the other handlers.
            if (kPacket.result == 0)
            {
                // The bonus record is looked up by an index built from the area and stage in the
                // packet.
                NEW_DEPRAVITY_TEMPLE_BONUSSTAGE pkBonus = User.Instance.m_NewDepravityTempleManager.GET_NEW_DEPRAVITY_TEMPLE_BONUSSTAGE(COMMON_Type.GET_DT_BONUSS_AREA_STAGE_INDEX(kPacket.Area, kPacket.Stage));
                if (pkBonus != null)
                {
                    // The area and stage are written only when both are still zero, so a record
                    // that already has a position is not overwritten.
                    if (pkBonus.Area == 0 && pkBonus.Stage == 0)
                    {
                        pkBonus.Area = kPacket.Area;
                        pkBonus.Stage = kPacket.Stage;
                    }
                }


                //클리어보상 add
                bool bMailItem = false;
                for (int i = 0; i < pkRewardItemList.Length; ++i)
                {
                    if (pkRewardItemList[i] != null)
                    {
                        // The held count comes from GetItemNum by unique ID, while the secret
                        // store handler reads it by position type and item ID.
                        long iCurNum = User.Instance.GetItemNum(pkRewardItemList[i].clItem.i32ItemUnique);
                        // Gained amount equals the new total minus the earlier count. A total of
                        // 12 with 10 held shows 2.
                        long iAddItemNum = pkRewardItemList[i].clItem.i64ItemNum - iCurNum;
                        // Must run after the count above is read, because it replaces the held
                        // quantity.
                        User.Instance.SetItemAddDec(pkRewardItemList[i]);

                        if (pkRewardItemList[i].i16MailType > 0)
                            bMailItem = true;

                        ITEM kItem = new ITEM();
                        kItem.AddItem(pkRewardItemList[i].clItem);
                        kItem.i64ItemNum = iAddItemNum;
                        rewardItemList.Add(kItem);
                    }
                }

                // A single mailed item is enough to replace the reward popup with a notice.
                if (bMailItem == true)
                {
                    UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("205"), 2.5f);
                }
                else
                {
					UIItemReward_View pkItemReward = UIFormManager.Instance.GetUIForm<UIItemReward_View>("ItemReward_View", "UI Root (2D)", TsLoadRequest.LoadType.None );
                    if (pkItemReward != null)
                    {
                        pkItemReward.Open();
                        for (int i = 0; i < rewardItemList.Count; ++i)
                        {
                            pkItemReward.AddItemList(rewardItemList[i]);
                        }
                        pkItemReward.ShowItemList();
                    }
                }

                //UI
                if (pkUI != null && pkUI.isActiveAndEnabled == true)
                {
                    // Success reloads the current temple info, while failure reloads the full
                    // temple info.
                    pkUI.ReloadCurrentDepravityTempleInfo();
                }
            }
            else
            {
                //UI
                if (pkUI != null && pkUI.isActiveAndEnabled == true)
                {
                    // Failure only reloads the temple form, and no notice is shown.
                    pkUI.ReloadDepravityTempleInfo();
                }
            }

            return iAddIndex;
        }

        //! 타락의 사원 시간제 보상 정보 
        public static int GS_DEPRAVITY_TEMPLE_BATTLE_END_REWARD_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;
            // Rewards in this packet arrive as mail records, not as inventory items.
            GS_DEPRAVITY_TEMPLE_BATTLE_END_REWARD_ACK kPacket = (GS_DEPRAVITY_TEMPLE_BATTLE_END_REWARD_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_DEPRAVITY_TEMPLE_BATTLE_END_REWARD_ACK));
            int iAddIndex = iPacketSize;

            List<clMailInfo> rewardItemList = new List<clMailInfo>();

            for (int i = 0; i < kPacket.subPacketCnt; i++)
            {
                // Each mail record is read even if the result is a failure, so the returned length
                // stays correct.
                clMailInfo item = (clMailInfo)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iAddIndex, out iPacketSize, typeof(clMailInfo));
                iAddIndex += iPacketSize;
                rewardItemList.Add(item);
            }

            if (kPacket.result == (int)eRESULT.R_OK)
            {
                // Sets the day reward check to 1.
                User.Instance.m_NewDepravityTempleManager.SetDayRewardCheck(1);
                UIFormManager.Instance.OpenNotify(TableText.Instance.GetText("165"), 2.5f);

                for (int i = 0; i < rewardItemList.Count; i++)
                {
                    clMailInfo mail = rewardItemList[i];
                    User.Instance.MailManager.AddMailInfo(mail);
                    // Raises the new-mail flag for each received mail's type, so several mails of
                    // the same type set the same flag again.
                    User.Instance.MailManager.SetNewMailNotify((eMailType)mail.BaseData.MailType, true);
                }
            }
            else if (kPacket.result == (int)eRESULT.FAIL_NEW_DEPRAVITY_TEMPLE_NOT_CLEAR_AT_THURSDAY)
            {
                // Failure code for a temple not cleared on Thursday; any other failure shows no
                // notice.
                UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("208"), 2.5f);
            }


            // The form reloads on every result, not only on success.
            UIDepravityTemple pkUI = UIFormManager.Instance.FindUIForm<UIDepravityTemple>("Depravity_Temple");
            if (pkUI != null && pkUI.isActiveAndEnabled == true)
            {
                pkUI.ReloadDepravityTempleInfo();
            }

            return iAddIndex;
        }

        //! 타락의 사원 재도전
        public static int GS_DEPRAVITY_TEMPLE_RESTART_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;
            GS_DEPRAVITY_TEMPLE_RESTART_ACK kPacket = (GS_DEPRAVITY_TEMPLE_RESTART_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_DEPRAVITY_TEMPLE_RESTART_ACK));

            if (kPacket.result == (int)eRESULT.R_OK)
            {
                // The restart cost comes back as the new hearts balance, which is set before the
                // restart data.
                User.Instance.SetHearts(kPacket.Heart);
                User.Instance.m_NewDepravityTempleManager.DepravityTemple_ReStartSet(kPacket);
            }
            else if (kPacket.result == (int)eRESULT.FAIL_NEW_DEPRAVITY_TEMPLE_NOT_OPEN_DAY)
            {
                // Only the not-open-day failure shows a notice; the form is still reloaded below.
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("390"), 2.5f);
            }


            UIDepravityTemple pkUI = UIFormManager.Instance.FindUIForm<UIDepravityTemple>("Depravity_Temple");
            if (pkUI != null && pkUI.isActiveAndEnabled == true)
            {
                pkUI.ReloadDepravityTempleInfo();
            }

            return iPacketSize;
        }

        /// <summary>
        /// Stores the friend hero chosen for the temple and refreshes both forms that show the
        /// selection, or shows a timing notice or reloads the temple form on failure.
        /// </summary>
        public static int GS_DEPRAVITY_TEMPLE_FRIEND_HERO_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;
            GS_DEPRAVITY_TEMPLE_FRIEND_HERO_ACK kPacket = (GS_DEPRAVITY_TEMPLE_FRIEND_HERO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_DEPRAVITY_TEMPLE_FRIEND_HERO_ACK));

            if (kPacket.result == (int)eRESULT.R_OK)
            {
                // The manager copies the selection from the packet before the forms read it.
                User.Instance.m_NewDepravityTempleManager.DepravityTemple_SelectFriendSet(kPacket);


                UIBattleTeamEdit2 teamEdit = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
                if (teamEdit != null && teamEdit.isActiveAndEnabled == true)
                {
                    // Both the team edit form and the temple popup show the selected friend, so
                    // each one that is active is updated.
                    teamEdit.SetSelectFriend();
                }

                UIDepravityTemplePopup templePopup = UIFormManager.Instance.FindUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");
                if (templePopup != null && templePopup.isActiveAndEnabled == true)
                {
                    templePopup.SetSelectFriend();
                }

            }
            else if (kPacket.result == (int)eRESULT.FAIL_NEW_DEPRAVITY_TEMPLE_CHECK_TIME)
            {
                // A time-check failure shows a notice and leaves the temple form as it is.
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("392"), 2.5f);
            }
            else 
            {
                // Any other failure reloads the temple form.
                UIDepravityTemple pkUI = UIFormManager.Instance.FindUIForm<UIDepravityTemple>("Depravity_Temple");
                if (pkUI != null && pkUI.isActiveAndEnabled == true)
                {
                    pkUI.ReloadDepravityTempleInfo();
                }
            }

            return iPacketSize;
        }

        /// <summary>
        /// Reloads the temple form only when the server reports that the temple time has ended;
        /// every other result is ignored.
        /// </summary>
        public static int GS_DEPRAVITY_TEMPLE_TIME_CHECK_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;
            GS_DEPRAVITY_TEMPLE_TIME_CHECK_ACK kPacket = (GS_DEPRAVITY_TEMPLE_TIME_CHECK_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_DEPRAVITY_TEMPLE_TIME_CHECK_ACK));

            if (kPacket.result == (int)eRESULT.FAIL_NEW_DEPRAVITY_TEMPLE_TIME_END)
            {
                UIDepravityTemple pkUI = UIFormManager.Instance.FindUIForm<UIDepravityTemple>("Depravity_Temple");
                if (pkUI != null && pkUI.isActiveAndEnabled == true)
                {
                    pkUI.ReloadDepravityTempleInfo();
                }
            }

            return iPacketSize;
        }

        //퀘스트 이벤트
        public static int GS_ACHIEVEMENT_EVENT_INFO_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;
            GS_ACHIEVEMENT_EVENT_INFO_ACK kPacket = (GS_ACHIEVEMENT_EVENT_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_ACHIEVEMENT_EVENT_INFO_ACK));
            if (kPacket.Result == (int)eRESULT.R_OK)
            {
                // The event info is stored before the achievement form shows it.
                User.Instance.AchievementManager.SetAchievementEventInfo(kPacket);

                UILobbyContent_Achievement pkUI = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                // The form is refreshed if found, whether or not it is visible.
                if (pkUI != null)
                {
                    pkUI.ShowAchievement_Event();
                }
            }

            // Resets the enable flag for this packet ID in CheckPacketManager on every path,
            // including failure.
            NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_ACHIEVEMENT_EVENT_INFO_ACK, true);

            return iPacketSize;
        }

        //퀘스트 이벤트 보상
        public static int GS_COMPLETE_ACHIEVEMENT_EVENT_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;
            GS_COMPLETE_ACHIEVEMENT_EVENT_ACK kPacket = (GS_COMPLETE_ACHIEVEMENT_EVENT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(GS_COMPLETE_ACHIEVEMENT_EVENT_ACK));
            if (kPacket.i32Result == (int)eRESULT.R_OK)
            {
                User.Instance.AchievementManager.SetAchievementEventData_FinalReward(kPacket.Event_Info);

                // The table row for the event's achievement index decides which reward display is
                // used; it may be null.
                NrTableAchieve_Event_Info table = NrTSingleton<TableAchieve_Event_Info>.Instance.GetInfo(kPacket.Event_Info.AchievementIndex);

                if (TsPlatform.IsEditor == true && table != null)
                {
                    // Logs the reward unique and count only in the editor.
                    Debug.Log("GS_COMPLETE_ACHIEVEMENT_EVENT_ACK RewardItem  : " + table.CompleteRewardUnique + " ItemNum:" + table.CompleteRewardNum);
                }

                UIItemReward_View itemReward = null;
                // Stays -1 until an item is applied. If several succeed, it keeps the last slot.
                int successItemReward_Index = -1;
                ITEM[] addItemInfo = null;
                bool isMail = false;

                // With no table row, pkItemInfo is null, and no items are applied or shown.
                ITEM_INFO pkItemInfo = (table != null) ? NrTSingleton<ItemManager>.Instance.GetItemInfo(table.CompleteRewardUnique) : null;
                // Reward items are applied only when the reward is not a random box. For a random
                // box the items are left unapplied and the hero reveal below is used.
                if (pkItemInfo != null && pkItemInfo.IsItemAtb((long)eITEM_ATB.IA_RANDOM_BOX) == false)
                {
                    itemReward = UIFormManager.Instance.OpenUIForm<UIItemReward_View>("ItemReward_View", TsLoadRequest.LoadType.None);
                    // _RewardItem is read as a fixed block of 20 slots; addItemInfo mirrors those
                    // slots by index.
                    addItemInfo = new ITEM[20];

                    for (int i = 0; i < 20; ++i)
                    {
                        int itemUnique = kPacket._RewardItem[i].clItem.i32ItemUnique;
                        // Slots with a unique of zero or less are empty and skipped.
                        if (itemUnique <= 0)
                            continue;

                        // The count is taken before SetItemAddDec, which replaces it.
                        long curNum = User.Instance.GetItemNumByUnique(itemUnique);
                        // Only items that SetItemAddDec accepts are counted and listed.
                        if (User.Instance.SetItemAddDec(kPacket._RewardItem[i]) == true)
                        {
                            successItemReward_Index = i;
                            addItemInfo[i] = kPacket._RewardItem[i].clItem;
                            if (kPacket._RewardItem[i].i16MailType > 0)
                            {
                                isMail = true;
                            }

                            ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(itemUnique);
                            if (itemInfo != null)
                            {
                                ITEM item = new ITEM();
                                item.AddItem(kPacket._RewardItem[i].clItem);
                                eITEM_POSTYPE itemPosType = Define_Item.GetItemPosTypeByItemType(itemInfo.eItemType);
                                // Costume and equipment items keep their full quantity for
                                // display, while stackable types show only the gain. With 4 held
                                // and a new total of 9, the popup shows 5.
                                if (itemPosType != eITEM_POSTYPE.INVEN_COSTUME && itemPosType != eITEM_POSTYPE.INVEN_EQUIPMENT)
                                {
                                    item.i64ItemNum = item.i64ItemNum - curNum;
                                }
                                // The mail type is passed with the item, so the form can tell
                                // mailed entries apart.
                                itemReward.AddItemList(item, kPacket._RewardItem[i].i16MailType);
                            }
                        }
                    }
                }

                // A Kind above zero means the packet carries a hero.
                if (kPacket._HeroInfo.Kind > 0)
                {
                    clHeroInfo pkHeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(kPacket._HeroInfo.i64HeroID);
                    // A hero not yet owned is added together with its constellation data.
                    if (pkHeroInfo == null)
                    {
                        User.Instance.HerosInvetory.SetHero(kPacket._HeroInfo);
                        User.Instance.HerosInvetory.SetHeroConstellation(kPacket._HeroConstellation);
                    }
                    else
                    {
                        // For a hero already owned, only the potential value is updated.
                        pkHeroInfo.i32Potential = kPacket._HeroInfo.i32Potential;
                    }
                }

                //업적 리스트 리페쉬 와 보상 팝업
                if (table != null)
                {
                    if (pkItemInfo != null)
                    {
                        // Single-item reward: when exactly one item was applied and it is the only
                        // entry in the popup, a pack reveal is shown instead of the list.
                        if (pkItemInfo.IsItemAtb((long)eITEM_ATB.IA_NONE_TAB_TITLE) == true) //단일 아이템 보상 
                        {
                            // successItemReward_Index is set only inside the block that opened
                            // itemReward, so GetItemCount is reached only after the form was
                            // opened there.
                            if (successItemReward_Index >= 0 && itemReward.GetItemCount() == 1)
                            {
                                UIFormManager.Instance.CloseUIForm<UIItemReward_View>("ItemReward_View");
                                if (isMail == true)
                                {
                                    // A mailed single item gets a short notice instead of the
                                    // reveal.
                                    UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("227"), 1.5f);
                                }
                                else
                                {
                                    // The reveal uses the item saved at the last successful slot.
                                    User.Instance.ShowPackItemRandom(pkItemInfo, addItemInfo[successItemReward_Index], isMail, true);
                                }
                            }
                            else
                            {
                                if (itemReward != null)
                                {
                                    // Shows the collected list when the single-item condition is
                                    // not met.
                                    itemReward.ShowItemList();
                                }
                            }
                        }
                        else if (pkItemInfo.IsItemAtb((long)eITEM_ATB.IA_RANDOM_BOX) == true) //상자 오픈 보상
                        {
                            // Closes any open reward view before the hero reveal.
                            UIFormManager.Instance.CloseUIForm<UIItemReward_View>("ItemReward_View");

                            // The random box reveal is driven by _HeroGetShowData, not by the item
                            // slots.
                            User.Instance.ShowPackHeroRandom(1, null, kPacket._HeroGetShowData);
                        }
                    }
                }
            }
            else
            {
                string message = string.Empty;
                switch ((eRESULT)kPacket.i32Result)
                {
                    case eRESULT.FAIL_NO_LACK_TICKET:
                        message = NrTSingleton<TableText>.Instance.GetTextByNotify("211");
                        break;
                    case eRESULT.FAIL_USER_ENOUGH_BAG_SPACE:
                        message = NrTSingleton<TableText>.Instance.GetTextByNotify("64");
                        break;
                    case eRESULT.FAIL_USER_CAN_NOT_ADD_ITEM:
                        message = NrTSingleton<TableText>.Instance.GetTextByNotify("63");
                        break;
                    case eRESULT.FAIL_ACHIEVEMENT_EVENT_REWARD_FULL:
                        // This code sets a fixed literal instead of a table text lookup.
                        message = "FAIL_ACHIEVEMENT_EMPTY";
                        break;
                    case eRESULT.FAIL_RESTRICTED_DIGITAL_DISTRIBUTION_COUNTRY:
                        // This code opens a message box directly and leaves message empty, so no
                        // second notice follows.
                        UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("934"), NrTSingleton<TableText>.Instance.GetTextByInterface("96"));
                        break;
                }

                // Codes not listed above leave message empty, so nothing is shown.
                if (message != string.Empty)
                {
                    UINoticeMessageManager.Instance.SetNotify(message);
                }
            }

            // Resets the enable flag for this packet ID after success and failure alike, as the
            // event info handler does.
            NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_COMPLETE_ACHIEVEMENT_EVENT_ACK, true);

            return iPacketSize;
        }

        //! 유저 개인정보 수집 및 이용 동의 요청 응답 
        public static int GS_USER_CONSENT_SET_ACK(byte[] btBuffer, int iIndex)
        {
            int iPacketSize = 0;
            PROTOCOL.GAME.GS_USER_CONSENT_SET_ACK kPacket = (PROTOCOL.GAME.GS_USER_CONSENT_SET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketSize, typeof(PROTOCOL.GAME.GS_USER_CONSENT_SET_ACK));
            if (kPacket.result == (int)eRESULT.R_OK)
            {
                // The consent value is stored only on success; a failure changes nothing and shows
                // no notice.
                User.Instance.byconsent = kPacket.byconsent;
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("403"), 2.5f);
                // The approval form is closed after the confirmation notice opens.
                UIFormManager.Instance.CloseUIForm<UIPrivateinfo_Approve>("Privateinfo_Approve");
               
            }
            return iPacketSize;
        }
    }

}
