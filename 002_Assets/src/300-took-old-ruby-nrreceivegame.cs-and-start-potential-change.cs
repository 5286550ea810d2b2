/*
 * Decodes game-server acknowledgement packets for shop purchases, stone evolution, item awakening,
 * transcendence, random-option change, revert and lock, experience-book use, coupon use and
 * package rewards, then applies each result to the shared User singleton and any open UI forms.
 * Every handler gets a byte buffer and a start index, deserializes one typed ack at that index and
 * branches on its result code, where zero (R_OK in the stone handler) means success. On success
 * the handlers apply server-sent item and currency values, look up the affected inventory item or
 * hero, and refresh whichever forms are found. Each handler returns the byte count it consumed;
 * the purchase handler also reads a variable run of item records that follow the fixed ack.
 * Several handlers finish by re-enabling their request packet through CheckPacketManager.
 */
using UnityEngine;

namespace PROTOCOL
{
	internal partial class NrReceiveGame : BaseReceive
	{
		//-----------------------------------------------------
		// 商店 상품 구매
		//-----------------------------------------------------
		public static int GS_PURCHASE_PRICE_ACK( byte[] btBuffer, int iIndex)
		{
			// Filled as an out parameter by each DeserializePacket call: first with the size of
			// the fixed ack, then in turn with the size of each trailing item record.
			int iPacketLen = 0;
			
			// 받은 패킷 분석
		    PROTOCOL.GAME.GS_PURCHASE_PRICE_ACK ack = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketLen, typeof(PROTOCOL.GAME.GS_PURCHASE_PRICE_ACK)) as PROTOCOL.GAME.GS_PURCHASE_PRICE_ACK;
			
			// Running offset relative to iIndex, and the handler's return value. It starts just
			// past the fixed ack and grows by each trailing record's size. For example, a 200-byte
			// ack followed by three 40-byte records ends at 320.
			int iBufIndex = iPacketLen;
			
			// Anything other than zero goes to the else branch, which only shows a result notice
			// and logs.
			if( ack.i32Result == 0)
			{
				// Info for the purchased item, looked up once here; if it is null, the whole
				// reward-display choice further down is skipped.
				Teldetec.COMMON.ITEM_INFO NeedItemInfo	= foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(ack.i32ItemUnique);
				
				// Money and hearts are set to the server's after-values rather than being reduced
				// locally, and only when that currency was actually charged.
				if( ack.i64NeedMoney > 0)		User.Instance.SetMoney(ack.i64AfterMoney, true);
				if( ack.i64NeedHearts > 0)		User.Instance.SetHearts(ack.i64AfterHearts, true);

				if( ack.i16FriendShipPoint_Cur > 0) User.Instance.SetFriendshipPoint(ack.i16FriendShipPoint_Update, true);

				// A positive store index means the server sent a store record; the open indoor
				// store form is told which index was bought.
				if( ack._StoreData.i16StoreIndex > 0)
				{
					User.Instance.AddStoreData(ack._StoreData);
					
					UIIndoorStore uiIndoorStore = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");
					
					if(uiIndoorStore != null)
					{
						uiIndoorStore.ResultPurchasePrice(ack._StoreData.i16StoreIndex);
					}
				}

				// Medal and crystal records are applied only when they carry an item unique.
				if( ack._ItemData_HonorMedal.clItem.i32ItemUnique > 0)		User.Instance.SetItemAddDec(ack._ItemData_HonorMedal, true);
				if( ack._ItemData_Crystal.clItem.i32ItemUnique > 0)			User.Instance.SetItemAddDec(ack._ItemData_Crystal, true);
				
				// Counts the filled hero show-data slots, separately from the hero-info slots, to
				// size the random-hero reveal.
				int iHeroCnt = 0;
				// 캐릭터 정보
				for( int i = 0; i < 20; ++i)
				{
					// Hero info, constellation and show data are read from the same index i across
					// a fixed 20 slots. A new hero is added along with its constellation, while a
					// hero that is already owned only has its potential overwritten.
					if( ack._HeroInfo[i].Kind > 0)
					{
						Teldetec.COMMON.clHeroInfo clHeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(ack._HeroInfo[i].i64HeroID);
							
						if(clHeroInfo == null)
						{
							User.Instance.HerosInvetory.SetHero(ack._HeroInfo[i]);
							User.Instance.HerosInvetory.SetHeroConstellation(ack._HeroConstellation[i]);
						}
						else
						{
							clHeroInfo.i32Potential = ack._HeroInfo[i].i32Potential;
						}
					}
					
					if( ack._HeroGetShowData[i].i32CharKind > 0)
					{
						++iHeroCnt;
					}
				}
				
				// 영웅 뽑기 처리
				if( iHeroCnt > 0 )
				{
					// The reveal gets the count, the whole show-data array and its first entry; it
					// runs only if at least one slot was filled.
					User.Instance.ShowPackHeroRandom( iHeroCnt, ack._HeroGetShowData, ack._HeroGetShowData[0]);
				}

                // A positive after-value replaces the leader hero's potential; if there is no
                // leader it is ignored.
                if (ack.i32Potential_Add_After > 0)
                {
					Teldetec.COMMON.clHeroInfo clHeroInfo = User.Instance.GetLeaderHeroInfo();

					if (clHeroInfo != null)
					{
						clHeroInfo.i32Potential = ack.i32Potential_Add_After;
					}
                }
				
				// Ten sub-data slots; a slot is applied only when its type is positive, and the
				// short is cast straight to the sub-data enum.
				for( int i = 0; i < 10; ++i)
				{
					if( ack.m_i16UserSubDataType[i] > 0)
					{
						User.Instance.SetUserSubData( (Teldetec.COMMON.eUSERSUBDATA_TYPE)ack.m_i16UserSubDataType[i], ack.m_i64UserSubDataValue[i]);
					}
				}
				
				// 팩 안의 아이템 및 개별 상품 구매 처리
				UIItemReward_View itemRewardView = UIFormManager.Instance.OpenUIForm<UIItemReward_View>( "ItemReward_View", TsLoadRequest.LoadType.None, "UI Root (2D)");
				// Once set, this stays true for every later record in the loop, so it affects both
				// later position types and the pack effect.
				bool bIsCollectMail = false;
				// Ends up as the loop index of the last record that SetItemAddDec accepted; -1
				// means none were accepted, which rules out the pack-effect branch below.
				int iShowHeroIndex	= -1;
				// Compared with iDataCount below: when every accepted record is ranked, only the
				// pack effect is shown and the reward list is closed.
				int iShowItemCount	= 0;
				int iDataCount		= 0;
				// subPacketCnt item records follow the fixed ack back to back, and each is read at
				// iIndex + iBufIndex.
				for( int i = 0; i < ack.subPacketCnt; ++i)
				{
					Teldetec.COMMON.cl_ITEM_DATA attribute = ReceivePakcet.DeserializePacket(btBuffer, iIndex + iBufIndex, out iPacketLen, typeof(Teldetec.COMMON.cl_ITEM_DATA)) as Teldetec.COMMON.cl_ITEM_DATA;

					// Advanced before any skip check so that a skipped record still has its bytes
					// consumed and the next read stays aligned.
					iBufIndex += iPacketLen;
					
					int iItemUnique = attribute.clItem.i32ItemUnique;

					if( iItemUnique <= 0)		continue;
						
					if( iItemUnique > 0)
					{
						// Held count captured before the record is applied, so the amount gained
						// can be worked out afterwards.
						long iBeforeNum = User.Instance.GetItemNumByUnique( iItemUnique);

						// Only records that SetItemAddDec reports as applied are counted, shown or
						// announced.
						if( User.Instance.SetItemAddDec( attribute, true))
						{
							iShowHeroIndex = i;
							++iDataCount;
							
							// Mail-delivered records have their item ID zeroed. They raise the
							// collect-mail flag unless they carry the one sender and message index
							// pair excluded here.
							if( attribute.i16MailType > 0)
							{
							    if(attribute.i32SenderIndex != 4 || attribute.i32MessageIndex != 18)
								    bIsCollectMail	= true;
								
							    attribute.clItem.i64ItemID	= 0;
							}
							
							Teldetec.COMMON.ITEM_INFO copyItemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo( iItemUnique);
							if(copyItemInfo != null)
							{
								if( copyItemInfo.GetItemRankType() != Teldetec.COMMON.eITEM_RANK_TYPE.NONE)
								{
									// Any item with a rank type counts toward iShowItemCount;
									// after collect mail is flagged, ranked items also get the
									// INVALID position type.
									++iShowItemCount;
									
									if( bIsCollectMail == true)
										attribute.clItem.i16PosType = (short)Teldetec.COMMON.eITEM_POSTYPE.INVALID;
								}

								// 아이템 구매 처리
								Teldetec.COMMON.ITEM copyAddItem = new Teldetec.COMMON.ITEM();
								// The reward view receives this new ITEM, filled from the record,
								// so the amount can be adjusted below without changing the record
								// itself.
								copyAddItem.AddItem( attribute.clItem);

								Teldetec.COMMON.eITEM_POSTYPE posType = Define_Item.GetItemPosTypeByItemType( copyItemInfo.eItemType);
								
								// For items that are not equipment or costume and have a negative
								// mail type, the held count from before is subtracted. For
								// example, a record of 80 with 50 held before shows as 30 in the
								// reward list.
								if( posType != Teldetec.COMMON.eITEM_POSTYPE.INVEN_EQUIPMENT && posType != Teldetec.COMMON.eITEM_POSTYPE.INVEN_COSTUME)
								{
									if( attribute.i16MailType < 0)
									{
										copyAddItem.i64ItemNum -= iBeforeNum;
									}
								}
								
								itemRewardView.AddItemList( copyAddItem, attribute.i16MailType);

								// Receiving this particular item unique also opens a notice whose
								// name and count placeholders are filled from the item info and
								// the record.
								if( iItemUnique == 977777)
								{
									string strText = foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("371");
									strText = strText.Replace("@itemname@", copyItemInfo.strName);
									strText = strText.Replace("@itemnum@", attribute.clItem.i64ItemNum.ToString());
									
									UIFormManager.Instance.OpenNotify( strText);
								}
							}
						}
					}
				}

				// Buy info is recorded only when a sell group is set; type info is recorded for
				// every package type except GACHA.
				if( ack.PackageBuyType.i32Package_SellGroupID > 0)
				{
					User.Instance.PackageData.AddBuyInfo( ack.PackageBuyType);
				}

				if( ack.PackageType.i16PackageType != (short)Teldetec.COMMON.ePACKAGE_TYPE.GACHA)
				{
					User.Instance.PackageData.AddTypeInfo( ack.PackageType);
				}

				if( ack.i64UserDetailValue > 0)
				{
					User.Instance.SetUserDetailValue( ack.byUserDetailType, ack.i64UserDetailValue);
				}


				// If the package popup is active, it is reset and the flag is raised.
				bool bIsOpenPackagePopup = false;
				UIPackagePopup packagePopup = UIFormManager.Instance.FindUIForm<UIPackagePopup>( "Package_Popup");

				if( packagePopup != null)
				{
					if( packagePopup.gameObject.activeInHierarchy == true)
					{
						bIsOpenPackagePopup = true;
						packagePopup.ResetPackagePopupInfo();
					}
				}


				// Chooses how rewards are shown. 30-day packages list them with a follow-up
				// action, and HEIGHT and EVENT close the package popup first. Pack items with at
				// least one accepted record play the pack effect: with 3 accepted and 3 ranked,
				// only the effect plays; with 2 ranked, the list opens from the effect's close
				// callback. Hero boxes close the list, and everything else just lists.
				if( NeedItemInfo != null)
				{
					if( ack.PackageType.i16PackageType == (short)Teldetec.COMMON.ePACKAGE_TYPE.DAYS_30)
					{
						itemRewardView.ShowItemList( false, PackagePopupManager.Instance.PackagePurchaseAction_30Day);
					}
					else if( ack.PackageType.i16PackageType == (short)Teldetec.COMMON.ePACKAGE_TYPE.HEIGHT)
					{
						UIFormManager.Instance.CloseUIForm<UIPackagePopup>( "Package_Popup" );
						itemRewardView.ShowItemList( false);
					}
					else if( ack.PackageType.i16PackageType == (short)Teldetec.COMMON.ePACKAGE_TYPE.EVENT)
					{
						UIFormManager.Instance.CloseUIForm<UIPackagePopup>( "Package_Popup" );
						itemRewardView.ShowItemList( false);
					}
					else if( NeedItemInfo.IsItemAtb((long)Teldetec.COMMON.eITEM_ATB.PACK) == true && iShowHeroIndex >= 0)
					{
						if (NeedItemInfo.eItemPack_GetType == Teldetec.COMMON.COMMON_Type.eITEMPACK_GETTPYE.ONE_RANDOM_ITEM)
						{
							if (bIsOpenPackagePopup == true)
							{
								itemRewardView.ShowItemList(false);
							}
							else
							{
								itemRewardView.ShowItemList(false);
							}
						}
						else if (iShowItemCount == iDataCount)
						{
							UIFormManager.Instance.CloseUIForm<UIItemReward_View>("ItemReward_View");

							User.Instance.ShowPackItemEffect(NeedItemInfo, ack._PackItemShowDataInfo, iShowHeroIndex, bIsCollectMail, true);
						}
						else
						{
							User.Instance.ShowPackItemEffect(NeedItemInfo, ack._PackItemShowDataInfo, iShowHeroIndex, bIsCollectMail, true, new Teldetec.COMMON.COMMON_Type.OnCloseCallback(itemRewardView.ShowItemList_Callback));
						}
					}
					else if (NeedItemInfo.IsItemAtb((long)Teldetec.COMMON.eITEM_ATB.HEROBOX))
					{
						UIFormManager.Instance.CloseUIForm<UIItemReward_View>("ItemReward_View");
					}
					else
					{
						itemRewardView.ShowItemList( false );
					}
				}

				// Looked up again here so that a visible store rebuilds its product list after the
				// purchase changes.
				UIIndoorStore indoorShop = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");
				
				if( indoorShop != null && indoorShop.Visible)
				{
					indoorShop.Reset_ProcductList();
				}
			}
			else
			{
				// The failure notice is chosen from both the result code and the package type in
				// the ack.
				PackagePopupManager.Instance.ShowResultNotify((eRESULT)ack.i32Result, (Teldetec.COMMON.ePACKAGE_TYPE)ack.PackageType.i16PackageType);
				Debug.LogError("GS_PURCHASE_PRICE_ACK Result:" + (eRESULT)ack.i32Result + " SubResult:" + ack.i32SubResult); 
			}

			// The confirm and quantity-select forms are closed after both success and failure.
			UIFormManager.Instance.CloseUIForm<UIIndoorStoreConfirm>("Lobby_Indoor_Shop_Confirm");

			UIFormManager.Instance.CloseUIForm<UIIndoorStoreNumSelect>("Lobby_Indoor_Shop_NumSelect");

			// Returns the offset that includes the trailing records, not just the fixed ack
			// length, so the caller skips the whole message.
			return iBufIndex;
		}

		//-----------------------------------------------------
		// 스톤 연성 결과
		//-----------------------------------------------------
		public static int GS_STONE_EVOLUTION_ACK(byte[] btBuffer, int iIndex)
		{
			int iPacketLen = 0;
			
			// 받은 패킷 분석
			PROTOCOL.GAME.GS_STONE_EVOLUTION_ACK ack = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketLen
            ,
			                                                                           typeof(PROTOCOL.GAME.GS_STONE_EVOLUTION_ACK)) as PROTOCOL.GAME.GS_STONE_EVOLUTION_ACK;

			if( ack.i32Result == (int)eRESULT.R_OK)
			{
				// Computed before any item is applied: the new record's count minus the count
				// currently held. For example, a record of 5 with 3 held gives 2, which is passed
				// to the cut scene.
				long i64BeforeNum = ack._NewItemData.clItem.i64ItemNum - User.Instance.GetItemNum( ack._NewItemData.clItem.i32ItemUnique);
				
				// 재료 차감
				User.Instance.SetItemAddDec( ack._NeedItemData, true);
				// Both materials are applied before the new item is added.
				User.Instance.SetItemAddDec( ack._NeedGoldItemData, true);

				// 조합템 추가
				User.Instance.SetItemAddDec( ack._NewItemData, true);			

				Debug.LogError("GS_STONE_EVOLUTION_ACK :: " + (eRESULT)ack.i32Result + " , " + ack._NewItemData.clItem.i32ItemUnique + " , " + ack._NewItemData.clItem.i64ItemNum);
				
				// The stone-make cut scene is opened and started with the new item, the user ID,
				// the result code, the difference above and a zero.
				UICutScene_StoneMake uiView = UIFormManager.Instance.GetUIForm<UICutScene_StoneMake>("Lobby_Direct_StoneMake", "UI Root (2D)", TsLoadRequest.LoadType.None);
				
				if( uiView != null)
				{
					uiView.Open();
					
					uiView.StartDirectItemGet( ack._NewItemData,
					                          User.Instance.UserID,
					                          ack.i32Result,
					                          i64BeforeNum,
					                          0);
				}

				UISmithy_Stone_Evolution uiStoneView = UIFormManager.Instance.FindUIForm<UISmithy_Stone_Evolution>("Lobby_Smithy_Stone_Evolution");

				// A visible stone evolution screen is re-initialized so that it reads the updated
				// counts.
				if (uiStoneView != null && uiStoneView.Visible == true)
				{
					uiStoneView.Initialize();
				}
			}
			else
			{
				Debug.LogError(string.Format("GS_STONE_EVOLUTION_ACK Result{0}:{1}", (eRESULT)ack.i32Result, ack.i32SubResult));

				// Any failure shows the same notify text, looked up by key.
				UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("64"));
			}
			
			return iPacketLen;
		}

		//-----------------------------------------------------
		// 각성 완료
		//-----------------------------------------------------
		public static int GS_ITEM_AWAKE_ACK(byte[] btBuffer, int iIndex)
		{
			int iPacketLen = 0;
			
			// 받은 패킷 분석
			PROTOCOL.GAME.GS_ITEM_AWAKE_ACK ack = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketLen 
                ,	typeof(PROTOCOL.GAME.GS_ITEM_AWAKE_ACK)) as PROTOCOL.GAME.GS_ITEM_AWAKE_ACK;

			if( ack.i32Result == 0)
			{
				// The awakening form is closed before the result is applied or the cut scene
				// starts.
				UIFormManager.Instance.CloseUIForm<UISmithy_Item_Awake>("Smithy_Item_Awake");

				User.Instance.SetItemAddDec(ack._ItemData_Need, true);
				User.Instance.SetItemAddDec(ack._ItemData_NeedGold, true);

				// The stamp cost is applied only when a stamp record is present.
				if( ack._ItemData_NeedStamp.clItem.i32ItemUnique > 0)
				{
					User.Instance.SetItemAddDec(ack._ItemData_NeedStamp, true);
				}

 				Teldetec.COMMON.ITEM resultItem = null;

				// A hero ID of zero means the item sits in the inventory at the given position
				// type and slot; otherwise it is that hero's equipped item at the slot.
				if( ack.i64HeroID == 0)
				{
					resultItem = User.Instance.ItemInventory.GetItemByPosTypeItemPos(ack.i16PosType, ack.i16ItemPos);
				}
				else
				{
					resultItem = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(ack.i64HeroID, ack.i16ItemPos);
				}

				if (resultItem != null)
				{
					// The awake level is written for every outcome, before the outcome is checked.
					resultItem.byAwakeLevel = ack.byAwakeLevel;

					bool bIsSuccess = ack.bySuccess == (byte)Teldetec.COMMON.COMMON_Type.eBOOL_TYPE.FALSE_ ? true : false;

					// 성공이면 아이템 바뀐 것 갱신
					switch((Teldetec.COMMON.COMMON_Type.eBOOL_TYPE)ack.bySuccess)
					{
						// Only these two outcome values replace the item's contents with the
						// packet item and update the hero's fight power; other values leave just
						// the awake level changed.
						case Teldetec.COMMON.COMMON_Type.eBOOL_TYPE.FALSE_ :
						case Teldetec.COMMON.COMMON_Type.eBOOL_TYPE.GREAT_SUCCESS_ :
							if (resultItem != null) resultItem.AddItem(ack._Item);
							if (ack.i64HeroID > 0 && ack.i32FightPower > 0)
							{
								User.Instance.HerosInvetory.SetFightPower(ack.i64HeroID, ack.i32FightPower);
							}
							break;
					}

    				// Looked up from the item's unique after the possible replacement, so the cut
    				// scene uses the current item type.
    				Teldetec.COMMON.ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(resultItem.i32ItemUnique);

					if (itemInfo != null)
					{
						UISmithy_Item_Select2 uiView = UIFormManager.Instance.GetUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select", "UI Root (2D)", TsLoadRequest.LoadType.None);

						if (uiView != null)
						{
							uiView.StartCutScene(resultItem
							                     , (short)itemInfo.eItemType
							                     , ack.i64HeroID
							                     , bIsSuccess
							                     , Teldetec.COMMON.COMMON_Type.eSmithyItemType.AWAKE
												 , ack.bySuccess);
							// The stamp flag passed to the form is true only for a byStamp of
							// exactly 1.
							bool bIsStamp = ack.byStamp == 1 ? true : false;
							uiView.SetItemAwakeInfo(bIsStamp);
						}
					}
				}

				// The success-path log runs only inside the Unity editor.
				if( TsPlatform.IsEditor == true)
				{
					Debug.LogError("GS_ITEM_AWAKE_ACK Result:" + (eRESULT)ack.i32Result + " SubResult:" + ack.i32SubResult + 
					               " Success:" + ack.bySuccess + " AwakeLevel:" + ack.byAwakeLevel);
				}
			}
			else
			{
				Debug.LogError("GS_ITEM_AWAKE_ACK Result:" + (eRESULT)ack.i32Result + " SubResult:" + ack.i32SubResult +
					" Success:" + ack.bySuccess);

				UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("64"));
			}

			return iPacketLen;
		}

		//-----------------------------------------------------
		// 초월
		//-----------------------------------------------------
		public static int GS_ITEM_TRANSCENDENCE_ACK(byte[] btBuffer, int iIndex)
		{
			int iPacketLen = 0;
			
			// 받은 패킷 분석
			PROTOCOL.GAME.GS_ITEM_TRANSCENDENCE_ACK ack = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketLen 
                ,	typeof(PROTOCOL.GAME.GS_ITEM_TRANSCENDENCE_ACK)) as PROTOCOL.GAME.GS_ITEM_TRANSCENDENCE_ACK;
			
			if( ack.i32Result == 0)
			{
				UIFormManager.Instance.CloseUIForm<UISmithy_Item_Transcend>("Smithy_Item_Transcend");

				// Two material slots; an empty slot, with a unique of zero or below, is skipped.
				for (int i = 0; i < 2; ++i)
				{
					if (ack._ItemData_Need[i].clItem.i32ItemUnique <= 0)
						continue;

					User.Instance.SetItemAddDec(ack._ItemData_Need[i], true);
				}

				User.Instance.SetItemAddDec(ack._ItemData_NeedGold, true);

 				Teldetec.COMMON.ITEM resultItem = null;

				if( ack.i64HeroID == 0)
				{
					resultItem = User.Instance.ItemInventory.GetItemByPosTypeItemPos(ack.i16PosType, ack.i16ItemPos);
				}
				else
				{
					resultItem = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(ack.i64HeroID, ack.i16ItemPos);
				}

				if (resultItem != null)
				{
					// A packet item with a unique replaces the whole item and may also set one
					// sub-data value; without a unique, only the transcendence step is copied.
					if (ack._Item_New.i32ItemUnique > 0)
					{
						resultItem.AddItem(ack._Item_New);

						if (ack.byItemSubDataType >= 0)
						{
							resultItem.SetSubDataValue((Teldetec.COMMON.eITEMSUBDATA_TYPE)ack.byItemSubDataType, ack.i64ItemSubDataValue);
						}
					}
					else
					{
						resultItem.byTranscendenceStep = ack._Item_New.byTranscendenceStep;
					}

					Teldetec.COMMON.ITEM_INFO itemInfo	= foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(resultItem.i32ItemUnique);

					if (itemInfo != null)
					{
						UISmithy_Item_Select2 uiView = UIFormManager.Instance.GetUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select", "UI Root (2D)", TsLoadRequest.LoadType.None);

						if (uiView != null)
						{
							uiView.StartCutScene(resultItem
							                      , (short)itemInfo.eItemType
							                      , ack.i64HeroID
							                      , true,
							Teldetec.COMMON.COMMON_Type.eSmithyItemType.UPGRADE);
						}
					}
				}

				// Fight power is updated even when the item could not be found locally.
				if (ack.i64HeroID > 0 && ack.i32FightPower > 0)
				{
					User.Instance.HerosInvetory.SetFightPower(ack.i64HeroID, ack.i32FightPower);
				}

				// When the hero is the leader, the leader's item change is handled for that slot.
				if(User.Instance.IsLeader(ack.i64HeroID) == true)
				{
					_LeaderItemChange(ack.i64HeroID,ack.i16ItemPos);
				}
			}
			else
			{
				UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("64"));
			}

			// Logged on both success and failure.
			Debug.LogError("GS_ITEM_TRANSCENDENCE_ACK :: " + (eRESULT)ack.i32Result + " SubResult:" + ack.i32SubResult);
			
			return iPacketLen;
		}

		//-----------------------------------------------------
		// 랜덤 옵션 변경
		//-----------------------------------------------------
		public static int GS_ITEM_RANDOM_OPTION_CHANGE_ACK(byte[] btBuffer, int iIndex)
		{
			int iPacketLen = 0;
			
			// 받은 패킷 분석
			PROTOCOL.GAME.GS_ITEM_RANDOM_OPTION_CHANGE_ACK ack = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketLen 
			                                                                                 , typeof(PROTOCOL.GAME.GS_ITEM_RANDOM_OPTION_CHANGE_ACK)) as PROTOCOL.GAME.GS_ITEM_RANDOM_OPTION_CHANGE_ACK;
			
			if( ack.i32Result == 0)
			{
				UIFormManager.Instance.CloseUIForm<UISmithy_Item_Option>("Smithy_Item_Option");

				// Applies the item record sent with the ack before the option slots are rewritten.
				User.Instance.SetItemAddDec(ack._ItemData, true);

				Teldetec.COMMON.ITEM resultItem = null;
                
				if( ack.i64HeroID == 0)
				{
					resultItem = User.Instance.ItemInventory.GetItemByPosTypeItemPos(ack.i16PosType, ack.i16ItemPos);
				}
				else
				{
					resultItem = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(ack.i64HeroID, ack.i16ItemPos);
				}

				if (resultItem != null)
				{
					// Each of the three option slots is filled from the packet through Add, and
					// the item's option status is then recomputed.
					for (int i = 0; i < 3; i++)
					{
						resultItem._ItemOption[i].Add(ack._ItemOption[i]);
					}

					 foundation.NrTSingleton<ItemManager>.Instance._ItemOptionStatus(resultItem);
				}

				if (ack.i64HeroID > 0 && ack.i32FightPower > 0)
				{
					User.Instance.HerosInvetory.SetFightPower(ack.i64HeroID, ack.i32FightPower);
				}

				// With no local item there is no item info, so the cut scene is skipped.
				Teldetec.COMMON.ITEM_INFO copyItemInfo = resultItem != null ? foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(resultItem.i32ItemUnique) : null;
				
				if(copyItemInfo != null)
				{
					UISmithy_Item_Select2 uiView = UIFormManager.Instance.GetUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select", "UI Root (2D)", TsLoadRequest.LoadType.None);
					
					if (uiView != null)
					{
						uiView.StartCutScene( resultItem , (short)copyItemInfo.eItemType, ack.i64HeroID, true, Teldetec.COMMON.COMMON_Type.eSmithyItemType.OPTION);
						// Option details are passed after the cut scene starts, using the change
						// data and the new options.
						uiView.SetItemOptionInfo( ack.m_ItemRandomOptionChange, ack._ItemOption);
					}
				}
			}
			else
			{
				Debug.LogError("GS_ITEM_RANDOM_OPTION_CHANGE_ACK :: " + (eRESULT)ack.i32Result + " SubResult:" + ack.i32SubResult); 

				UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("64"));
			}
			
			return iPacketLen;
		}

		public static int GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_ACK(byte[] btBuffer, int iIndex)
		{
			int iPacketLen = 0;
			
			// 받은 패킷 분석
			PROTOCOL.GAME.GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_ACK ack = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out  iPacketLen , 
				                                                                            typeof(PROTOCOL.GAME.GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_ACK)) as PROTOCOL.GAME.GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_ACK;
			
			if( ack.i32Result == 0)
			{
				Teldetec.COMMON.ITEM resultItem = null;
                
				if( ack.i64HeroID == 0)
				{
					resultItem = User.Instance.ItemInventory.GetItemByPosTypeItemPos(ack.i16PosType, ack.i16ItemPos);
				}
				else
				{
					resultItem = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(ack.i64HeroID, ack.i16ItemPos);
				}

				// Options are rewritten from the packet only when byRevert is positive; otherwise
				// the item keeps its current options.
				if (ack.byRevert > 0)
				{
					if (resultItem != null)
					{
						for (int i = 0; i < 3; i++)
						{
							resultItem._ItemOption[i].Add(ack._ItemOption[i]);
						}

						foundation.NrTSingleton<ItemManager>.Instance._ItemOptionStatus(resultItem);
					}
				}

				if (ack.i64HeroID > 0 && ack.i32FightPower > 0)
				{
					User.Instance.HerosInvetory.SetFightPower(ack.i64HeroID, ack.i32FightPower);
				}

					// The option form is refreshed for both revert values: first the hero or item
					// selection, then the option buttons from the packet item.
					UISmithy_Item_Option uiView = UIFormManager.Instance.GetUIForm<UISmithy_Item_Option>("Smithy_Item_Option", "UI Root (2D)", TsLoadRequest.LoadType.None);

					if (uiView != null)
					{
						if (ack.i64HeroID > 0)
						{
							uiView.OnClick_Hero(ack.i64HeroID, ack._ItemData.clItem);
						}
						else
						{
							uiView.SetSelectItem(ack._ItemData.clItem);
						}
						
						uiView.InitOptionButton(ack._ItemData.clItem);
					}
			}
			else
			{
				Debug.LogError("GS_ITEM_RANDOM_OPTION_CHANGE_REVERT_ACK :: " + (eRESULT)ack.i32Result + " SubResult:" + ack.i32SubResult); 
			}
			
			return iPacketLen;
		}

		public static int GS_ITEM_RANDOM_OPTION_LOCK_ACK(byte[] btBuffer, int iIndex)
		{
			int iPacketLen = 0;
			
			// 받은 패킷 분석
			PROTOCOL.GAME.GS_ITEM_RANDOM_OPTION_LOCK_ACK ack = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out  iPacketLen , 
				                                                                            typeof(PROTOCOL.GAME.GS_ITEM_RANDOM_OPTION_LOCK_ACK)) as PROTOCOL.GAME.GS_ITEM_RANDOM_OPTION_LOCK_ACK;
			
			if( ack.i32Result == 0)
			{
				Teldetec.COMMON.ITEM resultItem = null;

				// The state attribute is set through the inventory path when the hero ID is zero
				// and through the hero-equipment path otherwise; the item is then read back for
				// the UI.
				if (ack.i64HeroID == 0)
				{
					User.Instance.ItemInventory.SetStateAtb
                        ((Teldetec.COMMON.eITEM_POSTYPE)ack.i16PosType, ack.i16ItemPos, ack.i64ItemID, ack.i64StateAtb);

					resultItem = User.Instance.ItemInventory.GetItemByPosTypeItemPos(ack.i16PosType, ack.i16ItemPos);
                    
                    Debug.LogError("heroID == 0 :: ack.i64StateAtb = " + ack.i64StateAtb);
				}
				else
				{
					User.Instance.ItemInventory.SetEquipItemStateAtb(ack.i64HeroID, ack.i16ItemPos, ack.i64StateAtb);

					resultItem = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(ack.i64HeroID, ack.i16ItemPos);
                    
                    Debug.LogError("heroID != 0 :: ack.i64StateAtb = " + ack.i64StateAtb);
				}

				// The new state is pushed to the inventory form, the item detail popup, hero
				// management and the option form, each only if found.
				UIInventoryBox uiInvAll = UIFormManager.Instance.FindUIForm<UIInventoryBox>( "Lobby_Inventory_Full");
				
				if( uiInvAll != null)
				{
					uiInvAll.RefreshItemInfo( ack.i64ItemID, ack.i64StateAtb);
				}

				UIItemDetailViewManager itemDetailView = UIFormManager.Instance.FindUIForm<UIItemDetailViewManager>( "Popup_ItemDetailView");
				
				if( itemDetailView != null)
				{
					if (resultItem != null)
					{
						itemDetailView.CheckItemLock(ack.i64HeroID, resultItem);
					}
				}
				
				foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.RefreshItemInfo( ack.i64ItemID, ack.i64StateAtb);

				UISmithy_Item_Option uiView = UIFormManager.Instance.FindUIForm<UISmithy_Item_Option>("Smithy_Item_Option");

				if (uiView != null && uiView.Visible)
				{
					// resultItem can be null here if the lookup above found nothing.
					uiView.InitOptionButton(resultItem);
				}

			}
			else
			{
				Debug.LogError(string.Format("GS_ITEM_RANDOM_OPTION_LOCK_ACK Result:{0}::{1}", (eRESULT)ack.i32Result, ack.i32SubResult)); 
			}
			
			return iPacketLen;
		}

		//-----------------------------------------------------
		// 경험치북 사용 결과
		//-----------------------------------------------------
		public static int GS_ITEM_USE_EXP_BOOK_ACK(byte[] btBuffer, int iIndex)
		{
			int iPacketLen = 0;
			
			// 받은 패킷 분석
			PROTOCOL.GAME.GS_ITEM_USE_EXP_BOOK_ACK ack = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketLen 
				                                                                     ,typeof(PROTOCOL.GAME.GS_ITEM_USE_EXP_BOOK_ACK)) as PROTOCOL.GAME.GS_ITEM_USE_EXP_BOOK_ACK;
			
			if( ack.i32Result == 0)
			{
				// 재료 차감
				User.Instance.SetItemAddDec( ack._ItemData, true);

				// If the hero is not found, the result reports no level-up.
				bool isLevelUp = false;
				short curLevel = 1;

				Teldetec.COMMON.clHeroInfo copyHeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(ack.i64HeroID);
				
				if( copyHeroInfo != null)
				{
					curLevel = copyHeroInfo.i16Level;

					// Compared before the level is overwritten; for example, level 10 becoming 12
					// counts as a level-up.
					if (curLevel < ack.i16Level_After)
						isLevelUp = true;

					copyHeroInfo.i16Level	= ack.i16Level_After;
					copyHeroInfo.Exp			= ack.i64Exp_After;
					// A non-positive fight power leaves the stored value unchanged.
					if (ack.i32FightPower > 0)
					{
						copyHeroInfo.i32FightPower = ack.i32FightPower;
					}
				}

				UIHeroManagement_ExpBook uiView = UIFormManager.Instance.FindUIForm<UIHeroManagement_ExpBook>("HeroManagement_EXPBook");

				if (uiView != null && uiView.Visible)
				{
                    uiView.SetEXPBookUseResult(isLevelUp);
				}
			}
			else
			{
				Debug.LogError("GS_ITEM_USE_EXP_BOOK_ACK :: " + (eRESULT)ack.i32Result + " SubResult:" + ack.i32SubResult); 
			}

			// The exp-book request is re-enabled after both success and failure.
			foundation.NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable( PROTOCOL.GAME.ID.ePACKET_ID.GS_ITEM_USE_EXP_BOOK_REQ ,true);

			return iPacketLen;
		}

		//-----------------------------------------------------
		// 쿠폰 사용 결과
		//-----------------------------------------------------
		public static int GS_COUPON_USE_ACK(byte[] btBuffer, int iIndex)
		{
			int iPacketLen = 0;

			// 받은 패킷 분석
			PROTOCOL.GAME.GS_COUPON_USE_ACK ack = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketLen
				, typeof(PROTOCOL.GAME.GS_COUPON_USE_ACK)) as PROTOCOL.GAME.GS_COUPON_USE_ACK;

			// All result handling, success or failure, is left to the coupon form; if it is not
			// found, only the re-enable below takes effect.
			UICouponBox uiView = UIFormManager.Instance.FindUIForm<UICouponBox>("CouponBox");

			if (uiView != null)
			{
				uiView.Process_CouponUse(ack);
			}

			foundation.NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_COUPON_USE_REQ, true);

			return iPacketLen;
		}

		//-----------------------------------------------------
		// 패키지 뽑기 보상 획듯
		//-----------------------------------------------------
		public static int GS_PACKAGE_REWARD_GET_ACK(byte[] btBuffer, int iIndex)
		{
			int iPacketLen = 0;

			// 받은 패킷 분석
			PROTOCOL.GAME.GS_PACKAGE_REWARD_GET_ACK ack = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iPacketLen
				, typeof(PROTOCOL.GAME.GS_PACKAGE_REWARD_GET_ACK)) as PROTOCOL.GAME.GS_PACKAGE_REWARD_GET_ACK;

			if (ack.i32Result == 0)
			{
				// Package type info is updated and the reward item applied before the popup
				// manager receives the ack.
				User.Instance.PackageData.AddTypeInfo( ack.PackageTypeInfo );

				User.Instance.SetItemAddDec( ack.RewardItem ,true );

				PackagePopupManager.Instance.Receive_PackageReward( ack );
			}
			else
			{
				// The failure notice uses the result code and the package type from the ack.
				PackagePopupManager.Instance.ShowResultNotify( (eRESULT)ack.i32Result , (Teldetec.COMMON.ePACKAGE_TYPE )ack.PackageTypeInfo.i16PackageType );
			}


			// The reward request is re-enabled after both success and failure.
			foundation.NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(PROTOCOL.GAME.ID.ePACKET_ID.GS_PACKAGE_REWARD_GET_REQ, true);

			return iPacketLen;
		}

	}
}
