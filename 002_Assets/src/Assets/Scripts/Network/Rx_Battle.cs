/*
 * Decodes battle-server notify and ack packets and applies them to the client's battle state:
 * actors, skills, effects, wall animations, the reload snapshot on User.Instance.BattleReLaod, and
 * stage and UI changes. Each handler takes the receive buffer and a start offset, deserializes its
 * packet type, and returns the number of bytes it consumed so the caller can advance to the next
 * packet. Handlers with sub-packets read them back to back from iIndex + readIndex and return the
 * summed length. The actor check ack keeps a static list across chunked packets and reconciles the
 * live actor set when the last chunk arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using Core.Memory;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.BATTLE;
using foundation;
using Stage;
using GameStage;
using InHouse.Framework;

namespace PROTOCOL
{
    partial class NrReceiveBattle : BaseReceive
    {
        /// <summary>
        /// Collects the CharUnique of every actor confirmed by BS_RE_BATTLE_ROOM_ACTOR_CHECK_ACK
        /// chunks, and keeps them across calls until a chunk with ResiduumPacketCnt of 0 arrives.
        /// It is shared static state, so chunks must be handled in order.
        /// </summary>
        private static List<long> s_ValidActorList = new List<long>();

        /// <summary>
        /// Moves a known actor's TargetPosition to the packet's coordinates. Packets for actors
        /// that are not found are ignored, but Ret is still returned so the caller keeps its place
        /// in the buffer.
        /// </summary>
        public static int BS_MOVINGATTACK_NFY(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            BS_MOVINGATTACK_NFY Packet = (BS_MOVINGATTACK_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret, typeof(BS_MOVINGATTACK_NFY));

            Actor actor = ActorManager.Instance.GetActor(Packet.i64Unique);
            if (actor != null)
            {
                actor.MonoSPU.TargetPosition = new Vector3(Packet.x, Packet.y, Packet.z);
            }
            return Ret;
        }

        public static int BS_BATTLE_WALLPOS_STATE_NFY(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            BS_BATTLE_WALLPOS_STATE_NFY Packet = (BS_BATTLE_WALLPOS_STATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret, typeof(BS_BATTLE_WALLPOS_STATE_NFY));

            // The zone index is stored before StartMapWallAni, so it is already set when the
            // animation call runs.
            User.Instance.ZoneIndex = Packet.i32ZoneIndex;

            User.Instance.StartMapWallAni(Packet.i32ScenarioID, Packet.i32BattleMapID, Packet.i32WallIndex, Packet.bIsNavigable);
            return Ret;
        }

        /// <summary>
        /// On a Result of 0, rebuilds the local room state from the packet and moves to the raid
        /// stage. On any other Result, leaves the battle connection and returns to the lobby with a
        /// notice.
        /// </summary>
        public static int BS_BATTLE_ROOM_RE_LOAD_NFY(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            BS_BATTLE_ROOM_RE_LOAD_NFY Packet = (BS_BATTLE_ROOM_RE_LOAD_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret, typeof(BS_BATTLE_ROOM_RE_LOAD_NFY));
            Debug.LogWarning("BS_BATTLE_ROOM_RE_LOAD_NFY=" + Packet.Result);

            if (Packet.Result == 0)
            {
                // The scenario ID is reset to 0 here, while the PVP reload sets it from the
                // packet.
                SpawnManager.Instance.CurrentScenarioID = 0;
                SpawnManager.Instance.CurrentBattleMapID = Packet.BattleMapID;
                SpawnManager.Instance.CurrentFloorUnique = Packet.FloorUnique;
                SpawnManager.Instance.CurrentBattleMapDifficultLevel = Packet.DifficultyLevel;

                User.Instance.RandomMapIndex = Packet.i32RandomMapIndex;
                User.Instance.eRoomType = (eBattleRoomType)Packet.byBattleRoomType;
                User.Instance.GuildBattleType = (eGuildBattleType)Packet.i32GuildBattleType;
                User.Instance.BattleRoomUnique = Packet.i64Battleunique;

                // Merges one use-item entry per battle user type, so Packet.BattleRoomUserUseItem
                // must hold at least eBattleUserType.count entries.
                for (int i = 0; i < (int)eBattleUserType.count; ++i)
                {
                    User.Instance.UserUseItem[i].Add(Packet.BattleRoomUserUseItem[i]);
                }

                // All actors, effects and bullets are cleared before the stage changes, so no
                // object from the old session is still present when the reloaded battle starts.
                ActorManager.Instance.RemoveAll();
                EffectManager.Instance.RemoveAll();
                BulletManager.Instance.RemoveAll();

                // Marks the session as a reload and records the battle start time on BattleReLaod.
                User.Instance.BattleReLaod.IsReLoad = true;
                User.Instance.BattleReLaod.StartBattleTime = Packet.StatBattleTime; //배틀 시작 시간

                StageSystem.MoveStage<StgRaid>();
                // If no chatting window is already open, the chatting manager is started manually
                // and all of its UI is hidden.
                UIChattingWindow chatting = UIFormManager.Instance.FindUIForm<UIChattingWindow>("Lobby_Community_Chatting");
                if(chatting == null)
                {
                    NrTSingleton<NrChattingManager>.Instance.ManualStart();
                    NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
                }
               
            }
            else
            {
                // The failure path closes the battle connection, sends a lobby room request, and
                // shows a table-driven notice for 2.5 seconds. BS_BATTLE_CREATE_FAIL_NFY and
                // BS_USER_BATTLEROOM_WAIT_TIME_OUT_NFY use the same sequence.
                BaseNet_Battle.GetInstance().Quit();
                User.Instance.Send_GS_LOBBYROOM_MYIN_REQ();
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("287"), 2.5f);
            }

            return Ret;
        }

        /// <summary>
        /// Replaces BattleReLaod.HeroActor with an array sized by subPacketCnt and fills it from
        /// the sub-packets that follow the header. For example, a 10-byte header and three 20-byte
        /// entries move readIndex 10 → 30 → 50 → 70, and 70 is returned.
        /// </summary>
        public static int BS_BATTLE_HERO_RELOAD_NFY(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            BS_BATTLE_HERO_RELOAD_NFY Packet = (BS_BATTLE_HERO_RELOAD_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret, typeof(BS_BATTLE_HERO_RELOAD_NFY));
            int readIndex = Ret;
            User.Instance.BattleReLaod.HeroActor = new BS_SUB_RELOAD_CHAR[Packet.subPacketCnt];

            for (int i = 0; i < Packet.subPacketCnt; i++)
            {
                // Each sub-packet starts where the previous one ended. Ret is overwritten with
                // that sub-packet's length and added to readIndex.
                BS_SUB_RELOAD_CHAR Sub_Packet = (BS_SUB_RELOAD_CHAR)ReceivePakcet.DeserializePacket(btBuffer, iIndex + readIndex, out Ret, typeof(BS_SUB_RELOAD_CHAR));
                // Each slot gets a new instance filled through Add, rather than holding the
                // deserialized object itself.
                User.Instance.BattleReLaod.HeroActor[i] = new BS_SUB_RELOAD_CHAR();
                User.Instance.BattleReLaod.HeroActor[i].Add(Sub_Packet);
                readIndex += Ret;
            }

            return readIndex;
        }

        /// <summary>
        /// Works like the hero reload, but fills BattleReLaod.EnemyActor. When subPacketCnt is 0,
        /// the array is empty and only the header length is returned.
        /// </summary>
        public static int BS_BATTLE_ENEMY_RELOAD_NFY(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            BS_BATTLE_ENEMY_RELOAD_NFY Packet = (BS_BATTLE_ENEMY_RELOAD_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret, typeof(BS_BATTLE_ENEMY_RELOAD_NFY));
            int readIndex = Ret;
            User.Instance.BattleReLaod.EnemyActor = new BS_SUB_RELOAD_CHAR[Packet.subPacketCnt];

            for (int i = 0; i < Packet.subPacketCnt; i++)
            {
                BS_SUB_RELOAD_CHAR Sub_Packet = (BS_SUB_RELOAD_CHAR)ReceivePakcet.DeserializePacket(btBuffer, iIndex + readIndex, out Ret, typeof(BS_SUB_RELOAD_CHAR));
                User.Instance.BattleReLaod.EnemyActor[i] = new BS_SUB_RELOAD_CHAR();
                User.Instance.BattleReLaod.EnemyActor[i].Add(Sub_Packet);
                readIndex += Ret;
            }

            return readIndex;
        }

        public static int BS_FIELDSKILL_FINSH_DEL_NFY(byte[] btBuffer, int iIndedx)
        {
            int Ret = 0;
            BS_FIELDSKILL_FINSH_DEL_NFY Packet = (BS_FIELDSKILL_FINSH_DEL_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndedx, out Ret, typeof(BS_FIELDSKILL_FINSH_DEL_NFY));

            // Removes the effect registered under the packet's SkillUnique from the user's effect
            // list.
            User.Instance.RemoveEffectToList(Packet.SkillUnique);

            return Ret;
        }

        /// <summary>
        /// Clears the actor's current ProblemEffect, then plays the skill code's HitPointEndEffect
        /// attached to that actor. The old effect is deleted even when either table lookup returns
        /// nothing.
        /// </summary>
        public static int BS_BATTLE_PROBLEM_TAG_NFY(byte[] btBuffer, int iIndedx)
        {
            int Ret = 0;
            BS_BATTLE_PROBLEM_TAG_NFY Packet = (BS_BATTLE_PROBLEM_TAG_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndedx, out Ret, typeof(BS_BATTLE_PROBLEM_TAG_NFY));

            Actor actor = ActorManager.Instance.GetActor(Packet.i64CharUnique);
            if (actor != null)
            {
                if (actor.MonoSPU.ProblemEffect != null)
                {
                    actor.MonoSPU.ProblemEffect.Delete();
                }

                NrTableBattle_Skill_Info table_pack = NrTSingleton<TableBattle_Skill_Info>.Instance.Get(Packet.i64SkillUnique);
                if (table_pack != null)
                {
                    NrTableBattle_Skill_Code table_code = NrTSingleton<TableBattle_Skill_Code>.Instance.Get(table_pack.siBattleSkillCodeUnique);
                    if (table_code != null)
                    {
                        // A HitPointEndEffect of "0" is skipped, so no effect is pulled from the
                        // pool.
                        if (table_code.HitPointEndEffect != "0")
                        {
                            SFXEffect effect = EffectManager.Instance.GetEffectPool(table_code.HitPointEndEffect, 0.0f, true);

                            if (effect != null)
                            {
                                // The pooled effect is parented to the actor's GameObject before
                                // OnCallbak is invoked on it.
                                effect.baseData.ParentGameObject = actor.gameObject;
                                EffectUtility.OnCallbak(effect);
                            }
                        }
                    }
                }
            }


            return Ret;
        }
        
        /// <summary>
        /// Same steps as BS_BATTLE_PROBLEM_TAG_NFY, applied to the PVP packet type.
        /// </summary>
        public static int BS_PVP_BATTLE_PROBLEM_TAG_NFY(byte[] btBuffer, int iIndedx)
        {
            int Ret = 0;
            BS_PVP_BATTLE_PROBLEM_TAG_NFY Packet = (BS_PVP_BATTLE_PROBLEM_TAG_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndedx, out Ret, typeof(BS_PVP_BATTLE_PROBLEM_TAG_NFY));

            Actor actor = ActorManager.Instance.GetActor(Packet.i64CharUnique);
            if (actor != null)
            {
                if (actor.MonoSPU.ProblemEffect != null)
                {
                    actor.MonoSPU.ProblemEffect.Delete();
                }

                NrTableBattle_Skill_Info table_pack = NrTSingleton<TableBattle_Skill_Info>.Instance.Get(Packet.i64SkillUnique);
                if (table_pack != null)
                {
                    NrTableBattle_Skill_Code table_code = NrTSingleton<TableBattle_Skill_Code>.Instance.Get(table_pack.siBattleSkillCodeUnique);
                    if (table_code != null)
                    {
                        if(table_code.HitPointEndEffect != "0")
                        {
                            SFXEffect effect = EffectManager.Instance.GetEffectPool(table_code.HitPointEndEffect, 0.0f, true);

                            if (effect != null)
                            {
                                effect.baseData.ParentGameObject = actor.gameObject;
                                EffectUtility.OnCallbak(effect);
                            }
                        }
                    }
                }
            }

            return Ret;
        }


        /// <summary>
        /// Rebuilds BattleReLaod.WallIndex from the sub-packets and starts every listed wall's
        /// animation with the navigable flag set to true. Scenario and map IDs come from the header
        /// and are shared by all entries.
        /// </summary>
        public static int BS_BATTLE_ALL_WALLPOS_STATE_NFY(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            BS_BATTLE_ALL_WALLPOS_STATE_NFY Packet = (BS_BATTLE_ALL_WALLPOS_STATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret, typeof(BS_BATTLE_ALL_WALLPOS_STATE_NFY));
            int readIndex = Ret;

            User.Instance.BattleReLaod.WallIndex = new int[Packet.subPacketCnt];

            for (int i = 0; i < Packet.subPacketCnt; i++)
            {
                BS_SUB_BATTLE_ALL_WALLPOS_STATE_NFY Sub_Packet = (BS_SUB_BATTLE_ALL_WALLPOS_STATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex + readIndex, out Ret, typeof(BS_SUB_BATTLE_ALL_WALLPOS_STATE_NFY));
                // readIndex advances before the sub-packet's fields are used, so the next
                // iteration reads from the following entry.
                readIndex += Ret;

                User.Instance.BattleReLaod.WallIndex[i] = Sub_Packet.i32WallIndex;
                User.Instance.StartMapWallAni(Packet.i32ScenarioID, Packet.i32BattleMapID, Sub_Packet.i32WallIndex, true);
            }

            return readIndex;
        }

        /// <summary>
        /// Syncs one skill's cooldown with the server, looked up by its index on the actor. A
        /// CoolTime of exactly 0 calls CoolTimeCharge; any other value is passed to SetCoolTime.
        /// </summary>
        public static int BS_REMAIN_SKILL_NFY(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            BS_REMAIN_SKILL_NFY Packet = (BS_REMAIN_SKILL_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret, typeof(BS_REMAIN_SKILL_NFY));

            Actor actor = ActorManager.Instance.GetActor(Packet.i64CharUnique);
            if (actor != null)
            {
                Skill active_skill = actor.SkillMgr.GetSkillByIndex(Packet.i16SkillIndex);
                if (active_skill != null)
                {
                    if (Packet.CoolTime == 0.0f)
                    {
                        active_skill.CoolTimeCharge();
                    }
                    else
                    {
                        active_skill.SetCoolTime(Packet.CoolTime);
                    }
                }
            }

            return Ret;
        }

        /// <summary>
        /// Handles one chunk of the server's actor list after a rejoin. Each listed actor takes the
        /// server's HP, max HP, position and fighting flag, and its CharUnique is added to the
        /// shared list. When ResiduumPacketCnt reaches 0, actors the server never listed are taken
        /// out of play. The previous-state request is sent after every chunk.
        /// </summary>
        public static int BS_RE_BATTLE_ROOM_ACTOR_CHECK_ACK(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;

            BS_RE_BATTLE_ROOM_ACTOR_CHECK_ACK Packet = (BS_RE_BATTLE_ROOM_ACTOR_CHECK_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret, typeof(BS_RE_BATTLE_ROOM_ACTOR_CHECK_ACK));

            // ValidLis keeps a reference to the accumulated list, so the reconciliation below
            // still sees every chunk's entries after s_ValidActorList is replaced.
            List<long> ValidLis = s_ValidActorList;

            int readIndex = Ret;

            Actor actor = null;
            for (int i = 0; i < Packet.subPacketCnt; i++)
            {
                BS_SUB_ACTOR_CHECK Sub_Packet = (BS_SUB_ACTOR_CHECK)ReceivePakcet.DeserializePacket(btBuffer, iIndex + readIndex, out Ret, typeof(BS_SUB_ACTOR_CHECK));
                readIndex += Ret;

                actor = ActorManager.Instance.GetActor(Sub_Packet.CharUnique);

                if (actor != null)
                {
                    actor.PlayData.MAX_HP = Sub_Packet.MaxHP;
                    actor.PlayData.HP = Sub_Packet.HP;
                    actor.Position = new UnityEngine.Vector3(Sub_Packet.x, Sub_Packet.y, Sub_Packet.z);
                    // The nav agent, when present, is warped to the new position so that it and
                    // the actor's Position stay in step.
                    if(actor.navGridAgent != null)
                        actor.navGridAgent.Warp(actor.Position);
                    actor.PlayData.IsFighting = Sub_Packet.IsFighting;
                    
                    // Only actors owned by the local user have their HP pushed again through SetHP
                    // with HitType.ATTACK.
                    if(User.Instance.UserID == actor.UserID)
                        actor.PlayData.SetHP(actor.PlayData.HP, HitType.ATTACK);
                    
                    ValidLis.Add(Sub_Packet.CharUnique);
                }
            }

            if (Packet.ResiduumPacketCnt == 0)
            {
                // The shared list is reset for the next rejoin before reconciliation runs, which
                // uses the ValidLis reference.
                s_ValidActorList = new List<long>();
                List<Actor> CurrentActorLis = ActorManager.Instance.GetAllActorList();

                int CurrentActorCnt = CurrentActorLis.Count;
                int SumVaildActor = ValidLis.Count;
                bool IsInvaild = false;

                // Compares each live actor against the list of confirmed uniques with a linear
                // inner scan. IsInvaild is set to true when a match is found, so false means the
                // server did not report that actor.
                for (int i = 0; i < CurrentActorCnt; i++)
                {
                    IsInvaild = false;

                    for (int j = 0; j < SumVaildActor; j++)
                    {
                        if (ValidLis[j] == CurrentActorLis[i].CharUnique)
                        {
                            IsInvaild = true;
                            break;
                        }
                    }

                    if (IsInvaild == false)
                    {

                        // For example, with live actors A, B and C and confirmed {A, C}, B's HP
                        // becomes 0. B is removed if its AllyType differs from the user's;
                        // otherwise it is switched to its spuDie state.
                        CurrentActorLis[i].PlayData.HP = 0.0;
                        if (CurrentActorLis[i].AllyType != User.Instance.MyAllyType)
                        {
                            ActorManager.Instance.RemoveActor(CurrentActorLis[i].CharUnique);
                        }
                        else
                        {
                            CurrentActorLis[i].MonoSPU.ChangeState(CurrentActorLis[i].MonoSPU.spuDie); 
                        }
                    }

                }
            }

            // The request comes from the object pool and is released right after SendObject, so it
            // must not be kept or reused once sent.
            BS_BATTLEROOM_PREVIOUSSTATE_REQ req = ObjectPools.Acquire<BS_BATTLEROOM_PREVIOUSSTATE_REQ>();
            {
                req.BattleRoomUniq = User.Instance.BattleRoomUnique;
            }

            SendBattlePacket.GetInstance().SendObject(268435979, req);
            ObjectPools.Release(req);

            return readIndex;
        }

        /// <summary>
        /// Applies a drain heal. The amount is passed negated to SetDamage with HitType.HEAL, and
        /// the HP change goes through MonoSPU.SetHP when MonoSPU is present.
        /// </summary>
        public static int BS_EPU_ADDPHYHPDRAIN_NFY(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            BS_EPU_ADDPHYHPDRAIN_NFY Packet = (BS_EPU_ADDPHYHPDRAIN_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret,
                typeof(BS_EPU_ADDPHYHPDRAIN_NFY));

            Actor actor = ActorManager.Instance.GetActor(Packet.CharUnique);

            if (actor != null)
            {
                actor.PlayData.SetDamage(-Packet.addHP, HitType.HEAL, false);

                if(actor.MonoSPU != null)
                {
                    actor.MonoSPU.SetHP(false, -Packet.addHP, HitType.HEAL);
                }
                
            }

            return Ret;
        }

        /// <summary>
        /// PVP drain heal: after the negated SetDamage call, addHP is added straight to
        /// PlayData.HP.
        /// </summary>
        public static int BS_PVP_EPU_ADDPHYHPDRAIN_NFY(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            BS_PVP_EPU_ADDPHYHPDRAIN_NFY Packet = (BS_PVP_EPU_ADDPHYHPDRAIN_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret,
                typeof(BS_PVP_EPU_ADDPHYHPDRAIN_NFY));

            Actor actor = ActorManager.Instance.GetActor(Packet.CharUnique);

            if (actor != null)
            {
                actor.PlayData.SetDamage(-Packet.addHP, HitType.HEAL, false);
                actor.PlayData.HP += Packet.addHP;
            }

            return Ret;
        }

        /// <summary>
        /// Reflected damage is reported through SetDamage with HitType.ATTACK and also subtracted
        /// from HP. For example, HP 500 and ReflectDamage 40 leave 460.
        /// </summary>
        public static int BS_EPU_ADDREFLECTPHYDAMAGE_NFY(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            BS_EPU_ADDREFLECTPHYDAMAGE_NFY Packet = (BS_EPU_ADDREFLECTPHYDAMAGE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret,
                typeof(BS_EPU_ADDREFLECTPHYDAMAGE_NFY));

            Actor actor = ActorManager.Instance.GetActor(Packet.CharUnique);

            if (actor != null)
            {
                actor.PlayData.SetDamage(Packet.ReflectDamage, HitType.ATTACK, false);
                actor.PlayData.HP -= Packet.ReflectDamage;
            }

            return Ret;
        }

        /// <summary>
        /// Same handling as the non-PVP reflect damage, for the PVP packet type.
        /// </summary>
        public static int BS_PVP_EPU_ADDREFLECTPHYDAMAGE_NFY(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            BS_PVP_EPU_ADDREFLECTPHYDAMAGE_NFY Packet = (BS_PVP_EPU_ADDREFLECTPHYDAMAGE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret,
                typeof(BS_PVP_EPU_ADDREFLECTPHYDAMAGE_NFY));

            Actor actor = ActorManager.Instance.GetActor(Packet.CharUnique);

            if (actor != null)
            {
                actor.PlayData.SetDamage(Packet.ReflectDamage, HitType.ATTACK, false);
                actor.PlayData.HP -= Packet.ReflectDamage;
            }

            return Ret;
        }

        /// <summary>
        /// Same reflect handling as BS_EPU_ADDREFLECTPHYDAMAGE_NFY, for reflected skill damage.
        /// </summary>
        public static int BS_EPU_ADDREFLECTPHYSKILLDAMAGE_NFY(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            BS_EPU_ADDREFLECTPHYSKILLDAMAGE_NFY Packet = (BS_EPU_ADDREFLECTPHYSKILLDAMAGE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret,
                typeof(BS_EPU_ADDREFLECTPHYSKILLDAMAGE_NFY));

            Actor actor = ActorManager.Instance.GetActor(Packet.CharUnique);

            if (actor != null)
            {
                actor.PlayData.SetDamage(Packet.ReflectDamage, HitType.ATTACK, false);
                actor.PlayData.HP -= Packet.ReflectDamage;
            }

            return Ret;
        }

        /// <summary>
        /// Same reflect handling, for the PVP skill-damage packet type.
        /// </summary>
        public static int BS_PVP_EPU_ADDREFLECTPHYSKILLDAMAGE_NFY(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            BS_PVP_EPU_ADDREFLECTPHYSKILLDAMAGE_NFY Packet = (BS_PVP_EPU_ADDREFLECTPHYSKILLDAMAGE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret,
                typeof(BS_PVP_EPU_ADDREFLECTPHYSKILLDAMAGE_NFY));

            Actor actor = ActorManager.Instance.GetActor(Packet.CharUnique);

            if (actor != null)
            {
                actor.PlayData.SetDamage(Packet.ReflectDamage, HitType.ATTACK, false);
                actor.PlayData.HP -= Packet.ReflectDamage;
            }

            return Ret;
        }

        /// <summary>
        /// Skill drain heal that adds addHP and then caps the result at MAX_HP. For example, HP 90,
        /// MAX_HP 100 and addHP 30 give 120, which is clamped to 100.
        /// </summary>
        public static int BS_EPU_ADDPHYSKILLHPDRAIN_NFY(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            BS_EPU_ADDPHYSKILLHPDRAIN_NFY Packet = (BS_EPU_ADDPHYSKILLHPDRAIN_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret,
                typeof(BS_EPU_ADDPHYSKILLHPDRAIN_NFY));

            Actor actor = ActorManager.Instance.GetActor(Packet.CharUnique);

            if (actor != null)
            {
                actor.PlayData.SetDamage(-Packet.addHP, HitType.HEAL, false);
                actor.PlayData.HP += Packet.addHP;

                if(actor.PlayData.HP > actor.PlayData.MAX_HP)
                {
                    actor.PlayData.HP = actor.PlayData.MAX_HP;
                }
            }
            return Ret;
        }
        
        /// <summary>
        /// PVP skill drain heal: the negated amount goes to SetDamage, and addHP is added straight
        /// to HP.
        /// </summary>
        public static int BS_PVP_EPU_ADDPHYSKILLHPDRAIN_NFY(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            BS_PVP_EPU_ADDPHYSKILLHPDRAIN_NFY Packet = (BS_PVP_EPU_ADDPHYSKILLHPDRAIN_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret,
                typeof(BS_PVP_EPU_ADDPHYSKILLHPDRAIN_NFY));

            Actor actor = ActorManager.Instance.GetActor(Packet.CharUnique);

            if (actor != null)
            {
                actor.PlayData.SetDamage(-Packet.addHP, HitType.HEAL, false);
                actor.PlayData.HP += Packet.addHP;
            }

            return Ret;
        }

        /// <summary>
        /// The packet is deserialized only to learn its length, and its contents are not read. The
        /// handler shows a notice and sends a lobby room request.
        /// </summary>
        public static int BS_BATTLE_GAME_SERVER_CONNECT_PVP_ACK(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret,
                typeof(BS_BATTLE_GAME_SERVER_CONNECT_PVP_ACK));

            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("253"), 2.5f);
            User.Instance.Send_GS_LOBBYROOM_MYIN_REQ();

            return Ret;
        }

        /// <summary>
        /// Unlike the raid reload, this applies the PVP room state without checking a result code.
        /// It clears all actors, effects and bullets, opens the battle and PVP panels, then changes
        /// stage.
        /// </summary>
        public static int BS_PVP_BATTLE_ROOM_RE_LOAD_NFY(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            BS_PVP_BATTLE_ROOM_RE_LOAD_NFY Packet = (BS_PVP_BATTLE_ROOM_RE_LOAD_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret,
                typeof(BS_PVP_BATTLE_ROOM_RE_LOAD_NFY));

            SpawnManager.Instance.CurrentScenarioID = Packet.i32ScenarioID;
            SpawnManager.Instance.CurrentBattleMapID = Packet.BattleMapID;

            User.Instance.eRoomType = (eBattleRoomType)Packet.byBattleRoomType;
            User.Instance.GuildBattleType = (eGuildBattleType)Packet.GuildBattleType;
            User.Instance.BattleRoomUnique = Packet.i64Battleunique;

            for (int i = 0; i < (int)eBattleUserType.count; ++i)
            {
                User.Instance.UserUseItem[i].Add(Packet.BattleRoomUserUseItem[i]);
            }

            ActorManager.Instance.RemoveAll();
            EffectManager.Instance.RemoveAll();
            BulletManager.Instance.RemoveAll();

            User.Instance.BattleReLaod.IsReLoad = true;

            // Both forms are opened under "UI Root (2D)" before the stage changes. The PVP panel,
            // if opened, starts its battle count and takes the packet's pause time.
            UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main", TsLoadRequest.LoadType.None, "UI Root (2D)");

            UIBattlePVP_Panel pvpPanel = UIFormManager.Instance.OpenUIForm<UIBattlePVP_Panel>("Battle_PVP_Main", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if( pvpPanel != null )
            {
                pvpPanel.SetBattleCountStart();
                pvpPanel.SetPauseTime(Packet.i64PauseTime);
            }

            // When the current stage is BattleResult, the PVP stage is pushed with false instead
            // of moved to. A GuildBattleType equal to eGuildBattleType.count selects the plain PVP
            // stage; any other value selects the guild stage.
            if (StageSystem.GetCurrentStageID() == (int)Stages.BattleResult )
            {
                if (User.Instance.GuildBattleType == eGuildBattleType.count)
                {
                    StageSystem.PushStage<StgBattlePVP>(false);
                }
                else
                {
                    StageSystem.PushStage<StgBattlePVP_Guild>(false);
                }
            }
            else
            {
                if (User.Instance.GuildBattleType == eGuildBattleType.count)
                {
                    StageSystem.MoveStage<StgBattlePVP>();
                }
                else
                {
                    StageSystem.MoveStage<StgBattlePVP_Guild>();
                }
            }

            // If no chatting window is already open, the chatting manager is started manually and
            // its UI is hidden.
            UIChattingWindow chatting = UIFormManager.Instance.FindUIForm<UIChattingWindow>("Lobby_Community_Chatting");
            if(chatting == null)
            {
                NrTSingleton<NrChattingManager>.Instance.ManualStart();
                NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
            }

            return Ret;

        }


        /// <summary>
        /// Leaves the battle and returns to the lobby with the same notice and duration as a failed
        /// room reload.
        /// </summary>
        public static int BS_BATTLE_CREATE_FAIL_NFY(byte[] btBuffer, int iIndex)
        {
            int Ret = 0;
            Debug.LogWarning("BS_BATTLE_CREATE_FAIL_NFY");

            BS_BATTLE_CREATE_FAIL_NFY Packet = (BS_BATTLE_CREATE_FAIL_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret, typeof(BS_BATTLE_CREATE_FAIL_NFY));

            BaseNet_Battle.GetInstance().Quit();
            User.Instance.Send_GS_LOBBYROOM_MYIN_REQ();
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("287"), 2.5f);
            return Ret;
        }

        /// <summary>
        /// Replaces two characters: both ActorUnique entries are removed before either
        /// CreatePlayerInfo entry is created. Both arrays must hold at least two entries.
        /// </summary>
        public static int BS_USER_OUT_RE_CHAR_CREATE_NFY(byte[] btBuffer, int iIndex)
        {
            Debug.LogWarning("BS_USER_OUT_RE_CHAR_CREATE_NFY");
            int Ret = 0;
            BS_USER_OUT_RE_CHAR_CREATE_NFY Packet = (BS_USER_OUT_RE_CHAR_CREATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret, typeof(BS_USER_OUT_RE_CHAR_CREATE_NFY));

            for (byte i = 0; i < 2; i++)
            {
                ActorManager.Instance.RemoveActor(Packet.ActorUnique[i]);
            }

            for (byte i = 0; i < 2; i++)
            {

                // Each entry's fields are passed in order to Battle_Create_Character, with literal
                // zeros for the three arguments that the packet does not supply.
                CREATE_PLAYER_INFO data = Packet.CreatePlayerInfo[i];

                Battle_Create_Character(
                        data.Slot,
                        data.Unique,
                        data.Kind,
                        data.Spawn,
                        data.Episode,
                        data.Result,
                        data.uid,
                        data.MaxHP,
                        data.x,
                        data.y,
                        data.z,
                        data.SkillCharge,
                        data.Level,
                        data.DummyTeamID,
                        data.Grade,
                        data.Rarity,
                        data.byEnemyKind,
                        data.IsFighting,
                        data.AddSpeed,
                        data.UserName,
                        0,
                        0,
                        data.EquipItem,
                        data.AllyType,
                        data.byElementType,
                        data.IsShowCostumeCap,
                        data.IsShowCostumeDress,
                        data.HeroConstellation,
                        0
                        );
            }

            
            return Ret;
        }

        /// <summary>
        /// Quits the battle connection, asks the game server for the lobby room, and shows the same
        /// notice used for other battle exits.
        /// </summary>
        public static int BS_USER_BATTLEROOM_WAIT_TIME_OUT_NFY(byte[] btBuffer, int iIndex)
        {
            Debug.LogWarning("BS_USER_BATTLEROOM_WAIT_TIME_OUT_NFY");
            int Ret = 0;
            BS_USER_BATTLEROOM_WAIT_TIME_OUT_NFY Packet = (BS_USER_BATTLEROOM_WAIT_TIME_OUT_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out Ret, 
                typeof(BS_USER_BATTLEROOM_WAIT_TIME_OUT_NFY));

            
            BaseNet_Battle.GetInstance().Quit();
            User.Instance.Send_GS_LOBBYROOM_MYIN_REQ();
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("287"), 2.5f);
            return Ret;
        }
    }
}
