/*
 * Handles the server's acknowledgements for guild actions: create, disband, join requests and
 * their cancellation, joins, leaves and expulsions, refusals, grade changes, guild lists, guild
 * info and contribution. Each handler turns the bytes at iIndex into a typed packet with
 * ReceivePakcet.DeserializePacket and returns the offset that call reports. On R_OK, a handler
 * first updates the shared state on User.Instance (guild ID, GuildInfo cache, money, items, sub
 * data). Only after that does it refresh the UI forms that FindUIForm can locate, so those forms
 * read the new state. Failures show a notify, write an error log, or both.
 */
using UnityEngine;
using PROTOCOL;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using PROTOCOL.GAME;
using Teldetec.COMMON;
using foundation;

namespace PROTOCOL
{
	partial class NrReceiveGame : BaseReceive
	{
		// 신규 길드 개설
		public static int GS_GUILD_CREATE_ACK(byte[] btBuffer, int iIndex)
		{
			// DeserializePacket fills iOffset through its out parameter, and it is returned
			// unchanged on every path, success or failure, so the caller can move past this packet
			// either way.
			int iOffset = 0;
			// The cast relies on DeserializePacket building an object of the type passed as its
			// last argument; the same pattern opens every handler below.
			GAME.GS_GUILD_CREATE_ACK kPACKET = (GAME.GS_GUILD_CREATE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOffset, typeof(GAME.GS_GUILD_CREATE_ACK));

			// The guild cache is reset before the result is checked, so a failed create also
			// leaves GuildInfo cleared.
			User.Instance.GuildInfo.Init();

			if(kPACKET.i32Result == (int)eRESULT.R_OK)
			{
				// The new guild's ID comes from the packet's base info, and the cache is then
				// seeded with that base info and one member record.
				User.Instance.SetGuildID( kPACKET._GuildBaseInfo.i64GuildID );

				User.Instance.GuildInfo.AddInfo( kPACKET._GuildBaseInfo );
				User.Instance.GuildInfo.AddGuildMemberInfo( kPACKET._GuildMemberInfo );

				// i64AfterMoney is the balance after the creation cost, so it is set outright
				// rather than computing a deduction on the client.
				User.Instance.SetMoney( kPACKET.i64AfterMoney, true );

				// Main UI 최신화.
				UILobbyMain kMainUI = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
				// The lobby form may not be loaded; when it is missing, the guild name refresh is
				// skipped.
				if(kMainUI != null)
					kMainUI.SetGuildName();

				// 길드 개설을 했습니다.
				UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("129"), 2.5f, 0f);

				// 지금 오픈되어 있다면 닫는다.
				UIGuildInfo_Window kGuldInfoUI = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
				// The info window is closed only when it is both found and active.
				if(kGuldInfoUI != null && kGuldInfoUI.gameObject.activeSelf)
				{
					kGuldInfoUI.OnClick_Close();
					// GetState is read after the first close; if it then reports OTHER_GUILD, a
					// second close is issued, so the window ends up shut from either state.
					if(kGuldInfoUI.GetState == UIGuildInfo_Window.eSTATE.OTHER_GUILD)
						kGuldInfoUI.OnClick_Close();
				}
			}
			else if (kPACKET.i32Result == (int)eRESULT.NOT_ENOUGH_MONEY)
			{
				// 금액이 부족합니다.
				UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("248"), 2.5f, 0f);
			}
			else if (kPACKET.i32SubResult == (int)Teldetec.eGUILD_CREATE.IS_GRADE)
			{
				// 생성조건에 차이가 남.
				UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("260"), 2.5f, 0f);
			}
			else
			{
				// Reached when the result is neither R_OK nor NOT_ENOUGH_MONEY and the sub-result
				// is not IS_GRADE; the notify text is picked from the result code itself.
				UIFormManager.Instance.OpenNotifyByResult(kPACKET.i32Result, 2.5f);
				// Casting to eRESULT makes the log show the enum name instead of a bare number.
				Debug.LogError("GS_GUILD_CREATE_ACK :: Result : " + (eRESULT)kPACKET.i32Result + " SubResult:" + kPACKET.i32SubResult + " GuildID:" + kPACKET._GuildBaseInfo.i64GuildID);
			}

			// Returned on every branch so the caller can advance past this packet's bytes.
			return iOffset;
		}

		// 길드 해체
		public static int GS_GUILD_DELETE_ACK(byte[] btBuffer, int iIndex)
		{
			int iOffset = 0;
			GAME.GS_GUILD_DELETE_ACK kPACKET = (GAME.GS_GUILD_DELETE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOffset, typeof(GAME.GS_GUILD_DELETE_ACK));

			if(kPACKET.i32Result == (int)eRESULT.R_OK)
			{
				// Guild ID 0 marks the user as guildless, and Init then empties the cached guild
				// data.
				User.Instance.SetGuildID(0);
				User.Instance.GuildInfo.Init();

				// 길드를 해체하였습니다.
				UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("121"), 2f, 0f);

				// 서브 데이터 패치.
				User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)kPACKET.i16UserSubDataType, kPACKET.i64UserSubDataValue);

				// 경매장 아이템 패치.
				if(kPACKET._ItemData.clItem.i32ItemUnique > 0)
					User.Instance.SetItemAddDec(kPACKET._ItemData, true);

				// 테크닉 재료 아이템 패치.
				for(int i=0; i<4; i++)
				{
					// Slots whose item unique is zero or negative are treated as empty and
					// skipped; the loop reads exactly four slots of _ItemDataMaterial.
					if(kPACKET._ItemDataMaterial[i].clItem.i32ItemUnique <= 0)
						continue;

					// Each non-empty material slot is applied to the inventory through
					// SetItemAddDec.
					User.Instance.SetItemAddDec(kPACKET._ItemDataMaterial[i], true);
				}

				// Main UI 최신화.
				UILobbyMain kMainUI = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
				if(kMainUI != null)
					kMainUI.SetGuildName();

				// 테크닉에 참여중이라면 끈다.
				UIGuild_ProduceSelect kTechnicUI = UIFormManager.Instance.FindUIForm<UIGuild_ProduceSelect>("Guild_ProduceSelect");
				// The technique form receives the R_OK result so it can finish its own state
				// before HideGuildProduceInfo runs below.
				if(kTechnicUI != null)
					kTechnicUI.ResultMyMakeItemComplete((eRESULT)kPACKET.i32Result);

				// 테크닉 마이 정보 끄자.
				User.Instance.HideGuildProduceInfo();

				// 길드 정보 창 끄기.
				UIGuildInfo_Window kGuldInfoUI = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
				if(kGuldInfoUI != null && kGuldInfoUI.gameObject.activeSelf)
				{
					// Same two-step close as in the create handler, for a window left in
					// OTHER_GUILD state.
					kGuldInfoUI.OnClick_Close();
					if(kGuldInfoUI.GetState == UIGuildInfo_Window.eSTATE.OTHER_GUILD)
						kGuldInfoUI.OnClick_Close();
				}

				// 길드 캠프.
				UIIndoorGuildCamp kGuildCamp = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
				// Unlike the join handler, the camp form is closed here without checking whether
				// it is active.
				if(kGuildCamp != null)
					kGuildCamp.Click_Close();

			}
			else
			{
				// A failed disband is only logged; the user sees no notify.
				Debug.LogError("GS_GUILD_DELETE_ACK :: Result : " + (eRESULT)kPACKET.i32Result + " SubResult:" + kPACKET.i32SubResult);
			}

			return iOffset;
		}

		// 멤버 가입 신청
		public static int GS_GUILD_MEMBER_APPLICANT_ACK(byte[] btBuffer, int iIndex)
		{
			int iOffset = 0;
			GAME.GS_GUILD_MEMBER_APPLICANT_ACK kPACKET = (GAME.GS_GUILD_MEMBER_APPLICANT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOffset, typeof(GAME.GS_GUILD_MEMBER_APPLICANT_ACK));

			if(kPACKET.i32Result == (int)eRESULT.R_OK)
			{
				// The same ack reaches both sides. When the applicant is someone else, this client
				// is a guild member and records the request; when it is the local user, only the
				// confirmation is shown.
				if(kPACKET._GuildApplicantInfo.i64UserID != User.Instance.UserID)
				{
					User.Instance.GuildInfo.AddGuildApplicantInfo( kPACKET._GuildApplicantInfo );
					// Runs after the applicant is added, so the new-notice check already counts
					// this request.
					User.Instance.CheckGuildNewNotice();
				}
				else
				{
					// 가입 신청이 완료되었습니다. 승인을 기다려 주세요.
					UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("138"), 2.5f, 0f);
				}
			}
			else
			{
				// This result switch and the sub-result switch below both run, so one failed
				// packet can raise two notifies. Any sub-result not listed is logged by the
				// default branch, even when the result was handled here.
				switch(kPACKET.i32Result)
				{
				case (int)eRESULT.NOT_EXIST_GUILD:
					{
						// 존재하지 않는 길드 입니다.(가입요청 승낙창 열려있으면 리턴)
						UIGuildInfo_Window kGuildInfoUI = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
						if (kGuildInfoUI != null)
						{
							// The window is handed the guild ID and the name converted from the
							// packet's raw string.
							kGuildInfoUI.SetGuildApplicant(kPACKET.i64GuildID, TKString.NEWString(kPACKET.strGuildName));
						}
					}
					break;
				case (int)eRESULT.MAX_GUILD_REFUSE:
					{
						// 가입 신청 제한 시간
						long i64DelayTimeTicks = System.TimeSpan.TicksPerDay*10;
						// The deadline is ten days of ticks (10 × TimeSpan.TicksPerDay =
						// 8,640,000,000,000) added to the stored GUILD_JOIN_DELAY value. If that
						// value is now minus three days, the deadline lies seven days ahead, so
						// the notify is shown.
						i64DelayTimeTicks += User.Instance.GetUserSubDataValue(eUSERSUBDATA_TYPE.GUILD_JOIN_DELAY);
						// Once the deadline has passed, nothing is shown for MAX_GUILD_REFUSE.
						if (i64DelayTimeTicks > COMMON_Type.GetNowTimeTicks())
						{
							// The message text is built by GetGuildJoinDelayText from the computed
							// deadline.
							UIFormManager.Instance.OpenNotify(User.Instance.GetGuildJoinDelayText(i64DelayTimeTicks), 2.5f, 0f);
						}
					}
					break;
				}

				// Sub-results are matched against eRESULT values, not against a separate
				// sub-result enum.
				switch(kPACKET.i32SubResult)
				{
				case (int)eRESULT.FULL_GUILD:
					// 가입 가능 인원이 초과되었습니다.
					UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("254"), 2.5f, 0f);
					break;
				// Both codes fall through to the same notify.
				case (int)eRESULT.ALREADY_REQUEST_APPLICANT:
				case (int)eRESULT.ALREADY_EXIST_GUILD:
					// 가입이 된 혹은 신청중 길드가 존재 합니다.
					UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("341"), 2.5f, 0f);
					break;
				case (int)eRESULT.GUILD_LIMIT_USER_LEVEL:
					// 해당 레벨에 맞지 않아 가입하지 못함.
					UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("365"), 2.5f, 0f);
					break;
				case (int)eRESULT.GUILD_LIMIT_USER_POWER:
					// 해당 전투력에 맞지 않아 가입하지 못함.
					UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("366"), 2.5f, 0f);
					break;
				default:
					// The log includes PreGuildID next to the requested GuildID.
					Debug.LogError("GS_GUILD_MEMBER_APPLICANT_ACK " + (eRESULT)kPACKET.i32Result + " SubResult : " + kPACKET.i32SubResult + " GuildID :" + kPACKET.i64GuildID+" PreGuildID:" +kPACKET.i64PreGuildID);
					break;
				}
			}

			return iOffset;
		}

		// 멤버 가입 신청 취소
		public static int GS_GUILD_MEMBER_APPLICANT_CANCEL_ACK(byte[] btBuffer, int iIndex)
		{
			int iOffset = 0;
			GAME.GS_GUILD_MEMBER_APPLICANT_CANCEL_ACK kPACKET = (GAME.GS_GUILD_MEMBER_APPLICANT_CANCEL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOffset, typeof(GAME.GS_GUILD_MEMBER_APPLICANT_CANCEL_ACK));

			if(kPACKET.i32Result == (int)eRESULT.R_OK)
			{
				// The applicant entry is removed by i64UserID; the notices below are then
				// recomputed from the smaller list.
				User.Instance.GuildInfo.DeleteGuildApplicantInfo(kPACKET.i64UserID);

				//입장 UI  공지 
				UILobbyMain kMainUI = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
				if(kMainUI != null)
					kMainUI.SetGuildCampNotify();

				// 길드 신청목록 최신화
				UIGuildInfo_Window kGulidUI = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
				if(kGulidUI != null)
				{
					// The notice check always runs, but the list itself is redrawn only when the
					// applicant tab is the current one.
					kGulidUI.CheckGuildAppilcantNotice();
					if(kGulidUI.GetCurType() == UIGuildInfo_Window.eTYPE.APPLICANTLIST)
						kGulidUI.ShowApplicantListInfo();
				}

				// 길드캠프 공지갱신.
				UIIndoorGuildCamp kGuildCamp = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
				// The camp form rechecks its notices after the applicant list has shrunk.
				if(kGuildCamp != null)
					kGuildCamp.CheckGuildInfoNotice();
			}
			else
			{
				// Failures show a notify chosen by result code and are also logged.
				UIFormManager.Instance.OpenNotifyByResult(kPACKET.i32Result, 2.5f);
				Debug.LogError("GS_GUILD_MEMBER_APPLICANT_CANCEL_ACK :: Result : " + (eRESULT)kPACKET.i32Result + " SubResult:" + kPACKET.i32SubResult);
			}

			return iOffset;
		}

		// 멤버 가입
		public static int GS_GUILD_MEMBER_JOIN_ACK(byte[] btBuffer, int iIndex)
		{
			int iOffset = 0;
			GAME.GS_GUILD_MEMBER_JOIN_ACK kPACKET = (GAME.GS_GUILD_MEMBER_JOIN_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOffset, typeof(GAME.GS_GUILD_MEMBER_JOIN_ACK));

			if(kPACKET.i32Result == (int)eRESULT.R_OK)
			{
				// The target's applicant entry is removed before the member record is added, which
				// moves them from one list to the other.
				User.Instance.GuildInfo.DeleteGuildApplicantInfo( kPACKET.i64TargetUserID );
				User.Instance.GuildInfo.AddGuildMemberInfo( kPACKET._GuildMemberInfo );
				// NewMember is set on every successful join, whichever user joined.
				User.Instance.GuildInfo.NewMember = true;

				// 길드 신입 생김 알림.
				if(kPACKET.i64TargetUserID != User.Instance.UserID)
					User.Instance.GuildInfo.AddGuildHistoryInfo(kPACKET._GuildHistoryInfo, kPACKET.i64RegDate_Update);

				// When the local user is the one who joined, they get the congratulation message
				// and open prompts are cleared.
				if(kPACKET.i64TargetUserID == User.Instance.UserID)
				{
					// 축하 메세지.
					string strMag = TableText.Instance.GetTextByNotify("144");
					// @GuildName@ in the notify template is replaced with the guild name from the
					// packet's base info.
					strMag = strMag.Replace("@GuildName@", TKMarshal.NEWString(kPACKET._GuildBaseInfo.strGuildName) );
					UIFormManager.Instance.OpenNotify( strMag, 2.5f, 0f );
					// Called with false; any open message box is closed.
					UIFormManager.Instance.CloseMsgBox(false);

					// 길드 마이 이동.
					UIGuild_SelectSymbol kGuildSelectSymbol = UIFormManager.Instance.FindUIForm<UIGuild_SelectSymbol>("Guild_Select_Pattern");
					// The symbol selection form is closed only if it is currently active.
					if(kGuildSelectSymbol != null && kGuildSelectSymbol.gameObject.activeSelf)
						kGuildSelectSymbol.CallbackClose();
				}

				// Looked up once and reused by the three blocks below; it may be null.
				UIGuildInfo_Window kGulidUI = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");

				// i64UserID is a separate field from i64TargetUserID; when it matches the local
				// user, notify 131 is shown and the applicant list is redrawn.
				if(kPACKET.i64UserID == User.Instance.UserID)
				{
					UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("131"), 2.5f, 0f);
					if(kGulidUI != null)
						kGulidUI.ShowApplicantListInfo();
				}

				// 이미 길드에 가입되어있다면 길드창 닫기
				if(kPACKET.i64TargetUserID == User.Instance.UserID)
				{
					// The joining user's info window is closed with the same two-step close used
					// elsewhere.
					if(kGulidUI != null && kGulidUI.gameObject.activeSelf)
					{
						kGulidUI.OnClick_Close();
						if(kGulidUI.GetState == UIGuildInfo_Window.eSTATE.OTHER_GUILD)
							kGulidUI.OnClick_Close();
					}
				}
				else
				{
					// Other members only recheck their member notice, and only while the window is
					// active.
					if(kGulidUI != null && kGulidUI.gameObject.activeSelf)
						kGulidUI.CheckGuildMemberNotice();
				}

				// 길드 캠프.
				UIIndoorGuildCamp kGuildCamp = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
				// Refreshes the camp notices only while the camp form is active.
				if(kGuildCamp != null && kGuildCamp.gameObject.activeSelf)
					kGuildCamp.CheckGuildInfoNotice();

				// 입장 UI  공지 
				UILobbyMain kMainUI = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
				// Also requires the lobby form to be active, unlike the create and disband
				// handlers.
				if(kMainUI != null && kMainUI.gameObject.activeSelf)
					kMainUI.SetGuildCampNotify();

				// Only AUTO_JOIN triggers an action. JOIN and INVITE_JOIN do nothing, and any
				// other value matches no case.
				switch((eGUILD_JOIN_TYPE)kPACKET.i16GuildJoinType)
				{
					case eGUILD_JOIN_TYPE.JOIN:
					{					
						break;
					}
					case eGUILD_JOIN_TYPE.INVITE_JOIN:
					{
						break;
					}
					case eGUILD_JOIN_TYPE.AUTO_JOIN:
					{
						// The mail info form is closed for automatic joins.
						UIFormManager.Instance.CloseUIForm<UIMailInfo>("Lobby_Community_MailInfo");
						break;
					}
				}


			}
			else
			{
				// Every failure shows the same notify 122, whatever the result code.
				UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("122"), 2.5f, 0f);
				Debug.LogError("GS_GUILD_MEMBER_JOIN_ACK :: Result : " + (eRESULT)kPACKET.i32Result + " SubResult:" + kPACKET.i32SubResult);
			}

			return iOffset;
		}

		// 멤버 탈퇴
		public static int GS_GUILD_MEMBER_DELETE_ACK(byte[] btBuffer, int iIndex)
		{
			int iOffset = 0;
			GAME.GS_GUILD_MEMBER_DELETE_ACK kPACKET = (GAME.GS_GUILD_MEMBER_DELETE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOffset, typeof(GAME.GS_GUILD_MEMBER_DELETE_ACK));

			if(kPACKET.i32Result == (int)eRESULT.R_OK)
			{
				// Guild contribution totals are replaced with their values after the departure, on
				// every client.
				User.Instance.GuildInfo.SetGuildContribute(kPACKET.i64GuildContribute_After, kPACKET.i64TotalContribute_After);

				// 길드 탈퇴 알림.
				User.Instance.GuildInfo.AddGuildHistoryInfo(kPACKET._GuildHistoryInfo, kPACKET.i64RegDate_Update);

				// 멤버가 탈퇴함으로 인해 길드 테크닉 정보 갱신.
				if(kPACKET.i64TargetUserID == User.Instance.UserID)
				{
					// 퇴직자가 본인일 경우.
					User.Instance.SetGuildID(0);
					// When the local user left or was removed, the guild ID is cleared and the
					// cache emptied. The contribution and history updates above apply first.
					User.Instance.GuildInfo.Init();

					// Main UI 최신화.
					UILobbyMain kMainUI = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
					if(kMainUI != null)
						kMainUI.SetGuildName();

					// 경매장 아이템 패치.
					if(kPACKET._ItemData.clItem.i32ItemUnique > 0)
						User.Instance.SetItemAddDec(kPACKET._ItemData, true);

					// 테크닉 재료 아이템 패치.
					for(int i=0; i<4; i++)
					{
						// Same four-slot material loop as the disband handler; empty slots are
						// skipped.
						if(kPACKET._ItemDataMaterial[i].clItem.i32ItemUnique <= 0)
							continue;

						// Each non-empty material slot is applied to the inventory.
						User.Instance.SetItemAddDec(kPACKET._ItemDataMaterial[i], true);
					}

					// 서브 데이터 패치.
					if(kPACKET.i16UserSubDataType > 0)
						User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)kPACKET.i16UserSubDataType, kPACKET.i64UserSubDataValue);

					// 테크닉 마이 정보 끄자.
					User.Instance.HideGuildProduceInfo();
				}
				else
				{
					// 퇴직자가 본인이 아닐 경우.
					// 길드 테크닉 정보 갱신 후 덮어쓰기.
					User.Instance.GuildInfo.InitGuildMakeItemDataAll();
					// For remaining members, technique data is wiped and rebuilt from the packet's
					// thirty slots; slots with a user ID of zero or less are skipped.
					for(int i=0; i<30; i++)
					{
						// Skips empty slots so that only real entries reach AddGuildMakeItemData.
						if(kPACKET._GuildMakeItemData[i].i64UserID <= 0)
							continue;

						// Adds each real technique entry back into the rebuilt cache.
						User.Instance.GuildInfo.AddGuildMakeItemData(kPACKET._GuildMakeItemData[i]);
					}
				}

				// 탈퇴 알림 팝업.
				if(User.Instance.UserID == kPACKET.i64TargetUserID)
				{
					// 자기가 나간 거라면
					if(kPACKET.i64UserID == kPACKET.i64TargetUserID)
						UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("142"), 2f, 0f);
					// 제명 당한 거라면
					else
						UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("141"), 2f, 0f);
				}
				else
				{
					// 지워질 멤버의 이름
					string strMsg = TableText.Instance.GetTextByNotify("139");
					// This lookup assumes the target is still in the member cache. It must run
					// before DeleteGuildMemberInfo below, which removes that entry; its result is
					// used without a null check.
					string strName = TKMarshal.NEWString( User.Instance.GuildInfo.GetGuildMemberInfoByUserID( kPACKET.i64TargetUserID ).strName );
					// @Name@ in the notify template becomes the departing member's name.
					strMsg = strMsg.Replace("@Name@", strName);
					UIFormManager.Instance.OpenNotify( strMsg, 2.5f, 0f);
				}

				// 멤버정보 삭제
				User.Instance.GuildInfo.DeleteGuildMemberInfo(kPACKET.i64TargetUserID);

				// Fetched before the branch; the target-is-me path closes it, and the other path
				// redraws the member list.
				UIGuildInfo_Window kGulidUI = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
				if(kPACKET.i64TargetUserID == User.Instance.UserID)
				{
					// 길드 테크닉 창 정리.
					UIGuild_ProduceSelect kTechnicUI = UIFormManager.Instance.FindUIForm<UIGuild_ProduceSelect>("Guild_ProduceSelect");
					if(kTechnicUI != null)
					{
						// The technique form first receives the result, then, if active, closes
						// its inventory panel before closing itself, so two closes may run.
						kTechnicUI.ResultMyMakeItemComplete((eRESULT)kPACKET.i32Result);

						if(kTechnicUI.gameObject.activeSelf)
						{
							// The produce inventory panel is closed first, only when it is active.
							if(kTechnicUI.IsProduceInventoryActive())
								kTechnicUI.OnClick_Close();

							// Closes the technique form itself.
							kTechnicUI.OnClick_Close();
						}
					}

					// 테크닉 마이 정보 삭제.
					User.Instance.HideGuildProduceInfo();

					// 길드 정보창도 닫자.
					if(kGulidUI != null && kGulidUI.gameObject.activeSelf)
					{
						// Same two-step close for an OTHER_GUILD state.
						kGulidUI.OnClick_Close();
						if(kGulidUI.GetState == UIGuildInfo_Window.eSTATE.OTHER_GUILD)
							kGulidUI.OnClick_Close();
					}

					// Fetched with GetUIForm instead of FindUIForm, and closed only when
					// isActiveAndEnabled is true.
					UIGuildBattle_PeopleList kGuildBattle_PeopleList = UIFormManager.Instance.GetUIForm<UIGuildBattle_PeopleList>("Guild_PeopleList", "UI Root (2D)", TsLoadRequest.LoadType.None);
					if(kGuildBattle_PeopleList != null && kGuildBattle_PeopleList.isActiveAndEnabled)
						kGuildBattle_PeopleList.BtnClick_Close();

					// The suppression form is fetched the same way and closed under the same
					// condition.
					UIGuild_Suppression kGuild_Suppreesion = UIFormManager.Instance.GetUIForm<UIGuild_Suppression>("Guild_Suppression", "UI Root (2D)", TsLoadRequest.LoadType.None);
					if(kGuild_Suppreesion != null && kGuild_Suppreesion.isActiveAndEnabled)
						kGuild_Suppreesion.CallbackClose();

					// 길드 캠프 내부.
					UIIndoorGuildCamp kGuildCamp = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
					// The camp form is closed only while it is active.
					if(kGuildCamp != null && kGuildCamp.gameObject.activeSelf)
						kGuildCamp.Click_Close();
				}
				else
				{
					// 길드 정보UI 출력 중이라면 멤버정보 최신화.
					if(kGulidUI != null)
						kGulidUI.ShowGuildMemberInfo( User.Instance.GuildInfo.m_GuildBaseInfo, User.Instance.GuildInfo.m_GuildMemberInfo );
				}
			}
			else
			{
				// A failed leave or expulsion is only logged.
				Debug.LogError("GS_GUILD_MEMBER_DELETE_ACK :: Result : " + (eRESULT)kPACKET.i32Result + " SubResult:" + kPACKET.i32SubResult);
			}

			return iOffset;
		}

		// 멤버 가입 거절
		public static int GS_GUILD_MEMBER_REFUSE_ACK(byte[] btBuffer, int iIndex)
		{
			int iOffset = 0;
			GAME.GS_GUILD_MEMBER_REFUSE_ACK kPACKET = (GAME.GS_GUILD_MEMBER_REFUSE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOffset, typeof(GAME.GS_GUILD_MEMBER_REFUSE_ACK));

			if(kPACKET.i32Result == (int)eRESULT.R_OK)
			{
				// 신청자 정보 삭제
				User.Instance.GuildInfo.DeleteGuildApplicantInfo(kPACKET.i64TargetUserID);

				// 알림 팝업.
				if(kPACKET.i64UserID == User.Instance.UserID || kPACKET.i64TargetUserID == User.Instance.UserID)
					UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("132"), 2.5f, 0f);

				// 길드 신청목록 최신화
				UIGuildInfo_Window kGulidUI = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
				// The applicant list is redrawn whenever the window exists, active or not.
				if(kGulidUI != null)
					kGulidUI.ShowApplicantListInfo();
			}
			else
			{
				// A failed refusal is only logged.
				Debug.LogError("GS_GUILD_MEMBER_REFUSE_ACK :: Result : " + (eRESULT)kPACKET.i32Result + " SubResult:" + kPACKET.i32SubResult);
			}

			return iOffset;
		}

		// 멤버 직무 변경
		public static int GS_GUILD_MEMBER_GRADE_CHANGE_ACK(byte[] btBuffer, int iIndex)
		{
			int iOffset = 0;
			GAME.GS_GUILD_MEMBER_GRADE_CHANGE_ACK kPACKET = (GAME.GS_GUILD_MEMBER_GRADE_CHANGE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOffset, typeof(GAME.GS_GUILD_MEMBER_GRADE_CHANGE_ACK));

			// The history entry is added before grades change, whatever the new grade is.
			if(kPACKET.i32Result == (int)eRESULT.R_OK)
			{
				// 길드 등급 변경 알림.
				User.Instance.GuildInfo.AddGuildHistoryInfo(kPACKET._GuildHistoryInfo, kPACKET.i64RegDate_Update);

				// 마스터 & 타겟 멤버정보.
				cl_GuildMemberInfo kGM_Master = null;
				// The acting user's record is looked up only when the new grade is MASTER;
				// otherwise kGM_Master stays null and no swap happens.
				if( kPACKET.byChangeGrade == (byte)COMMON_Type.eGUILD_MEMBER_GRADE.eGUILD_MEMBER_GRADE_MASTER )
					kGM_Master = User.Instance.GuildInfo.GetGuildMemberInfoByUserID(kPACKET.i64UserID);

				cl_GuildMemberInfo kGM_Target = User.Instance.GuildInfo.GetGuildMemberInfoByUserID(kPACKET.i64TargetUserID);
				// The grades are swapped in order: the acting user takes the target's old grade,
				// then the target gets the new one. For example, if the actor is master and the
				// target has grade X, the actor ends with X and the target with MASTER. Reversing
				// the steps would copy MASTER to both.
				if(kGM_Target != null)
				{
					// 내 정보 —> 타겟 정보
					if(kGM_Master != null)
						kGM_Master.byGrade = kGM_Target.byGrade;

					// 타겟 정보 —> 내 정보
					kGM_Target.byGrade = kPACKET.byChangeGrade;
				}

				// 알림 팝업.
				if(kPACKET.i64UserID == User.Instance.UserID || kPACKET.i64TargetUserID == User.Instance.UserID)
				{
					// The notify appears only for the actor or the target, and only if the target
					// was found in the cache.
					if(kGM_Target != null)
					{
						string strName = TKMarshal.NEWString(kGM_Target.strName);
						// The grade name is taken from the new grade in the packet, not from the
						// cached record.
						string strGrade = User.Instance.GetGuildGradeName(kPACKET.byChangeGrade);

						string strMsg = TableText.Instance.GetTextByNotify("251");
						strMsg = strMsg.Replace("@UserName@", strName);
						// Both placeholders in the template are filled before the notify is shown.
						strMsg = strMsg.Replace("@Duty@", strGrade);
						UIFormManager.Instance.OpenNotify(strMsg, 2.5f, 0f);
					}
				}

				// The duty change popup is closed on every successful change.
				UIFormManager.Instance.CloseUIForm<UIGuild_DutyChange>("Popup_GuildDutyChange");
				
				// 길드마스터 변경.
				UIGuildInfo_Window kGulidUI = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
				if(kGulidUI != null)
				{
					// The window's management view is reset to the current guild ID when
					// mastership moves.
					if(kPACKET.byChangeGrade == (byte)COMMON_Type.eGUILD_MEMBER_GRADE.eGUILD_MEMBER_GRADE_MASTER)
						kGulidUI.SetGuildManage( User.Instance.GuildInfo.GetGuildID() );

					// 길드 멤버정보.
					if(NGUITools.GetActive(kGulidUI.gameObject) &&
						kGulidUI.GetCurType() == UIGuildInfo_Window.eTYPE.MEMBERINFO)
					{
						// The member list is redrawn only while the window is active and showing
						// the MEMBERINFO tab.
						kGulidUI.ShowGuildMemberInfo(User.Instance.GuildInfo.m_GuildBaseInfo, User.Instance.GuildInfo.m_GuildMemberInfo);
						// Grade change notices are refreshed together with the member list.
						kGulidUI.SetGuildChangeNotice();
					}
				}
			}
			else
			{
				// A failed grade change is only logged.
				Debug.LogError("GS_GUILD_MEMBER_GRADE_CHANGE_ACK :: Result : " + (eRESULT)kPACKET.i32Result + " SubResult:" + kPACKET.i32SubResult);
			}

			return iOffset;
		}

		// 길드 리스트
		public static int GS_GUILD_LIST_ACK(byte[] btBuffer, int iIndex)
		{
			int iOffset = 0;
			GAME.GS_GUILD_LIST_ACK kPACKET = (GAME.GS_GUILD_LIST_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOffset, typeof(GAME.GS_GUILD_LIST_ACK));
			
			// Everything is skipped when the guild window is not loaded.
			if(kPACKET.i32Result == (int)eRESULT.R_OK)	// 성공
			{
				UIGuildInfo_Window kGulidUI = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
				if(kGulidUI != null)
				{
					string strGuildName = TKString.NEWString(kPACKET.strGuildName);
					// An empty guild name in the packet marks a plain page of the list; a
					// non-empty one marks a search result.
					if(strGuildName == string.Empty)	//길드 리스트
					{
						kGulidUI.SetGuildList(kPACKET.GuildListInfo, kPACKET.i32PageIndex, kPACKET.i32MaxPageIndex);
					}
					else								//검색 길드 리스트
					{
						int icount = 0;

						// Counts entries with a positive guild ID among the first ten slots of
						// GuildListInfo.
						for(int i=0; i< 10; ++i)
						{
							if(kPACKET.GuildListInfo[i].i64GuildID <= 0)
								continue;

							icount++;
						}

						// With no matches, the notify is shown, but the empty list is still passed
						// to the window below.
						if( icount <= 0 )
						{
							//길드 검색 -> 찾는 길드 명이 없습니다.
							UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("250"), 2.5f, 0f);
						}

						// A name search fills the search list, and a leader search fills the
						// normal list; any other search type leaves the window unchanged.
						switch((eGUILD_SEARCH_TPYE)kPACKET.i16GuildSeartchType)
						{
							case eGUILD_SEARCH_TPYE.GUILD_SEARCH_NAME_TYPE:
								kGulidUI.SetGuildSearchList(kPACKET.GuildListInfo, kPACKET.i32PageIndex, kPACKET.i32MaxPageIndex);
								break;
							case eGUILD_SEARCH_TPYE.GUILD_SEARCH_LEADER_TYPE:
								kGulidUI.SetGuildList(kPACKET.GuildListInfo, kPACKET.i32PageIndex, kPACKET.i32MaxPageIndex);
								break;
						}
					}
				}
			}
			else
			{
				// The log includes the paging values for the failed request.
				Debug.LogError("GS_GUILD_LIST_ACK :: Result : " + (eRESULT)kPACKET.i32Result + " SubResult:" + kPACKET.i32SubResult+ " PageIndex :" +kPACKET.i32PageIndex + " MaxPageIndex:" +kPACKET.i32MaxPageIndex);
			}

			return iOffset;
		}

		// 길드 정보
		public static int GS_GUILD_INFO_ACK(byte[] btBuffer, int iIndex)
		{
			int iOffset = 0;
			GAME.GS_GUILD_INFO_ACK kPACKET = (GAME.GS_GUILD_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOffset, typeof(GAME.GS_GUILD_INFO_ACK));

			if(kPACKET.i32Result == (int)eRESULT.R_OK)
			{
				// The guild ID is set before the full cache load, which uses the AddInfo overload
				// that takes members, applicants, technique data and history together.
				User.Instance.SetGuildID( kPACKET._GuildBaseInfo.i64GuildID );
				User.Instance.GuildInfo.AddInfo( kPACKET._GuildBaseInfo, kPACKET._GuildMemberInfo, kPACKET._GuildApplicantInfo, kPACKET._GuildMakeItemData, kPACKET._GuildHistoryInfo );

				// Main UI 최신화.
				UILobbyMain kMainUI = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
				// The lobby shows the guild name only after the cache has been filled.
				if(kMainUI != null)
					kMainUI.SetGuildName();
			}
			else
			{
				// The log includes the war match guild ID from the base info.
				Debug.LogError("GS_GUILD_INFO_ACK :: Result : " + (eRESULT)kPACKET.i32Result + " SubResult:" + kPACKET.i32SubResult + " GuildID:" + kPACKET._GuildBaseInfo.i64GuildID + " WarMatchGuildID:" + kPACKET._GuildBaseInfo.i64WarMatchGuildID);
			}

			return iOffset;
		}

		// 길드 기본 정보
		public static int GS_GUILD_BASE_INFO_ACK(byte[] btBuffer, int iIndex)
		{
			int iOffset = 0;
			GAME.GS_GUILD_BASE_INFO_ACK kPACKET = (GAME.GS_GUILD_BASE_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOffset, typeof(GAME.GS_GUILD_BASE_INFO_ACK));

			if(kPACKET.i32Result == (int)eRESULT.R_OK)	// 성공
			{
			}
			else
			{
				// Only the failure branch acts, by logging; a successful packet is consumed for
				// its offset alone.
				Debug.LogError("GS_GUILD_BASE_INFO_ACK :: Result : " + (eRESULT)kPACKET.i32Result + " SubResult:" + kPACKET.i32SubResult);
			}

			return iOffset;
		}

		// 길드원 기여도 설정
		public static int GS_GUILD_MEMBER_CONTRIBUTE_SET_ACK(byte[] btBuffer, int iIndex)
		{
			int iOffset = 0;
			GAME.GS_GUILD_MEMBER_CONTRIBUTE_SET_ACK kPACKET = (GAME.GS_GUILD_MEMBER_CONTRIBUTE_SET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iOffset, typeof(GAME.GS_GUILD_MEMBER_CONTRIBUTE_SET_ACK));

			if(kPACKET.i32Result == (int)eRESULT.R_OK)
			{	// 성공
				// The guild-wide totals are replaced with their values after the change.
				User.Instance.GuildInfo.SetGuildContribute(kPACKET.i64AfterGuildContribute, kPACKET.i64AfterTotalGuildContribute);
				// The member's own current and total contribution are updated by i64UserID.
				User.Instance.GuildInfo.SetGuildMemberContribute(kPACKET.i64UserID, kPACKET.i64AfterContribute, kPACKET.i64AfterTotalContribute);

			}
			else
			{
				// The log includes the requested contribution and every value after the change.
				Debug.LogError("GS_GUILD_MEMBER_CONTRIBUTE_SET_ACK :: Result : " + (eRESULT)kPACKET.i32Result + " Contribute:" + kPACKET.i64Contribute + " AfterContribute:" +kPACKET.i64AfterContribute
					 + " AfterTotalContribute:" +kPACKET.i64AfterTotalContribute + " AfterGuildContribute:" +kPACKET.i64AfterGuildContribute);
			}

			// Returned so the caller can move on to the next packet.
			return iOffset;
		}
	}
}
