/// <summary>
/// The weekly ranking rewards popup ("PVP_Weekly_Rewards") that the PvP lobby and the raid info open: the rewards
/// of the PvP ranks (SetPVPReward) or of the raid ranks (SetRaidReward).
/// </summary>
public class UIPVP_Weekly_RankingReward : UIForm
{
	public enum eRewardType
	{
		NONE,
		PVP,
		RAID,
	}

	private UILabel _lbTitle;
	private UIButton _btnClose;

	public eRewardType RewardType { get; private set; }

	public override void BindUIControls()
	{
		BindControl(ref _lbTitle, "Label_Title");
		BindControl(ref _btnClose, "Btn_Close");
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
	}
}
