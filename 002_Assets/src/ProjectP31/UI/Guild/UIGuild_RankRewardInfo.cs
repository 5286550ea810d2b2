/*
 * Creates or reuses its panel helper on Init and binds it to this form; Open rebuilds the reward
 * list and shows it directly.
 */
using UnityEngine;

public class UIGuild_RankRewardInfo : UIForm
{
	private UIGuild_RankRewardInfo_CMovePanel _uiRankRewardInfo;

	public override void Init()
	{
		if (_uiRankRewardInfo == null)
		{
			_uiRankRewardInfo = new UIGuild_RankRewardInfo_CMovePanel();
		}
		_uiRankRewardInfo.Init(this);
	}

	public override void Open()
	{
		base.Open();
		_uiRankRewardInfo.SetRankList();
		_uiRankRewardInfo.ShowDirect();
	}
}
