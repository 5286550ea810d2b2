/*
 * Handles game-server acknowledgement packets for hero constellation tiers, hero skill level-up
 * and reset, leader evolution, item locks, clearing NEW item flags, gold purchases, item grade
 * upgrades and inscriptions. A handler deserializes its packet at iIndex in btBuffer and checks
 * the result code. On success it writes the server's values into the User.Instance hero and item
 * inventories and currencies, then refreshes whichever UI forms UIFormManager finds; on failure it
 * shows a notify or logs an error. Handlers update state before touching forms, so the forms read
 * the new values. The return value is the byte count the caller uses to move past the packet.
 */
using UnityEngine;
using foundation;
using Core.Memory;
using Teldetec.Framework.Stage;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;

namespace PROTOCOL
{
    internal partial class NrReceiveGame : BaseReceive
    {
        #region 13. 영웅 스킬 (3000번대 패킷)

        public static int GS_HERO_CONSTELLATION_TIER_UP_ACK(byte[] btBuffer, int iIndex)
        {
            int iSize = 0;
            // DeserializePacket reads from iIndex and reports the packet's size through iSize,
            // which is what this handler returns.
            var pakcet = (GS_HERO_CONSTELLATION_TIER_UP_ACK)DeserializePacket(btBuffer, iIndex, out iSize, typeof(GS_HERO_CONSTELLATION_TIER_UP_ACK));

            // Results other than R_OK and HERO fall through with nothing applied and nothing
            // logged.
            if (pakcet.Result == (int)eRESULT.R_OK)
            {
                // The inventory takes the tier count as a byte, while the forms below receive it
                // in its packet type.
                User.Instance.HerosInvetory.SetHeroConstellation(pakcet.HeroID, pakcet.TierIndex, (byte)pakcet.TierCount);
                User.Instance.HerosInvetory.SetHeroConstellationLvbyHeroID(pakcet.HeroID, pakcet.ConstellationLv, pakcet.TotalUsePotential);

				// The leader's constellation value is copied to the user only when the upgraded
				// hero is the leader.
				if( User.Instance.HerosInvetory.IsLeader(pakcet.HeroID) ) {
					User.Instance.SetLeaderConstellation(pakcet.LeaderConstellation);
				}

				User.Instance.HerosInvetory.SetFightPower(pakcet.HeroID, pakcet.FightPower);
                User.Instance.HerosInvetory.SetPotential(pakcet.HeroID, pakcet.CurPotential);
                UIHeroManagement_Constellation constellation = UIFormManager.Instance.FindUIForm<UIHeroManagement_Constellation>("HeroManagement_Constellation");
                // A form that exists but is hidden is skipped, so it is not refreshed by this
                // packet.
                if (constellation != null && constellation.gameObject.activeInHierarchy)
                {
                    constellation.RefreshInfo(false, pakcet.TierIndex, pakcet.TierCount);
                    constellation.RefreshHeroInfo();
                }

                UIConstellation_Popup popup = UIFormManager.Instance.FindUIForm<UIConstellation_Popup>("HeroManagement_Constellation_Popup");
                if (popup != null && popup.gameObject.activeInHierarchy)
                {
                    popup.SetTierCount(pakcet.TierCount);
                }

                UIConstellation_SkillPopup skillPopup = UIFormManager.Instance.FindUIForm<UIConstellation_SkillPopup>("HeroManagement_Constellation_SkillPopup");
                if (skillPopup != null && skillPopup.gameObject.activeInHierarchy)
                {
                    skillPopup.SetTierCount(pakcet.TierCount);
                }
            }

            else if( pakcet.Result == (int)eRESULT.HERO ) {
				// For NEED_MORE_POTENTIAL, the "charname" parameter of notify 388 is filled with
				// the user's name for the leader, or with the TableCharInfo name for the hero's
				// Kind otherwise.
				if( pakcet.SubResult == (int)eRESULT_HERO.NEED_MORE_POTENTIAL ) {
					// The hero info is read only by the non-leader branch, because the conditional
					// operator evaluates only the branch it picks.
					clHeroInfo _HeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(pakcet.HeroID);
					string sStringHeroName = User.Instance.HerosInvetory.IsLeader(pakcet.HeroID) ? User.Instance.Name : NrTSingleton<TableCharInfo>.Instance.Get(_HeroInfo.Kind).strName;

					string strText = string.Empty;
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref strText, NrTSingleton<TableText>.Instance.GetTextByNotify("388"), "charname", sStringHeroName);
					UIFormManager.Instance.OpenNotify(strText, 2.5f, 0.0f);
				}
				else if( pakcet.SubResult == (int)eRESULT_HERO.INVALID_CONDITION_UNLOCK ) {
					UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("387"), 2.5f, 0.0f);
				}

				// Every HERO failure is logged, including the two sub-results that also showed a
				// notify.
				Debug.LogError($"GS_HERO_CONSTELLATION_TIER_UP_ACK Result:{(eRESULT)pakcet.Result} SubResult:{pakcet.SubResult} HeroID : {pakcet.HeroID} TierIndex : {pakcet.TierIndex}");
			}

            return iSize;
        }
        
		// 영웅 스킬 레벨업 응답
		public static int GS_SKILL_LEVEL_UP_ACK(byte[] btBuffer, int iIndex)
		{
			// On R_OK the hero's skill level, the leader skills and the fight power are stored,
			// along with any item change. Then the hero skill form is told which skill index
			// succeeded. USER failures are turned into shop or notify prompts.
			int iSize = 0;
			GS_SKILL_LEVEL_UP_ACK pakcet = (GS_SKILL_LEVEL_UP_ACK)DeserializePacket(btBuffer, iIndex, out iSize, typeof(GS_SKILL_LEVEL_UP_ACK));

            if (pakcet.i32Result == (int)eRESULT.R_OK)
            {
                // The skill level arrives as one 64-bit value for the whole hero.
                User.Instance.HerosInvetory.SetSkillLevel(pakcet.i64HeroID, pakcet.i64SkillLevel);
                // Leader skill slots run from 0 up to eLEADER_SKILL_INDEX.MAX; a slot whose value
                // is 0 or negative keeps the user's current skill, e.g. values {5, 0} overwrite
                // only slot 0.
                for (int i = 0; i < (int)eLEADER_SKILL_INDEX.MAX; i++)
                {
                    if (pakcet.i64LeaderSkill[i] <= 0)
                        continue;

                    User.Instance.SetLeaderSkill((eLEADER_SKILL_INDEX)i, pakcet.i64LeaderSkill[i]);
                }                

			    // A fight power of 0 keeps the previously stored value.
			    if( pakcet.i32FightPower > 0 ) {
				    User.Instance.HerosInvetory.SetFightPower(pakcet.i64HeroID, pakcet.i32FightPower);
			    }

			    // An item change is applied only when the packet's item unique is positive.
			    if( pakcet._clItem.clItem.i32ItemUnique > 0 ) {
				    User.Instance.SetItemAddDec(pakcet._clItem, true);
			    }

                UIHeroManagement_HeroSkill Skill = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroSkill>("HeroManagement_HeroSkill");
                // Unlike the constellation forms, this form is refreshed whenever it exists, even
                // if hidden.
                if (Skill != null)
                {
                    Skill.UpgradeSuccess(pakcet.i16SkillIndex);
                }
            }
            else if (pakcet.i32Result == (int)eRESULT.USER )
            {
                // NEED_HEART opens the shop prompt on the HEARTS tab, and the gem and action-power
                // shortages show notifies 311 and 312. Other USER sub-results do nothing and are
                // not logged, since logging happens only in the final else.
                if (pakcet.i32SubResult == (int)eRESULT_USER.NEED_HEART)
                {
					User.Instance.OpenMessageBox_ForEnterShop(eSTORE_TAP.HEARTS);
                }
				else if( pakcet.i32SubResult == (int)eRESULT_USER.ACCOUNT_NOT_ENOUGH_GEM ) {
					UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", "311"), 2.5f, 0.0f);
				}
				else if( pakcet.i32SubResult == (int)eRESULT_USER.NOT_ENOUGH_ACTION_POWER ) {
					UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", "312"), 2.5f, 0.0f);
				}
			}
			else
			{
				Debug.LogError($"GS_SKILL_LEVEL_UP_ACK Result:{(eRESULT)pakcet.i32Result} SubResult:{pakcet.i32SubResult} HeroID : {pakcet.i64HeroID} SkillIndex : {pakcet.i16SkillIndex}");
			}

			return iSize;
		}

		// 영웅 스킬 초기화 응답
		public static int GS_SKILL_POINT_RESET_ACK(byte[] btBuffer, int iIndex)
		{
			// Reset writes the new skill level straight into the hero's info fields, then sets
			// action power and hearts, and then closes the reset popup and refreshes the skill
			// form for that hero.
			int iSize = 0;
			GS_SKILL_POINT_RESET_ACK pakcet = (GS_SKILL_POINT_RESET_ACK)DeserializePacket(btBuffer, iIndex, out iSize, typeof(GS_SKILL_POINT_RESET_ACK));

			if (pakcet.i32Result == (int)eRESULT.R_OK)
			{
				clHeroInfo heroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(pakcet.i64HeroID);
				// If the hero is not in the inventory, its fields are skipped but the currency
				// values below are still applied.
				if (heroInfo != null)
				{
					heroInfo.i64SkillLevel = pakcet.i64SkillLevel;
					// A fight power of 0 keeps the stored value.
					if (pakcet.i32FightPower > 0)
					{
						heroInfo.i32FightPower = pakcet.i32FightPower;
					}
				}
				// Action power and hearts are absolute after-reset values from the server, not
				// deltas.
				User.Instance.SetActionPower(pakcet._ActionPower);
				User.Instance.SetHearts(pakcet.i64Hearts_After);

                UIHeroManagement_HeroSkill_Reset Dic = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroSkill_Reset>("Popup_Skill_Reset");
                if (Dic != null)
                {
                    // The popup's button is re-enabled before the popup is closed.
                    Dic.SetButtonEnable(true);
                    Dic.Close();
                }
                UIHeroManagement_HeroSkill Info = UIFormManager.Instance.FindUIForm<UIHeroManagement_HeroSkill>("HeroManagement_HeroSkill");
                if (Info != null)
                {
                    Info.SetSkillPointReset(pakcet.i64HeroID);
                }

            }
            else
			{
                Debug.LogError($"GS_SKILL_POINT_RESET_ACK Result : {(eRESULT)pakcet.i32Result} SubResult:{pakcet.i32SubResult} :{pakcet.i64HeroID} : {pakcet.i64SkillLevel}");
			}

			return iSize;
		}
		#endregion
		#region 18. 대장장이 (7000번대 패킷)

		// 영웅 진화 응답
		public static int GS_LEADER_EVOLUTION_ACK(byte[] btBuffer, int iIndex)
		{
			// Evolution applies to the inventory's leader hero, not to the packet's hero ID, which
			// is only logged. Grade and fight power are overwritten, and the required item change
			// is applied. Then the evolution cut-scene data is handed to UIHeroManagement_Manager.
			int iSize = 0;
			GS_LEADER_EVOLUTION_ACK pakcet = (GS_LEADER_EVOLUTION_ACK)DeserializePacket(btBuffer, iIndex, out iSize, typeof(GS_LEADER_EVOLUTION_ACK));

			if (pakcet.i32Result == (int)eRESULT.R_OK)
			{
				clHeroInfo heroInfo = User.Instance.HerosInvetory.GetLeaderHeroInfo();
				if (heroInfo != null)
				{
					heroInfo.iGrade = pakcet.byGrade;
					heroInfo.i32FightPower = pakcet.i32FightPower;
				}

				// The required-item change is applied even if no leader hero info was found.
				User.Instance.SetItemAddDec(pakcet._NeedItemData, true);

				if (heroInfo != null)
				{
					NrTSingleton<UIHeroManagement_Manager>.Instance.SetEvolutionHero(heroInfo.i64HeroID);
					// The hero Kind is passed in both kind arguments, with ePub as the enter path.
					NrTSingleton<UIHeroManagement_Manager>.Instance.SetEvolution(heroInfo.Kind, pakcet.byGrade, heroInfo.Kind, UICutScene_HeroEmploy.eEnterPath.ePub);
				}

				UIBattleTeamEdit2 UIBattleTeamEdit_ = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
				// The team edit form reopens the user's team only while it is active.
				if (UIBattleTeamEdit_ != null && UIBattleTeamEdit_.gameObject.activeInHierarchy)
					UIBattleTeamEdit_.OpenMyTeam();
			}
			else
			{
                Debug.LogError($"GS_LEADER_EVOLUTION_ACK Result : {(eRESULT)pakcet.i32Result} SubResult:{pakcet.i32SubResult} :{pakcet.i64HeroID} : {pakcet.byGrade}");
			}

			return iSize;
		}
		#endregion

		#region 21. 인벤토리 잠금 (10000번대 패킷)

		// 아이템 잠금 응답
		public static int GS_ITEM_LOCK_ACK(byte[] btBuffer, int iIndex)
		{
			// On R_OK the lock state attribute is written to the item, and the inventory box,
			// detail view, hero management and smithy selection views are refreshed with it.
			int iSize = 0;
			GS_ITEM_LOCK_ACK pakcet = (GS_ITEM_LOCK_ACK)DeserializePacket(btBuffer, iIndex, out iSize, typeof(GS_ITEM_LOCK_ACK));

			if (pakcet.i32Result == (int)eRESULT.R_OK )
			{
                ITEM _oItem = null;

                // A hero ID of 0 addresses an inventory item by position type and position; any
                // other ID addresses the item equipped on that hero at the given position.
                if (pakcet.i64HeroID == 0)
				{
					User.Instance.ItemInventory.SetStateAtb((eITEM_POSTYPE)pakcet.i16PosType, pakcet.i16ItemPos, pakcet.i64ItemID, pakcet.i64StateAtb);
					// The item is fetched after its state is set, so the detail view receives the
					// updated lock state.
					_oItem = User.Instance.ItemInventory.GetItemByPosTypeItemPos(pakcet.i16PosType, pakcet.i16ItemPos);
				}
				else
				{
                    User.Instance.ItemInventory.SetEquipItemStateAtb(pakcet.i64HeroID, pakcet.i16ItemPos, pakcet.i64StateAtb);
                    _oItem = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(pakcet.i64HeroID, pakcet.i16ItemPos);
				}

                var popup = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full");
                if (popup != null)
                {
                    popup.RefreshItemInfo(pakcet.i64ItemID, pakcet.i64StateAtb);
                }

                UIItemDetailViewManager detailViewManager = UIFormManager.Instance.FindUIForm<UIItemDetailViewManager>("Popup_ItemDetailView");
                // The detail view is checked only when the locked item was found.
                if( detailViewManager != null && _oItem != null ) {
					detailViewManager.CheckItemLock(pakcet.i64HeroID, _oItem);
				}

				NrTSingleton<UIHeroManagement_Manager>.Instance.RefreshItemInfo(pakcet.i64ItemID, pakcet.i64StateAtb);

                // GetUIForm is called with LoadType.None, and the selection list is reinitialized
                // for heroes only while it is visible.
                var ItemSelect = UIFormManager.Instance.GetUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select", "UI Root (2D)", TsLoadRequest.LoadType.None);
                if (ItemSelect != null && ItemSelect.Visible)
                {
                    ItemSelect.Initialize(UISmithy_Item_Select2.eINVEN_STATE.eHero);
                }
            }
			else
			{
                Debug.LogError($"GS_ITEM_LOCK_ACK Result : {pakcet.i32Result} Lock : {pakcet.iLock} ItemID:{pakcet.i64ItemID} StateAtb:{pakcet.i64StateAtb}");
			}

			return iSize;
		}
		#endregion
		#region 22. NEW 설정 (10000번대 패킷)

		// NEW 아이템 상태 삭제 (아이콘에서 NEW 표시)
		public static int GS_ITEM_STATEATB_DEL_NEW_ACK(byte[] btBuffer, int iIndex)
		{
			// On R_OK the given state attribute is removed for the position type. The lobby badge
			// and inventory box re-check for new items, and the next clearing request is sent.
			int iSize = 0;
			GS_ITEM_STATEATB_DEL_NEW_ACK pakcet = (GS_ITEM_STATEATB_DEL_NEW_ACK)DeserializePacket(btBuffer, iIndex, out iSize, typeof(GS_ITEM_STATEATB_DEL_NEW_ACK));

			if (pakcet.i32Result == (int)eRESULT.R_OK )
			{
				User.Instance.ItemInventory.DelItemStateAtbByItemPosType((eITEM_POSTYPE)pakcet.i16ItemPosType, pakcet.i64DelStateAtb);

                UILobbyMain Lobby = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
                if (Lobby != null)
                {
                    // The lobby inventory badge is recomputed from the inventory after the flag is
                    // removed.
                    Lobby.SetInvenNotify(User.Instance.ItemInventory.CheckNewAddItem());
                }
                var popup = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full");
                if (popup != null)
                {
                    popup.CheckNewAddItem((eItem_Type)pakcet.i16ItemType);
                }

                // Each acknowledgement triggers the next clearing request for the same position
                // and item type, so clearing goes one request per ack; a false return is ignored.
                if (!User.Instance.Send_GS_ITEM_STATEATB_DEL_NEW_REQ((eITEM_POSTYPE)pakcet.i16ItemPosType, (eItem_Type)pakcet.i16ItemType))
                {
					// 다른 타입 전송할 패킷 있는지 확인
				}

            }
			else
			{
                Debug.LogError($"GS_ITEM_STATEATB_DEL_NEW_ACK Result : {pakcet.i32Result} SubResult:{pakcet.i32SubResult} ItemPosType : {pakcet.i16ItemPosType} DelStateAtb:{pakcet.i64DelStateAtb}");
			}

			return iSize;
		}

		// NEW 아이템 Group 상태 삭제 (아이콘에서 NEW 표시)
		public static int GS_ITEM_STATEATB_GROUP_DEL_NEW_ACK(byte[] btBuffer, int iIndex)
		{
			// The group variant applies one state attribute per slot from the packet's parallel
			// arrays, then refreshes the badge and chains the next request as the single-item
			// version does.
			int iSize = 0;
			GS_ITEM_STATEATB_GROUP_DEL_NEW_ACK pakcet = (GS_ITEM_STATEATB_GROUP_DEL_NEW_ACK)DeserializePacket(btBuffer, iIndex, out iSize, typeof(GS_ITEM_STATEATB_GROUP_DEL_NEW_ACK));

			if (pakcet.i32Result == (int)eRESULT.R_OK )
			{
				int i16Count = 0;
				// The arrays share one index, and a slot with an item ID of 0 or less is skipped.
				for (int i = 0; i < pakcet.i64ItemID.Length; i++)
				{
					if (pakcet.i64ItemID[i] <= 0)
						continue;

					User.Instance.ItemInventory.SetStateAtb((eITEM_POSTYPE)pakcet.i16PosType[i], pakcet.i16ItemPos[i], pakcet.i64ItemID[i], pakcet.i64StateAtb[i]);

					++i16Count;
				}

                UILobbyMain Lobby = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
                if (Lobby != null)
                {
                    Lobby.SetInvenNotify(User.Instance.ItemInventory.CheckNewAddItem());
                }

                var popup = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full");
                if (popup != null)
                {
                    popup.CheckNewAddItem((eItem_Type)pakcet.i16ItemType);
                }

                if (!User.Instance.Send_GS_ITEM_STATEATB_DEL_NEW_REQ((eITEM_POSTYPE)pakcet.i16ItemPosType, (eItem_Type)pakcet.i16ItemType))
                {
					// 다른 타입 전송할 패킷 있는지 확인
				}
            }
			else
			{
                Debug.LogError($"GS_ITEM_STATEATB_GROUP_DEL_NEW_ACK Result :{pakcet.i32Result} SubResut:{pakcet.i32SubResult}");
			}

			return iSize;
		}
		#endregion
		#region 25. 과금 (17000번대 패킷)

		// 과금 유닛 구매 응답
		public static int GS_BUY_GOLD_ACK(byte[] btBuffer, int iIndex)
		{
			// On R_OK money and hearts are set to the server's after-purchase totals; a failed
			// result leaves them unchanged.
			int iSize = 0;
			GS_BUY_GOLD_ACK pakcet = (GS_BUY_GOLD_ACK)DeserializePacket(btBuffer, iIndex, out iSize, typeof(GS_BUY_GOLD_ACK));

			if (pakcet.i32Result == (int)eRESULT.R_OK)
			{
                User.Instance.SetMoney(pakcet.i64AfterMoney);
                User.Instance.SetHearts(pakcet.i64AfterHearts);
            }

			// Successes are logged as info and failures as errors, with the same fields.
			if (pakcet.i32Result == (int)eRESULT.R_OK)
			{
                Debug.Log($"GS_BUY_GOLD_ACK Result : {pakcet.i32Result} SubResult:{pakcet.i32SubResult} Unique : {pakcet.i32Unique} AfterMoney:{pakcet.i64AfterMoney} AfterHearts:{pakcet.i64AfterHearts}");
            }
            else
			{
                Debug.LogError($"GS_BUY_GOLD_ACK Result : {pakcet.i32Result} SubResult:{pakcet.i32SubResult} Unique : {pakcet.i32Unique} AfterMoney:{pakcet.i64AfterMoney} AfterHearts:{pakcet.i64AfterHearts}");
			}

			return iSize;
		}

		// 해당일 과금 정보 (과금 유닛)
		public static int GS_BUY_GOLD_INFO_ACK(byte[] btBuffer, int iIndex)
		{
			// The packet is a header followed by subPacketCnt clBUYGOLD_DATA records, which
			// replace the ItemManager's buy-gold list.
			int iSize = 0;
			GS_BUY_GOLD_INFO_ACK pakcet = (GS_BUY_GOLD_INFO_ACK)DeserializePacket(btBuffer, iIndex, out iSize, typeof(GS_BUY_GOLD_INFO_ACK));
			// Clearing first makes the records replace the old list instead of appending to it.
			NrTSingleton<ItemManager>.Instance.ClearBuyGoldInfo();

			// iSize2 tracks the running offset past the header. E.g. a 16-byte header and two
			// 24-byte records are read at iIndex+16 and iIndex+40, giving 64.
			int iSize2 = iSize;
			for (int i = 0; i < pakcet.subPacketCnt; i++)
			{
				clBUYGOLD_DATA _BuyData = (clBUYGOLD_DATA)DeserializePacket(btBuffer, iIndex + iSize2, out iSize, typeof(clBUYGOLD_DATA));
				iSize2 += iSize;
				NrTSingleton<ItemManager>.Instance.AddBuyGoldInfo(_BuyData);
			}

			// The records are loaded even when the result fails; the failure only adds a notify.
			if ( pakcet.i32Result != (int)eRESULT.R_OK )
			{
                UIFormManager.Instance.ShowNotifyByReuslt((eRESULT)pakcet.i32Result);
			}

			// iSize2 is returned because iSize now holds only the last record's size.
			return iSize2;
		}
		#endregion

		#region 26. 대장간 (18000번대 패킷)

		// 무기 강화 응답
		public static int GS_UPGRADE_ITEM_GRADE_ACK(byte[] btBuffer, int iIndex)
		{
			// On R_OK money and the new grade are stored whether or not the upgrade succeeded. A
			// pooled ITEM is filled from the updated inventory entry, and the strength form gets a
			// success or fail result before both pooled objects are released.
			int iSize = 0;
			GS_UPGRADE_ITEM_GRADE_ACK pakcet = (GS_UPGRADE_ITEM_GRADE_ACK)DeserializePacket(btBuffer, iIndex, out iSize, typeof(GS_UPGRADE_ITEM_GRADE_ACK));

			if (pakcet.i32Result == (int)eRESULT.R_OK )
			{
				User.Instance.SetMoney(pakcet.i64AfterMoney);

				// The pooled ITEM is released at the end of the success branch after the form has
				// used it.
				ITEM item = ObjectPools.Acquire<ITEM>();
				// A hero ID of 0 means an inventory item by position type and position; otherwise
				// it is the item equipped on that hero.
				if (pakcet.i64HeroID == 0)
				{
					ITEM itemSetGrade = User.Instance.ItemInventory.SetItemGrade((eITEM_POSTYPE)pakcet.i16PosType, pakcet.i16ItemPos, pakcet.i32ItemUnique, pakcet.iAfterItemGrade);
					if (itemSetGrade != null)
					{
						item.AddItem(itemSetGrade);
					}
				}
				else
				{
					ITEM itemEquipSetGrade = User.Instance.ItemInventory.SetEquipItemGrade(pakcet.i64HeroID, pakcet.i16ItemPos, pakcet.iAfterItemGrade);
					if (itemEquipSetGrade != null)
					{
						item.AddItem(itemEquipSetGrade);
					}
				}

				// Only iSuccess 1 updates fight power and rebuilds the item data; the grade was
				// already set above in both cases.
				if (pakcet.iSuccess == 1)
				{
					if (pakcet.i64HeroID > 0 && pakcet.i32FightPower > 0)
					{
						User.Instance.HerosInvetory.SetFightPower(pakcet.i64HeroID, pakcet.i32FightPower);
					}

					if (item != null)
					{
						NrTSingleton<ItemManager>.Instance.ItemMakeByItemData(ref item);
					}
				}

                UISmithy_Strength3 Strength = UIFormManager.Instance.FindUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3");
                if (Strength != null)
                {

                    ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(item.i32ItemUnique);
                    // iSuccess 0 gives the fail result, and any other value gives the success
                    // result.
                    if (pakcet.iSuccess == 0)
                    {
                        Strength.FailResult((short)itemInfo.eItemType, item);
                    }
                    else
                    {
                        Strength.SucceeResult(item, (short)itemInfo.eItemType, pakcet.i64HeroID);
                    }

                    Strength.SetStrengthButtonHoldCalcel();
                    ObjectPools.Release(itemInfo);
                }

                ObjectPools.Release(item);
			}

			if (pakcet.i32Result == (int)eRESULT.R_OK )
			{
                Debug.Log($"GS_UPGRADE_ITEM_GRADE_ACK Result : {pakcet.i32Result} Success : {pakcet.iSuccess} AftetGrade:{pakcet.iAfterItemGrade} AftetMoney:{pakcet.i64AfterMoney}");
            }
            else
			{
                Debug.LogError($"GS_UPGRADE_ITEM_GRADE_ACK Result : {pakcet.i32Result} Success : {pakcet.iSuccess} AftetGrade:{pakcet.iAfterItemGrade} AftetMoney:{pakcet.i64AfterMoney}");
			}

			return iSize;
		}

		// 무기 각인 응답
		public static int GS_ITEM_INSCRIPTION_ACK(byte[] btBuffer, int iIndex)
		{
			// On R_OK the inscription skill and level are written to the item and the consumed
			// material's count is set. The smithy form then refreshes its stones, cost info and
			// the item detail view.
			int iSize = 0;
			GS_ITEM_INSCRIPTION_ACK pakcet = (GS_ITEM_INSCRIPTION_ACK)DeserializePacket(btBuffer, iIndex, out iSize, typeof(GS_ITEM_INSCRIPTION_ACK));

			if (pakcet.i32Result == (int)eRESULT.R_OK )
			{
				ITEM item = ObjectPools.Acquire<ITEM>();
				// Inventory items are addressed by position type and position, while equipped
				// items are addressed by hero, item unique and item ID.
				if (pakcet.i64HeroID == 0)
				{
					ITEM itemSetInscription = User.Instance.ItemInventory.SetItemInscription(
										(eITEM_POSTYPE)pakcet.i16PosType,
										pakcet.i16ItemPos,
										pakcet.i32ItemUnique,
										pakcet.i32SkillUnique,
										pakcet.iInscriptionLevel);

					if (itemSetInscription != null)
					{
						item.AddItem(itemSetInscription);
					}
				}
				else
				{
					ITEM itemSetEqiupInscription = User.Instance.ItemInventory.SetEquipItemInscription(
											pakcet.i64HeroID,
											pakcet.i32ItemUnique,
											pakcet.i64ItemID,
											pakcet.i32SkillUnique,
											pakcet.iInscriptionLevel);

					if (itemSetEqiupInscription != null)
					{
						item.AddItem(itemSetEqiupInscription);
					}

					// Fight power changes only in the equipped branch, and only when positive.
					if (pakcet.i32FightPower > 0)
					{
						User.Instance.HerosInvetory.SetFightPower(pakcet.i64HeroID, pakcet.i32FightPower);
					}
				}

				// The material count is set to the server's after-use total rather than
				// decremented.
				User.Instance.ItemInventory.SetItemNum(pakcet.i64NeedItemID, (eITEM_POSTYPE)pakcet.i16NeedItemPosType, pakcet.i16NeedItemItemPos, pakcet.i64AfterNeedItemNum);

				// Item data is rebuilt only when the pooled ITEM was filled, i.e. it has a
				// positive item unique.
				if (item.i32ItemUnique > 0)
				{
					NrTSingleton<ItemManager>.Instance.ItemMakeByItemData(ref item);
				}

                ITEM_INFO itemInfo = null;
                UISmithy_Inscription UI = UIFormManager.Instance.FindUIForm<UISmithy_Inscription>("Lobby_InDoor_Smithy_Inscription");
                if (UI != null)
			    {
				    UI.InitStockStone();
                    itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(item.i32ItemUnique);
				    // The item's quality level selects the inscription cost row, and the form is
				    // updated only if a row exists.
				    NrTableItem_InscriptionCost inscription = NrTSingleton<TableItem_InscriptionCost>.Instance.GetItem_Inscription(itemInfo.i32QualityLevel);

                    if (inscription != null)
					    UI.SetInscriptionInfo(inscription);

					// The detail view is opened here, not just looked up, so it shows the
					// inscribed item.
					UIItemDetailViewManager viewManager = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView", TsLoadRequest.LoadType.None, "UI Root (2D)");
					if (viewManager != null)
					{
						ITEM item_ = ObjectPools.Acquire<ITEM>();
                        // Item info is looked up again by the packet's item unique to get the item
                        // type used below.
                        itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(pakcet.i32ItemUnique);

                        if (pakcet.i64HeroID > 0)
						{
							// The equipped item is read by hero and by the equip slot converted
							// from the item position.
							User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(pakcet.i64HeroID, (eEQUIPITEM_POSTYPE)pakcet.i16ItemPos, ref item_);
						}
						else
						{
							short i16ItemInvIndex = 0;
							// An inventory item is found by item type, item ID and item unique;
							// the returned index is not used afterwards.
							ITEM oItem = User.Instance.ItemInventory.GetItemInvBySerialNumber(itemInfo.eItemType, pakcet.i64ItemID, pakcet.i32ItemUnique, ref i16ItemInvIndex);
							if (oItem != null)
							{
								item_.AddItem(oItem);
							}
						}

						viewManager.SetInfo(item_, Define_Item.GetEquipPosTypeByItemType(itemInfo.eItemType), eWEAPON_TYPE.ALL,
							UIItemDetailViewManager.eWINDOW_STATE.SMITHY, UIItemDetailViewManager.eWindowPosition.eNormal, eUI_FORM.eUIForm_NONE, 0L);

						UI.SetInscriptionButtonHoldCalcel();
						// The second pooled ITEM is released once the detail view has been set.
						ObjectPools.Release(item_);
					}
			    }
				ObjectPools.Release(item);
			}
			else
			{
                Debug.LogError($"GS_ITEM_INSCRIPTION_ACK Result : {pakcet.i32Result} SubResult:{pakcet.i32SubResult} SkillUnique : {pakcet.i32SkillUnique} InscriptionLevel:{pakcet.iInscriptionLevel}");
			}

			return iSize;
        }
        #endregion

	}
}
