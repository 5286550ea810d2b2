/*
 * Runs the battle-scene UI: it opens the battle forms when a battle starts, points the focused
 * actor's direction grid at its target every frame, and runs the end-of-battle sequence. The end
 * sequence starts at CheckFinish, which defers _CheckFinish. _CheckFinish either shows a retry
 * popup or sends the single-battle finish packet, and then calls SetBattleFinish. PlayBattleResult
 * closes the battle forms and, on a loss, opens the result form, handing it the drop items
 * gathered through SetItem and the per-character results from SetBattleFinishData. The result and
 * fail-popup button handlers set SpawnManager and User state before leaving for the lobby, stage
 * select or challenge screens, so the order of those writes matters.
 */
using InHouse;
using MelreLix;
using foundation;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.BATTLE;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity component on the GameObject named "UIBattle". Start and the Instance getter both bind the
/// shared reference to this object.
/// </summary>
public class UIBattle : MonoBehaviour
{
	public const string NAME = "UIBattle";

	/// <summary>
	/// Packet id sent with the pooled BS_BATTLE_ROOM_OUT_REQ object in BtnClick_Ok.
	/// </summary>
	private const int BS_BATTLE_ROOM_OUT_REQ_PACKET = 268435557;

	/// <summary>
	/// Set by Start and lazily by Instance. Unity's overloaded equality makes a destroyed component
	/// compare equal to null, so after destruction Instance searches the scene again instead of
	/// returning the dead one.
	/// </summary>
	public static UIBattle _instance = null;

	private UILabel _uiLabelBossDelayTime;

	public float ManaPool;

	private List<GameObject> _itemDropList = new List<GameObject>();

	/// <summary>
	/// Value written through BossLoadDelayTime and shown by Update in two parts, value/60 and
	/// value%60.
	/// </summary>
	private int _siBossLoadDelayTime;

	private long _i32CharacterUnique;

	/// <summary>
	/// Latches true in Update the first time Time.timeScale is strictly between 0 and 1. From then
	/// on BossLoadDelayTime writes stop counting. Only Init clears it.
	/// </summary>
	private bool _bFinishTImeEnd;

	/// <summary>
	/// Counts the BossLoadDelayTime writes made before the latch. For example, three writes
	/// followed by a slowdown to timeScale 0.5 leave it at 3, whatever is written later. Init
	/// resets it to 0.
	/// </summary>
	private int _siTotalFinishTime;

	/// <summary>
	/// Changed only through AddDropItemCount and InitDropItemCount, and read through
	/// siDropItemCount.
	/// </summary>
	private int _siDropItemCount;

	/// <summary>
	/// Allocated with 7 slots in Start, replacing any earlier array.
	/// </summary>
	public bool[] CharacterLoad;

	public bool UseRevivalSkill;

	public Actor _forcusActor;

	public Actor BossActor;

	public bool IsUserLevelUp;

	private GameObject _goSmithy;

	private GameObject _goBattlemap;

	private GameObject _goGuildCamp;

	private UIPlayCount _uiPlayCount;

	/// <summary>
	/// Live drop-item effects keyed by effect id. AddDropItemEffect keeps the first effect
	/// registered for an id, and ChangeDropItemTarget prunes entries whose pooled effect is gone.
	/// </summary>
	private Dictionary<uint, SFXEffectDropItem> _dropItemList = new Dictionary<uint, SFXEffectDropItem>();

	/// <summary>
	/// Items for the result form. SetItem and SetDepravityTempleItem fill it and SortMoney reorders
	/// it. _OpenFinishUI passes it to the form, and OpenFinishUI then empties it.
	/// </summary>
	private List<CDropItemInfo> _ListDropItem = new List<CDropItemInfo>();

	/// <summary>
	/// Revivals in the current battle. SetRevive increments it and Init zeroes it. While it is zero
	/// a PvE loss may show the retry popup; once it is above zero, _OpenFinishUI treats a scenario
	/// loss as a give-up.
	/// </summary>
	private int m_i32ReviveCount;

	/// <summary>
	/// Outcome stored by CheckFinish and read later by _CheckFinish, _SendBattleFinishReq and
	/// _OpenFinishUI. It must be set before the deferred call runs.
	/// </summary>
	private bool m_bWin;

	/// <summary>
	/// Stored by CheckFinish and sent as bForceClose in the finish packet.
	/// </summary>
	private bool m_bForceClose;

	/// <summary>
	/// Set by _onGiveUp or derived inside _OpenFinishUI, which clears it again when it triggers the
	/// delayed fail popup. SetRevive and Init also clear it.
	/// </summary>
	private bool m_bGiveUp;

	/// <summary>
	/// Set true at the start of the PvP branch of BtnClick_ReBattle. Init clears it.
	/// </summary>
	public bool IsReBattle_Challenge;

	/// <summary>
	/// Copied from Battle.Instance.PlayTimeSec when the finish packet is built. It is read through
	/// CompleteDungeonTime and zeroed by Init.
	/// </summary>
	private long m_i64CompleteDungeonTime;

	/// <summary>
	/// Win flag written by SetBattleFinish. _SetFinish and _OpenFinishUI branch on it to pick
	/// forms, buttons and the next-battle handler.
	/// </summary>
	public bool FinishResult;

	/// <summary>
	/// Becomes true when CheckFinish or SetBattleFinish runs, and false after SetRevive. In single
	/// battles, BtnClick_GoToTown uses it to choose between the lobby-in and room-out requests.
	/// </summary>
	public bool IsBattleFinish;

	/// <summary>
	/// One result per character slot, 7 slots allocated in Start. SetBattleFinishData fills slots
	/// by index, and _OpenFinishUI hands the whole array to the result form; slots never filled
	/// remain null.
	/// </summary>
	private clGS_CHAR_BATTLE_FINISH_DATA[] charBattleFinishData;

	public int i32BattleResult;

	public short i16HeroConditionUnique;

	public long DieActorUnique;

	/// <summary>
	/// Returns the cached component. Otherwise it finds the GameObject named "UIBattle" and caches
	/// its UIBattle. The result is null when no such object exists, so callers must check it.
	/// </summary>
	public static UIBattle Instance
	{
		get
		{
			if (_instance != null)
			{
				return _instance;
			}
			GameObject gameObject = GameObject.Find("UIBattle");
			if (gameObject != null)
			{
				_instance = gameObject.GetComponent<UIBattle>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Write-only. Each write stores the value and, until _bFinishTImeEnd latches, adds one to
	/// TotalFinishTime.
	/// </summary>
	public int BossLoadDelayTime
	{
		set
		{
			_siBossLoadDelayTime = value;
			if (!_bFinishTImeEnd)
			{
				_siTotalFinishTime++;
			}
		}
	}

	public long CharacterUnique => _i32CharacterUnique;

	public int TotalFinishTime => _siTotalFinishTime;

	public int siDropItemCount => _siDropItemCount;

	public void AddDropItemCount()
	{
		_siDropItemCount++;
	}

	public void InitDropItemCount()
	{
		_siDropItemCount = 0;
	}

	public int ReviveCount
	{
		get
		{
			return m_i32ReviveCount;
		}
		set
		{
			m_i32ReviveCount = value;
		}
	}

	public long CompleteDungeonTime => m_i64CompleteDungeonTime;

	/// <summary>
	/// Rebinds the singleton, sizes the per-character arrays to 7 and caches the map roots. The
	/// guild camp root is looked up only for WorldBoss and the two guild battle types; for every
	/// other type, SetActiveGuildCamp just logs a warning.
	/// </summary>
	private void Start()
	{
		GameObject gameObject = GameObject.Find("UIBattle");
		_instance = gameObject.GetComponent<UIBattle>();
		charBattleFinishData = new clGS_CHAR_BATTLE_FINISH_DATA[7];
		CharacterLoad = new bool[7];
		if (User.Instance.GuildBattleType == eGuildBattleType.WorldBoss || User.Instance.GuildBattleType == eGuildBattleType.Guild_Normal || User.Instance.GuildBattleType == eGuildBattleType.Guild_Peak)
		{
			_goGuildCamp = GameObject.Find("@map_guild_camp");
		}
		_goBattlemap = GameObject.Find("@map");
		// Init runs last because its SetActiveGuildCamp call needs _goGuildCamp to be looked up
		// first.
		Init(true);
	}

	/// <summary>
	/// Opens and initialises the battle forms, then resets the per-battle counters and flags.
	/// destroySkillIcon goes straight to UIBattle_Main.InitBattleMain.
	/// </summary>
	public void Init(bool destroySkillIcon)
	{
		// The forms are skipped in the tutorial and when the reloaded battle is already finished.
		// The character panel is also skipped in a watching room.
		if (User.Instance.eRoomType != eBattleRoomType.eBattleRoomType_TUTORIAL && !User.Instance.BattleReLaod.IsFinishBattle)
		{
			if (User.Instance.eRoomType != eBattleRoomType.ROOM_TYPE_WATCHING)
			{
				UICharacters uICharacters = UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS", TsLoadRequest.LoadType.None, "UI Root (2D)");
				if (uICharacters != null)
				{
					uICharacters.Initialize();
				}
			}
			UIBattle_Main uIBattle_Main = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main", TsLoadRequest.LoadType.None, "UI Root (2D)");
			if (uIBattle_Main != null)
			{
				uIBattle_Main.InitBattleMain(destroySkillIcon);
			}
			UIFormManager.Instance.OpenUIForm<UIBattle_Skill_Message>("Skill_Message", TsLoadRequest.LoadType.None, "UI Root (2D)");
			UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None, "UI Root (2D)");
		}
		ActorManager.Instance.GetUIBattleRaidMainContribute.InitSoldier_DT();
		SetUseOption(true);
		// Counters and flags used by the finish timing, level-up, revive and give-up logic go back
		// to their start values here.
		_siBossLoadDelayTime = 0;
		_siTotalFinishTime = 0;
		_bFinishTImeEnd = false;
		IsUserLevelUp = false;
		UseRevivalSkill = true;
		SetActiveTeamEdit(false);
		// At battle start the guild camp root is hidden for the three guild-style types.
		// OpenTeamEditScene or OpenGuildConqurUI shows it again.
		if (User.Instance.GuildBattleType == eGuildBattleType.WorldBoss || User.Instance.GuildBattleType == eGuildBattleType.Guild_Normal || User.Instance.GuildBattleType == eGuildBattleType.Guild_Peak)
		{
			SetActiveGuildCamp(false);
		}
		User.Instance.IsOptionBtn = false;
		m_i32ReviveCount = 0;
		m_bWin = false;
		m_bForceClose = false;
		m_bGiveUp = false;
		IsReBattle_Challenge = false;
		m_i64CompleteDungeonTime = 0L;
		VisibleBattleUI(true);
		// Any raid invitation list left from before the battle is cleared.
		UIRaid_Invitation uIRaid_Invitation = UIFormManager.Instance.FindUIForm<UIRaid_Invitation>("Raid_Invitation");
		if (uIRaid_Invitation != null)
		{
			uIRaid_Invitation.ClearList();
		}
	}

	/// <summary>
	/// Drops the scene references, then closes every battle, lobby, PvP, guild and dungeon form
	/// this scene may have opened.
	/// </summary>
	private void OnDestroy()
	{
		_goSmithy = null;
		_goBattlemap = null;
		_goGuildCamp = null;
		_forcusActor = null;
		BossActor = null;
		_itemDropList.Clear();
		UIFormManager.Instance.CloseUIForm<UIBattleFinish_FailRetryPopup>("Battle_Fail_Result_Retry");
		UIFormManager.Instance.CloseUIForm<UIBattle_Pause>("Pause_Popup");
		UIFormManager.Instance.CloseUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");
		UIFormManager.Instance.CloseUIForm<UIUserLevelUP>("User_LevelUP_dlg");
		UIFormManager.Instance.CloseUIForm<UICharacters>("CHARACTERS");
		UIFormManager.Instance.CloseUIForm<UIBattle_Main>("Battle_Main");
		UIFormManager.Instance.CloseUIForm<UIBattle_Skill_Message>("Skill_Message");
		UIFormManager.Instance.CloseUIForm<UIBattleGetOutCommand>("Battle_GetOut_Command");
		UIFormManager.Instance.CloseUIForm<UIRaid_WatchingGame>("Battle_Raid_WatchingGame");
		UIFormManager.Instance.CloseUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");
		UIFormManager.Instance.CloseUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro");
		UIFormManager.Instance.CloseUIForm<UIPlayCount>("BATTLE_PLAYCOUNT");
		UIFormManager.Instance.CloseUIForm<UIRaid_GroogyGauge>("Groogy_Gauge");
		UIFormManager.Instance.CloseUIForm<UIItem_Recommend>("Item_Recommend");
		UIFormManager.Instance.CloseUIForm<UIBattlePVP_Panel>("Battle_PVP_Main");
		UIFormManager.Instance.CloseUIForm<UIItemDetailViewManager>("Popup_ItemDetailView");
		UIFormManager.Instance.CloseUIForm<UILobbyMap>("Lobby_LobbyMap");
		UIFormManager.Instance.CloseUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
		UIFormManager.Instance.CloseUIForm<UIRaid_MatchingStandby>("Battle_Raid_Matching_StandBy_New");
		UIFormManager.Instance.CloseUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
		// The chat window stays open for PvE rooms and is closed for every other room type.
		if (User.Instance.eRoomType != eBattleRoomType.eBattleRoomType_PVE)
		{
			UIFormManager.Instance.CloseUIForm<UIChattingWindow>("Lobby_Community_Chatting");
		}
		UIFormManager.Instance.CloseUIForm<UIChattingSubMenu>("Lobby_Community_Chatting_SubMenu");
		UIFormManager.Instance.CloseUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3");
		UIFormManager.Instance.CloseUIForm<UIInventoryBox>("Lobby_Inventory_Full");
		UIFormManager.Instance.CloseUIForm<UIInventory_Equip2>("Lobby_EquipChange_2");
		UIFormManager.Instance.CloseUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
		UIFormManager.Instance.CloseUIForm<UILobbyMain>("Lobby_Main3");
		UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");
		UIFormManager.Instance.CloseUIForm<UIIndoorBarracks>("Lobby_InDoor_Barracks");
		UIFormManager.Instance.CloseUIForm<UIMyAgitMain>("Agit_Main_MyAgit");
		UIFormManager.Instance.CloseUIForm<UILobbyChallenge>("Lobby_Challenge");
		UIFormManager.Instance.CloseUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
		UIFormManager.Instance.CloseUIForm<UIPVP_MatchingStandby>("Battle_PVP_Matching_StandBy");
		// Both match forms are closed through their own _onClose(false), and only when they are
		// currently active.
		UIPVP_LobbyBattleMatch uIForm = UIFormManager.Instance.GetUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch", "UI Root (2D)");
		if (uIForm != null && uIForm.isActiveAndEnabled)
		{
			uIForm._onClose(false);
		}
		UIFormManager.Instance.CloseUIForm<UIPVP_Guild>("Guild_PVP");
		UIPVP_GuildBattleMatch uIForm2 = UIFormManager.Instance.GetUIForm<UIPVP_GuildBattleMatch>("Guild_PVP_BattleMatch", "UI Root (2D)");
		if (uIForm2 != null && uIForm2.gameObject.activeSelf)
		{
			uIForm2._onClose(false);
		}
		UIFormManager.Instance.CloseUIForm<UIGuild_Suppression>("Guild_Suppression");
		UIFormManager.Instance.CloseUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
		UIFormManager.Instance.CloseUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");
		UIFormManager.Instance.CloseUIForm<UIDepravityTemple>("Depravity_Temple");
		UIFormManager.Instance.CloseUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");
		UIFormManager.Instance.CloseUIForm<UIEnterBattle_MazeBattle>("Maze_Battle_EnterInfo");
		UIFormManager.Instance.CloseUIForm<UIMazeBattle_StageSelect>("Lobby_MazeBattle_StageSelect");
		UIFormManager.Instance.CloseUIForm<UIRaid_WorldSelect>("WorldRaid_Select");
	}

	/// <summary>
	/// Runs every frame. It refreshes the boss delay label, latches the finish-time flag and
	/// updates the direction grid.
	/// </summary>
	private void Update()
	{
		if (_uiLabelBossDelayTime != null)
		{
			// Example: a value of 125 gives 125/60 = 2 and 125%60 = 5 for the two fields.
			_uiLabelBossDelayTime.text = MelreLix.StringBuilder.StringFormat("{00:0}:{00:1}", _siBossLoadDelayTime / 60, _siBossLoadDelayTime % 60);
		}
		// A timeScale of exactly 0 or exactly 1 does not latch. Only a slowed value such as 0.5
		// does.
		if (!_bFinishTImeEnd && Time.timeScale > 0f && Time.timeScale < 1f)
		{
			_bFinishTImeEnd = true;
		}
		_SetDirectionGrid();
	}

	/// <summary>
	/// Re-reads the focused actor every frame and decides whether its direction grid is shown and
	/// where it points. Nothing happens until that actor has finished loading.
	/// </summary>
	private void _SetDirectionGrid()
	{
		_forcusActor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
		if (_forcusActor == null || !_forcusActor.FinishLoad)
		{
			return;
		}
		// A dead actor, and then an active combo, hide the grid before any room-type rule is
		// checked.
		if (_forcusActor.PlayData.isDie())
		{
			_forcusActor.PlayData.SetActiveDirectionGrid(false);
		}
		else if (ActorManager.Instance.GetUIBattle_Main.IsPlayCombo())
		{
			if (_forcusActor != null)
			{
				_forcusActor.PlayData.SetActiveDirectionGrid(false);
			}
		}
		else if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_PVP)
		{
			if (BossActor == null)
			{
				_forcusActor.PlayData.SetActiveDirectionGrid(false);
				return;
			}
			float sqrMagnitude = (_forcusActor.Position - BossActor.Position).sqrMagnitude;
			if (BossActor.Position.y < 5f || sqrMagnitude < 16f)
			{
				_forcusActor.PlayData.SetActiveDirectionGrid(false);
			}
			else
			{
				_forcusActor.PlayData.SetActiveDirectionGrid(true);
				_forcusActor.ActorController.DrawDirectionGrid(BossActor.Position);
			}
		}
		else if (User.Instance.IsBattletypeScenario() || User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_TUTORIAL)
		{
			if (ActorManager.Instance.GetUIBattleFinishNormal_Renew != null && ActorManager.Instance.GetUIBattleFinishNormal_Renew.Visible)
			{
				_forcusActor.PlayData.SetActiveDirectionGrid(false);
				return;
			}
			// _GetUIPlayCount opens the play-count form when none is cached, so this check can
			// create the form.
			if (_GetUIPlayCount() != null)
			{
				GameObject goFxGate = _uiPlayCount.goFxGate;
				if (goFxGate != null)
				{
					float sqrMagnitude2 = (_forcusActor.Position - goFxGate.transform.position).sqrMagnitude;
					// Same 4-unit radius as PvP, written as a squared distance of 16.
					if (sqrMagnitude2 < 16f)
					{
						_forcusActor.PlayData.SetActiveDirectionGrid(false);
					}
					else
					{
						_forcusActor.PlayData.SetActiveDirectionGrid(true);
						_forcusActor.ActorController.DrawDirectionGrid(goFxGate.transform.position);
					}
					return;
				}
			}
			// Falls back to the nearest enemy, skipping dead ones and obstacles. The zone filter
			// applies only when Battle.Instance exists.
			List<Actor> enemyActorList = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
			if (enemyActorList == null || enemyActorList.Count <= 0)
			{
				_forcusActor.PlayData.SetActiveDirectionGrid(false);
				return;
			}
			Vector3 position = Vector3.zero;
			float num = float.MaxValue;
			int i = 0;
			for (int count = enemyActorList.Count; i < count; i++)
			{
				if (enemyActorList[i].PlayData.isDie())
				{
					continue;
				}
				if (Battle.Instance != null)
				{
					if (enemyActorList[i].ZoneIndex != Battle.Instance.GetCurrentZoneIndex())
						continue;
				}
				if (enemyActorList[i].PlayData.CharInfo.eEnemyKind == eEnemyKind.Obstacle)
				{
					continue;
				}
				// This is a plain distance, not a squared one, so the threshold below is 4 as
				// written.
				float num2 = Vector3.Distance(_forcusActor.Position, enemyActorList[i].Position);
				if (num2 < num)
				{
					position = enemyActorList[i].Position;
					num = num2;
				}
			}
			// num stays float.MaxValue when every enemy was filtered out. Example: a nearest enemy
			// at 3.5 hides the grid; one at 6 gets the grid pointed at it.
			if (num < 4f || num == float.MaxValue)
			{
				_forcusActor.PlayData.SetActiveDirectionGrid(false);
			}
			else
			{
				_forcusActor.PlayData.SetActiveDirectionGrid(true);
				_forcusActor.ActorController.DrawDirectionGrid(position);
			}
		}
	}

	/// <summary>
	/// End-of-battle presentation. It stops the engage zoom, closes the battle forms and resets
	/// skill area markers. A loss greys the screen and opens the result form; a win only strips
	/// buffs and the provoke effect from the focused actor.
	/// </summary>
	private void _SetFinish()
	{
		if (CameraBattle.Instance != null)
		{
			CameraBattle.Instance.SetUseEngageZoom(false);
		}
		_SetUIWhenFinish();
		SetProjectorInit();
		CloseUI();
		if (!FinishResult)
		{
			ShaderUtility.EnabledGrayScale(true);
			OpenFinishUI();
		}
		else
		{
			Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
			if (actor != null)
			{
				actor.PlayData.DisableAllBuffEffect();
				actor.PlayData.RemoveProvokeEffect();
			}
		}
		// While Update runs, _SetDirectionGrid reassigns _forcusActor every frame, so this reset
		// lasts only until the next frame.
		if (null != _forcusActor)
		{
			_forcusActor = null;
		}
	}

	/// <summary>
	/// Closes the in-battle forms, stops the automatic camera move and deselects all players.
	/// _SetFinish, OpenRaidEnterUI and OpenGuildConqurUI share it.
	/// </summary>
	public void CloseUI()
	{
		UIFormManager.Instance.CloseUIForm<UICharacters>("CHARACTERS");
		UIFormManager.Instance.CloseUIForm<UIBattle_Main>("Battle_Main");
		UIFormManager.Instance.CloseUIForm<UINames>("NAMES");
		UIFormManager.Instance.CloseUIForm<UIBattleGetOutCommand>("Battle_GetOut_Command");
		UIFormManager.Instance.CloseUIForm<UIRaid_WatchingGame>("Battle_Raid_WatchingGame");
		UIFormManager.Instance.CloseUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");
		UIFormManager.Instance.CloseUIForm<UIBattle_Skill_Message>("Skill_Message");
		UIFormManager.Instance.CloseUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro");
		UIFormManager.Instance.CloseUIForm<UIPlayCount>("BATTLE_PLAYCOUNT");
		UIFormManager.Instance.CloseUIForm<UIRaid_GroogyGauge>("Groogy_Gauge");
		if (CameraBattle.Instance != null)
		{
			CameraBattle.Instance.SetAutoCameraMoveUse(false);
		}
		GroupCenter.Instance.AllPlayerisNoSelect();
	}

	/// <summary>
	/// The drop list is cleared after _OpenFinishUI has handed it to the result form, so this
	/// battle's SetItem calls must come first. If the form is already active, _OpenFinishUI returns
	/// early and the list is still cleared.
	/// </summary>
	public void OpenFinishUI()
	{
		_OpenFinishUI();
		_ListDropItem.Clear();
	}

	/// <summary>
	/// Returns true only when the retry popup was opened. That needs a PvE loss with no revives yet
	/// and the option button not pressed. A win always returns false, and a loss in repeat-battle
	/// mode presses the repeat-battle button first.
	/// </summary>
	public bool OpenRetryPopupUI(bool bWin)
	{
		if (bWin)
		{
			return false;
		}
		if (User.Instance.IsRepeatBattle())
		{
			ActorManager.Instance.GetUIBattle_Main.BtnClick_RepeatBattle();
		}
		if (!User.Instance.IsOptionBtn && User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_PVE) && m_i32ReviveCount == 0)
		{
			UIBattleFinish_FailRetryPopup uIForm = UIFormManager.Instance.GetUIForm<UIBattleFinish_FailRetryPopup>("Battle_Fail_Result_Retry", "UI Root (2D)");
			if (uIForm != null)
			{
				uIForm.Open();
				uIForm.OnClickGiveUp = _onGiveUp;
				uIForm.OnClickRetry = _onRetry;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Give-up from the retry popup. It marks the give-up, sends the finish request through
	/// FinishProcess, then closes the popup.
	/// </summary>
	private void _onGiveUp()
	{
		m_bGiveUp = true;
		FinishProcess();
		UIFormManager.Instance.CloseUIForm<UIBattleFinish_FailRetryPopup>("Battle_Fail_Result_Retry");
	}

	/// <summary>
	/// Opens and configures the result form once. If the form is already active nothing changes and
	/// the level-up check is skipped as well. Button handlers and visible buttons depend on the
	/// room type.
	/// </summary>
	private void _OpenFinishUI()
	{
		UIBattleFinishNormal_Renew uIBattleFinishNormal_Renew = UIFormManager.Instance.FindUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");
		if (uIBattleFinishNormal_Renew != null && uIBattleFinishNormal_Renew.gameObject.activeInHierarchy)
		{
			return;
		}
		uIBattleFinishNormal_Renew = UIFormManager.Instance.OpenUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (uIBattleFinishNormal_Renew != null)
		{
			uIBattleFinishNormal_Renew.Initialize();
			uIBattleFinishNormal_Renew.ClickGoToTown = BtnClick_GoToTown;
			uIBattleFinishNormal_Renew.ClickConfirm = BtnClick_NextMazeBattle;
			uIBattleFinishNormal_Renew.BattleServerQuit();
			if (User.Instance.IsBattletypeScenario())
			{
				uIBattleFinishNormal_Renew.ClickReBattle = BtnClick_ReBattle;
				// After a scenario win the next button advances. After a loss it goes through
				// BtnClick_BeforeBattle.
				if (FinishResult)
				{
					uIBattleFinishNormal_Renew.ClickNextBattle = BtnClick_NextBattle;
				}
				else
				{
					uIBattleFinishNormal_Renew.ClickNextBattle = BtnClick_BeforeBattle;
				}
				// On map 1, floor 1, difficulty 1 the third button follows the win flag. On every
				// other stage it is always shown.
				if (SpawnManager.Instance.CurrentBattleMapID == 1 && SpawnManager.Instance.CurrentFloorUnique == 1 && SpawnManager.Instance.CurrentBattleMapDifficultLevel == 1)
				{
					uIBattleFinishNormal_Renew.SetButtonActive(true, true, FinishResult);
				}
				else
				{
					uIBattleFinishNormal_Renew.SetButtonActive(true, true, true);
				}

				// A scenario loss after at least one revive counts as a give-up even when the
				// give-up button was never pressed.
				if (!m_bGiveUp && Instance.ReviveCount > 0 && !m_bWin)
				{
					m_bGiveUp = true;
				}
				if (m_bGiveUp)
				{
					m_bGiveUp = false;
					uIBattleFinishNormal_Renew.SetButtonActive(false, false, false);
					// Invoke calls by method name after 1.5 seconds of scaled time, so renaming
					// OpenFailPopupUI breaks this without a compile error.
					Invoke("OpenFailPopupUI", 1.5f);
				}
			}
			else if (User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_MAZE))
			{
				uIBattleFinishNormal_Renew.SetButtonActive(false, false, false, true);
				if (!FinishResult)
				{
					OpenFailPopupUI();
				}
			}
			else if (User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_PVP))
			{
				uIBattleFinishNormal_Renew.ClickReBattle = BtnClick_ReBattle;
				uIBattleFinishNormal_Renew.SetButtonActive(true, true, false);
				// In PvP the fail popup opens only for a loss outside hard mode.
				if (!COMMON_Type.IsHardMode(SpawnManager.Instance.CurrentBattleMapID) && !FinishResult)
				{
					OpenFailPopupUI();
				}
			}
			else if (User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE))
			{
				uIBattleFinishNormal_Renew.ClickConfirm = BtnClick_DepravityTemple;
				bool flag = false;
				// The next-battle button appears only on a win when the temple table has a
				// following battle for the current index. Otherwise only the first and fourth
				// buttons stay active.
				if (FinishResult)
				{
					NrTableDepravity_Temple_Info nextBattleInfoByBattleIndex = NrTSingleton<TableDepravity_Temple_Info>.Instance.GetNextBattleInfoByBattleIndex(SpawnManager.Instance.BattleInfoIndex);
					if (nextBattleInfoByBattleIndex != null)
					{
						flag = true;
						uIBattleFinishNormal_Renew.ClickNextBattle = BtnClick_NextBattleDT;
						uIBattleFinishNormal_Renew.SetButtonActive(true, false, true, true);
					}
				}
				if (!flag)
				{
					uIBattleFinishNormal_Renew.SetButtonActive(true, false, false, true);
				}
				// Must run before SetAquireItem below so that the temple rewards are in the list
				// handed to the form.
				SetDepravityTempleItem();
				if (!FinishResult)
				{
					OpenFailPopupUI();
				}
			}
			else
			{
				uIBattleFinishNormal_Renew.SetButtonActive(true, false, false);
			}
			// The drop list, character results and win flag go to the form here. OpenFinishUI
			// clears the drop list right after.
			uIBattleFinishNormal_Renew.SetAquireItem(_ListDropItem);
			uIBattleFinishNormal_Renew.SetCharacterInfo(charBattleFinishData);
			uIBattleFinishNormal_Renew.SetFinishResult(FinishResult);
		}
		// The level-up dialog opens only on a win, and only when IsUserLevelUp was set elsewhere.
		if (FinishResult)
		{
			_OpenUserLevelUp();
		}
	}

	/// <summary>
	/// Shows the fail popup wired to the smithy, hero and shop handlers. It returns without doing
	/// anything while the current stage id is 8. It is also reached through Invoke by name.
	/// </summary>
	private void OpenFailPopupUI()
	{
		if (InHouse.Framework.StageSystem.GetCurrentStageID() == 8)
		{
			return;
		}
		UIBattleFinish_FailPopup uIForm = UIFormManager.Instance.GetUIForm<UIBattleFinish_FailPopup>("Battle_Fail_Result_Dlg", "UI Root (2D)");
		if (uIForm != null)
		{
			uIForm.OnMoveMenu(UIBattleFinish_FailPopup.eMoveMenu.eMoveSmithy, _onMoveSmithy);
			uIForm.OnMoveMenu(UIBattleFinish_FailPopup.eMoveMenu.eMoveHero, _onMoveHero);
			uIForm.OnMoveMenu(UIBattleFinish_FailPopup.eMoveMenu.eMoveShop, _onMoveShop);
			uIForm.Open();
		}
	}

	/// <summary>
	/// Appends temple reward items to the drop list. A win uses the current battle index; a loss
	/// uses the manager's cleared battle index. Entries whose item unique is 0 or less are skipped.
	/// </summary>
	private void SetDepravityTempleItem()
	{
		short tempBattleIndex = User.Instance.m_NewDepravityTempleManager.GetClearBattleIndex();
		if (FinishResult)
		{
			tempBattleIndex = SpawnManager.Instance.BattleInfoIndex;
		}
		NrTableDepravity_Temple_Reward byBattleIndex = NrTSingleton<TableDepravity_Temple_Reward>.Instance.GetByBattleIndex(tempBattleIndex);
		if (byBattleIndex != null)
		{
			for (int i = 0; i < byBattleIndex.itemInfoArr.Length; i++)
			{
				if (byBattleIndex.itemInfoArr[i].i32ItemUnique > 0)
				{
					SetItem(byBattleIndex.itemInfoArr[i].i32ItemUnique, byBattleIndex.itemInfoArr[i].i32ItemNum);
				}
			}
		}
	}

	private void _onRetry()
	{
		if (User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_PVP))
		{
		}
	}

	/// <summary>
	/// Each move handler sets EnterLobbyState before leaving through BtnClick_GoToTown, then closes
	/// the fail popup.
	/// </summary>
	private void _onMoveSmithy()
	{
		User.Instance.EnterLobbyState = Define.eBuildingType.BlackSmith;
		BtnClick_GoToTown();
		UIFormManager.Instance.CloseUIForm<UIBattleFinish_FailPopup>("Battle_Fail_Result_Dlg");
	}

	private void _onMoveHero()
	{
		User.Instance.EnterLobbyState = Define.eBuildingType.Barracks;
		BtnClick_GoToTown();
		UIFormManager.Instance.CloseUIForm<UIBattleFinish_FailPopup>("Battle_Fail_Result_Dlg");
	}

	private void _onMoveShop()
	{
		User.Instance.EnterLobbyState = Define.eBuildingType.Shop;
		// The shop handler also sets the shop tab from the store tab table before leaving.
		User.Instance.EnterShopTap = NrTSingleton<TableItem_Store_Tap_Info>.Instance.GetOpenTap();
		BtnClick_GoToTown();
		UIFormManager.Instance.CloseUIForm<UIBattleFinish_FailPopup>("Battle_Fail_Result_Dlg");
	}

	private void _OpenUserLevelUp()
	{
		if (IsUserLevelUp)
		{
			UIFormManager.Instance.OpenUIForm<UIUserLevelUP>("User_LevelUP_dlg", TsLoadRequest.LoadType.None, "UI Root (2D)");
		}
		else
		{
		}
	}

	private void _SetUIWhenFinish()
	{
		UIFormManager.Instance.CloseUIForm<UIRaid_WatchingGame>("Battle_Raid_WatchingGame");
		UIFormManager.Instance.CloseUIForm<UIPlayCount>("BATTLE_PLAYCOUNT");
	}

	/// <summary>
	/// For every living actor, resets the non-target area position of each skill in slots 0 to 19.
	/// Null actors and empty slots are skipped.
	/// </summary>
	private void SetProjectorInit()
	{
		Skill skill = null;
		List<Actor> allActorList = ActorManager.Instance.GetAllActorList();
		for (int i = 0; i < allActorList.Count; i++)
		{
			if (allActorList[i] == null)
			{
				continue;
			}
			if (allActorList[i].PlayData.isDie())
			{
				continue;
			}
			for (short num = 0; num < 20; num++)
			{
				skill = allActorList[i].SkillMgr.GetSkillByIndex(num);
				if (skill == null)
				{
					continue;
				}
				skill.InitNonTargetAreaPos();
			}
		}
	}

	public void DragTrailObject(Vector3 touchPos)
	{
	}

	/// <summary>
	/// Shows or hides the in-battle forms as a group. Hiding also hides the level-up dialog, which
	/// showing does not bring back.
	/// </summary>
	public void VisibleBattleUI(bool bVisible)
	{
		if (bVisible)
		{
			UIFormManager.Instance.ShowUIForm<UICharacters>("CHARACTERS");
			UIFormManager.Instance.ShowUIForm<UIBattle_Main>("Battle_Main");
			UIFormManager.Instance.ShowUIForm<UIBattleGetOutCommand>("Battle_GetOut_Command");
			UIFormManager.Instance.ShowUIForm<UIChattingWindow>("Lobby_Community_Chatting");
			UIFormManager.Instance.ShowUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");
			UIFormManager.Instance.ShowUIForm<UIBattle_Skill_Message>("Skill_Message");
			UIFormManager.Instance.ShowUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro");
			UIFormManager.Instance.ShowUIForm<UIPlayCount>("BATTLE_PLAYCOUNT");
			UIFormManager.Instance.ShowUIForm<UINames>("NAMES");
		}
		else
		{
			UIFormManager.Instance.HideUIForm<UIUserLevelUP>("User_LevelUP_dlg");
			UIFormManager.Instance.HideUIForm<UICharacters>("CHARACTERS");
			UIFormManager.Instance.HideUIForm<UIBattle_Main>("Battle_Main");
			UIFormManager.Instance.HideUIForm<UIChattingWindow>("Lobby_Community_Chatting");
			UIFormManager.Instance.HideUIForm<UIBattleGetOutCommand>("Battle_GetOut_Command");
			UIFormManager.Instance.HideUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");
			UIFormManager.Instance.HideUIForm<UIBattle_Skill_Message>("Skill_Message");
			UIFormManager.Instance.HideUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro");
			UIFormManager.Instance.HideUIForm<UIPlayCount>("BATTLE_PLAYCOUNT");
			UIFormManager.Instance.HideUIForm<UINames>("NAMES");
		}
	}

	/// <summary>
	/// Ignores obj and reloads the whole stage.
	/// </summary>
	public void Restart(GameObject obj)
	{
		InHouse.Framework.StageSystem.ReloadStage();
	}

	/// <summary>
	/// This method and the auto-skill and auto-battle toggles below forward to the main battle form
	/// when it exists and do nothing otherwise. SetAutoBattle reaches that form through
	/// ActorManager instead.
	/// </summary>
	public void SetUseOption(bool used)
	{
		UIBattle_Main uIForm = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main", "UI Root (2D)");
		if (uIForm != null)
		{
			uIForm.SetGoToTownButton(used);
		}
	}

	public void SetCharacterUnique(long unique)
	{
		_i32CharacterUnique = unique;
	}

	public void SetUseAutoSkill(bool bUse)
	{
		UIBattle_Main uIForm = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main", "UI Root (2D)");
		if (uIForm != null)
		{
			uIForm.SetUseAutoSkill(bUse);
		}
	}

	public void SetAutoSkill(bool isAutoSkill)
	{
		UIBattle_Main uIForm = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main", "UI Root (2D)");
		if (uIForm != null)
		{
			uIForm.SetAutoSkill(isAutoSkill);
		}
	}

	public void SetUseAutoBattle(bool bUse)
	{
		UIBattle_Main uIForm = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main", "UI Root (2D)");
		if (uIForm != null)
		{
			uIForm.SetUseAutoBattle(bUse);
		}
	}

	public void SetAutoBattle(BATTLE_AUTOTYPE AutoType)
	{
		UIBattle_Main uIBattle_Main = ActorManager.Instance.GetUIBattle_Main;
		if (uIBattle_Main != null)
		{
			uIBattle_Main.SetAutoBattle(AutoType);
		}
	}

	/// <summary>
	/// Duplicate ids are ignored, so the first effect registered for an id stays.
	/// </summary>
	public void AddDropItemEffect(SFXEffectDropItem dropItem)
	{
		if (!_dropItemList.ContainsKey(dropItem.id))
		{
			_dropItemList.Add(dropItem.id, dropItem);
		}
	}

	public void RemoveDropItemEffect(uint id)
	{
		if (_dropItemList.ContainsKey(id))
		{
			_dropItemList.Remove(id);
		}
	}

	/// <summary>
	/// Retargets every tracked drop-item effect to targetTf. Entries whose pool entry or effect is
	/// gone are gathered first and removed after the loop, because removing from a Dictionary while
	/// enumerating its keys throws InvalidOperationException.
	/// </summary>
	public void ChangeDropItemTarget(Transform targetTf)
	{
		List<uint> list = new List<uint>();
		foreach (uint key in _dropItemList.Keys)
		{
			SFXEffect effectPool = EffectManager.Instance.GetEffectPool(key);
			if (effectPool == null || _dropItemList[key] == null)
			{
				list.Add(key);
			}
			else
			{
				_dropItemList[key].ChangeTargetTransform(targetTf);
			}
		}
		for (int i = 0; i < list.Count; i++)
		{
			RemoveDropItemEffect(list[i]);
		}
	}

	/// <summary>
	/// index must be in 0 to 6 for the array made in Start, or IndexOutOfRangeException is thrown.
	/// Before Start runs, the array is null.
	/// </summary>
	public void SetBattleFinishData(clGS_CHAR_BATTLE_FINISH_DATA data, int index)
	{
		charBattleFinishData[index] = data;
	}

	/// <summary>
	/// Public entry point to _SetFinish.
	/// </summary>
	public void PlayBattleResult()
	{
		_SetFinish();
	}

	/// <summary>
	/// Appends one entry holding a whole ITEM through AddItem. Neither overload merges, so the same
	/// item added twice gives two entries.
	/// </summary>
	public void SetItem(ITEM tItem, long i64ItemNum)
	{
		CDropItemInfo cDropItemInfo = new CDropItemInfo();
		cDropItemInfo.tItem.AddItem(tItem);
		cDropItemInfo.i64ItemNum = i64ItemNum;
		_ListDropItem.Add(cDropItemInfo);
	}

	/// <summary>
	/// Appends one entry that sets only the item unique and the count.
	/// </summary>
	public void SetItem(int i32ItemUnique, long i64ItemNum)
	{
		CDropItemInfo cDropItemInfo = new CDropItemInfo();
		cDropItemInfo.tItem.i32ItemUnique = i32ItemUnique;
		cDropItemInfo.i64ItemNum = i64ItemNum;
		_ListDropItem.Add(cDropItemInfo);
	}

	/// <summary>
	/// Moves the first entry whose item unique is 999999 to the front by swapping contents through
	/// SetData and a temporary. Example: [A, B, X] with X matching becomes [X, B, A]. When no entry
	/// matches, num stays 0 and index 0 swaps with itself, leaving the order unchanged.
	/// </summary>
	public void SortMoney()
	{
		int count = _ListDropItem.Count;
		if (count <= 0)
		{
			return;
		}
		if (_ListDropItem[0].tItem.i32ItemUnique != 999999)
		{
			CDropItemInfo cDropItemInfo = new CDropItemInfo();
			int num = 0;
			for (int i = 0; i < count; i++)
			{
				if (_ListDropItem[i].tItem.i32ItemUnique == 999999)
				{
					num = i;
					break;
				}
			}
			cDropItemInfo.SetData(_ListDropItem[0]);
			_ListDropItem[0].SetData(_ListDropItem[num]);
			_ListDropItem[num].SetData(cDropItemInfo);
		}
	}

	/// <summary>
	/// Shows the team edit, smithy and guild camp roots, then reopens stage select for the battle
	/// named by SpawnManager's scenario, map, floor and difficulty. Callers that change battles
	/// must update those four values first.
	/// </summary>
	public void OpenTeamEditScene()
	{
		SetActiveTeamEdit(true);
		SetActiveSmithy(true);
		SetActiveGuildCamp(true);
		NrTableBattleInfo nrTableBattleInfo = NrTSingleton<TableBattleInfo>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel);
		if (nrTableBattleInfo != null)
		{
			UIBattleStageSelect uIForm = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
			if (uIForm != null)
			{
				uIForm.EnterPath = UIBattleStageSelect.eEnterPath.eBattle;
				uIForm.BtnClick_EnterStage(nrTableBattleInfo.i16Index);
				uIForm.AddBackButton();
				uIForm.Open();
				UIEnterBattle_Scenario uIForm2 = UIFormManager.Instance.FindUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");
				if (uIForm2 != null)
				{
					UIFormManager.Instance.AddUIPopupList(uIForm2, true);
				}
			}
		}
	}

	/// <summary>
	/// Leaves the result screen for the challenge lobby. The map type defaults to REDICT_MAP when
	/// the table has no entry. For that type the raid form shows the world raid list outside hard
	/// mode, or calls SetMapInfo with the current scenario, map and 1 in hard mode; other types
	/// press the weekly raid button.
	/// </summary>
	public void OpenRaidEnterUI()
	{
		SetActiveTeamEdit(true);
		CloseUI();
		UIFormManager.Instance.CloseUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");
		UILobbyChallenge uILobbyChallenge = UIFormManager.Instance.OpenUIForm<UILobbyChallenge>("Lobby_Challenge", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (uILobbyChallenge != null)
		{
			User.Instance.ShortCutInfo.eEnterBuildingType = Define.eBuildingType.Raid;
			uILobbyChallenge.SendReqOpenStage(true);
		}
		eBATTLE_MAPTYPE eBATTLE_MAPTYPE = eBATTLE_MAPTYPE.REDICT_MAP;
		NrTableBattle_Map_Info nrTableBattle_Map_Info = NrTSingleton<TableBattle_Map_Info>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID);
		if (nrTableBattle_Map_Info != null)
		{
			eBATTLE_MAPTYPE = nrTableBattle_Map_Info.eMapType;
		}
		if (eBATTLE_MAPTYPE == eBATTLE_MAPTYPE.REDICT_MAP)
		{
			UIEnterBattle_Raid uIForm = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
			if (uIForm != null)
			{
				uIForm.Open();
				uIForm.Initialize();
				if (!COMMON_Type.IsHardMode(SpawnManager.Instance.CurrentBattleMapID))
				{
					uIForm.AddWorldRaidList();
				}
				else
				{
					uIForm.SetMapInfo(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, 1);
				}
			}
		}
		else
		{
			uILobbyChallenge.BtnClick_RaidWeekly();
		}
	}

	/// <summary>
	/// Leaves for the guild camp, optionally presses its suppression button, and hides all chat UI.
	/// </summary>
	public void OpenGuildConqurUI(bool isOpenSuppresion = true)
	{
		SetActiveTeamEdit(true);
		SetActiveGuildCamp(true);
		CloseUI();
		UIFormManager.Instance.CloseUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");
		UIIndoorGuildCamp uIIndoorGuildCamp = UIFormManager.Instance.OpenUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (uIIndoorGuildCamp != null && isOpenSuppresion)
		{
			uIIndoorGuildCamp.BtnClick_Suppressoin();
		}
		NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
	}

	public void SetBattleMapLight(bool bValue)
	{
		if (_goBattlemap == null)
		{
			UnityEngine.Debug.LogError("@map is null!!!! " + bValue);
		}
		else if (_goBattlemap.activeSelf != bValue)
		{
			_goBattlemap.SetActive(bValue);
		}
	}

	/// <summary>
	/// Runs before leaving the result screen for another battle. It hides the battle map and
	/// removes all bullets.
	/// </summary>
	private void _ResetWhenBattleReady()
	{
		SetBattleMapLight(false);
		BulletManager.Instance.RemoveAll();
	}

	/// <summary>
	/// Opens and caches the play-count form on first use. Later calls reuse it while Unity still
	/// considers it alive.
	/// </summary>
	private UIPlayCount _GetUIPlayCount()
	{
		if (_uiPlayCount == null)
		{
			_uiPlayCount = UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT", TsLoadRequest.LoadType.None, "UI Root (2D)");
		}
		return _uiPlayCount;
	}

	public void SetActiveTeamEdit(bool active)
	{
	}

	/// <summary>
	/// Same pattern as SetBattleMapLight, but logs a warning rather than an error.
	/// </summary>
	public void SetActiveSmithy(bool active)
	{
		if (_goSmithy == null)
		{
			UnityEngine.Debug.LogWarning("@map_smithy is null!!!! " + active);
		}
		else if (_goSmithy.activeSelf != active)
		{
			_goSmithy.SetActive(active);
		}
	}

	public void SetActiveGuildCamp(bool active)
	{
		if (_goGuildCamp == null)
		{
			UnityEngine.Debug.LogWarning("@map_guild_camp is null!!!! " + active);
		}
		else if (_goGuildCamp.activeSelf != active)
		{
			_goGuildCamp.SetActive(active);
		}
	}

	/// <summary>
	/// In PvP, sends a room-out request from a pooled object released right after sending.
	/// Greyscale is turned off for every room type.
	/// </summary>
	private void BtnClick_Ok()
	{
		if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_PVP)
		{
			var sendObject = Core.Memory.ObjectPools.Acquire<BS_BATTLE_ROOM_OUT_REQ>();
			sendObject.Battleunique = User.Instance.BattleRoomUnique;
			SendBattlePacket.GetInstance().SendObject(BS_BATTLE_ROOM_OUT_REQ_PACKET, sendObject);
			Core.Memory.ObjectPools.Release(sendObject);
		}
		ShaderUtility.EnabledGrayScale(false);
	}

	/// <summary>
	/// Returns to the lobby unless an Event_BattleEnd event is running; Android shows the loading
	/// page first. Single battles send lobby-in once finished and room-out before then. Other
	/// battles send lobby-in unless the current stage id is 8.
	/// </summary>
	public void BtnClick_GoToTown()
	{
		if (EventManager.Instance.IsEventActive && EventManager.Instance.ActiveEventType == typeof(Event_BattleEnd))
		{
			return;
		}
		if (TsPlatform.IsAndroid)
		{
			UIFormManager.Instance.OpenUIForm<UILoadingPage>("Loading_Renewal", TsLoadRequest.LoadType.None, "UI Root (2D)");
		}
		TsAudio.BGMFadeOut();
		if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
		{
			if (IsBattleFinish)
			{
				User.Instance.Send_GS_LOBBYROOM_MYIN_REQ();
			}
			else
			{
				User.Instance.Send_GS_BATTLE_ROOM_OUT_REQ();
			}
		}
		else if (InHouse.Framework.StageSystem.GetCurrentStageID() != 8)
		{
			User.Instance.Send_GS_LOBBYROOM_MYIN_REQ();
		}
	}

	/// <summary>
	/// Scenario: resets and reopens the same stage through team edit, blocked while Event_BattleEnd
	/// runs. PvP: restores timeScale 1, stops the net check update and resets the view UI. It then
	/// routes by guild battle type: raw value -1 opens raid entry, and Guild_Normal opens guild
	/// conquest when the guild id is above 0 or goes to the lobby otherwise.
	/// </summary>
	public void BtnClick_ReBattle()
	{
		if (User.Instance.IsBattletypeScenario())
		{
			if (EventManager.Instance.IsEventActive && EventManager.Instance.ActiveEventType == typeof(Event_BattleEnd))
			{
				return;
			}
			_ResetWhenBattleReady();
			UIFormManager.Instance.CloseUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");
			OpenTeamEditScene();
		}
		else if (User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_PVP))
		{
			IsReBattle_Challenge = true;
			Time.timeScale = 1f;
			NrTSingleton<Net_BattleCheck>.Instance.IsNetCheckUpdate = false;
			NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Init, null, null);
			if (!IsReBattle_Challenge)
			{
				User.Instance.Send_GS_LOBBYROOM_MYIN_REQ();
				return;
			}
			if ((int)User.Instance.GuildBattleType == -1)
			{
				OpenRaidEnterUI();
				return;
			}
			if (User.Instance.GuildBattleType == eGuildBattleType.Guild_Normal)
			{
				if (User.Instance.GetGuildID() <= 0)
				{
					User.Instance.Send_GS_LOBBYROOM_MYIN_REQ();
					return;
				}
				OpenGuildConqurUI(true);
				User.Instance.ShowQuestComplete();
			}
		}
	}

	/// <summary>
	/// Moves SpawnManager's four keys to the battle at the current entry's next index, then reopens
	/// team edit with them. If either table lookup fails, the current battle is reopened. Blocked
	/// while Event_BattleEnd runs.
	/// </summary>
	public void BtnClick_NextBattle()
	{
		if (EventManager.Instance.IsEventActive && EventManager.Instance.ActiveEventType == typeof(Event_BattleEnd))
		{
			return;
		}
		_ResetWhenBattleReady();
		NrTableBattleInfo curInfo = NrTSingleton<TableBattleInfo>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel);
		if (curInfo != null)
		{
			NrTableBattleInfo nextInfo = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByNextIndex(curInfo.i16NextIndex);
			if (nextInfo != null)
			{
				SpawnManager.Instance.CurrentScenarioID = nextInfo.ScenarioID;
				SpawnManager.Instance.CurrentBattleMapID = nextInfo.MapID;
				SpawnManager.Instance.CurrentFloorUnique = nextInfo.FloorID;
				SpawnManager.Instance.CurrentBattleMapDifficultLevel = nextInfo.Difficulty_level;
			}
		}
		UIFormManager.Instance.CloseUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");
		OpenTeamEditScene();
	}

	/// <summary>
	/// Opens the challenge lobby's maze stage. The shortcut type is Maze only during
	/// SendReqOpenStage and is set to Raid afterwards.
	/// </summary>
	public void BtnClick_NextMazeBattle()
	{
		if (EventManager.Instance.IsEventActive && EventManager.Instance.ActiveEventType == typeof(Event_BattleEnd))
		{
			return;
		}
		_ResetWhenBattleReady();
		UIFormManager.Instance.CloseUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");
		SetActiveTeamEdit(true);
		UILobbyChallenge uILobbyChallenge = UIFormManager.Instance.OpenUIForm<UILobbyChallenge>("Lobby_Challenge", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (uILobbyChallenge != null)
		{
			User.Instance.ShortCutInfo.eEnterBuildingType = Define.eBuildingType.Maze;
			uILobbyChallenge.SendReqOpenStage(true);
			User.Instance.ShortCutInfo.eEnterBuildingType = Define.eBuildingType.Raid;
		}
	}

	/// <summary>
	/// Returns to the temple screen through BtnClick_DepravityTemple. If the temple form is then
	/// active, it enters the battle at the current index's next index.
	/// </summary>
	public void BtnClick_NextBattleDT()
	{
		BtnClick_DepravityTemple();
		UIDepravityTemple uIForm = UIFormManager.Instance.FindUIForm<UIDepravityTemple>("Depravity_Temple");
		if (uIForm != null && uIForm.gameObject.activeInHierarchy)
		{
			NrTableDepravity_Temple_Info byBattleIndex = NrTSingleton<TableDepravity_Temple_Info>.Instance.GetByBattleIndex(SpawnManager.Instance.BattleInfoIndex);
			if (byBattleIndex == null)
			{
				return;
			}
			uIForm.BtnClick_EnterStage(byBattleIndex.i16NextIndex);
		}
	}

	/// <summary>
	/// Same flow as the maze handler, but with DepravityTemple as the shortcut type during the
	/// request.
	/// </summary>
	public void BtnClick_DepravityTemple()
	{
		if (EventManager.Instance.IsEventActive && EventManager.Instance.ActiveEventType == typeof(Event_BattleEnd))
		{
			return;
		}
		_ResetWhenBattleReady();
		UIFormManager.Instance.CloseUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");
		SetActiveTeamEdit(true);
		UILobbyChallenge uILobbyChallenge = UIFormManager.Instance.OpenUIForm<UILobbyChallenge>("Lobby_Challenge", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (uILobbyChallenge != null)
		{
			User.Instance.ShortCutInfo.eEnterBuildingType = Define.eBuildingType.DepravityTemple;
			uILobbyChallenge.SendReqOpenStage(true);
			User.Instance.ShortCutInfo.eEnterBuildingType = Define.eBuildingType.Raid;
		}
	}

	/// <summary>
	/// Resets before the event check and reloads the whole stage when any event is active.
	/// Otherwise it moves the SpawnManager keys to the previous battle and reopens team edit before
	/// closing the result form.
	/// </summary>
	public void BtnClick_BeforeBattle()
	{
		_ResetWhenBattleReady();
		if (EventManager.Instance.IsEventActive)
		{
			InHouse.Framework.StageSystem.ReloadStage();
			return;
		}
		NrTableBattleInfo curInfo = NrTSingleton<TableBattleInfo>.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel);
		if (curInfo != null)
		{
			NrTableBattleInfo prevInfo = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByPrevIndex(curInfo.i16PrevIndex);
			if (prevInfo != null)
			{
				SpawnManager.Instance.CurrentScenarioID = prevInfo.ScenarioID;
				SpawnManager.Instance.CurrentBattleMapID = prevInfo.MapID;
				SpawnManager.Instance.CurrentFloorUnique = prevInfo.FloorID;
				SpawnManager.Instance.CurrentBattleMapDifficultLevel = prevInfo.Difficulty_level;
			}
		}
		OpenTeamEditScene();
		UIFormManager.Instance.CloseUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2");
	}

	/// <summary>
	/// Marks the battle finished, records the result, releases the attack button and turns off the
	/// focused actor's warning alarm. A loss returns at that point. On a win, every enemy still
	/// alive and fighting is put into its death state, except ControlObject, Obstacle and God
	/// kinds.
	/// </summary>
	public void SetBattleFinish(bool win)
	{
		if (Battle.Instance != null)
		{
			Battle.Instance.FinishBattle();
		}
		IsBattleFinish = true;
		FinishResult = win;
		UIBattle_Main uIForm = UIFormManager.Instance.FindUIForm<UIBattle_Main>("Battle_Main");
		if (uIForm != null)
		{
			uIForm.IsPress_BtnAttack = false;
		}
		Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
		if (actor != null)
		{
			actor.MonoSpuSingle.WarningAlramOff();
		}
		if (!win)
		{
			return;
		}
		List<Actor> enemyActorList = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
		if (enemyActorList == null)
		{
			return;
		}
		int i = 0;
		for (int count = enemyActorList.Count; i < count; i++)
		{
			Actor actor2 = enemyActorList[i];
			if (!actor2.PlayData.isDie() && actor2.PlayData.IsFighting)
			{
				eEnemyKind eEnemyKind = actor2.PlayData.CharInfo.eEnemyKind;
				if (eEnemyKind != eEnemyKind.ControlObject && eEnemyKind != eEnemyKind.Obstacle && eEnemyKind != eEnemyKind.God)
				{
					if (win)
					{
						if (actor2.MonoSpuSingle != null)
						{
							actor2.MonoSpuSingle.SetDie();
						}
					}
					else
					{
						actor2.PlayData.IsFighting = false;
						actor2.gameObject.SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Records the result and force-close flag, marks the battle finished, and defers _CheckFinish
	/// by fDelayTime seconds through Invoke by name. Calling this again before the delay ends
	/// schedules a second run.
	/// </summary>
	public void CheckFinish(bool bWin, long i64DieUnique, bool bForceClose, float fDelayTime)
	{
		m_bWin = bWin;
		m_bForceClose = bForceClose;
		IsBattleFinish = true;
		Invoke("_CheckFinish", fDelayTime);
	}

	/// <summary>
	/// When the retry popup opens, no finish request is sent yet; _onGiveUp sends it later.
	/// Otherwise the request goes out before SetBattleFinish.
	/// </summary>
	private void _CheckFinish()
	{
		if (OpenRetryPopupUI(m_bWin))
		{
			SetBattleFinish(m_bWin);
		}
		else
		{
			FinishProcess();
			SetBattleFinish(m_bWin);
		}
	}

	/// <summary>
	/// Only PvE rooms send the finish request. If the socket is down or sending is blocked, it
	/// reconnects and passes _SendBattleFinishReq as the callback; otherwise it sends at once.
	/// </summary>
	public void FinishProcess()
	{
		if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_PVE)
		{
			UnityEngine.Debug.Log("FinishProcess 1");
			bool flag = BaseNet_Game.GetInstance().IsSocketConnected();
			if (!flag || (flag && SendPacket.GetInstance().IsBlockSendPacket()))
			{
				UnityEngine.Debug.Log("FinishProcess 2");
				NrAttemptLogin.Instance.ConnectGameServer(_SendBattleFinishReq);
			}
			else
			{
				_SendBattleFinishReq();
			}
		}
	}

	/// <summary>
	/// Builds the finish packet in a pooled object: result 31 for a win or 32 for a loss, kill
	/// count, auto-battle flag, the first three used items, the force-close flag and the play time.
	/// It needs Battle.Instance and at least three UserUseItem entries, and the object is released
	/// after SendObject.
	/// </summary>
	private void _SendBattleFinishReq()
	{
		UnityEngine.Debug.Log("_SendBattleFinishReq");
		var gss_single_battle_finish_req = Core.Memory.ObjectPools.Acquire<GS_SINGLE_BATTLE_FINISH_REQ>();
		gss_single_battle_finish_req.iResult = (int)((!m_bWin) ? 32 : 31);
		gss_single_battle_finish_req.TouchCount = 0;
		gss_single_battle_finish_req.i64TotalKillCount = Battle.Instance.i64TotalKillCount;
		gss_single_battle_finish_req.LogbIsAutoBattle = (byte)User.Instance.LogbIsAutoBattle;
		for (int i = 0; i < 3; i++)
		{
			gss_single_battle_finish_req.UseItemUnique[i] = User.Instance.UserUseItem[i].Item.i32ItemUnique;
			gss_single_battle_finish_req.i64UseItemNum[i] = User.Instance.UserUseItem[i].i64ItemUseCount;
		}
		gss_single_battle_finish_req.bForceClose = m_bForceClose;
		// Stored so that CompleteDungeonTime reports the same time that was sent.
		m_i64CompleteDungeonTime = Battle.Instance.PlayTimeSec;
		gss_single_battle_finish_req.i64CompleteTime = m_i64CompleteDungeonTime;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_SINGLE_BATTLE_FINISH_REQ, gss_single_battle_finish_req);
		Core.Memory.ObjectPools.Release(gss_single_battle_finish_req);
	}

	/// <summary>
	/// Counts a revival and reopens the battle by clearing IsBattleFinish and the give-up flag. A
	/// nonzero count blocks the PvE retry popup and makes a later scenario loss count as a give-up.
	/// </summary>
	public void SetRevive()
	{
		m_i32ReviveCount++;
		IsBattleFinish = false;
		m_bGiveUp = false;
	}
}
