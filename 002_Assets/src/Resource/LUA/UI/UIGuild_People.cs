/*
 * Renders one row of the guild crafting ranking. The grid hands in a row object holding the
 * member's crafting record and rank. The row shows a first-place or own-row badge, the rank as one
 * or two digit sprites, the member's name, grade, class and leader card, and the progress of the
 * crafted item. Awake builds the soldier card once so later SetGridData calls can reuse it.
 * Progress comes from comparing the record's workload with the workload required by the item's
 * design entry.
 */
using UnityEngine;
using PROTOCOL.GAME;
using MelreLix;
using foundation;

public class UIGuild_People : MonoBehaviour
{
    [SerializeField]
    UISprite    m_spMe;

    [SerializeField]
    UISprite m_spFirst;

    [SerializeField]
    UISprite    m_spOrder_Single;

    [SerializeField]
    UISprite    m_spOrder_Double_1;

    [SerializeField]
    UISprite    m_spOrder_Double_2;

    [SerializeField]
    UILabel     m_lbName;


    [SerializeField]
    UILabel     m_lbGuildGrade;

    [SerializeField]
    Transform   m_tfSoldierCard;

    UISoldierCard m_SoldierCard;

    [SerializeField]
    UILabel     m_lbGuildClass;

    [SerializeField]
    UISprite    m_spWorkLoad;

    [SerializeField]
    UILabel     m_lbWorkLoad;

    [SerializeField]
    UILabel     m_lbWorkLoadPercent;

    [SerializeField]
    UIAcquirableItem m_AcquirableItem;

    [SerializeField]
    UILabel m_lbMakeItemName;

    /// <summary>
    /// The row's own record; SetGridData passes the incoming data into it with Set, and the two
    /// helper methods read only from it.
    /// </summary>
    cl_GuildMakeItemData m_GuildMakeItemData = new cl_GuildMakeItemData();

    public class clGuild_People
    {
        public cl_GuildMakeItemData _GuildMakeItemData;
        /// <summary>
        /// Rank starting at 1; rank 1 gets the first-place badge instead of the own-row badge.
        /// </summary>
        public int i32Order = 1;
    };

    public void Awake()
    {
        _CreateSoldierCard();
    }

    public void SetGridData(object[] obj)
    {
        // The payload is read from index 1 of the grid's array; a null or wrong type leaves the
        // row unchanged.
        clGuild_People _GuildMember = obj[1] as clGuild_People;

        if (_GuildMember == null)  
            return;

        m_GuildMakeItemData.Set(_GuildMember._GuildMakeItemData);
        SetGuildMemberInfo(_GuildMember.i32Order);
        SetMakeItemInfo();
    }

    private void _CreateSoldierCard()
    {
        // The card prefab is parented under m_tfSoldierCard, then reset to zero position and unit
        // scale so it sits exactly on that anchor.
        GameObject obj = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", m_tfSoldierCard, false);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        m_SoldierCard = obj.GetComponent<UISoldierCard>();
    }

    public void SetGuildMemberInfo(int i32Order)
    {
        if (i32Order == 1)
        {
            m_spFirst.gameObject.SetActive(true);
            m_spMe.gameObject.SetActive(false);
        }
        else
        { 
            // The own-row badge shows only for ranks other than 1, so the first-place badge takes
            // priority on the user's own row.
            if (m_GuildMakeItemData.i64UserID == User.Instance.UserID)
            {
                m_spFirst.gameObject.SetActive(false);
                m_spMe.gameObject.SetActive(true);
            }
            else
            {
                m_spFirst.gameObject.SetActive(false);
                m_spMe.gameObject.SetActive(false);
            }
        }

        cl_GuildMemberInfo GuildMemberInfo = User.Instance.GuildInfo.GetGuildMemberInfoByUserID(m_GuildMakeItemData.i64UserID);

        // If the user ID is not found among the guild members, the name, grade, class and card
        // keep whatever they showed before.
        if (GuildMemberInfo != null)
        {

            m_lbName.text = TKMarshal.NEWString(GuildMemberInfo.strName);

            m_lbGuildGrade.text = User.Instance.GetGuildGradeName(GuildMemberInfo.byGrade);

            m_lbGuildClass.text = User.Instance.GetStringByGuildMemberClass(GuildMemberInfo.byClass);

            m_SoldierCard.Setcharacter_Other(GuildMemberInfo.i32CharKind, GuildMemberInfo.i16Level,
                                                        GuildMemberInfo.byLeaderGrade, GuildMemberInfo.byLeaderRarity);
        }

        if (i32Order < 10)
        {
            m_spOrder_Single.gameObject.SetActive(true);
            m_spOrder_Double_1.gameObject.SetActive(false);
            m_spOrder_Single.spriteName = i32Order.ToString();
        }
        else
        {
            m_spOrder_Single.gameObject.SetActive(false);
            m_spOrder_Double_1.gameObject.SetActive(true);

            // Ranks of 10 and up are split into tens and ones sprites, for example 12 gives "1"
            // and "2".
            m_spOrder_Double_1.spriteName = (i32Order / 10).ToString();
            m_spOrder_Double_2.spriteName = (i32Order % 10).ToString();
        }
    }

	private void SetMakeItemInfo()
	{
		NrTableItem_Design kItemDesign = NrTSingleton<TableItem_Design>.Instance.GetItem_Design(m_GuildMakeItemData.i32ItemUnique );

		// Without a design entry the required workload is unknown, so the error is logged and
		// progress, item icon and name are left as they were.
		if (kItemDesign == null)
		{
			Debug.LogError("SetMakeItemInfo NrTableItem_Design == null ItemUnqiue :" + m_GuildMakeItemData.i32ItemUnique);
			return;
		}

		Teldetec.COMMON.ITEM_INFO kItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(m_GuildMakeItemData.i32ItemUnique);
        long i64TotalWorkLoad = kItemDesign.i64WorkLoad;
        double dPercent = 0;

        // When the record's workload meets or passes the total, the row shows 100 percent and a
        // full bar; a total of 0 with workload 0 also lands here.
        if (m_GuildMakeItemData.i64WorkLoad >= i64TotalWorkLoad)
        {
            m_lbWorkLoadPercent.text = StringBuilder.StringFormat("{0}%", 100);
            m_spWorkLoad.fillAmount = 1.0f;
        }
        else if (m_GuildMakeItemData.i64WorkLoad > 0)
        {
            dPercent = (double)m_GuildMakeItemData.i64WorkLoad / (double)i64TotalWorkLoad;
            
            dPercent *= 100;
            // Subtracting 0.0049 before two-decimal formatting keeps the figure from rounding up:
            // 2 of 3 gives 66.6667, then 66.6618, shown as 66.66 rather than 66.67.
            dPercent -= 0.0049f;

            m_lbWorkLoadPercent.text = StringBuilder.StringFormat("{0}%", dPercent.ToString("#0.00"));

            // The bar uses the plain ratio, without the offset applied to the text.
            m_spWorkLoad.fillAmount = (float)((double)m_GuildMakeItemData.i64WorkLoad / (double)i64TotalWorkLoad);
        }
        else
        {
            // Covers zero and below; the raw workload is printed, so 0 shows as 0%.
            m_lbWorkLoadPercent.text = StringBuilder.StringFormat("{0}%", m_GuildMakeItemData.i64WorkLoad);
            m_spWorkLoad.fillAmount = 0;
        }

		m_lbWorkLoad.text = StringBuilder.StringFormat("{0} / {1}", m_GuildMakeItemData.i64WorkLoad, i64TotalWorkLoad);

		if (kItemInfo != null)
		{			
            m_AcquirableItem.SetData(kItemInfo, 0);			
		}

		// With no item info the name label is cleared, but the acquirable-item view above is not
		// updated.
		m_lbMakeItemName.text = kItemInfo != null ? kItemInfo.strName : string.Empty;
	}
}
