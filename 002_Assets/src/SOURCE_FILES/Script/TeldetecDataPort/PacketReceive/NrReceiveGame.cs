/*
 * Static handlers for incoming game-server packets: agit item making, strategy, work and community
 * support, GM debug commands, and connection setup. Each handler deserializes its own packet type
 * from btBuffer at iIndex through ReceivePakcet.DeserializePacket, applies the contents to the
 * User singleton, UI managers or other singletons, and returns the length that deserialization
 * reported. Many handlers change state only when i32Result equals eRESULT.R_OK and log the packet
 * fields otherwise. Others act on any result. The connect notification installs the encryption
 * keys before it sends the connect request and starts ping checks. The net-check notification
 * sends the server ticks straight back.
 */
using MelreLix;
using Core.Memory;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using System;
using System.Text;
using UnityEngine;
using foundation;

namespace PROTOCOL
{
partial class NrReceiveGame : BaseReceive
{
	/// <summary>
	/// On success this resets the work data for the slot's work type, updates that slot's
	/// Agit_Item_Make record, shows a notice when the player is in the agit, and refreshes the
	/// item-make UI and entrance menu. Whatever the result, it then routes the made item in
	/// _Itemdata into the agit, item or rune inventory.
	/// </summary>
	public static int GS_AGIT_ITEM_MAKE_COMPLETE_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		// iLength is filled by DeserializePacket and is the value returned at the end.
		PROTOCOL.GAME.GS_AGIT_ITEM_MAKE_COMPLETE_ACK accept_packet = (PROTOCOL.GAME.GS_AGIT_ITEM_MAKE_COMPLETE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_AGIT_ITEM_MAKE_COMPLETE_ACK));
		
		// Failures log every field, including the made item's unique, count and rank.
		if(accept_packet.i32Result != (int)eRESULT.R_OK)
		{
			UnityEngine.Debug.LogError( "GS_AGIT_ITEM_MAKE_COMPLETE_ACK Result :" + (eRESULT)accept_packet.i32Result +
				" SubResult:" + accept_packet.i32SubResult +
				" SlotIndex:" + accept_packet.bySlotIndex +
				" ItemUnique:" + accept_packet.i32ItemUnique +
				" ItemNum:" + accept_packet.i64ItemNum +
				" ItemUnique_Make:" + accept_packet._Itemdata.clItem.i32ItemUnique +
				" ItemNum_Make:" + accept_packet._Itemdata.clItem.i64ItemNum +
				" ItemRank_Make:" + accept_packet._Itemdata.clItem.byItemRank);
		}

		if(accept_packet.i32Result == (int)eRESULT.R_OK)
		{
			// The slot index is mapped to a work type by COMMON_Type, and only that work's data is
			// reset.
			byte byWorkType = COMMON_Type.GetAgitWorkTypeBySlotIndex(accept_packet.bySlotIndex);
			User.Instance.InitAgitWorkData(byWorkType);
			
			Agit_Item_Make agitItemMake = User.Instance.GetAgitItemMake(accept_packet.bySlotIndex);
			if(agitItemMake != null)
			{
				// The notice looks up agitItemMake.i32ItemUnique before the assignments below
				// overwrite it, so it names the item the slot held before this packet.
				if(User.Instance.eCurrentLocation == ePlayerLocation.Location_Agit)
				{
					ITEM_INFO itemInfo = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(agitItemMake.i32ItemUnique);
					if(itemInfo != null)
					{
						// The notify text is fetched by key, and its @ItemName@ placeholder is
						// replaced with the item's name.
						string strName = foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("181");
						strName = strName.Replace("@ItemName@", itemInfo.strName);
						
						// The rank becomes a plus prefix, so rank 3 shows as "+3 " followed by the
						// text, displayed for 2.5.
						UIFormManager.Instance.OpenNotify( MelreLix.StringBuilder.StringFormat( "+{0} {1}",accept_packet._Itemdata.clItem.byItemRank, strName),2.5f);
					}
				}
				
				// The slot record takes the packet's unique, count and slot index only after the
				// notice has been built.
				agitItemMake.i32ItemUnique = accept_packet.i32ItemUnique;
				agitItemMake.i64ItemNum = accept_packet.i64ItemNum;
				agitItemMake.bySlotIndex = accept_packet.bySlotIndex;
			}


            // The form is rebuilt only when it exists and is visible; a hidden form is left alone.
            UIAgit_ItemMakeMain uiItemMake = foundation.NrTSingleton<UIAgit_Manager>.Instance.GetUIForm(UIAgit_Manager.eAGIT_UI_TYPE.BUILDING_MAKEITEM) as UIAgit_ItemMakeMain;
			if(uiItemMake != null && uiItemMake.Visible)
				uiItemMake.Initialize();

			foundation.NrTSingleton<UIAgit_Manager>.Instance.RefreshEntranceMenu();
		}
		
		// This runs even when i32Result is not R_OK. If ItemManager has no info for the made
		// item's unique, nothing is added anywhere.
		ITEM_INFO info2 = foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(accept_packet._Itemdata.clItem.i32ItemUnique);
		if(info2 != null)
		{
			// Items whose info has attribute 1024 set go to the agit inventory with their count
			// and state attributes instead of the item inventory.
			if(info2.IsItemAtb(1024L))
			{
				User.Instance.SetAgitInventoryItem(accept_packet._Itemdata.clItem.i32ItemUnique, accept_packet._Itemdata.clItem.i64ItemNum, accept_packet._Itemdata.clItem.i64StateAtb);
			}
			else if(info2.eItemType != eItem_Type.RUNE)
			{
				User.Instance.ItemInventory.AddItem(accept_packet._Itemdata.clItem);
			}
			else
			{
				// 룬 조각 정보 추가.
				clRUNE_INFO rune = ObjectPools.Acquire<clRUNE_INFO>();
				// The rune type comes from the packet's ItemIvnSlot field, cast to eRUNETYPE. The
				// record is a pooled object filled here.
				rune.eRuneType = (COMMON_Type.eRUNETYPE)accept_packet._Itemdata.ItemIvnSlot;
				rune.i32RuneUnique = accept_packet._Itemdata.clItem.i32ItemUnique;
				rune.i64RuneNum = accept_packet._Itemdata.clItem.i64ItemNum;
				rune.i64StateAtb = accept_packet._Itemdata.clItem.i64StateAtb;
				User.Instance.RuneInventory.AddRuneInvenInfo(rune);
				// The pooled record goes back to the pool after AddRuneInvenInfo returns.
				ObjectPools.Release(rune);
			}
		}
		
		return iLength;
	}
	
	/// <summary>
	/// On success this stores the user sub-data type and value and the packet's hearts value, then
	/// rebuilds the item-make form if it is visible.
	/// </summary>
	public static int GS_AGIT_ITEM_MAKE_SLOT_OPEN_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_AGIT_ITEM_MAKE_SLOT_OPEN_ACK accept_packet = (PROTOCOL.GAME.GS_AGIT_ITEM_MAKE_SLOT_OPEN_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_AGIT_ITEM_MAKE_SLOT_OPEN_ACK));
		
		if(accept_packet.i32Result != (int)eRESULT.R_OK)
		{
			UnityEngine.Debug.LogError( "GS_AGIT_ITEM_MAKE_SLOT_OPEN_ACK Result :" + (eRESULT)accept_packet.i32Result +
				" SubResult:" + accept_packet.i32SubResult +
				" SlotIndex:" + accept_packet.bySlotIndex +
				" UserSubDataType:" + accept_packet.i16UserSubDataType +
				" UserSubDataValue:" + accept_packet.i64UserSubDataValue +
				" Hearts_After:" + accept_packet.i64Hearts_After);
		}
		
		if(accept_packet.i32Result == (int)eRESULT.R_OK)
		{
			// The raw i16 type is cast to eUSERSUBDATA_TYPE to pick which sub-data entry receives
			// the value.
			User.Instance.SetUserSubData((eUSERSUBDATA_TYPE)accept_packet.i16UserSubDataType, accept_packet.i64UserSubDataValue);
			User.Instance.SetHearts(accept_packet.i64Hearts_After, true);

			UIAgit_ItemMakeMain uiItemMake = foundation.NrTSingleton<UIAgit_Manager>.Instance.GetUIForm(UIAgit_Manager.eAGIT_UI_TYPE.BUILDING_MAKEITEM) as UIAgit_ItemMakeMain;
			if(uiItemMake != null && uiItemMake.Visible)
				uiItemMake.Initialize();
		}

		return iLength;
	}

	/// <summary>
	/// On success this stores the new work data and the packet's iron and wood values, then
	/// switches the agit menu to BUILDING_POP.
	/// </summary>
	public static int GS_AGIT_STRATEGY_START_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_AGIT_STRATEGY_START_ACK accept_packet = (PROTOCOL.GAME.GS_AGIT_STRATEGY_START_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_AGIT_STRATEGY_START_ACK));
		
		if(accept_packet.i32Result != (int)eRESULT.R_OK)
		{
			UnityEngine.Debug.LogError( "GS_AGIT_STRATEGY_START_ACK Result :" + (eRESULT)accept_packet.i32Result +
				" SubResult:" + accept_packet.i32SubResult +
				" StrategyOption:" + (eAGIT_STRATEGY_OPTION)accept_packet.byAgitStrategyOption +
				" Iron_After:" + accept_packet.i64Iron_After +
				" Wood_After:" + accept_packet.i64Wood_After);
		}
		
		if(accept_packet.i32Result == (int)eRESULT.R_OK)
		{
			User.Instance.SetAgitWorkData(accept_packet._Agit_Work_Data);
			User.Instance.SetAgitIron(accept_packet.i64Iron_After, true);
			User.Instance.SetAgitWood(accept_packet.i64Wood_After, true);

			foundation.NrTSingleton<UIAgit_Manager>.Instance.SetAgitMenu(eAGIT_BUILDING_TYPE.BUILDING_POP);
		}

		return iLength;
	}

	/// <summary>
	/// Every result is logged at error level, success included. On success it updates the level of
	/// the matching strategy, recalculates strategy options and resets the work data mapped from
	/// the strategy option. The entrance menu refreshes either way.
	/// </summary>
	public static int GS_AGIT_STRATEGY_COMPLETE_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_AGIT_STRATEGY_COMPLETE_ACK accept_packet = (PROTOCOL.GAME.GS_AGIT_STRATEGY_COMPLETE_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_AGIT_STRATEGY_COMPLETE_ACK));

		UnityEngine.Debug.LogError( "GS_AGIT_STRATEGY_COMPLETE_ACK Result :" + (eRESULT)accept_packet.i32Result +
			" SubResult:" + accept_packet.i32SubResult +
			" StrategyOption:" + (eAGIT_STRATEGY_OPTION)accept_packet.byAgitStrategyOption +
			" Level:" + accept_packet.byLevel);

		if(accept_packet.i32Result == (int)eRESULT.R_OK)
		{
			// If no strategy record exists for the option, the level is not stored, but the
			// recalculation and work reset below still run.
			Agit_Strategy_Data strategy = User.Instance.GetAgitStrategyData(accept_packet.byAgitStrategyOption);
			if(strategy != null)
			{
				strategy.byLevel = accept_packet.byLevel;
			}
			
			// This comes after the level write so the recalculation sees the new level.
			User.Instance.CalcAgitStrategyOption();

			byte work = COMMON_Type.GetAgitWorkTypeByStrategy(accept_packet.byAgitStrategyOption);
			User.Instance.InitAgitWorkData(work);
		}

		// This runs outside the result check, so a failed completion still refreshes the menu.
		foundation.NrTSingleton<UIAgit_Manager>.Instance.RefreshEntranceMenu();
		return iLength;
	}

	/// <summary>
	/// Failures are logged, but the community user ID update still happens whenever the packet's
	/// user ID matches the local user, whatever the result. The returned length is a copy of
	/// iLength.
	/// </summary>
	public static int GS_AGIT_WORK_COMMUNITY_SUPPORT_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_AGIT_WORK_COMMUNITY_SUPPORT_ACK accept_packet = (PROTOCOL.GAME.GS_AGIT_WORK_COMMUNITY_SUPPORT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_AGIT_WORK_COMMUNITY_SUPPORT_ACK));

		int iCheckLength = iLength;
		
		if(accept_packet.i32Result != (int)eRESULT.R_OK)
		{
			UnityEngine.Debug.LogError( "GS_AGIT_WORK_COMMUNITY_SUPPORT_ACK Result:" + accept_packet.i32Result +
				" WorkID_Count:" + accept_packet.i32WorkID_Count);
		}
		
		// Packets for other users change nothing locally.
		if(accept_packet.i64UserID == User.Instance.UserID)
		{
			User.Instance.InitAgitWorkCommunity_UserID(accept_packet.i32Index, accept_packet.i64AgitWorkCommunity_UserID);
		}

		return iCheckLength;
	}
	
	/// <summary>
	/// This copies all 60 community user IDs into User by index, then refreshes the lobby's
	/// work-support display. The loop bound is fixed, so the packet's array must hold at least 60
	/// entries.
	/// </summary>
	public static int GS_AGIT_WORK_COMMUNITY_GET_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_AGIT_WORK_COMMUNITY_GET_ACK accept_packet = (PROTOCOL.GAME.GS_AGIT_WORK_COMMUNITY_GET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_AGIT_WORK_COMMUNITY_GET_ACK));

		for(int i = 0; i < 60; ++i)
		{
			User.Instance.SetAgitWorkCommunity_UserID(i, accept_packet.i64AgitWorkCommunity_UserID[i]);
		}


        // The lobby form is looked up by name, and it is updated only if it is currently found.
        UILobbyMain uiMain = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
		if(uiMain != null)
			uiMain.SetAgitWorkSupport();
		
		return iLength;
	}
	
	/// <summary>
	/// For each work type from 0 up to MAX-1, this replaces local work data with the packet's entry
	/// at that index. The packet array must therefore have an entry for every work type.
	/// </summary>
	public static int GS_AGIT_WORK_GET_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_AGIT_WORK_GET_ACK accept_packet = (PROTOCOL.GAME.GS_AGIT_WORK_GET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_AGIT_WORK_GET_ACK));

		Agit_Work_Data data = null;
		for(byte i = 0; i < (byte)eAGIT_WORK_TYPE.MAX; ++i)
		{
			data = User.Instance.GetAgitWorkData(i);
			// A log is written only for active work (WorkID above 0) whose support count grew. For
			// example, a local count of 2 and a packet count of 3 logs 3; an equal or lower count
			// is not logged.
			if(data != null && data.i64WorkID > 0 && data.i16SupportCount < accept_packet._Agit_Work_Data[i].i16SupportCount)
			{
				UnityEngine.Debug.LogError( "GS_AGIT_WORK_GET_ACK : " + (eAGIT_WORK_TYPE)i + " SupportCount : " + accept_packet._Agit_Work_Data[i].i16SupportCount);
			}
			
			User.Instance.SetAgitWorkData(accept_packet._Agit_Work_Data[i]);
		}
		return iLength;
	}

	/// <summary>
	/// This is a GM command. It logs the result, and on success it gives every work with a positive
	/// complete time the packet's complete time.
	/// </summary>
	public static int GS_GM_AGIT_ALL_FINISH_ACK(byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_GM_AGIT_ALL_FINISH_ACK accept_packet = (PROTOCOL.GAME.GS_GM_AGIT_ALL_FINISH_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GM_AGIT_ALL_FINISH_ACK));

		UnityEngine.Debug.LogError("GS_GM_AGIT_ALL_FINISH_ACK Result :" + (eRESULT)accept_packet.i32Result);
		if(accept_packet.i32Result == (int)eRESULT.R_OK)
		{
			Agit_Work_Data data = null;
			for(byte i = 0; i < (byte)eAGIT_WORK_TYPE.MAX; ++i)
			{
				data = User.Instance.GetAgitWorkData(i);
				if(data == null)
					continue;

				// Works whose complete time is zero or negative are skipped, so idle work slots
				// stay idle.
				if(data.i64CompleteTime <= 0)
					continue;

				data.i64CompleteTime = accept_packet.i64CompleteTime;
			}
		}
		return iLength;
	}

	/// <summary>
	/// The packet body is not used. This sorts the receive statistics list shared in
	/// NrReceiveBattle with SortByCount and logs each entry's packet name, count and size.
	/// </summary>
	public static int GS_GM_SHOW_PACKET_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GM_SHOW_PACKET_ACK));

		// The sort reorders the shared list itself, so later readers see it in this order.
		NrReceiveBattle.m_ListReceivePacketInfo.Sort( NrReceiveBattle.SortByCount );
		
		int Count = NrReceiveBattle.m_ListReceivePacketInfo.Count;
		for(int i = 0; i < Count; ++i)
		{
			UnityEngine.Debug.LogError(MelreLix.StringBuilder.StringFormat("{0} Count:{1} Size:{2}", 
				NrReceiveBattle.m_ListReceivePacketInfo[i].strPacket, 
				NrReceiveBattle.m_ListReceivePacketInfo[i].i32Count,
				NrReceiveBattle.m_ListReceivePacketInfo[i].i32Size));
		}
		return iLength;
	}

	/// <summary>
	/// If the focused actor and its MonoSpuSingle exist, this forces the single battle to finish.
	/// It does nothing otherwise.
	/// </summary>
	public static int GS_GM_SINGLE_BATTLE_FORCE_FINISH_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_GM_SINGLE_BATTLE_FORCE_FINISH_ACK accept_packet = (PROTOCOL.GAME.GS_GM_SINGLE_BATTLE_FORCE_FINISH_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GM_SINGLE_BATTLE_FORCE_FINISH_ACK));
	
		Actor leader = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
		if(leader != null && leader.MonoSpuSingle != null)
		{
			bool finish = true;
			float delayTime = 0;

			// A byWin of 0 passes finish=false with a delay of 2; any other value passes
			// finish=true with no delay.
			if(accept_packet.byWin == 0)
			{
				finish = false;
				delayTime = 2;
			}

			leader.MonoSpuSingle.SetFinishBattle(finish, User.Instance.FocusUnique, true, delayTime);
		}
		
		return iLength;
	}

	/// <summary>
	/// This turns effects on only when i32Show is exactly 1; any other value turns them off. The
	/// value is then logged.
	/// </summary>
	public static int GS_GM_SHOW_EFFECT_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_GM_SHOW_EFFECT_ACK accept_packet = (PROTOCOL.GAME.GS_GM_SHOW_EFFECT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GM_SHOW_EFFECT_ACK));
	
		if(accept_packet.i32Show == 1)
			EffectManager.Instance.ShowEffect = true;
		else
			EffectManager.Instance.ShowEffect = false;

		UnityEngine.Debug.LogError("GS_GM_SHOW_EFFECT_ACK : " + accept_packet.i32Show);
		
		return iLength;
	}

	/// <summary>
	/// A byOn of exactly 1 passes true to SetDisableDownloadAllAudio; any other value passes false.
	/// </summary>
	public static int GS_GM_SOUND_ON_OFF_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_GM_SOUND_ON_OFF_ACK accept_packet = (PROTOCOL.GAME.GS_GM_SOUND_ON_OFF_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GM_SOUND_ON_OFF_ACK));
	
		if(accept_packet.byOn == 1)
			TsAudio.SetDisableDownloadAllAudio(true);
		else
			TsAudio.SetDisableDownloadAllAudio(false);

		UnityEngine.Debug.LogError("GS_GM_SOUND_ON_OFF_ACK : " + accept_packet.byOn);
		
		return iLength;
	}

	/// <summary>
	/// On success this resets the maze battle data for the floor and logs at info level; failures
	/// are logged at error level with the floor ID.
	/// </summary>
	public static int GS_GM_MAZE_BATTLE_RESET_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_GM_MAZE_BATTLE_RESET_ACK accept_packet = (PROTOCOL.GAME.GS_GM_MAZE_BATTLE_RESET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GM_MAZE_BATTLE_RESET_ACK));
	
		if(accept_packet.i32Result == (int)eRESULT.R_OK)
		{
			User.Instance.MazeBattleDataReset(accept_packet.i32FloorID);
			UnityEngine.Debug.Log("GS_GM_MAZE_BATTLE_RESET_ACK : " + accept_packet.i32Result + " FloorID : " + accept_packet.i32FloorID);
		}
		else
		{
			UnityEngine.Debug.LogError("GS_GM_MAZE_BATTLE_RESET_ACK : " + accept_packet.i32Result + " FloorID : " + accept_packet.i32FloorID);
		}
		
		return iLength;
	}

	public static int GS_GM_MAZE_BATTLE_CLEAR_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_GM_MAZE_BATTLE_CLEAR_ACK accept_packet = (PROTOCOL.GAME.GS_GM_MAZE_BATTLE_CLEAR_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GM_MAZE_BATTLE_CLEAR_ACK));
	
		if(accept_packet.i32Result == (int)eRESULT.R_OK)
		{
			// A cleared floor is recorded by setting its maze data value to 1.
			User.Instance.SetMazeBattleData(accept_packet.i32FloorID, 1);
			UnityEngine.Debug.Log("GS_GM_MAZE_BATTLE_CLEAR_ACK : " + accept_packet.i32Result + " FloorID : " + accept_packet.i32FloorID);
		}
		else
		{
			UnityEngine.Debug.LogError("GS_GM_MAZE_BATTLE_CLEAR_ACK : " + accept_packet.i32Result + " FloorID : " + accept_packet.i32FloorID);
		}
		
		return iLength;
	}

	/// <summary>
	/// The enemy creation is reserved whatever the packet contains. Only in the editor is the
	/// character name looked up and logged, and only when the table has that kind.
	/// </summary>
	public static int GS_GM_CREATE_MONSTER_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_GM_CREATE_MONSTER_ACK accept_packet = (PROTOCOL.GAME.GS_GM_CREATE_MONSTER_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GM_CREATE_MONSTER_ACK));
		
		Battle.Instance.ReserveCreateEnemy(accept_packet.i32CharKind, accept_packet.i16Level);

		if(TsPlatform.IsEditor)
		{
            NrTableCharInfo info = foundation.NrTSingleton<TableCharInfo>.Instance.Get(accept_packet.i32CharKind);
			if(info != null)
			{
				UnityEngine.Debug.Log(MelreLix.StringBuilder.StringFormat("GS_GM_CREATE_MONSTER_ACK {0}:{1} Level:{2}",
					accept_packet.i32CharKind, info.strName, accept_packet.i16Level));
			}
		}
		return iLength;
	}

	public static int GS_GM_STORE_DATA_SET_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_GM_STORE_DATA_SET_ACK accept_packet = (PROTOCOL.GAME.GS_GM_STORE_DATA_SET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GM_STORE_DATA_SET_ACK));
		
		if(accept_packet.i32Result == (int)eRESULT.R_OK)
		{
			if(accept_packet._StoreData.i16StoreIndex == 0) //인덱스가 0으로 오면 일괄처리
			{
				User.Instance.InitStoreDataAll();
			}
			else
			{
				// Any nonzero index resets only that single store entry. Failures above are logged
				// at info level, not error.
				User.Instance.InitStoreData(accept_packet._StoreData.i16StoreIndex);
			}
		}
		else
		{
			UnityEngine.Debug.Log("GS_GM_STORE_DATA_SET_ACK : " + accept_packet.i32Result);
		}
		return iLength;
	}

	/// <summary>
	/// This follows the same rule as the single-battle force finish: byWin 0 gives finish=false
	/// with a delay of 2, and anything else gives true with no delay.
	/// </summary>
	public static int GS_GM_MAZE_BATTLE_FORCE_FINISH_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_GM_MAZE_BATTLE_FORCE_FINISH_ACK accept_packet = (PROTOCOL.GAME.GS_GM_MAZE_BATTLE_FORCE_FINISH_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GM_MAZE_BATTLE_FORCE_FINISH_ACK));
		
		Actor leader = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
		if(leader != null && leader.MonoSpuSingle != null)
		{
			bool finish = true;
			float delayTime = 0;

			if(accept_packet.byWin == 0)
			{
				finish = false;
				delayTime = 2;
			}

			leader.MonoSpuSingle.SetFinishBattle(finish, User.Instance.FocusUnique, true, delayTime);
		}
		
		return iLength;
	}

	/// <summary>
	/// This reloads the leader actor's lobby character using the leader hero's equipped items. A
	/// load callback sets the new root, updates the lobby camera when the current stage ID is 8,
	/// and restores Time.timeScale to 1.
	/// </summary>
	public static int GS_GM_LOW_QUALITY_LEADER_CHAR_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GM_LOW_QUALITY_LEADER_CHAR_ACK));
		
		Actor leaderActor = ActorManager.Instance.GetLeaderActor();
		if(leaderActor != null)
		{
			// The callback is cleared before += so this load triggers only this handler; without
			// the reset, earlier handlers would stack and run too.
			leaderActor.partLoad.OnCallback = null;
			leaderActor.partLoad.OnCallback += ( root, obj ) =>
			{
				leaderActor.SetRoot3DGameObject(root);
				if( InHouse.Framework.StageSystem.GetCurrentStageID() == 8 && CameraLobby.Instance != null)
				{
					CameraLobby.Instance.SetMyCharacter();
				}
				
				Time.timeScale = 1.0f;
			};

			clCHAR_EQUIPITEM_DATA ItemInvenInfo = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(User.Instance.GetLeaderHeroID());
			leaderActor.partLoad.LoadLobbyChar(leaderActor.PlayData.Kind, false, true, ItemInvenInfo);
		}

		return iLength;
	}

	/// <summary>
	/// The packet body is ignored; both the package buy info and the package type info are
	/// reinitialized.
	/// </summary>
	public static int GS_GM_PACKAGE_RESET_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GM_PACKAGE_RESET_ACK));
		
		User.Instance.PackageData.InitBuyInfo();
		User.Instance.PackageData.InitTypeInfo();
		return iLength;
	}

	/// <summary>
	/// On success this reinitializes the attendance data of the given type, and a type with no data
	/// is ignored. Failures log the result and type.
	/// </summary>
	public static int GS_GM_ATTENDANCE_RESET_ACK(byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_GM_ATTENDANCE_RESET_ACK accept_packet = (PROTOCOL.GAME.GS_GM_ATTENDANCE_RESET_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GM_ATTENDANCE_RESET_ACK));

		if(accept_packet.i32Result == (int)eRESULT.R_OK)
		{
			ATTENDANCE_DATA attend = User.Instance.GetAttendanceDataByType(accept_packet.byAttendanceType);
			if(attend != null)
			{
				attend.Init();
			}
		}
		else
		{
			UnityEngine.Debug.LogError(MelreLix.StringBuilder.StringFormat("GS_GM_ATTENDANCE_RESET_ACK Result:{0} AttendanceType:{1}",
				accept_packet.i32Result,
				accept_packet.byAttendanceType));
		}
		return iLength;
	}

	/// <summary>
	/// On success this writes the packet's potential onto the hero looked up by ID; other results
	/// are only logged.
	/// </summary>
	public static int GS_GM_HERO_POTENTIAL_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_GM_HERO_POTENTIAL_ACK accept_packet = (PROTOCOL.GAME.GS_GM_HERO_POTENTIAL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GM_HERO_POTENTIAL_ACK));
		
		if(accept_packet.i32Result == (int)eRESULT.R_OK)
		{
			clHeroInfo herodata = User.Instance.HerosInvetory.GetHeroInfoByID(accept_packet.i64HeroID);

			herodata.i32Potential = accept_packet.i32Potential;

		}
		else
		{
			UnityEngine.Debug.LogError(MelreLix.StringBuilder.StringFormat("GS_GM_HERO_POTENTIAL_ACK Result:{0}",
				accept_packet.i32Result));
		}
		return iLength;
	}

	/// <summary>
	/// On success this reads the hero's current constellation into a pooled object, resets the tier
	/// to 0, and then sets the constellation level. That call receives the total used potential
	/// read before the reset.
	/// </summary>
	public static int GS_GM_HERO_CONSTELLATION_INIT_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_GM_HERO_CONSTELLATION_INIT_ACK accept_packet = (PROTOCOL.GAME.GS_GM_HERO_CONSTELLATION_INIT_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GM_HERO_CONSTELLATION_INIT_ACK));
		
		if(accept_packet.i32Result == (int)eRESULT.R_OK)
		{
			clHeroConstellation constellation = ObjectPools.Acquire<clHeroConstellation>();
			// The constellation is fetched first because its i64TotalUsePotential is needed after
			// SetHeroConstellation runs.
			User.Instance.HerosInvetory.GetHeroConstellationbyHeroID(accept_packet.i64HeroID, ref constellation);

			User.Instance.HerosInvetory.SetHeroConstellation(accept_packet.i64HeroID, accept_packet.i16TierIndex, 0);
			User.Instance.HerosInvetory.SetHeroConstellationLvbyHeroID(accept_packet.i64HeroID, accept_packet.byConstellationLv, constellation.i64TotalUsePotential);

			ObjectPools.Release(constellation);

			// If the hero is the leader, the user's leader constellation is also set from the
			// packet's LeaderConstellation.
			if(User.Instance.HerosInvetory.IsLeader(accept_packet.i64HeroID))
				User.Instance.SetLeaderConstellation(accept_packet.i64HeroID, accept_packet.i32CharKind, accept_packet.LeaderConstellation);
		}
		else
		{
			UnityEngine.Debug.LogError(MelreLix.StringBuilder.StringFormat("GS_GM_HERO_CONSTELLATION_INIT_ACK Result:{0}",
				accept_packet.i32Result));
		}
		return iLength;
	}

	/// <summary>
	/// On success this replaces the hero's whole constellation with the packet's copy, and mirrors
	/// it to the leader data when the hero is the leader.
	/// </summary>
	public static int GS_GM_HERO_CONSTELLATION_FULL_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_GM_HERO_CONSTELLATION_FULL_ACK accept_packet = (PROTOCOL.GAME.GS_GM_HERO_CONSTELLATION_FULL_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GM_HERO_CONSTELLATION_FULL_ACK));

		if(accept_packet.i32Result == (int)eRESULT.R_OK)
		{
			User.Instance.HerosInvetory.SetHeroConstellation(accept_packet.i64HeroID, accept_packet.HeroConstellation);
			if(User.Instance.HerosInvetory.IsLeader(accept_packet.i64HeroID))
				User.Instance.SetLeaderConstellation(accept_packet.i64HeroID, accept_packet.i32CharKind, accept_packet.HeroConstellation);
		}
		else
		{
			UnityEngine.Debug.LogError(MelreLix.StringBuilder.StringFormat("GS_GM_HERO_CONSTELLATION_INIT_ACK Result:{0}",
				accept_packet.i32Result));
		}
		return iLength;
	}

	/// <summary>
	/// On success this sets the new rarity and reinitializes the hero's constellation, including
	/// the leader's copy when the hero is the leader. Failures are not logged.
	/// </summary>
	public static int GS_GM_HERO_RARITY_DOWN_ACK( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_GM_HERO_RARITY_DOWN_ACK accept_packet = (PROTOCOL.GAME.GS_GM_HERO_RARITY_DOWN_ACK)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GM_HERO_RARITY_DOWN_ACK));

		if(accept_packet.i32Result == (int)eRESULT.R_OK)
		{
			User.Instance.HerosInvetory.SetRarity(accept_packet.i64HeroID, accept_packet.byCurRarity);
			User.Instance.HerosInvetory.InitHeroConstellation(accept_packet.i64HeroID);

			if(User.Instance.HerosInvetory.IsLeader(accept_packet.i64HeroID))
				User.Instance.InitLeaderConstellation(accept_packet.i64HeroID, accept_packet.i32CharKind);
		}
		return iLength;
	}

	/// <summary>
	/// This installs the receive keys from the packet, records an analytics event on Android
	/// outside the editor, and sends the connect request carrying the auth key. It then starts ping
	/// checks.
	/// </summary>
	public static int GS_GAME_SERVER_CONNECT_NFY( byte[] btBuffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_GAME_SERVER_CONNECT_NFY accept_packet = (PROTOCOL.GAME.GS_GAME_SERVER_CONNECT_NFY)ReceivePakcet.DeserializePacket(btBuffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_GAME_SERVER_CONNECT_NFY));

		// The keys are set before the connect request below is sent.
		SendPacket.GetInstance().SetEncryptKey(accept_packet.byKey1_recv, accept_packet.byKey2_recv);
		if(!TsPlatform.IsEditor)
		{
			if(TsPlatform.IsAndroid)
			{
				IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Game Server Connect");
			}
		}

		PROTOCOL.GAME.GS_GAME_SERVER_CONNECT_REQ send_packet = ObjectPools.Acquire<PROTOCOL.GAME.GS_GAME_SERVER_CONNECT_REQ>();
		// The auth key string is copied into the request's AUTHKEY character buffer.
		TKMarshal.StringChar(AuthKey.GetAuthKey(), ref send_packet.AUTHKEY);
		SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_GAME_SERVER_CONNECT_REQ, send_packet);
		ObjectPools.Release(send_packet);

		foundation.NrTSingleton<Net_GameCheck>.Instance.PingCheckStart();
		
		return iLength;
	}

	/// <summary>
	/// This answers each server net check by sending back the received serverTicks in a pooled
	/// GS_NET_CHECK_REQ.
	/// </summary>
	public static int GS_NET_CHECK_NFY( byte[] btBUffer, int iIndex )
	{
		int iLength = 0;
		PROTOCOL.GAME.GS_NET_CHECK_NFY accept_packet = (PROTOCOL.GAME.GS_NET_CHECK_NFY)ReceivePakcet.DeserializePacket(btBUffer, iIndex, out iLength, typeof(PROTOCOL.GAME.GS_NET_CHECK_NFY));

		PROTOCOL.GAME.GS_NET_CHECK_REQ send_packet = ObjectPools.Acquire<PROTOCOL.GAME.GS_NET_CHECK_REQ>();
		send_packet.Ticks = accept_packet.serverTicks;
		SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_NET_CHECK_REQ, send_packet);
		ObjectPools.Release(send_packet);
		
		return iLength;
	}
}
}
