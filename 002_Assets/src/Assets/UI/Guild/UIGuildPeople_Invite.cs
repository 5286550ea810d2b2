/*
 * Shows a guild invitation popup that lists users who can be invited and refreshes that list from
 * the server. Open clears the stored list and sends an invite-info request with an empty name. The
 * reply reaches AddInviteUserInfo, which drops empty slots, sorts by fight power and calls
 * SetInviteInfo to rebuild the scrolling grid. Every grid row gets OnClick_Invite and
 * OnClick_DetailInfo as callbacks, so row clicks return here to send the invite or detail request.
 * Search sends the same request with a typed name, and a successful search send locks the buttons
 * for one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using foundation;
using Teldetec.Framework;
using Teldetec.COMMON;

///----------------------------------------------------------------------------
/// UIGuildPeople_Invite : 길드 초대 창 
///----------------------------------------------------------------------------
public class UIGuildPeople_Invite : UIForm
{
    //--------------
    // 팝업창
    //--------------
    private Transform m_tfAnchor_Center;
    private UIButton m_btClose;

    //--------------
    // 유저리스트
    //--------------
    private UIScrollViewEx m_svList;
    private ScrollGrid.CustomGrid m_cgList;

    private UIInput m_ipCharName;
    private UIButton m_btSearch;
    private UIButton m_btRefresh;

    /// <summary>
    /// Backing list handed to the grid in SetInviteInfo. It is emptied before each rebuild, and
    /// rows are then added through the grid.
    /// </summary>
    private List<object> m_ListPeople = new List<object>();
    private GameObject m_goPeople;

    private string m_strText = string.Empty;

    //------------------
    // 가입이 없는 유저 정보
    //------------------
    private List<GUILD_INVITE_USER_DATA> m_ListGuildInviteUserData = new List<GUILD_INVITE_USER_DATA>();

    public override void BindUIControls()
    {
        BindControl(ref m_tfAnchor_Center, "People_Invite_Window");
        BindControl(m_tfAnchor_Center, ref m_btClose, "Btn_Exit");
        BindControl(m_tfAnchor_Center, ref m_svList, "Scroll View_InvitePeople_List");
        BindControl(m_svList.transform, ref m_cgList, "Grid");
        BindControl(m_tfAnchor_Center, ref m_ipCharName, "SerchFriends");
        BindControl(m_tfAnchor_Center, ref m_btSearch, "Btn_Magnifier");
        BindControl(m_tfAnchor_Center, ref m_btRefresh, "Btn_People_Renew");
    }

    public override void BindUIEvents()
    {
        BindEvent(m_btClose, OnClick_Close);
        BindEvent(m_btSearch, OnClick_Search);
        BindEvent(m_btRefresh, OnClick_Refresh);
    }

    public override void Init()
    {
        m_goPeople = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/GuildPeple_Invite_List") as GameObject;
    }

    public override void Show()
    {
        base.Show();
        UIFormManager.Instance.AddUIPopupList(this, true);
    }

    public override void Open()
    {
        base.Open();

        SetButtonEnable(true);

        m_ipCharName.value = string.Empty;

        InitInviteUserInfo();

        User.Instance.Send_GS_GUILD_INVITE_INFO_REQ(string.Empty);
    }

    // 가입이 없는 유저의 정보
    public void SetInviteInfo()
    {
        // The row count is read from m_ListPeople before the list is cleared below. Clearing first
        // would make this remove zero rows and leave old entries in the grid.
        if (m_cgList != null)
            m_cgList.RemoveRange(0, m_ListPeople.Count);

        List<object> tListPeople = new List<object>();

        m_ListPeople.Clear();

        // Entries with an ID of zero or less are skipped here as well. The guild info popup calls
        // this method directly, not only through AddInviteUserInfo.
        for (int i = 0; i < m_ListGuildInviteUserData.Count; i++)
        {
            // Null 데이터 처리
            if (m_ListGuildInviteUserData[i].i64UserID <= 0)
            {
                continue;
            }

            var vCheckPlayerData = new UIGuildPeople_Invite_List.clGuildPeple_Invite_List();

            vCheckPlayerData._GuildInviteUserData = m_ListGuildInviteUserData[i];

            // Both callbacks point back at this window, so a click on any row invites or inspects
            // the user stored in that row's data.
            vCheckPlayerData.OnClick = OnClick_Invite;
            vCheckPlayerData.OnClickDetailInfo = OnClick_DetailInfo;

            tListPeople.Add(vCheckPlayerData);
        }

        if (m_cgList != null)
        {
            // The grid starts from the now empty list and the new rows go in at index 0. It then
            // centers on the first row, which after sorting has the highest fight power.
            m_cgList.Init(m_ListPeople, m_goPeople);
            m_cgList.InsertRange(0, tListPeople);
            m_cgList.CenterOnTarget(0);
        }

        m_svList.ResetPosition();
    }

    //--------------
    // UI EVENT
    //--------------

    // 닫기
    private void OnClick_Close()
    {
        Close();
    }

    // 길드원,이름으로 검색
    private void OnClick_Search()
    {
        // An empty field, or the player's own name, returns before any request is sent.
        m_strText = m_ipCharName.value;

        if (m_strText == string.Empty || m_strText.Equals(User.Instance.Name))
        {
            return;
        }

        // Buttons are locked only when the send reports success. SetButtonEnable(false) also
        // schedules them to come back after one second.
        if (User.Instance.Send_GS_GUILD_INVITE_INFO_REQ(m_strText))
        {
            SetButtonEnable(false);
        }
    }

    // 새로고침
    private void OnClick_Refresh()
    {
        // Sends the same empty-name request that Open sends. The text in the search field is
        // neither used nor cleared.
        User.Instance.Send_GS_GUILD_INVITE_INFO_REQ(string.Empty);
    }

    // 길드초대
    public void OnClick_Invite(GUILD_INVITE_USER_DATA _GuildInviteUserData)
    {
        User.Instance.Send_GS_GUILD_INVITE_REQ(_GuildInviteUserData);
    }

    // 상세보기
    public void OnClick_DetailInfo(GUILD_INVITE_USER_DATA _GuildInviteUserData)
    {
        // The packet comes from an object pool and is released right after sending, so it must not
        // be kept past this call.
        PROTOCOL.GAME.GS_OTHER_USER_DETAIL_INFO_REQ _Packet = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_OTHER_USER_DETAIL_INFO_REQ>();
        _Packet.i64TargetUserID = _GuildInviteUserData.i64UserID;
        // Sent under the GS_HERO_DETAIL_INFO_REQ packet ID, carrying the target user's ID.
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_HERO_DETAIL_INFO_REQ, _Packet);
        Core.Memory.ObjectPools.Release(_Packet);

        // 영웅 // 무기 // 방어구 // 장신구 선택정보를 보여주기 위해서 유저아이디 정보를 기억해둔다
        NrTSingleton<UIHeroManagement_Manager>.Instance.TargetUserID = _GuildInviteUserData.i64UserID;
    }

    //--------------------
    // 버튼 Call_Back
    //--------------------

    public override void CallbackClose()
    {
        OnClick_Close();
    }

    /// <summary>
    /// Started by name through StartCoroutine("ButtonEnable", ...), so renaming this method stops
    /// the buttons from coming back.
    /// </summary>
    private IEnumerator ButtonEnable(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        SetButtonEnable(true);
    }

    /// <summary>
    /// Disabling also starts ButtonEnable with a one-second delay. Enabling only sets the flags and
    /// leaves any pending coroutine running.
    /// </summary>
    private void SetButtonEnable(bool bEnable)
    {
        m_btClose.isEnabled = bEnable;
        m_btSearch.isEnabled = bEnable;
        m_btRefresh.isEnabled = bEnable;

        if (false == bEnable)
        {
            StartCoroutine("ButtonEnable", 1.0f);
        }
    }

    //------------------
    // ART
    //------------------

    public void InitInviteUserInfo()
    {
        m_ListGuildInviteUserData.Clear();
    }

    /// <summary>
    /// Reads exactly 20 entries, so the array must hold at least 20 elements or indexing throws.
    /// </summary>
    public void AddInviteUserInfo( GUILD_INVITE_USER_DATA[] _GuildInviteUserData )
    {
        // 초기화
        InitInviteUserInfo();

        // 실제 받아올 수 있는 수는 20, 하지만 Null 데이터가 존재하기때문에 필터링 한다
        for ( int i=0;i<20;i++ )
        {
            if ( _GuildInviteUserData[i].i64UserID <= 0 )
            {
                continue;
            }
            m_ListGuildInviteUserData.Add( _GuildInviteUserData[i] );
        }

        // 전투력순으로 정렬
        m_ListGuildInviteUserData.Sort(Sort_FightPower);

        // 리스트 표시
        SetInviteInfo();
    }
    
    /// <summary>
    /// Compares B to A to sort in descending order. With A at 500 and B at 800, 800.CompareTo(500)
    /// is positive, so A is placed after B. List.Sort is not stable, so users with equal fight
    /// power may appear in any order.
    /// </summary>
    private int Sort_FightPower(GUILD_INVITE_USER_DATA _A, GUILD_INVITE_USER_DATA _B)
    {
        return _B.i32FightPower.CompareTo(_A.i32FightPower);                        // 내림차순
    }
}
