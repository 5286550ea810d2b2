/*
 * Drives the sliding hero-list panel. It binds its controls under a dialog transform, builds one
 * soldier-card entry per owned hero, and feeds those entries to a scroll grid; evolution
 * availability on each card comes from unlock conditions, item counts and grade. Sorting works on
 * the grid's own data list: _onSort stores the chosen direction and stat option, saves both to the
 * user under one key, reorders the list and refreshes the filter toggles. SetHeroList must come
 * after Init, since it uses the bound grid, label and card prefab. Each full rebuild ends by
 * reapplying the saved sort through Initialize.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Teldetec.Framework;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using UnityEngine;
using Teldetec.COMMON;
using MelreLix;
using foundation;

public class UIHeroManagement_HeroList_CMovePanel : CMovePanel
{
    private const int MAX_EVOLVE_CONDITION = 3;

    private UILabel _lbHeroCount;

    //-----------

    private UIScrollViewEx _svHeroList;			//병사리스트 스크롤뷰
    private ScrollGrid.CustomGrid _grHeroList;			//병사리스트 그리드

    private UIButton _btnSortWay;				//리스트 정렬순서 토글버튼
    /// <summary>
    /// Handed to the grid in SetHeroList and never filled here directly; RemoveRange and
    /// GetHeroIndexInList read it as the grid's current card entries, each one a
    /// UISoldierCard.SoldierInfo.
    /// </summary>
    private List<object> _listHeroInfo = new List<object>();	//병사리스트 클래스리스트

    //-----------

    private UIButton _btnOpenFilter;			//정렬종류 & 순서 설정 버튼
    private UIButton _btnCloseFilter;			//정렬종류 & 순서 설정 닫기버튼
    private Transform _trFilterOption;			//정렬종류 & 순서 설정 창

    /// <summary>
    /// Slot order maps buttons to options: slot 0 sorts by health point through slot 7 by rarity,
    /// as bound in _bindUIEvents.
    /// </summary>
    private UIButton[] _btnSortFilter = new UIButton[8];//정렬종류

    //-----------

    private UILabel _lbSortWay_Up;
    private UILabel _lbFilterOption;

    /// <summary>
    /// Looked up by the same names as _btnSortFilter. ChangeFilterValue selects slot i when i
    /// equals the option's integer value, so slot order must follow the option enum.
    /// </summary>
    private UIToggle[] _toggleFilterOption = new UIToggle[8];

    private GameObject _objHeroItem;

    /// <summary>
    /// Heroes taken from the inventory in the last full rebuild; its count feeds the count label
    /// even on refreshes that skip the rebuild.
    /// </summary>
    List<clHeroInfo> m_listHeroInfo = new List<clHeroInfo>();
    List<clHeroInfo> m_listHeroInfo_Camp = new List<clHeroInfo>();

    /// <summary>
    /// Current sort state; OpenInitializeFilter overwrites both values from the user's saved
    /// settings.
    /// </summary>
    eSORT_WAY _eSortWay = eSORT_WAY.DESCENDING;				//병사리스트의 정렬순서값
    eFILTER_SORT_OPTION _eFilterOption = eFILTER_SORT_OPTION.LEVEL;	//병사리스트의 정렬옵션값

    /// <summary>
    /// Order matters: controls are bound before events, and both before _init reads _trMovePanel's
    /// position.
    /// </summary>
    public void Init(UIForm form)
    {
        _bindUIControls(form);
        _bindUIEvents(form);
        _init(form);
    }

    private void _init(UIForm form)
    {
        // _vBasePos is set 425 units left of the panel's placed local position, and _vTargerPos to
        // the placed position itself; both are CMovePanel fields.
        _vBasePos = _trMovePanel.localPosition;
        _vBasePos.x -= 425f;
        _vTargerPos = _trMovePanel.localPosition;

        // Card template handed to the grid in SetHeroList.
        _objHeroItem = ResourceCache.LoadFromResources("Mobile/UI/Controls/SolCard") as GameObject;
    }

    private void _bindUIControls(UIForm form)
    {
        form.BindControl(ref _trMovePanel, "DLG_SolList");//병사리스트 패널 트랜스폼 포인터
        // Every lookup below is scoped to the panel, so none of them run when DLG_SolList is not
        // found.
        if (_trMovePanel != null)
        {
            form.BindControl<UILabel>(_trMovePanel, ref _lbHeroCount, "Label_SolNum");

            //-----------

            form.BindControl<UIScrollViewEx>(_trMovePanel, ref _svHeroList, "Scroll View_SolList");
            form.BindControl<ScrollGrid.CustomGrid>(_trMovePanel, ref _grHeroList, "Grid_Sol");
            form.BindControl<UIButton>(_trMovePanel, ref _btnSortWay, "Btn_UpOrDown");
            form.BindControl(_trMovePanel, ref _trFilterOption, "Filter_Option");
            form.BindControl<UIButton>(_trMovePanel, ref _btnOpenFilter, "Btn_Order");

            // Scoped to _trFilterOption, so it relies on the Filter_Option lookup above having run
            // first.
            form.BindControl<UIButton>(_trFilterOption, ref _btnCloseFilter, "Sprite_Slot");

            form.BindControl<UIButton>(_trMovePanel, ref _btnSortFilter[0], "Btn_Life");
            form.BindControl<UIButton>(_trMovePanel, ref _btnSortFilter[1], "Btn_MagicDefence");
            form.BindControl<UIButton>(_trMovePanel, ref _btnSortFilter[2], "Btn_Defence");
            form.BindControl<UIButton>(_trMovePanel, ref _btnSortFilter[3], "Btn_Attack");
            form.BindControl<UIButton>(_trMovePanel, ref _btnSortFilter[4], "Btn_FightingPower");
            form.BindControl<UIButton>(_trMovePanel, ref _btnSortFilter[5], "Btn_Level");
            form.BindControl<UIButton>(_trMovePanel, ref _btnSortFilter[6], "Btn_Grade");
            form.BindControl<UIButton>(_trMovePanel, ref _btnSortFilter[7], "Btn_Rarity");

            // Unlike the buttons above, these lookups take no parent transform, yet they use the
            // same object names.
            form.BindControl<UIToggle>(ref _toggleFilterOption[0], "Btn_Life");
            form.BindControl<UIToggle>(ref _toggleFilterOption[1], "Btn_MagicDefence");
            form.BindControl<UIToggle>(ref _toggleFilterOption[2], "Btn_Defence");
            form.BindControl<UIToggle>(ref _toggleFilterOption[3], "Btn_Attack");
            form.BindControl<UIToggle>(ref _toggleFilterOption[4], "Btn_FightingPower");
            form.BindControl<UIToggle>(ref _toggleFilterOption[5], "Btn_Level");
            form.BindControl<UIToggle>(ref _toggleFilterOption[6], "Btn_Grade");
            form.BindControl<UIToggle>(ref _toggleFilterOption[7], "Btn_Rarity");

            form.BindControl<UILabel>(_trMovePanel, ref _lbSortWay_Up, "Label_Up");
            form.BindControl<UILabel>(_trMovePanel, ref _lbFilterOption, "Label_Order");
        }
    }

    private void _bindUIEvents(UIForm form)
    {
        form.BindEvent(_btnSortWay, _onSortWay);

        //-----------

        form.BindEvent(_btnOpenFilter, _onOpenFilter);			//정렬 필터창 오픈
        form.BindEvent(_btnCloseFilter, _onCloseFilter);		//정렬 필터창 닫기

        form.BindEvent(_btnSortFilter[0], _onSortFilter_HealthPoint);   //체력
        form.BindEvent(_btnSortFilter[1], _onSortFilter_DiffenseMagic); //방어(마법)
        form.BindEvent(_btnSortFilter[2], _onSortFilter_DiffensePhysical);  //방어(물리)
        form.BindEvent(_btnSortFilter[3], _onSortFilter_AttackPoint);   /*공격력*/
        form.BindEvent(_btnSortFilter[4], _onSortFilter_FightPower);    /*전투력*/
        form.BindEvent(_btnSortFilter[5], _onSortFilter_Level); /*레벨*/
        form.BindEvent(_btnSortFilter[6], _onSortFilter_Grade); //승급
        form.BindEvent(_btnSortFilter[7], _onSortFilter_Rarity); //희귀도
        //-----------
    }

    /// <summary>
    /// With the flag set, rebuilds all card data from the user's hero inventory and reapplies the
    /// saved sort; with it clear, the grid is left as it is. On both paths the scroll view is reset
    /// and the count label is rewritten for the given state.
    /// </summary>
    public void SetHeroList(UIHeroManagement_HeroList.eHERO_LIST_STATE eHeroListState, bool _isNewSoldierCard_Flag = true)
    {
        if (_isNewSoldierCard_Flag == true)
        {
            if (_grHeroList != null)
            {
                // Clears all existing cards before the new ones go in, using the count of the
                // grid's current entries.
                _grHeroList.RemoveRange(0, _listHeroInfo.Count);
            }

            List<object> _listSortSoldierCardinfo = new List<object>();			//새로 생성된 데이터를담을 임시리스트 생성

            m_listHeroInfo.Clear();
            m_listHeroInfo_Camp.Clear();

            clHeroInfo pclHeroInfo = null;

            // Scans inventory indices 0 to 99 only; empty slots and entries with kind 0 or ID 0
            // are left out.
            for (short i = 0; i < 100; ++i)
            {
                pclHeroInfo = User.Instance.HerosInvetory.GetHeroInfoByIndex(i);
                if (pclHeroInfo == null)
                    continue;

                // 용병단 병사가 아닌 경우 리스트에서 제외시킨다.
                if (pclHeroInfo.Kind == 0 || pclHeroInfo.i64HeroID == 0)
                    continue;

                m_listHeroInfo.Add(pclHeroInfo);
            }

            for (int i = 0; i < m_listHeroInfo.Count; i++)
            {
                byte byBattleSlot = 0;
                // Records the hero's slot in the single-battle lineup for the card.
                byBattleSlot = User.Instance.HerosInvetory.GetBattleSlotBySerialNumber(eBattleStateType.eBattleStateType_SingleBattle, m_listHeroInfo[i].i64HeroID);
                UISoldierCard.SoldierInfo _SoldierInfo = new UISoldierCard.SoldierInfo();

                //병사카드 배틀슬롯정보저장
                _SoldierInfo.BattleSlot = byBattleSlot;
                _SoldierInfo.PanelType = eUIPanelType.eUIPanelType_None;

                //병사카드 정렬데이터에 필요한값들넣어주는부분
                _SoldierInfo._HeroSortData.Kind = m_listHeroInfo[i].Kind;
                _SoldierInfo._HeroSortData.i64HeroID = m_listHeroInfo[i].i64HeroID;
                _SoldierInfo._HeroSortData.Level = m_listHeroInfo[i].i16Level;
                _SoldierInfo._HeroSortData.FightPower = m_listHeroInfo[i].i32FightPower;
                _SoldierInfo._HeroSortData.byGrade = m_listHeroInfo[i].GetGrade();
                _SoldierInfo._HeroSortData.i32HeroRarity = m_listHeroInfo[i].byRarity;

                // The sort data is filled from the hero's own fields and then handed to the user
                // object, before the comparers in _onSortStart read it.
                User.Instance.CalcHeroSortData(_SoldierInfo._HeroSortData);

                //여기서 진급 공개됐는지 검사하는 함수에서 
                //용병정보의 kind 값으로 진급 공개 조건 테이블에 있는지 체크하는식으로

                short iLevel_Evolve_Limit = NrTSingleton<TableHero_Level_Limit>.Instance.GetHero_Level_Limit(m_listHeroInfo[i].GetGrade());
                bool bIsEvolutionLimitOpen = false;

                // Leaders use the leader grade table row for the next grade; for example, a grade
                // 3 leader looks up grade 4. With no such row evolution stays closed; otherwise
                // only the item requirement decides.
                if( User.Instance.IsLeader(m_listHeroInfo[i].i64HeroID) )
                {
                    byte ucGrade = m_listHeroInfo[i].GetGrade(); ucGrade++;
                    NrTableLeader_GradeByLv GradeByLv = NrTSingleton<TableLeader_GradeByLv_Limit>.Instance.GetLeaderGradeByGrade(ucGrade);
                    if(GradeByLv == null)
					{
						bIsEvolutionLimitOpen = false;
					}
                    else
                    {
						bIsEvolutionLimitOpen = SetEvolveConditionInfo_Leader(m_listHeroInfo[i],GradeByLv);
                    }
                }
                else
                {
					// Non-leaders go through the unlock-condition table for their kind.
					bIsEvolutionLimitOpen = SetEvolveConditionInfo(m_listHeroInfo[i], iLevel_Evolve_Limit);
                }
                
                // Grade 6 and above never shows as evolvable, whatever the checks above returned.
                if (m_listHeroInfo[i].iGrade >= 6)
                    bIsEvolutionLimitOpen = false;

                _SoldierInfo.IsEvolution = bIsEvolutionLimitOpen;

                // In skill mode the handler goes on Click_HeroID; otherwise the list handler is
                // set on Click instead.
                if (eHeroListState == UIHeroManagement_HeroList.eHERO_LIST_STATE.HEROSKILL)
                    _SoldierInfo.Click_HeroID = NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu_ThroughHeroSkill;
                else
                    _SoldierInfo.Click = NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu_ThroughHeroList;

                _listSortSoldierCardinfo.Add(_SoldierInfo);			//임시리스트에 카드정보넣어줌
            }
            if (_grHeroList != null)
            {
                // The grid is reinitialised with _listHeroInfo and the card prefab before the new
                // entries are inserted at index 0, and is then scrolled to the first card.
                _grHeroList.Init(_listHeroInfo, _objHeroItem);
                _grHeroList.InsertRange(0, _listSortSoldierCardinfo);			//카드인벤토리 리스트 갱신
                _grHeroList.CenterOnTarget(0, true);							//리스트 재세팅시 위치를 0번으로 옮겨주기위함
            }
            // Reapplies the saved sort to the fresh entries.
            Initialize();
        }
        else
        {
            //기존의 데이터를 유지한채로 목록의 내용변경이 없는 상태이므로 데이터를 다시 만들지 않고 재구성만 해주어 처리시간을 줄여줌.

        }
        // Runs on both paths, so even a refresh without a rebuild returns the scroll view to its
        // start.
        _svHeroList.ResetPosition();			//리스트 스크롤뷰의 초기화
        string szHeroListString = string.Empty;
        if (eHeroListState == UIHeroManagement_HeroList.eHERO_LIST_STATE.HEROLIST)
            szHeroListString = NrTSingleton<TableText>.Instance.GetTextByInterface("777");
        else
            szHeroListString = NrTSingleton<TableText>.Instance.GetTextByInterface("946");

        // Shows the state's caption with owned count over maximum; for example, 12 heroes with a
        // maximum of 50 gives caption(12/50).
        _lbHeroCount.text = MelreLix.StringBuilder.StringFormat("{0}({1}/{2})", szHeroListString, m_listHeroInfo.Count, User.Instance.GetMaxHeroCount());
    }

    /// <summary>
    /// Counts child transforms under the grid, not entries in _listHeroInfo.
    /// </summary>
    public int GetHeroCount()
    {
        if (_grHeroList != null)
            return _grHeroList.transform.childCount;
        return 0;
    }

    /// <summary>
    /// Returns true at once when three or more unlock conditions were counted or when the item is
    /// not found. Otherwise it returns true only if the owned amount reaches the requirement; for
    /// example, needing 5 and owning 4 gives false.
    /// </summary>
    public bool SetEvolveNeedItemInfo(int i32NeedItemUnique, long i64NeedItemNum, int i32Count)
    {
        bool bIsEvolutionLimitOpen = true;

        if (i32Count >= 3)
            return bIsEvolutionLimitOpen;

        ITEM_INFO kItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(i32NeedItemUnique);
        if (kItemInfo == null)
            return bIsEvolutionLimitOpen;

        long i64Num = User.Instance.ItemInventory.GetItemNumByItemTypeItemUnique(kItemInfo.eItemType, i32NeedItemUnique);

        if (i64Num >= i64NeedItemNum)
            bIsEvolutionLimitOpen = true;
        else
            bIsEvolutionLimitOpen = false;

        return bIsEvolutionLimitOpen;
    }

    /// <summary>
    /// Starts open and closes if any of the five condition slots that has a table row is not yet
    /// met. The count of those slots then decides whether the item requirement applies, and both
    /// results must hold; for example, two met conditions with too few items give false, while
    /// three met conditions give true whatever the items.
    /// </summary>
    public bool SetEvolveConditionInfo(clHeroInfo _HeroInfo, short i16Level_Evolve)
    {
        int i32ConditionCount = 0;
        bool bIsEvolutionLimitOpen = true;

        short i16LimitUnique = 0;
        long i64LimitDetailUnique = 0;

        NrTableHero_Unlock_Info kNrTableHero_Unlock_Info = NrTSingleton<TableHero_Unlock_Info>.Instance.GetHeroUnlockInfoByEvolve(_HeroInfo.Kind);
        // Kinds without an unlock row are never evolvable.
        if (kNrTableHero_Unlock_Info == null)
            return false;

        NrTableHero_Unlock_Condition kNrTableHero_Unlock_Condition = null;

        // Reads five condition slots, so both condition arrays must hold at least five entries.
        for (int i = 0; i < 5; i++)
        {
            i16LimitUnique = kNrTableHero_Unlock_Info.i16ConditionUnique[i];	//데이터 테이블상에 있는 열리기 위한 치유정보 중하나를 가져옴
            i64LimitDetailUnique = kNrTableHero_Unlock_Info.i64ConditionValue[i];

            kNrTableHero_Unlock_Condition = NrTSingleton<TableHero_Unlock_Condition>.Instance.GetHeroUnlockConditionInfo(i16LimitUnique);
            // Slots with no condition row are skipped and not counted.
            if (kNrTableHero_Unlock_Condition == null)
                continue;
            //eLimitUnique에 해당하는 조건이 존재하지않으면, 다음 i

            if (User.Instance.IsHeroUnlockConditionComplete(i16LimitUnique, i64LimitDetailUnique) != 0)
            {
                bIsEvolutionLimitOpen = false;
            }
            ++i32ConditionCount;
        }

        // The item check runs first, so it is evaluated even when a condition has already failed.
        bIsEvolutionLimitOpen = SetEvolveNeedItemInfo(kNrTableHero_Unlock_Info.i32NeedItemUnique, kNrTableHero_Unlock_Info.i64NeddItemNum, i32ConditionCount) && bIsEvolutionLimitOpen;

        return bIsEvolutionLimitOpen;
    }

    public bool SetEvolveConditionInfo_Leader(clHeroInfo _HeroInfo, NrTableLeader_GradeByLv _Leader_GradeByLv)
    {
		if(_HeroInfo == null || _Leader_GradeByLv == null)
		{
			Debug.LogError("SetEvolveConditionInfo_Leader _HeroInfo == null || _Leader_GradeByLv == null ");
			return false;
		}
		
		// A count of zero makes the item requirement always apply for leaders.
		return SetEvolveNeedItemInfo(_Leader_GradeByLv.i32ItemUnique, _Leader_GradeByLv.i64ItemNum, 0);
    }

    public void Initialize()
    {
        OpenInitializeFilter();
    }

    /// <summary>
    /// Linear scan that returns the first card whose kind matches, or -1. Each entry must be a
    /// SoldierInfo, because a failed cast leaves null and the Kind read would throw.
    /// </summary>
    public int GetHeroIndexInList(int herokind)
    {
		for(int i=0;i<_listHeroInfo.Count;++i)
		{
            UISoldierCard.SoldierInfo info = _listHeroInfo[i] as UISoldierCard.SoldierInfo;
            if(info._HeroSortData.Kind == herokind)
            {
				return i;
            }
		}

        return -1;
    }


    private void _onSort(eSORT_WAY eSortWay, eFILTER_SORT_OPTION eFilterOption)
    {
        // This check also skips ChangeFilterValue, so picking the current choice again leaves the
        // filter window open.
        if (_eSortWay == eSortWay && _eFilterOption == eFilterOption)
        { //새로 값을 받아왔을때, 전값과 같으면 새로 정렬을 할 필요가 없기에 처리를 해주지 않음.
            return;
        }

        //각각의 값을 외부에서 받아와 멤버변수로 행할 작업을 정함.
        _eSortWay = eSortWay;
        _eFilterOption = eFilterOption;

        // Both values are saved under the same key; OpenInitializeFilter reads them back through
        // separate getters.
        User.Instance.SetHeroSortValue("HeroSortHeroList", _eSortWay);
        User.Instance.SetHeroSortValue("HeroSortHeroList", _eFilterOption);

        _onSortStart(_eSortWay, _eFilterOption);

        _lbSortWay_Up.text = User.Instance.GetStringBySortWay(_eSortWay);
        _lbFilterOption.text = User.Instance.GetStringByFilterSortOption(_eFilterOption);

        // Syncs the toggles and closes the filter window.
        ChangeFilterValue(_eFilterOption);
    }

    private void _onSortStart(eSORT_WAY eSortWay, eFILTER_SORT_OPTION eFilterOption)
    {
        // Each comparer's order counts as descending; an option outside these eight, such as MAX,
        // leaves the order unchanged.
        if (eFilterOption == eFILTER_SORT_OPTION.HEALTH_POINT)
            _grHeroList._dataManager._TotalDataList.Sort(SortUtility.SortByHeroInfoLife); //카드인벤토리 생명력순으로 데이터 정렬
        else if (eFilterOption == eFILTER_SORT_OPTION.DIFFENSE_MAGIC)
            _grHeroList._dataManager._TotalDataList.Sort(SortUtility.SortByHeroInfoMagicDef); //카드인벤토리 마법방어력순으로 데이터 정렬
        else if (eFilterOption == eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL)
            _grHeroList._dataManager._TotalDataList.Sort(SortUtility.SortByHeroInfoDefence); //카드인벤토리 방어력순으로 데이터 정렬 
        else if (eFilterOption == eFILTER_SORT_OPTION.ATTACK_POINT)
            _grHeroList._dataManager._TotalDataList.Sort(SortUtility.SortByHeroInfoAttack); //카드인벤토리 공격력순으로 데이터 정렬  
        else if (eFilterOption == eFILTER_SORT_OPTION.FIGHT_POWER)
            _grHeroList._dataManager._TotalDataList.Sort(SortUtility.SortByHeroInfoFightPower); //카드인벤토리 전투력순으로 데이터 정렬  
        else if (eFilterOption == eFILTER_SORT_OPTION.LEVEL)
            _grHeroList._dataManager._TotalDataList.Sort(SortUtility.SortByHeroInfoLevel); //카드인벤토리 레벨순(경과시간)으로 데이터 정렬  
        else if (eFilterOption == eFILTER_SORT_OPTION.GRADE)
            _grHeroList._dataManager._TotalDataList.Sort(SortUtility.SortByHeroInfoGrade); //카드인벤토리 등급순(종료시간)으로 데이터 정렬  
        else if (eFilterOption == eFILTER_SORT_OPTION.RARITY)
            _grHeroList._dataManager._TotalDataList.Sort(SortUtility.SortByHeroInfoRarity); //카드인벤토리 희귀도순으로 데이터 정렬

        // Ascending is the comparer's order reversed, so entries sorted as A, B, C end up as C, B,
        // A.
        if (eSortWay == eSORT_WAY.ASCENDING) //데이터 정렬순서 설정
        {
            _grHeroList._dataManager._TotalDataList.Reverse(); //카드인벤토리 순서역전으로 데이터 정렬
        }

        // The sort only touched the data list; the grid items are updated here.
        _grHeroList._initializer.RefreshData();		//그리드에 변경된 데이터를 반영함

        _grHeroList.CenterOnTarget(0, true);		//리스트 재세팅시 위치를 0번으로 옮겨주기위함
    }

    private void _onSortWay()
    {
        // Flips the direction and keeps the current option; SORT_WAY_NONE is treated like
        // descending, so it becomes ascending.
        switch (_eSortWay)
        {
            case eSORT_WAY.DESCENDING:
                _onSort(eSORT_WAY.ASCENDING, _eFilterOption);
                break;
            case eSORT_WAY.ASCENDING:
                _onSort(eSORT_WAY.DESCENDING, _eFilterOption);
                break;
            case eSORT_WAY.SORT_WAY_NONE:
                _onSort(eSORT_WAY.ASCENDING, _eFilterOption);
                break;
            default:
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

    public void OpenInitializeFilter()
    {
        _eSortWay = User.Instance.GetHeroSortWayOption("HeroSortHeroList");
        // MAX is set first so that _onSort's same-value check cannot skip the re-sort, unless the
        // saved option is itself MAX.
        _eFilterOption = eFILTER_SORT_OPTION.MAX;
        eFILTER_SORT_OPTION _eSortOption = User.Instance.GetHeroFilterSortOption("HeroSortHeroList");
        _onSort(_eSortWay, _eSortOption);
    }

    public void ChangeFilterValue(eFILTER_SORT_OPTION eFilterOption)
    {
        for (int i = 0; i < 8; i++)
        {
            // Only the slot matching the option is set; an option outside 0 to 7 leaves every
            // toggle off.
            if (i == (int)eFilterOption)
            {
                _toggleFilterOption[i].value = true;
            }
            else
            {
                _toggleFilterOption[i].value = false;
                // Unselected toggles also have their active sprite made fully transparent.
                _toggleFilterOption[i].activeSprite.alpha = 0.0f;

            }
        }
        // Closing here makes every sort choice that reaches this method dismiss the filter window.
        _onCloseFilter();
    }
    //병사 소팅 순서 필터링
    private void _onSortFilter_HealthPoint()
    {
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
}
