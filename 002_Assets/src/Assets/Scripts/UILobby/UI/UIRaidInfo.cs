/*
 * Drives the raid lobby panel for one map and floor: it shows the boss, the two-hero team, the
 * difficulty and reward lists, and the daily reward progress, and it checks entry rules before
 * starting matching or creating a party. Init must run first: it loads the list prefabs, binds
 * controls and button events, creates the two soldier cards and resets the stored difficulty
 * levels. SetMapInfo then records the scenario, map and floor, and every later lookup reads those
 * three fields. The chosen difficulty is kept as a zero-based level per raid kind and becomes the
 * one-based table difficulty by adding one. A team refresh recomputes the shared team fight power,
 * reloads each difficulty entry and ends in SetEnterNeedPower, which enables or disables the start
 * buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using ScrollGrid;
using foundation;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

public class UIRaidInfo
{
	/// <summary>
	/// Zero-based difficulty levels; tables and packets use the one-based value, so eLevel_3 (2) is
	/// sent as difficulty 3. eMax equals the count, 10.
	/// </summary>
	public enum eRaidLevel
	{
		eLevel_1 = 0,
		eLevel_2,
		eLevel_3,
		eLevel_4,
		eLevel_5,
		eLevel_6,
		eLevel_7,
		eLevel_8,
		eLevel_9,
		eLevel_10,
		eMax
	};

	/// <summary>
	/// Number of hard mode reward slots; it sizes _uiHardMode_RewardInfo, and the bind and init
	/// loops run over it.
	/// </summary>
	const byte _byHardModeRewardCount = 7;
	
	/// <summary>
	/// Static, so every instance shares the last team power computed by _setRaidTeamInfo; other
	/// classes read it through the property below.
	/// </summary>
	static int _i32MyTeamFightPower = 0;
	public static int i32MyTeamFightPower { get { return _i32MyTeamFightPower; } }

	Transform _trDLG = null;
	UITexture _texMapMonsterIcon = null;
	UILabel _lbMapName = null;
	UILabel _lbMapInfo = null;
	UILabel _lbNeedBattlePower = null;
	Transform _trQuestDifficulty = null;
	Transform[] _tfSoldierCard = new Transform[2];
	UISoldierCard[] _uiSoldierCard = new UISoldierCard[2];
	UILabel _lbTeamBattlePower = null;
	UIButton _btnTeamEdit = null;
	UIButton _btnAutoTeam = null;
	UISummonerUseItem _uiSummonerUseItem = null;
	UIButton _btnWeeklyReward = null;
	UIButton _btnMakeRaid = null;
	UIButton _btnStartMatching = null;
	UILabel _lbStartMatching = null;
	Transform _trRewardItems = null;
	CustomGrid _cgRewardItemList = null;
	CustomGrid _cgDifficultyList = null;
	Transform _trBossSkill = null;

	Transform _trHardModeReward = null;
	GameObject _goRewardItemObject = null;
	GameObject _goDifficultyObject = null;
	/// <summary>
	/// Backing lists passed to the grids in Init; their Count gives the range RemoveRange clears
	/// before each rebuild.
	/// </summary>
	List<object> _ListRewardItemObject = new List<object>();
	List<object> _ListDifficultyObject = new List<object>();

	/// <summary>
	/// Each raid kind keeps its own chosen level, so moving between the daily raid and the two
	/// world raid maps restores each one's last pick.
	/// </summary>
	eRaidLevel _eDayRaidLevel = eRaidLevel.eLevel_1;
	eRaidLevel _eWorldRaidLevel_Mamon = eRaidLevel.eLevel_1;
	eRaidLevel _eWorldRaidLevel_Giantstone = eRaidLevel.eLevel_1;

	int _i32ScenarioID = 0;
	int _i32MapID = 0;
	int _i32Floor = 0;

	/// <summary>
	/// Recommended power of the selected battle, set by _setRaidBossInfo and compared with the team
	/// power to pick the label colour.
	/// </summary>
	int m_i32Recommend_Battlepower = 0;

	string m_strText = string.Empty;

	/// <summary>
	/// False after SetEnterNeedPower finds the team too weak; SetButtonEnable then leaves the start
	/// buttons disabled.
	/// </summary>
	bool _bStartBtnEnable = true;

    UIButton m_btnOndayReward = null;
    UISlider m_spRewardProgress = null;
    UILabel m_lbRewardProgress = null;

	UIHardMode_RewardInfo[] _uiHardMode_RewardInfo = new UIHardMode_RewardInfo[_byHardModeRewardCount];
	
    /// <summary>
    /// Set by InitRewardButton when a daily reward can be claimed; the reward click handler sends
    /// nothing while it is false.
    /// </summary>
    bool m_bRewardButtonActive = false;

	#region Member Function

	public void Init(UIForm form)
	{
		// Both prefabs must be loaded before the grids are filled, because _setDifficultyList and
		// _SetRewardItemList pass them to CustomGrid.Init.
		_goRewardItemObject = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/Show_ItemList") as GameObject;
		_goDifficultyObject = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/Raid_Difficulty_List") as GameObject;

		_bindUIControls(form);
		_bindUIEvents(form);
		// Cards are created after binding because they are parented under the slot transforms that
		// _bindUIControls resolves.
		_CreateSoldierCard();

		InitRaidLevel();
	}

	void _bindUIControls(UIForm form)
	{
		// Every later control is looked up under this "UserInfo" transform, so it has to be bound
		// first.
		form.BindControl<Transform>(ref _trDLG, "UserInfo");

		//Quest Info
		form.BindControl<UITexture>(_trDLG, ref _texMapMonsterIcon, "Raid_Monster_Texture");
		form.BindControl<UILabel>(_trDLG, ref _lbMapName, "Label_Quest_Name");
		form.BindControl<UILabel>(_trDLG, ref _lbMapInfo, "Label_Quest_Desc");
		form.BindControl<UILabel>(_trDLG, ref _lbNeedBattlePower, "Label_SuggestedAP");
		form.BindControl<Transform>(_trDLG, ref _trQuestDifficulty, "Quest_Difficulty");



		//Use Item Info
		form.BindControl<Transform>(_trDLG, ref _tfSoldierCard[0], "SolCard_Slot1");
		form.BindControl<Transform>(_trDLG, ref _tfSoldierCard[1], "SolCard_Slot2");
		form.BindControl<UISummonerUseItem>(_trDLG, ref _uiSummonerUseItem, "Teams");
		form.BindControl<UILabel>(_trDLG, ref _lbTeamBattlePower, "Label_CurrentAp");
		form.BindControl<UIButton>(_trDLG, ref _btnTeamEdit, "Btn_TeamEdit");
		form.BindControl<UIButton>(_trDLG, ref _btnAutoTeam, "Btn_TeamEdit_Auto");


		//Reward Info

		form.BindControl<UIButton>(_trDLG, ref _btnWeeklyReward, "Btn_TeamSetting");



		//Button

		form.BindControl<UIButton>(_trDLG, ref _btnStartMatching, "Btn_StartBattle");
		form.BindControl<UILabel>(_trDLG, ref _lbStartMatching, "Label_AddFriend");
		
		form.BindControl<UIButton>(_trDLG, ref _btnMakeRaid, "Btn_MakeRaid");

		//레이드 보상 테이블 연결
		form.BindControl<Transform>(_trDLG, ref _trRewardItems, "RewardItems");
		form.BindControl<CustomGrid>(_trDLG, ref _cgRewardItemList, "RewardItemList");
		form.BindControl<CustomGrid>(_trDLG, ref _cgDifficultyList, "Grid_Difficulty");
		form.BindControl<Transform>(_trDLG, ref _trBossSkill, "Boss_Skill");

        form.BindControl<UIButton>(_trDLG, ref m_btnOndayReward, "Reward_Button");
        form.BindControl<UISlider>(_trDLG, ref m_spRewardProgress, "Progress Bar_Exp_1");
        form.BindControl<UILabel>(_trDLG, ref m_lbRewardProgress, "Label_ExpNum_1");

		form.BindControl<Transform>(_trDLG, ref _trHardModeReward, "Hard_Mode_Reward");
		// Each hard mode reward entry gets a one-based index, 1 to 7, passed to its Init.
		for(int i = 0; i < _byHardModeRewardCount; ++i)
		{
			_uiHardMode_RewardInfo[i] = new UIHardMode_RewardInfo();

			_uiHardMode_RewardInfo[i].Init(form, (byte)(i+1));
		}
	}

	void _bindUIEvents(UIForm form)
	{
        // Each handler reads the map fields set by SetMapInfo, so pressing these buttons before a
        // map is set uses the zero defaults.
        form.BindEvent(_btnTeamEdit, new EventDelegate.Callback(_onTeamEdit));
        form.BindEvent(_btnAutoTeam, new EventDelegate.Callback(_onAutoTeam));

		form.BindEvent(_btnWeeklyReward, new EventDelegate.Callback(_onGetReward));
		form.BindEvent(_btnStartMatching, new EventDelegate.Callback(_onStartMatching));
		form.BindEvent(_btnMakeRaid, new EventDelegate.Callback(_onStartMake));
        form.BindEvent(m_btnOndayReward, new EventDelegate.Callback(_onOnedayReward));
	}



	public void Initialize()
	{
	}

	void _CreateSoldierCard()
	{
		// Two slots only; the loop bound matches the two-element card arrays and the two battle
		// slots read in _setRaidTeamInfo.
		for (int i = 0; i < 2; ++i)
		{
			GameObject go = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", _tfSoldierCard[i], false);
			// Resets the local transform so the new card sits at the slot origin at unit scale.
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			_uiSoldierCard[i] = go.GetComponent<UISoldierCard>();
			
		}
	}

	#endregion

	/// <summary>
	/// Map fields are stored first because _GetRaidLevel and every table lookup below read them.
	/// </summary>
	public void SetMapInfo(int i32ScenarioID, int i32MapID, int i32Floor)
	{
		_i32ScenarioID = i32ScenarioID;
		_i32MapID = i32MapID;
		_i32Floor = i32Floor;


		// Mamon / Boss Image
		eRaidLevel level = _GetRaidLevel();
		// The stored zero-based level plus one picks the boss row, so eLevel_1 reads difficulty 1.
		NrTableRaid_Boss_Info raidBossInfo = NrTSingleton<TableRaid_Boss_Info>.Instance.Get(_i32MapID, (int)level + 1, _i32Floor);		

		if (raidBossInfo != null) {
			
			// The bundle name is the boss image path plus the platform postfix plus
			// ".assetbundle"; if no texture loads, the previous one stays on screen.
			string panelName = string.Format("{0}{1}.assetbundle", raidBossInfo.strBossImageBundlePath, TsPlatform.GetPlatformPostfix());
			Texture2D tex = MelreLix.ScreenUtility.GetTextureAtFile(panelName, _texMapMonsterIcon);
			if(tex != null)
			{
				_texMapMonsterIcon.mainTexture = tex;
			}
        }



		_setRaidTeamInfo();
		_setUseItemInfo();

		// Hard mode skips the difficulty list and only rechecks the power requirement; other maps
		// rebuild the list and select the stored level.
		if(Teldetec.COMMON.COMMON_Type.IsHardMode(_i32MapID)){
			SetEnterNeedPower();
			_btnWeeklyReward.gameObject.SetActive(true);
		}else{
			_setDifficultyList();
			_SetSelectDifficulty(level);
			_btnWeeklyReward.gameObject.SetActive(false);
		}

		NrTableBattle_Map_Info mapInfo = NrTSingleton<TableBattle_Map_Info>.Instance.Get(i32ScenarioID, i32MapID);
		
		if (mapInfo != null) {
			// World raid maps report an entry placement event each time this panel is set up for
			// them.
			if(mapInfo.eMapType == Teldetec.COMMON.eBATTLE_MAPTYPE.worldraid) {
                NrTSingleton<FiveRocksEventManager>.Instance.Placement("worldraid_enter");
            }
		}
	}

    /// <summary>
    /// True shows the hard mode reward block and hides the difficulty and reward lists; false does
    /// the reverse.
    /// </summary>
    public void SetActiveUI(bool bValue)
    {
        _trQuestDifficulty.gameObject.SetActive(!bValue);
        _trRewardItems.gameObject.SetActive(!bValue);
		_trHardModeReward.gameObject.SetActive(bValue);
    }

	/// <summary>
	/// Fills the recommended power, boss name and boss description from the battle row found by its
	/// index.
	/// </summary>
	void _setRaidBossInfo(short i16BattleUnique)
	{
		NrTableBattleInfo battleinfo = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex(i16BattleUnique);
		if (battleinfo != null) {

			// Need Battle Power
            _lbNeedBattlePower.text = MelreLix.StringUtility.ConvertStringToMoney(battleinfo.i32Recommend_Battlepower);
			m_i32Recommend_Battlepower = battleinfo.i32Recommend_Battlepower;

			// The boss row is found by the battle row's own map, difficulty and floor, not by the
			// panel's stored fields.
			NrTableRaid_Boss_Info raidBossInfo = NrTSingleton<TableRaid_Boss_Info>.Instance.Get(battleinfo.MapID, battleinfo.Difficulty_level, battleinfo.FloorID);
			if(raidBossInfo != null)
			{
				_lbMapName.text = NrTSingleton<TableText>.Instance.GetText("raidboss", raidBossInfo.strText_RaidBossName);
            	_lbMapInfo.text = NrTSingleton<TableText>.Instance.GetText("raidboss", raidBossInfo.strText_RaidBossInfo);
			}
		}
	}

	#region Level
	public void InitRaidLevel()
	{
        _eDayRaidLevel = eRaidLevel.eLevel_1;
        _eWorldRaidLevel_Mamon = eRaidLevel.eLevel_1;
		_eWorldRaidLevel_Giantstone = eRaidLevel.eLevel_1;
    }

	/// <summary>
	/// Handler given to each difficulty entry; the battle row's one-based difficulty becomes the
	/// zero-based level, so difficulty 4 stores eLevel_4 (3).
	/// </summary>
	void _onSelectLevel(short i16BattleUnique)
	{
		NrTableBattleInfo battleinfo = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex(i16BattleUnique);
		if (battleinfo != null) {
			eRaidLevel raidLevel = (eRaidLevel)(battleinfo.Difficulty_level - 1);
			// The level is stored before the refreshes below, because _setRaidTeamInfo reads it
			// back through _GetRaidLevel.
			_SetRaidLevel(raidLevel);

			if(Teldetec.COMMON.COMMON_Type.IsHardMode(battleinfo.MapID)){
				_SetOneDayRewardItem_HardMode();
			}else{
				
				_SetRewardItemList(raidLevel);
			}

			_setRaidBossInfo(i16BattleUnique);
			_setRaidTeamInfo();
		}
	}
	#endregion

	/// <summary>
	/// Builds a raid team of two heroes chosen by fight power and sends it to the server; the panel
	/// is not refreshed here.
	/// </summary>
	void _onAutoTeam()
	{
		            // 최고 전투력보유 유닛 [1번째 팀원] 장착

            User.clBattleState_Info battle = new User.clBattleState_Info();
            battle.i32BattleStateType = (int)Teldetec.COMMON.eBattleStateType.eBattleStateType_RaidBattle;
            battle.arrI64HeroID[0] = User.Instance.HerosInvetory.GetHeroByFightPowerWithoutCamp(0L);

            // 최고 전투력보유 유닛 [2번째 팀원] 장착
            battle.arrI64HeroID[1] = User.Instance.HerosInvetory.GetHeroByFightPowerWithoutCamp(battle.arrI64HeroID[0]);

            // 전투 출전 부대 정보 갱신
            User.Instance.Send_GS_BATTLESTATE_HERO_REQ(battle);
	}

	/// <summary>
	/// Opens the team edit form showing its raid hero list.
	/// </summary>
	void _onTeamEdit()
	{
		UIBattleTeamEdit2 teamEdit = UIFormManager.Instance.OpenUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
		if (teamEdit != null)
		{
			teamEdit.JustShow();
			
			teamEdit.OpenHeroList(Teldetec.COMMON.eBattleRoomType.eBattleRoomType_RAID);
		}
	}

	/// <summary>
	/// Opens the weekly ranking reward form set up for raid rewards; the button that calls it is
	/// shown only on hard mode maps.
	/// </summary>
	void _onGetReward()
	{
        UIPVP_Weekly_RankingReward uiPVP_Weekly_RankingReward = UIFormManager.Instance.OpenUIForm<UIPVP_Weekly_RankingReward>("PVP_Weekly_Rewards");
        uiPVP_Weekly_RankingReward.SetRaidReward();
	}
	/// <summary>
	/// True only when a raid team record exists and both hero ids are positive; a missing record or
	/// any other id pair gives false.
	/// </summary>
	bool _checkTeamMember()
	{
		cl_BATTLESTATE_HERO battleHero = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(Teldetec.COMMON.eBattleStateType.eBattleStateType_RaidBattle);

		if(battleHero != null)
		{
			if(battleHero.i64HeroID[0] > 0 && battleHero.i64HeroID[1] > 0)
				return true;
			else if(battleHero.i64HeroID[0] == 0 || battleHero.i64HeroID[1] == 0 )
				return false;
		}
		return false;
	}

	/// <summary>
	/// Runs entry checks in order and stops at the first failure with a notice and a fail sound:
	/// hard mode needs a raid rank, world raids other than hard mode need action power above zero,
	/// and other raids need daily entries left.
	/// </summary>
	void _onStartMatching()
	{
		foundation.NrTSingleton<AbuseManager>.Instance.SearchAbuse();

		if(Teldetec.COMMON.COMMON_Type.IsHardMode(_i32MapID))
		{
			if(!User.Instance.IsBattleRank(Teldetec.COMMON.eBattleRANK_Type.eRANK_Type_RAID)){
				UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("345"),2.5f);
				TsAudioManager.Container.RequestAudioClip("UI_COMMON","FAIL","COMMON",NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
				return;
			}
		}

        // Check ActionPower here
        NrTableBattle_Map_Info mapinfo = NrTSingleton<TableBattle_Map_Info>.Instance.Get(_i32ScenarioID, _i32MapID);
        // Without a map row no check can run, so the press does nothing and gives no notice.
        if (mapinfo == null)
        {
            return;
        }
            

        if (mapinfo.eMapType == Teldetec.COMMON.eBATTLE_MAPTYPE.worldraid)
        {
			if(!Teldetec.COMMON.COMMON_Type.IsHardMode(_i32MapID))
				if (User.Instance.GetActionPower(Teldetec.COMMON.eACTIONPOWER_TYPE.RAID) <= 0)
            	{
                
					UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", ((int)ePVP_FAIL_TYPE.PVP_NO_ACTIONPOWER_RAID).ToString()), 2.5f);
					TsAudioManager.Container.RequestAudioClip("UI_COMMON","FAIL","COMMON",NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	                return;
				}

        }
        else
        {
            // The daily count is only enforced once the daily update time is nonzero; with a zero
            // time the press goes through even at zero entries.
            if (User.Instance.m_UserDayRaidManager.GetData().DayRaidUpdateTime != 0
                && User.Instance.m_UserDayRaidManager.GetData().DayRaidNum <= 0)
            {

				UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("378") ,2.5f);
				TsAudioManager.Container.RequestAudioClip("UI_COMMON","FAIL","COMMON",NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
                return;
            }
        }

		if(_checkTeamMember() == false)
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", "173"), 2.5f);
			TsAudioManager.Container.RequestAudioClip("UI_COMMON","FAIL","COMMON",NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			return;
		}

		// When the full-inventory check is true the player confirms in a message box, and
		// StartMatching runs from its OK button; that path skips the entry timer and leaves the
		// button enabled.
		if(User.Instance.ItemInventory.IsItenvetoryFullByItemPosType(Teldetec.COMMON.eITEM_POSTYPE.INVEN_NORMAL,3))
		{
            UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("1591")
                                              , NrTSingleton<TableText>.Instance.GetTextByInterface("2005")
                                              , StartMatching
                                              , null
                                              , NrTSingleton<TableText>.Instance.GetTextByInterface("1482")
                                              , NrTSingleton<TableText>.Instance.GetTextByInterface("394"));
			
			TsAudioManager.Container.RequestAudioClip("UI_COMMON","FAIL","COMMON",NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			return;
		}
		
		// On the direct path matching starts, the entry form's timer is set and the matching
		// button is disabled to block repeat presses.
		StartMatching(null);
		UIEnterBattle_Raid enterBattle = UIFormManager.Instance.GetUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
		if(enterBattle != null)
		{
			enterBattle.SetButtonEnableTime();
		}

		SetMatchingButton(false);
	}

	/// <summary>
	/// Uses the component's enabled flag, so it does not touch the isEnabled state set by
	/// SetEnterNeedPower and SetButtonEnable.
	/// </summary>
	public void SetMatchingButton(bool isEnable)
	{
		_btnStartMatching.enabled = isEnable;
	}

	/// <summary>
	/// Hands the stored map, floor and one-based difficulty to the matching form if it exists; the
	/// parameter is unused, which lets it serve as a message box callback.
	/// </summary>
	void StartMatching(GameObject go)
	{
		UIRaid_Matching uiRaid_Matching = UIFormManager.Instance.GetUIForm<UIRaid_Matching>("Battle_Raid_Matching");

		if(uiRaid_Matching != null)
		{
			uiRaid_Matching.SetRaidMapInfo(_i32ScenarioID,_i32MapID,_i32Floor,(short)(_GetRaidLevel()+1), false, true);
		}
	}
	
	/// <summary>
	/// Runs the same entry checks as _onStartMatching, then requests a new raid party instead of
	/// matching.
	/// </summary>
	void _onStartMake()
	{
		
		if(Teldetec.COMMON.COMMON_Type.IsHardMode(_i32MapID))
		{
			if(!User.Instance.IsBattleRank(Teldetec.COMMON.eBattleRANK_Type.eRANK_Type_RAID)){
				UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("345") ,2.5f);
				TsAudioManager.Container.RequestAudioClip("UI_COMMON","FAIL","COMMON",NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
				return;
			}
		}

		// Check ActionPower here

		NrTableBattle_Map_Info mapinfo = NrTSingleton<TableBattle_Map_Info>.Instance.Get(_i32ScenarioID, _i32MapID);
		if (mapinfo == null)
			return;

		if (mapinfo.eMapType == Teldetec.COMMON.eBATTLE_MAPTYPE.worldraid)
		{
			if(!Teldetec.COMMON.COMMON_Type.IsHardMode(_i32MapID))
				if (User.Instance.GetActionPower(Teldetec.COMMON.eACTIONPOWER_TYPE.RAID) <= 0)
				{
					UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", ((int)ePVP_FAIL_TYPE.PVP_NO_ACTIONPOWER_RAID).ToString()), 2.5f);
					TsAudioManager.Container.RequestAudioClip("UI_COMMON","FAIL","COMMON",NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
					return;
				}

		}
		else
		{
			if (User.Instance.m_UserDayRaidManager.GetData().DayRaidUpdateTime != 0
				&& User.Instance.m_UserDayRaidManager.GetData().DayRaidNum <= 0)
			{
				UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("378") ,2.5f);
				TsAudioManager.Container.RequestAudioClip("UI_COMMON","FAIL","COMMON",NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
				return;
			}
		}

		if(_checkTeamMember() == false)
		{
			UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", "173"), 2.5f);
			TsAudioManager.Container.RequestAudioClip("UI_COMMON","FAIL","COMMON",NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			return;
		}

		if(User.Instance.ItemInventory.IsItenvetoryFullByItemPosType(Teldetec.COMMON.eITEM_POSTYPE.INVEN_NORMAL,3))
		{
            // Here the message box OK button calls MsgOKStartMake, so a confirmed full inventory
            // still creates the party.
            UIFormManager.Instance.OpenMsgBox(	NrTSingleton<TableText>.Instance.GetTextByInterface("1591")
            									, NrTSingleton<TableText>.Instance.GetTextByInterface("2005")
                                              	, MsgOKStartMake
                                              	, null
                                              	, NrTSingleton<TableText>.Instance.GetTextByInterface("1482")
                                              	, NrTSingleton<TableText>.Instance.GetTextByInterface("394"));
			return;
		}

		MsgOKStartMake(null);
	}

	/// <summary>
	/// Takes a pooled request, fills map, floor and one-based difficulty, sends it and returns it
	/// to the pool at once, so the request must not be kept after SendObject.
	/// </summary>
	void MsgOKStartMake(GameObject go)
	{
		GS_RAID_PARTY_CREATE_REQ send = Core.Memory.ObjectPools.Acquire<GS_RAID_PARTY_CREATE_REQ>();
		send.BattleMapID = _i32MapID;
		send.FloorID = _i32Floor;
		send.DifficultyLevel = (short)(_GetRaidLevel()+1 );

		Debug.LogError(string.Concat("GS_RAID_PARTY_CREATE_REQ : ", send.BattleMapID , " , ", send.FloorID , " , ", send.DifficultyLevel));
		
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_RAID_PARTY_CREATE_REQ, send);
        Core.Memory.ObjectPools.Release(send);
	}

    /// <summary>
    /// 일일보상 보상받기 버튼 클릭리스너
    /// 패킷 송신 (메일로 보냄)
    /// </summary>
    public void _onOnedayReward()
    {
        // Clearing the flag before sending means repeated taps send one request until
        // InitRewardButton finds a claimable reward again.
        if (m_bRewardButtonActive == false)
            return;

        m_bRewardButtonActive = false;

        GS_ONEDAY_REWARD_SEND_MAIL_REQ send = Core.Memory.ObjectPools.Acquire<GS_ONEDAY_REWARD_SEND_MAIL_REQ>();
        send.OneDayBattleType = (byte)Teldetec.COMMON.eONEDAY_BATTLE_TYPE.eRAID;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ONEDAY_REWARD_SEND_MAIL_REQ, send);
        Core.Memory.ObjectPools.Release(send);
    }
	#region RaidTeamInfo

	public void SetRaidTeamInfo()
	{
		_setRaidTeamInfo();
	}

	/// <summary>
	/// Refreshes the boss info and both team cards for the selected difficulty and sums the team
	/// power; if no battle row exists for that difficulty nothing changes, not even the power.
	/// </summary>
	void _setRaidTeamInfo()
	{
		NrTableBattleInfo battleinfo = NrTSingleton<TableBattleInfo>.Instance.Get(_i32ScenarioID, _i32MapID, _i32Floor, (short)(_GetRaidLevel()+1 ));

		if (battleinfo == null) {
			return;
		}

		_setRaidBossInfo(battleinfo.i16Index);

		// One pooled hero info is reused for both slots and reset with Init each pass so the
		// previous slot's data does not carry over.
		Teldetec.COMMON.clHeroInfo heroinfo = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clHeroInfo>();

		_i32MyTeamFightPower = 0;

		for (byte i = 0; i < 2; ++i)
		{
            heroinfo.Init();
			// Battle slots are one-based, so loop index 0 reads slot 1 and index 1 reads slot 2.
			User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(Teldetec.COMMON.eBattleStateType.eBattleStateType_RaidBattle, (byte)(i + 1), ref heroinfo);

			if ((heroinfo != null) && (heroinfo.i64HeroID > 0))

			{
				_uiSoldierCard[i].SetCharacter(heroinfo.Kind, heroinfo.i64HeroID, (byte)(i + 1), 0, eUIPanelType.eUIPanelType_UILobbyTeamEdit);
                _uiSoldierCard[i].SetMember(false);
				

				// When this slot holds the leader kind, the card shows the element of the slot 2
				// hero; without a slot 2 hero the element is set to NONE and no stage comparison
				// is set.
				if(User.Instance.GetLeaderKind() == heroinfo.Kind)
				{
					Teldetec.COMMON.clHeroInfo subLeaderHeroInfo = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clHeroInfo>();
					User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(Teldetec.COMMON.eBattleStateType.eBattleStateType_RaidBattle, 2, ref subLeaderHeroInfo);

					if(subLeaderHeroInfo.Kind > 0)
					{
						NrTableCharInfo charInfo = NrTSingleton<TableCharInfo>.Instance.Get(subLeaderHeroInfo.Kind);
						if(charInfo != null)
						{
							_uiSoldierCard[i].SetHeroElement(charInfo.ElementType);
							_uiSoldierCard[i].SetCompareElement(battleinfo.eStageElementType);
						}
					}
					else
					{
						_uiSoldierCard[i].SetHeroElement(Teldetec.COMMON.eElementType.NONE);
					}

					Core.Memory.ObjectPools.Release(subLeaderHeroInfo);
				}
				else
				{
					_uiSoldierCard[i].SetCompareElement(battleinfo.eStageElementType);
				}

	            _uiSoldierCard[i].gameObject.SetActive(true);
			}
			else
			{
				_uiSoldierCard[i].Initialize();
                _uiSoldierCard[i].gameObject.SetActive(false);
			}

			// Power is added for both slots, filled or not, after the per-slot Init.
			_i32MyTeamFightPower += heroinfo.GetFightPower();
		}

		Core.Memory.ObjectPools.Release(heroinfo);

		// The colour code from comparing team power with the recommended power prefixes the label
		// text.
		m_strText = User.Instance.GetColorCodeByFightPowerCompare(_i32MyTeamFightPower, m_i32Recommend_Battlepower);
        _lbTeamBattlePower.text = MelreLix.StringBuilder.StringFormat("{0}{1} : {2}",
			m_strText,
			foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1756"),
            MelreLix.StringUtility.ConvertStringToMoney(_i32MyTeamFightPower));


		// This ends with SetEnterNeedPower, so the start buttons follow the power just computed.
		_ReloadOpenLevel();
	}


	/// <summary>
	/// Enables both start buttons only when team power is at least the battle's required power; a
	/// missing battle row disables them, so 9,000 power against a 10,000 requirement leaves both
	/// off.
	/// </summary>
	public void SetEnterNeedPower()
	{
		bool bStarBtnEnable = false;
		NrTableBattleInfo battleinfo = NrTSingleton<TableBattleInfo>.Instance.Get(_i32ScenarioID, _i32MapID, _i32Floor, (short)(_GetRaidLevel()+1 ));

		if(battleinfo != null)
		{
			if(_i32MyTeamFightPower >= (int)battleinfo.i32NeedBattlePower)
				bStarBtnEnable = true;
		}

		if(bStarBtnEnable == false)
		{
			_bStartBtnEnable = false;
			_btnStartMatching.isEnabled = false;
        	_btnMakeRaid.isEnabled = false;
		}
		else
		{
			_bStartBtnEnable = true;
			_btnStartMatching.isEnabled = true;
        	_btnMakeRaid.isEnabled = true;
		}
	}
	#endregion


	void _setUseItemInfo()
	{
		if(_uiSummonerUseItem != null)
		{
			_uiSummonerUseItem.SetSummonerUseItem(false);
		}
	}

	/// <summary>
	/// Rebuilds the difficulty entries for levels 1 to the table's level count; levels without a
	/// battle row are skipped, so the list can be shorter than the count and its positions need not
	/// match levels.
	/// </summary>
	void _setDifficultyList()
	{
		if (_cgDifficultyList != null)
            _cgDifficultyList.RemoveRange(0, _ListDifficultyObject.Count);

		List<object> list = new List<object>();

		int i32Count = NrTSingleton<TableRaid_Boss_Info>.Instance.GetLevelCount(_i32MapID);

		for (int i = 0; i < i32Count; ++i)
		{
			NrTableBattleInfo battleinfo = NrTSingleton<TableBattleInfo>.Instance.Get(_i32ScenarioID, _i32MapID, _i32Floor, (short)(i + 1));

			if (battleinfo == null)
				continue;


			UIRaid_Difficulty_List.clUIRaidDifficultyInfo difficulyinfo = new UIRaid_Difficulty_List.clUIRaidDifficultyInfo();

            difficulyinfo.i16BattleUnique = battleinfo.i16Index;
            // Each entry calls _onSelectLevel with its battle index when chosen.
            difficulyinfo.callback = _onSelectLevel;

            list.Add(difficulyinfo);
		}

		// The grid is initialised with the shared backing list and prefab before the new entries
		// go in, then centred on the first one.
		_cgDifficultyList.Init(_ListDifficultyObject, _goDifficultyObject);
		_cgDifficultyList.InsertRange(0, list);

        _cgDifficultyList.CenterOnTarget(0, true);
	}

	/// <summary>
	/// Clicks the first listed entry whose level equals the stored one; if none matches, nothing is
	/// clicked, and the open states and power check are refreshed either way.
	/// </summary>
	void _SetSelectDifficulty(eRaidLevel level)
	{
		if (_cgDifficultyList == null)
            return;

        if (_cgDifficultyList._rollingObjManager == null)
            return;

        if (_cgDifficultyList._rollingObjManager._rollingObjList == null)
            return;

        int Count = _cgDifficultyList._rollingObjManager._rollingObjList.Count;

        for (int i = 0; i < Count; i++)
        {
            UIRaid_Difficulty_List diff = _cgDifficultyList._rollingObjManager._rollingObjList[i]._obj.GetComponent<UIRaid_Difficulty_List>();
            if (diff == null)
                continue;

            if (diff.GetRaidLevel() == level)
            {
                diff.BtnClick();
                break;
            }
        }

		_ReloadOpenLevel();
	}

	/// <summary>
	/// Lets each difficulty entry reload its open state, then rechecks the power requirement; a
	/// missing grid or object list returns before the power check.
	/// </summary>
	void _ReloadOpenLevel()
	{
		if (_cgDifficultyList == null)
            return;

        if (_cgDifficultyList._rollingObjManager == null)
            return;

        if (_cgDifficultyList._rollingObjManager._rollingObjList == null)
            return;

        int Count = _cgDifficultyList._rollingObjManager._rollingObjList.Count;

		for(int i = 0; i < Count; ++i)
		{
			UIRaid_Difficulty_List diff = _cgDifficultyList._rollingObjManager._rollingObjList[i]._obj.GetComponent<UIRaid_Difficulty_List>();
            if (diff == null)
                continue;

			diff.ReloadOpen();
		}

		SetEnterNeedPower();
	}

	void _SetOneDayRewardItem_HardMode()
	{
	}

	/// <summary>
	/// Rebuilds the reward list from the battle row's drop list for the given level; ids of zero or
	/// less and items with no table row are left out, so a missing battle row leaves an empty list.
	/// </summary>
	void _SetRewardItemList(eRaidLevel raidLevel)
	{

		if (_trRewardItems != null)
			_trRewardItems.gameObject.SetActive(true);

		if (_cgRewardItemList != null)
            _cgRewardItemList.RemoveRange(0, _ListRewardItemObject.Count);

		List<object> list = new List<object>();

		NrTableBattleInfo battleinfo = NrTSingleton<TableBattleInfo>.Instance.Get(_i32ScenarioID, _i32MapID, _i32Floor, (short)(raidLevel + 1));
		if (battleinfo != null)
		{
			for (int i = 0; i < battleinfo.DropItemList.Count; ++i)
			{
				if ( battleinfo.DropItemList[i] <= 0)
					continue;

				NrTableEpisode_Item itemInfo = NrTSingleton<TableEpisode_Item>.Instance.Get(battleinfo.DropItemList[i]);

				if (itemInfo != null)
				{
					UIAcquirableItem.AcquirableItemInfo item = new UIAcquirableItem.AcquirableItemInfo();

                    item.i64ItemGroup = itemInfo.i64MakeGroup;
                    // Each entry carries the item's make group and opens the item explanation for
                    // that group when clicked.
                    item.OnClick = _onClickRewardItem;

                    list.Add(item);
				}
			}
		}

		if (_cgRewardItemList != null)
        {
            _cgRewardItemList.Init(_ListRewardItemObject, _goRewardItemObject);
            _cgRewardItemList.InsertRange(0, list);

            _cgRewardItemList.CenterOnTarget(0, true);
        }
	}

    void _onClickRewardItem(long i64ItemGroup)
    {
        UIItemExplain uiItemExplain = UIFormManager.Instance.OpenUIForm<UIItemExplain>("Item_Explain");
        if (uiItemExplain != null)
            uiItemExplain.SetItemInfoByItemGroup(i64ItemGroup);
    }

	/// <summary>
	/// Stores the level for the current raid kind: world raid map 501 or 503 sets its own field,
	/// other world raid maps store nothing, and all other maps set the daily level.
	/// </summary>
	void _SetRaidLevel(eRaidLevel raidLevel)
	{
		NrTableBattle_Map_Info mapInfo = NrTSingleton<TableBattle_Map_Info>.Instance.Get(_i32ScenarioID, _i32MapID);
		if (mapInfo == null)
			return;

		if (mapInfo.eMapType == Teldetec.COMMON.eBATTLE_MAPTYPE.worldraid) {
			if(_i32MapID == 501)
			{
				_eWorldRaidLevel_Mamon = raidLevel;
			}
			else if(_i32MapID == 503)
			{
				_eWorldRaidLevel_Giantstone = raidLevel;
			}
		}
		else {
            _eDayRaidLevel = raidLevel;
		}
	}

	/// <summary>
	/// Mirror of _SetRaidLevel: no map row or hard mode gives eLevel_1, maps 501 and 503 return
	/// their own field, and any other map, including other world raids, returns the daily level.
	/// </summary>
	eRaidLevel _GetRaidLevel()
	{
		NrTableBattle_Map_Info mapInfo = NrTSingleton<TableBattle_Map_Info>.Instance.Get(_i32ScenarioID, _i32MapID);
		if (mapInfo == null)
			return eRaidLevel.eLevel_1;

		if(Teldetec.COMMON.COMMON_Type.IsHardMode(_i32MapID))
			return eRaidLevel.eLevel_1;

		if (mapInfo.eMapType == Teldetec.COMMON.eBATTLE_MAPTYPE.worldraid) {
			if(_i32MapID == 501)
			{
				return _eWorldRaidLevel_Mamon;
			}
			else if(_i32MapID == 503)
			{
				return _eWorldRaidLevel_Giantstone;
			}
		}

		return _eDayRaidLevel;
	}

	/// <summary>
	/// Only works while the last power check passed; once SetEnterNeedPower has disabled the
	/// buttons, this cannot turn them back on.
	/// </summary>
	public void SetButtonEnable(bool bEnable)
	{
		if (_bStartBtnEnable == false)
			return;

        _btnStartMatching.isEnabled = bEnable;
        _btnMakeRaid.isEnabled = bEnable;
	}
	#region Daily Reward
    /// <summary>
    /// Shows daily raid reward progress, clamping the phase to the table maximum; a phase of 5 with
    /// a maximum of 4 shows 4 / 4 and a full bar, and float division means a zero maximum does not
    /// throw.
    /// </summary>
    public void InitOneDayRewardData()
    {
        // The reward info array is indexed by the battle type minus one, so the raid type's value
        // is one-based.
        int iPhaseIndex = User.Instance.OneDay_BattleRewardInfo[(int)Teldetec.COMMON.eONEDAY_BATTLE_TYPE.eRAID - 1].PhaseIndex;
        int maxPhaseCount = NrTSingleton<TableChallenge_Reward>.Instance.GetMaxPhaseCount();
        if (iPhaseIndex > maxPhaseCount)
            iPhaseIndex = maxPhaseCount;

        m_spRewardProgress.value = (float)iPhaseIndex / (float)maxPhaseCount;
        m_lbRewardProgress.text = MelreLix.StringBuilder.StringFormat("{0} / {1}", iPhaseIndex, maxPhaseCount);

        InitRewardButton();
    }

    /// <summary>
    /// Resets the hard mode reward entries, then marks the reward button active if any difficulty's
    /// reward has a phase the player has reached and is not yet flagged by IsOnedayRewardCheckATB.
    /// </summary>
    public void InitRewardButton()
    {
        m_bRewardButtonActive = false;

		for(int i = 0; i < _byHardModeRewardCount; ++i)
		{
			UIHardMode_RewardInfo hardModeReward = _uiHardMode_RewardInfo[i];

			if(hardModeReward == null)
				continue;

			hardModeReward.InitRewardInfo();
		}

        for (int i = 0; i < (int)Teldetec.COMMON.eRAID_DIFFICUTY.RAID_DIFFICUTY_MAX; i++)
        {
            NrTableChallenge_Reward challengeReward = NrTSingleton<TableChallenge_Reward>.Instance.Get(i + 1);

            if (challengeReward == null)
                continue;

            // Rewards whose phase is above the player's current phase cannot be claimed yet and
            // are skipped.
            if (challengeReward.i32ChallengePhase > User.Instance.OneDay_BattleRewardInfo[(int)Teldetec.COMMON.eONEDAY_BATTLE_TYPE.eRAID - 1].PhaseIndex)
                continue;

            long rewardGroup = Teldetec.COMMON.COMMON_Type.GetOneDayRewardByIndex((byte)(i + 1));

            if (User.Instance.IsOnedayRewardCheckATB(rewardGroup, Teldetec.COMMON.eONEDAY_BATTLE_TYPE.eRAID))
                continue;

            m_bRewardButtonActive = true;
        }

        // The sprites only change the look; whether a tap sends a request is still decided by
        // m_bRewardButtonActive.
        if (m_bRewardButtonActive)
        {
            m_btnOndayReward.normalSprite = "btn_general_brown2";
            m_btnOndayReward.hoverSprite = "btn_general_brown2";
            m_btnOndayReward.pressedSprite = "btn_general_press";
        }
        else
        {
            m_btnOndayReward.normalSprite = "btn_general_gray";
            m_btnOndayReward.hoverSprite = "btn_general_gray";
            m_btnOndayReward.pressedSprite = "btn_general_gray";
        }
    }
	#endregion
}
