/*
 * Handles the game server's guild acknowledgement packets. Each static handler reads its packet
 * struct from btBuffer at iIndex through ReceivePakcet.DeserializePacket and usually checks
 * i32Result, where zero or eRESULT.R_OK means success. On success it writes the new values into
 * User.Instance and its GuildInfo, then refreshes whichever guild UI forms UIFormManager can find.
 * Failures are mostly written to the log with the result cast to eRESULT, and a few cases show
 * notify text from TableText instead. The handlers keep no state of their own, and each returns
 * the iIndexSerial value that DeserializePacket wrote out.
 */
using PROTOCOL;
using PROTOCOL.GAME;
using UnityEngine;
using Teldetec.Framework.Stage;
using PROTOCOL.GAME.ID;
using Teldetec.Memory;
using MelreLix;

namespace PROTOCOL
{
    partial class NrReceiveGame : BaseReceive
    {
        /// <summary>
        /// Applies a guild level and experience change reported by the server; it returns the
        /// serial index from deserialization whether or not the result is zero.
        /// </summary>
        public static int GS_GUILD_LEVEL_SET_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            // DeserializePacket returns an object built for the requested typeof, so the cast must
            // name the same struct as the typeof argument or it throws at runtime.
            GS_GUILD_LEVEL_SET_ACK sValue = (GS_GUILD_LEVEL_SET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_LEVEL_SET_ACK));
            // Only a zero result changes the stored level and exp; on failure GuildInfo keeps its
            // old values and the packet's after-values appear only in the log line.
            if (sValue.i32Result == 0)
            {
                User.Instance.GuildInfo.SetGuildLevel(sValue.byAfterGuildLevel);
                User.Instance.GuildInfo.SetGuildExp(sValue.i64AfterGuildExp);
            }
            else
            {
                Debug.LogError("GS_GUILD_LEVEL_SET_ACK :: Result : " + (eRESULT) sValue.i32Result + " AfterGuildLevel:"+ sValue.byAfterGuildLevel + " AfterGuildExp:"+sValue.i64AfterGuildExp);
            }
            return iIndexSerial;
        }
        
        /// <summary>
        /// Removes the user from their guild when the server reports an automatic guild deletion.
        /// </summary>
        public static int GS_GUILD_AUTO_DELETE_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_AUTO_DELETE_ACK sValue = (GS_GUILD_AUTO_DELETE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_AUTO_DELETE_ACK));
            if (sValue.i32Result == 0)
            {
                // Setting the guild ID to 0 and then calling GuildInfo.Init() is the reset pair
                // for leaving a guild; the ghost-check handler below uses the same two calls.
                User.Instance.SetGuildID(0);
                User.Instance.GuildInfo.Init();
            }
            else
            {
                Debug.LogError("GS_GUILD_AUTO_DELETE_ACK Result : " + (eRESULT) sValue.i32Result);
            }
            return iIndexSerial;
        }
        
        /// <summary>
        /// Handles the ghost-member check, which carries no i32Result: it either clears the user's
        /// guild or moves the master grade to another member.
        /// </summary>
        public static int GS_GUILD_MEMBER_GHOST_CHECK_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_MEMBER_GHOST_CHECK_ACK sValue = (GS_GUILD_MEMBER_GHOST_CHECK_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_MEMBER_GHOST_CHECK_ACK));
            
            // Only the exact value 1 deletes; any other byIsDelete value is handled as a master
            // change.
            if(sValue.byIsDelete == 1)
            {
                User.Instance.SetGuildID(0);
                User.Instance.GuildInfo.Init();
            }
            else
            {
                // The old master is demoted before the new one is promoted, so this lookup by
                // master grade cannot land on the member this packet is about to promote.
                cl_GuildMemberInfo sPrevInfo = User.Instance.GuildInfo.GetGuildMemberInfoByGrade((byte)Teldetec.COMMON.COMMON_Type.eGUILD_MEMBER_GRADE.eGUILD_MEMBER_GRADE_MASTER);
                if(sPrevInfo != null)
                {
                    sPrevInfo.byGrade = (byte)Teldetec.COMMON.COMMON_Type.eGUILD_MEMBER_GRADE.eGUILD_MEMBER_GRADE_NORMAL;
                }

                // If the new master's user ID is not in the local member list, no one is promoted
                // and the guild is left with no master entry on the client.
                cl_GuildMemberInfo sChangeInfo = User.Instance.GuildInfo.GetGuildMemberInfoByUserID(sValue.i64NewGuildMaster);
                if(sChangeInfo != null)
                {
                    sChangeInfo.byGrade = (byte)Teldetec.COMMON.COMMON_Type.eGUILD_MEMBER_GRADE.eGUILD_MEMBER_GRADE_MASTER;
                }
                UIGuildInfo_Window rWindow = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
                if(rWindow != null)
                {
                    // SetGuildManage is refreshed whenever the window exists, even if hidden,
                    // while the member list below is redrawn only when it is visible.
                    rWindow.SetGuildManage(User.Instance.GuildInfo.GetGuildID());
                    // The member list and change notice are redrawn only when the window is active
                    // and on the MEMBERINFO tab, so other tabs are not overwritten.
                    if(NGUITools.GetActive(rWindow.gameObject) == true && rWindow.GetCurType() == UIGuildInfo_Window.eTYPE.MEMBERINFO)
                    {
                        rWindow.ShowGuildMemberInfo(User.Instance.GuildInfo.m_GuildBaseInfo, User.Instance.GuildInfo.m_GuildMemberInfo);
                        rWindow.SetGuildChangeNotice();
                    }
                }
            }
            return iIndexSerial;
        }

        /// <summary>
        /// Records a new guild production slot and, for the requesting user, applies the design and
        /// material item changes the server sent back.
        /// </summary>
        public static int GS_GUILD_MAKE_ITEM_START_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_MAKE_ITEM_START_ACK sValue = (GS_GUILD_MAKE_ITEM_START_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_MAKE_ITEM_START_ACK));
            if (sValue.i32Result == 0)
            {
                User.Instance.GuildInfo.AddGuildMakeItemData(sValue._GuildMakeItemData);
                // Any guild member's start packet adds the slot entry, but inventory changes apply
                // only when the packet's maker is the local user.
                if (sValue._GuildMakeItemData.i64UserID == User.Instance.UserID)
                {
                    User.Instance.SetItemAddDec(sValue._ItemDataDesign, true);
                    // The packet holds four material slots; a slot whose i64ItemID is zero or
                    // negative is unused and is skipped.
                    for (byte i = 0; i < 4; ++i)
                    {
                        if (sValue._ItemDataMaterial[i].clItem.i64ItemID <= 0)
                            continue;

                        User.Instance.SetItemAddDec(sValue._ItemDataMaterial[i], true);
                    }
                }

                // The camp scene's production notice is rechecked only when that form is found and
                // its GameObject is active.
                UIIndoorGuildCamp SceneLobby_Indoor = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
                if (SceneLobby_Indoor != null && SceneLobby_Indoor.gameObject.activeSelf == true)
                    SceneLobby_Indoor.CheckGuildMakeNotice();
            }
            else
            {
                Debug.LogError("GS_GUILD_MAKE_ITEM_START_ACK Result : " + (eRESULT) sValue.i32Result + " SubResult:" + sValue.i32SubResult
               + " SlotIndex:" + sValue._GuildMakeItemData.bySlotIndex + " ItemUnique:" + sValue._GuildMakeItemData.i32ItemUnique);
            }

            // This sits outside the result check, so the select window hears about failures too,
            // but only for the local user's own request.
            if (sValue._GuildMakeItemData.i64UserID == User.Instance.UserID)
            {
                UIGuild_ProduceSelect Wnd_ProduceSelect = UIFormManager.Instance.FindUIForm<UIGuild_ProduceSelect>("Guild_ProduceSelect");
                if(Wnd_ProduceSelect != null)
                {
                    Wnd_ProduceSelect.ResultMakeItemStart((eRESULT)sValue.i32Result, sValue._GuildMakeItemData);
                }
            }

            return iIndexSerial;
        }
        
        /// <summary>
        /// Finishes guild production: it rebuilds the whole production list from the packet, logs
        /// history, and plays the item-get scene for the user who made the item.
        /// </summary>
        public static int GS_GUILD_MAKE_ITEM_COMPLETE_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_MAKE_ITEM_COMPLETE_ACK sValue = (GS_GUILD_MAKE_ITEM_COMPLETE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_MAKE_ITEM_COMPLETE_ACK));
            // This handler compares against eRESULT.R_OK rather than the literal 0 used by the
            // other handlers.
            if (sValue.i32Result == (int)eRESULT.R_OK)
            {
                // The list is cleared first and then rebuilt from all 30 packet slots, skipping
                // those with user ID zero or below. For example, if only slots 0 and 5 hold users,
                // the list ends up with exactly those two entries.
                User.Instance.GuildInfo.InitGuildMakeItemDataAll();
                for (int i = 0; i < 30; ++i)
                {
                    if (sValue._GuildMakeItemData[i].i64UserID <= 0)
                        continue;

                    User.Instance.GuildInfo.AddGuildMakeItemData(sValue._GuildMakeItemData[i]);
                }
                
                // The history entry is stored together with the update date sent in the same
                // packet.
                User.Instance.GuildInfo.AddGuildHistoryInfo(sValue._GuildHistoryInfo, sValue.i64RegDate_Update);

                if (sValue.i64UserID == User.Instance.UserID)
                {
                    // The finished item is added to the inventory before the lookup below, so
                    // GetItembyItemID can find it by position type and item ID.
                    User.Instance.SetItemAddDec(sValue._ItemData, true);

                    UICutScene_ItemMake Wnd_Direct_ItemMake = UIFormManager.Instance.GetUIForm<UICutScene_ItemMake>("Lobby_Direct_ItemMake");
                    
                    if (Wnd_Direct_ItemMake != null)
                    {
                        var ItemUnique = User.Instance.ItemInventory.GetItembyItemID(sValue._ItemData.clItem.i16PosType, sValue._ItemData.clItem.i64ItemID);

                        Wnd_Direct_ItemMake.Open();
                        // StartDirectItemGet receives the looked-up item, the maker's ID, the
                        // result, true and a count of 1.
                        Wnd_Direct_ItemMake.StartDirectItemGet(ItemUnique, sValue.i64UserID, sValue.i32Result, true, 1);
                    }

                    // Hiding the produce info and clearing the support list run only for the
                    // maker, after the cut scene has been started.
                    User.Instance.HideGuildProduceInfo();
                    User.Instance.InitListGuildMakeSupportInfo();

                }

                UIIndoorGuildCamp SceneLobby_Indoor = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
                if (SceneLobby_Indoor != null && SceneLobby_Indoor.gameObject.activeSelf == true)
                    SceneLobby_Indoor.CheckGuildMakeNotice();
            }
            else
            {
                // Failures branch on i32SubResult, not i32Result. A full inventory shows a notify
                // text, and any other sub-result is logged only.
                switch ((eRESULT)sValue.i32SubResult)
                {
                    case eRESULT.FAIL_FULL_INVENTORY:
                        UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("246"), 2.5f, 0f);
                        break;
                    default:
                        Debug.LogError("GS_GUILD_MAKE_ITEM_COMPLETE_ACK Result : " + (eRESULT)sValue.i32Result + " SubResult:" + sValue.i32SubResult
                      + " SlotIndex:" + sValue.bySlotIndex + " ItemUnique:" + sValue.i32ItemUnique);
                        break;
                }
            }

            return iIndexSerial;
        }
        
        /// <summary>
        /// Cancels a guild production slot, removing it for the maker and, for the local user,
        /// applying the design and material item entries sent back.
        /// </summary>
        public static int GS_GUILD_MAKE_ITEM_CANCEL_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_MAKE_ITEM_CANCEL_ACK sValue = (GS_GUILD_MAKE_ITEM_CANCEL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_MAKE_ITEM_CANCEL_ACK));
            if (sValue.i32Result == 0)
            {
                // The slot is removed by the maker's user ID, so one user maps to one production
                // slot here.
                User.Instance.GuildInfo.DeleteGuildMakeItemData(sValue._GuildMakeItemData.i64UserID);
                if (sValue._GuildMakeItemData.i64UserID == User.Instance.UserID)
                {
                    User.Instance.SetItemAddDec(sValue._ItemDataDesign, true);
                    for (int i = 0; i < 4; ++i)
                    {
                        // Unlike the start handler, cancel skips material slots by i32ItemUnique
                        // being zero or below, not by item ID.
                        if (sValue._ItemDataMaterial[i].clItem.i32ItemUnique <= 0)
                            continue;

                        User.Instance.SetItemAddDec(sValue._ItemDataMaterial[i], true);
                    }
                }
            }
            else
            {
                Debug.LogError("GS_GUILD_MAKE_ITEM_CANCEL_ACK Result : " + (eRESULT) sValue.i32Result + " SubResult:" + sValue.i32SubResult
                               + " ItemUnique:" + sValue._GuildMakeItemData.i32ItemUnique + " ItemNum : " + sValue._GuildMakeItemData.byItemNum);
            }

            // The select window is told the result on both success and failure, but only when the
            // canceled slot belongs to the local user.
            if (sValue._GuildMakeItemData.i64UserID == User.Instance.UserID)
            {
                UIGuild_ProduceSelect Wnd_ProduceSelect = UIFormManager.Instance.FindUIForm<UIGuild_ProduceSelect>("Guild_ProduceSelect");
                if(Wnd_ProduceSelect != null)
                {
                    Wnd_ProduceSelect.ResultMakeItemCancel((eRESULT)sValue.i32Result);
                }
            }

            return iIndexSerial;
        }
        
        /// <summary>
        /// Applies a production work-load step, including guild exp, contribution and user detail
        /// changes, and drives the produce UI reactions such as first-place and finish.
        /// </summary>
        public static int GS_GUILD_MAKE_ITEM_WORK_LOAD_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_MAKE_ITEM_WORK_LOAD_ACK sValue = (GS_GUILD_MAKE_ITEM_WORK_LOAD_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_MAKE_ITEM_WORK_LOAD_ACK));
            if (sValue.i32Result == 0)
            {
                // The local user's work load is saved before the update so that a jump to
                // completion can be detected afterwards.
                long nBeforeMyWorkLoad = 0;
                cl_GuildMakeItemData sPrevInfo = User.Instance.GuildInfo.GetGuildMakeItemData(User.Instance.UserID);
                if (sPrevInfo != null)
                {
                    nBeforeMyWorkLoad = sPrevInfo.i64WorkLoad;
                }

                User.Instance.SetResultGuildMakeItemWorkLoad(sValue._FirstGuildMakeItemWorkLoad, sValue._MyGuildMakeItemWorkLoad);

                // Guild level and exp are rewritten only when exp was actually added; the same
                // rule applies to contribution below.
                if (sValue.i64AddGuildExp > 0)
                {
                    User.Instance.GuildInfo.SetGuildLevelExp(sValue.byGuildLevel, sValue.i64AfterGuildExp);
                }

                if (sValue.i64AddContribute > 0)
                {
                    User.Instance.GuildInfo.SetGuildContribute(sValue.i64AfterGuildContribute, sValue.i64AfterTotalGuildContribute);
                    // Contribution is written both to the guild totals and to the member named by
                    // i64UserID, who may be another player.
                    User.Instance.GuildInfo.SetGuildMemberContribute(sValue.i64UserID, sValue.i64AfterContribute, sValue.i64AfterTotalContribute);
                }

                // Detail values apply only to the local user and only when the value is positive.
                if (sValue.i64UserID == User.Instance.UserID && sValue.i64UserDetailValue > 0)
                {
                    User.Instance.SetUserDetailValue(sValue.byUserDetailType, sValue.i64UserDetailValue);
                }

                UIGuild_Produce_List rWnd_ProduceList = UIFormManager.Instance.GetUIForm<UIGuild_Produce_List>("Guild_Produce_List");
                if(rWnd_ProduceList != null)
                {
                    rWnd_ProduceList.SetGuildMakeItemWorkLoad(sValue._FirstGuildMakeItemWorkLoad, sValue._MyGuildMakeItemWorkLoad, sValue.i64UserID);
                }

                // ArrowUp plays only on the client of the user now in first place.
                if (sValue._FirstGuildMakeItemWorkLoad.i64UserID == User.Instance.UserID)
                {
                    UIGuild_Produce_Info FirstUI = UIFormManager.Instance.FindUIForm<UIGuild_Produce_Info>("Guild_Produce_Info");
                    if(FirstUI != null)
                    {
                        FirstUI.ArrowUp();
                    }
                }

                // 자유 출정 결과 패스 수치 갱신
                if (sValue._MyGuildMakeItemWorkLoad.i64UserID == User.Instance.UserID)
                {
                    UIFreePassResult rWnd_FreeResult = UIFormManager.Instance.FindUIForm<UIFreePassResult>("Battle_Clear_Reward_Info");
                    if (rWnd_FreeResult != null)
                    {
                        // The added amount, not the total after the update, is passed to the
                        // result window.
                        long nAddProduce = sValue._MyGuildMakeItemWorkLoad.i64AddWorkLoad;
                        rWnd_FreeResult.AddProduce(nAddProduce);
                    }
                }

                // ItemFinish fires only when the saved work load is lower than the value read
                // again after the update, and that value equals the design's required work load.
                // For example, saved 80, now 100 and required 100 triggers it; saved 100 and now
                // 100 does not.
                if (sPrevInfo != null)
                {
                    NrTableItem_Design rdata = TableItem_Design.Instance.GetItem_Design(sPrevInfo.i32ItemUnique);
                    if (rdata != null && nBeforeMyWorkLoad < sPrevInfo.i64WorkLoad && rdata.i64WorkLoad == sPrevInfo.i64WorkLoad)
                    {
                        UIGuild_Produce_Info rWnd = UIFormManager.Instance.FindUIForm<UIGuild_Produce_Info>("Guild_Produce_Info");
                        if(rWnd != null)
                        {
                            rWnd.ItemFinish();
                        }
                    }
                }
            }
            else
            {
                Debug.LogError("GS_GUILD_MAKE_ITEM_WORK_LOAD_ACK Result : " + (eRESULT) sValue.i32Result + " FristGuildMakeItemWorkLoad:" + sValue._FirstGuildMakeItemWorkLoad.i64UserID
                               + " WorkLoad : " + sValue._FirstGuildMakeItemWorkLoad.i64AfterWorkLoad + " MyWorkLoad:" + sValue._MyGuildMakeItemWorkLoad.i64AfterWorkLoad);
            }

            return iIndexSerial;
        }
        
        /// <summary>
        /// Passes one page of recommended guilds to the guild info window if it exists; nothing is
        /// cached in GuildInfo.
        /// </summary>
        public static int GS_GUILD_RECOMMAND_INFO_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_RECOMMAND_INFO_ACK sValue = (GS_GUILD_RECOMMAND_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_RECOMMAND_INFO_ACK));
            if (sValue.i32Result == 0)
            {
                UIGuildInfo_Window rWnd = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
                if(rWnd != null)
                {
                    rWnd.SetGuildRecommandList(sValue.GuildListInfo, sValue.i32PageIndex, sValue.i32MaxPageIndex);
                }
            }
            else
            {
                Debug.LogError("GS_GUILD_RECOMMAND_INFO_ACK :: Result : " + (eRESULT) sValue.i32Result + " SubResult:" + sValue.i32SubResult 
                               + " PageIndex :" + sValue.i32PageIndex + " MaxPageIndex:" + sValue.i32MaxPageIndex);
            }
            return iIndexSerial;
        }

        /// <summary>
        /// Updates a member's level and leader grade and rarity with no result check; an unknown
        /// user ID is silently ignored.
        /// </summary>
        public static int GS_GUILD_MEMBER_LEVEL_UP_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_MEMBER_LEVEL_UP_ACK sValue = (GS_GUILD_MEMBER_LEVEL_UP_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_MEMBER_LEVEL_UP_ACK));

            cl_GuildMemberInfo rInfo = User.Instance.GuildInfo.GetGuildMemberInfoByUserID(sValue.i64UserID);
            if (rInfo != null)
            {
                rInfo.i16Level = sValue.i16LeaderLevel;
                rInfo.byLeaderGrade = sValue.byLeaderGrade;
                rInfo.byLeaderRarity = sValue.byLeaderRarity;
            }
            
            return iIndexSerial;
        }
        /// <summary>
        /// Stores the new guild notice and refreshes the info window; the packet-enable flag is
        /// then reset whatever the result.
        /// </summary>
        public static int GS_GUILD_NOTICE_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_NOTICE_ACK sValue = (GS_GUILD_NOTICE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_NOTICE_ACK));
            // The notice is converted to a string before the result check, but only the failure
            // log uses it.
            string strMessage = TKString.NEWString(sValue.strGuildNotice);
            if (sValue.i32Result == 0)
            {
                User.Instance.GuildInfo.SetGuildNotice(sValue.strGuildNotice);
                UIGuildInfo_Window rWnd = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
                if(rWnd != null)
                {
                    rWnd.SetGuildNotice();
                }
            }
            else
            {
                Debug.LogError(StringBuilder.StringFormat("GS_GUILD_NOTICE_ACK : Result:{0} SubResult:{1} Notice:{2}",
                    (eRESULT) sValue.i32Result, sValue.i32SubResult, strMessage));
            
            }
            // Runs on both paths, so GS_GUILD_NOTICE_ACK is marked enabled again even after a
            // failure.
            CheckPacketManager.Instance.SetPacketEnable(ePACKET_ID.GS_GUILD_NOTICE_ACK, true);
            return iIndexSerial;
        }
        /// <summary>
        /// Applies a new guild mark, pattern and outline with their colours, charges the changing
        /// user's item, and refreshes the symbol shown in the info window.
        /// </summary>
        public static int GS_GUILD_MARK_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_MARK_ACK sValue = (GS_GUILD_MARK_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_MARK_ACK));
            
                     
            if (sValue.i32Result == 0)
            {
                User.Instance.GuildInfo.SetGuildMark(sValue.byGuildMark, sValue.byGuildMarkColor,
                    sValue.byGuildPattern, sValue.byGuildPatternColor,
                    sValue.byGuildOutline, sValue.byGuildOutlineColor);

                // Only the user who changed the mark gets the item entry applied; other members
                // just see the new symbol.
                if (User.Instance.UserID == sValue.i64UserID)
                {
                    User.Instance.SetItemAddDec(sValue._ItemData, true);
                }
                
                UIGuildInfo_Window rWnd = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
                if(rWnd != null)
                {
                    // SetGuildSymbol takes outline before pattern, unlike SetGuildMark above, so
                    // each call keeps its own argument order.
                    rWnd.SetGuildSymbol(sValue.byGuildMark, sValue.byGuildMarkColor,
                        sValue.byGuildOutline, sValue.byGuildOutlineColor,
                        sValue.byGuildPattern, sValue.byGuildPatternColor);
                }
            }
            else
            {
                Debug.LogError(StringBuilder.StringFormat("GS_GUILD_MARK_ACK : Result:{0} SubResult:{1} Mark:{2} Pattern:{3} Outlint:{4}",
                     (eRESULT) sValue.i32Result, sValue.i32SubResult, sValue.byGuildMark, sValue.byGuildPattern, sValue.byGuildOutline));
            
            }
            // Like the notice handler, the packet is marked enabled again on both success and
            // failure.
            CheckPacketManager.Instance.SetPacketEnable(ePACKET_ID.GS_GUILD_MARK_ACK, true);
            return iIndexSerial;
        }

        /// <summary>
        /// Saves the auto-join flag and its fight-power and level conditions, notifies the user,
        /// and refreshes both guild info forms.
        /// </summary>
        public static int GS_GUILD_AUTO_JOIN_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_AUTO_JOIN_ACK sValue = (GS_GUILD_AUTO_JOIN_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_AUTO_JOIN_ACK));
            if (sValue.i32Result == 0)
            {
                User.Instance.GuildInfo.SetGuildAutoJoin(sValue.byAutoJoin,sValue.i32JoinFightPower,sValue.i16JoinLevel);
                UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("333"), 2.5f, 0f);

                UIGuildInfo_Window rWnd = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
                if(rWnd != null)
                {
                    rWnd.SetGuildAutoJoin(sValue.byAutoJoin);
                    // SetJoinCondition is given the stored base info after SetGuildAutoJoin has
                    // already run above.
                    rWnd.SetJoinCondition(User.Instance.GuildInfo.m_GuildBaseInfo);
                }

                UIGuildInfo_Window_Popup rWnd2 = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window_Popup>("GuildInfo_Window_Popup");
                if(rWnd2 != null)
                {
                    rWnd2.SetJoinInfo();
                }
            }
            else
            {
                Debug.LogError(StringBuilder.StringFormat("GS_GUILD_AUTO_JOIN_ACK : Result:{0} SubResult:{1} AutoJoin:{2}",
                                                          (eRESULT) sValue.i32Result, sValue.i32SubResult, sValue.byAutoJoin));
            }
            return iIndexSerial;
        }
        
        /// <summary>
        /// Shows another guild's details in the info window, passing the whole packet struct.
        /// </summary>
        public static int GS_GUILD_DETAIL_INFO_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_DETAIL_INFO_ACK sValue = (GS_GUILD_DETAIL_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_DETAIL_INFO_ACK));
            
            if (sValue.i32Result == 0)
            {
                UIGuildInfo_Window rWnd = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
                // The details are dropped unless the window exists and is active.
                if (rWnd != null && rWnd.gameObject.activeSelf == true)
                {
                    rWnd.ShowOtherGuildInfo(sValue);
                }
            }
            else
            {
                Debug.LogError(StringBuilder.StringFormat("GS_GUILD_DETAIL_INFO_ACK : Result:{0} SubResult:{1} GuildID:{2}", 
                                                          (eRESULT) sValue.i32Result, sValue.i32SubResult, sValue.i64GuildID));
            }
            return iIndexSerial;
        }

        /// <summary>
        /// Stores the guild introduction and pushes it to the info window; the raw packet field is
        /// passed through and converted only for the failure log.
        /// </summary>
        public static int GS_GUILD_INTRODUCE_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_INTRODUCE_ACK sValue = (GS_GUILD_INTRODUCE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_INTRODUCE_ACK));
            if (sValue.i32Result == 0)
            {
                User.Instance.GuildInfo.SetIntroduce(sValue.strIntroduce);
                UIGuildInfo_Window rWnd = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
                if(rWnd != null)
                {
                    rWnd.SetGuildIntroduce(sValue.strIntroduce);
                }
            }
            else
            {
                Debug.LogError(StringBuilder.StringFormat("GS_GUILD_INTRODUCE_ACK : Result:{0} SubResult:{1} Notice:{2}",
                    (eRESULT) sValue.i32Result, sValue.i32SubResult, TKString.NEWString(sValue.strIntroduce)));
            
            }
            return iIndexSerial;
        }
        
        /// <summary>
        /// Adds a new notice-board entry and echoes it into guild chat with the poster's name and
        /// text.
        /// </summary>
        public static int GS_GUILD_NOTICE_BOARD_SET_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_NOTICE_BOARD_SET_ACK sValue = (GS_GUILD_NOTICE_BOARD_SET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_NOTICE_BOARD_SET_ACK));
            if (sValue.i32Result == 0)
            {
                User.Instance.GuildInfo.AddNoticeBoard(sValue._GuildNoticeBoardInfo);
                User.Instance.AddChattingData(Define.eChat_Type.eGUILD_CHAT, TKString.NEWString(sValue._GuildNoticeBoardInfo.strName), TKString.NEWString(sValue._GuildNoticeBoardInfo.strText), UIChattingBox.eSYSTEM_CHAT_TYPE.NONE);

                UIIndoorGuildCamp SceneLobby_Indoor = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
                // The camp chat is refreshed whenever the form is found, without the active check
                // some other handlers use.
                if (SceneLobby_Indoor != null)
                    SceneLobby_Indoor.SetGuildChatting();                      
            }
            else
            {
                Debug.LogError(StringBuilder.StringFormat("GS_GUILD_NOTICE_BOARD_SET_ACK : Result:{0} SubResult:{1} Text:{2}",
                    (eRESULT) sValue.i32Result, sValue.i32SubResult, TKString.NEWString(sValue._GuildNoticeBoardInfo.strText)));
            
            }
            return iIndexSerial;
        }
        
        /// <summary>
        /// Removes one notice-board entry by ID and re-sorts both the board window and the camp's
        /// notice list.
        /// </summary>
        public static int GS_GUILD_NOTICE_BOARD_DELETE_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_NOTICE_BOARD_DELETE_ACK sValue = (GS_GUILD_NOTICE_BOARD_DELETE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_NOTICE_BOARD_DELETE_ACK));
            if (sValue.i32Result == 0)
            {
                User.Instance.GuildInfo.InitNoticeBoard(sValue.i64NoticeBoardID);
                UIGuild_Board rWnd = UIFormManager.Instance.FindUIForm<UIGuild_Board>("Guild_Board");
                if(rWnd != null)
                {
                    // The board is sorted before its message is set, so the display reflects the
                    // list after the removal.
                    rWnd.NoticeSort();
                    rWnd.SetNoticeMessage();
                }
                UIIndoorGuildCamp SceneLobby_Indoor = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
                if (SceneLobby_Indoor != null)
                    SceneLobby_Indoor._sortGuildNotice(); 
            }
            else
            {
                Debug.LogError(StringBuilder.StringFormat("GS_GUILD_NOTICE_BOARD_DELETE_ACK : Result:{0} SubResult:{1} NoticeBoardID:{2}",
                    (eRESULT) sValue.i32Result, sValue.i32SubResult, sValue.i64NoticeBoardID));
            
            }
            return iIndexSerial;
        }
        
        /// <summary>
        /// Replaces the whole notice board from the packet, with no result check.
        /// </summary>
        public static int GS_GUILD_NOTICE_BOARD_INFO_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_NOTICE_BOARD_INFO_ACK sValue = (GS_GUILD_NOTICE_BOARD_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_NOTICE_BOARD_INFO_ACK));
            
            User.Instance.GuildInfo.InitNoticeBoardAll();
            // All 100 packet slots are added without filtering, so empty slots are passed to
            // AddNoticeBoard as they are.
            for (int i = 0; i < 100; i++)
            {
                User.Instance.GuildInfo.AddNoticeBoard(sValue._GuildNoticeBoardInfo[i]);
            }
            return iIndexSerial;
        }

        /// <summary>
        /// Reports the outcome of a guild invite the user sent, mostly through notify texts.
        /// </summary>
        public static int GS_GUILD_INVITE_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_INVITE_ACK sValue = (GS_GUILD_INVITE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_INVITE_ACK));

            if (sValue.i32Result == 0)
            {
                UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("362"), 2.5f, 0f);
            }
            else
            {
                // Two specific results get their own notify text; anything else falls through to a
                // sub-result check.
                switch (sValue.i32Result)
                {
                    case (int)eRESULT.GS_INVITE_GUILD_USER_SIZE_OVER:
                        {
                            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("372"), 2.5f, 0f);
                        }
                        break;
                    case (int)eRESULT.GS_INVITE_GUILD_NOT_ENABLE:
                        {
                            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("364"), 2.5f, 0f);
                        }
                        break;
                    default:
                        {
                            // Only GUILD_AREADY_ANOTHER_SELECTED shows a notify, the same text as
                            // GS_INVITE_GUILD_NOT_ENABLE, and every default-path failure is still
                            // logged below.
                            switch ((eRESULT)sValue.i32SubResult)
                            {
                                case eRESULT.GUILD_AREADY_ANOTHER_SELECTED:
                                    {
                                        UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("364"), 2.5f, 0f);
                                    }
                                    break;
                            }
                            Debug.LogError(StringBuilder.StringFormat("GS_GUILD_INVITE_ACK : Result:{0} SubResult:{1}",
                                (eRESULT)sValue.i32Result, sValue.i32SubResult));
                        }
                        break;
                }
            }
            return iIndexSerial;
        }

        /// <summary>
        /// Adds the list of invitable users to the invite popup when it is open.
        /// </summary>
        public static int GS_GUILD_INVITE_INFO_ACK(byte[] btBuffer, int iIndex)
        {
            int iIndexSerial = 0;
            GS_GUILD_INVITE_INFO_ACK sValue = (GS_GUILD_INVITE_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex,  out iIndexSerial, typeof(GS_GUILD_INVITE_INFO_ACK));

            if (sValue.i32Result == 0)
            {
                // 팝업에 띄워주자
                UIGuildPeople_Invite rWnd = UIFormManager.Instance.FindUIForm<UIGuildPeople_Invite>("GuildPeople_Invite");
                if (rWnd != null)
                {
                    rWnd.AddInviteUserInfo(sValue._GuildInviteUserData);
                }
            }
            else
            {
                // GS_NODATA shows a notify instead of logging; every other failure is logged with
                // the first entry's name.
                switch (sValue.i32Result)
				{
					case (int)eRESULT.GS_NODATA:
						{
                            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("373"), 2.5f, 0f);
                        }
                        break;
                    default:
						{
                     	    Debug.LogError(StringBuilder.StringFormat("GS_GUILD_INVITE_INFO_ACK : Result:{0} SubResult:{1} Name:{2}",
                    	    (eRESULT) sValue.i32Result, sValue.i32SubResult, TKString.NEWString(sValue._GuildInviteUserData[0].strName)));
						}
						break;                        
				}
            }
            return iIndexSerial;
        }
    }
}
