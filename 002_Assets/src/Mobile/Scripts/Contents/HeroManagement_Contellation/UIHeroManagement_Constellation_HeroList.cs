/*
 * Drives the hero side of the constellation screen. Init binds controls and button events on the
 * parent form. SetHeroInfo then picks a hero (ID 0 means the leader), resolves its character and
 * skill-tree rows, loads the background texture, and places 19 star points and up to 27 connecting
 * lines under the center anchor. Open and RefreshInfo read m_CharInfo to fill the level and
 * currency labels and to choose the star icon and make-button text, so SetHeroInfo must run first.
 * The reset, make and promotion buttons either send a reset request or open other constellation
 * forms for m_i64HeroID, while the sort and filter helpers reorder the card grid's data list.
 */
using foundation;
using Core.Memory;
using Teldetec.COMMON;
using Teldetec.Memory;
using UnityEngine;

/// <summary>
/// Derives from CMovePanel; Init fills its _trMovePanel from the DLG_SolList transform and seeds
/// its base and target positions from it.
/// </summary>
public class UIHeroManagement_Constellation_HeroList : CMovePanel
{
    /// <summary>
    /// Stats a hero card list can be sorted by; eMax is a count used to size m_FilterOptionToggle,
    /// not a real filter.
    /// </summary>
    public enum eHeroSortFilter
    {
        eAttack,
        eLife,
        eMagicDef,
        eDefence,
        eFightingPower,
        eLevel,
        ePotential,
        eMax,
    }

    /// <summary>
    /// Sort direction; only eAscending makes SortHeroCard reverse the comparer's order, so
    /// descending is the comparer's own order.
    /// </summary>
    public enum eHeroSortType
    {
        eAscending,
        eDescending,
        eMax,
    }

    private UIHeroManagement_Constellation m_UIHeroManagement_Constellation;

    /// <summary>
    /// Starts descending by fighting power; BtnClick_UpOrDown flips the direction and FilterSelect
    /// replaces the filter, and both re-sort with the current pair.
    /// </summary>
    private eHeroSortType m_eHeroSortType = eHeroSortType.eDescending;
    private eHeroSortFilter m_eHeroSortFilter = eHeroSortFilter.eFightingPower;

    private GameObject m_HeroCard;

    private Transform m_trAnchor_Center;

    /// <summary>
    /// Backing list handed to the card grid's Init in SetHeroList; its Count is also the range
    /// SetHeroList removes from the grid before reinitialising.
    /// </summary>
    private System.Collections.Generic.List<object> m_ListHeroCard = new System.Collections.Generic.List<object>();

    /// <summary>
    /// Hero whose constellation is shown; 0 selects the leader record in SetHeroInfo, and the
    /// inventory queries and the reset request in this class are keyed by it.
    /// </summary>
    private long m_i64HeroID;

    /// <summary>
    /// Character table row for the hero's Kind; it is null until SetHeroInfo finds it, and Open,
    /// RefreshInfo and BtnClick_MakePotential dereference it without a check.
    /// </summary>
    private NrTableCharInfo m_CharInfo;

    /// <summary>
    /// Skill tree rows for the hero's group, read by tier index 0 to 18; row 0 also supplies the
    /// background name and the TierID for button positions.
    /// </summary>
    private NrTableSkillTree_Info[] m_SkillTreeInfo;

    // scroll
    private UIScrollViewEx m_HeroListSV;
    private ScrollGrid.CustomGrid m_HeroProductsCG;

    // filter
    private Transform m_FilterOptionTrans;

    private UIButton m_FilterOptionOpenBtn;
    private UIButton m_FilterOptionCloseBtn;
    private UIToggle m_SortTypeToggle;
    private UILabel m_FilterOrderLabel;

    /// <summary>
    /// Sized by eMax, so one slot per real filter.
    /// </summary>
    private UIToggle[] m_FilterOptionToggle = new UIToggle[(int)eHeroSortFilter.eMax];

    // info
    private UIButton m_ConstellationInitBtn;
    private UIButton m_MakePotentialBtn;
    private UIButton m_HeroPromotionBtn;
    private UILabel m_StarPowerNumLabel;
    private UILabel m_PotentialNumLabel;
    private UILabel m_PotentialLvLabel;

    /// <summary>
    /// Copy target for SetHeroInfo: Set fills it from the inventory record, and only its Kind is
    /// read afterwards in this class.
    /// </summary>
    private Teldetec.COMMON.clHeroInfo m_HeroInfo = new Teldetec.COMMON.clHeroInfo();

    private UITexture m_texBG;

    /// <summary>
    /// Nineteen star points, one per tier, created once by _CreateTierButton and reused when the
    /// hero changes.
    /// </summary>
    private UIConstellation_StarPoint[] m_ConstellationPoint;
    /// <summary>
    /// Twenty-seven line widgets created once by _CreateTierLine; _LoadTierLine activates as many
    /// as the tree's links need.
    /// </summary>
    private UIConstellation_StarLine[] m_ConstellationLine;

    private UISprite m_SpriteStar;
    private UILabel m_TextMake;

    /// <summary>
    /// Looks up child controls by name on the parent form, so the names must match the prefab;
    /// _trMovePanel is bound here so Init can read its position right after.
    /// </summary>
    private void BindUIControls(UIForm UIParent)
    {
        UIParent.BindControl(ref m_trAnchor_Center, "Anchor_Center");
        UIParent.BindControl(ref m_texBG, "Texture_ContellationImg");

        UIParent.BindControl(ref m_SpriteStar, "Sprite_Star");
        UIParent.BindControl(ref m_TextMake, "Label_GetReward");

        UIParent.BindControl(ref m_PotentialLvLabel, "Label_PotentialLv");
        UIParent.BindControl(ref m_StarPowerNumLabel, "Label_StarPowder_Num");
        UIParent.BindControl(ref m_PotentialNumLabel, "Label_Potential_Num");

        UIParent.BindControl(ref m_ConstellationInitBtn, "Button_Reset");
        UIParent.BindControl(ref m_MakePotentialBtn, "Btn_Make");
        UIParent.BindControl(ref m_HeroPromotionBtn, "Btn_Hero_Promotion");

        UIParent.BindControl(ref _trMovePanel, "DLG_SolList");
    }

    /// <summary>
    /// Only the three info buttons are wired here; the sort and filter handlers further down are
    /// not bound in this method.
    /// </summary>
    private void BindUIEvents(UIForm UIParent)
    {
        UIParent.BindEvent(m_ConstellationInitBtn, BtnClick_ConstellationInit);
        UIParent.BindEvent(m_MakePotentialBtn, BtnClick_MakePotential);
        UIParent.BindEvent(m_HeroPromotionBtn, BtnClick_HeroPromotion);
    }

    /// <summary>
    /// Opens a confirm popup for resetting the constellation: the table row for the hero's current
    /// constellation level gives the cost (Reset), the hero's total used potential is passed along
    /// as i64HaveCost, and confirming calls _ConstellationAllInit_Callback. No row for the level
    /// means no popup.
    /// </summary>
    private void BtnClick_ConstellationInit()
    {
        byte byConstellationLv = User.Instance.HerosInvetory.GetHeroConstellationLvbyHeroID(m_i64HeroID);

        NrTableSkillTree_Exp table = NrTSingleton<TableSkillTree_Exp>.Instance.Get(byConstellationLv);
        if (table == null)
        {
            return;
        }

        long i64HaveCost = User.Instance.HerosInvetory.GetHeroTotalUsePotentialbyHeroID(m_i64HeroID);
        string strText = string.Empty;
        // Builds the popup body by substituting the level into the ConstelLv placeholder of
        // interface text 2652.
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref strText,
            NrTSingleton<TableText>.Instance.GetTextByInterface("2652"),
            "ConstelLv", byConstellationLv);
        UIFormManager.Instance.OpenUseArtPopup(table.Reset, NrTSingleton<TableText>.Instance.GetTextByInterface("2655"),
            strText, _ConstellationAllInit_Callback, i64HaveCost, NrTSingleton<TableText>.Instance.GetTextByInterface("2661"), "Icon_Potential");
    }

    /// <summary>
    /// Re-reads the level on confirm rather than reusing the popup's value, so the cost checked is
    /// the one for the level at confirm time.
    /// </summary>
    private void _ConstellationAllInit_Callback(GameObject go)
    {
        byte byConstellationLv = User.Instance.HerosInvetory.GetHeroConstellationLvbyHeroID(m_i64HeroID);

        NrTableSkillTree_Exp table = NrTSingleton<TableSkillTree_Exp>.Instance.Get(byConstellationLv);
        if (table == null)
        {
            return;
        }

        // A zero Reset cost stops here without sending a request.
        if (table.Reset == 0)
        {
            return;
        }

        // The cost is checked against Hearts on the client; for example Reset 300 with 250 Hearts
        // shows the notify for 2.5 seconds and sends nothing.
        if (User.Instance.Hearts < table.Reset)
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("270"), 2.5f);
            return;
        }

        // The request object is taken from the pool and released straight after sending; this
        // class does not keep it.
        PROTOCOL.GAME.GS_HERO_CONSTELLATION_TIER_UP_INIT_REQ tx = ObjectPools.Acquire<PROTOCOL.GAME.GS_HERO_CONSTELLATION_TIER_UP_INIT_REQ>();

        tx.HeroID = m_i64HeroID;
        ((PROTOCOL.SendPacketBase)PROTOCOL.SendPacket.GetInstance()).SendObject(185, tx);
        ObjectPools.Release(tx);
    }

    /// <summary>
    /// Opens a make form for the hero. A leader whose Leader_Potential_reduction constant is 2 or 0
    /// opens the regular process form and keeps the label. Any other case (a non-leader, or a
    /// leader with another constant value) opens the star form once the constellation level equals
    /// GetMaxCount for the tree group with argument 2, and the regular form otherwise, rewriting
    /// the make label either way.
    /// </summary>
    private void BtnClick_MakePotential()
    {
        // 주인공
        if (m_CharInfo.IsLeader() && NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(eCommonConstantType.Leader_Potential_reduction) == 2)
        {
            UIConstellation_Process pUIConstellation_Process = UIFormManager.Instance.OpenUIForm<UIConstellation_Process>("HeroManagement_Constellation_Process");
            pUIConstellation_Process.SetInfo(m_i64HeroID);
        }
        else if (m_CharInfo.IsLeader() && NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(eCommonConstantType.Leader_Potential_reduction) == 0)
        {
            UIConstellation_Process pUIConstellation_Process = UIFormManager.Instance.OpenUIForm<UIConstellation_Process>("HeroManagement_Constellation_Process");
            pUIConstellation_Process.SetInfo(m_i64HeroID);
        }
        else
        {
            // For example, if GetMaxCount returns 5 and the hero is at level 5, the star form
            // opens and the label becomes text 2732; at level 4 the process form opens with text
            // 2634.
            if (NrTSingleton<TableSkillTree_Info>.Instance.GetMaxCount(m_CharInfo.szSkillTreeGroup, 2) == User.Instance.HerosInvetory.GetHeroConstellationLvbyHeroID(m_i64HeroID))
            {
                UIConstellation_Process_Star pUIConstellation_Process_Star = UIFormManager.Instance.OpenUIForm<UIConstellation_Process_Star>("HeroManagement_Constellation_Process_Star");
                pUIConstellation_Process_Star.SetInfo(m_i64HeroID);
                m_TextMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2732");
            }
            else
            {
                UIConstellation_Process pUIConstellation_Process = UIFormManager.Instance.OpenUIForm<UIConstellation_Process>("HeroManagement_Constellation_Process");
                pUIConstellation_Process.SetInfo(m_i64HeroID);
                m_TextMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2634");
            }
        }
    }

    /// <summary>
    /// Opens the awaken form unless the hero's byRarity is 2, in which case a system message box is
    /// shown instead.
    /// </summary>
    private void BtnClick_HeroPromotion()
    {
        Teldetec.COMMON.clHeroInfo pHeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(m_i64HeroID);
		if (pHeroInfo.byRarity == 2)
		{
			UIFormManager.Instance.OpenSystemMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("2707"), NrTSingleton<TableText>.Instance.GetTextByInterface("2717"), null, false);
			return;
		}

        UIConstellation_Awake pUIConstellation_Awake = UIFormManager.Instance.OpenUIForm<UIConstellation_Awake>("HeroManagement_Constellation_Awake");
        pUIConstellation_Awake.SetInfo(m_i64HeroID);
    }

    /// <summary>
    /// Flips between the two directions, leaving eMax unchanged, then re-sorts with the current
    /// filter.
    /// </summary>
    private void BtnClick_UpOrDown()
    {
        if (m_eHeroSortType == eHeroSortType.eAscending)
        {
            m_eHeroSortType = eHeroSortType.eDescending;
        }
        else if (m_eHeroSortType == eHeroSortType.eDescending)
        {
            m_eHeroSortType = eHeroSortType.eAscending;
        }

        SortHeroCard(m_eHeroSortFilter, m_eHeroSortType);
    }

    /// <summary>
    /// Opening and closing only move the filter panel in depth through FilterOptionOpen.
    /// </summary>
    private void BtnClick_FilterOptionOpen()
    {
        FilterOptionOpen(true);
    }

    private void BtnClick_FilterOptionClose()
    {
        FilterOptionOpen(false);
    }

    /// <summary>
    /// Each filter handler passes its enum value and an interface text for the order label to
    /// FilterSelect.
    /// </summary>
    private void BtnClick_FilterAttack()
    {
        FilterSelect(eHeroSortFilter.eAttack, NrTSingleton<TableText>.Instance.GetTextByInterface("1060"));
    }

    private void BtnClick_FilterLife()
    {
        FilterSelect(eHeroSortFilter.eLife, NrTSingleton<TableText>.Instance.GetTextByInterface("184"));
    }

    private void BtnClick_FilterMagicDef()
    {
        FilterSelect(eHeroSortFilter.eMagicDef, NrTSingleton<TableText>.Instance.GetTextByInterface("1063"));
    }

    private void BtnClick_FilterDefence()
    {
        FilterSelect(eHeroSortFilter.eDefence, NrTSingleton<TableText>.Instance.GetTextByInterface("827"));
    }

    private void BtnClick_FilterFightingPower()
    {
        FilterSelect(eHeroSortFilter.eFightingPower, NrTSingleton<TableText>.Instance.GetTextByInterface("1565"));
    }

    private void BtnClick_FilterLevel()
    {
        FilterSelect(eHeroSortFilter.eLevel, NrTSingleton<TableText>.Instance.GetTextByInterface("213"));
    }

    private void BtnClick_FilterPotential()
    {
        FilterSelect(eHeroSortFilter.ePotential, NrTSingleton<TableText>.Instance.GetTextByInterface("213"));
    }

    /// <summary>
    /// Must run before the other methods, since it binds the controls they all touch.
    /// m_UIHeroManagement_Constellation stays null if the parent is another form type, which makes
    /// SortHeroCard and Click_Card return early.
    /// </summary>
    public void Init(UIForm UIParent)
    {
        m_UIHeroManagement_Constellation = UIParent as UIHeroManagement_Constellation;

        BindUIControls(UIParent);
        BindUIEvents(UIParent);

        // Base and target positions both start at the bound panel's current local position.
        _vBasePos = _trMovePanel.localPosition;
        _vTargerPos = _trMovePanel.localPosition;
    }

    /// <summary>
    /// Fills the level label, star icon and make text for the current hero; SetHeroInfo must run
    /// first because m_CharInfo is read without a check.
    /// </summary>
    public void Open()
    {
        RefreshHeroInfo();

        // The leader shows the user's name instead of the table name.
        string strName = (m_CharInfo.IsLeader()) ? User.Instance.Name : m_CharInfo.strName;
        string strConstellationName = string.Empty;
        // Interface text 2467 takes two placeholders, the constellation level and the display
        // name.
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref strConstellationName,
            NrTSingleton<TableText>.Instance.GetTextByInterface("2467"),
            "potentaillevel", User.Instance.HerosInvetory.GetHeroConstellationLvbyHeroID(m_i64HeroID),
            "charname", strName);
        m_PotentialLvLabel.text = strConstellationName;

        // Picks icon and text the same way BtnClick_MakePotential picks its form: leaders with the
        // constant at 2 or 0 get Icon_Starpowder and text 2634; otherwise Icon_Potential with text
        // 2732 appears only when the level equals the tree's GetMaxCount.
        if (m_CharInfo.IsLeader() && NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(eCommonConstantType.Leader_Potential_reduction) == 2)
        {
            m_SpriteStar.spriteName = "Icon_Starpowder";
            m_TextMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2634");
        }
        else if (m_CharInfo.IsLeader() && NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(eCommonConstantType.Leader_Potential_reduction) == 0)
        {
            m_SpriteStar.spriteName = "Icon_Starpowder";
            m_TextMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2634");
        }
        else
        {
            if (NrTSingleton<TableSkillTree_Info>.Instance.GetMaxCount(m_CharInfo.szSkillTreeGroup, 2) == User.Instance.HerosInvetory.GetHeroConstellationLvbyHeroID(m_i64HeroID))
            {
                m_SpriteStar.spriteName = "Icon_Potential";
                m_TextMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2732");
            }
            else
            {
                m_SpriteStar.spriteName = "Icon_Starpowder";
                m_TextMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2634");
            }
        }
    }

    /// <summary>
    /// Hides and clears each line widget, doing nothing before the lines are first created; star
    /// points are left as they are.
    /// </summary>
    public override void Close()
    {
        if (m_ConstellationLine == null)
        {
            return;
        }

        int iCount = 27;
        for (int i = 0; i < iCount; ++i)
        {
            if (m_ConstellationLine[i] == null)
            {
                continue;
            }

            if (m_ConstellationLine[i].gameObject.activeInHierarchy)
            {
                m_ConstellationLine[i].gameObject.SetActive(false);
            }

            // Every non-null line gets SetInfo(-1, -1), hidden or not, so no line keeps the tier
            // pair from the previous hero.
            m_ConstellationLine[i].SetInfo(-1, -1);
        }
    }

    /// <summary>
    /// Refreshes the two currency labels: the held count of item unique 420058 and this hero's
    /// i32Potential, both formatted by ConvertStringToMoney.
    /// </summary>
    public void RefreshHeroInfo()
    {
        long goodsNum = User.Instance.GetItemNumByUnique(420058);
        m_StarPowerNumLabel.text = MelreLix.StringUtility.ConvertStringToMoney(goodsNum);

        Teldetec.COMMON.clHeroInfo pHeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(m_i64HeroID);
        m_PotentialNumLabel.text = MelreLix.StringUtility.ConvertStringToMoney(pHeroInfo.i32Potential);
    }

    /// <summary>
    /// Called after a constellation change. It rebuilds the star-powder count, level label, icon
    /// and make text the way Open does, then updates the star points and line states. With allInit
    /// every point's tier count is set to 0; otherwise only the point at TierIndex gets TierCount,
    /// so TierIndex must lie in 0 to 18.
    /// </summary>
    public void RefreshInfo(bool allInit, short TierIndex, short TierCount)
    {
        long goodsNum = User.Instance.GetItemNumByUnique(420058);
        m_StarPowerNumLabel.text = MelreLix.StringUtility.ConvertStringToMoney(goodsNum);

        string strName = (m_CharInfo.IsLeader()) ? User.Instance.Name : m_CharInfo.strName;
        string strConstellationName = string.Empty;
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref strConstellationName,
            NrTSingleton<TableText>.Instance.GetTextByInterface("2467"),
            "potentaillevel", User.Instance.HerosInvetory.GetHeroConstellationLvbyHeroID(m_i64HeroID),
            "charname", strName);
        m_PotentialLvLabel.text = strConstellationName;

        if (m_CharInfo.IsLeader() && NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(eCommonConstantType.Leader_Potential_reduction) == 2)
        {
            m_SpriteStar.spriteName = "Icon_Starpowder";
            m_TextMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2634");
        }
        else if (m_CharInfo.IsLeader() && NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantByType(eCommonConstantType.Leader_Potential_reduction) == 0)
        {
            m_SpriteStar.spriteName = "Icon_Starpowder";
            m_TextMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2634");
        }
        else
        {
            if (NrTSingleton<TableSkillTree_Info>.Instance.GetMaxCount(m_CharInfo.szSkillTreeGroup, 2) == User.Instance.HerosInvetory.GetHeroConstellationLvbyHeroID(m_i64HeroID))
            {
                m_SpriteStar.spriteName = "Icon_Potential";
                m_TextMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2732");
            }
            else
            {
                m_SpriteStar.spriteName = "Icon_Starpowder";
                m_TextMake.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2634");
            }
        }

        if (allInit)
        {
            int iCount = 19;
            for (int i = 0; i < iCount; ++i)
            {
                m_ConstellationPoint[i].SetTierCount(0);
            }
        }
        else
        {
            // For example RefreshInfo(false, 4, 2) sets point 4 to a tier count of 2 and leaves
            // the other points unchanged.
            m_ConstellationPoint[TierIndex].SetTierCount(TierCount);
        }

        // Lines read tier counts from the inventory rather than from the points, and are refreshed
        // in both branches.
        _SetLineOnOff();
    }

    /// <summary>
    /// Stores the filter, updates the order label, re-sorts in the current direction, and closes
    /// the filter panel.
    /// </summary>
    private void FilterSelect(eHeroSortFilter _eHeroSortFilter, string strText)
    {
        m_eHeroSortFilter = _eHeroSortFilter;
        m_FilterOrderLabel.text = strText;

        SortHeroCard(m_eHeroSortFilter, m_eHeroSortType);

        BtnClick_FilterOptionClose();
    }

    /// <summary>
    /// Sorts the grid's full data list in place with the comparer for the filter, reverses it for
    /// ascending, then has the grid redraw through RefreshData. It returns without sorting if the
    /// parent form, grid or data manager is missing.
    /// </summary>
    private void SortHeroCard(eHeroSortFilter _eHeroSortFilter, eHeroSortType _eHeroSortType)
    {
        if (m_UIHeroManagement_Constellation == null || m_HeroProductsCG == null || m_HeroProductsCG._dataManager == null)
        {
            return;
        }

        // 정렬
        if (_eHeroSortFilter == eHeroSortFilter.eAttack)
        {
            m_HeroProductsCG._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoAttack);
        }
        else if (_eHeroSortFilter == eHeroSortFilter.eLife)
        {
            m_HeroProductsCG._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoLife);
        }
        else if (_eHeroSortFilter == eHeroSortFilter.eMagicDef)
        {
            m_HeroProductsCG._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoMagicDef);
        }
        else if (_eHeroSortFilter == eHeroSortFilter.eDefence)
        {
            m_HeroProductsCG._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoDefence);
        }
        else if (_eHeroSortFilter == eHeroSortFilter.eFightingPower)
        {
            m_HeroProductsCG._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoFightPower);
        }
        else if (_eHeroSortFilter == eHeroSortFilter.eLevel)
        {
            m_HeroProductsCG._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoLevel);
        }
        else if (_eHeroSortFilter == eHeroSortFilter.ePotential)
        {
            m_HeroProductsCG._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoPotential);
        }

        // Ascending is the reverse of the sorted list; for example 300, 200, 100 after the sort
        // becomes 100, 200, 300.
        if (_eHeroSortType == eHeroSortType.eAscending)
        {
            m_HeroProductsCG._dataManager._TotalDataList.Reverse();
        }

        m_HeroProductsCG._initializer.RefreshData();
    }

    /// <summary>
    /// Rebuilds the card list from the first 100 inventory slots. Slots with Kind or hero ID 0 are
    /// skipped, and each remaining hero becomes a SoldierInfo with sort data and Click_Card as its
    /// click handler. The old entries are then removed, the grid is reinitialised, the new cards
    /// are inserted at the front, and the view is centred on item 0 with the scroll position reset.
    /// </summary>
    private void SetHeroList()
    {
        if (m_HeroProductsCG == null)
        {
            return;
        }

        // One clHeroInfo is refilled by ref for every slot, so only the fields copied into each
        // SoldierInfo carry a hero's data out of the loop.
        Teldetec.COMMON.clHeroInfo pHeroInfo = new Teldetec.COMMON.clHeroInfo();

        System.Collections.Generic.List<object> pHeroCardList = new System.Collections.Generic.List<object>();

        // Slots past index 99 are never read.
        const short MAX_HERO_COUNT_IN_STORE = 100;

        for (short i = 0; i < MAX_HERO_COUNT_IN_STORE; ++i)
        {
            User.Instance.HerosInvetory.GetHerobyIdx(i, ref pHeroInfo);
            if (pHeroInfo.Kind == 0 || pHeroInfo.i64HeroID == 0)
            {
                continue;
            }

            // Set HeroCard
            UISoldierCard.SoldierInfo pSoldierInfo = new UISoldierCard.SoldierInfo();

            pSoldierInfo.BattleSlot = 0;
            pSoldierInfo.PanelType = eUIPanelType.eUIPanelType_UIHeroEXPBook;
            pSoldierInfo._HeroSortData.Kind = pHeroInfo.Kind;
            pSoldierInfo._HeroSortData.i64HeroID = pHeroInfo.i64HeroID;
            pSoldierInfo._HeroSortData.FightPower = pHeroInfo.i32FightPower;
            pSoldierInfo._HeroSortData.Level = pHeroInfo.i16Level;
            pSoldierInfo._HeroSortData.byGrade = pHeroInfo.GetGrade();
            pSoldierInfo._HeroSortData.i32HeroRarity = pHeroInfo.byRarity;

            User.Instance.CalcHeroSortData(pSoldierInfo._HeroSortData);

            pSoldierInfo.Click = Click_Card;

            pHeroCardList.Add(pSoldierInfo);
        }

        // 데이터 정리
        m_HeroProductsCG.RemoveRange(0, m_ListHeroCard.Count);

        // 히어로 카드 갱신
        m_HeroProductsCG.Init(m_ListHeroCard, m_HeroCard);
        m_HeroProductsCG.InsertRange(0, pHeroCardList);
        m_HeroProductsCG.CenterOnTarget(0);

        // 스크롤바 재설정
        m_HeroListSV.ResetPosition();
    }

    /// <summary>
    /// Checks that a tapped card is a real hero with a character row that allows the constellation;
    /// a grade below SKILLTREE_HERO_GRADE_LIMITE or a tree group of "none" shows notify 368 for 2.5
    /// seconds.
    /// </summary>
    private void Click_Card(UISoldierCard _UISoldierCard)
    {
        if (m_UIHeroManagement_Constellation == null || _UISoldierCard == null)
        {
            return;
        }

        // Serial numbers at or below 0 mark cards without a hero and are ignored.
        if (_UISoldierCard.HeroSerialNumber <= 0)
        {
            return;
        }

        // 현재 영웅 정보
        NrTableCharInfo pCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_UISoldierCard.CharKind);
        if (pCharInfo == null)
        {
            return;
        }

        // For example, with the constant at 5, a grade 4 hero gets the notify while a grade 5 hero
        // with a real tree group passes.
        int iConstellationCondition = (int)NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.SKILLTREE_HERO_GRADE_LIMITE);
        if (_UISoldierCard.HeroGrade < iConstellationCondition || pCharInfo.szSkillTreeGroup.Equals("none"))
        {
            // 없다는 메시지
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("368"), 2.5f);
            return;
        }
    }

    /// <summary>
    /// Hides the filter panel by pushing it to z -10000 while keeping x and y, and shows it by
    /// putting it back at z 0; the close button is active only while the panel is shown.
    /// </summary>
    private void FilterOptionOpen(bool bIsFilterOpen)
    {
        if (bIsFilterOpen == false)
        {
            m_FilterOptionTrans.localPosition = new Vector3(m_FilterOptionTrans.localPosition.x, m_FilterOptionTrans.localPosition.y, -10000.0f);
        }
        else
        {
            m_FilterOptionTrans.localPosition = new Vector3(m_FilterOptionTrans.localPosition.x, m_FilterOptionTrans.localPosition.y, 0.0f);
        }

        m_FilterOptionCloseBtn.gameObject.SetActive(bIsFilterOpen);
    }

    /// <summary>
    /// Selects the hero and builds the view. It copies the hero record (the leader record when the
    /// ID is 0) and resolves the character row and its skill-tree rows; a failed lookup returns
    /// before any visuals change. It then loads the background, point stars and positions, lines
    /// and line states in that order, and _SetLineOnOff must follow _LoadTierLine because that call
    /// creates the line array it indexes.
    /// </summary>
    public void SetHeroInfo(long i64HeroID)
    {
        m_i64HeroID = i64HeroID;

        if (m_i64HeroID == 0)
        {
            m_HeroInfo.Set(User.Instance.HerosInvetory.GetLeaderHeroInfo());
        }
        else
        {
            m_HeroInfo.Set(User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID));
        }

        m_CharInfo = NrTSingleton<TableCharInfo>.Instance.Get(m_HeroInfo.Kind);
        if (m_CharInfo == null)
        {
            return;
        }

        m_SkillTreeInfo = null;
        m_SkillTreeInfo = NrTSingleton<TableSkillTree_Info>.Instance.Get(m_CharInfo.szSkillTreeGroup);
        if (m_SkillTreeInfo == null)
        {
            return;
        }

        _LoadTextureBG();
        _LoadTierButton();
        _LoadTierLine();
        _SetLineOnOff();
    }

    /// <summary>
    /// Builds the bundle path from row 0's TierBackground and the platform postfix: name X gives
    /// bundle/ui_image/bg/constellation_image_X, then the postfix, then .assetbundle. The texture
    /// is cleared first so the previous image does not stay; a non-null return is applied at once,
    /// and LoadAsyncTextureCallback also applies the texture when it arrives.
    /// </summary>
    private void _LoadTextureBG()
    {
        m_texBG.mainTexture = null;

        string strTexName = m_SkillTreeInfo[0].TierBackground;
        string strFullPath = MelreLix.StringBuilder.StringFormat("{0}constellation_image_{1}{2}.assetbundle", "bundle/ui_image/bg/", strTexName, TsPlatform.GetPlatformPostfix());

        Texture2D pTexture = MelreLix.ScreenUtility.GetTextureAtFile(strFullPath, null, LoadAsyncTextureCallback);
        if (pTexture != null)
        {
            m_texBG.mainTexture = pTexture;
        }
    }

    /// <summary>
    /// Applies the downloaded asset only when it is a Texture2D, and logs and ignores a null item;
    /// it writes to m_texBG whatever hero is current when it runs.
    /// </summary>
    public void LoadAsyncTextureCallback(TsBundle.IDownloadedItem wItem, System.Object obj)
    {
        if (wItem == null)
        {
            Debug.LogError("Error!! LoadAsyncTextureCallback_Multiple wItem is null");
            return;
        }

        if (wItem.mainAsset as Texture2D != null)
        {
            m_texBG.mainTexture = wItem.mainAsset as Texture2D;
        }
    }

    /// <summary>
    /// Creates the points on first use, then for each of the 19 tiers sets the star from the hero's
    /// star count and that tier's tree row, and places it from the button position table for row
    /// 0's TierID. At least 19 tree rows and 19 positions are needed.
    /// </summary>
    private void _LoadTierButton()
    {
        if (m_ConstellationPoint == null)
        {
            _CreateTierButton();
        }

        // 탭 정보
        int iTierID = m_SkillTreeInfo[0].TierID;
        NrTableSkillTree_ButtonPos pSkillTree_ButtonPos = NrTSingleton<TableSkillTree_ButtonPos>.Instance.Get(iTierID);

        byte bTierCount = 0;
        byte bIsDisableLastStar = 0;

        int iCount = 19;
        for (int i = 0; i < iCount; ++i)
        {
            bTierCount = User.Instance.HerosInvetory.GetHeroStarCountbyHeroID(m_i64HeroID, (short)i, ref bIsDisableLastStar);
            m_ConstellationPoint[i].SetStar(m_i64HeroID, bTierCount, m_SkillTreeInfo[i]);
            m_ConstellationPoint[i].transform.localPosition = pSkillTree_ButtonPos.ButtonPos[i];
        }
    }

    /// <summary>
    /// Instantiates the Star_Point prefab 19 times under the center anchor; this runs only while
    /// the array is null, and the array is kept afterwards.
    /// </summary>
    private void _CreateTierButton()
    {
        m_ConstellationPoint = new UIConstellation_StarPoint[19];
        for (int i = 0; i < m_ConstellationPoint.Length; ++i)
        {
            GameObject pGameObject = GameObject.Instantiate(ResourceCache.LoadFromResources("Mobile/UI/Controls/Star_Point")) as GameObject;
            m_ConstellationPoint[i] = pGameObject.GetComponent<UIConstellation_StarPoint>();
            m_ConstellationPoint[i].transform.parent = m_trAnchor_Center;
        }
    }

    /// <summary>
    /// Lays out one line per link. For each tier, LinkedTier_Line holds up to 10 linked tier
    /// indices, ending at the first value at or below 0. Lines fill the array in order and stop
    /// once all 27 are used, and lines not reached keep whatever state they had.
    /// </summary>
    private void _LoadTierLine()
    {
        if (m_ConstellationLine == null)
        {
            _CreateTierLine();
        }

        int iTierID = m_SkillTreeInfo[0].TierID;
        NrTableSkillTree_ButtonPos pSkillTree_ButtonPos = NrTSingleton<TableSkillTree_ButtonPos>.Instance.Get(iTierID);

        int iLineCount = 0;
        NrTableSkillTree_Info pTableSkillTree_Info;
        int iTierCount = 19;
        for (int i = 0; i < iTierCount; ++i)
        {
            pTableSkillTree_Info = m_SkillTreeInfo[i];

            for (int j = 0; j < 10; ++j)
            {
                if (pTableSkillTree_Info.LinkedTier_Line[j] <= 0)
                {
                    break;
                }

                // Positions are indexed by tier index, so each linked index must be a valid button
                // slot.
                Vector2 vFirstButtonPos = pSkillTree_ButtonPos.ButtonPos[pTableSkillTree_Info.LinkedTier_Line[j]];
                Vector2 vSecondButtonPos = pSkillTree_ButtonPos.ButtonPos[pTableSkillTree_Info.TierIndex];

                // The line sits at the midpoint, is stretched on x by half the distance, and is
                // turned toward the linked tier. For example, this tier at (0,0) and the linked
                // tier at (100,0) give midpoint (50,0), x scale 50 and angle 0, while a linked
                // tier at (0,100) gives 90 degrees.
                float fMagnitude = (vFirstButtonPos - vSecondButtonPos).magnitude;

                Vector3 scale = Vector3.one;
                scale.x = fMagnitude * 0.5f;

                Vector2 vMidPos = (vFirstButtonPos + vSecondButtonPos) * 0.5f;

                double dRot = System.Math.Atan2(vFirstButtonPos.y - vSecondButtonPos.y, vFirstButtonPos.x - vSecondButtonPos.x) * 180.0 / System.Math.PI;

                m_ConstellationLine[iLineCount].transform.localScale = scale;
                m_ConstellationLine[iLineCount].transform.localPosition = vMidPos;
                // Rotation is set on the world rotation about z, unlike the local scale and
                // position above.
                m_ConstellationLine[iLineCount].transform.rotation = Quaternion.AngleAxis((float)dRot, new Vector3(0.0f, 0.0f, 1.0f));
                m_ConstellationLine[iLineCount].SetInfo(pTableSkillTree_Info.TierIndex, pTableSkillTree_Info.LinkedTier_Line[j]);
                m_ConstellationLine[iLineCount].gameObject.SetActive(true);

                // Bounds the fill at the array length; any further links are dropped.
                if (++iLineCount >= m_ConstellationLine.Length)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Gives every line the hero's tier counts through Set, using a pooled constellation record
    /// that goes back to the pool after the loop; the lines must already exist.
    /// </summary>
    private void _SetLineOnOff()
    {
        clHeroConstellation HC = ObjectPools.Acquire<clHeroConstellation>();
        User.Instance.HerosInvetory.GetHeroConstellationbyHeroID(m_i64HeroID, ref HC);

        int iCount = 27;
        for (int i = 0; i < iCount; ++i)
        {
            m_ConstellationLine[i].Set(HC.byTierCount);
        }

        ObjectPools.Release(HC);
    }

    /// <summary>
    /// Instantiates 27 Star_Line prefabs under the center anchor, all hidden until _LoadTierLine
    /// places them.
    /// </summary>
    private void _CreateTierLine()
    {
        int iCount = 27;
        m_ConstellationLine = new UIConstellation_StarLine[iCount];
        for (int i = 0; i < iCount; ++i)
        {
            GameObject pGameObject = GameObject.Instantiate(ResourceCache.LoadFromResources("Mobile/UI/Controls/Star_Line")) as GameObject;
            m_ConstellationLine[i] = pGameObject.GetComponent<UIConstellation_StarLine>();
            m_ConstellationLine[i].transform.parent = m_trAnchor_Center;
            m_ConstellationLine[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the button of the first star point whose type is START, scanning tiers 0 to 18, or
    /// null if none matches; null points are skipped.
    /// </summary>
    public UnityEngine.GameObject GetStartConstellation()
    {
        for (int i = 0; i < 19; ++i)
        {
            UIConstellation_StarPoint pStartPointSlot = m_ConstellationPoint[i];
            if (pStartPointSlot == null)
            {
                continue;
            }

            if (pStartPointSlot.GetSkillTreeButtonType() == eSKILL_TREE_BUTTON_TYPE.START)
            {
                return pStartPointSlot.StarButton;
            }
        }

        return null;
    }
}
