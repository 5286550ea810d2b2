/*
 * Handles game-server replies for the depravity temple, leader level-up rewards, combination skill
 * upgrades, attendance schedules, user detail reset and scenario and maze free passes. Each
 * handler takes the receive buffer and the offset where its packet starts, then decodes the fixed
 * part with ReceivePakcet.DeserializePacket. It returns the number of bytes it consumed. Handlers
 * driven by subPacketCnt read that many trailing records at iIndex plus a running total, before
 * they look at the result. Outcomes go to the User.Instance singleton, SpawnManager, StageSystem
 * and any open UI forms, with i32Result 0 as the success path and most failures only logged.
 */
using Core.Memory;
using foundation;
using InHouse.Framework;
using GameStage;
using ICSharpCode.SharpZipLib;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using System;
using System.Collections.Generic;
using System.Linq;
using TsBundle;
using UnityEngine;

namespace PROTOCOL
{
    internal partial class NrReceiveGame : BaseReceive
    {
        public static int GS_DEPRAVITY_TEMPLE_START_ACK(byte[] btBuffer, int iIndex)
        {
            int size = 0;
            // DeserializePacket decodes the given type at iIndex and reports its byte length
            // through size, and the cast has to match the type passed in.
            GS_DEPRAVITY_TEMPLE_START_ACK ack = (GS_DEPRAVITY_TEMPLE_START_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_DEPRAVITY_TEMPLE_START_ACK));
            if (ack.i32Result == 0)
            {
                // On success, looks up the battle table row for i16BattleIndex and, if one exists,
                // copies its scenario, map, floor and difficulty into SpawnManager before the
                // stage changes. If no row is found nothing else happens, and because the result
                // was 0 repeat battle is left as it was.
                NrTableBattleInfo battleInfo = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex(ack.i16BattleIndex);
                if (battleInfo != null)
                {
                    SpawnManager.Instance.BattleInfoIndex = ack.i16BattleIndex;
                    SpawnManager.Instance.CurrentScenarioID = battleInfo.ScenarioID;
                    SpawnManager.Instance.CurrentBattleMapID = battleInfo.MapID;
                    SpawnManager.Instance.CurrentFloorUnique = battleInfo.FloorID;
                    SpawnManager.Instance.CurrentBattleMapDifficultLevel = battleInfo.Difficulty_level;
                    int currentStageID = StageSystem.GetCurrentStageID();
                    // From stage ID 8 the battle stage is entered through PushStage(false); from
                    // any other stage it is entered through MoveStage, with a log line naming the
                    // stage it came from.
                    if (currentStageID == 8)
                    {
                        StageSystem.PushStage<StgBattleDT>(false);
                    }
                    else
                    {
                        Debug.Log(MelreLix.StringBuilder.StringFormat("GoTo Battle in EventStage!!! CurrentStageID : {0}", currentStageID));
                        StageSystem.MoveStage<StgBattleDT>();
                    }
                }
            }
            else if (ack.i32Result == 260)
            {
                // Result 260 only refreshes the temple form, and only if that form exists and is
                // active and enabled; every other failure is just logged.
                UIDepravityTemple templeForm = UIFormManager.Instance.FindUIForm<UIDepravityTemple>("Depravity_Temple");
                if (templeForm != null && templeForm.isActiveAndEnabled)
                {
                    templeForm.ReloadDepravityTempleInfo();
                }
            }
            else
            {
                Debug.Log(MelreLix.StringBuilder.StringFormat("GS_DEPRAVITY_TEMPLE_START_ACK Result:{0}:{1} BattleIndex:{2}", (eRESULT)ack.i32Result, ack.i32SubResult, ack.i16BattleIndex));
            }
            // Runs after every branch, so any nonzero result, 260 included, turns repeat battle
            // off.
            if (ack.i32Result != 0)
            {
                User.Instance.EnableRepeatBattle(false);
            }
            // Only the fixed packet is read here, so its size is the whole amount consumed.
            return size;
        }

        public static int GS_DEPRAVITY_TEMPLE_FINISH_ACK(byte[] btBuffer, int iIndex)
        {
            int size = 0;
            GS_DEPRAVITY_TEMPLE_FINISH_ACK ack = (GS_DEPRAVITY_TEMPLE_FINISH_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_DEPRAVITY_TEMPLE_FINISH_ACK));
            // Reads the fixed part and then subPacketCnt use-item records whatever the result, so
            // the returned total covers the whole message. For example, a 40-byte fixed part
            // followed by two 12-byte records is read at iIndex, iIndex+40 and iIndex+52, and 64
            // is returned.
            int totalSize = size;
            List<NEW_DEPRAVITY_TEMPLE_USEITEM> useItems = new List<NEW_DEPRAVITY_TEMPLE_USEITEM>();
            for (int i = 0; i < (int)ack.subPacketCnt; i++)
            {
                NEW_DEPRAVITY_TEMPLE_USEITEM useItem = (NEW_DEPRAVITY_TEMPLE_USEITEM)ReceivePakcet.DeserializePacket(btBuffer, iIndex + totalSize, out size, typeof(NEW_DEPRAVITY_TEMPLE_USEITEM));
                totalSize += size;
                useItems.Add(useItem);
            }
            if (ack.i32Result == 0)
            {
                User.Instance.m_NewDepravityTempleManager.DEPRAVITY_TEMPLE_FINISH_SET(ack);
                // HeroID has seven slots, and only IDs above zero are recorded as used heroes.
                for (int j = 0; j < 7; j++)
                {
                    if (ack.HeroID[j] > 0L)
                    {
                        User.Instance.m_NewDepravityTempleManager.SET_NEW_DEPRAVITY_TEMPLE_USEHERO(ack.HeroID[j]);
                    }
                }
                for (int k = 0; k < useItems.Count; k++)
                {
                    NEW_DEPRAVITY_TEMPLE_USEITEM item = useItems[k];
                    User.Instance.m_NewDepravityTempleManager.SET_NEW_DEPRAVITY_TEMPLE_USEITEM(item);
                }
                // The friend is stored only when its own result is 0 and its user ID is nonzero,
                // and only if the manager returns an empty friend slot; otherwise the friend data
                // is dropped.
                if (ack.i32FriendResult == 0 && ack.FriendUserID != 0L)
                {
                    NEW_DEPRAVITY_TEMPLE_FRIEND emptyFriend = User.Instance.m_NewDepravityTempleManager.GetEmptyDEPRAVITY_TEMPLE_FRIEND();
                    if (emptyFriend != null)
                    {
                        emptyFriend.FriendUserID = ack.FriendUserID;
                        emptyFriend.FriendHeroID = ack.FriendUseHero;
                    }
                }
                UIBattle.Instance.PlayBattleResult();
                // The action camera is attached after PlayBattleResult, and only when boss HP is 0
                // or less, FinishResult is true and a main camera exists. Each such message adds a
                // new ActionCameraController component to the camera object.
                if (ack.BossHP <= 0L && UIBattle.Instance.FinishResult && Camera.main != null)
                {
                    ActionCameraController actionCameraController = Camera.main.gameObject.AddComponent<ActionCameraController>();
                    actionCameraController.BattleResult = UIBattle.Instance.FinishResult;
                }
            }
            else
            {
                // On failure, input is restarted and the player leaves the battle room if a Battle
                // exists, or otherwise asks to re-enter the lobby room. Repeat battle is then
                // switched off.
                MelreLix.InputUtility.GameStart();
                if (Battle.Instance != null)
                {
                    Battle.Instance.Battle_Room_Out();
                }
                else
                {
                    User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
                }
                User.Instance.EnableRepeatBattle(false);
                Debug.Log(MelreLix.StringBuilder.StringFormat("GS_DEPRAVITY_TEMPLE_FINISH_ACK Result:{0}:{1}", (eRESULT)ack.i32Result, ack.i32SubResult));
            }
            // These last steps run on both paths: the battle timer is allowed to run again, the
            // reconnection form is closed and UI touch is turned back on.
            if (Battle.Instance != null)
            {
                Battle.Instance.StopTimer = false;
            }
            UIFormManager.Instance.CloseUIForm<UIReconnection>("RECONNECTION");
            UIFormManager.Instance.EnableUITouch(true);
            return totalSize;
        }

        public static int GS_DEPRAVITY_TEMPLE_INIT_ACK(byte[] btBuffer, int iIndex)
        {
            int size = 0;
            GS_DEPRAVITY_TEMPLE_INIT_ACK ack = (GS_DEPRAVITY_TEMPLE_INIT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_DEPRAVITY_TEMPLE_INIT_ACK));
            // On success only the start time is stored in the temple manager; failures are logged
            // together with the battle index.
            if (ack.i32Result == 0)
            {
                User.Instance.m_NewDepravityTempleManager.BattleStartTime = ack.i64StartTime;
            }
            else
            {
                Debug.Log(MelreLix.StringBuilder.StringFormat("GS_DEPRAVITY_TEMPLE_INIT_ACK Result:{0}:{1} BattleIndex:{2}", (eRESULT)ack.i32Result, ack.i32SubResult, ack.i16BattleIndex));
            }
            return size;
        }

        public static int GS_LEADER_LEVEL_UP_REWARD_ACK(byte[] btBuffer, int iIndex)
        {
            int size = 0;
            GS_LEADER_LEVEL_UP_REWARD_ACK ack = (GS_LEADER_LEVEL_UP_REWARD_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_LEADER_LEVEL_UP_REWARD_ACK));
            if (ack.i32Result == 0)
            {
                long haveNum = 0L;
                long addNum = 0L;
                UIUserLevelUP levelUpForm = null;
                // At stage ID 8 the level-up dialog is opened directly. Elsewhere UIBattle is
                // flagged with IsUserLevelUp and the form is fetched under the UI Root (2D)
                // parent. The dialog may be null, in which case rewards are still applied but not
                // shown.
                if (StageSystem.GetCurrentStageID() == 8)
                {
                    levelUpForm = UIFormManager.Instance.OpenUIForm<UIUserLevelUP>("User_LevelUP_dlg");
                }
                else
                {
                    UIBattle.Instance.IsUserLevelUp = true;
                    levelUpForm = UIFormManager.Instance.GetUIForm<UIUserLevelUP>("User_LevelUP_dlg", "UI Root (2D)");
                }
                if (levelUpForm != null)
                {
                    levelUpForm.SetResultLevel(ack.i16Level_Before, ack.i16Level_After);
                }
                // Ten reward slots are scanned, and those with an item unique above zero are
                // applied. The amount shown is the packet count minus what GetItemNum reports
                // before SetItemAddDec runs for that slot, floored at 0. Holding 30 with a packet
                // count of 45 shows 15, and a packet count of 20 shows 0.
                for (int i = 0; i < 10; i++)
                {
                    if (ack._ItemDataReward[i].clItem.i32ItemUnique > 0)
                    {
                        if (levelUpForm != null)
                        {
                            haveNum = User.Instance.GetItemNum(ack._ItemDataReward[i].clItem.i32ItemUnique);
                            addNum = Math.Max(ack._ItemDataReward[i].clItem.i64ItemNum - haveNum, 0L);
                            levelUpForm.SetRewardItem(ack._ItemDataReward[i].clItem.i32ItemUnique, addNum);
                        }
                        User.Instance.SetItemAddDec(ack._ItemDataReward[i], true);
                    }
                }
                // Action power is set only on success, after all reward slots have been applied.
                User.Instance.SetActionPower(ack._ActionPower);
            }
            else
            {
                Debug.Log(MelreLix.StringBuilder.StringFormat("GS_LEADER_LEVEL_UP_REWARD_ACK Result:{0}", ack.i32Result));
            }
            return size;
        }

        public static int GS_COMBINATION_SKILL_LEVEL_UP_ACK(byte[] btBuffer, int iIndex)
        {
            int size = 0;
            GS_COMBINATION_SKILL_LEVEL_UP_ACK ack = (GS_COMBINATION_SKILL_LEVEL_UP_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_COMBINATION_SKILL_LEVEL_UP_ACK));
            // On success the user sub-data value is replaced and fight power is updated only when
            // above zero. The item change and action power are applied next, and the hero skill
            // form, if open, is told which combination skill was raised.
            if (ack.i32Result == 0)
            {
                User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)ack.i16UserSubDataType, ack.i64UserSubDataValue);
                if (ack.i32FightPower > 0)
                {
                    User.Instance.HerosInvetory.SetFightPower(ack.i64HeroID, ack.i32FightPower);
                }
                User.Instance.SetItemAddDec(ack._clItem, true);
                User.Instance.SetActionPower(ack._ActionPower);
                UIHeroManagement_HeroSkill skillForm = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroSkill>("HeroManagement_HeroSkill");
                if (skillForm != null)
                {
                    skillForm.UpgradeSuccess_Combination(ack.i16CombinationSkillIndex);
                }
            }
            else
            {
                Debug.Log("GS_COMBINATION_SKILL_LEVEL_UP_ACK Result:" + (eRESULT)ack.i32Result + " SubResult:" + ack.i32SubResult + " HeroID : " + ack.i64HeroID + " CombinationSkillIndex : " + ack.i16CombinationSkillIndex);
                // Sub-result 22 opens the shop prompt for the hero upgrade tab. Sub-results 25 and
                // 21 show notify texts 311 and 312 for 2.5 seconds, and any other sub-result is
                // only logged.
                if (ack.i32SubResult == 22)
                {
                    User.Instance.OpenMessageBox_ForEnterShop(eSTORE_TAP.HEROUPGRADE);
                }
                else if (ack.i32SubResult == 25)
                {
                    UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", "311"), 2.5f, 0.0f);
                }
                else if (ack.i32SubResult == 21)
                {
                    UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", "312"), 2.5f, 0.0f);
                }
            }
            return size;
        }

        public static int GS_ATTENDANCE_SCHEDULE_INFO_ACK(byte[] btBuffer, int iIndex)
        {
            int size = 0;
            GS_ATTENDANCE_SCHEDULE_INFO_ACK ack = (GS_ATTENDANCE_SCHEDULE_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_ATTENDANCE_SCHEDULE_INFO_ACK));
            int totalSize = size;
            // There is no result check. InitAttendanceReward is called first, then schedule
            // entries are added from the 20 fixed slots whose index is above zero. After that,
            // subPacketCnt reward records read after the fixed part are appended.
            User.Instance.InitAttendanceReward();
            for (int i = 0; i < 20; i++)
            {
                if (ack._Attendance_Schedule_Info[i].i16AttendanceIndex > 0)
                {
                    User.Instance.AddAttendanceScheduleInfo(ack._Attendance_Schedule_Info[i]);
                }
            }
            ATTENDANCE_REWARD_INFO rewardInfo = null;
            for (int j = 0; j < (int)ack.subPacketCnt; j++)
            {
                rewardInfo = (ATTENDANCE_REWARD_INFO)ReceivePakcet.DeserializePacket(btBuffer, iIndex + totalSize, out size, typeof(ATTENDANCE_REWARD_INFO));
                totalSize += size;
                User.Instance.AddAttendanceRewardInfo(rewardInfo);
            }
            // The special attendance form is refreshed only when it exists and its game object is
            // active, and the total packet size is logged only in the editor.
            UIAttendanceSpecial attendanceForm = UIFormManager.Instance.FindUIForm<UIAttendanceSpecial>("Attendance_Special");
            if (attendanceForm != null && attendanceForm.gameObject.activeSelf)
            {
                attendanceForm.SetAttendanceScheduleInfo();
            }
            if (TsPlatform.IsEditor)
            {
                Debug.Log(MelreLix.StringBuilder.StringFormat("GS_ATTENDANCE_SCHEDULE_INFO_ACK PACKETSIZE:{0}", totalSize));
            }
            return totalSize;
        }

        public static int GS_USER_DETAIL_INIT_ACK(byte[] btBuffer, int iIndex)
        {
            int size = 0;
            GS_USER_DETAIL_INIT_ACK ack = (GS_USER_DETAIL_INIT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_USER_DETAIL_INIT_ACK));
            // On success, user detail values and item exchange info are reinitialised; the result
            // is logged either way.
            if (ack.i32Result == 0)
            {
                User.Instance.InitUserDetailValue();
                User.Instance.InitItemExchangeInfo();
            }
            Debug.Log(MelreLix.StringBuilder.StringFormat("GS_USER_DETAIL_INIT_ACK Result:{0}", ack.i32Result));
            return size;
        }

        public static int GS_SCENARIO_FREEPASS_ACK(byte[] btBuffer, int iIndex)
        {
            // IsFirstHeroGet is cleared on entry, so it ends true only if this message holds a
            // hero-point item whose hero group the user does not own.
            User.Instance.IsFirstHeroGet = false;
            int size = 0;
            GS_SCENARIO_FREEPASS_ACK ack = (GS_SCENARIO_FREEPASS_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_SCENARIO_FREEPASS_ACK));
            int totalSize = size;
            List<cl_ITEM_DATA> rewardItems = new List<cl_ITEM_DATA>();
            // Reward records are read whatever the result. A null record is logged and skipped,
            // but its size is still added to the total.
            for (int i = 0; i < (int)ack.subPacketCnt; i++)
            {
                cl_ITEM_DATA itemData = (cl_ITEM_DATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + totalSize, out size, typeof(cl_ITEM_DATA));
                totalSize += size;
                if (itemData == null)
                {
                    Debug.Log("BattleItem == null");
                }
                else
                {
                    ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(itemData.clItem.i32ItemUnique);
                    // For items that pass the IsItemAtb test, the record's i32SenderIndex is kept
                    // as the hero-get condition. If the unlocked hero's group is already owned,
                    // the condition is cleared and the count becomes GetPointHeroRarity of the
                    // owned hero's rarity and the character table's rarity and potential point. If
                    // not, IsFirstHeroGet is set and the count becomes 0.
                    if (itemInfo != null && itemInfo.IsItemAtb(549755813888L))
                    {
                        User.Instance.i16HeroGetConditionUnique = (short)itemData.i32SenderIndex;
                        NrTableHero_Unlock_Info heroUnlockInfo = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfo(User.Instance.i16HeroGetConditionUnique);
                        if (heroUnlockInfo == null)
                        {
                            Debug.LogError("heroUnlockInfo null");
                        }
                        if (heroUnlockInfo != null && User.Instance.HerosInvetory.GetHeroInfoByHeroGroup(heroUnlockInfo.i16HeroGroup) != null)
                        {
                            clHeroInfo heroInfo = User.Instance.HerosInvetory.GetHeroInfoByHeroGroup(heroUnlockInfo.i16HeroGroup);
                            NrTableCharInfo charInfo = NrTSingleton<TableCharInfo>.Instance.Get(heroUnlockInfo.i32CharKind);
                            User.Instance.i16HeroGetConditionUnique = 0;
                            itemData.clItem.i64ItemNum = Define_Item.GetPointHeroRarity(heroInfo.byRarity, charInfo.i32HeroRarity, charInfo.i32Potential_Point);
                        }
                        else
                        {
                            Debug.LogWarning("\ufffd\ufffd\ufffd\u0438\ufffd\ufffd\u013c\ufffd!!");
                            User.Instance.IsFirstHeroGet = true;
                            itemData.clItem.i64ItemNum = 0L;
                        }
                    }
                    rewardItems.Add(itemData);
                }
            }
            if (ack.i32Result == 0)
            {
                // The cost item is applied only when its unique is above zero.
                if (ack._ItemData_Need.clItem.i32ItemUnique > 0)
                {
                    User.Instance.SetItemAddDec(ack._ItemData_Need, true);
                }
                UIFreePassResult resultForm = UIFormManager.Instance.OpenUIForm<UIFreePassResult>("Battle_Clear_Reward_Info");
                clGS_CHAR_BATTLE_FINISH_DATA finishData = null;
                // Seven finish-data slots are checked, and a slot with hero ID 0 is skipped. The
                // index j is passed to the result form, so each EXP value is shown in its slot's
                // position.
                for (int j = 0; j < 7; j++)
                {
                    finishData = ack.CharBattleFinishData[j];
                    if (finishData.i64HeroID != 0L)
                    {
                        User.Instance.HerosInvetory.SetExp(finishData.i64HeroID, finishData.currentExp, (short)finishData.currentLevel);
                        long addExp = finishData.AddExp;
                        if (resultForm != null)
                        {
                            resultForm.AddEXP(addExp, j);
                        }
                        if (finishData.i32FightPower > 0)
                        {
                            User.Instance.HerosInvetory.SetFightPower(finishData.i64HeroID, finishData.i32FightPower);
                        }
                    }
                }
                // Twenty condition slots are scanned, and each positive unique updates its hero
                // unlock condition with the paired value.
                for (int k = 0; k < 20; k++)
                {
                    if (ack.i16ConditionUnique[k] > 0)
                    {
                        User.Instance.SetHeroUnlockCondition(ack.i16ConditionUnique[k], ack.i64ConditionValue[k]);
                    }
                }
                long getItemNum = 0L;
                long addNum = 0L;
                for (int i = 0; i < rewardItems.Count; i++)
                {
                    getItemNum = 0L;
                    addNum = 0L;
                    // When SetItemAddDec reports success, the record's count is replaced with
                    // addNum, so the result grid shows the amount actually added instead of the
                    // packet value. A zero or negative addNum is logged.
                    if (User.Instance.SetItemAddDec(rewardItems[i], ref getItemNum, ref addNum))
                    {
                        rewardItems[i].clItem.i64ItemNum = addNum;
                    }
                    if (addNum <= 0L)
                    {
                        Debug.Log("GS_SCENARIO_FREEPASS_ACK ItemUnique:" + rewardItems[i].clItem.i32ItemUnique + " ItemID:" + rewardItems[i].clItem.i64ItemID + " Addnum:" + addNum);
                    }
                }
                // Sub-data is updated only when a type above zero is given.
                if (ack.i16UserSubDataType > 0)
                {
                    User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)ack.i16UserSubDataType, ack.i64UserSubDataValue);
                }
                User.Instance.SetBattleRepeatReward(ack._BattleRepeatRewardInfo);
                User.Instance.SetActionPower(ack._ActionPower);
                if (resultForm != null)
                {
                    resultForm.AddGridInformation(rewardItems);
                }
                UILobbyMain lobbyMain = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
                if (lobbyMain != null)
                {
                    lobbyMain.SetUserInfo();
                }
                UIBattleStageSelect stageSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
                if (stageSelect != null && stageSelect.gameObject.activeSelf)
                {
                    stageSelect.CheckAllGetBattleRepeatReward();
                }
            }
            else
            {
                Debug.Log(MelreLix.StringBuilder.StringFormat("GS_SCENARIO_FREEPASS_ACK Result:{0} SubResult:{1} Count:{2}", (eRESULT)ack.i32Result, ack.i32SubResult, ack.i32Count));
                // On failure the free pass on the scenario enter form is stopped.
                UIEnterBattle_Scenario enterForm = UIFormManager.Instance.FindUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");
                if (enterForm != null)
                {
                    enterForm.StopFreePass();
                }
            }
            // Runs after either branch: while i32Count is below i32MaxCount, the timer is reset
            // and the free pass starts again. With a max of 5, a count of 4 restarts it and a
            // count of 5 does not. This also happens after a failure that has just called
            // StopFreePass.
            if (ack.i32MaxCount - 1 >= ack.i32Count)
            {
                UIEnterBattle_Scenario enterForm = UIFormManager.Instance.FindUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");
                if (enterForm != null)
                {
                    enterForm.Set_ResetTimer();
                    enterForm.StartFreePass();
                }
            }
            return totalSize;
        }

        public static int GS_MAZE_FREEPASS_ACK(byte[] btBuffer, int iIndex)
        {
            int size = 0;
            GS_MAZE_FREEPASS_ACK ack = (GS_MAZE_FREEPASS_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out size, typeof(GS_MAZE_FREEPASS_ACK));
            NrTableMazeBattle_Info mazeBattle_Info = NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattle_Info(ack.i32FloorID);
            // On success the cost, the reward and action power are applied in that order. There
            // are no trailing records, so only the fixed size is returned.
            if (ack.i32Result == 0)
            {
                User.Instance.SetItemAddDec(ack._ItemData_Need, true);
                User.Instance.SetItemAddDec(ack._ItemData_Reward, true);
                User.Instance.SetActionPower(ack._ActionPower);
            }
            else
            {
                Debug.Log("GS_MAZE_FREEPASS_ACK Result " + (eRESULT)ack.i32Result + " SubResult:" + ack.i32SubResult + " FloorID:" + ack.i32FloorID + " Count:" + ack.i32Count);
            }
            return size;
        }
    }
}
