using System.Collections.Generic;
using System.Text;
using Teldetec.COMMON;

/// <summary>
/// The weekly rank reward popup ("PVP_Raid_Weekly_Reward"): when the weekly PvP or raid rank reward is sent by mail,
/// it shows the rank kind, the grade and rank the reward was given for, and the items of the reward mails.
/// </summary>
public class UIWeeklyRewardPopup : UIForm
{
	private UILabel _lbRank;
	private UILabel _lbReward;
	private UIButton _btnClose;

	public override void BindUIControls()
	{
		BindControl(ref _lbRank, "Label_Rank");
		BindControl(ref _lbReward, "Label_Reward");
		BindControl(ref _btnClose, "Button_Close");
	}

	public override void BindUIEvents()
	{
		if (_btnClose != null)
			BindEvent(_btnClose, new EventDelegate.Callback(Close));
	}

	public void SetRewardData(eBattleRANK_Type eRankType, int i32Grade, int i32Rank, int i32LastRank, List<clMailInfo> listMail)
	{
		if (_lbRank != null)
			_lbRank.text = string.Format("{0} {1} / {2} ({3})", TableText.Instance.GetTextByInterface(eRankType == eBattleRANK_Type.eRANK_Type_RAID ? "403" : "402"), i32Grade, i32Rank, i32LastRank);

		StringBuilder sb = new StringBuilder();
		for (int i = 0; listMail != null && i < listMail.Count; i++)
		{
			clMAIL_ITEM_DATA item = listMail[i].ItemData;
			if (item.ItemUnique <= 0)
				continue;
			ITEM_INFO itemInfo = ItemManager.Instance.GetItemInfo(item.ItemUnique);
			sb.AppendLine((itemInfo != null ? itemInfo.strName : item.ItemUnique.ToString()) + " x" + item.ItemNum);
		}
		if (_lbReward != null)
			_lbReward.text = sb.ToString();
	}
}
