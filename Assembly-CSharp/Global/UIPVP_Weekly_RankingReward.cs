using System.Collections.Generic;
using UnityEngine;
using foundation;

/// <summary>
/// The weekly ranking rewards popup ("PVP_Weekly_Rewards") that the PvP lobby and the raid info open: the rewards
/// of the PvP ranks (SetPVPReward) or of the raid ranks (SetRaidReward), a row a grade in the grade order of the rank
/// table (UIWeeklyReward_PVPList on PVP_ROW_PREFAB, UIWeeklyReward_RaidList on RAID_ROW_PREFAB).
/// </summary>
public class UIPVP_Weekly_RankingReward : UIForm
{
	public const string PVP_ROW_PREFAB = "Mobile/UI/Controls/WeeklyReward_PVPList";
	public const string RAID_ROW_PREFAB = "Mobile/UI/Controls/WeeklyReward_RaidList";

	public enum eRewardType
	{
		NONE,
		PVP,
		RAID,
	}

	private UILabel _lbTitle;
	private UIButton _btnClose;
	private UIGrid _gridReward;
	private List<GameObject> _listRow = new List<GameObject>();

	public eRewardType RewardType { get; private set; }

	public override void BindUIControls()
	{
		BindControl(ref _lbTitle, "Label_Title");
		BindControl(ref _btnClose, "Btn_Close");
		BindControl(ref _gridReward, "Grid_Reward");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnClose, Close);
	}

	public void SetPVPReward()
	{
		_SetReward(eRewardType.PVP);
	}

	public void SetRaidReward()
	{
		_SetReward(eRewardType.RAID);
	}

	private void _SetReward(eRewardType rewardType)
	{
		RewardType = rewardType;
		if (_lbTitle != null)
			_lbTitle.text = rewardType.ToString();

		for (int i = 0; i < _listRow.Count; ++i)
			Object.Destroy(_listRow[i]);
		_listRow.Clear();

		for (int grade = 1; ; ++grade)
		{
			object[] data = { grade - 1, rewardType == eRewardType.PVP ? (object)NrTSingleton<TablePvPRankInfo>.Instance.Get(grade) : NrTSingleton<TableRaidRankInfo>.Instance.Get(grade) };
			if (data[1] == null)
				break;

			GameObject row = MelreLix.ResourcesUtility.AddChildPrefab(rewardType == eRewardType.PVP ? PVP_ROW_PREFAB : RAID_ROW_PREFAB, _gridReward.transform, false);
			if (rewardType == eRewardType.PVP)
				row.GetComponent<UIWeeklyReward_PVPList>().SetGridData(data);
			else
				row.GetComponent<UIWeeklyReward_RaidList>().SetGridData(data);
			_listRow.Add(row);
		}
		_gridReward.Reposition();
	}
}
