/*
 * Fills one row of the weekly raid reward list in the same way as the PvP row. The rank text is
 * built from the raid rank table, and the rewards come from the list of weekly raid reward entries
 * for the same battle rank. Each entry goes to either the ART slot or the item slot by its item
 * id, so when several entries land in one slot the last one wins. SetGridData reads the row from
 * index 1 of the grid data and adds a drag-scroll component if Start found none.
 */
using UnityEngine;
using foundation;
using System.Collections.Generic;

public class UIWeeklyReward_RaidList : MonoBehaviour
{
    [SerializeField] private UILabel m_lbRank;	// 순위
    [SerializeField] private UISprite m_spReward_ART;		// 보상 ART coin 스프라이트
    [SerializeField] private UILabel m_lbReward_ART;	
    [SerializeField] private UISprite m_spReward_Item;		// 보상 아이템 스프라이트
    [SerializeField] private UILabel m_lbReward_Item;	


    //드래그 스크롤
    private UIDragScrollView m_scrollView;

    void Start()
    {
        m_scrollView = gameObject.GetComponent<UIDragScrollView>();
    }

    public void Initialize()
    {
		m_lbRank.text = "-등";
		m_lbReward_ART.text = string.Empty;
		m_spReward_ART.spriteName = "Win_T_Empty";
    }

    public void SetData(NrTableRaidRankInfo data)
    {
		string temp = string.Empty;
		if(data.i32PointRank > 0)
		{
			NrTableRaidRankInfo nextInfo = TableRaidRankInfo.Instance.Get(data.i32RaidBattleRank + 1);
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



		// The item slot is hidden at the start of every fill and shown again only when an entry
		// with another item id appears. This way a row filled earlier does not keep an earlier
		// item.
		m_spReward_Item.gameObject.SetActive(false);

		List<NrTableRaidWeekly_RewardInfo> rewardInfo = TableRaidWeekly_RewardInfo.Instance.Get(data.i32RaidBattleRank);
		if (rewardInfo != null)
		{
			for(int i=0; i< rewardInfo.Count; i++)
			{
				string reward_text = string.Empty;
				string icon_file_name = string.Empty;
				Teldetec.COMMON.ITEM_INFO info = ItemManager.Instance.GetItemInfo(rewardInfo[i].i32Item_unique);
				if(info != null)
				{
					icon_file_name = info.strIconFile;
				}

				// An entry with item id 988888 fills the ART slot with a count text. Any other id
				// fills the item slot with that item's name, or an empty text if the item is
				// unknown.
				if(rewardInfo[i].i32Item_unique == 988888)
				{	
					TextParser.Instance.ReplaceParam(ref reward_text, TableText.Instance.GetTextByInterface("882"), "num", rewardInfo[i].i64Item_num);
					m_spReward_ART.spriteName = icon_file_name;
					m_lbReward_ART.text = reward_text;
				}
				else
				{
					reward_text = (info != null) ? info.strName : string.Empty;
					m_spReward_Item.gameObject.SetActive(true);
					m_spReward_Item.spriteName = icon_file_name;	
					m_lbReward_Item.text = reward_text;
				}		
			}
		}
    }

    public void SetGridData(object[] obj)
    {
		if( !( obj[ 1 ] is NrTableRaidRankInfo ) )		return;

		NrTableRaidRankInfo data = (NrTableRaidRankInfo) obj[ 1 ];

        if (data.i32RaidBattleRank > 0)
           SetData(data);
        else
           Initialize(); 

        if (m_scrollView == null)
            m_scrollView = gameObject.AddComponent<UIDragScrollView>();
    }
}
