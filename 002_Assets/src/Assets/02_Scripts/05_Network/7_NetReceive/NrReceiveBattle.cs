/*
 * Static handlers that each deserialize one battle-server packet from btBuffer starting at iIndex,
 * apply it to actors, skills or UI forms, and return how many bytes they read. Two of them read a
 * header followed by subPacketCnt sub-records laid back to back, finding each one by adding the
 * running byte total to iIndex. All state they touch is reached through singletons such as
 * ActorManager, UIFormManager, User and BaseNet_Battle. Packets naming an actor that ActorManager
 * cannot find are read and skipped without error.
 */
using UnityEngine;
using PROTOCOL;
using PROTOCOL.BATTLE;
using foundation;
using Teldetec.Memory;
using Teldetec.COMMON;

namespace PROTOCOL
{
    partial class NrReceiveBattle : BaseReceive
    {
        /// <summary>
        /// Returns the header size plus the sizes of every BS_REMAIN_SKILL_NFY record. For example,
        /// an 8-byte header and two 12-byte records are read at iIndex, iIndex+8 and iIndex+20, and
        /// the method returns 32.
        /// </summary>
        public static int BS_ALL_REMAIN_SKILL_NFY(byte[] btBuffer, int iIndex)
        {
            int iReceiveSize = 0;
            BS_ALL_REMAIN_SKILL_NFY ack = (BS_ALL_REMAIN_SKILL_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iReceiveSize, typeof(BS_ALL_REMAIN_SKILL_NFY));
            int iPos = iReceiveSize;
            for (int i = 0; i < ack.subPacketCnt; i++)
            {
                BS_REMAIN_SKILL_NFY skillAck = (BS_REMAIN_SKILL_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iPos, out iReceiveSize, typeof(BS_REMAIN_SKILL_NFY));
                // The offset advances before the actor lookup, so later records stay aligned even
                // when this record's actor or skill is missing.
                iPos += iReceiveSize;

				Actor actor = ActorManager.Instance.GetActor(skillAck.i64CharUnique);
                if (actor != null)
                {
					Skill skill = actor.SkillMgr.GetSkillByIndex(skillAck.i16SkillIndex);
                    if (skill != null)
                    {
                        // A cooldown of exactly 0 marks the skill as recharged. Any other value is
                        // passed on as the remaining cooldown.
                        if (skillAck.CoolTime == 0.0f)
                            skill.CoolTimeCharge();
                        else
                            skill.SetCoolTime(skillAck.CoolTime);
                    }
                }
            }
            return iPos;
        }

        public static int BS_BATTLE_USER_STATE_NFY(byte[] btBuffer, int iIndex)
        {
            int iReceiveSize = 0;
            BS_BATTLE_USER_STATE_NFY rev_packet = (BS_BATTLE_USER_STATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iReceiveSize, typeof(BS_BATTLE_USER_STATE_NFY));
            // The contribute form is used without a null check, so this handler expects that form
            // to already exist.
            UIBattle_Raid_Main_Contribute cbsui = UIFormManager.Instance.GetUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");
            cbsui.SetWaitTime(rev_packet.i64BattleWaitTime);

            int nPos = iReceiveSize;
            for (int i = 0; i < rev_packet.subPacketCnt; i++)
            {
                SUB_BATTLEUSER_STATE _sub_packet = (SUB_BATTLEUSER_STATE)ReceivePakcet.DeserializePacket(btBuffer, iIndex + nPos, out iReceiveSize, typeof(SUB_BATTLEUSER_STATE));
                // The loop index i is passed as the waiting-player position, so sub-records fill
                // positions in the order they arrive.
                cbsui.SetWaitPlayer(i, _sub_packet);
                nPos += iReceiveSize;
            }

            return nPos;
        }

        public static int BS_BATTLE_BATTLEUSER_STATE_START_ACK(byte[] btBuffer, int iIndex)
        {
            int iReceiveSize = 0;
            BS_BATTLE_BATTLEUSER_STATE_START_ACK rev_packet = (BS_BATTLE_BATTLEUSER_STATE_START_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iReceiveSize, typeof(BS_BATTLE_BATTLEUSER_STATE_START_ACK));
            Debug.LogWarning("BS_BATTLE_BATTLEUSER_STATE_START_ACK ack.i32Result=" + rev_packet.i32Result);
            // Any nonzero result leaves the battle connection, asks the game server to return to
            // the lobby room, and shows notify text 288 for 2.5 seconds.
            if (rev_packet.i32Result != 0)
            {
                BaseNet_Battle.GetInstance().Quit();
                User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("288"), 2.5f, 0);
            }
            // This packet has no sub-records, so only the header size is returned.
            return iReceiveSize;
        }

        public static int BS_BATTLE_ADDHP_REGEN_NFY(byte[] btBuffer, int iIndex)
        {
            int iReceiveSize = 0;

			BS_BATTLE_ADDHP_REGEN_NFY rev_packet = (BS_BATTLE_ADDHP_REGEN_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iReceiveSize, typeof(BS_BATTLE_ADDHP_REGEN_NFY));

			Actor actor = ActorManager.Instance.GetActor(rev_packet.i64CharUnique);

            if (actor != null)
            {
				// RegenHP is negated so that it passes through the damage path marked as a heal.
				// The same negated value drives the floating HP display.
				actor.PlayData.SetDamage(-rev_packet.RegenHP, HitType.HEAL, false);

				// HP 표시
				if (actor.MonoSPU != null)
					actor.MonoSPU.SetHP(false, -rev_packet.RegenHP, HitType.HEAL);
            }

            return iReceiveSize;
        }

        public static int BS_SKILL_IMMUNE_NFY(byte[] btBuffer, int iIndex)
        {
            int iReceiveSize = 0;

            BS_SKILL_IMMUNE_NFY rev_packet = (BS_SKILL_IMMUNE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iReceiveSize, typeof(BS_SKILL_IMMUNE_NFY));

            Actor actor = ActorManager.Instance.GetActor(rev_packet.i64CharUnique);

            if (actor != null)
            {
                // 영향 없는 스킬일경우(ex.생명력 회복불가) RESIST 표시
                actor.PlayData.ResistText(rev_packet.i64SkillUnique);
            }

            return iReceiveSize;
        }

        public static int BS_WARP_WAIT_TIME_NFY(byte[] btBuffer, int iIndex)
        {
            int iReceiveSize = 0;
            BS_WARP_WAIT_TIME_NFY rev_packet = (BS_WARP_WAIT_TIME_NFY)ReceivePakcet.DeserializePacket(
                btBuffer, iIndex, out iReceiveSize, typeof(BS_WARP_WAIT_TIME_NFY));

            Debug.LogError("BS_WARP_WAIT_TIME_NFY="+rev_packet.WARP_WAIT_TIME_Sec);

            string szReplace = string.Empty;
            // ReplaceParam writes into szReplace the notify template 344, with its "second"
            // parameter set to the wait time.
            NrTSingleton<TextParser>.Instance.ReplaceParam(ref szReplace, 
                NrTSingleton<TableText>.Instance.GetTextByNotify("344"), "second", rev_packet.WARP_WAIT_TIME_Sec);
                
            UIFormManager.Instance.OpenNotify(szReplace, 2.5f, 0f);
            return iReceiveSize;
        }

        public static int BS_RAID_AI_REVIVE_NFY(byte[] btBuffer, int iIndex)
        {
            int iReceiveSize = 0;

            BS_RAID_AI_REVIVE_NFY rev_packet = (BS_RAID_AI_REVIVE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iReceiveSize, typeof(BS_RAID_AI_REVIVE_NFY));

            Actor actor = ActorManager.Instance.GetActor(rev_packet.CharUnique);

            if (actor != null)
            {
                // Only x and z come from the packet. The actor keeps its current height.
                actor.Position = new Vector3(rev_packet.x, actor.Position.y, rev_packet.z);
                // These steps restore HP, mark the actor alive, clear the finished-death flag and
                // put it back into combat before the HP bar and effect are rebuilt.
                actor.PlayData.SetHP(rev_packet.HP, HitType.REVIVAL);
                actor.MonoSPU.SetLiveOrDie(true);
                actor.m_isDieActionEnd = false;
                actor.PlayData.IsFighting = true;

                // HP바 표시
                actor.PlayData.CreateHpAndName(actor.Root3DGameObject.transform, actor.UserID, false, actor.PlayData.BattleSlot, false);

                // 정지
                actor.MonoSPU.ChangeState(actor.MonoSPU.spuStay);

                // 부활 이펙트
                SFXEffect.BaseData baseEffect = EffectUtility.MakeEffectBaseData(actor.Position, "FX_BUFF_RESURRECTION");
                // The resurrection effect is spawned at the position that was just set, not at the
                // place where the actor died.
                EffectManager.Instance.CreateEffect(baseEffect, EffectUtility.OnCallbak);
            }

            return iReceiveSize;
        }

        public static int BS_BATTLESERVER_USE_ACTIONPOW_FAIL_NFY(byte[] btBuffer, int iIndex)
        {
            int iReceiveSize = 0;
            BS_BATTLESERVER_USE_ACTIONPOW_FAIL_NFY rev_packet = (BS_BATTLESERVER_USE_ACTIONPOW_FAIL_NFY)ReceivePakcet.DeserializePacket(
                btBuffer, iIndex, out iReceiveSize, typeof(BS_BATTLESERVER_USE_ACTIONPOW_FAIL_NFY));

			// A nonzero result opens a message box whose OK button runs _BtnOk_BackLobby. A zero
			// result does nothing.
			if (rev_packet.result != 0)
			{
				UIFormManager.Instance.OpenMsgBox(
					NrTSingleton<TableText>.Instance.GetTextByInterface("2331"),
					NrTSingleton<TableText>.Instance.GetTextByInterface("2332"),
					NrReceiveBattle._BtnOk_BackLobby);
			}

            return iReceiveSize;
        }

        /// <summary>
        /// Message-box callback. The clicked GameObject is ignored, and the handler only sends the
        /// request to return to the lobby room.
        /// </summary>
        static void _BtnOk_BackLobby(GameObject obj)
        {
            // 배틀 루트로 나가기
            User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
        }

        public static int BS_BATTLEROOMUSER_STATE_NFY(byte[] btBuffer, int iIndex)
        {
            int iReceiveSize = 0;
            BS_BATTLEROOMUSER_STATE_NFY rev_packet = (BS_BATTLEROOMUSER_STATE_NFY)ReceivePakcet.DeserializePacket(
                btBuffer, iIndex, out iReceiveSize, typeof(BS_BATTLEROOMUSER_STATE_NFY));

            // Only state 2 counts as connected. Every other state value is treated as
            // disconnected.
            bool connected = rev_packet.i32State == 2 ? true : false;
            // The actor name display is updated on every packet, before the choice between loading
            // screen and notify.
            ActorManager.Instance.Change_BattleUserName(rev_packet.UserID, connected);

            string name = TKMarshal.NEWString(rev_packet.Name);

            UILoadingPage uiLoading = UIFormManager.Instance.FindUIForm<UILoadingPage>("Loading_Renewal");
            // While the loading page is active, BattleRoomOutUser is called instead of a notify,
            // whether or not the user connected.
            if ((uiLoading != null) && uiLoading.gameObject.activeInHierarchy)
            {
                ActorManager.Instance.BattleRoomOutUser(name);
            }
            else
            {
                string szReplace = string.Empty;
                // Notify 348 is used for a connect and 349 for a disconnect, and the user's name
                // fills the "name" parameter.
                string szState = connected ? NrTSingleton<TableText>.Instance.GetTextByNotify("348") : NrTSingleton<TableText>.Instance.GetTextByNotify("349");

                NrTSingleton<TextParser>.Instance.ReplaceParam(ref szReplace, szState, "name", name);
                UIFormManager.Instance.OpenNotify(szReplace, 2.5f, 0f);
            }

            return iReceiveSize;
        }
    }
}
