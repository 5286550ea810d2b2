/*
 * Server game replies and notices are decoded here and applied to the client's user state and open
 * windows. Each static handler deserializes one message from btBuffer at iIndex through
 * ReceivePakcet.DeserializePacket, which also reports how many bytes it read. Some messages are
 * followed by a count of sub-records (subPacketCnt), which are read back to back after the header,
 * and the handler returns the total bytes consumed. Results are written into shared singletons
 * such as User.Instance, SpawnManager.Instance and EventManager.Instance, and windows are looked
 * up by form name through UIFormManager before they are refreshed.
 */
using System;
using UnityEngine;
using Teldetec.Memory;
using ProtoBuf;
using Teldetec.Framework.Stage;
using MelreLix;
using Core;
using Teldetec.COMMON;
using Teldetec.Framework;
using PROTOCOL;

namespace PROTOCOL
{
	partial class NrReceiveGame : BaseReceive
	{
		//=====================================================================
		// InGame
		//=====================================================================
		#region system

		public static int GS_ITEM_SELL_ACK( byte[] btBuffer, int iIndex )
        {
            // Single-item sale reply. On R_OK it removes the sold item, stores the new money
            // total, plays sell effects in any open inventory or hero detail window, refreshes the
            // smithy selection list and shows the gold gained. The returned value is the byte size
            // of this one message.
            int iBufferSize;
            GAME.GS_ITEM_SELL_ACK ClassProtocol = (GAME.GS_ITEM_SELL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferSize, typeof(GAME.GS_ITEM_SELL_ACK));

            if(ClassProtocol.result == (int)eRESULT.R_OK)
			{
                User.Instance.ItemInventory.RemoveItem(ClassProtocol.SellItem);

				// The gain is taken before SetMoney overwrites the held amount. For example,
				// holding 1000 with CurrentMoney 1500 gives 500 in the notice.
				long sell_money = ClassProtocol.CurrentMoney - User.Instance.Money();

				User.Instance.SetMoney(ClassProtocol.CurrentMoney, true);

                // The inventory sell effect plays only while that window's object is active in the
                // hierarchy.
                UIInventoryBox inventroy_form = UIFormManager.Instance.GetUIForm<UIInventoryBox>("Lobby_Inventory_Full" );
                if(inventroy_form.UIObject.activeInHierarchy)
                    inventroy_form.ShowEffectSellItem();

                UIHeroManagement_HeroInfo detail_hero_info = UIFormManager.Instance.GetUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4");
                if(detail_hero_info != null)
                    detail_hero_info.ShowEffectSellItem();

				// The smithy selection list is redrawn only when it exists and is visible, so a
				// sold item drops out of the list.
				UISmithy_Item_Select2 select_item = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
				if(select_item != null && select_item.Visible)
				{
					select_item.UpdateWindow();
				}

				// Notice text 114 carries an @gold@ placeholder, which is replaced here by the
				// formatted gain.
				string text = StringBuilder.Replace(TableText.Instance.GetTextByNotify("114"), "@gold@", StringUtility.ConvertStringToMoney(sell_money));
				UIFormManager.Instance.OpenNotify(text);
			}
			else
			{
				// On failure the result is only logged, and inventory and money are left
				// unchanged.
				Debug.LogError("GS_ITEM_SELL_ACK Result:" + ClassProtocol.result);
			}

			return iBufferSize;
		}

		/// <summary>
		/// Bulk sale reply. One reply covers one batch. When the sale came from the bulk-sale
		/// window, this handler either sends the next batch request or wraps up the whole sale, so
		/// consecutive replies form a chain.
		/// </summary>
		public static int GS_ITEMS_SELL_ACK(byte[] btBuffer, int iIndex)
		{
			int iBufferSize;
			GAME.GS_ITEMS_SELL_ACK ClassProtocol = (GAME.GS_ITEMS_SELL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferSize, typeof(GAME.GS_ITEMS_SELL_ACK));

			// Looked up once here because both the success branch and the failure branch use it.
			var uiSaleByBulk = UIFormManager.Instance.FindUIForm<UIInventory_SaleByBulk>( "Inventory_SaleByBulk" );

			if(ClassProtocol.result == (int)eRESULT.R_OK)
			{
				// As in the single-item sale, the gain is computed before SetMoney replaces the
				// old total.
				long sell_money = ClassProtocol.CurrentMoney - User.Instance.Money();

				User.Instance.SetMoney(ClassProtocol.CurrentMoney, true);
				
				// Entries with an id of 0 or less are skipped. Each real entry is removed from the
				// bulk-sale list (only while that window is active) and from the user's inventory.
				for(int i=0; i<ClassProtocol.SellItemData.Length; i++)
				{
					if(ClassProtocol.SellItemData[i].i64ItemID <= 0)
						continue;

					if( uiSaleByBulk != null && uiSaleByBulk.gameObject.activeSelf )
						uiSaleByBulk.RemoveItem( ClassProtocol.SellItemData[i].i64ItemID );

					User.Instance.ItemInventory.RemoveItem(ClassProtocol.SellItemData[i]);
				}

				// An i16Content of 1 takes the inventory path, where the sell effect and the gold
				// notice are shown. Any other value falls to the bulk-sale window, and that path
				// shows no gold notice.
				if (ClassProtocol.i16Content == 1)
				{
                    UIInventoryBox inventroy_form = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full");
                    if (inventroy_form != null && inventroy_form.UIObject.activeInHierarchy)
                    {
                        inventroy_form.ShowEffectSellItem();

                        string text = StringBuilder.Replace(TableText.Instance.GetTextByNotify("114"), "@gold@", StringUtility.ConvertStringToMoney(sell_money));
                        UIFormManager.Instance.OpenNotify(text);
                    }
				}
				else if( uiSaleByBulk != null && uiSaleByBulk.gameObject.activeSelf )
				{
					// 남은 판매요청이 있으면 계속 요청
					if( uiSaleByBulk.IsSendItemsSell() )
					{
						// Sending again with null asks for the next batch. Its reply comes back to
						// this handler, so the chain keeps going until IsSendItemsSell returns
						// false.
						uiSaleByBulk.Send_GS_ITEMS_SELL_REQ( null );
					}
					else
					{
						// This is the last batch. The bulk sale is marked successful, the
						// inventory is re-sorted and checked for new items, and the lobby's
						// inventory badge is updated from the inventory's new-item check.
						uiSaleByBulk.SellFinish( true );

						UIInventoryBox inventroy_form = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full" );
						if( inventroy_form != null )
						{
							inventroy_form.SortInventoryItem();
							inventroy_form.CheckNewAddItem();						
						}

						UILobbyMain mainWindow = UIFormManager.Instance.FindUIForm<UILobbyMain>( "Lobby_Main3" );
						if( mainWindow != null )
							mainWindow.SetInvenNotify( User.Instance.ItemInventory.CheckNewAddItem() );
					}
				}
			}
			else
			{
				// On failure the window gets SellFinish(false). No further request is sent, which
				// ends any chain in progress.
				Debug.LogError("GS_ITEMS_SELL_ACK Result:" + (eRESULT)ClassProtocol.result);

				if( uiSaleByBulk != null && uiSaleByBulk.gameObject.activeSelf )
				{
					uiSaleByBulk.SellFinish( false );
				}
			}

			return iBufferSize;
		}

		/// <summary>
		/// Item-use reply. On success it sets the used item's remaining count, stores the returned
		/// hero and applies optional user sub-data. Each failure shows a message and clears
		/// UseTicket.
		/// </summary>
		public static int GS_ITEM_USE_ACK(byte[] btBuffer, int iIndex)
        {
            int iBufferSize;
            GAME.GS_ITEM_USE_ACK ClassProtocol = (GAME.GS_ITEM_USE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferSize, typeof(GAME.GS_ITEM_USE_ACK));

			// Cleared before the result check, so every reply ends the pending use whatever its
			// result.
			User.Instance.UseItem = false;

            if (ClassProtocol.result == (int)eRESULT.R_OK)
            {
				// The count can only be written once the item type has been mapped to a position
				// type. If the item info is not found, the count is left alone, but the hero is
				// still stored.
				ITEM_INFO itemInfo = ItemManager.Instance.GetItemInfo((int)ClassProtocol.ItemUnique);
				if (itemInfo != null)
				{
					eITEM_POSTYPE pos_type = Define_Item.GetItemPosTypeByItemType(itemInfo.eItemType);
					User.Instance.ItemInventory.SetItemNum(ClassProtocol.TicketItemSerialNumber, pos_type, ClassProtocol.ItemInvSlot, ClassProtocol.i64CurrentItemNum);
				}

                User.Instance.HerosInvetory.SetHero(ClassProtocol.heroData);

                var uiInventoryBox = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full");
                if (uiInventoryBox != null)
                {
                    if (uiInventoryBox.UIObject.activeInHierarchy)
                    {
                        // The re-sort and the muting of BGM and ambient audio happen only while
                        // the inventory window is active. The smithy detail window below closes
                        // whenever the inventory form exists.
                        uiInventoryBox.SortInventoryItem();

						TsAudio.SetMuteAudioType(EAudioType.BGM, true);
						TsAudio.SetMuteAudioType(EAudioType.AMBIENT, true);
						TsAudio.RefreshAllMuteAudio();
                    }

					UIFormManager.Instance.CloseUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL");
                }

				// A type of 0 or less means the reply carries no sub-data.
				if(ClassProtocol.i16UserSubDataType > 0)
					User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)ClassProtocol.i16UserSubDataType, ClassProtocol.i64UserSubDataValue);
			}
            else if (ClassProtocol.result == (int)eRESULT.R_FAIL_ITEM_USE)
            {
                // R_FAIL_ITEM_USE shows the hero possession limit notice. Every other failure
                // falls to the generic message box.
                UIFormManager.Instance.OpenNotify(TableText.Instance.GetText("notify", ((int)eNOTIFY.AVAILABLE_HERO_MAX_POSSESION).ToString()));
                User.Instance.UseTicket = false;
            }
            else
            {
                UIFormManager.Instance.OpenMsgBox(TableText.Instance.GetText("interface", "1300"), TableText.Instance.GetText("interface", "1301"), null);
                User.Instance.UseTicket = false;
            }
            return iBufferSize;
        }

		/// <summary>
		/// Reply for a single completed dungeon. On R_OK it stores the rank reward, the dungeon
		/// record and the repeat-battle reward, then passes the rank group index to the stage
		/// select window if it exists. On failure it only logs.
		/// </summary>
		public static int GS_COMPLETEDUNGEON_DATA_ACK(byte[] btBuffer, int iIndex)
		{
			int iBufferSize;
			GAME.GS_COMPLETEDUNGEON_DATA_ACK ClassProtocol = ( GAME.GS_COMPLETEDUNGEON_DATA_ACK )ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iBufferSize, typeof( GAME.GS_COMPLETEDUNGEON_DATA_ACK ) );

			if( ClassProtocol.result == (int)eRESULT.R_OK )
			{
				User.Instance.SetScenarioRankReward(ClassProtocol._ScenarioRankRewardInfo);
				User.Instance.SetCompleteDungeon(ClassProtocol._Data);
                User.Instance.SetBattleRepeatReward(ClassProtocol._BattleRepeatRewardInfo);

				var battleStageSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>( "Lobby_Bat_StageSelect" );
				if( battleStageSelect != null )
				{
					battleStageSelect.SetEpisodeRankRewardInfo( ClassProtocol._ScenarioRankRewardInfo.i16RankGroupIndex );
				}
			}
			else
			{
				Debug.LogError("GS_COMPLETEDUNGEON_DATA_ACK : " + ClassProtocol.result + " " );
			}
			
			return iBufferSize;
		}

		/// <summary>
		/// Full completed-dungeon list. Stored dungeon, rank-reward and repeat-reward data are
		/// cleared first and then rebuilt from this message, so what was stored before is replaced
		/// rather than merged.
		/// </summary>
		public static int GS_COMPLETEDUNGEON_DATA_NFY(byte[] btBuffer, int iIndex)
		{
			int iBufferSize;
			GAME.GS_COMPLETEDUNGEON_DATA_NFY ClassProtocol	= ( GAME.GS_COMPLETEDUNGEON_DATA_NFY )ReceivePakcet.DeserializePacket( btBuffer, iIndex, out iBufferSize, typeof( GAME.GS_COMPLETEDUNGEON_DATA_NFY ) );

			// Running offset from iIndex, starting just past the header. For example, a 40-byte
			// header followed by records of 12 and 15 bytes gives reads at iIndex+40 and iIndex+52
			// and a return value of 67.
			int prevBufferSize = iBufferSize;

			// These resets and the two reward loops run whatever the result. Only the dungeon
			// records below depend on R_OK.
			User.Instance.InitCompleteDungeon();
			User.Instance.InitScenarioRankReward();
            User.Instance.InitBattleRepeatReward();
			// The reward arrays have fixed lengths (MaxLevelGrade and MaxBattleRepeat). Slots
			// whose group index is 0 or less are empty and are skipped.
			for(int i=0; i<(int)QuestValue.MaxLevelGrade; ++i)
			{
				if (ClassProtocol._ScenarioRankRewardInfo[i].i16RankGroupIndex <= 0)
					continue;

				User.Instance.SetScenarioRankReward(ClassProtocol._ScenarioRankRewardInfo[i]);
			}

            for (int i = 0; i < (int)BattleRepeatInfo.MaxBattleRepeat; i++)
            {
                if (ClassProtocol._BattleRepeatRewardInfo[i].i16RepeatGroupIndex <= 0)
                    continue;

                User.Instance.SetBattleRepeatReward(ClassProtocol._BattleRepeatRewardInfo[i]);
            }

            for ( int i = 0; i < ClassProtocol.subPacketCnt; i++ )
			{
				// Every record is deserialized even when the result is not R_OK, so the offset
				// still moves past all of them. Only storing a record depends on the result.
				clCOMPLETEDUNGEON_DATA clDATA = (clCOMPLETEDUNGEON_DATA)ReceivePakcet.DeserializePacket( btBuffer, iIndex + prevBufferSize, out iBufferSize, typeof(clCOMPLETEDUNGEON_DATA) );
				prevBufferSize += iBufferSize;

				if( ClassProtocol.result == (int)eRESULT.R_OK )
				{
					User.Instance.SetCompleteDungeon( clDATA );
				}
			}

            // Rank points are recomputed once, after all records, on every path.
            User.Instance.CalcCompleteDungeonRankPoint();

			return prevBufferSize;
		}

		/// <summary>
		/// Event trigger completion reply. On R_OK it finishes the event the user was running,
		/// pauses events, installs the next event data from the packet, then reads the reward
		/// records and applies them to items or heroes.
		/// </summary>
		public static int GS_EVENTTRIGGER_DATA_ACK(byte[] btBuffer, int iIndex)
		{
			int iBufferSize = 0;
			int packetSize = 0;

			GAME.GS_EVENTTRIGGER_DATA_ACK ClassProtocol = (GAME.GS_EVENTTRIGGER_DATA_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out packetSize, typeof(GAME.GS_EVENTTRIGGER_DATA_ACK));
            
			// packetSize holds the size of each single read, and iBufferSize adds them up into the
			// offset and the return value.
			iBufferSize = packetSize;

			UnityEngine.Debug.Log("GS_EVENTTRIGGER_DATA_ACK - Result : " + ClassProtocol.result + " " + ClassProtocol.data.Episode + "." + ClassProtocol.data.EventIdx + "." + ClassProtocol.data.TriggerIdx + "." + ClassProtocol.data.TutorialStep);

			if (ClassProtocol.result ==  (int)eRESULT.R_OK )
            {
				// The pooled EventKind is built from the user's current trigger, meaning the event
				// that just ended, not from the packet. It is released only after the reward loop,
				// on this success path.
				EventKind EK = Core.Memory.ObjectPools.Acquire<EventKind>();
				EK.SetEventKind(User.Instance.m_EventTrigger.Episode, User.Instance.m_EventTrigger.EventIdx);
				EventManager.Instance.ProcessEventFinish(EK, false);
				EventManager.Instance.EventPause(true);

				// 이벤트 완료요청으로 클리어한 이벤트였다면 목록에서 제거
				EventManager.Instance.ClearRequestFinishEvent();

                EventManager.Instance.SetEventKIND(ClassProtocol.data);

                for (int i = 0; i < ClassProtocol.subPacketCnt; ++i)
				{
					// RewardType[i] picks the layout of the i-th record: a HERO entry is read as
					// clReward_HeroInfo, anything else as cl_ITEM_DATA. Each reward type needs one
					// entry per subPacketCnt.
					if (ClassProtocol.RewardType[i] != (int)eEventRewardType.HERO)
					{
						cl_ITEM_DATA clItemData = (cl_ITEM_DATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iBufferSize, out packetSize, typeof(cl_ITEM_DATA));
						// The offset moves forward before the null check, so skipping a null
						// record keeps the next reads aligned.
						iBufferSize += packetSize;

						if (clItemData == null)
						{
							Debug.LogError("Reward Item == null");
							continue;
						}

						if (ClassProtocol.result == (int)eRESULT.R_OK)
						{
							if (TsPlatform.IsEditor)
							{
								Debug.Log("GS_EVENTTRIGGER_DATA_ACK RewardItem  : " + clItemData.clItem.i32ItemUnique + " ItemNum:" + clItemData.clItem.i64ItemNum);
							}

							User.Instance.SetItemAddDec(clItemData, true);
						}
					}
					else if (ClassProtocol.RewardType[i] == (int)eEventRewardType.HERO)
					{
						clReward_HeroInfo clRewardHeroInfo = (clReward_HeroInfo)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iBufferSize, out packetSize, typeof(clReward_HeroInfo));
						iBufferSize += packetSize;

						if (clRewardHeroInfo == null)
						{
							Debug.LogError("Reward Hero == null");
							continue;
						}

						if (ClassProtocol.result == (int)eRESULT.R_OK)
						{
							Debug.Log("GS_EVENTTRIGGER_DATA_ACK RewardHero  : " + clRewardHeroInfo.HeroInfo.Kind);

							User.Instance.HerosInvetory.SetHero(clRewardHeroInfo.HeroInfo);
							// A hero reward stores both the hero and its constellation data.
							User.Instance.HerosInvetory.SetHeroConstellation(clRewardHeroInfo.HeroConstellation);
						}
					}
                }

				if (ClassProtocol.i16UserSubDataType > 0)
					User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)ClassProtocol.i16UserSubDataType, ClassProtocol.i64UserSubDataValue);

                Core.Memory.ObjectPools.Release<EventKind>(EK);

				// Finishing event 1 of episode 2 also triggers the lobby attendance check and
				// builds item recommendations from the equipment inventory.
				if( ClassProtocol.data.Episode == 2 && ClassProtocol.data.EventIdx == 1 )
				{
					var uiLobbyMain = UIFormManager.Instance.FindUIForm<UILobbyMain>( "Lobby_Main3" );
					if( uiLobbyMain != null )
						uiLobbyMain.CheckShowAttendance();

                    // 장비 추천 세팅
                    ITEM[] arrInvenEquip = User.Instance.ItemInventory.GetItemsByItemPosType(eITEM_POSTYPE.INVEN_EQUIPMENT);

                    ITEM_INFO item_info = null;
                    if (arrInvenEquip != null)
                    {
                        for (int i = 0; i < arrInvenEquip.Length; ++i)
                        {
                            item_info = ItemManager.Instance.GetItemInfo(arrInvenEquip[i].i32ItemUnique);

                            // Only items whose info exists and reports IsEquipItem are added as
                            // recommendations, with false passed as the final argument.
                            if (item_info != null && item_info.IsEquipItem())
                            {
                                User.Instance.AddItemRecommend(arrInvenEquip[i], item_info, false);
                            }
                        }
                    }
				}
			}
			else
			{
				// On failure the reward records are not read, so the returned size covers only the
				// header.
				UnityEngine.Debug.LogError("GS_EVENTTRIGGER_DATA_ACK - Result : " + ClassProtocol.result);
			}

			return iBufferSize;
		}

		/// <summary>
		/// Raid room join or create reply. On R_OK with a guild battle type other than NONE, the
		/// matching window is opened and given the start tick and raid unique. Member records are
		/// then read and passed to it, and failures produce a notice only when bySingleRaid is not
		/// 1.
		/// </summary>
		public static int GS_ADDRAIDBATTLEROOM_ACK(byte[]btBuffer, int iIndex)
		{
			int iBufferSize;
			GAME.GS_ADDRAIDBATTLEROOM_ACK ClassProtocol = (GAME.GS_ADDRAIDBATTLEROOM_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferSize, typeof(GAME.GS_ADDRAIDBATTLEROOM_ACK));

			int prevBufferSize = iBufferSize;

			UIRaid_Matching raidMatching = UIFormManager.Instance.GetUIForm<UIRaid_Matching>( "Battle_Raid_Matching" );

            if(ClassProtocol.result == (int)eRESULT.R_OK && ClassProtocol.GuildBattleType != (Int16)eGuildBattleType.NONE)
			{
				raidMatching.Open();

				raidMatching.SetMatchingStart( ClassProtocol.RaidTimeTick );
				raidMatching.SetRaidPartyUnique( ClassProtocol.RaidUnique );
			}

			for ( int i = 0; i < ClassProtocol.subPacketCnt; i++ )
			{
				// Member records are read whatever the result, which keeps the returned offset
				// past all of them.
				cl_RAIDUSER_DATA clRaidUserData = (cl_RAIDUSER_DATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + prevBufferSize, out iBufferSize, typeof(cl_RAIDUSER_DATA));
				prevBufferSize += iBufferSize;

                if (ClassProtocol.result == (int)eRESULT.R_OK)
				{
					// A pooled container carries one member at a time into SetRaidPartyUserInfo
					// with false, and is released right after the call.
					cl_RAIDPARTY_MEMBER_DATA clRaidPartyData = Core.Memory.ObjectPools.Acquire<cl_RAIDPARTY_MEMBER_DATA>();
					clRaidPartyData.Add(clRaidUserData);

					raidMatching.SetRaidPartyUserInfo(clRaidPartyData, false);

					Core.Memory.ObjectPools.Release<cl_RAIDPARTY_MEMBER_DATA>(clRaidPartyData);
				}
			}

			if(ClassProtocol.bySingleRaid != 1)
			{
				if(ClassProtocol.result != (int)eRESULT.R_OK)
				{
					if( ClassProtocol.result == (int)eRESULT.R_FAIL_RAID_PARTY_MAKE_MAX_COUNT )
					{
                        string msg = TableText.Instance.GetText("notify", "173");
                        UIFormManager.Instance.OpenNotify(msg);
					}
                    else if( ClassProtocol.result == (int)eRESULT.RAID_ENTER_ERROR_TIME_NO)
                    {
                        string msg = TableText.Instance.GetTextByNotify("343");
                        UIFormManager.Instance.OpenNotify(msg);

                        // Besides the time notice, this result also sends a lobby room request
                        // with false.
                        User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
                    }
                    else
					{
						var text = TableText.Instance.GetTextByNotify("143");
						UIFormManager.Instance.OpenNotify(text);
					}

					// Every failure in this branch plays the common fail sound and logs the count
					// and the result.
					TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

					UnityEngine.Debug.LogError(StringBuilder.StringFormat("GS_ADDRAIDBATTLEROOM_ACK - {0} Result:{1}", ClassProtocol.subPacketCnt, (eRESULT)ClassProtocol.result));
				}
			}

			return prevBufferSize;

		}

		/// <summary>
		/// Item creation notice. All subPacketCnt item records are read into an array first, and
		/// only when iResult is R_OK are they added to the inventory one by one, with null records
		/// skipped.
		/// </summary>
		public static int GS_MAKE_ITEM_NFY(byte[] btBuffer, int iIndex)
		{
			int iBufferSize;
			GAME.GS_MAKE_ITEM_NFY ClassProtocol = (GAME.GS_MAKE_ITEM_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferSize, typeof(GAME.GS_MAKE_ITEM_NFY));

			int prevBufferSize = iBufferSize;

			// A count of 0 gives an empty array, and nothing is read or applied.
			cl_ITEM_DATA[] battle_items = new cl_ITEM_DATA[ClassProtocol.subPacketCnt];

            if (ClassProtocol.subPacketCnt > 0)
            {
                for (int i = 0; i < ClassProtocol.subPacketCnt; i++)
                {
                    battle_items[i] = (cl_ITEM_DATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + prevBufferSize, out iBufferSize, typeof(cl_ITEM_DATA));
                    prevBufferSize += iBufferSize;
                }
            }

			if(ClassProtocol.iResult == (int)eRESULT.R_OK)
			{
				for(int i = 0; i < battle_items.Length; ++i)
				{
					if(battle_items[i] == null)
					{
						Debug.LogError("BattleItem == null");
						continue;
					}

					User.Instance.SetItemAddDec(battle_items[i], true);
				}
			}

			return prevBufferSize;
		}

		/// <summary>
		/// Item-use notice during battle. The fixed USE_ITEM_MAX_SLOT slots are scanned, and slots
		/// with an id of 0 or less are skipped. Each other slot's count is written at its position
		/// type and slot.
		/// </summary>
		public static int GS_BATTLE_USER_USE_ITEM_NFY(byte[] btBuffer, int iIndex)
		{
			int iBufferSize;
			GAME.GS_BATTLE_USER_USE_ITEM_NFY ClassProtocol = (GAME.GS_BATTLE_USER_USE_ITEM_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferSize, typeof(GAME.GS_BATTLE_USER_USE_ITEM_NFY));

			for( short i = 0; i < (int)eITEM_LOWSORT.USE_ITEM_MAX_SLOT; ++i )
			{
				if( ClassProtocol.item[i].i64ItemID <= 0 )
					continue;

				User.Instance.ItemInventory.SetItemNum(ClassProtocol.item[i].i64ItemID, (eITEM_POSTYPE)ClassProtocol.item[i].i16PosType, ClassProtocol.item[i].i16ItemPos, ClassProtocol.item[i].i64ItemNum);
			}
			
			// The saved item state is reset after every notice, whether any slot changed or not.
			User.Instance.SaveUserItem.InitValue();
			
			return iBufferSize;
		}
		#endregion


		/// <summary>
		/// Raid battle server connect notice. The current battle connection is quit first and the
		/// matching window is closed, whatever the result. On R_OK the raid unique, connection
		/// kind, room type, server address and port are stored before ConnectBattleServer is
		/// called. On failure the UI steps back one screen.
		/// </summary>
		public static int GS_RAIDBATTLE_CONNECT_NFY(byte[] btBuffer, int iIndex)
		{
			int iBufferSize;
			GAME.GS_RAIDBATTLE_CONNECT_NFY ClassProtocol = (GAME.GS_RAIDBATTLE_CONNECT_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferSize, typeof(GAME.GS_RAIDBATTLE_CONNECT_NFY));

			BaseNet_Battle.GetInstance().Quit();
			
			Debug.LogError(StringBuilder.StringFormat("GS_RAIDBATTLE_CONNECT_NFY _RESULT {0}", ClassProtocol.result));
			
			var raid_match = UIFormManager.Instance.CloseUIForm<UIRaid_Matching>( "Battle_Raid_Matching" );
			if( ClassProtocol.result == (int)eRESULT.R_OK )
			{
				User.Instance.RaidUnique = ClassProtocol.unique;
				User.Instance._ConnectBattleServer = User.eConnectBattleServer.eRaidBattleServer;

				User.Instance.eRoomType = eBattleRoomType.eBattleRoomType_RAID;
				// The address arrives in the packet's BattleServerIP field and is turned into a
				// string with TKMarshal.NEWString.
				User.Instance.BattleServerIP = TKMarshal.NEWString(ClassProtocol.BattleServerIP);
				User.Instance.BattleServerPort = ClassProtocol.Port;
				
				NrAttemptLogin.Instance.ConnectBattleServer();

                // 레이드창은 팀짜기 전환창이 생성전이기에 직접 변수설정
				var teamEdit = UIFormManager.Instance.GetUIForm<UIBattleTeamEdit>( "Lobby_Bat_TeamEdit_Dlg" );
				// The connect start time is stamped with the current ticks only if the team edit
				// form exists.
				if( teamEdit != null )
					teamEdit.BattleServerConnectStartTime = COMMON_Type.GetNowTimeTicks();
			}
			else
			{
				UIFormManager.Instance.BtnClick_Back();

				UnityEngine.Debug.LogError(StringBuilder.StringFormat("GS_RAIDBATTLE_CONNECT_NFY  3 "));
			}

			return iBufferSize;
		}

		/// <summary>
		/// PvP counterpart of the raid connect notice. It quits the current battle connection, then
		/// either stores the PvP unique, room type and server address before connecting, or steps
		/// the UI back. No matching window is closed here.
		/// </summary>
		public static int GS_PVPBATTLE_CONNECT_NFY(byte[] btBuffer, int iIndex)
		{
			int iBufferSize;
			GAME.GS_PVPBATTLE_CONNECT_NFY ClassProtocol = (GAME.GS_PVPBATTLE_CONNECT_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferSize, typeof(GAME.GS_PVPBATTLE_CONNECT_NFY));

			BaseNet_Battle.GetInstance().Quit();

			if (ClassProtocol.result == (int)eRESULT.R_OK)
			{
				User.Instance.PVPUnique = ClassProtocol.unique;
				User.Instance._ConnectBattleServer = User.eConnectBattleServer.ePvPBattleServer;

				User.Instance.eRoomType = eBattleRoomType.eBattleRoomType_PVP;
				User.Instance.BattleServerIP = TKMarshal.NEWString(ClassProtocol.BattleServerIP);
				User.Instance.BattleServerPort = ClassProtocol.Port;
				NrAttemptLogin.Instance.ConnectBattleServer();

				var teamEdit = UIFormManager.Instance.GetUIForm<UIBattleTeamEdit>( "Lobby_Bat_TeamEdit_Dlg" );
				if( teamEdit != null )
					teamEdit.BattleServerConnectStartTime = COMMON_Type.GetNowTimeTicks();
			}
			else
			{
				UIFormManager.Instance.BtnClick_Back();
			}

			return iBufferSize;
		}

		/// <summary>
		/// Battle room creation check reply. The team edit window's SendCreateBattle flag is
		/// cleared first, whatever the result.
		/// </summary>
		public static int GS_BATTLE_ROOM_CREATE_CHECK_ACK(byte[] btBuffer, int iIndex)
		{
			int iBufferSize;
			GAME.GS_BATTLE_ROOM_CREATE_CHECK_ACK ClassProtocol = (GAME.GS_BATTLE_ROOM_CREATE_CHECK_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferSize, typeof(GAME.GS_BATTLE_ROOM_CREATE_CHECK_ACK));

			var temEdit = UIFormManager.Instance.GetUIForm<UIBattleTeamEdit>( "Lobby_Bat_TeamEdit_Dlg" );
			if( temEdit != null )
				temEdit.SendCreateBattle = false;
				
			var uiEnterSelectScenario = UIFormManager.Instance.GetUIForm<UIEnterBattle_Scenario>( "Battle_Enter_Select2" );

			if( ClassProtocol.i32result == (int)eRESULT.R_OK )
			{
				if( temEdit != null && temEdit.Visible )
				{
					// Battle starts only when the team edit window is visible and both its
					// team-member check and its inventory-space check pass.
					if( temEdit.CheckTeamMember() && temEdit.CheckInvenEmpty() )
					{
						switch( User.Instance.eRoomType )
						{
						default:
						// Default falls through to the PVE case, so every room type starts with
						// StartBattle(null).
						case eBattleRoomType.eBattleRoomType_PVE:
							temEdit.StartBattle(null);
							break;
						}
					}
				}
				else
				{
					// Without a visible team edit window, a visible scenario entry window moves to
					// the battle stage instead.
					if( uiEnterSelectScenario != null && uiEnterSelectScenario.Visible )
					{
						uiEnterSelectScenario.MoveBattleStage();
					}
				}
			}
			else
			{
				// Only CANT_FINDCS and R_INCREASING_HEAT_GAUGE show a notice, for 2.5 seconds.
				// Other codes are only logged.
				switch( (eRESULT)ClassProtocol.i32result )
				{
				case eRESULT.CANT_FINDCS:
					{
						var text = TableText.Instance.GetTextByNotify("76");
						UIFormManager.Instance.OpenNotify(text, 2.5f);
					}
					break;
				case eRESULT.R_INCREASING_HEAT_GAUGE:
					{
						var text = TableText.Instance.GetTextByNotify("77");
						UIFormManager.Instance.OpenNotify(text, 2.5f);
					}
					break;
				default:
					UnityEngine.Debug.LogError("GS_BATTLE_ROOM_CREATE_CHECK_ACK Result : " + ClassProtocol.i32result);
					break;
				}
				
			}

            return iBufferSize;
        }

        /// <summary>
        /// Battle room creation reply. On R_OK the room id, the scenario, map, floor and difficulty
        /// for spawning, the random map index and room type PVE are stored. On failure a notice is
        /// shown for known codes, the fail sound plays and repeat battle is turned off.
        /// </summary>
        public static int GS_BATTLE_ROOM_CREATE_ACK( byte[] btBuffer, int iIndex )
		{
			int iBufferSize;
			GAME.GS_BATTLE_ROOM_CREATE_ACK ClassProtocol = (GAME.GS_BATTLE_ROOM_CREATE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferSize, typeof(GAME.GS_BATTLE_ROOM_CREATE_ACK));

			if( ClassProtocol.i32result != (int)eRESULT.R_OK )
			{
				UnityEngine.Debug.LogError("GS_BATTLE_ROOM_CREATE_ACK Result : " + (eRESULT)ClassProtocol.i32result);
			}

			if( ClassProtocol.i32result == (int)eRESULT.R_OK )
			{
				User.Instance.BattleRoomUnique = ClassProtocol.i64Battleunique;

				SpawnManager.Instance.CurrentScenarioID = ClassProtocol.ScenarioID;
				SpawnManager.Instance.CurrentBattleMapID = ClassProtocol.BattleMapID;
				SpawnManager.Instance.CurrentFloorUnique = ClassProtocol.FloorUnique;
				SpawnManager.Instance.CurrentBattleMapDifficultLevel = ClassProtocol.DifficultyLevel;

				User.Instance.RandomMapIndex = ClassProtocol.i32RandomMapIndex;
				User.Instance.eRoomType = eBattleRoomType.eBattleRoomType_PVE;
				User.Instance.ZoneIndex = 1;

				// The skill manager is initialized before the slot loop, and one item skill is
				// then created for each use-item slot, with the slot index passed as the last
				// argument.
				User.Instance.m_UserSkillManager.Init();

				for (int i = 0; i < (int)eITEM_LOWSORT.USE_ITEM_MAX_SLOT; ++i )
				{
					User.Instance.m_UserSkillManager.CreateItemSkill(1, ClassProtocol.BattleRoomUserUseItem[i].Item, i);
				}

				// The achievement window is closed before the scenario entry window, if present,
				// moves to the battle stage.
				UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");

				UIEnterBattle_Scenario uiEnterSelectScenario = UIFormManager.Instance.GetUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");
				if (uiEnterSelectScenario != null)
				{
					uiEnterSelectScenario.MoveBattleStage();
				}
			}
			else
			{
				// Codes not listed get no notice but still play the fail sound and turn off repeat
				// battle.
				switch( (eRESULT)ClassProtocol.i32result )
				{
				case eRESULT.CANT_FINDCS:
				{
					var text = TableText.Instance.GetTextByNotify("76");
					UIFormManager.Instance.OpenNotify(text, 2.5f);
				}
				break;
				case eRESULT.R_INCREASING_HEAT_GAUGE:
				{
					var text = TableText.Instance.GetTextByNotify("77");
					UIFormManager.Instance.OpenNotify(text, 2.5f);
				}
				break;
				case eRESULT.R_FAIL_RAID_PARTY_MAKE_MAX_COUNT:
				{
					var text = TableText.Instance.GetText("notify", "173");
					UIFormManager.Instance.OpenNotify(text, 2.5f);
				}
				break;
				case eRESULT.RAID_ENTER_ERROR_TIME_NO:
				{
					var text = TableText.Instance.GetTextByInterface("92");
					UIFormManager.Instance.OpenNotify(text, 2.5f);
				}
				break;
				}
				
				TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

                User.Instance.EnableRepeatBattle(false);
			}

			return iBufferSize;
		}

		/// <summary>
		/// Defense battle room creation reply. On R_OK it stores the room id, room type DEFENSE,
		/// the random map index and zone 1, and touches neither SpawnManager nor any window. On
		/// failure it leaves the battle room and logs the result.
		/// </summary>
		public static int GS_DEFENSE_BATTLE_ROOM_CREATE_ACK(byte[] btBuffer, int iIndex)
		{
			int iBufferSize;
			GAME.GS_DEFENSE_BATTLE_ROOM_CREATE_ACK ClassProtocol = (GAME.GS_DEFENSE_BATTLE_ROOM_CREATE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iBufferSize, typeof(GAME.GS_DEFENSE_BATTLE_ROOM_CREATE_ACK));


			if( ClassProtocol.i32result == (int)eRESULT.R_OK )
			{
				User.Instance.BattleRoomUnique = ClassProtocol.i64Battleunique;
				User.Instance.eRoomType = eBattleRoomType.eBattleRoomType_DEFENSE;

				User.Instance.RandomMapIndex = ClassProtocol.i32RandomMapIndex;
				User.Instance.ZoneIndex = 1;
			}
			else
			{
				Battle.Instance.BattleRoomOut();
				UnityEngine.Debug.LogError("GS_DEFENSE_BATTLE_ROOM_CREATE_ACK Result:" + ClassProtocol.i32result);
			}

			return iBufferSize;
		}

	}
}
