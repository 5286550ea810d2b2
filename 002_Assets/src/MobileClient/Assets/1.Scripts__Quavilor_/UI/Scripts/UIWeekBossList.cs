/*
 * Builds the weekly, day-based boss list in the raid entry form, along with its
 * remaining-challenge label and the button that buys more challenges. Init loads the row prefab
 * and binds controls from the owning form. AddWeekRaidList takes parallel arrays of map IDs and
 * open flags, one for each raid day, rebuilds the grid and picks a selection. The selection keeps
 * its day across rebuilds. _onClickWeekBossInfo updates it, highlights that day's row and forwards
 * the map to the raid entry form. Buying goes through a confirm popup, and its callback sends the
 * purchase request.
 */
using System.Collections.Generic;

public class UIWeekBossList
{
    UnityEngine.Transform _tfWeekBossList = null;
    ScrollGrid.CustomGrid _cgWeekBossList = null;
    UILabel _lbUsePointCnt = null;
    UIButton _btnBuyPoint = null;

    UnityEngine.GameObject _goWeekBossObject = null;
    List<object> _ListWeekBossObject = new List<object>();

    /// <summary>
    /// Keeps the selected day across list rebuilds. Its raidDayType decides which fresh entry
    /// becomes the selection again.
    /// </summary>
    UIRaidWeekSelect.clRaidWeekBossData _clSelectWeekBossData = new UIRaidWeekSelect.clRaidWeekBossData();

    public void Init(UIForm form)
    {
        _Initialize();
        _bindUIControls(form);
        _bindUIEvents(form);
    }

    void _bindUIControls(UIForm form)
    {
        form.BindControl(ref _tfWeekBossList, "Week_Raid");
        form.BindControl(ref _cgWeekBossList, "Grid_Week_Raid_List");
        form.BindControl(ref _lbUsePointCnt, "Label_UsePoint");
        form.BindControl(ref _btnBuyPoint, "Btn_Buy_RaidPoint");
    }
    void _bindUIEvents(UIForm form)
    {
        form.BindEvent(_btnBuyPoint, _btnClick_BuyPoint);
    }
    void _Initialize()
    {
        _goWeekBossObject = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/Raid_Week_Select") as UnityEngine.GameObject;
        _clSelectWeekBossData.Init();
    }

    /// <summary>
    /// Resets the grid with the row prefab and scrolls to the first row before new entries are
    /// inserted.
    /// </summary>
    void _InitGrid()
    {
        _cgWeekBossList.RemoveRange(0, _ListWeekBossObject.Count);
        _cgWeekBossList.Init(_ListWeekBossObject, _goWeekBossObject);
        _cgWeekBossList.CenterOnTarget(0, true);

    }

    /// <summary>
    /// weeklyMapID and isRaidOpen must each hold at least eRaidDay.eMax items, indexed by day
    /// value, or the loop throws on the shorter array.
    /// </summary>
    public void AddWeekRaidList(int[] weeklyMapID, bool[] isRaidOpen)
    {
        // When no day reset is reported, the count label is refreshed here.
        _DayRaidDataCheck();

        SetActiveUI(true);

        _InitGrid();

        List<UIRaidWeekSelect.clRaidWeekBossData> ListWeekBossData = new List<UIRaidWeekSelect.clRaidWeekBossData>();
        for (int i = 0; i < (int)UIRaid_DaySelect.eRaidDay.eMax; ++i)
        {
            // 테이블 데이타
            UIRaidWeekSelect.clRaidWeekBossData ptTableData = new UIRaidWeekSelect.clRaidWeekBossData();
            ptTableData.raidDayType = (UIRaid_DaySelect.eRaidDay)i;
            ptTableData.i32ScenarioID = 0;
            ptTableData.i32MapID = weeklyMapID[i];
            ptTableData.isOpen = isRaidOpen[i];
            ptTableData.OnClick = _onClickWeekBossInfo;
            ListWeekBossData.Add(ptTableData);

            // The kept day takes the fresh map ID and open flag from this rebuild.
            if (_clSelectWeekBossData.raidDayType == ptTableData.raidDayType)
            {
                _clSelectWeekBossData.SetData(ptTableData);
            }
        }
        List<object> rankingInfoObj = new List<object>();
        for (int i = 0; i < ListWeekBossData.Count; ++i)
        {
            rankingInfoObj.Add(ListWeekBossData[i]);

            // Falls back when the kept day is out of range or closed. Each open entry is applied
            // to the selection, in order, while that condition still holds.
            if ((int)UIRaid_DaySelect.eRaidDay.eMax <= (int)_clSelectWeekBossData.raidDayType || 0 > (int)_clSelectWeekBossData.raidDayType || false == _clSelectWeekBossData.isOpen)
            {
                if (ListWeekBossData[i].isOpen)
                    _clSelectWeekBossData.SetData(ListWeekBossData[i]);
            }
        }
        _cgWeekBossList.InsertRange(0, rankingInfoObj);
        _cgWeekBossList.CenterOnTarget(0, true);

        // The resulting selection is always pushed through the click handler, which highlights its
        // row and updates the entry form.
        _onClickWeekBossInfo(_clSelectWeekBossData);
    }

    /// <summary>
    /// Shows the remaining challenges: the stored DayRaidNum, or the table's initial count when
    /// DayRaidUpdateTime is 0. The value fills the "num" parameter of the text. Example: update
    /// time 0 and an initial constant of 3 show 3, whatever DayRaidNum holds.
    /// </summary>
    public void SetUsePointCnt()
    {
        Teldetec.COMMON.UserDayRaidData clDayRaidData = User.Instance.m_UserDayRaidManager.GetData();
        string strTemp = string.Empty;

        int i32MaxChallengeCnt = clDayRaidData.DayRaidNum;
        if(0 == clDayRaidData.DayRaidUpdateTime)
        {
            i32MaxChallengeCnt = foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(Teldetec.COMMON.eCommonConstantType.DAYRAIDWILL_USEPOINT_INIT);
        }

        foundation.NrTSingleton<TextParser>.Instance.ReplaceParam(ref strTemp, foundation.NrTSingleton<TableText>.Instance.GetTextByInterface(foundation.ConstString.TEXT_ID.TODAY_REMAIN_CHALLENGE_COUNT), "num", i32MaxChallengeCnt);
        _lbUsePointCnt.text = strTemp;
    }

    void _DayRaidDataCheck()
    {
        bool isDayReset = User.Instance.m_UserDayRaidManager.DayRaidDataCheck();
        if (isDayReset == false)
        {
            SetUsePointCnt();
        }
    }
    /// <summary>
    /// Refuses when the update time is 0, when DayRaidNum has reached the initial count, or when
    /// AddChargeCnt has reached the buy limit. Otherwise the confirm popup shows the purchases
    /// left, the limit minus AddChargeCnt. Example: a limit of 5 with 2 already used shows 3.
    /// </summary>
    void _btnClick_BuyPoint()
    {
        int i32Price = foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(Teldetec.COMMON.eCommonConstantType.DAYRAIDWILL_USEPOINT_BUY);

        Teldetec.COMMON.UserDayRaidData clDayRaidData = User.Instance.m_UserDayRaidManager.GetData();

        int MaxBuyCnt = foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(Teldetec.COMMON.eCommonConstantType.DAYRAIDWILL_USEPOINT_INIT);
        int MaxChargeCnt = foundation.NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(Teldetec.COMMON.eCommonConstantType.DAYRAIDWILL_USEPOINT_BUYLIMIT);

        if (0 == clDayRaidData.DayRaidUpdateTime || clDayRaidData.DayRaidNum >= MaxBuyCnt)
        {
            // 요일 도전권이 가득참
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify(foundation.ConstString.NOTIFY_ID.DAY_NOT_BUY), 2.5f);
            return;
        }
        if (clDayRaidData.AddChargeCnt >= MaxChargeCnt)
        {
            // 구매가능횟수 초과
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify(foundation.ConstString.NOTIFY_ID.DAY_NOT_BUY_MAX_COUNT), 2.5f);
            return;
        }


        string strContent = string.Empty;
        foundation.NrTSingleton<TextParser>.Instance.ReplaceParam(ref strContent, foundation.NrTSingleton<TableText>.Instance.GetTextByInterface(foundation.ConstString.TEXT_ID.DAY_CHALLENGE_BUY_MAX_COUNT), "limitnum", (MaxChargeCnt - clDayRaidData.AddChargeCnt));
        UIFormManager.Instance.OpenUseArtPopup(i32Price
          , foundation.NrTSingleton<TableText>.Instance.GetTextByInterface(foundation.ConstString.TEXT_ID.DAY_CHALLENGE_BUY_INFO)
          , strContent
          , callback_BuyPoint
          , foundation.NrTSingleton<TableText>.Instance.GetTextByInterface(foundation.ConstString.TEXT_ID.DAY_CHALLENGE_BUY_CONFIRM));
    }
    /// <summary>
    /// Runs only when the popup is confirmed.
    /// </summary>
    void callback_BuyPoint(UnityEngine.GameObject obj)
    {
        PROTOCOL.GAME.GS_DAYRAIDCNT_USEPOINT_BUY_REQ sendPacket = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_DAYRAIDCNT_USEPOINT_BUY_REQ>();
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_DAYRAIDCNT_CHANGE_GEM_TO_POINT_REQ, sendPacket);
        Core.Memory.ObjectPools.Release(sendPacket);
    }

    void _onClickWeekBossInfo(UIRaidWeekSelect.clRaidWeekBossData weekBossData)
    {
        _clSelectWeekBossData.SetData(weekBossData);
        _SetSelectList();

        UIEnterBattle_Raid enterBattle = UIFormManager.Instance.GetUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
        if (enterBattle != null && enterBattle.isActiveAndEnabled == true)
        {
            enterBattle.SetMapInfo(weekBossData.i32ScenarioID, weekBossData.i32MapID, 1);
        }
    }
    /// <summary>
    /// Highlights only the rows whose day equals the selected day. It does nothing while the list
    /// root is inactive in the hierarchy or before any rows exist.
    /// </summary>
    void _SetSelectList()
    {
        // 비활성 상황에서는 처리하지 않는다.
        if (false == this._tfWeekBossList.gameObject.activeInHierarchy)
        {
            return;
        }

        if (null == _cgWeekBossList._rollingObjManager._rollingObjList)
            return;

        int i32Count = _cgWeekBossList._rollingObjManager._rollingObjList.Count;
        for (int i = 0; i < i32Count; ++i)
        {
            // Rows without a UIRaidWeekSelect component are skipped, and every other row is
            // explicitly set on or off.
            UIRaidWeekSelect baseObj = _cgWeekBossList._rollingObjManager._rollingObjList[i]._obj.GetComponent<UIRaidWeekSelect>();
            if (baseObj == null)
                continue;

            bool isSelected = false;
            if (baseObj.GetDayType() == _clSelectWeekBossData.raidDayType)
                isSelected = true;

            baseObj.SetSelect(isSelected);
        }
    }
    public void SetActiveUI(bool bValue)
    {
        _tfWeekBossList.gameObject.SetActive(bValue);
    }
}
