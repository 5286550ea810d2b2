/*
 * Lists the user's heroes as constellation cards in a scrolling grid and lets the user reorder
 * them by one of nine stat options, ascending or descending. Init must run once with the form: it
 * loads the card prefab, binds the controls and wires the button events. After that, SetHeroList
 * fills the grid from the hero inventory, and Initialize restores the sort saved in User and
 * applies it. Every sort request goes through _onSort, which saves the choice, sorts the grid's
 * data list in place, updates the labels and syncs the filter toggles. The tutorial helpers scan
 * _listHero for the first hero that meets grade and skill-tree conditions, then scroll the grid to
 * it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Teldetec.COMMON;
using ScrollGrid;
using Teldetec.Framework.Stage;

public class UIConstellationList_CMovePanel : CMovePanel
{
    private UIScrollViewEx                          _svHeroList			    = null;
    private ScrollGrid.CustomGrid                   _grHeroList			    = null;

    // 필터
    private UIButton[]                              _btnSortFilter          = new UIButton[9];
    private UIButton                                _btnSortWay				= null;
    private UIButton                                _btnOpenFilter          = null;
    private UIButton                                _btnCloseFilter         = null;
    private UIButton                                _btnHelpInfo            = null;
    /// <summary>
    /// Uses the same index layout as _btnSortFilter. ChangeFilterValue writes every slot from 0
    /// through (int)RARITY, so each of those slots must be bound.
    /// </summary>
    private UIToggle[]                              _toggleFilterOption     = new UIToggle[9];
    private Transform	                            _trFilterOption         = null;

    private UILabel		                            _lbSortWay_Up			= null;
    private UILabel		                            _lbFilterOption			= null;
    
    /// <summary>
    /// Makes Init idempotent, so controls are bound and events are wired only once even when Init
    /// is called repeatedly.
    /// </summary>
    private bool                                    _isInit	                = false;
    /// <summary>
    /// Handed to the grid's Init in SetHeroList. Its Count decides how many items SetHeroList
    /// removes from the grid, and the tutorial lookups cast its entries to ConstellationCardInfo.
    /// </summary>
    private System.Collections.Generic.List<object> _listHero               = new List<object>();
    private GameObject                              _objHeroItem            = null;

    /// <summary>
    /// Holds the current sort direction and option. _onSort compares each request with these two
    /// fields to skip re-sorting into the same order.
    /// </summary>
    private eSORT_WAY                               _eSortWay;
    private eFILTER_SORT_OPTION                     _eFilterOption;
   
    #region UI
    public void Init(UIForm form)
    {
        if (false != this._isInit)
            return;

        this._init(form);
        this._bindUIControls(form);
        this._bindUIEvents(form);

        this._isInit = true;
    }

    void _init(UIForm form)
    {
        // Loaded once and later given to the grid's Init as the template for each card.
        _objHeroItem = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/Constellation_Hero") as GameObject;
    }

    void _bindUIControls(UIForm form)
    {
        // Binds the inherited panel root first, because the lookups that follow search beneath
        // _trMovePanel.
        form.BindControl<Transform>(ref _trMovePanel, "HeroManagement_HeroList_Constellation");

        form.BindControl<UIScrollViewEx>(this._trMovePanel, ref this._svHeroList, "Scroll View_SolList");
        form.BindControl<ScrollGrid.CustomGrid>(this._trMovePanel, ref this._grHeroList, "Grid_Sol");
        form.BindControl<UIButton>(this._trMovePanel, ref this._btnSortWay, "Btn_UpOrDown");
        form.BindControl<Transform>(this._trMovePanel, ref this._trFilterOption, "Filter_Option");
        form.BindControl<UIButton>(this._trMovePanel, ref this._btnOpenFilter, "Btn_Order");
        form.BindControl<UIButton>(this._trMovePanel, ref this._btnHelpInfo, "Btn_HelpInfo");
        // Searches under the filter popup rather than the panel root.
        form.BindControl<UIButton>(this._trFilterOption, ref this._btnCloseFilter, "Sprite_Slot");
        

        form.BindControl<UIButton>(this._trMovePanel, ref this._btnSortFilter[0], "Btn_Life");
        form.BindControl<UIButton>(this._trMovePanel, ref this._btnSortFilter[1], "Btn_MagicDefence");
        form.BindControl<UIButton>(this._trMovePanel, ref this._btnSortFilter[2], "Btn_Defence");
        form.BindControl<UIButton>(this._trMovePanel, ref this._btnSortFilter[3], "Btn_Attack");
        form.BindControl<UIButton>(this._trMovePanel, ref this._btnSortFilter[4], "Btn_FightingPower");
        form.BindControl<UIButton>(this._trMovePanel, ref this._btnSortFilter[5], "Btn_Level");
        form.BindControl<UIButton>(this._trMovePanel, ref this._btnSortFilter[8], "Btn_Constellation");
        form.BindControl<UIButton>(this._trMovePanel, ref this._btnSortFilter[6], "Btn_Grade");
        form.BindControl<UIButton>(this._trMovePanel, ref this._btnSortFilter[7], "Btn_Rarity");

        // Unlike the buttons, the toggles are found by name with no parent transform, using the
        // same names as the sort buttons.
        form.BindControl<UIToggle>(ref this._toggleFilterOption[0], "Btn_Life");
        form.BindControl<UIToggle>(ref this._toggleFilterOption[1], "Btn_MagicDefence");
        form.BindControl<UIToggle>(ref this._toggleFilterOption[2], "Btn_Defence");
        form.BindControl<UIToggle>(ref this._toggleFilterOption[3], "Btn_Attack");
        form.BindControl<UIToggle>(ref this._toggleFilterOption[4], "Btn_FightingPower");
        form.BindControl<UIToggle>(ref this._toggleFilterOption[5], "Btn_Level");
        form.BindControl<UIToggle>(ref this._toggleFilterOption[8], "Btn_Constellation");
        form.BindControl<UIToggle>(ref this._toggleFilterOption[6], "Btn_Grade");
        form.BindControl<UIToggle>(ref this._toggleFilterOption[7], "Btn_Rarity");

        form.BindControl<UILabel>(this._trMovePanel, ref this._lbSortWay_Up, "Label_Up");
        form.BindControl<UILabel>(this._trMovePanel, ref this._lbFilterOption, "Label_Order");
    }

    void _bindUIEvents(UIForm form)
    {
        form.BindEvent(this._btnSortWay, this._onSortWay);
        form.BindEvent(this._btnOpenFilter, this._onOpenFilter);
        form.BindEvent(this._btnCloseFilter, this._onCloseFilter);
        form.BindEvent(this._btnHelpInfo, this._onHelpInfo);

        form.BindEvent(this._btnSortFilter[(int)eFILTER_SORT_OPTION.HEALTH_POINT], this._onSortFilter_HealthPoint);
        form.BindEvent(this._btnSortFilter[(int)eFILTER_SORT_OPTION.DIFFENSE_MAGIC], this._onSortFilter_DiffenseMagic);
        form.BindEvent(this._btnSortFilter[(int)eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL], this._onSortFilter_DiffensePhysical);
        form.BindEvent(this._btnSortFilter[(int)eFILTER_SORT_OPTION.ATTACK_POINT], this._onSortFilter_AttackPoint);
        form.BindEvent(this._btnSortFilter[(int)eFILTER_SORT_OPTION.FIGHT_POWER], this._onSortFilter_FightPower);
        form.BindEvent(this._btnSortFilter[(int)eFILTER_SORT_OPTION.LEVEL], this._onSortFilter_Level);
        form.BindEvent(this._btnSortFilter[(int)eFILTER_SORT_OPTION.CONSTELLATION], this._onSortFilter_Constellation);
        form.BindEvent(this._btnSortFilter[(int)eFILTER_SORT_OPTION.GRADE], this._onSortFilter_Grade);
        form.BindEvent(this._btnSortFilter[(int)eFILTER_SORT_OPTION.RARITY], this._onSortFilter_Rarity);
    }


    #endregion

    #region Initialize & Sort
    public void Initialize()
    {
        this.OpenInitializeFilter();
    }

    void _onSort(eSORT_WAY eSortWay, eFILTER_SORT_OPTION eFilterOption)
    {
        // A request identical to the current state does nothing at all: no save, no sort, no label
        // or toggle update.
        if (this._eSortWay == eSortWay && this._eFilterOption == eFilterOption)
            return;

        this._eSortWay = eSortWay;
        this._eFilterOption = eFilterOption;

		// Both values are stored under the same key. OpenInitializeFilter reads them back with
		// separate getters, one for the direction and one for the option.
		User.Instance.SetHeroSortValue("HeroSortConstellationList", this._eSortWay );
		User.Instance.SetHeroSortValue("HeroSortConstellationList", this._eFilterOption);

        // The data is sorted before the labels and toggles are refreshed, so the visible state
        // matches the new order.
        this._onSortStart(_eSortWay, _eFilterOption);

        this._lbSortWay_Up.text = User.Instance.GetStringBySortWay(_eSortWay);
        this._lbFilterOption.text = User.Instance.GetStringByFilterSortOption(_eFilterOption);

		this.ChangeFilterValue(this._eFilterOption);
    }

    void _onSortStart(eSORT_WAY eSortWay, eFILTER_SORT_OPTION eFilterOption)
    {
        // Sorts the grid's backing list in place with the comparer for the chosen option. Any
        // other value, such as MAX, leaves the order unchanged, but the reverse and refresh steps
        // still run.
        if (eFilterOption == eFILTER_SORT_OPTION.HEALTH_POINT)
        {
            this._grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoLife);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.DIFFENSE_MAGIC)
        {
            this._grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoMagicDef);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL)
        {
            this._grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoDefence);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.ATTACK_POINT)
        {
            this._grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoAttack);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.FIGHT_POWER)
        {
            this._grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoFightPower);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.LEVEL)
        {
            this._grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoLevel);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.CONSTELLATION)
        {
            this._grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoPotential);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.GRADE)
        {
            this._grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoGrade);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.RARITY)
        {
            this._grHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoRarity);
        }

        // Descending order is made by reversing the comparer's result, so each comparer's own
        // order counts as ascending.
        if (eSortWay == eSORT_WAY.DESCENDING)
        {
            this._grHeroList._dataManager._TotalDataList.Reverse();
        }
        
        // The grid views are rebuilt only after the list is reordered, then the grid scrolls back
        // to the first item.
        this._grHeroList._initializer.RefreshData();
		this._grHeroList.CenterOnTarget( 0, true );
    }

    void _onSortWay()
    {
        // Flips the direction while keeping the option. A stored MAX turns into DESCENDING, and
        // any other value leaves everything unchanged.
        switch (this._eSortWay)
        {
            case eSORT_WAY.DESCENDING:
                this._onSort(eSORT_WAY.ASCENDING, this._eFilterOption);
                break;
            case eSORT_WAY.ASCENDING:
                this._onSort(eSORT_WAY.DESCENDING, this._eFilterOption);
                break;
            case eSORT_WAY.MAX:
                this._onSort(eSORT_WAY.DESCENDING, this._eFilterOption);
                break;
        }
    }

    void _onOpenFilter()
    {
        (this._trFilterOption as Transform).gameObject.SetActive(true);
    }

    void _onCloseFilter()
    {
        (this._trFilterOption as Transform).gameObject.SetActive(false);
    }

    void _onHelpInfo()
    {
        // If the help form cannot be opened, the button does nothing.
        UIHelpInfo help = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (help != null)
        {
            help.OpenHelpInfo(609, false);
        }
    }

    public void OpenInitializeFilter()
    {
        this._eSortWay = User.Instance.GetHeroSortWayOption("HeroSortConstellationList");
        // Setting the option to MAX makes the saved option differ from the current state, so
        // _onSort's equality guard cannot skip the restore. For example, if the saved and current
        // state are both ASCENDING/LEVEL, the guard would otherwise return and nothing would be
        // re-sorted. If the saved option is itself MAX, the guard still skips.
        this._eFilterOption = eFILTER_SORT_OPTION.MAX;
        eFILTER_SORT_OPTION eOriginalFilter = User.Instance.GetHeroFilterSortOption("HeroSortConstellationList");

		this._onSort(this._eSortWay, eOriginalFilter);
    }

	public void ChangeFilterValue(eFILTER_SORT_OPTION eFilterOption)
    {
		// Switches on only the toggle whose index equals the option. The others are switched off,
		// and their active sprite is hidden by setting alpha to 0. An option outside 0 to RARITY
		// leaves every toggle off.
		for( int iIndex = 0 ; iIndex <= (int)eFILTER_SORT_OPTION.RARITY ; iIndex ++ )
		{
			if( iIndex == (int)eFilterOption )
			{
				this._toggleFilterOption[ iIndex ].value = true;
			}
			else
			{
				this._toggleFilterOption[ iIndex ].value = false;
				this._toggleFilterOption[ iIndex ].activeSprite.alpha = 0.0f;
			}
		}

		// Picking a sort option always closes the filter popup.
		_onCloseFilter();
    }

    /// <summary>
    /// Each of the nine filter handlers keeps the current direction and changes only the option.
    /// </summary>
    void _onSortFilter_HealthPoint()
    {
        this._onSort(this._eSortWay, eFILTER_SORT_OPTION.HEALTH_POINT);
    }

    void _onSortFilter_DiffenseMagic()
    {
        this._onSort(this._eSortWay, eFILTER_SORT_OPTION.DIFFENSE_MAGIC);
    }

    void _onSortFilter_DiffensePhysical()
    {
        this._onSort(this._eSortWay, eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL);
    }

    void _onSortFilter_AttackPoint()
    {
        this._onSort(this._eSortWay, eFILTER_SORT_OPTION.ATTACK_POINT);
    }

    void _onSortFilter_FightPower()
    {
        this._onSort(this._eSortWay, eFILTER_SORT_OPTION.FIGHT_POWER);
    }

    void _onSortFilter_Level()
    {
        this._onSort(this._eSortWay, eFILTER_SORT_OPTION.LEVEL);
    }

    void _onSortFilter_Constellation()
    {
        this._onSort(this._eSortWay, eFILTER_SORT_OPTION.CONSTELLATION);
    }

    void _onSortFilter_Grade()
    {
        this._onSort(this._eSortWay, eFILTER_SORT_OPTION.GRADE);
    }

    void _onSortFilter_Rarity()
    {
        this._onSort(this._eSortWay, eFILTER_SORT_OPTION.RARITY);
    }
    #endregion
    
    /// <summary>
    /// Clears the grid by removing _listHero.Count items from index 0, then rebuilds it from
    /// inventory slots. The grid is re-initialized with _listHero and the card prefab, the new
    /// cards are inserted at the front, and the view scrolls to the top. No sort is applied here,
    /// so the cards arrive in inventory index order.
    /// </summary>
    public void SetHeroList()
    {
		if( null != this._grHeroList )
		{
            this._grHeroList.RemoveRange(0, this._listHero.Count);
		}

        List<object> tempList = new List<object>();
		clHeroInfo		hero;
		// A fixed 100 inventory indices are scanned. Empty slots and heroes whose Kind or ID is 0
		// are skipped.
		for( Int16 i16Index = 0 ; i16Index < 100 ; i16Index ++ )
		{
            hero = User.Instance.HerosInvetory.GetHeroInfoByIndex(i16Index);
            if (null == hero)
				continue;

			if( 0 == hero.Kind )
				continue;

			if( 0 == hero.i64HeroID )
				continue;

            UIHeroManagement_ConstellationCard.ConstellationCardInfo cardInfo = new UIHeroManagement_ConstellationCard.ConstellationCardInfo();

            cardInfo._HeroSortData.i64HeroID = hero.i64HeroID;
            cardInfo._HeroSortData.Kind = hero.Kind;
            cardInfo._HeroSortData.FightPower = hero.i32FightPower;
            cardInfo._HeroSortData.Level = hero.i16Level;
            cardInfo._HeroSortData.ConstellationLv = User.Instance.HerosInvetory.GetHeroConstellationLvbyHeroID(hero.i64HeroID);
            cardInfo._HeroSortData.byGrade = hero.GetGrade();
            cardInfo._HeroSortData.i32HeroRarity = hero.byRarity;
            // Tapping a card opens the constellation management menu.
            cardInfo.Click = foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu_Constellation;

            // Runs after the raw fields are filled, so it can work from them.
            User.Instance.CalcHeroSortData(cardInfo._HeroSortData);

            tempList.Add(cardInfo);
        }

        if (null != this._grHeroList)
        {
            this._grHeroList.Init(this._listHero, _objHeroItem);
            this._grHeroList.InsertRange(0, tempList);
            this._grHeroList.CenterOnTarget(0, true);
        }
    }

    public GameObject Get_Tutorial_GetConstellationHero()
    {
        // The minimum grade comes from the common constants table.
        int grade = foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.SKILLTREE_HERO_GRADE_LIMITE);
        clHeroInfo hero = null;

        for (int i = 0; i < _listHero.Count; ++i)
        {
            UIHeroManagement_ConstellationCard.ConstellationCardInfo item = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)_listHero[i];

            if (item == null) continue;
            if (item._HeroSortData.Kind == 0) continue;

            // An entry with hero ID 0 is resolved to the leader hero instead of looked up by ID.
            if (item._HeroSortData.i64HeroID == 0)
            {
                hero = User.Instance.HerosInvetory.GetLeaderHeroInfo();
            }
            else
            {
                hero = User.Instance.HerosInvetory.GetHeroInfoByID(item._HeroSortData.i64HeroID);
            }

            NrTableCharInfo charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(hero.Kind);

            if (charInfo == null) continue;

            // The first entry whose grade reaches the threshold and whose skill-tree group is not
            // "none" is scrolled into view. Its card's tutorial button is returned, or null if the
            // card has no view object; in that case the search ends without trying later entries.
            // If no entry qualifies, the method returns null.
            if (hero.GetGrade() >= grade && !charInfo.szSkillTreeGroup.Equals("none"))
            {
                this._grHeroList.CenterOnTarget(i, true);

                if (item._objCard == null)
                    return null;

                GameObject obj = item._objCard.Get_Tutorial_ButtonObject(hero.Kind);

                return obj;
            }
        }

        return null;
    }

    public GameObject Get_Tutorial_GetPotentialHero()
    {
        int grade = foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.SKILLTREE_HERO_GRADE_LIMITE);
        clHeroInfo hero = null;

        for (int i = 0; i < _listHero.Count; ++i)
        {
            UIHeroManagement_ConstellationCard.ConstellationCardInfo item = (UIHeroManagement_ConstellationCard.ConstellationCardInfo)_listHero[i];

            if (item == null) continue;
            if (item._HeroSortData.Kind == 0) continue;

            if (item._HeroSortData.i64HeroID == 0)
            {
                hero = User.Instance.HerosInvetory.GetLeaderHeroInfo();
            }
            else
            {
                hero = User.Instance.HerosInvetory.GetHeroInfoByID(item._HeroSortData.i64HeroID);
            }

            NrTableCharInfo charInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(hero.Kind);

            if (charInfo == null) continue;

            // Applies the same rule as the constellation lookup, with the extra condition that
            // i32Potential is above 0.
            if (hero.GetGrade() >= grade && !charInfo.szSkillTreeGroup.Equals("none") && hero.i32Potential > 0)
            {
                this._grHeroList.CenterOnTarget(i, true);

                if (item._objCard == null)
                    return null;

                GameObject obj = item._objCard.Get_Tutorial_ButtonObject(hero.Kind);

                return obj;
            }
        }

        return null;
    }

    /// <summary>
    /// Does nothing when the grid was never bound.
    /// </summary>
    public void SetGridPostionByHero(int position)
    {
        if(null == this._grHeroList)
        {
            return;
        }

        this._grHeroList.CenterOnTarget(position, true);
    }
}
