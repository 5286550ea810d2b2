/*
 * SetGridData takes this day's data from the grid row, fills the item through SetInfo and stores
 * this item back into that data, so the owner can find it later for ShowEffect. Three sprites show
 * the states: the finished stamp for taken days, the mark for today's reward that is still
 * waiting, and the plain stamp that only ShowEffect turns on.
 */
using UnityEngine;
using Teldetec.COMMON;

// One day of an attendance reward list (grid item of "Mobile/UI/Controls/Reward_Day"): shows the day's reward,
// stamps the days already taken, marks today's reward and opens the item explanation on click.
public class UIAttendance_Reward_Day : MonoBehaviour
{
    public class clUIAttendance_Reward
    {
        public ATTENDANCE_REWARD_INFO _AttendanceRewardInfo;
        public DelegateClick OnClickInfo;
        public byte byDayCount;
        public int i32LastDay;
        public UIAttendance_Reward_Day _UIAttendance_Reward_Day;
    }

    public delegate void DelegateClick(ATTENDANCE_REWARD_INFO _Attendance_Reward, Transform _parent);

    [SerializeField] protected UILabel m_lbDay;
    [SerializeField] protected UISprite m_spItem;
    [SerializeField] protected UILabel m_lbItemNum;
    [SerializeField] protected UISprite m_spCheckStemp;
    [SerializeField] protected UISprite m_spCheckStempFinish;
    [SerializeField] protected UISprite m_spMark;
    [SerializeField] protected GameObject m_goLastDay;
    [SerializeField] protected UIButton m_btClick;

    protected DelegateClick _onClick;
    protected ATTENDANCE_REWARD_INFO m_AttendanceRewardInfo;

    public virtual void SetGridData(System.Object[] obj)
    {
        // Only the second element of the grid's object array is read; if it is not a
        // clUIAttendance_Reward, the item is left as it was.
        clUIAttendance_Reward _clUIAttendance_Reward = obj[1] as clUIAttendance_Reward;
        if (_clUIAttendance_Reward == null)
            return;

        SetInfo(_clUIAttendance_Reward);
        _clUIAttendance_Reward._UIAttendance_Reward_Day = this;
    }

    public void SetInfo(clUIAttendance_Reward _clUIAttendance_Reward)
    {
        _onClick = _clUIAttendance_Reward.OnClickInfo;
        m_AttendanceRewardInfo = _clUIAttendance_Reward._AttendanceRewardInfo;

        // The old listener is cleared first, so an item that the grid reuses fires only the
        // current Click_Info once.
        m_btClick.onClick.Clear();
        m_btClick.onClick.Add(new EventDelegate(new EventDelegate.Callback(Click_Info)));

        string strText = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("1802");
        // The interface text carries an "@day@" placeholder, which becomes the day number, for
        // example 5.
        m_lbDay.text = strText.Replace("@day@", m_AttendanceRewardInfo.byDay.ToString());
        m_spItem.spriteName = TKString.NEWString(m_AttendanceRewardInfo.strIconName);
        m_lbItemNum.text = MelreLix.StringUtility.ConvertStringToMoney(m_AttendanceRewardInfo.i64RewardItemNum);

        byte byType = m_AttendanceRewardInfo.byAttendanceType;
        byte byDay = 0;
        short i16Index = 0;
        // byType is passed in from the reward info, and byDay and i16Index are filled by the call
        // but not read here. With byDayCount 3, days 1 and 2 are stamped, day 3 is marked while
        // its reward is still waiting and stamped once it has been taken, and days 4 and above
        // show neither.
        bool bRewardToday = m_AttendanceRewardInfo.byDay == _clUIAttendance_Reward.byDayCount
                            && User.Instance.IsAttendanceReward(ref byType, ref byDay, ref i16Index);

        // days before today, and today once taken, are stamped
        bool bTaken = m_AttendanceRewardInfo.byDay < _clUIAttendance_Reward.byDayCount
                      || (m_AttendanceRewardInfo.byDay == _clUIAttendance_Reward.byDayCount && !bRewardToday);
        m_spCheckStempFinish.gameObject.SetActive(bTaken);
        m_spMark.gameObject.SetActive(bRewardToday);
        // Each fill hides the effect stamp, so a reused item does not keep an earlier effect.
        m_spCheckStemp.gameObject.SetActive(false);
        if (m_goLastDay != null)
            m_goLastDay.SetActive(m_AttendanceRewardInfo.byDay == _clUIAttendance_Reward.i32LastDay);
    }

    public void Click_Info()
    {
        if (_onClick != null)
            _onClick(m_AttendanceRewardInfo, gameObject.transform);
    }

    // Stamp effect on the day just taken; false when this item is another day.
    public bool ShowEffect(byte byDay)
    {
        if (m_AttendanceRewardInfo == null || m_AttendanceRewardInfo.byDay != byDay)
            return false;

        // The today mark gives way to the stamp, so the day no longer looks like it is waiting.
        m_spCheckStemp.gameObject.SetActive(true);
        m_spMark.gameObject.SetActive(false);
        return true;
    }
}
