/*
 * Handlers for game-server packets that turn raw receive bytes into client state and UI updates.
 * Each static method deserializes a header packet at iIndex with ReceivePakcet.DeserializePacket,
 * which reports the bytes it read through iRemnant. List packets then read subPacketCnt records
 * laid end to end after the header, adding each record's size to iAdd. Every handler returns the
 * total bytes it consumed so the caller can move to the next packet. The decoded data goes into
 * User.Instance managers and into UI forms found by name through UIFormManager, and some handlers
 * re-enable their request packet in CheckPacketManager once the reply has been handled.
 */
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using System.Collections.Generic;
using Teldetec.Memory;
using UnityEngine;
using foundation;
using InHouse.Framework;
using static Teldetec.COMMON.COMMON_Type;

namespace PROTOCOL
{
    partial class NrReceiveGame : BaseReceive
    {
        /// <summary>
        /// Reads the channel-server list and hands it to the lobby channel form. The result is the
        /// header size plus every PACKET_CHSERVER_INFO record size. For example, a 12-byte header
        /// followed by three 20-byte records returns 72.
        /// </summary>
        public static int GS_SERVER_CH_LIST_ACK(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _pak = ((PROTOCOL.GAME.GS_SERVER_CH_LIST_ACK)(ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(PROTOCOL.GAME.GS_SERVER_CH_LIST_ACK))));
            // iAdd is the running offset from iIndex. Each sub-record is read at iIndex + iAdd, so
            // the records must directly follow the header in the buffer.
            int iAdd = iRemnant;
            List<PACKET_CHSERVER_INFO> list_port = new List<PACKET_CHSERVER_INFO>();

            // A zero subPacketCnt skips the loop and returns only the header size, and the form
            // then gets an empty list.
            for (int i = 0; i < _pak.subPacketCnt; i++)
            {
                var pak = (PACKET_CHSERVER_INFO)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iAdd, out iRemnant, typeof(PACKET_CHSERVER_INFO));
                iAdd += iRemnant;
                list_port.Add(pak);
            }

            // When the form is not found, the list is dropped, but the bytes still count as
            // consumed.
            UILobbyChannel _UILobbyChannel = UIFormManager.Instance.FindUIForm<UILobbyChannel>("Lobby_Channel");
            if (_UILobbyChannel != null)
            {
                _UILobbyChannel.SetDataChannel(list_port);
            }

            return iAdd;
        }

        /// <summary>
        /// Same layout as the channel list, except that it yields LOBBY_INFO records. The header
        /// packet itself is also passed to the form along with the records.
        /// </summary>
        public static int GS_CH_LOBBY_LIST_ACK(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _pak = ((PROTOCOL.GAME.GS_CH_LOBBY_LIST_ACK)(ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(PROTOCOL.GAME.GS_CH_LOBBY_LIST_ACK))));
            int iAdd = iRemnant;
            List<LOBBY_INFO> list_port = new List<LOBBY_INFO>();

            for (int i = 0; i < _pak.subPacketCnt; i++)
            {
                var pak = (LOBBY_INFO)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iAdd, out iRemnant, typeof(LOBBY_INFO));
                iAdd += iRemnant;
                list_port.Add(pak);
            }

            UILobbyChannel _UILobbyChannel = UIFormManager.Instance.FindUIForm<UILobbyChannel>("Lobby_Channel");
            if (_UILobbyChannel != null)
            {
                _UILobbyChannel.SetDataLobby(_pak, list_port);
            }

            return iAdd;
        }

        /// <summary>
        /// Handles the answer to a channel move. It carries no sub-records, so only the header size
        /// is returned.
        /// </summary>
        public static int GS_CH_SERVER_MOVE_ACK(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _pak =
                (PROTOCOL.GAME.GS_CH_SERVER_MOVE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant,
                    typeof(PROTOCOL.GAME.GS_CH_SERVER_MOVE_ACK));
            bool _Connect = false;
            // Only a zero result connects. The IP arrives in a packet field and is turned into a
            // string by TKMarshal.NEWString before ConnectGameServer uses it.
            if (_pak.result == 0)
            {
                _Connect = BaseNet_Game.GetInstance()
                    .ConnectGameServer(TKMarshal.NEWString(_pak.IP), _pak.Port);

                // The channel form closes whenever the result is zero, even if ConnectGameServer
                // returned false. _Connect only reaches the log line below.
                UIFormManager.Instance.CloseUIForm<UILobbyChannel>("Lobby_Channel");
            }

            Debug.Log("GS_CH_SERVER_MOVE_ACK Result:" + _pak.result + " ServerID:" + _pak.CHID + " Connect:" + _Connect);
            return iRemnant;
        }
        /// <summary>
        /// Rebuilds the reload wall-position list from the notify.
        /// </summary>
        public static int GS_BATTLE_ALL_WALLPOS_STATE_NFY(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _info = (PROTOCOL.GAME.GS_BATTLE_ALL_WALLPOS_STATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(PROTOCOL.GAME.GS_BATTLE_ALL_WALLPOS_STATE_NFY));
            int iAdd = iRemnant;

            // A new array sized to subPacketCnt replaces the old one, so no stale entries survive.
            // A count of zero leaves an empty array.
            User.Instance.BattleReLaod.WallIndex = new int[_info.subPacketCnt]; ;
            for (int i = 0; i < _info.subPacketCnt; i++)
            {
                var pak = (GS_SUB_BATTLE_ALL_WALLPOS_STATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iAdd, out iRemnant, typeof(GS_SUB_BATTLE_ALL_WALLPOS_STATE_NFY));
                iAdd += iRemnant;
                // Records are stored in arrival order, so slot i holds the wall index of the i-th
                // sub-packet.
                User.Instance.BattleReLaod.WallIndex[i] = pak.i32WallIndex;
            }
            return iAdd;
        }

        /// <summary>
        /// Applies a guide-quest state push. The quest data is updated before completion is
        /// processed, so Process_CompleteGuideQuest sees the new values.
        /// </summary>
        public static int GS_GUIDE_QUEST_INFO_NFY(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _info = (PROTOCOL.GAME.GS_GUIDE_QUEST_INFO_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(PROTOCOL.GAME.GS_GUIDE_QUEST_INFO_NFY));

            if (_info.i32Result == 0)
            {
                User.Instance.GuideQuestManager.UpdateGuideQuest(_info.info, (eQUEST_TYPE)_info.QuestType);
                User.Instance.GuideQuestManager.Process_CompleteGuideQuest((eQUEST_TYPE)_info.QuestType);

                // The UI side only runs while the current stage is the Lobby. Outside it, the data
                // is updated but nothing is shown.
                if (StageSystem.GetCurrentStageID() == (int)global::Stage.eSTAGELIST.Lobby)
                {
                    UILobbyContent_Achievement _achieve = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                    // The achievement form is only refreshed when it exists and its own GameObject
                    // is active.
                    if (_achieve != null && _achieve.gameObject.activeSelf)
                    {
                        _achieve.UpdateQuestComplete();
                    }

                    UIGuideQuestShortcut _shortcut = UIFormManager.Instance.FindUIForm<UIGuideQuestShortcut>("QuestGuideShortcut_List2");
                    // The quest-complete popup appears only in NormalBattle contents, and only
                    // when the shortcut list is missing or inactive in the hierarchy, so the two
                    // do not show at the same time.
                    if (User.Instance.ContentsType ==Define.eContentsType.NormalBattle)
                    {
                        if(_shortcut == null ||
                            !_shortcut.gameObject.activeInHierarchy)
                            User.Instance.ShowQuestComplete();
                    }
                }
            }

            return iRemnant;
        }

        /// <summary>
        /// Grants guide-quest rewards and decides how to present them. On success it walks the 20
        /// fixed reward slots, adds each item to the user, and fills the reward view. It then
        /// either shows that list or, for a single random-ability reward, closes the view and shows
        /// the random-pack result or a mail notice instead. Both outcomes refresh the quest data.
        /// The request packet is re-enabled at the end.
        /// </summary>
        public static int GS_GUIDE_QUEST_REWARD_ACK(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _info =
                (PROTOCOL.GAME.GS_GUIDE_QUEST_REWARD_ACK) ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant,
                    typeof(PROTOCOL.GAME.GS_GUIDE_QUEST_REWARD_ACK));

            if (_info.i32Result == 0)
            {
                UIItemReward_View _itemReward =
                    UIFormManager.Instance.OpenUIForm<UIItemReward_View>
                        ("ItemReward_View", TsLoadRequest.LoadType.None, "UI Root (2D)");

                // _bMail becomes true once any accepted slot has a mail type above zero and stays
                // true for the remaining slots.
                bool _bMail = false;
                // Holds ranked items in the order they were accepted. Its size matches the 20
                // slots, so it cannot overflow even if every slot is ranked.
                ITEM[] _RandomItem = new ITEM[20];

                // iKeyItemType ends as the index of the last slot that SetItemAddDec accepted, or
                // -1 when none was. It later gates the random-pack path.
                int iKeyItemType = -1;
                int _recvItem = 0;
                int _totalItem = 0;

                cl_ITEM_DATA _clItemData = null;
                for (int i = 0; i < 20; ++i)
                {
                    int iItemUnique = _info._RewardItem[i].clItem.i32ItemUnique;
                    // Empty reward slots carry a unique of zero or less and are skipped.
                    if (iItemUnique <= 0)
                        continue;

                    _clItemData = _info._RewardItem[i];
                    // The count held before this reward is applied. It is used below to show only
                    // the amount gained.
                    long _itemCount = User.Instance.GetItemNumByUnique(iItemUnique);

                    // Only items that SetItemAddDec accepts are counted, collected or shown. A
                    // rejected slot is skipped silently.
                    if (User.Instance.SetItemAddDec(_clItemData, true) == true)
                    {
                        iKeyItemType = i;
                        ++_totalItem;

                        if (_info._RewardItem[i].i16MailType > 0)
                            _bMail = true;

                        ITEM_INFO _itemInfo = ItemManager.Instance.GetItemInfo(iItemUnique);

                        if (_itemInfo != null)
                        {
                            if (_itemInfo.GetItemRankType() !=
                                Teldetec.COMMON.eITEM_RANK_TYPE.NONE)
                            {
                                // Items with any rank other than NONE are kept for the random-pack
                                // display. _recvItem is the next free slot.
                                _RandomItem[_recvItem++] = _clItemData.clItem;
                                // Once any slot so far was mailed, the kept item's position is
                                // marked INVALID, because it did not go into the inventory.
                                if (_bMail == true)
                                    _clItemData.clItem.i16PosType = (short)eITEM_POSTYPE.INVALID;
                            }

                            ITEM _item = new ITEM();
                            _item.AddItem(_clItemData.clItem);

                            eITEM_POSTYPE posType = Define_Item.GetItemPosTypeByItemType(_itemInfo.eItemType);
                            // Stackable items show the gain, not the new total. If
                            // _item.i64ItemNum is 8 and the user held 5 before, the view lists 3.
                            // Equipment and costume items keep their own count.
                            if (posType != eITEM_POSTYPE.INVEN_EQUIPMENT && posType != eITEM_POSTYPE.INVEN_COSTUME)
                                _item.i64ItemNum = _item.i64ItemNum - _itemCount;

                            _itemReward.AddItemList(_item, _info._RewardItem[i].i16MailType);
                        }
                    }
                }

                // Looks up the quest's table row by type so that its first reward item can decide
                // the display path. Other quest types leave the table row null and use the plain
                // list view.
                var _quest = User.Instance.GuideQuestManager.GetQuestInfo(
                    (eQUEST_TYPE) _info.QuestType);

                NrTableGuide_Quest _tableGuide_quest = null;
                ITEM_INFO _classItem_info = null;

                if (_info.QuestType == (int)eQUEST_TYPE.QUEST_GUIDE)
                {
                    _tableGuide_quest = TableGuide_Quest.Instance.Get(_quest.QuestNumber);
                }
                else if (_info.QuestType == (int)eQUEST_TYPE.QUEST_GUIDE_GUILD)
                {
                    _tableGuide_quest = TableGuide_Guild_Quest.Instance.Get(_quest.QuestNumber);
                }

                if (_tableGuide_quest != null)
                {
                    _classItem_info = ItemManager.Instance.GetItemInfo(_tableGuide_quest.QuestRewardUnique[0]);
                }

                if (_classItem_info != null)
                {
                    // The special path requires a random-ability-change reward item, at least one
                    // accepted slot, and exactly one item in the view.
                    if (_classItem_info.IsItemAtb((int) eITEM_ATB.ITEM_ATB_RANDOM_ABILITY_CHANGE) &&
                        iKeyItemType >= 0 && _itemReward.GetItemCount() == 1)
                    {
                        UIFormManager.Instance.CloseUIForm<UIItemReward_View>("ItemReward_View");

                        if (_bMail == true)
                        {
                            // A mailed random reward cannot be shown as opened, so a notify
                            // replaces the random-pack view.
                            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("227"), 1.5f, 0f);
                        }
                        else
                        {
                            // _RandomItem[0] is the first ranked item collected above.
                            User.Instance.ShowPackItemRandom(_classItem_info, _RandomItem[0], _bMail, true);
                        }
                    }
                    else
                    {
                        // The callback runs User.Instance.ShowQuestComplete_NoResult.
                        _itemReward.ShowItemList(false, User.Instance.ShowQuestComplete_NoResult);
                    }
                }
                else
                {
                    _itemReward.ShowItemList(false, User.Instance.ShowQuestComplete_NoResult);
                }
                          
                // The quest data is updated after the rewards are handled, on the success path as
                // well as the failure path.
                User.Instance.GuideQuestManager.UpdateGuideQuest(_info.info, (eQUEST_TYPE) _info.QuestType);
           
                    // Logs the updated quest number, term value and completion flag at error level
                    // on each successful reward.
                    Debug.LogError(
                        string.Format("GS_GUIDE_QUEST_REWARD_ACK - {0}, {1}, {2}", _info.info.QuestNumber,
                            _info.info.TermValue,
                            _info.info.IsComplete.ToString()));
               

                // The achievement form is refreshed whenever it exists. Unlike
                // GS_GUIDE_QUEST_INFO_NFY, there is no active or stage check.
                UILobbyContent_Achievement _achieve = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                if (_achieve != null)
                {
                    _achieve.UpdateQuestComplete();
                    _achieve.UpdateQuestInfoAlram();
                }
            }
            else
            {
                // On failure, the result code drives the notify text, and the quest data is still
                // synced from the packet.
                UIFormManager.Instance.OpenNotifyByResult(_info.i32Result, 2.5f);
                User.Instance.GuideQuestManager.UpdateGuideQuest(_info.info, (eQUEST_TYPE)_info.QuestType);
            }

            // Runs for both outcomes, so a new reward request can be sent after any answer.
            CheckPacketManager.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUIDE_QUEST_REWARD_REQ, true);
            return iRemnant;
        }

        /// <summary>
        /// Only the packet size is used from the body. Receiving the ack resets the saved
        /// pre-battle item data.
        /// </summary>
        public static int GS_PREVIOUS_BATTLE_USE_ITEM_ACK(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _info = (PROTOCOL.GAME.GS_PREVIOUS_BATTLE_USE_ITEM_ACK)(ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(PROTOCOL.GAME.GS_PREVIOUS_BATTLE_USE_ITEM_ACK)));
            User.Instance.SaveUserItem.InitValue();
            return iRemnant;
        }

        public static int GS_RANK_BATTLE_DATA_NFY(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _info = (GS_RANK_BATTLE_DATA_NFY)(ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(GS_RANK_BATTLE_DATA_NFY)));
            // RankType is 1-based: RankType 1 updates slot 0 of Rank_BattleInfo. Its reward check
            // flag is cleared at the same index.
            User.Instance.Rank_BattleInfo[_info.RankType - 1].Set(_info._Info.BATTLEDATA);
            User.Instance.m_RANKREARD_CHECK_DATA[(_info.RankType - 1)].Check = 0;
            return iRemnant;
        }

        public static int GS_GUILD_RANK_BATTLE_DATA_NFY(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _info = (GS_GUILD_RANK_BATTLE_DATA_NFY)(ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(GS_GUILD_RANK_BATTLE_DATA_NFY)));
            // Only the guild reward check flag for slot RankType - 1 is cleared. No battle data is
            // stored.
            User.Instance.m_GUILD_RANKREARD_CHECK_DATA[(_info.RankType - 1)].Check = 0;
            return iRemnant;
        }

        public static int GS_ALL_RANK_BATTLE_DATA_NFY(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _info = (GS_ALL_RANK_BATTLE_DATA_NFY)(ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(GS_ALL_RANK_BATTLE_DATA_NFY)));
            // Fills one slot per rank type, with slot j paired to rank type j + 1. That is the
            // same mapping the RankType - 1 handlers use.
            for (int j = 0; j < (int)eBattleRANK_Type.eRANK_Type_MAX - 1; ++j)
            {
                User.Instance.Rank_BattleInfo[j].Set(_info._Info[j].BATTLEDATA);
            }
            return iRemnant;
        }

        /// <summary>
        /// Handles the result of AI PvP matching on the battle-match form fetched by name.
        /// </summary>
        public static int GS_AI_PVP_BATTLE_MATCHING_ACK(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _info = (GS_AI_PVP_BATTLE_MATCHING_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(GS_AI_PVP_BATTLE_MATCHING_ACK));

            UIPVP_LobbyBattleMatch _uiLobbyBattleMatch = UIFormManager.Instance.GetUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch",
                "UI Root (2D)",
                TsLoadRequest.LoadType.None);

            if (_info.i32Result == 0)
            {
                // On success, the matched opponent data goes straight to the match form.
                _uiLobbyBattleMatch.SetEnemyData(_info);
            }
            else
            {
                // On failure, the match form closes only if it is active. The PvP lobby main is
                // reopened and its title reset only when it exists but is not active.
                if (_uiLobbyBattleMatch.isActiveAndEnabled)
                {
                    _uiLobbyBattleMatch._onClose(true);

                    UIPVP_LobbyMain _uiLobbyMain = UIFormManager.Instance.GetUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN",
                        "UI Root (2D)",
                        TsLoadRequest.LoadType.None);
                    if (_uiLobbyMain != null && !_uiLobbyMain.isActiveAndEnabled)
                    {
                        _uiLobbyMain.Open();
                        _uiLobbyMain.SetPanelTitle();
                    }
                        
                }

                // Only this one error code gets a notify text. Every failure plays the fail sound
                // below.
                if (_info.i32Result == (int)eRESULT.ERR_PVP_UNEXPECTED_BATTLE_JOIN)
                {
                    UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("76"), 2.5f, 0f);
                }

                TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }

            return iRemnant;
        }

        /// <summary>
        /// Applies battle points after a ranked battle ends.
        /// </summary>
        public static int GS_RANK_BATTLE_FINISH_BATTLEPOINT_NFY(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _info = (GS_RANK_BATTLE_FINISH_BATTLEPOINT_NFY)(ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(GS_RANK_BATTLE_FINISH_BATTLEPOINT_NFY)));

            if (_info.Result == 0)
            {
                UIBattleFinishNormal_Renew _battleResult =
                    UIFormManager.Instance.GetUIForm<UIBattleFinishNormal_Renew>
                        ("Battle_Normal_Finish2",
                            "UI Root (2D)",
                            TsLoadRequest.LoadType.None);

                if (_battleResult != null)
                {
                    // RankType 1 shows the PvP total. RankType 2 shows both this battle's points
                    // and the new total. Other types show nothing here.
                    if (_info.RankType == 1)
                        _battleResult.SetPvpPoint(_info.BattleData.BattlePoint);
                    else if (_info.RankType == 2)
                        _battleResult.SetRaidPoint(_info.ThisBattlePoint,_info.BattleData.BattlePoint);
                }

                // The stored battle data updates even when the result form was not found.
                User.Instance.Rank_BattleInfo[_info.RankType-1].Set(_info.BattleData);
            }
            else
            {
                // A non-zero result only logs its code. No stored data changes.
                Debug.LogError("###### GS_RANK_BATTLE_FINISH_BATTLEPOINT_NFY result : " + (eRESULT)_info.Result);
            }

            return iRemnant;
        }

        public static int GS_AI_PVP_BATTLE_ROOM_CREATE_ACK(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _info = (GS_AI_PVP_BATTLE_ROOM_CREATE_ACK)(ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(GS_AI_PVP_BATTLE_ROOM_CREATE_ACK)));
            // The body is not read further. The ack only re-enables UI touch.
            UIFormManager.Instance.EnableUITouch(true);
            return iRemnant;
        }

        /// <summary>
        /// Handles the weekly rank reward sent by mail.
        /// </summary>
        public static int GS_RANK_WEEKLY_REWARD_SEND_MAIL_ACK(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _info = (GS_RANK_WEEKLY_REWARD_SEND_MAIL_ACK)(ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(GS_RANK_WEEKLY_REWARD_SEND_MAIL_ACK)));
            int iAdd = iRemnant;

            List<clMailInfo> list_port = new List<clMailInfo>();
            // Mail records are read before the result is checked, so the returned size is correct
            // for every result.
            for (int i = 0; i < _info.subPacketCnt; i++)
            {
                var pak = (clMailInfo)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iAdd, out iRemnant, typeof(clMailInfo));
                iAdd += iRemnant;
                list_port.Add(pak);
            }

            if (_info.Result == (short)eRESULT.R_OK)
            {
                UIWeeklyRewardPopup _UIWeeklyRewardPopup =
                    UIFormManager.Instance.OpenUIForm<UIWeeklyRewardPopup>("PVP_Raid_Weekly_Reward",
                        TsLoadRequest.LoadType.None,
                        "UI Root (2D)");

                if (_UIWeeklyRewardPopup != null)
                {
                    // The popup receives the rank type, the previous grade, two previous ranks and
                    // the mail list.
                    _UIWeeklyRewardPopup.SetRewardData((eBattleRANK_Type)_info.RankType, _info.PreviousGrade
                        , _info.PreviousRank, _info.LastPreviousRank, list_port);
                }

                for (int i = 0; i < list_port.Count; ++i)
                {
                    clMailInfo clmail = list_port[i];
                    // Each mail is added and its mail type flagged as new, so new-mail indicators
                    // light up.
                    User.Instance.MailManager.AddMailInfo(clmail);
                    User.Instance.MailManager.SetNewMailNotify((eMailType) clmail.BaseData.MailType, true);
                }

                // The range check keeps RankType - 1 inside the check array. The NOT_EXIST branch
                // below indexes without this check.
                if(_info.RankType > (int)eBattleRANK_Type.eRANK_Type_NONE && 
                    _info.RankType < (int)eBattleRANK_Type.eRANK_Type_MAX)
                    User.Instance.m_RANKREARD_CHECK_DATA[(_info.RankType - 1)].Check = (int)eRANKREARD_CHECK.eRANKREARD_GET;
            }
            else if(_info.Result == (short) eRESULT.ERR_WEEKLY_RANK_REWARD_NOT_EXIST)
            {
                // A missing reward sets the check flag to the same value as a reward that was
                // received.
                User.Instance.m_RANKREARD_CHECK_DATA[(_info.RankType - 1)].Check = (int)eRANKREARD_CHECK.eRANKREARD_GET;
            }
            else if(_info.Result == (short)eRESULT.R_FAIL_MAIL_FULL)
            {
                // A full mailbox only shows a notify. No check flag changes.
                UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("208"), 2.5f, 0f);
            }

            return iAdd;
        }

        /// <summary>
        /// Stores the daily reward info, then refreshes whichever form matches the battle type.
        /// </summary>
        public static int GS_ONEDAY_REWARD_GET_ACK(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _info = (GS_ONEDAY_REWARD_GET_ACK)(ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(GS_ONEDAY_REWARD_GET_ACK)));

            // OneDayBattleType is 1-based. Types outside 1 to eMAX leave the stored info
            // untouched, but the UI refresh below still runs.
            int _key = _info.Info.OneDayBattleType - 1;
            if (_key >= 0 && _key < (int)eONEDAY_BATTLE_TYPE.eMAX)
            {
                User.Instance.OneDay_BattleRewardInfo[_key].Set(_info.Info);
            }

            // Each battle type maps to one form. A form that is not open is not refreshed.
            if (_info.Info.OneDayBattleType == (int) eONEDAY_BATTLE_TYPE.ePVP)
            {
                UIPVP_LobbyMain _ui = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");

                if (_ui != null)
                {
                    _ui.InitOneDayRewardData();
                }
            }
            else if (_info.Info.OneDayBattleType == (int)eONEDAY_BATTLE_TYPE.eGUILD_PVP)
            {
                UIPVP_Guild _ui = UIFormManager.Instance.FindUIForm<UIPVP_Guild>("Guild_PVP");

                if (_ui != null)
                {
                    _ui.InitOneDayRewardData();
                }
            }
            else if (_info.Info.OneDayBattleType == (int)eONEDAY_BATTLE_TYPE.eRAID)
            {
                UIEnterBattle_Raid _ui = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");

                if (_ui != null)
                {
                    _ui.InitOneDayRewardData();
                }
            }

            return iRemnant;
        }

        public static int GS_ONEDAY_REWARD_INFO_NFY(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _info = (GS_ONEDAY_REWARD_INFO_NFY)(ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(GS_ONEDAY_REWARD_INFO_NFY)));

            // Stores the info only on R_OK and only for an in-range 1-based type. Other results
            // change nothing.
            if (_info.Result == (int)eRESULT.R_OK)
            {
                int _key = _info.Info.OneDayBattleType - 1;
                if (_key >= 0 && _key < (int)eONEDAY_BATTLE_TYPE.eMAX)
                {
                    User.Instance.OneDay_BattleRewardInfo[_key].Set(_info.Info);
                }
            }
            
            return iRemnant;
        }

        /// <summary>
        /// Handles a page of rankings for the full list.
        /// </summary>
        public static int GS_RANK_PAGE_ACK(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _info = (GS_RANK_PAGE_ACK)(ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(GS_RANK_PAGE_ACK)));
            int iAdd = iRemnant;

            List<RANK_USER_BATTLEDATA_INFO> list_port = new List<RANK_USER_BATTLEDATA_INFO>();
            for (int i = 0; i < _info.subPacketCnt; i++)
            {
                var pak = (RANK_USER_BATTLEDATA_INFO)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iAdd, out iRemnant, typeof(RANK_USER_BATTLEDATA_INFO));
                iAdd += iRemnant;
                list_port.Add(pak);
            }

            // Type 1 updates the PvP lobby and type 2 updates the raid entry form, along with each
            // one's max user count. Other types are read but not used.
            if (_info.RankType == 1) //PVP
            {
                User.Instance.i32MaxAIPVP_UserNum = _info.Max_UserNum;

                UIPVP_LobbyMain _Main = UIFormManager.Instance.GetUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN",
                    "UI Root (2D)",
                    TsLoadRequest.LoadType.None);

                // The page number from the packet tells the form where the entries belong.
                _Main.AddRankingList(list_port, RankType.All, _info.Page);
            }
            else if (_info.RankType == 2) //RAID
            {
                User.Instance.i32MaxRaid_UserNum = _info.Max_UserNum;

                UIEnterBattle_Raid _Main = UIFormManager.Instance.GetUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE",
                    "UI Root (2D)",
                    TsLoadRequest.LoadType.None);

                _Main.AddRankingList(list_port, RankType.All, _info.Page);
            }
          

            return iAdd;
        }

        /// <summary>
        /// Same layout as GS_RANK_PAGE_ACK, but the entries form the list around the user's own
        /// rank.
        /// </summary>
        public static int GS_RANK_BY_MYRANK_ACK(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _info = (GS_RANK_BY_MYRANK_ACK)(ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(GS_RANK_BY_MYRANK_ACK)));
            int iAdd = iRemnant;

            List<RANK_USER_BATTLEDATA_INFO> list_port = new List<RANK_USER_BATTLEDATA_INFO>();
            for (int i = 0; i < _info.subPacketCnt; i++)
            {
                var pak = (RANK_USER_BATTLEDATA_INFO)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iAdd, out iRemnant, typeof(RANK_USER_BATTLEDATA_INFO));
                iAdd += iRemnant;
                list_port.Add(pak);
            }

            if (_info.RankType == 1) //PVP
            {
                User.Instance.i32MaxAIPVP_UserNum = _info.Max_UserNum;

                UIPVP_LobbyMain _Main = UIFormManager.Instance.GetUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN",
                    "UI Root (2D)",
                    TsLoadRequest.LoadType.None);

                // The list around the user's own rank is always added as page 1 with RankType.Me.
                _Main.AddRankingList(list_port, RankType.Me, 1);
            }
            else if (_info.RankType == 2) //RAID
            {
                User.Instance.i32MaxRaid_UserNum = _info.Max_UserNum;

                UIEnterBattle_Raid _Main = UIFormManager.Instance.GetUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE",
                    "UI Root (2D)",
                    TsLoadRequest.LoadType.None);

                _Main.AddRankingList(list_port, RankType.Me, 1);
            }
            
            return iAdd;
        }

        /// <summary>
        /// Handles the daily reward claimed by mail. The mail records are read before the result
        /// branch, as in the weekly handler.
        /// </summary>
        public static int GS_ONEDAY_REWARD_SEND_MAIL_ACK(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _info = (GS_ONEDAY_REWARD_SEND_MAIL_ACK)(ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(GS_ONEDAY_REWARD_SEND_MAIL_ACK)));
            int iAdd = iRemnant;

            List<clMailInfo> list_port = new List<clMailInfo>();
            for (int i = 0; i < _info.subPacketCnt; i++)
            {
                var pak = (clMailInfo)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iAdd, out iRemnant, typeof(clMailInfo));
                iAdd += iRemnant;
                list_port.Add(pak);
            }

            if (_info.Result == (short)eRESULT.R_OK)
            {
                // The reward attribute is stored per battle type before the mails are added.
                User.Instance.SetOnedayRewardATB(_info.OneDayRewardATB, (eONEDAY_BATTLE_TYPE)_info.OneDayBattleType);

                UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("221"), 2.5f, 0f);

                // Each received mail is registered and its type flagged as new.
                for (int i = 0; i < list_port.Count; ++i)
                {
                    clMailInfo clmail = list_port[i];
                    User.Instance.MailManager.AddMailInfo(clmail);
                    User.Instance.MailManager.SetNewMailNotify((eMailType)clmail.BaseData.MailType, true);
                }
            }
            else if (_info.Result == (short)eRESULT.ERR_ONEDAY_REWARD_NOT_EXIST)
            {
                UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("220"), 2.5f, 0f);
            }
            else if (_info.Result == (short)eRESULT.R_FAIL_MAIL_FULL)
            {
                UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("208"), 2.5f, 0f);
            }
            
            return iAdd;
        }

        /// <summary>
        /// Merges achievement or mission entries into the manager.
        /// </summary>
        public static int GS_ACHIEVEMENT_LIST_ACK(byte[] btBuffer, int iIndex)
        {
            int iRemnant = 0;
            var _info = (GS_ACHIEVEMENT_LIST_ACK)(ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iRemnant, typeof(GS_ACHIEVEMENT_LIST_ACK)));
            int iAdd = iRemnant;

            // With IsAll set, the data of the kind picked by IsMission is reset first, so the
            // entries that follow replace it instead of adding to it.
            if (_info.IsAll)
            {
                User.Instance.AchievementManager.InitAchievementInfo(_info.IsMission);
            }

            for (int i = 0; i < _info.subPacketCnt; i++)
            {
                var pak = (ACHIEVEMENT_QUEST_INFO)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iAdd, out iRemnant, typeof(ACHIEVEMENT_QUEST_INFO));
                iAdd += iRemnant;

                // Each entry is added as it is read. The false argument is passed for every entry
                // in this bulk load.
                User.Instance.AchievementManager.Process_AddAchievementData(pak, false);
            }

            // Recomputes the new-item indicator once after all entries, not per entry.
            User.Instance.AchievementManager.UpdateNewNotify(true);

            // Open list forms are redrawn. Forms that are not open are skipped.
            UIAchievementList _achievement_list = UIFormManager.Instance.FindUIForm<UIAchievementList>("Achievement_List");
            if (_achievement_list != null)
            {
                _achievement_list.SetAchievementList();
            }

            UIMissionList _mission_list = UIFormManager.Instance.FindUIForm<UIMissionList>("Mission_List");
            if (_mission_list != null)
            {
                _mission_list.SetMissionList();
            }

            // Runs after the merge and the UI refresh, and before the request packet is
            // re-enabled.
            User.Instance.AchievementManager.Receive_AllAchievementInfo_Get(0);
            CheckPacketManager.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_ACHIEVEMENT_LIST_REQ, true);
            return iAdd;
        }

        
    }
}
