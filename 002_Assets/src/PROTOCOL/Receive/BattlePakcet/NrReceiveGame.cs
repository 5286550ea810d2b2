/*
 * Handlers in a partial receive class that turn server battle and lobby packets into client state.
 * Each one deserializes its packet from the byte buffer at the given offset. It then writes into
 * shared singletons such as User, SpawnManager, UIBattle and ActorManager, and drives UI forms and
 * stage changes. Finally it returns the count the deserializer reports through its out parameter,
 * and the multi-record handlers add those counts into a running byte length. Leaving a battle
 * either goes through Battle or sends a lobby-entry request directly, and the lobby-entry reply
 * then picks which stage to move to from the current stage and the User flags.
 */
using System.Collections.Generic;
using MelreLix;
using GameStage;
using Teldetec.COMMON;
using UnityEngine;

namespace PROTOCOL
{
	internal partial class NrReceiveGame : BaseReceive
	{
		/// <summary>
		/// On a zero result, clears the room unique to -1, sets zone 1 and copies floor, map,
		/// scenario and difficulty into SpawnManager so the next battle load uses them. It then
		/// switches to the battle view and moves the scenario select form into its re-battle state.
		/// On any other result it plays the failure sound, shows a notice for four known codes and
		/// switches repeat battle off. The method returns the value the deserializer wrote into
		/// iIndex.
		/// </summary>
		public static int GS_BATTLE_ROOM_AGAIN_ACK(byte[] btBuffer, int iIndex)
		{
			object obj = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.GAME.GS_BATTLE_ROOM_AGAIN_ACK));
			PROTOCOL.GAME.GS_BATTLE_ROOM_AGAIN_ACK gS_BATTLE_ROOM_AGAIN_ACK = (PROTOCOL.GAME.GS_BATTLE_ROOM_AGAIN_ACK)obj;
			if (gS_BATTLE_ROOM_AGAIN_ACK.i32result == 0)
			{
				User.Instance.BattleRoomUnique = -1L;
				User.Instance.ZoneIndex = 1;
				SpawnManager.Instance.CurrentFloorUnique = gS_BATTLE_ROOM_AGAIN_ACK.FloorUnique;
				SpawnManager.Instance.CurrentBattleMapID = gS_BATTLE_ROOM_AGAIN_ACK.BattleMapID;
				SpawnManager.Instance.CurrentScenarioID = gS_BATTLE_ROOM_AGAIN_ACK.ScenarioID;
				SpawnManager.Instance.CurrentBattleMapDifficultLevel = gS_BATTLE_ROOM_AGAIN_ACK.DifficultyLevel;
				if (TsAudioManager.Instance.CurrentAudioListener != null)
				{
					// Unparenting keeps the listener from being moved or destroyed together with
					// its current parent object while the view changes.
					TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
				}
				foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Battle, null, null);
				UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
				UIEnterBattle_Scenario uIEnterBattle_Scenario = UIFormManager.Instance.FindUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");
				if (uIEnterBattle_Scenario != null)
				{
					uIEnterBattle_Scenario.MoveReBattleState();
				}
			}
			else
			{
				TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
				// Result codes other than these four get only the failure sound, with no notice.
				switch ((eRESULT)gS_BATTLE_ROOM_AGAIN_ACK.i32result)
				{
				case eRESULT.ER_NOT_FIND_ITEM:
					UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("76"), 2.5f, 0f);
					break;
				case eRESULT.ER_NOT_FIND_BATTLEMAP:
					UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("77"), 2.5f, 0f);
					break;
				case eRESULT.ER_DONT_SUB_INVENTORY:
					UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetText("notify", "173"), 2.5f, 0f);
					break;
				case eRESULT.ER_NOT_FIND_ACTION_POWER:
					UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("92"), 2.5f, 0f);
					break;
				}
				// Runs for every nonzero result, so a refused re-entry always stops an automatic
				// repeat loop.
				User.Instance.EnableRepeatBattle(false);
			}
			return iIndex;
		}

		/// <summary>
		/// Resets the time scale, applies one optional user sub-data value, then ends the battle.
		/// If a Battle instance exists, it handles leaving the room. Otherwise the lobby-entry
		/// request is sent here, and its reply arrives in GS_LOBBYROOM_MYIN_ACK.
		/// </summary>
		public static int GS_BATTLE_ROOM_OUT_ACK(byte[] btBuffer, int iIndex)
		{
			object obj = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.GAME.GS_BATTLE_ROOM_OUT_ACK));
			PROTOCOL.GAME.GS_BATTLE_ROOM_OUT_ACK gS_BATTLE_ROOM_OUT_ACK = (PROTOCOL.GAME.GS_BATTLE_ROOM_OUT_ACK)obj;
			UnityEngine.Debug.Log(string.Format("{0}", gS_BATTLE_ROOM_OUT_ACK.Battleunique));
			// A time scale of 1 restores normal game speed in case the battle left it slowed or
			// paused.
			UnityEngine.Time.timeScale = 1f;
			// A type of zero or below means the packet carries no sub-data to apply.
			if (gS_BATTLE_ROOM_OUT_ACK.i16UserSubDataType > 0)
			{
				User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)gS_BATTLE_ROOM_OUT_ACK.i16UserSubDataType, gS_BATTLE_ROOM_OUT_ACK.i64UserSubDataValue);
			}
			if (Battle.Instance != null)
			{
				Battle.Instance.Battle_Room_Out();
			}
			else
			{
				User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
			}
			return iIndex;
		}

		/// <summary>
		/// Reads a header and then subPacketCnt hero records laid end to end after it. For each
		/// record it fills a pooled player-create event, runs it, and marks that battle slot as
		/// loaded in UIBattle. Returns the header length plus every record length. For example, a
		/// header of 20 bytes and two records of 40 bytes each return 100.
		/// </summary>
		public static int GS_BATTLE_HERO_CREATE_NFY(byte[] btBuffer, int iIndex)
		{
			int num = 0;
			PROTOCOL.GAME.GS_BATTLE_HERO_CREATE_NFY gS_BATTLE_HERO_CREATE_NFY = (PROTOCOL.GAME.GS_BATTLE_HERO_CREATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out num, typeof(PROTOCOL.GAME.GS_BATTLE_HERO_CREATE_NFY));
			int result = num;
			for (int i = 0; i < gS_BATTLE_HERO_CREATE_NFY.subPacketCnt; i++)
			{
				// Each record is read at iIndex + result, so result must already include the
				// header and all earlier records. Adding num before this read would make the loop
				// skip data.
				PROTOCOL.GAME.GS_BATTLE_HERO_SUB_PACKET gS_BATTLE_HERO_SUB_PACKET = (PROTOCOL.GAME.GS_BATTLE_HERO_SUB_PACKET)ReceivePakcet.DeserializePacket(btBuffer, iIndex + result, out num, typeof(PROTOCOL.GAME.GS_BATTLE_HERO_SUB_PACKET));
				result += num;
				EPUEventPlayerCreate ePUEventPlayerCreate = Core.Memory.ObjectPools.Acquire<EPUEventPlayerCreate>();
				string text = TKString.NEWString(gS_BATTLE_HERO_SUB_PACKET.Hero.UserName);
				// A null name becomes the empty string, so Set never receives null.
				if (text == null)
				{
					text = string.Empty;
				}
				ePUEventPlayerCreate.Set(gS_BATTLE_HERO_SUB_PACKET.Hero.BattleSlot, gS_BATTLE_HERO_SUB_PACKET.Hero.CharUnique, gS_BATTLE_HERO_SUB_PACKET.Hero.Kind, gS_BATTLE_HERO_SUB_PACKET.Hero.UserID, text, gS_BATTLE_HERO_SUB_PACKET.Hero.MaxHP, gS_BATTLE_HERO_SUB_PACKET.Hero.SkillCharge, new UnityEngine.Vector3(gS_BATTLE_HERO_SUB_PACKET.Hero.x, gS_BATTLE_HERO_SUB_PACKET.Hero.y, gS_BATTLE_HERO_SUB_PACKET.Hero.z), gS_BATTLE_HERO_SUB_PACKET.Hero.Level, gS_BATTLE_HERO_SUB_PACKET.Hero.Grade, gS_BATTLE_HERO_SUB_PACKET.Hero.Rarity, gS_BATTLE_HERO_SUB_PACKET.Hero.isFighting, gS_BATTLE_HERO_SUB_PACKET.EquipItem, gS_BATTLE_HERO_SUB_PACKET.Hero.AddSpeed, gS_BATTLE_HERO_SUB_PACKET.Hero.i32DummyTeamID, gS_BATTLE_HERO_SUB_PACKET.Hero.i64ConditionAtb);
				ePUEventPlayerCreate.ClientAction();
				// Battle slots are 1-based here: slot 1 marks index 0 and slot 3 marks index 2.
				UIBattle.Instance.CharacterLoad[gS_BATTLE_HERO_SUB_PACKET.Hero.BattleSlot - 1] = true;
			}
			return result;
		}

		/// <summary>
		/// Stores the raid room unique, the RAID room type and zone 1. It then steps over the
		/// per-user records and closes the team edit dialog if that dialog is showing. Next it
		/// enables the battle view and points SpawnManager at the raid map before entering the raid
		/// stage. The scenario ID is forced to 0, and the randomMap value serves both as the random
		/// map index and as the floor unique.
		/// </summary>
		public static int GS_RAIDBATTLE_CREATE_NFY(byte[] btBuffer, int iIndex)
		{
			int num = 0;
			PROTOCOL.GAME.GS_RAIDBATTLE_CREATE_NFY gS_RAIDBATTLE_CREATE_NFY = (PROTOCOL.GAME.GS_RAIDBATTLE_CREATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out num, typeof(PROTOCOL.GAME.GS_RAIDBATTLE_CREATE_NFY));
			int result = num;
			User.Instance.BattleRoomUnique = gS_RAIDBATTLE_CREATE_NFY.i64Battleunique;
			User.Instance.eRoomType = eBattleRoomType.eBattleRoomType_RAID;
			User.Instance.ZoneIndex = 1;
			for (int i = 0; i < gS_RAIDBATTLE_CREATE_NFY.subPacketCnt; i++)
			{
				// Each user record is read only to add its length to result, so the return value
				// lands past all of them.
				ReceivePakcet.DeserializePacket(btBuffer, iIndex + result, out num, typeof(BattleRoomUser));
				result += num;
			}
			UIBattleTeamEdit uIForm = UIFormManager.Instance.GetUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg", "UI Root (2D)", TsLoadRequest.LoadType.None);
			if (uIForm != null)
			{
				// The dialog is closed only while it is active in the hierarchy. Event raids use a
				// separate close path from the normal close button.
				if (((Component)uIForm).gameObject.activeInHierarchy)
				{
					if (User.Instance.IsEventRaid)
					{
						uIForm.Temp_CloseByEventRaid();
					}
					else
					{
						uIForm.BtnClick_ClosePanel();
					}
				}
			}
			foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Battle, null, null);
			User.Instance.RandomMapIndex = gS_RAIDBATTLE_CREATE_NFY.randomMap;
			SpawnManager.Instance.CurrentBattleMapID = (int)gS_RAIDBATTLE_CREATE_NFY.Mapindex;
			SpawnManager.Instance.CurrentFloorUnique = gS_RAIDBATTLE_CREATE_NFY.randomMap;
			SpawnManager.Instance.CurrentScenarioID = 0;
			UnityEngine.Debug.LogError(string.Format("GS_RAIDBATTLE_CREATE_NFY {0}, {1}", (int)gS_RAIDBATTLE_CREATE_NFY.Mapindex, gS_RAIDBATTLE_CREATE_NFY.randomMap));
			// From the lobby, the raid stage is pushed onto the stage stack. From any other stage
			// it is moved to instead.
			if (ID.Lobby == (ID)InHouse.Framework.StageSystem.GetCurrentStageID())
			{
				InHouse.Framework.StageSystem.PushStage<StgRaid>(false);
			}
			else
			{
				InHouse.Framework.StageSystem.MoveStage<StgRaid>();
			}
			return result;
		}

		/// <summary>
		/// Works in two phases. First it parses every item record into a list, rewriting the counts
		/// of items that carry one specific attribute. Then, only when iResult is zero, it applies
		/// hero experience, unlock conditions, items, workshop times, sub-data, dungeon completion
		/// and action power, and plays the result screen. A nonzero iResult shows only the fail
		/// popup. The item records are parsed and the offset advanced in both cases, so the return
		/// value always covers the whole packet.
		/// </summary>
		public static int GS_SINGLE_BATTLE_FINISH_ACK(byte[] btBuffer, int iIndex)
		{
			int num = 0;
			// Cleared first so it stays zero unless an item record below sets it. It is cleared
			// again at once when the matching hero is already owned.
			User.Instance.i16HeroGetConditionUnique = 0;
			PROTOCOL.GAME.GS_SINGLE_BATTLE_FINISH_ACK gS_SINGLE_BATTLE_FINISH_ACK = (PROTOCOL.GAME.GS_SINGLE_BATTLE_FINISH_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out num, typeof(PROTOCOL.GAME.GS_SINGLE_BATTLE_FINISH_ACK));
			int result = num;
			List<cl_ITEM_DATA> list = new List<cl_ITEM_DATA>();
			for (int i = 0; i < gS_SINGLE_BATTLE_FINISH_ACK.subPacketCnt; i++)
			{
				cl_ITEM_DATA cl_ITEM_DATA = (cl_ITEM_DATA)ReceivePakcet.DeserializePacket(btBuffer, iIndex + result, out num, typeof(cl_ITEM_DATA));
				result += num;
				// A null record is logged and skipped, but its length was already added to result
				// above, so the offset stays correct.
				if (cl_ITEM_DATA == null)
				{
					UnityEngine.Debug.LogError("BattleItem == null");
				}
				else
				{
					ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(cl_ITEM_DATA.clItem.i32ItemUnique);
					if (itemInfo != null)
					{
						// For an item with this attribute, the sender index is taken as a hero
						// unlock condition. If the hero group is already owned, the item count
						// becomes points from the owned rarity, the table rarity and the potential
						// points. Otherwise the count is forced to 1 and repeat battle is stopped.
						if (itemInfo.IsItemAtb(549755813888L))
						{
							User.Instance.i16HeroGetConditionUnique = (short)cl_ITEM_DATA.i32SenderIndex;
							NrTableHero_Unlock_Info heroUnlockInfo = foundation.NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfo(User.Instance.i16HeroGetConditionUnique);
							if (heroUnlockInfo != null && User.Instance.HerosInvetory.GetHeroInfoByHeroGroup(heroUnlockInfo.i16HeroGroup) != null)
							{
								clHeroInfo heroInfoByHeroGroup = User.Instance.HerosInvetory.GetHeroInfoByHeroGroup(heroUnlockInfo.i16HeroGroup);
								NrTableCharInfo nrTableCharInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(heroUnlockInfo.i32CharKind);
								User.Instance.i16HeroGetConditionUnique = 0;
								cl_ITEM_DATA.clItem.i64ItemNum = Define_Item.GetPointHeroRarity(heroInfoByHeroGroup.byRarity, nrTableCharInfo.i32HeroRarity, nrTableCharInfo.i32Potential_Point);
							}
							else
							{
								if (User.Instance.IsRepeatBattle())
								{
									User.Instance.EnableRepeatBattle(false);
								}
								cl_ITEM_DATA.clItem.i64ItemNum = 1L;
							}
						}
						// This branch and the one below both add the record, so every non-null
						// record ends up in the list.
						list.Add(cl_ITEM_DATA);
					}
					else
					{
						list.Add(cl_ITEM_DATA);
					}
				}
			}
			// Blur is turned off before the result check, so both the success and the failure
			// paths get an unblurred screen.
			ShaderUtility.EnabledBlur(false);
			if (gS_SINGLE_BATTLE_FINISH_ACK.iResult == 0)
			{
				UIBattle.Instance.i16HeroConditionUnique = gS_SINGLE_BATTLE_FINISH_ACK.i16HeroConditionUnique;
				User.Instance.IsEventRaid = gS_SINGLE_BATTLE_FINISH_ACK.IsEventRaid;
				// There are seven fixed finish slots, and a hero ID of zero marks an empty slot.
				// Index j is passed through so UI slot positions match packet positions.
				for (int j = 0; j < 7; j++)
				{
					clGS_CHAR_BATTLE_FINISH_DATA finishData = gS_SINGLE_BATTLE_FINISH_ACK.CharBattleFinishData[j];
					if (finishData.i64HeroID == 0L)
					{
						continue;
					}
					User.Instance.HerosInvetory.SetExp(finishData.i64HeroID, finishData.currentExp, (short)finishData.currentLevel);
					// Fight power is written only when positive, so a zero keeps the hero's
					// existing value.
					if (finishData.i32FightPower > 0)
					{
						User.Instance.HerosInvetory.SetFightPower(finishData.i64HeroID, finishData.i32FightPower);
					}
					UIBattle.Instance.SetBattleFinishData(finishData, j);
				}
				// The two arrays are parallel by index over 20 entries, and entries whose
				// condition unique is zero or below are skipped.
				for (int k = 0; k < 20; k++)
				{
					if (gS_SINGLE_BATTLE_FINISH_ACK.i16ConditionUnique[k] > 0)
					{
						User.Instance.SetHeroUnlockCondition(gS_SINGLE_BATTLE_FINISH_ACK.i16ConditionUnique[k], gS_SINGLE_BATTLE_FINISH_ACK.i64ConditionValue[k]);
					}
				}
				// In guild raids the option button is turned off, and the notice text depends only
				// on whether i32BattleResult equals 33.
				if (User.Instance.eRoomType == eBattleRoomType.GUILDRAID)
				{
					User.Instance.IsOptionBtn = false;
					if (gS_SINGLE_BATTLE_FINISH_ACK.i32BattleResult == 33)
					{
						UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("74"), 2.5f, 0f);
					}
					else
					{
						UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("75"), 2.5f, 0f);
					}
				}
				UIBattle.Instance.i32BattleResult = gS_SINGLE_BATTLE_FINISH_ACK.i32BattleResult;
				long num2 = 0L;
				long num3 = 0L;
				// SetItemAddDec fills two counters by reference, and the second is used as the
				// amount added. Both are reset for each item so a value cannot carry over. An item
				// reporting an added amount of 0 or less is logged and left off the result screen.
				for (int l = 0; l < list.Count; l++)
				{
					num2 = 0L;
					num3 = 0L;
					User.Instance.SetItemAddDec(list[l], ref num2, ref num3);
					if (num3 <= 0)
					{
						UnityEngine.Debug.LogError("GS_BATTLE_FINISH_ACK ItemUnique:" + list[l].clItem.i32ItemUnique + " ItemID:" + list[l].clItem.i64ItemID + " Addnum:" + num3);
					}
					else
					{
						UIBattle.Instance.SetItem(list[l].clItem, num3);
					}
				}
				// Sorting runs once, after every item has been added.
				UIBattle.Instance.SortMoney();
				// Checks five workshop slots, and only a positive completion time overwrites local
				// data. Slots with no local entry are left alone.
				for (byte b = 0; b < 5; b++)
				{
					if (gS_SINGLE_BATTLE_FINISH_ACK._Agit_Work_Data_Item_Make[b].i64CompleteTime <= 0)
					{
						continue;
					}
					Agit_Work_Data agitWorkDataBySlotIndex = User.Instance.GetAgitWorkDataBySlotIndex(b);
					if (agitWorkDataBySlotIndex != null)
					{
						agitWorkDataBySlotIndex.i64CompleteTime = gS_SINGLE_BATTLE_FINISH_ACK._Agit_Work_Data_Item_Make[b].i64CompleteTime;
					}
				}
				if (gS_SINGLE_BATTLE_FINISH_ACK.i16UserSubDataType > 0)
				{
					User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)gS_SINGLE_BATTLE_FINISH_ACK.i16UserSubDataType, gS_SINGLE_BATTLE_FINISH_ACK.i64UserSubDataValue);
				}
				// A negative index means no dungeon was completed. Otherwise rank rewards, dungeon
				// completion and repeat rewards are stored, and any open stage select form is
				// refreshed with the rank group.
				if (gS_SINGLE_BATTLE_FINISH_ACK._CompleteDungeonData.i16Index >= 0)
				{
					User.Instance.SetScenarioRankReward(gS_SINGLE_BATTLE_FINISH_ACK._ScenarioRankRewardInfo);
					User.Instance.SetCompleteDungeon(gS_SINGLE_BATTLE_FINISH_ACK._CompleteDungeonData);
					User.Instance.SetBattleRepeatReward(gS_SINGLE_BATTLE_FINISH_ACK._BattleRepeatRewardInfo);
					UIBattleStageSelect uIForm = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
					if (uIForm != null)
					{
						uIForm.SetEpisodeRankRewardInfo(gS_SINGLE_BATTLE_FINISH_ACK._ScenarioRankRewardInfo.i16RankGroupIndex);
					}
				}
				UIBattle.Instance.PlayBattleResult();
				// The camera controller is added only when FinishResult is set and a main camera
				// exists, and it receives that same FinishResult.
				if (UIBattle.Instance.FinishResult && UnityEngine.Camera.main != null)
				{
					ActionCameraController actionCameraController = UnityEngine.Camera.main.gameObject.AddComponent<ActionCameraController>();
					actionCameraController.BattleResult = UIBattle.Instance.FinishResult;
				}
				User.Instance.SetActionPower(gS_SINGLE_BATTLE_FINISH_ACK._ActionPower);
			}
			else
			{
				// On failure none of the hero, item or workshop data above is applied, although
				// the item parsing and the condition reset at the top have already run.
				Battle.Instance.BattleFailPopUp((eRESULT)gS_SINGLE_BATTLE_FINISH_ACK.iResult);
			}
			return result;
		}

		/// <summary>
		/// Stores the knockback target position on the actor's SPU component. A character unique
		/// with no matching actor is ignored, and the packet is still consumed.
		/// </summary>
		public static int GS_POSITION_KNOCKBACK_NFY(byte[] btBuffer, int iIndex)
		{
			int num = 0;
			PROTOCOL.GAME.GS_POSITION_KNOCKBACK_NFY gS_POSITION_KNOCKBACK_NFY = (PROTOCOL.GAME.GS_POSITION_KNOCKBACK_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out num, typeof(PROTOCOL.GAME.GS_POSITION_KNOCKBACK_NFY));
			Actor actor = ActorManager.Instance.GetActor(gS_POSITION_KNOCKBACK_NFY.CharUnique);
			if (actor != null)
			{
				actor.MonoSPU._v3KnockbackPos = new UnityEngine.Vector3(gS_POSITION_KNOCKBACK_NFY.x, gS_POSITION_KNOCKBACK_NFY.y, gS_POSITION_KNOCKBACK_NFY.z);
			}
			return num;
		}

		/// <summary>
		/// Acts only when GuildBattleType is -1. State 0 shows notice 9 with the member's name and,
		/// if the matching form is visible, adds that member to it. State 2 and every other state
		/// show notice 10 and clear the raid slot held by that member's user ID.
		/// </summary>
		public static int GS_BATTLERAIDUSER_STATE_NFY(byte[] btBuffer, int iIndex)
		{
			int num = 0;
			PROTOCOL.GAME.GS_BATTLERAIDUSER_STATE_NFY gS_BATTLERAIDUSER_STATE_NFY = (PROTOCOL.GAME.GS_BATTLERAIDUSER_STATE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out num, typeof(PROTOCOL.GAME.GS_BATTLERAIDUSER_STATE_NFY));
			if (gS_BATTLERAIDUSER_STATE_NFY.GuildBattleType == -1)
			{
				UIRaid_Matching uIRaid_Matching = UIFormManager.Instance.GetUIForm<UIRaid_Matching>("Battle_Raid_Matching", "UI Root (2D)", TsLoadRequest.LoadType.None);
				if ((int)gS_BATTLERAIDUSER_STATE_NFY.RaidUserState == 0)
				{
					UIFormManager.Instance.OpenNotify(string.Format(foundation.NrTSingleton<TableText>.Instance.GetText("notify", 9.ToString()), TKString.NEWString(gS_BATTLERAIDUSER_STATE_NFY.MemberData.name)), 2.5f, 0f);
					if (uIRaid_Matching != null && uIRaid_Matching.Visible)
					{
						// The container returns to the pool right after the call, so the form must
						// copy what it needs during SetRaidPartyUserInfo.
						cl_RAIDPARTY_MEMBER_DATA cl_RAIDPARTY_MEMBER_DATA = Core.Memory.ObjectPools.Acquire<cl_RAIDPARTY_MEMBER_DATA>();
						cl_RAIDPARTY_MEMBER_DATA.Add(gS_BATTLERAIDUSER_STATE_NFY.MemberData);
						uIRaid_Matching.SetRaidPartyUserInfo(cl_RAIDPARTY_MEMBER_DATA, false);
						Core.Memory.ObjectPools.Release(cl_RAIDPARTY_MEMBER_DATA);
					}
				}
				else if ((int)gS_BATTLERAIDUSER_STATE_NFY.RaidUserState == 2)
				{
					UIFormManager.Instance.OpenNotify(string.Format(foundation.NrTSingleton<TableText>.Instance.GetText("notify", 10.ToString()), TKString.NEWString(gS_BATTLERAIDUSER_STATE_NFY.MemberData.name)), 2.5f, 0f);
					if (uIRaid_Matching != null && uIRaid_Matching.Visible)
					{
						uIRaid_Matching.InitRaidSlot(0L, gS_BATTLERAIDUSER_STATE_NFY.MemberData.UserID);
					}
				}
				else
				{
					UIFormManager.Instance.OpenNotify(string.Format(foundation.NrTSingleton<TableText>.Instance.GetText("notify", 10.ToString()), TKString.NEWString(gS_BATTLERAIDUSER_STATE_NFY.MemberData.name)), 2.5f, 0f);
					if (uIRaid_Matching != null && uIRaid_Matching.Visible)
					{
						uIRaid_Matching.InitRaidSlot(0L, gS_BATTLERAIDUSER_STATE_NFY.MemberData.UserID);
					}
				}
			}
			return num;
		}

		/// <summary>
		/// A user ID of 0 carries the room-wide scene; any other ID sets EventScene from the user's
		/// own scene field. When a scene starts, chat UI is hidden, auto camera movement stops, and
		/// a camera action component is chosen by map type and scene. When the scene returns to
		/// NONE, the battle forms come back, auto camera movement resumes, and for day raids the
		/// first boss's action child is hidden.
		/// </summary>
		public static int GS_BATTLE_ROOM_USER_EVENTSCENE_NFY(byte[] btBuffer, int iIndex)
		{
			int num = 0;
			PROTOCOL.GAME.GS_BATTLE_ROOM_USER_EVENTSCENE_NFY gS_BATTLE_ROOM_USER_EVENTSCENE_NFY = (PROTOCOL.GAME.GS_BATTLE_ROOM_USER_EVENTSCENE_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out num, typeof(PROTOCOL.GAME.GS_BATTLE_ROOM_USER_EVENTSCENE_NFY));
			if (gS_BATTLE_ROOM_USER_EVENTSCENE_NFY.UserID == 0)
			{
				User.Instance.EventScene = (eBattleRoomEventScene)gS_BATTLE_ROOM_USER_EVENTSCENE_NFY.byBattleEventScene;
				if (User.Instance.EventScene != eBattleRoomEventScene.NONE)
				{
					foundation.NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
					CameraBattle.Instance.SetAutoCameraMoveUse(false);
					NrTableBattle_Map_Info nrTableBattle_Map_Info = foundation.NrTSingleton<TableBattle_Map_Info>.Instance.Get(gS_BATTLE_ROOM_USER_EVENTSCENE_NFY.ScenarioID, gS_BATTLE_ROOM_USER_EVENTSCENE_NFY.BattleMapID);
					if (nrTableBattle_Map_Info != null)
					{
						if (nrTableBattle_Map_Info.eMapType == eBATTLE_MAPTYPE.worldraid)
						{
							if (User.Instance.EventScene == eBattleRoomEventScene.INTRO)
							{
								// World and week boss actions first look for an existing
								// component, so a repeated notification does not stack a second
								// one on the camera.
								WorldBoss_IntroAction worldBoss_IntroAction = UnityEngine.Camera.main.gameObject.GetComponent<WorldBoss_IntroAction>();
								if (worldBoss_IntroAction == null)
								{
									worldBoss_IntroAction = UnityEngine.Camera.main.gameObject.AddComponent<WorldBoss_IntroAction>();
								}
							}
							else if (User.Instance.EventScene == eBattleRoomEventScene.MAIN)
							{
								WorldBoss_MainAction worldBoss_MainAction = UnityEngine.Camera.main.gameObject.GetComponent<WorldBoss_MainAction>();
								if (worldBoss_MainAction == null)
								{
									worldBoss_MainAction = UnityEngine.Camera.main.gameObject.AddComponent<WorldBoss_MainAction>();
								}
							}
							else if (User.Instance.EventScene == eBattleRoomEventScene.APPEAR)
							{
								WorldBoss_AppearAction worldBoss_AppearAction = UnityEngine.Camera.main.gameObject.GetComponent<WorldBoss_AppearAction>();
								if (worldBoss_AppearAction == null)
								{
									worldBoss_AppearAction = UnityEngine.Camera.main.gameObject.AddComponent<WorldBoss_AppearAction>();
								}
							}
						}
						else if (nrTableBattle_Map_Info.eMapType == eBATTLE_MAPTYPE.dayraid)
						{
							if (User.Instance.EventScene == eBattleRoomEventScene.APPEAR)
							{
								WeekBoss_IntroAction weekBoss_IntroAction = UnityEngine.Camera.main.gameObject.GetComponent<WeekBoss_IntroAction>();
								if (weekBoss_IntroAction == null)
								{
									// Map info is set only when the component is newly added, so
									// an existing component keeps its earlier values.
									weekBoss_IntroAction = UnityEngine.Camera.main.gameObject.AddComponent<WeekBoss_IntroAction>();
									weekBoss_IntroAction.SetMapInfo(gS_BATTLE_ROOM_USER_EVENTSCENE_NFY.BattleMapID, gS_BATTLE_ROOM_USER_EVENTSCENE_NFY.FloorUnique, gS_BATTLE_ROOM_USER_EVENTSCENE_NFY.DifficultyLevel);
								}
							}
						}
						else if (nrTableBattle_Map_Info.eMapType == eBATTLE_MAPTYPE.scenario)
						{
							if (User.Instance.EventScene == eBattleRoomEventScene.INTRO)
							{
								NormalBoss_IntroAction normalBoss_IntroAction = UnityEngine.Camera.main.gameObject.AddComponent<NormalBoss_IntroAction>();
								if (normalBoss_IntroAction == null)
								{
									InputTouch.Instance.SetEnable(true);
								}
							}
							else
							{
								NormalBoss_AppearAction normalBoss_AppearAction = UnityEngine.Camera.main.gameObject.AddComponent<NormalBoss_AppearAction>();
								if (normalBoss_AppearAction == null)
								{
									InputTouch.Instance.SetEnable(true);
								}
							}
						}
					}
					// Set for every started scene, whether or not the map lookup succeeded.
					UIBattle.Instance.UseRevivalSkill = true;
				}
				else if (User.Instance.EventScene == eBattleRoomEventScene.NONE)
				{
					UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)");
					UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS", TsLoadRequest.LoadType.None, "UI Root (2D)");
					UIBattle_Main uIBattle_Main = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main", TsLoadRequest.LoadType.None, "UI Root (2D)");
					if (uIBattle_Main != null)
					{
						uIBattle_Main.HideBossHP();
					}
					CameraBattle.Instance.SetAutoCameraMoveUse(true);
					NrTableBattle_Map_Info nrTableBattle_Map_Info2 = foundation.NrTSingleton<TableBattle_Map_Info>.Instance.Get(gS_BATTLE_ROOM_USER_EVENTSCENE_NFY.ScenarioID, gS_BATTLE_ROOM_USER_EVENTSCENE_NFY.BattleMapID);
					if (nrTableBattle_Map_Info2 != null && nrTableBattle_Map_Info2.eMapType == eBATTLE_MAPTYPE.dayraid)
					{
						List<Actor> enemyActorList = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
						if (enemyActorList != null)
						{
							for (int i = 0; i < enemyActorList.Count; i++)
							{
								Actor actor = enemyActorList[i];
								if (actor == null)
								{
									continue;
								}
								// Only the first boss found is changed, because the loop breaks
								// right after it.
								if (actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.Boss)
								{
									Transform child = ScreenUtility.GetChild(actor.Root3DGameObject.transform, "dmaction1");
									child.gameObject.SetActive(false);
									break;
								}
							}
						}
					}
				}
			}
			else
			{
				User.Instance.EventScene = (eBattleRoomEventScene)gS_BATTLE_ROOM_USER_EVENTSCENE_NFY.byUserEventScene;
			}
			return num;
		}

		/// <summary>
		/// A zero result is only logged, and any other result takes no action.
		/// </summary>
		public static int GS_PVP_MATCHING_CANCEL_ACK(byte[] btBuffer, int iIndex)
		{
			PROTOCOL.GAME.GS_PVP_MATCHING_CANCEL_ACK gS_PVP_MATCHING_CANCEL_ACK = (PROTOCOL.GAME.GS_PVP_MATCHING_CANCEL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.GAME.GS_PVP_MATCHING_CANCEL_ACK));
			if (gS_PVP_MATCHING_CANCEL_ACK.result == 0)
			{
				UnityEngine.Debug.Log("PVP MATCHING OK");
			}
			return iIndex;
		}

		/// <summary>
		/// Stores the lobby identity, position, grade and level, resets the map ID to 1, and then
		/// picks a stage change in priority order. ScenarioSelect or Award moves to the lobby, and
		/// so does a set GotoLobby or reload flag. Tutorial and auto battle stages pop when the
		/// stack holds at least 3 stages and otherwise move to the lobby. The lobby itself reloads,
		/// and any other stage stays as it is. For example, from TutorialBattle a stack count of 2
		/// moves to the lobby, while 3 pops back.
		/// </summary>
		public static int GS_LOBBYROOM_MYIN_ACK(byte[] btBuffer, int iIndex)
		{
			object obj = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.GAME.GS_LOBBYROOM_MYIN_ACK));
			PROTOCOL.GAME.GS_LOBBYROOM_MYIN_ACK gS_LOBBYROOM_MYIN_ACK = (PROTOCOL.GAME.GS_LOBBYROOM_MYIN_ACK)obj;
			User.Instance.LobbyUnique = gS_LOBBYROOM_MYIN_ACK.LobbyUnique;
			User.Instance.LobbyCharacterUnique = gS_LOBBYROOM_MYIN_ACK.LobbyCharUnique;
			User.Instance.LobbyGuildID = gS_LOBBYROOM_MYIN_ACK.LobbyGuildID;
			SpawnManager.Instance.CurrentBattleMapID = 1;
			User.Instance.LobbyPosition = new UnityEngine.Vector3(gS_LOBBYROOM_MYIN_ACK.x, gS_LOBBYROOM_MYIN_ACK.y, gS_LOBBYROOM_MYIN_ACK.z);
			User.Instance.LobbyGrade = (byte)gS_LOBBYROOM_MYIN_ACK.Grade;
			User.Instance.LobbyLevel = gS_LOBBYROOM_MYIN_ACK.level;
			ID currentStageID = (ID)InHouse.Framework.StageSystem.GetCurrentStageID();
			UnityEngine.Debug.Log(string.Concat("GS_LOBBYROOM_MYIN_ACK=", currentStageID, "  ", User.Instance.BattleReLaod.IsReLoad, "  ", User.Instance.GotoLobby));
			if (currentStageID == ID.ScenarioSelect || currentStageID == ID.Award)
			{
				InHouse.Framework.StageSystem.MoveStage<StgLobby>();
			}
			else if (User.Instance.GotoLobby || User.Instance.BattleReLaod.IsReLoad)
			{
				InHouse.Framework.StageSystem.MoveStage<StgLobby>();
			}
			else if (currentStageID == ID.TutorialBattle || currentStageID == ID.RaidTutorial || currentStageID == ID.TutorialBattle2 || currentStageID == ID.AutoBattle || currentStageID == ID.AutoBattle2 || currentStageID == ID.AwakenTutorial || currentStageID == ID.TutorialBattle3)
			{
				if (InHouse.Framework.StageSystem.StackCount() >= 3)
				{
					InHouse.Framework.StageSystem.PopStage();
				}
				else
				{
					InHouse.Framework.StageSystem.MoveStage<StgLobby>();
				}
			}
			else if (currentStageID == ID.Lobby)
			{
				InHouse.Framework.StageSystem.ReloadStage();
			}
			if (TsPlatform.IsEditor)
			{
				UnityEngine.Debug.Log(MelreLix.StringBuilder.StringFormat("{0}:{1}", gS_LOBBYROOM_MYIN_ACK.LobbyUnique, gS_LOBBYROOM_MYIN_ACK.LobbyCharUnique));
			}
			return iIndex;
		}

		/// <summary>
		/// Applied only while the lobby is the current stage. In any other stage the packet is
		/// consumed and dropped.
		/// </summary>
		public static int GS_LOBBYROOM_OTHER_CHAR_INFO_NFY(byte[] btBuffer, int iIndex)
		{
			object obj = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.GAME.GS_LOBBYROOM_OTHER_CHAR_INFO_NFY));
			PROTOCOL.GAME.GS_LOBBYROOM_OTHER_CHAR_INFO_NFY gS_LOBBYROOM_OTHER_CHAR_INFO_NFY = (PROTOCOL.GAME.GS_LOBBYROOM_OTHER_CHAR_INFO_NFY)obj;
			if (ID.Lobby == (ID)InHouse.Framework.StageSystem.GetCurrentStageID())
			{
				ActorManager.Instance.SetLobbyActor(gS_LOBBYROOM_OTHER_CHAR_INFO_NFY.LobbyCharUnique, gS_LOBBYROOM_OTHER_CHAR_INFO_NFY);
			}
			return iIndex;
		}

		/// <summary>
		/// Casts AniType to the social animation enum and uses its name as the animator state to
		/// cross-fade into. A value with no named member turns into its digits under ToString.
		/// Afterwards CurrentAniType is cleared to None.
		/// </summary>
		public static int GS_LOBBYCHAR_ANI_ACK(byte[] btBuffer, int iIndex)
		{
			object obj = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.GAME.GS_LOBBYCHAR_ANI_ACK));
			PROTOCOL.GAME.GS_LOBBYCHAR_ANI_ACK gS_LOBBYCHAR_ANI_ACK = (PROTOCOL.GAME.GS_LOBBYCHAR_ANI_ACK)obj;
			Actor actor = ActorManager.Instance.GetActor(gS_LOBBYCHAR_ANI_ACK.CharUnique);
			if (actor != null && actor.animator != null)
			{
				Char_Define.eCharSocialAnimationType eCharSocialAnimationType = (Char_Define.eCharSocialAnimationType)gS_LOBBYCHAR_ANI_ACK.AniType;
				actor.animator.CrossFade(eCharSocialAnimationType.ToString(), 0.2f);
				actor.CurrentAniType = Char_Define.eCharAnimationType.None;
			}
			return iIndex;
		}

		/// <summary>
		/// An actor that has a lobby SPU is switched into its move-to state toward the target.
		/// Otherwise the position is stored through ActorManager under the character unique.
		/// </summary>
		public static int GS_LOBBYCHAR_MOVE_ACK(byte[] btBuffer, int iIndex)
		{
			object obj = ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iIndex, typeof(PROTOCOL.GAME.GS_LOBBYCHAR_MOVE_ACK));
			PROTOCOL.GAME.GS_LOBBYCHAR_MOVE_ACK gS_LOBBYCHAR_MOVE_ACK = (PROTOCOL.GAME.GS_LOBBYCHAR_MOVE_ACK)obj;
			Actor actor = ActorManager.Instance.GetActor(gS_LOBBYCHAR_MOVE_ACK.CharUnique);
			if (actor != null && actor.MonoSPU_LOBBY != null)
			{
				actor.MonoSPU_LOBBY.ChangeState(actor.MonoSPU_LOBBY.spuMoveTo, new UnityEngine.Vector3(gS_LOBBYCHAR_MOVE_ACK.x, gS_LOBBYCHAR_MOVE_ACK.y, gS_LOBBYCHAR_MOVE_ACK.z));
			}
			else
			{
				ActorManager.Instance.SetLobbyActorPos(gS_LOBBYCHAR_MOVE_ACK.CharUnique, new UnityEngine.Vector3(gS_LOBBYCHAR_MOVE_ACK.x, gS_LOBBYCHAR_MOVE_ACK.y, gS_LOBBYCHAR_MOVE_ACK.z));
			}
			return iIndex;
		}
	}
}
