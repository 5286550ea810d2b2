/*
 * Shows a scrollable list of heroes that can be placed into a camp slot, and sends the placement
 * request when one is picked. Open resets the sort state and calls SetSort, which scans the hero
 * inventory, keeps only idle heroes below their grade's level cap, and loads them into the
 * CustomGrid as row data. OpenInitializeFilter then restores the saved sort way and filter option
 * and reorders that grid data in place. SetInfo has to store the target slot index before a row is
 * clicked, because Click_SelectHero sends it with the chosen hero's ID. Both sort paths do nothing
 * when the new choice equals the stored one, so Open and OpenInitializeFilter first set a MAX
 * value to force a rebuild.
 */
using UnityEngine;
using System.Collections.Generic;
using Teldetec.Framework.Stage;
using ScrollGrid;
using System;
using Teldetec.Memory;
using Teldetec.COMMON;
using foundation;

public class UILobby_Camp_AddHero : UIForm
{
    #region Field

    private Transform m_tfDLG_Camp_AddHero;
    private UISprite m_spNoHero;
    private UIButton m_btnSort;
    private UIPopupList m_plSort;
    private UILabel m_lbSort;
    private UIButton m_btClose;
    private UIButton m_btCollider;
    private UIScrollViewEx m_svHeroList;
    private CustomGrid m_cgHeroList;
    private UIButton _btnSortWay;
    private UIButton _btnOpenFilter;
    private UIButton _btnCloseFilter;
    private Transform _trFilterOption;
    private UILabel _lbSortWay_Up;
    private UILabel _lbFilterOption;
    private GameObject m_goHero;

    /// <summary>
    /// Camp slot that a picked hero is sent to; it is set only through SetInfo.
    /// </summary>
    private byte m_bySlotIndex;

    /// <summary>
    /// Both arrays are indexed by eFILTER_SORT_OPTION values cast to int, so their binding order in
    /// BindUIControls has to follow that enum; ChangeFilterValue walks all 8 toggles.
    /// </summary>
    private UIButton[] _btnSortFilter = new UIButton[8];
    private UIToggle[] _toggleFilterOption = new UIToggle[8];

    /// <summary>
    /// Passed to the grid's Init as its list; SetSort removes as many grid rows as this list holds
    /// before reloading.
    /// </summary>
    private List<object> m_ListHero = new List<object>();
    /// <summary>
    /// Hero infos that passed SetSort's filters; only its count is read here, to decide whether the
    /// empty-list sprite shows.
    /// </summary>
    private List<clHeroInfo> m_ListHeroInfo = new List<clHeroInfo>();
    /// <summary>
    /// Last sort applied by SetSort; MAX means none, which lets the next SetSort call past its
    /// same-value check.
    /// </summary>
    private eHERO_SORT m_eHeroSort = eHERO_SORT.MAX;
    /// <summary>
    /// Popup labels, sized to eHERO_SORT.MAX; Init fills the first four from the text table, and
    /// PopupClick_SetValue uses a popup index directly as an eHERO_SORT value.
    /// </summary>
    private string[] m_strSort = new string[(int)eHERO_SORT.MAX];

    /// <summary>
    /// Current list direction and the stat being sorted on; _onSort saves them under the
    /// "HeroSortCampAdd" key and skips all work when both are unchanged.
    /// </summary>
    private eSORT_WAY _eSortWay;
    private eFILTER_SORT_OPTION _eFilterOption;

    #endregion Field

    #region Base Method

    // 컨트롤들을 변수에 넣을때 사용하는 메소드
    // This method is used when we put controls in the variable.
    public override void BindUIControls()
    {
        BindControl(ref m_tfDLG_Camp_AddHero, "DLG_Camp_AddHero");
        BindControl(m_tfDLG_Camp_AddHero, ref m_spNoHero, "Sprite_innverBG");
        BindControl(m_tfDLG_Camp_AddHero, ref m_btnSort, "Btn_Toggle");
        // The same object is both the button and the popup list, so its click and its value change
        // arrive through separate hooks.
        BindControl(m_tfDLG_Camp_AddHero, ref m_plSort, "Btn_Toggle");
        BindControl(m_plSort.transform, ref m_lbSort, "Label_Upgrade");
        BindControl(m_tfDLG_Camp_AddHero, ref m_btClose, "Btn_Close");
        BindControl(m_tfDLG_Camp_AddHero, ref m_btCollider, "Btn_Collider");
        BindControl(m_tfDLG_Camp_AddHero, ref m_svHeroList, "Scroll View_RewardList");
        BindControl(m_tfDLG_Camp_AddHero, ref m_cgHeroList, "Grid_RewardList");
        BindControl(m_tfDLG_Camp_AddHero, ref _btnSortWay, "Btn_UpOrDown");
        // Bound before the close button and the toggles below, which are searched for under this
        // transform rather than the dialog root.
        BindControl(m_tfDLG_Camp_AddHero, ref _trFilterOption, "Filter_Option");
        BindControl(m_tfDLG_Camp_AddHero, ref _btnOpenFilter, "Btn_Order");
        BindControl(_trFilterOption.transform, ref _btnCloseFilter, "Sprite_Slot");

        // The sort buttons are found from the dialog root, while the toggles below with the same
        // names are found inside the filter panel; both fill slots 0 to 7 in the same order.
        BindControl(m_tfDLG_Camp_AddHero, ref _btnSortFilter[0], "Btn_Life");
        BindControl(m_tfDLG_Camp_AddHero, ref _btnSortFilter[1], "Btn_MagicDefence");
        BindControl(m_tfDLG_Camp_AddHero, ref _btnSortFilter[2], "Btn_Defence");
        BindControl(m_tfDLG_Camp_AddHero, ref _btnSortFilter[3], "Btn_Attack");
        BindControl(m_tfDLG_Camp_AddHero, ref _btnSortFilter[4], "Btn_FightingPower");
        BindControl(m_tfDLG_Camp_AddHero, ref _btnSortFilter[5], "Btn_Level");
        BindControl(m_tfDLG_Camp_AddHero, ref _btnSortFilter[6], "Btn_Grade");
        BindControl(m_tfDLG_Camp_AddHero, ref _btnSortFilter[7], "Btn_Rarity");

        BindControl(_trFilterOption.transform, ref _toggleFilterOption[0], "Btn_Life");
        BindControl(_trFilterOption.transform, ref _toggleFilterOption[1], "Btn_MagicDefence");
        BindControl(_trFilterOption.transform, ref _toggleFilterOption[2], "Btn_Defence");
        BindControl(_trFilterOption.transform, ref _toggleFilterOption[3], "Btn_Attack");
        BindControl(_trFilterOption.transform, ref _toggleFilterOption[4], "Btn_FightingPower");
        BindControl(_trFilterOption.transform, ref _toggleFilterOption[5], "Btn_Level");
        BindControl(_trFilterOption.transform, ref _toggleFilterOption[6], "Btn_Grade");
        BindControl(_trFilterOption.transform, ref _toggleFilterOption[7], "Btn_Rarity");

        BindControl(_btnSortWay.transform, ref _lbSortWay_Up, "Label_Up");
        BindControl(_btnOpenFilter.transform, ref _lbFilterOption, "Label_Order");
    }

    // 컨트롤에 매소드를 달때 사용하는 메소드
    // This method is used when the control or methods to it.
    public override void BindUIEvents()
    {
        BindEvent(m_btClose, BtnClick_Close);
        BindEvent(m_btnSort, BtnClick_Sort);
        BindEvent(_btnSortWay, _onSortWay);
        BindEvent(_btnOpenFilter, _onOpenFilter);
        BindEvent(_btnCloseFilter, _onCloseFilter);
        // Each index comes from the enum, so it must match the array slot filled in
        // BindUIControls.
        BindEvent(_btnSortFilter[(int)eFILTER_SORT_OPTION.HEALTH_POINT], _onSortFilter_HealthPoint);
        BindEvent(_btnSortFilter[(int)eFILTER_SORT_OPTION.DIFFENSE_MAGIC], _onSortFilter_DiffenseMagic);
        BindEvent(_btnSortFilter[(int)eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL], _onSortFilter_DiffensePhysical);
        BindEvent(_btnSortFilter[(int)eFILTER_SORT_OPTION.ATTACK_POINT], _onSortFilter_AttackPoint);
        BindEvent(_btnSortFilter[(int)eFILTER_SORT_OPTION.FIGHT_POWER], _onSortFilter_FightPower);
        BindEvent(_btnSortFilter[(int)eFILTER_SORT_OPTION.LEVEL], _onSortFilter_Level);
        BindEvent(_btnSortFilter[(int)eFILTER_SORT_OPTION.GRADE], _onSortFilter_Grade);
        BindEvent(_btnSortFilter[(int)eFILTER_SORT_OPTION.RARITY], _onSortFilter_Rarity);
    }

    //Eacj Form 에서 독자적으로 사용하는 초기화 메서드
    public override void Init()
    {
        base.Init();

        // Row prefab the grid instantiates for each hero entry.
        m_goHero = ResourceCache.LoadFromResources("Mobile/UI/Controls/Camp_AddHero") as GameObject;

        m_strSort[0] = NrTSingleton<TableText>.Instance.GetTextByInterface("905");
        m_strSort[1] = NrTSingleton<TableText>.Instance.GetTextByInterface("954");
        m_strSort[2] = NrTSingleton<TableText>.Instance.GetTextByInterface("955");
        m_strSort[3] = NrTSingleton<TableText>.Instance.GetTextByInterface("956");

        m_plSort.items.Clear();
        for (int i = 0; i < m_strSort.Length; i++)
        {
            m_plSort.items.Add(m_strSort[i]);
        }

        // Routes popup choices to PopupClick_SetValue, which maps the picked item to a sort.
        m_plSort.onChange.Add(new EventDelegate(PopupClick_SetValue));
    }

    public override void Open()
    {
        base.Open();
        // m_eHeroSort is reset to MAX before SetSort so that its check passes and the list is
        // rebuilt on every open, even if LEVEL_DESC was already the last sort.
        m_plSort.value = m_plSort.items[0];
        m_eHeroSort = eHERO_SORT.MAX;
        SetSort(eHERO_SORT.LEVEL_DESC);

        // Runs after the rows are loaded, because the filter sort reorders the grid's data list.
        Initialize();
    }

    #endregion Base Method

    #region Event Method

    public void BtnClick_Close()
    {
        Close();

        // After closing, re-enables the effect button on the camp main form if that form is found.
        UILobby_Camp_Main Camp_Main = UIFormManager.Instance.FindUIForm<UILobby_Camp_Main>("Lobby_Camp_Main");
        if (Camp_Main != null)
            Camp_Main.SetEffectButton(true);
    }

    public void BtnClick_Collider()
    {
        BtnClick_Close();
    }

    public void SetSort(eHERO_SORT eHeroSort)
    {
        if (m_eHeroSort == eHeroSort)
            return;

        m_eHeroSort = eHeroSort;

        // Clears the rows from the previous load before the grid is filled again.
        if (m_cgHeroList != null)
            m_cgHeroList.RemoveRange(0, m_ListHero.Count);

        List<object> Temp = new List<object>();
        m_ListHeroInfo.Clear();

        clHeroInfo heroInfo = null;
        short nLimitLevel = 1;
        // The inventory is read by index 1 through 99; empty indices come back null or with a zero
        // ID and are skipped.
        for (int i = 1; i < 100; ++i)
        {
            heroInfo = User.Instance.HerosInvetory.GetHerobyIndex(i);

            if (heroInfo == null || heroInfo.i64HeroID <= 0) continue;

            //출전중인 캐릭터도 제거
            if (heroInfo.iHeroPosType != (int)eHEROPOSTYPE.NORMAL) continue;
            // Heroes that are not in NORMAL position, or are in a single battle, are not offered.
            if (User.Instance.HerosInvetory.IsBattleStateHero(eBattleStateType.eBattleStateType_SingleBattle, heroInfo.i64HeroID)) continue;

            nLimitLevel = NrTSingleton<TableHero_Level_Limit>.Instance.GetHero_Level_Limit(heroInfo.GetGrade());
            // Heroes at or above their grade's level limit are left out; with a limit of 30, a
            // level 30 hero is skipped and a level 29 hero stays.
            if (nLimitLevel <= heroInfo.GetLevel()) continue;

            UILobby_Camp_AddHero_Info.clCamp_AddHero_Info Camp_AddHero = new UILobby_Camp_AddHero_Info.clCamp_AddHero_Info();
            Camp_AddHero._HeroInfo = heroInfo;
            // Each row calls back into this form when its select button is pressed.
            Camp_AddHero.OnClickHeroInfo = Click_SelectHero;

            Camp_AddHero._HeroSortData.i64HeroID = heroInfo.i64HeroID;
            Camp_AddHero._HeroSortData.Kind = heroInfo.Kind;
            Camp_AddHero._HeroSortData.Level = heroInfo.i16Level;
            Camp_AddHero._HeroSortData.FightPower = heroInfo.i32FightPower;
            Camp_AddHero._HeroSortData.byGrade = heroInfo.iGrade;
            Camp_AddHero._HeroSortData.i32HeroRarity = heroInfo.byRarity; 

            User.Instance.CalcHeroSortData(Camp_AddHero._HeroSortData);
            
            // 초기화 시키기 때문에 추가하는 값임.
            Temp.Add(Camp_AddHero);
            m_ListHeroInfo.Add(heroInfo);
        }

        if (m_cgHeroList != null)
        {
            // Init gets the backing list and the prefab, InsertRange then adds the new rows at the
            // top, and the view scrolls to the first one.
            m_cgHeroList.Init(m_ListHero, m_goHero);
            m_cgHeroList.InsertRange(0, Temp);            
            m_cgHeroList.CenterOnTarget(0, true);
        }

        m_svHeroList.ResetPosition();

        // The empty-list sprite shows only when no hero passed the filters.
        if (m_ListHeroInfo.Count > 0)
            m_spNoHero.gameObject.SetActive(false);
        else
            m_spNoHero.gameObject.SetActive(true);        
    }

    public void Click_SelectHero(UILobby_Camp_AddHero_Info _Camp_AddHero_Info)
    {
        // The count of NORMAL-position heroes minus one is compared with the camp slot maximum.
        // With a maximum of 3, four normal heroes give 3 and the request is sent; three give 2,
        // and a failure notice shows for 2.5 seconds instead.
        int nCurHeroCount = User.Instance.HerosInvetory.GetHeroCountByHeroPosType(eHEROPOSTYPE.NORMAL);
        nCurHeroCount = nCurHeroCount - 1;          // 마지막 영웅도 들어갈 수 있으니 빼줘요
        int nCampSlotCount = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.INCAMP_SLOTMAX);
        if (nCampSlotCount > nCurHeroCount)
        {            
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableAgit_Militia_Info>.Instance.GetStringByMilitiaResult(COMMON_Type.eMILITIARESULT.CHAR_CAMPSET_FAIL_NUM), 2.5f, 0.0f);
            return;
        }

        // Uses m_bySlotIndex from SetInfo and the ID from the row's own copy of the hero info,
        // then closes this form.
        User.Instance.Send_GS_CAMP_SET_REQ(
                                m_bySlotIndex,
                                _Camp_AddHero_Info.m_HeroInfo.i64HeroID,
                                1);     // On
        
        BtnClick_Close();
    }
    #endregion Event Method

    #region Public Method

    public void SetInfo(byte bySlotIndex)
    {
        m_bySlotIndex = bySlotIndex;
    }

    #endregion Public Method

    #region Callback Method

    public void PopupClick_SetValue()
    {
        // Finds the chosen item's index, shows its text and passes the index straight to SetSort
        // as an eHERO_SORT value, so the popup order must match that enum; if no item matches,
        // nothing changes.
        for (int i = 0; i < m_plSort.items.Count; ++i)
        {
            if (m_plSort.value == m_plSort.items[i])
            {
                m_lbSort.text = m_strSort[i];
                SetSort((eHERO_SORT)i);
                return;
            }
        }
    }

    #endregion Callback Method

    public void BtnClick_Sort()
    { }

    /// <summary>
    /// Closing from outside goes through the same path as the close button, so the camp main effect
    /// button is restored.
    /// </summary>
    public override void CallbackClose()
    {
        BtnClick_Close();
    }

    public void Initialize()
    {
        OpenInitializeFilter();
    }

    private void _onSort(
                    eSORT_WAY eSortWay,
                    eFILTER_SORT_OPTION eFilterOption)
    {
        // Skips everything when neither value changed; OpenInitializeFilter sets the filter to MAX
        // first so that a restored setting still gets applied.
        if (_eSortWay == eSortWay && _eFilterOption == eFilterOption)
        {
            return;
        }

        _eSortWay = eSortWay;
        _eFilterOption = eFilterOption;

        // Both values are saved under one key, one call per enum type, and OpenInitializeFilter
        // reads them back on the next open.
        User.Instance.SetHeroSortValue("HeroSortCampAdd", _eSortWay);
        User.Instance.SetHeroSortValue("HeroSortCampAdd", _eFilterOption);

        _onSortStart(_eSortWay, _eFilterOption);

        _lbSortWay_Up.text = User.Instance.GetStringBySortWay(_eSortWay);
        _lbFilterOption.text = User.Instance.GetStringByFilterSortOption(_eFilterOption);

        // Syncs the toggles with the chosen option, which also closes the filter panel after a
        // pick.
        ChangeFilterValue(_eFilterOption);
    }

    private void _onSortStart(eSORT_WAY eSortWay, eFILTER_SORT_OPTION eFilterOption)
    {
        // Sorts the grid's full data list in place with the comparer for the chosen stat; for MAX
        // or any other value no sort is done, and only the direction step below applies.
        if (eFilterOption == eFILTER_SORT_OPTION.HEALTH_POINT)
        {
            m_cgHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoLife);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.DIFFENSE_MAGIC)
        {
            m_cgHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoMagicDef);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL)
        {
            m_cgHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoDefence);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.ATTACK_POINT)
        {
            m_cgHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoAttack);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.FIGHT_POWER)
        {
            m_cgHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoFightPower);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.LEVEL)
        {
            m_cgHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoLevel);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.GRADE)
        {
            m_cgHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoGrade);
        }
        else if (eFilterOption == eFILTER_SORT_OPTION.RARITY) 
        {
            m_cgHeroList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoRarity);
        }

        // The comparers give the descending order; ascending is made by reversing the sorted list.
        if (eSortWay == eSORT_WAY.ASCENDING)
            m_cgHeroList._dataManager._TotalDataList.Reverse();
        
        // Rows are redrawn from the reordered list, and the view scrolls back to the first entry.
        m_cgHeroList._initializer.RefreshData();
        m_cgHeroList.CenterOnTarget(0, true);
    }

    private void _onSortWay()
    {
        // Flips the direction; from MAX, the first press picks ascending.
        switch (_eSortWay)
        {
            case eSORT_WAY.ASCENDING:
                _onSort(eSORT_WAY.DESCENDING, _eFilterOption);
                break;

            case eSORT_WAY.DESCENDING:
                _onSort(eSORT_WAY.ASCENDING, _eFilterOption);
                break;

            case eSORT_WAY.MAX:
                _onSort(eSORT_WAY.ASCENDING, _eFilterOption);
                break;
        }
    }

    private void _onOpenFilter()
    {
        _trFilterOption.gameObject.SetActive(true);
    }

    private void _onCloseFilter()
    {
        _trFilterOption.gameObject.SetActive(false);
    }

    //============================================================================================================
    #region Initialize

    public void OpenInitializeFilter()
    {
        // The saved direction is applied directly, while the filter is reset to MAX and the saved
        // one is passed in, so _onSort's check fails and the list is sorted and the labels set. If
        // the saved filter is itself MAX, the check still returns and nothing is sorted.
        _eSortWay       = User.Instance.GetHeroSortWayOption("HeroSortCampAdd");
        _eFilterOption  = eFILTER_SORT_OPTION.MAX;
        eFILTER_SORT_OPTION eTemp = User.Instance.GetHeroFilterSortOption("HeroSortCampAdd");

        _onSort(_eSortWay, eTemp);
    }

    #endregion Initialize

    #region ChangeFilterValue
    public void ChangeFilterValue(eFILTER_SORT_OPTION eFilterOption)
    {
        // Only the toggle at the option's index is turned on; the rest are turned off and their
        // active sprite hidden. With MAX, no index matches, so all are off.
        for (int i = 0; i < 8; ++i)
        {
            if (i == (int)eFilterOption)
            {
                _toggleFilterOption[i].value = true;
            }
            else
            {
                _toggleFilterOption[i].value = false;
                _toggleFilterOption[i].activeSprite.alpha = 0.0f;
            }
        }

        _onCloseFilter();
    }

    #endregion ChangeFilterValue

    //============================================================================================================
    #region _onSortFilter

    private void _onSortFilter_HealthPoint()
    {
        // Each filter button keeps the current direction and changes only the stat.
        _onSort(_eSortWay, eFILTER_SORT_OPTION.HEALTH_POINT);
    }

    private void _onSortFilter_DiffenseMagic()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.DIFFENSE_MAGIC);
    }

    private void _onSortFilter_DiffensePhysical()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL);
    }

    private void _onSortFilter_AttackPoint()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.ATTACK_POINT);
    }

    private void _onSortFilter_FightPower()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.FIGHT_POWER);
    }

    private void _onSortFilter_Level()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.LEVEL);
    }

    private void _onSortFilter_Grade()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.GRADE);
    }

    private void _onSortFilter_Rarity()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.RARITY);
    }
    #endregion _onSortFilter
}
