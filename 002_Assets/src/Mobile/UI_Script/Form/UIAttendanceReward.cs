/*
 * Shows the level or special attendance reward dialog. SetAttendanceInfo works out which schedule
 * and day apply, fills one of two scroll grids with that schedule's rewards and, when asked to,
 * sends the reward request to the game server. While a request or its animation is pending,
 * m_fDelayTime holds a future Time.time that makes the close button and CallbackClose refuse to
 * close. SetReward records the rewarded day. After a one second wait, ShowEffect stamps the
 * matching cell, and a second wait then checks whether another reward is due and requests it too.
 * Closing sets the user's attendance flag, reopens a raid invitation this form hid and runs the
 * close callback.
 */
using foundation;
using System;
using System.Collections;
using System.Collections.Generic;
using TsBundle;
using UnityEngine;

public class UIAttendanceReward : UIForm
{
    private Transform m_trDLGReward;
    private UIButton m_btClose;
    private UILabel m_lbTitle;
    private UILabel m_lbFinish;

    //특별출석
    private UIScrollViewEx m_svSpecialReward;
    private ScrollGrid.CustomGrid m_cgSpecialReward;

    //레벨 출석
    private UIScrollViewEx m_svLevelReward;
    private ScrollGrid.CustomGrid m_cgLevelReward;

    private UISprite m_spMain;
    /// <summary>
    /// Cell prefab loaded once in Init and passed to the grid's Init as the template for reward
    /// cells.
    /// </summary>
    private GameObject m_goReward = null;
    /// <summary>
    /// Backing list for the special grid. SetAttendanceListInfo empties and refills it, and
    /// ShowEffect later scans it for the cell of the rewarded day.
    /// </summary>
    private List<object> m_ListSpecialReward = new List<object>();
    private List<object> m_ListLevelReward = new List<object>();
    /// <summary>
    /// Time.time before which closing is refused, and 0 means no block. It is set three seconds
    /// ahead after a reward request and one second ahead after an effect finishes.
    /// </summary>
    private float m_fDelayTime = 0.0f;
    /// <summary>
    /// Set when SetAttendanceInfo closes an open raid invitation, so Close can reopen it.
    /// </summary>
    private bool _isOpenRaidInvitation;
    private Teldetec.COMMON.COMMON_Type.OnCloseCallback _onCloseCallback;

    private byte m_byAttendanceType = 0;

    /// <summary>
    /// Day whose reward is being claimed or shown. It starts from the stored day, is advanced by
    /// one when claiming, and is reset to 1 when a schedule rolls over or runs out.
    /// </summary>
    private byte m_byAttendanceDay = 0;
    private Int16 m_i16AttendanceIndex = 0;
    private string m_strText = string.Empty;

    public Teldetec.COMMON.COMMON_Type.OnCloseCallback CloseCallback
    {
        set
        {
            _onCloseCallback = value;
        }
    }

    public byte AttendanceType
    {
        get
        {
            return m_byAttendanceType;
        }
    }
    public override void BindUIControls()
    {
        BindControl(ref m_trDLGReward, "DLG_Special");
        BindControl(m_trDLGReward, ref m_btClose, "Btn_Exit", 0);
        BindControl(m_trDLGReward, ref m_lbTitle, "Label_Title_Attendance", 0);
        BindControl(m_trDLGReward, ref m_lbFinish, "Label_period", 0);

        //특별출석
        BindControl(m_trDLGReward, ref m_svSpecialReward, "Scroll View_Material", 0);
        BindControl(m_svSpecialReward.transform, ref m_cgSpecialReward, "Grid_ItemSet", 0);

        //레벨 출석
        BindControl(m_trDLGReward, ref m_svLevelReward, "Scroll View_Material7", 0);
        BindControl(m_svLevelReward.transform, ref m_cgLevelReward, "Grid_ItemSet", 0);

        BindControl(m_trDLGReward, ref m_spMain, "Main_Bg", 0);
    }

    public override void BindUIEvents()
    {
        BindEvent(m_btClose, new EventDelegate.Callback(BtnClick_Close));
    }

    private void BtnClick_Close()
    {
        // Ignores the click while a reward request or its animation is still running.
        if (m_fDelayTime > Time.time)
            return;

        BtnClick_Enter();
    }

    private void BtnClick_Enter()
    {
        // Closes first, then verifies the stage-in event and turns event updates back on before
        // the automatic hero step below.
        Close();

        EventManager.Instance.EventVerify(typeof(Event_StageIn));
        EventManager.Instance.ActiveUpdate = true;

        // 자동으로 영웅 배치.
        User.Instance.StartAutoEquipHero();

        UICutScene_ItemRandom uncsir = UIFormManager.Instance.FindUIForm<UICutScene_ItemRandom>("Lobby_Direct_ItemRandom");
        if (uncsir != null && uncsir.Visible)
        {
            uncsir.Close();
        }
    }

    public override void Init()
    {
        base.Init();

        m_goReward = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/" + "Reward_Day") as GameObject;
    }

    public override void Open()
    {
        base.Open();

        // The callback is cleared here, so CloseCallback must be assigned after Open for it to run
        // on this close.
        _onCloseCallback = null;
    }

    /// <summary>
    /// Call after Open. With bSendGS true, today's check-in is being claimed, so the day is
    /// advanced and a request may be sent. With false, no request is sent and only the current
    /// state is shown.
    /// </summary>
    public void SetAttendanceInfo(byte byAttendanceType, bool bSendGS)
    {
        m_byAttendanceType = byAttendanceType;

        // NORMAL leaves m_strText as set by an earlier call, so the title keeps that text.
        switch (m_byAttendanceType)
        {
            case (byte)Teldetec.COMMON.eATTENDANCE_TYPE.NORMAL: break;
            case (byte)Teldetec.COMMON.eATTENDANCE_TYPE.LEVEL: m_strText = TableText.Instance.GetTextByInterface("2459"); break;
            case (byte)Teldetec.COMMON.eATTENDANCE_TYPE.SPECIAL: m_strText = TableText.Instance.GetTextByInterface("1023"); break;
        }

        m_lbTitle.text = m_strText;

        m_byAttendanceDay = 0;
        // byAttendanceType2 carries the stored day count that the grid cells compare against. It
        // stays 0 when no data exists or a new schedule starts.
        byte byAttendanceType2 = 0;
        Int16 i16AttendanceIndex = 0;
        m_i16AttendanceIndex = 0;

        //유저의 출석 데이터
        if (m_byAttendanceType == byAttendanceType)
        {
            // 출석일
            Teldetec.COMMON.ATTENDANCE_DATA kATTENDANCE_DATA = User.Instance.GetAttendanceDataByType(m_byAttendanceType);
            if (kATTENDANCE_DATA != null)
            {
                m_byAttendanceDay = kATTENDANCE_DATA.byDay;
                byAttendanceType2 = m_byAttendanceDay;
                i16AttendanceIndex = kATTENDANCE_DATA.i16AttendanceIndex;
            }
        }

        Int64 i64Time = Teldetec.COMMON.COMMON_Type.GetCorrectTimeTicks();

        // Claiming means the day after the stored one, e.g. stored day 3 makes day 4 the one
        // requested.
        if (bSendGS)
            m_byAttendanceDay = (byte)(m_byAttendanceDay + 1);

        // 출석 정보
        Teldetec.COMMON.NrTableAttendance_Schedule_Info GetAttendanceScheduleInfo = null;
        // When ChangeAttendanceSchedule returns true for this time, day and leader level, the next
        // schedule is used and counting restarts at day 1 with nothing attended. Otherwise the
        // stored schedule index is kept.
        if (User.Instance.ChangeAttendanceSchedule(i16AttendanceIndex, i64Time, m_byAttendanceType, m_byAttendanceDay, User.Instance.GetLeaderLevel()) == true)
        {
            GetAttendanceScheduleInfo = User.Instance.GetNextAttendanceScheduleInfo(m_byAttendanceType);
            if (GetAttendanceScheduleInfo == null)
            {
                Debug.LogError(MelreLix.StringBuilder.StringFormat("UIAttendanceReward 1 SetAttendanceInfo :{0}", m_byAttendanceType));
                return;
            }

            m_i16AttendanceIndex = GetAttendanceScheduleInfo.i16AttendanceIndex;
            m_byAttendanceDay = 1;
            byAttendanceType2 = 0;
        }
        else
        {
            m_i16AttendanceIndex = i16AttendanceIndex;
            GetAttendanceScheduleInfo = User.Instance.GetAttendanceScheduleInfo(m_i16AttendanceIndex);
        }

        if (GetAttendanceScheduleInfo == null)
        {
            Debug.LogError(MelreLix.StringBuilder.StringFormat("UIAttendanceReward 2 SetAttendanceInfo :{0}", m_byAttendanceType));
            return;
        }

        List<Teldetec.COMMON.ATTENDANCE_REWARD_INFO> GetListAttendance_Reward = User.Instance.GetListAttendance_Reward(GetAttendanceScheduleInfo.i16AttendanceIndex);
        if (GetListAttendance_Reward == null)
        {
            Debug.LogError(MelreLix.StringBuilder.StringFormat("UIAttendanceReward 3 SetAttendanceInfo :{0} :{1}", m_byAttendanceType, GetAttendanceScheduleInfo.i16AttendanceIndex));
            return;
        }

        // Wrap-around rules when claiming. A level schedule past its last reward day restarts at
        // day 1, e.g. max day 7 and stored day 7 gives 8, which becomes 1. A special schedule
        // whose end time has passed also restarts at day 1.
        if (bSendGS)
        {
            byte byMaxRewardDay = User.Instance.GetAttendance_MaxRewardDay(m_i16AttendanceIndex);
            switch (m_byAttendanceType)
            {
                case (byte)Teldetec.COMMON.eATTENDANCE_TYPE.LEVEL:
                    if (m_byAttendanceDay > byMaxRewardDay)
                    {
                        m_byAttendanceDay = 1;
                        byAttendanceType2 = 0;
                    }
                    break;
                case (byte)Teldetec.COMMON.eATTENDANCE_TYPE.SPECIAL:
                    {
                        Teldetec.COMMON.NrTableAttendance_Schedule_Info InfoCommon = User.Instance.GetAttendanceScheduleInfo(i16AttendanceIndex, User.Instance.GetLeaderLevel());
                        if (GetAttendanceScheduleInfo != null && GetAttendanceScheduleInfo.i64EndTime < i64Time)
                        {
                            m_byAttendanceDay = 1;
                            byAttendanceType2 = 0;
                        }
                    }
                    break;
            }
        }

        // Only one grid is visible at a time, and both lay out eight rewards per row.
        if (m_byAttendanceType == (byte)Teldetec.COMMON.eATTENDANCE_TYPE.LEVEL)
        {
            m_svLevelReward.gameObject.SetActive(true);
            m_svSpecialReward.gameObject.SetActive(false);
            SetAttendanceListInfo(m_svLevelReward, m_cgLevelReward, m_ListLevelReward, GetListAttendance_Reward, 8, byAttendanceType2);
        }
        else
        {
            m_svLevelReward.gameObject.SetActive(false);
            m_svSpecialReward.gameObject.SetActive(true);
            SetAttendanceListInfo(m_svSpecialReward, m_cgSpecialReward, m_ListSpecialReward, GetListAttendance_Reward, 8, byAttendanceType2);
        }

        // A request is sent only when claiming and a reward exists for the computed day, and
        // closing is then refused for three seconds. Otherwise the block is lifted.
        Teldetec.COMMON.ATTENDANCE_REWARD_INFO kAttendance_Reward = User.Instance.GetAttendance_Reward(m_i16AttendanceIndex, m_byAttendanceDay);
        if (kAttendance_Reward != null && bSendGS)
        {
            User.Instance.Send_GS_ATTENDANCE_REWARD_REQ(m_byAttendanceType);
            m_fDelayTime = Time.time + 3.0f;
        }
        else
            m_fDelayTime = 0.0f;

        // Refreshes the period label from the schedule index chosen above.
        SetAttendanceState();

        //Raid Invitation 이 열려있을 시 닫기.
        var GetRaidInvitationUIForm = UIFormManager.Instance.FindUIForm<UIRaid_Invitation>("Raid_Invitation");
        if (GetRaidInvitationUIForm != null && GetRaidInvitationUIForm.gameObject.activeInHierarchy == true)
        {
            _isOpenRaidInvitation = true;
            GetRaidInvitationUIForm.Close();
        }
    }

    /// <summary>
    /// Fills the period label for the current m_i16AttendanceIndex. Special attendance shows
    /// nothing, and other types show text 2460 with the schedule's minimum and maximum level
    /// substituted.
    /// </summary>
    public void SetAttendanceState()
    {
        Teldetec.COMMON.NrTableAttendance_Schedule_Info GetAttendanceScheduleInfo = User.Instance.GetAttendanceScheduleInfo(m_i16AttendanceIndex);
        if (GetAttendanceScheduleInfo == null)
        {
            m_lbFinish.text = string.Empty;

            Debug.LogError(MelreLix.StringBuilder.StringFormat("SetAttendanceState() AttendanceIndex:{0}", m_i16AttendanceIndex));
            return;
        }

        if (m_byAttendanceType == (byte)Teldetec.COMMON.eATTENDANCE_TYPE.SPECIAL)
            m_lbFinish.text = string.Empty;
        else if (GetAttendanceScheduleInfo != null)
            m_lbFinish.text = MelreLix.StringBuilder.Replace(TableText.Instance.GetTextByInterface("2460"),
                                                    "@minlevel@", GetAttendanceScheduleInfo.i16MinLevel.ToString(),
                                                    "@maxlevel@", GetAttendanceScheduleInfo.i16MaxLevel.ToString());
        else
            m_lbFinish.text = string.Empty;
    }

    public void SetAttendanceListInfo(UIScrollViewEx _sv, ScrollGrid.CustomGrid _cg, List<object> _ListObject, List<Teldetec.COMMON.ATTENDANCE_REWARD_INFO> _ListAttendanceRewardInfo, int i32LineCount, byte byDayCount)
    {
        // Rows needed, rounded up. For example, 10 rewards at 8 per row gives 1 full row plus a
        // remainder of 2, so 2 rows.
        int i32Count = _ListAttendanceRewardInfo.Count / i32LineCount;
        if (_ListAttendanceRewardInfo.Count % i32LineCount > 0)
            ++i32Count;

        int i32Height = 320;

        // Background height follows the row count: 1, 2 and 3 rows give 320, 460 and 640. Any
        // other count, including 0 or more than 3, keeps 320.
        switch (i32Count)
        {
            case 1:
                {
                    i32Height = 320;
                }
                break;
            case 2:
                {
                    i32Height = 460;
                }
                break;
            case 3:
                {
                    i32Height = 640;
                }
                break;
        }
        m_spMain.height = i32Height;


        // Removes the previous cells using the old list length, which is why this runs before the
        // list is cleared.
        if (_cg != null)
            _cg.RemoveRange(0, _ListObject.Count);

        List<object> _ListObjectNew = new List<object>();

        _ListObject.Clear();

        // Every cell gets the last reward day for this type and the attended day count, so each
        // can decide its own stamp state.
        int i32LastDay = User.Instance.GetAttendance_MaxRewardDayByType(m_byAttendanceType);
        for (int i = 0; i < _ListAttendanceRewardInfo.Count; i++)
        {
            UIAttendance_Reward_Day.clUIAttendance_Reward _clUIAttendance_Reward = new UIAttendance_Reward_Day.clUIAttendance_Reward();
            _clUIAttendance_Reward._AttendanceRewardInfo = _ListAttendanceRewardInfo[i];
            _clUIAttendance_Reward.OnClickInfo = Click_Info;
            _clUIAttendance_Reward.byDayCount = byDayCount;
            _clUIAttendance_Reward.i32LastDay = i32LastDay;

            _ListObjectNew.Add(_clUIAttendance_Reward);
        }

        if (TsPlatform.IsEditor == true)
        {
            Debug.Log(MelreLix.StringBuilder.StringFormat("SetAttendanceListInfo :{0} :{1} :{2}", _ListAttendanceRewardInfo.Count, (Teldetec.COMMON.eATTENDANCE_TYPE)m_byAttendanceType, m_byAttendanceDay));
        }

        if (_cg != null)
        {
            // The grid is initialised with the emptied list and the cell prefab, then given the
            // new items and centred on the first one.
            _cg.Init(_ListObject, m_goReward);
            _cg.InsertRange(0, _ListObjectNew);
            _cg.CenterOnTarget(0, true);
		}

        _sv.ResetPosition();

    }

    public void Click_Info(Teldetec.COMMON.ATTENDANCE_REWARD_INFO _Attendance_Reward, Transform _tr)
    {
        // Opens the item explanation form under the 2D UI root and shows the clicked reward's item
        // and count.
        UIItemExplain uiie = UIFormManager.Instance.OpenUIForm<UIItemExplain>("Item_Explain", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (uiie != null)
        {
            uiie.SetItemInfoByItemUnique(_Attendance_Reward.i32RewardItemUnique, _Attendance_Reward.i64RewardItemNum);
        }
    }

    /// <summary>
    /// Stamps the first cell in the list whose day view accepts byDay, skipping items not yet bound
    /// to a view. The finish sound is requested whether or not a cell matched, and the follow-up
    /// check starts one second later.
    /// </summary>
    public void ShowEffect(List<object> _ListObject, byte byDay)
    {
        // 이전 연출
        bool bPalyMusic = false;

        for (int i = 0; i < _ListObject.Count; i++)
        {
            UIAttendance_Reward_Day.clUIAttendance_Reward _clUIAttendance_Reward = _ListObject[i] as UIAttendance_Reward_Day.clUIAttendance_Reward;
            if (_clUIAttendance_Reward == null)
                continue;
            if (_clUIAttendance_Reward._UIAttendance_Reward_Day == null)
                continue;

            if (_clUIAttendance_Reward._UIAttendance_Reward_Day.ShowEffect(byDay) == false)
                continue;

            bPalyMusic = true;

            break;
        }

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "QUEST", "ATTENDANCE-FINISH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        // The coroutine is started by name, so this string must match the method name.
        StartCoroutine("ShowEffectDelayTime", 1.0f);
    }

    private IEnumerator ShowEffectDelayTime(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        SetButtonEnable(true);
        SetAttendanceState();

        m_fDelayTime = Time.time + 1.0f; // 출석 보상 연출이 끝나도록.

        // IsAttendanceReward may change these locals through its ref parameters, and only its
        // result is used here. A true result means another reward is due, so it is requested in
        // turn and closing is blocked for three more seconds.
        byte byType = m_byAttendanceType;
        byte byDay = 0;
        Int16 MaxAttendaceRewardCount = 0;
        if (User.Instance.IsAttendanceReward(ref byType,
                                ref byDay,
                                ref MaxAttendaceRewardCount
                            ))
        {
            User.Instance.Send_GS_ATTENDANCE_REWARD_REQ(m_byAttendanceType);
            m_fDelayTime = Time.time + 3.0f;
        }
    }

    public void SetButtonEnable(bool bEnable)
    {
    }

    public override void Close()
    {
        base.Close();

        // Sets the user's Attendance flag on every close.
        User.Instance.Attendance = true;

        if (_isOpenRaidInvitation == true)
        {
            UIRaid_Invitation UIRaidInvitation = UIFormManager.Instance.FindUIForm<UIRaid_Invitation>("Raid_Invitation");
            if (UIRaidInvitation != null)
                UIRaidInvitation.Open();
        }

        // The callback runs last, after the raid invitation has been restored.
        if (_onCloseCallback != null)
            _onCloseCallback();
    }

    /// <summary>
    /// Records the rewarded day. The effect only starts while this object is active, since Unity
    /// cannot start a coroutine on an inactive object.
    /// </summary>
    public void SetReward(byte byDay)
    {
        m_byAttendanceDay = byDay;

        if (this.gameObject.activeSelf)
            StartCoroutine("SetRewardDelay");
    }

    /// <summary>
    /// Waits one second, then stamps the cell in whichever list matches the current type.
    /// </summary>
    private IEnumerator SetRewardDelay()
    {
        yield return new WaitForSeconds(1.0f);

        if (m_byAttendanceType == (byte)Teldetec.COMMON.eATTENDANCE_TYPE.LEVEL)
            ShowEffect(m_ListLevelReward, m_byAttendanceDay);
        else
            ShowEffect(m_ListSpecialReward, m_byAttendanceDay);
    }

    /// <summary>
    /// While the delay is active, it resets Closing and refuses to close. Otherwise it goes through
    /// the same path as the close button.
    /// </summary>
    public override void CallbackClose()
    {
        if (m_fDelayTime > Time.time)
        {
            Closing = false;
            return;
        }

        BtnClick_Close();
    }
};
