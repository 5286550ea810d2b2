/*
 * Fills one row of the weekly PvP reward list. The rank text comes from the PvP rank table row
 * passed in, and the reward count and icon come from the weekly reward entry stored under the same
 * battle rank. A grid calls SetGridData with the row at index 1. A positive battle rank fills the
 * row; otherwise the row is reset to placeholders. A drag-scroll component is found in Start, or
 * added on the first fill, so the row can drag its list.
 */
using foundation;
using UnityEngine;

public class UIWeeklyReward_PVPList : MonoBehaviour
{
    [SerializeField] private UILabel m_lbRank;					//순위
    [SerializeField] private UILabel m_lbReward1;                 //보상
	[SerializeField] private UISprite m_spReward1;				//아이템


    //드래그 스크롤
    private UIDragScrollView m_scrollView;

    void Start()
    {
        m_scrollView = gameObject.GetComponent<UIDragScrollView>();
    }

    public void Initialize()
    {
		m_lbRank.text = "-등";
        m_lbReward1.text = string.Empty;
        m_spReward1.spriteName = "Win_T_Empty";
    }

    public void SetData(NrTablePvPRankInfo data)
    {
		string temp = string.Empty;
		// A positive point rank shows a rank range whose lower bound is one past the next row's
		// point rank. For example, this row at 10 and the next row at 5 give 6 to 10. The last row
		// has no next row and shows only its own rank.
		if(data.i32PointRank > 0)
		{
			NrTablePvPRankInfo nextInfo = TablePvPRankInfo.Instance.Get(data.i32PvPBattleRank + 1);
			if(nextInfo == null)
			{
				TextParser.Instance.ReplaceParam(ref temp, TableText.Instance.GetTextByInterface("879"), "rank1", data.i32PointRank.ToString());
			}
			else
			{
				TextParser.Instance.ReplaceParam(ref temp, TableText.Instance.GetTextByInterface("880"), "rank1", (nextInfo.i32PointRank + 1).ToString(), "rank2", data.i32PointRank.ToString());
			}
		}
		else
		{
			TextParser.Instance.ReplaceParam(ref temp, TableText.Instance.GetTextByInterface("881"), "rankpercent", data.i32PointPercent.ToString());
		}

		m_lbRank.text = temp;

        NrTablePVPWeekly_RewardInfo rewardInfo = TablePVPWeekly_RewardInfo.Instance.Get(data.i32PvPBattleRank);

		if (rewardInfo != null)
		{
			string text = string.Empty;
			TextParser.Instance.ReplaceParam(ref text, TableText.Instance.GetTextByInterface("882"), "num", rewardInfo.i64Item_num);
			m_lbReward1.text = text;

			Teldetec.COMMON.ITEM_INFO info = ItemManager.Instance.GetItemInfo(rewardInfo.i32Item_unique);
			if (info != null)
			{
				m_spReward1.spriteName = info.strIconFile;
			}
		}
    }

    public void SetGridData(object[] obj)
    {
		if( !( obj[ 1 ] is NrTablePvPRankInfo ) )		return;

		NrTablePvPRankInfo data = (NrTablePvPRankInfo) obj[ 1 ];

        if (data.i32PvPBattleRank > 0)
           SetData(data);
        else
           Initialize(); 

        if (m_scrollView == null)
            m_scrollView = gameObject.AddComponent<UIDragScrollView>();
    }
}
