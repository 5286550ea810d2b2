/*
 * Static handlers turn received battle and PvP packets into client state. Each one deserializes
 * its packet type from the byte buffer at the given index through ReceivePakcet.DeserializePacket,
 * then returns the value that call wrote to its out argument. The handlers share state through
 * singletons. User.Instance holds the room type, ally side, event scene, room state and
 * auto-battle mode. UIBattle.Instance holds the finish flags, and ActorManager.Instance supplies
 * actors by unique value. BS_PVP_BATTLE_ROOM_IN_ACK writes eRoomType and MyAllyType, which
 * BS_BATTLE_FINISH_NFY and the event-scene NFY handler later read; many of the other handlers only
 * deserialize and read no field.
 */
using UnityEngine;
using Teldetec.Memory;
using Teldetec.COMMON;
using foundation;
using System.Collections.Generic;
using MelreLix;

namespace PROTOCOL
{
    partial class NrReceiveBattle :BaseReceive
    {
        /// <summary>
        /// Stores the battle outcome on UIBattle.Instance: the win flag, the finished flag and the
        /// unique value from DieUnique, in that order. It returns whatever DeserializePacket wrote
        /// to substract.
        /// </summary>
        public static int BS_BATTLE_FINISH_NFY(byte[] btBuffer, int iIndex)
        {
            int substract = 0;
            PROTOCOL.BATTLE.BS_BATTLE_FINISH_NFY stPacket = (PROTOCOL.BATTLE.BS_BATTLE_FINISH_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out substract, typeof(PROTOCOL.BATTLE.BS_BATTLE_FINISH_NFY));
            // FinishResult is true only when BattleResult equals 31 exactly; any other value, such
            // as 30 or 32, gives false.
            UIBattle.Instance.FinishResult = (stPacket.BattleResult==31) ? true : false;
            // In a room whose type is _10_PVP the packet's result is overridden, so FinishResult
            // ends true whatever BattleResult held. This relies on eRoomType having already been
            // set, as BS_PVP_BATTLE_ROOM_IN_ACK does.
            if (User.Instance.eRoomType == eBattleRoomType._10_PVP)
            {
                UIBattle.Instance.FinishResult = true;
            }
            UIBattle.Instance.IsBattleFinish = true;
            UIBattle.Instance.DieActorUnique = stPacket.DieUnique;
            return substract;
        }



        /// <summary>
        /// Copies the server-sent x, y and z into a new Vector3 and writes it to the actor's
        /// MonoSPU._v3KnockbackPos; the handler itself moves nothing.
        /// </summary>
        public static int BS_POSITION_KNOCKBACK_NFY(byte[] btBuffer, int iIndex)
        {
            int substract = 0;
            PROTOCOL.BATTLE.BS_POSITION_KNOCKBACK_NFY stPacket = (PROTOCOL.BATTLE.BS_POSITION_KNOCKBACK_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out substract, typeof(PROTOCOL.BATTLE.BS_POSITION_KNOCKBACK_NFY));

            Actor actor = ActorManager.Instance.GetActor(stPacket.CharUnique);
            // When CharUnique matches no actor, the position is dropped without any error, and
            // substract is still returned.
            if (actor != null)
            {
                actor.MonoSPU._v3KnockbackPos = new Vector3(stPacket.x, stPacket.y, stPacket.z);
            }

            return substract;
        }

        //보스등장 이벤트 씬 ACK
        public static int BS_BATTLE_ROOM_USER_EVENTSCENE_ACK(byte[] btBuffer, int iIndex)
        {
            // Handles the reply to this user's own event-scene change, shown in the existing
            // comment as the boss appearance event scene.
            int substract = 0;
            PROTOCOL.BATTLE.BS_BATTLE_ROOM_USER_EVENTSCENE_ACK stPacket = (PROTOCOL.BATTLE.BS_BATTLE_ROOM_USER_EVENTSCENE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out substract, typeof(PROTOCOL.BATTLE.BS_BATTLE_ROOM_USER_EVENTSCENE_ACK));

                // EventScene is overwritten before the check below, so the comparison reads the
                // scene just received, not the previous one.
                User.Instance.EventScene = (eBattleRoomEventScene)stPacket.byUserEventScene;
            
            // 보스 액션 탈출 했을때
            if (User.Instance.EventScene == eBattleRoomEventScene.NONE)
            {
                // GetUIForm looks the form up rather than opening it, unlike the NFY handler's
                // NONE branch; when it returns null the raid timer is not started.
                UIBattle_Main battleMainUI = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main", "UI Root (2D)", TsLoadRequest.LoadType.None);
                if (battleMainUI != null)
                {
                    battleMainUI.StartRaidTime(stPacket.StartBattleTime);
                }
            }
            return substract;
        }
        
        //보스등장 이벤트 씬 NFY
        public static int BS_BATTLE_ROOM_USER_EVENTSCENE_NFY(byte[] btBuffer, int iIndex)
        {
            // Drives the boss event-scene presentation. A packet with UserID 0 is a room-wide
            // change. A scene other than NONE hides chat, stops automatic camera movement and
            // attaches a camera action chosen by map type and scene, while NONE reopens the battle
            // UI, restarts the raid timer and resumes the camera. A packet with any other UserID
            // only copies byUserEventScene into EventScene.
            int substract = 0;
            PROTOCOL.BATTLE.BS_BATTLE_ROOM_USER_EVENTSCENE_NFY stPacket = (PROTOCOL.BATTLE.BS_BATTLE_ROOM_USER_EVENTSCENE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out substract, typeof(PROTOCOL.BATTLE.BS_BATTLE_ROOM_USER_EVENTSCENE_NFY));

            if (stPacket.UserID == 0)
            {
                // The room-wide case takes its scene from byBattleEventScene, while the per-user
                // else branch below uses byUserEventScene.
                User.Instance.EventScene = (eBattleRoomEventScene)stPacket.byBattleEventScene;

                if (User.Instance.EventScene != eBattleRoomEventScene.NONE)
                {
                    NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
                    CameraBattle.Instance.SetAutoCameraMoveUse(false);
                    // The map row is found by ScenarioID and BattleMapID. If no row exists, no
                    // action component is added, but chat stays hidden, the auto camera stays off
                    // and UseRevivalSkill is still set.
                    NrTableBattle_Map_Info battleMapInfo = NrTSingleton<TableBattle_Map_Info>.Instance.Get(stPacket.ScenarioID, stPacket.BattleMapID);
                    if (battleMapInfo != null)
                    {
                        if (battleMapInfo.eMapType == eBATTLE_MAPTYPE.worldraid)
                        {
                            if (User.Instance.EventScene == eBattleRoomEventScene.INTRO)
                            {
                                // The get-then-add pattern keeps a single WorldBoss_IntroAction on
                                // the main camera even if the INTRO scene arrives more than once.
                                WorldBoss_IntroAction introAction = Camera.main.gameObject.GetComponent<WorldBoss_IntroAction>();
                                if (introAction == null)
                                {
                                    introAction = Camera.main.gameObject.AddComponent<WorldBoss_IntroAction>();
                                }
                            }
                            else if (User.Instance.EventScene == eBattleRoomEventScene.MAIN)
                            {
                                // The same get-or-add pattern applies here: a WorldBoss_MainAction
                                // already on the camera is reused rather than duplicated.
                                WorldBoss_MainAction introAction = Camera.main.gameObject.GetComponent<WorldBoss_MainAction>();
                                if (introAction == null)
                                {
                                    introAction = Camera.main.gameObject.AddComponent<WorldBoss_MainAction>();
                                }
                            }
                            else if (User.Instance.EventScene == eBattleRoomEventScene.APPEAR)
                            {
                                WorldBoss_AppearAction introAction = Camera.main.gameObject.GetComponent<WorldBoss_AppearAction>();
                                if (introAction == null)
                                {
                                    introAction = Camera.main.gameObject.AddComponent<WorldBoss_AppearAction>();
                                }
                            }
                        }
                        else if (battleMapInfo.eMapType == eBATTLE_MAPTYPE.dayraid)
                        {
                            // On dayraid maps only APPEAR triggers an action; INTRO and MAIN add
                            // nothing for this map type.
                            if (User.Instance.EventScene == eBattleRoomEventScene.APPEAR)
                            {
                                WeekBoss_IntroAction introAction = Camera.main.gameObject.GetComponent<WeekBoss_IntroAction>();
                                if (introAction == null)
                                {
                                    introAction = Camera.main.gameObject.AddComponent<WeekBoss_IntroAction>();
                                    // SetMapInfo runs only when the component is newly added, so a
                                    // WeekBoss_IntroAction already on the camera keeps the map ID,
                                    // floor and difficulty it was given earlier.
                                    introAction.SetMapInfo(stPacket.BattleMapID, stPacket.FloorUnique, stPacket.DifficultyLevel);
                                }
                            }
                        }
                        else if (battleMapInfo.eMapType == eBATTLE_MAPTYPE.scenario)
                        {
                            // On scenario maps INTRO adds NormalBoss_IntroAction, and every other
                            // scene that is not NONE adds NormalBoss_AppearAction. No existing
                            // component is looked up first.
                            if (User.Instance.EventScene == eBattleRoomEventScene.INTRO)
                            {
                                NormalBoss_IntroAction introAction = Camera.main.gameObject.AddComponent<NormalBoss_IntroAction>();
                                if (introAction == null)
                                {
                                    InputTouch.Instance.SetEnable(true);
                                }
                            }
                            else
                            {
                                //보스 등장 연출 
                                NormalBoss_AppearAction introAction = Camera.main.gameObject.AddComponent<NormalBoss_AppearAction>();
                                if (introAction == null)
                                {
                                    InputTouch.Instance.SetEnable(true);
                                }
                            }
                        }
                    }
                    // UseRevivalSkill is set for every room-wide scene other than NONE, whatever
                    // the map type and whether or not the map row was found.
                    UIBattle.Instance.UseRevivalSkill = true;
                }
                else if (User.Instance.EventScene == eBattleRoomEventScene.NONE)
                {
                    // Returning to NONE reopens the NAMES, CHARACTERS and Battle_Main forms
                    // through OpenUIForm, so the timer can start here even when Battle_Main was
                    // not open before.
                    UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)");
                    UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS", TsLoadRequest.LoadType.None, "UI Root (2D)");
                    UIBattle_Main battleMainUI = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main", TsLoadRequest.LoadType.None, "UI Root (2D)");
                    if (battleMainUI != null)
                    {
                        // The raid timer restarts from the packet's StartBattleTime, and the boss
                        // HP display is hidden.
                        battleMainUI.StartRaidTime(stPacket.StartBattleTime);
                        battleMainUI.HideBossHP();
                    }
                    // This turns automatic camera movement back on after the non-NONE branch
                    // turned it off when the scene began.
                    CameraBattle.Instance.SetAutoCameraMoveUse(true);

                    // The map row is looked up again because this branch cannot use the lookup
                    // made in the non-NONE branch; a missing row skips the dayraid step.
                    NrTableBattle_Map_Info mapInfo = NrTSingleton<TableBattle_Map_Info>.Instance.Get(stPacket.ScenarioID, stPacket.BattleMapID);
                    if (mapInfo != null && mapInfo.eMapType == eBATTLE_MAPTYPE.dayraid)
                    {
                        // On dayraid maps, enemies of MyAllyType are scanned in list order and
                        // null entries are skipped. The first actor whose eEnemyKind is WeekBoss
                        // has its dmaction1 child deactivated, and the loop stops at that one
                        // boss.
                        List<Actor> enemyList = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
                        if (enemyList != null)
                        {
                            for (int i = 0; i < enemyList.Count; i++)
                            {
                                Actor enemy = enemyList[i];
                                if (enemy == null)
                                {
                                    continue;
                                }
                                if (enemy.PlayData.CharInfo.eEnemyKind == eEnemyKind.WeekBoss)
                                {
                                    Transform dmAction = ScreenUtility.GetChild(enemy.Root3DGameObject.transform, "dmaction1");
                                    dmAction.gameObject.SetActive(false);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // For a packet about another user, only the local EventScene field changes; no UI,
                // camera or component work is done.
                User.Instance.EventScene = (eBattleRoomEventScene)stPacket.byUserEventScene;
            }

            return substract;
        }

        /// <summary>
        /// Only deserializes BS_USESKILL_ACK and returns substract; no packet field is read.
        /// </summary>
        public static int BS_USESKILL_ACK(byte[] btBuffer, int iIndex)
        {
            
            int substract = 0;
            PROTOCOL.BATTLE.BS_USESKILL_ACK stPacket = (PROTOCOL.BATTLE.BS_USESKILL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out substract, typeof(PROTOCOL.BATTLE.BS_USESKILL_ACK));
            return substract;
        }


        #region ( RaidBoss 처리 )
        /// <summary>
        /// 레이드 보스 등장
        /// </summary>
        public static int BS_RAIDBOSS_ACTIVE_ACK(byte[] btBuffer, int iIndex)
        {
            int substract = 0;
            // The raid boss appearance reply is deserialized, but none of its fields are used.
            PROTOCOL.BATTLE.BS_RAIDBOSS_ACTIVE_ACK stPacket = (PROTOCOL.BATTLE.BS_RAIDBOSS_ACTIVE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out substract, typeof(PROTOCOL.BATTLE.BS_RAIDBOSS_ACTIVE_ACK));

            return substract;
        }
        #endregion


        /// <summary>
        /// ( 친구 소환에 대한 응답 )
        /// </summary>
        public static int BS_BATTLE_CALL_FRIEND_ACK(byte[] btBuffer, int iIndex)
        {
            int substract = 0;
            // The friend summon reply is deserialized and nothing else happens; substract is
            // returned.
            PROTOCOL.BATTLE.BS_BATTLE_CALL_FRIEND_ACK stPacket = (PROTOCOL.BATTLE.BS_BATTLE_CALL_FRIEND_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out substract, typeof(PROTOCOL.BATTLE.BS_BATTLE_CALL_FRIEND_ACK));

            return substract;
        }

        public static int BS_BATTLE_DEFENSE_INFO_ACK(byte[] btBuffer, int iIndex)
        {
            int substract = 0;
            // Deserialized only; no defense info is read from the packet.
            PROTOCOL.BATTLE.BS_BATTLE_DEFENSE_INFO_ACK stPacket = (PROTOCOL.BATTLE.BS_BATTLE_DEFENSE_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out substract, typeof(PROTOCOL.BATTLE.BS_BATTLE_DEFENSE_INFO_ACK));

            return substract;
        }


        /// <summary>
        /// Stores the PvP room's battle type, guild battle type and this client's ally side on
        /// User.Instance. Later handlers branch on these values, such as the finish override and
        /// the enemy list lookup.
        /// </summary>
        public static int BS_PVP_BATTLE_ROOM_IN_ACK(byte[] btBuffer, int iIndex)
        {
            // Here the out argument is iIndex itself, so the incoming index is replaced by the
            // value DeserializePacket writes. That value is then returned, giving the same result
            // as the substract style used above.
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_BATTLE_ROOM_IN_ACK));
            PROTOCOL.BATTLE.BS_PVP_BATTLE_ROOM_IN_ACK stPacket = (PROTOCOL.BATTLE.BS_PVP_BATTLE_ROOM_IN_ACK)recvPacket;

            User.Instance.eRoomType = (eBattleRoomType)stPacket.BattleRoomType;
            User.Instance.GuildBattleType = (eGuildBattleType)stPacket.GuildBattleType;
            User.Instance.MyAllyType = (eAllyType)stPacket.ally;
            return iIndex;
        }
        public static int BS_PVP_BATTLE_ROOM_DESTORY_ACK(byte[] btBuffer, int iIndex)
        {
            // The packet is deserialized only so that its i32result can be written to the Unity
            // console.
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_BATTLE_ROOM_DESTORY_ACK));
            PROTOCOL.BATTLE.BS_PVP_BATTLE_ROOM_DESTORY_ACK stPacket = (PROTOCOL.BATTLE.BS_PVP_BATTLE_ROOM_DESTORY_ACK)recvPacket;

            Debug.Log(string.Format("{0}", stPacket.i32result));

            return iIndex;
        }

        /// <summary>
        /// Updates User.Instance.RoomState. The Start state re-enables UI touch, the Block state
        /// starts the countdown on the Battle_PVP_Main panel if that form is found, and any other
        /// state is only stored.
        /// </summary>
        public static int BS_PVP_BATTLE_ROOM_STATE_NFY(byte[] btBuffer, int iIndex)
        {
            int substract = 0;
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out substract, typeof(PROTOCOL.BATTLE.BS_PVP_BATTLE_ROOM_STATE_NFY));
            PROTOCOL.BATTLE.BS_PVP_BATTLE_ROOM_STATE_NFY stPacket = (PROTOCOL.BATTLE.BS_PVP_BATTLE_ROOM_STATE_NFY)recvPacket;

            User.Instance.RoomState = (eBattleRoomState)stPacket.byBattleRoomState;

            if (User.Instance.RoomState == eBattleRoomState.eBattleRoomState_Start)
            {
                UIFormManager.Instance.EnableUITouch(true);
            }
            else if (User.Instance.RoomState == eBattleRoomState.eBattleRoomState_Block)
            {
                // The panel is looked up and not opened, so the countdown starts only when
                // GetUIForm returns a form.
                UIBattlePVP_Panel BataleBarUI = UIFormManager.Instance.GetUIForm<UIBattlePVP_Panel>("Battle_PVP_Main", "UI Root (2D)", TsLoadRequest.LoadType.None);

                if (BataleBarUI != null)
                {
                    BataleBarUI.SetBattleCountStart();
                }
            }
            return substract;
        }


        public static int BS_PVP_BATTLE_CREATE_CHARACTER_NFY(byte[] btBuffer, int iIndex)
        {
            // Character and enemy creation notifications are deserialized here, but no actor is
            // created from them.
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_BATTLE_CREATE_CHARACTER_NFY));
            PROTOCOL.BATTLE.BS_PVP_BATTLE_CREATE_CHARACTER_NFY stPacket = (PROTOCOL.BATTLE.BS_PVP_BATTLE_CREATE_CHARACTER_NFY)recvPacket;

            return iIndex;
        }

        public static int BS_PVP_BATTLE_ENEMY_CREATE_NFY(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_BATTLE_ENEMY_CREATE_NFY));
            PROTOCOL.BATTLE.BS_PVP_BATTLE_ENEMY_CREATE_NFY stPacket = (PROTOCOL.BATTLE.BS_PVP_BATTLE_ENEMY_CREATE_NFY)recvPacket;

            return iIndex;
        }

        /// <summary>
        /// This handler and the EPU handlers after it, through BS_PVP_EPU_ATTACK_STAY_NFY, only
        /// deserialize their packet and return the out value in iIndex; none of them reads a field.
        /// </summary>
        public static int BS_PVP_EPU_ATTACK_ACK(byte[] btBuffer,int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_ATTACK_ACK));

            return iIndex;
        }

        public static int BS_PVP_EPU_BULLET_ACK(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_BULLET_ACK));

            return iIndex;
        }

        public static int BS_PVP_EPU_DIE_ACK(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_DIE_ACK));

            return iIndex;
        }

        public static int BS_PVP_EPU_MOVETOSKILL_ACK(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_MOVETOSKILL_ACK));
            return iIndex;
        }

        public static int BS_PVP_EPU_SKILL_ACK(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_SKILL_ACK));

            return iIndex;
        }

        public static int BS_PVP_EPU_SKILL_DAMAGE_HIT_NFY(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_SKILL_DAMAGE_HIT_NFY));

            return iIndex;
        }

        public static int BS_PVP_EPU_HIT_NFY(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_HIT_NFY));

            return iIndex;
        }

        public static int BS_PVP_EPU_MOVEFOLLOW_ACK(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_MOVEFOLLOW_ACK));

            return iIndex;
        }

        public static int BS_PVP_EPU_MOVETOPOS_ACK(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_MOVETOPOS_ACK));

            return iIndex;
        }

        public static int BS_PVP_EPU_MOVETOPOS_NFY(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_MOVETOPOS_NFY));

            return iIndex;
        }

        public static int BS_PVP_EPU_MOVETO_ACK(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_MOVETO_ACK));

            return iIndex;
        }

        public static int BS_PVP_EPU_NONE_ACK(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_NONE_ACK));

            return iIndex;
        }

        public static int BS_PVP_EPU_STAY_ACK(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_STAY_ACK));

            return iIndex;
        }
        public static int BS_PVP_EPU_ANI_MOTION_ACK(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_ANI_MOTION_ACK));

            return iIndex;
        }

        public static int BS_PVP_EPU_ATTACK_STAY_NFY(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_ATTACK_STAY_NFY));

            return iIndex;
        }
        
        /// <summary>
        /// The position check reply is likewise deserialized and discarded.
        /// </summary>
        public static int BS_PVP_ACTOR_POS_CHECK_ACK(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_ACTOR_POS_CHECK_ACK));

            return iIndex;
        }

        /// <summary>
        /// Acts on the item-use result code. FULLID_PLAYER_POS shows the notify table text under
        /// key "37" for 2.5 seconds. ALREADY_USER_USING_ITEM switches the actor into its user-skill
        /// state with the item index and target point, and any other result does nothing here.
        /// </summary>
        public static int BS_PVP_BATTLE_USER_USE_ITEM_ACK(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_BATTLE_USER_USE_ITEM_ACK));
            PROTOCOL.BATTLE.BS_PVP_BATTLE_USER_USE_ITEM_ACK stPacket = (PROTOCOL.BATTLE.BS_PVP_BATTLE_USER_USE_ITEM_ACK)recvPacket;

            if(stPacket.i16Result == ((short)eRESULT.FULLID_PLAYER_POS))
            {
                // The key is built with 37.ToString(), so the lookup uses the string "37" in the
                // "notify" table.
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", 37.ToString()), 2.5f, 0);
            }
            else if(stPacket.i16Result == ((short)eRESULT.ALREADY_USER_USING_ITEM))
            {
                Actor actor = ActorManager.Instance.GetActor(stPacket.i64CharUnique);
                // All three conditions must hold: the actor exists, is not dead and is fighting.
                // Otherwise the state change is skipped without feedback.
                if (actor != null && !actor.PlayData.isDie() && actor.PlayData.IsFighting)
                {
                    // The slot index and the three target coordinates are passed as separate
                    // values to ChangeState along with spuUserSkill.
                    actor.MonoSPU.ChangeState(actor.MonoSPU.spuUserSkill, stPacket.index, stPacket.Target_x, stPacket.Target_y, stPacket.Target_z);
                }
            }

            return iIndex;
        }

        /// <summary>
        /// Plays the result of an item hit. For the local user's actor, the skill slot given by
        /// index refreshes its icon count, plays its effect and restarts its cooldown. For any
        /// other actor, the effect is played by character and skill unique values instead.
        /// </summary>
        public static int BS_PVP_BATTLE_USER_USE_ITEM_HIT_ACK(byte[] btBuffer, int iIndex)
        {
            int substract = 0;
            PROTOCOL.BATTLE.BS_PVP_BATTLE_USER_USE_ITEM_HIT_ACK stPacket = (PROTOCOL.BATTLE.BS_PVP_BATTLE_USER_USE_ITEM_HIT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out substract, typeof(PROTOCOL.BATTLE.BS_PVP_BATTLE_USER_USE_ITEM_HIT_ACK));


            
            Actor actor = ActorManager.Instance.GetActor(stPacket.charUnique);
            if (actor != null)
            {

                // The target point is built once and used by both branches, the local user's and
                // the other player's.
                Vector3 v3Pos = new Vector3(stPacket.Target_x, stPacket.Target_y, stPacket.Target_z);

                //user인 경우에만 적용
                if (actor.UserID == User.Instance.UserID)
                {
                    // The slot is looked up by the packet's index. If GetUserSkill returns null,
                    // no icon update, effect or cooldown reset happens.
                    UserSkill userSkill = User.Instance.m_UserSkillManager.GetUserSkill(stPacket.index);
                    if (userSkill != null)
                    {

                        
                        if (userSkill._uiIcon != null)
                            userSkill._uiIcon.SetItemCount();

                        userSkill.UseEffect(v3Pos, false);
                        // InitCoolTime runs only after UseEffect, and only for a skill that was
                        // found.
                        User.Instance.m_UserSkillManager.InitCoolTime(stPacket.index);
                    }
                }
                else
                {
                    //상대방인 경우 
                   
                    User.Instance.m_UserSkillManager.UseEffect(stPacket.charUnique,
                                                                        stPacket.skillUnique,
                                                                        v3Pos);
                }
            }
            
            return substract;
        }
        
        /// <summary>
        /// Applies the server's skill-use result to an actor. Depending on i16Result, the skill's
        /// cooldown is reset or adjusted, or its non-target area position is reset. The result is
        /// then passed to the Skill_Message form if it is found, and a SMASH_ATTACK skill has
        /// _actionChange cleared.
        /// </summary>
        public static int BS_PVP_EPU_USE_SKILL_ACK(byte[] btBuffer, int iIndex)
        {
            PROTOCOL.BATTLE.BS_PVP_EPU_USE_SKILL_ACK stPacket = (PROTOCOL.BATTLE.BS_PVP_EPU_USE_SKILL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_USE_SKILL_ACK));
            
            // The actor must both pass ExistActor, with Unique cast to int, and be returned
            // non-null by GetActor; otherwise nothing happens, and iIndex is still returned.
            if(ActorManager.Instance.ExistActor((int)stPacket.Unique))
            {
                Actor actor = ActorManager.Instance.GetActor(stPacket.Unique);
                if (actor != null)
                {
                    switch (stPacket.i16Result)
                    {
                        // CURRENT_COOL_TIME copies ItemCoolTime into ITEM_COOL_TIMEMAX when the
                        // skill exists. The maximum is written before InitCoolTime restarts that
                        // slot's cooldown.
                        case (short)eRESULT.CURRENT_COOL_TIME:
                            {
                                Skill skill = actor.SkillMgr.GetSkillByIndex(stPacket.i16SkillIndex);
                                if (skill != null)
                                {
                                    skill.ITEM_COOL_TIMEMAX = stPacket.ItemCoolTime;
                                }
                                actor.SkillMgr.InitCoolTime(stPacket.i16SkillIndex);
                            }
                            break;
                        // CURRENT_COOL_TIME_WITH_TIME instead hands the skill index and
                        // ExceptCoolTime to InitCoolTimeExceptUseSkill.
                        case (short)eRESULT.CURRENT_COOL_TIME_WITH_TIME:
                            {
                                actor.SkillMgr.InitCoolTimeExceptUseSkill(stPacket.i16SkillIndex, stPacket.ExceptCoolTime);
                            }
                            break;
                        // SKILL_USE_LIMIT and REMAINING_COOL_TIME change no skill state, but they
                        // still reach the message form below.
                        case (short)eRESULT.SKILL_USE_LIMIT:
                            {
                                
                                break;
                            }
                        // SKILL_ACTIVE_CONDITION, AVAILABLE_SKILL_COUNT and AVAILABLE_TIME_SKILL
                        // all reset the skill's non-target area position in the same way.
                        case (short)eRESULT.SKILL_ACTIVE_CONDITION:
                           if(actor != null)
                            {
                                actor.SkillMgr.GetSkillByIndex(stPacket.i16SkillIndex).InitNonTargetAreaPos();
                            }
                            break;
                        case (short)eRESULT.AVAILABLE_SKILL_COUNT:
                            if (actor != null)
                            {
                               actor.SkillMgr.GetSkillByIndex(stPacket.i16SkillIndex).InitNonTargetAreaPos();
                            }
                            break;
                        case (short)eRESULT.AVAILABLE_TIME_SKILL:
                            if (actor != null)
                            {                              
                                actor.SkillMgr.GetSkillByIndex(stPacket.i16SkillIndex).InitNonTargetAreaPos();
                            }
                            break;
                        case (short)eRESULT.REMAINING_COOL_TIME:
                            break;
                    }

                    // The message form gets the result for every code, including codes the switch
                    // does not list.
                    UIBattle_Skill_Message uiForm = UIFormManager.Instance.GetUIForm<UIBattle_Skill_Message>("Skill_Message", "UI Root (2D)", TsLoadRequest.LoadType.None);

                    if (uiForm != null)
                    {
                        uiForm.InputMessageToUnique(stPacket.Unique, (eRESULT)stPacket.i16Result);
                    }
                    // The skill is looked up again after the switch. If the index matches no
                    // skill, an error naming the result and the index is logged, and _actionChange
                    // is not touched.
                    Skill skill_ = actor.SkillMgr.GetSkillByIndex(stPacket.i16SkillIndex);
                       if (skill_ != null)
                       {
                           if (skill_.Skill_Info.eSkillType == SkillType.SMASH_ATTACK)
                           {
                               skill_._actionChange = false; 
                           }                        
                       }
                       else
                       {
                           Debug.LogError(StringBuilder.StringFormat("BS_PVP_EPU_USE_SKILL_ACK Result:{0} SkillIndex:{1}", (eRESULT)stPacket.i16Result , stPacket.i16SkillIndex));

                       }

                }
            }            
            return iIndex;
        }


        public static int BS_PVP_EPU_SKILL_EFFECT_ACK(byte[] btBuffer, int iIndex)
        {
            // The skill effect, hit, hit buff, problem, casting and bullet removal replies below
            // are only deserialized; each cast result is not read.
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_SKILL_EFFECT_ACK));
            PROTOCOL.BATTLE.BS_PVP_EPU_SKILL_EFFECT_ACK stPacket = (PROTOCOL.BATTLE.BS_PVP_EPU_SKILL_EFFECT_ACK)recvPacket;
            return iIndex;
        }

        public static int BS_PVP_EPU_SKILL_HIT_ACK(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_SKILL_HIT_ACK));
            PROTOCOL.BATTLE.BS_PVP_EPU_SKILL_HIT_ACK stPacket = (PROTOCOL.BATTLE.BS_PVP_EPU_SKILL_HIT_ACK)recvPacket;
            return iIndex;
        }

        public static int BS_PVP_EPU_SKILL_HIT_BUFF_ACK(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_SKILL_HIT_BUFF_ACK));
            PROTOCOL.BATTLE.BS_PVP_EPU_SKILL_HIT_BUFF_ACK stPacket = (PROTOCOL.BATTLE.BS_PVP_EPU_SKILL_HIT_BUFF_ACK)recvPacket;

            return iIndex;
        }

        public static int BS_PVP_EPU_PROBLEM_ACK(byte[] btBuffer, int iIndex)
        {
            // Like its neighbours, this handler returns the out value in iIndex without using the
            // packet.
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_PROBLEM_ACK));
            PROTOCOL.BATTLE.BS_PVP_EPU_PROBLEM_ACK stPacket = (PROTOCOL.BATTLE.BS_PVP_EPU_PROBLEM_ACK)recvPacket;

            return iIndex;
        }

        public static int BS_PVP_EPU_SKILL_CASTING_ACK(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_SKILL_CASTING_ACK));
            PROTOCOL.BATTLE.BS_PVP_EPU_SKILL_CASTING_ACK stPacket = (PROTOCOL.BATTLE.BS_PVP_EPU_SKILL_CASTING_ACK)recvPacket;

            return iIndex;
        }

        public static int BS_PVP_EPU_SKILLBULLET_REMOVE_NFY(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_EPU_SKILLBULLET_REMOVE_NFY));
            PROTOCOL.BATTLE.BS_PVP_EPU_SKILLBULLET_REMOVE_NFY stPacket = (PROTOCOL.BATTLE.BS_PVP_EPU_SKILLBULLET_REMOVE_NFY)recvPacket;

            return iIndex;
        }

        /// <summary>
        /// Applies the server's auto-battle mode, cast to BATTLE_AUTOTYPE.
        /// </summary>
        public static int BS_PVP_BATTLE_SET_AUTO_BATTLE_ACK(byte[] btBuffer, int iIndex)
        {
            object recvPacket = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.BATTLE.BS_PVP_BATTLE_SET_AUTO_BATTLE_ACK));
            PROTOCOL.BATTLE.BS_PVP_BATTLE_SET_AUTO_BATTLE_ACK stPacket = (PROTOCOL.BATTLE.BS_PVP_BATTLE_SET_AUTO_BATTLE_ACK)recvPacket;

            // When UIBattlePVP.Instance exists, the mode goes through its SetAutoBattle. Otherwise
            // it is stored straight into User.Instance.IsAutoBattle, so the mode is kept even when
            // that UI is absent.
            if (UIBattlePVP.Instance != null)
            {
                UIBattlePVP.Instance.SetAutoBattle((BATTLE_AUTOTYPE)stPacket.AutoType);
            }
            else
            {
                User.Instance.IsAutoBattle = (BATTLE_AUTOTYPE)stPacket.AutoType;
            }
            
            return iIndex;
        }

        


        /// <summary>
        /// Only the CHAT_INVALID_WARNING result reaches the chatting manager, passed with a second
        /// argument of 0; every other result is ignored.
        /// </summary>
        public static int BS_CHAT_ACK(byte[] btBuffer, int iIndex)
        {
			int substract = 0 ;
            PROTOCOL.BATTLE.BS_CHAT_ACK stPacket = (PROTOCOL.BATTLE.BS_CHAT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out substract, typeof(PROTOCOL.BATTLE.BS_CHAT_ACK));

            
            if (stPacket.result == PROTOCOL.ERRORCODE.CHAT_INVALID_WARNING)
            {
                NrTSingleton<NrChattingManager>.Instance.SetWarningMessage(stPacket.result,0);
            }
            return substract;
        }

        /// <summary>
        /// Adds an incoming chat line to the user's chat data as a non-system message.
        /// </summary>
        public static int BS_CHAT_NFY(byte[] btBuffer, int iIndex)
        {
			int substract = 0 ;
            PROTOCOL.BATTLE.BS_CHAT_NFY stPacket = (PROTOCOL.BATTLE.BS_CHAT_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out substract,typeof(PROTOCOL.BATTLE.BS_CHAT_NFY));

            // ChatType is cast to int and then to Define.eChat_Type. The name and text fields
            // become strings through TKString.NEWString, and the system chat type is fixed at
            // NONE.
            User.Instance.AddChattingData((Define.eChat_Type)(int)stPacket.ChatType, TKString.NEWString(stPacket.UserName), TKString.NEWString(stPacket.CHAT), UIChattingBox.eSYSTEM_CHAT_TYPE.NONE);
            return substract;
        }


        /// <summary>
        /// Forwards a radio chat to the chatting manager with its radio type, the sender name made
        /// by TKMarshal.NEWString, and the sender's i64CharUnique.
        /// </summary>
        public static int BS_RADIO_CHAT_ACK(byte[] btBuffer, int iIndex)
        {
            int substract = 0;
            PROTOCOL.BATTLE.BS_RADIO_CHAT_ACK stPacket = (PROTOCOL.BATTLE.BS_RADIO_CHAT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out substract, typeof(PROTOCOL.BATTLE.BS_RADIO_CHAT_ACK));
            NrTSingleton<NrChattingManager>.Instance.RADIOCHAT((Define.eRADIO_CHAT_TYPE)stPacket.RadioType, TKMarshal.NEWString(stPacket.SEND_NAME), stPacket.i64CharUnique);
            return substract;
        }


        /// <summary>
        /// Applies the battle states of heroes to the hero inventory, then re-sorts the hero list.
        /// </summary>
        public static int BS_ALLBATTLESTATE_HERO_NFY(byte[] btBuffer, int iIndex) //SERVER -> CLIENT TO SEND HERO BATTLESTATE LIST
        {
            int substract = 0;
            PROTOCOL.BATTLE.BS_ALLBATTLESTATE_HERO_NFY stPacket = (PROTOCOL.BATTLE.BS_ALLBATTLESTATE_HERO_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out substract, typeof(PROTOCOL.BATTLE.BS_ALLBATTLESTATE_HERO_NFY));
            Debug.LogError("===== BS_ALLBATTLESTATE_HERO_NFY =====");
            // The count is fixed at 8, so BattleStateHero must hold at least eight entries or the
            // indexing throws IndexOutOfRangeException. Entries are applied in index order from 0
            // to 7.
            for (int i = 0; i < 8; i++)
            {
                User.Instance.HerosInvetory.SET_BATTLESTATE_HERO(stPacket.BattleStateHero[i]);
            }
            // The list is sorted once, after all eight entries have been applied.
            User.Instance.HerosInvetory.SortListHero();
            return substract;
        }
    }
}
