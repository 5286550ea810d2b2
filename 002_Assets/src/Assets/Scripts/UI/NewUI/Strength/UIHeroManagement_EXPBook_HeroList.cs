/*
 * Builds and sorts the grid of hero cards the player picks from when using EXP books, and hands
 * card clicks back to the parent form. Init loads the card prefab and binds buttons, toggles and
 * the grid; Open reads the saved sort direction and sort key, sets the toggles to match, rebuilds
 * the card list from the hero inventory and applies the saved key through FilterSelect. Every sort
 * path ends in SortHeroCard, which reorders the grid's data, refreshes it, passes the selected
 * hero back to the parent, saves both settings and updates the order label. The filter popup is
 * shown and hidden by moving it along z.
 */
using MelreLix;
using foundation;
using Teldetec.COMMON;
using Teldetec.Memory;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIHeroManagement_ExpBook_HeroList : CMovePanel
{
    /// <summary>
    /// Current sort key; Open replaces it with the saved one before any sort runs.
    /// </summary>
    private eFILTER_SORT_OPTION _eFilterOption = eFILTER_SORT_OPTION.FIGHT_POWER;

    /// <summary>
    /// Left at the enum's zero value until Open loads the saved direction.
    /// </summary>
    private eSORT_WAY _eSortWay;

    private UIHeroManagement_ExpBook m_UIHeroManagement_ExpBook;

    private GameObject m_HeroCard;

    private UIButton m_SortUpOrDownBtn;

    private UIButton m_FilterOptionOpenBtn;

    private UIButton m_FilterOptionCloseBtn;

    private UIButton m_FilterAttackBtn;

    private UIButton m_FilterLifeBtn;

    private UIButton m_FilterMagicDefenceBtn;

    private UIButton m_FilterDefenceBtn;

    private UIButton m_FilterFightingPowerBtn;

    private UIButton m_FilterLevelBtn;

    private UIButton m_FilterGradeBtn;

    private UIButton m_FilterRarityBtn;

    private UILabel m_FilterOrderLabel;

    private Transform m_FilterOptionTrans;

    private List<object> m_ListHeroCard = new List<object>();

    /// <summary>
    /// Indexed by the integer value of eFILTER_SORT_OPTION: Open lights toggle i when i equals the
    /// saved option, so the slots filled in BindUIControls must follow the enum's numeric order.
    /// </summary>
    private UIToggle[] m_FilterOptionToggle = new UIToggle[8];

    private UIToggle m_SortTypeToggle;

    private UIScrollViewEx m_HeroListSV;

    private ScrollGrid.CustomGrid m_HeroProductsCG;

    private void BindUIControls(UIForm UIParent)
    {
        UIParent.BindControl<UIButton>(ref this.m_SortUpOrDownBtn, "Btn_UpOrDown");
        UIParent.BindControl<UIButton>(ref this.m_FilterOptionOpenBtn, "Btn_Order");
        UIParent.BindControl<UIButton>(ref this.m_FilterOptionCloseBtn, "Filter_Option_Collider");
        UIParent.BindControl<Transform>(ref this.m_FilterOptionTrans, "Filter_Option");
        UIParent.BindControl<UIButton>(this.m_FilterOptionTrans, ref this.m_FilterAttackBtn, "Btn_Attack", 0);
        UIParent.BindControl<UIButton>(this.m_FilterOptionTrans, ref this.m_FilterLifeBtn, "Btn_Life", 0);
        UIParent.BindControl<UIButton>(this.m_FilterOptionTrans, ref this.m_FilterMagicDefenceBtn, "Btn_MagicDefence", 0);
        UIParent.BindControl<UIButton>(this.m_FilterOptionTrans, ref this.m_FilterDefenceBtn, "Btn_Defence", 0);
        UIParent.BindControl<UIButton>(this.m_FilterOptionTrans, ref this.m_FilterFightingPowerBtn, "Btn_FightingPower", 0);
        UIParent.BindControl<UIButton>(this.m_FilterOptionTrans, ref this.m_FilterLevelBtn, "Btn_Level", 0);
        UIParent.BindControl<UIButton>(this.m_FilterOptionTrans, ref this.m_FilterGradeBtn, "Btn_Grade", 0);
        UIParent.BindControl<UIButton>(this.m_FilterOptionTrans, ref this.m_FilterRarityBtn, "Btn_Rarity", 0);
        UIParent.BindControl<UILabel>(ref this.m_FilterOrderLabel, "Label_Order");
        // The direction toggle and the option toggles are bound by the same names as the buttons
        // above, so each of those objects supplies both a button and a toggle.
        UIParent.BindControl<UIToggle>(ref this.m_SortTypeToggle, "Btn_UpOrDown");
        UIParent.BindControl<UIToggle>(ref this.m_FilterOptionToggle[5], "Btn_Level");
        UIParent.BindControl<UIToggle>(ref this.m_FilterOptionToggle[0], "Btn_Life");
        UIParent.BindControl<UIToggle>(ref this.m_FilterOptionToggle[3], "Btn_Attack");
        UIParent.BindControl<UIToggle>(ref this.m_FilterOptionToggle[2], "Btn_Defence");
        UIParent.BindControl<UIToggle>(ref this.m_FilterOptionToggle[1], "Btn_MagicDefence");
        UIParent.BindControl<UIToggle>(ref this.m_FilterOptionToggle[4], "Btn_FightingPower");
        UIParent.BindControl<UIToggle>(ref this.m_FilterOptionToggle[6], "Btn_Grade");
        UIParent.BindControl<UIToggle>(ref this.m_FilterOptionToggle[7], "Btn_Rarity");
        UIParent.BindControl<Transform>(ref this._trMovePanel, "Select_Hero");
        UIParent.BindControl<UIScrollViewEx>(this._trMovePanel, ref this.m_HeroListSV, "Scroll View_Item", 0);
        UIParent.BindControl<ScrollGrid.CustomGrid>(this._trMovePanel, ref this.m_HeroProductsCG, "Grid_ItemList", 0);
    }

    private void BindUIEvents(UIForm UIParent)
    {
        UIParent.BindEvent(this.m_SortUpOrDownBtn, new EventDelegate.Callback(this.BtnClick_UpOrDown));
        UIParent.BindEvent(this.m_FilterOptionOpenBtn, new EventDelegate.Callback(this.BtnClick_FilterOptionOpen));
        UIParent.BindEvent(this.m_FilterOptionCloseBtn, new EventDelegate.Callback(this.BtnClick_FilterOptionClose));
        UIParent.BindEvent(this.m_FilterAttackBtn, new EventDelegate.Callback(this.BtnClick_FilterAttack));
        UIParent.BindEvent(this.m_FilterLifeBtn, new EventDelegate.Callback(this.BtnClick_FilterLife));
        UIParent.BindEvent(this.m_FilterMagicDefenceBtn, new EventDelegate.Callback(this.BtnClick_FilterMagicDef));
        UIParent.BindEvent(this.m_FilterDefenceBtn, new EventDelegate.Callback(this.BtnClick_FilterDefence));
        UIParent.BindEvent(this.m_FilterFightingPowerBtn, new EventDelegate.Callback(this.BtnClick_FilterFightingPower));
        UIParent.BindEvent(this.m_FilterLevelBtn, new EventDelegate.Callback(this.BtnClick_FilterLevel));
        UIParent.BindEvent(this.m_FilterGradeBtn, new EventDelegate.Callback(this.BtnClick_FilterGrade));
        UIParent.BindEvent(this.m_FilterRarityBtn, new EventDelegate.Callback(this.BtnClick_FilterRarity));
    }

    /// <summary>
    /// Flips between the two directions; any other value is left as it is, yet the list is still
    /// re-sorted with the current key.
    /// </summary>
    private void BtnClick_UpOrDown()
    {
        if (this._eSortWay == eSORT_WAY.ASCENDING)
        {
            this._eSortWay = eSORT_WAY.DESCENDING;
        }
        else
        {
            if (this._eSortWay == eSORT_WAY.DESCENDING)
            {
                this._eSortWay = eSORT_WAY.ASCENDING;
            }
        }
        this.SortHeroCard(this._eFilterOption, this._eSortWay);
    }

    private void BtnClick_FilterOptionOpen()
    {
        this.FilterOptionOpen(true);
    }

    private void BtnClick_FilterOptionClose()
    {
        this.FilterOptionOpen(false);
    }

    private void BtnClick_FilterAttack()
    {
        this.FilterSelect(eFILTER_SORT_OPTION.ATTACK_POINT);
    }

    private void BtnClick_FilterLife()
    {
        this.FilterSelect(eFILTER_SORT_OPTION.HEALTH_POINT);
    }

    private void BtnClick_FilterMagicDef()
    {
        this.FilterSelect(eFILTER_SORT_OPTION.DIFFENSE_MAGIC);
    }

    private void BtnClick_FilterDefence()
    {
        this.FilterSelect(eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL);
    }

    private void BtnClick_FilterFightingPower()
    {
        this.FilterSelect(eFILTER_SORT_OPTION.FIGHT_POWER);
    }

    private void BtnClick_FilterLevel()
    {
        this.FilterSelect(eFILTER_SORT_OPTION.LEVEL);
    }

    private void BtnClick_FilterGrade()
    {
        this.FilterSelect(eFILTER_SORT_OPTION.GRADE);
    }

    private void BtnClick_FilterRarity()
    {
        this.FilterSelect(eFILTER_SORT_OPTION.RARITY);
    }

    public void Init(UIForm UIParent)
    {
        this.m_HeroCard = (ResourceCache.LoadFromResources("Mobile/UI/Controls/SolCard") as GameObject);
        this.m_UIHeroManagement_ExpBook = (UIParent as UIHeroManagement_ExpBook);
        this.BindUIControls(UIParent);
        this.BindUIEvents(UIParent);
        this._vBasePos = this._trMovePanel.localPosition;
        this._vTargerPos = this._trMovePanel.localPosition;
    }

    /// <summary>
    /// The filter option is set to MAX before the saved key is read, and the saved key is applied
    /// only at the end through FilterSelect, once the cards exist, so the sort works on the freshly
    /// built list.
    /// </summary>
    public void Open(bool bSortInit)
    {
        this._eSortWay = User.Instance.GetHeroSortWayOption("HeroSortExpBook");
        this._eFilterOption = eFILTER_SORT_OPTION.MAX;
        eFILTER_SORT_OPTION hSortFilter = User.Instance.GetHeroFilterSortOption("HeroSortExpBook");
        // Toggle on means descending.
        if (this._eSortWay == eSORT_WAY.DESCENDING)
        {
            this.m_SortTypeToggle.value = true;
        }
        else
        {
            this.m_SortTypeToggle.value = false;
        }
        // Only the toggle whose index equals the saved option's value is lit; a saved value
        // outside 0 to 7 turns every toggle off.
        for (int i = 0; i < 8; i++)
        {
            if (i == (int)hSortFilter)
            {
                this.m_FilterOptionToggle[i].value = true;
            }
            else
            {
                this.m_FilterOptionToggle[i].value = false;
            }
        }
        // The popup is hidden by its z position rather than by deactivation, so it is activated
        // here in case it was off; FilterSelect below then closes it by moving it back.
        if (!this.m_FilterOptionTrans.gameObject.activeSelf)
        {
            this.m_FilterOptionTrans.gameObject.SetActive(true);
        }
        this.SetHeroList();
        this.ShowDirect();
        this.FilterSelect(hSortFilter);
    }

    public override void Close()
    {
    }

    /// <summary>
    /// Stores the key, re-sorts with the current direction and closes the popup, so every option
    /// button both sorts and dismisses it.
    /// </summary>
    private void FilterSelect(eFILTER_SORT_OPTION _eHeroSortFilter)
    {
        this._eFilterOption = _eHeroSortFilter;
        this.SortHeroCard(this._eFilterOption, this._eSortWay);
        this.BtnClick_FilterOptionClose();
    }

    /// <summary>
    /// Closing moves the popup to z = -10000 and opening returns it to z = 0, keeping x and y; the
    /// close collider is active only while the popup is open, and clicking it calls
    /// BtnClick_FilterOptionClose.
    /// </summary>
    private void FilterOptionOpen(bool bIsFilterOpen)
    {
        if (!bIsFilterOpen)
        {
            this.m_FilterOptionTrans.localPosition = new Vector3(this.m_FilterOptionTrans.localPosition.x, this.m_FilterOptionTrans.localPosition.y, -10000f);
        }
        else
        {
            this.m_FilterOptionTrans.localPosition = new Vector3(this.m_FilterOptionTrans.localPosition.x, this.m_FilterOptionTrans.localPosition.y, 0f);
        }
        this.m_FilterOptionCloseBtn.gameObject.SetActive(bIsFilterOpen);
    }

    /// <summary>
    /// Sorts the grid's whole data list in place, not only the visible cards, then refreshes the
    /// view. An early return leaves the settings unsaved and the label unchanged.
    /// </summary>
    private void SortHeroCard(eFILTER_SORT_OPTION _eHeroSortFilter, eSORT_WAY _eHeroSortType)
    {
        if (this.m_UIHeroManagement_ExpBook == null || this.m_HeroProductsCG == null || this.m_HeroProductsCG._dataManager == null)
        {
            return;
        }
        // A key matching none of the eight branches, such as MAX, leaves the order as it was.
        if (_eHeroSortFilter == eFILTER_SORT_OPTION.ATTACK_POINT)
        {
            this.m_HeroProductsCG._dataManager._TotalDataList.Sort(new Comparison<object>(SortUtility.SortByHeroInfoAttack));
        }
        else
        {
            if (_eHeroSortFilter == eFILTER_SORT_OPTION.HEALTH_POINT)
            {
                this.m_HeroProductsCG._dataManager._TotalDataList.Sort(new Comparison<object>(SortUtility.SortByHeroInfoLife));
            }
            else
            {
                if (_eHeroSortFilter == eFILTER_SORT_OPTION.DIFFENSE_MAGIC)
                {
                    this.m_HeroProductsCG._dataManager._TotalDataList.Sort(new Comparison<object>(SortUtility.SortByHeroInfoMagicDef));
                }
                else
                {
                    if (_eHeroSortFilter == eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL)
                    {
                        this.m_HeroProductsCG._dataManager._TotalDataList.Sort(new Comparison<object>(SortUtility.SortByHeroInfoDefence));
                    }
                    else
                    {
                        if (_eHeroSortFilter == eFILTER_SORT_OPTION.FIGHT_POWER)
                        {
                            this.m_HeroProductsCG._dataManager._TotalDataList.Sort(new Comparison<object>(SortUtility.SortByHeroInfoFightPower));
                        }
                        else
                        {
                            if (_eHeroSortFilter == eFILTER_SORT_OPTION.LEVEL)
                            {
                                this.m_HeroProductsCG._dataManager._TotalDataList.Sort(new Comparison<object>(SortUtility.SortByHeroInfoLevel));
                            }
                            else
                            {
                                if (_eHeroSortFilter == eFILTER_SORT_OPTION.GRADE)
                                {
                                    this.m_HeroProductsCG._dataManager._TotalDataList.Sort(new Comparison<object>(SortUtility.SortByHeroInfoGrade));
                                }
                                else
                                {
                                    if (_eHeroSortFilter == eFILTER_SORT_OPTION.RARITY)
                                    {
                                        this.m_HeroProductsCG._dataManager._TotalDataList.Sort(new Comparison<object>(SortUtility.SortByHeroInfoRarity));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Ascending is made by reversing whatever order the comparison gave, so the comparisons
        // define the descending order; for example A, B, C becomes C, B, A. With an unmatched key
        // the existing order is simply reversed.
        if (_eHeroSortType == eSORT_WAY.ASCENDING)
        {
            this.m_HeroProductsCG._dataManager._TotalDataList.Reverse();
        }
        // After the refresh, the parent's current SelectedHeroID is passed back to
        // SelectEXPBookHero with the flags false and true.
        this.m_HeroProductsCG._initializer.RefreshData();
        this.m_UIHeroManagement_ExpBook.SelectEXPBookHero(this.m_UIHeroManagement_ExpBook.SelectedHeroID, false, true);
        // Direction and key are stored through two overloads under the same "HeroSortExpBook" key
        // that Open reads, so the next Open restores them.
        User.Instance.SetHeroSortValue("HeroSortExpBook", this._eSortWay);
        User.Instance.SetHeroSortValue("HeroSortExpBook", this._eFilterOption);
        // The order label shows the text for the current key, and the grid is centred back on its
        // first card.
        this.m_FilterOrderLabel.text = User.Instance.GetStringByFilterSortOption(this._eFilterOption);
        this.m_HeroProductsCG.CenterOnTarget(0, true);
    }

    /// <summary>
    /// Scans hero inventory slots 0 to 99, reusing one clHeroInfo that is filled by reference on
    /// each call; only slots with a non-zero Kind and hero ID become cards. Each card copies the
    /// sort fields, routes its click to Click_Card and has its sort data completed by
    /// CalcHeroSortData.
    /// </summary>
    private void SetHeroList()
    {
        if (this.m_HeroProductsCG == null)
        {
            return;
        }
        clHeroInfo item = new clHeroInfo();
        List<object> list = new List<object>();
        for (short i = 0; i < 100; i += 1)
        {
            User.Instance.HerosInvetory.GetHerobyIdx(i, ref item);
            if (item.Kind != 0 && item.i64HeroID != 0L)
            {
                UISoldierCard.SoldierInfo soldierInfo = new UISoldierCard.SoldierInfo();
                soldierInfo._HeroSortData.Kind = item.Kind;
                soldierInfo._HeroSortData.i64HeroID = item.i64HeroID;
                soldierInfo.BattleSlot = 0;
                soldierInfo.PanelType = eUIPanelType.eUIPanelType_UIHeroEXPBook;
                soldierInfo._HeroSortData.FightPower = item.i32FightPower;
                soldierInfo._HeroSortData.Level = item.i16Level;
                soldierInfo._HeroSortData.byGrade = item.iGrade;
                soldierInfo._HeroSortData.i32HeroRarity = item.byRarity;
                soldierInfo.Click = new UISoldierCard.DelegateClick(this.Click_Card);
                User.Instance.CalcHeroSortData(soldierInfo._HeroSortData);
                list.Add(soldierInfo);
            }
        }
        // Old cards are removed using the count of the list the grid was initialised with, then
        // the grid is re-bound to the card prefab and given the new list. No sorting happens here;
        // Open sorts afterwards through FilterSelect.
        this.m_HeroProductsCG.RemoveRange(0, this.m_ListHeroCard.Count);
        this.m_HeroProductsCG.Init(this.m_ListHeroCard, this.m_HeroCard);
        this.m_HeroProductsCG.InsertRange(0, list);
        this.m_HeroProductsCG.CenterOnTarget(0, true);
        this.m_HeroListSV.ResetPosition();
    }

    /// <summary>
    /// Ignores a missing card or a serial number of zero or less. A hero that has camp hero data
    /// cannot be chosen: a notice from the text table shows for 2.5 seconds and nothing is
    /// selected. Otherwise the hero's serial is sent to the parent with the flags true and false.
    /// </summary>
    private void Click_Card(UISoldierCard _UISoldierCard)
    {
        if (this.m_UIHeroManagement_ExpBook == null || _UISoldierCard == null)
        {
            return;
        }
        if (_UISoldierCard.HeroSerialNumber <= 0L)
        {
            return;
        }
        CAMP_HERO_DATA camp_HERO_DATA = User.Instance.GetCampHeroDataByHeroID(_UISoldierCard.HeroSerialNumber);
        if (camp_HERO_DATA != null)
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("306"), 2.5f, 0f);
            return;
        }
        this.m_UIHeroManagement_ExpBook.SelectEXPBookHero(_UISoldierCard.HeroSerialNumber, true, false);
    }

    /// <summary>
    /// Walks the card data list and asks each entry with an attached UISoldierCard to update its
    /// EXP-book toggle against the given serial; entries without a card are skipped.
    /// </summary>
    public void ResetToggle(long _SelectedHeroSerialNumber)
    {
        if (this.m_UIHeroManagement_ExpBook == null || this.m_ListHeroCard == null)
        {
            return;
        }
        UISoldierCard.SoldierInfo soldierInfo = null;
        for (int i = 0; i < this.m_ListHeroCard.Count; i++)
        {
            soldierInfo = (this.m_ListHeroCard[i] as UISoldierCard.SoldierInfo);
            if (soldierInfo != null)
            {
                if (soldierInfo._UISoldierCard != null)
                {
                    soldierInfo._UISoldierCard.SetEXPBookToggle(_SelectedHeroSerialNumber);
                }
            }
        }
    }
}
