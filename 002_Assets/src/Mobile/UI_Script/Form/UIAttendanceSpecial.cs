/*
 * Shows the special attendance board, a fixed set of day slots bound by name. Open fills the slots
 * from the next special schedule, stamps the days already attended and writes the schedule's date
 * range. If IsAttendanceReward reports a reward due, it requests it and blocks closing for three
 * seconds. SetReward then stamps the day noted before the request after one second, and
 * ShowEffectDelayTime asks again one second later, so consecutive due rewards are claimed one
 * after another. Closing runs the callback, reopens a raid invitation hidden at open and closes a
 * visible item cut scene.
 */
using foundation;
using System;
using System.Collections;
using UnityEngine;

public class UIAttendanceSpecial : UIForm
{
    private UIButton m_btClose;

    private Transform m_tfReward;
    private Transform[] m_tfRewardDay;
    private UISprite[] m_spCheckStemp;
    private Transform[] m_tfRewardStemp;
    private UISprite[] m_spItem;
    private UILabel[] m_lbItem;

    private UILabel m_lbSchedule;

    private float m_fDelayTime = 0.0f;
    private bool _isOpenRaidInvitation;

    private Teldetec.COMMON.COMMON_Type.OnCloseCallback _onCloseCallback;

    private string m_strText = string.Empty;


    /// <summary>
    /// Day recorded by GetCurDay just before a request, and the slot SetReward stamps.
    /// </summary>
    private byte byCurDay = 1;
    private int m_i32MaxDay = 1;

    /// <summary>
    /// Slot arrays hold one more entry than the special schedule's last reward day, e.g. last day 5
    /// gives 6 slots, and BindUIControls looks up that many day children. A result of 0 or less is
    /// logged.
    /// </summary>
    public UIAttendanceSpecial()
    {
        m_i32MaxDay = User.Instance.GetAttendance_MaxRewardDayByType((byte)Teldetec.COMMON.eATTENDANCE_TYPE.SPECIAL);
        m_i32MaxDay = m_i32MaxDay + 1;
        if (m_i32MaxDay <= 0)
            Debug.LogError(MelreLix.StringBuilder.StringFormat("UIAttendanceSpecial MaxDay:{0}", m_i32MaxDay));

        m_tfRewardDay = new Transform[m_i32MaxDay];
        m_spCheckStemp = new UISprite[m_i32MaxDay];
        m_tfRewardStemp = new Transform[m_i32MaxDay];
        m_spItem = new UISprite[m_i32MaxDay];
        m_lbItem = new UILabel[m_i32MaxDay];
    }

    public Teldetec.COMMON.COMMON_Type.OnCloseCallback CloseCallback
    {
        set
        {
            _onCloseCallback = value;
        }
    }

    public override void BindUIControls()
    {
        // The dialog root is bound as the close button, and the reward and period controls are
        // looked up beneath it.
        BindControl(ref m_btClose, "DLG_Special");

        BindControl(m_btClose.transform, ref m_tfReward, "Reward_5Days", 0);
        // Slot i binds children named with day i + 1, so slot 0 is day 1.
        for (int i = 0; i < m_i32MaxDay; i++)
        {
            m_strText = MelreLix.StringBuilder.StringFormat("Reward_{0}Day", i + 1); BindControl(m_tfReward, ref m_tfRewardDay[i], m_strText, 0);
            m_strText = MelreLix.StringBuilder.StringFormat("After_Checkstemp_{0}Day", i + 1); BindControl(m_tfRewardDay[i], ref m_spCheckStemp[i], m_strText, 0);
            m_strText = MelreLix.StringBuilder.StringFormat("Reward_Stemp_{0}Day", i + 1); BindControl(m_tfRewardDay[i], ref m_tfRewardStemp[i], m_strText, 0);
            m_strText = MelreLix.StringBuilder.StringFormat("Sprite_RewardItem_1Day", i + 1); BindControl(m_tfRewardDay[i], ref m_spItem[i], m_strText, 0);
            m_strText = MelreLix.StringBuilder.StringFormat("Label_RewardItem_1Day", i + 1); BindControl(m_tfRewardDay[i], ref m_lbItem[i], m_strText, 0);
        }

        BindControl(m_btClose.transform, ref m_lbSchedule, "Label_period", 0);
    }

    public override void BindUIEvents()
    {
        BindEvent(m_btClose, new EventDelegate.Callback(BtnClick_Close));
    }

    private void BtnClick_Close()
    {
        if (m_fDelayTime > Time.time)
            return;

        BtnClick_Enter();
    }

    private void BtnClick_Enter()
    {
        // Close runs before the callback and before the raid invitation is reopened.
        Close();

        if (_onCloseCallback != null)
            _onCloseCallback();

        if (_isOpenRaidInvitation == true)
        {
            UIRaid_Invitation UIRaidInvitation = UIFormManager.Instance.FindUIForm<UIRaid_Invitation>("Raid_Invitation");
            if (UIRaidInvitation != null)
                UIRaidInvitation.Open();
        }

        UICutScene_ItemRandom uncsir = UIFormManager.Instance.FindUIForm<UICutScene_ItemRandom>("Lobby_Direct_ItemRandom");
        if (uncsir != null && uncsir.Visible)
        {
            uncsir.Close();
        }
    }

    public override void Open()
    {
        base.Open();

        // The callback is cleared before filling, so CloseCallback must be assigned after Open.
        _onCloseCallback = null;

        SetAttendanceSpecialInfo();
    }

    public void SetAttendanceSpecialInfo()
    {
        Teldetec.COMMON.NrTableAttendance_Schedule_Info GetAttendanceScheduleInfo = User.Instance.GetNextAttendanceScheduleInfo((byte)Teldetec.COMMON.eATTENDANCE_TYPE.SPECIAL);
        if (GetAttendanceScheduleInfo == null)
        {
            Debug.LogError(MelreLix.StringBuilder.StringFormat("SetAttendanceSpecialInfo :{0}", Teldetec.COMMON.eATTENDANCE_TYPE.SPECIAL));
            return;
        }

        var l_listAttendance = User.Instance.GetListAttendance_Reward(GetAttendanceScheduleInfo.i16AttendanceIndex);
        if (l_listAttendance == null)
        {
            Debug.LogError(MelreLix.StringBuilder.StringFormat("SetAttendanceSpecialInfo :{0} :{1}", Teldetec.COMMON.eATTENDANCE_TYPE.SPECIAL, GetAttendanceScheduleInfo.i16AttendanceIndex));
            return;
        }

        // 유저의 출석 데이터
        byte curAttenedanceDay = 0;
        // The stored day plus one is today's day. For example, stored day 2 makes 3, so the slots
        // for days 1 and 2 show the check stamp.
        Teldetec.COMMON.ATTENDANCE_DATA kATTENDANCE_DATA = User.Instance.GetAttendanceDataByType((byte)Teldetec.COMMON.eATTENDANCE_TYPE.SPECIAL);
        if (kATTENDANCE_DATA != null)
            curAttenedanceDay = kATTENDANCE_DATA.byDay;

        //출석일
        curAttenedanceDay = (byte)(curAttenedanceDay + 1);

        Teldetec.COMMON.ITEM_INFO itemInfo = null;

        for (int i = 0; i < l_listAttendance.Count; ++i)
        {
            // Rewards beyond the slot count are ignored, and a reward whose item is unknown leaves
            // its slot untouched.
            if (i >= m_i32MaxDay)
                break;


            itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(l_listAttendance[i].i32RewardItemUnique);
            if (itemInfo == null) continue;

            m_spItem[i].spriteName = itemInfo.strIconFile;
            // Reward kind 0 shows the amount as money text and kind 1 shows the item name. Other
            // values leave the label as it was.
            if (l_listAttendance[i].byAttendanceType == 0)
                m_lbItem[i].text = MelreLix.StringUtility.ConvertStringToMoney(l_listAttendance[i].i64RewardItemNum);
            else if (l_listAttendance[i].byAttendanceType == 1)
                m_lbItem[i].text = itemInfo.strName;

            if (l_listAttendance[i].byDay < curAttenedanceDay)
            {
                m_spCheckStemp[i].gameObject.SetActive(true);
            }
            else
            {
                m_spCheckStemp[i].gameObject.SetActive(false);
            }
        }

        // The request goes out after the board is drawn, so the stamps show the state before this
        // claim.
        SetAttendanceScheduleInfo();
        Send_GS_ATTENDANCE_REWARD_REQ();
        //Raid Invitation 이 열려있을 시 닫기.
        var GetRaidInvitationUIForm = UIFormManager.Instance.FindUIForm<UIRaid_Invitation>("Raid_Invitation");
        if (GetRaidInvitationUIForm != null && GetRaidInvitationUIForm.gameObject.activeInHierarchy == true)
        {
            _isOpenRaidInvitation = true;
            GetRaidInvitationUIForm.Close();
        }
    }

    public void Send_GS_ATTENDANCE_REWARD_REQ()
    {
        byte Type = (byte)Teldetec.COMMON.eATTENDANCE_TYPE.SPECIAL;
        byte Day = 0;
        Int16 MaxAttendaceRewardCount = 0;

        // The day is read through GetCurDay before the request is sent. IsAttendanceReward may
        // also rewrite these locals through ref.
        if (User.Instance.IsAttendanceReward(ref Type,
                                                    ref Day,
                                                    ref MaxAttendaceRewardCount
                                                ))
        {
            //이전날 출석 체크
            byCurDay = GetCurDay();

            User.Instance.Send_GS_ATTENDANCE_REWARD_REQ((byte)Teldetec.COMMON.eATTENDANCE_TYPE.SPECIAL);
            m_fDelayTime = Time.time + 3.0f;
        }
        else
            m_fDelayTime = 0.0f;
    }

    public void SetReward()
    {
        StartCoroutine("SetRewardDelay");
    }
    private IEnumerator SetRewardDelay()
    {
        yield return new WaitForSeconds(1.0f);
        ShowEffect(byCurDay);
    }

    /// <summary>
    /// The range check keeps byDay - 1 inside the arrays, so day 3 shows the stamp in slot 2. A day
    /// of 0 or past the slot count shows nothing and plays no sound, but the follow-up still
    /// starts.
    /// </summary>
    public void ShowEffect(byte byDay)
    {
        if (byDay > 0 && byDay <= m_i32MaxDay)
        {
            m_tfRewardStemp[byDay - 1].gameObject.SetActive(true);
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "QUEST", "ATTENDANCE-FINISH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        }

        StartCoroutine("ShowEffectDelayTime", 1.0f);
    }

    /// <summary>
    /// A missing or zero stored day gives 1. Otherwise IsAttendanceReward receives the stored day
    /// through ref, and whatever it leaves there is returned while its result is ignored.
    /// </summary>
    public byte GetCurDay()
    {
        byte Type = (byte)Teldetec.COMMON.eATTENDANCE_TYPE.SPECIAL;
        byte Day = 0;
        Int16 MaxAttendaceRewardCount = 0;

        Teldetec.COMMON.ATTENDANCE_DATA kATTENDANCE_DATA = User.Instance.GetAttendanceDataByType((byte)Teldetec.COMMON.eATTENDANCE_TYPE.SPECIAL);

        if (kATTENDANCE_DATA != null)
            Day = kATTENDANCE_DATA.byDay;

        if (Day <= 0)
            Day = 1;
        else
            User.Instance.IsAttendanceReward(ref Type,
                                                ref Day,
                                                ref MaxAttendaceRewardCount
                                            );

        return Day;
    }
    /// <summary>
    /// After the wait, blocks closing for one second and asks for the next due reward, which
    /// extends the block to three seconds when one is sent.
    /// </summary>
    private IEnumerator ShowEffectDelayTime(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        m_fDelayTime = Time.time + 1.0f; // 출석 보상 연출이 끝나도록.

        Send_GS_ATTENDANCE_REWARD_REQ();
    }

    public override void CallbackClose()
    {
        // Unlike the close button, this path does not check m_fDelayTime.
        BtnClick_Enter();
    }

    /// <summary>
    /// Start and end times are DateTime ticks. Text 2265 gets its start placeholders replaced first
    /// and its end placeholders second, and either time at 0 or below clears the label.
    /// </summary>
    public void SetAttendanceScheduleInfo()
    {
        var InfoSpecialAttendance = User.Instance.GetAttendanceSchedule((byte)Teldetec.COMMON.eATTENDANCE_TYPE.SPECIAL);
        if (InfoSpecialAttendance != null
        && InfoSpecialAttendance.i64StartTime > 0 && InfoSpecialAttendance.i64EndTime > 0)
        {
            System.DateTime Start = new System.DateTime(InfoSpecialAttendance.i64StartTime);
            System.DateTime End = new System.DateTime(InfoSpecialAttendance.i64EndTime);

            m_strText = MelreLix.StringBuilder.Replace(TableText.Instance.GetTextByInterface("2265"),
                                                       "@years@", Start.Year.ToString(),
                                                       "@month@", Start.Month.ToString(),
                                                       "@day@", Start.Day.ToString());

            this.m_lbSchedule.text = MelreLix.StringBuilder.Replace(m_strText,
                                                                    "@years2@", End.Year.ToString(),
                                                                    "@month2@", End.Month.ToString(),
                                                                    "@day2@", End.Day.ToString());
        }
        else
        {
            this.m_lbSchedule.text = string.Empty;
        }
    }
};
