using System.Collections.Generic;
using foundation;

/// <summary>
/// The scenario stage select form ("Lobby_Bat_StageSelect"): the stages of an episode by floor and difficulty.
/// Entering a stage (BtnClick_EnterStage with the battle table index) keeps the choice that the scenario event
/// check reads and opens the entry form "Battle_Enter_Select2" on that stage, which asks the server for a new
/// battle room; it is opened from the lobby map (eLobby) or from a battle result (eBattle). Opened before a stage
/// was chosen, it shows the episode of the first stage of the player's last scenario: an icon (UIDungeonIcon) a floor.
/// Its rank reward part (UIStageSelect_RankReward, "DLG_Rank_Reward") shows the episode's rank reward and opens the
/// reward list and the repeat rewards of all stages.
/// </summary>
public class UIBattleStageSelect : UIForm
{
	public const string STAGE_PREFAB = "Mobile/UI/Controls/DungeonIcon";

	public enum eEnterPath
	{
		eLobby,
		eBattle,
	}

	private eEnterPath _eEnterPath = eEnterPath.eLobby;
	private bool _bStartSenarioEvent = false;
	private int _i32ScenarioNum = 0;
	private int _i32EpisodeNum = 0;
	private int _i32SelectFloor = 0;
	private short _i16CurrDifficultLevel = 0;
	private short _i16RankGroupIndex = -1;
	private UIButton _btnClose;
	private UIGrid _gridStage;
	private List<UIDungeonIcon> _listStage = new List<UIDungeonIcon>();
	private UIStageSelect_RankReward _rankReward = new UIStageSelect_RankReward();

	public eEnterPath EnterPath { get { return _eEnterPath; } set { _eEnterPath = value; } }
	/// <summary>Set while the scenario's start event (story before the battle) is shown.</summary>
	public bool StartSenarioEvent { get { return _bStartSenarioEvent; } set { _bStartSenarioEvent = value; } }
	public int ScenarioNum { get { return _i32ScenarioNum; } }
	public int EpisodeNum { get { return _i32EpisodeNum; } }
	public int SelectFloor { get { return _i32SelectFloor; } }
	public short CurrDifficultLevel { get { return _i16CurrDifficultLevel; } }
	public short RankGroupIndex { get { return _i16RankGroupIndex; } }

	public override void BindUIControls()
	{
		BindControl(ref _btnClose, "Btn_Close");
		BindControl(ref _gridStage, "Grid_Stage");
		_rankReward.Init(this);
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnClose, BtnClick_Close);
	}

	public override void Open()
	{
		base.Open();
		if (_i32ScenarioNum == 0)
			SetShortCut(NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByScenarioIDifficultyLevel(User.Instance.GetLastScenarioID(), 1));
		SetStageList();
	}

	public override void Close()
	{
		base.Close();
		_rankReward.Close();
	}

	public override void UpdateForm()
	{
		_rankReward.Update();
	}

	/// <summary>The floors of the episode on the chosen difficulty, in the battle table's order, each entering its stage.</summary>
	private void SetStageList()
	{
		int count = 0;
		for (NrTableBattleInfo info; (info = NrTSingleton<TableBattleInfo>.Instance.Get(_i32ScenarioNum, _i32EpisodeNum, count + 1, _i16CurrDifficultLevel)) != null; ++count)
		{
			if (_listStage.Count <= count)
				_listStage.Add(MelreLix.ResourcesUtility.AddChildPrefab(STAGE_PREFAB, _gridStage.transform, false).GetComponent<UIDungeonIcon>());
			_listStage[count].gameObject.SetActive(true);
			_listStage[count].SetDungeonInfo(info.i16Index, _i32EpisodeNum);
			_listStage[count].Click = BtnClick_EnterStage;
			_listStage[count].EnterDungeon();
		}
		for (int i = count; i < _listStage.Count; ++i)
			_listStage[i].gameObject.SetActive(false);
		_gridStage.Reposition();
	}

	/// <summary>Chooses the stage of the battle table row i16Index and opens its entry form.</summary>
	public void BtnClick_EnterStage(short i16Index)
	{
		NrTableBattleInfo battleInfo = NrTSingleton<TableBattleInfo>.Instance.GetBattleInfoByIndex(i16Index);
		if (battleInfo == null)
			return;

		_i32ScenarioNum = battleInfo.ScenarioID;
		_i32EpisodeNum = battleInfo.MapID;
		_i32SelectFloor = battleInfo.FloorID;
		_i16CurrDifficultLevel = battleInfo.Difficulty_level;

		UIEnterBattle_Scenario enterForm = UIFormManager.Instance.OpenUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (enterForm != null)
			enterForm.SetScenarioInfo(UIBattleTeamEdit.eEnterPath.eUIBattleStage, _i32ScenarioNum, _i32EpisodeNum, _i32SelectFloor, _i16CurrDifficultLevel);
	}

	/// <summary>A shortcut (guide quest, achievement) opens the form on the episode, floor and difficulty of a battle table row.</summary>
	public void SetShortCut(NrTableBattleInfo battleInfo)
	{
		if (battleInfo == null)
			return;

		_i32ScenarioNum = battleInfo.ScenarioID;
		_i32EpisodeNum = battleInfo.MapID;
		_i32SelectFloor = battleInfo.FloorID;
		_i16CurrDifficultLevel = battleInfo.Difficulty_level;
	}

	/// <summary>The title bar with its back button, once for this form.</summary>
	public void AddBackButton()
	{
		if (!UIFormManager.Instance.IsTitleGameObjectData(gameObject.name))
			UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface("231"), BtnClick_Close, gameObject.name);
	}

	/// <summary>The server's rank reward group of the episode (GS_SINGLE_BATTLE_FINISH_ACK), shown by the rank reward part.</summary>
	public void SetEpisodeRankRewardInfo(short i16RankGroupIndex)
	{
		_i16RankGroupIndex = i16RankGroupIndex;
		_rankReward.SetEpisodeRankRewardInfo(i16RankGroupIndex);
	}

	/// <summary>After repeat rewards were received: the rank reward part marks its all-get button while more wait.</summary>
	public void CheckAllGetBattleRepeatReward()
	{
		_rankReward.CheckAllGetBattleRepeatReward();
	}

	public void BtnClick_Close()
	{
		UIFormManager.Instance.CloseUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
	}
}
