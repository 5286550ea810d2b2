/*
 * Game-server reply and notification handlers: each static method takes the receive buffer and the
 * packet's start offset and deserializes one fixed-layout packet type through
 * ReceivePakcet.DeserializePacket. That call reports how many bytes it consumed through its out
 * parameter. Each handler then writes the packet's values into the shared User.Instance state and
 * opens, refreshes or closes forms through UIFormManager.Instance. It returns the consumed byte
 * count so the caller can move to the next packet. The guild weekly reward and raid finish
 * handlers also read a run of sub-packets after the header, and they return the header length plus
 * every sub-packet length.
 */
using System;
using UnityEngine;

using Protocol;
using Teldetec.Memory;

using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

using Teldetec.Framework.Stage;





using Teldetec.COMMON;
using foundation;
using System.Collections.Generic;
//
//-- NrReceiveGame 은
//-- network 수신 패킷을 NrReceiveGame 과 function 을 연결하는 mapping table 을 mapping 해 함수를 호출한다.
//-- 이 파일은 각 수신 패킷에 대한 함수 구현만 관리한다
//
namespace PROTOCOL
{
    #region Game Mode
	partial class NrReceiveGame : BaseReceive
	{
		/// <summary>
		/// A result of 0 lets the purchase go ahead: the product ID is converted to a string and
		/// passed to BillingManager.PurchaseItem. Any other result is cast to eRESULT and shown as
		/// a single-package result notice.
		/// </summary>
		public static int	GS_BILLING_INVENTORY_CHECK_ACK(byte[] btBuffer, int iIndex)
		{
			int iBufferLen = 0;

			PROTOCOL.GAME.GS_BILLING_INVENTORY_CHECK_ACK pkKS_BILLING_INVENTORY_CHECK_ACK =
					(PROTOCOL.GAME.GS_BILLING_INVENTORY_CHECK_ACK) ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iBufferLen, typeof( PROTOCOL.GAME.GS_BILLING_INVENTORY_CHECK_ACK ) );

			// This compares against the literal 0 rather than eRESULT.R_OK.
			if(pkKS_BILLING_INVENTORY_CHECK_ACK.result == 0)
			{
				BillingManager.PurchaseItem (TKString.NEWString (pkKS_BILLING_INVENTORY_CHECK_ACK.productID));
			}
			else
			{
				//결제가 완료되지 않았음
				PackagePopupManager.Instance.ShowResultNotify ((eRESULT)pkKS_BILLING_INVENTORY_CHECK_ACK.result, ePACKAGE_TYPE.SINGLE);
			}   
			return iBufferLen;
		}

        public static int		GS_DUNGEON_ELEMENT_DATA_ACK( byte[] btBuffer, int iIndex )
        {
            int iBufferLen = 0;

            PROTOCOL.GAME.GS_DUNGEON_ELEMENT_DATA_ACK pkDungeonAck =
                    (PROTOCOL.GAME.GS_DUNGEON_ELEMENT_DATA_ACK)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iBufferLen, typeof( PROTOCOL.GAME.GS_DUNGEON_ELEMENT_DATA_ACK ) );

            // On a failure result the packet is still consumed and its length returned; no user
            // data changes.
            if (pkDungeonAck.result == (Int16)eRESULT.R_OK)
            {
                // The loop runs only once, so only slot 0 of m_DungeonElementData receives
                // clElementData[0]; any further entries in the packet are ignored.
                for( int i = 0; i < 1; ++i)
                {
                    User.Instance.m_DungeonElementData[i].Add(pkDungeonAck.clElementData[i]);

                    // FindUIForm only looks up an existing form. The temple screen reloads its
                    // element info only when it already exists and is active and enabled.
                    UIDepravityTemple targetTemple = UIFormManager.Instance.FindUIForm<UIDepravityTemple>("Depravity_Temple");
                    if( targetTemple != null && targetTemple.isActiveAndEnabled == true)
                        targetTemple.ReloadElementInfo();
                    
                }
            }
            

            return iBufferLen; 
        }
        #region Ranking

        public static int GS_RANK_REWARDCHECK_GET_NFY( byte[] btBuffer, int iIndex )
        {
            int iBufferLen = 0;

            PROTOCOL.GAME.GS_RANK_REWARDCHECK_GET_NFY pkReward =
                    (PROTOCOL.GAME.GS_RANK_REWARDCHECK_GET_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferLen, typeof(PROTOCOL.GAME.GS_RANK_REWARDCHECK_GET_NFY));

            // RankType 1 or 2 maps to check slot 0 or 1. For example, RankType 2 writes
            // RewardCheck into m_RANKREARD_CHECK_DATA[1]. Other values are dropped.
            if (pkReward.RankType > 0 && pkReward.RankType < 3)
            {
                User.Instance.m_RANKREARD_CHECK_DATA[pkReward.RankType - 1].Check = pkReward.RewardCheck;
            }

            return iBufferLen; 
        }

        public static int GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK(byte[] btBuffer, int iIndex)
        {
            int iBufferLen = 0;

            PROTOCOL.GAME.GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK pkReceive =
                (PROTOCOL.GAME.GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferLen, typeof(PROTOCOL.GAME.GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_ACK));

            // idx starts at the header length. Each clMailInfo is read at iIndex + idx, and idx
            // grows by that sub-packet's length. For example, a 20-byte header with two 50-byte
            // mails leaves idx at 120, which is returned.
            int idx = iBufferLen;

            List<clMailInfo> mailInfos = new List<clMailInfo>();
            // The mail sub-packets are consumed before Result is checked, so the returned length
            // covers the whole message in every outcome, including failures.
            for (int sub = 0; sub < pkReceive.subPacketCnt; sub++)
            {
                // iBufferLen is reused as the out value for each sub-packet, so after this loop it
                // no longer holds the header length.
                clMailInfo mailInfo = (clMailInfo)ReceivePakcet.DeserializePacket(btBuffer, iIndex + idx, out iBufferLen, typeof(clMailInfo));
                idx += iBufferLen;
                mailInfos.Add(mailInfo);
            }

            if (pkReceive.Result == (short)eRESULT.R_OK)
            {
                // The weekly rewards form is opened and given the guild class, previous grade and
                // both previous ranks, together with the full mail list.
                UIGuild_Weekly_Rewards rewards = UIFormManager.Instance.OpenUIForm<UIGuild_Weekly_Rewards>("Guild_Weekly_Rewards");
                if (rewards != null)
                    rewards.SetReward(pkReceive.Guildclass, pkReceive.PreviousGrade, pkReceive.PreviousRank, pkReceive.LastPreviousRank, mailInfos);

                // Each received mail is stored in MailManager, and the new-mail flag is raised for
                // that mail's type.
                for (int i = 0; i < mailInfos.Count; i++)
                {
                    clMailInfo mailInfo = mailInfos[i];
                    User.Instance.MailManager.AddMailInfo(mailInfo);
                    User.Instance.MailManager.SetNewMailNotify((eMailType)mailInfo.BaseData.MailType, true);
                }

                // Only RankType 1 passes this range, so only guild check slot 0 is marked as
                // checked.
                if (pkReceive.RankType > 0 && pkReceive.RankType < 2)
                {
                    User.Instance.m_GUILD_RANKREARD_CHECK_DATA[pkReceive.RankType - 1].Check = 1;
                }
            }
            else if (pkReceive.Result == (short)eRESULT.ERR_NOTFOUND_GUILD_RANK_WEEKLY_RESULT_DATA)
            {
                // 보상 없음
                User.Instance.m_GUILD_RANKREARD_CHECK_DATA[pkReceive.RankType - 1].Check = 1;
            }
            else if (pkReceive.Result == (short)eRESULT.ERR_GUILD_MEMBER_ARRANGE_TOP30)
            {
                // When the guild member placement result is reported, notify text "208" is shown
                // and no reward state changes.
                UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("208"), 2.5f, 0f);
            }

            return idx;
        }

        public static int GS_GUILD_RANK_REWARDCHECK_GET_NFY(byte[] btBuffer, int iIndex)
        {
            int iBufferLen = 0;

            PROTOCOL.GAME.GS_GUILD_RANK_REWARDCHECK_GET_NFY pkReceive =
                    (PROTOCOL.GAME.GS_GUILD_RANK_REWARDCHECK_GET_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferLen, typeof(PROTOCOL.GAME.GS_GUILD_RANK_REWARDCHECK_GET_NFY));

            // As in the weekly reward handler, only RankType 1 is accepted; its RewardCheck value
            // is copied into guild check slot 0.
            if (pkReceive.RankType > 0 && pkReceive.RankType < 2)
            {
                User.Instance.m_GUILD_RANKREARD_CHECK_DATA[pkReceive.RankType - 1].Check = pkReceive.RewardCheck;
            }

            return iBufferLen;
        }
        #endregion
        #region Setting
        #region Setting-Inquiry

        public static int GS_OTP_KEY_GET_ACK( byte[] btBuffer, int iIndex )
        {
            int iBufferLen = 0;

            PROTOCOL.GAME.GS_OTP_KEY_GET_ACK pkKS_OTP_KEY_GET_ACK =
                    (PROTOCOL.GAME.GS_OTP_KEY_GET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferLen, typeof(PROTOCOL.GAME.GS_OTP_KEY_GET_ACK));

            // The OTP key is used only if the settings form already exists. Otherwise the packet
            // is consumed without effect.
            UIOptionControl ui = UIFormManager.Instance.FindUIForm<UIOptionControl>("Environment_Setting");

            if( ui != null )
            {
                // The OTPKEY field is turned into a string with TKMarshal.NEWString before it is
                // handed to the customer center connection.
                string szOTP = TKMarshal.NEWString( pkKS_OTP_KEY_GET_ACK.OTPKEY );
                ui.ConnectToCostumerCenter( szOTP );
            }

            return iBufferLen;
        }

        #endregion
        #region Setting-Setting

        public static int GS_ACCOUNT_DELETE_SET_ACK( byte[] btBuffer, int iIndex)
        {
            int iBufferLen = 0;

            PROTOCOL.GAME.GS_ACCOUNT_DELETE_SET_ACK pkPacket =
                    (PROTOCOL.GAME.GS_ACCOUNT_DELETE_SET_ACK)ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iBufferLen, typeof( PROTOCOL.GAME.GS_ACCOUNT_DELETE_SET_ACK ) );

            // Only ACCOUNT_DELETE_SET_FAIL is treated as a failure. Every other result runs the
            // logout path below.
            if( (eRESULT)pkPacket.i32Result == eRESULT.ACCOUNT_DELETE_SET_FAIL )
            {
                //- nothing
            }
            else
            {
                // A logout request with param 0 is sent first. Notify messages are then turned
                // off, and the stage moves to login.
                GS_LOGOUT_REQ req = new GS_LOGOUT_REQ();
                req.param = 0;
                SendPacket.GetInstance().SendObject( ePACKET_ID.GS_LOGOUT_REQ, req );


                BaseNet_Game.GetInstance().SetNotifyMsg( false );
                Net_GameCheck.Instance.GoToStgLogin( null );



                //- Close UI
                UIBattleStageSelect stageSelect =
                        UIFormManager.Instance.FindUIForm<UIBattleStageSelect>( "Lobby_Bat_StageSelect" );

                // Three specific forms are deleted if they exist. FindUIForm returns null for
                // forms that were never created, so each deletion is guarded.
                if( stageSelect != null )
                    UIFormManager.Instance.__uiForm_Delete( stageSelect );

                UIAchievementList achieveList =
                        UIFormManager.Instance.FindUIForm<UIAchievementList>( "Achievement_List" );

                if( achieveList != null )
                    UIFormManager.Instance.__uiForm_Delete( achieveList );

                UIMessageBox msgBox =
                        UIFormManager.Instance.FindUIForm<UIMessageBox>( "MESSAGEBOX" );

                if( msgBox != null )
                    UIFormManager.Instance.__uiForm_Delete( msgBox );



                //- Off Camera
                Camera camera = Camera.main;
                // Camera.main is null when no active camera is tagged MainCamera, so the camera is
                // turned off only if one is found.
                if(camera!=null)
                    camera.gameObject.SetActive(false);
            }


            return iBufferLen;
        }

        public static int GS_AUTHPLATFORM_CHANGE_ACK( byte[] btBuffer, int iIndex )
        {
            int iBufferLen = 0;

            PROTOCOL.GAME.GS_AUTHPLATFORM_CHANGE_ACK pkAck =
                (PROTOCOL.GAME.GS_AUTHPLATFORM_CHANGE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferLen, typeof(PROTOCOL.GAME.GS_AUTHPLATFORM_CHANGE_ACK));

            // The result is written with LogError, so it appears as an error entry even on
            // success.
            Debug.LogError("GS_AUTHPLATFORM_CHANGE_ACK=" + pkAck.result);

            if (pkAck.result == (short)eRESULT.R_OK)
            {
                // On success, PlayerPrefs "AuthType" records the new platform, but only for GP or
                // GPGS. Any other platform byte leaves the stored value as it was.
                if (pkAck.byAuthPlatfromType == (byte)eGPGS_TYPE.GP)
                {
                    PlayerPrefs.SetInt("AuthType", (int)eGPGS_TYPE.GP);
                }
                else if (pkAck.byAuthPlatfromType == (byte)eGPGS_TYPE.GPGS)
                {
                    PlayerPrefs.SetInt("AuthType", (int)eGPGS_TYPE.GPGS);
                }
            }
            else
            {
                // Only results -1 and -2 show a message box, but every failure goes on to the YUI
                // logout.
                if (pkAck.result == -1 || pkAck.result == -2)
                    UIFormManager.Instance.OpenMsgBox(TableText.Instance.GetTextBySystem("30"), TableText.Instance.GetTextByInterface("1322"));

                //강종(Replaced by YUI Life Cycle)
                YUI.Instance.Logout();

                Debug.Log("Failed Change Auth Platform : " + pkAck.result);
                Debug.Log(pkAck.byAuthPlatfromType);
            }

            return iBufferLen;
        }
        #endregion
        #endregion

        #region Mission
        public static int GS_MISSION_CHECK_ACK(byte[] btBuffer, int iIndex)
        {
            int iBufferLen = 0;

            GS_MISSION_CHECK_ACK pkResult =
                (GS_MISSION_CHECK_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferLen, typeof(GS_MISSION_CHECK_ACK));
            
            // On a failed mission check the achievement manager is told to receive all achievement
            // info with argument 0.
            if (pkResult.result != (int)eRESULT.R_OK)
            {
                User.Instance.AchievementManager.Receive_AllAchievementInfo_Get(0);
            }

            // The mission check request is marked enabled in CheckPacketManager whatever the
            // result, so another GS_MISSION_CHECK_REQ can be sent.
            CheckPacketManager.Instance.SetPacketEnable(ePACKET_ID.GS_MISSION_CHECK_REQ, true);

            return iBufferLen;
        }
        #endregion

        #region Rank Battle
        public static int GS_SCHEDULE_WEEKLY_REWARD_BATTLE_STOP_NFY(byte[] btBuffer, int iIndex)
        {
            int iBufferLen = 0;

            GS_SCHEDULE_WEEKLY_REWARD_BATTLE_STOP_NFY pkResult =
                (GS_SCHEDULE_WEEKLY_REWARD_BATTLE_STOP_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferLen, typeof(GS_SCHEDULE_WEEKLY_REWARD_BATTLE_STOP_NFY));

            // The rank type, stop flag and battle start time are passed straight to User, which
            // holds the rank battle schedule state.
            User.Instance.SetRankBattleState(pkResult.RankType, pkResult.byIsSTOP, pkResult.BattleStartTime);

            return iBufferLen;
        }

        public static int GS_SCHEDULE_WEEKLY_GUILD_RANK_BATTLE_STOP_NFY(byte[] btBuffer, int iIndex)
        {
            int iBufferLen = 0;

            GS_SCHEDULE_WEEKLY_GUILD_RANK_BATTLE_STOP_NFY pkResult =
                (GS_SCHEDULE_WEEKLY_GUILD_RANK_BATTLE_STOP_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferLen, typeof(GS_SCHEDULE_WEEKLY_GUILD_RANK_BATTLE_STOP_NFY));

            // Guild rank battle state has no rank type; only the stop flag and start time are
            // forwarded.
            User.Instance.SetGuildRankBattleState(pkResult.byIsSTOP, pkResult.GuildBattleStartTime);

            return iBufferLen;
        }

        public static int GS_RANK_BATTLE_STOP_NFY(byte[] btBuffer, int iIndex)
        {
            int iBufferLen = 0;

            GS_RANK_BATTLE_STOP_NFY pkResult =
                (GS_RANK_BATTLE_STOP_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferLen, typeof(GS_RANK_BATTLE_STOP_NFY));

            // Guild and personal rank battle states arrive together and are set in one call.
            User.Instance.SetAllRankBattleState(pkResult.GuildRankBattleState, pkResult.RankBattleState);

            return iBufferLen;
        }

        public static int GS_GUILD_CONTRIBUTE_RELOAD_NFY(byte[] btBuffer, int iIndex)
        {
            int iBufferLen = 0;

            GS_GUILD_CONTRIBUTE_RELOAD_NFY pkResult =
                (GS_GUILD_CONTRIBUTE_RELOAD_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferLen, typeof(GS_GUILD_CONTRIBUTE_RELOAD_NFY));

            // The contribution update applies only when the packet's guild ID matches the current
            // user's guild, so data for other guilds is ignored.
            if (pkResult.GuildBaseInfo.GuildID == User.Instance.GuildInfo.GetGuildID())
            {
                User.Instance.GuildInfo.SetGuildContribute(pkResult.GuildBaseInfo.GuildContribute, pkResult.GuildBaseInfo.TotalContribute);

                // Exactly 30 member entries are copied index by index. Both m_GuildMemberInfo and
                // MemberContributeInfo must hold at least 30 elements.
                for (int i = 0; i < 30; ++i)
                {
                    User.Instance.GuildInfo.m_GuildMemberInfo[i].i64Contribute = pkResult.MemberContributeInfo[i].GuildContribute;
                    User.Instance.GuildInfo.m_GuildMemberInfo[i].i64TotalContribute = pkResult.MemberContributeInfo[i].TotalContribute;
                    User.Instance.GuildInfo.m_GuildMemberInfo[i].byClass = pkResult.MemberContributeInfo[i].MemberClass;
                    User.Instance.GuildInfo.m_GuildMemberInfo[i].i64LastWeekContribute = pkResult.MemberContributeInfo[i].LastWeekContribute;
                }
            }

            return iBufferLen;
        }

        #endregion
        #region Battle
        public static int GS_BATTLE_FINISH_RAID_NFY(byte[] btBuffer, int iIndex)
        {
            int iBufferLen = 0;

            GS_BATTLE_FINISH_RAID_NFY pkResult =
                (GS_BATTLE_FINISH_RAID_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferLen, typeof(GS_BATTLE_FINISH_RAID_NFY));

            // BattleResult is written with LogError on every raid finish, whatever the result.
            Debug.LogError("GS_BATTLE_FINISH_RAID_NFY="+pkResult.BattleResult);

            // On R_OK, up to 7 hero slots are applied. A slot whose hero ID is 0 is empty and
            // skipped.
            if (pkResult.iResult == (int)eRESULT.R_OK)
            {
                for (int i = 0; i < 7; ++i)
                {
                    clGS_CHAR_BATTLE_FINISH_DATA charBattleData = pkResult.CharBattleFinishData[i];
                    if (charBattleData.i64HeroID == 0)
                        continue;

                    // Experience and level are always written for a filled slot. Fight power is
                    // written only when it is positive, so 0 keeps the hero's earlier value.
                    User.Instance.HerosInvetory.SetExp(charBattleData.i64HeroID, charBattleData.currentExp, (short)charBattleData.currentLevel);
                    if (charBattleData.i32FightPower > 0)
                    {
                        User.Instance.HerosInvetory.SetFightPower(charBattleData.i64HeroID, charBattleData.i32FightPower);
                    }
                    // The slot index i is passed along so the battle UI can place the finish data
                    // for that slot.
                    UIBattle.Instance.SetBattleFinishData(charBattleData, i);
                }

                // There are 20 unlock-condition slots. A unique value of 0 or below marks an
                // unused slot.
                for (int i = 0; i < 20; ++i)
                {
                    if (pkResult.i16ConditionUnique[i] <= 0)
                        continue;

                    User.Instance.SetHeroUnlockCondition(pkResult.i16ConditionUnique[i], pkResult.i64ConditionValue[i]);

                    if (TsPlatform.IsEditor && pkResult.i16ConditionUnique[i] > 0)
                    {
                        Debug.LogError("BS_BATTLE_FINISH_RAID_ACK ConditionUnique : " + pkResult.i16ConditionUnique[i] + " ConditionValue : " + pkResult.i64ConditionValue[i]);
                    }
                }

                if (pkResult.i16UserSubDataType > 0)//DB 값 있을 경우만
                    User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)pkResult.i16UserSubDataType, pkResult.i64UserSubDataValue);

                // The raid phase index is sent to the normal finish form only when that form
                // exists.
                UIBattleFinishNormal_Renew normalUI = UIFormManager.Instance.FindUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");
                if (normalUI != null)
                    normalUI.SetRaidPhase(pkResult.PhaseIndex);
            }

            // remain starts at the header length. Each cl_ITEM_DATA is read at iIndex + remain and
            // adds its length. Items are consumed even when iResult is not R_OK, so the returned
            // remain always spans the whole message.
            int remain = iBufferLen;
            long iMoney = 0;
            long iHeart = 0;
            for (int i = 0; i < pkResult.subPacketCnt; ++i)
            {
                cl_ITEM_DATA BattleItem = (cl_ITEM_DATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + remain, out iBufferLen, typeof(cl_ITEM_DATA));
                remain += iBufferLen;
                // remain has already been advanced before the null check, so a null item still
                // moves the offset past its bytes.
                if (BattleItem == null)
                {
                    Debug.LogError("BattleItem == null");
                    continue;
                }

                if (pkResult.iResult == (int)eRESULT.R_OK)
                {
                    // Both counters are reset for each item. SetItemAddDec fills them through ref,
                    // and iHeart is the amount passed to the battle UI.
                    iMoney = 0;
                    iHeart = 0;
                    User.Instance.SetItemAddDec(BattleItem, ref iMoney, ref iHeart);
                    // An item whose iHeart comes back as 0 or below is logged and not shown in the
                    // battle UI.
                    if (iHeart <= 0)
                    {
                        
                        Debug.LogError("BS_BATTLE_FINISH_RAID_ACK ItemUnique:" + BattleItem.clItem.i32ItemUnique + " ItemID:" + BattleItem.clItem.i64ItemID + " Addnum:" + iHeart);
                        continue;
                    }
                    UIBattle.Instance.SetItem(BattleItem.clItem, iHeart);
                }
            }

            if (pkResult.iResult == (int)eRESULT.R_OK)
            {
                // Money entries are sorted once, after all items have been added.
                UIBattle.Instance.SortMoney();
            }

            // FinishResult is true only for BATTLE_RESULT.WIN. Both finish flags are then set, for
            // the battle UI and for the reload state.
            UIBattle.Instance.FinishResult = (pkResult.BattleResult == (short)BATTLE_RESULT.WIN) ? true : false;
            UIBattle.Instance.IsBattleFinish = true;
            User.Instance.BattleReLaod.IsFinishBattle = true;

            // On a loss the result display plays at once. On a win the outcome depends on the
            // actor found through DieActorUnique.
            if (UIBattle.Instance.FinishResult == false)
            {
                UIBattle.Instance.PlayBattleResult();
            }
            else
            {
                // If the actor exists and has CharInfo, a boss finish component is attached to the
                // main camera and three battle forms are closed. If the actor exists but CharInfo
                // is null, nothing happens here.
                Actor dieActor = ActorManager.Instance.GetActor(UIBattle.Instance.DieActorUnique);
                if (dieActor != null)
                {
                    if (dieActor.PlayData.CharInfo != null)
                    {
                        if (dieActor.PlayData.CharInfo.eEnemyKind == eEnemyKind.WorldBoss)
                        {
                            // GetComponent is checked first, so a repeated packet does not add a
                            // second WorldBoss_FinishAction to the camera.
                            WorldBoss_FinishAction action = Camera.main.gameObject.GetComponent<WorldBoss_FinishAction>();
                            if (action == null)
                            {
                                action = Camera.main.gameObject.AddComponent<WorldBoss_FinishAction>();
                            }
                        }
                        else if (dieActor.PlayData.CharInfo.eEnemyKind == eEnemyKind.WeekBoss)
                        {
                            // The week boss action is attached only when UIBattle already holds a
                            // boss actor.
                            if (UIBattle.Instance.BossActor != null)
                            {
                                WeekBoss_FinishAction action = Camera.main.gameObject.GetComponent<WeekBoss_FinishAction>();
                                if (action == null)
                                {
                                    action = Camera.main.gameObject.AddComponent<WeekBoss_FinishAction>();
                                }
                            }
                        }
                        UIFormManager.Instance.CloseUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");
                        UIFormManager.Instance.CloseUIForm<UICharacters>("CHARACTERS");
                        UIFormManager.Instance.CloseUIForm<UIBattle_Main>("Battle_Main");
                    }
                }
                else
                {
                    // When the dying actor is not found, the battle UI closes and the finish UI
                    // opens directly.
                    UIBattle.Instance.CloseUI();
                    UIBattle.Instance.OpenFinishUI();

                }
            }

            // While the loading page or the intro login is active in the hierarchy, the finish UI
            // is opened here whatever the branch above did. A win also plays its result display at
            // this point, which the loss path has already done.
            bool bOpenLoading = false;
            UILoadingPage uiLoding = UIFormManager.Instance.FindUIForm<UILoadingPage>("Loading_Renewal");
            if (uiLoding != null && uiLoding.gameObject.activeInHierarchy == true)
            {
                bOpenLoading = true;
            }
            UIIntroLogin uiLogin = UIFormManager.Instance.FindUIForm<UIIntroLogin>("Intro_Login");
            if (uiLogin != null && uiLogin.gameObject.activeInHierarchy == true)
            {
                bOpenLoading = true;
            }

            if (bOpenLoading == true)
            {
                if (UIBattle.Instance.FinishResult == true)
                    UIBattle.Instance.PlayBattleResult();
                UIBattle.Instance.CloseUI();
                UIBattle.Instance.OpenFinishUI();

            }

            // The return value is the header length plus all item sub-packets, not the header
            // length held in iBufferLen.
            return remain;
        }

        #endregion

        #region Guild PVP
        public static int GS_GUILD_PVP_MATCH_GET_ACK(byte[] btBuffer, int iIndex)
        {
            int iBufferLen = 0;

            GS_GUILD_PVP_MATCH_GET_ACK rs =
                    (GS_GUILD_PVP_MATCH_GET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferLen, typeof(GS_GUILD_PVP_MATCH_GET_ACK));

            // The match form is fetched before the result is checked. On success the whole packet
            // is passed to SetEnemyData.
            UIPVP_GuildBattleMatch match = UIFormManager.Instance.GetUIForm<UIPVP_GuildBattleMatch>("Guild_PVP_BattleMatch");

            if (rs.i32Result == (int)eRESULT.R_OK)
            {
                match.SetEnemyData(rs);
            }
            else
            {
                // On failure, a visible match form is closed, the indoor guild camp is opened, the
                // title moves back, and the camp's PvP button action runs.
                if (match.isActiveAndEnabled == true)
                {
                    match._onClose(true);

                    UIIndoorGuildCamp uiIndoorGuildCamp =
                        UIFormManager.Instance.OpenUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");

                    if (uiIndoorGuildCamp != null)
                    {
                        UIFormManager.Instance.MoveBackTitle();
                        uiIndoorGuildCamp.BtnClick_PvP();
                    }
                }
                // Only the guild PvP time error adds a notify message, but every failure plays the
                // common FAIL sound.
                if (rs.i32Result == (int)eRESULT.ERR_GUILD_PVP_TIME)
                {
                    //- 정예대전 시간이 아님
                    UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("76"), 2.5f, 0f);
                }

                TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }

            return iBufferLen;
        }
        
        #endregion

        #region PVP
        public static int GS_AI_PVP_PRACTICE_BATTLE_MATCHING_ACK(byte[] btBuffer, int iIndex)
        {
            int iBufferLen = 0;

            GS_AI_PVP_PRACTICE_BATTLE_MATCHING_ACK pkAck =
                    (GS_AI_PVP_PRACTICE_BATTLE_MATCHING_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferLen, typeof(GS_AI_PVP_PRACTICE_BATTLE_MATCHING_ACK));

            // The same flow as the guild match handler, except that a failure returns to the PvP
            // lobby main form.
            UIPVP_LobbyBattleMatch uiLobbyMatch = UIFormManager.Instance.GetUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch");

            if (pkAck.i32Result == (int)eRESULT.R_OK)
            {
                uiLobbyMatch.SetEnemyData(pkAck);
            }
            else
            {
                if (uiLobbyMatch.isActiveAndEnabled == true)
                {
                    uiLobbyMatch._onClose(true);
                    UIFormManager.Instance.OpenUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
                }

                TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }

            return iBufferLen;
        }

        public static int GS_AI_PVP_PRACTICE_BATTLE_ROOM_CREATE_ACK(byte[] btBuffer, int iIndex)
        {
            int iBufferLen = 0;

            GS_AI_PVP_PRACTICE_BATTLE_ROOM_CREATE_ACK pkAck =
                    (GS_AI_PVP_PRACTICE_BATTLE_ROOM_CREATE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferLen, typeof(GS_AI_PVP_PRACTICE_BATTLE_ROOM_CREATE_ACK));

            // The packet's fields are not read. UI touch is turned back on and the raid
            // enter-battle form is closed.
            UIFormManager.Instance.EnableUITouch( true );
            UIFormManager.Instance.CloseUIForm<UIEnterBattle_Raid>( "PVP_RAID_ENTERBATTLE" );

            return iBufferLen;
        }

        #endregion

        #region 비밀상점

        public static int GS_USER_SECRETSTORE_RENEWAL_TIME_NFY(byte[] btBuffer, int iIndex)
        {
            int iBufferLen = 0;

            PROTOCOL.GAME.GS_USER_SECRETSTORE_RENEWAL_TIME_NFY pkAck =
                    (PROTOCOL.GAME.GS_USER_SECRETSTORE_RENEWAL_TIME_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferLen, typeof(PROTOCOL.GAME.GS_USER_SECRETSTORE_RENEWAL_TIME_NFY));

            // The renewal count and its renewal time tick are stored in the secret store manager.
            User.Instance.m_SecretStorManager.SetCountRenewalTime(pkAck.Cnt, pkAck.CountRenewalTimetick);

            return iBufferLen;
        }

        public static int GS_USER_SECRETSTORE_ITEM_NFY(byte[] btBuffer, int iIndex)
        {
            int iBufferLen = 0;

            PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEM_NFY pkAck =
                    (PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEM_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferLen, typeof(PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEM_NFY));

            // The store data is replaced first, so forms opened afterwards show the new stock.
            User.Instance.m_SecretStorManager.SetSecretStoreData(pkAck.UserSecretStore);

            Debug.LogError("GS_USER_SECRETSTORE_ITEM_NFY :: " + pkAck.UserSecretStore.RenewalCount);

            // The flag is set if either detail form was visible and closed, so only one message
            // box appears even when both were open.
            bool IsOpenMessage = false;
            //비밀상점 갱신이 있는 경우 상위 UI 닫기
            UISmithyItemDetail smithyItemDetailUI = UIFormManager.Instance.FindUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL");
            if (smithyItemDetailUI != null && smithyItemDetailUI.Visible)
            {
                smithyItemDetailUI.CallbackClose();
                IsOpenMessage = true;
            }
            UIItemDetailViewManager itemDetailViewerUI = UIFormManager.Instance.FindUIForm<UIItemDetailViewManager>("Popup_ItemDetailView");
            if (itemDetailViewerUI != null && itemDetailViewerUI.Visible)
            {
                itemDetailViewerUI.CallbackClose();
                IsOpenMessage = true;
            }
            if (IsOpenMessage)
            {
                UIFormManager.Instance.OpenMsgBox(TableText.Instance.GetTextByInterface("2507") //비밀상점 구매
                                              , TableText.Instance.GetTextByInterface("2506")); //"다른 곳에서 해당 비밀 상점의 재고 변화가 일어났습니다."
            }

            // OpenUIForm opens the secret shop form, and if a form comes back its item list is
            // rebuilt from the updated store data.
            UISecretStore uiSecrstStore = UIFormManager.Instance.OpenUIForm<UISecretStore>("Lobby_InDoor_SecretShop");
            if (uiSecrstStore != null)
            {
                uiSecrstStore.SetItemList();
            }


            return iBufferLen;
        }

        public static int GS_USER_SECRETSTORE_ITEMLIST_RENEWAL_ACK(byte[] btBuffer, int iIndex)
        {
            int iBufferLen = 0;

            PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEMLIST_RENEWAL_ACK pkAck =
            (PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEMLIST_RENEWAL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferLen, typeof(PROTOCOL.GAME.GS_USER_SECRETSTORE_ITEMLIST_RENEWAL_ACK));

            // On R_OK the store data is replaced, and the currency spent on the renewal is set to
            // CurItemNum for gold or hearts. Any other cost type leaves balances unchanged.
            if (pkAck.i32Result == (int)eRESULT.R_OK)
            {
                User.Instance.m_SecretStorManager.SetSecretStoreData(pkAck.USER_SECRETSTORE);
                if (pkAck.UseItemUnique == (int)Teldetec.COMMON.eSecretStoreCostItemType.GOLD)
                {
                    User.Instance.SetMoney(pkAck.CurItemNum, true);
                }
                else if (pkAck.UseItemUnique == (int)Teldetec.COMMON.eSecretStoreCostItemType.HEART)
                {
                    User.Instance.SetHearts(pkAck.CurItemNum, true);
                }
            }

            // The reset popup is closed in every outcome, and the shop list is rebuilt only when
            // the shop form is visible.
            UIFormManager.Instance.CloseUIForm<UISecretStore_Reset>("Lobby_Indoor_SecretShop_Reset");

            UISecretStore uiSecrstStore = UIFormManager.Instance.OpenUIForm<UISecretStore>("Lobby_InDoor_SecretShop");
            if (uiSecrstStore != null && uiSecrstStore.Visible)
            {
                uiSecrstStore.SetItemList();
            }

            return iBufferLen;
        }
        #endregion
    }
    #endregion
}
