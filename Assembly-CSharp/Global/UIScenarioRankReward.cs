using System.Collections.Generic;
using foundation;

/// <summary>
/// The rank reward list of a scenario episode ("Rank_RewardList", opened from the stage select's reward button):
/// every reward of the episode's rank group (ndt scenario rank reward table) with the rank points it needs, a row
/// (REWARD_PREFAB) each.
/// </summary>
public class UIScenarioRankReward : UIForm
{
	public const string REWARD_PREFAB = "Mobile/UI/Controls/Rank_Reward_List";

	private UIButton _btnClose;
	private ScrollGrid.CustomGrid _gridReward;
	private List<object> _listReward = new List<object>();
	private short _i16GroupIndex = -1;

	public short GroupIndex { get { return _i16GroupIndex; } }
	public List<object> RewardList { get { return _listReward; } }

	public override void BindUIControls()
	{
		BindControl(ref _btnClose, "Btn_Close");
		BindControl(ref _gridReward, "Grid_RewardList");
	}

	public override void BindUIEvents()
	{
		BindEvent(_btnClose, BtnClick_Close);
	}

	/// <summary>Fills the list with the rewards of rank group i16GroupIndex, lowest rank points first.</summary>
	public void SetRewardInfo(short i16GroupIndex)
	{
		_i16GroupIndex = i16GroupIndex;

		if (_gridReward != null && _gridReward.Initialize)
			_gridReward.RemoveRange(0, _listReward.Count);

		List<object> listNew = new List<object>();
		List<NrTableScenario_Rank_Reward_Info> listInfo = NrTSingleton<TableScenario_Rank_Reward_Info>.Instance.GetScenario_Rank_Reward_Info(i16GroupIndex);
		if (listInfo != null)
		{
			for (int i = 0; i < listInfo.Count; i++)
				listNew.Add(listInfo[i]);
		}

		if (_gridReward != null)
		{
			_gridReward.Init(_listReward, Teldetec.Memory.ResourceCache.LoadFromResources(REWARD_PREFAB) as UnityEngine.GameObject);
			_gridReward.InsertRange(0, listNew);
			_gridReward.CenterOnTarget(0, true);
		}
		else
		{
			_listReward.Clear();
			_listReward.AddRange(listNew);
		}
	}

	public void BtnClick_Close()
	{
		UIFormManager.Instance.CloseUIForm<UIScenarioRankReward>("Rank_RewardList");
	}
}
