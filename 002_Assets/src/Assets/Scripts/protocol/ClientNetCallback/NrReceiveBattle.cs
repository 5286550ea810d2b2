/*
 * Handles battle-server packets on the client. Each static handler deserializes a fixed header
 * from btBuffer at iIndex, reads any sub-packets packed right after it, pushes the data into the
 * User singleton, actors, stages or UI forms, and returns the bytes consumed so the caller can
 * move to the next packet. BS_PVP_BATTLE_CREATE_NFY records the room unique, room type, guild
 * battle type and the local ally side. Later handlers read that state: the mana pool handlers
 * match BattleRoomUnique, the finish handler compares against MyAllyType, and the character-change
 * and dash handlers branch on eRoomType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TsBundle;
using InHouse.Framework;
using PROTOCOL;
using PROTOCOL.GAME;
using foundation;
using Teldetec.COMMON;
using PROTOCOL.BATTLE;

namespace PROTOCOL
{
    partial class NrReceiveBattle : BaseReceive
    {       
        //-------------------------------------------------------------------------------------------
        #region Battle
        public static int BS_PVP_BATTLE_CREATE_NFY(Byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_PVP_BATTLE_CREATE_NFY receivedPacket;
            receivedPacket = (BS_PVP_BATTLE_CREATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_PVP_BATTLE_CREATE_NFY));

            // 배틀룸 UNIQUE
            Debug.LogError("BS_PVP_BATTLE_CREATE_NFY()=" + receivedPacket.i64Battleunique);

            // Offset starts just past the header, and each user record read below adds its own
            // size. For example, a 40-byte header followed by two 100-byte user records moves
            // Offset from 40 to 140 to 240, and 240 is returned.
            int Offset = TotalSize;

            // These room fields are written before anything else in the handler because the
            // per-user loop, the stage selection below and later packets all depend on them.
            User.Instance.BattleRoomUnique = receivedPacket.i64Battleunique;
            User.Instance.eRoomType = (eBattleRoomType)receivedPacket.i32BattleType;
            User.Instance.GuildBattleType = (eGuildBattleType)receivedPacket.i32GuildBattleType;

            // 맵 고정
            SpawnManager.Instance.CurrentBattleMapID = receivedPacket.i32BattleMapID;
            // The map comes from the packet. The scenario is reset to 0 and the zone forced to
            // _BZ0 for every room created here.
            SpawnManager.Instance.CurrentScenarioID = 0;

            User.Instance.ZoneIndex = (int)E10_BattleZone._BZ0;

            // Every participant record must be deserialized to keep Offset correct, even though
            // only the record whose UID equals the local user changes state.
            for (int i = 0; i < receivedPacket.subPacketCnt; i++)
            {
                PvPBattlRoomUser battle_user = (PvPBattlRoomUser)ReceivePakcet.DeserializePacket(btBuffer, (iIndex + Offset), out TotalSize, typeof(PvPBattlRoomUser));
                Offset += TotalSize;

                if (battle_user.UID == User.Instance.UserID)
                {
                    User.Instance.MyAllyType = (eAllyType)battle_user.allyType;
                }

                if (battle_user.UID == User.Instance.UserID)
                {
                    // The skill manager is reinitialised before item skills are added, so item
                    // skills left over from an earlier battle are dropped. Exactly three slots,
                    // indexes 0 to 2, are read from m_UserUseItem, so that array needs at least
                    // three entries. Each slot index is passed as the last argument.
                    User.Instance.m_UserSkillManager.Init();
             
                    for (int iIdx = 0; iIdx < 3; iIdx++)
                    {
                        User.Instance.m_UserSkillManager.CreateItemSkill(1, battle_user.m_UserUseItem[iIdx].Item, iIdx);
                    }
                }
                Debug.Log(string.Format("{0}", battle_user.UID));
            }

            // If the team edit dialog is still visible, its start button is re-enabled and the
            // panel closed before the stage change takes the player into battle.
            UIBattleTeamEdit battle_team_ui = UIFormManager.Instance.GetUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
            if (battle_team_ui != null)
            {
                if (battle_team_ui.Visible == true)
                {
                    battle_team_ui.SetVisibleBtnStartBattle(true);
                    battle_team_ui.BtnClick_ClosePanel();
                }
            }

            // UI touch is turned back on and the pending reload state removed before entering the
            // battle stage.
            UIFormManager.Instance.EnableUITouch(true);
            User.Instance.BattleReLaod.Remove();

            // Guild PvP rooms load the guild battle stage, and every other room type loads the
            // normal PvP stage. In both branches PushStage is called with false when the current
            // stage ID equals 8, and MoveStage is used otherwise.
            if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_PVP_GUILD)
            {
                // 길드PVP
                if (StageSystem.GetCurrentStageID() == 8)
                {
                    StageSystem.PushStage<GameStage.StgBattlePVP_Guild>(false);
                }
                else
                {
                    StageSystem.MoveStage<GameStage.StgBattlePVP_Guild>();
                }
            }
            else
            {
                // 일반 PVP 및 클랜
                if (StageSystem.GetCurrentStageID() == 8)
                {
                    StageSystem.PushStage<GameStage.StgBattlePVP>(false);
                }
                else
                {
                    StageSystem.MoveStage<GameStage.StgBattlePVP>();
                }
            }

            // The returned Offset covers the header plus all user records.
            return Offset;
        }


        public static int BS_PvP_BATTLE_FINISH_NFY(byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_PvP_BATTLE_FINISH_NFY receivedPacket;
            receivedPacket = (BS_PvP_BATTLE_FINISH_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_PvP_BATTLE_FINISH_NFY));

            // Victory means the server's BattleResult equals the local ally type taken as an int.
            // For example, with MyAllyType numerically 1, a BattleResult of 1 is a win and any
            // other value is a loss.
            bool bMyVictory = (receivedPacket.BattleResult == (int)User.Instance.MyAllyType) ? true : false;

            bool bLoadingState = false;

            // The loading page counts as active only when it exists and its GameObject is active
            // in the hierarchy.
            UILoadingPage uiLoadingPage = UIFormManager.Instance.FindUIForm<UILoadingPage>("Loading_Renewal");
            if (uiLoadingPage != null)
            {
                if (uiLoadingPage.gameObject.activeInHierarchy == true)
                {
                    bLoadingState = true;
                }
            }

            // While a battle reload is in progress behind a visible loading page, the result is
            // not shown. Only IsFinishBattle is set, so the finish can be applied once loading
            // completes.
            if (User.Instance.BattleReLaod.IsReLoad == true && bLoadingState == true)
            {
                User.Instance.BattleReLaod.IsFinishBattle = true;
            }
            else
            {
                // When the PvP battle UI exists, the result and the DieUnique from the packet are
                // shown immediately. When it does not exist, the same deferral flag as above is
                // set instead.
                if (UIBattlePVP.Instance != null)
                {
                    UIBattlePVP.Instance.SetFinish(bMyVictory, receivedPacket.DieUnique);

                    UIPVP_LobbyBattleMatch uiPanel = UIFormManager.Instance.GetUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch");
                    if (uiPanel != null)
                    {
                        // Only a match panel whose room type is plain PVP stops the battle net
                        // check and quits the battle connection here. The net check is stopped
                        // first, and other room types keep both running.
                        if (uiPanel.BattleRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_PVP)
                        {
                            foundation.NrTSingleton<Net_BattleCheck>.Instance.NetCheckSTOP();
                            // 실제 여긴 타지만 에러 팝업방지
                            BaseNet_Battle.GetInstance().Quit();
                        }
                    }
                }
                else
                {
                    User.Instance.BattleReLaod.IsFinishBattle = true;
                }
            }

            // Only the header is consumed, because this packet carries no sub-packets.
            return TotalSize;
        }

        public static int BS_PVP_BATTLE_FINISH_ACK(byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_PVP_BATTLE_FINISH_ACK receivedPacket;
            receivedPacket = (BS_PVP_BATTLE_FINISH_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_PVP_BATTLE_FINISH_ACK));

            int Offset = TotalSize;

            // The user records are deserialized only to advance Offset past them, so the returned
            // length spans the whole packet.
            for (int i = 0; i < (int)receivedPacket.subPacketCnt; i++)
            {
                PvPBattlRoomUser battle_user = (PvPBattlRoomUser)ReceivePakcet.DeserializePacket(btBuffer, (iIndex + Offset), out TotalSize, typeof(PvPBattlRoomUser));
                Offset += TotalSize;
            }

            // An item unique of zero or below means no item came with the result, so the medal
            // handling is skipped.
            if (receivedPacket._ItemData.clItem.i32ItemUnique > 0)
            {
                ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(receivedPacket._ItemData.clItem.i32ItemUnique);

                if (itemInfo != null && itemInfo.IsItemAtb((long)eITEM_ATB.IS_SHOW_CHANGED_PVPMEDAL))
                {
                    // The current count is read before SetItemAddDec applies the packet item,
                    // because afterwards the inventory already holds the new total.
                    long beforeChangeMedalPoint = User.Instance.ItemInventory.GetItemNumByItemPosTypeItemUnique(eITEM_POSTYPE.INVEN_NORMAL, receivedPacket._ItemData.clItem.i32ItemUnique);

                    User.Instance.SetItemAddDec(receivedPacket._ItemData, true);

                    UIBattleFinishNormal_Renew uiPanel = UIFormManager.Instance.GetUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");
                    if (uiPanel != null)
                    {
                        // The change is the packet's new total minus the earlier count. For
                        // example, 120 held before and 150 in the packet shows 30. A drop shows as
                        // a negative number.
                        long changedMadelPoint = receivedPacket._ItemData.clItem.i64ItemNum - beforeChangeMedalPoint;
                        uiPanel.SetMedalPoint(changedMadelPoint);
                    }
                }
            }

            if (UIBattlePVP.Instance != null)
            {
                // The PvP UI receives only the battle result here, with null and zeros for the
                // other arguments.
                UIBattlePVP.Instance.SetFinishInfo(null, receivedPacket.BattleResult, 0, 0);
            }

            //해금 시간 체크
            for (int idx = 0; idx < 20; idx++)
            {
                // Twenty condition slots are scanned. A unique of zero or below marks an empty
                // slot and is skipped, so empty slots may appear anywhere in the array.
                if (receivedPacket.i16ConditionUnique[idx] <= 0)
                    continue;

                // Each filled slot passes its unique and the value at the same index, so the two
                // arrays are paired by position.
                User.Instance.SetHeroUnlockCondition(receivedPacket.i16ConditionUnique[idx], receivedPacket.i64ConditionValue[idx]);

                // 디버그 모드일때만
                if (TsPlatform.IsEditor)
                {
                    if (receivedPacket.i16ConditionUnique[idx] > 0)
                    {
                        Debug.LogError("BS_PVP_BATTLE_FINISH_ACK ConditionUnique : " + receivedPacket.i16ConditionUnique[idx] + " ConditionValue : " + receivedPacket.i64ConditionValue[idx]);
                    }
                }
            }
            // User sub-data is applied only when its type is positive. A type of zero or below
            // leaves the user's sub-data untouched.
            if (receivedPacket.i16UserSubDataType > 0)
            {
                User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)receivedPacket.i16UserSubDataType, receivedPacket.i64UserSubDataValue);
            }

            // The returned Offset includes the header and every skipped user record.
            return Offset;
        }

        /// <summary>
        /// 점수변경
        /// </summary>
        public static int BS_PVP_BATTLE_SCORE_NFY(byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_PVP_BATTLE_SCORE_NFY receivedPacket;
            receivedPacket = (BS_PVP_BATTLE_SCORE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_PVP_BATTLE_SCORE_NFY));

            UIBattlePVP_Panel uiPanel = UIFormManager.Instance.GetUIForm<UIBattlePVP_Panel>("Battle_PVP_Main");
            if (uiPanel != null)
            {
                // Both team scores are passed to the main PvP panel together. They are dropped
                // when that form is not loaded.
                uiPanel.CountScore(receivedPacket.i32ScoreA, receivedPacket.i32ScoreB);
            }

            return TotalSize;
        }

        public static int BS_PVP_BATTLE_KDINFO_NFY(byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_PVP_BATTLE_KDINFO_NFY receivedPacket;
            receivedPacket = (BS_PVP_BATTLE_KDINFO_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_PVP_BATTLE_KDINFO_NFY));

            // The kill/death message code, the killer's character unique and the victim's
            // character unique go straight to the die notification.
            UIFormManager.Instance.OpenPvpDieNotify(receivedPacket.i32KDMessage, receivedPacket.i64KillCharUnique, receivedPacket.i64DeathCharUnique);

            return TotalSize;
        }

        /// <summary>
        /// 부활을 시킨다..
        /// </summary>
        public static int BS_PVP_BATTLE_RESPAWN_NFY(byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_PVP_BATTLE_RESPAWN_NFY receivedPacket;
            receivedPacket = (BS_PVP_BATTLE_RESPAWN_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_PVP_BATTLE_RESPAWN_NFY));

            // The respawned actor gets the packet's HP before being flagged alive again. An
            // unknown unique is ignored without error.
            Actor actor = ActorManager.Instance.GetActor(receivedPacket.i64CharUnique);
            if (actor != null)
            {
                actor.PlayData.SetHP(receivedPacket.fCharHP, HitType.ATTACK);
                actor.MonoSPU.SetLiveOrDie(true);

                // For the local player's actor, the grayscale screen effect is removed and the
                // automatic battle camera re-enabled.
                if (actor.UserID == User.Instance.UserID)
                {
                    MelreLix.ShaderUtility.EnabledGrayScale(false);
                    CameraBattle.Instance.SetAutoCameraMoveUse(true);
                }
            }

            // The waiting character named in the packet is revived the same way, independently of
            // whether the first actor was found.
            Actor waitActor = ActorManager.Instance.GetActor(receivedPacket.i64WaitCharUnique);
            if (waitActor != null)
            {
                waitActor.PlayData.SetHP(receivedPacket.fWaitCharHP, HitType.ATTACK);
                waitActor.MonoSPU.SetLiveOrDie(true);
            }

            return TotalSize;
        }

        /// <summary>
        /// PVE 마나풀 조작.
        /// </summary>
        public static int BS_PVE_MANA_POOL_NFY(byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_PVE_MANA_POOL_NFY receivedPacket;
            receivedPacket = (BS_PVE_MANA_POOL_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_PVE_MANA_POOL_NFY));

            // The mana value is applied only when both the user ID and the battle room unique
            // match, so a packet for another user or an earlier room changes nothing.
            if (User.Instance.UserID == receivedPacket.UserID &&
                User.Instance.BattleRoomUnique == receivedPacket.BattleUnique)
            {
                UIBattle.Instance.ManaPool = receivedPacket.ManaPoint;

                UIBattle_Main uiPanel = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main");

                List<Actor> allyActor = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
            }
            return TotalSize;
        }

        /// <summary>
        /// PVP 마나풀 조작.
        /// </summary>
        public static int BS_PVP_MANA_POOL_NFY(byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_PVP_MANA_POOL_NFY receivedPacket;
            receivedPacket = (BS_PVP_MANA_POOL_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_PVP_MANA_POOL_NFY));

            // Same room and user match as the PVE handler, but the value is written to the PvP
            // battle UI instead.
            if (User.Instance.UserID == receivedPacket.UserID &&
                User.Instance.BattleRoomUnique == receivedPacket.BattleUnique)
            {
                UIBattlePVP.Instance.ManaPool = receivedPacket.ManaPoint;

                UIBattle_Main uiPanel = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main");

                List<Actor> allyActor = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
            }
            return TotalSize;
        }


        public static int BS_BATTLE_USE_DASH_ACK(byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_BATTLE_USE_DASH_ACK receivedPacket;
            receivedPacket = (BS_BATTLE_USE_DASH_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_BATTLE_USE_DASH_ACK));

            // The dash result applies to whichever actor the packet names, not only the local
            // player's.
            Actor actor = ActorManager.Instance.GetActor(receivedPacket.i64CharUnique);
            if (actor != null)
            {
                // Only raid rooms and the raid tutorial move the actor on a forced dash. Other
                // rooms handle the result only in the block below.
                if (User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_RAID ||
                    User.Instance.IsRaidTutorial())
                {
                    //대시 요청이 강제 결과
                    if (receivedPacket.i32result == (int)eRESULT.R_SUCCESS_FORCE_DASH)
                    {
                        Skill skill = actor.SkillMgr.GetDashSkill();
                        if (skill != null)
                        {
                            Vector3 vecPosition = new Vector3(receivedPacket.x, receivedPacket.y, receivedPacket.z);
                            Char_Define.eCharAnimationType eCharAnimationType = skill.GetSkillAnimation();

                            // The dash state receives three values in this order: the dash skill's
                            // animation, the server's target position and the actor's current
                            // path-finding flag.
                            actor.MonoSPU.ChangeState(actor.MonoSPU.spuDash, new ValueType[3] { eCharAnimationType, vecPosition, actor.navGridAgent.GridAgent.isFindPath });
                        }
                    }
                }

                // R_SUCCESS_FORCE_DASH clears the actor's skill effect. Any other result takes the
                // failure branch.
                if (receivedPacket.i32result == (int)eRESULT.R_SUCCESS_FORCE_DASH)
                {
                    actor.MonoSPU.DeleteSkillEffect();
                }
                else
                {
                    // The failure text is shown only for an actor owned by the local user, and the
                    // actor is returned to the stay state in every failure case.
                    UIBattle_Skill_Message msgUi = UIFormManager.Instance.GetUIForm<UIBattle_Skill_Message>("Skill_Message");
                    if (msgUi != null)
                    {
                        if (actor.UserID == User.Instance.UserID)
                        {
                            var szMsg = NrTSingleton<TableText>.Instance.GetText("notify", "107");
                            msgUi.InputMessageToUnique(actor.CharUnique, szMsg);
                        }
                    }

                    actor.MonoSPU.ChangeState(actor.MonoSPU.spuStay);
                }
            }

            return TotalSize;
        }

        public static int BS_PVP_BATTLE_USE_DASH_ACK(byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_PVP_BATTLE_USE_DASH_ACK receivedPacket;
            receivedPacket = (BS_PVP_BATTLE_USE_DASH_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_PVP_BATTLE_USE_DASH_ACK));

            // The PvP dash result is applied only in PvP or PvP practice rooms. Other room types
            // consume the packet with no effect.
            if (User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice())
            {
                // The target is the local player's battle actor, not a character unique from the
                // packet.
                Actor actor = ActorManager.Instance.GetMyActorInBattle();
                if (actor != null)
                {
                    //대시 요청이 강제 결과
                    if (receivedPacket.i32result == (int)eRESULT.R_SUCCESS_FORCE_DASH)
                    {
                        // With no dash skill on the actor, a forced dash result does nothing.
                        Skill skill = actor.SkillMgr.GetDashSkill();
                        if (skill != null)
                        {
                            Vector3 vecPosition = new Vector3(receivedPacket.x, receivedPacket.y, receivedPacket.z);
                            Char_Define.eCharAnimationType eCharAnimationType = skill.GetSkillAnimation();

                            actor.MonoSPU.ChangeState(actor.MonoSPU.spuDash, new ValueType[3] { eCharAnimationType, vecPosition, actor.navGridAgent.GridAgent.isFindPath });
                        }
                    }
                    else
                    {
                        // On any other result, the message is shown when the skill message form
                        // exists, and the actor is always returned to the stay state.
                        UIBattle_Skill_Message msgUi = UIFormManager.Instance.GetUIForm<UIBattle_Skill_Message>("Skill_Message");
                        if (msgUi != null)
                        {
                            var szMsg = NrTSingleton<TableText>.Instance.GetText("notify", "107");
                            msgUi.InputMessageToUnique(actor.CharUnique, szMsg);
                        }

                        actor.MonoSPU.ChangeState(actor.MonoSPU.spuStay);
                    }
                }
            }          

            return TotalSize;
        }

        public static int BS_BATTLE_CHANGE_CHAR_ACK(byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_BATTLE_CHANGE_CHAR_ACK receivedPacket;
            receivedPacket = (BS_BATTLE_CHANGE_CHAR_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_BATTLE_CHANGE_CHAR_ACK));

            // actor is the character being switched in (i64ChangeCharUnique), and changingActor is
            // the one leaving the field (i64CharUnique).
            Actor actor = ActorManager.Instance.GetActor(receivedPacket.i64ChangeCharUnique);
			if (actor != null)
			{
				// On R_OK the swap is applied only if the incoming actor is still alive. A dead
				// actor leaves every field unchanged.
				if (receivedPacket.i16Result == (short)eRESULT.R_OK)
				{
					if (actor.PlayData.isDie() == false)
					{
						actor.PlayData.SetHP(receivedPacket.fCharHP, HitType.ATTACK);

						Actor changingActor = ActorManager.Instance.GetActor(receivedPacket.i64CharUnique);
						if (changingActor != null)
						{
							// The incoming actor's buff icons are reset, and the fighting flags
							// are swapped so that only the incoming actor is marked as fighting.
							actor.PlayData.InitAllBuffIcon();

							actor.PlayData.IsFighting = true;
							changingActor.PlayData.IsFighting = false;

							// The outgoing actor's direction grid is hidden and its problem state
							// reset before it leaves the field.
							changingActor.PlayData.SetActiveDirectionGrid(false);
							changingActor.InitProblemState();

                            // The character panel and group selection follow the swap only for the
                            // local user's character, and only when focus was on the outgoing
                            // actor.
                            if (COMMON_Type.IsMyChar(User.Instance.UserID, actor.UserID,User.Instance.eRoomType, actor.PlayData.BattleSlot))
							{
								if (User.Instance.FocusUnique == changingActor.CharUnique)
								{
									UICharacters uiCharacters = UIFormManager.Instance.GetUIForm<UICharacters>("CHARACTERS");
									if (uiCharacters != null)
									{
										uiCharacters.ChangeUIMyCharInfo(changingActor, actor);
										uiCharacters.InitTagCoolTime();
									}

									GroupCenter.Instance.SelectOneCharacter(actor.CharUnique);
								}
							}
						}
					}
				}
				else
				{
					eRESULT result = (eRESULT)receivedPacket.i16Result;
					string Msg = string.Empty;
					bool bOpenResultMessage = false;
					// Only SELECTED_CHARACTERS_ARE_NOT_CHANGEABLE sets bOpenResultMessage. The
					// other results only fill Msg, and no notification opens for them.
					switch (result)
					{
                        case eRESULT.DOES_NOT_HAVE_CHANGEABLE_CHARACTERS:
							{
								Msg = NrTSingleton<TableText>.Instance.GetText("notify", "133");
							}
							break;
                        case eRESULT.SELECTED_CHARACTERS_ARE_NOT_CHANGEABLE:
							{
								Msg = NrTSingleton<TableText>.Instance.GetText("notify", "133");
								bOpenResultMessage = true;
							}
							break;
                        case eRESULT.SERVER_ERROR:
							{
								Msg = result.ToString();
							}
							break;
                        case eRESULT.INVALID_PARAMETER:
							{
								Msg = result.ToString();
							}
							break;
                        case eRESULT.DO_NOT_MATCH_CHARACTER_DATA:
							{
								Msg = result.ToString();
							}
							break;
                        default:
                            {
                                Msg = result.ToString();
                            }
                            break;

					}

					//캐릭터 교체 실패일경우 교체 카드를 선택했으며, 맵강화 버프에 의해 교체가 거부되었을떄만 노티 출력
                    if (COMMON_Type.IsMyChar(User.Instance.UserID, actor.UserID, User.Instance.eRoomType, actor.PlayData.BattleSlot) && bOpenResultMessage == true)
					{
						UIFormManager.Instance.OpenNotify(Msg, 2.5f);
					}
				}
			}
	
            // The automatic battle camera is re-enabled after every outcome, including failures
            // and an unknown actor.
            if (CameraBattle.Instance != null)
            {
                CameraBattle.Instance.SetAutoCameraMoveUse(true);
            }

            return TotalSize;
        }

        public static int BS_PVP_BATTLE_CHANGE_CHAR_ACK(byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_PVP_BATTLE_CHANGE_CHAR_ACK receivedPacket;
            receivedPacket = (BS_PVP_BATTLE_CHANGE_CHAR_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_PVP_BATTLE_CHANGE_CHAR_ACK));

            // The swap is handled in PvP, guild PvP and PvP practice rooms. In any other room the
            // packet is consumed without effect.
            if (User.Instance.IsBattlePVP() || User.Instance.IsBattleGuildPVP() || User.Instance.IsBattlePVP_Practice())
            {
                // i64FigthUnique is the character being switched in and i64WaitUnique the one
                // being sent to wait. The fighting flags swap accordingly.
                Actor actor = ActorManager.Instance.GetActor(receivedPacket.i64FigthUnique);
                if (actor != null)
                {
                    if (receivedPacket.i16Result == (short)eRESULT.R_OK)
                    {
                        if (actor.PlayData.isDie() == false)
                        {
                            actor.PlayData.SetHP(receivedPacket.fCharHP, HitType.ATTACK);

                            Actor waitActor = ActorManager.Instance.GetActor(receivedPacket.i64WaitUnique);
                            if (waitActor != null)
                            {
                                actor.PlayData.IsFighting = true;
                                waitActor.PlayData.IsFighting = false;

                                waitActor.PlayData.SetActiveDirectionGrid(false);

                                if (COMMON_Type.IsMyChar(User.Instance.UserID, actor.UserID, User.Instance.eRoomType, actor.PlayData.BattleSlot))
                                {
                                    // The character panel and focus swap apply only in PvP and
                                    // practice rooms. Guild PvP skips them even for the local
                                    // user's characters.
                                    if (User.Instance.FocusUnique == waitActor.CharUnique && (User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice()))
                                    {
                                        UICharacters uiCharacters = UIFormManager.Instance.GetUIForm<UICharacters>("CHARACTERS");
                                        if (uiCharacters != null)
                                        {
                                            uiCharacters.ChangeUIMyCharInfo(waitActor, actor);
                                            uiCharacters.InitTagCoolTime();
                                        }

                                        GroupCenter.Instance.SelectOneCharacter(actor.CharUnique);
                                    }
                                }
                            }

                            // 스쿼드 배틀 체력바 변경 갱신
                            if (true == User.Instance.IsBattleGuildPVP())
                            {
                                // In guild PvP the contribution panel refreshes soldier state
                                // after the HP change. It is looked up with FindUIForm and skipped
                                // when absent.
                                UIBattle_Raid_Main_Contribute uiContribute = UIFormManager.Instance.FindUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");
                                if (null != uiContribute)
                                {
                                    uiContribute.UpdateSoldierStateDT();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Failure handling matches the non-PvP handler: only
                        // SELECTED_CHARACTERS_ARE_NOT_CHANGEABLE opens a 2.5 second notification,
                        // and only for the local user's character.
                        eRESULT result = (eRESULT)receivedPacket.i16Result;
                        string Msg = string.Empty;
                        bool bOpenResultMessage = false;
                        switch (result)
                        {
                            case eRESULT.DOES_NOT_HAVE_CHANGEABLE_CHARACTERS:
                                {
                                    Msg = NrTSingleton<TableText>.Instance.GetText("notify", "133");
                                }
                                break;
                            case eRESULT.SELECTED_CHARACTERS_ARE_NOT_CHANGEABLE:
                                {
                                    Msg = NrTSingleton<TableText>.Instance.GetText("notify", "133");
                                    bOpenResultMessage = true;
                                }
                                break;
                            case eRESULT.SERVER_ERROR:
                                {
                                    Msg = result.ToString();
                                }
                                break;
                            case eRESULT.INVALID_PARAMETER:
                                {
                                    Msg = result.ToString();
                                }
                                break;
                            case eRESULT.DO_NOT_MATCH_CHARACTER_DATA:
                                {
                                    Msg = result.ToString();
                                }
                                break;
                            default:
                                {
                                    Msg = result.ToString();
                                }
                                break;
                        }

                        if (COMMON_Type.IsMyChar(User.Instance.UserID, actor.UserID, User.Instance.eRoomType, actor.PlayData.BattleSlot) && bOpenResultMessage == true)
                        {
                            UIFormManager.Instance.OpenNotify(Msg, 2.5f);
                        }
                    }
                }
            }
         
            // The automatic camera is re-enabled whatever the result or room type.
            if (CameraBattle.Instance != null)
            {
                CameraBattle.Instance.SetAutoCameraMoveUse(true);
            }

            return TotalSize;
        }

        /// <summary>
        /// 전투 중 좌표 변경 하지 않는 캐릭터의 HP 변경을 위해 사용.
        /// 클라에서 오토배틀 사용시 YggdrasilTree의 잘 못된 HP 수정을 위해 사용
        /// </summary>
        public static int BS_BATTLE_SYNCHRO_HP_NFY(byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_BATTLE_SYNCHRO_HP_NFY receivedPacket;
            receivedPacket = (BS_BATTLE_SYNCHRO_HP_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_BATTLE_SYNCHRO_HP_NFY));

            // The actor's HP is overwritten with the server value and not adjusted relative to it.
            // Unknown uniques are ignored.
            Actor actor = ActorManager.Instance.GetActor(receivedPacket.i64CharUnique);
            if (actor != null)
            {
                actor.PlayData.SetHP(receivedPacket.fHP, HitType.ATTACK);
            }

            return TotalSize;
        }

        /// <summary>
        /// 공격력(어빌1, 어빌3) 적용되는 본체 및 부하에 주는 최종 대미지로 기여도 적용.
        /// </summary>
        public static int BS_CONTRIBUTION_NFY(byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_CONTRIBUTION_NFY receivedPacket;
            receivedPacket = (BS_CONTRIBUTION_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_CONTRIBUTION_NFY));

            // The boss retarget runs only when the target actor exists on the client.
            Actor TargetActor = ActorManager.Instance.GetActor(receivedPacket.i64BossTargetUnique);
            if (TargetActor != null)
            {
                List<Actor> _BossActorList = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);

                // Only the first raid-kind enemy in the list is retargeted. Both the actor
                // reference and its unique are set, then the loop stops.
                for (int i = 0; i < _BossActorList.Count; i++)
                {
                    Actor BossMonster = _BossActorList[i];

                    if (BossMonster.PlayData.CharInfo.eEnemyKind == eEnemyKind.eEnemyKind_Raid)
                    {
                        BossMonster.PlayData.TargetActor = TargetActor;
                        BossMonster.PlayData.TargetUnique = TargetActor.CharUnique;
                        break;
                    }
                }
            }

            // Every contribution sub-packet is read into the list, even when no panel will show
            // it, so Offset always covers the whole packet.
            List<CONTRIBUTIONPOINT_SUB_PACKET> _contribute_list = new List<CONTRIBUTIONPOINT_SUB_PACKET>();
            int Offset = TotalSize;
            for (int i = 0; i < receivedPacket.subPacketCnt; i++)
            {
                CONTRIBUTIONPOINT_SUB_PACKET contribute = (CONTRIBUTIONPOINT_SUB_PACKET)ReceivePakcet.DeserializePacket(btBuffer, (iIndex + Offset), out TotalSize, typeof(CONTRIBUTIONPOINT_SUB_PACKET));
                Offset += TotalSize;

                _contribute_list.Add(contribute);
            }

            UIBattle_Raid_Main_Contribute contribute_ui = UIFormManager.Instance.GetUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");
            if (contribute_ui != null)
            {
                // The list reaches the panel only when the form exists and the guild battle type
                // is not NONE. Otherwise it is built and discarded.
                if( User.Instance.GuildBattleType != eGuildBattleType.NONE )
                    contribute_ui.SetContribute(_contribute_list);
            }

            // The returned Offset covers the header plus every contribution record.
            return Offset;
        }

        public static int BS_RELOAD_NDT_ACK(byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_RELOAD_NDT_ACK receivedPacket;
            receivedPacket = (BS_RELOAD_NDT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_RELOAD_NDT_ACK));

            int Offset = TotalSize;

            // The reload command string is converted with TKString.NEWString and logged, as a
            // normal log on success and as an error on failure. No other state changes.
            if (receivedPacket.bReload == true)
            {
                Debug.Log("Reload Success " + TKString.NEWString( receivedPacket.strReloadCommand) );
            }
            else
            {
                Debug.LogError("Reload Fail " + TKString.NEWString( receivedPacket.strReloadCommand ) );
            }


            return Offset;
        }

        public static int BS_CONTENTLIMIT_INFO_ACK(byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_CONTENTLIMIT_INFO_ACK receivedPacket;
            receivedPacket = (BS_CONTENTLIMIT_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_CONTENTLIMIT_INFO_ACK));

            // The content limit table is cleared first, so each packet replaces it entirely. A
            // packet with zero sub-packets leaves it empty.
            NrTSingleton<ContentLimit>.Instance.Clear();

            int Offset = TotalSize;

            // Each ContentLimitInfo record is read at the running offset and added in packet
            // order.
            for (int i = 0; i < (int)receivedPacket.subPacketCnt; ++i)
            {
                ContentLimitInfo packet = (ContentLimitInfo)ReceivePakcet.DeserializePacket(btBuffer, (iIndex + Offset), out TotalSize, typeof(ContentLimitInfo));
                Offset += TotalSize;

                NrTSingleton<ContentLimit>.Instance.AddContentLimitInfo(packet);
            }

            return Offset;
        }
        /// <summary>
        /// 스미스에서 쓰는 아이템 사용 AR
        /// </summary>
        public static int BS_ITEM_USE_WILL_ACK(byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_ITEM_USE_WILL_ACK receivedPacket;
            receivedPacket = (BS_ITEM_USE_WILL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_ITEM_USE_WILL_ACK));

            // UseItem is reset before the result check, so the flag clears on failure as well as
            // on success.
            User.Instance.UseItem = false;

            if (receivedPacket.i32Result == 0)
            {
                // On result 0 the item count is set to the server's current amount in the slot
                // given by the packet. The inventory position type is derived from the item's
                // type.
                ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo((int)receivedPacket.ItemUnique);
                if (itemInfo != null)
                {
                    eITEM_POSTYPE eItemPostype = Define_Item.GetItemPosTypeByItemType(itemInfo.eItemType);
                    User.Instance.ItemInventory.SetItemNum(receivedPacket.ItemSerialNumber, eItemPostype,
                                                                 receivedPacket.ItemInvSlot, receivedPacket.CurrentItemNum);
                }
                // The smithy item detail form closes on success even when the item info lookup
                // returned null and no count was updated.
                UIFormManager.Instance.CloseUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL");
            }
            return TotalSize;
        }

        public static int BS_USER_WEALTH_NFY(byte[] btBuffer, int iIndex)
        {
            int TotalSize = 0;
            BS_USER_WEALTH_NFY receivedPacket;
            receivedPacket = (BS_USER_WEALTH_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out TotalSize, typeof(BS_USER_WEALTH_NFY));
            // The money held before the update is logged next to the server's value, and
            // SetMakeItem is only text inside the log message.
            Debug.LogError("SetMakeItem MONEY_NUM :"+ User.Instance.Money() + " clItem i64ItemNum: "+ receivedPacket.CurrentMoney );
            // The money total is replaced with the server's current amount, not incremented by it.
            User.Instance.SetMoney(receivedPacket.CurrentMoney, true);
            return TotalSize;
        }
        #endregion
    }
}
