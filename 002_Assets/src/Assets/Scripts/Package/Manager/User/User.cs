/*
 * Handles the local user's side of several lobby and battle features. It turns server records into
 * stored state and refreshes whichever UI forms are present. Guild production workload, a 50-slot
 * event table, expedition state, repeat-battle mode and two detail values are kept on the user.
 * Expedition completion is polled once a second through Unity's InvokeRepeating after
 * SetExpeditionInfo starts it, and CheckExpeditionComplete stops the polling. Scenario progress
 * falls back through the spawn manager, the battle table and PlayerPrefs. Relative time strings
 * are built from localized table text in the shared builder m_sb.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.COMMON;
using foundation;
using MelreLix;
using InHouse.Framework;

public partial class User : MonoBehaviour
{
	/// <summary>
	/// Returns the workload gained by the local user: the new total in the second record minus the
	/// total stored before this call. For example, stored 120 and i64AfterWorkLoad 150 give 30. It
	/// is 0 when the second record belongs to someone else or nothing is stored. The lobby guild
	/// notice is raised once the new total reaches the design's required workload.
	/// </summary>
	public long SetResultGuildMakeItemWorkLoad(cl_GuildMakeItemWorkLoad _FristGuildMakeItemWorkLoad, cl_GuildMakeItemWorkLoad _MyGuildMakeItemWorkLoad)
	{
		long num = 0L;
		if (_MyGuildMakeItemWorkLoad.i64UserID == Instance.UserID)
		{
			cl_GuildMakeItemData guildMakeItemData = Instance.GuildInfo.GetGuildMakeItemData(Instance.UserID);
			if ((object)guildMakeItemData != null)
			{
				// The gain must be read here, before the AddGuildMakeItemWorkLoad calls below
				// update guild info.
				num = _MyGuildMakeItemWorkLoad.i64AfterWorkLoad - guildMakeItemData.i64WorkLoad;
				NrTableItem_Design itemDesign = NrTSingleton<TableItem_Design>.Instance.GetItem_Design(guildMakeItemData.i32ItemUnique);
				if (itemDesign != null && _MyGuildMakeItemWorkLoad.i64AfterWorkLoad >= itemDesign.i64WorkLoad)
				{
					UILobbyMain uIForm = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
					if (uIForm != null && uIForm.gameObject.activeSelf)
					{
						uIForm.SetGuildCampNotify();
					}
				}
			}
		}
		// Both records are stored whoever owns them; only the UI updates below depend on the local
		// user.
		Instance.GuildInfo.AddGuildMakeItemWorkLoad(_FristGuildMakeItemWorkLoad);
		Instance.GuildInfo.AddGuildMakeItemWorkLoad(_MyGuildMakeItemWorkLoad);
		if (_FristGuildMakeItemWorkLoad.i64UserID == Instance.UserID)
		{
			UIGuild_Produce_Info uIForm2 = UIFormManager.Instance.FindUIForm<UIGuild_Produce_Info>("Guild_Produce_Info");
			if ((bool)uIForm2)
			{
				uIForm2.SetMakeItemWorkLoad(_FristGuildMakeItemWorkLoad.i64AfterWorkLoad);
			}
		}
		if (_MyGuildMakeItemWorkLoad.i64UserID == Instance.UserID)
		{
			UIGuild_Produce_Info uIForm3 = UIFormManager.Instance.FindUIForm<UIGuild_Produce_Info>("Guild_Produce_Info");
			if ((bool)uIForm3)
			{
				uIForm3.SetMakeItemWorkLoad(_MyGuildMakeItemWorkLoad.i64AfterWorkLoad);
			}
			if (num > 0)
			{
				// The battle-finish form gets the gain only for stage 9, stage 17 in a normal
				// guild battle, or stage 16 in an attack guild battle.
				if (StageSystem.GetCurrentStageID() == 9 || (StageSystem.GetCurrentStageID() == 17 && Instance.GuildBattleType == eGuildBattleType.eGuildBattleType_Normal) || (StageSystem.GetCurrentStageID() == 16 && Instance.GuildBattleType == eGuildBattleType.eGuildBattleType_Attack))
				{
					UIBattleFinishNormal_Renew uIForm4 = UIFormManager.Instance.GetUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2", "UI Root (2D)", TsLoadRequest.LoadType.None);
					if (uIForm4 != null)
					{
						uIForm4.SetGuildMakeItemInfo(num);
					}
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Indexes of zero or less are ignored. A record whose index is already held overwrites that
	/// slot; otherwise it takes the first empty slot. When all 50 slots are occupied, the record is
	/// silently dropped.
	/// </summary>
	public void AddEventDetailData(EVENT_DETAIL_DATA _EventDetailData)
	{
		if (_EventDetailData.i16Event_Detail_Index <= 0)
		{
			return;
		}
		for (int i = 0; i < 50; i++)
		{
			if (m_EventDetailData[i].i16Event_Detail_Index > 0 && m_EventDetailData[i].i16Event_Detail_Index == _EventDetailData.i16Event_Detail_Index)
			{
				m_EventDetailData[i].Set(_EventDetailData);
				return;
			}
		}
		// A slot counts as empty when its index is zero or less, which is the same test the
		// lookups use.
		for (int j = 0; j < 50; j++)
		{
			if (m_EventDetailData[j].i16Event_Detail_Index <= 0)
			{
				m_EventDetailData[j].Set(_EventDetailData);
				break;
			}
		}
	}

	/// <summary>
	/// Returns null for positions outside 0..49 and for empty slots, so callers can walk every
	/// position.
	/// </summary>
	public EVENT_DETAIL_DATA GetEventDetailDataByIndex(int i32Index)
	{
		if (i32Index < 0 || i32Index >= 50)
		{
			return null;
		}
		if (m_EventDetailData[i32Index].i16Event_Detail_Index <= 0)
		{
			return null;
		}
		return m_EventDetailData[i32Index];
	}

	/// <summary>
	/// Returns the first occupied slot whose event type matches, or null if there is none.
	/// </summary>
	public EVENT_DETAIL_DATA GetEventDetailInfoEventDetailType(eEVENT_DETAIL_TYPE eEventDetailType)
	{
		for (int i = 0; i < 50; i++)
		{
			if (m_EventDetailData[i].i16Event_Detail_Index > 0 && m_EventDetailData[i].i16EventType == (short)(int)eEventDetailType)
			{
				return m_EventDetailData[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Calls OnAcquire on all 50 slots.
	/// </summary>
	public void InitEventDetailData()
	{
		for (int i = 0; i < 50; i++)
		{
			m_EventDetailData[i].OnAcquire();
		}
	}

	/// <summary>
	/// Compares recommended power to the player's power as a ratio, with the tolerance degree
	/// clamped to at least 1. For example, 1200 recommended against 1000 owned gives 1.2: a degree
	/// of 1.5 yields the GET color and a degree of 1.1 yields WARNING. A ratio of 1 or less yields
	/// the third color. Float division means zero fight power gives infinity, which is WARNING, or
	/// NaN when both are zero, which falls through to the third color.
	/// </summary>
	public string GetColorCodeByFightPowerCompare(int i32FightPower, int i32Recommend_Battlepower)
	{
		float a = NrTSingleton<TableBattle_ConstantInfo>.Instance.GetFloatValue(eBattleConstantType.BBT_STATE_POWER_DEGREE);
		a = Math.Max(a, 1f);
		float num = (float)i32Recommend_Battlepower / (float)i32FightPower;
		if (num > 1f)
		{
			if (a >= num)
			{
				return COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.ePC_BATTLE_GET);
			}
			return COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.ePC_BATTLE_WARNING);
		}
		return COMMON_Type.GetFontColor(COMMON_Type.eFONT_COLOR.ePC_CBT0023);
	}

	public bool IsRepeatBattle()
	{
		return m_bRepeatBattle;
	}

	/// <summary>
	/// Stores the flag first so that IsRepeatBattle reflects it, then opens or closes the
	/// repeat-info form if one is obtained.
	/// </summary>
	public void EnableRepeatBattle(bool bUse)
	{
		m_bRepeatBattle = bUse;
		UIBattle_Repeat_Info uIForm = UIFormManager.Instance.GetUIForm<UIBattle_Repeat_Info>("Battle_Repeat_Info", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (uIForm != null)
		{
			if (bUse)
			{
				uIForm.Open();
			}
			else
			{
				uIForm.Close();
			}
		}
	}

	/// <summary>
	/// Returns true only when repeat mode is on, the form exists and it reports a reload.
	/// ChangeText runs before that check on every such call.
	/// </summary>
	public bool IsReLoadBattleStage(eACTIONPOWER_TYPE actionPowerType)
	{
		if (Instance.IsRepeatBattle())
		{
			UIBattle_Repeat_Info uIForm = UIFormManager.Instance.GetUIForm<UIBattle_Repeat_Info>("Battle_Repeat_Info", "UI Root (2D)", TsLoadRequest.LoadType.None);
			if (uIForm != null)
			{
				uIForm.ChangeText(actionPowerType);
				if (uIForm.IsReLoadBattle())
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Uses FindUIForm, so this does nothing when the form has not been created.
	/// </summary>
	public void EnableTouchWhenRepeatBattle(bool bUse)
	{
		UIBattle_Repeat_Info uIForm = UIFormManager.Instance.FindUIForm<UIBattle_Repeat_Info>("Battle_Repeat_Info");
		if (uIForm != null)
		{
			uIForm.EnableTouch(bUse);
		}
	}

	/// <summary>
	/// A reset is due when no init time has been recorded, or when the recorded time is in the past
	/// and falls on a different day from the corrected current time.
	/// </summary>
	public bool IsExpeditionInit()
	{
		if (m_ExpeditionInfo.i64InitTime == 0L)
		{
			return true;
		}
		long correctTimeTicks = COMMON_Type.GetCorrectTimeTicks();
		if (m_ExpeditionInfo.i64InitTime < correctTimeTicks && !COMMON_Type.IsSameDay(COMMON_Type.GetCorrectTime(), m_ExpeditionInfo.i64InitTime))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A positive expedition index starts the per-second CheckExpeditionComplete polling after a
	/// one-second delay.
	/// </summary>
	public void SetExpeditionInfo(EXPEDITION_INFO _ExpeditionInfo)
	{
		m_ExpeditionInfo.Set(_ExpeditionInfo);
		if (_ExpeditionInfo.i16ExpeditionIndex > 0)
		{
			InvokeRepeating("CheckExpeditionComplete", 1f, 1f);
		}
	}

	/// <summary>
	/// Returns a new EXPEDITION_DATA filled by Set from the matching entry among the four, rather
	/// than the stored entry itself. Returns null when no index matches.
	/// </summary>
	public EXPEDITION_DATA GetExpeditionData(short index)
	{
		for (int i = 0; i < 4; i++)
		{
			if (m_ExpeditionData[i].i16ExpditionIndex == index)
			{
				EXPEDITION_DATA eXPEDITION_DATA = new EXPEDITION_DATA();
				eXPEDITION_DATA.Set(m_ExpeditionData[i]);
				return eXPEDITION_DATA;
			}
		}
		return null;
	}

	/// <summary>
	/// Counts the nonzero entries in byComplete; for example, [1,0,1,1] gives 3, which still allows
	/// an expedition. A count of 4 or more blocks it.
	/// </summary>
	public bool IsAbleExpedition()
	{
		byte b = 0;
		for (int i = 0; i < m_ExpeditionInfo.byComplete.Length; i++)
		{
			if (m_ExpeditionInfo.byComplete[i] > 0)
			{
				b = (byte)(b + 1);
			}
		}
		if (b >= 4)
		{
			return false;
		}
		return true;
	}

	public bool IsCompletedExpedition()
	{
		if (m_ExpeditionInfo.i16ExpeditionIndex > 0 && m_ExpeditionInfo.i64ExpeditionTime <= COMMON_Type.GetCorrectTimeTicks())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Polling stops at once when no expedition is active and waits while time remains. When the
	/// expedition is finished, polling stops only after the completion slide is shown. If the
	/// achievement notify check fails or no slide form is obtained, it keeps running and refreshes
	/// the challenge alarm on each tick.
	/// </summary>
	public void CheckExpeditionComplete()
	{
		if (m_ExpeditionInfo.i16ExpeditionIndex <= 0)
		{
			CancelInvoke("CheckExpeditionComplete");
		}
		else
		{
			if (m_ExpeditionInfo.i64ExpeditionTime > COMMON_Type.GetCorrectTimeTicks())
			{
				return;
			}
			if (AchievementManager.Check_ShowNotify())
			{
				UIAchievementFinish_Notify uIForm = UIFormManager.Instance.GetUIForm<UIAchievementFinish_Notify>("Complete_Slide", "UI Root (2D)", TsLoadRequest.LoadType.None);
				if (uIForm != null)
				{
					if (!uIForm.isActiveAndEnabled)
					{
						uIForm.Open();
					}
					uIForm.SetCompleteExpedition();
					CancelInvoke("CheckExpeditionComplete");
					return;
				}
			}
			UILobbyChallenge uIForm2 = UIFormManager.Instance.GetUIForm<UILobbyChallenge>("Lobby_Challenge", "UI Root (2D)", TsLoadRequest.LoadType.None);
			if (uIForm2 != null && uIForm2.Visible)
			{
				uIForm2.UpdateNotifyAlarm();
			}
		}
	}

	/// <summary>
	/// Reports 4 when a daily reset is due; otherwise the count comes from the expedition info.
	/// </summary>
	public int GetExpeditionCount()
	{
		if (IsExpeditionInit())
		{
			return 4;
		}
		int completeExpeditionCount = m_ExpeditionInfo.GetCompleteExpeditionCount();
		return completeExpeditionCount;
	}

	/// <summary>
	/// Fallback order: the spawn manager's current scenario, then the scenario of the last battle
	/// from the battle table, then the per-user PlayerPrefs value. The PlayerPrefs value is used
	/// directly when no battle index is set.
	/// </summary>
	public int GetLastScenarioID()
	{
		int result = 0;
		if (Instance.LastBattleIndex > 0)
		{
			if (SpawnManager.Instance.CurrentScenarioID > 0)
			{
				result = SpawnManager.Instance.CurrentScenarioID;
			}
			else
			{
				NrTableBattleInfo battleInfoByIndex = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex(Instance.LastBattleIndex);
				if (battleInfoByIndex != null && battleInfoByIndex.ScenarioID > 0)
				{
					result = battleInfoByIndex.ScenarioID;
				}
				else
				{
					result = Instance._getScenarioID_ByPlayerPrefs();
				}
			}
		}
		else
		{
			result = Instance._getScenarioID_ByPlayerPrefs();
		}
		return result;
	}

	/// <summary>
	/// The key is built from the user's name, so each account name on the device keeps its own
	/// value.
	/// </summary>
	public void SetScenarioID_ByPlayerPrefs(int i32ScenarioID)
	{
		string key = string.Empty;
		key = string.Format("USER_EPISODE_{0}", new object[1]
		{
			Instance.Name
		});
		PlayerPrefs.SetInt(key, i32ScenarioID);
	}

	/// <summary>
	/// A missing or non-positive stored value is read as scenario 1, so this never returns less
	/// than 1.
	/// </summary>
	private int _getScenarioID_ByPlayerPrefs()
	{
		string key = string.Empty;
		key = string.Format("USER_EPISODE_{0}", new object[1]
		{
			Instance.Name
		});
		int num = PlayerPrefs.GetInt(key, 0);
		if (num <= 0)
		{
			num = 1;
		}
		return num;
	}

	/// <summary>
	/// Passes the leader level and the current scenario, map, floor and difficulty to the
	/// content-limit table.
	/// </summary>
	public bool HeroContentLimitByType(eHEROCONTENTLIMIT type)
	{
		return NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(type, (int)GetLeaderLevel(), i32NowScenarioID, i32NowMapID, i32NowFloorID, (int)i16NowDifficultyLevel);
	}

	/// <summary>
	/// Each notice refresh runs only on forms that already exist.
	/// </summary>
	public void CheckGuildNewNotice()
	{
		UILobbyMain uIForm = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
		if (uIForm != null)
		{
			uIForm.SetGuildCampNotify();
		}
		UIIndoorGuildCamp uIForm2 = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
		if (uIForm2 != null)
		{
			uIForm2.CheckGuildInfoNotice();
		}
		UIGuildInfo_Window uIForm3 = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
		if (uIForm3 != null)
		{
			uIForm3.CheckGuildAppilcantNotice();
			uIForm3.CheckGuildHistoryNotice();
		}
	}

	/// <summary>
	/// Elapsed time since login, in ticks. A zero or negative value is logged and clamped to 0,
	/// which _GetStringByTime renders as one minute.
	/// </summary>
	public string GetStringByLoginDate(long i64LoginDate)
	{
		long num = COMMON_Type.GetCorrectTimeTicks() - i64LoginDate;
		if (num <= 0)
		{
			Debug.LogError(string.Format("GetStringByLoginDate :{0}", num));
			num = 0L;
		}
		string text = _GetStringByTime(num);
		return NrTSingleton<TableText>.Instance.GetTextByInterface("1990").Replace("@time@", text);
	}

	/// <summary>
	/// Remaining time until the limit. A zero or negative value is logged and yields an empty
	/// string instead of text.
	/// </summary>
	public string GetStringByLimitDate(long i64LimitDate)
	{
		long num = i64LimitDate - COMMON_Type.GetCorrectTimeTicks();
		if (num <= 0)
		{
			Debug.LogError(string.Format("GetStringByLimitDate :{0}", num));
			return string.Empty;
		}
		string text = _GetStringByTime(num);
		return NrTSingleton<TableText>.Instance.GetTextByInterface("2129").Replace("@time@", text);
	}

	/// <summary>
	/// Treats the value as TimeSpan ticks. Thirty days or more returns one fixed text. Otherwise
	/// nonzero day, hour and minute parts are joined with spaces, so 90 minutes gives an hour part
	/// of 1 and a minute part of 30. The builder is cleared first because the field is shared
	/// between calls.
	/// </summary>
	private string _GetStringByTime(long i64ConvertTime)
	{
		TimeSpan timeSpan = new TimeSpan(i64ConvertTime);
		if (timeSpan.Days >= 30)
		{
			return NrTSingleton<TableText>.Instance.GetTextByInterface("503");
		}
		string value = string.Empty;
		string value2 = string.Empty;
		string value3 = string.Empty;
		m_sb.Remove(0, m_sb.Length);
		if (timeSpan.Days > 0)
		{
			value = StringBuilder.Replace(NrTSingleton<TableText>.Instance.GetTextByInterface("1027"), "@day@", timeSpan.Days.ToString());
			m_sb.Append(value);
		}
		if (timeSpan.Hours > 0)
		{
			value2 = StringBuilder.Replace(NrTSingleton<TableText>.Instance.GetTextByInterface("1028"), "@hour@", timeSpan.Hours.ToString());
			if (m_sb.Length > 0)
			{
				m_sb.Append(" ");
			}
			m_sb.Append(value2);
		}
		if (timeSpan.Minutes > 0)
		{
			value3 = StringBuilder.Replace(NrTSingleton<TableText>.Instance.GetTextByInterface("1029"), "@min@", timeSpan.Minutes.ToString());
			if (m_sb.Length > 0)
			{
				m_sb.Append(" ");
			}
			m_sb.Append(value3);
		}
		// 600000000 ticks is 60 seconds. Below that, the day, hour and minute parts are all zero,
		// so a one-minute part is appended, and 45 seconds shows as one minute.
		if (600000000 > i64ConvertTime)
		{
			value3 = StringBuilder.Replace(NrTSingleton<TableText>.Instance.GetTextByInterface("1029"), "@min@", 1.ToString());
			if (m_sb.Length > 0)
			{
				m_sb.Append(" ");
			}
			m_sb.Append(value3);
		}
		return m_sb.ToString();
	}

	/// <summary>
	/// Checks the three fixed options and returns the value of the first one with the requested
	/// type. Integer-typed options return the raw value; others are converted by the option table.
	/// Returns 0 when no option matches.
	/// </summary>
	public float GetFixedOptionValueByType(ITEM_INFO _ItemInfo, byte byOptionType)
	{
		float result = 0f;
		for (int i = 0; i < 3; i++)
		{
			if (_ItemInfo._ItemFixedOption[i].byOptionType != byOptionType)
			{
				continue;
			}
			if (NrTSingleton<TableItem_Option_Type>.Instance.GetIntegerByItemOptionType((eItemOption_Type)_ItemInfo._ItemFixedOption[i].byOptionType))
			{
				result = (float)_ItemInfo._ItemFixedOption[i].i32OptionValue;
			}
			else
			{
				result = NrTSingleton<TableItem_Option_Type>.Instance.GetFloatByItemOptionType((eItemOption_Type)_ItemInfo._ItemFixedOption[i].byOptionType, (float)_ItemInfo._ItemFixedOption[i].i32OptionValue);
			}
			return result;
		}
		return 0f;
	}

	public bool IsMyHero(long i64HeroID)
	{
		if (HerosInvetory.GetHeroInfoByID(i64HeroID) == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Position types 20 and 30 are looked up through the hero's equipment by slot; any other type
	/// is looked up by inventory position. The item belongs to the user only if the found item has
	/// a positive ID equal to the given one.
	/// </summary>
	public bool IsUserItem(ITEM _Item, long i64HeroID)
	{
		if (_Item == null)
		{
			return false;
		}
		ITEM iTEM = null;
		iTEM = ((_Item.i16PosType == 20 || _Item.i16PosType == 30) ? Instance.ItemInventory.GetHeroEquipItemDataByHeroID(i64HeroID, (eEQUIPITEM_POSTYPE)_Item.i16ItemPos) : Instance.ItemInventory.GetItemByPosTypeItemPos(_Item.i16PosType, _Item.i16ItemPos));
		if (iTEM != null && iTEM.i64ItemID > 0 && iTEM.i64ItemID == _Item.i64ItemID)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only detail types 0 and 1 are stored; writes to other types are ignored and reads of them
	/// return 0.
	/// </summary>
	public void SetUserDetailValue(byte byDetailType, long i64DetailValue)
	{
		if (byDetailType >= 0 && byDetailType < 2)
		{
			m_i64UserDetailValue[byDetailType] = i64DetailValue;
		}
	}

	public long GetUserDetailValue(byte byDetailType)
	{
		if (byDetailType >= 0 && byDetailType < 2)
		{
			return m_i64UserDetailValue[byDetailType];
		}
		return 0L;
	}

	public void InitUserDetailValue()
	{
		for (byte b = 0; b < 2; b = (byte)(b + 1))
		{
			m_i64UserDetailValue[b] = 0L;
		}
	}

	/// <summary>
	/// Closes the stage-select form first: in stage 8 through its close callback, elsewhere by
	/// clearing title data and closing it. It then opens the challenge form and requests the
	/// open-stage list.
	/// </summary>
	public void OpenChallange()
	{
		UIBattleStageSelect uIForm = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
		if (uIForm != null)
		{
			if (StageSystem.GetCurrentStageID() == 8)
			{
				if (uIForm.gameObject.activeSelf)
				{
					uIForm.CallbackClose();
				}
			}
			else if (uIForm.gameObject.activeSelf)
			{
				UIFormManager.Instance.RemoveTitleData();
				uIForm.Close();
			}
		}
		UILobbyChallenge uILobbyChallenge = UIFormManager.Instance.OpenUIForm<UILobbyChallenge>("Lobby_Challenge", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (uILobbyChallenge != null)
		{
			uILobbyChallenge.SendReqOpenStage(true);
		}
	}

	public void OpenEpisodeSelect()
	{
	}

	/// <summary>
	/// A shortcut of 0 just opens stage select. Otherwise the battle entry is required, and notice
	/// 77 is shown if it is missing. The stage is entered only when the previous index is cleared,
	/// so shortcut 12 checks index 11; if it is not cleared, the previous stage is named in a
	/// notice.
	/// </summary>
	public void OpenScenario(short ShortCutScene_Info)
	{
		UILobbyChallenge uIForm = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
		if (StageSystem.GetCurrentStageID() == 8)
		{
			if (uIForm != null)
			{
				uIForm.CallbackClose();
			}
		}
		else
		{
			if (uIForm != null && uIForm.gameObject.activeSelf)
			{
				UIFormManager.Instance.RemoveTitleData();
				uIForm.Close();
			}
			UILobbyUserInfo uIForm2 = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo", TsLoadRequest.LoadType.None, "UI Root (2D)");
			if (uIForm2 != null)
			{
				uIForm2.SetActionPower(eACTIONPOWER_TYPE.eACTION_COUNT, false);
			}
		}
		UIBattleStageSelect uIForm3 = null;
		if (ShortCutScene_Info == 0)
		{
			uIForm3 = UIFormManager.Instance.GetUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect", "UI Root (2D)", TsLoadRequest.LoadType.None);
			if (uIForm3 != null)
			{
				uIForm3.Open();
				uIForm3.AddBackButton();
			}
			return;
		}
		NrTableBattleInfo battleInfoByIndex = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex(ShortCutScene_Info);
		if (battleInfoByIndex == null)
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("77"), 2.5f, 0f);
			return;
		}
		uIForm3 = UIFormManager.Instance.GetUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (uIForm3 != null)
		{
			uIForm3.SetShortCut(battleInfoByIndex);
			SpawnManager.Instance.CurrentScenarioID = battleInfoByIndex.ScenarioID;
			uIForm3.Open();
			short mapindex = (short)(ShortCutScene_Info - 1);
			if (_checkEnableBattleMap(mapindex))
			{
				uIForm3.BtnClick_EnterStage(battleInfoByIndex.i16Index);
			}
			else
			{
				NrTableBattleInfo battleInfoByIndex2 = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex(mapindex);
				if (battleInfoByIndex2 != null)
				{
					string text = NrTSingleton<TableText>.Instance.GetTextByNotify("255");
					// The previous stage is labelled as MapID plus one, then the floor, then the
					// difficulty text.
					string text2 = string.Format("{0}-{1}({2})", battleInfoByIndex2.MapID + 1, battleInfoByIndex2.FloorID, Instance.GetStringByDifficultyLevel_Scenario(battleInfoByIndex2.Difficulty_level));
					text = text.Replace("@before_stage@", text2);
					UIFormManager.Instance.OpenNotify(text, 2.5f, 0f);
				}
			}
			uIForm3.AddBackButton();
		}
	}

	/// <summary>
	/// Scans all 1000 completed-dungeon records and skips empty ones and those missing from the
	/// battle table. When the target index has a table entry, records of another difficulty are
	/// skipped. Returns true as soon as a remaining record's index is at least mapindex; for
	/// example, a cleared 11 allows mapindex 11.
	/// </summary>
	public bool _checkEnableBattleMap(short mapindex)
	{
		NrTableBattleInfo nrTableBattleInfo = null;
		for (int i = 0; i < 1000; i++)
		{
			clCOMPLETEDUNGEON_DATA clCOMPLETEDUNGEON_DATA = Instance.m_COMPLETEDUNGEON[i];
			if (clCOMPLETEDUNGEON_DATA.i16Index > 0)
			{
				nrTableBattleInfo = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex(clCOMPLETEDUNGEON_DATA.i16Index);
				if (nrTableBattleInfo != null)
				{
					NrTableBattleInfo battleInfoByIndex = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex(mapindex);
					if (battleInfoByIndex != null && battleInfoByIndex.Difficulty_level != nrTableBattleInfo.Difficulty_level)
					{
						continue;
					}
					if (clCOMPLETEDUNGEON_DATA.i16Index >= mapindex)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
}
