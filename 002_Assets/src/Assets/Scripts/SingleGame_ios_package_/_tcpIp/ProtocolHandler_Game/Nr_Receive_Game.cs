/*
 * Handles game-server acknowledgement packets on the client. Each static handler deserializes a
 * fixed packet struct from the receive buffer at the given index and returns the byte length the
 * deserializer reports, so the caller can advance past it. On a zero or R_OK result, a handler
 * writes the server's values into the User singleton (money, hearts, items, action power,
 * sub-data) and then opens or refreshes UI forms looked up by name through UIFormManager. Item
 * arrays in the packets have fixed slot counts, and a slot whose item unique is zero or less is
 * treated as empty. Failed results are mostly logged; a few handlers show a notification, a fail
 * popup or an error label instead.
 */
using UnityEngine;
using System;
using foundation;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.COMMON;
using InHouse.Framework;

namespace PROTOCOL
{   
	internal partial class NrReceiveGame : BaseReceive
	{
		/// <summary>
		/// Applies the result of opening a pack item. It adds up to 20 result items, and plays the
		/// random-box cut scene only when exactly one slot was accepted. It then syncs money,
		/// hearts, action power and the medal item.
		/// </summary>
		public static int GS_USEPACKITEM_ACK(byte[] btBuffer, int iIndex)
		{
			int responseLength = 0;
			// responseLength is filled by the deserializer and is returned unchanged on both
			// success and failure.
			GAME.GS_USEPACKITEM_ACK recvData = (GAME.GS_USEPACKITEM_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out responseLength, typeof(GAME.GS_USEPACKITEM_ACK));
			
			int iAddItemCount = 0;
			// iLastItemSlot is only read when iAddItemCount ends at 1, where it is that single
			// accepted slot. For example, if slots 3 and 7 are both accepted, the count is 2 and
			// no cut scene is shown.
			int iLastItemSlot = 0;
			
			if(recvData.i32Result == 0)
			{
				for(int i = 0; i < 20; i++)
				{
					if(recvData.ItemData[i].clItem.i32ItemUnique <= 0) continue;
																
					// A slot is counted only when SetItemAddDec reports it as applied, so a slot
					// the user state rejects neither counts toward the single-item case nor
					// becomes the cut-scene item.
					if(User.Instance.SetItemAddDec(recvData.ItemData[i], true) == true)
					{
						iAddItemCount++;
						iLastItemSlot = i;
					}
				}
				
				if(iAddItemCount == 1)
				{
					UICutScene_ItemRandomBox itemRandomBox = UIFormManager.Instance.OpenUIForm<UICutScene_ItemRandomBox>( "Lobby_Direct_ItemRandomBox", TsLoadRequest.LoadType.None, "UI Root (2D)" );
					PACK_ITEM_SHOW_DATA_INFO openReward = new PACK_ITEM_SHOW_DATA_INFO();
					// The count shown comes from the packet-level i64ItemNum, while the unique,
					// rank and grade come from the accepted slot's item.
					openReward.Add(recvData.ItemData[iLastItemSlot].clItem.i32ItemUnique, recvData.i64ItemNum, recvData.ItemData[iLastItemSlot].clItem.byItemRank, recvData.ItemData[iLastItemSlot].clItem.byItemGrade);
					itemRandomBox.StartDirectRandomBox( openReward, false, true, null );
					openReward = null;
				}
				
				
				// Money is overwritten with the server's after-value, but only when the pack cost
				// or granted money; otherwise the local value is left as it is.
				if(recvData.i64NeedMoney > 0 || recvData.i64AddMoney > 0)
				{
					User.Instance.SetMoney( recvData.i64AfterMoney, true );
				}
                
				// Hearts follow the same rule as money: the after-value is taken only when hearts
				// were spent or added.
				if(recvData.i64NeedHearts > 0 || recvData.i64AddHearts > 0)
				{
					User.Instance.SetHearts(recvData.i64AfterHearts, true);
				}
				
				
				// There are five action-power entries, and an update time of zero or less marks an
				// entry the server did not fill.
				for(int i = 0; i < 5; i++)
				{
					if(recvData._ActionPower[i].i64UpdateTime <= 0) continue;
					User.Instance.SetActionPower(recvData._ActionPower[i]);
				}
					
				//  훈장 사용이 있을 경우 처리
				if(recvData._ItemData_HonorMedal.clItem.i32ItemUnique > 0)
				{
					// The medal item is carried outside the 20 item slots, so it is applied here
					// and does not affect iAddItemCount.
					User.Instance.SetItemAddDec( recvData._ItemData_HonorMedal, true );
				}
			}
					
			if(recvData.i32Result == 0)
			{
				Debug.Log("GS_USEPACKITEM_ACK Result:" + recvData.i32Result + " AddItemCount:" + iAddItemCount + " ItemUnique:" + recvData.i64ItemUnique + " ItemNum:" + recvData.i64ItemNum);
			}
			else
			{
				Debug.Log("GS_USEPACKITEM_ACK Result:" + recvData.i32Result + " AddItemCount:" + iAddItemCount + " ItemUnique:" + recvData.i64ItemUnique + " ItemNum:" + recvData.i64ItemNum );
			}
			
			return responseLength;
		}
		
		/// <summary>
		/// On success, money is set to the server's after-value before BattleRoomOut receives the
		/// gained amount. On failure the handler only logs and does not leave the room.
		/// </summary>
		public static int GS_DEFENSE_BATTLE_FINISH_ACK(byte[] btBuffer, int iIndex)
		{
			int responseLength = 0;
			GAME.GS_DEFENSE_BATTLE_FINISH_ACK recvData = (GAME.GS_DEFENSE_BATTLE_FINISH_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out responseLength, typeof(GAME.GS_DEFENSE_BATTLE_FINISH_ACK));
           
			if(recvData.i32Result == 0)
			{
				User.Instance.SetMoney( recvData.i64AfterMoney, true );
				Battle.Instance.BattleRoomOut(recvData.i64AddMoney);
				Debug.Log("GS_DEFENSE_BATTLE_FINISH_ACK Result :" + recvData.i32Result + " AddMoney:" + recvData.i64AddMoney + " AfterMoney:" + recvData.i64AfterMoney);
			}
			else
			{
				Debug.Log("GS_DEFENSE_BATTLE_FINISH_ACK Result :" + recvData.i32Result + " AddMoney:" + recvData.i64AddMoney + " AfterMoney:" + recvData.i64AfterMoney);
			}
			
			return responseLength;
		}
		
		/// <summary>
		/// On success, local money is replaced with the server's after-value; i64UpdateMoney is
		/// only written to the log.
		/// </summary>
		public static int GS_UPDATE_MONEY_ACK(byte[] btBuffer, int iIndex)
		{
			int responseLength = 0;
			GAME.GS_UPDATE_MONEY_ACK recvData = (GAME.GS_UPDATE_MONEY_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out responseLength, typeof(GAME.GS_UPDATE_MONEY_ACK));
            
			if(recvData.i32Result == 0)
			{
				User.Instance.SetMoney( recvData.i64AfterMoney, true );
				Debug.Log ("GS_UPDATE_MONEY_ACK Result :" + recvData.i32Result + " UpdateMoney:" + recvData.i64UpdateMoney + " AfterMoney:" + recvData.i64AfterMoney);
			}
			else
			{
				Debug.Log ("GS_UPDATE_MONEY_ACK Result :" + recvData.i32Result + " UpdateMoney:" + recvData.i64UpdateMoney + " AfterMoney:" + recvData.i64AfterMoney);
			}
			
			return responseLength;
		}
		
		// 무한 반복 보상 받기
		public static int GS_BATTLE_REPEAT_REWARD_ACK(byte[] btBuffer, int iIndex)
		{
			// On success, stores up to 10 repeat-group reward states and opens the reward view. It
			// adds each of up to 20 reward items and fills the view with them, then refreshes any
			// open scenario-entry and stage-select forms. On failure it only logs once per
			// non-empty repeat-group entry.
			int responseLength = 0;
            GAME.GS_BATTLE_REPEAT_REWARD_ACK recvData = (GAME.GS_BATTLE_REPEAT_REWARD_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out responseLength, typeof(GAME.GS_BATTLE_REPEAT_REWARD_ACK));
           
			if(recvData.i32Result == 0)
			{
				for(int i = 0; i < 10; i++)
				{
					// A repeat group index of zero or less marks an unused entry in the 10-entry
					// array.
					if(recvData._BattleRepeatRewardInfo[i].i16RepeatGroupIndex <= 0) continue;
                    
					User.Instance.SetBattleRepeatReward(recvData._BattleRepeatRewardInfo[i]);
				}
				
				UIItemReward_View uiItemReward = UIFormManager.Instance.OpenUIForm<UIItemReward_View>( "ItemReward_View", TsLoadRequest.LoadType.None , "UI Root (2D)");
				
				ITEM_INFO pkItemInfo = null;
                for (int i = 0; i < 20; ++i)
				{
					if(recvData._RewardItem[i].clItem.i32ItemUnique > 0)
					{
						int iItemUnique = recvData._RewardItem[i].clItem.i32ItemUnique;
                        
						// The owned count is read before the item is added, so the view can show
						// the gain rather than the new total.
						long lOldNum = User.Instance.GetItemNumByUnique(iItemUnique);
						
						// Here the reward is added without checking SetItemAddDec's result, and it
						// is listed whenever its item table entry exists.
						User.Instance.SetItemAddDec(recvData._RewardItem[i], true);
                        
						pkItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(iItemUnique);
						if(pkItemInfo != null)
						{
							ITEM kTempItem = new ITEM();
							kTempItem.AddItem(recvData._RewardItem[i].clItem);
							// Costume and equipment items show the packet count as it is. Other
							// types show the packet count minus the previously owned count; for
							// example, a packet count of 8 with 5 owned before shows 3.
							eITEM_POSTYPE ePostype = Define_Item.GetItemPosTypeByItemType(pkItemInfo.eItemType);
							if (ePostype != eITEM_POSTYPE.INVEN_COSTUME && ePostype != eITEM_POSTYPE.INVEN_EQUIPMENT)
							{
								kTempItem.i64ItemNum -= lOldNum;
							}
							uiItemReward.AddItemList(kTempItem);
						}
						else
						{
							// A reward with no item table entry closes the reward view instead of
							// being listed.
							UIFormManager.Instance.CloseUIForm<UIItemReward_View>("ItemReward_View");
						}
						
					}
				}
				
				if(uiItemReward != null)
				{
					/// 보상품 Grid 새로고침
					uiItemReward.ShowItemList(false);
                    
					/// 타이틀 텍스트 값 변경
					string strSystem = NrTSingleton<TableText>.Instance.GetTextByInterface("2545");
					// The title text comes from a table entry whose @num@ placeholder is replaced
					// with the packet's i32Count.
					string strText = MelreLix.StringBuilder.Replace(strSystem, "@num@", recvData.i32Count.ToString());
					uiItemReward.SetTitle(strText);
				}
				
				// Each of the three follow-up forms is refreshed only if it is currently loaded,
				// and the stage-select reward form also needs its GameObject to be active.
				UIEnterBattle_Scenario enterUIScenario = UIFormManager.Instance.FindUIForm<UIEnterBattle_Scenario>( "Battle_Enter_Select2" );
				if(enterUIScenario != null)
				{
					enterUIScenario._setRepeatRewardInfo(); // 보상 정보 갱신 
					//무한 반복 모드 일 경우 입장권 count 갱신
					enterUIScenario._setFreePassCount();
				}
				
				/// 보상에서 해당 담에 보상 갱신
				UILobbyStageSelectReward uiStageSelectReward = UIFormManager.Instance.FindUIForm<UILobbyStageSelectReward>( "Lobby_StageSelect_Reward" );
                if ((uiStageSelectReward != null) && uiStageSelectReward.gameObject.activeSelf )
                {
                    uiStageSelectReward.SetRewardInfo();
                }
                
                UIBattleStageSelect uiBattleStageSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
                if (uiBattleStageSelect != null)
                {
                    uiBattleStageSelect.CheckAllGetBattleRepeatReward();
                }
			}
			else
			{
				for(int i = 0; i < 10; i++)
				{
					if(recvData._BattleRepeatRewardInfo[i].i16RepeatGroupIndex <= 0) continue;
					
					Debug.Log("GS_BATTLE_REPEAT_REWARD_ACK Result " + (eRESULT)recvData.i32Result + " SubResult : " + recvData.i32SubResult +  
						" RepeatGroupIndex :" + recvData._BattleRepeatRewardInfo[i].i16RepeatGroupIndex + " RepeatCount :" + recvData._BattleRepeatRewardInfo[i].i16RepeatCount + " RepeatStep :" + recvData._BattleRepeatRewardInfo[i].byRepeatStep);
				}
			}
			
			return responseLength;
		}
        
		// 시나리오 던전 보상 받기
		public static int GS_SCENARIO_RANK_REWARD_ACK(byte[] btBuffer, int iIndex)
		{
			// Claims a scenario rank reward. It stores the rank-reward state, adds each accepted
			// reward item and lists it in the reward view, and triggers auto-equip. It then picks
			// the presentation: the random-pack popup or the plain item list.
			int responseLength = 0;
			GAME.GS_SCENARIO_RANK_REWARD_ACK recvData = (GAME.GS_SCENARIO_RANK_REWARD_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out responseLength, typeof(GAME.GS_SCENARIO_RANK_REWARD_ACK));
           
			if(recvData.i32Result == 0)
			{
				User.Instance.SetScenarioRankReward(recvData._ScenarioRankRewardInfo);
				
				UIItemReward_View uiItemReward = UIFormManager.Instance.OpenUIForm<UIItemReward_View>( "ItemReward_View", TsLoadRequest.LoadType.None , "UI Root (2D)");
				
                bool bReceiveRewardItem = false;
                // rewardItem keeps the packet's slot positions and is set only for accepted slots.
                // iCurItemSlot ends at the last accepted slot, or stays -1 if none was accepted.
                ITEM[] rewardItem = new ITEM[20];
                int iCurItemSlot = -1;
				ITEM_INFO pkItemInfo = null;
                for (int i = 0; i < 20; ++i)
				{
					int iItemUnique = recvData._RewardItem[i].clItem.i32ItemUnique;
					if(iItemUnique <= 0) continue;
					
					long lOldNum = User.Instance.GetItemNumByUnique(iItemUnique);
					
					if(User.Instance.SetItemAddDec(recvData._RewardItem[i], true) == true)
					{
                        iCurItemSlot = i;
                        rewardItem[i] = recvData._RewardItem[i].clItem;
					
					    // If any accepted reward is routed to mail, the flag is raised; it is
					    // later passed to ShowPackItemRandom, and each listed item also carries
					    // its own mail type.
					    if(recvData._RewardItem[i].i16MailType > 0) // 우편함으로 보낼 경우
                        {
                            bReceiveRewardItem = true;
                            
                        }
					    pkItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(iItemUnique);
					    if(pkItemInfo != null)
					    {
					    	ITEM kTempItem = new ITEM();
					    	kTempItem.AddItem(recvData._RewardItem[i].clItem);
					    	eITEM_POSTYPE ePostype = Define_Item.GetItemPosTypeByItemType(pkItemInfo.eItemType);
					    	// Uses the same gain calculation as the repeat-reward handler:
					    	// stackable types subtract the count owned before the add, while
					    	// costume and equipment do not.
					    	if (ePostype != eITEM_POSTYPE.INVEN_COSTUME && ePostype != eITEM_POSTYPE.INVEN_EQUIPMENT)
					    	{
					    		kTempItem.i64ItemNum -= lOldNum;
					    	}
					    	uiItemReward.AddItemList(kTempItem, recvData._RewardItem[i].i16MailType);
					    }
					}
					
				}
                
				// Auto-equip starts only after every reward slot has been added to the user's
				// inventory.
				User.Instance.StartAutoEquipHero();
				
				// 산산의 별 UI 갱신
				UIBattleStageSelect uiBattleStageSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>( "Lobby_Bat_StageSelect" );
				if(uiBattleStageSelect != null)
				{
					uiBattleStageSelect.SetEpisodeRankRewardInfo(recvData._ScenarioRankRewardInfo.i16RankGroupIndex);
				}
				
				// The reward table row is looked up by the packet's rank group and rank point, not
				// by the items received.
				NrTableScenario_Rank_Reward_Info stScenario_Rank_Reward_Info = NrTSingleton<TableScenario_Rank_Reward_Info>.Instance.
					GetScenario_Rank_Reward_Info(recvData._ScenarioRankRewardInfo.i16RankGroupIndex, recvData._ScenarioRankRewardInfo.i32RankPoint);
				
				if(stScenario_Rank_Reward_Info != null)
				{
					ITEM_INFO pkRewardItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(stScenario_Rank_Reward_Info.i32Reward_Item_Unique);
					if(pkRewardItemInfo != null)
					{
						// The random-pack popup is used only when the table's reward item has
						// attribute flag 512, at least one slot was accepted, and the view holds
						// exactly one item; in that case the list and recommend forms are closed.
						// If the table row or its item info is missing, neither branch runs and
						// the opened list is not refreshed here.
						if(pkRewardItemInfo.IsItemAtb(512L)
						   && iCurItemSlot >= 0 && uiItemReward.GetItemCount() == 1)
						{
							User.Instance.ShowPackItemRandom(pkRewardItemInfo, rewardItem[iCurItemSlot], bReceiveRewardItem, true, string.Empty);
							UIFormManager.Instance.CloseUIForm<UIItemReward_View>("ItemReward_View");
							UIFormManager.Instance.CloseUIForm<UIItem_Recommend>("Item_Recommend");
						}
						else
						{
							uiItemReward.ShowItemList(false);
						}
					}
				}
			}
			else
			{
				Debug.Log("GS_SCENARIO_RANK_REWARD_ACK Result " + (eRESULT)recvData.i32Result + " SubResult:" + recvData.i32SubResult + " RankGroupIndex:" + recvData._ScenarioRankRewardInfo.i16RankGroupIndex +
					" RankPoint : " + recvData._ScenarioRankRewardInfo.i32RankPoint + " : " + recvData._ScenarioRankRewardInfo.byReward);
			}
			
			return responseLength;
		}
        
		/// <summary>
		/// On R_OK, stores the sub-data value sent with the packet, then refreshes only the UI tied
		/// to the attribute type that changed. Types not listed in the switch do nothing beyond the
		/// sub-data update. On failure, the flag state and the type are logged.
		/// </summary>
		public static int GS_USER_COMMON_ATB_ACK(byte[] btBuffer, int iIndex)
		{
			int responseLength = 0;
			GAME.GS_USER_COMMON_ATB_ACK recvData = (GAME.GS_USER_COMMON_ATB_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out responseLength, typeof(GAME.GS_USER_COMMON_ATB_ACK));
			
			if(recvData.i32Result == (int)eRESULT.R_OK)
			{
				User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)recvData.i16UserSubDataType, recvData.i64UserSubDataValue);
				
				switch((eUSER_COMMON_ATB_TYPE)recvData.i16UserCommonAtbType)
				{
					// The free action power flag needs only the sub-data update above; no form is
					// refreshed for it.
					case eUSER_COMMON_ATB_TYPE.USER_COMMON_ATB_FLAG_FREE_ACTIONPOWER_USE :
						break;
					case eUSER_COMMON_ATB_TYPE.AUTOSKILL :
					{
						UIEnterBattle_Scenario uiScenario =  UIFormManager.Instance.FindUIForm<UIEnterBattle_Scenario>( "Battle_Enter_Select2" );
						if(uiScenario != null)
						{
							uiScenario.SetAutoSkillInfo();
						}	
						break;
					}
					// Both costume cases refresh the same hero detail form, if it is open, and
					// differ only in the part type passed to ShowCostume.
					case eUSER_COMMON_ATB_TYPE.SHOW_COSTUME_CAP :
					{
						UIHeroManagement_HeroInfo uiHeroDetail = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroInfo>( "HeroDetailInfo_dlg_4" );
						if (uiHeroDetail != null ) uiHeroDetail.ShowCostume(PartSystem.ePartType.costume_cap);
						break;
					}
					case eUSER_COMMON_ATB_TYPE.SHOW_COSTUME_DRESS :
					{
						UIHeroManagement_HeroInfo uiHeroDetail = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroInfo>( "HeroDetailInfo_dlg_4" );
						if (uiHeroDetail != null ) uiHeroDetail.ShowCostume(PartSystem.ePartType.costume_dress);
						break;
					}					
				}
			}
			else
			{
				Debug.Log("GS_USER_COMMON_ATB_ACK Result " + (eRESULT)recvData.i32Result + " SubResult:" + recvData.i32SubResult + " FlagOn:" + recvData.bFlagOn + 
					" UserCommonAtbType : " + (eUSER_COMMON_ATB_TYPE)recvData.i16UserCommonAtbType);
			}
			
			return responseLength;
		}
		
		/// <summary>
		/// Maps the name-check result to a call on the name-creation form if that form is open: a
		/// success check or a specific error label. Any result not listed here shows the same
		/// generic fail label as R_FAIL.
		/// </summary>
		public static int GS_USER_NAME_CHECK_ACK(byte[] btBuffer, int iIndex)
		{
			int responseLength = 0;
			GAME.GS_USER_NAME_CHECK_ACK recvData = (GAME.GS_USER_NAME_CHECK_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out responseLength, typeof(GAME.GS_USER_NAME_CHECK_ACK));
			
			if( recvData.result == (int)eRESULT.R_OK )
			{
				UIGameNameCreation uiGameName = UIFormManager.Instance.FindUIForm<UIGameNameCreation>( "LOGIN_GAMENAME" );
				if ( uiGameName != null )
				{
					uiGameName.CheckGameName();
				}
			}
			else if(recvData.result == (int)eRESULT.R_FAIL_ALREADY_NAME)
			{
				UIGameNameCreation uiGameName = UIFormManager.Instance.FindUIForm<UIGameNameCreation>( "LOGIN_GAMENAME" );
				if ( uiGameName != null )
				{
					uiGameName.ShowErrorLabel_AlreadyName();
				}
			}
			else if(recvData.result == (int)eRESULT.R_FAIL_NO_NAME)
			{
				UIGameNameCreation uiGameName = UIFormManager.Instance.FindUIForm<UIGameNameCreation>( "LOGIN_GAMENAME" );
				if ( uiGameName != null )
				{
					uiGameName.ShowErrorLabel_NoName();
				}
			}
			else if( recvData.result == (int)eRESULT.R_FAIL)
			{
				UIGameNameCreation uiGameName = UIFormManager.Instance.FindUIForm<UIGameNameCreation>( "LOGIN_GAMENAME" );
				if ( uiGameName != null )
				{
					uiGameName.ShowErrorLabel_Fail();
				}
			}
            else if (recvData.result == (int)eRESULT.GS_RESULT_RESERVED_NAME)
            {
                UIGameNameCreation uiGameName = UIFormManager.Instance.FindUIForm<UIGameNameCreation>("LOGIN_GAMENAME");
                if (uiGameName != null)
                {
                    uiGameName.ShowErrorLabel_ReservedName();
                }
            }
            else if (recvData.result == (int)eRESULT.R_FAIL_NAME_LENGTH)
            {
                UIGameNameCreation uiGameName = UIFormManager.Instance.FindUIForm<UIGameNameCreation>("LOGIN_GAMENAME");
                if (uiGameName != null)
                {
                    uiGameName.ShowErrorLabel_NameLengthFail();
                }
            }
			else
			{
				UIGameNameCreation uiGameName = UIFormManager.Instance.FindUIForm<UIGameNameCreation>( "LOGIN_GAMENAME" );
				if ( uiGameName != null )
				{
					uiGameName.ShowErrorLabel_Fail();
				}
			}
			// This runs after every branch, so the name-check request is re-enabled whichever
			// result arrived.
			NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ePACKET_ID.GS_USER_NAME_CHECK_REQ, true);
			return responseLength;
		}
		
		/// <summary>
		/// Starts a maze battle. It stores the floor and start time, applies optional money and
		/// sub-data changes, each guarded by its own sub-result, and moves to the maze stage. Any
		/// failure turns repeat battle off.
		/// </summary>
		public static int GS_MAZE_BATTLE_START_ACK(byte[] btBuffer, int iIndex)
		{
			int responseLength = 0;
			GAME.GS_MAZE_BATTLE_START_ACK recvData = (GAME.GS_MAZE_BATTLE_START_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out responseLength, typeof(GAME.GS_MAZE_BATTLE_START_ACK));
			
			if(recvData.i32Result == (int)eRESULT.R_OK)
			{
				// The entry and achievement forms are closed before the stage changes.
				UIFormManager.Instance.CloseUIForm<UIEnterBattle_MazeBattle>( "Maze_Battle_EnterInfo" );
				UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>( "Lobby_Content_Achievement" );
                
				User.Instance.SetMazeBattleInfo( recvData.i32FloorID, recvData.i64StartTimeSec );
				
				// Money is applied only when the start cost money and the money sub-result is
				// R_OK; a failed money step is logged while the start itself still goes ahead.
				if(recvData.i64Money_Need > 0)
				{
					if(recvData.i32Result_Money == (int)eRESULT.R_OK)
					{
						User.Instance.SetMoney( recvData.i64Money_After, true );
					}
					else
					{
						Debug.Log("GS_MAZE_BATTLE_START_ACK Step1 " + recvData.i32Result_Money);
					}
				}

				// A sub-data type of zero or less means no sub-data change was sent; a failed
				// sub-data step is logged.
				if(recvData.i16UserSubDataType > 0)
				{
					if(recvData.i32Result_UserSubData == (int)eRESULT.R_OK)
					{
						User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)recvData.i16UserSubDataType, recvData.i64UserSubDataValue);
					}
					else
					{
						Debug.Log("GS_MAZE_BATTLE_START_ACK Step2 " + recvData.i32Result_UserSubData);
					}
				}

				// From the scenario battle stage, the maze stage is pushed on top. From any other
				// stage that is not already the maze, the maze stage is moved to. If the maze
				// stage is already current, it is reloaded.
				if(StageSystem.GetCurrentStageID() == (uint)GameStage.GameStageID.GAMESTAGE_BATTLE_SCENARIO)
				{
					StageSystem.PushStage<GameStage.StgBattleMaze>();
				}
				else if(StageSystem.GetCurrentStageID() != (uint)GameStage.GameStageID.GAMESTAGE_BATTLE_MAZE)
				{
					StageSystem.MoveStage<GameStage.StgBattleMaze>();
				}
				else
				{
					StageSystem.ReloadStage();
					
					UIEnterBattle_MazeBattle uiMaze = UIFormManager.Instance.FindUIForm<UIEnterBattle_MazeBattle>("Maze_Battle_EnterInfo");
					// After a reload, IsReLoadBattleStage is called with the maze action-power
					// type only when the maze entry form exists but is inactive and repeat battle
					// is on.
					if(uiMaze != null && !uiMaze.gameObject.activeInHierarchy && User.Instance.IsRepeatBattle() == true)
					{
						User.Instance.IsReLoadBattleStage(eACTIONPOWER_TYPE.MAZE);
					}
				}
				
				UIBattle_Repeat_Info uiBattle_Repeat_Info = UIFormManager.Instance.FindUIForm<UIBattle_Repeat_Info>("Battle_Repeat_Info");
				// The repeat-info text is refreshed only while repeat battle is on and the form is
				// loaded.
				if( uiBattle_Repeat_Info != null && User.Instance.IsRepeatBattle() == true  )
				{
					uiBattle_Repeat_Info.UpdateActionPowerText( eACTIONPOWER_TYPE.MAZE );
				}
			}
			else
			{
				// Repeat battle is disabled on every failure; only the max-count result also shows
				// a notification.
				User.Instance.EnableRepeatBattle( false );
                switch ((eRESULT)recvData.i32Result)
                {
                    case eRESULT.GS_MAZE_BATTLE_MAX_COUNT_OVER:
                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByInterface("92"), 2.5f, 0.0f);
                        break;
                }
                Debug.Log("GS_MAZE_BATTLE_START_ACK Result " + (eRESULT)recvData.i32Result + " SubResult:" + recvData.i32SubResult + 
				          " FloorID:" + recvData.i32FloorID + " StartTime:" + recvData.i64StartTimeSec );
			}
			
			return responseLength;
		}
		
		/// <summary>
		/// Finishes a maze battle. User items are applied first, and a give-up only leaves the
		/// room. Otherwise action power is updated, and on R_OK cleared rewards are applied, the
		/// hero result slots are filled and the result screen is played. On failure a fail popup
		/// and any sub-result notice are shown.
		/// </summary>
		public static int GS_MAZE_BATTLE_FINISH_ACK(byte[] btBuffer, int iIndex)
		{
			int responseLength = 0;
			GAME.GS_MAZE_BATTLE_FINISH_ACK recvData = (GAME.GS_MAZE_BATTLE_FINISH_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out responseLength, typeof(GAME.GS_MAZE_BATTLE_FINISH_ACK));
			
			// These three item slots are applied before any result or give-up check, so they take
			// effect on every path.
			for(int i = 0; i < 3; ++i )
			{
				if(recvData._UserItemData[i].clItem.i32ItemUnique <= 0) continue;
				User.Instance.SetItemAddDec( recvData._UserItemData[i], true );
			}
			
			// 포기
			if(recvData.byGiveUp == 1)
			{
				// A give-up leaves the battle room only while the maze stage is current, and it
				// shows no result UI.
				if( StageSystem.GetCurrentStageID() == (uint)GameStage.GameStageID.GAMESTAGE_BATTLE_MAZE )
				{
					Battle.Instance.Battle_Room_Out();
				}
			}
			else
			{
				// Action power is updated for every non-give-up packet, before the result is
				// checked.
				User.Instance.SetActionPower( recvData._ActionPower );
				
				// The floor row may be null; reward lookups below are skipped in that case.
				NrTableMazeBattle_Info CurrentFloor = NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattle_Info( recvData.i32FloorID );
				
				// iFinishItem stays 0 unless the floor was cleared and its row was found, so no
				// finish item is shown on the result screen otherwise.
				int iFinishItem = 0;
				long lFinishItemNum = 0;
				
				if(recvData.i32Result == (int)eRESULT.R_OK)
				{
					if(recvData.byClear == 1)
					{
						if(recvData.byRepeatReward == 0)
						{
							// Floor reward data is stored only for a first-time reward, not for a
							// repeat reward.
							User.Instance.SetMazeBattleData( recvData.i32FloorID, recvData.byReward );
						}

						bool bReceiveRewardItem = false;
                        ITEM[] rewardItem = new ITEM[20];
                        int iCurItemSlot = -1;
                        for (int i = 0; i < 20; ++i)
						{
							if(recvData._RewardItem[i].clItem.i32ItemUnique <= 0) continue;
							// 아이템정보를 추가
							if(User.Instance.SetItemAddDec(recvData._RewardItem[i], true) == true)
							{
                                iCurItemSlot = i;
                                rewardItem[i] = recvData._RewardItem[i].clItem;
								if(recvData._RewardItem[i].i16MailType > 0)
								{
								    bReceiveRewardItem = true;
								}
							}
						}
                        
						if(CurrentFloor != null)
						{
                            ITEM_INFO pkItemInfo = null;
                            // The first clear and repeat clears read different reward columns of
                            // the floor row.
                            if (recvData.byRepeatReward == 0)
                            {
                                pkItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(CurrentFloor.i32RewardItemUnique);
                                iFinishItem = CurrentFloor.i32RewardItemUnique;
                                lFinishItemNum = CurrentFloor.i64RewardItemNum;
                            }
                            else
                            {
                                pkItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(CurrentFloor.i32RepeatRewardItemUnique);
                                iFinishItem = CurrentFloor.i32RepeatRewardItemUnique;
                                lFinishItemNum = CurrentFloor.i64RepeatRewardItemNum;
                            }
                            if (pkItemInfo != null)
                            {
                                // Flag 512 together with an accepted slot triggers the random-pack
                                // popup. Otherwise, a notification is shown only when the first
                                // reward slot was sent to mail.
                                if (pkItemInfo.IsItemAtb(512L)
                                    && iCurItemSlot >= 0)
                                {
                                    User.Instance.ShowPackItemRandom(pkItemInfo, rewardItem[iCurItemSlot], bReceiveRewardItem, false, string.Empty);
                                }
                                else
                                {
                                    if (recvData._RewardItem[0].i16MailType > 0) //우체통으로보낸경우 
                                    {
                                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("205"), 2.5f, 0.0f);
                                    }
                                }
                            }
						}
					}
						
				    long heroId = 0;
                    clHeroInfo pkHero = null;
                    // Walks the 7 hero slots of the maze battle state. It skips empty IDs and
                    // unknown heroes, and passes the slot index so each result entry keeps its
                    // position.
                    for (byte i = 0; i < 7; ++i)
					{
                        heroId = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_MazeBattle).i64HeroID[i];
						if(heroId <= 0) continue;

						pkHero = User.Instance.HerosInvetory.GetHeroInfoByID(heroId);
						if(pkHero == null) continue;
						
						clGS_CHAR_BATTLE_FINISH_DATA kChar_Battle_Finish = new clGS_CHAR_BATTLE_FINISH_DATA();
						kChar_Battle_Finish.Add(pkHero);
						
						UIBattle.Instance.SetBattleFinishData(kChar_Battle_Finish, i);
					}

					if( recvData.i16UserSubDataType > 0 )
					{
						User.Instance.SetUserSubData( (eUSERSUBDATA_TYPE)recvData.i16UserSubDataType, recvData.i64UserSubDataValue );
					}

					// Runs for every R_OK packet, cleared or not. FinishResult, read after
					// PlayBattleResult, chooses between the two branches below.
					UIBattle.Instance.PlayBattleResult();
					
					// 전투 결과 UI 가 열려 있지 않으면 무한반복을 정지 시킨다.
					if( !UIBattle.Instance.FinishResult )
					{
						MelreLix.ShaderUtility.EnabledGrayScale( true );
						
						// 무한 반복 정지 시킴
						if(User.Instance.IsRepeatBattle() == true)
						{
							// Stopping repeat battle goes through the same button handler the
							// repeat toggle uses.
							ActorManager.Instance.GetUIBattle_Main.BtnClick_RepeatBattle();
						}
					}
					else
					{
						if(iFinishItem > 0)
						{
							UIBattle.Instance.SetItem(iFinishItem, lFinishItemNum);
						}
						
						if(Camera.main != null)
						{
							// A new ActionCameraController is added to the main camera and
							// receives the same result value.
							ActionCameraController actionCamera = Camera.main.gameObject.AddComponent<ActionCameraController>();
							actionCamera.BattleResult = UIBattle.Instance.FinishResult;	
						}
					}
				}
				else
				{
					Debug.Log("GS_MAZE_BATTLE_FINISH_ACK Result " + (eRESULT)recvData.i32Result + " SubResult:" + recvData.i32SubResult + 
						" FloorID:" + recvData.i32FloorID + " Clear:" + recvData.byClear );
					
					// The fail popup appears only while the maze stage is current; the log line
					// above runs in every case.
					if( StageSystem.GetCurrentStageID() == (uint)GameStage.GameStageID.GAMESTAGE_BATTLE_MAZE )
					{
						Battle.Instance.BattleFailPopUp((eRESULT)recvData.i32Result);
					}

					// Only the not-in-battle sub-result shows a system text; other sub-results
					// have no UI.
					switch((eRESULT)recvData.i32SubResult)
					{
					case eRESULT.GS_MAZE_FINISH_NOT_BATTLE:
						UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextBySystem("28"), 2.5f, 0.0f );
						break;
					}
				}
			}
			return responseLength;
		}
	}
}
