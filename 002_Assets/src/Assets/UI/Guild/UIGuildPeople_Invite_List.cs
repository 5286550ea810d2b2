/*
 * Drives one row of the guild invite list. The grid passes a clGuildPeple_Invite_List record
 * through SetGridData, and the row shows a soldier card, name, fight power and last-login text
 * from it. The record's two callbacks are stored and fired by the row's invite and detail buttons,
 * using the row's own copy of the user data. After either click both buttons are disabled, and a
 * coroutine re-enables them one second later. Users already in a guild get a notice instead of an
 * invite.
 */
using UnityEngine;
using System.Collections;
using foundation;
using Teldetec.Framework;
using Teldetec.COMMON;

///----------------------------------------------------------------------------
/// UIGuildPeople_Invite_List : 길드 초대 유저 리스트 항목
///----------------------------------------------------------------------------
public class UIGuildPeople_Invite_List : MonoBehaviour
{
    public delegate void DelegateClick(GUILD_INVITE_USER_DATA _GuildInviteUserData);
    public delegate void DelegateClickDetailInfo(GUILD_INVITE_USER_DATA _GuildInviteUserData);

    /// <summary>
    /// Per-row data built by the invite window. The grid hands it back in slot 1 of the array given
    /// to SetGridData.
    /// </summary>
    public class clGuildPeple_Invite_List
    {
        public DelegateClickDetailInfo          OnClickDetailInfo;
        public DelegateClick                    OnClick;
        public GUILD_INVITE_USER_DATA           _GuildInviteUserData;
    }

    [SerializeField] private GameObject     m_goSolCard;
    [SerializeField] private UILabel        m_lbName;
    [SerializeField] private UILabel        m_lbFightPower;
    [SerializeField] private UILabel        m_lbTime;
    [SerializeField] private UIButton       m_btDetailInfo;
    [SerializeField] private UIButton       m_btInvite;

    private DelegateClick                   _onClick = null;
    private DelegateClickDetailInfo         _onClickDetailInfo = null;

    /// <summary>
    /// Taken from the record in SetGridData. A guild ID above zero blocks the invite in
    /// Click_Invite.
    /// </summary>
    public long m_i64UserID;
    public long m_i64GuildID;

    private UISoldierCard m_SolCard;

    public string m_strText = string.Empty;

    public GUILD_INVITE_USER_DATA m_GuildInviteUserData = new GUILD_INVITE_USER_DATA();

    public DelegateClick OnClick
    {
        set { _onClick = value; }
    }

    public DelegateClickDetailInfo OnClickDetailInfo
    {
        set { _onClickDetailInfo = value; }
    }

    void Awake()
    {
        // Clearing first removes any handlers already on the buttons, so each click runs only the
        // handler added here.
        m_btInvite.onClick.Clear();
        m_btInvite.onClick.Add(new EventDelegate(Click_Invite));

        m_btDetailInfo.onClick.Clear();
        m_btDetailInfo.onClick.Add(new EventDelegate(Click_DetailInfo));

        // The card prefab is added under this row and then moved under m_goSolCard. Its local
        // position and scale are reset so it sits at that anchor.
        GameObject goSoldierCard = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", transform, false);
        goSoldierCard.transform.parent = m_goSolCard.transform;
        goSoldierCard.transform.localPosition = Vector3.zero;
        goSoldierCard.transform.localScale = Vector3.one;
        m_SolCard = goSoldierCard.GetComponent<UISoldierCard>();
    }

    /// <summary>
    /// 그리드에서 출력할 데이터 상세화
    /// </summary>
    /// <param name="obj"></param>
    public void SetGridData(object[] obj)
    {
        // Only slot 1 is read. If it holds anything other than a row record, the method returns
        // and the row keeps what it showed before.
        clGuildPeple_Invite_List info = obj[1] as clGuildPeple_Invite_List;
        if (info == null)
        {
            return;
        }

        OnClick = info.OnClick;
        OnClickDetailInfo = info.OnClickDetailInfo;

        m_i64UserID = info._GuildInviteUserData.i64UserID;
        m_i64GuildID = info._GuildInviteUserData.i64GuildID;

        SetPeopleInfo(info._GuildInviteUserData);
    }

    public void SetPeopleInfo(GUILD_INVITE_USER_DATA _GuildInviteUserData)
    {
        // The grid reuses rows, so buttons disabled by a click on earlier data are turned back on
        // here.
        SetButtonEnable(true);

        // Kept in the row's own field because both click handlers pass m_GuildInviteUserData, not
        // the record, to the callbacks.
        m_GuildInviteUserData.Set(_GuildInviteUserData);

        m_SolCard.Setcharacter_Other(_GuildInviteUserData.i32CharKind, _GuildInviteUserData.i16Level, _GuildInviteUserData.byLeaderGrade, _GuildInviteUserData.byLeaderRarity);

        m_lbName.text = TKString.NEWString(_GuildInviteUserData.strName);
        m_lbFightPower.text = MelreLix.StringUtility.ConvertStringToMoney(_GuildInviteUserData.i32FightPower);
        m_lbTime.text = User.Instance.GetStringByLoginDate(_GuildInviteUserData.i64LastConndecTime);
    }

    // 길드초대
    private void Click_Invite()
    {
        // With no callback set, the click does nothing.
        if (_onClick != null)
        {
            // 이미 길드에 가입된 유저
            if (m_i64GuildID > 0)
            {
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("364"), 2.5f, 0f);
                return;
            }

            _onClick(m_GuildInviteUserData);

            // This class's SetButtonEnable does not schedule re-enabling, so the coroutine is
            // started here. It restores both buttons after one second.
            StartCoroutine("ButtonEnable", 1.0f);
            SetButtonEnable(false);
        }
    }

    private IEnumerator ButtonEnable(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        SetButtonEnable(true);
    }

    private void SetButtonEnable(bool bEnable)
    {
        m_btInvite.isEnabled = bEnable;
        m_btDetailInfo.isEnabled = bEnable;
    }

    // 상세보기
    private void Click_DetailInfo()
    {
        // Requests details through the window's callback with no guild check. It then locks both
        // buttons for one second, the same way Click_Invite does.
        if (_onClickDetailInfo != null)
        {
            _onClickDetailInfo(m_GuildInviteUserData);

            StartCoroutine("ButtonEnable", 1.0f);
            SetButtonEnable(false);
        }
    }
}
