/*
 * Handles server responses for smithy item operations, store and schedule data, item exchange and
 * runes. Each handler is a static method that takes the receive buffer and a start offset, and
 * returns how many bytes it consumed. Every handler first deserializes its fixed packet with
 * ReceivePakcet.DeserializePacket. List handlers then read subPacketCnt trailing records from the
 * same buffer, advancing an offset by each record's size. On a zero result the handlers update
 * state held on User.Instance (items, hero fight power, store, mail, runes, money) before opening
 * or refreshing UI forms through UIFormManager, so the data is in place when a form reads it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PROTOCOL
{
	partial class NrReceiveGame : BaseReceive
	{
		/// <summary>
		/// Applies a stone split: the required items, the gold cost and the produced item all go
		/// through SetItemAddDec, then the stone-make cutscene plays and the dismantle form
		/// reinitializes if it is showing.
		/// </summary>
		public static int GS_ITEM_SPLIT_ACK(byte[] btBuffer, int iIndex)
		{
			int iSerialBuffer = 0;
			// DeserializePacket reads from iIndex and reports in iSerialBuffer how many bytes the
			// packet used; that count is returned so the caller can move on to the next packet in
			// the buffer.
			PROTOCOL.GAME.GS_ITEM_SPLIT_ACK packet = (PROTOCOL.GAME.GS_ITEM_SPLIT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSerialBuffer, typeof(PROTOCOL.GAME.GS_ITEM_SPLIT_ACK));

			{
				// Only a zero result changes state; any other value is logged as eRESULT with its
				// sub-result, and inventory and UI are left untouched.
				if (packet.i32Result == 0)
				{
					// The gain is taken before the SetItemAddDec calls below, while GetItemNum
					// still reports the count held before this packet; e.g. a new total of 15
					// against 10 held gives AddCnt 5, which the cutscene shows.
					long AddCnt = packet._NewItemData.clItem.i64ItemNum - User.Instance.GetItemNum(packet._NewItemData.clItem.i32ItemUnique);

					User.Instance.SetItemAddDec(packet._NeedItemData, true);
					User.Instance.SetItemAddDec(packet._NeedGoldItemData, true);
					User.Instance.SetItemAddDec(packet._NewItemData, true);

					UICutScene_StoneMake baseUI = UIFormManager.Instance.GetUIForm<UICutScene_StoneMake>("Lobby_Direct_StoneMake", "UI Root (2D)", TsLoadRequest.LoadType.None);
					if (baseUI != null)
					{
						baseUI.Open();
						baseUI.StartDirectItemGet(packet._NewItemData, User.Instance.UserID, packet.i32Result , AddCnt, 1);
					}

					// The dismantle form is reinitialized only when it is found and visible; a
					// hidden form is left as is.
					UISmithy_Stone_Dismantle ui = UIFormManager.Instance.FindUIForm<UISmithy_Stone_Dismantle>("Smithy_Stone_Dismantle");
					if (ui != null && ui.Visible)
						ui.Initialize();
				}
				else
				{
					Debug.LogError(MelreLix.StringBuilder.StringFormat("GS_ITEM_SPLIT_ACK Result{0}:{1}", (eRESULT)packet.i32Result, packet.i32SubResult));
				}
			}

			return iSerialBuffer;
		}

		/// <summary>
		/// Applies an equipment decomposition: snapshots the dismantled item into a pooled copy for
		/// the cutscene, consumes the gold cost, adds up to two produced items and an optional
		/// awakening item, updates the hero's fight power and lists every gain in the smithy form.
		/// </summary>
		public static int GS_ITEM_EQUIP_DECOMPOSITION_ACK(byte[] btBuffer, int iIndex)
		{
			int iSerialBuffer = 0;
			PROTOCOL.GAME.GS_ITEM_EQUIP_DECOMPOSITION_ACK packet = (PROTOCOL.GAME.GS_ITEM_EQUIP_DECOMPOSITION_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSerialBuffer, typeof(PROTOCOL.GAME.GS_ITEM_EQUIP_DECOMPOSITION_ACK));

			{
				if (packet.i32Result == 0)
				{
					UIFormManager.Instance.CloseUIForm<UISmithy_Item_Dismantle>("Smithy_Item_Item_Dismantle");

					//1 삭제된 아이템 넣어주기
					Teldetec.COMMON.ITEM originItem = null;
					// DummyItem comes from the object pool and is released at the end of this
					// branch. It is filled from the inventory item so the cutscene can still show
					// what was dismantled. If no item is found it stays as acquired, and its
					// i32ItemUnique decides below whether the form updates run.
					Teldetec.COMMON.ITEM DummyItem = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.ITEM>();
					// Hero id 0 means the item sits in a bag, located by position type and slot;
					// any other id looks up that hero's equipped item by slot only. The other
					// smithy handlers below use the same rule.
					if( packet.i64HeroID == 0 )
					{
						originItem = User.Instance.ItemInventory.GetItemByPosTypeItemPos(packet._NeedItemData.clItem.i16PosType, packet._NeedItemData.clItem.i16ItemPos);
					}
					else
					{
						originItem = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(packet.i64HeroID , packet._NeedItemData.clItem.i16ItemPos);
					}
					
					if( originItem != null )
					{
						// The copy is taken before OnAcquire is called on the inventory item, so
						// the snapshot holds the item's values as they were before that call.
						DummyItem.AddItem(originItem);
						originItem.OnAcquire();
					}

					//2 재료템 삭제해주기
					User.Instance.SetItemAddDec(packet._NeedGoldItemData, true);

					//3 변경된 아이템 정보 주기 
					long[] AddCnt = new long[2] { 0, 0 };
					// AddCnt and AllInvItemCnt are filled per produced slot by the ref overload of
					// SetItemAddDec. AllInvItemCnt[i] is later shown beside slot i's item, and an
					// unused slot keeps 0.
					long[] AllInvItemCnt = new long[2] { 0, 0 };

					//4 아이템과 젬은 가방에 넣어주기
					UIItemReward_View baseUI = UIFormManager.Instance.GetUIForm<UIItemReward_View>("ItemReward_View", "UI Root (2D)", TsLoadRequest.LoadType.None);
					// The packet carries two produced-item slots. A slot whose unique is 0 or less
					// is empty and is skipped, both here and again when the form is filled.
					for( int i = 0; i < 2; ++i)
					{
						if (packet._NewItemData[i].clItem.i32ItemUnique <= 0)
							continue;

						User.Instance.SetItemAddDec(packet._NewItemData[i], ref AddCnt[i], ref AllInvItemCnt[i]);
					}

					//5 정보 초기화
					if(packet.i64HeroID > 0 && packet.i32FightPower > 0)
					{
						// Fight power is replaced only for an equipped item (hero id above 0) and
						// only when the server sent a positive value, so a 0 leaves the stored
						// power unchanged.
						User.Instance.HerosInvetory.SetFightPower(packet.i64HeroID , packet.i32FightPower);
					}


					//6 엑스트라 변경되는거 있으면 해줘?
					long ExtraAdd = 0;
					long ExtraAll = 0;
					// The awakening item is optional. It is applied only with a positive unique,
					// and ExtraAll then feeds its list entry below.
					if ( packet._AwakeItemData.clItem.i32ItemUnique > 0 )
					{
						User.Instance.SetItemAddDec(packet._AwakeItemData, ref ExtraAdd, ref ExtraAll);				
					}
					
					// The cutscene and the dismantle list run only if the snapshot's unique
					// resolves to item info, so a missing origin item skips all form updates.
					Teldetec.COMMON.ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(DummyItem.i32ItemUnique);

					if (itemInfo != null)
					{
						UISmithy_Item_Select2 ui = UIFormManager.Instance.GetUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select", "UI Root (2D)", TsLoadRequest.LoadType.None);
						if (ui != null)
						{
							// The form's dismantle list is reset after the cutscene starts and
							// before the produced items are added, so it holds only this packet's
							// results.
							ui.StartCutScene(DummyItem, (short)itemInfo.eItemType, packet.i64HeroID, true, Teldetec.COMMON.COMMON_Type.eSmithyItemType.eItemDismantle, 0);
							ui.InitListItemDismantleInfo();

							for (int i = 0; i < 2; ++i)
							{
								if (packet._NewItemData[i].clItem.i32ItemUnique <= 0)
									continue;

								ui.SetItemDismantleInfo(packet._NewItemData[i], AllInvItemCnt[i]);
							}

							if (packet._AwakeItemData.clItem.i32ItemUnique > 0)
							{
								ui.SetItemDismantleInfo(packet._AwakeItemData, ExtraAll);
							}
						}
					}
					// Reached on every success path, after all the form calls that use the
					// snapshot.
					Core.Memory.ObjectPools.Release(DummyItem);
				}
				else
				{
					Debug.LogError(MelreLix.StringBuilder.StringFormat("GS_ITEM_EQUIP_DECOMPOSITION_ACK Result{0}:{1}", (eRESULT)packet.i32Result, packet.i32SubResult));
				}
			}

			return iSerialBuffer;
		}

		/// <summary>
		/// Applies a set change: writes the changed data onto the stored item, consumes materials
		/// and gold, refreshes fight power, starts the weapon-change cutscene and hands the before
		/// and after items to the finish form.
		/// </summary>
		public static int GS_ITEM_SET_CHANGE_ACK(byte[] btBuffer, int iIndex)
		{
			int iSerialBuffer = 0;
			PROTOCOL.GAME.GS_ITEM_SET_CHANGE_ACK packet = (PROTOCOL.GAME.GS_ITEM_SET_CHANGE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSerialBuffer, typeof(PROTOCOL.GAME.GS_ITEM_SET_CHANGE_ACK));

			{
				if (packet.i32Result == 0)
				{
					Teldetec.COMMON.ITEM get_item = null;

					if( packet.i64HeroID == 0)
					{
						get_item = User.Instance.ItemInventory.GetItemByPosTypeItemPos(packet._Item_Change.i16PosType, packet._Item_Change.i16ItemPos);
					}
					else
					{
						get_item = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(packet.i64HeroID , packet._Item_Change.i16ItemPos);
					}

					if (get_item != null)
					{
						// The stored item is updated in place through AddItem with the changed
						// data. If no item is found at that position, the inventory is left as is,
						// but materials are still consumed below.
						get_item.AddItem(packet._Item_Change);
					}

					User.Instance.SetItemAddDec(packet._NeedItemData, true);
					User.Instance.SetItemAddDec(packet._NeedGoldItemData, true);

					if(packet.i64HeroID > 0 && packet.i32FightPower > 0)
					{
						User.Instance.HerosInvetory.SetFightPower(packet.i64HeroID, packet.i32FightPower);
					}

					Teldetec.COMMON.ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(packet._Item_Change.i32ItemUnique);
					UISmithy_Item_Select2 ui = UIFormManager.Instance.GetUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select", "UI Root (2D)", TsLoadRequest.LoadType.None);
					if (ui != null)
					{
						ui.StartCutScene(packet._Item_Change, (short)itemInfo.eItemType, packet.i64HeroID, true, Teldetec.COMMON.COMMON_Type.eSmithyItemType.eItemWeaponChange, 0);
					}
					UIFormManager.Instance.CloseUIForm<UISmithy_SetChange>("Smithy_Item_Set_Change");
					// The finish form reference returned by OpenUIForm is used after CloseUIForm,
					// and receives the original and changed items through _ResultItem.
					UISmithy_SetChange_Finish WithResult = UIFormManager.Instance.OpenUIForm<UISmithy_SetChange_Finish>("Smithy_Item_Set_Change_Finish", TsLoadRequest.LoadType.None, "UI Root (2D)");

					UIFormManager.Instance.CloseUIForm<UISmithy_SetChange_Finish>("Smithy_Item_Set_Change_Finish");

					if (WithResult != null)
					{
						Teldetec.COMMON.ITEM startItem = packet._Item_Origin;
						Teldetec.COMMON.ITEM ResultItem = packet._Item_Change;

						WithResult._ResultItem(startItem, ResultItem);
					}
				}
				else
				{
					Debug.LogError(MelreLix.StringBuilder.StringFormat("GS_ITEM_SET_CHANGE_ACK Result{0}:{1}", (eRESULT)packet.i32Result, packet.i32SubResult));
				}
			}

			return iSerialBuffer;
		}

		/// <summary>
		/// Reverts a set change: writes the packet's item data back onto the stored item, refreshes
		/// fight power, closes the finish form, and updates the select form and the evolution
		/// cutscene if they are visible.
		/// </summary>
		public static int GS_ITEM_SET_CHANGE_REVERT_ACK(byte[] btBuffer, int iIndex)
		{
			int iSerialBuffer = 0;
			PROTOCOL.GAME.GS_ITEM_SET_CHANGE_REVERT_ACK packet = (PROTOCOL.GAME.GS_ITEM_SET_CHANGE_REVERT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSerialBuffer, typeof(PROTOCOL.GAME.GS_ITEM_SET_CHANGE_REVERT_ACK));


			if (packet.i32Result == 0)
			{
				Teldetec.COMMON.ITEM origin_item = null;

				if( packet.i64HeroID == 0)
				{
					// The lookup uses _Item_Change's position here as well, so the reverted data
					// lands on the item in the slot the packet names.
					origin_item = User.Instance.ItemInventory.GetItemByPosTypeItemPos(packet._Item_Change.i16PosType, packet._Item_Change.i16ItemPos);
				}
				else
				{
					origin_item = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(packet.i64HeroID , packet._Item_Change.i16ItemPos);
				}

				if (origin_item != null)
				{
					origin_item.AddItem(packet._Item_Change);
				}

				if(packet.i64HeroID > 0 && packet.i32FightPower > 0)
				{
					User.Instance.HerosInvetory.SetFightPower(packet.i64HeroID, packet.i32FightPower);
				}

				UIFormManager.Instance.CloseUIForm<UISmithy_SetChange_Finish>("Smithy_Item_Set_Change_Finish");

				UISmithy_Item_Select2 baseUI = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
				if (baseUI != null && baseUI.Visible)
				{
					baseUI.UpdateWindow();
				}

				UICutScene_ItemEvolution baseUI2 = UIFormManager.Instance.FindUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");
				if (baseUI2 != null && baseUI2.Visible)
				{
					baseUI2.Btn_BG();
				}
			}
			else
			{
				Debug.LogError(MelreLix.StringBuilder.StringFormat("GS_ITEM_SET_CHANGE_REVERT_ACK Result{0}:{1}", (eRESULT)packet.i32Result, packet.i32SubResult));
			}
			return iSerialBuffer;
		}

		/// <summary>
		/// Handles a purchase bonus notification: stores the store entry, adds the mail, flags new
		/// mail for that mail type, refreshes the shop list if it is shown and displays a table
		/// notify text.
		/// </summary>
		public static int GS_PURCHASE_BONUS_NFY(byte[] btBuffer, int iIndex)
		{
			int iSerialBuffer = 0;
			PROTOCOL.GAME.GS_PURCHASE_BONUS_NFY packet = (PROTOCOL.GAME.GS_PURCHASE_BONUS_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSerialBuffer, typeof(PROTOCOL.GAME.GS_PURCHASE_BONUS_NFY));

			{
				if (packet.i32Result == 0)
				{

					User.Instance.AddStoreData(packet.StoreData);

					{
						User.Instance.MailManager.AddMailInfo(packet.MailInfo);
						// The new-mail flag is keyed by the mail's type, cast from
						// BaseData.MailType.
						User.Instance.MailManager.SetNewMailNotify((Teldetec.COMMON.eMailType)packet.MailInfo.BaseData.MailType , true);
					}
					UIIndoorStore ui = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");
					if (ui != null && ui.Visible)
					{
						ui.Reset_ProcductList();
					}

					string noti_text = foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("374");
					UIFormManager.Instance.OpenNotify(noti_text, 2.5f, 0);
				}
				else
				{
					Debug.LogError("GS_PURCHASE_BONUS_NFY Result:" + (eRESULT)packet.i32Result + " StoreIndex :" + packet.StoreData.i16StoreIndex);
				}
			}

			return iSerialBuffer;
		}

		/// <summary>
		/// Replaces all store data with the records that follow the header. There is no result
		/// check, so every record is applied.
		/// </summary>
		public static int GS_SCHEDULE_DATA_REFRESH_ACK(byte[] btBuffer, int iIndex)
		{
			int iSerialBuffer = 0;
			PROTOCOL.GAME.GS_SCHEDULE_DATA_REFRESH_ACK packet = (PROTOCOL.GAME.GS_SCHEDULE_DATA_REFRESH_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSerialBuffer, typeof(PROTOCOL.GAME.GS_SCHEDULE_DATA_REFRESH_ACK));

			//여기서 상점 상품 공지 패킷이 온다, 
			Debug.LogError("GS_SCHEDULE_DATA_REFRESH_ACK !!!!!!!! ");

			// Store data is cleared first, so entries absent from this packet do not remain.
			User.Instance.InitStoreDataAll();

			// iSubIndex is the offset from iIndex. It starts after the header and grows by each
			// record's size; e.g. a 12-byte header and three 20-byte records end at 72. That value
			// is returned so the caller skips the whole block.
			int iSubIndex = iSerialBuffer;
			// 상점 스케줄  최대 수 만큼만 읽기
			for (int iCnt = 0; iCnt < packet.subPacketCnt; iCnt++)
			{
				Teldetec.COMMON.STORE_DATA Data = (Teldetec.COMMON.STORE_DATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iSubIndex, out iSerialBuffer, typeof(Teldetec.COMMON.STORE_DATA));
				iSubIndex += iSerialBuffer;

				User.Instance.AddStoreData(Data);
			}
			UIIndoorStore ui = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");
			if (ui != null && ui.Visible)
			{
				ui.Reset_ProcductList();
			}
			return iSubIndex;
		}


		

		/// <summary>
		/// Applies a weapon type change: updates the stored item, fight power and materials, then
		/// closes the weapon change form and plays the level-up cutscene when both the item and its
		/// info are found.
		/// </summary>
		public static int GS_WEAPON_TYPE_CHANGE_ACK(byte[] btBuffer, int iIndex)
		{
			int iSerialBuffer = 0;
			PROTOCOL.GAME.GS_WEAPON_TYPE_CHANGE_ACK packet = (PROTOCOL.GAME.GS_WEAPON_TYPE_CHANGE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSerialBuffer, typeof(PROTOCOL.GAME.GS_WEAPON_TYPE_CHANGE_ACK));

			{
				if (packet.i32Result == 0)
				{
					Teldetec.COMMON.ITEM get_item = null;

					if( packet.i64HeroID == 0)
					{
						get_item = User.Instance.ItemInventory.GetItemByPosTypeItemPos(packet._Item_Change.i16PosType, packet._Item_Change.i16ItemPos);
					}
					else
					{
						get_item = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(packet.i64HeroID , packet._Item_Change.i16ItemPos);
					}

					if (get_item != null)
					{
						get_item.AddItem(packet._Item_Change);
					}
					
					if(packet.i64HeroID > 0 && packet.i32FightPower > 0)
					{
						User.Instance.HerosInvetory.SetFightPower(packet.i64HeroID, packet.i32FightPower);
					}

					// Materials are consumed whether or not the item was found.
					User.Instance.SetItemAddDec(packet._ItemDataNeed, true);

					if (get_item != null)
					{
						Teldetec.COMMON.ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(get_item.i32ItemUnique);

						if (itemInfo != null)
						{
							UISmithy_Item_Select2 ui = UIFormManager.Instance.GetUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select", "UI Root (2D)", TsLoadRequest.LoadType.None);
							if (ui != null)
							{
								// The weapon change form is closed before the cutscene starts on
								// the select form.
								UISmithy_WeaponChange CloseUI = UIFormManager.Instance.CloseUIForm<UISmithy_WeaponChange>("Lobby_InDoor_Smithy_WeaponChange");
								ui.StartCutScene(get_item, (short)itemInfo.eItemType, packet.i64HeroID, true, Teldetec.COMMON.COMMON_Type.eSmithyItemType.eItemWeaponLevelUp, 0);
							}
						}
					}
				}
				else
				{
					Debug.LogError(MelreLix.StringBuilder.StringFormat("GS_WEAPON_TYPE_CHANGE_ACK Result{0}:{1}", (eRESULT)packet.i32Result, packet.i32SubResult));
				}
			}

			return iSerialBuffer;
		}
		/// <summary>
		/// Applies an item exchange: consumes up to three material entries, adds the new item,
		/// records exchange info, refreshes the exchange list and shows the gained amount in the
		/// reward view.
		/// </summary>
		public static int GS_ITEM_EXCHANGE_ACK(byte[] btBuffer, int iIndex)
		{
			int iSerialBuffer = 0;
			PROTOCOL.GAME.GS_ITEM_EXCHANGE_ACK packet = (PROTOCOL.GAME.GS_ITEM_EXCHANGE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSerialBuffer, typeof(PROTOCOL.GAME.GS_ITEM_EXCHANGE_ACK));

			{
				if (packet.i32Result == 0)
				{
					// There are three material slots; entries with a unique of 0 or less are empty
					// and are skipped.
					for( int i = 0; i < 3 ; ++i)
					{
						if (packet._ItemDataNeed[i].clItem.i32ItemUnique <= 0)
							continue;

						User.Instance.SetItemAddDec(packet._ItemDataNeed[i], true);
					}

					Teldetec.COMMON.ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(packet._ItemDataNew.clItem.i32ItemUnique);
					// The held count is read before SetItemAddDec applies the new total, so the
					// reward can show the difference.
					long iPrevItemCnt = 0;
					if (itemInfo != null)
					{						
						// The item's type decides which position type is searched for the existing
						// stack.
						Teldetec.COMMON.eITEM_POSTYPE pos = Define_Item.GetItemPosTypeByItemType(itemInfo.eItemType);
						Teldetec.COMMON.ITEM item = User.Instance.ItemInventory.GetItemByItemUnique((short)pos, packet._ItemDataNew.clItem.i32ItemUnique);
						if (item != null)
						{
							iPrevItemCnt = item.i64ItemNum;
						}
					}

					User.Instance.SetItemAddDec(packet._ItemDataNew, true);

					//교환레벨 업 해줘
					if (packet._ItemExchangeInfo.i16ExchangeIndex > 0)
					{
						// Exchange info is stored only when the packet names an exchange index
						// above 0.
						User.Instance.AddItemExchangeInfo(packet._ItemExchangeInfo);
					}

					UIItemExchange uiExchange = UIFormManager.Instance.FindUIForm<UIItemExchange>("Lobby_Exchange");
					if (uiExchange != null && uiExchange.Visible)
					{
						uiExchange.Initialize_ResultList();
					}
					//연출후에 이며지 받는 UI
					UIItemReward_View baseUI = UIFormManager.Instance.OpenUIForm<UIItemReward_View>("ItemReward_View", TsLoadRequest.LoadType.None, "UI Root (2D)");

					Teldetec.COMMON.ITEM GetItem = new Teldetec.COMMON.ITEM();
					GetItem.i32ItemUnique = packet._ItemDataNew.clItem.i32ItemUnique;
					long iGetCnt = 0;
					// The gain is the packet total minus the prior count; e.g. a total of 7 with 4
					// held shows 3. With no item info or no prior stack, iPrevItemCnt stays 0 and
					// the whole total is shown.
					iGetCnt = packet._ItemDataNew.clItem.i64ItemNum - iPrevItemCnt;

					GetItem.i64ItemNum = iGetCnt;

					baseUI.AddItemList(GetItem, -1);
					baseUI.ShowItemList(false, null);

				}
				else
				{
					Debug.LogError(MelreLix.StringBuilder.StringFormat("GS_ITEM_EXCHANGE_ACK Result{0}:{1}", (eRESULT)packet.i32Result, packet.i32SubResult));
				}
			}

			return iSerialBuffer;
		}

		/// <summary>
		/// Reads the exchange list. On success with at least one entry, it opens the exchange form
		/// with that list.
		/// </summary>
		public static int GS_ITEM_EXCHANGE_INFO_ACK(byte[] btBuffer, int iIndex)
		{
			int iSerialBuffer = 0;
			PROTOCOL.GAME.GS_ITEM_EXCHANGE_INFO_ACK packet = (PROTOCOL.GAME.GS_ITEM_EXCHANGE_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSerialBuffer, typeof(PROTOCOL.GAME.GS_ITEM_EXCHANGE_INFO_ACK));

			int iSubIndex = iSerialBuffer;

			List<Teldetec.COMMON.ITEM_EXCHANGE_DATA> ListItem = new List<Teldetec.COMMON.ITEM_EXCHANGE_DATA>();
			// Records are read before the result check, so the returned offset spans every
			// trailing record even when the result is an error.
			for (int iCnt = 0; iCnt < packet.subPacketCnt; iCnt++)
			{
				Teldetec.COMMON.ITEM_EXCHANGE_DATA Data = (Teldetec.COMMON.ITEM_EXCHANGE_DATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iSubIndex, out iSerialBuffer, typeof(Teldetec.COMMON.ITEM_EXCHANGE_DATA));
				iSubIndex += iSerialBuffer;

				// An entry equal to one already listed, as judged by List.Contains, is skipped.
				if (!ListItem.Contains(Data))
				{
					ListItem.Add(Data);
				}
			}

			if (packet.i32Result == 0)
			{
				if (ListItem.Count > 0)
				{
					UIItemExchange ui = UIFormManager.Instance.OpenUIForm<UIItemExchange>("Lobby_Exchange", TsLoadRequest.LoadType.None, "UI Root (2D)");
					if (ui != null)
					{
						ui.SetItemExchangeList(ListItem);
					}
				}
			}
			else
			{
				Debug.LogError(MelreLix.StringBuilder.StringFormat("GS_ITEM_EXCHANGE_INFO_ACK Result{0}:{1}", (eRESULT)packet.i32Result, packet.i32SubResult));
			}

			return iSubIndex;
		}

		/// <summary>
		/// Rebuilds the rune equip info from scratch, then recomputes summoner skills once after
		/// all records are in.
		/// </summary>
		public static int GS_RUNE_EQUIP_INFO_ACK(byte[] btBuffer, int iIndex)
		{
			int iSerialBuffer = 0;
			PROTOCOL.GAME.GS_RUNE_EQUIP_INFO_ACK packet = (PROTOCOL.GAME.GS_RUNE_EQUIP_INFO_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSerialBuffer, typeof(PROTOCOL.GAME.GS_RUNE_EQUIP_INFO_ACK));

			// Clearing first means slots absent from this packet end up empty.
			User.Instance.RuneInventory.AllClearRuneEquipInfo();

			int iSubIndex = iSerialBuffer;
			for (int iCnt = 0; iCnt < packet.subPacketCnt; iCnt++)
			{
				Teldetec.COMMON.clRUNE_EQUIP_INFO Data = (Teldetec.COMMON.clRUNE_EQUIP_INFO)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iSubIndex, out iSerialBuffer, typeof(Teldetec.COMMON.clRUNE_EQUIP_INFO));
				iSubIndex += iSerialBuffer;

				User.Instance.RuneInventory.AddRuneEquipInfo(Data);

				// Per-record logging runs only in the editor.
				if(TsPlatform.IsEditor)
					Debug.Log("GS_RUNE_EQUIP_INFO_ACK " + "InvPage : " + Data.i16InvPage + " RuneType : " + Data.eRuneType + " Index : " + Data.i16InvenIndex + " RuneUnique : " + Data.i32RuneUnique + " RuneNum : " + Data.i64RuneNum);
			}

			// Called once after the loop, so skills are computed from the complete equip state.
			User.Instance.SetSummonerSkillByRuneEquipInfo();

			return iSubIndex;
		}
		/// <summary>
		/// Replaces the rune inventory with the trailing records. Like the equip list, it has no
		/// result check.
		/// </summary>
		public static int GS_RUNE_INVLIST_ACK(byte[] btBuffer, int iIndex)
		{
			int iSerialBuffer = 0;
			PROTOCOL.GAME.GS_RUNE_INVLIST_ACK packet = (PROTOCOL.GAME.GS_RUNE_INVLIST_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSerialBuffer, typeof(PROTOCOL.GAME.GS_RUNE_INVLIST_ACK));

			User.Instance.RuneInventory.ClearRuneInvenInfo();

			int iSubIndex = iSerialBuffer;
			for (int iCnt = 0; iCnt < packet.subPacketCnt; iCnt++)
			{
				Teldetec.COMMON.clRUNE_INFO Data = (Teldetec.COMMON.clRUNE_INFO)ReceivePakcet.DeserializePacket(btBuffer, iIndex + iSubIndex, out iSerialBuffer, typeof(Teldetec.COMMON.clRUNE_INFO));
				iSubIndex += iSerialBuffer;

				User.Instance.RuneInventory.AddRuneInvenInfo(Data);
			}

			return iSubIndex;
		}

		/// <summary>
		/// Applies a rune slot change across four pages of six slots. Each slot's equip entry and
		/// the inventory entries for runes taken out and put in are applied, and money is updated.
		/// The summoner skill is recomputed when the changed page is the one in use.
		/// </summary>
		public static int GS_RUNE_SLOT_EQUIP_ACK(byte[] btBuffer, int iIndex)
		{
			int iSerialBuffer = 0;
			PROTOCOL.GAME.GS_RUNE_SLOT_EQUIP_ACK packet = (PROTOCOL.GAME.GS_RUNE_SLOT_EQUIP_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSerialBuffer, typeof(PROTOCOL.GAME.GS_RUNE_SLOT_EQUIP_ACK));

			// The rune form is fetched up front because both the failure notify and the final
			// refresh need it.
			UIRuneManager ui = UIFormManager.Instance.GetUIForm<UIRuneManager>("Summoner_RuneInfo_dlg", "UI Root (2D)", TsLoadRequest.LoadType.None);

			if (packet.i32Result == 0)
			{
				// 업데이트만 시키면된다 
				for (int i = 0; i < 4; ++i)
				{
					for (int j = 0; j < 6; ++j)
					{
						// Each slot has three entries, checked independently and each only with a
						// positive unique: the equipped rune, the inventory rune taken out and the
						// one put in.
						if (packet.ChangeSlotEquipInfo[i].RuneEquipInfo[j].i32RuneUnique > 0)
						{
							//슬롯은 갯수가 0보다 크면 업데이트, 0이나 0보다 작으면 날려버리면 된다.
							if (packet.ChangeSlotEquipInfo[i].RuneEquipInfo[j].i64RuneNum > 0)
							{
								// A positive count stores the equip entry; a count of 0 or less
								// passes it to InitRuneEquipInfo instead.
								User.Instance.RuneInventory.AddRuneEquipInfo(packet.ChangeSlotEquipInfo[i].RuneEquipInfo[j]);
							}
							else
							{
								User.Instance.RuneInventory.InitRuneEquipInfo(packet.ChangeSlotEquipInfo[i].RuneEquipInfo[j]);
							}
						}

						if (packet.ChangeSlotEquipInfo[i].OutInvInfo[j].i32RuneUnique > 0)
						{
							// For inventory entries the server sends the count after the change. A
							// count above 0 is passed with the rune type to AddRuneInveNum;
							// otherwise it goes to DecRuneInveNum.
							if (packet.ChangeSlotEquipInfo[i].OutInvInfo[j].i64InvRuneAfterNum > 0)
							{
								User.Instance.RuneInventory.AddRuneInveNum(packet.ChangeSlotEquipInfo[i].OutInvInfo[j].i32RuneUnique, (Teldetec.COMMON.COMMON_Type.eRUNETYPE)packet.ChangeSlotEquipInfo[i].OutInvInfo[j].i16RuneType, packet.ChangeSlotEquipInfo[i].OutInvInfo[j].i64InvRuneAfterNum);
							}
							else if (packet.ChangeSlotEquipInfo[i].OutInvInfo[j].i64InvRuneAfterNum <= 0)
							{
								User.Instance.RuneInventory.DecRuneInveNum(packet.ChangeSlotEquipInfo[i].OutInvInfo[j].i32RuneUnique, packet.ChangeSlotEquipInfo[i].OutInvInfo[j].i64InvRuneAfterNum);
							}
						}

						if (packet.ChangeSlotEquipInfo[i].InInvInfo[j].i32RuneUnique > 0)
						{
							if (packet.ChangeSlotEquipInfo[i].InInvInfo[j].i64InvRuneAfterNum > 0)
							{
								User.Instance.RuneInventory.AddRuneInveNum(packet.ChangeSlotEquipInfo[i].InInvInfo[j].i32RuneUnique, (Teldetec.COMMON.COMMON_Type.eRUNETYPE)packet.ChangeSlotEquipInfo[i].InInvInfo[j].i16RuneType, packet.ChangeSlotEquipInfo[i].InInvInfo[j].i64InvRuneAfterNum);
							}
							else if (packet.ChangeSlotEquipInfo[i].InInvInfo[j].i64InvRuneAfterNum <= 0)
							{
								User.Instance.RuneInventory.DecRuneInveNum(packet.ChangeSlotEquipInfo[i].InInvInfo[j].i32RuneUnique, packet.ChangeSlotEquipInfo[i].InInvInfo[j].i64InvRuneAfterNum);
							}
						}
					}

					if (packet.i64SubtractPrice > 0)
					{
						// Money takes the server's after-value rather than a local subtraction,
						// and only when a price was charged.
						User.Instance.SetMoney(packet.i64AfterMoney, true);
					}
				}

				// Summoner skills are recomputed only if the changed page equals the current rune
				// page.
				if (packet.i16InvPage == User.Instance.GetCurUseRunePageIndex())
				{
					User.Instance.SetSummonerSkillByRuneEquipInfo();
				}
			}
			else if(ui != null)
			{
				// On failure the rune form maps the result code to notify text; with no form,
				// nothing is shown.
				string strText = ui.GetErrorNotify(packet.i32Result);
				UIFormManager.Instance.OpenNotify(strText, 2.5f, 0);
			}

			if (packet.i32Result == 0)
			{
				Debug.Log("GS_RUNE_SLOT_EQUIP_ACK() : result : " + packet.i32Result + " InvPage : " + packet.i16InvPage);	
			}
			else
			{
				Debug.Log("GS_RUNE_SLOT_EQUIP_ACK() : result : " + packet.i32Result + " InvPage : " + packet.i16InvPage);
			}

			//UI Update

			if (ui != null)
			{
				// This runs for success and failure alike whenever the rune form exists: it
				// reopens the equip view and shows a table notify text.
				ui.OpenInEquip();
				string strText = foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("54");
				UIFormManager.Instance.OpenNotify(strText, 2.5f, 0);
			}

			return iSerialBuffer;
		}

		/// <summary>
		/// Applies a rune composition: sets money, lowers each consumed rune's count, adds the new
		/// rune and plays the compose animation on the rune form.
		/// </summary>
		public static int GS_RUNE_COMPOSE_ACK(byte[] btBuffer, int iIndex)
		{
			int iSerialBuffer = 0;
			PROTOCOL.GAME. GS_RUNE_COMPOSE_ACK packet = (PROTOCOL.GAME.GS_RUNE_COMPOSE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iSerialBuffer, typeof(PROTOCOL.GAME.GS_RUNE_COMPOSE_ACK));

			UIRuneManager ui = UIFormManager.Instance.GetUIForm<UIRuneManager>("Summoner_RuneInfo_dlg", "UI Root (2D)", TsLoadRequest.LoadType.None);
			if (packet.i32Result == 0)
			{
				User.Instance.SetMoney(packet.i64AfterMoney, true);

				// i32RuneUnique, i32AfterRuneNum and i64StateAtb are parallel arrays indexed
				// together, so the last two must be at least as long as the first. A unique of 0
				// or less marks an unused entry.
				for (int i = 0; i < packet.i32RuneUnique.Length; ++i)
				{
					if (packet.i32RuneUnique[i] > 0)
					{
						User.Instance.RuneInventory.DecRuneInveNum(packet.i32RuneUnique[i], packet.i32AfterRuneNum[i], packet.i64StateAtb[i]);
					}
				}

				// NewRune is pooled and released at the end of this branch, after AddRuneInvenInfo
				// and the form calls have used it.
				Teldetec.COMMON.clRUNE_INFO NewRune = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clRUNE_INFO>();
				// 복제할 정보를 업데이트 하고  AddRune 하면 진행 
				NewRune.eRuneType = packet.eNewRuneType;
				NewRune.i32RuneUnique = packet.i32NewRuneUnique;
				NewRune.i64RuneNum = packet.i32AfterNewRuneNum;
				NewRune.i64StateAtb = packet.i64NewStateAtb;

				User.Instance.RuneInventory.AddRuneInvenInfo(NewRune);

				if (ui != null)
				{
					ui.OpenInCompose(NewRune);
					ui.SetRuneAnimation(Char_Define.eRuneAnimationType.COMPOSE_3);
					ui.SetActiveUI(false);
				}
				UIFormManager.Instance.CloseUIForm<UIHelpPage>("UIHelpPage");
				Core.Memory.ObjectPools.Release(NewRune);
			}
			else if (ui != null)
			{
				string strText = ui.GetErrorNotify(packet.i32Result);
				UIFormManager.Instance.OpenNotify(strText, 2.5f, 0);
			}

			// Logged for both outcomes.
			UnityEngine.Debug.Log("GS_RUNE_COMPOSE_ACK Result : " + packet.i32Result + " NewRuneUnqiue : " + packet.i32NewRuneUnique + " NewRuneNum : " + packet.i32AfterNewRuneNum);

			return iSerialBuffer;
		}
	}
}
