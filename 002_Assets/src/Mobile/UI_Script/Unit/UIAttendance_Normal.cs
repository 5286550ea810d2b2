/*
 * Grid cell for one normal attendance reward day. SetGridData receives its data object, fills the
 * day label, icon and amount, and picks which stamp sprites to show by comparing the reward's day
 * with the attended day count. The data object is linked back to this cell, so the owning form can
 * later call ShowEffect or SetReward for a given day, and each acts only when the day matches.
 */
using System;
using UnityEngine;

public class UIAttendance_Normal : MonoBehaviour
{
    /// <summary>
    /// Data item handed to the grid. SetGridData fills in _UIAttendance_Normal once a cell displays
    /// it.
    /// </summary>
    public class clUIAttendance_Normal
    {
        public Teldetec.COMMON.ATTENDANCE_REWARD_INFO _AttendanceRewardInfo;
        public DelegateClick OnClickInfo;
        public byte byDayCount;
        public UIAttendance_Normal _UIAttendance_Normal;
    }

    [SerializeField]
    private UILabel m_lbDay;
    [SerializeField]
    private UISprite m_spItem;
    [SerializeField]
    private UILabel m_lbItemNum;

    [SerializeField]
    private UISprite m_spCheckStemp;
    [SerializeField]
    private UISprite m_spCheckStempFinish;
    [SerializeField]
    private UISprite m_spDefault;

    [SerializeField]
    private UISprite m_spMark;

    [SerializeField]
    private UIButton m_btClick;

    private DelegateClick _onClick;
    private Teldetec.COMMON.ATTENDANCE_REWARD_INFO m_AttendanceRewardInfo;
    private string m_strText = string.Empty;

    public DelegateClick Click
    {
        set
        {
            _onClick = value;
        }
    }

    public delegate void DelegateClick(Teldetec.COMMON.ATTENDANCE_REWARD_INFO _Attendance_Reward, Transform _parent);
    // 출력
    public void SetGridData(System.Object[] obj)
    {
        // The grid passes an array whose second element is the item, and any other element type
        // leaves the cell unchanged.
        clUIAttendance_Normal _clUIAttendance_Normal = obj[1] as clUIAttendance_Normal;
        if (_clUIAttendance_Normal == null)
            return;

        _onClick = _clUIAttendance_Normal.OnClickInfo;

        SetInfo(_clUIAttendance_Normal);

        _clUIAttendance_Normal._UIAttendance_Normal = this;
    }

    public void SetInfo(clUIAttendance_Normal _clUIAttendance_Normal)
    {
        m_AttendanceRewardInfo = _clUIAttendance_Normal._AttendanceRewardInfo;

        // Listeners are cleared first so that repeated fills don't stack click handlers.
        m_btClick.onClick.Clear();
        m_btClick.onClick.Add(new EventDelegate(new EventDelegate.Callback(Click_Info)));

        m_strText = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1802");
        m_strText = m_strText.Replace("@day@", m_AttendanceRewardInfo.byDay.ToString());

        this.m_lbDay.text = m_strText;
        m_spItem.spriteName = TKString.NEWString(m_AttendanceRewardInfo.strIconName);
        m_lbItemNum.text = MelreLix.StringUtility.ConvertStringToMoney(m_AttendanceRewardInfo.i64RewardItemNum);

        byte byType = 1;
        byte byDay = 0;
        Int16 MaxAttendaceRewardCount = 0;

        // Days before byDayCount show the finished stamp. The current day shows it only when
        // IsAttendanceReward reports no reward pending, and later days hide both sprites.
        if (m_AttendanceRewardInfo.byDay < _clUIAttendance_Normal.byDayCount) // 이전날
        {
            m_spDefault.gameObject.SetActive(true);
            m_spCheckStempFinish.gameObject.SetActive(true);
        }
        else if (m_AttendanceRewardInfo.byDay == _clUIAttendance_Normal.byDayCount)
        {
            if (User.Instance.IsAttendanceReward(ref byType,
                                                    ref byDay,
                                                    ref MaxAttendaceRewardCount
                                                ) == false)
            {
                m_spDefault.gameObject.SetActive(true);
                m_spCheckStempFinish.gameObject.SetActive(true);
            }
        }
        else
        {
            m_spDefault.gameObject.SetActive(false);
            m_spCheckStempFinish.gameObject.SetActive(false);
        }

        // The mark appears only on the current day while a reward is still pending. The new-stamp
        // sprite always starts hidden until ShowEffect turns it on.
        if (m_AttendanceRewardInfo.byDay == _clUIAttendance_Normal.byDayCount
            && User.Instance.IsAttendanceReward(ref byType,
                                                    ref byDay,
                                                    ref MaxAttendaceRewardCount
                                                ) == true)
            m_spMark.gameObject.SetActive(true);
        else
            m_spMark.gameObject.SetActive(false);

        m_spCheckStemp.gameObject.SetActive(false);
    }

    // 클릭 이벤트 구현부
    public void Click_Info()
    {
        if (_onClick != null)
            _onClick(m_AttendanceRewardInfo, this.gameObject.transform);
    }


    /// <summary>
    /// 출석 연출.
    /// </summary>
    public bool ShowEffect(byte byDay)
    {
        // Only the cell whose day equals byDay reacts, and the true result lets the caller stop
        // searching.
        if (m_AttendanceRewardInfo == null || m_AttendanceRewardInfo.byDay != byDay)
            return false;

        m_spCheckStemp.gameObject.SetActive(true);
        m_spMark.gameObject.SetActive(false);

        return true;
    }

    public bool SetReward(byte byDay)
    {
        if (m_AttendanceRewardInfo == null || m_AttendanceRewardInfo.byDay != byDay)
            return false;

        m_spCheckStempFinish.gameObject.SetActive(true);
        m_spMark.gameObject.SetActive(false);

        return true;
    }
};
