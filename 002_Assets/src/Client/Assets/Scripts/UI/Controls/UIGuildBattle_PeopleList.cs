/*
 * Selection form for choosing guild members for a guild battle. It keeps a fixed array of selected
 * slots, _selectGuildUser. SetAutoGuildPeople fills the slots automatically with eligible members,
 * replacing the weakest slot when all are full. Otherwise the player fills them by clicking rows
 * that SetGuildPeopleList builds. The rows are sorted by a stat and direction saved under
 * "HeroSortGuildBattle". Init must run first because it creates the slot objects, and for raid
 * battles the selection is passed to the Guild_Suppression form.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using foundation;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using Teldetec.COMMON;

public class UIGuildBattle_PeopleList : UIForm
{
    UIButton _btnConfirm;       // 확인 버튼
    UIButton _btnClose;         // 닫기 버튼

    UIButton _btnSortWay;           // 오름,내림차순 버튼
    UIButton _btnOpenFilter;
    UIButton _btnCloseFilter;
    Transform _trFilterOption;

    UILabel _lbSortWay_Up;
    UILabel _lbFilterOption;

    GameObject _goGuildPeople;
    /// <summary>
    /// Indexed by eFILTER_SORT_OPTION values; ChangeFilterValue loops over the same fixed size of
    /// 8.
    /// </summary>
    UIButton[] _btnSortFilter = new UIButton[8];
    UIToggle[] _toggleFilterOption = new UIToggle[8];

    ScrollGrid.CustomGrid _grGuildPeopleList;
    List<object> _lisGuildPeopleInfo = new List<object>();
    /// <summary>
    /// Rows persist between calls and are cleared only by InitSelectUserList, so that call is
    /// expected before SetGuildPeopleList rebuilds the list.
    /// </summary>
    List<UIGuildPeoples_List.clGuildPeople> _listGuildPeopleToSort = new List<UIGuildPeoples_List.clGuildPeople>();

    /// <summary>
    /// Holds the MAX value until SetAutoGuildPeople or SetGuildPeopleList sets the type from battle
    /// data.
    /// </summary>
    eGuildBattleType _guildBattleType = eGuildBattleType.eGuildBattleType_MAX;
    /// <summary>
    /// A slot counts as empty when its UserID is 0 or below; this form calls OnAcquire on a slot to
    /// clear it.
    /// </summary>
    GUILD_BATTLE_USER_INFO[] _selectGuildUser = new GUILD_BATTLE_USER_INFO[(int)eGuildBattleRank.BestMemverMaxCount];

    /// <summary>
    /// _onSort skips work when asked for the current pair, which is why OpenInitializeFilter resets
    /// the option to MAX first.
    /// </summary>
    eSORT_WAY _eSortWay = eSORT_WAY.DESCENDING;
    eFILTER_SORT_OPTION _eFilterOption = eFILTER_SORT_OPTION.LEVEL;

    public override void BindUIControls ()
    {
        BindControl<UIButton> (ref _btnConfirm, "Button_Close");
        BindControl<UIButton> (ref _btnClose, "Button_Close2");
        BindControl<ScrollGrid.CustomGrid> (ref _grGuildPeopleList, "Grid");

        BindControl<UIButton> (ref _btnSortWay, "Btn_UpOrDown");
        BindControl<Transform> (ref _trFilterOption, "Filter_Option");
        BindControl<UIButton> (ref _btnOpenFilter, "Btn_Order");
        // The close-filter button is looked up under the filter option panel rather than under the
        // form root.
        BindControl<UIButton> (_trFilterOption, ref _btnCloseFilter, "Sprite_Slot", 0);

        BindControl<UIButton> (ref _btnSortFilter[(int)eFILTER_SORT_OPTION.HEALTH_POINT], "Btn_Life");
        BindControl<UIButton> (ref _btnSortFilter[(int)eFILTER_SORT_OPTION.DIFFENSE_MAGIC], "Btn_MagicDefence");
        BindControl<UIButton> (ref _btnSortFilter[(int)eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL], "Btn_Defence");
        BindControl<UIButton> (ref _btnSortFilter[(int)eFILTER_SORT_OPTION.ATTACK_POINT], "Btn_Attack");
        BindControl<UIButton> (ref _btnSortFilter[(int)eFILTER_SORT_OPTION.FIGHT_POWER], "Btn_FightingPower");
        BindControl<UIButton> (ref _btnSortFilter[(int)eFILTER_SORT_OPTION.LEVEL], "Btn_Level");
        BindControl<UIButton> (ref _btnSortFilter[(int)eFILTER_SORT_OPTION.GRADE], "Btn_Grade");
        BindControl<UIButton> (ref _btnSortFilter[(int)eFILTER_SORT_OPTION.RARITY], "Btn_Rarity");

        // Each toggle is bound to the same child as the sort button for that option.
        BindControl<UIToggle> (ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.HEALTH_POINT], "Btn_Life");
        BindControl<UIToggle> (ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.DIFFENSE_MAGIC], "Btn_MagicDefence");
        BindControl<UIToggle> (ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL], "Btn_Defence");
        BindControl<UIToggle> (ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.ATTACK_POINT], "Btn_Attack");
        BindControl<UIToggle> (ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.FIGHT_POWER], "Btn_FightingPower");
        BindControl<UIToggle> (ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.LEVEL], "Btn_Level");
        BindControl<UIToggle> (ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.GRADE], "Btn_Grade");
        BindControl<UIToggle> (ref _toggleFilterOption[(int)eFILTER_SORT_OPTION.RARITY], "Btn_Rarity");

        BindControl<UILabel> (ref _lbSortWay_Up, "Label_Up");
        BindControl<UILabel> (ref _lbFilterOption, "Label_Order");
    }

    // UI 이벤트 연결
    public override void BindUIEvents ()
    {
        BindEvent (_btnConfirm, BtnClick_Confirm);
        BindEvent (_btnClose, BtnClick_Close);

        BindEvent (_btnSortWay, _onSortWay);
        BindEvent (_btnOpenFilter, _onOpenFilter);
        BindEvent (_btnCloseFilter, _onCloseFilter);
        BindEvent(_btnSortFilter[(int)eFILTER_SORT_OPTION.HEALTH_POINT], _onSortFilter_HealthPoint);
        BindEvent(_btnSortFilter[(int)eFILTER_SORT_OPTION.DIFFENSE_MAGIC], _onSortFilter_DiffenseMagic);
        BindEvent(_btnSortFilter[(int)eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL], _onSortFilter_DiffensePhysical);
        BindEvent(_btnSortFilter[(int)eFILTER_SORT_OPTION.ATTACK_POINT], _onSortFilter_AttackPoint);
        BindEvent(_btnSortFilter[(int)eFILTER_SORT_OPTION.FIGHT_POWER], _onSortFilter_FightPower);
        BindEvent(_btnSortFilter[(int)eFILTER_SORT_OPTION.LEVEL], _onSortFilter_Level);
        BindEvent(_btnSortFilter[(int)eFILTER_SORT_OPTION.GRADE], _onSortFilter_Grade);
        BindEvent (_btnSortFilter[(int)eFILTER_SORT_OPTION.RARITY], _onSortFilter_Rarity);
    }

    public override void Init ()
    {
        // Row prefab the grid instantiates for each member entry.
        _goGuildPeople = ResourceCache.LoadFromResources( "Mobile/UI/Controls/GuildPeoples_List") as GameObject;

        // Slot objects are created only here; later resets reuse them through OnAcquire.
        for(int i = 0; i < (int)eGuildBattleRank.BestMemverMaxCount; ++i)
        {
            _selectGuildUser[i] = new GUILD_BATTLE_USER_INFO();
            _selectGuildUser[i].OnAcquire();
        }

        base.Init ();
    }

    /// <summary>
    /// Clears every slot and the collected rows, ready for a new fill.
    /// </summary>
    public void InitSelectUserList()
    {
        for(int i = 0; i < (int)eGuildBattleRank.BestMemverMaxCount; ++i)
        {
            _selectGuildUser[i].OnAcquire();
        }

        if(_listGuildPeopleToSort != null)
            _listGuildPeopleToSort.Clear();
    }

    /// <summary>
    /// Fills empty slots in list order with eligible members. Once every slot is full, a candidate
    /// replaces the selected member with the lowest combined fight power, but only if the candidate
    /// is strictly stronger. Entries with a UserID of 0 or below and the current user are skipped.
    /// </summary>
    public void SetAutoGuildPeople(GUILD_BATTLE_DATA battleData, List<GUILD_BATTLE_USER_INFO> userList)
    {
        _guildBattleType = (eGuildBattleType)battleData.i32GuildBattleType;

        System.DateTime tNow = COMMON_Type.GetCorrectTime();

        // 길드원 정보
        for(int i = 0; i < userList.Count; ++i)
        {
            if(userList[i].UserID <= 0)
                continue;

            if(userList[i].UserID == User.Instance.UserID)
                continue;

            bool bCanFight = true;

            // 오늘 날짜의 공략이 존재한다면 false
            // Match info
            for(int j = 0; j < (int)eGuildBattleRank.MaxCount; ++j)
            {
                // A member with an in-use match entry whose server time falls on today's date, by
                // GetCorrectTime, cannot fight again.
                if( battleData.GuildBattleMatchData[j].MatchUserID == userList[i].UserID &&
                    battleData.GuildBattleMatchData[j].byIsUse == (byte)eGuildBattleMatchUseType.Use )
                {
                    System.DateTime tMatch = COMMON_Type.GetDateTimeByTicks( battleData.GuildBattleMatchData[j].MatchServerTime );

                    if(tMatch.Date == tNow.Date)
                    {
                        bCanFight = false;
                        break;
                    }
                }
            }

            // 영웅 2명을 갖고 있는게 아니라면 출전 불가
            // Hero Count Check
            for(int j = 0; j < 2; ++j)
            {
                // Both of the first two hero entries need a hero ID above zero; the loop does not
                // break early, but the result is the same.
                if( userList[i]._AI_HERO_DATA._Hero[j].i64HeroID <= 0 )
                {
                    bCanFight = false;
                }
            }

            if(bCanFight == false)
                continue;

            // 전투력 체크
            // Fight Power
            long lTotalFightPower = 0;
            // The combined fight power of the two heroes is summed into a long.
            for(int j = 0; j < 2; ++j)
            {
                lTotalFightPower += userList[i]._AI_HERO_DATA._Hero[j].i32FightPower;
            }

            // 길드원을 셋팅할 슬롯의 인덱스를 받아오는 과정
            // 슬롯이 꽉차있다면 가장 낮은 전투력을 가진 슬롯에 덮어씀
            int nSlotIndex = _GetEmptySlot();
            // Example: if the slots hold totals 900, 500 and 700 and the candidate has 600,
            // _GetMinAtkSlot returns the 500 slot and, since 500 < 600, the candidate takes it; a
            // candidate with 500 or less is dropped.
            if(nSlotIndex < 0)
            {
                long lMinFightPoint = 0;
                int nMinAtkSlot = _GetMinAtkSlot(ref lMinFightPoint);

                if(nMinAtkSlot >= 0 && lMinFightPoint < lTotalFightPower)
                {
                    nSlotIndex = nMinAtkSlot;
                }
            }

            if(nSlotIndex >= 0)
            {
                // Set copies the member's data into the existing slot object.
                _selectGuildUser[nSlotIndex].Set(userList[i]);
                continue;
            }
        }

        // 선택된 길드원 정보를 보내 UIGuild_Suppression의 정보도 셋팅
        if(_guildBattleType == eGuildBattleType.RAID)
        {
			// Raid only: the automatic pick goes to the suppression form when GetUIForm returns
			// it.
			UIGuild_Suppression tempSuppressionUI = UIFormManager.Instance.GetUIForm<UIGuild_Suppression>("Guild_Suppression", "UI Root (2D)", TsLoadRequest.LoadType.None);
			if (tempSuppressionUI != null)
				tempSuppressionUI.SetBattleMember(_selectGuildUser);
        }
    }

    /// <summary>
    /// Builds the grid rows while skipping invalid IDs and the current user. Selected members go to
    /// the front, other members follow, and members without two heroes go last; then the saved sort
    /// is applied. When selectGuildPeople holds exactly one ID per slot, matching members are also
    /// written into the slot at the same index.
    /// </summary>
    public void SetGuildPeopleList(GUILD_BATTLE_DATA battleData, List<GUILD_BATTLE_USER_INFO> userList, long[] selectGuildPeople)
    {
        _guildBattleType = (eGuildBattleType)battleData.i32GuildBattleType;

        int maxMemberIndex = 0;

        // Both battle types use the same slot count; any other type leaves it 0, which disables
        // the preselection below.
        if(_guildBattleType == eGuildBattleType.RAID)
            maxMemberIndex = (int)eGuildBattleRank.BestMemverMaxCount;
        else if(_guildBattleType == eGuildBattleType.PVP)
            maxMemberIndex = (int)eGuildBattleRank.BestMemverMaxCount;

        // Returns before any rows are built if the grid was not bound.
        if(_grGuildPeopleList == null)
            return ;

        #region 리스트 셋팅 및 정렬(조건에 맞는 사람들만 정렬. 그 이외의 사람들은 따로 특수 표시)

        int nCount = userList.Count;
        List<UIGuildPeoples_List.clGuildPeople> listLastNoCanBattle = new List<UIGuildPeoples_List.clGuildPeople>();

        for(int i = 0; i < nCount; i++)
        {
            if(userList[i].UserID <= 0)
                continue;

            if(userList[i].UserID == User.Instance.UserID)
                continue;

            bool bCanFight = true;

            // 영웅 2명을 갖고 있는게 아니라면 출전 불가
            // Hero Count Check
            for(int j = 0; j < 2; ++j)
            {
                if( userList[i]._AI_HERO_DATA._Hero[j].i64HeroID <= 0 )
                {
                    bCanFight = false;
                }
            }

            // 자동 셋팅 설정에서 쓰려는 것
            if(selectGuildPeople != null && selectGuildPeople.Length == maxMemberIndex)
            {
                for(int j = 0; j < maxMemberIndex; ++j)
                {
                    if(selectGuildPeople[j] == userList[i].UserID)
                    {
                        _selectGuildUser[j].Set(userList[i]);
                        break;
                    }
                }   
            }

            // 리스트에 해당 유저의 데이터를 정렬하기 위한 준비
            GUILD_BATTLE_MATCH_DATA matchData = new GUILD_BATTLE_MATCH_DATA();

            // 현재 정렬될 리스트의 MatchUserID와 같은 유저의 매치 데이터를 찾아 UIGuildPeoples_List.clGuildPeople에 셋팅
            matchData.MatchUserID = userList[i].UserID;
            // Only the first match entry found for this member is attached.
            for(int j = 0; j < (int)eGuildBattleRank.MaxCount; ++j)
            {
                if(battleData.GuildBattleMatchData[j].MatchUserID == userList[i].UserID)
                {
                    matchData.Add( battleData.GuildBattleMatchData[j] );
                    break;
                }
            }

            // The sort data describes only the first hero; CalcHeroSortData fills in the stats the
            // comparators use.
            UIGuildPeoples_List.clGuildPeople guildPeople = new UIGuildPeoples_List.clGuildPeople();
            guildPeople.guildBattleUserInfo.Set( userList[i] );
            guildPeople.guildMatchData.Add(matchData);
            guildPeople.OnClick = this._onClickSelectUser;
            guildPeople.GuildBattleType = battleData.i32GuildBattleType;
            // engine HeroSort
            guildPeople._HeroSortData.i64HeroID = 0; 
            guildPeople._HeroSortData.Kind = userList[i]._AI_HERO_DATA._Hero[0].Kind; 
            guildPeople._HeroSortData.Level = userList[i]._AI_HERO_DATA._Hero[0].i16Level;
            guildPeople._HeroSortData.FightPower = userList[i]._AI_HERO_DATA._Hero[0].i32FightPower;
            guildPeople._HeroSortData.byGrade = (byte)userList[i]._AI_HERO_DATA._Hero[0].iGrade;
            guildPeople._HeroSortData.i32HeroRarity = (int)userList[i]._AI_HERO_DATA._Hero[0].byRarity; 
            User.Instance.CalcHeroSortData(guildPeople._HeroSortData);

            // 싸울 수 없는 유저라면 따로 걸러낸다.
            if(bCanFight == false)
                listLastNoCanBattle.Add(guildPeople);
            else
            {
                // my GuildPeople always first!
                if(IsSelectUserByUserID(userList[i].UserID))
                {
                    // Inserting at 0 places selected members at the top in reverse order of
                    // arrival; this is the grid order before OpenInitializeFilter sorts it.
                    _listGuildPeopleToSort.Insert(0, guildPeople);
                }
                // other GuildPeople!
                else
                {
                    _listGuildPeopleToSort.Add(guildPeople);
                }
            }
        }

        // Members who cannot fight are appended after all fit members.
        for(int i = 0; i < listLastNoCanBattle.Count; ++i)
        {
            _listGuildPeopleToSort.Add(listLastNoCanBattle[i]);
        }

        #endregion

        List<object> lisGuildPeopleInfo = new List<object>();

        for (int i = 0; i < _listGuildPeopleToSort.Count; ++i)
        {
            // Each row gets its own copy through Set, so grid entries are separate objects from
            // _listGuildPeopleToSort.
            UIGuildPeoples_List.clGuildPeople temp = new UIGuildPeoples_List.clGuildPeople();
            temp.Set(_listGuildPeopleToSort[i]);
            lisGuildPeopleInfo.Add(temp);
        }
        
        // Old rows are removed and the grid is re-initialised with the prefab before the new rows
        // are inserted at the front.
        _grGuildPeopleList.RemoveRange (0, _lisGuildPeopleInfo.Count);
        _grGuildPeopleList.Init (_lisGuildPeopleInfo, _goGuildPeople);
        _grGuildPeopleList.InsertRange (0, lisGuildPeopleInfo);

        // The list is always re-sorted here, because OpenInitializeFilter forces the option to MAX
        // before it applies the saved one.
        OpenInitializeFilter();
    }

    #region 길드원 선택 리스트

    // 길드원을 리스트에서 선택할 시 이벤트 메소드
    bool _onClickSelectUser(GUILD_BATTLE_USER_INFO battleUserInfo)
    {
        int nIndex = GetIndexByUserID(battleUserInfo.UserID);
        if(IsSelectUserByUserID(battleUserInfo.UserID) == true)
        {
            _selectGuildUser[nIndex].OnAcquire();

            return false;
        }
        else
        {
            nIndex = _GetEmptySlot();
            if (nIndex < 0)
            {
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("252"), 2.5f, 0f);
                return false;
            }
            else
            {
                _selectGuildUser[nIndex].Set(battleUserInfo);
                return true;
            }
        }
    }

    // 슬롯중 비어있는 슬롯을 찾아 인덱스 반환
    // 모든 슬롯이 다 차있다면 -1 반환
    int _GetEmptySlot()
    {
        // The lowest empty index wins, so slots fill from the front.
        for (int i = 0; i < (int)eGuildBattleRank.BestMemverMaxCount; ++i)
        {
            if (_selectGuildUser[i].UserID <= 0)
            {
                return i;
            }
        }

        return -1;
    }

    // 유저 ID로 선택된 길드원 인덱스를 반환
    public int GetIndexByUserID(long userID)
    {
        // Returns the first slot with that ID; an ID of 0 or below would match an empty slot.
        for(int i = 0; i < (int)eGuildBattleRank.BestMemverMaxCount; ++i)
        {
            if(_selectGuildUser[i].UserID == userID)
                return i;
        }

        return -1;
    }

    // 유저가 선택된 유저인지 반환
    public bool IsSelectUserByUserID(long userID)
    {
        int nIndex = GetIndexByUserID(userID);
        if(nIndex >= 0)
        {
            return true;
        }

        return false;
    }

    // 선택된 길드원 리스트 중 가장 낮은 전투력을 가진 인덱스를 반환
    int _GetMinAtkSlot(ref long minAtkPoint)
    {
        // Starts at long.MaxValue so any occupied slot lowers it. With no occupied slot the method
        // returns -1 and the value stays at long.MaxValue. Ties keep the earlier slot because the
        // comparison is strict.
        minAtkPoint = long.MaxValue;
        int atkMinIndex = -1;
        for (int i = 0; i < (int)eGuildBattleRank.BestMemverMaxCount; ++i)
        {
            if (_selectGuildUser[i].UserID <= 0)
                continue;

            long lTotalFightPower = 0;
            for(int j = 0; j < 2; ++j)
            {
                lTotalFightPower += _selectGuildUser[i]._AI_HERO_DATA._Hero[j].i32FightPower;
            }
        
            if (minAtkPoint > lTotalFightPower)
            {
                minAtkPoint = lTotalFightPower;
                atkMinIndex = i;
            }
        }

        return atkMinIndex;
    }

    #endregion

    public void BtnClick_Confirm()
    {
        // Confirm passes the selection on only for raid battles; both confirm and close shut the
        // form.
        if(_guildBattleType == eGuildBattleType.RAID)
        {
			UIGuild_Suppression tempSuppressionUI = UIFormManager.Instance.GetUIForm<UIGuild_Suppression>("Guild_Suppression", "UI Root (2D)", TsLoadRequest.LoadType.None);
			if (tempSuppressionUI != null)
				tempSuppressionUI.SetBattleMember(_selectGuildUser);
        }

        Close ();
    }

    public void BtnClick_Close()
    {
        Close ();
    }

    public void Initialize()
    {
        OpenInitializeFilter();
    }

    #region [ 길드원 리스트 정렬용 메소드들 ]

    void _onSort( eSORT_WAY eSortWay, eFILTER_SORT_OPTION eFilterOption )
    {
        // A request for the current pair saves nothing, sorts nothing and leaves the labels
        // unchanged.
        if( _eSortWay == eSortWay && _eFilterOption == eFilterOption )
            return;
        
        _eSortWay = eSortWay;
        _eFilterOption = eFilterOption;

        // Both choices are saved under one key, so the next OpenInitializeFilter restores them.
        User.Instance.SetHeroSortValue("HeroSortGuildBattle", _eSortWay);
        User.Instance.SetHeroSortValue("HeroSortGuildBattle", _eFilterOption);

        _onSortStart(_eSortWay, _eFilterOption);
        _lbSortWay_Up.text = User.Instance.GetStringBySortWay(_eSortWay);
        _lbFilterOption.text = User.Instance.GetStringByFilterSortOption(_eFilterOption);
        ChangeFilterValue( _eFilterOption );
    }

    void _onSortStart(eSORT_WAY eSortWay, eFILTER_SORT_OPTION eFilterOption)
    {
        // Sorts the grid's data list in place with the comparator for the option; MAX leaves the
        // order unchanged but still goes through the reverse and refresh below.
        if (eFilterOption == eFILTER_SORT_OPTION.HEALTH_POINT)
            _grGuildPeopleList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoLife);
        else if(eFilterOption == eFILTER_SORT_OPTION.DIFFENSE_MAGIC)
            _grGuildPeopleList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoMagicDef);
        else if(eFilterOption == eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL)
            _grGuildPeopleList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoDefence);
        else if(eFilterOption == eFILTER_SORT_OPTION.ATTACK_POINT)
            _grGuildPeopleList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoAttack);
        else if (eFilterOption == eFILTER_SORT_OPTION.FIGHT_POWER)
            _grGuildPeopleList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoFightPower);
        else if (eFilterOption == eFILTER_SORT_OPTION.LEVEL)
            _grGuildPeopleList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoLevel);
        else if (eFilterOption == eFILTER_SORT_OPTION.GRADE)
            _grGuildPeopleList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoGrade);
        else if (eFilterOption == eFILTER_SORT_OPTION.RARITY)
            _grGuildPeopleList._dataManager._TotalDataList.Sort(MelreLix.SortUtility.SortByHeroInfoRarity);

        // Ascending order comes from reversing the list after sorting; descending uses the
        // comparator's order as it is.
        if (eSortWay == eSORT_WAY.ASCENDING)
            _grGuildPeopleList._dataManager._TotalDataList.Reverse();

        // After every sort the grid is refreshed and centred on the first row.
        _grGuildPeopleList._initializer.RefreshData ();
        _grGuildPeopleList.CenterOnTarget (0,true);
    }

    void _onSortWay()
    {
        // Flips the direction; MAX, the unset value, switches to ascending.
        switch (_eSortWay)
        {
            case eSORT_WAY.DESCENDING:
                _onSort(eSORT_WAY.ASCENDING, _eFilterOption);
                break;
            case eSORT_WAY.ASCENDING:
                _onSort(eSORT_WAY.DESCENDING, _eFilterOption);
                break;
            case eSORT_WAY.MAX:
                _onSort(eSORT_WAY.ASCENDING, _eFilterOption);
                break;
        }
    }

    void _onOpenFilter()
    {
        _trFilterOption.gameObject.SetActive(true);
    }

    void _onCloseFilter()
    {
        _trFilterOption.gameObject.SetActive(false);
    }

	public void OpenInitializeFilter()
	{
        // Setting _eFilterOption to MAX makes the same-pair check in _onSort fail, so the saved
        // sort is applied unless the saved option is MAX as well.
        _eSortWay = User.Instance.GetHeroSortWayOption("HeroSortGuildBattle");
        _eFilterOption = eFILTER_SORT_OPTION.MAX;
        eFILTER_SORT_OPTION eFilterOption = User.Instance.GetHeroFilterSortOption("HeroSortGuildBattle");

		_onSort(_eSortWay, eFilterOption);	
	}

    public void ChangeFilterValue(eFILTER_SORT_OPTION eFilterOption)
    {
        // Checks only the toggle for the active option and hides the active sprite of the others,
        // then closes the option panel; an option outside 0–7 leaves all eight unchecked.
        for (int i = 0; i < 8; ++i)
        {
            if (i == (int)eFilterOption)
            {
                _toggleFilterOption[i].value = true;
            }
            else
            {
                _toggleFilterOption[i].value = false;
                _toggleFilterOption[i].activeSprite.alpha = 0f;
            }
        }

        _onCloseFilter();
    }

    /// <summary>
    /// Each sort button keeps the current direction and changes only the stat used.
    /// </summary>
    void _onSortFilter_HealthPoint()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.HEALTH_POINT);
    }

    void _onSortFilter_DiffenseMagic()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.DIFFENSE_MAGIC);
    }

    void _onSortFilter_DiffensePhysical()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.DIFFENSE_PHYSICAL);
    }

    void _onSortFilter_AttackPoint()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.ATTACK_POINT);
    }

    void _onSortFilter_FightPower()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.FIGHT_POWER);
    }

    void _onSortFilter_Level()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.LEVEL);
    }

    void _onSortFilter_Grade()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.GRADE);
    }

    void _onSortFilter_Rarity()
    {
        _onSort(_eSortWay, eFILTER_SORT_OPTION.RARITY);
    }

    #endregion
}
