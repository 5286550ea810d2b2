/*
 * Handles incoming game-server packets for the lobby, chat, raid and PvP flows. Each static
 * handler turns the bytes at iIndex into a typed packet with ReceivePakcet.DeserializePacket,
 * applies it to shared client state, and returns the out value DeserializePacket reports. Packets
 * followed by records return the header size plus every record's size instead. State is shared
 * through singletons: ActorManager holds the scene's actors, User.Instance holds the player's
 * data, heroes and chat, and UIFormManager holds the forms that show that data. Data is updated
 * first, and a form is refreshed only if it exists (sometimes only if it is visible), so a packet
 * that arrives while its screen is closed still changes the stored state. Records after a header
 * are read one after another and are consumed even on a failure result or with no form open, which
 * keeps the returned size right.
 */
namespace PROTOCOL
{
	using System;
	using foundation;
	using Teldetec.COMMON;
	using PROTOCOL;
	using System.Collections.Generic;
	using TsBundle;
	using UnityEngine;

	//------------------------------------Game Protocol_Receive--------------
	internal partial class NrReceiveGame : BaseReceive
	{
		//방외모 변경
		public static int GS_LOBBYCHAR_CHANGE_ACK(byte[] btBuffer, int iIndex)
		{
			// The out argument overwrites iIndex, so the value returned at the end is what
			// DeserializePacket reports, not the starting index; the handlers below return the
			// same out value through i32Offset.
			object temp = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.GAME.GS_LOBBYCHAR_CHANGE_ACK));
			global::PROTOCOL.GAME.GS_LOBBYCHAR_CHANGE_ACK packet = (PROTOCOL.GAME.GS_LOBBYCHAR_CHANGE_ACK)temp;
			bool charKind = false;
			Actor mActor = ActorManager.Instance.GetActor(packet.i64CharUnique);
			// The actor is rebuilt only when one with this unique already exists and its kind
			// differs from the packet's; if the actor is missing or its kind is unchanged,
			// charKind stays false and the packet changes nothing.
			if ((mActor != null) && (mActor.PlayData.Kind != packet.i32CharKind))
			{
				// For the local player, and only when both the view camera and an audio listener
				// exist, the listener is moved under the UI object and reset to zero local
				// position and rotation before RemoveActor runs below.
				if ((packet.i64UserID == User.Instance.UserID) && (NrTSingleton<ViewUIManager>.Instance.ViewCamera != null) && (TsAudioManager.Instance.CurrentAudioListener != null))
				{
					TsAudioManager.Instance.CurrentAudioListener.transform.parent = NrTSingleton<ViewUIManager>.Instance.UIObject.transform;
					TsAudioManager.Instance.CurrentAudioListener.transform.localRotation = Quaternion.identity;
					TsAudioManager.Instance.CurrentAudioListener.transform.localPosition = Vector3.zero;
				}
				ActorManager.Instance.RemoveActor((int)packet.i64CharUnique);
				charKind = true;
			}
			// The old actor was removed, so a new one is built at the packet's position with the
			// new kind; level and grade are narrowed to short and byte for the factory call.
			if (charKind == true)
			{
				if (packet.i64UserID == User.Instance.UserID)
				{
					// The local player's user info is refreshed first, and ChageLobbyActor is
					// passed as the creation callback so the lobby UI gets the new GameObject;
					// other players' actors are created without a callback.
					UILobby.Instance.SetUserInfo();
					ActorCreateAgent.CreatePlayerLobby(new Vector3(packet.x, packet.y, packet.z), packet.i64CharUnique, packet.i32CharKind, packet.i64UserID, (short)packet.level, (byte)packet.Grade, TKString.NEWString(packet.NAME), true, true, null, new Action<GameObject>(UILobby.Instance.ChageLobbyActor));
				}
				else
				{
					ActorCreateAgent.CreatePlayerLobby(new Vector3(packet.x, packet.y, packet.z), packet.i64CharUnique, packet.i32CharKind, packet.i64UserID, (short)packet.level, (byte)packet.Grade, TKString.NEWString(packet.NAME), true, true, null, null);
				}
				if (TsPlatform.IsEditor)
				{
					Debug.Log("GS_LOBBYCHAR_CHANGE_ACK CharUnique : " + packet.i64CharUnique + " CharKind : " + packet.i32CharKind);
				}
			}
			return iIndex;
		}

		/// <summary>
		/// Switches an existing lobby actor's lobby state machine to its spuStay state; if the
		/// actor or its MonoSPU_LOBBY component is missing, the packet is consumed with no effect.
		/// </summary>
		public static int GS_LOBBYCHAR_STAY_ACK(byte[] btBuffer, int iIndex)
		{
			object temp = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.GAME.GS_LOBBYCHAR_STAY_ACK));
			PROTOCOL.GAME.GS_LOBBYCHAR_STAY_ACK packet = (PROTOCOL.GAME.GS_LOBBYCHAR_STAY_ACK)temp;
			Actor actor = ActorManager.Instance.GetActor(packet.CharUnique);
			if ((actor != null) && (actor.MonoSPU_LOBBY != null))
			{
				actor.MonoSPU_LOBBY.ChangeState(actor.MonoSPU_LOBBY.spuStay);
			}
			return iIndex;
		}

		//로비에서 플레이어 삭제
		public static int GS_LOBBYCHAR_DEL_NFY(byte[] btBuffer, int iIndex)
		{
			object temp = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.GAME.GS_LOBBYCHAR_DEL_NFY));
			PROTOCOL.GAME.GS_LOBBYCHAR_DEL_NFY packet = (PROTOCOL.GAME.GS_LOBBYCHAR_DEL_NFY)temp;

			// Actors owned by the departing user are removed by user ID unless that user is the
			// local player, whose actors stay; the lobby actor keyed by LobbyUnique is removed in
			// both cases.
			if (packet.LobbyUserID != User.Instance.UserID)
			{
				ActorManager.Instance.RemoveActorByUserID(packet.LobbyUserID);
			}
			ActorManager.Instance.RemoveLobbyActor(packet.LobbyUnique);

			UnityEngine.Debug.Log("GS_LOBBYCHAR_DEL_NFY ========= LobbyCharUnique : " + packet.LobbyUserID + "  " + User.Instance.LobbyCharacterUnique);

			return iIndex;
		}

		public static int GS_CHAT_ACK(byte[] btBuffer, int iIndex)
		{
			int i32Offset = 0;
			PROTOCOL.GAME.GS_CHAT_ACK packet = (PROTOCOL.GAME.GS_CHAT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out i32Offset, typeof(PROTOCOL.GAME.GS_CHAT_ACK));
			// Only a CHAT_PARAM_ERROR result reaches the chatting manager, which gets the result
			// code and chat type to pick its warning; every other result, R_OK included, just
			// returns the offset.
			if (packet.result == (int)eRESULT.CHAT_PARAM_ERROR)
			{
				NrTSingleton<NrChattingManager>.Instance.SetWarningMessage(packet.result, packet.ChatType);
			}
			else if (packet.result == (int)eRESULT.CHAT_LEVEL_ERROR)
			{
			}
			else if (packet.result == (int)eRESULT.R_OK)
			{
			}
			return i32Offset;
		}

		//채팅
		public static int GS_CHAT_NFY(byte[] btBuffer, int iIndex)
		{
			int i32Offset = 0;
			PROTOCOL.GAME.GS_CHAT_NFY packet = (PROTOCOL.GAME.GS_CHAT_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out i32Offset, typeof(PROTOCOL.GAME.GS_CHAT_NFY));
			// Name and text are converted with TKString.NEWString, the chat type is cast to
			// Define.eChat_Type, and the entry is tagged as a GM system chat line.
			User.Instance.AddChattingData((Define.eChat_Type)packet.ChatType, TKString.NEWString(packet.UserName), TKString.NEWString(packet.CHAT), UIChattingBox.eSYSTEM_CHAT_TYPE.GM);
			return i32Offset;
		}

		public static int GS_GET_EQUIPMENT_CHAT_NFY(byte[] btBuffer, int iIndex)
		{
			int i32Offset = 0;
			PROTOCOL.GAME.GS_GET_EQUIPMENT_CHAT_NFY packet = (PROTOCOL.GAME.GS_GET_EQUIPMENT_CHAT_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out i32Offset, typeof(PROTOCOL.GAME.GS_GET_EQUIPMENT_CHAT_NFY));
			string strChatTitle = string.Empty;
			// Text ID kept when PlaceType matches none of the switch cases; a place type outside
			// the eight listed keeps this value, the same one CHEST sets.
			string strConditionId = "1823";
			switch ((Define.eEquipMentItem_GetPlace)packet.PlaceType)
			{
				case Define.eEquipMentItem_GetPlace.CHEST:
					{
						strConditionId = "1823";
					}
					break;
				case Define.eEquipMentItem_GetPlace.BOSS:
					{
						strConditionId = "1824";
					}
					break;
				case Define.eEquipMentItem_GetPlace.COLLECTION:
					{
						strConditionId = "1253";
					}
					break;
				case Define.eEquipMentItem_GetPlace.CASHSHOOP:
					{
						strConditionId = "1236";
					}
					break;
				case Define.eEquipMentItem_GetPlace.KEEPWAR:
					{
						strConditionId = "1825";
					}
					break;
				case Define.eEquipMentItem_GetPlace.RAID_BOSS_BATTLE:
					{
						strConditionId = "1826";
					}
					break;
				case Define.eEquipMentItem_GetPlace.GUILD_SUPPRESSION:
					{
						strConditionId = "1827";
					}
					break;
                case Define.eEquipMentItem_GetPlace.BLACKPRINCE_CASHSHOP:
                    {
                        strConditionId = "1175";
                    }
                    break;
			}
			// The three gacha place types take the hero-table branch below; every other place type
			// is looked up as an item.
			if ((packet.PlaceType != (int)Define.eEquipMentItem_GetPlace.GACHA_ARTIFACT)
				&& (packet.PlaceType != (int)Define.eEquipMentItem_GetPlace.GACHA_HERO_UNIQUE)
				&& (packet.PlaceType != (int)Define.eEquipMentItem_GetPlace.GACHA_HERO_RANDOM))
			{
				//참고로 GS_GET_EQUIPMENT_CHAT_NFY에서 PlaceType이 ARTIFACT보다 작은 것들은
				//packet.itemUnique이 아이템 유니크입니다. 그외의 경우에는 packet.itemUnique이 히어로 키값입니다.
				var prohibition = NrTSingleton<ItemManager>.Instance.GetItemInfo(packet.itemUnique);
				// If the item is not found, strChatTitle stays empty and the final check posts
				// nothing.
				if (prohibition != null)
				{
					string strGradeColor = NrTSingleton<ItemManager>.Instance.GetEquipItemGradeColorCode(prohibition.byItemGrade); ;
					string strGradeName = NrTSingleton<ItemManager>.Instance.GetEquipItemGradeName(prohibition.byItemGrade);
					// Text 1819 is the template; its username, color, grade, itemname and
					// condition placeholders are filled from the packet, from the item's grade
					// lookups and from the text ID the switch picked.
					NrTSingleton<TextParser>.Instance.ReplaceParam(ref strChatTitle
					, NrTSingleton<TableText>.Instance.GetTextByInterface("1819")
					, "username", TKMarshal.NEWString(packet.UserName)
					, "color", strGradeColor
					, "grade", strGradeName
					, "itemname", prohibition.strName
					, "condition", NrTSingleton<TableText>.Instance.GetTextByInterface(strConditionId));
				}
            }
            else
            {
                // The hero branch uses template 2705 with a fixed color code and the rarity string
                // from User; a missing table entry again leaves the title empty.
                var prohibition = NrTSingleton<TableCharInfo>.Instance.Get(packet.itemUnique);
                if (prohibition != null)
                {
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref strChatTitle, NrTSingleton<TableText>.Instance.GetTextByInterface("2705"),
                        "username", TKMarshal.NEWString(packet.UserName),
                        "color", "FFD800",
                        "rarity", User.Instance.GetStringByHeroRarity(prohibition.i32HeroRarity),
                        "heroname", prohibition.strName);
                }
            }
			// Only a built title reaches the chat, as a system ITEM_GET line.
			if (strChatTitle != string.Empty)
			{
				User.Instance.AddChattingData(Define.eChat_Type.eSYSTEM_CHAT, string.Empty, strChatTitle, UIChattingBox.eSYSTEM_CHAT_TYPE.ITEM_GET);
			}
			return i32Offset;
		}

		/// <summary>
		/// 길드 레이드 취소 요청 (길드레이드 매칭중일때만 유효함)
		/// </summary>
		/// <param name="btBuffer"></param>
		/// <param name="iIndex"></param>
		/// <returns></returns>
		public static int GS_RAIDCANCEL_ACK(byte[] btBuffer, int iIndex)
		{
			int i32Offset = 0;
			PROTOCOL.GAME.GS_RAIDCANCEL_ACK packet = (PROTOCOL.GAME.GS_RAIDCANCEL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out i32Offset, typeof(PROTOCOL.GAME.GS_RAIDCANCEL_ACK));
			// A successful cancel reaches only a raid matching form that exists and is visible;
			// other results leave the UI alone.
			if (packet.result == (int)eRESULT.R_OK)
			{
				UIRaid_Matching ui = UIFormManager.Instance.GetUIForm<UIRaid_Matching>("Battle_Raid_Matching");
				if (ui != null && ui.Visible == true)
				{
					ui.CancelPartyMatching();
				}
			}
			else if (packet.result == (int)eRESULT.GUILD_WAR_NOT_MATCHING_STATE)
			{
			}

			return i32Offset;
		}

		/// <summary>
		/// 진지전, 길드 레이드의 경우 양쪽 유저가 입장 가능하면 서버는 시작 준비 타이밍을 알림
		/// </summary>
		/// <param name="btBuffer"></param>
		/// <param name="iIndex"></param>
		/// <returns></returns>
		public static int GS_RAIDSTARTREADY_NFY(byte[] btBuffer, int iIndex)
		{
			int i32Offset = 0;
			PROTOCOL.GAME.GS_RAIDSTARTREADY_NFY packet = (PROTOCOL.GAME.GS_RAIDSTARTREADY_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out i32Offset, typeof(PROTOCOL.GAME.GS_RAIDSTARTREADY_NFY));

			// The local clock is read once; clientDt is the gap from that reading to the server's
			// start tick.
			long localTick = DateTime.Now.Ticks;

			long clientDt = packet.RaidStartTimeTick - localTick;

			// 분쟁 히어로 선택 중에 매칭 완료 되었을 때 분쟁 히어로 선택창 닫히는 사이드 이펙트 차단
			var uiGuildSuppression = UIFormManager.Instance.FindUIForm<UIGuild_Suppression>("Guild_Suppression");
			// While the guild suppression form is active, only notice 342 is shown and the handler
			// returns before the matching form's timer is set.
			if (uiGuildSuppression != null && uiGuildSuppression.isActiveAndEnabled)
			{
				// notify 342, 공성전 시작 준비 중입니다.
				var text = NrTSingleton<TableText>.Instance.GetTextByNotify("342");
				UIFormManager.Instance.OpenNotify(text);

				return i32Offset;
			}

			//서버는 시작 준비 프로토콜을 보내고, 클라이언트는 그 때 부터 시간 체크를 하고 있다가 클릭 이벤트 발생시
			//GS_RAIDENTER_REQ 프로토콜을 보낸다.
			Debug.LogError("GS_RAIDSTARTREADY_NFY() : " + (packet.RaidStartTimeTick - clientDt));

			UIRaid_Matching ui = UIFormManager.Instance.GetUIForm<UIRaid_Matching>("Battle_Raid_Matching");
			if (ui != null && ui.Visible == true)
			{
				// Since clientDt is RaidStartTimeTick minus localTick, the value passed equals
				// localTick: a start tick of 1000 and a local tick of 400 give clientDt 600, and
				// SetTimer gets 400; the log line above prints the same value.
				ui.SetTimer(packet.RaidStartTimeTick - clientDt);
			}

			return i32Offset;
		}

		/// <summary>
		/// 모든 배틀 영웅 정보 갱신 알림
		/// </summary>
		/// <param name="btBuffer"></param>
		/// <param name="iIndex"></param>
		/// <returns></returns>
		public static int GS_ALLBATTLESTATE_HERO_NFY(byte[] btBuffer, int iIndex)
		{
			int i32Offset = 0;
			PROTOCOL.GAME.GS_ALLBATTLESTATE_HERO_NFY packet = (PROTOCOL.GAME.GS_ALLBATTLESTATE_HERO_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out i32Offset, typeof(PROTOCOL.GAME.GS_ALLBATTLESTATE_HERO_NFY));
			if (TsPlatform.IsEditor)
				Debug.LogError("===== GS_ALLBATTLESTATE_HERO_NFY =====");

			// Each hero state record is stored first and the list is sorted once afterwards; an
			// empty array only triggers the sort.
			for (int i = 0; i < packet.BattleStateHero.Length; i++)
			{
				User.Instance.HerosInvetory.SET_BATTLESTATE_HERO(packet.BattleStateHero[i]);
			}
			User.Instance.HerosInvetory.SortListHero();
			return i32Offset;
		}

		/// <summary>
		/// 배틀 영웅 선택 ack o
		/// </summary>
		/// <param name="btBuffer"></param>
		/// <param name="iIndex"></param>
		/// <returns></returns>
		public static int GS_BATTLESTATE_HERO_ACK(byte[] btBuffer, int iIndex)
		{
			int i32Offset = 0;
			PROTOCOL.GAME.GS_BATTLESTATE_HERO_ACK packet = (PROTOCOL.GAME.GS_BATTLESTATE_HERO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out i32Offset, typeof(PROTOCOL.GAME.GS_BATTLESTATE_HERO_ACK));
			// The result is logged on every path; only R_OK changes the hero inventory.
			Debug.LogError("GS_BATTLESTATE_HERO_ACK.iResult : " + packet.iResult);
			if (packet.iResult == (int)eRESULT.R_OK)
			{
				// The inventory is updated and sorted before any form refresh, so the forms below
				// read the new state.
				User.Instance.HerosInvetory.SET_BATTLESTATE_HERO(packet.BattleStateHero);
				User.Instance.HerosInvetory.SortListHero();

				UIBattleTeamEdit2 ui = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
				if (ui != null && ui.isActiveAndEnabled == true)
				{
                    eBattleStateType eBattleType = (eBattleStateType)packet.BattleStateHero.BattlestateType;
                    // Slots checked for a full team: 7 by default, 4 for single, guild PvP, PvP
                    // and maze battles, and 2 for raid.
                    int HeroMaxCount = 7;

                    if (eBattleStateType.eBattleStateType_SingleBattle == eBattleType ||
                        eBattleStateType.eBattleStateType_GuildPVPBattle == eBattleType ||
                        eBattleStateType.eBattleStateType_PvPBattle == eBattleType ||
                        eBattleStateType.eBattleStateType_MazeBattle == eBattleType)
                        HeroMaxCount = 4;
                    else if (eBattleStateType.eBattleStateType_RaidBattle == eBattleType)
                        HeroMaxCount = 2;

                    cl_BATTLESTATE_HERO heros = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleType);
                    bool bFull = true;
                    // The team counts as full when each of the first HeroMaxCount slots holds an
                    // ID above zero, so i64HeroID needs at least that many entries. For a raid
                    // with IDs 5 and 9 in slots 0 and 1, bFull stays true whatever later slots
                    // hold; a zero in slot 1 clears it and skips the notice.
                    for(int i = 0; i < HeroMaxCount; ++i)
                    {
                        if (heros.i64HeroID[i] <= 0)
                        {
                            bFull = false;
                            break;
                        }
                    }

                    // 원정대 인원이 업데이트 되었습니다.
                    if (bFull)
                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", ((int)NotifyType.Notify_16).ToString()), fShowTime: 2.5f);

					// The hero list refresh runs whether or not the full-team notice was shown.
					ui.RefreshHeroList();
				}

				// 장비 변경창 오픈되었을 때는 히어로 리스트 갱신해주도록 함
				var uiEquipChange2 = UIFormManager.Instance.FindUIForm<UIInventory_Equip2>("Lobby_EquipChange_2");
				// The equip change form is refreshed on every successful ack while it is active,
				// whatever the battle type.
				if (uiEquipChange2 != null && uiEquipChange2.UIObject.activeInHierarchy)
				{
					uiEquipChange2.SetHeroList();
				}

                if (packet.BattleStateHero.BattlestateType == (int)eBattleStateType.eBattleStateType_RaidBattle)
                {
                    UIEnterBattle_Raid uiRaid = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
                    // Raid team info refreshes whenever the raid form exists, but the needed power
                    // is recomputed only while the form is active and enabled; the suppression
                    // form updates only while its GameObject is active.
                    if (uiRaid != null)
                        uiRaid.SetRaidTeamInfo();

                    if (uiRaid != null && uiRaid.isActiveAndEnabled)
                        uiRaid.SetEnterNeedPower();

                    UIGuild_Suppression uiSuppression = UIFormManager.Instance.FindUIForm<UIGuild_Suppression>("Guild_Suppression");
                    if (uiSuppression != null && uiSuppression.gameObject.activeInHierarchy)
                        uiSuppression.UpdateMyTeamState();
                }

                if (packet.BattleStateHero.BattlestateType == (int)eBattleStateType.eBattleStateType_SingleBattle)
                {
                    UIEnterBattle_Scenario uiScenario = UIFormManager.Instance.FindUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");
                    // Single battle refreshes only an active scenario form; the guild PvP, PvP,
                    // temple and maze forms below refresh whenever they are found, active or not.
                    if (uiScenario != null && uiScenario.gameObject.activeInHierarchy)
                    {
                        uiScenario._setBattleMemberInfo();
                    }
                }
                if (packet.BattleStateHero.BattlestateType == (int)eBattleStateType.eBattleStateType_GuildPVPBattle)
                {
                    UIPVP_Guild uiSuppression = UIFormManager.Instance.FindUIForm<UIPVP_Guild>("Guild_PVP");
                    if (uiSuppression != null)
                        uiSuppression.SetSoldierInfo();
                }

                if (packet.BattleStateHero.BattlestateType == (int)eBattleStateType.eBattleStateType_PvPBattle)
                {
                    UIPVP_LobbyMain uipvp = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
                    if (uipvp != null)
                        uipvp.SetPVPTeamInfo();
                }
                if (packet.BattleStateHero.BattlestateType == (int)eBattleStateType.eBattleStateType_DepravityTemple)
                {
                    UIDepravityTemplePopup uiPopup = UIFormManager.Instance.FindUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");
                    if (uiPopup != null)
                        uiPopup.SetSoldierInfo();
                }

				//maze
                if (packet.BattleStateHero.BattlestateType == (int)eBattleStateType.eBattleStateType_MazeBattle)
                {
                    UIEnterBattle_MazeBattle mazebattle = UIFormManager.Instance.FindUIForm<UIEnterBattle_MazeBattle>("Maze_Battle_EnterInfo");
                    if (mazebattle != null)
                        mazebattle._setTeamInfo();
                }

			}
			else if (packet.iResult == (int)eRESULT.BATTLESTATE_HERO_NONE)
			{
				// BATTLESTATE_HERO_NONE and GS_NOT_ENOUGH_HERO show the same notice 29; a result
				// not listed here only produces the log line above.
				UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", ((int)NotifyType.Notify_29).ToString()), fShowTime: 2.5f);
			}
			else if (packet.iResult == (int)eRESULT.GS_NOT_ENOUGH_HERO)
			{
				UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", ((int)NotifyType.Notify_29).ToString()), fShowTime: 2.5f);
			}
			else if (packet.iResult == (int)eRESULT.PVPGUILD_WPN_POSITION)
			{
				// Notice 72 is taken by its literal number rather than through NotifyType.
				UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", 72.ToString()), fShowTime: 2.5f);
			}

			return i32Offset;
		}

		/// <summary>
		/// 유저가 PVP Start를 완료하면 서버는 값을 초기화하고 전체 PVP중인 유저들에게 전투에 참가하는 대상을 메시지 박스로 출력한다. 
		/// </summary>
		/// <param name="btBuffer"></param>
		/// <param name="iIndex"></param>
		/// <returns></returns>
		public static int GS_PVP_BATTLE_ADDUSER_ACK(byte[] btBuffer, int iIndex)
		{
			int i32Offset = 0;
			PROTOCOL.GAME.GS_PVP_BATTLE_ADDUSER_ACK packet = (PROTOCOL.GAME.GS_PVP_BATTLE_ADDUSER_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out i32Offset, typeof(PROTOCOL.GAME.GS_PVP_BATTLE_ADDUSER_ACK));
			// subPacketSize starts at the header's size and grows by each record's size, so each
			// record is read right after everything read before it.
			int subPacketSize = i32Offset;
			// 메시지는 무조건 매치 완료되었습니다. 메시지 출력
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", ((int)NotifyType.Notify_42).ToString()), fShowTime: 2.5f);

			cl_PVPUSER_DATA[] datas = new cl_PVPUSER_DATA[packet.subPacketCnt];
			for (int i = 0; i < packet.subPacketCnt; i++)
			{
				datas[i] = (cl_PVPUSER_DATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + subPacketSize, out i32Offset, typeof(cl_PVPUSER_DATA));
				// With a 40-byte header and two 24-byte records, the reads happen at iIndex+40 and
				// iIndex+64, and 88 is returned.
				subPacketSize += i32Offset;
			}

			UIPVP_MatchingStandby uiPVPStandby = UIFormManager.Instance.GetUIForm<UIPVP_MatchingStandby>("Battle_PVP_Matching_StandBy");
			// Without the standby form the records are still consumed; only an error is logged.
			if (uiPVPStandby != null)
			{
				if (packet.result == (int)eRESULT.R_OK)
				{
					// 0 : OK
					//현재 CLIENT 시각
					DateTime localTime = System.DateTime.Now;
					// firstDifference is how far the local clock has moved past the packet's
					// ClientNowTimeTick.
					long firstDifference = localTime.Ticks - packet.ClientNowTimeTick;
					TimeSpan ts = new TimeSpan(firstDifference);
					Debug.LogError(ts.ToString());
					
					//perfect time = 서버에서 보내준 시각 - client시각 + difference;

					long perfetTime = packet.ServerTimeTick - System.DateTime.Now.Ticks + firstDifference;
					ts = new TimeSpan(perfetTime);
					Debug.LogError(ts.ToString());

                    uiPVPStandby.SetMatchingStart(packet.PvPTimeTick - perfetTime, packet.HeroKind, packet.UserBattleAlly);
					// Each matched user is added as a standing-by player, in packet order.
					for (int i = 0; i < datas.Length; i++)
					{
						uiPVPStandby.SetPlayer(true, datas[i]); // 매칭된 유저들. 하나씩 하나씩 들어옴 
					}
				}
				else
				{
					// A cancelled matching shows notice 173 and any other failure shows text 143;
					// both then play the common fail sound and log the result name.
					if (packet.result == (int)eRESULT.PVP_CANCEL_MATCHING)
					{
						// 모집이 취소되었습니다. notify 173
						UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", ((int)NotifyType.Notify_173).ToString()), fShowTime: 2.5f);
					}
					else
					{
						// PVP 매칭에 실패했습니다.
						string strNotify = NrTSingleton<TableText>.Instance.GetTextByNotify("143");
						UIFormManager.Instance.OpenNotify(strNotify, fShowTime: 2.5f);
					}
					TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
					Debug.LogError(String.Format("GS_PVP_BATTLE_ADDUSER_ACK - result {0}", (eRESULT)packet.result));
				}
			}
			else
			{
				Debug.LogError("GS_PVP_BATTLE_ADDUSER_ACK - UIPVP_MatchingStandby == null");
			}

			// Header plus all records, not just the header.
			return subPacketSize;
		}

		/// <summary>
		/// 매칭 중, Start를 안한 유저는 PVP Standby 화면으로 넘어가면서 앞 전투의 참가자 데이터를 보여준다. 
		/// </summary>
		/// <param name="btBuffer"></param>
		/// <param name="iIndex"></param>
		/// <returns></returns>
		public static int GS_PVPBATTLE_USER_STATE_NFY(byte[] btBuffer, int iIndex)
		{
			int i32Offset = 0;
			PROTOCOL.GAME.GS_PVPBATTLE_USER_STATE_NFY packet = (PROTOCOL.GAME.GS_PVPBATTLE_USER_STATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out i32Offset, typeof(PROTOCOL.GAME.GS_PVPBATTLE_USER_STATE_NFY));
			UIPVP_MatchingStandby uiPVPStandby = UIFormManager.Instance.GetUIForm<UIPVP_MatchingStandby>("Battle_PVP_Matching_StandBy");
			if (uiPVPStandby != null)
			{
				// A single user's record is built from the notify fields and handed to the same
				// SetPlayer path the add-user ack uses.
				cl_PVPUSER_DATA data = new cl_PVPUSER_DATA();
				data.UserID = packet.AddUserID;
				data.UserBattleAlly = packet.UserBattleTeam;
				data.name = packet.UserName;
				data.HeroKind = packet.HeroKind;

				bool bStandBy = false;
				// Only the AddUser state marks the player as standing by; every other state passes
				// false.
				if (packet.PvPUserState == (int)Define.ePvPBattleUserState.ePvPBattle_AddUser)
					bStandBy = true;
				
				uiPVPStandby.SetPlayer(bStandBy, data);
			}

			return i32Offset;
		}

		public static int GS_PvP_BATTLE_FINISH_NFY(byte[] btBuffer, int iIndex)
		{
			int i32Offset = 0;

			// The packet is read only to advance the offset; none of its fields are used.
			PROTOCOL.GAME.GS_PvP_BATTLE_FINISH_NFY packet = (PROTOCOL.GAME.GS_PvP_BATTLE_FINISH_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out i32Offset, typeof(PROTOCOL.GAME.GS_PvP_BATTLE_FINISH_NFY));

			return i32Offset;
		}
		public static int GS_PVP_BATTLE_FINISH_ACK(byte[] btBuffer, int iIndex)
		{
			int i32Offset = 0;

			PROTOCOL.GAME.GS_PVP_BATTLE_FINISH_ACK packet = (PROTOCOL.GAME.GS_PVP_BATTLE_FINISH_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out i32Offset, typeof(PROTOCOL.GAME.GS_PVP_BATTLE_FINISH_ACK));

			// Same record pattern as the add-user ack: each user is read where the previous one
			// ended.
			int subPacketSize = i32Offset;

			List<PvPBattlRoomUser> listUser = new List<PvPBattlRoomUser>();

			for (int i = 0; i < packet.subPacketCnt; i++)
			{
				PvPBattlRoomUser user = (PvPBattlRoomUser)ReceivePakcet.DeserializePacket(btBuffer, iIndex + subPacketSize, out i32Offset, typeof(PvPBattlRoomUser));

				listUser.Add(user);

				subPacketSize += i32Offset;
			}

			// Users are ordered by contribution, highest first, before the result screen sees
			// them. The screen is skipped when UIBattlePVP has no instance, while the unlock
			// conditions below are applied either way.
			listUser.Sort(PvPBattlRoomUser.CompareByContributionDESC);

			if (UIBattlePVP.Instance != null)
				UIBattlePVP.Instance.SetFinishInfo(listUser, packet.BattleResult, packet.AddMoney, packet.currentMoney);

			// There are 20 fixed condition slots, so both arrays need at least 20 entries. Slots
			// whose unique is zero or less are empty and skipped; the others update hero unlock
			// progress with the paired value.
			for (int i = 0; i < 20; i++)
			{
				if (packet.i16ConditionUnique[i] <= 0)
					continue;

				User.Instance.SetHeroUnlockCondition(packet.i16ConditionUnique[i], packet.i64ConditionValue[i]);

				if (TsPlatform.IsEditor && packet.i16ConditionUnique[i] > 0)
					Debug.LogError("GS_PVP_BATTLE_FINISH_ACK ConditionUnique : " + packet.i16ConditionUnique[i] + " ConditionValue : " + packet.i64ConditionValue[i]);
			}
			return subPacketSize;
		}

		/// <summary>
		/// PVP 시작 준비 알림 - 제한 시간 내에 START 받아야함
		/// </summary>
		/// <param name="btBuffer"></param>
		/// <param name="iIndex"></param>
		/// <returns></returns>
		public static int GS_PVPSTARTREADY_NFY(byte[] btBuffer, int iIndex)
		{
			int i32Offset = 0;

			PROTOCOL.GAME.GS_PVPSTARTREADY_NFY packet = (PROTOCOL.GAME.GS_PVPSTARTREADY_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out i32Offset, typeof(PROTOCOL.GAME.GS_PVPSTARTREADY_NFY));

			// A start-time constant above zero drives notice 18, with param1 set to the value and
			// the same value passed as OpenNotify's second argument; a missing or zero constant
			// skips the notice but not the timer setup.
			NrTableCommon_Constant pInfo = NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(eCommonConstantType.BATTLE_PVP_MATCH_START_TIME);
			if (pInfo != null
				&& pInfo.Value > 0)
			{
				string strMessage = string.Empty;
				NrTSingleton<TextParser>.Instance.ReplaceParam(ref strMessage, NrTSingleton<TableText>.Instance.GetText("notify", 18.ToString()), "param1", pInfo.Value);
				UIFormManager.Instance.OpenNotify(strMessage, pInfo.Value);
			}
			UIPVP_MatchingStandby uiPVPStandby = UIFormManager.Instance.GetUIForm<UIPVP_MatchingStandby>("Battle_PVP_Matching_StandBy");
			if (uiPVPStandby != null)
			{
				// The start tick is passed as received, unlike the adjusted tick in the add-user
				// ack, and the cancel button is disabled once the start countdown is set.
				uiPVPStandby.SetTimer(packet.PvPStartTimeTick);
				uiPVPStandby.SetBtnCancel(false);
			}


			return i32Offset;
		}

		/// <summary>
		/// 유저 REVIVAL시
		/// </summary>
		/// <param name="btBuffer"></param>
		/// <param name="iIndex"></param>
		/// <returns></returns>
		public static int GS_PVP_BATTLE_RESPAWN_NFY(byte[] btBuffer, int iIndex)
		{
			int i32Offset = 0;
			PROTOCOL.GAME.GS_PVP_BATTLE_RESPAWN_NFY packet = (PROTOCOL.GAME.GS_PVP_BATTLE_RESPAWN_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out i32Offset, typeof(PROTOCOL.GAME.GS_PVP_BATTLE_RESPAWN_NFY));

			// The main character and the waiting character are revived independently, and either
			// may be absent.
			Actor actori = ActorManager.Instance.GetActor(packet.i64CharUnique);
			if (actori != null)
			{
				actori.PlayData.SetHP(packet.fCharHP);
				actori.MonoSPU.SetLiveOrDie(true);

				// For the local player, the grayscale screen effect is turned off and automatic
				// camera movement is re-enabled.
				if(actori.UserID == User.Instance.UserID)
				{
					// cloud skull effect
					MelreLix.ShaderUtility.EnabledGrayScale(false);

					CameraBattle.Instance.SetAutoCameraMoveUse(true);
				}
			}

			Actor actorj = ActorManager.Instance.GetActor(packet.i64WaitCharUnique);
			if (actorj != null)
			{
				actorj.PlayData.SetHP(packet.fWaitCharHP);
				actorj.MonoSPU.SetLiveOrDie(true);
			}

			return i32Offset;
		}

		public static int GS_PVE_MANA_POOL_NFY(byte[] btBuffer, int iIndex)
		{
			int i32Offset = 0;

			PROTOCOL.GAME.GS_PVE_MANA_POOL_NFY packet = (PROTOCOL.GAME.GS_PVE_MANA_POOL_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out i32Offset, typeof(PROTOCOL.GAME.GS_PVE_MANA_POOL_NFY));

			// The packet is ignored unless it is addressed to the local user in their current
			// battle room; then the PvE battle UI's ManaPool takes the packet's value.
			if (User.Instance.UserID == packet.UserID && User.Instance.BattleRoomUnique == packet.BattleUnique)
			{
				UIBattle.Instance.ManaPool = packet.ManaPoint;

				UIBattle_Main uiBattle = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main");
				if (uiBattle != null)
				{
				}

				List<Actor> acotre = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
				if (acotre.Count > 0)
				{
					for (int i = 0, max = acotre.Count; i < max; i++)
					{
						if (acotre[i].UserID == User.Instance.UserID && acotre[i].PlayData.isDie() == false && acotre[i].IsSummon == false)
						{
						}
					}
				}
			}

			return i32Offset;
		}

		/// <summary>
		/// 마나 충전
		/// </summary>
		/// <param name="btBuffer"></param>
		/// <param name="iIndex"></param>
		/// <returns></returns>
		public static int GS_PVP_MANA_POOL_NFY(byte[] btBuffer, int iIndex)
		{
			int i32Offset = 0;
			PROTOCOL.GAME.GS_PVP_MANA_POOL_NFY packet = (PROTOCOL.GAME.GS_PVP_MANA_POOL_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out i32Offset, typeof(PROTOCOL.GAME.GS_PVP_MANA_POOL_NFY));

			// Same filter as the PvE handler, but the value goes to UIBattlePVP.
			if (User.Instance.UserID == packet.UserID && User.Instance.BattleRoomUnique == packet.BattleUnique)
			{
				UIBattlePVP.Instance.ManaPool = packet.ManaPoint;

				// 마나 풀 공간
				UIBattle_Main uiBattle = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main");
				if (uiBattle != null)
				{
				}

				List<Actor> acotre = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
				if (acotre.Count > 0)
				{
					for (int i = 0, max = acotre.Count; i < max; i++)
					{
						if (acotre[i].UserID == User.Instance.UserID && acotre[i].PlayData.isDie() == false && acotre[i].IsSummon == false)
						{
						}
					}
				}
			}

			return i32Offset;
		}

		#region GameChat
		public static int GS_FRIEND_GET_LIST_ACK(byte[] btBuffer, int iIndex)
		{
			int i32Offset = 0;

			PROTOCOL.GAME.GS_FRIEND_GET_LIST_ACK packet = (PROTOCOL.GAME.GS_FRIEND_GET_LIST_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out i32Offset, typeof(PROTOCOL.GAME.GS_FRIEND_GET_LIST_ACK));

			int subPacketSize = i32Offset;

			// Each friend record is deserialized only to advance subPacketSize; the returned total
			// covers the header plus every record.
			for (int i = 0; i < packet.subPacketCnt; i++)
			{
				cl_GS_FriendInfo FriendInfo = (cl_GS_FriendInfo)ReceivePakcet.DeserializePacket(btBuffer, iIndex + subPacketSize, out i32Offset, typeof(cl_GS_FriendInfo));

				subPacketSize += i32Offset;
				if (packet.iResult == (int)eRESULT.R_OK)
				{
				}
				else
				{
				}
			}

			// Re-enabling runs after all records are read, whatever the result.
			foundation.NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_FRIEND_GET_LIST_ACK, true);	//노티가 spam 처리에 막혀서 열어준다

			return subPacketSize;
		}
		#endregion
	}
}
