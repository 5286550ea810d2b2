/*
 * Handles packets from the game server. Each public handler takes the receive buffer and a start
 * offset, deserializes one fixed packet struct, and applies it to the User singleton, to
 * NrTSingleton managers or to open UI forms. It then returns the number of bytes it consumed so
 * the caller can move on. Handlers whose packet is followed by a variable number of sub-packets
 * read each one right after the header and return the summed size. The two matching-room delete
 * notices open a message box and use one private method as both its OK and close callback.
 */
#region	<<< USING >>>

using foundation;
using Teldetec.COMMON;
using PROTOCOL.GAME;
using UnityEngine;

#endregion



namespace PROTOCOL
{

	/// <summary>
	/// 게임서버에서부터의 받기 패킷 클래스
	/// </summary>
	internal partial class NrReceiveGame : BaseReceive
	{
		/// <summary>
		/// Applies a mail reward result. It fills a reward view opened before the result check,
		/// updates items, hero, money, hearts and action power, and removes the mail. It then
		/// re-enables the request packet and either hands off to the take-all check or shows or
		/// closes the view. The returned size is the deserialized packet size on every result path.
		/// </summary>
		public static int GS_MAIL_RECEIVE_REWARD_ACK(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			GAME.GS_MAIL_RECEIVE_REWARD_ACK kAck = (GAME.GS_MAIL_RECEIVE_REWARD_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_MAIL_RECEIVE_REWARD_ACK));

			// The view is opened before branching, so every path must later either fill and show
			// it or close it; the error paths and the presentation cases below close it
			// explicitly.
			UIItemReward_View kRewardView = UIFormManager.Instance.OpenUIForm<UIItemReward_View>("ItemReward_View", TsLoadRequest.LoadType.None, "UI Root (2D)");
			if (kAck.i32Result == (int)eRESULT.R_OK)
			{
				// kItemInfo describes the mail's own item, not the individual rewards. It gates
				// the whole per-slot loop below and also picks the presentation at the end of the
				// success path.
				ITEM_INFO kItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(kAck.i32ItemUnique);
				bool bIsExistSender = false;

				// kGiftItem is indexed by the same slot number as ItemData. nGiftItemIndex keeps
				// the first slot whose add succeeded, and stays -1 when no slot was added.
				ITEM[] kGiftItem = new ITEM[20];
				int nGiftItemIndex = -1;

				// When the mail item is unknown or carries NO_SHOW_GETINFO, the loop is skipped
				// entirely. No reward item is then added to the inventory here, and no item row
				// reaches the view.
				if (null != kItemInfo && false == kItemInfo.IsItemAtb((long)eITEM_ATB.NO_SHOW_GETINFO))
				{
					// The loop reads exactly 20 ItemData entries. A slot with an item unique of 0
					// or less is empty and is skipped.
					for (int i = 0; i < 20; ++i)
					{
						var iItemUnique = kAck.ItemData[i].clItem.i32ItemUnique;
						if (0 >= iItemUnique)
							continue;

						var kItemData = kAck.ItemData[i];
						// The held count is read before SetItemAddDec changes it, so the displayed
						// amount can be reduced by what was already owned.
						long lOldItemNum = User.Instance.GetItemNumByUnique(iItemUnique);
						var bAdd = User.Instance.SetItemAddDec(kItemData, true);
						if (true == bAdd)
						{
							// Only the first successful slot is remembered; it is the one used by
							// the random-pack presentation below.
							if (0 > nGiftItemIndex)
								nGiftItemIndex = i;
							kGiftItem[i] = kItemData.clItem;

							// A positive mail type marks a reward that came with sender data;
							// bIsExistSender is passed on to ShowPackItemRandom.
							if (0 < kItemData.i16MailType)
							{
								bIsExistSender = true;

								clMailInfo kMailInfo = User.Instance.MailManager.GetMailInfo((eMailType)kItemData.i16MailType, kItemData.clItem.i64ItemID);
								if (null != kMailInfo)
								{
									// The packet's shared sender name and message are copied into
									// the stored mail only for entries whose sender or message
									// index is 0.
									if (0 == kItemData.i32SenderIndex)
										COMMON_Type.CharChar(kAck.SenderName, ref kMailInfo.BaseData.SenderName);

									if (0 == kItemData.i32MessageIndex)
										COMMON_Type.CharChar(kAck.Message, ref kMailInfo.MessageData.Message);
								}
							}

							ITEM_INFO kResultItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(iItemUnique);

							if (null != kResultItemInfo)
							{
								ITEM tagItem = new ITEM();
								tagItem.AddItem(kAck.ItemData[i].clItem);
								var ePosType = global::Define_Item.GetItemPosTypeByItemType(kResultItemInfo.eItemType);
								// Stackable types show a gain, not a total. For example, a packet
								// count of 50 with 30 held before shows 20. Equipment and costume
								// rows keep the count as received.
								if (eITEM_POSTYPE.INVEN_EQUIPMENT != ePosType && eITEM_POSTYPE.INVEN_COSTUME != ePosType)
									tagItem.i64ItemNum -= lOldItemNum;
								kRewardView.AddItemList(tagItem, kAck.ItemData[i].i16MailType);
							}
						}
					}
				}

				// 받은 영웅 최신화
				if (0 < kAck._HeroInfo.Kind)
				{
					var NewHeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(kAck._HeroInfo.i64HeroID);
					if (null == NewHeroInfo)
					{
						User.Instance.HerosInvetory.SetHero(kAck._HeroInfo);
						User.Instance.HerosInvetory.SetHeroConstellation(kAck._HeroConstellation);
					}
					else
					{
						NewHeroInfo.i32Potential = kAck._HeroInfo.i32Potential;
					}
				}

				// The after-values are absolute totals and are applied only when this mail cost or
				// granted that currency.
				if (0 < kAck.i64NeedMoney || 0 < kAck.i64AddMoney)
				{
					User.Instance.SetMoney(kAck.i64AfterMoney, true);
				}

				if (0 < kAck.i64NeedHearts || 0 < kAck.i64AddHearts)
				{
					User.Instance.SetHearts(kAck.i64AfterHearts, true);
				}

				// An entry with update time 0 or less is left untouched. The delta is taken before
				// SetActionPower overwrites the value. For example, 40 held and 55 received adds a
				// row of 15 under the action-power item unique. A zero or negative delta adds no
				// row, but the new value is still stored.
				for (byte i = 0; i < (byte)eACTIONPOWER_TYPE.MAX; i++)
				{
					if (0 >= kAck.ActionPower[i].i64UpdateTime)
					{
						continue;
					}

					int nOriverActionpower = User.Instance.GetActionPower((eACTIONPOWER_TYPE)i);
					nOriverActionpower = kAck.ActionPower[i].i32ActionPower - nOriverActionpower;
					if (0 < nOriverActionpower)
					{
						var iItemUnique = COMMON_Type.GetActionPowerUnique((eACTIONPOWER_TYPE)i);
						ITEM_INFO kItemInfolocal = NrTSingleton<ItemManager>.Instance.GetItemInfo(iItemUnique);
						if (null != kItemInfolocal)
						{
							ITEM tagItem = new ITEM();
							tagItem.i32ItemUnique = iItemUnique;
							tagItem.i64ItemNum = nOriverActionpower;

							// -1 is used as the mail type for rows that did not come from a mail
							// slot.
							kRewardView.AddItemList(tagItem, -1);
						}
					}
					User.Instance.SetActionPower(kAck.ActionPower[i]);
				}

				// The mail is removed from the visible list (passing true on success) and always
				// from MailManager, so the list and the stored data stay in step.
				UIMail kUIMail = UIFormManager.Instance.GetUIForm<UIMail>("Lobby_Community_Mail", "UI Root (2D)", TsLoadRequest.LoadType.None);
				if (null != kUIMail && true == kUIMail.Visible)
				{
					kUIMail.RemoveMail((eMailType)kAck.MailType, kAck.MailID, true);
				}

				User.Instance.MailManager.RemoveMailInfo((eMailType)kAck.MailType, kAck.MailID);

				// 메일 보상 이펙트 연출
				if (null != kItemInfo)
				{
					// For SELECT items, the random-pack presentation replaces the reward view. It
					// needs at least one added slot, no take-all in progress, a pack type other
					// than WHEEL, and a rank on either the pack or the first gift.
					if (true == kItemInfo.IsItemAtb((long)eITEM_ATB.SELECT))
					{
						if (0 <= nGiftItemIndex && false == User.Instance.MailManager.IsTakeGiftAll)
						{
							if (COMMON_Type.eITEMPACK_GETTPYE.WHEEL != kItemInfo.eItemPack_GetType)
							{
								ITEM_INFO kGiftItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(kGiftItem[nGiftItemIndex].i32ItemUnique);
								if (kItemInfo.GetItemRankType() != eITEM_RANK_TYPE.NONE ||
									kGiftItemInfo.GetItemRankType() != eITEM_RANK_TYPE.NONE)
								{
									User.Instance.ShowPackItemRandom(kItemInfo, kGiftItem[nGiftItemIndex], bIsExistSender, true, string.Empty);
									UIFormManager.Instance.CloseUIForm<UIItemReward_View>("ItemReward_View");
								}
							}
						}
					}
					else if (true == kItemInfo.IsItemAtb((long)eITEM_ATB.CLASS_CHANGE))
					{
						UIFormManager.Instance.CloseUIForm<UIItemReward_View>("ItemReward_View");

						User.Instance.ShowPackHeroRandom(1, null, kAck._HeroGetShowData);
					}
				}
			}
			else if (kAck.i32Result == (int)eRESULT.ERR_NO_CHARGE_DATA)//결재정보가 없습니다
			{
				// Each error result shows a table text for 2.5 seconds. The hero-limit and
				// wheel-slot failures also drop the mail, passing false to the visible list.
				UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("211"), 2.5f, 0.0f);
			}
			else if (kAck.i32Result == (int)eRESULT.ERR_POSSIBLE_INVENSLOT_NUM)//아이템을 받을 수 있는 최대 슬롯을 넘었습니다.
			{
				UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("63"), 2.5f, 0.0f);
			}
			else if (kAck.i32Result == (int)eRESULT.ERR_POSSIBLE_HERO_NUM)//영입할 수 있는 기사단원의 범위를 넘었습니다.
			{
				UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("64"), 2.5f, 0.0f);
				UIMail kUIMail = UIFormManager.Instance.GetUIForm<UIMail>("Lobby_Community_Mail", "UI Root (2D)", TsLoadRequest.LoadType.None);
				if (null != kUIMail && true == kUIMail.Visible)
				{
					kUIMail.RemoveMail((eMailType)kAck.MailType, kAck.MailID, false);
				}
				User.Instance.MailManager.RemoveMailInfo((eMailType)kAck.MailType, kAck.MailID);
			}
			else if (kAck.i32Result == (int)eRESULT.FAIL_WHEEL_NOT_SLOT)//보상받을 슬롯이 부족합니다.
			{
				UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("382"), 2.5f, 0.0f);
				UIMail kUIMail = UIFormManager.Instance.GetUIForm<UIMail>("Lobby_Community_Mail", "UI Root (2D)", TsLoadRequest.LoadType.None);
				if (null != kUIMail && true == kUIMail.Visible)
				{
					kUIMail.RemoveMail((eMailType)kAck.MailType, kAck.MailID, false);
				}
				User.Instance.MailManager.RemoveMailInfo((eMailType)kAck.MailType, kAck.MailID);
			}

			// Re-enabling the request packet happens on every result, so the user can ask for a
			// reward again after an error too.
			NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(GAME.ID.ePACKET_ID.GS_MAIL_RECEIVE_REWARD_REQ, true);
			// For a take-all batch, the result goes to CheckTakeGiftAll. For a single mail, the
			// view is shown only if it is active and holds rows, otherwise it is closed.
			if (true == kAck.IsAll)
				User.Instance.MailManager.CheckTakeGiftAll((eMailType)kAck.MailType, (eRESULT)kAck.i32Result);
			else
			{
				if (true == kRewardView.isActiveAndEnabled && 0 < kRewardView.GetItemCount())
					kRewardView.ShowItemList(false, null);
				else
					UIFormManager.Instance.CloseUIForm<UIItemReward_View>("ItemReward_View");
			}

			if (kAck.i32Result != (int)eRESULT.R_OK)
			{
				// The failure log includes the mail id, the item unique and the item count for
				// matching against the server side.
				UnityEngine.Debug.LogError("GS_MAIL_RECEIVE_REWARD_ACK Result:" + kAck.i32Result + " MailID:" + kAck.MailID + " ItemUnique:" + kAck.i32ItemUnique + " ItemNum:" + kAck.i64ItemNum);
			}

			return iUseSize;
		}

		/// <summary>
		/// Reads nothing from the buffer and reports 0 bytes consumed.
		/// </summary>
		public static int GS_MAIL_RECEIVE_REWARD_All_ACK(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			return iUseSize;
		}

		/// <summary>
		/// Stores the new mail and raises the new-mail flag for that mail's type.
		/// </summary>
		public static int GS_MAIL_NEWMAIL_NFY(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			GAME.GS_MAIL_NEWMAIL_NFY kAck = (GAME.GS_MAIL_NEWMAIL_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_MAIL_NEWMAIL_NFY));

			User.Instance.MailManager.AddMailInfo(kAck.MailInfo);
			User.Instance.MailManager.SetNewMailNotify((eMailType)kAck.MailInfo.BaseData.MailType, true);

			return iUseSize;
		}

		public static int GS_RAIDDAYMAPOPEN_NFY(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			// The header gives the raid type and the conquer stage. subPacketCnt
			// SubPacket_RaidMapOpenInfo records follow it directly in the buffer.
			GAME.GS_RAIDDAYMAPOPEN_NFY kAck = (GAME.GS_RAIDDAYMAPOPEN_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_RAIDDAYMAPOPEN_NFY));

			UILobbyChallenge kChallenge = UIFormManager.Instance.GetUIForm<UILobbyChallenge>("Lobby_Challenge", "UI Root (2D)", TsLoadRequest.LoadType.None);
			kChallenge.SetOpenGuildConquerStage((RaidMapOpenType)kAck.RaidMapType, kAck.ConquerRaidOpenMapInfo.MapID);

			// iUseSize is reused as the out value for each sub-packet, so the running total lives
			// separately. With a 40-byte header and two 12-byte entries, the entries are read at
			// iIndex+40 and iIndex+52, and 64 is returned.
			int iPacketUseSize = iUseSize;
			for (int i = 0; i < kAck.subPacketCnt; i++)
			{
				GAME.SubPacket_RaidMapOpenInfo kInfo = (GAME.SubPacket_RaidMapOpenInfo)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iPacketUseSize, out iUseSize, typeof(GAME.SubPacket_RaidMapOpenInfo));
				iPacketUseSize += iUseSize;
				kChallenge.SetOpenRaidStage((RaidMapOpenType)kAck.RaidMapType, kInfo.MapID, (RaidMapState)kInfo.MapState, kInfo.i32DayOfWeek);
			}

			return iPacketUseSize;
		}

		public static int GS_RAIDWORLDMAPOPEN_NFY(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			GAME.GS_RAIDWORLDMAPOPEN_NFY kAck = (GAME.GS_RAIDWORLDMAPOPEN_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_RAIDWORLDMAPOPEN_NFY));

			// Only a state of 1 opens a world raid stage. That same value is passed on as the
			// RaidMapState, with day of week 0.
			if (1 == kAck.RaidOpenState)
			{
				UILobbyChallenge kChallenge = UIFormManager.Instance.GetUIForm<UILobbyChallenge>("Lobby_Challenge", "UI Root (2D)", TsLoadRequest.LoadType.None);
				kChallenge.SetOpenRaidStage(RaidMapOpenType.eRaidWorldType, kAck.MapID, (RaidMapState)kAck.RaidOpenState, 0);
			}

			return iUseSize;
		}

		public static int GS_RAIDMAPOPEN_ACK(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			// Same layout and handling as GS_RAIDDAYMAPOPEN_NFY: a header with the conquer stage,
			// followed by subPacketCnt map entries.
			GAME.GS_RAIDMAPOPEN_ACK kAck = (GAME.GS_RAIDMAPOPEN_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_RAIDMAPOPEN_ACK));

			UILobbyChallenge kChallenge = UIFormManager.Instance.GetUIForm<UILobbyChallenge>("Lobby_Challenge", "UI Root (2D)", TsLoadRequest.LoadType.None);
			kChallenge.SetOpenGuildConquerStage((RaidMapOpenType)kAck.RaidMapType, kAck.ConquerRaidMapOpenInfo.MapID);

			int iPacketUseSize = iUseSize;
			for (int i = 0; i < kAck.subPacketCnt; i++)
			{
				GAME.SubPacket_RaidMapOpenInfo kInfo = (GAME.SubPacket_RaidMapOpenInfo)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iPacketUseSize, out iUseSize, typeof(GAME.SubPacket_RaidMapOpenInfo));
				iPacketUseSize += iUseSize;
				kChallenge.SetOpenRaidStage((RaidMapOpenType)kAck.RaidMapType, kInfo.MapID, (RaidMapState)kInfo.MapState, kInfo.i32DayOfWeek);
			}

			return iPacketUseSize;
		}

		public static int GS_RELOAD_NDT_ACK(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			GAME.GS_RELOAD_NDT_ACK kAck = (GAME.GS_RELOAD_NDT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_RELOAD_NDT_ACK));

			int iPacketUseSize = iUseSize;

			// Either way, the notice shows the reload command text converted by
			// TKString.NEWString; only the prefix differs.
			if (kAck.bReload == true)// 성공
			{
				UIFormManager.Instance.OpenNotify(MelreLix.StringBuilder.StringFormat("Reload Success {0}", new object[] { TKString.NEWString(kAck.strReloadCommand) }), 2.5f, 0.0f);
			}
			else	// 실패
			{
				UIFormManager.Instance.OpenNotify(MelreLix.StringBuilder.StringFormat("Reload Fail {0}", new object[] { TKString.NEWString(kAck.strReloadCommand) }), 2.5f, 0.0f);
			}
			return iPacketUseSize;
		}

		public static int GS_CONTENTLIMIT_INFO_ACK(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			GAME.GS_CONTENTLIMIT_INFO_ACK kAck = (GAME.GS_CONTENTLIMIT_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_CONTENTLIMIT_INFO_ACK));

			// Clearing first makes the limit list reflect only this packet; without it, entries
			// from an earlier packet would remain.
			NrTSingleton<ContentLimit>.Instance.Clear();

			int iPacketUseSize = iUseSize;
			for (int i = 0; i < kAck.subPacketCnt; i++)
			{
				// Each ContentLimitInfo sub-packet follows the previous one, at iIndex plus the
				// running total.
				ContentLimitInfo kInfo = (ContentLimitInfo)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iPacketUseSize, out iUseSize, typeof(ContentLimitInfo));
				iPacketUseSize += iUseSize;
				NrTSingleton<ContentLimit>.Instance.AddContentLimitInfo(kInfo);
			}


			// The achievement form is refreshed only if it already exists, so it picks up the new
			// limits.
			UILobbyContent_Achievement pAchievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
			if (null != pAchievement)
			{
				pAchievement.ShowAchivement();
			}

			return iPacketUseSize;
		}

		public static int GS_HERO_CONTENTLIMIT_INFO_ACK(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			GAME.GS_HERO_CONTENTLIMIT_INFO_ACK kAck = (GAME.GS_HERO_CONTENTLIMIT_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_HERO_CONTENTLIMIT_INFO_ACK));

			// Cleared first for the same reason as the content limits; each entry is added under
			// its position i in the packet.
			NrTSingleton<Hero_Contentlimit>.Instance.Clear();
			int iPacketUseSize = iUseSize;

			for (int i = 0; i < kAck.subPacketCnt; i++)
			{
				HeroContentLimitInfo kInfo = (HeroContentLimitInfo)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iPacketUseSize, out iUseSize, typeof(HeroContentLimitInfo));
				iPacketUseSize += iUseSize;
				NrTSingleton<Hero_Contentlimit>.Instance.AddContentLimitInfo(i, kInfo);
			}
			return iPacketUseSize;
		}

		public static int GS_CHARCREATE_INFO_ACK(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			GAME.GS_CHARCREATE_INFO_ACK kAck = (GAME.GS_CHARCREATE_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_CHARCREATE_INFO_ACK));

			if (kAck.i32Result == (int)eRESULT.R_OK)
			{
				User.Instance.byPortrait = kAck.byPortrait;

				// Up to 10 user sub-data pairs are read; a type of 0 or less marks an unused pair.
				for (int i = 0; i < 10; i++)
				{
					if (0 >= kAck.i16UserSubDataType[i])
						continue;

					User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)kAck.i16UserSubDataType[i], (long)kAck.i64UserSubDataValue[i]);
				}

				// One building slot per eAGIT_BUILDING_TYPE value; a building type of 0 or less is
				// skipped.
				for (int i = 0; i < (int)eAGIT_BUILDING_TYPE.MAX; i++)
				{
					if (0 >= kAck._Agit_Building[i].byBuildingType)
						continue;
					User.Instance.SetAgitBuding(kAck._Agit_Building[i]);
				}

				User.Instance.SetAgitIron(kAck.i64Iron, true);
				User.Instance.SetAgitWood(kAck.i64Wood, true);
			}

			return iUseSize;
		}

		public static int GS_ITEM_USE_WILL_ACK(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			GAME.GS_ITEM_USE_WILL_ACK kAck = (GAME.GS_ITEM_USE_WILL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_ITEM_USE_WILL_ACK));

			// The UseItem flag is cleared before the result check, so it is reset even when the
			// use failed.
			User.Instance.UseItem = false;

			if (kAck.i32Result == (int)eRESULT.R_OK)
			{
				ITEM_INFO pItem = NrTSingleton<ItemManager>.Instance.GetItemInfo((int)kAck.ItemUnique);
				if (null != pItem)
				{
					var ePosType = global::Define_Item.GetItemPosTypeByItemType(pItem.eItemType);
					// The inventory position is derived from the item's type, so an unknown item
					// unique leaves the count unchanged.
					User.Instance.ItemInventory.SetItemNum(kAck.ItemSerialNumber, ePosType, kAck.ItemInvSlot, kAck.i64CurrentItemNum);
				}

				if (0 < kAck._ActionPower.i64UpdateTime)
				{
					User.Instance.SetActionPower(kAck._ActionPower);
					// A GUILD_STATION action-power update returns early, which leaves the smithy
					// item detail form open.
					if ((byte)eACTIONPOWER_TYPE.GUILD_STATION == kAck._ActionPower.byActionPowerType)
					{
						return iUseSize;
					}
				}

				UIFormManager.Instance.CloseUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL");
			}

			return iUseSize;
		}

		public static int GS_HERO_LEVEL_SET_ACK(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			GAME.GS_HERO_LEVEL_SET_ACK kAck = (GAME.GS_HERO_LEVEL_SET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_HERO_LEVEL_SET_ACK));

			if (kAck.i32Result == (int)eRESULT.R_OK)
			{
				// Exp, level and grade are set together by hero id.
				User.Instance.HerosInvetory.SetHeroExpByID(kAck.i64HeroID, kAck.i64AfterExp, kAck.i16Level, kAck.byGrade);

				//적용하고 있는 용병의 정보 갱신이라면 유저의 정보도 같이 갱신
				if (User.Instance.HerosInvetory.IsLeader(kAck.i64HeroID))
				{
					// Only when the changed hero is the leader does the lobby main's user info
					// need refreshing.
					UILobbyMain kLobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None);
					if (null != kLobbyMain)
						kLobbyMain.SetUserInfo();
				}
			}
			return iUseSize;
		}

		public static int GS_USER_LEVEL_INFO_ACK(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			GAME.GS_USER_LEVEL_INFO_ACK kAck = (GAME.GS_USER_LEVEL_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_USER_LEVEL_INFO_ACK));

			// The lobby user info is refreshed before the sub-data below is stored. A sub-data
			// type of 0 or less means the packet carries none.
			if (null != UILobby.Instance)
			{
				UILobby.Instance.SetUserInfo();
			}

			if (0 < kAck.i16UserSubDataType)
			{
				User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)kAck.i16UserSubDataType, (long)kAck.i64UserSubDataValue);
			}

			return iUseSize;
		}

		public static int GS_GM_SERVER_OPEN_ACK(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			// The packet is deserialized only to learn its size.
			GAME.GS_GM_SERVER_OPEN_ACK kAck = (GAME.GS_GM_SERVER_OPEN_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_GM_SERVER_OPEN_ACK));

			return iUseSize;
		}

		public static int GS_BALETE_RAID_MATCHINGROOM_DELETE_NFY(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			GAME.GS_BALETE_RAID_MATCHINGROOM_DELETE_NFY _kPacket = (GAME.GS_BALETE_RAID_MATCHINGROOM_DELETE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_BALETE_RAID_MATCHINGROOM_DELETE_NFY));

			// Touch is re-enabled before the message box opens, so it can be dismissed.
			UIFormManager.Instance.EnableUITouch(true);

			CMessageBox msg = UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("1793"),
												NrTSingleton<TableText>.Instance.GetTextByInterface("1794"),
												_BtnOk_BackRaid);
			// The close callback matches the OK callback, so closing the box either way restores
			// the raid UI.
			msg.closeCallback = _BtnOk_BackRaid;

			if (true == TsPlatform.IsEditor)
			{
				UnityEngine.Debug.Log(" GS_BALETE_RAID_MATCHINGROOM_DELETE_NFY :" + _kPacket.result);
			}

			return iUseSize;
		}

		/// <summary>
		/// If the guild suppression form is active, its start button is reverted; otherwise the
		/// raid matching form is closed.
		/// </summary>
		private static void _BtnOk_BackRaid(GameObject obj)
		{
			UIGuild_Suppression uiscript = UIFormManager.Instance.FindUIForm<UIGuild_Suppression>("Guild_Suppression");
			if (null != uiscript && true == uiscript.isActiveAndEnabled)
			{
				uiscript.RevertStartBtn();
			}
			else
				UIFormManager.Instance.CloseUIForm<global::UIRaid_Matching>("Battle_Raid_Matching");
		}

		public static int GS_BALETE_PVP_MATCHINGROOM_DELETE_NFY(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			GAME.GS_BALETE_PVP_MATCHINGROOM_DELETE_NFY kPacket = (GAME.GS_BALETE_PVP_MATCHINGROOM_DELETE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_BALETE_PVP_MATCHINGROOM_DELETE_NFY));

			// As in the raid notice, touch is re-enabled, and OK and close share one callback.
			UIFormManager.Instance.EnableUITouch(true);

			CMessageBox msgBox = UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("1793"),
															NrTSingleton<TableText>.Instance.GetTextByInterface("1794"),
															_BtnOk_BackPVP);
			msgBox.closeCallback = _BtnOk_BackPVP;

			if (true == TsPlatform.IsEditor)
			{
				UnityEngine.Debug.Log(" GS_BALETE_PVP_MATCHINGROOM_DELETE_NFY :" + kPacket.result);
			}

			return iUseSize;
		}

		/// <summary>
		/// Restores the PVP UI after a deleted room. The personal match form is checked first and
		/// returns early, so the guild match branch runs only when that form is not active.
		/// </summary>
		private static void _BtnOk_BackPVP(GameObject obj)
		{
			UIPVP_LobbyBattleMatch uiscript = UIFormManager.Instance.GetUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch", "UI Root (2D)", TsLoadRequest.LoadType.None);
			if (null != uiscript && true == uiscript.isActiveAndEnabled)
			{
				uiscript._onClose(true);

				//DBC 매칭
				if (uiscript.BattleRoomType == eBattleRoomType.eBattleRoomType_PVP)
				{
					// A PVP-type room reopens the other user's info. Any other room type rebuilds
					// the lobby path: it hides the panel title, adds a challenge title if none is
					// registered, and opens the PVP lobby main if it is inactive.
					NrTSingleton<UIHeroManagement_Manager>.Instance.OpenOtherUserInfo_ReOpen();
				}
				else
				{
					UIPanelTitle kPanelTitle = UIFormManager.Instance.GetUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2", "UI Root (2D)", TsLoadRequest.LoadType.None);
					if (null != kPanelTitle)
						kPanelTitle.Hide();

					UILobbyChallenge kChallenge = UIFormManager.Instance.GetUIForm<UILobbyChallenge>("Lobby_Challenge", "UI Root (2D)", TsLoadRequest.LoadType.None);
					if (null != kChallenge && false == UIFormManager.Instance.IsTitleGameObjectData(kChallenge.gameObject.name))
					{
						UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface("821"),
							kChallenge.BtnClick_ClosePanel, kChallenge.gameObject.name);
					}

					UIPVP_LobbyMain kPVP_LobbyMain = UIFormManager.Instance.GetUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN"
							, "UI Root (2D)", TsLoadRequest.LoadType.None);
					if (null != kPVP_LobbyMain && false == kPVP_LobbyMain.isActiveAndEnabled)
					{
						kPVP_LobbyMain.Open();
						kPVP_LobbyMain.SetPanelTitle();
					}
				}

				return;
			}


			// For guild PVP, the match form is closed and the guild camp is opened. The title is
			// moved back before BtnClick_PvP is called.
			UIPVP_GuildBattleMatch uiscript_Guild = UIFormManager.Instance.GetUIForm<UIPVP_GuildBattleMatch>("Guild_PVP_BattleMatch", "UI Root (2D)", TsLoadRequest.LoadType.None);
			if (null != uiscript_Guild && true == uiscript_Guild.isActiveAndEnabled)
			{
				uiscript_Guild._onClose(true);

				UIIndoorGuildCamp kGuildCamp = UIFormManager.Instance.OpenUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp"
						, TsLoadRequest.LoadType.None, "UI Root (2D)");
				if (null != kGuildCamp)
				{
					UIFormManager.Instance.MoveBackTitle();
					kGuildCamp.BtnClick_PvP();
				}
			}
		}

		public static int GS_USER_WEALTH_NFY(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			GAME.GS_USER_WEALTH_NFY kAck = (GAME.GS_USER_WEALTH_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_USER_WEALTH_NFY));


			// Only positive values are applied, so a 0 in either field leaves the stored money or
			// hearts as they are.
			if (0 < kAck.CurrentMoney)
			{
				User.Instance.SetMoney(kAck.CurrentMoney, true);
			}

			if (0 < kAck.CurrentCash)
			{
				User.Instance.SetHearts(kAck.CurrentCash, true);
			}

			return iUseSize;
		}

		//======================================================
		//지역전 이동시 이동거리 연산 방식의 이견으로 서버에서 이동에 대한 명령을 내려주며 보내는 패킷
		//======================================================
		public static int GS_MOVINGATTACK_NFY(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			GAME.GS_MOVINGATTACK_NFY kAck = (GAME.GS_MOVINGATTACK_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_MOVINGATTACK_NFY));

			// The server-sent position becomes the actor's target position, found by the actor's
			// unique id.
			Actor pActor = ActorManager.Instance.GetActor(kAck.i64Unique);
			pActor.MonoSPU.TargetPosition = new UnityEngine.Vector3(kAck.x, kAck.y, kAck.z);
			return iUseSize;
		}

		//======================================================
		//지역전 랜덤박스가 나오는 주기는 다르지만 지역전 시작이 헛각리기때문에 지역전 시작시 클라이언트 자체 동기화 패킷
		//======================================================
		public static int GS_BATTLE_WALLPOS_STATE_NFY(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			GAME.GS_BATTLE_WALLPOS_STATE_NFY kAck = (GAME.GS_BATTLE_WALLPOS_STATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_BATTLE_WALLPOS_STATE_NFY));

			//랜덤 박스 타이머 적용 방식에 따라 이같이 동기화가 필요.
			User.Instance.ZoneIndex = kAck.i32ZoneIndex;

			return iUseSize;
		}

		//======================================================
		//서버 랜덤 AI 슬롯 저장에 대한 응답 패킷
		//======================================================
		public static int GS_PARTY_AI_SLOT_CHANGE_ACK(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			// Deserialized only to return the packet size.
			GAME.GS_PARTY_AI_SLOT_CHANGE_ACK kAck = (GAME.GS_PARTY_AI_SLOT_CHANGE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_PARTY_AI_SLOT_CHANGE_ACK));

			return iUseSize;
		}

		//======================================================
		//기사단 지역전 클라이언트에서 팀 구성시 AI슬롯 지정이 환경설정으로부터 이루어지는 만큼 지역전입장 하지 않는 경우에도 
		//AI와 AI인경우는 툴팁으로 그 외는 보관함으로 들어갈수 있도록 처리.
		//======================================================
		public static int GS_PARTY_AI_SLOT_CHANGE_NFY(byte[] btBuffer, int iIndex)
		{
			int iUseSize = 0;
			GAME.GS_PARTY_AI_SLOT_CHANGE_NFY kAck = (GAME.GS_PARTY_AI_SLOT_CHANGE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iUseSize, typeof(GAME.GS_PARTY_AI_SLOT_CHANGE_NFY));

			// The slot state is applied only when the team edit form exists and is visible;
			// otherwise the packet is consumed with no effect.
			UIBattleTeamEdit uiscript = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
			if (null != uiscript && uiscript.Visible == true)
				uiscript.SetMatchingSlotState(kAck.PartyUnique, kAck.byAI_Slot, kAck.IsAi);

			return iUseSize;
		}
	}
}
